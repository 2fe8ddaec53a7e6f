/*
 * Keeps at most one popup open, tracked in the static PopupScreen.CurrentlyOpenPopup. Opening a
 * popup first hides the one already open. ClosePopup and CloseAllPopups raise afterClosePopup, so
 * listeners can continue after a close. handlePromoPopupMoment reads the setting for a PromoMoment
 * and matches it to a type name still in availablePromos. It opens that popup only after the ads,
 * timing and start-count checks pass. Start counts each launch and then offers the Start promo.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Opens and closes the popups (one at a time), the wait panels, and the promo popups that the
/// popup_at_* settings name for each PromoMoment.
/// </summary>
public class PopupManager : MonoBehaviour {
	private static PopupManager _instance;

	[SerializeField]
	private PopupScreen[] popups;
	[SerializeField]
	private GameObject waitPanel;
	[SerializeField]
	private GameObject iapWaitPanel;
	[SerializeField]
	private GameObject iapRestoreWaitPanel;
	[SerializeField]
	private Text notificationText;
	[SerializeField]
	private Text specificAppPromoText;
	[SerializeField]
	private Button specificAppPromoButton;

	/// <summary>
	/// ClosePopup raises this only when the named popup was open. CloseAllPopups raises it every
	/// time, even with nothing open. The swap inside OpenPopup does not raise it.
	/// </summary>
	public event Action afterClosePopup;

	// Every PopupType that a popup_at_* setting may name.
	private List<PopupType> availablePromos = new List<PopupType> {
		PopupType.NoAdsPromo, PopupType.FacebookShareApp, PopupType.SpecificAppPromo, PopupType.ColoringPageStore, PopupType.IAP
	};
	/// <summary>
	/// -1 means no promo has been shown yet, so the first one skips the spacing check.
	/// </summary>
	private float lastPromoTime = -1f;
	private string specificAppPackageName;

	public static PopupManager instance
	{
		get {
			if(_instance == null) {
				_instance = UnityEngine.Object.FindObjectOfType<PopupManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Seconds from 31 March 2016 (the day InitColoringpageIndex counts from) to the first start;
	/// stored on first use.
	/// </summary>
	public static int FirstStartSecond
	{
		get {
			if(!PlayerPrefs.HasKey("firstStartSecond")) {
				// Written only once. Later calls read back the stored value, with the fraction of
				// a second dropped by the int cast.
				PlayerPrefs.SetInt("firstStartSecond", (int)(DateTime.Now - new DateTime(2016, 3, 31)).TotalSeconds);
			}
			return PlayerPrefs.GetInt("firstStartSecond");
		}
	}

	void Awake () {
		// The static survives a scene built again in the same process.
		PopupScreen.CurrentlyOpenPopup = PopupType.none;
		specificAppPromoButton.onClick.AddListener(OpenSpecificApp);
	}

	void Start () {
		int firstStart = FirstStartSecond; // stores the first start
		// A missing key reads as 0, so the first start stores 1.
		PlayerPrefs.SetInt("startCount", PlayerPrefs.GetInt("startCount") + 1);
		SetSpecificAppPopup();
		handlePromoPopupMoment(PromoMoment.Start);
	}

	public void OpenPopup(PopupType type) {
		PopupScreen screen = FindPopup(type);
		if(screen == null) {
			Debug.LogWarning("No popup of type " + type);
			return;
		}
		// This hides the open popup without raising afterClosePopup, since a swap is not a close.
		if(PopupScreen.CurrentlyOpenPopup != PopupType.none) {
			HideOpenPopup();
		}
		screen.gameObject.SetActive(true);
		PopupScreen.CurrentlyOpenPopup = type;
		Debug.Log("Popup open: " + type);
	}

	public void ClosePopup(PopupType type) {
		// A popup that is not the open one is left as it is, and no event is raised.
		if(PopupScreen.CurrentlyOpenPopup == type && type != PopupType.none) {
			HideOpenPopup();
			RaiseAfterClosePopup();
		}
	}

	public void CloseAllPopups() {
		if(PopupScreen.CurrentlyOpenPopup != PopupType.none) {
			HideOpenPopup();
		}
		// Also turns off any popup object that is active without being the current one.
		foreach(PopupScreen popup in popups) {
			popup.gameObject.SetActive(false);
		}
		RaiseAfterClosePopup();
	}

	public void ShowClearPopup(bool show) {
		ShowPopup(PopupType.ClearCanvas, show);
	}

	public void ShowZoomExplain(bool show) {
		ShowPopup(PopupType.ZoomExplain, show);
	}

	public void ShowIAPPopup(bool show) {
		ShowPopup(PopupType.IAP, show);
	}

	public void ShowNotification(string text) {
		notificationText.text = text;
		OpenPopup(PopupType.Notification);
	}

	public void ShowWait(bool show) {
		waitPanel.SetActive(show);
	}

	public void WaitForIAP(bool show) {
		iapWaitPanel.SetActive(show);
	}

	public void WaitForIAPRestore(bool show) {
		iapRestoreWaitPanel.SetActive(show);
	}

	public void RemovePromoFromAvailableList(PopupType type) {
		// Later promo settings that name this type no longer match it. Removing a type that is
		// absent does nothing.
		availablePromos.Remove(type);
	}

	public void SetSpecificAppPopup() {
		specificAppPackageName = SettingsIni.iniSettings.specific_app_packagename;
		specificAppPromoText.text = SettingsLocale.GetOtherAppPromoText(specificAppPackageName);
	}

	public void handlePromoPopupMoment(PromoMoment moment) {
		string setting = PromoSetting(moment);
		PopupType type = PopupType.none;
		foreach(PopupType promo in availablePromos) {
			// The compare is case-sensitive on the enum name: "NoAdsPromo" matches, "noadspromo"
			// does not. A null or unknown setting leaves the type as none.
			if(promo.ToString() == setting) {
				type = promo;
			}
		}
		if(type == PopupType.none) {
			return;
		}
		// The NoAdsPromo and IAP promos are offered only while ads are on.
		if((type == PopupType.NoAdsPromo || type == PopupType.IAP) && !AdvertisingManager.instance.ShowAds) {
			return;
		}
		float now = Time.realtimeSinceStartup;
		// Counts from app start. Example: a setting of 60 means no promo in the first minute of a
		// run.
		if(now < SettingsIni.iniSettings.min_seconds_before_first_promoscreen) {
			return;
		}
		// Example: the last promo was at 100 s, the minimum gap is 30, and now is 120 s. The gap
		// of 20 is under 30, so the promo is skipped.
		if(lastPromoTime >= 0f && now - lastPromoTime < SettingsIni.iniSettings.min_seconds_between_promoscreens) {
			return;
		}
		if(moment == PromoMoment.Start && !IsPromoStart()) {
			return;
		}
		OpenPopup(type);
		// OpenPopup only warns and returns when no PopupScreen has this type. In that case neither
		// the time nor a tracking event is recorded.
		if(PopupScreen.CurrentlyOpenPopup == type) {
			lastPromoTime = now;
			Tracking.instance.logPromoPopupEvent("Show popup: " + type + " at " + moment);
		}
	}

	private string PromoSetting(PromoMoment moment) {
		switch(moment) {
		case PromoMoment.Start:
			return SettingsIni.iniSettings.popup_at_start;
		case PromoMoment.BackToCanvas:
			return SettingsIni.iniSettings.popup_at_back_to_index;
		case PromoMoment.AppClose:
			return SettingsIni.iniSettings.popup_at_app_close;
		case PromoMoment.InterstitialClose:
			return SettingsIni.iniSettings.popup_at_interstitial_close;
		case PromoMoment.BackFromOpenedAd:
			return SettingsIni.iniSettings.popup_at_back_from_opened_ad;
		}
		// An unknown moment gives null, which matches no promo.
		return null;
	}

	// From the start_delay-th start on, then every start_freq-th start.
	private bool IsPromoStart() {
		int starts = PlayerPrefs.GetInt("startCount");
		int delay = SettingsIni.iniSettings.start_delay;
		int freq = Mathf.Max(1, SettingsIni.iniSettings.start_freq);
		// Example: with delay 3 and freq 2, starts 3, 5 and 7 pass, while 2 and 4 fail. A freq of
		// 0 or less counts as 1, giving every start from the delay on.
		return starts >= delay && (starts - delay) % freq == 0;
	}

	private void ShowPopup(PopupType type, bool show) {
		if(show) {
			OpenPopup(type);
		} else {
			ClosePopup(type);
		}
	}

	/// <summary>
	/// Returns the first popup with this type, or null if there is none.
	/// </summary>
	private PopupScreen FindPopup(PopupType type) {
		foreach(PopupScreen popup in popups) {
			if(popup.type == type) {
				return popup;
			}
		}
		return null;
	}

	private void HideOpenPopup() {
		PopupType open = PopupScreen.CurrentlyOpenPopup;
		PopupScreen screen = FindPopup(open);
		if(screen != null) {
			screen.gameObject.SetActive(false);
		}
		// Cleared even when no screen was found, so a stale type cannot block later opens.
		PopupScreen.CurrentlyOpenPopup = PopupType.none;
		Debug.Log("Popup closed: " + open);
	}

	private void RaiseAfterClosePopup() {
		if(afterClosePopup != null) {
			afterClosePopup();
		}
	}

	private void OpenSpecificApp() {
		// Uses the package name read by the last SetSpecificAppPopup call.
		WindowManager.instance.OpenAppStore(specificAppPackageName);
	}
}
