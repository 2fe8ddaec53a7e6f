/*
 * Checks on Android whether the Facebook, Twitter and WhatsApp apps are installed and shows their
 * share buttons when they are. Start subscribes to the package-check event and then asks for the
 * three checks, whose results arrive later through OnPackageCheckResult. The Facebook result is
 * also stored in PlayerPrefs so the next launch can use it straight away. Sharing the app link
 * sends the user either to a Facebook share or to the Facebook page, and gallery sharing loads the
 * saved share image of the active thumbnail and sends it to the chosen target.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour {

	public GameObject facebookButton;
	public GameObject twitterButton;
	public GameObject whatsappButton;
	public GameObject galleryFacebookButton;
	public GameObject galleryTwitterButton;
	public GameObject galleryWhatsappButton;
	bool facebookInstalled = false;
	public bool FacebookInstalled { get {return facebookInstalled;} }


	static SocialManager _instance;
	/// <summary>
	/// Searches the scene on first use and caches the result. Unity's overloaded bool check makes a
	/// destroyed instance count as missing, so the next access searches again. The getter returns
	/// null if no SocialManager exists.
	/// </summary>
	public static SocialManager instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
			}
			return _instance;
		}
	}


	[SerializeField] private SpriteSwap galleryFacebookButtonSwap;
	[SerializeField] private SpriteSwap galleryTwitterButtonSwap;
	[SerializeField] private SpriteSwap galleryWhatsappButtonSwap;
	[SerializeField] private SpriteSwap galleryEmailButtonSwap;	//mail
	[SerializeField] private SpriteSwap galleryOtherButtonSwap;

	void Awake () {
		// GetInt returns 0 for a missing key. This lets a previous run's result apply before the
		// package check below answers, which clears it again when Facebook is gone.
		if ( PlayerPrefs.GetInt("FBInstalled") == 1 ) {
			facebookInstalled = true;
		}
	}

	// Use this for initialization
	void Start () {
		initSharePopup();
	}

	public void ShareAppOnFacebook() {
		if ( facebookInstalled ) {
			// AppHttpUrl already carries a query string, so the extra parameters are joined with
			// "&". With language code "en", this appends "&lang=en&method=facebook".
			UM_ShareUtility.FacebookShare(SettingsTheme.AppHttpUrl + "&lang="+SettingsLocale.LanguageCode+"&method=facebook");
			Tracking.instance.logShareEvent("Facebook: app promotion sharing opened");
		}
		else {
			OpenFacebookPage();
			Tracking.instance.logShareEvent("Facebook: directed to Facebook page");
		}
		// The popup closes in both branches, whether the share sheet opened or the page was shown.
		PopupManager.instance.ClosePopup(PopupType.FacebookShareApp);
	}
	

	void OnDestroy () {
		// The event is static and outlives this component. Without this line, it would keep
		// calling a destroyed object.
		AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
	}

	private void initSharePopup()
	{
		// Subscribing before making the requests ensures that no result is missed, even one that
		// arrives quickly.
		AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;

		AndroidNativeUtility.instance.CheckIsPackageInstalled("com.facebook.katana");
		AndroidNativeUtility.instance.CheckIsPackageInstalled("com.twitter.android");
		AndroidNativeUtility.instance.CheckIsPackageInstalled("com.whatsapp");
	}
	
	public void OnPackageCheckResult(AN_PackageCheckResult res) {
		// Check result for Facebook
		if (res.IsSucceeded && res.packageName == "com.facebook.katana") {
			//Show app facebook promo
			facebookButton.SetActive(true);
			galleryFacebookButton.SetActive(true);

			facebookInstalled = true;

			WindowManager.instance.SetIndexPromoButtons();


			PlayerPrefs.SetInt("FBInstalled", 1);

		}
		// Only the Facebook check reacts to failure. A failed Twitter or WhatsApp check leaves
		// those buttons in their current state.
		if (res.IsFailed && res.packageName == "com.facebook.katana") {
			PopupManager.instance.RemovePromoFromAvailableList(PopupType.FacebookShareApp);
			facebookInstalled = false;
			PlayerPrefs.SetInt("FBInstalled", 0);
			WindowManager.instance.SetIndexPromoButtons();
		}

		// Check result for Twitter
		if (res.IsSucceeded && res.packageName == "com.twitter.android") {
			//Show app twitter promo
			twitterButton.SetActive(true);
			galleryTwitterButton.SetActive(true);
		}
		// Check result for WhatsApp
		if (res.IsSucceeded && res.packageName == "com.whatsapp") {
			whatsappButton.SetActive(true);
			galleryWhatsappButton.SetActive(true);
		}
	}

	public void OpenFacebookPage () {
		if ( Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("http://facebook.com/examplepage");
		}
		else {
			Application.OpenURL("http://www.facebook.com/examplepage");
		}
	}


	/// <summary>
	/// Mode is matched by exact string: "all", "face", "mail", "twit" or "whatsapp". Any other
	/// value loads the image and then does nothing. The message and the app URL are joined with no
	/// separator.
	/// </summary>
	public void ShareImageFromGallery(string mode)
	{
		Texture2D loadedImage = SaveLoad.Instance.GetTextureFromDisk(ColoringPageThumbnail.activeThumbnail.ColoringPageName+"_share.png");

		if (mode == "all") {
			if (SettingsTheme.IsSimpleTheme) {
				galleryOtherButtonSwap.SetActive(true);
			}
			UM_ShareUtility.ShareMedia(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, loadedImage);
		}
		else if (mode == "face") {
			if (SettingsTheme.IsSimpleTheme) {
				galleryFacebookButtonSwap.SetActive(true);
			}
			UM_ShareUtility.FacebookShare(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, loadedImage);
		}
		else if (mode == "mail") {
			if (SettingsTheme.IsSimpleTheme) {
				galleryEmailButtonSwap.SetActive(true);
			}
			AndroidSocialGate.StartShareIntent(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, loadedImage, "mail");
		}
		else if (mode == "twit") {
			if (SettingsTheme.IsSimpleTheme) {
				galleryTwitterButtonSwap.SetActive(true);
			}
			UM_ShareUtility.TwitterShare(SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, loadedImage);
		}
		else if (mode == "whatsapp") {
			if (SettingsTheme.IsSimpleTheme) {
				galleryWhatsappButtonSwap.SetActive(true);
			}
			AndroidSocialGate.StartShareIntent(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage+SettingsTheme.AppHttpUrl, loadedImage, "com.whatsapp");
		}
		
	}	
}
