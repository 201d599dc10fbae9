// Stand-in for the Google Play billing plugin (GoogleIAB, GoogleIABManager): it answers unpaid, a
// second after each request, as a store dialog would. Only test code sets it to paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
}

public static class GoogleIAB
{
	/// <summary>Set by test code only: the account then owns every product that it asks for.</summary>
	public static bool paid;

	public static void init(string publicKey)
	{
		GoogleIABManager.billingSupported();
	}

	public static void purchaseProduct(string sku)
	{
		Host.Later(1, () => GoogleIABManager.purchase(sku));
	}

	public static void queryInventory(string[] skus)
	{
		Host.Later(1, () => GoogleIABManager.inventory(skus));
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;

	internal static void billingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void purchase(string sku)
	{
		if (GoogleIAB.paid)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(new GooglePurchase { productId = sku });
		}
		else if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent("Purchase of " + sku + " not completed", 6);
		}
	}

	internal static void inventory(string[] skus)
	{
		List<GooglePurchase> owned = GoogleIAB.paid ? skus.Select(sku => new GooglePurchase { productId = sku }).ToList() : new List<GooglePurchase>();
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(owned, new List<GoogleSkuInfo>());
	}
}
