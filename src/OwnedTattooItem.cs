/*
 * An owned tattoo with a number of perk slots, each holding a timed upgrade or null. InitTattoo
 * sizes the slots from the tattoo's gear definition. LoadTattoo rebuilds slot contents from a
 * caret-separated save string, and GetTattooSaveString writes that same format, so the two must
 * change together. Slot accessors check the index against slots before touching the array.
 */
using UnityEngine;
using System;
using System.Text;
using System.Globalization;

public class OwnedTattooItem : OwnedGearItem
{
    /// <summary>
    /// Index checks use this count while reads and writes go to upgrades, so the constructors and
    /// InitTattoo keep the two equal.
    /// </summary>
    private int slots;
    private TimeBasedUpgrade[] upgrades;
	
	public OwnedTattooItem()
	{
		
	}
	
	public OwnedTattooItem(int slotCount)
	{
		this.upgrades = new TimeBasedUpgrade[slotCount];
        this.slots = slotCount;
    }

	public int Slots
	{
		get { return slots; }
		set { slots = value; }
	}

	public TimeBasedUpgrade[] Upgrades
	{
		get { return upgrades; }
	}
    
    //========constructor stuff
    public void InitTattoo()
	{
		CustomisationMgr customisationCentral = CustomisationMgr.GetFromCustomisationCentral();
		CustomisationMgr.GearItem gearItem;
		// If the tag has no gear definition, slots and upgrades keep whatever values they already
		// had.
		if (customisationCentral.FindGearItem(CustomisationPlayer.GearType.Tattoos, uniqueTag, out gearItem))
		{
			this.slots = gearItem.maxSlots;
			this.upgrades = new TimeBasedUpgrade[this.slots];
		}
	}
	
	public void LoadTattoo(string loadString)
	{
		// InitTattoo runs first so the slot array is fresh and empty before saved buffs are
		// applied.
		InitTattoo();
		
		loadString = loadString.Trim();
		// Token 0 is the type written by the save method; each later TattooBuff keyword starts a
		// group of five tokens.
		string[] tokens = loadString.Split(new char[] { '^' });
		int tokenCount = tokens.Length;

		int tokenIndex = 1;		// Skipping type. Know it already.
		if (tokenCount > 1)
		{
			while (tokenIndex < tokenCount)
			{
				string token = tokens[tokenIndex];
				switch(token)
				{
					case "TattooBuff":
				{
					TimeBasedUpgrade buff = new TimeBasedUpgrade();
					// The four tokens after the keyword are slot, expiry time, original minutes
					// and the upgrade save string; a slot outside the range is dropped by
					// ApplyPerk.
					int slot = int.Parse(tokens[tokenIndex+1]);
					buff.expireTime = DateTime.Parse(tokens[tokenIndex+2], CultureInfo.InvariantCulture);
					buff.originalMinutes = int.Parse(tokens[tokenIndex+3]);
					buff.upgrade = CustomisationPlayer.UpgradeBase.ParseUpgradeWithUID(tokens[tokenIndex+4]) as CustomisationPlayer.BaseUpgrade;
					ApplyPerk(buff,slot);
					tokenIndex += 5;
					break;		// the key word and the next 4 tokens of data
				}
					default:
					tokenIndex++;
					break;		// it's a type name or something, just ignore.
				}
			}
		}
		
	}
	
    //==============general use stuff
    
	public bool ApplyPerk(TimeBasedUpgrade upgrade, int targetSlot)
	{
		// An out-of-range slot leaves the array unchanged and returns false; an occupied slot is
		// simply overwritten.
		if(targetSlot<0 || targetSlot>=slots)
		{
			return false;
		}
		
		this.upgrades[targetSlot] = upgrade;
		return true;
	}
	
	public int GetSlotsFilled()
	{
		int count = 0;
		foreach(TimeBasedUpgrade upgrade in upgrades)
		{
			if(upgrade != null)
			{
				count++;
			}
		}
		return count;
	}
	
	public TimeBasedUpgrade GetUpgradeAtIndex(int index)
	{
		if(index<0 || index>=slots)
		{
			return null;
		}
		return upgrades[index];
	}
	
	public bool HasUpgradeAtIndex(int index)
	{
		if(index<0 || index>=slots)
		{
			return false;
		}
		return (upgrades[index]==null) ? false : true;
	}

	public bool HasUpgradeEquipped(string perkId)
	{
		foreach (TimeBasedUpgrade timeUpgrade in upgrades)
		{
			if (timeUpgrade == null)
			{
				continue;
			}
			
			if(perkId == timeUpgrade.upgrade.uniqueID)
			{
				return true;
			}
		}
		
		return false;
	}
	
	//===========SAVE/LOAD
	public string GetTattooSaveString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append ("TattooPerks");		// set it unique from other string arrays
		// Empty slots are skipped, so saved slot indexes can have gaps. The expiry is written with
		// invariant culture to match the parse in LoadTattoo.
		for (int index = 0; index < this.slots; index++)
		{
			TimeBasedUpgrade buff = this.upgrades[index];
			if (buff != null)
			{
				// only saving actual buffs. use key and remark so we can skip future ones.
				sb.AppendFormat("^TattooBuff^{0}",index);
				
				sb.AppendFormat("^{0}",buff.expireTime.ToString (CultureInfo.InvariantCulture));
				sb.AppendFormat("^{0}",buff.originalMinutes);
				
				sb.AppendFormat ("^{0}", buff.upgrade.GetSaveStr ());
			}
		}
		return sb.ToString ();
	}
}
