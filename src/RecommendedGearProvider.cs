/*
 * Compares the player's gear with the gear recommended for the last tower floor visited, and opens
 * prompts to get it. CurrentRecommendedGear looks up the recommendation in the customisation map
 * data and caches it until the district, tower or floor index changes; every other getter reads
 * through it. Per-category checks for weapon, attachments, dojo attack, dojo defense and vest
 * report whether the player already meets each one, and ShouldShowPrompt combines them. The Prompt
 * methods submit an analytics event, then open the matching menu or load the main menu.
 * attachmentIndex is shared state that selects which attachment the attachment getters report.
 */
using UnityEngine;

public class RecommendedGearProvider : MonoBehaviour
{

    /// <summary>
    /// Last looked-up recommendation, valid for the three cached indices below.
    /// </summary>
    private CustomisationMgr.RecommendedGear cachedRecommendedGear = null;
    private int attachmentIndex = 0;
    /// <summary>
    /// The cache key starts at -1, so the first read performs a lookup for any non-negative level
    /// indices.
    /// </summary>
    private int CurrentDistrict = -1;
    private int CurrentTower = -1;
    private int CurrentFloor = -1;

    #region Backend Data
    public CustomisationMgr.RecommendedGear CurrentRecommendedGear
    {
        get
        {
            // Checked on every read, so a new floor visit is picked up without any explicit
            // refresh.
            CurrentLevelData lastLevel = SingletonBehaviour<LevelManager>.Instance.LastTowerVisitedLevel;

            if (lastLevel.DistrictIndex != CurrentDistrict ||
                lastLevel.TowerIndex != CurrentTower ||
                lastLevel.FloorIndex != CurrentFloor)
            {
                CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();
                CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
                // The map data is queried with one-based numbers: district index 0 is requested as
                // 1.
                cachedRecommendedGear = mapData.GetRecommendedGear(lastLevel.DistrictIndex + 1,
                                                                   lastLevel.TowerIndex + 1,
                                                                   lastLevel.FloorIndex + 1);

                CurrentDistrict = lastLevel.DistrictIndex;
                CurrentTower = lastLevel.TowerIndex;
                CurrentFloor = lastLevel.FloorIndex;
            }

            return cachedRecommendedGear;
        }
    }

    #endregion

    #region Weapon Getters

    public bool ShouldShowWeapon
    {
        // An empty weapon ID means no weapon is recommended.
        get { return (WeaponID != string.Empty); }
    }

    public string WeaponID
    {
        get { return CurrentRecommendedGear.weaponID; }
    }

    public int WeaponLevel
    {
        get { return CurrentRecommendedGear.weaponLevel; }
    }

    public string WeaponIcon
    {
        get { return CurrentRecommendedGear.weaponIconName; }
    }

    public string WeaponLocalizationKey
    {
        get { return CurrentRecommendedGear.weaponLocalizationKey; }
    }

    public string WeaponSwrveID
    {
        get { return CurrentRecommendedGear.weaponSwrveID; }
    }

    public bool HasWeaponOrBetter
    {
        get
        {
            // With nothing to recommend, the player counts as already having it.
            if (!ShouldShowWeapon)
                return true;

            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
            // With no weapon equipped, a recommended weapon is never met.
            if (!playerGear.HasEquippedWeapon())
                return false;

            int playerWeaponLevel = playerGear.GetEquippedWeaponLevel();
            CustomisationMgr.WeaponType playerWeaponType = playerGear.GetEquippedWeaponResource();
            // An equipped level above 0 is an upgrade slot and maps to that upgrade's level, so
            // equipped level 2 reads upgrades[1].level. Level 0 is treated as 1, and a slot past
            // the list keeps the raw number.
            if (playerWeaponLevel > 0)
            {
                int upgradeIndex = playerWeaponLevel - 1;
                if (upgradeIndex < playerWeaponType.upgrades.Count)
                    playerWeaponLevel = playerWeaponType.upgrades[upgradeIndex].level;
            }
            else
                playerWeaponLevel = 1;

            // Met by the exact recommended weapon at the recommended level, or by any weapon with
            // strictly higher base firepower.
            if (playerGear.GetEquippedWeaponTag() == CurrentRecommendedGear.weaponID &&
                playerWeaponLevel == CurrentRecommendedGear.weaponLevel)
                return true;

            if (playerGear.GetEquippedWeaponBaseStats().firePower > CurrentRecommendedGear.weaponFirepower)
                return true;

            return false;
        }
    }

