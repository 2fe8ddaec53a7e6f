/*
 * Static settings for a coloring app, read elsewhere through getters. They cover the package name
 * and the store links built from it, ad network switches and IDs, analytics and zoom-hint
 * switches, and small-screen limits. They also hold the ordered coloring page list and a batch
 * table that maps pages to a number of days. Nearly every value is fixed when the class loads, but
 * appName stays empty until Awake picks a localized name from the device language. Start turns on
 * two optional scene objects when useVanesBoy is set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsTheme : MonoBehaviour {
	
	static bool isSimpleTheme = false; 
	public static bool IsSimpleTheme { get {return isSimpleTheme;}}
	static string packageName = "com.coloring.dora";
	public static string PackageName { get { return packageName; }}

	public bool useVanesBoy;
	public GameObject vanes;
	public GameObject boy;
	
	static int ebookID = 1;
	static bool isEbookAvailable = false;
	public static int EbookID { get { return ebookID; } }
	public static bool IsEbookAvailable { get {return isEbookAvailable;}}

	
	static int limitedExperienceOnlyAfterStartSecond = 41608401;

	public static int LimitedExperienceOnlyAfterStartSecond{ get { return limitedExperienceOnlyAfterStartSecond; } }

	/// <summary>
	/// C# runs static initializers in the order they are written, so packageName is already set
	/// here. If packageName were moved below these lines it would still be null, and both URLs
	/// would end with an empty id.
	/// </summary>
	static string appMarketUrl = "market://details?id="+packageName;
	static string appHttpUrl = "http://appstore.example/?app="+packageName;
	public static string AppMarketUrl { get { return appMarketUrl;}}
	public static string AppHttpUrl { get { return appHttpUrl;}}

	/// <summary>
	/// Stays empty until Awake runs, so any code that reads AppName earlier gets an empty string.
	/// </summary>
	static string appName = string.Empty;
	public static string AppName { get { return appName; } }

	static bool useAdColony=false;
	static string adColonyAppID = "YOUR_ADCOLONY_APP_ID";
	static string adColonyZoneID = "YOUR_ADCOLONY_ZONE_ID";
	public static bool UseAdColony { get { return useAdColony; } }
	public static string AdColonyAppID { get { return adColonyAppID;}}
	public static string AdColonyZoneID { get { return adColonyZoneID;}}
	
	static bool useChartboost = true;
	static bool useApplovin = true;
	static bool useSuperAwesome = true;
	public static bool UseChartboost { get { return useChartboost; } }
	public static bool UseApplovin { get { return useApplovin; } }
	public static bool UseSuperAwesome { get { return useSuperAwesome; } }
	
	static string superAwesomeSmallBannerID = "YOUR_SUPERAWESOME_SMALL_BANNER_ID";
	static string superAwesomeLargeBannerID = "YOUR_SUPERAWESOME_LARGE_BANNER_ID";
	static string superAwesomeSmallInterstitialID = "YOUR_SUPERAWESOME_SMALL_INTERSTITIAL_ID";
	static string superAwesomeLargeInterstitialID = "YOUR_SUPERAWESOME_LARGE_INTERSTITIAL_ID";
	public static string SuperAwesomeSmallBannerID { get { return superAwesomeSmallBannerID; }}
	public static string SuperAwesomeLargeBannerID { get { return superAwesomeLargeBannerID; }}
	public static string SuperAwesomeSmallInterstitialID { get { return superAwesomeSmallInterstitialID; }}
	public static string SuperAwesomeLargeInterstitialID { get { return superAwesomeLargeInterstitialID; }}

	static bool doShowZoomExplain = true;
	static bool doCollectAnalytics = true;
	public static bool DoShowZoomExplain { get { return doShowZoomExplain;}}
	public static bool DoCollectAnalytics { get { return doCollectAnalytics;}}
	
	/// <summary>
	/// These two limits and the collections below are public, mutable and static rather than
	/// readonly properties, so any code can change them at runtime for every reader.
	/// </summary>
	public static int smallScreenHeight = 900;
	public static int maxColoringPagesOnSmallScreenHeight = 59;

	/// <summary>
	/// Page names must match the keys used elsewhere exactly. The same names appear as keys of
	/// ColoringPagesInBatch.
	/// </summary>
	public static string[] sortedColoringPages = new string[] {
		"Cats-and-Dogs_Cats_4",
		"Cats-and-Dogs_Dogs_7",
		"Realistic-Horse_pegasus_3",
		"Realistic-Horse_pegasus_2",
		"Animals_Birds_2",
		"Summer_wind-surfing-sailing_1",
		"Summer_skateboarding_1",
		"Sport_Baseball_8",
		"Sport_Basketball_3",
		"Sport_Soccer_1",
		"Fish_dolphins_3",
		"Summer_island_6",
		"Mermaid-and-Poseidon_mermaids-playing_3",
		"Mermaid-and-Poseidon_mermaids-playing_8",
		"Fish_seahorse_4",
		"aAnimals_Monkeys_1",
		"Animals_Monkeys_6",
	};

	public static string[] notSuitedForSmallScreensColoringPages = new string[] {
		"Beach-party_c_1",
		"Beach-party_c_2",
		"Beach-party_c_3",
		"Beach-party_c_5",
		"Beach-party_s_1",
		"Beach-party_s_4",
		"Beach-party_c_4",
		"Beach-party_s_2",
		"Carnaval_5",
		"Carnaval_9",
		"Birthday-Cakes_cupcakes_c_1",
		"Birthday-Cakes_cupcakes_c_4",
		"Birthday-Cakes_cupcakes_c_5",
		"Carnaval_1",
		"Carnaval_2",
		"Carnaval_3",
		"Carnaval_6",
		"fireworks_fire-crackers_s_2",
		"fireworks_fire-crackers_s_3",
		"fireworks_fire-crackers_s_4",
		"Party-clowns_c_1",
		"Party-clowns_c_2",
		"Party-clowns_c_3",
		"Party-clowns_c_4",
		"Party-clowns_c_5",
	};	
	
	/// <summary>
	/// Keys are the batch numbers used as values in ColoringPagesInBatch. For example,
	/// "Sport_Soccer_1" is in batch 2, which maps to 5 here. A batch with no key here would cause a
	/// KeyNotFoundException if it were looked up with the indexer.
	/// </summary>
	public static Dictionary<int, int> DaysBeforeReleaseBatchOffColoringPages = new Dictionary<int, int> {
		{1, 2 },
		{2, 5 },
		{3, 8 }		
	};

	
	/// <summary>
	/// Each page belongs to one batch, 1 to 3, and a page missing from this map belongs to no
	/// batch. Adding the same name twice throws when the class loads, because collection
	/// initializers call Add.
	/// </summary>
	public static Dictionary<string, int> ColoringPagesInBatch = new Dictionary<string, int>() {
		{ "Fish_dolphins_3", 1 },
		{ "Summer_island_6", 1 },
		{ "Mermaid-and-Poseidon_mermaids-playing_3", 1 },
		{ "Mermaid-and-Poseidon_mermaids-playing_8", 1},
		{ "Fish_seahorse_4", 1 },

		{ "Cats-and-Dogs_Cats_4", 3 },
		{ "Cats-and-Dogs_Dogs_7", 3 },
		{ "Realistic-Horse_pegasus_3", 3 },
		{ "Realistic-Horse_pegasus_2", 3 },
		{ "Animals_Birds_2", 3 },

		{ "Sport_Baseball_8", 2 },
		{ "Sport_Basketball_3", 2 },
		{ "Sport_Soccer_1", 2 },
		{ "Summer_wind-surfing-sailing_1", 2 },
		{ "Summer_skateboarding_1", 2 }
	};

	public static int DaysNewNotifierVisible = 3;


	/// <summary>
	/// Both objects must be assigned when useVanesBoy is true, or SetActive throws. When the flag
	/// is false, the objects keep whatever state the scene gave them.
	/// </summary>
	void Start () {
		if (useVanesBoy) {
			vanes.SetActive (true);
			boy.SetActive (true);
		}
	}

	void Awake () {


		switch (Application.systemLanguage) {
			
		case SystemLanguage.Dutch : 
			appName = "Kleurplaten";
			break;
			
		case SystemLanguage.German : 
			appName = "Malvorlagen";
			break;
			
		case SystemLanguage.French : 
			appName = "Pages à colorier";
			break;
			
		case SystemLanguage.Portuguese : 
			appName = "Colorir";
			break;
			
		case SystemLanguage.Spanish : 
			appName = "Páginas para colorear";
			break;
			
		case SystemLanguage.Italian : 
			appName = "Disegni da colorare";
			break;
			
		case SystemLanguage.Russian : 
			appName = "Раскраски";
			break;
			
		case SystemLanguage.Chinese : 
			appName = "曼陀羅著色頁";
			break;
			
		// Any language without its own case, English included, falls through to here, so appName
		// is never left empty once Awake has run.
		default : 
			//English
			appName = "Coloring pages";
			break;
		}

	}
}
