/*
 * Button that buys one configured in-app purchase item and keeps its child labels in step with the
 * item's name, description and amount. Awake subscribes to the purchaser's completion event and
 * the item's amount-change event, and OnDestroy removes both; OnEnable asks the purchaser to
 * refresh its product list. A click logs an initialisation analytics event and starts the purchase
 * with a looping sound. If the request is refused, it logs a cancellation and shows the network
 * authorisation failure panel. The completion callback ignores other products and stops the sound.
 * On success it resolves the purchase and shows a success panel; on failure it logs a cancellation
 * and shows a failure panel.
 */
using UnityEngine;
using System;

public class FrontendBuyGold : MonoBehaviour
{
	private CustomisationPlayer player;

	[ObjectAsType("Parameters/IAP")]
	public IAPItem itemToPurchase;

	private AudioSource purchasingSoundSource;
	public AudioClip purchasingSound;

	void Start()
	{
		// player is only set here, so the analytics calls in OnClick and OnPurchaseFailed depend
		// on Start having run first.
		player = CustomisationPlayer.GetPersistentInstance();
	}
	
	void Awake()
	{
		// Paired with the removals in OnDestroy; without them the singleton purchaser would keep
		// calling back into a destroyed component.
		IAPPurchaser.Instance.PurchaseRequestComplete += OnPurchaseRequestComplete;
		if (itemToPurchase != null)
		{
			itemToPurchase.FriendlyAmountChanged += OnFriendlyAmountChanged;
		}

		SetTextOfChildLabels();
	}

	void OnEnable()
	{
		IAPPurchaser.Instance.SetNeedsRefreshProductList();
	}

	void OnDestroy()
	{
		if (itemToPurchase != null)
		{
			itemToPurchase.FriendlyAmountChanged -= OnFriendlyAmountChanged;
		}

		IAPPurchaser.Instance.PurchaseRequestComplete -= OnPurchaseRequestComplete;
	}

