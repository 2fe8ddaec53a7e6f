/*
 * Passes AppLovin messages containing HIDDENINTER to AdvertisingManager as an interstitial close;
 * others are ignored.
 */
using UnityEngine;
using System;

public class appLovinEventHandler : MonoBehaviour {
	public void onAppLovinEventReceived(string ev)
    {
        if(ev.Contains("HIDDENINTER"))
        {
			AdvertisingManager.instance.OnAppLovinInterstitialClosed();
        }
    }
}
