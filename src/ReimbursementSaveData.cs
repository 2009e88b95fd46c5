/*
 * Converts items a player owns into coin and gold refunds using hard-coded price tables, one per
 * item category. Vest and permanent-perk refunds are credited to the player at once, while
 * tattoo-perk, endless-perk and endless-progress refunds accumulate in CoinsOutstanding and
 * GoldOutstanding until ApplyOutstandingReimbursements pays and zeroes them. Public lists queue
 * temporary, found and tattoo upgrades for removal, and the Apply*Remove methods act on them and
 * then clear them. One-way flags record which reimbursement kinds are done and are written out by
 * TranslateToSaveString.
 */
using System;
using System.Reflection.Emit;

using System.Collections.Generic;
using System.Globalization;

public class ReimbursementSaveData 
{
	/// <summary>
	/// Price of an item in both currencies; -1 marks a currency the item was not sold in, and the
	/// refund methods fall back from gold to coins on that value.
	/// </summary>
	private class PricePair
	{
		public int coinPrice;
		public int goldPrice;

		public PricePair( int _coinPrice, int _goldPrice)
		{
			coinPrice = _coinPrice;
			goldPrice = _goldPrice;
		}
	}


	private Dictionary<string, PricePair> vestPricesIn11;
	private Dictionary<string, PricePair> permanentPerkPricesIn13;
	private Dictionary<string, PricePair> tattooPerkPricesIn13;
	private Dictionary<string, PricePair> endlessPerkPricesIn13;

	public List<CustomisationPlayer.TemporaryUpgrade> temporaryUpgradesToRemove = new List<CustomisationPlayer.TemporaryUpgrade>();
	public List<string> foundUpgradesToRemove = new List<string>();
	/// <summary>
	/// Pairs a tattoo's unique tag with the perk tag to strip from its upgrade slots in
	/// ApplyTattooPerkRemove.
	/// </summary>
	public class TattooUpgrade
	{
		public string tattooID;
		public string perkID;

		public TattooUpgrade( string inTattooID, string inPerkID)
		{
			tattooID = inTattooID;
			perkID = inPerkID;
		}
	}
	public List<TattooUpgrade> tattooUpgradesToRemove = new List<TattooUpgrade>();

	/// <summary>
	/// Fills all four price tables up front so every refund method can look tags up without further
	/// setup.
	/// </summary>
	public ReimbursementSaveData()
	{
		HardcodeVestPrices();
		HardcodePermanentPerkPrices();
		HardcodeTattooPerkPrices();
		HardcodeEndlessPerkPrices();
	}

	private void HardcodeVestPrices()
	{
		vestPricesIn11 = new Dictionary<string, PricePair>();
		vestPricesIn11.Add("VEST_LVL_0", new PricePair(0, 0));
		vestPricesIn11.Add("VEST_LVL_1", new PricePair(1500, -1));
		// Both prices are set here, so gold wins: this level refunds 3 gold and its 3000 coins are
		// not paid.
		vestPricesIn11.Add("VEST_LVL_2", new PricePair(3000, 3));
		vestPricesIn11.Add("VEST_LVL_3", new PricePair(5000, 8));
		vestPricesIn11.Add("VEST_LVL_4", new PricePair(10000, 25));
		vestPricesIn11.Add("VEST_LVL_5", new PricePair(-1, 40));
	}
	private void HardcodePermanentPerkPrices()
	{
		permanentPerkPricesIn13 = new Dictionary<string, PricePair>();
		// The coin price is 0 for every entry here, and RefundPermanentPerk pays only the gold
		// price.
		permanentPerkPricesIn13.Add("SU_WPN_DUR", new PricePair(0, 3));
		permanentPerkPricesIn13.Add("SU_XP_BONUS", new PricePair(0, 8));
		permanentPerkPricesIn13.Add("SU_WPN_COOLDOWN", new PricePair(0, 12));
		permanentPerkPricesIn13.Add("SU_CBO_CASH_BONUS", new PricePair(0, 12));
		permanentPerkPricesIn13.Add("SU_TAT_CASH_BONUS", new PricePair(0, 20));
		permanentPerkPricesIn13.Add("SU_FLR_CASH_BONUS", new PricePair(0, 25));
	}