    public bool HasBetterWeapon
    {
        get
        {
            // Only strictly higher base firepower counts here; the exact recommended weapon at
            // equal firepower returns false.
            if (!ShouldShowWeapon)
                return true;

            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
            if (!playerGear.HasEquippedWeapon())
                return false;

            int playerWeaponLevel = playerGear.GetEquippedWeaponLevel();
            CustomisationMgr.WeaponType playerWeaponType = playerGear.GetEquippedWeaponResource();
            if (playerWeaponLevel > 0)
            {
                int upgradeIndex = playerWeaponLevel - 1;
                if (upgradeIndex < playerWeaponType.upgrades.Count)
                    playerWeaponLevel = playerWeaponType.upgrades[upgradeIndex].level;
            }
            else
                playerWeaponLevel = 1;

            if (playerGear.GetEquippedWeaponBaseStats().firePower > CurrentRecommendedGear.weaponFirepower)
                return true;

            return false;
        }
    }

    #endregion

    #region Attachments
    /// <summary>
    /// Write-only selector for the attachment getters below; ShouldShowPrompt overwrites it while
    /// scanning.
    /// </summary>
    public int AttachmentIndex
    {
        set { attachmentIndex = value; }
    }

    public int NumAttachments
    {
        get { return CurrentRecommendedGear.attachmentIDs.Length; }
    }

    public string AttachmentID
    {
        get
        {
            if (CurrentRecommendedGear.attachmentIDs == null) return string.Empty;
            // An index outside the array yields an empty string instead of throwing.
            if (attachmentIndex < 0 || attachmentIndex >= CurrentRecommendedGear.attachmentIDs.Length) return string.Empty;
            return CurrentRecommendedGear.attachmentIDs[attachmentIndex];
        }
    }

    public string AttachmentIcon
    {
        get
        {
            if (CurrentRecommendedGear.attachmentIDs == null) return string.Empty;
            // Bounds are checked against the icon array, which may differ in length from the ID
            // array.
            if (attachmentIndex < 0 || attachmentIndex >= CurrentRecommendedGear.attachmentIconNames.Length) return string.Empty;
            return CurrentRecommendedGear.attachmentIconNames[attachmentIndex];
        }
    }

    public bool HasAttachment
    {
        get
        {
            // An attachment counts as met when none is selected at this index, or when a strictly
            // better weapon is equipped. Otherwise it must be equipped on the current weapon at
            // its current level.
            if (!ShouldShowAttachment)
                return true;

            if (HasBetterWeapon)
                return true;

            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
            if (playerGear.IsWeaponAttachmentEquipped(playerGear.GetEquippedWeaponTag(), playerGear.GetEquippedWeaponLevel(), AttachmentID))
                return true;

            return false;
        }
    }

    public bool ShouldShowAttachment
    {
        // True only while attachmentIndex lies inside the recommended attachment ID array.
        get { return (attachmentIndex >= 0 && attachmentIndex < CurrentRecommendedGear.attachmentIDs.Length); }
    }

    public string AttachmentLocalizationKey
    {
        get
        {
            // An out-of-range index yields an empty string.
            if (attachmentIndex < 0 || attachmentIndex >= CurrentRecommendedGear.attachmentLocalizationKeys.Length) return string.Empty;
            return CurrentRecommendedGear.attachmentLocalizationKeys[attachmentIndex];
        }
    }
    public string AttachmentSwrveID
    {
        get
        {
            if (attachmentIndex < 0 || attachmentIndex >= CurrentRecommendedGear.attachmentLocalizationKeys.Length) return string.Empty;
            return CurrentRecommendedGear.attachmentSwrveIDs[attachmentIndex];
        }
    }

