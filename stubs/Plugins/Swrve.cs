// Stand-in for the Swrve SDK, written from the game's calls (SwrveAnalyticsProvider,
// AbTestContainer): SwrveComponent and its SDK (global namespace), SwrveConfig (namespace Swrve) and
// IapRewards (namespace IAP, which the game imports from the global namespace). No event leaves the
// machine: the SDK records every event it is sent in SwrveSDK.Sent and logs it. There are no A/B test
// resources, so the game keeps its own defaults.
using System.Collections.Generic;
using Swrve;
using IAP;
using UnityEngine;

namespace Swrve
{
	public class SwrveConfig
	{
		public int NewSessionInterval;
		public int SendQueuedEventsInterval;
		public int MaxBufferChars;
		public bool AutomaticSessionManagement;
		public bool AutomaticallySendQueuedEvents;
		public string AppVersion;
		public string AppStore;
		public string Language;
	}
}

namespace IAP
{
	public class IapRewards
	{
		internal readonly Dictionary<string, int> Currencies = new Dictionary<string, int>();

		public IapRewards(string currencyName, int amount)
		{
			Currencies[currencyName] = amount;
		}
	}
}

public class SwrveComponent : MonoBehaviour
{
	public int GameId;
	public string ApiKey;
	public SwrveConfig Config = new SwrveConfig();
	public bool FlushEventsOnApplicationQuit;
	public SwrveSDK SDK = new SwrveSDK();

	public void Init(int gameId, string apiKey)
	{
		GameId = gameId;
		ApiKey = apiKey;
		Debug.Log("[swrve] init game " + gameId + ", app version " + Config.AppVersion + ", store " + Config.AppStore);
	}
}

public class SwrveSDK
{
	// One event as the SDK was sent it: its kind (named, user_update, purchase, buy_in, iap,
	// currency_given), its name where it has one, and its fields.
	public class SentEvent
	{
		public string Kind;
		public string Name;
		public Dictionary<string, string> Payload;
	}

	public static readonly List<SentEvent> Sent = new List<SentEvent>();

	static void Record(string kind, string name, Dictionary<string, string> payload)
	{
		Sent.Add(new SentEvent { Kind = kind, Name = name, Payload = payload });
		Debug.Log("[swrve] " + kind + (name == null ? "" : " " + name) + " " + MiniJSON.Json.Serialize(payload));
	}

	public void NamedEvent(string name, Dictionary<string, string> payload)
	{
		Record("named", name, new Dictionary<string, string>(payload ?? new Dictionary<string, string>()));
	}

	public void UserUpdate(Dictionary<string, string> attributes)
	{
		Record("user_update", null, new Dictionary<string, string>(attributes ?? new Dictionary<string, string>()));
	}

	public void Purchase(string item, string currency, int cost, int quantity)
	{
		Record("purchase", item, new Dictionary<string, string> { { "currency", currency }, { "cost", cost.ToString() }, { "quantity", quantity.ToString() } });
	}

	public void BuyIn(string rewardCurrency, int rewardAmount, double localCost, string localCurrency, string paymentProvider)
	{
		Record("buy_in", rewardCurrency, new Dictionary<string, string>
		{
			{ "reward_amount", rewardAmount.ToString() },
			{ "local_cost", localCost.ToString("R", System.Globalization.CultureInfo.InvariantCulture) },
			{ "local_currency", localCurrency },
			{ "payment_provider", paymentProvider }
		});
	}

	public void IapPlay(int quantity, string productId, double localCost, string localCurrency, IapRewards rewards, string receipt, string receiptSignature)
	{
		Record("iap", productId, new Dictionary<string, string>
		{
			{ "quantity", quantity.ToString() },
			{ "local_cost", localCost.ToString("R", System.Globalization.CultureInfo.InvariantCulture) },
			{ "local_currency", localCurrency },
			{ "rewards", rewards == null ? "" : MiniJSON.Json.Serialize(rewards.Currencies) },
			{ "receipt", receipt },
			{ "receipt_signature", receiptSignature }
		});
	}

	public void CurrencyGiven(string givenCurrency, int amount)
	{
		Record("currency_given", givenCurrency, new Dictionary<string, string> { { "amount", amount.ToString() } });
	}
}