	private void HardcodeTattooPerkPrices()
	{
		tattooPerkPricesIn13 = new Dictionary<string, PricePair>();
		tattooPerkPricesIn13.Add("TTO_BAG_RATE", new PricePair(-1, 3));
		tattooPerkPricesIn13.Add("TTO_VENDING_PRICES", new PricePair(-1, 4));
		tattooPerkPricesIn13.Add("TTO_THUG_POWER", new PricePair(-1, 4));
	}

	private void HardcodeEndlessPerkPrices()
	{
		endlessPerkPricesIn13 = new Dictionary<string, PricePair>();
		endlessPerkPricesIn13.Add("PRK_HEAD_START_1", new PricePair(-1, 1));
		endlessPerkPricesIn13.Add("PRK_HEAD_START_2", new PricePair(-1, 2));
		endlessPerkPricesIn13.Add("PRK_HEAD_START_3", new PricePair(-1, 3));
		endlessPerkPricesIn13.Add("PRK_HEAD_START_4", new PricePair(-1, 4));

		endlessPerkPricesIn13.Add("PRK_BAG_CONTENTS_2", new PricePair(2000, -1));
		endlessPerkPricesIn13.Add("PRK_BAG_CONTENTS_3", new PricePair(3000, -1));
		endlessPerkPricesIn13.Add("PRK_BAG_CONTENTS_4", new PricePair(-1, 2));

		endlessPerkPricesIn13.Add("PRK_PUNCH_ENDLESS_2", new PricePair(2000, -1));
		endlessPerkPricesIn13.Add("PRK_PUNCH_ENDLESS_3", new PricePair(3000, -1));
		endlessPerkPricesIn13.Add("PRK_PUNCH_ENDLESS_4", new PricePair(-1, 1));

		endlessPerkPricesIn13.Add("PRK_KICK_ENDLESS_2", new PricePair(2000, -1));
		endlessPerkPricesIn13.Add("PRK_KICK_ENDLESS_3", new PricePair(3000, -1));
		endlessPerkPricesIn13.Add("PRK_KICK_ENDLESS_4", new PricePair(-1, 1));

		endlessPerkPricesIn13.Add("PRK_SAVE_ME", new PricePair(2500, -1));
	}



	// Flags
	public bool HasRecievedVestReimbursement { get; private set; }
	/// <summary>
	/// These flags are set only through their setters, which offer no way back to false, so each
	/// reimbursement kind is recorded once.
	/// </summary>
	public void SetHasRecievedVestReimbursement()
	{
		HasRecievedVestReimbursement = true;
	}

	public bool HasRecievedPermanentPerkReimbursement { get; private set; }
	public void SetHasRecievedPermanentPerkReimbursement()
	{
		HasRecievedPermanentPerkReimbursement = true;
	}

	public bool HasRecievedEndlessTattooPerkReimbursement { get; private set; }
	public void SetHasRecievedEndlessTattooPerkReimbursement()
	{
		HasRecievedEndlessTattooPerkReimbursement = true;
	}

	public bool HasRecievedEndlessPerkReimbursement { get; private set; }
	public void SetHasRecievedEndlessPerkReimbursement()
	{
		HasRecievedEndlessPerkReimbursement = true;
	}

	public bool HasRecievedEndlessProgressReimbursement { get; private set; }
	public void SetHasRecievedEndlessProgressReimbursement()
	{
		HasRecievedEndlessProgressReimbursement = true;
	}

	/// <summary>
	/// Running totals from the deferred refund methods, paid out and zeroed by
	/// ApplyOutstandingReimbursements.
	/// </summary>
	public int CoinsOutstanding { get; set; }
	public int GoldOutstanding { get; set; }




	public void RefundVest(CustomisationPlayer player, string uniqueTag)
	{
		PricePair pricePair = vestPricesIn11[uniqueTag];
		if (pricePair != null) 
		{
			int goldPrice = pricePair.goldPrice;
			// Gold takes precedence: coins are paid only when the gold price is -1.
			if (goldPrice != -1) {
				player.AddGoldEarned (goldPrice);
			} 
			else
			{
				int coinPrice = pricePair.coinPrice;
				player.AddCoinEarned (coinPrice);
			}

		}
		else
		{

		}
	}

