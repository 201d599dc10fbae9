/*
 * Wraps the GoogleIAB plugin behind static events. init listens for the billing-support callbacks
 * and starts billing with the public key. purchaseProduct and restorePurchases attach handlers to
 * the matching plugin events and then issue their request. Handlers detach themselves when they
 * fire, so the subscriptions made for a request end with its response. A successful purchase
 * becomes a Purchase passed to purchaseSucceeded; a restore delivers the list of owned product ids
 * through restoreTransactionsFinished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Json;

public class PurchaseManager: MonoBehaviour
{
	private static OKMessageOverlay okMessageOverlay;

	/**
 	*	Public Interface
 	*/
	
	public static event Action billingSupported;
	public static event Action<string> billingNotSupported;
	public static event Action<Purchase> purchaseCompleteAwaitingVerification;
	public static event Action<Purchase> purchaseSucceeded;
	public static event Action<string> purchaseFailed;
	public static event Action<string> purchaseCancelled;
	public static event Action restoreTransactionsFailed;
	public static event Action<List<string>> restoreTransactionsFinished;

	public static void init()
	{
		// Handlers are attached before GoogleIAB.init starts billing, so its support callback has
		// a listener.
		GoogleIABManager.billingSupportedEvent += onAndroidBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += onAndroidBillingNotSupported;
		GoogleIAB.init(androidPublicKey);
	}
	
	public static void purchaseProduct(string productId)
	{
		// The succeeded and failed handlers each detach all three of these, so a finished purchase
		// leaves no handler behind.
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += onPurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseSucceededEvent += onPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += onPurchaseFailed;
		GoogleIAB.purchaseProduct (productId);
	}
	
	public static void restorePurchases()
	{
		GoogleIABManager.queryInventorySucceededEvent += onQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += onQueryInventoryFailed;
		// Queries managed products only, which here is the ad-removal id.
		GoogleIAB.queryInventory(PurchaseIds.managedPurchases);
	}
	
	/**
 	* 	Private
 	*/
	
	private static string androidPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	private static void onAndroidBillingSupported()
	{
		Debug.Log ("ANDROID BILLING SUPPORTED");
		
		// Both support handlers are removed, so each runs once per init.
		GoogleIABManager.billingSupportedEvent -= onAndroidBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= onAndroidBillingNotSupported;
	}
	
	private static void onAndroidBillingNotSupported(string error)
	{
		Debug.Log ("ANDROID BILLING NOT SUPPORTED: " + error);
		
		GoogleIABManager.billingSupportedEvent -= onAndroidBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= onAndroidBillingNotSupported;
		
		// The plugin's error text is forwarded unchanged to listeners.
		if (billingNotSupported != null) {
			billingNotSupported(error);
		}
	}
	
	public static void onPurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		Debug.Log ("ANDROID PURCHASE COMPLETE AWAITING VERIFICATION: " + purchaseData);
		
		// Detaches only itself; the succeeded and failed handlers stay attached for the final
		// result.
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= onPurchaseCompleteAwaitingVerification;
	}
	
	private static void onPurchaseSucceeded(GooglePurchase googlePurchase)
	{
		Debug.Log ("ANDROID PURCHASE SUCCEDED: " + googlePurchase);
		
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= onPurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseSucceededEvent -= onPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= onPurchaseFailed;
		
		// Listeners receive a Purchase carrying just the product id.
		Purchase purchase = Purchase.parseGooglePurchase(googlePurchase);
		if (purchaseSucceeded != null) {
			purchaseSucceeded(purchase);
		}
	}
	
	private static void onPurchaseFailed(string error, int test)
	{
		Debug.Log ("ANDROID PURCHASE FAILED: " + error);
		
		// test, the second plugin argument, is not forwarded; listeners get only the error text.
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= onPurchaseCompleteAwaitingVerification;
		GoogleIABManager.purchaseSucceededEvent -= onPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= onPurchaseFailed;
		
		if (purchaseFailed != null) {
			purchaseFailed(error);
		}
	}
	
	private static void onQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		GoogleIABManager.queryInventorySucceededEvent -= onQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= onQueryInventoryFailed;
		
		// The id list is built from owned purchases, and skus is not read; an empty inventory
		// still delivers an empty list.
		List<string> purchaseIds = new List<string>();
		for (int i = 0; i < purchases.Count; i++) {
			purchaseIds.Add(purchases[i].productId);
		}
		
		if (restoreTransactionsFinished != null) {
			restoreTransactionsFinished(purchaseIds);
		}	
	}
	
	private static void onQueryInventoryFailed(string error)
	{
		Debug.Log("QUERY INVENTORY FAILED: " + error);
		
		// Listeners are notified first, and the query handlers are detached afterwards.
		if (restoreTransactionsFailed != null) {
			restoreTransactionsFailed();
		}
		
		GoogleIABManager.queryInventorySucceededEvent -= onQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= onQueryInventoryFailed;
	}
}
