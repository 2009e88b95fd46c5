/*
 * Turns a finished endless run's report card into rewards on the results screen. Start loads the
 * card from the menu bridge, and the reference_ properties expose its totals and, through
 * request_ReqdBonusIndex, one bonus bag at a time. AwardEverything starts DoAward, which pays the
 * bags in order and pauses after an XP bag that levels the player up until shouldWaitForPlayer is
 * cleared. It then records wave and rank, sends analytics, saves progress, marks the card
 * collected and fires FinishedRewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrontendEndlessResultsResolver : MonoBehaviour
{
	private FrontendEndlessReportCard reportCard;

	private CustomisationPlayer player;

	public FrontendRewardLevelUpButton levelUpButton;

	public PlayMakerFSM fsm;

	private int awardIndex;

	private int currentXpBag;

	public bool shouldWaitForPlayer
	{
		get;
		set;
	}

	public int reference_CashCollected
	{
		get
		{
			return this.reportCard.CashCollected;
		}
	}

	public int reference_WaveReached
	{
		get
		{
			return this.reportCard.WaveReached;
		}
	}

	public int reference_NumBonuses
	{
		get
		{
			return this.reportCard.BonusBags.Count;
		}
	}

	public int reference_NumCashBags
	{
		get
		{
			return this.reportCard.CashBagsCount;
		}
	}

	/// <summary>
	/// Selects which bonus bag the reference_ReqdBonus properties describe; an index outside
	/// BonusBags makes them return empty text or 0.
	/// </summary>
	public int request_ReqdBonusIndex
	{
		get;
		set;
	}

	public string reference_ReqdBonus
	{
		get
		{
			if (this.reportCard.BonusBags.Count > this.request_ReqdBonusIndex && this.request_ReqdBonusIndex >= 0)
			{
				return this.reportCard.BonusBags[this.request_ReqdBonusIndex].slot;
			}
			return string.Empty;
		}
	}

	public string reference_ReqdBonusImage
	{
		get
		{
			if (this.reportCard.BonusBags.Count > this.request_ReqdBonusIndex && this.request_ReqdBonusIndex >= 0)
			{
				return this.reportCard.BonusBags[this.request_ReqdBonusIndex].hudIconName;
			}
			return string.Empty;
		}
	}

	public string reference_ReqdBonusName
	{
		get
		{
			if (this.reportCard.BonusBags.Count > this.request_ReqdBonusIndex && this.request_ReqdBonusIndex >= 0)
			{
				return this.reportCard.BonusBags[this.request_ReqdBonusIndex].localisationKey;
			}
			return string.Empty;
		}
	}

	public int reference_ReqdBonusAmount
	{
		get
		{
			if (this.reportCard.BonusBags.Count > this.request_ReqdBonusIndex && this.request_ReqdBonusIndex >= 0)
			{
				// multiplierValue is truncated, so 12.9 shows as 12.
				return (int)this.reportCard.BonusBags[this.request_ReqdBonusIndex].multiplierValue;
			}
			return 0;
		}
	}

	public bool reference_WillLevelUp
	{
		get
		{
			// Sums every XP bag first, so this predicts a level-up from the whole run rather than
			// from one bag.
			return this.WillLevelUp(this.CalculateTotalOfType(CustomisationMgr.ConsumedEffect.Bonus_XP01));
		}
	}

	public bool reference_NewRecord
	{
		get
		{
			if (this.player == null)
			{
				this.player = CustomisationPlayer.GetPersistentInstance();
			}
			// The comparison is strictly greater, so equalling the stored best wave is not a new
			// record.
			return this.reportCard.WaveReached > this.player.EndlessHighestLevel;
		}
	}

	private void Start()
	{
		FrontendMenuBridge persistentMenuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
		this.SetReportCard(persistentMenuBridge.endlessReport);
		this.player = CustomisationPlayer.GetPersistentInstance();
	}

	public void SetReportCard(FrontendEndlessReportCard newReportCard)
	{
		this.reportCard = newReportCard;
	}

	public void StopWaitingForPlayer()
	{
		this.shouldWaitForPlayer = false;
	}

	/// <summary>
	/// Skips a card already collected, which includes a new card whose Collected is still at its
	/// default of true.
	/// </summary>
	public void AwardEverything()
	{
		if (this.reportCard.Collected)
		{
			return;
		}
		base.StartCoroutine(this.DoAward());
	}

	private IEnumerator DoAward()
	{
		this.awardIndex = 0;
		this.currentXpBag = 0;
		// Runs one pass past the last bag. With 2 bags, indexes 0 and 1 are awarded and the pass
		// at index 2 only waits for the player before breaking, so the later steps never start
		// while a level-up is still showing. The loop counts from BonusBagsCount, so BonusBags
		// must hold at least that many entries.
		while (this.awardIndex <= this.reportCard.BonusBagsCount)
		{
			while (this.shouldWaitForPlayer)
			{
				yield return new WaitForEndOfFrame();
			}
			if (this.awardIndex == this.reportCard.BonusBagsCount)
			{
				break;
			}
			this.shouldWaitForPlayer = this.AwardBonus(this.awardIndex);
			this.awardIndex++;
		}
		this.AwardWaveReached();
		this.AwardRankReached();
		this.DoAnalytics();
		this.SaveProgressionToCloud(this.reportCard);
		// Marking the card collected stops a later AwardEverything on it from paying the bags
		// again.
		this.reportCard.Collected = true;
		if (this.fsm != null)
		{
			this.fsm.Fsm.Event("FinishedRewards");
		}
		yield break;
	}

	/// <summary>
	/// Pays one bag by the effect its slot maps to. It returns true only for an XP bag that levels
	/// the player up, and DoAward uses that result to pause.
	/// </summary>
	private bool AwardBonus(int whichBonus)
	{
		if (this.reportCard == null)
		{
			return false;
		}
		this.player = CustomisationPlayer.GetPersistentInstance();
		string details;
		CustomisationMgr.ConsumableType consumableType = this.reportCard.BonusBags[whichBonus];
		CustomisationMgr.ConsumedEffect effectFromSlot = CustomisationMgr.ConsumableGroup.GetEffectFromSlot(consumableType.slot, out details);
		switch (effectFromSlot)
		{
		case CustomisationMgr.ConsumedEffect.Bonus_Cash01:
		{
			int coin = (int)consumableType.multiplierValue;
			this.player.AddCoinEarned(coin);
			break;
		}
		case CustomisationMgr.ConsumedEffect.Bonus_Gold01:
		{
			int gold = (int)consumableType.multiplierValue;
			this.player.AddGoldEarned(gold);
			break;
		}
		case CustomisationMgr.ConsumedEffect.Bonus_XP01:
		{
			this.currentXpBag++;
			bool result = false;
			// The check must run before AddXP, so it sees the XP total without this bag.
			if (this.player.GetWouldLevelUp((int)consumableType.multiplierValue))
			{
				result = true;
			}
			this.player.AddXP((int)consumableType.multiplierValue);
			return result;
		}
		// Any other effect is handed to the player as a found consumable.
		default:
			this.player.AcceptFoundConsumable(consumableType);
			break;
		}
		return false;
	}

	private void AwardCash()
	{
		if (this.reportCard == null)
		{
			return;
		}
		this.player = CustomisationPlayer.GetPersistentInstance();
		this.player.AddCoinEarned(this.reportCard.CashCollected);
	}

	private void AwardWaveReached()
	{
		if (this.reportCard == null)
		{
			return;
		}
		FriendTrackerProxy instance = SingletonBehaviour<FriendTrackerProxy>.Instance;
		// Copies this run's wave reached onto the local user's maxEndless entry.
		instance.GetLocalUser().maxEndless = this.reportCard.WaveReached;
	}

	private void AwardRankReached()
	{
		if (this.reportCard == null)
		{
			return;
		}
		if (FacebookProxy.Instance.IsLoggedIn)
		{
			int localPlayerRank = SingletonBehaviour<FriendTrackerProxy>.Instance.LocalPlayerRank;
			// Keeps the smaller rank number, with 0 meaning none is stored. For example, stored 0
			// and rank 5 gives 5, stored 5 and rank 3 gives 3, and rank 7 keeps 5. This only runs
			// when logged in to Facebook.
			if (localPlayerRank < this.player.HighestEndlessRank || this.player.HighestEndlessRank == 0)
			{
				this.player.HighestEndlessRank = localPlayerRank;
			}
		}
	}

	private void GetConsumableTypeAndEffectFromSlot(string slot, out CustomisationMgr.ConsumableType type, out CustomisationMgr.ConsumedEffect effect, out string details)
	{
		// The effect defaults to Ammo and details to empty before the lookups fill them.
		type = null;
		effect = CustomisationMgr.ConsumedEffect.Ammo;
		details = string.Empty;
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		customisationMgr.FindConsumableTypeBySlot(slot, out type);
		effect = CustomisationMgr.ConsumableGroup.GetEffectFromSlot(slot, out details);
	}

	private int GetNumberOfXPBags()
	{
		int xpBagCount = 0;
		foreach (CustomisationMgr.ConsumableType consumableType in this.reportCard.BonusBags)
		{
			string details;
			CustomisationMgr.ConsumableType slotType;
			CustomisationMgr.ConsumedEffect effect;
			this.GetConsumableTypeAndEffectFromSlot(consumableType.slot, out slotType, out effect, out details);
			if (effect == CustomisationMgr.ConsumedEffect.Bonus_XP01)
			{
				xpBagCount++;
			}
		}
		return xpBagCount;
	}

	private bool WillLevelUp(int addedXP)
	{
		this.player = CustomisationPlayer.GetPersistentInstance();
		return this.player.GetWouldLevelUp(addedXP);
	}

	private int CalculateTotalOfType(CustomisationMgr.ConsumedEffect whichEffect)
	{
		int total = 0;
		foreach (CustomisationMgr.ConsumableType consumableType in this.reportCard.BonusBags)
		{
			string details;
			CustomisationMgr.ConsumableType slotType;
			CustomisationMgr.ConsumedEffect effect;
			this.GetConsumableTypeAndEffectFromSlot(consumableType.slot, out slotType, out effect, out details);
			if (effect == whichEffect)
			{
				// Each bag's multiplierValue is truncated before adding, so XP bags of 50.0 and
				// 25.7 total 75.
				total += (int)consumableType.multiplierValue;
			}
		}
		return total;
	}

	private void DoAnalytics()
	{
		AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
		string[] bagSwrveIds = new string[this.reportCard.BonusBagsCount];
		for (int i = 0; i < this.reportCard.BonusBagsCount; i++)
		{
			bagSwrveIds[i] = this.reportCard.BonusBags[i].swrveID;
		}
		// The event always carries exactly three slots. Missing bags become empty strings and bags
		// past the third are left out, so one bag gives its ID followed by two empty strings.
		AnalyticsSubmitter.Instance.Submit(new EndlessModeSuccessScreenAnalyticsEvent(sessionID, new AnalyticsAttributes.BonusBagsContents(new string[]
		{
			(this.reportCard.BonusBagsCount >= 1) ? this.reportCard.BonusBags[0].swrveID : string.Empty,
			(this.reportCard.BonusBagsCount >= 2) ? this.reportCard.BonusBags[1].swrveID : string.Empty,
			(this.reportCard.BonusBagsCount >= 3) ? this.reportCard.BonusBags[2].swrveID : string.Empty
		})));
	}

	/// <summary>
	/// Saves this run's wave reached as endless progress, and also saves it with enemies killed and
	/// perks used as weekly progress.
	/// </summary>
	private void SaveProgressionToCloud(FrontendEndlessReportCard card)
	{
		FriendTrackerProxy instance = SingletonBehaviour<FriendTrackerProxy>.Instance;
		instance.SaveEndlessProgress(card.WaveReached);
		instance.SaveWeeklyEndlessProgress(card.WaveReached, card.EnemiesKilled, card.PerksUsed);
	}
}
