// Stand-in for the iTween plug-in: a tween component that moves, rotates, punches or fades its object
// over "time" seconds of game time ("ignoretimescale": real frame time) and then sends "oncomplete"
// to "oncompletetarget" (else its own object), never within the call that started it.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	enum Kind { Move, MoveFrom, Rotate, PunchScale, PunchRotation }

	Kind kind;
	Vector3 from, to, amount;
	float duration = 1f, elapsed;
	bool stopped;
	bool islocal, ignoreTimeScale, linear;
	string oncomplete;
	GameObject oncompleteTarget;

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void Init(GameObject target) { }

	public static void Stop(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) { t.stopped = true; Destroy(t); }
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.MoveFrom, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.PunchRotation, args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) {
		PunchScale(target, Hash("amount", amount, "time", time));
	}

	/// The screen fade (a full-screen texture in iTween): nothing is drawn here.
	public static void CameraFadeAdd() { }
	/// <summary>
	/// Ignored in this stub; iTween fades the alpha of its camera fade texture to amount over time
	/// seconds.
	/// </summary>
	public static void CameraFadeTo(float amount, float time) { }

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		t.islocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		t.linear = args.ContainsKey("easetype") && "linear".Equals(args["easetype"]);
		t.oncomplete = args["oncomplete"] as string;
		t.oncompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		Transform tr = target.transform;
		switch (kind) {
			case Kind.Move:
				t.from = t.islocal ? tr.localPosition : tr.position;
				t.to = (Vector3)args["position"];
				break;
			case Kind.MoveFrom:
				t.to = t.islocal ? tr.localPosition : tr.position;
				t.from = (Vector3)args["position"];
				t.SetPosition(t.from);
				break;
			case Kind.Rotate:
				t.from = t.islocal ? tr.localEulerAngles : tr.eulerAngles;
				t.to = (Vector3)args["rotation"];
				for (int i = 0; i < 3; i++) t.to[i] = t.from[i] + Mathf.DeltaAngle(t.from[i], t.to[i]);
				break;
			case Kind.PunchScale:
				t.from = tr.localScale;
				t.amount = (Vector3)args["amount"];
				break;
			case Kind.PunchRotation:
				t.from = tr.localEulerAngles;
				t.amount = (Vector3)args["amount"];
				break;
		}
	}

	void SetPosition(Vector3 p) {
		if (islocal) transform.localPosition = p; else transform.position = p;
	}

	void Update() {
		if (stopped) return;
		// With ignoretimescale, each frame adds a fixed 1/60 s here, whereas iTween measures real
		// elapsed time.
		elapsed += ignoreTimeScale ? Host.FRAME_TIME : Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
		// Any easetype other than "linear" gets smoothstep here; iTween has many easing curves and
		// defaults to easeOutExpo.
		float e = linear ? t : t * t * (3f - 2f * t);
		float punch = Mathf.Sin(t * Mathf.PI * 2f) * (1f - t);
		switch (kind) {
			case Kind.Move:
			case Kind.MoveFrom:
				SetPosition(from + (to - from) * e);
				break;
			case Kind.Rotate:
				if (islocal) transform.localEulerAngles = from + (to - from) * e;
				else transform.eulerAngles = from + (to - from) * e;
				break;
			case Kind.PunchScale:
				transform.localScale = from + amount * punch;
				break;
			case Kind.PunchRotation:
				transform.localEulerAngles = from + amount * punch;
				break;
		}
		if (t >= 1f) {
			stopped = true;
			Destroy(this);
			if (!string.IsNullOrEmpty(oncomplete) && oncompleteTarget != null)
				oncompleteTarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
		}
	}
}
