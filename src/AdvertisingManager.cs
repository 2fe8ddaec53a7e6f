/*
 * Ads are on unless the "noads" preference says otherwise, and when they are on each network named
 * in the comma-separated ad_networks setting starts loading an interstitial. ShowInterstitial
 * shows the first ready one, trying SuperAwesome, then AppLovin, then AdMob, or closes all popups
 * if none is ready. Every network's close report, and the back button, funnel into
 * InterstitialClosed. InterstitialClosed reloads the interstitials, offers the InterstitialClose
 * promo and closes the popups. busyWithInterstitial lets only the first close report through, and
 * interstitialShown makes the next resume after a pause offer the BackFromOpenedAd promo.
 */
using UnityEngine;
using SuperAwesome;
using GoogleMobileAds.Api;

/// <summary>
/// Loads and shows the interstitials of the networks named in ad_networks, and the banner space.
/// After an interstitial closes (or when none could be shown) the return to the index goes on
/// through PopupManager's afterClosePopup.
/// </summary>
public class AdvertisingManager : MonoBehaviour {
	private static AdvertisingManager _instance;
	static string admobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";

	[SerializeField]
	private InterstitialViewDelegateHandler superAwesomeInterstitial;
	[SerializeField]
	private appLovinEventHandler appLovinListener;
	[SerializeField]
	private GameObject banner;

	// Per mille of Screen.height.
	public int bannerHeightPromille;

	private bool showAds;
	/// <summary>
	/// Stays false until the ShowAds getter reads PlayerPrefs or the setter assigns. After that the
	/// "noads" key is not read again, so only the setter changes the answer.
	/// </summary>
	private bool showAdsKnown = false;
	private bool interstitialShown = false;
	/// <summary>
	/// Set by AdMob's load event and cleared just before Show, so one loaded ad is shown at most
	/// once.
	/// </summary>
	private bool isAdmobInterstitialCached = false;
	private bool busyWithInterstitial = false;
	private InterstitialAd admobInterstitial;

	/// <summary>
	/// Looked up in the scene on first access and cached. It stays null if the scene has none, and
	/// a destroyed one is found again because Unity reports it as null.
	/// </summary>
	public static AdvertisingManager instance
	{
		get {
			if(_instance == null) {
				_instance = Object.FindObjectOfType<AdvertisingManager>();
			}
			return _instance;
		}
	}

	// Read lazily: CanvasBackground asks for the banner height in its Awake.
	public bool ShowAds
	{
		get {
			if(!showAdsKnown) {
				// A missing key reads as an empty string, so ads show unless the value is exactly
				// "yes".
				showAds = PlayerPrefs.GetString("noads") != "yes";
				showAdsKnown = true;
			}
			return showAds;
		}
		set {
			showAds = value;
			showAdsKnown = true;
		}
	}

	public bool IsAdmobInterstitialCached
	{
		get { return isAdmobInterstitialCached; }
		set { isAdmobInterstitialCached = value; }
	}

	public bool BusyWithInterstitial
	{
		get { return busyWithInterstitial; }
	}

	// The handler finds its view only in its own Start.
	private InterstitialView SuperAwesomeView
	{
		// The lookup runs on every access and is not cached.
		get { return superAwesomeInterstitial.GetComponentInChildren<InterstitialView>(); }
	}

	void Start () {
		if(!ShowAds) {
			SetGuiForNoAds();
		}
		initInterstitials();
	}

	void OnApplicationPause(bool paused) {
		// The flag is cleared here, so one shown interstitial offers this promo on the first
		// resume only.
		if(!paused && interstitialShown) {
			interstitialShown = false;
			PopupManager.instance.handlePromoPopupMoment(PromoMoment.BackFromOpenedAd);
		}
	}

	public int GetBannerHeight() {
		// Returns 0 when ads are off, so callers leave no room for the banner.
		return ShowAds ? bannerHeightPromille : 0;
	}

	public void SetGuiForNoAds() {
		banner.SetActive(false);
	}

	public void initInterstitials() {
		string networks = SettingsIni.iniSettings.ad_networks;
		// Also runs after every closed interstitial. When ads are off or no network is named, it
		// loads nothing.
		if(!ShowAds || string.IsNullOrEmpty(networks)) {
			return;
		}
		foreach(string network in networks.Split(',')) {
			// Example: "AdMob, appLovin " splits into "admob" and "applovin". A name that matches
			// no case is skipped.
			switch(network.Trim().ToLower()) {
			case "superawesome":
				SuperAwesomeView.display = false;
				SuperAwesomeView.Load();
				break;
			case "applovin":
				AppLovin.SetUnityAdListener(appLovinListener.gameObject.name);
				AppLovin.PreloadInterstitial();
				break;
			case "admob":
				// Each run creates a new InterstitialAd with its own handlers and replaces the
				// previous one in admobInterstitial.
				admobInterstitial = new InterstitialAd(admobInterstitialID);
				admobInterstitial.OnAdLoaded += OnAdmobInterstitialLoaded;
				admobInterstitial.OnAdClosed += OnAdmobInterstitialClosed;
				admobInterstitial.LoadAd(new AdRequest.Builder().Build());
				break;
			}
		}
	}

	public void ShowInterstitial() {
		InterstitialView view = SuperAwesomeView;
		// Every branch checks ShowAds, so with ads off the method goes straight to closing the
		// popups.
		if(ShowAds && view != null && view.isReady) {
			InterstitialShowing("SuperAwesome");
			view.Show();
		} else if(ShowAds && AppLovin.HasPreloadedInterstitial()) {
			InterstitialShowing("AppLovin");
			AppLovin.ShowInterstitial();
		} else if(ShowAds && IsAdmobInterstitialCached) {
			IsAdmobInterstitialCached = false;
			InterstitialShowing("AdMob");
			admobInterstitial.Show();
		} else {
			// With no ad to show, this takes the same route as a closed ad, since CloseAllPopups
			// raises afterClosePopup.
			PopupManager.instance.CloseAllPopups();
		}
	}

	public void HandleBackButton() {
		InterstitialView view = SuperAwesomeView;
		if(view != null) {
			// If no interstitial is busy, the close path below returns at once.
			view.Hide();
		}
		InterstitialClosed();
	}

	public void OnSuperAwesomeInterstitialOpened() {
		busyWithInterstitial = true;
	}

	public void OnSuperAwesomeInterstitialClosed() {
		InterstitialClosed();
	}

	public void OnAppLovinInterstitialClosed() {
		InterstitialClosed();
	}

	private void OnAdmobInterstitialLoaded(object sender, System.EventArgs args) {
		IsAdmobInterstitialCached = true;
	}

	private void OnAdmobInterstitialClosed(object sender, System.EventArgs args) {
		InterstitialClosed();
	}

	private void InterstitialShowing(string network) {
		// Set before the network's Show, so that network's close report passes the guard in
		// InterstitialClosed.
		busyWithInterstitial = true;
		interstitialShown = true;
		Tracking.instance.logAdvertisingevent("Show interstitial: " + network);
	}

	private void InterstitialClosed() {
		// A network may report one close twice (click and close, or back button and close).
		if(!busyWithInterstitial) {
			return;
		}
		busyWithInterstitial = false;
		// Starts loading the next interstitials.
		initInterstitials();
		PopupManager.instance.handlePromoPopupMoment(PromoMoment.InterstitialClose);
		// If the promo opened a popup, the popups stay open, and the return continues when that
		// popup's ClosePopup raises afterClosePopup.
		if(PopupScreen.CurrentlyOpenPopup == PopupType.none) {
			PopupManager.instance.CloseAllPopups();
		}
	}
}
