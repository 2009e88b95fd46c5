/// <summary>
/// Shop entry showing the weapon a value pack grants, together with the summed stats of the pack's
/// attachments. ApplyItemIndex treats the index as a value pack position and takes the pack's first
/// weapon, plus that weapon's upgrade when the first upgrade index is not -1. The base stat
/// properties then prefer the upgrade over the weapon type. Attachments are looked up on the
/// upgrade if there is one, otherwise on the weapon type, and their stats are added into running
/// totals.
/// </summary>
public class FrontendValuePackAttachments : FrontendItem
{
    CustomisationMgr.WeaponType weaponType;

    CustomisationMgr.WeaponUpgrade weaponUpgrade;

    //  This is set up like this because you can't address the nub's in a weapon type but you can in an upgrade
    // In the case the pack doesn't have an upgrade these are used
    int attachmentsFirePower = 0;
    int attachmentsMaxClip = 0;
    int attachmentsCooldown = 0;
    int attachmentsTagCount = 0;

    public int FirePower
    {
        get
        {
            // An upgrade, when set, takes the place of the weapon type's stats; the other stat
            // properties and Name make the same choice.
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
            if(weaponUpgrade != null)
                return weaponUpgrade.stats.maxClip;
            return weaponType.stats.maxClip;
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

    public int AttachmentsFirePower 
    {
        get { return this.attachmentsFirePower; }
    }

    public int AttachmentsCooldownSeconds
    {
        get { return this.attachmentsCooldown; }
    }

    public int AttachmentsMaxClip 
    {
        get { return this.attachmentsMaxClip; }
    }

    public int AttachmentsTagCount 
    {
        get { return this.attachmentsTagCount; }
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
        CustomisationMgr itemManager = CustomisationMgr.GetFromCustomisationCentral();
        ValuePack valuePack =  itemManager.allValuePacks[index];
        // Only the pack's first weapon and first upgrade index are used, so the pack must list at
        // least one of each.
        weaponType = itemManager.allWeaponTypes[valuePack.weaponIndices[0]];
        
        // If this valuepack has a weapon upgrade
        if(valuePack.weaponUpgradeIndices[0] != -1)
        {
            weaponUpgrade = weaponType.upgrades[valuePack.weaponUpgradeIndices[0]];
        }

        // For each attachment index add a defualt stat to the attachments stat nubs.
        foreach(int attachmentIndex in valuePack.attachmentIndices)
        {
            CustomisationMgr.WeaponStats attachmentStat;

            if(weaponUpgrade != null)
                attachmentStat = weaponUpgrade.attachments[attachmentIndex].stats;
            else
                attachmentStat = weaponType.attachments[attachmentIndex].stats;

            // Totals start at zero from the field initialisers and build up here: two attachments
            // with fire power 2 and 3 leave AttachmentsFirePower at 5.
            attachmentsFirePower += attachmentStat.firePower;
            attachmentsCooldown += attachmentStat.cooldownSeconds;
            attachmentsMaxClip += attachmentStat.maxClip;
            attachmentsTagCount += attachmentStat.tagCount;
        }
    }
}
