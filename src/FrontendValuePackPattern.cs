/// <summary>
/// Shop entry for the pattern a value pack grants. ApplyItemIndex treats the index as a value pack
/// position and takes the pack's first weapon and first pattern index. It resolves that pattern on
/// the pack's first upgrade when its index is not -1, otherwise on the weapon type itself.
/// </summary>
public class FrontendValuePackPattern : FrontendItem
{
    CustomisationMgr.WeaponPattern pattern;

    public override string Sprite
    {
        get { return pattern.buttonSprite; }
    }

    public override string Name
    {
        get { return pattern.localisationKey; }
    }

    protected override void ApplyItemIndex(int index)
    {
        CustomisationMgr itemManager = CustomisationMgr.GetFromCustomisationCentral();
        ValuePack valuePack =  itemManager.allValuePacks[index];
        CustomisationMgr.WeaponType weaponType = itemManager.allWeaponTypes[valuePack.weaponIndices[0]];
        
        if(valuePack.weaponUpgradeIndices[0] != -1)
        {
            CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[valuePack.weaponUpgradeIndices[0]];
            this.pattern = upgrade.patterns[valuePack.patternIndices[0]];
        }
        else
            this.pattern = weaponType.patterns[valuePack.patternIndices[0]];
    }
}