	void OnClick()
	{
		if (itemToPurchase == null)
		{
			return;
		}

		decimal price;
		if (!itemToPurchase.TryGetPrice(out price))
		{
			// -1 marks an unknown price in the analytics cost field.
			price = -1;
		}

		DateTime timesnap = DateTime.Now;

		// Campaign indices are zero-based, so 1 is added to each: district 0, tower 2, floor 4 are
		// reported as 1, 3, 5.
		AnalyticsSubmitter.Instance.Submit(new IAPAnalyticsEvent("IAP_Initialisation", new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol), new AnalyticsAttributes.LocalCost((double)price), new AnalyticsAttributes.PlayerLevel(this.player.GetCurrentLevel()),
			new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
				                                         SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
				                                         SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1), new AnalyticsAttributes.TimeOfDay(timesnap.Hour, timesnap.Minute)
			, AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));

		// On a false return the sound is never started, and the cancellation is logged right here.
		if (IAPPurchaser.Instance.StartPurchaseRequest(itemToPurchase))
		{
			StartPlayingPurchasingSound();
		}
		else
		{
			AnalyticsSubmitter.Instance.Submit(new IAPAnalyticsEvent("IAP_Cancelled",	new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol),	new AnalyticsAttributes.LocalCost((double) price), new AnalyticsAttributes.PlayerLevel(this.player.GetCurrentLevel()),
			new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
			                                         SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
			                                         SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1), new AnalyticsAttributes.TimeOfDay(timesnap.Hour, timesnap.Minute)
			, AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
			
			FrontendIAPNetworkAuthorisationFailurePanel_Android.Display();
		}
	}
	
	private GameObject FindGameObject(string name)
	{
		return GameObject.Find(name);
	}

	private void OnPurchaseRequestComplete(string itemID, bool success, string extraInfo)
	{
		// Every instance of this button subscribes to the same event, so the product ID check
		// makes each one handle only its own item.
		if (itemToPurchase == null || !string.Equals(itemID, itemToPurchase.ProductID))
		{
			return;
		}
		
		// The sound stops whether the purchase succeeded or failed.
		StopPlayingPurchasingSound();

		if (success)
		{
			OnPurchaseSuccessful();
		}
		else
		{
			OnPurchaseFailed(extraInfo);
		}
	}

	private void OnPurchaseSuccessful()
	{	
		PurchaseResolver resolver = new PurchaseResolver();
		resolver.CompletePurchase(itemToPurchase);

		FrontendIAPPurchaseSuccessPanel.Display(itemToPurchase.FriendlyDescription);
	}

	private void OnPurchaseFailed(string extraInfo)
	{
		decimal price;
		if (!itemToPurchase.TryGetPrice(out price))
		{
			price = -1;
		}

		DateTime timesnap = DateTime.Now;
	
		AnalyticsSubmitter.Instance.Submit(new IAPAnalyticsEvent("IAP_Cancelled",	new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID), new AnalyticsAttributes.LocalCurrency(LocaleManager.CurrentRegion.CurrencySymbol),	new AnalyticsAttributes.LocalCost((double)price), new AnalyticsAttributes.PlayerLevel(this.player.GetCurrentLevel()),
		                          new AnalyticsAttributes.CampaignProgress(SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.DistrictIndex + 1,
		                                                                   SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.TowerIndex + 1,
		                                                                   SingletonBehaviour<LevelManager>.Instance.LatestCompletedLevel.FloorIndex + 1),
		                          new AnalyticsAttributes.TimeOfDay(timesnap.Hour, timesnap.Minute), AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
		                          AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime, AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));

		FrontendIAPPurchaseFailurePanel.Display();
	}
	
	/// <summary>
	/// Leaves the text unchanged when the object has no UILabel.
	/// </summary>
	private void SetLabelText(GameObject labelObject, string text)
	{
		UILabel uiLabel = labelObject.GetComponent<UILabel>();
		if (uiLabel == null)
		{
			return;
		}
		
		uiLabel.text = text;
	}

	private void OnFriendlyAmountChanged(string newFriendlyAmount)
	{
		SetTextOfChildLabels();
	}

	/// <summary>
	/// Matches child labels by a name prefix built from the item's currency in upper case. With a
	/// currency of Gold, Label_GOLD_AMOUNT… gets the description, Label_GOLD_TITLE… gets the name
	/// and Label_MONEY_AMOUNT… gets the amount. Labels matching none of these keep their text.
	/// </summary>
	private void SetTextOfChildLabels()
	{
		if (itemToPurchase == null)
		{
			return;
		}

		// Runs before the friendly strings are read, so the labels show whatever values it
		// applies.
		itemToPurchase.ApplyABTest();

		string coin = itemToPurchase.Currency.ToString().ToUpperInvariant();

		UILabel[] labels = GetComponentsInChildren<UILabel>();
		foreach (UILabel label in labels)
		{
			string labelName = label.gameObject.name;
			if (labelName.StartsWith(string.Format("Label_{0}_AMOUNT", coin)))
			{
				label.text = itemToPurchase.FriendlyDescription;
			}
			else
				if (labelName.StartsWith(string.Format("Label_{0}_TITLE", coin)))
				{
					label.text = itemToPurchase.FriendlyName;
				}
				else
					if (labelName.StartsWith("Label_MONEY_AMOUNT"))
					{
						label.text = itemToPurchase.FriendlyAmount;
					}
		}
	}
	
	private void StartPlayingPurchasingSound()
	{
		purchasingSoundSource = FrontendUtils.PlayLoopingSound(purchasingSound);
	}

	private void StopPlayingPurchasingSound()
	{
		// Skips stopping when this component never started a sound.
		if (purchasingSoundSource != null)
		{
			FrontendUtils.StopLoopingSound(purchasingSoundSource);
		}
	}
}
