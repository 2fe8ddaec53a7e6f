// Stand-in for Ultimate Mobile's and the Android/iOS native plug-ins' billing: written from the scripts' calls, not from the vendor's source.
// Nothing is paid here: every purchase ends unpaid and no product counts as bought.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager> {
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

	public static UM_InAppPurchaseManager Instance { get { return instance; } }

	public void Init() {
		Debug.Log("Billing: connecting");
		Host.NextFrame(() => {
			if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
		});
	}

	public void Purchase(string id) {
		Debug.Log("Billing: purchase " + id);
		Host.NextFrame(() => {
			UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = false };
			result.product.id = id;
			if (OnPurchaseFlowFinishedAction != null) OnPurchaseFlowFinishedAction(result);
		});
	}

	public bool IsProductPurchased(string id) { return false; }
}

public class UM_InAppProduct {
	public string id;
}

public class UM_PurchaseResult {
	public bool isSuccess;
	public UM_InAppProduct product = new UM_InAppProduct();
}

public class UM_BillingConnectionResult {
	public bool isSuccess;
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public AndroidInventory inventory = new AndroidInventory();
}

// No store answers here, so a product's price stays empty.
public class AndroidInventory {
	readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();

	public GoogleProductTemplate GetProductDetails(string id) {
		if (!products.ContainsKey(id)) products[id] = new GoogleProductTemplate();
		return products[id];
	}
}

public class GoogleProductTemplate {
	public string price = "";
	public string Price { get { return price; } }
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager> {
	public List<IOSProductTemplate> products = new List<IOSProductTemplate>();

	/// <summary>
	/// Only logged; the iOS plug-in asks the App Store to restore past purchases.
	/// </summary>
	public void restorePurchases() { Debug.Log("Billing (iOS): restore purchases"); }
}

public class IOSProductTemplate {
	public string LocalizedPrice = "";
}

public class ISN_Result {
	public bool IsSucceeded;
}

public class MobileNativeMessage {
	/// <summary>
	/// Only logged; the plug-in shows a native pop-up with this title and message.
	/// </summary>
	public MobileNativeMessage(string title, string message) { Debug.Log("Native message: " + title + " - " + message); }
}