    public bool CanPromptAttachment
    {
        get
        {
            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
            // Attachment prompts need the recommended weapon upgrade to be owned; the one-based
            // WeaponLevel is passed minus one, as in PromptCurrentWeapon.
            return playerGear.IsWeaponUpgradeOwned(WeaponID, WeaponLevel - 1);
        }
    }

    #endregion

    #region Attack Power Getters

    public bool ShouldShowAttack
    {
        // A display value of zero means no attack recommendation.
        get { return (AttackPower != 0.0f); }
    }

    public string AttackPowerID
    {
        get { return CurrentRecommendedGear.attackPowerID; }
    }

    public float AttackPower
    {
        get { return CurrentRecommendedGear.attackDisplayValue; }
    }

    public bool HasAttackPowerOrBetter
    {
        get
        {
            if (!ShouldShowAttack)
                return true;

            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
            // Compares the dojo multiplier with attackPower, not with the displayed value.
            if (playerGear.GetDojoSkillsAttackMultiplier() >= CurrentRecommendedGear.attackPower)
                return true;

            return false;
        }
    }

    #endregion

    #region Defense Power Getters

    public bool ShouldShowDefense
    {
        // A display value of zero means no defense recommendation.
        get { return (DefensePower != 0.0f); }
    }

    public string DefensePowerID
    {
        get { return CurrentRecommendedGear.defensePowerID; }
    }

    public float DefensePower
    {
        get { return CurrentRecommendedGear.defenseDisplayValue; }
    }

    public bool HasDefensePowerOrBetter
    {
        get
        {
            if (!ShouldShowDefense)
                return true;

            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();

            // Compares the dojo multiplier with defensePower, not with the displayed value.
            if (playerGear.GetDojoSkillsDefenseMultiplier() >= CurrentRecommendedGear.defensePower)
                return true;

            return false;
        }
    }

    #endregion

    #region Vest Getters

    public bool ShouldShowVest
    {
        // An empty ID or the level-zero vest ID means no vest is recommended.
        get { return (VestID != string.Empty && VestID != "VEST_LVL_0"); }
    }

    public string VestID
    {
        get { return CurrentRecommendedGear.vestID; }
    }

    public string VestIcon
    {
        get { return CurrentRecommendedGear.vestIconName; }
    }

    public string VestLocalizationKey
    {
        get { return CurrentRecommendedGear.vestLocalizationKey; }
    }

    public string VestSwrveID
    {
        get { return CurrentRecommendedGear.vestSwrveID; }
    }

    public bool HasVest
    {
        get
        {
            if (!ShouldShowVest)
                return true;

            CustomisationPlayer playerGear = CustomisationPlayer.GetPersistentInstance();
            // Any equipped vest with durability left meets the recommendation, whatever its ID.
            return (playerGear.GetEquippedVestDurability() > 0);
        }
    }

    #endregion

    #region Integration Getters

    public int NumItems
    {
        get
        {
            int numItems = 0;
            if (ShouldShowWeapon)
                ++numItems;

            // Every attachment ID counts, with no per-attachment check. A weapon, two attachments
            // and a vest give 4.
            numItems += NumAttachments;

            if (ShouldShowAttack)
                ++numItems;

            if (ShouldShowDefense)
                ++numItems;

            if (ShouldShowVest)
                ++numItems;

            return numItems;
        }
    }

    public bool ShouldShowPrompt
    {
        get
        {
            bool hasRecommendedGear = false;

            // When the weapon is met, every attachment must also be met. The loop leaves
            // attachmentIndex at the first missing attachment, or at NumAttachments when none is
            // missing, and the attachment getters then return empty strings.
            if (HasWeaponOrBetter)
            {
                hasRecommendedGear = true;
                attachmentIndex = 0;
                for (; attachmentIndex < NumAttachments; ++attachmentIndex)
                {
                    if (!HasAttachment)
                    {
                        hasRecommendedGear = false;
                        break;
                    }
                }
            }
            else if (HasBetterWeapon)
            {
                // A strictly better weapon skips the attachment scan.
                hasRecommendedGear = true;
            }

            // The remaining categories are checked only after weapon and attachments pass.
            if (hasRecommendedGear)
                hasRecommendedGear = (hasRecommendedGear && HasVest && HasAttackPowerOrBetter && HasDefensePowerOrBetter);

            // True means a prompt is needed; for example, the right weapon with vest durability 0
            // returns true.
            return (!hasRecommendedGear);
        }
    }

