using UnityEngine;

/// <summary>
/// Helpers shared by the in-game message conditions and prompts.
/// </summary>
public static class IGMUtils
{
	private const string OldSaveDataKey = "IGM_SaveStr";
	private const string OldSaveDataVersion = "Version:4";

	/// <summary>
	/// Takes the discount fraction off the price the way the shops do: the cut rounds up and the
	/// result never drops below 1, so 100 at 0.25 gives 75. A price of 0 or less (-1 marks no price
	/// in that currency) is returned unchanged.
	/// </summary>
	public static int GetDiscountedPrice(int price, float discount)
	{
		if (price <= 0)
		{
			return price;
		}
		return Mathf.Max(1, price - Mathf.CeilToInt(price * discount));
	}

	/// <summary>
	/// Whether the player can pay, in coins or in gold, for the next part of the dojo skill: the
	/// next part of the current level or else the first part of the next level.
	/// </summary>
	public static bool CanBuyNextDojoIncrease(CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		if (player == null || customisationMgr == null)
		{
			return false;
		}

		int skillLevel;
		int skillPart;
		player.GetCurrentSkill(out skillLevel, out skillPart, skillType);

		CustomisationMgr.DojoSkillProp nextPart = null;
		CustomisationMgr.DojoSkillData skillData;
		if (customisationMgr.FindDojoItem(out skillData, skillLevel, skillType))
		{
			foreach (CustomisationMgr.DojoSkillProp skillProp in skillData.proportions)
			{
				if (skillProp.skillPart == skillPart + 1)
				{
					nextPart = skillProp;
					break;
				}
			}
		}
		if (nextPart == null && customisationMgr.FindDojoItem(out skillData, skillLevel + 1, skillType) && skillData.proportions.Count > 0)
		{
			nextPart = skillData.proportions[0];
		}
		if (nextPart == null)
		{
			return false;
		}

		return (nextPart.coinPrice >= 0 && nextPart.coinPrice <= player.GetCurrentCoins())
			|| (nextPart.goldPrice >= 0 && nextPart.goldPrice <= player.GetCurrentGold());
	}

	/// <summary>
	/// Carries the messages of the older in-game message system over: every fire-once condition
	/// that has fired counts as one visit of the node named after it.
	/// </summary>
	public static void UpgradeOldSaveData(IGMSaveData saveData)
	{
		string[] entries = PlayerPrefs.GetString(OldSaveDataKey, string.Empty).Split('~');
		if (entries[0] != OldSaveDataVersion)
		{
			return;
		}

		// Each entry reads "condition|action|ExtraID|id|Frequency|n|FiresOnce|bool|...".
		for (int i = 1; i < entries.Length; i++)
		{
			string[] fields = entries[i].Split('|');
			bool hasFired;
			if (fields.Length > 7 && fields[6] == "FiresOnce" && bool.TryParse(fields[7], out hasFired) && hasFired)
			{
				saveData.VisitIGMNode(fields[0]);
			}
		}
	}
}
