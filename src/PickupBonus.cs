/*
 * Serializable award record: a bonus kind plus either an integer amount or a consumable type. Each
 * constructor sets only one of the two, leaving the other at its default.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PickupBonus
{
	public BonusType awardType;
	public int awardValue;
	public CustomisationMgr.ConsumableType customAward;

	public enum BonusType
	{
		Money,
		XP,
		Custom
	}

	public PickupBonus(BonusType bonusType, int bonusValue)
	{
		awardType = bonusType;
		awardValue = bonusValue;
	}

	public PickupBonus(BonusType bonusType, CustomisationMgr.ConsumableType customValue)
	{
		awardType = bonusType;
		customAward = customValue;
	}
}
