using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An implementation of the <see cref="IFrontendShopMediator"/> interface, specifically for allowing communication between the UI for the dojo
/// and the customisation logic.  This is done because the UI has no logic to speak of.  
/// All data retrieval and modification functionality should be exposed through a public method here.
/// </summary>
[AddComponentMenu("Frontend/Dojo Mediator")]
public class FrontendDojoMediator : MonoBehaviour, IFrontendShopMediator 
{

	public PlayMakerFSM fsm;
    #region Private

    /// <summary>
    /// Discounts are fractions of the price: 0.25 takes a quarter off.
    /// </summary>
    private class Discount
    {
        public CustomisationMgr.DojoSkillData.SkillType skillType;
        public float goldDiscount;
        public float coinDiscount;
    }

    private CustomisationMgr daCMgr;
	private CustomisationPlayer daCPlayer;
    private UIPanel rootUIPanel;

	//our caches
	private CustomisationMgr.DojoSkillData attackSkill;
	private CustomisationMgr.DojoSkillData defenseSkill;
	private float attackBarProgress;
	private float defenseBarProgress;
	private int nextAttackIncreaseCoin;
	private int nextAttackIncreaseGold;
	private int nextDefenseIncreaseCoin;
	private int nextDefenseIncreaseGold;

    private FrontendDojoBuyEffect attackSkillDisplay;
    private FrontendDojoBuyEffect defenseSkillDisplay;

    private List<Discount> discounts = new List<Discount>();
	
    /// <summary>
    /// Set by PromptItem and cleared only by UnsuppressIGM.
    /// </summary>
    private bool suppressIGM = false;

	#endregion Private
	
	public bool DoesSuppressIGM()
	{
		return suppressIGM;
	}
	
	public void UnsuppressIGM()
	{
		suppressIGM = false;
	}
	
	public void ClearDiscounts()
    {
        discounts.Clear();
    }

	/// <summary>
	/// The getter reads fsm.gameObject, so fsm must be assigned. Setting null is ignored and keeps
	/// the current fsm.
	/// </summary>
	public GameObject fsmObject {
		get {
			return fsm.gameObject;
		}
		set {
			if(value != null)
			{
				fsm = value.GetComponent<PlayMakerFSM>();
			}
		}
	}

	/// <summary>
	/// Returns null when no object named "CustomisationCentral" exists or it has no mediator.
	/// </summary>
	public static FrontendDojoMediator GetFromCustomisationCentral()
	{
		const string name = "CustomisationCentral";
		var go = GameObject.Find(name);
		if(go)
		{
			FrontendDojoMediator mediator = go.GetComponent<FrontendDojoMediator>();
			if(mediator == null)
			{
				return null;
			}
			return mediator;
		}
		else
		{
			return null;
		}
	}

    /// <summary>
    /// Registers a root UIPanel to which all the dojo components are attached.  This is useful if an external source wants to turn
    /// displaying the dojo on and off via the hangar carousel, for example.
    /// </summary>
    /// <param name="inRootUIPanel">The parent UIPanel.</param>
    public void RegisterUIPanels(UIPanel inRootUIPanel)
    {
        rootUIPanel = inRootUIPanel;
    }
    
