// Stand-in for the NGUI plug-in: widgets hold their text, sprite and colour; a UIButtonMessage
// forwards the clicks and presses the host delivers to its target, as NGUI's event system does.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	/// <summary>
	/// Does nothing in this stub; NGUI's MakePixelPerfect resizes the widget to the native pixel
	/// size of its sprite or texture.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UIImageButton : MonoBehaviour {
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite;
}

public class UIRoot : MonoBehaviour {
	public int manualHeight = 720;
}

public class UIButtonMessage : MonoBehaviour {
	public enum Trigger { OnClick, OnPress, OnRelease }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) {
		if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease) Send();
	}
	void Send() {
		if (string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools {
	static AudioSource listener;
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) {
		if (clip == null) return null;
		if (listener == null) {
			listener = new GameObject("NGUI Sound").AddComponent<AudioSource>();
			Object.DontDestroyOnLoad(listener);
		}
		listener.PlayOneShot(clip, volume);
		return listener;
	}
}
