/// <summary>
/// Describes one weapon attachment for display, never for sale: its prices are zero or empty,
/// IsPurchasable is false and Buy returns false. ApplyItemIndex finds the value pack at
/// ValuePackIndex and takes that pack's first weapon. Unless the pack's first upgrade index is -1,
/// it also takes that weapon's upgrade. The item index then picks an attachment from the upgrade
/// or, with no upgrade, from the weapon. The FirePower-style getters give the upgrade's stats when
/// there is one, otherwise the base weapon's, and the Attachments getters give the picked
/// attachment's stats. Set ValuePackIndex before SetItemIndex, since ApplyItemIndex reads it.
/// </summary>
public class FrontendAttachment : FrontendItem
{
	private CustomisationMgr.WeaponType weaponType;

	private CustomisationMgr.WeaponUpgrade weaponUpgrade;

	private CustomisationMgr.WeaponStats attachmentStats;

	public int FirePower
	{
		get
		{
			if (weaponUpgrade != null)
			{
				return weaponUpgrade.stats.firePower;
			}
			return weaponType.stats.firePower;
		}
	}

	public int CooldownSeconds
	{
		get
		{
			if (weaponUpgrade != null)
			{
				return weaponUpgrade.stats.cooldownSeconds;
			}
			return weaponType.stats.cooldownSeconds;
		}
	}

	public int MaxClip
	{
		get
		{
			if (weaponUpgrade != null)
			{
				return weaponUpgrade.stats.maxClip;
			}
			return weaponType.stats.maxClip;
		}
	}

	public int TagCount
	{
		get
		{
			if (weaponUpgrade != null)
			{
				return weaponUpgrade.stats.tagCount;
			}
			return weaponType.stats.tagCount;
		}
	}

	public int AttachmentsFirePower => attachmentStats.firePower;

	public int AttachmentsCooldownSeconds => attachmentStats.cooldownSeconds;

	public int AttachmentsMaxClip => attachmentStats.maxClip;

	public int AttachmentsTagCount => attachmentStats.tagCount;

	public override string OriginalPriceString => string.Empty;

	public override string DiscountPriceString => string.Empty;

	public override bool IsPurchasable => false;

	public override string Sprite => weaponType.iconName;

	public override string Name
	{
		get
		{
			if (weaponUpgrade != null)
			{
				return weaponUpgrade.localisationKey;
			}
			return weaponType.localisationKey;
		}
	}

	public override string Description => "There is currently no descriptions for weapons";

	public override float Price => 0f;

	public override float OriginalPrice => 0f;

	public override float StarPrice => 0f;

	public override bool StarLocked => false;

	public override int TypeOfCurrency => 0;

	public int ValuePackIndex { private get; set; }

	protected override void ApplyItemIndex(int index)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		ValuePack valuePack = customisationMgr.allValuePacks[ValuePackIndex];
		weaponType = customisationMgr.allWeaponTypes[valuePack.weaponIndices[0]];
		// -1 in the pack's first upgrade slot means the plain weapon is used, so weaponUpgrade is
		// not assigned here.
		if (valuePack.weaponUpgradeIndices[0] != -1)
		{
			weaponUpgrade = weaponType.upgrades[valuePack.weaponUpgradeIndices[0]];
		}
		// The same index chooses from a different list depending on whether an upgrade was found,
		// so it must be valid for that list.
		attachmentStats = ((weaponUpgrade == null) ? weaponType.attachments[index].stats : weaponUpgrade.attachments[index].stats);
	}

	public override bool Buy()
	{
		return false;
	}
}
