/*
 * Sends app events and screen views to Google Analytics through one scene-wide component, found
 * lazily the same way SocialManager finds its instance. Start begins tracking, and each log method
 * sends an event with a fixed category, an empty label and the value -1. The index, canvas,
 * page-selection, saved-drawing and advertising events are sent only while DoCollectAnalytics is
 * true. Share, ebook, promo-popup, store and screen hits are sent without that check.
 */
using UnityEngine;
using System.Linq;

public class Tracking : MonoBehaviour {

	static Tracking _instance;
	public static Tracking instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(Tracking)) as Tracking;
			}
			return _instance;
		}
	}
	
	void Start () {
		GoogleAnalytics.StartTracking();
	}

	public void logIndexButtonEvent(string action) {
		if (SettingsTheme.DoCollectAnalytics) {
			GoogleAnalytics.Client.SendEventHit("IndexButton", action, string.Empty, -1);
		}
	}

	public void logCanvasButtonEvent(string action) {
		if (SettingsTheme.DoCollectAnalytics) {
			GoogleAnalytics.Client.SendEventHit("CanvasButton", action, string.Empty, -1);
		}
	}

	public void logShareEvent(string action) {
			GoogleAnalytics.Client.SendEventHit("Share", action, string.Empty, -1);
	}

	public void logEbookEvent(string action) {
			GoogleAnalytics.Client.SendEventHit("Ebook", action, string.Empty, -1);
	}

	public void logPromoPopupEvent(string action) {
		GoogleAnalytics.Client.SendEventHit("PromoPopup", action, string.Empty, -1);
	}

	public void logSelectColoringPageEvent(string name) {
		if (SettingsTheme.DoCollectAnalytics) {
			GoogleAnalytics.Client.SendEventHit("Coloringpage Selected", name, string.Empty, -1);
		}
	}

	public void logColoringPageStoreEvent(string name) {
			GoogleAnalytics.Client.SendEventHit("ColoringpageStore", name, string.Empty, -1);
	}

	public void logHandleSavedDrawingEvent(string action) {
		if (SettingsTheme.DoCollectAnalytics) {
			GoogleAnalytics.Client.SendEventHit("Saved Drawing Gallery", action, string.Empty, -1);
		}
	}

	public void logAdvertisingevent(string action) {
		if (SettingsTheme.DoCollectAnalytics) {
			GoogleAnalytics.Client.SendEventHit("Advertising", action, string.Empty, -1);
		}
	}

	public void logScreen(string screenName) {
		// Every screen name gets the "_New: " prefix, so "Index" is reported as "_New: Index".
		GoogleAnalytics.Client.SendScreenHit("_New: "+screenName);
	}
	



}
internal static class Extensions {
	/// <summary>
	/// Returns true when item equals any of the listed values, using default equality. For example,
	/// 3.In(1, 2, 3) returns true, and an empty list returns false. Passing a null array explicitly
	/// makes Contains throw.
	/// </summary>
	public static bool In<T>(this T item, params T[] checkValues) {
		return checkValues.Contains(item);
	}
}
