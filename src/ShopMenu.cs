/*
 * Runs the shop screen that sells and restores the advert-removal product. The buy and restore
 * buttons first check connectivity, then show a loading overlay and hand off to PurchaseManager,
 * whose static events come back to the handlers below. Each handler disables the menu, removes the
 * loading overlay and shows an OK message held in okMessageOverlay; when the product is bought or
 * restored it also saves hasRemovedAds. The OK callbacks destroy that message and re-enable the
 * menu, and after a success they also press the back button. init must run before any of this is
 * wired.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMenu : UIMenu
{
	public GUIButton buyButton;
	public GUIButton restoreButton;
	public GUIButton backButton;
	public Transform copyright;
	
	private LoadingOverlay loadingOverlay;
	/// <summary>
	/// The one OK message being tracked; most handlers destroy a tracked message before replacing
	/// it, but the cancel and restore-failure paths only build one when this is null.
	/// </summary>
	private OKMessageOverlay okMessageOverlay;
	
	private void OnDestroy()
	{
		// The purchase events are static, so they would keep calling this menu after it is
		// destroyed unless they are unsubscribed here.
		removeListeners();
	}

	//=========================
	// PUBLIC METHODS
	//=========================
	public void init()
	{
		buyButton.onClick += onBuyButtonClick;
		restoreButton.onClick += onRestoreButtonClick;
		
		addListeners();
		
		PurchaseManager.init();
		FlurryController.logEvent("Shop Opened");
		
		copyright.position = new Vector3(copyright.position.x , ScreenDimension.screenBottom, copyright.position.z);
	}
	
	/// <summary>
	/// Besides the base flag that gates Escape handling, this toggles all three buttons together so
	/// none can fire while an overlay is up.
	/// </summary>
	public override void setEnabled(bool isEnabled)
	{
		base.setEnabled(isEnabled);
		buyButton.setEnabled(isEnabled);
		restoreButton.setEnabled(isEnabled);
		backButton.setEnabled(isEnabled);
	}
	
	//=========================
	// PRIVATE METHODS
	//=========================
	private void addListeners()
	{
		PurchaseManager.purchaseSucceeded += onPurchaseSuccess;
		PurchaseManager.purchaseFailed += onPurchaseFailed;
		PurchaseManager.purchaseCancelled += onPurchaseCancelled;
		PurchaseManager.restoreTransactionsFinished += onRestoreTransactionsFinished;
		PurchaseManager.restoreTransactionsFailed += onRestoreTransactionsFailed;
	}
	
	private void removeListeners()
	{
		PurchaseManager.purchaseSucceeded -= onPurchaseSuccess;
		PurchaseManager.purchaseFailed -= onPurchaseFailed;
		PurchaseManager.purchaseCancelled -= onPurchaseCancelled;
		PurchaseManager.restoreTransactionsFinished -= onRestoreTransactionsFinished;
		PurchaseManager.restoreTransactionsFailed -= onRestoreTransactionsFailed;
	}
	
	// Callbacks
	
	private void onBuyButtonClick()
	{
		// With no connection it shows a message instead of the loading overlay, and no
		// PurchaseManager call is made.
		if(Util.HasInternet())
		{
			showLoadingOverlay();
			PurchaseManager.purchaseProduct(PurchaseIds.AdvertRemoval);
		}
		else
		{
			showNoConnectionOverlay();
		}
	}
	
	private void onRestoreButtonClick()
	{
		if(Util.HasInternet())
		{
			showLoadingOverlay();
			PurchaseManager.restorePurchases();
		}
		else
		{
			showNoConnectionOverlay();
		}
	}
	
	/// <summary>
	/// Saves hasRemovedAds at once, then swaps any existing message for a success message whose OK
	/// also leaves the shop.
	/// </summary>
	private void onPurchaseSuccess(Purchase purchase)
	{
		setEnabled(false);
		
		GameSaveManager.gameSave.hasRemovedAds = true;
		GameSaveManager.saveData();
		
		hideLoadingOverlay();
		
		// Delete previous overlay
		if(okMessageOverlay != null)
		{
			Destroy(okMessageOverlay.gameObject);
			okMessageOverlay = null;
		}
		Debug.Log ("SHOPMENU PURCHASE SUCCESS");
		okMessageOverlay = UIManager.instantiateOkMessageOverlay();
		okMessageOverlay.init("PURCHASE SUCCESS");
		okMessageOverlay.okButton.onClick += onPurchaseSuccessOkButtonClick;
	}
	
	private void onPurchaseFailed(string error)
	{
		setEnabled(false);
		
		FlurryController.logEvent("Purchase Failed");
		hideLoadingOverlay();
		
		// Delete previous overlay
		if(okMessageOverlay != null)
		{
			Destroy(okMessageOverlay.gameObject);
			okMessageOverlay = null;
		}
		
		okMessageOverlay = UIManager.instantiateOkMessageOverlay();
		okMessageOverlay.init("PURCHASE FAILED. IF YOU HAVE ALREADY PURCHASED THIS ITEM, TAP ON RESTORE PURCHASES.");
		okMessageOverlay.okButton.onClick += onOkButtonClick;
	}
	
	/// <summary>
	/// Unlike the success and failure paths, this keeps an existing message if one is tracked and
	/// only builds a new one when the field is null.
	/// </summary>
	private void onPurchaseCancelled(string error)
	{
		setEnabled(false);
		
		hideLoadingOverlay();
		Debug.Log ("SHOPMENU PURCHASE CANCELLED");
		if(okMessageOverlay == null)
		{
			okMessageOverlay = UIManager.instantiateOkMessageOverlay();
			okMessageOverlay.init("PURCHASE CANCELLED");
			okMessageOverlay.okButton.onClick += onOkButtonClick;
		}
	}
	
	/// <summary>
	/// Looks for the advert-removal id in the restored list; if it is found, the flag is saved and
	/// the message's OK leaves the shop, otherwise a plain message is shown. Either way an old
	/// message is destroyed first.
	/// </summary>
	private void onRestoreTransactionsFinished(List<string> purchaseIdList)
	{
		setEnabled(false);
		
		string message = string.Empty;
		
		hideLoadingOverlay();
		
		if(purchaseIdList.Contains(PurchaseIds.AdvertRemoval))
		{
			GameSaveManager.gameSave.hasRemovedAds = true;
			GameSaveManager.saveData();
			
			if(okMessageOverlay != null)
			{
				Destroy(okMessageOverlay.gameObject);
				okMessageOverlay = null;
			}
			okMessageOverlay = UIManager.instantiateOkMessageOverlay();
			okMessageOverlay.init("PURCHASES RESTORED");
			okMessageOverlay.okButton.onClick += onPurchaseSuccessOkButtonClick;
		}
		else
		{
			if(okMessageOverlay != null)
			{
				Destroy(okMessageOverlay.gameObject);
				okMessageOverlay = null;
			}
			
			okMessageOverlay = UIManager.instantiateOkMessageOverlay();
			okMessageOverlay.init("NO PRODUCT TO RESTORE");
			okMessageOverlay.okButton.onClick += onOkButtonClick;
		}
	}
	
	/// <summary>
	/// Like the cancel path, this only shows a message when none is tracked.
	/// </summary>
	private void onRestoreTransactionsFailed()
	{
		setEnabled(false);
		hideLoadingOverlay();
		
		Debug.Log ("SHOPMENU RESTORE TRANSACTIONS FAILED");
		
		if(okMessageOverlay == null)
		{
			okMessageOverlay = UIManager.instantiateOkMessageOverlay();
			okMessageOverlay.init("RESTORE PURCHASES FAILED");
			okMessageOverlay.okButton.onClick += onOkButtonClick;
		}
	}
	
	/// <summary>
	/// Unsubscribes before destroying the overlay, then re-enables the menu and calls the back
	/// button's click handler to leave the shop.
	/// </summary>
	private void onPurchaseSuccessOkButtonClick()
	{
		okMessageOverlay.okButton.onClick -= onPurchaseSuccessOkButtonClick;
		Destroy(okMessageOverlay.gameObject);
		setEnabled(true);
		backButton.onButtonClick();
	}
	
	private void onOkButtonClick()
	{
		okMessageOverlay.okButton.onClick -= onOkButtonClick;
		Destroy(okMessageOverlay.gameObject);
		setEnabled(true);
	}
	
	/// <summary>
	/// Assigns a new message to the field without checking for an existing one; its OK handler
	/// re-enables the menu.
	/// </summary>
	private void showNoConnectionOverlay()
	{
		setEnabled(false);
		
		okMessageOverlay = UIManager.instantiateOkMessageOverlay();
		okMessageOverlay.init("NO INTERNET CONNECTION");
		okMessageOverlay.okButton.onClick += onNoConnectionOverlayOkButtonClick;
	}
	
	private void onNoConnectionOverlayOkButtonClick()
	{
		okMessageOverlay.okButton.onClick -= onNoConnectionOverlayOkButtonClick;
		setEnabled(true);
		Destroy(okMessageOverlay.gameObject);
	}
	
	/// <summary>
	/// Disables the menu so buttons and Escape are ignored until a purchase callback hides the
	/// overlay.
	/// </summary>
	private void showLoadingOverlay()
	{
		setEnabled(false);
		
		loadingOverlay = UIManager.instantiateLoadingOverlay();
		loadingOverlay.init(true);
	}
	
	/// <summary>
	/// The null check covers callbacks that arrive when no loading overlay was created.
	/// </summary>
	private void hideLoadingOverlay()
	{
		if(loadingOverlay != null)
		{
			Destroy(loadingOverlay.gameObject);
		}
	}
}
