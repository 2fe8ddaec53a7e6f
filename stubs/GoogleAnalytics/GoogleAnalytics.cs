// Stand-in for the Google Analytics Unity plug-in: written from the scripts' calls, not from the vendor's source. Each hit is logged.
using UnityEngine;

public static class GoogleAnalytics {
	public static void StartTracking() { Debug.Log("GA: tracking started"); }

	public static class Client {
		public static void SendEventHit(string category, string action, string label, int value) {
			Debug.Log("GA event: " + category + " | " + action + (string.IsNullOrEmpty(label) ? "" : " | " + label) + (value < 0 ? "" : " | " + value));
		}

		public static void SendScreenHit(string name) { Debug.Log("GA screen: " + name); }
	}
}
