/*
 * Holds the app settings that XmlSerializer reads from or writes to an XML document whose root
 * element is named "root". Each public field maps by default to a child element with the same
 * name. Integer fields carry numeric values and string fields carry text values.
 */
using System.Xml.Serialization;
[XmlRootAttribute(ElementName = "root")]
public class IniSettings 
{
	public int configUpdate;
	public int start_delay;
	public int start_freq;
    public int min_seconds_before_first_promoscreen;
    public int min_seconds_between_promoscreens;
    public int schedule_push_notifications;
	public int min_memory_for_review;
	public int min_screenheight_for_review;
	public int use_superawesome_banner;
	public int seconds_before_first_video_ad;
	public int seconds_between_video_ads;
	public int credits_available_at_start;
	public int offer_facebook_buy_option;
	public string popup_at_start;
	public string popup_at_back_to_index;
	public string popup_at_app_close;
	public string popup_at_interstitial_close;
    public string popup_at_back_from_opened_ad;
	public string buttons_on_index;
	public string specific_app_packagename;
	public string ad_networks;
	public string languages_limited_experience;
}
