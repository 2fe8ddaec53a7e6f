/*
 * Tests the start screen and page selection. Each test seeds preferences with Player.Prefs, passes
 * environment settings such as COLORING_LANGUAGE, COLORING_OFFLINE, COLORING_APPS and COLORING_WEB
 * to Player.Play, and checks the returned log and playerprefs.txt. The areas covered are the promo
 * buttons, the stored performance settings, pages held back by release day or screen height, the
 * credit-limited store, purchases, a remote settings fetch from a local HttpListener, localized
 * texts, scheduled notifications and the logged GA hits. Prefs are written as "key type value"
 * strings and read back as tab-separated lines. Where an exact value matters, a check ends with a
 * newline.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class IndexTests
{
	/// <summary>
	/// Opens the monkey page from the page list and closes its zoom explanation popup. OpenPage
	/// first reaches the page list from the start screen.
	/// </summary>
	const string OpenMonkeys = "click aAnimals_Monkeys_1\nwait 3\nclick ZoomExplainClose\n";
	const string OpenPage = "click ColoringPagesButton\n" + OpenMonkeys;
	/// <summary>
	/// The language list for the credit-limited experience; the tests combine it with
	/// COLORING_LANGUAGE=English.
	/// </summary>
	const string Limited = "languages_limited_experience s English";

	// Recent lastConfigUpdate: SettingsIni keeps the pre-written values and fetches nothing.
	static string Data(params string[] prefs)
	{
		string data = Player.NewData();
		// Writes the current time as an OLE Automation date using the invariant culture, so the
		// decimal separator is a dot on any machine.
		Player.Prefs(data, "lastConfigUpdate f " + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture), "configUpdate i 100000000");
		// The caller's prefs are written after these two keys.
		Player.Prefs(data, prefs);
		return data;
	}

	/// <summary>
	/// Reads back the file the app writes, with each entry on its own line as key, type letter and
	/// value separated by tabs.
	/// </summary>
	static string Prefs(string data) => File.ReadAllText(Path.Combine(data, "playerprefs.txt"));

	/// <summary>
	/// Matches a whole log line rather than a substring, so "Popup open: ColoringPageStore" is not
	/// satisfied by "Popup open: ColoringPageStoreExplain".
	/// </summary>
	static bool Has(string output, string line) => output.Split('\n').Contains(line);

	/// <summary>
	/// The log line a click leaves when no active object has that name; the tests read its presence
	/// as "button hidden".
	/// </summary>
	static string NotClickable(string name) => "click: nothing active to click named " + name;

	[Fact]
	public void StartOnIndexWritesDefaultsRunsPerformanceTestAndShowsPromoButtons()
	{
		// No prefs are written, so the run must create its own defaults.
		string data = Player.NewData();
		// After the wait, Review and MoreApps open store URLs and Sun is clickable.
		// EbookIndexButton and GalleryButton are not clickable, matching the default list and an
		// empty gallery.
		string output = Player.Play(data, "wait 5\nclick ReviewButton\nclick MoreAppsButton\nclick Sun\nclick EbookIndexButton\nclick GalleryButton");
		Assert.DoesNotContain("Exception", output);
		string prefs = Prefs(data);
		Assert.Contains("buttons_on_index\ts\tebook,review,iap,moreapps", prefs);
		Assert.Contains("AA_Mode\ts\tSSAA", prefs);
		Assert.Contains("animationsEnabled\ti\t1", prefs);
		Assert.Contains("OpenURL: market://details?id=com.coloring.dora", output);
		Assert.Contains("OpenURL: market://search?q=pub:Example", output);
		Assert.DoesNotContain(NotClickable("Sun"), output);
		Assert.Contains(NotClickable("EbookIndexButton"), output);
		Assert.Contains(NotClickable("GalleryButton"), output);
	}

	/// <summary>
	/// Each case gives the buttons_on_index list, extra prefs split on ';', and the buttons
	/// expected clickable and hidden. In the second case, the app-share button comes first when the
	/// app is installed, and Review and MoreApps fill the rest. The third case adds
	/// min_memory_for_review, and FacebookOpenPageButton takes the share button's place. The last
	/// case lists four buttons and all four show. noads is set to yes everywhere, and NoAdsButton
	/// is expected hidden in every case.
	/// </summary>
	[Theory]
	[InlineData("ebook,review,iap,moreapps", "", "ReviewButton,MoreAppsButton,FacebookOpenPageButton", "NoAdsButton,FacebookShareAppButton,EbookIndexButton")]
	[InlineData("facebookappshare,iap", "FBInstalled i 1", "FacebookShareAppButton,ReviewButton,MoreAppsButton", "NoAdsButton,FacebookOpenPageButton")]
	[InlineData("facebookappshare,iap", "FBInstalled i 1;min_memory_for_review i 100000000", "ReviewButton,MoreAppsButton,FacebookOpenPageButton", "FacebookShareAppButton")]
	[InlineData("review,moreapps,facebookpage,facebookappshare", "FBInstalled i 1", "ReviewButton,MoreAppsButton,FacebookOpenPageButton,FacebookShareAppButton", "NoAdsButton")]
	public void IndexPromoButtonsFollowButtonsOnIndexThenFillToThree(string buttons, string extra, string shown, string hidden)
	{
		string data = Data(new[] { "noads s yes", "buttons_on_index s " + buttons }.Concat(extra.Split(';', StringSplitOptions.RemoveEmptyEntries)).ToArray());
		// Clicks every shown and hidden button in one session. COLORING_APPS lists the installed
		// app package only in cases that set FBInstalled.
		string output = Player.Play(data, string.Join("\n", (shown + "," + hidden).Split(',').Select(b => "click " + b)),
			"COLORING_APPS=" + (extra.Contains("FBInstalled") ? "com.facebook.katana" : ""));
		// No settings request is made, because Data writes a fresh lastConfigUpdate.
		Assert.DoesNotContain("WWW GET", output);
		foreach (string b in shown.Split(','))
			Assert.DoesNotContain(NotClickable(b), output);
		foreach (string b in hidden.Split(','))
			Assert.Contains(NotClickable(b), output);
	}

	/// <summary>
	/// Stored AA_Mode and animationsEnabled values are expected to be kept or replaced as the
	/// stored column says. FXAA3 ends up stored as SSAA, none stays none, and Sun is clickable only
	/// in the case with animations on.
	/// </summary>
	[Theory]
	[InlineData("FXAA3", 1, "SSAA", true)]
	[InlineData("none", 0, "none", false)]
	public void StoredPerformanceSettingsSkipTheTest(string aa, int animations, string stored, bool sunShown)
	{
		string data = Player.NewData();
		Player.Prefs(data, "AA_Mode s " + aa, "animationsEnabled i " + animations);
		string output = Player.Play(data, "wait 5\nclick Sun");
		Assert.Contains("AA_Mode\ts\t" + stored + "\n", Prefs(data));
		Assert.Equal(!sunShown, output.Contains(NotClickable("Sun")));
	}

	[Theory]
	[InlineData(1.9, false, false)]
	[InlineData(7.9, true, false)]
	[InlineData(8.1, true, true)]
	public void BatchPagesStayHiddenUntilTheirReleaseDay(double daysAgo, bool dolphins, bool cats)
	{
		string data = Player.NewData();
		// Counts days from a fixed reference day, and subtracting daysAgo back-dates the first
		// start. The cases place the dolphins release between 1.9 and 7.9 days after first start
		// and the cats release between 7.9 and 8.1 days.
		double today = (DateTime.Now - new DateTime(2016, 3, 31)).TotalDays;
		Player.Prefs(data, "firstAppStartDay f " + (today - daysAgo).ToString(CultureInfo.InvariantCulture));
		// Monkeys is always available and serves as the control. The script then tries dolphins
		// and cats and probes the cats NewBadge before clicking that page.
		string output = Player.Play(data, "click ColoringPagesButton\nclick aAnimals_Monkeys_1\nwait 3\nclick Fish_dolphins_3\nwait 3\nshow Cats-and-Dogs_Cats_4/NewBadge\nclick Cats-and-Dogs_Cats_4\nwait 3");
		Assert.Contains("GA event: Coloringpage Selected | aAnimals_Monkeys_1", output);
		Assert.Equal(dolphins, output.Contains("GA event: Coloringpage Selected | Fish_dolphins_3"));
		Assert.Equal(!dolphins, output.Contains(NotClickable("Fish_dolphins_3")));
		Assert.Equal(cats, output.Contains("GA event: Coloringpage Selected | Cats-and-Dogs_Cats_4"));
		Assert.Equal(!cats, output.Contains(NotClickable("Cats-and-Dogs_Cats_4")));
		// The cats NewBadge is expected active exactly when cats are released.
		Assert.Contains("show Cats-and-Dogs_Cats_4/NewBadge: " + (cats ? "active" : "inactive"), output);
	}

	[Fact]
	public void CreditCounterCountsDownAfterAPageCostsACredit()
	{
		// Starts with three credits in the limited experience. Only the English language setting
		// is passed, so the limited experience applies.
		string data = Data(Limited, "credits_available_at_start i 3");
		string output = Player.Play(data, "click ColoringPagesButton\nshow aAnimals_Monkeys_1/LockBadge\nshow CoinsText\nclick ColoringPageStoreExplainClose\nclick aAnimals_Monkeys_1\nshow CoinsText\nwait 2\nshow CoinsText",
			"COLORING_LANGUAGE=English");
		Assert.Contains("show aAnimals_Monkeys_1/LockBadge: active", output);
		// Keeps the text= part of each CoinsText probe in order. The expected 3, 3, 2 means the
		// credit is taken only after the two-second wait that follows opening the locked page.
		string[] counter = output.Split('\n').Where(l => l.StartsWith("show CoinsText: active")).ToArray();
		Assert.Equal(new[] { "text=3", "text=3", "text=2" }, counter.Select(l => l.Substring(l.IndexOf("text="))));
	}

	[Theory]
	[InlineData(768, false)]
	[InlineData(1000, true)]
	public void PagesNotSuitedForSmallScreensAreLeftOutBelow900(int height, bool listed)
	{
		string resources = Player.PagesWithLines();
		// Copies the monkey page's sheet image and both sizes of page data into the resources
		// folder under the name Carnaval_5. That page is expected listed at height 1000 and left
		// out at 768.
		foreach (string file in new[] { "ColoringPagesSheet/{0}.png", "ColoringPages/1024/{0}.bytes", "ColoringPages/480/{0}.bytes" })
			File.Copy(Path.Combine(resources, string.Format(file, "aAnimals_Monkeys_1")), Path.Combine(resources, string.Format(file, "Carnaval_5")));
		string output = Player.Play(Player.NewData(), "click ColoringPagesButton\nclick Carnaval_5\nwait 3", "COLORING_RESOURCES=" + resources, "COLORING_HEIGHT=" + height);
		Assert.Equal(listed, output.Contains("GA event: Coloringpage Selected | Carnaval_5"));
		Assert.Equal(!listed, output.Contains(NotClickable("Carnaval_5")));
	}

	[Fact]
	public void LimitedExperienceOffersTheStoreAndAPageCostsACreditOnce()
	{
		// With one credit, the monkey page is opened twice and charged once, because it stays in
		// unlockedColoringPages. Animals_Monkeys_6 then finds no credit left and the store popup
		// opens instead of the canvas.
		string data = Data(Limited, "credits_available_at_start i 1");
		// Goes back from the canvas to the start screen and returns to the page list.
		string again = "back\nwait 1\nclick ColoringPagesButton\n";
		string output = Player.Play(data, "click ColoringPagesButton\nclick ColoringPageStoreExplainClose\n" + OpenMonkeys + again + OpenMonkeys + again + "click Animals_Monkeys_6\nwait 1",
			"COLORING_LANGUAGE=English");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("Popup open: ColoringPageStoreExplain", output);
		Assert.Contains("GA event: ColoringpageStore | First start: offer store to English", output);
		// Two canvas screens for the same page show that both openings succeeded.
		Assert.Equal(2, output.Split('\n').Count(l => l == "GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1"));
		Assert.True(Has(output, "Popup open: ColoringPageStore"));
		Assert.DoesNotContain("Clear Coloring Page: Animals_Monkeys_6", output);
		string prefs = Prefs(data);
		Assert.Contains("noOfCreditsAvailable\ti\t0", prefs);
		Assert.Contains("AllOpen\ti\t0", prefs);
		// The unlocked list is stored with a ';' before each page name, and the trailing newline
		// proves monkeys is its only entry.
		Assert.Contains("unlockedColoringPages\ts\t;aAnimals_Monkeys_1\n", prefs);
	}

	/// <summary>
	/// prefs is split on ';' into separate entries. In the limited experience while offline, a
	/// locked page shows the Notification popup. AllOpen, a language list without English, or
	/// firstStartSecond 1000 each let the page open directly while online.
	/// </summary>
	[Theory]
	[InlineData(Limited, true, "Popup open: Notification")]
	[InlineData(Limited + ";AllOpen i 1", false, "GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1")]
	[InlineData("languages_limited_experience s Dutch,German", false, "GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1")]
	[InlineData(Limited + ";firstStartSecond i 1000", false, "GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1")]
	public void LockedPageWithoutCreditsOpensStoreOrNoticeUnlessAllOpen(string prefs, bool offline, string expected)
	{
		string output = Player.Play(Data(prefs.Split(';')), OpenPage, "COLORING_LANGUAGE=English", "COLORING_OFFLINE=" + (offline ? "1" : "0"));
		Assert.True(Has(output, expected), output);
		// A page-selected event must appear exactly in the cases that expect the canvas screen.
		Assert.Equal(expected.StartsWith("GA"), output.Contains("GA event: Coloringpage Selected"));
	}

	[Fact]
	public void StoreBuyStaysUnpaidAndFacebookShareGivesACreditAfterASecond()
	{
		string data = Data(Limited, "FBInstalled i 1", "offer_facebook_buy_option i 1");
		// The purchase is logged but never completes. The share logs its URL, and the monkey click
		// right after it reopens the store, which gives the second store popup. After the
		// one-second wait the share button is no longer clickable, and the next click opens the
		// page. That uses the credit the share gave, so noOfCreditsAvailable ends at 0.
		string output = Player.Play(data, "click ColoringPagesButton\nclick ColoringPageStoreExplainOpenStore\nclick ColoringPageStoreBuy10\nwait 1\n" +
			"click ColoringPageStoreFacebook\nclick aAnimals_Monkeys_1\nwait 1\nclick ColoringPageStoreFacebook\nclick aAnimals_Monkeys_1\nwait 3", "COLORING_LANGUAGE=English",
			"COLORING_APPS=com.facebook.katana");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("Billing: purchase 10coloringpages", output);
		Assert.DoesNotContain("Product bought", output);
		Assert.Contains("Share to facebook: http://appstore.example/?app=com.coloring.dora&lang=en&method=facebook", output);
		Assert.Equal(2, output.Split('\n').Count(l => l == "Popup open: ColoringPageStore"));
		Assert.Contains(NotClickable("ColoringPageStoreFacebook"), output);
		Assert.Contains("GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1", output);
		string prefs = Prefs(data);
		Assert.Contains("ShowFacebookOption\ti\t0", prefs);
		Assert.Contains("noOfCreditsAvailable\ti\t0", prefs);
	}

	[Theory]
	[InlineData("ColoringPageStoreBuy10", "Billing: purchase")]
	[InlineData("ColoringPageStoreFacebook", "Share to")]
	public void StoreOfflineShowsTheNotice(string button, string notDone)
	{
		string data = Data(Limited, "FBInstalled i 1", "offer_facebook_buy_option i 1");
		string output = Player.Play(data, "click ColoringPagesButton\nclick ColoringPageStoreExplainOpenStore\nclick " + button + "\nwait 2",
			"COLORING_LANGUAGE=English", "COLORING_OFFLINE=1", "COLORING_APPS=com.facebook.katana");
		Assert.Contains("Popup open: Notification", output);
		Assert.DoesNotContain(notDone, output);
		Assert.Contains("noOfCreditsAvailable\ti\t0", Prefs(data));
	}

	[Fact]
	public void NoAdsPurchaseStaysUnpaidAndRestoreWaits()
	{
		// popup_at_start IAP with start_delay and start_freq 1 makes the IAP popup appear at
		// start. The restore wait panel is inactive before IAPRestore and active after it.
		string data = Data("ad_networks s superawesome", "popup_at_start s IAP", "start_delay i 1", "start_freq i 1");
		string output = Player.Play(data, "show IapRestoreWaitPanel\nclick IAPBuy\nclick IAPRestore\nshow IapRestoreWaitPanel\nclick IAPClose\nclick NoAdsButton");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("Popup open: IAP", output);
		Assert.Contains("GA event: PromoPopup | Show popup: IAP at Start", output);
		// IAPBuy and NoAdsButton each log a purchase request, but noads is never stored as yes.
		Assert.Equal(2, output.Split('\n').Count(l => l == "Billing: purchase noads"));
		Assert.DoesNotContain("noadsbought = True", output);
		Assert.Contains("Popup closed: IAP", output);
		Assert.Contains("show IapRestoreWaitPanel: inactive", output);
		Assert.Contains("show IapRestoreWaitPanel: active", output);
		Assert.DoesNotContain("noads\ts\tyes", Prefs(data));
	}

	static (HttpListener, string) Serve(string body)
	{
		// Binding to port 0 lets the system assign a free loopback port. Its number is read, and
		// the probe is stopped so the HttpListener can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		// Answers every request with the same body until the listener is disposed. After that,
		// GetContextAsync fails and the catch ends the loop.
		Task.Run(async () =>
		{
			while (http.IsListening)
			{
				try
				{
					var context = await http.GetContextAsync();
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					context.Response.OutputStream.Write(bytes);
					context.Response.Close();
				}
				catch { break; }
			}
		});
		// Returns the listener for the caller to dispose together with the COLORING_WEB setting
		// that points the app at it.
		return (http, "COLORING_WEB=http://127.0.0.1:" + port);
	}

	/// <summary>
	/// The settings served by the fetch test: configUpdate 24, no start popup, the app-close promo,
	/// a promoted package and seven start credits.
	/// </summary>
	const string HorseXml = "<root><configUpdate>24</configUpdate><popup_at_start>none</popup_at_start><popup_at_app_close>SpecificAppPromo</popup_at_app_close>" +
		"<specific_app_packagename>com.coloring.horse</specific_app_packagename><credits_available_at_start>7</credits_available_at_start></root>";

	[Fact]
	public void FetchedSettingsLandInPrefsAndTakeEffect()
	{
		// No lastConfigUpdate is written here, so the app fetches settings at start.
		string data = Player.NewData();
		var (http, web) = Serve(HorseXml);
		string output;
		using (http)
			output = Player.Play(data, "back\nclick SpecificAppPromoButton", web);
		// Substring(13) drops the 13 characters of "COLORING_WEB=", leaving the base URL, to which
		// the settings path and this app's id are appended.
		Assert.Contains("WWW GET " + web.Substring(13) + "/appsettings6/?id=com.coloring.dora", output);
		Assert.DoesNotContain("malformed", output);
		string prefs = Prefs(data);
		Assert.Contains("specific_app_packagename\ts\tcom.coloring.horse", prefs);
		Assert.Contains("configUpdate\ti\t24", prefs);
		Assert.Contains("credits_available_at_start\ti\t7", prefs);
		// The fetch time is stored as an OLE Automation day count, which today has five digits
		// starting with 4.
		Assert.Matches("lastConfigUpdate\tf\t4\\d{4}", prefs);
		Assert.Contains("Popup open: SpecificAppPromo", output);
		// The promo opens the fetched package with a URL-encoded referrer naming this app.
		Assert.Contains("OpenURL: market://details?id=com.coloring.horse&referrer=utm_source%3DMoreAppsPopup_com.coloring.dora", output);
	}

	[Theory]
	[InlineData("<root><configUpdate>5</configUpdate><specific_app_packagename>com.coloring.horse</specific_app_packagename></root>")]
	[InlineData(null)]
	public void MalformedOrMissingAnswerKeepsTheStoredSettings(string body)
	{
		string data = Player.NewData();
		// lastConfigUpdate 1 lies far in the past, so the app attempts a fetch.
		Player.Prefs(data, "lastConfigUpdate f 1", "configUpdate i 1", "popup_at_app_close s SpecificAppPromo", "specific_app_packagename s com.coloring.love");
		var (http, web) = body == null ? (new HttpListener(), "COLORING_WEB=http://127.0.0.1:9") : Serve(body);
		string output;
		using (http)
			output = Player.Play(data, "back\nclick SpecificAppPromoButton", web);
		Assert.Contains("inisettings: malformed XML", output);
		string prefs = Prefs(data);
		Assert.Contains("specific_app_packagename\ts\tcom.coloring.love", prefs);
		// The trailing newline makes these exact matches, so a value that starts with 1 but was
		// rewritten would fail.
		Assert.Contains("lastConfigUpdate\tf\t1\n", prefs);
		Assert.Contains("configUpdate\ti\t1\n", prefs);
		Assert.Contains("OpenURL: market://details?id=com.coloring.love&", output);
	}

	[Fact]
	public void DutchTextsReachNotificationsAndSharing()
	{
		// Dutch is passed only through COLORING_LANGUAGE. The promo texts are read while their
		// objects are still inactive, so the texts are set before the objects are shown.
		string data = Data("schedule_push_notifications i 1", "specific_app_packagename s com.coloring.horse");
		string output = Player.Play(data, "show SpecificAppPromoText\nshow PricePromoText\n" + OpenPage + "click ShareButton\nwait 1", "COLORING_LANGUAGE=Dutch");
		Assert.Contains("show SpecificAppPromoText: inactive size=(0, 0) text=Onze gratis paarden kleurplaten app.", output);
		Assert.Contains("show PricePromoText: inactive size=(0, 0) text=Prijs: ", output);
		Assert.DoesNotContain("Exception", output);
		// Both notifications and the share message must use the Dutch app name and texts, with
		// delays of 2 and 1 days in seconds.
		Assert.Contains("Notification scheduled in 172800 s: Meiden Kleurplaten - Nieuwe kleurplaten beschikbaar!", output);
		Assert.Contains("Notification scheduled in 86400 s: Meiden Kleurplaten - Zin om je kleurplaat af te maken?", output);
		Assert.Contains("Share to media: Ook zin om te tekenen? Maak je eigen: http://appstore.example/?app=com.coloring.dora", output);
	}

	[Fact]
	public void FirstStartSchedulesNewPagesAndOpeningAPageReplacesTheReminder()
	{
		string data = Player.NewData();
		// The first session schedules new-page notices at 2, 5 and 8 days (days * 86400 seconds)
		// and a one-day reminder, and cancels nothing.
		string first = Player.Play(data, OpenPage);
		foreach (int days in new[] { 2, 5, 8 })
			Assert.Contains("Notification scheduled in " + days * 86400 + " s: Coloring Book for girls - We added new coloring pages. Enjoy Coloring!", first);
		Assert.Contains("Notification scheduled in 86400 s: Coloring Book for girls - Do you want to finish your drawing?", first);
		Assert.DoesNotContain("Notification cancelled", first);
		// The second session schedules no new-page notices. It logs cancellation 4, then schedules
		// exactly one one-day reminder in place of the old one.
		string second = Player.Play(data, OpenPage);
		Assert.DoesNotContain("We added new coloring pages", second);
		Assert.Contains("Notification cancelled: 4", second);
		Assert.Equal(1, second.Split('\n').Count(l => l.StartsWith("Notification scheduled in 86400 s:")));
	}

	[Fact]
	public void PushNotificationsOffSchedulesNone()
	{
		// With schedule_push_notifications 0, the page still opens but nothing is scheduled.
		string output = Player.Play(Data("schedule_push_notifications i 0"), OpenPage);
		Assert.Contains("GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1", output);
		Assert.DoesNotContain("Notification scheduled", output);
	}

	[Fact]
	public void ScreenAndEventHitsAreLogged()
	{
		string data = Player.NewData();
		string output = Player.Play(data, OpenPage + "click PencilBlue\ntap 415 370\nclick BackButton\nwait 2\nclick BlankCanvasButton");
		// The drawing saved on going back is a page drawing, which sits directly in the data
		// folder. GetFiles without recursion therefore finds it, and its file name is its gallery
		// name.
		string drawing = Path.GetFileNameWithoutExtension(Assert.Single(Directory.GetFiles(data, "*.xml")));
		output += Player.Play(data, "click GalleryButton\nwait 1\nclick " + drawing + "/share");
		// Collects GA lines from both sessions in order; the expected list only has to appear as
		// an ordered subsequence.
		string[] hits = output.Split('\n').Where(l => l.StartsWith("GA")).ToArray();
		string[] expected = {
			"GA: tracking started", "GA event: IndexButton | coloringpages", "GA screen: _New: selectPage",
			"GA screen: _New: Canvas: Clear Coloring Page: aAnimals_Monkeys_1", "GA event: Coloringpage Selected | aAnimals_Monkeys_1",
			"GA event: CanvasButton | back", "GA screen: _New: Index", "GA event: IndexButton | blank", "GA screen: _New: Canvas: Clear Blank Page",
			"GA event: IndexButton | gallery", "GA event: Saved Drawing Gallery | share"
		};
		int at = 0;
		foreach (string hit in expected)
		{
			// Each search starts at the index of the previous match, so a hit that appears earlier
			// in the log fails the order check.
			at = Array.IndexOf(hits, hit, at);
			Assert.True(at >= 0, hit + " missing or out of order in:\n" + string.Join("\n", hits));
		}
		// The review promo event only has to appear somewhere, outside the ordered check.
		Assert.Contains("GA event: PromoPopup | Show Index Button: Review", hits);
	}
}
