public class FrontendPattern : FrontendItem
{
	private CustomisationMgr.WeaponPattern pattern;

	public override string OriginalPriceString => string.Empty;

	public override string DiscountPriceString => string.Empty;

	public override bool IsPurchasable => false;

	public override string Sprite => pattern.buttonSprite;

	public override string Name => pattern.localisationKey;

	public override string Description => string.Empty;

	public override float Price => 0f;

	public override float OriginalPrice => 0f;

	public override float StarPrice => 0f;

	public override bool StarLocked => false;

	public override int TypeOfCurrency => 0;

	public int PatternIndex { private get; set; }

	/// <summary>
	/// PatternIndex must be set before the item index; patterns come from the upgrade when the pack
	/// names one, else from the base weapon.
	/// </summary>
	protected override void ApplyItemIndex(int index)
	{
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		ValuePack valuePack = customisationMgr.allValuePacks[index];
		CustomisationMgr.WeaponType weaponType = customisationMgr.allWeaponTypes[valuePack.weaponIndices[0]];
		if (valuePack.weaponUpgradeIndices[0] != -1)
		{
			CustomisationMgr.WeaponUpgrade weaponUpgrade = weaponType.upgrades[valuePack.weaponUpgradeIndices[0]];
			pattern = weaponUpgrade.patterns[valuePack.patternIndices[PatternIndex]];
		}
		else
		{
			pattern = weaponType.patterns[valuePack.patternIndices[PatternIndex]];
		}
	}

	public override bool Buy()
	{
		return false;
	}
}
