/*
 * Tracks whether the theme's ebook, product "ebook" plus EbookID, is bought. It is marked bought
 * when the billing connection finds it owned or a purchase of it succeeds, and then
 * EbookAvailableForPurchase turns false.
 */
using UnityEngine;

public class Ebook : Singleton<Ebook> {
	private bool bought = false;

	public bool EbookAvailableForPurchase
	{
		get { return SettingsTheme.IsEbookAvailable && !bought; }
	}

	private string ProductId
	{
		// Example: EbookID 3 gives "ebook3".
		get { return "ebook" + SettingsTheme.EbookID; }
	}

	public void OnConnectFinished(UM_BillingConnectionResult result) {
		if(result.isSuccess && UM_InAppPurchaseManager.instance.IsProductPurchased(ProductId)) {
			bought = true;
			Tracking.instance.logEbookEvent("Ebook already bought");
		}
	}

	public void OnPurchaseFinished(UM_PurchaseResult result) {
		if(result.isSuccess && result.product.id == ProductId) {
			bought = true;
			Tracking.instance.logEbookEvent("Ebook bought");
		}
	}
}
