// Stand-in for SuperAwesome's InterstitialView (ad plug-in): written from the scripts' calls, not from the vendor's source.
using System;
using UnityEngine;

namespace SuperAwesome {

// Loads on the next frame; a shown interstitial closes by itself a frame later (unless hidden first).
public class InterstitialView : MonoBehaviour {
	public event Action OnInterstitialWasLoaded;
	public event Action OnInterstitialWasOpened;
	public event Action OnInterstitialWasClicked;
	public event Action OnInterstitialWasClosed;
	public event Action OnInterstitialError;

	public bool isReady;
	public bool display;
	bool showing;

	public void Load() {
		Host.NextFrame(() => {
			if (this != null && OnInterstitialWasLoaded != null) OnInterstitialWasLoaded();
		});
	}

	public void Show() {
		Debug.Log("SuperAwesome: interstitial shown");
		showing = true;
		if (OnInterstitialWasOpened != null) OnInterstitialWasOpened();
		Host.NextFrame(() => {
			if (this == null || !showing) return;
			showing = false;
			if (OnInterstitialWasClosed != null) OnInterstitialWasClosed();
		});
	}

	public void Hide() { showing = false; }
}

}
