using UnityEngine;

// The Sony Ericsson Xperia PLAY: a phone with a slide-out gamepad.
public class XPlay {
	
	private const int NAVIGATIONHIDDEN_NO = 1;	// android.content.res.Configuration: the pad is slid out
	
	// Is this device an Xperia PLAY?
	public static bool isPLAY {
		get {
			return Application.platform == RuntimePlatform.Android
				&& (SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i") || SystemInfo.deviceModel.Contains("SO-01D"));
		}
	}
	
	// Is the gamepad slid out? Read from the Android configuration; false on any other device.
	public static bool GetKeyboardSlided () {
		// Returning here keeps every other device, and any platform but Android, away from the
		// Java calls below.
		if (!isPLAY)
			return false;
		
		// Each using block releases its Java reference once the flag has been read.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject resources = activity.Call<AndroidJavaObject>("getResources"))
		using (AndroidJavaObject configuration = resources.Call<AndroidJavaObject>("getConfiguration")) {
			return configuration.Get<int>("navigationHidden") == NAVIGATIONHIDDEN_NO;
		}
	}
}
