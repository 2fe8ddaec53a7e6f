/*
 * Wires a child InterstitialView's events to AdvertisingManager and a backdrop object, showing the
 * backdrop while the ad is open and clearing the ready flag when it ends.
 */
using UnityEngine;
using SuperAwesome;

public class InterstitialViewDelegateHandler : MonoBehaviour {
	public InterstitialView interstitial;
	
	[SerializeField]
	private GameObject backdrop;

	// Use this for initialization
	void Start () {
		interstitial = GetComponentInChildren<InterstitialView>();
		
		interstitial.OnInterstitialWasLoaded += OnLoad;
		interstitial.OnInterstitialWasOpened += OnOpened;
		interstitial.OnInterstitialWasClicked += OnClick;
		interstitial.OnInterstitialWasClosed += OnClosed;
		interstitial.OnInterstitialError += OnError;

		// Raises this canvas's sorting order so it draws above canvases with lower values.
		GetComponent<Canvas>().sortingOrder = 1001;
	}
	
	void OnLoad() {		
		interstitial.isReady = true;
		// A loaded ad is marked ready and is shown right away only if its display flag is set.
		if (interstitial.display) interstitial.Show();
	}

	void OnOpened()
	{
		AdvertisingManager.instance.OnSuperAwesomeInterstitialOpened();
		backdrop.SetActive(true);
	}

	void OnClick()
	{
		// A click is handled like a close: the ad is hidden, the backdrop removed and the manager
		// told the ad closed.
		interstitial.Hide();
		backdrop.SetActive(false);
		AdvertisingManager.instance.OnSuperAwesomeInterstitialClosed();
		interstitial.isReady = false;
	}

	void OnClosed()
	{
		AdvertisingManager.instance.OnSuperAwesomeInterstitialClosed();
		interstitial.isReady=false;
		backdrop.SetActive(false);
	}

	void OnError()
	{
		// interstitial fail
	}
}
