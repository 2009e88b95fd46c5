// Stand-in for the Prime31 plug-ins, written from the game's calls: Prime31's Json (jsonEncode,
// jsonDecode) and the string extension dictionaryFromJson (handing on to MiniJSON.cs), Google IAB
// (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo), Amazon IAP (AmazonIAP,
// AmazonIAPManager, AmazonItem, AmazonReceipt) and Etcetera for Android (EtceteraAndroid,
// EtceteraAndroidManager), plus the namespaces P31.ObjectExtensions and P31RestKit.MiniJSON, which
// the game imports but uses nothing from.
// Billing answers unpaid: billing is supported and the inventory lists the skus asked for (with no
// prices, which only the store knows), but a purchase raises the failure event unless a test's own
// call to GoogleIAB.SetPaidForTesting(true) / AmazonIAP.SetPaidForTesting(true) has set it paid. A
// paid purchase carries a receipt whose signature a real receipt server refuses. The managers' events
// are raised on the next frame (NextFrame.cs), as the native plug-ins' messages are.
// Etcetera records the review prompts and local notifications it is asked for and logs them; no one
// answers a review prompt.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Json
	{
		public static string jsonEncode(object obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}

		public static object jsonDecode(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
	}

	public static class StringExtensions
	{
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			return MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		}
	}
}

namespace P31.ObjectExtensions
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace P31RestKit.MiniJSON
{
	internal static class NamespacePlaceholder
	{
	}
}

public static class GoogleIAB
{
	public const string UnpaidError = "the stand-in billing service takes no payment";

	static bool paid;
	static int orders;
	/// <summary>
	/// Purchases are kept in memory for this run only; the real store keeps them for the account,
	/// so a restart here forgets unconsumed ones.
	/// </summary>
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	// For tests only: whether purchases go through. Nothing in the game calls it.
	public static void SetPaidForTesting(bool isPaid)
	{
		paid = isPaid;
	}

	public static void enableLogging(bool shouldEnable)
	{
		Debug.Log("[googleiab] enableLogging " + shouldEnable);
	}

	public static void init(string publicKey)
	{
		Debug.Log("[googleiab] init (key of " + (publicKey ?? "").Length + " characters)");
		NextFrame.Post(() => GoogleIABManager.RaiseBillingSupported());
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("[googleiab] queryInventory " + string.Join(",", skus ?? new string[0]));
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string sku in skus ?? new string[0])
		{
			found.Add(new GoogleSkuInfo(sku, ""));
		}
		List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
		NextFrame.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, found));
	}

	public static void purchaseProduct(string sku)
	{
		if (!paid)
		{
			Debug.Log("[googleiab] purchaseProduct " + sku + ": failed, " + UnpaidError);
			NextFrame.Post(() => GoogleIABManager.RaisePurchaseFailed(UnpaidError));
			return;
		}
		orders++;
		string orderId = "STANDIN." + orders.ToString("D4");
		string token = "standin-token-" + orders.ToString("D4") + "-" + sku;
		string json = MiniJSON.Json.Serialize(new Dictionary<string, object>
		{
			{ "orderId", orderId },
			{ "packageName", "standin.package" },
			{ "productId", sku },
			{ "purchaseTime", 0L },
			{ "purchaseState", 0 },
			{ "purchaseToken", token }
		});
		string signature = System.Convert.ToBase64String(Encoding.UTF8.GetBytes("unsigned stand-in receipt " + orderId));
		GooglePurchase purchase = new GooglePurchase(sku, json, signature);
		owned.Add(purchase);
		Debug.Log("[googleiab] purchaseProduct " + sku + ": paid, order " + orderId);
		NextFrame.Post(() => GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(json, signature));
		NextFrame.Post(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			Debug.Log("[googleiab] consumeProduct " + sku + ": failed, not owned");
			NextFrame.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed("the item is not owned: " + sku));
			return;
		}
		owned.Remove(purchase);
		Debug.Log("[googleiab] consumeProduct " + sku);
		NextFrame.Post(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
	}

	public static void unbindService()
	{
		Debug.Log("[googleiab] unbindService");
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// Nothing in this stub raises billingNotSupportedEvent or queryInventoryFailedEvent, so their
	/// handlers never run here; the plug-in raises them when billing or a query fails.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent();
		}
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null)
		{
			purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
		}
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error);
		}
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
		{
			consumePurchaseSucceededEvent(purchase);
		}
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
		{
			consumePurchaseFailedEvent(error);
		}
	}
}

public class GooglePurchase
{
	public string productId { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }

	internal GooglePurchase(string productId, string originalJson, string signature)
	{
		this.productId = productId;
		this.originalJson = originalJson;
		this.signature = signature;
	}
}

public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string price { get; private set; }

	internal GoogleSkuInfo(string productId, string price)
	{
		this.productId = productId;
		this.price = price;
	}
}

