/*
 * Keeps one static set of app settings that other components read. On Awake it seeds PlayerPrefs
 * with defaults when no refresh time is stored, copies the stored values into iniSettings, and
 * starts a refresh if the last one is older than the configured interval. The refresh coroutine
 * downloads XML and checks that it parses and carries popup_at_start. It then replaces
 * iniSettings, writes every field back to PlayerPrefs, stamps the refresh time and asks the popup,
 * window and advertising singletons to rebuild. PlayerPrefs carries the settings between runs, and
 * iniSettings carries them within a run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class SettingsIni : MonoBehaviour {
    /// <summary>
    /// Static, so every component reads the same instance. A successful download replaces the whole
    /// object, so code that kept a reference to the old instance still sees the old values.
    /// </summary>
    public static IniSettings iniSettings = new IniSettings();
    public SettingsTheme themeSettings;
    public WindowManager windowManager;
    void Awake(){
		// GetFloat returns 0 for a missing key, and lastConfigUpdate is written only after a
		// successful download. So these defaults are written on first launch, and again on every
		// launch until a download succeeds, overwriting earlier values each time.
		if (PlayerPrefs.GetFloat ("lastConfigUpdate") == 0) {
			PlayerPrefs.SetInt("configUpdate", 0);
			PlayerPrefs.SetInt("start_delay", 3);
			PlayerPrefs.SetInt("start_freq", 2);
            PlayerPrefs.SetString("popup_at_start","none");
            PlayerPrefs.SetString("popup_at_back_to_index","none");
            PlayerPrefs.SetString("popup_at_app_close","none");
            PlayerPrefs.SetString("popup_at_interstitial_close","none");
            PlayerPrefs.SetString("popup_at_back_from_opened_ad", "NoAdsPromo");
            PlayerPrefs.SetInt("min_seconds_before_first_promoscreen", 300);
            PlayerPrefs.SetInt("min_seconds_between_promoscreens", 180);
			PlayerPrefs.SetString("buttons_on_index","ebook,review,iap,moreapps");
            PlayerPrefs.SetString("specific_app_packagename","com.example.drawingapp");
			PlayerPrefs.SetInt("schedule_push_notifications", 1);
            PlayerPrefs.SetInt("min_memory_for_review",900);
            PlayerPrefs.SetInt("min_screenheight_for_review", 700);
            PlayerPrefs.SetString("ad_networks","admob");
            PlayerPrefs.SetInt("use_superawesome_banner", 0);
            PlayerPrefs.SetInt("seconds_before_first_video_ad", 130);
            PlayerPrefs.SetInt("seconds_between_video_ads", 130);
            PlayerPrefs.SetInt("credits_available_at_start", 5);
            PlayerPrefs.SetString("languages_limited_experience", string.Empty);
            PlayerPrefs.SetInt("offer_facebook_buy_option",0);
        }

		// Reads back the keys written above or by the last download. A field added to IniSettings
		// needs a default here, a read here and a save in the coroutine, or it keeps whatever the
		// object was built with.
		iniSettings.configUpdate = PlayerPrefs.GetInt ("configUpdate");
		iniSettings.start_delay = PlayerPrefs.GetInt ("start_delay");
		iniSettings.start_freq = PlayerPrefs.GetInt ("start_freq");
        iniSettings.popup_at_start = PlayerPrefs.GetString("popup_at_start");
        iniSettings.popup_at_back_to_index = PlayerPrefs.GetString("popup_at_back_to_index");
        iniSettings.popup_at_app_close = PlayerPrefs.GetString("popup_at_app_close");
        iniSettings.popup_at_interstitial_close = PlayerPrefs.GetString("popup_at_interstitial_close");
        iniSettings.popup_at_back_from_opened_ad = PlayerPrefs.GetString("popup_at_back_from_opened_ad");
        iniSettings.min_seconds_before_first_promoscreen = PlayerPrefs.GetInt("min_seconds_before_first_promoscreen");
        iniSettings.min_seconds_between_promoscreens = PlayerPrefs.GetInt("min_seconds_between_promoscreens");
		iniSettings.buttons_on_index = PlayerPrefs.GetString("buttons_on_index");
        iniSettings.specific_app_packagename = PlayerPrefs.GetString("specific_app_packagename");
		iniSettings.schedule_push_notifications = PlayerPrefs.GetInt("schedule_push_notifications");
        iniSettings.min_memory_for_review = PlayerPrefs.GetInt("min_memory_for_review");
        iniSettings.min_screenheight_for_review = PlayerPrefs.GetInt("min_screenheight_for_review");
        iniSettings.ad_networks = PlayerPrefs.GetString("ad_networks");
        iniSettings.use_superawesome_banner = PlayerPrefs.GetInt("use_superawesome_banner");
        iniSettings.seconds_before_first_video_ad = PlayerPrefs.GetInt("seconds_before_first_video_ad");
        iniSettings.seconds_between_video_ads = PlayerPrefs.GetInt("seconds_between_video_ads");
        iniSettings.credits_available_at_start = PlayerPrefs.GetInt("credits_available_at_start");
        iniSettings.languages_limited_experience = PlayerPrefs.GetString("languages_limited_experience");
        iniSettings.offer_facebook_buy_option = PlayerPrefs.GetInt("offer_facebook_buy_option");


		// ToOADate gives a date in fractional days, and dividing configUpdate by 24 turns hours
		// into days. With configUpdate 6, a refresh starts once more than 0.25 days have passed.
		// With the default 0, any elapsed time triggers it. On first launch the stored time is 0,
		// so the difference is the whole current date.
		if ( (float) System.DateTime.Now.ToOADate () - PlayerPrefs.GetFloat ("lastConfigUpdate") > iniSettings.configUpdate / 24f) {
			StartCoroutine (UpdateSettingsFromWebService ());
		}
    }



    /// <summary>
    /// Yields the WWW object to wait for the download. It then parses the body once as a test, so a
    /// bad response leaves iniSettings and PlayerPrefs untouched.
    /// </summary>
    IEnumerator UpdateSettingsFromWebService()
    {
		string url = "https://ws.settings.example/appsettings6/?id=" + SettingsTheme.PackageName;
		WWW www = new WWW (url);
		yield return www;

		string xml = www.text;
		try {
			IniSettings testini = Deserialize<IniSettings>(xml);
			// XML that parses but has no popup_at_start is treated as malformed too. The thrown
			// exception takes the same path as a parse failure.
			if (testini.popup_at_start==null)throw new System.ArgumentNullException();
		} catch (Exception ex) {
			Debug.Log ("inisettings: malformed XML " + ex.Message);
			// Ends the coroutine without stamping lastConfigUpdate, so the next Awake tries again.
			yield break;
		}
		// Parses the same text a second time, because the test copy went out of scope with the try
		// block.
		iniSettings = Deserialize<IniSettings>(xml);

		PlayerPrefs.SetInt ("configUpdate", iniSettings.configUpdate);
		PlayerPrefs.SetInt ("start_delay", iniSettings.start_delay);
		PlayerPrefs.SetInt ("start_freq", iniSettings.start_freq);
        PlayerPrefs.SetString("popup_at_start", iniSettings.popup_at_start);
        PlayerPrefs.SetString("popup_at_back_to_index", iniSettings.popup_at_back_to_index);
        PlayerPrefs.SetString("popup_at_app_close", iniSettings.popup_at_app_close);
        PlayerPrefs.SetString("popup_at_interstitial_close", iniSettings.popup_at_interstitial_close);
        PlayerPrefs.SetString("popup_at_back_from_opened_ad", iniSettings.popup_at_back_from_opened_ad);
        PlayerPrefs.SetInt("min_seconds_before_first_promoscreen", iniSettings.min_seconds_before_first_promoscreen);
        PlayerPrefs.SetInt("min_seconds_between_promoscreens", iniSettings.min_seconds_between_promoscreens);
		PlayerPrefs.SetString ("buttons_on_index", iniSettings.buttons_on_index);
        PlayerPrefs.SetString("specific_app_packagename", iniSettings.specific_app_packagename);
		PlayerPrefs.SetInt ("schedule_push_notifications", iniSettings.schedule_push_notifications);
        PlayerPrefs.SetInt("min_memory_for_review", iniSettings.min_memory_for_review);
        PlayerPrefs.SetInt("min_screenheight_for_review", iniSettings.min_screenheight_for_review);
        PlayerPrefs.SetString("ad_networks", iniSettings.ad_networks);
        PlayerPrefs.SetInt("use_superawesome_banner", iniSettings.use_superawesome_banner);
        PlayerPrefs.SetInt("seconds_before_first_video_ad", iniSettings.seconds_before_first_video_ad);
        PlayerPrefs.SetInt("seconds_between_video_ads", iniSettings.seconds_between_video_ads);
        PlayerPrefs.SetInt("credits_available_at_start", iniSettings.credits_available_at_start);
        PlayerPrefs.SetString("languages_limited_experience", iniSettings.languages_limited_experience);
        PlayerPrefs.SetInt("offer_facebook_buy_option", iniSettings.offer_facebook_buy_option);

		// Stamped only after every field is saved. Awake compares the current date against this
		// value.
		PlayerPrefs.SetFloat ("lastConfigUpdate", (float) System.DateTime.Now.ToOADate ());
        // Called only after iniSettings and PlayerPrefs hold the downloaded values, so whatever
        // these singletons read from them is already current.
        PopupManager.instance.SetSpecificAppPopup();
        WindowManager.instance.SetIndexPromoButtons();
        AdvertisingManager.instance.initInterstitials();
	}



	/// <summary>
	/// Builds a new XmlSerializer for T on every call and disposes the reader afterwards. Empty,
	/// invalid or mismatched XML makes Deserialize throw, and the coroutine's try block relies on
	/// that to reject a response.
	/// </summary>
	public static T Deserialize<T>(string xml) {
		using (TextReader textReader = new StringReader(xml)) {
			XmlSerializer deserializer = new XmlSerializer(typeof(T));
			return (T) deserializer.Deserialize(textReader);
		}
	}


}
