/*
 * Purchase record holding only a product id, built from Google Play billing results.
 */
using UnityEngine;

public class Purchase
{
	public string id;

	/// <summary>
	/// Copies productId from the billing plugin's purchase object.
	/// </summary>
	public static Purchase parseGooglePurchase(GooglePurchase googlePurchase)
	{
		Purchase purchase = new Purchase();
		purchase.id = googlePurchase.productId;
		return purchase;
	}

	public static Purchase parseGooglePurchase(string purchaseData)
	{
		Purchase purchase = new Purchase();
		return purchase;
	}
}
