/// <summary>
/// Shop entry for one weapon type, picked by index in ApplyItemIndex. Setting weaponUpgradeIndex
/// afterwards selects one of that weapon's upgrades, or clears the selection with -1. Stats and
/// Name come from the selected upgrade when there is one, otherwise from the weapon type.
/// </summary>
public class FrontendWeapon : FrontendItem
{
    CustomisationMgr.WeaponType weaponType;

    CustomisationMgr.WeaponUpgrade weaponUpgrade;

    public int FirePower
    {
        get
        {
            if(weaponUpgrade != null)
                return weaponUpgrade.stats.firePower;
            return weaponType.stats.firePower;
        }
    }

    public int CooldownSeconds 
    {
        get 
        {
            if(weaponUpgrade != null)
                return weaponUpgrade.stats.cooldownSeconds;
            return weaponType.stats.cooldownSeconds;
        }
    }

    public int MaxClip 
    {
        get 
        {
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();

            if(weaponUpgrade != null)
            {
                int clipSize = weaponUpgrade.stats.maxClip;
                // The player's ammo pool modifier is added to either base clip: a clip of 30 with
                // a modifier of 5 shows 35.
                clipSize += player.GetAmmoPoolModifier();
                return clipSize;
            }
            int defaultClipSize = weaponType.stats.maxClip;
            defaultClipSize += player.GetAmmoPoolModifier();
            return defaultClipSize;
        }
    }

    public int TagCount 
    {
        get 
        {
            if(weaponUpgrade != null)
                return weaponUpgrade.stats.tagCount;
            return weaponType.stats.tagCount;
        }
    }

    public override string Sprite
    {
        get { return weaponType.iconName; }
    }

    public override string Name
    {
        get 
        {
            if(weaponUpgrade != null)
                return weaponUpgrade.localisationKey;
            else
                return weaponType.localisationKey;
        }
    }

    public override string Description
    {
        // No weapon descriptions
        get { return "There is currently no descriptions for weapons"; }
    }

    protected override void ApplyItemIndex(int index)
    {
        weaponType = CustomisationMgr.GetFromCustomisationCentral().allWeaponTypes[index];
    }

    /// <summary>
    /// Write-only and reads weaponType, so it must be set after ApplyItemIndex; any value other
    /// than -1 must be a valid index into the weapon's upgrades.
    /// </summary>
    public int weaponUpgradeIndex
    {
        set 
        { 
            if(value != -1)
                weaponUpgrade = weaponType.upgrades[value];
            else
                weaponUpgrade = null;
        }
    }
}
