// Stand-in for AppLovin's Unity plug-in: written from the scripts' calls, not from the vendor's source.
using System.Reflection;
using UnityEngine;

// Preloads on the next frame; a shown interstitial is hidden a frame later, and the listener object hears "HIDDENINTER".
public static class AppLovin {
	static string listener;
	static bool loaded;

	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	public static void PreloadInterstitial() { Host.NextFrame(() => loaded = true); }

	public static bool HasPreloadedInterstitial() { return loaded; }

	public static void ShowInterstitial() {
		if (!loaded) {
			Debug.Log("AppLovin: no interstitial loaded");
			Host.NextFrame(() => Send("DISPLAYFAILEDINTER"));
			return;
		}
		loaded = false;
		Debug.Log("AppLovin: interstitial shown");
		Host.NextFrame(() => Send("HIDDENINTER"));
	}

	// Like Unity's SendMessage: every component of the listener object with the method gets the event.
	static void Send(string ev) {
		GameObject go = listener == null ? null : GameObject.Find(listener);
		if (go == null) return;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
			MethodInfo m = mb.GetType().GetMethod("onAppLovinEventReceived", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
			if (m != null) m.Invoke(mb, new object[] { ev });
		}
	}
}