	public void RefundPermanentPerk(CustomisationPlayer player, string uniqueTag)
	{
		PricePair pricePair = permanentPerkPricesIn13[uniqueTag];
		if (pricePair != null) 
		{
			int goldPrice = pricePair.goldPrice;
			// Gold only; an entry whose gold price is -1 refunds nothing.
			if (goldPrice != -1) {
				player.AddGoldEarned (goldPrice);
			} 
		}
		else
		{

		}
	}

	public void RefundTattooPerk(CustomisationPlayer player, string uniqueTag)
	{
		PricePair pricePair = tattooPerkPricesIn13[uniqueTag];
		if (pricePair != null) 
		{
			int goldPrice = pricePair.goldPrice;
			if (goldPrice != -1) {
				// Deferred: added to the outstanding totals instead of being given to the player.
				GoldOutstanding += goldPrice;
			} 
			else
			{
				int coinPrice = pricePair.coinPrice;
				CoinsOutstanding += coinPrice;
			}

		}
		else
		{

		}
	}

	/// <summary>
	/// Refunds the given endless perk level plus every lower level of the same perk that has a
	/// price. For "PRK_BAG_CONTENTS_4" the loop tries levels 3, 2 and 1, adds 3000 and 2000 coins,
	/// skips the unpriced level 1, and then the tag itself adds 2 gold. A tag whose last part is
	/// not a number, such as "PRK_SAVE_ME", refunds only itself.
	/// </summary>
	public void RefundEndlessPerk(CustomisationPlayer player, string uniqueTag)
	{
		string[] split = uniqueTag.Split (new char[]{ '_' }, System.StringSplitOptions.RemoveEmptyEntries); 
		// parse the end number
		int curLevel;
		if(int.TryParse(split[split.Length-1], NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out curLevel))
		{
			// NOTE: We skip back down to 1 and let RefundIndividualEndlessPerk handle the 0 and void cases and do nothing.
			for (int i=curLevel-1; i>0; --i) {
				// change the number to i
				List<string> work = new List<string> (split);
				// Replaces the level suffix; because empty parts were dropped by the split, the
				// rebuilt tag joins its parts with single underscores.
				work.RemoveAt (split.Length - 1);
				work.Add (i.ToString (CultureInfo.InvariantCulture));
				string workString = string.Join ("_", work.ToArray ());
				// check if it's part of the list
				if (endlessPerkPricesIn13.ContainsKey (workString)) {
					RefundIndividualEndlessPerk (player, workString);
				}
			}
		}
		
		RefundIndividualEndlessPerk (player, uniqueTag);
	}
	
	private void RefundIndividualEndlessPerk(CustomisationPlayer player, string uniqueTag)
	{
		PricePair pricePair;
		// TryGetValue leaves pricePair null for tags missing from the table, which are then
		// skipped without adding anything.
		endlessPerkPricesIn13.TryGetValue(uniqueTag, out pricePair);
		if (pricePair != null) 
		{
			int goldPrice = pricePair.goldPrice;
			if (goldPrice != -1) {
				GoldOutstanding += goldPrice;
			} 
			else
			{
				int coinPrice = pricePair.coinPrice;
				CoinsOutstanding += coinPrice;
			}
			
		}
		else
		{
			// this endless perk doesn't cost anything flat, but if this is one of the levels of covert ops or weapon skills it
			// may still be part of a hidden set of costs. Therefore, return and leave the method
			// without an error message
		}
	}


	/// <summary>
	/// True when either dojo multiplier has reached the value the customisation manager gives for
	/// the DJAP_2_0 or DJDP_2_0 item.
	/// </summary>
	private bool HasDojoAtRefundableLevel(CustomisationPlayer player)
	{
		CustomisationMgr cmgr = CustomisationMgr.GetFromCustomisationCentral ();
		float min_atk_multi = cmgr.FindDojoItemMultiplier("DJAP_2_0");
		float min_def_multi = cmgr.FindDojoItemMultiplier("DJDP_2_0");
		if ((player.GetDojoSkillsAttackMultiplier () >= min_atk_multi) || (player.GetDojoSkillsDefenseMultiplier () >= min_def_multi)) {
			return true;
		}
		return false;
	}

