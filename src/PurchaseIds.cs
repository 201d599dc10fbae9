/*
 * Product id strings for in-app purchases: the ad-removal id is the only purchase and the only
 * managed one.
 */
using UnityEngine;

public class PurchaseIds
{
	public static string AdvertRemoval = "adremoval";
	/// <summary>
	/// Static initializers run in text order, so AdvertRemoval is set before these arrays read it.
	/// </summary>
	public static string[] allPurchases = new string[] { AdvertRemoval };
	public static string[] managedPurchases = new string[] { AdvertRemoval };
	public static string[] unmanagedPurchases = new string[0];
}
