// Stand-in for the Samsung IAP plug-in (IAPSamsung, IAPSamsungManager, IAPSamsungItem, global
// namespace), written from the game's calls (IAPSamsungPlatformIntegration). Billing answers unpaid:
// a purchase raises purchasedItemFailureEvent unless a test's own call to
// IAPSamsung.SetPaidForTesting(true) has set it paid, and then purchasedItemSuccessEvent with the
// item id. A product data request is logged only: the item list it yields in the native plug-in
// arrives on an event the game does not listen to. Events are raised on the next frame (NextFrame.cs),
// as the native plug-in's messages are.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IAPSamsung
{
	public const string UnpaidError = "the stand-in billing service takes no payment";

	static bool paid;

	// For tests only: whether purchases go through. Nothing in the game calls it.
	public static void SetPaidForTesting(bool isPaid)
	{
		paid = isPaid;
	}

	public static void requestProductData(int mode, string itemType, string itemGroupId, int startNumber, int endNumber)
	{
		Debug.Log("[samsungiap] requestProductData mode " + mode + ", type " + itemType + ", group " + itemGroupId + ", items " + startNumber + "-" + endNumber);
	}

	public static void purchaseProduct(int mode, string itemGroupId, string itemId)
	{
		if (!paid)
		{
			Debug.Log("[samsungiap] purchaseProduct " + itemId + ": failed, " + UnpaidError);
			NextFrame.Post(() => IAPSamsungManager.RaisePurchasedItemFailure(UnpaidError));
			return;
		}
		Debug.Log("[samsungiap] purchaseProduct " + itemId + ": paid");
		NextFrame.Post(() => IAPSamsungManager.RaisePurchasedItemSuccess(itemId));
	}
}

public class IAPSamsungManager : MonoBehaviour
{
	public static event Action<string> retrieveItemInfoFailureEvent;
	public static event Action<List<IAPSamsungItem>> retrievePurchasedItemInfoSuccessEvent;
	public static event Action<string> retrievePurchasedItemInfoFailureEvent;
	public static event Action<string> purchasedItemSuccessEvent;
	public static event Action<string> purchasedItemFailureEvent;

	internal static void RaisePurchasedItemSuccess(string itemId)
	{
		if (purchasedItemSuccessEvent != null)
		{
			purchasedItemSuccessEvent(itemId);
		}
	}

	internal static void RaisePurchasedItemFailure(string error)
	{
		if (purchasedItemFailureEvent != null)
		{
			purchasedItemFailureEvent(error);
		}
	}
}

public class IAPSamsungItem
{
	public string ProductID { get; private set; }
	public string Price { get; private set; }
}
