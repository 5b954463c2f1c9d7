// Stand-in for the RateMe native plug-in: askToRate logs the question and waits; the user's answer
// comes back from the host (RateMeListener.Answer), as the native dialog would deliver it.
using System;
using UnityEngine;

public static class RateMe {
	public static bool asking;
	public static void askToRate(string appId, string title, string message, string rate, string remind, string cancel) {
		asking = true;
		Debug.Log("RateMe: " + title + " - " + message + " [" + rate + " | " + remind + " | " + cancel + "]");
	}
	public static void resetState() { asking = false; Debug.Log("RateMe: state reset"); }
}

public static class RateMeListener {
	public static event Action OnRateClickedEvent;
	public static event Action OnRemindMeClickedEvent;
	public static event Action OnCancelClickedEvent;

	/// The native dialog's answer: "yes", "later" or "never".
	public static void Answer(string answer) {
		RateMe.asking = false;
		Action e = answer == "yes" ? OnRateClickedEvent : answer == "later" ? OnRemindMeClickedEvent : answer == "never" ? OnCancelClickedEvent : null;
		if (e != null) e();
	}
}
