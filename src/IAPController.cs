/*
 * Grants in-game rewards for store purchases by listening, from Start until OnDestroy, to the
 * RRIAP purchase and restore events and to house-ad purchase successes. purchaseSuccessful
 * compares the product id with each product key from PluginDatabase in turn and hands the first
 * match to TryAddCash, which adds that bundle's cash to the player's money, or TryUpgrade, which
 * switches the app to the full version. Either may show a popup and then raises
 * purchaseItemDoneEvent; restore results are passed on through restorationDoneEvent and
 * restorationFaildEvent.
 */
using UnityEngine;
using System;
using RRPlugin;
using RRMediation;

public class IAPController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened controller.
	/// </summary>
	public static IAPController INSTANCE;
	
	/// <summary>
	/// 	Cash granted by each purchasable bundle
	/// </summary>
	#region bundles
	private static int BUNDLE1_CASH = 20000;
	private static int BUNDLE2_CASH = 45000;
	private static int BUNDLE3_CASH = 70000;
	private static int BUNDLE4_CASH = 95000;
	private static int BUNDLE5_CASH = 125000;
	private static int BUNDLE6_CASH = 275000;
	private static int BUNDLE7_CASH = 750000;
	private static int BUNDLE8_CASH = 9000000;
	#endregion
	
	#region events
	public static event Action restorationDoneEvent;
	public static event Action restorationFaildEvent;
	public static event Action<String> purchaseItemDoneEvent;
	#endregion
	
	void Awake ()
	{
		INSTANCE = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Subscribed in Start, so purchases reported before Start are not handled by this
		// instance.
		RRIAP.OnProductPurchasedEvent += purchaseSuccessful;
		RRIAP.OnProductRestoredEvent += queryInventorySucceededEvent;
		RRIAP.OnProductRestoreFailedEvent += queryInventoryFailedEvent;
		RRAdNetworkMediationManager.houseAdIAPSuccess += HandlehouseAdIAPSuccess;
	}

	// A controller that goes with its scene stops listening to the store, so each purchase is granted once.
	void OnDestroy ()
	{
		RRIAP.OnProductPurchasedEvent -= purchaseSuccessful;
		RRIAP.OnProductRestoredEvent -= queryInventorySucceededEvent;
		RRIAP.OnProductRestoreFailedEvent -= queryInventoryFailedEvent;
		RRAdNetworkMediationManager.houseAdIAPSuccess -= HandlehouseAdIAPSuccess;
	}

	void HandlehouseAdIAPSuccess (string obj)
	{
		// House-ad purchases carry only the product id, so they are handled as a single purchase
		// of that product.
		purchaseSuccessful(obj, 1);
	}

	private void ShowPurchasedPopup (int amount)
	{
		// play sound
		UISoundController.GetInstance().PlaySoundById( UISound.POPUP_APPEAR );
		
		// "N0" adds group separators and no decimals, e.g. 20000 shows as "$20,000" in an English
		// culture.
		string strAmount = "$" + amount.ToString("N0");
		
		PopUpController.INSTANCE.ShowInfoPopup( Language.Get("text_purchased"), string.Format( Language.Get("text_amount_added"), strAmount ), null, null, false );
	}
	
	private bool TryAddCash (string productIdentifier, string bundleName, int bundleCash)
	{
		// Both ids are lowered, so a store id that differs from the configured key only in case
		// still grants the bundle.
		if (productIdentifier.ToLower () == bundleName.ToLower ())
		{
			// The money goes into GameManager's player profile, which only exists after
			// GameManager.Initialize has run.
			GameManager.Instance.Player.Money += bundleCash;

			if ( PluginsController.Activepopup )
				ShowPurchasedPopup( bundleCash );
			
			if(purchaseItemDoneEvent != null)
			{
				purchaseItemDoneEvent(productIdentifier);
			}

			
			return true;
		}
		return false;
	}
	
	private bool TryUpgrade (string productIdentifier, string bundleName)
	{
		if (productIdentifier.ToLower () == bundleName.ToLower ())
		{
			// Both the stored setting and the runtime CONST value change, and PlayerPrefsExt.Save
			// persists them right away.
			GAME_SETTINGS.AppType = eAppType.full;
			CONST.APP_TYPE = eAppType.full;
			PlayerPrefsExt.Save ();

			// remove ads (if the app didn't already removed them)
			if (RRPlugins.GetInstance ().MediationController.IsImplemented ())
			{
				RRMediationController.IsFullVersion = true;
				RRPlugins.GetInstance ().MediationController.CloseBannerAd ();
			}


			if ( PluginsController.Activepopup )
			  	PopUpController.INSTANCE.ShowInfoPopup( Language.Get("text_purchased"), Language.Get("lite_upgrade_text"), null, null, false );
			
			if(purchaseItemDoneEvent != null)
			{
				purchaseItemDoneEvent(productIdentifier);
			}
			return true;
		}
		return false;
	}
	
	public void purchaseSuccessful (string productIdentifier, int quantity)
	{
		Debug.Log ("purchased product: " + productIdentifier);
		
		// Keys are checked in bundle order and the first match returns, so each purchase grants at
		// most one reward; an unknown id is only logged.
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle1).ProductKey, BUNDLE1_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle2).ProductKey, BUNDLE2_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle3).ProductKey, BUNDLE3_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle4).ProductKey, BUNDLE4_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle5).ProductKey, BUNDLE5_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle6).ProductKey, BUNDLE6_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle7).ProductKey, BUNDLE7_CASH))
		{
			return;
		}
		if (TryAddCash (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.CashBundle8).ProductKey, BUNDLE8_CASH))
		{
			return;
		}
		if (TryUpgrade (productIdentifier, PluginDatabase.Instance.GetProductDefinition (IAPKeys.ProductKeys.LiteUpgradeToFullVersion).ProductKey))
		{
			return;
		}
	}
	
	///<summary>
	///   	Restoring purchased products succeeded, notify listeners
	///</summary>
	private void queryInventorySucceededEvent()
	{
		// The null check skips raising an event that has no subscribers.
		if(restorationDoneEvent != null)
		{
			restorationDoneEvent();
		}
	}
	
	///<summary>
	///   	Restoring purchased products failed, notify listeners
	///</summary>
	private void queryInventoryFailedEvent()
	{
		if(restorationFaildEvent != null)
		{
			restorationFaildEvent();
		}
	}
}