    #endregion

    #region Prompting

    public void PromptCurrentWeapon()
    {
        //Submit swrve event 
        AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        AnalyticsAttributes.RecommendationItemType itemType = new AnalyticsAttributes.RecommendationItemType(AnalyticsAttributes.RecommendationItemType.RecommendationType.Weapon);
        AnalyticsAttributes.RecommendationItem itemId = new AnalyticsAttributes.RecommendationItem(WeaponSwrveID);

        // The analytics event is always submitted before the menu request.
        AnalyticsSubmitter.Instance.Submit(new RecommendationItemAnalyticsEvent(sessionID, itemType, itemId));

        FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
        // Passes the one-based recommended level minus one.
        menuBridge.RequestPromptWeapon(WeaponID, WeaponLevel - 1);
    }

    public void PromptCurrentVest()
    {
        //Submit swrve event 
        AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        AnalyticsAttributes.RecommendationItemType itemType = new AnalyticsAttributes.RecommendationItemType(AnalyticsAttributes.RecommendationItemType.RecommendationType.Vest);
        AnalyticsAttributes.RecommendationItem itemId = new AnalyticsAttributes.RecommendationItem(VestSwrveID);

        AnalyticsSubmitter.Instance.Submit(new RecommendationItemAnalyticsEvent(sessionID, itemType, itemId));

        FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
        // The vest prompt is requested by vest ID alone.
        menuBridge.RequestPromptVest(VestID);
    }

    public void PromptCurrentAttachment()
    {
        //Submit swrve event 
        AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        AnalyticsAttributes.RecommendationItemType itemType = new AnalyticsAttributes.RecommendationItemType(AnalyticsAttributes.RecommendationItemType.RecommendationType.Attachment);
        AnalyticsAttributes.RecommendationItem itemId = new AnalyticsAttributes.RecommendationItem(AttachmentSwrveID);

        AnalyticsSubmitter.Instance.Submit(new RecommendationItemAnalyticsEvent(sessionID, itemType, itemId));

        // The analytics event has already been sent even when the prompt is skipped because the
        // upgrade is not owned.
        if (!CanPromptAttachment)
            return;

        FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
        // Uses the attachment that attachmentIndex currently selects.
        menuBridge.RequestPromptAttachment(WeaponID, WeaponLevel - 1, AttachmentID);
    }

    public void PromptCurrentDojoAttack()
    {
        //Submit swrve event 
        AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        AnalyticsAttributes.RecommendationItemType itemType = new AnalyticsAttributes.RecommendationItemType(AnalyticsAttributes.RecommendationItemType.RecommendationType.AttackDojoItem);
        AnalyticsAttributes.RecommendationItem itemId = new AnalyticsAttributes.RecommendationItem(AttackPowerID);

        AnalyticsSubmitter.Instance.Submit(new RecommendationItemAnalyticsEvent(sessionID, itemType, itemId));

        // Dojo prompts only load the main menu, with no target item.
        SingletonBehaviour<LevelManager>.Instance.LoadMainMenu(null);
    }

    public void PromptCurrentDojoDefense()
    {
        //Submit swrve event 
        AnalyticsAttributes.SessionID sessionID = new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID);
        AnalyticsAttributes.RecommendationItemType itemType = new AnalyticsAttributes.RecommendationItemType(AnalyticsAttributes.RecommendationItemType.RecommendationType.DefenseDojoItem);
        AnalyticsAttributes.RecommendationItem itemId = new AnalyticsAttributes.RecommendationItem(DefensePowerID);

        AnalyticsSubmitter.Instance.Submit(new RecommendationItemAnalyticsEvent(sessionID, itemType, itemId));

        // Same flow as the attack prompt, with the defense ID in the analytics event.
        SingletonBehaviour<LevelManager>.Instance.LoadMainMenu(null);
    }

    #endregion

    #region UIEvents

    void OnClick()
    {
        // A click prompts whichever attachment attachmentIndex currently selects.
        PromptCurrentAttachment();
    }

    #endregion

}
