/*
 * Manages the no-ads purchase and sets up the in-app purchase manager for this class, Ebook and
 * ColoringPageStore. Start restores the no-ads flag from PlayerPrefs and, when online, runs
 * initIAP, which subscribes the three classes' purchase and connection handlers before calling
 * Init. HandleNoAdsSuccesfullyBought is the shared path that turns ads off and hides the no-ads
 * button; ColoringPageStore calls it for its paid products too. The remaining methods handle
 * button clicks, restore on iPhone and localized prices.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class IapStore : Singleton<IapStore> {
	[SerializeField]
	private GameObject noAdsButton;

	private bool noAdsBought = false;

	/// <summary>
	/// The setter saves "yes" or "no" under the noads key; Start treats only "yes" as bought, so a
	/// missing key means not bought.
	/// </summary>
	public bool NoAdsBought
	{
		get { return noAdsBought; }
		set 
		{
			Debug.Log("CPSTORE: set noadsbought = " + value.ToString());
			if(value)
			{
				PlayerPrefs.SetString("noads", "yes");
			}
			else
			{
				PlayerPrefs.SetString("noads", "no");
			}
			noAdsBought = value; 
		}
	}

	// Use this for initialization
	void Start () {
    	noAdsBought = PlayerPrefs.GetString("noads") == "yes";
    	Debug.Log("CPSTORE: startup IapStore noads = " + noAdsBought.ToString());
    
    	// Offline, the button is hidden and IAP is not set up; online, the button shows until
    	// no-ads is known to be bought.
    	if (Application.internetReachability == NetworkReachability.NotReachable)
		{
        	noAdsButton.SetActive(false);
        } 
        else 
        {
        	StartCoroutine(initIAP());

			if(NoAdsBought)
			{
				noAdsButton.SetActive(false);
			}
			else
			{
				noAdsButton.SetActive(true);
			}
		}
	}

	public IEnumerator initIAP()
    {
    	yield return 1;
    	
        // Handlers are subscribed before Init so they receive its connection result.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFinished;
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnConnectFinished;

        // Ebook
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += Ebook.Instance.OnPurchaseFinished;
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += Ebook.Instance.OnConnectFinished;

        // ColoringPageStore
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += ColoringPageStore.Instance.OnPurchaseFinished;
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction += ColoringPageStore.Instance.OnConnectFinished;
        
        UM_InAppPurchaseManager.instance.Init();
    }

    void OnConnectFinished(UM_BillingConnectionResult result) {
    	if(result.isSuccess) {
    		// A no-ads product already owned on the store account is applied on connect, whatever
    		// PlayerPrefs held.
    		if(UM_InAppPurchaseManager.instance.IsProductPurchased("noads")) {
    			HandleNoAdsSuccesfullyBought();
    		}
    		
    		SetAndroidPrice();
    	} else {
    		// A failed connection hides the button, as buying needs billing.
    		noAdsButton.SetActive(false);
    	}
    }
    
	public void IndexNoAdsClicked()
    {
        // On iPhone or the simple theme the button opens the IAP popup; elsewhere it starts the
        // purchase straight away.
        if(Application.platform == RuntimePlatform.IPhonePlayer || SettingsTheme.IsSimpleTheme)
        {
            PopupManager.instance.ShowIAPPopup(true);
            return;
        }
        
        UM_InAppPurchaseManager.instance.Purchase("noads");
    }

    public void PurchaseNoAds()
    {
        // Only iPhone shows the wait indicator; OnPurchaseFinished hides it for any result.
        if(Application.platform == RuntimePlatform.IPhonePlayer )
            PopupManager.instance.WaitForIAP (true);
        UM_InAppPurchaseManager.instance.Purchase("noads");
    }

    private void OnPurchaseFinished(UM_PurchaseResult result) {
    	PopupManager.instance.WaitForIAP(false);

        if (result.product.id == "noads" && result.isSuccess)
        {
        	Tracking.instance.logPromoPopupEvent("Noads bought");
            
            HandleNoAdsSuccesfullyBought();
            Singleton<ColoringPageStore>.Instance.SetFacebookOption();
        }
    }
    
    /// <summary>
    /// Ads are switched off in AdvertisingManager first, then the flag is saved, the button hidden
    /// and the IAP popup closed.
    /// </summary>
    public void HandleNoAdsSuccesfullyBought() {
        AdvertisingManager.instance.IsAdmobInterstitialCached = false;
   		AdvertisingManager.instance.ShowAds = false;
        // Advertising manager GUI settings
        AdvertisingManager.instance.SetGuiForNoAds();
        
		NoAdsBought = true;
		noAdsButton.SetActive(false);
        
        PopupManager.instance.ShowIAPPopup(false);
    }
    public void testSetNoAds()
    {
        HandleNoAdsSuccesfullyBought();
    }
    
    public void testDeleteNoadsPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    private void OnStoreKitInitComplete ( ISN_Result result ) 
    {
    	if(result.IsSucceeded) {
        	foreach(IOSProductTemplate tpl in ISN_Singleton<IOSInAppPurchaseManager>.instance.products) {
        		SettingsLocale.instance.setLocalizedPrice(tpl.LocalizedPrice);
    		}
    	} else {
    		// Error getting product id
    	}
    }
 
    public void restorePurchases()
    {
        // Restore is requested only on iPhone, while the wait indicator is shown on any platform;
        // OnRestoreComplete hides it.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
            ISN_Singleton<IOSInAppPurchaseManager>.instance.restorePurchases();
        PopupManager.instance.WaitForIAPRestore (true);
    }

    public void OnRestoreComplete(ISN_Result result) {
    	PopupManager.instance.WaitForIAPRestore (false);

    	if(result.IsSucceeded) {
        	MobileNativeMessage msg = new MobileNativeMessage(SettingsLocale.restorePopupTitle, SettingsLocale.restorePopupSucces);
    	} else {
        	MobileNativeMessage msg = new MobileNativeMessage(SettingsLocale.restorePopupTitle, SettingsLocale.restoreFailed);
    	}
    }
    
    public void SetAndroidPrice() {
    	// The simple theme skips setting the localized no-ads price.
    	if(SettingsTheme.IsSimpleTheme) return;
    	
    	SettingsLocale.instance.setLocalizedPrice(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("noads").price);
    }
}
