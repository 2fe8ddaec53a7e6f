/*
 * Tracks which coloring pages the player may open, either all at once or one by one by spending
 * credits, and keeps that state, the credit count and a Facebook offer flag in PlayerPrefs. Awake
 * restores the unlocked list and flags. On its first call, InitColoringPageStore decides on a
 * fresh install whether to start in limited credit mode, then loads credits and syncs the counter
 * and store buttons. OpenColoringPage spends credits or opens the store when a locked page is
 * tapped. Purchases go through buyProduct, which connects to billing first if needed; the billing
 * callbacks registered by IapStore.initIAP then grant credits, unlock everything or fill in
 * prices.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class ColoringPageStore : Singleton<ColoringPageStore>
{
	/// <summary>
	/// Backing field; writes go through NoOfCreditsAvailable so they are saved, except where
	/// InitColoringPageStore loads the value straight from PlayerPrefs.
	/// </summary>
	private int noOfCreditsAvailable;
	private bool allOpen = false;

	/// <summary>
	/// Names of pages bought with credits, saved in PlayerPrefs as one string joined with
	/// semicolons.
	/// </summary>
	private List<string> unlockedColoringPagesList = new List<string>();

	[SerializeField]
	private Text coloringShopExplainText;
	[SerializeField]
	private Text price10Pages;
	[SerializeField]
	private Text priceUnlockAll;
	[SerializeField]
	private Text priceNoAds;
	[SerializeField]
	private Text creditCounterText;
    [SerializeField]
    private GameObject coinsCounter;
	[SerializeField]
	private GameObject facebookStoreButton;
	[SerializeField]
	private GameObject noAdsStoreButton;

	/// <summary>
	/// Set by the first InitColoringPageStore call; later calls only refresh the credit text.
	/// </summary>
	private bool initApStoreExecuted = false;

	/// <summary>
	/// busyWithPurchase and productID remember a purchase asked for before billing was connected,
	/// so OnConnectFinished can retry it with the same id.
	/// </summary>
	private bool busyWithPurchase = false;
	private bool connectedToAppStore = false;
	private string productID = "";

	private bool showFacebookOption = true;

	public int NoOfCreditsAvailable
	{
		get { return noOfCreditsAvailable; }
		// Each assignment is saved at once, so the count survives a restart.
		set { 
			noOfCreditsAvailable = value; 
			PlayerPrefs.SetInt ("noOfCreditsAvailable", value);
		}
	}

	/// <summary>
	/// If set to true no cridits or store needed
	/// </summary>
	public bool AllOpen
	{
		get { return allOpen; }
		set 
		{ 
			// Unlocking is one-way: once allOpen is true, setting false is logged and ignored,
			// leaving PlayerPrefs and the lock icons unchanged.
			if(allOpen && !value)
			{
				Debug.LogError("Error: Trying to limit the number of available coloring pages while previously all were available.");
				return;
			}

			allOpen = value;
			// Lock icons on the page index are shown exactly when pages are limited.
			InitColoringpageIndex.instance.ShowLocks(!value);
			if(value)
			{
				PlayerPrefs.SetInt("AllOpen", 1);
                coinsCounter.SetActive(false);
			}
			else
			{
				PlayerPrefs.SetInt("AllOpen", 0);
			}
		}
	}

	public bool ShowFacebookOption
	{
		get { return showFacebookOption; }
		set 
		{ 
			showFacebookOption = value;
			if(value)
			{
				PlayerPrefs.SetInt("ShowFacebookOption", 1);
			}
			else
			{
				PlayerPrefs.SetInt("ShowFacebookOption", 0);
			}
		}
	}

	public List<string> UnlockedColoringPagesList
	{
		get { return unlockedColoringPagesList; }
	}

	void Awake()
	{
		// Split turns the saved "a;b;c" string back into the list written by OpenColoringPage.
		unlockedColoringPagesList = PlayerPrefs.GetString("unlockedColoringPages").Split(';').ToList();
		// Goes through the AllOpen setter so locks are hidden and the coin counter turned off, not
		// just the field set.
		if(PlayerPrefs.HasKey("AllOpen") && PlayerPrefs.GetInt("AllOpen") == 1)
		{
			AllOpen = true;
		}

		// Sets the field directly, since the value was just read from PlayerPrefs and needs no
		// saving.
		if(PlayerPrefs.HasKey("ShowFacebookOption") && PlayerPrefs.GetInt("ShowFacebookOption") == 0)
		{
			showFacebookOption = false;
		}

		Debug.Log(PlayerPrefs.GetString("unlockedColoringPages"));
	}

	public void testResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

	public void InitColoringPageStore()
	{
		// Repeat calls only refresh the credit text, and only in limited mode.
		if(initApStoreExecuted) {
			if(!allOpen) {
				creditCounterText.text = NoOfCreditsAvailable.ToString();
			}
			return;
		}
    	
    	// The store is opened
    	initApStoreExecuted = true;
    	
		// No AllOpen key means the setter has never run on this device. Limited mode is chosen
		// only when the first start second passes the theme threshold and the system language name
		// appears, case-insensitively, in the configured list; otherwise everything is unlocked.
		if(!PlayerPrefs.HasKey("AllOpen"))
		{
			// First time opening PaintParty on this device


			// The player did not unlock all colouring pages before.
			// If the user is using the free version and started PaintParty with a language that is included in the limited version
			// we should present him with the store on the first opening of PaintParty.

			if(PopupManager.FirstStartSecond > SettingsTheme.LimitedExperienceOnlyAfterStartSecond && SettingsIni.iniSettings.languages_limited_experience.ToLower().Contains(Application.systemLanguage.ToString().ToLower()))
			{
				AllOpen = false;
				NoOfCreditsAvailable = SettingsIni.iniSettings.credits_available_at_start;
                coloringShopExplainText.text = "Free version. \r\n \r\nWe give  " + NoOfCreditsAvailable + " coloring pages for free. \r\n \r\n To unlock more press:";
                // Open first time store.
                PopupManager.instance.OpenPopup(PopupType.ColoringPageStoreExplain);
				Tracking.instance.logColoringPageStoreEvent("First start: offer store to " + Application.systemLanguage.ToString());
			}
			else
			{
				AllOpen = true;
			}
		}
		
	    if(!AllOpen)
	    {
	        if (PlayerPrefs.HasKey("noOfCreditsAvailable"))
	        {
	            // Field set directly because the value already came from PlayerPrefs.
	            noOfCreditsAvailable = PlayerPrefs.GetInt("noOfCreditsAvailable");
	        }
	        else
	        {
	            NoOfCreditsAvailable = SettingsIni.iniSettings.credits_available_at_start;
	        }
	
        	// Locks are highlighted when there is nothing left to spend.
        	InitColoringpageIndex.instance.HighlightLocks (NoOfCreditsAvailable <= 0);
			creditCounterText.text = NoOfCreditsAvailable.ToString();
			Creditcounter.Instance.SetCreditsDirect(NoOfCreditsAvailable);
	
			SetFacebookOption();
		}
	}

	public void ChangeNoOfAvailableCreditsWith(int noOfCredits)
	{
		// The old value lets the highlight change only when the count crosses zero: 1 plus -1
		// gives 0 and turns highlighting on, while 3 plus -1 leaves it as it is.
		int noOfCreditsOld = NoOfCreditsAvailable;
		NoOfCreditsAvailable += noOfCredits;
		// The store text updates at once; the animated counter moves to the new value after half a
		// second.
		creditCounterText.text = NoOfCreditsAvailable.ToString();
		Creditcounter.Instance.SetCreditsAfterDelay(0.5f, NoOfCreditsAvailable);

		if(noOfCreditsOld > 0 && noOfCreditsAvailable <= 0)
		{
			InitColoringpageIndex.instance.HighlightLocks (true);
		}
		if(noOfCreditsOld <= 0 && noOfCreditsAvailable > 0)
		{
			InitColoringpageIndex.instance.HighlightLocks (false);
		}
	}

	/// <summary>
	/// Returns true when the page may be opened, spending credits if needed; false means a notice
	/// or the store popup was shown instead.
	/// </summary>
	public bool OpenColoringPage(ColoringPageThumbnail thumb)
	{
		// Already unlocked
		if(unlockedColoringPagesList.Contains(thumb.ColoringPageName) || AllOpen)
		{
			return true;
		}

		// Not yet unlocked but may be unlocked
		if(thumb.CreditCost <= NoOfCreditsAvailable)
		{
			ChangeNoOfAvailableCreditsWith(-1*thumb.CreditCost);
			unlockedColoringPagesList.Add(thumb.ColoringPageName);
			thumb.IsUnlocked = true;
			// The whole list is rewritten on each unlock so the saved string matches the list in
			// memory.
			PlayerPrefs.SetString("unlockedColoringPages", String.Join(";", unlockedColoringPagesList.ToArray()));
			return true;
		}

		// Clicked a locked coloringpage but no credits available
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			PopupManager.instance.ShowNotification("Please connect to the internet for unlocking extra coloring pages..");
		}
		else {
			PopupManager.instance.OpenPopup(PopupType.ColoringPageStore);
			Tracking.instance.logColoringPageStoreEvent("Open store, clicked locked coloringpage");
		}
		
		return false;
	}

	public void SetFacebookOption()
	{
		// The Facebook credit button and the no-ads button are never both shown: Facebook wins
		// when installed, not yet used and enabled in settings; otherwise no-ads shows unless
		// already bought.
		if(!SocialManager.instance.FacebookInstalled || !ShowFacebookOption || SettingsIni.iniSettings.offer_facebook_buy_option != 1)
		{
			facebookStoreButton.SetActive(false);

			if(!IapStore.Instance.NoAdsBought)
			{
				noAdsStoreButton.SetActive(true);
			}
			else
			{
				noAdsStoreButton.SetActive(false);
			}
		}
		else
		{
			facebookStoreButton.SetActive(true);
			noAdsStoreButton.SetActive(false);
		}
	}

	public void ShareAppOnFacebook()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			PopupManager.instance.ShowNotification("Please connect to the internet for unlocking extra coloring pages..");
		}
		else {
			Tracking.instance.logColoringPageStoreEvent("Facebook share");
			SocialManager.instance.ShareAppOnFacebook();
			// Cleared before the credit arrives, so the offer is gone when the coroutine refreshes
			// the buttons.
			ShowFacebookOption = false;
			StartCoroutine(IncreaseCreditForFacebook());
            Tracking.instance.logShareEvent("Shared on FB for credit");
        }
	}
	
	/// <summary>
	/// Waits one second after the share call, then adds one credit and refreshes the store buttons;
	/// no share result is checked here.
	/// </summary>
	System.Collections.IEnumerator IncreaseCreditForFacebook() {
		yield return new WaitForSeconds(1.0f);
		ChangeNoOfAvailableCreditsWith (1);
		SetFacebookOption();
	}
	
	public void buyProduct(string id)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			PopupManager.instance.ShowNotification("Please connect to the internet for unlocking extra coloring pages..");
		}
		else if(!connectedToAppStore) {
			busyWithPurchase = true;
			productID = id;
			StartCoroutine (IapStore.Instance.initIAP());
		} else {
			UM_InAppPurchaseManager.Instance.Purchase(id);
			busyWithPurchase = false;
		}
		Tracking.instance.logColoringPageStoreEvent("Clicked buy botton: " + id);
	}

	public void OnPurchaseFinished(UM_PurchaseResult result)
    {
        // Both paid products also turn ads off.
        if (result.product.id == "10coloringpages" && result.isSuccess)
        {
            ChangeNoOfAvailableCreditsWith(10);
            IapStore.Instance.HandleNoAdsSuccesfullyBought();
        	Tracking.instance.logColoringPageStoreEvent("Product bought 10 coloringpages");
        }
        if (result.product.id == "unlockall" && result.isSuccess)
        {
            AllOpen = true;
            IapStore.Instance.HandleNoAdsSuccesfullyBought();
			Tracking.instance.logColoringPageStoreEvent("Product bought unlock all");
        }
    }
    
    public void OnConnectFinished(UM_BillingConnectionResult result) {
    	if(result.isSuccess) {
			connectedToAppStore = true;
			// Checks run in order: an owned unlockall wins over a pending purchase, a pending
			// purchase over an owned 10coloringpages, and prices are filled only when none
			// applies. An owned 10coloringpages only turns ads off here.
			if(UM_InAppPurchaseManager.instance.IsProductPurchased("unlockall")) {
				AllOpen = true;
				IapStore.Instance.HandleNoAdsSuccesfullyBought();
			} else if(busyWithPurchase) {
				buyProduct(productID);
			}
			else if(UM_InAppPurchaseManager.instance.IsProductPurchased("10coloringpages")) {
				IapStore.Instance.HandleNoAdsSuccesfullyBought();
			}
			else {
				// Prices are read from the Android inventory.
				price10Pages.text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails ("10coloringpages").Price;
				priceUnlockAll.text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails ("unlockall").Price;
				priceNoAds.text = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails ("noads").Price;
			}
		}
    }
}