    /// <summary>
    /// Register a skill display to the Mediator
    /// </summary>
    /// <param name="skillType">The type of Skill that is being registered</param>
    /// <param name="skillValue">Value of the skill that is being registered</param>
    public void RegisterSkillDisplay(CustomisationMgr.DojoSkillData.SkillType skillType, FrontendDojoBuyEffect skillValue)
    {
        if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            attackSkillDisplay = skillValue;
        }
        else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            defenseSkillDisplay = skillValue;
        }
    }

	#region Unity Interface

	/// <summary>
	/// References are fetched in Awake so they are ready before RefreshCachedValues runs in Start.
	/// </summary>
	void Awake () 
	{
		daCMgr = CustomisationMgr.GetFromCustomisationCentral();
		daCPlayer = CustomisationPlayer.GetPersistentInstance();
	}
	
	void Start () 
	{
		RefreshCachedValues();
	}

	void Update () {
   	}

	#endregion Unity Interface
	
	
	#region Query Public Interface
	
	/// <summary>
	/// Returns a value between 0.0 and 1.0 indicating how full the bar for the specified skill should be.
	/// This is not the same as what percentage the skill is at within its current level,
	/// but rather, what percentage would NGUI's fill mode represent.
	/// </summary>
	/// <param name="skillType">The type of skill for which to examine bar progress.</param>
	/// <returns>a value between 0.0 and 1.0 indicating how full the bar for the skill should be.</returns>
	public float GetBarProgress(CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			return attackBarProgress;
		}
		else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			return defenseBarProgress;
		}
		else
		{
			return 0.0f;
		}
	}

	/// <summary>
	/// Current level over max level: level 3 of 5 gives 0.6. Skill types other than attack and
	/// defence give 0.
	/// </summary>
	public float GetLevelProgress(CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		float skillValue = 0f;
		float maxSkillValue = daCMgr.FindMaxLevelForDojoSkill(skillType);

		if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			int skillLevel, skillPart;
			daCPlayer.GetCurrentSkill(out skillLevel, out skillPart, CustomisationMgr.DojoSkillData.SkillType.Attack);
			skillValue = skillLevel;
		}
		else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			int skillLevel, skillPart;
			daCPlayer.GetCurrentSkill(out skillLevel, out skillPart, CustomisationMgr.DojoSkillData.SkillType.Defense);
			skillValue = skillLevel;
		}

		return skillValue / maxSkillValue;
    }

    public float GetLastLevelProgress(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        float skillValue = 0f;
        float maxSkillValue = daCMgr.FindMaxLevelForDojoSkill(skillType);

        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            int skillLevel, skillPart;
            daCPlayer.GetCurrentSkill(out skillLevel, out skillPart, CustomisationMgr.DojoSkillData.SkillType.Attack);
            skillValue = skillLevel;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            int skillLevel, skillPart;
            daCPlayer.GetCurrentSkill(out skillLevel, out skillPart, CustomisationMgr.DojoSkillData.SkillType.Defense);
            skillValue = skillLevel;
        }

        // One level below the current one, floored at zero: level 3 of 5 gives 0.4, and level 0
        // gives 0.
        skillValue--;
        if (skillValue < 0)
        {
            skillValue = 0;
        }
		
        return skillValue / maxSkillValue;
    }

	/// <summary>
	/// Gets the price of the next purchase for the specified skill, or -1 if the skill is fully maxed.
	/// </summary>
	/// <param name="skillType">The type of skill being queried.</param>
	/// <param name="isCoins">True to return the coin price, false for the gold price.</param>
	/// <returns>The price, or -1 if the skill is fully maxed.</returns>
	public int GetMoneyPrice(CustomisationMgr.DojoSkillData.SkillType skillType, bool isCoins)
	{
		if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			int returnNumber = isCoins ? nextAttackIncreaseCoin : nextAttackIncreaseGold;
			
			//handle discounts
			int discount = 0;
			foreach(var data in discounts)
			{
				if(data.skillType == skillType)
				{
                    float discountValue = isCoins ? data.coinDiscount : data.goldDiscount;
					// Each matching entry overwrites the last, so only the final discount for a
					// skill counts. Each one is taken from the undiscounted price: 1000 with 0.25
					// off floors to 250 and gives 750.
					discount = Mathf.FloorToInt(discountValue * returnNumber);
                }
			}
			returnNumber -= discount;

			return returnNumber;
		}
		else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			int returnNumber = isCoins ? nextDefenseIncreaseCoin : nextDefenseIncreaseGold;

			//handle discounts
			int discount = 0;
			foreach(var data in discounts)
			{
				if(data.skillType == skillType)
				{
                    float discountValue = isCoins ? data.coinDiscount : data.goldDiscount;
					discount = Mathf.FloorToInt(discountValue * returnNumber);
				}
			}
			returnNumber -= discount;

			return returnNumber;
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// Player has requested to purchase an upgrade for the specified skill,
	/// so we should validate that, and if the purchase is made, refresh our cache.
	/// </summary>
	/// <param name="skillType">The skill type for which we're requesting a purchase.</param>
	/// <param name="isCoins">True to pay in coins (after which the price will switch over to gold) or false to use gold (only allowed if price is zero in coins).</param>
	/// <returns>Whether the purchase succeeded.</returns>
	public bool RequestPurchase(CustomisationMgr.DojoSkillData.SkillType skillType, bool isCoins)
	{
		// A negative price means there is nothing to buy in that currency.
		int moneyprice = GetMoneyPrice(skillType, isCoins);
		if (moneyprice < 0)
        {
            return false;
        }
		if(daCPlayer.AttemptPurchase(moneyprice, isCoins, false))
		{
			string idAfterPurchase = "-1";
			daCPlayer.UpgradeDojoSkill(skillType, out idAfterPurchase);

			//Trigger Effect.
			int attackSkill, whichPart;
			// Read after the upgrade, so whichPart is the new part. Effects are indexed from zero,
			// so the new part minus one is passed; part 0 gives -1, which TriggerLevelUp ignores.
			daCPlayer.GetCurrentSkill(out attackSkill, out whichPart, skillType);
			if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
			{
                if (attackSkillDisplay != null)
                {
                    attackSkillDisplay.TriggerLevelUp(whichPart - 1);
                }
            }
			else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
			{
                if(defenseSkillDisplay != null)
                {
                    defenseSkillDisplay.TriggerLevelUp(whichPart - 1);
                }
			}

			
			// A discount covers only one purchase.
			discounts.Clear();
			// The cache is refreshed before the event and FSM notifications, so listeners see the
			// new prices and levels.
			RefreshCachedValues();
			NotifyEventDistributor(skillType);
            
			// Analytics....
			AnalyticsSubmitter.PurchaseStatType purchaseType = AnalyticsSubmitter.PurchaseStatType.Upgrade_Defense_Any;
			switch (skillType)
			{
			case CustomisationMgr.DojoSkillData.SkillType.Attack:
				purchaseType = AnalyticsSubmitter.PurchaseStatType.Upgrade_Attack_Any;
				break;
			case CustomisationMgr.DojoSkillData.SkillType.Defense:
				purchaseType = AnalyticsSubmitter.PurchaseStatType.Upgrade_Defense_Any;
				break;
			}
			// We pass *1* as we only purchase the current upgrade level, in the case of upgrades...
			AnalyticsSubmitter.Instance.SubmitAnyPurchase(purchaseType, idAfterPurchase, 1, isCoins, moneyprice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);

			// The FSM is optional; with none assigned, no event is sent.
			if (fsm != null)
            {
                fsm.Fsm.Event("DojoPurchaseMade");
            }
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// If the specified skill is fully upgraded and we can't buy anymore upgrades for it.
	/// </summary>
	public bool IsTotallyMaxed(CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		// Both prices are -1 only when there is no further part or level, or when the skill lookup
		// failed during the refresh. Unknown skill types count as maxed, so their buy buttons get
		// hidden.
		if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			return nextAttackIncreaseCoin == -1 && nextAttackIncreaseGold == -1;
		}
		else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			return nextDefenseIncreaseCoin == -1 && nextDefenseIncreaseGold == -1;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// If the specified skill is level-wise fully upgraded and we can't buy anymore upgrades of its CURRENT LEVEL,
	/// although it might still be possible to upgrade it to a HIGHER LEVEL.
	/// </summary>
	public bool IsLevelMaxed(CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		if(skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
		{
			return nextAttackIncreaseCoin == -1;
		}
		else if(skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
		{
			return nextDefenseIncreaseCoin == -1;
		}
		else
		{
			return false;
		}
	}

	public int GetSkillLevel(CustomisationMgr.DojoSkillData.SkillType skillType)
    {
        if (skillType == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            // -1 until RefreshCachedValues has found data for the skill.
            return attackSkill != null ? attackSkill.skillLevel : -1;
        }
        else if (skillType == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
			return defenseSkill != null ? defenseSkill.skillLevel : -1;
        }
        else
        {
            return -1;
        }
    }

	#endregion Query Public Interface

    #region Modification Public Interface

    public void ForceRefreshBecauseHardReset()
    {
        RefreshCachedValues();
    }

	public void EnableUI()
	{
        // rootUIPanel is set only by RegisterUIPanels, so that must run first.
        NGUITools.SetActive(rootUIPanel.gameObject, true);
	}

	#endregion


	#region Private Functions
	
	private void RefreshCachedValues()
	{
        // Outside play mode nothing is read, and the caches keep their current values.
        if (!Application.isPlaying)
        {
            return;
        }
		
		//read CustomisationPlayer to find the current skill levels
		int attackSkillLevel, attackSkillPart, defenseSkillLevel, defenseSkillPart;
		daCPlayer.GetCurrentSkill(out attackSkillLevel, out attackSkillPart, CustomisationMgr.DojoSkillData.SkillType.Attack);
		daCPlayer.GetCurrentSkill(out defenseSkillLevel, out defenseSkillPart, CustomisationMgr.DojoSkillData.SkillType.Defense);
		
		//read CustomisationMgr to lookup the skill data for the current levels.
		if(!daCMgr.FindDojoItem(out attackSkill, attackSkillLevel, CustomisationMgr.DojoSkillData.SkillType.Attack))
		{
			//Couldn't find data, zero-out our cache.  Best to start over from scratch.
			attackBarProgress = 0.0f;
			// Returning here also skips the defence lookup, so the defence cache keeps its earlier
			// values.
			nextAttackIncreaseCoin = nextAttackIncreaseGold = -1;
			return;
		}
		if(!daCMgr.FindDojoItem(out defenseSkill, defenseSkillLevel, CustomisationMgr.DojoSkillData.SkillType.Defense))
		{
			//Couldn't find data, zero-out our cache.  Best to start over from scratch.
			defenseBarProgress = 0.0f;
			nextDefenseIncreaseCoin = nextDefenseIncreaseGold = -1;
			return;
		}
		
		//read CustomisationMgr to calculate the bar progress (0-1) and the next purchase prices (returning -1 if we're fully maxed, or lvl5 proportion 2).
		//bar progress
		attackBarProgress = 0.0f;
		{
			// Level 1 counts only completed parts; higher levels also count the current part.
			// Level 1 part 2 sums parts 0 and 1, while level 2 part 2 sums parts 0 to 2.
			// proportions must hold at least that many entries.
			int partsToConsider = (attackSkillLevel == 1) ? attackSkillPart : attackSkillPart + 1;
			for(int i = 0; i < partsToConsider; i++)
			{
				attackBarProgress += attackSkill.proportions[i].ratioUIBar;
			}
		}
		defenseBarProgress = 0.0f;
		{
			int partsToConsider = (defenseSkillLevel == 1) ? defenseSkillPart : defenseSkillPart + 1;
			for(int i = 0; i < partsToConsider; i++)
			{
				defenseBarProgress += defenseSkill.proportions[i].ratioUIBar;
			}
		}
		//next prices
		GetNextPrices(out nextAttackIncreaseCoin, out nextAttackIncreaseGold, attackSkillPart, attackSkill);
		GetNextPrices(out nextDefenseIncreaseCoin, out nextDefenseIncreaseGold, defenseSkillPart, defenseSkill);
	}
	
	/// <summary>
	/// Looks for the next part in this level, then for the first entry of the next level, and
	/// otherwise sets both prices to -1.
	/// </summary>
	private void GetNextPrices(out int nextCoinPrice, out int nextGoldPrice, int currentSkillPart, CustomisationMgr.DojoSkillData currentSkillData)
	{
		int nextSkillPart = currentSkillPart + 1;
		
		//try and find an upgrade of the same dojo skill.
		foreach(var skillProp in currentSkillData.proportions)
		{
			// Matches on the skillPart value, not the array position, so proportions may be in any
			// order.
			if(skillProp.skillPart == nextSkillPart)
			{
				nextCoinPrice = skillProp.coinPrice;
				nextGoldPrice = skillProp.goldPrice;
				return;
			}
		}
		
		//failing that, try and find the next level's data
		CustomisationMgr.DojoSkillData nextLevelProportion;
		if(daCMgr.FindDojoItem(out nextLevelProportion, currentSkillData.skillLevel + 1, currentSkillData.skillType))
		{
			//fantastic, return the 1st part price of this new skill
			nextCoinPrice = nextLevelProportion.proportions[0].coinPrice;
			nextGoldPrice = nextLevelProportion.proportions[0].goldPrice;
			return;
		}
		
		//failing that, return -1
		nextCoinPrice = -1;
		nextGoldPrice = -1;
		return;
	}
	
    private void NotifyEventDistributor(CustomisationMgr.DojoSkillData.SkillType type)
    {
        if (type == CustomisationMgr.DojoSkillData.SkillType.Attack)
        {
            // Attack upgrades are reported as Power, and defence upgrades as Defence.
            SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
            new GameplayEvent(
            GameplayEvent.Type.Upgrade,
            GameplayEvent.PurchasedThing.Power,
            0));
        }
        else if (type == CustomisationMgr.DojoSkillData.SkillType.Defense)
        {
            SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(
            new GameplayEvent(
            GameplayEvent.Type.Upgrade,
            GameplayEvent.PurchasedThing.Defence,
            0));
        }
    }
	
	#endregion Private Functions


	#region Perk compatibility Functions

    public bool HasDiscounts()
    {
        return discounts.Count > 0;
    }

    public bool IsDiscounted(CustomisationMgr.DojoSkillData.SkillType type, out int coinDiscount, out int goldDiscount)
    {
        coinDiscount = 0;
        goldDiscount = 0;

        foreach (var data in discounts)
        {
            if (data.skillType == type)
            {
                // Fractions become whole percentages by truncation, so 0.255 becomes 25. Only the
                // first matching entry is reported.
                coinDiscount = (int)(data.coinDiscount * 100);
                goldDiscount = (int)(data.goldDiscount * 100);
                return true;
            }
        }
        return false;
    }
	public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount)
	{
		return;
	}

    /// <summary>
    /// Discounts add up; a new one for the same skill does not remove the earlier one.
    /// </summary>
    public void ApplyDiscount(CustomisationMgr.DojoSkillData.SkillType skillType, float goldDiscount, float coinDiscount)
    {
        Discount discount = new Discount();
        discount.coinDiscount = coinDiscount;
        discount.goldDiscount = goldDiscount;
        discount.skillType = skillType;
        discounts.Add(discount);

        return;
    }

	public bool IsDiscountValid(string itemReference)
	{
		return false;
	}

	public void GiftItem(string itemReference)
	{
		return;
	}
	
	public void PromptItem(string itemReference)
	{
		// Opens the dojo tab by sending OnClick to the object named "Button_JumpToDojo". The flag
		// stays set until UnsuppressIGM is called.
		GameObject dojoTab = GameObject.Find("Button_JumpToDojo");
		dojoTab.SendMessage("OnClick");
		suppressIGM = true;
	}
	
	#endregion Perk compatibility Functions

}