public static class AmazonIAP
{
	public const string UnpaidError = "the stand-in billing service takes no payment";
	public const string StandInUserId = "standin-amazon-user";

	static bool paid;
	static bool started;
	static int orders;

	// For tests only: whether purchases go through. Nothing in the game calls it.
	public static void SetPaidForTesting(bool isPaid)
	{
		paid = isPaid;
	}

	// The native SDK reports itself and the user on start; here that happens before the first answer.
	static void EnsureStarted()
	{
		if (started)
		{
			return;
		}
		started = true;
		NextFrame.Post(() => AmazonIAPManager.RaiseSdkAvailable(true));
		NextFrame.Post(() => AmazonIAPManager.RaiseGetUserIdResponse(StandInUserId));
	}

	public static void initiateItemDataRequest(string[] items)
	{
		EnsureStarted();
		Debug.Log("[amazoniap] initiateItemDataRequest " + string.Join(",", items ?? new string[0]));
		List<AmazonItem> sellable = new List<AmazonItem>();
		foreach (string sku in items ?? new string[0])
		{
			sellable.Add(new AmazonItem(sku, ""));
		}
		NextFrame.Post(() => AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), sellable));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		EnsureStarted();
		if (!paid)
		{
			Debug.Log("[amazoniap] initiatePurchaseRequest " + sku + ": failed, " + UnpaidError);
			NextFrame.Post(() => AmazonIAPManager.RaisePurchaseFailed(UnpaidError));
			return;
		}
		orders++;
		AmazonReceipt receipt = new AmazonReceipt("standin-unsigned-receipt-" + orders.ToString("D4") + "-" + sku);
		Debug.Log("[amazoniap] initiatePurchaseRequest " + sku + ": paid, receipt " + receipt.token);
		NextFrame.Post(() => AmazonIAPManager.RaisePurchaseSuccessful(receipt));
	}
}

public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	/// <summary>
	/// Nothing here raises itemDataRequestFailedEvent or either purchase updates event, which the
	/// plug-in raises when such a request fails or ends.
	/// </summary>
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	internal static void RaiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
	{
		if (itemDataRequestFinishedEvent != null)
		{
			itemDataRequestFinishedEvent(unavailableSkus, items);
		}
	}

	internal static void RaisePurchaseFailed(string reason)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(reason);
		}
	}

	internal static void RaisePurchaseSuccessful(AmazonReceipt receipt)
	{
		if (purchaseSuccessfulEvent != null)
		{
			purchaseSuccessfulEvent(receipt);
		}
	}

	internal static void RaiseSdkAvailable(bool isAvailable)
	{
		if (onSdkAvailableEvent != null)
		{
			onSdkAvailableEvent(isAvailable);
		}
	}

	internal static void RaiseGetUserIdResponse(string userId)
	{
		if (onGetUserIdResponseEvent != null)
		{
			onGetUserIdResponseEvent(userId);
		}
	}
}

public class AmazonItem
{
	public string sku { get; private set; }
	public string price { get; private set; }

	internal AmazonItem(string sku, string price)
	{
		this.sku = sku;
		this.price = price;
	}
}

public class AmazonReceipt
{
	public string token { get; private set; }

	internal AmazonReceipt(string token)
	{
		this.token = token;
	}
}

public static class EtceteraAndroid
{
	public class ReviewPrompt
	{
		public string Title;
		public string Message;
	}

	public class Notification
	{
		public int Id;
		public long SecondsFromNow;
		public string Title;
		public string Subtitle;
		public string TickerText;
		public string ExtraData;
		public bool Cancelled;
	}

	public static readonly List<ReviewPrompt> ReviewPrompts = new List<ReviewPrompt>();
	public static readonly List<Notification> Notifications = new List<Notification>();

	/// <summary>
	/// isAmazonAppStore is not used; in the plug-in it picks which store's page the prompt opens.
	/// </summary>
	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		ReviewPrompts.Add(new ReviewPrompt { Title = title, Message = message });
		Debug.Log("[etcetera] review prompt: " + title + " / " + message);
	}

	/// <summary>
	/// Nothing is posted to the device. The notification is only listed, and ids count up from 1 in
	/// the order asked for, so the third call returns 3.
	/// </summary>
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		Notification notification = new Notification { Id = Notifications.Count + 1, SecondsFromNow = secondsFromNow, Title = title, Subtitle = subtitle, TickerText = tickerText, ExtraData = extraData };
		Notifications.Add(notification);
		Debug.Log("[etcetera] notification " + notification.Id + " in " + secondsFromNow + " s: " + title + " / " + subtitle + " (" + extraData + ")");
		return notification.Id;
	}

	public static void cancelNotification(int notificationId)
	{
		Notification notification = Notifications.Find(n => n.Id == notificationId);
		if (notification != null)
		{
			notification.Cancelled = true;
		}
		Debug.Log("[etcetera] cancel notification " + notificationId);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action askForReviewWillOpenMarketEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewDontAskAgainEvent;
}
