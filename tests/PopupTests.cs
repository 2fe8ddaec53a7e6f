/*
 * Runs the player as a separate process through Player.Play with a script of commands and seeded
 * prefs, then checks the text it printed: popups opening and closing, analytics screen and event
 * lines, interstitials, shares and the quit line. Each test gets a fresh data folder from Data, so
 * no run sees another's prefs or files. Results are checked either for order with InOrder or for
 * the number of occurrences with Count. Apart from the BackFromCanvas script, the tests share no
 * state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PopupTests
{
	/// <summary>
	/// The one-second wait gives the return to the index, and any interstitial or promo shown on
	/// the way, time to finish before the next command.
	/// </summary>
	const string BackFromCanvas = "click BlankCanvasButton\nback\nwait 1\n";

	// Settings as a finished fetch left them, so that SettingsIni keeps these values.
	static string Data(params string[] prefs)
	{
		string data = Player.NewData();
		// The time is written as an OLE Automation date in the invariant culture, so the decimal
		// separator is '.' whatever the machine locale. The test's own prefs are appended after
		// these two lines.
		Player.Prefs(data, new[] { "lastConfigUpdate f " + DateTime.Now.ToOADate().ToString(CultureInfo.InvariantCulture), "configUpdate i 100000" }.Concat(prefs).ToArray());
		return data;
	}

	/// <summary>
	/// Each search starts at the end of the previous match, so the lines must appear in this order
	/// but may have other text between them. For the output "A x B", the lines "A","B" pass, while
	/// "B","A" fail because the search for A begins after B. On failure the message includes the
	/// whole output.
	/// </summary>
	static void InOrder(string output, params string[] lines)
	{
		int at = 0;
		foreach (string line in lines)
		{
			int next = output.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(next >= 0, "not found after " + at + ": " + line + "\n" + output);
			at = next + line.Length;
		}
	}

	/// <summary>
	/// Regex.Escape makes characters such as '|' in event lines match literally, so this counts
	/// exact occurrences that do not overlap.
	/// </summary>
	static int Count(string output, string line) { return Regex.Matches(output, Regex.Escape(line)).Count; }

	[Fact]
	public void BackClosesThePopupThenLeavesCanvasAndPageListThenQuits()
	{
		// The first back closes ZoomExplain and the second leaves the canvas. The final back quits
		// from the index, so the last click must not open the page list a third time, which is why
		// exactly 2 selectPage screens are expected.
		string output = Player.Play(Data(), "click ColoringPagesButton\nclick aAnimals_Monkeys_1\nwait 3\nback\nback\nwait 1\nclick ColoringPagesButton\nback\nback\nclick ColoringPagesButton");
		InOrder(output, "Popup open: ZoomExplain", "Popup closed: ZoomExplain", "CanvansToIndex", "GA screen: _New: Index", "GA screen: _New: selectPage", "GA screen: _New: Index", "Quit");
		Assert.Equal(2, Count(output, "GA screen: _New: selectPage"));
	}

	[Theory]
	[InlineData("")]
	[InlineData("click NoAdsPromoClose\n")]
	public void OnTheIndexTheBackAfterTheAppClosePromoQuits(string between)
	{
		// Whether the promo is still open or was closed first, the next back quits. The trailing
		// click must then have no effect, so selectPage never appears.
		string output = Player.Play(Data("popup_at_app_close s NoAdsPromo"), "back\n" + between + "back\nclick ColoringPagesButton");
		InOrder(output, "Popup open: NoAdsPromo", "Quit");
		Assert.DoesNotContain("selectPage", output);
	}

	[Theory]
	[InlineData("popup_at_start", "", "Start")]
	[InlineData("popup_at_back_to_index", BackFromCanvas, "BackToCanvas")]
	[InlineData("popup_at_app_close", "back", "AppClose")]
	[InlineData("popup_at_interstitial_close", BackFromCanvas, "InterstitialClose")]
	[InlineData("popup_at_back_from_opened_ad", BackFromCanvas + "pause\nresume", "BackFromOpenedAd")]
	public void EachMomentOpensItsPromo(string setting, string commands, string moment)
	{
		// Exactly one popup is expected for each moment, together with the matching GA event
		// naming that moment.
		string output = Player.Play(Data(setting + " s SpecificAppPromo", "ad_networks s superawesome"), commands);
		Assert.Equal(1, Count(output, "Popup open: SpecificAppPromo"));
		Assert.Contains("GA event: PromoPopup | Show popup: SpecificAppPromo at " + moment, output);
	}

	[Theory]
	[InlineData("back", false, "min_seconds_before_first_promoscreen i 60")]
	[InlineData("wait 61\nback", true, "min_seconds_before_first_promoscreen i 60")]
	[InlineData("click SpecificAppPromoClose\nback", false, "min_seconds_between_promoscreens i 60", "popup_at_start s SpecificAppPromo")]
	[InlineData("click SpecificAppPromoClose\nwait 61\nback", true, "min_seconds_between_promoscreens i 60", "popup_at_start s SpecificAppPromo")]
	[InlineData("back", false, "noads s yes")]
	public void PromoTiming(string commands, bool shown, params string[] prefs)
	{
		// The two asserts are exclusive: the back either opens the NoAdsPromo or quits the app.
		string output = Player.Play(Data(prefs.Append("popup_at_app_close s NoAdsPromo").ToArray()), commands);
		Assert.Equal(shown, output.Contains("Popup open: NoAdsPromo"));
		Assert.Equal(!shown, output.Contains("Quit"));
	}

	[Theory]
	[InlineData("none")]
	[InlineData("Nonsense")]
	[InlineData("FacebookShareApp")]
	public void NoPromoForNoneAnUnknownNameOrOneTakenOut(string promo)
	{
		string output = Player.Play(Data("popup_at_app_close s " + promo), "wait 1\nback");
		Assert.DoesNotContain("Popup open", output);
		Assert.Contains("Quit", output);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	[InlineData(3, false)]
	public void StartPromoFromTheDelayThenEveryFreqthStart(int startsBefore, bool shown)
	{
		// Among stored start counts 1, 2 and 3, only 2 is expected to show the start promo under
		// this delay and frequency.
		string output = Player.Play(Data("popup_at_start s SpecificAppPromo", "start_delay i 3", "start_freq i 2", "startCount i " + startsBefore), "");
		Assert.Equal(shown, output.Contains("Popup open: SpecificAppPromo"));
	}

	[Theory]
	[InlineData("", "click NoAdsPromoClose")]
	[InlineData("click PencilBlue\ndrag 300 368 700 368\n", "back")]
	public void ClosingThePromoOnTheWayBackCompletesTheReturn(string draw, string close)
	{
		// In both cases, closing the promo with its button or with back (after a drawn stroke)
		// must still reach the index, with no interstitial shown.
		string output = Player.Play(Data("popup_at_back_to_index s NoAdsPromo", "ad_networks s superawesome"), "click BlankCanvasButton\n" + draw + "back\nwait 1\n" + close);
		InOrder(output, "Popup open: NoAdsPromo", "Popup closed: NoAdsPromo", "GA screen: _New: Index");
		Assert.DoesNotContain("interstitial shown", output);
	}

	[Theory]
	[InlineData("superawesome", "SuperAwesome")]
	[InlineData("applovin", "AppLovin")]
	[InlineData("admob", "AdMob")]
	public void AnInterstitialShowsOnEachReturnToTheIndex(string network, string name)
	{
		string output = Player.Play(Data("ad_networks s " + network), BackFromCanvas + BackFromCanvas);
		InOrder(output, "GA event: Advertising | Show interstitial: " + name, name + ": interstitial shown", "GA screen: _New: Index", name + ": interstitial shown", "GA screen: _New: Index");
	}

	[Fact]
	public void NoInterstitialWithoutAdsAndTheReturnStillCompletes()
	{
		string output = Player.Play(Data("ad_networks s superawesome,applovin", "noads s yes"), BackFromCanvas);
		Assert.DoesNotContain("interstitial shown", output);
		Assert.Contains("GA screen: _New: Index", output);
	}

	[Theory]
	[InlineData("superawesome", 1)]
	[InlineData("none", 0)]
	public void BackFromAnOpenedAdOnceOnResumeAfterAnInterstitial(string networks, int promos)
	{
		// The second pause and resume must not reopen the promo. With the network set to none, the
		// promo never opens at all.
		string output = Player.Play(Data("ad_networks s " + networks, "popup_at_back_from_opened_ad s NoAdsPromo"), BackFromCanvas + "pause\nresume\nclick NoAdsPromoClose\npause\nresume");
		Assert.Equal(promos, Count(output, "Popup open: NoAdsPromo"));
	}

	[Fact]
	public void InstalledAppsShowTheirShareButtonsAndTheCanvasSharesToThem()
	{
		string data = Data("buttons_on_index s facebookpage");
		// Play splits the COLORING_APPS setting at its first '=' and passes it to the player as an
		// environment variable.
		string output = Player.Play(data, "wait 1\nclick FacebookOpenPageButton\nclick BlankCanvasButton\nclick ShareTwitterButton\nwait 1\nclick ShareWhatsappButton\nwait 1",
			"COLORING_APPS=com.facebook.katana,com.twitter.android,com.whatsapp");
		Assert.DoesNotContain("nothing active", output);
		Assert.Contains("OpenURL: http://www.facebook.com/examplepage", output);
		foreach (string target in new[] { "twitter", "com.whatsapp" })
			Assert.Contains("Share to " + target + ": ", output);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data, "shared", "com.whatsapp.png")));
		// Prefs are stored one per line with tab-separated fields, so this checks that FBInstalled
		// was saved as the integer 1.
		Assert.Contains("FBInstalled\ti\t1", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "playerprefs.txt")));
	}

	[Theory]
	[InlineData("FBInstalled i 1", "Share to facebook: http://appstore.example/?app=")]
	[InlineData("popup_at_start s FacebookShareApp", "OpenURL: http://www.facebook.com/examplepage")]
	public void FacebookShareAppSharesOrOpensThePage(string pref, string result)
	{
		// When the case does not use FBInstalled, COLORING_APPS is set to an empty value. Either
		// way, the result line must appear between the popup opening and closing.
		string output = Player.Play(Data("buttons_on_index s facebookappshare", pref), "wait 1\nclick FacebookShareAppButton\nclick FacebookShareAppYes",
			"COLORING_APPS=" + (pref.StartsWith("FBInstalled") ? "com.facebook.katana" : ""));
		InOrder(output, "Popup open: FacebookShareApp", result, "Popup closed: FacebookShareApp");
	}
}
