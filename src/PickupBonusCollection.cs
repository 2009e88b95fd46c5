/*
 * Keeps a list of picked-up bonuses and answers queries over it: summed values or counts per bonus
 * type, and which Custom bonuses carry a consumable item. Custom bonuses may be added empty and
 * later filled one at a time by AssignItemPickup, after which the slot checks and
 * GetAssignedBonusItems see them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupBonusCollection
{
	private List<PickupBonus> pickupBonuses = new List<PickupBonus>();
    
	/// <summary>
	/// Adds the awardValue of every bonus of the type, e.g. two matching bonuses worth 5 and 10
	/// give 15; none gives 0.
	/// </summary>
	public int GetTotalBonusType(PickupBonus.BonusType reqdType)
	{
		int bonusValue = 0;
		for(int i = 0; i < pickupBonuses.Count; i++)
		{
			if(pickupBonuses[i].awardType == reqdType)
				bonusValue += pickupBonuses[i].awardValue;
		}
		return bonusValue;
	}

	public void AddBonus(PickupBonus newBonus)
	{
		pickupBonuses.Add(newBonus);
	}
	
	public void PurgeBonuses(PickupBonus.BonusType reqdType)
	{
		// The index advances only when nothing was removed, since RemoveAt shifts the next entry
		// into position i.
		int i = 0;
		while(i < pickupBonuses.Count)
		{
			if(pickupBonuses[i].awardType == reqdType)
				pickupBonuses.RemoveAt(i);
			else
				i++;
		}
		
	}

	public bool CustomBonusCheck(string bonusToCheck)
	{
		for(int i = 0; i < pickupBonuses.Count; i++)
		{
			if(pickupBonuses[i].awardType == PickupBonus.BonusType.Custom && pickupBonuses[i].customAward != null && pickupBonuses[i].customAward.slot == bonusToCheck)
				return true;
		}
		return false;
	}

	public int GetBonusTypeCount(PickupBonus.BonusType reqdType)
	{
		int matchingCount = 0;
		foreach(PickupBonus pickup in pickupBonuses)
		{
			if(pickup.awardType == reqdType)
				matchingCount++;
		}
		return matchingCount;
	}

    public bool AssignItemPickup(CustomisationMgr.ConsumableType pickupType)
    {
        if (pickupType != null)
        {
            for (int i = 0; i < pickupBonuses.Count; i++)
            {
                // Fills only the first Custom bonus still lacking an item; returns false when none
                // is empty or pickupType is null.
                if (pickupBonuses[i].awardType == PickupBonus.BonusType.Custom && pickupBonuses[i].customAward == null)
                {
                    pickupBonuses[i].customAward = pickupType;
                    return true;
                }
            }
        }
        return false;
    }

    public List<CustomisationMgr.ConsumableType> GetAssignedBonusItems()
    {
        List<CustomisationMgr.ConsumableType> itemsAssigned = new List<CustomisationMgr.ConsumableType>();
        for (int i = 0; i < pickupBonuses.Count; i++)
        {
            if (pickupBonuses[i].awardType == PickupBonus.BonusType.Custom && pickupBonuses[i].customAward != null)
            {
                itemsAssigned.Add(pickupBonuses[i].customAward);
            }
        }
        return itemsAssigned;
    }

    /// <summary>
    /// Same test as CustomBonusCheck: a Custom bonus whose item slot equals the given string.
    /// </summary>
    public bool CheckForOwnedBonus(string checkSlot)
    {
        for (int i = 0; i < pickupBonuses.Count; i++)
        {
            if (pickupBonuses[i].awardType == PickupBonus.BonusType.Custom && pickupBonuses[i].customAward != null && pickupBonuses[i].customAward.slot == checkSlot)
            {
                return true;
            }
        }
        return false;
    }
}
