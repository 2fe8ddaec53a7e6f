// Stand-in for Google's mobile ads plug-in (AdMob): written from AdvertisingManager's calls, not from the vendor's source.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

public class AdRequest {
	public class Builder {
		public AdRequest Build() { return new AdRequest(); }
	}
}

// Loads on the next frame; a shown interstitial closes by itself a frame later.
public class InterstitialAd {
	public event EventHandler<EventArgs> OnAdLoaded;
	public event EventHandler<EventArgs> OnAdClosed;

	public InterstitialAd(string adUnitId) { }

	public void LoadAd(AdRequest request) {
		Host.NextFrame(() => {
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		});
	}

	public void Show() {
		Debug.Log("AdMob: interstitial shown");
		Host.NextFrame(() => {
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		});
	}
}

}