	private bool HasWeaponAtRefundableLevel(CustomisationPlayer player)
	{
		string[] weaponIds = {"Shotgun", "ASSAULT_RIFLE", "MINIGUN", "RPG"};
		CustomisationMgr cmgr = CustomisationMgr.GetFromCustomisationCentral ();
		int upgCnt = 0;
		foreach (string weaponId in weaponIds) {
			CustomisationMgr.WeaponType wt;
			cmgr.FindWeaponType(weaponId, out wt);
			// Checks indices 0 through upgrades.Count inclusive, one more than the list holds.
			int maxUpgrades = wt.upgrades.Count+1;
			for (int i = 0; i < maxUpgrades; i++)
			{
				if( player.IsWeaponUpgradeOwned( wt.uniqueTag, i) )
				{
					upgCnt++;
				}
			}
		}
		// True if any upgrade of any of the four weapons is owned.
		return upgCnt > 0;
	}

	public void RefundEndlessProgress(CustomisationPlayer player)
	{
		int perkCnt = 0;
		// All three conditions must hold. The gold is 10 plus one per full 10 levels above 20:
		// level 20 gives 10, and level 45 gives 10 + 25/10 = 12.
		if (player.EndlessHighestLevel >= 20 && HasDojoAtRefundableLevel (player) && HasWeaponAtRefundableLevel (player)) {
			perkCnt = 10;
			perkCnt += (player.EndlessHighestLevel - 20)/10;
			// refund gold (!)
			GoldOutstanding += perkCnt;
		}
	}


	// Performs actions that need to be saved to the local save file
	public void ApplyEndlessPerkRemove(CustomisationPlayer player)
	{
		// remove the temporary and found upgrades appropriately

		foreach (CustomisationPlayer.TemporaryUpgrade item in temporaryUpgradesToRemove) {
			player.RemoveTemporaryUpgrade(item);
		}

		foreach (string item in foundUpgradesToRemove) {
			player.RemoveFoundUpgrade(item);
		}

		// Clearing after applying means a second call does nothing until new entries are queued.
		temporaryUpgradesToRemove.Clear ();
		foundUpgradesToRemove.Clear ();
	}



	public void ApplyTattooPerkRemove(CustomisationPlayer player)
	{
		// remove the tattoo ugprades

		foreach (TattooUpgrade item in tattooUpgradesToRemove) {

			foreach(OwnedTattooItem owned_tattoo in player.ownedTattoos)
			{
				if(owned_tattoo.uniqueTag == item.tattooID)
				{
					for( int i =0; i < owned_tattoo.Upgrades.Length; i++ )
					{
						// Empty slots are skipped; a matching slot is emptied and ammo is
						// rechecked after each removal.
						if( owned_tattoo.Upgrades[i] != null && owned_tattoo.Upgrades[i].upgrade.GetUniqueTag()  == item.perkID)
						{
							owned_tattoo.Upgrades[i] = null;
							player.SanityCheckAmmo();
						}
					}
				}
			}
		}
		tattooUpgradesToRemove.Clear();
	}

	// Applies all reimbursements outstanding
	public void ApplyOutstandingReimbursements(CustomisationPlayer player)
	{
		// Pays both totals and then zeroes them, so repeat calls pay nothing until more is added.
		player.AddCoinEarned (CoinsOutstanding);
		player.AddGoldEarned (GoldOutstanding);
		CoinsOutstanding = 0;
		GoldOutstanding = 0;
	}

	public string TranslateToSaveString()
	{
		// Each flag follows its name after a pipe and is written as True or False, for example
		// "|HasRecievedVestReimbursement|True|...", so the string starts with a pipe.
		return	"|HasRecievedVestReimbursement|" + HasRecievedVestReimbursement +
				"|HasRecievedPermanentPerkReimbursement|" + HasRecievedPermanentPerkReimbursement  +
				"|HasRecievedEndlessTattooPerkReimbursement|" + HasRecievedEndlessTattooPerkReimbursement  +
				"|HasRecievedEndlessPerkReimbursement|" + HasRecievedEndlessPerkReimbursement  +
				"|HasRecievedEndlessProgressReimbursement|" + HasRecievedEndlessProgressReimbursement;
	}
}
