// Stand-in for the maker's billing plug-in (RRPlugin.RRIAP, in-app purchases through the device's store). There is
// no store here: a purchase answers unpaid through OnProductPurchasedFailEvent, and a restore through
// OnProductRestoreFailedEvent. TestAnswerPaid is for tests only: a test that sets it makes the store answer paid
// (OnProductPurchasedEvent with the product key; a restore then succeeds with nothing to restore). Nothing else sets it.
using System;
using UnityEngine;

namespace RRPlugin
{
	public class RRIAP
	{
		/// <summary>Test-only switch: false (the default) makes every purchase answer unpaid.</summary>
		public static bool TestAnswerPaid = false;

		public static event Action OnInitialize;
		public static event Action<string, int> OnProductPurchasedEvent;
		public static event Action OnProductPurchasedFailEvent;
		public static event Action OnProductPurchasedCancelEvent;
		public static event Action OnProductRestoredEvent;
		public static event Action OnProductRestoreFailedEvent;

		/// <summary>Connects to the store stand-in and reports billing as ready.</summary>
		public void Initialize()
		{
			if (OnInitialize != null)
			{
				OnInitialize();
			}
		}

		public void PurchaseProduct(string productKey, int quantity)
		{
			if (TestAnswerPaid && PluginDatabase.Instance.IsProduct(productKey))
			{
				Debug.Log("RRIAP: purchase of " + productKey + " x" + quantity + " paid (test switch)");
				if (OnProductPurchasedEvent != null)
				{
					OnProductPurchasedEvent(productKey, quantity);
				}
				return;
			}
			Debug.Log("RRIAP: purchase of " + productKey + " not paid (no store)");
			if (OnProductPurchasedFailEvent != null)
			{
				OnProductPurchasedFailEvent();
			}
		}

		public void RestoreIAP()
		{
			if (TestAnswerPaid)
			{
				if (OnProductRestoredEvent != null)
				{
					OnProductRestoredEvent();
				}
				return;
			}
			Debug.Log("RRIAP: restore failed (no store)");
			if (OnProductRestoreFailedEvent != null)
			{
				OnProductRestoreFailedEvent();
			}
		}
	}
}
