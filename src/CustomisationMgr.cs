/*
 * Keeps the game's item catalogue as a scene component: weapons with per-level upgrades,
 * attachments and patterns, gear, consumables grouped by effect, dojo skills, challenges, floor
 * rewards and ratings, recommended gear and smaller tables. The Add methods fill it, building
 * nested district, tower and floor trees, and some of them skip hidden rows; Clear empties it.
 * Awake applies A/B test values and raises the static loaded event. Start derives the maximum
 * clothing defence, indexes objectives by reference and hands two tables to ScoreManager. Most
 * Find and Get methods scan in order, take the first match and report a miss as false, null, zero
 * or empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomisationMgr : MonoBehaviour
{
    /// <summary>
    /// Effect kinds a consumable can have. GetEffectFromSlot turns a data slot string into one of
    /// these, each ConsumableGroup is keyed by one, and the Find*Consumables filters and
    /// ReverseLookUpUniqueTag compare against them.
    /// </summary>
    public enum ConsumedEffect
    {
        Ammo,
        Health,
        Stamina,
        /// <summary>
        /// Members spelled Multipler_ or Modifer_ are reached from slot strings spelled Multiplier_
        /// or Modifier_, so enum names and slot strings are not always the same text; a rename on
        /// either side must be matched in GetEffectFromSlot.
        /// </summary>
        Multipler_XP,
        Multipler_Cash,
        Multipler_Attack,
        Multipler_Defense,
        Multipler_Tattoo,
        Modifer_Time,
        Modifer_Cooldown,
        Modifier_Multiplier,
        Modifier_Target_Count,
        Multiplier_Combo_Score,
        Multiplier_Health,
        Multiplier_Durability,
        Multiplier_Star_Requirement,
        Multiplier_Punch_Power,
        Multiplier_Kick_Power,
        Bonus_Cash01,	// Cash Generic (Swrye)
        Bonus_XP01,	// XP Generic (Swrye)
        Bonus_Gold01,
        Modifier_Endless_Start,
        Multiplier_Cash_Bag_Rate,
        Modifier_Revive_Price,
        Multiplier_Cash_Bag_Contents,
        Modifier_Change_Weapon,
        Modifier_Shield,
        Modifier_Cash,
        Modifier_Ammo_Pool,
		Multiplier_Vending_Prices,
		Multiplier_Thug_Power,
        Modifier_Reload_Weapon,
        Multiplier_Defense_Triggered,
        /// <summary>
        /// No slot string in GetEffectFromSlot maps to None, so no group built from loaded slots is
        /// keyed by it.
        /// </summary>
        None,
    }

    /// <summary>
    /// Used with ItemRewardData to pick a bonus-coin row; GetTattooMoneyBonus reads only the rows
    /// whose vanity is Tattoo.
    /// </summary>
    public enum VanityType
    {
        Tattoo,
        Accessory
    }

    /// <summary>
    /// AddGiftItem sets this from the exact strings "Perk", "Gold" and "Cash". Perk gifts carry
    /// specificID and the other two carry amount, so readers must check the category before
    /// choosing which field to use.
    /// </summary>
    public enum GiftCategory
    {
        Cash,
        Gold,
        Perk
    }

    /// <summary>
    /// Price and tracking fields shared by every purchasable entry. Coin, gold and star prices are
    /// separate fields and any of them may be zero; no method in this class combines them.
    /// </summary>
    [System.Serializable]
    public abstract class ShopItem
    {
        public int coinPrice;
        public int goldPrice;
        public int starPrice;
        public float purchaseXPBonus;
        /// <summary>
        /// AddConsumable also uses this as the consumable's uniqueTag when it is not the empty
        /// string, and AddDojoItem copies it into the prop's uniqueID, so for those two item kinds
        /// it is also a lookup key.
        /// </summary>
        public string swrveID;
        /// <summary>
        /// Base key only: GetLocalisedName and GetLocalisedDescription append "Name" or
        /// "Description" to it with no separator before asking Localization.
        /// </summary>
        public string localisationKey;
    }

    /// <summary>
    /// Four integer stats for one weapon level or attachment. MaxAgainst and AddStats change this
    /// object in place, so callers wanting a result without touching a stored set should copy it
    /// first with the copy constructor.
    /// </summary>
    [System.Serializable]
    public class WeaponStats
    {
		// Base Weapon Stats
        public int firePower;
        public int tagCount;		//	AoW Targets
        public int cooldownSeconds;	//	AoW Time
        public int maxClip;			//	BDM Clip Size
		
        public WeaponStats( int inFirePower, int inTagCount, int inCooldownSeconds, int inMaxClip)
		{
            firePower = inFirePower;
            tagCount = inTagCount;
            cooldownSeconds = inCooldownSeconds;
            maxClip = inMaxClip;
        }

        /// <summary>
        /// Copies each int field, so later MaxAgainst or AddStats calls on the new object leave rhs
        /// as it was; GenerateMaxWeaponStats relies on this to keep the base stats intact.
        /// </summary>
        public WeaponStats( WeaponStats rhs )
		{
            firePower = rhs.firePower;
            tagCount = rhs.tagCount;
            cooldownSeconds = rhs.cooldownSeconds;
            maxClip = rhs.maxClip;
        }

        /// <summary>
        /// Keeps the better value of each stat, where a lower cooldown counts as better: this =
        /// (10, 2, 30, 6) against rhs = (8, 3, 20, 6) leaves (10, 3, 20, 6). Mixing one stat from
        /// each side means the result need not equal any single level.
        /// </summary>
        public void MaxAgainst( WeaponStats rhs )
		{
            firePower = Mathf.Max(firePower, rhs.firePower);
            tagCount = Mathf.Max(tagCount, rhs.tagCount);
            cooldownSeconds = Mathf.Min(cooldownSeconds, rhs.cooldownSeconds);
            maxClip = Mathf.Max(maxClip, rhs.maxClip);
        }

        /// <summary>
        /// Plain component-wise sum, cooldownSeconds included, so a positive cooldown in rhs
        /// lengthens the result; (10, 2, 30, 6) plus (2, 1, 5, 4) gives (12, 3, 35, 10). Nothing
        /// guards against int overflow.
        /// </summary>
        public void AddStats( WeaponStats rhs )
		{
            firePower += rhs.firePower;
            tagCount += rhs.tagCount;
            cooldownSeconds += rhs.cooldownSeconds;
            maxClip += rhs.maxClip;
        }
    }

    /// <summary>
    /// Common base of WeaponType and WeaponUpgrade. Each level owns its own attachment and pattern
    /// lists, filled by AddWeaponAttachment and AddWeaponPattern, and the WeaponType lookups search
    /// only the list of the level asked for.
    /// </summary>
    public abstract class WeaponShopItem : ShopItem
    {
        /// <summary>
        /// Returned as is by WeaponType.GetStats, not copied, so code that edits the returned
        /// object edits the catalogue entry.
        /// </summary>
        public WeaponStats stats;
        /// <summary>
        /// Initialised here so AddWeaponAttachment and AddWeaponPattern can append without a null
        /// check, even on upgrades built with the parameterless constructor.
        /// </summary>
        public List<WeaponAttachment> attachments = new List<WeaponAttachment>();
        public List<WeaponPattern> patterns = new List<WeaponPattern>();
        public bool hiddenInShop;
    }

    /// <summary>
    /// One upgrade step of a weapon, stored in WeaponType.upgrades. The level-taking getters on
    /// WeaponType read upgrades[level - 1], so list position decides which entry a level number
    /// reaches, while the level field below is what the Add methods match on.
    /// </summary>
    [System.Serializable]
    public class WeaponUpgrade : WeaponShopItem
    {
        /// <summary>
        /// Compared with the data level by AddWeaponAttachment and AddWeaponPattern when placing
        /// items for levels above 1; the WeaponType getters never read it.
        /// </summary>
        public int level;
        public string rowIconName;
        public string upgradePrefab;
        public string ingameUpgradePrefab;
        public bool comingSoon;
        public string purchaseAudioName;
        public string equipAudioName;
        public string buyAmmoAudioName;
        public string effectTableName;
        public string idleAnimName;
        public string recommendedGearIcon;
        public WeaponFrontendTransform frontendWeaponTransform;
    }

    /// <summary>
    /// An attachment offered on one weapon level. Its uniqueTag is compared case-sensitively by the
    /// WeaponType attachment lookups and by FindAttachment, and its stats and effect table are read
    /// through those lookups.
    /// </summary>
    [System.Serializable]
    public class WeaponAttachment : ShopItem
    {
        public string uniqueTag;
        public string iconName;
        public string attachmentPrefab;
        public bool comingSoon;
        public bool hidden;
        public string effectTableName;
        public WeaponStats stats;
        public string recommendedGearIcon;
        public bool hiddenInShop;

        /// <summary>
        /// Copies every argument into the fields. AddWeaponAttachment returns before building one
        /// when its hidden argument is true, so attachments it stores always have hidden set to
        /// false.
        /// </summary>
        public WeaponAttachment(string inUniqueTag, string inLocalisationKey,
                int inCoinPrice, int inGoldPrice, int inStarPrice, 
                string inIconName, string inAttachmentPrefab, float inPurchaseXPBonus, bool inComingSoon, bool inHidden, string inEffectTableName, WeaponStats inStats, string inSwrveID, string inRecommendedGearIcon, bool inHiddenInShop)
        {
            uniqueTag = inUniqueTag;
            localisationKey = inLocalisationKey;

            coinPrice = inCoinPrice;
            goldPrice = inGoldPrice;
            starPrice = inStarPrice;
            iconName = inIconName;
            attachmentPrefab = inAttachmentPrefab;
            purchaseXPBonus = inPurchaseXPBonus;
            comingSoon = inComingSoon;
            hidden = inHidden;
            effectTableName = inEffectTableName;
            stats = inStats;
            swrveID = inSwrveID;
            recommendedGearIcon = inRecommendedGearIcon;
            hiddenInShop = inHiddenInShop;
        }
    }

    /// <summary>
    /// A skin option for one weapon level, with separate skin names for the in-game and frontend
    /// models and its own button name and sprite.
    /// </summary>
    [System.Serializable]
    public class WeaponPattern : ShopItem
    {
        public string uniqueTag;

        public string buttonName;
        public string buttonSprite;
        public string skinNameInGame;
        public string skinNameFrontend;
        public bool comingSoon;
        public bool hidden;

        /// <summary>
        /// Copies every argument; as with attachments, AddWeaponPattern builds these only for rows
        /// that are not hidden.
        /// </summary>
        public WeaponPattern(string inUniqueTag, string inLocalisationKey,
                string inButtonName, string inButtonSprite, string inSkinNameInGame, string inSkinNameFrontend,
                int inCoinPrice, int inGoldPrice, int inStarPrice,
                float inPurchaseXPBonus,
                bool inComingSoon, bool inHidden,  string inSwrveID)
        {
            uniqueTag = inUniqueTag;
            localisationKey = inLocalisationKey;

            buttonName = inButtonName;
            buttonSprite = inButtonSprite;
            skinNameInGame = inSkinNameInGame;
            skinNameFrontend = inSkinNameFrontend;
            coinPrice = inCoinPrice;
            goldPrice = inGoldPrice;
            starPrice = inStarPrice;
            purchaseXPBonus = inPurchaseXPBonus;
            comingSoon = inComingSoon;
            hidden = inHidden;
            swrveID = inSwrveID;
        }	
    }

    /// <summary>
    /// A weapon entry whose own fields describe level 0, with upgrades holding the levels above it.
    /// Every level-taking getter below reads this object for level 0 and upgrades[level - 1]
    /// otherwise, so a negative level or one above upgrades.Count throws
    /// ArgumentOutOfRangeException from the list indexer.
    /// </summary>
    [System.Serializable]
    public class WeaponType : WeaponShopItem
    {
        public string uniqueTag;
        public string buttonLocalisationKey;
        public string iconName;
        public string rowIconName;
        public string weaponPrefab;
        public string ingameWeaponPrefab;
        public int ingameWeaponCount;
        public WeaponFrontendTransform frontendWeaponTransform;
        public string purchaseAudioName;
        public string equipAudioName;
        public string buyAmmoAudioName;
        public string effectTableName;
        public string idleAnimName;
        /// <summary>
        /// Set only by SetWeaponBundle; GetWeaponBundle checks it so a weapon that never had a
        /// bundle assigned reports null whatever the bundle field holds.
        /// </summary>
        [SerializeField]
        private bool isBundleValid;
        [SerializeField]
        private WeaponBundle bundle;
        /// <summary>
        /// Filled by GenerateMaxWeaponStats from the base and all upgrade stats; until that runs it
        /// keeps whatever value it had.
        /// </summary>
        public WeaponStats maxStats;
        public bool comingSoon;
        public bool hidden;
        public string recommendedGearIcon;

        /// <summary>
        /// Order matters: index i is weapon level i + 1 for every getter in this class, so upgrades
        /// must be added in level order.
        /// </summary>
        public List<WeaponUpgrade> upgrades = new List<WeaponUpgrade>();

        /// <summary>
        /// Builds a TimeSpan from zero hours, zero minutes and the level's cooldownSeconds. For
        /// level 2 it reads upgrades[1]; 45 seconds gives 00:00:45, and 90 seconds is carried into
        /// 00:01:30 by the TimeSpan constructor.
        /// </summary>
        public System.TimeSpan GetCooldown(int level)
        {
            return new System.TimeSpan(0, 0, level == 0 ? stats.cooldownSeconds : upgrades[level - 1].stats.cooldownSeconds);
        }

        /// <summary>
        /// Same level rule as GetCooldown; the returned object is the stored one, so callers that
        /// plan to change it should copy it with the WeaponStats copy constructor.
        /// </summary>
        public WeaponStats GetStats(int level)
        {
            return level == 0 ? stats : upgrades[level - 1].stats;
        }

        /// <summary>
        /// Searches only the attachment list of the level asked for, not lower levels, so an
        /// attachment stored on the base weapon is not found when asking about level 2. A miss
        /// returns a new set of zeros, which leaves a total unchanged when passed to AddStats.
        /// </summary>
        public WeaponStats GetAttachmentStats(string attachmentUniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                foreach (WeaponAttachment attachment in attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment.stats;
                    }
                }
            }
            else
            {
                int upgradeIndex = weaponLevel - 1;
                WeaponUpgrade upgrade = upgrades[upgradeIndex];
                foreach (WeaponAttachment attachment in upgrade.attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment.stats;
                    }
                }
            }

            // A fresh object on every miss, so callers may change it without affecting any other
            // lookup.
            return new WeaponStats(0, 0, 0, 0);
        }

        /// <summary>
        /// Level 0 reads this weapon's table name and level N reads upgrades[N -
        /// 1].effectTableName.
        /// </summary>
        public string GetEffectsTableName(int level)
		{                 
			return level == 0 ? effectTableName : upgrades[level - 1].effectTableName;
        }

        /// <summary>
        /// Same level rule: level 0 gives this weapon's idle animation, higher levels give the
        /// upgrade's.
        /// </summary>
        public string GetIdleAnimName(int level)
        {
            return level == 0 ? idleAnimName : upgrades[level - 1].idleAnimName;
        }

        /// <summary>
        /// Same per-level search as GetAttachmentStats; when the tag is not in that level's list
        /// the result is string.Empty.
        /// </summary>
        public string GetAttachmentEffectsTableName(string attachmentUniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                foreach (WeaponAttachment attachment in attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment.effectTableName;
                    }
                }
            }
            else
            {
                int upgradeIndex = weaponLevel - 1;
                WeaponUpgrade upgrade = upgrades[upgradeIndex];
                foreach (WeaponAttachment attachment in upgrade.attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment.effectTableName;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the stored attachment object itself from the given level's list, matching the
        /// tag case-sensitively, or null when the tag is not in that list.
        /// </summary>
        public WeaponAttachment GetAttachment(string attachmentUniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                foreach (WeaponAttachment attachment in attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment;
                    }
                }
            }
            else
            {
                int upgradeIndex = weaponLevel - 1;
                WeaponUpgrade upgrade = upgrades[upgradeIndex];
                foreach (WeaponAttachment attachment in upgrade.attachments)
                {
                    if (attachment.uniqueTag == attachmentUniqueTag)
                    {
                        return attachment;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the given level's pattern list with a case-sensitive tag match and returns the
        /// stored pattern, or null on a miss; patterns on other levels are not considered.
        /// </summary>
        public WeaponPattern GetPattern(string patternUniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                foreach (WeaponPattern pattern in patterns)
                {
                    if (pattern.uniqueTag == patternUniqueTag)
                    {
                        return pattern;
                    }
                }
            }
            else
            {
                int upgradeIndex = weaponLevel - 1;
                WeaponUpgrade upgrade = upgrades[upgradeIndex];
                foreach (WeaponPattern pattern in upgrade.patterns)
                {
                    if (pattern.uniqueTag == patternUniqueTag)
                    {
                        return pattern;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Level 0 gives weaponPrefab and level N gives upgrades[N - 1].upgradePrefab, the name
        /// used for the frontend model.
        /// </summary>
        public string GetFrontendName(string uniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                return weaponPrefab;
            }
            return upgrades[weaponLevel - 1].upgradePrefab;
        }

        /// <summary>
        /// Level 0 gives ingameWeaponPrefab and level N gives upgrades[N - 1].ingameUpgradePrefab.
        /// </summary>
        public string GetInGameName(string uniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                return ingameWeaponPrefab;
            }
            return upgrades[weaponLevel - 1].ingameUpgradePrefab;
        }

        /// <summary>
        /// Level 0 gives this weapon's localisationKey and level N the upgrade's, so each upgrade
        /// can be named separately.
        /// </summary>
        public string GetLocalisationKey(string uniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                return localisationKey;
            }
            return upgrades[weaponLevel - 1].localisationKey;
        }

        /// <summary>
        /// Same level rule as GetLocalisationKey, applied to swrveID.
        /// </summary>
        public string GetSwrveID(string uniqueTag, int weaponLevel)
        {
            if (weaponLevel == 0)
            {
                return swrveID;
            }
            return upgrades[weaponLevel - 1].swrveID;
        }

        /// <summary>
        /// Replaces any bundle set earlier; AddWeaponBundle calls this, so a second bundle row for
        /// the same weapon overwrites the first.
        /// </summary>
        public void SetWeaponBundle(WeaponBundle inBundle)
        {
            isBundleValid = true;
            bundle = inBundle;
        }

        /// <summary>
        /// Null until SetWeaponBundle has run for this weapon.
        /// </summary>
        public WeaponBundle GetWeaponBundle()
        {
            return isBundleValid ? bundle : null;
        }
    }

    /// <summary>
    /// A bundle offer tied to one WeaponType through SetWeaponBundle. weaponTag keeps the text
    /// passed to AddWeaponBundle, whose letter case may differ from the weapon's own tag because
    /// FindWeaponType matches case-insensitively.
    /// </summary>
    [System.Serializable]
    public class WeaponBundle : ShopItem
    {
        public string weaponTag;
        public string buttonLocalisationKey;
        public string iconName;
        public string rowIconName;
        public string weaponPrefab;
        public string purchaseAudioName;
        public bool comingSoon;
        public bool hidden;
    }

    /// <summary>
    /// Position offset and scale for a weapon model in two frontend views, one pair for the menu
    /// and one for the customisation screen; weapons and upgrades each carry their own.
    /// </summary>
    [System.Serializable]
    public class WeaponFrontendTransform
    {
        public Vector3 MenuOffset;
        public Vector3 CustomisationOffset;
        public float MenuScale;
        public float CustomisationScale;

        public WeaponFrontendTransform(Vector3 inMenuOffset, Vector3 inCustomisationOffset, float inMenuScale, float inCustomsationScale)
        {
            MenuOffset = inMenuOffset;
            CustomisationOffset = inCustomisationOffset;
            MenuScale = inMenuScale;
            CustomisationScale = inCustomsationScale;
        }
    }

    /// <summary>
    /// One clothing, accessory or tattoo entry. AddGearItem puts it in the list chosen by gearType,
    /// clothing defence feeds CalculateMaxGearDefence, and a tattoo's vanityTier selects its bonus
    /// coin in GetTattooMoneyBonus.
    /// </summary>
    [System.Serializable]
    public class GearItem : ShopItem
    {
        public string uniqueTag;
        public string partTag;
        public string iconName;
        public string prefabName;
        public string inGameMeshName;
        public float attackPower;
        public float defence;
        public int vanityTier;
        public int durability;
        public int shieldProtection;
        public bool comingSoon;
        public bool hidden;
        public string equipAnimName;
        public CustomisationPlayer.GearType gearType;
        public int maxSlots;
        public string[] defaultPerks;
        public string recommendedGearIcon;

        /// <summary>
        /// Looked up again through Localization on every read, using localisationKey plus "Name";
        /// nothing is cached.
        /// </summary>
        public string name		{get { return CustomisationMgr.GetLocalisedName(this.localisationKey);}}
        /// <summary>
        /// Same as name but with the "Description" suffix.
        /// </summary>
        public string description {get { return CustomisationMgr.GetLocalisedDescription(this.localisationKey); }}
    }

    /// <summary>
    /// Query record for ReverseLookUpUniqueTag: effect and weaponName are read directly, and
    /// lifetimeFloors and modifierValue are read from inner, each only when the matching flag is
    /// passed to that method.
    /// </summary>
    public class TestConsumable
    {
        public ConsumedEffect effect;
        public string weaponName;
        /// <summary>
        /// Only lifetimeFloors and modifierValue of this object are read by ReverseLookUpUniqueTag;
        /// the other fields are ignored there.
        /// </summary>
        public ConsumableType inner = new ConsumableType();
    }

    /// <summary>
    /// All consumables sharing one ConsumedEffect. FindCreateConsumableGroup keeps one group per
    /// effect in allConsumableGroups, while the Find*Consumables methods build new groups holding
    /// the same ConsumableType objects.
    /// </summary>
    [System.Serializable]
    public class ConsumableGroup
    {
        /// <summary>
        /// Starts with its own empty consumables list, so a filtered copy built with this
        /// constructor can be changed without altering the catalogue group's list.
        /// </summary>
        public ConsumableGroup(CustomisationMgr.ConsumedEffect inEffect, string inButtonIconName, string inButtonLocalisationKey)
        {
            this.effect = inEffect;
            this.buttonIconName = inButtonIconName;
            this.buttonLocalisationKey = inButtonLocalisationKey;
            this.consumables = new List<ConsumableType>();
        }

        public CustomisationMgr.ConsumedEffect effect;
        public string buttonIconName;
        public string buttonLocalisationKey;
        public List<ConsumableType> consumables;

        /// <summary>
        /// The group counts as empty when every consumable is tagged for the OneShot or Endless
        /// shop or uses one of the three Bonus_ slots; a group with no consumables is empty too.
        /// One item tagged only Tattoos with slot Multiplier_XP makes it non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            bool isEmpty = true;
            foreach (ConsumableType c in this.consumables)
            {
                if (!c.IsAvailableForShop(ConsumableType.Shop.OneShot) &&
                    !c.IsAvailableForShop(ConsumableType.Shop.Endless) &&
                    c.slot != "Bonus_Cash01" && c.slot != "Bonus_XP01" && c.slot != "Bonus_Gold01")
                {
                    isEmpty = false;
                }
            }
            return isEmpty;
        }

        /// <summary>
        /// Maps a data slot string to its effect by exact, case-sensitive comparison. The Ammo_ and
        /// Modifier_Cooldown_ prefixes carry a weapon name after them, returned through
        /// possibleWeaponName; for every other slot that out value stays string.Empty.
        /// </summary>
        public static ConsumedEffect GetEffectFromSlot(string slotName, out string possibleWeaponName)
        {
            string ammoPrefix = "Ammo_";
            string cooldownPrefix = "Modifier_Cooldown_";

            possibleWeaponName = string.Empty;

            // A null slotName throws here before any comparison is made.
            if (slotName.StartsWith(ammoPrefix))
            {
                // Everything after the prefix is the weapon name: "Ammo_X" gives Ammo with "X",
                // and "Ammo_" alone gives Ammo with an empty name.
                possibleWeaponName = slotName.Substring(ammoPrefix.Length);
                return ConsumedEffect.Ammo;
            }
            else if (slotName == "Multiplier_XP")
            {
                return ConsumedEffect.Multipler_XP;
            }
            else if (slotName == "Multiplier_Cash")
            {
                return ConsumedEffect.Multipler_Cash;
            }
            else if (slotName == "Multiplier_Attack")
            {
                return ConsumedEffect.Multipler_Attack;
            }
            else if (slotName == "Multiplier_Defense")
            {
                return ConsumedEffect.Multipler_Defense;
            }
            else if (slotName == "Modifier_Health")
            {
                // The plain slot "Health" further down maps to the same effect, so two slot
                // strings lead to Health.
                return ConsumedEffect.Health;
            }
            else if (slotName == "Modifier_Stamina")
            {
                return ConsumedEffect.Stamina;
            }
            else if (slotName == "Multiplier_Tattoo")
            {
                return ConsumedEffect.Multipler_Tattoo;
            }
            else if (slotName == "Modifier_Time")
            {
                return ConsumedEffect.Modifer_Time;
            }
            else if (slotName == "Modifier_Multiplier")
            {
                return ConsumedEffect.Modifier_Multiplier;
            }
            else if (slotName == "Modifier_Target_Count")
            {
                return ConsumedEffect.Modifier_Target_Count;
            }
            else if (slotName == "Multiplier_Combo_Score")
            {
                return ConsumedEffect.Multiplier_Combo_Score;
            }
            else if (slotName == "Health")
            {
                return ConsumedEffect.Health;
            }
            else if (slotName == "Multiplier_Health")
            {
                return ConsumedEffect.Multiplier_Health;
            }
            else if (slotName == "Multiplier_Durability")
            {
                return ConsumedEffect.Multiplier_Durability;
            }
            else if (slotName == "Multiplier_Star_Requirement")
            {
                return ConsumedEffect.Multiplier_Star_Requirement;
            }
            else if (slotName == "Multiplier_Punch_Power")
            {
                return ConsumedEffect.Multiplier_Punch_Power;
            }
            else if (slotName == "Multiplier_Kick_Power")
            {
                return ConsumedEffect.Multiplier_Kick_Power;
            }
            else if (slotName.StartsWith(cooldownPrefix))
            {
                // "Modifier_Cooldown_X" yields Modifer_Cooldown with weapon name "X"; the prefix
                // is tested only after the exact matches above have failed.
                possibleWeaponName = slotName.Substring(cooldownPrefix.Length);
                return ConsumedEffect.Modifer_Cooldown;
            }
            else if (slotName == "Bonus_Cash01")
            {
                return ConsumedEffect.Bonus_Cash01;
            }
            else if (slotName == "Bonus_XP01")
            {
                return ConsumedEffect.Bonus_XP01;
            }
            else if (slotName == "Bonus_Gold01")
            {
                return ConsumedEffect.Bonus_Gold01;
            }
            else if (slotName == "Modifier_Endless_Start")
            {
                return ConsumedEffect.Modifier_Endless_Start;
            }
            else if (slotName == "Multiplier_Cash_Bag_Rate")
            {
                return ConsumedEffect.Multiplier_Cash_Bag_Rate;
            }
            else if (slotName == "Modifier_Revive_Price")
            {
                return ConsumedEffect.Modifier_Revive_Price;
            }
            else if (slotName == "Multiplier_Cash_Bag_Contents")
            {
                return ConsumedEffect.Multiplier_Cash_Bag_Contents;
            }
            else if (slotName == "Modifier_Change_Weapon")
            {
                return ConsumedEffect.Modifier_Change_Weapon;
            }
            else if (slotName == "Modifier_Shield")
            {
                return ConsumedEffect.Modifier_Shield;
            }
            else if (slotName == "Modifier_Cash")
            {
                return ConsumedEffect.Modifier_Cash;
            }
            else if (slotName == "Modifier_Ammo_Pool")
            {
                return ConsumedEffect.Modifier_Ammo_Pool;
            }
            else if (slotName == "Multiplier_Vending_Prices")
            {
                return ConsumedEffect.Multiplier_Vending_Prices;
            }
            else if (slotName == "Multiplier_Thug_Power")
            {
                return ConsumedEffect.Multiplier_Thug_Power;
            }
            else if (slotName == "Modifier_Reload_Weapon")
            {
                return ConsumedEffect.Modifier_Reload_Weapon;
            }
            else if (slotName == "Multiplier_Defense_Triggered")
            {
                return ConsumedEffect.Multiplier_Defense_Triggered;
            }

            // Reached by any slot not matched above, including a known slot in different letter
            // case such as "ammo_x"; the log names the slot, and possibleWeaponName stays empty.
            UnityEngine.Debug.LogError("No idea what a consumable item with slot  \"" + slotName + "\" means");
            return ConsumedEffect.Bonus_Cash01; // this is used as marker for "I don't know what I'm doing" so I need to set it to something
        }

        /// <summary>
        /// True only for a group keyed by Multiplier_Defense_Triggered.
        /// </summary>
        public bool IsTriggered()
        {
            return this.effect == CustomisationMgr.ConsumedEffect.Multiplier_Defense_Triggered;
        }
    }

    /// <summary>
    /// One purchasable consumable. Shop and mode availability come from string tag arrays compared
    /// exactly, and uniqueTag is set by AddConsumable from swrveID or, when that is empty, from a
    /// running counter.
    /// </summary>
    [System.Serializable]
    public class ConsumableType : ShopItem
    {
        /// <summary>
        /// Mode Both requires a consumable to carry both the Tower and the Endless tag, not either
        /// one.
        /// </summary>
        public enum Mode
        {
            Tower,
            Endless,
            Both
        }

        /// <summary>
        /// IsAvailableForShop answers only for Tattoo, OneShot and Endless; None and Refundable
        /// give false there, and refundability is asked through IsRefundable instead.
        /// </summary>
        public enum Shop
        {
            None,
            Tattoo,
            OneShot,
            Endless,
            Refundable
        }

        public string uniqueTag;
        /// <summary>
        /// Slot string as given in the data; ConsumableGroup.IsEmpty and FindConsumableTypeBySlot
        /// compare it exactly, and GetEffectFromSlot shows the forms it can take.
        /// </summary>
        public string slot;
        public string hudIconName;
        public float multiplierValue;
        public string weaponName;
        public int extraAmmo;
        public int modifierValue;
        /// <summary>
        /// ReverseLookUpUniqueTag treats any value of zero or less here as matching a query of zero
        /// or less, so -1 and 0 count as the same there.
        /// </summary>
        public int lifetimeFloors;
        public float lifetimeMinutes;
        public System.TimeSpan lifetimeTimespan;
        public string purchaseAudio;
        public bool comingSoon;
        /// <summary>
        /// May be null; every tag reader below checks for null first and then reports false.
        /// </summary>
        public string[] shopTags;
        public string[] modeTags;
        public bool fromVendingMachine;
        public int lifetimeWaves;
        public float itemBagChance_Tier1;
        public float itemBagChance_Tier2;
        public float itemBagChance_Tier3;

        /// <summary>
        /// Looked up on each read, like GearItem.name.
        /// </summary>
        public string name		{ get { return CustomisationMgr.GetLocalisedName(this.localisationKey); } }
        public string description	{ get { return CustomisationMgr.GetLocalisedDescription(this.localisationKey); } }

        /// <summary>
        /// Exact, case-sensitive linear scan returning on the first hit; an empty array gives
        /// false. Callers check for null before calling, since iterating a null array throws.
        /// </summary>
        private bool FindTag(string[] tags, string tagToFind)
        {
            foreach (string tag in tags)
            {
                if (tag == tagToFind)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each shop looks for one literal tag; note the Tattoo shop looks for "Tattoos" with an s,
        /// while the other two use the enum name as written.
        /// </summary>
        public bool IsAvailableForShop(Shop shop)
        {
            if (this.shopTags == null)
            {
                return false;
            }

            if (shop == Shop.Endless)
            {
                return FindTag(this.shopTags, "Endless");
            }
            if (shop == Shop.OneShot)
            {
                return FindTag(this.shopTags, "OneShot");
            }
            if (shop == Shop.Tattoo)
            {
                return FindTag(this.shopTags, "Tattoos");
            }
            return false;
        }

        /// <summary>
        /// A null modeTags means the consumable is in no mode, including Both.
        /// </summary>
        public bool IsAvailableForMode(Mode mode)
        {
            if (this.modeTags == null)
            {
                return false;
            }

            if (mode == Mode.Tower)
            {
                return FindTag(this.modeTags, "Tower");
            }
            if (mode == Mode.Endless)
            {
                return FindTag(this.modeTags, "Endless");
            }
            if (mode == Mode.Both)
            {
                // Both needs two separate hits, so tags {"Tower"} alone give false.
                return FindTag(this.modeTags, "Tower") && FindTag(this.modeTags, "Endless");
            }
            return false;
        }

        /// <summary>
        /// Refundable is its own tag in shopTags, independent of the shop tags, so one item may be
        /// refundable and offered in a shop at the same time.
        /// </summary>
        public bool IsRefundable()
        {
            if (this.shopTags == null)
            {
                return false;
            }

            return FindTag(this.shopTags, "Refundable");
        }
    }

    /// <summary>
    /// Bonus coin for one vanity type and tier; GetTattooMoneyBonus takes the first Tattoo row
    /// whose tierNumber equals the tattoo's vanityTier.
    /// </summary>
    [System.Serializable]
    public class ItemRewardData
    {
        public VanityType vanity;
        public int tierNumber;
        public int bonusCoin;
    }

    /// <summary>
    /// Score and time thresholds for one floor. AddFloorRating takes greatScoreCutoff from data and
    /// derives the medium and low cutoffs as percentages of it; the legacy cutoffs are stored as
    /// given.
    /// </summary>
    [System.Serializable]
    public class FloorRatingData
    {
        public int floorNumber;
        public int greatScoreCutoff;
        public int mediumScoreCutoff;
        public int lowScoreCutoff;
        public float greatTimeCutoff;
        public int floorCompleteXP;
        public int legacyGreatScoreCutoff;
        public int legacyAverageScoreCutoff;
        public int legacyBadScoreCutoff;
    }

    /// <summary>
    /// Middle level of the district, tower, floor tree that AddFloorRating builds and
    /// GetFloorRatingData walks; AddFloorRating keeps floor numbers unique within a tower.
    /// </summary>
    [System.Serializable]
    public class TowerRatingData
    {
        public int towerNumber;
        public List<FloorRatingData> floorRatingDatas = new List<FloorRatingData>();
    }

    /// <summary>
    /// Top level of the rating tree; AddFloorRating keeps district numbers unique in the list and
    /// tower numbers unique within a district.
    /// </summary>
    [System.Serializable]
    public class DistrictRatingData
    {
        public int districtNumber;
        public List<TowerRatingData> towerRatingDatas = new List<TowerRatingData>();
    }

    /// <summary>
    /// One level of the Attack or Defense dojo skill, split into parts held as DojoSkillProp
    /// entries. AddDojoItem creates one per type and level, and FinaliseDojoItems sorts the entries
    /// and their parts.
    /// </summary>
    [System.Serializable]
    public class DojoSkillData
    {
        public enum SkillType
        {
            Attack,
            Defense
        }

        public SkillType skillType;
        public int skillLevel;
        /// <summary>
        /// Taken from the first row added for this type and level; later rows for the same level do
        /// not change it.
        /// </summary>
        public string swrveID = string.Empty;

        /// <summary>
        /// Sorted by skillPart in FinaliseDojoItems; AddDojoItem keeps part numbers unique within a
        /// level.
        /// </summary>
        public List<DojoSkillProp> proportions = new List<DojoSkillProp>();
    }

    /// <summary>
    /// One part of a dojo skill level with its price and multiplier. uniqueID is set equal to
    /// swrveID and is the key for FindDojoItemMultiplier and FindDojoItemDisplayValue.
    /// </summary>
    [System.Serializable]
    public class DojoSkillProp : ShopItem
    {
        public string uniqueID;
        public int skillPart;
        public float multiplier;
        public float ratioUIBar;
        public int displayValue;
    }

    /// <summary>
    /// Shared record for challenges, objectives and achievements; the three Add methods differ in
    /// which list they fill and in whether a points reward can be chosen.
    /// </summary>
    [System.Serializable]
    public class ChallengeItem
    {
        public string Name;
        public string Reference;
        public bool Used;
        public int Order;
        public string DescriptionLocalisationKey;
        public string Category;

        public ChallengeReward reward;
        public ChallengeDefinition definition;
    }

    /// <summary>
    /// A single reward: rewardValue carries the amount for numeric types and perkName the item name
    /// for Equipment.
    /// </summary>
    [System.Serializable]
    public class ChallengeReward
    {
        public enum RewardType
        {
            Cash,
            Gold,
            Equipment,
            Ammo,
            XP,
            TimeBonus,
            Perk,
            BonusMultiplier,
            Points,
        }

        /// <summary>
        /// A row whose reward arguments are all zero or empty keeps the default object, so it reads
        /// as type Cash, the first member, with rewardValue 0.
        /// </summary>
        public RewardType type;

        public int rewardValue;
        public string perkName;
    }

    /// <summary>
    /// Conditions copied straight from data; the type, tag and attack filters are stored as
    /// unparsed strings.
    /// </summary>
    [System.Serializable]
    public class ChallengeDefinition
    {
        public int successesRequired;
        public int timeLimit;
        public string acceptTypes;
        public string negateTypes;
        public string specificTags;
        public string acceptAttacks;
        public string negateAttacks;
    }

    /// <summary>
    /// Stored exactly as passed to AddComboDefinition; follows and rewardType stay as raw strings,
    /// and hidden combos are kept.
    /// </summary>
    [System.Serializable]
    public class ComboDefinition
    {
        public int id;
        public string name;
        public string fancyNameLocalisationKey;
        public string follows;
        public string rewardType;
        public int rewardAmount;
        public string[] attackTags;
        public string[] attackFacings;
        public bool hidden;
    }

    /// <summary>
    /// Lists objective reference strings for one district, tower and floor; AddLevelObjectiveItem
    /// appends these without any duplicate check.
    /// </summary>
    [System.Serializable]
    public class LevelObjectiveItem
    {
        public int district;
        public int tower;
        public int floor;
        public string[] objectiveReferences;
    }

    /// <summary>
    /// Stars needed to unlock one tower; GetStarRequirementForTower returns the first matching row
    /// or 0.
    /// </summary>
    [System.Serializable]
    public class StarUnlockData
    {
        public int district;
        public int tower;
        public int starsRequired;
    }

    /// <summary>
    /// Awake adds the A/B revive price modifier to price once per Awake; rows added after that are
    /// not adjusted.
    /// </summary>
    [System.Serializable]
    public class RevivePriceItem
    {
        public int numPurchased;
        public int price;
        public string swrveID;
    }

    /// <summary>
    /// FindAmmoType compares weaponName with an upper-cased tag, so weaponName must already be
    /// stored in upper case for the row to be found.
    /// </summary>
    [System.Serializable]
    public class AmmoItem : ShopItem
    {
        public string weaponName;
        public int level;
        public int extraAmmo;
    }

    [System.Serializable]
    public class EnemyIntroItem
    {
        public string nameLocalisationKey;
        public string descriptionLocalisationKey;
        public string portraitPath;
        public string outlinePath;
        public int district;
        public int tower;
        public int floor;
        public bool endless;
        public string enemyParamsToMatch;
    }

    /// <summary>
    /// Loot settings per enemy type; Start passes the list of these to ScoreManager as
    /// KnownLootDrops.
    /// </summary>
    [System.Serializable]
    public class EnemyLoot
    {
        public string enemyType;
        public int dropRate;
        public int cashChance;
        public int itemChance;
        public int baseCashAmount;
        public bool itemEndlessModeOnly;
    }

    [System.Serializable]
    public class SlotMachineProbabilitySet
    {
        public SlotReelDistribution[] distributions;
    }

    /// <summary>
    /// One winning reel combination with its payout amount, currency and text key;
    /// AddSlotMachineWinSet is not among the Add methods, so the list is only cleared here.
    /// </summary>
    [System.Serializable]
    public class SlotMachineWinSet
    {
        public int reelA;
        public int reelB;
        public int reelC;
        public int winAmount;
        public CurrencyType currencyType;
        public string localisationKey;
    }

    /// <summary>
    /// Percentage of greatScoreCutoff that AddFloorRating uses for lowScoreCutoff. It has no
    /// initialiser, so it is 0 unless set on the component, and then every low cutoff is 0.
    /// </summary>
    public float lowScoreThresholdPercent;

    /// <summary>
    /// Default 25: a great cutoff of 1000 gives a medium cutoff of 250.
    /// </summary>
    public float mediumScoreThresholdPercent = 25;

    /// <summary>
    /// Starts at 1 and is recomputed in Start by CalculateMaxGearDefence; that method never lets it
    /// fall below 1.
    /// </summary>
    private float maxGearDefence = 1f;

    /// <summary>
    /// Order matters: GetDefaultWeaponTypeName returns the first entry's tag, and
    /// GetAllWeaponsAndUpgrades follows this order.
    /// </summary>
    [UnityEngine.SerializeField]
    public List<WeaponType> allWeaponTypes = new List<WeaponType>();
    [UnityEngine.SerializeField]
    public List<GearItem> allClothingItemTypes = new List<GearItem>();
    [UnityEngine.SerializeField]
    public List<GearItem> allAccessoryItemTypes = new List<GearItem>();
    [UnityEngine.SerializeField]
    public List<GearItem> allTattooItemTypes = new List<GearItem>();

    /// <summary>
    /// One group per ConsumedEffect, in the order each effect was first added;
    /// GetDefaultConsumables reads the first group's effect.
    /// </summary>
    [UnityEngine.SerializeField]
    public List<ConsumableGroup> allConsumableGroups = new List<ConsumableGroup>();

    [UnityEngine.SerializeField]
    public List<ValuePack> allValuePacks = new List<ValuePack>();
    [UnityEngine.SerializeField]
    public List<ItemRewardData> allItemRewardDatas = new List<ItemRewardData>();
    [UnityEngine.SerializeField]
    public List<DistrictRatingData> allDistrictRatingDatas = new List<DistrictRatingData>();
    /// <summary>
    /// Replaced whole by AddLevelXPConversion and reset to an empty array by Clear; nothing in this
    /// class reads it.
    /// </summary>
    [UnityEngine.SerializeField]
    public int[] xpToLevelTable = new int[0];
    /// <summary>
    /// Counter raised for each consumable row that is kept, giving fallback tags "1", "2" and so
    /// on; Clear does not reset it, so tags keep counting up after a reload.
    /// </summary>
    [UnityEngine.HideInInspector]
    public int ConsumableInt = 0;


    /// <summary>
    /// Must be assigned before AddRewardsBase, AddFloorReward, Clear or any bounty or modifier
    /// lookup, since all of them dereference it.
    /// </summary>
    public FloorRewards FloorRewardsData;



    [UnityEngine.SerializeField]
    public List<DojoSkillData> allDojoSkillDatas = new List<DojoSkillData>();


    [UnityEngine.SerializeField]
    public List<ChallengeItem> allChallengeItems = new List<ChallengeItem>();

    [UnityEngine.SerializeField]
    public List<ComboDefinition> allComboDefinitions = new List<ComboDefinition>();

    public const string LocalisationSuffixName = "Name";
    public const string LocalisationSuffixDescription = "Description";

    /// <summary>
    /// Private list of objectives; other code reaches them through allObjectiveItemsDict once Start
    /// has built it.
    /// </summary>
    [UnityEngine.SerializeField]
    private List<ChallengeItem> allObjectiveItems = new List<ChallengeItem>();

    /// <summary>
    /// Built once in Start with Dictionary.Add, so two objectives with the same Reference throw
    /// ArgumentException there, a null Reference throws ArgumentNullException, and objectives added
    /// after Start are missing.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<string, ChallengeItem> allObjectiveItemsDict = new Dictionary<string, ChallengeItem>();

    [UnityEngine.SerializeField]
    public List<LevelObjectiveItem> allLevelObjectiveItems = new List<LevelObjectiveItem>();

    [UnityEngine.SerializeField]
    public List<StarUnlockData> allStarUnlockDatas = new List<StarUnlockData>();

    [UnityEngine.SerializeField]
    public List<RevivePriceItem> allRevivePriceItems = new List<RevivePriceItem>();

    [UnityEngine.SerializeField]
    public List<AmmoItem> allAmmoItems = new List<AmmoItem>();

    [UnityEngine.SerializeField]
    public List<ChallengeItem> allAchievementItems = new List<ChallengeItem>();

    [UnityEngine.SerializeField]
    public List<EnemyIntroItem> allEnemyIntroItems = new List<EnemyIntroItem>();

    [UnityEngine.SerializeField]
    public List<EnemyLoot> allEnemyLootTypes = new List<EnemyLoot>();

    [UnityEngine.SerializeField]
    public List<DistrictRecommendedGear> allRecommendedGearTypes = new List<DistrictRecommendedGear>();

    [UnityEngine.SerializeField]
    public List<SlotMachineProbabilitySet> allSlotMachineProbabilitySets = new List<SlotMachineProbabilitySet>();

    [UnityEngine.SerializeField]
    public List<SlotMachineWinSet> allSlotMachineWinSets = new List<SlotMachineWinSet>();

    /// <summary>
    /// Resolved data for one floor's suggested loadout. AddRecommendedGear copies dojo values and
    /// weapon, attachment and vest details in at the moment it runs, so later catalogue changes
    /// such as A/B updates are not reflected.
    /// </summary>
    [System.Serializable]
    public class RecommendedGear
    {
        public int floor;
        public string attackPowerID;
        public float attackPower;
        public float attackDisplayValue;
        public string defensePowerID;
        public float defensePower;
        public float defenseDisplayValue;
        public string weaponID;
        public int weaponLevel;
        public string weaponIconName;
        public string weaponLocalizationKey;
        public int weaponFirepower;
        public string weaponSwrveID;

        /// <summary>
        /// The three attachment arrays below are parallel to attachmentIDs, index for index; an
        /// entry stays null where the attachment was not resolved.
        /// </summary>
        public string[] attachmentIDs;
        public string[] attachmentIconNames;
        public string[] attachmentLocalizationKeys;
        public string[] attachmentSwrveIDs;

        public string vestID;
        public string vestIconName;
        public string vestLocalizationKey;
        public string vestSwrveID;
    }

    /// <summary>
    /// Tower level of the recommended gear tree; AddRecommendedGear keeps floor numbers unique
    /// within a tower.
    /// </summary>
    [System.Serializable]
    public class TowerRecommendedGear
    {
        public int tower;
        public List<RecommendedGear> floorGears = new List<RecommendedGear>();
    }

    /// <summary>
    /// Top level of that tree; AddRecommendedGear keeps district numbers unique in the list and
    /// tower numbers unique within a district.
    /// </summary>
    [System.Serializable]
    public class DistrictRecommendedGear
    {
        public int district;
        public List<TowerRecommendedGear> towerGears = new List<TowerRecommendedGear>();
    }

    /// <summary>
    /// Finds the active scene object by name on each call and returns its CustomisationMgr, or null
    /// when the object or the component is missing. GameObject.Find searches the scene every time,
    /// so callers that need it often should keep the result.
    /// </summary>
    public static CustomisationMgr GetFromCustomisationCentral()
    {
        // this is a "Find" function because it's here to find that particular gameobject
        const string customisationCentralStandaloneGOName = "CustomisationCentralStandalone";
        GameObject go = GameObject.Find(customisationCentralStandaloneGOName);
        if (go)
        {
            CustomisationMgr retVal = go.GetComponent<CustomisationMgr>();
            if(retVal == null)
            {
                return null;
            }
            return retVal;
        }
		return null;
    }

    /// <summary>
    /// The event is static, so a listener stays registered across component instances until it is
    /// removed.
    /// </summary>
    public static void AddCustomisationLoadedListener(System.Action loaded)
    {
        CustomisationLoaded += loaded;
    }

    public static void RemoveCustomisationLoadedListener(System.Action loaded)
    {
        CustomisationLoaded -= loaded;
    }

    /// <summary>
    /// Raised at the end of each Awake, after A/B values and revive modifiers are applied; a
    /// listener added after that Awake is not called for it.
    /// </summary>
    private static event System.Action CustomisationLoaded;

    /// <summary>
    /// Applies A/B values to the entries present now and subscribes for later changes, so entries
    /// added after Awake are updated only when AbTestDataChanged fires again.
    /// </summary>
    void Awake()
    {
        this.UpdateWithAbTestData();
        SwrveAnalyticsProvider.AbTestContainer.AbTestDataChanged += this.UpdateWithAbTestData;

        // Adds the modifier to each stored price once per Awake: a modifier of -50 turns a price
        // of 200 into 150. A/B changes after Awake re-run UpdateWithAbTestData but not this loop.
        foreach (RevivePriceItem rp in this.allRevivePriceItems)
        {
            UpdateABTestItem_RevivePriceModifier(ref rp.price);
        }

        // The null check avoids invoking an event with no listeners.
        if (CustomisationMgr.CustomisationLoaded != null)
        {
            CustomisationMgr.CustomisationLoaded();
        }
    }

    /// <summary>
    /// Unsubscribes so the A/B container does not call back into a destroyed component; the null
    /// check covers a container that is already gone.
    /// </summary>
    void OnDestroy()
    {
        if (SwrveAnalyticsProvider.AbTestContainer != null)
        {
            SwrveAnalyticsProvider.AbTestContainer.AbTestDataChanged -= this.UpdateWithAbTestData;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Max defence and the objective index are computed once here from whatever the tables hold
        // at this point; Add calls after Start do not update them.
        this.CalculateMaxGearDefence();

        // Runs once; a second pass over the same objectives would throw on the duplicate keys.
        for (int i = 0; i < allObjectiveItems.Count; i++)
        {
            allObjectiveItemsDict.Add(allObjectiveItems[i].Reference, allObjectiveItems[i]);
        }

        SingletonBehaviour<ScoreManager>.Instance.KnownLootDrops = allEnemyLootTypes;
        SingletonBehaviour<ScoreManager>.Instance.KnownFreeItems = allConsumableGroups;
    }

    /// <summary>
    /// Flattens weapons in list order, each followed by its upgrades in list order: weapon A with
    /// two upgrades and weapon B with none give A, A's first upgrade, A's second upgrade, B.
    /// </summary>
    public List<WeaponShopItem> GetAllWeaponsAndUpgrades()
    {
        List<WeaponShopItem> list = new List<WeaponShopItem>();
        foreach (WeaponType type in this.allWeaponTypes)
        {
            list.Add(type);
            foreach (WeaponUpgrade upgrade in type.upgrades)
            {
                list.Add(upgrade);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the stored list, not a copy, so adding to or removing from it changes the catalogue;
    /// any gear type other than the three handled gives null.
    /// </summary>
    public List<GearItem> GetAllGearOfType(CustomisationPlayer.GearType gearType)
    {
        if (gearType == CustomisationPlayer.GearType.Accessories)
        {
            return this.allAccessoryItemTypes;
        }
        else if (gearType == CustomisationPlayer.GearType.Clothing)
        {
            return this.allClothingItemTypes;
        }
        else if (gearType == CustomisationPlayer.GearType.Tattoos)
        {
            return this.allTattooItemTypes;
        }

        return null;
    }

    /// <summary>
    /// Empties every list, including FloorRewardsData's reward tree, and resets the XP table. The
    /// rewards base values, ConsumableInt, allObjectiveItemsDict and maxGearDefence keep their
    /// values.
    /// </summary>
    public void Clear()
    {
        this.allWeaponTypes.Clear();
        this.allClothingItemTypes.Clear();
        this.allAccessoryItemTypes.Clear();
        this.allTattooItemTypes.Clear();

        this.allConsumableGroups.Clear();

        this.FloorRewardsData.AllFloorRewardDatas.Clear();
        this.allItemRewardDatas.Clear();
        this.allDistrictRatingDatas.Clear();
        this.allDojoSkillDatas.Clear();
        this.allChallengeItems.Clear();
        this.allComboDefinitions.Clear();
        this.allObjectiveItems.Clear();
        this.allLevelObjectiveItems.Clear();
        this.allStarUnlockDatas.Clear();
        this.allRevivePriceItems.Clear();
        this.allAmmoItems.Clear();
        this.allAchievementItems.Clear();
        this.allEnemyIntroItems.Clear();
        this.allEnemyLootTypes.Clear();
        this.allValuePacks.Clear();
        this.allRecommendedGearTypes.Clear();
        this.allSlotMachineProbabilitySets.Clear();
        this.allSlotMachineWinSets.Clear();
        this.allGiftItems.Clear();
        this.xpToLevelTable = new int[0];
    }
	
    /// <summary>
    /// Appends a new weapon built from the arguments. A tag already present is appended again as a
    /// second entry, and FindWeaponType then returns the earlier one.
    /// </summary>
    public void AddWeapon(string tag, string localisationKey, string buttonLocalisationKey, int coinPrice, int goldPrice, int starPrice, string iconName, string rowIconName, string weaponPrefab, string ingameWeaponName, int ingameWeaponCount, WeaponFrontendTransform inFrontendWeaponTransform, float purchaseXPBonus, WeaponStats stats, bool comingSoon, bool hidden, string purchaseAudioName, string equipAudioName, string buyAmmoAudioName, string effectTableName, string idleAnimName, string swrveID, string recommendedGearIcon, bool hiddenInShop)
    {
        this.EnsureWeaponTagUniqueness(tag);
        WeaponType weapon = new WeaponType();
        weapon.uniqueTag = tag;
        weapon.localisationKey = localisationKey;
        weapon.buttonLocalisationKey = buttonLocalisationKey;
        weapon.coinPrice = coinPrice;
        weapon.goldPrice = goldPrice;
        weapon.starPrice = starPrice;
        weapon.iconName = iconName;
        weapon.rowIconName = rowIconName;
        weapon.weaponPrefab = weaponPrefab;
        weapon.ingameWeaponPrefab = ingameWeaponName;
        weapon.ingameWeaponCount = ingameWeaponCount;
        weapon.frontendWeaponTransform = inFrontendWeaponTransform;
        weapon.purchaseXPBonus = purchaseXPBonus;
        weapon.stats = stats;
        weapon.comingSoon = comingSoon;
        weapon.hidden = hidden;
        // A fresh list, so AddWeaponUpgrade can append; the attachment and pattern lists come from
        // the field initialisers in WeaponShopItem.
        weapon.upgrades = new List<WeaponUpgrade>();
        weapon.purchaseAudioName = purchaseAudioName;
        weapon.equipAudioName = equipAudioName;
        weapon.buyAmmoAudioName = buyAmmoAudioName;
        weapon.effectTableName = effectTableName;
        weapon.idleAnimName = idleAnimName;
        weapon.swrveID = swrveID;
        weapon.recommendedGearIcon = recommendedGearIcon;
        weapon.hiddenInShop = hiddenInShop;
        this.allWeaponTypes.Add(weapon);
    }

    /// <summary>
    /// Appends to the first weapon whose tag matches exactly, case-sensitively; with no match the
    /// row is dropped. Getters use list position, not the level argument, so the first upgrade
    /// added becomes weapon level 1 for GetStats.
    /// </summary>
    public void AddWeaponUpgrade(string weaponTag, int level, string localisationKey, int coinPrice, int goldPrice, int starPrice, string rowIconName, string upgradePrefab, string ingameUpgradePrefab, WeaponFrontendTransform inFrontendWeaponTransform, float purchaseXPBonus, WeaponStats stats, bool comingSoon, string purchaseAudioName, string equipAudioName, string buyAmmoAudioName, string effectTableName, string idleAnimName, string swrveID, string recommendedGearIcon, bool hiddenInShop)
    {
        foreach (WeaponType weaponType in this.allWeaponTypes)
        {
            if (weaponType.uniqueTag == weaponTag)
            {
                WeaponUpgrade upgrade = new WeaponUpgrade();
                upgrade.level = level;
                upgrade.localisationKey = localisationKey;
                upgrade.coinPrice = coinPrice;
                upgrade.goldPrice = goldPrice;
                upgrade.starPrice = starPrice;
                upgrade.rowIconName = rowIconName;
                upgrade.upgradePrefab = upgradePrefab;
                upgrade.ingameUpgradePrefab = ingameUpgradePrefab;
                upgrade.frontendWeaponTransform = inFrontendWeaponTransform;
                upgrade.purchaseXPBonus = purchaseXPBonus;
                upgrade.stats = stats;
                upgrade.comingSoon = comingSoon;
                upgrade.purchaseAudioName = purchaseAudioName;
                upgrade.equipAudioName = equipAudioName;
                upgrade.buyAmmoAudioName = buyAmmoAudioName;
                upgrade.effectTableName = effectTableName;
                upgrade.idleAnimName = idleAnimName;
                upgrade.swrveID = swrveID;
                upgrade.recommendedGearIcon = recommendedGearIcon;
                upgrade.hiddenInShop = hiddenInShop;
                weaponType.upgrades.Add(upgrade);
                break;
            }
        }
    }

    /// <summary>
    /// Hidden rows are dropped first. Data level 0 or 1 goes to the base weapon's list and a higher
    /// level goes to the upgrade whose level field equals it; a missing weapon or upgrade drops the
    /// row. Weapon tags match case-sensitively here, unlike AddWeaponPattern.
    /// </summary>
    public void AddWeaponAttachment(string uniqueTag, string weaponTag, int level, string localisationKey,
        int coinPrice, int goldPrice, int starPrice,
        string iconName, string attachmentPrefab, float purchaseXPBonus, WeaponStats stats, bool comingSoon, bool hidden, string effectTableName, string swrveID, string recommendedGearIcon, bool hiddenInShop)
    {
        if (hidden)
        {
            return;
        }

        this.EnsureWeaponAttachmentTagUniqueness(uniqueTag);
        WeaponAttachment attachment = new WeaponAttachment(uniqueTag,
            localisationKey,
            coinPrice,
            goldPrice,
            starPrice,
            iconName,
            attachmentPrefab,
            purchaseXPBonus,
            comingSoon,
            hidden,
            effectTableName,
            stats,
            swrveID,
            recommendedGearIcon,
            hiddenInShop
            );

        foreach (WeaponType weaponType in this.allWeaponTypes)
        {
            if (weaponType.uniqueTag == weaponTag)
            {
                // Data level 1 means the base weapon here, while the WeaponType getters call the
                // base level 0.
                if (level > 1)
                {
                    foreach (WeaponUpgrade upgrade in weaponType.upgrades)
                    {
                        if (upgrade.level == level)
                        {
                            upgrade.attachments.Add(attachment);
                            return;
                        }
                    }
                }
                else
                {
                    weaponType.attachments.Add(attachment);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Appended as given; no lookup in this class reads value packs.
    /// </summary>
    public void AddValuePack(ValuePack pack)
    {
        allValuePacks.Add(pack);
    }

    /// <summary>
    /// Same placement rules as AddWeaponAttachment, but the weapon tag is compared
    /// case-insensitively through ToUpper, and no tag repeat check is called for patterns.
    /// </summary>
    public void AddWeaponPattern(string uniqueTag, string weaponTag, int level, string localisationKey,
        string buttonName, string buttonSprite, string skinNameInGame, string skinNameFrontend,
        int coinPrice, int goldPrice, int starPrice,
        float purchaseXPBonus,
        bool comingSoon, bool hidden, string swrveID)
    {
        if (hidden)
        {
            return;
        }

        WeaponPattern pattern = new WeaponPattern(uniqueTag, localisationKey, buttonName, buttonSprite, skinNameInGame, skinNameFrontend, coinPrice, goldPrice, starPrice, purchaseXPBonus, comingSoon, hidden, swrveID);

        string upperWeapTag = weaponTag.ToUpper();

        foreach (WeaponType weaponType in this.allWeaponTypes)
        {
            if (weaponType.uniqueTag.ToUpper() == upperWeapTag)
            {
                if (level > 1)
                {
                    foreach (WeaponUpgrade upgrade in weaponType.upgrades)
                    {
                        if (upgrade.level == level)
                        {
                            upgrade.patterns.Add(pattern);
                            return;
                        }
                    }
                }
                else
                {
                    weaponType.patterns.Add(pattern);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Gives each weapon a maxStats object starting from a copy of its base stats, so the base set
    /// is left unchanged. Base (5, 1, 60, 10) with one upgrade (7, 1, 45, 12) gives (7, 1, 45, 12);
    /// it should run after every upgrade is added.
    /// </summary>
    public void GenerateMaxWeaponStats()
    {
        foreach (WeaponType weaponType in this.allWeaponTypes)
        {
            WeaponStats maxStats = new WeaponStats(weaponType.stats);
            foreach (WeaponUpgrade upgrade in weaponType.upgrades)
            {
                maxStats.MaxAgainst(upgrade.stats);
            }
            weaponType.maxStats = maxStats;
        }
    }

    /// <summary>
    /// Needs the weapon to exist already, matched case-insensitively; otherwise the bundle is
    /// dropped. A second bundle for the same weapon replaces the first through SetWeaponBundle.
    /// </summary>
    public void AddWeaponBundle(string weaponTag, string localisationKey, string buttonLocalisationKey, int coinPrice, int goldPrice, int starPrice, string iconName, string rowIconName, string weaponPrefab, float purchaseXPBonus, bool comingSoon, bool hidden, string purchaseAudioName)
    {
        WeaponType weaponType;
        if (this.FindWeaponType(weaponTag, out weaponType))
        {
            WeaponBundle bundle = new WeaponBundle();
            bundle.weaponTag = weaponTag;
            bundle.localisationKey = localisationKey;
            bundle.buttonLocalisationKey = buttonLocalisationKey;
            bundle.coinPrice = coinPrice;
            bundle.goldPrice = goldPrice;
            bundle.starPrice = starPrice;
            bundle.iconName = iconName;
            bundle.rowIconName = rowIconName;
            bundle.weaponPrefab = weaponPrefab;
            bundle.purchaseXPBonus = purchaseXPBonus;
            bundle.comingSoon = comingSoon;
            bundle.hidden = hidden;
            bundle.purchaseAudioName = purchaseAudioName;
            weaponType.SetWeaponBundle(bundle);
        }
    }

    /// <summary>
    /// Appends to the list for gearType; any other gear type builds the item and then drops it. A
    /// tag already present in the list is appended again, and FindGearItem returns the first.
    /// </summary>
    public void AddGearItem(string itemTag, string partTag, string localisationKey, string iconName, string prefabName, string inGameMeshName, int coinPrice, int goldPrice, int starPrice, float attackPower, float defence, CustomisationPlayer.GearType gearType, int vanityTier, float purchaseXPBonus, bool comingSoon, bool hidden, string equipAnimName, string swrveID, int durability, int shieldProtection, int maxSlots, string[] defaultPerks, string recommendedGearIcon)
    {
        this.EnsureGearTagUniqueness(itemTag, gearType);
		
		GearItem item = new GearItem();
		item.uniqueTag = itemTag;
		item.partTag = partTag;
		item.localisationKey = localisationKey;
		item.iconName = iconName;
		item.prefabName = prefabName;
		item.inGameMeshName = inGameMeshName;
		item.coinPrice = coinPrice;
		item.goldPrice = goldPrice;
		item.starPrice = starPrice;
		item.attackPower = attackPower;
		item.defence = defence;
		item.vanityTier = vanityTier;
		item.purchaseXPBonus = purchaseXPBonus;
		item.comingSoon = comingSoon;
		item.hidden = hidden;
		item.equipAnimName = equipAnimName;
		item.swrveID = swrveID;
		item.durability = durability;
		item.shieldProtection = shieldProtection;
		item.gearType = gearType;
		item.maxSlots = maxSlots;
		item.defaultPerks = defaultPerks;
        item.recommendedGearIcon = recommendedGearIcon;
        
        if (gearType == CustomisationPlayer.GearType.Clothing)
        {
            this.allClothingItemTypes.Add(item);
        }
        else if (gearType == CustomisationPlayer.GearType.Accessories)
        {
            this.allAccessoryItemTypes.Add(item);
        }
        else if (gearType == CustomisationPlayer.GearType.Tattoos)
        {
            this.allTattooItemTypes.Add(item);
        }
    }

    /// <summary>
    /// Returns the existing group for the effect and ignores the icon and key passed in, which are
    /// used only when the group is first created, so the first consumable added for an effect sets
    /// its group's button.
    /// </summary>
    private ConsumableGroup FindCreateConsumableGroup(ConsumedEffect effect, string buttonIconName, string buttonLocalisationKey)
    {
        foreach (ConsumableGroup group in this.allConsumableGroups)
        {
            if (group.effect == effect)
            {
                return group;
            }
        }

        ConsumableGroup retVal = new ConsumableGroup(effect, buttonIconName, buttonLocalisationKey);
        this.allConsumableGroups.Add(retVal);
        return retVal;
    }

    /// <summary>
    /// Hidden rows return before the group is looked up, so an effect whose rows are all hidden
    /// gets no group at all and is absent from every filter below.
    /// </summary>
    public void AddConsumable(
        ConsumedEffect effect,
        string localisationKey, string buttonLocalisationKey,
        string slot, string iconName, string hudIconName,
        string weaponName,
        int coinPrice, int goldPrice, int starPrice,
        float multiplierValue, int extraAmmo, int modifierValue, int lifetimeFloors, float lifetimeMinutes,
        float purchaseXPBonus,
        bool comingSoon, bool hidden, string[] shopTags, string[] modeTags, bool fromVendingMachine, int lifetimeWaves,
        float itemBagChance_Tier1, float itemBagChance_Tier2, float itemBagChance_Tier3,
        string purchaseAudio, string swrveID)
    {
        if (hidden)
        {
            return;
        }

        // The group is chosen by the effect argument, not by the slot string, so slot and effect
        // are kept as the caller passed them.
        ConsumableGroup group = this.FindCreateConsumableGroup(effect, iconName, buttonLocalisationKey);

        ConsumableType type = new ConsumableType();
        // The counter moves for every kept row, even those with a swrveID: rows with swrveID "A",
        // empty and empty get tags "A", "2" and "3". Only string.Empty triggers the fallback, not
        // null.
        this.ConsumableInt++;
        type.uniqueTag = swrveID;
        if(type.uniqueTag == string.Empty)
        {
            type.uniqueTag = this.ConsumableInt.ToString();
        }

        type.localisationKey = localisationKey;
        type.slot = slot;
        type.hudIconName = hudIconName;
        type.coinPrice = coinPrice;
        type.goldPrice = goldPrice;
        type.starPrice = starPrice;
        type.multiplierValue = multiplierValue;
        type.extraAmmo = extraAmmo;
        type.weaponName = weaponName;
        type.modifierValue = modifierValue;
        type.lifetimeFloors = lifetimeFloors;
        type.lifetimeMinutes = lifetimeMinutes;
        type.purchaseXPBonus = purchaseXPBonus;
        type.purchaseAudio = purchaseAudio;
        type.comingSoon = comingSoon;
        type.shopTags = shopTags;
        type.modeTags = modeTags;
        type.fromVendingMachine = fromVendingMachine;
        type.lifetimeWaves = lifetimeWaves;
        type.itemBagChance_Tier1 = itemBagChance_Tier1;
        type.itemBagChance_Tier2 = itemBagChance_Tier2;
        type.itemBagChance_Tier3 = itemBagChance_Tier3;
        type.swrveID = swrveID;
        group.consumables.Add(type);
    }

    /// <summary>
    /// Sets the shared base amounts that CalculateFloorBounty and CalculateStarBounty scale by each
    /// floor's multipliers; a later call overwrites all five.
    /// </summary>
    public void AddRewardsBase(int bountyBase, int zeroStarBase, int oneStarBase, int twoStarBase, int threeStarBase)
    {
        FloorRewardsData.RewardsBaseDatas.Bounty = bountyBase;
        FloorRewardsData.RewardsBaseDatas.ZeroStar = zeroStarBase;
        FloorRewardsData.RewardsBaseDatas.OneStar = oneStarBase;
        FloorRewardsData.RewardsBaseDatas.TwoStar = twoStarBase;
        FloorRewardsData.RewardsBaseDatas.ThreeStar = threeStarBase;
    }

    /// <summary>
    /// Stores one floor in the district, tower, floor tree, creating the district or tower when
    /// missing. A positive district or tower gold replaces the stored value and zero or less keeps
    /// it. Floors are appended without checking for an existing floor number.
    /// </summary>
    public bool AddFloorReward(int districtNumber, int towerNumber, int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int districtCompleteGold, int towerCompleteGold, int bossCompleteGold, int failureDivisor, int replayDivisor)
    {
        foreach (FloorRewards.TowerLookupData districtData in FloorRewardsData.AllFloorRewardDatas)
        {
            if (districtData.DistrictNumber == districtNumber)
            {
                // Rows of one district may repeat the district gold or leave it at 0; only a
                // positive value changes what is stored.
                if (districtCompleteGold > 0)
                    districtData.CompleteGold = districtCompleteGold;

                foreach (FloorRewards.FloorLookupData towerData in districtData.TowerData)
                {
                    if (towerData.TowerNumber == towerNumber)
                    {
                        if (towerCompleteGold > 0)
                            towerData.CompleteGold = towerCompleteGold;

                        FloorRewards.FloorRewardData newData;
                        if (AddFloorRewardData(floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, bossCompleteGold, failureDivisor, replayDivisor, out newData))
                        {
                            towerData.FloorData.Add(newData);
                            return true;
                        }
                    }
                }

                // Reached when no tower in this district has the number, so a new tower holding
                // this floor is added to the district.
                FloorRewards.FloorLookupData tData;
                if (AddTowerRewardData(towerNumber, floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, towerCompleteGold, bossCompleteGold, failureDivisor, replayDivisor, out tData))
                {
                    districtData.TowerData.Add(tData);
                    return true;
                }
            }
        }

        // Reached when no district has the number; the new district holds one new tower holding
        // this floor.
        FloorRewards.TowerLookupData dData;
        if (AddDistrictRewardData(districtNumber, towerNumber, floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, districtCompleteGold, towerCompleteGold, bossCompleteGold, failureDivisor, replayDivisor, out dData))
        {
            FloorRewardsData.AllFloorRewardDatas.Add(dData);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a new district node holding a new tower node holding the floor; nothing is added to
    /// FloorRewardsData here, the caller does that.
    /// </summary>
    private bool AddDistrictRewardData(int districtNumber, int towerNumber, int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int districtCompleteGold, int towerCompleteGold, int bossCompleteGold, int failureDivisor, int replayDivisor, out FloorRewards.TowerLookupData districtData)
    {
        FloorRewards.FloorLookupData towerData;
        if (AddTowerRewardData(towerNumber, floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, towerCompleteGold, bossCompleteGold, failureDivisor, replayDivisor, out towerData))
        {
            districtData = new FloorRewards.TowerLookupData();
            districtData.DistrictNumber = districtNumber;
            districtData.CompleteGold = districtCompleteGold;
            districtData.TowerData = new List<FloorRewards.FloorLookupData>();
            districtData.TowerData.Add(towerData);
            return districtData != null ? true : false;
        }

        districtData = null;
        return false;
    }

    /// <summary>
    /// Builds a new tower node holding one floor; the caller attaches it to a district.
    /// </summary>
    private bool AddTowerRewardData(int towerNumber, int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int towerCompleteGold, int bossCompleteGold, int failureDivisor, int replayDivisor, out FloorRewards.FloorLookupData towerData)
    {
        FloorRewards.FloorRewardData floorRewardData;
        if (AddFloorRewardData(floorNumber, cashMultiplier, zeroStarMultiplier, oneStarMultiplier, twoStarMultiplier, threeStarMultiplier, bossCompleteGold, failureDivisor, replayDivisor, out floorRewardData))
        {
            towerData = new FloorRewards.FloorLookupData();
            towerData.TowerNumber = towerNumber;
            towerData.CompleteGold = towerCompleteGold;
            towerData.FloorData = new List<FloorRewards.FloorRewardData>();
            towerData.FloorData.Add(floorRewardData);
            return towerData != null ? true : false;
        }

        towerData = null;
        return false;
    }

    /// <summary>
    /// Copies the row's multipliers and divisors into a new floor record; the divisors are later
    /// used as float divisors by the bounty and modifier lookups.
    /// </summary>
    private bool AddFloorRewardData(int floorNumber, float cashMultiplier, float zeroStarMultiplier, float oneStarMultiplier, float twoStarMultiplier, float threeStarMultiplier, int bossCompleteGold, int failureDivisor, int replayDivisor, out FloorRewards.FloorRewardData floorRewardData)
    {
        floorRewardData = new FloorRewards.FloorRewardData();
        floorRewardData.FloorNumber = floorNumber;
        floorRewardData.CashMultiplier = cashMultiplier;
        floorRewardData.ZeroStarCashMultiplier = zeroStarMultiplier;
        floorRewardData.OneStarCashMultiplier = oneStarMultiplier;
        floorRewardData.TwoStarCashMultiplier = twoStarMultiplier;
        floorRewardData.ThreeStarCashMultiplier = threeStarMultiplier;
        floorRewardData.BossCompleteGold = bossCompleteGold;
        floorRewardData.FailureDivisor = failureDivisor;
        floorRewardData.ReplayDivisor = replayDivisor;
        return floorRewardData != null ? true : false;
    }

	/// <summary>
	/// Appended without a duplicate check; GetTattooMoneyBonus uses the first row that matches a
	/// tier.
	/// </summary>
	public void AddItemReward(VanityType vanity, int tierNumber, int bonusCoin)
    {
        ItemRewardData entry = new ItemRewardData();
        entry.vanity = vanity;
        entry.tierNumber = tierNumber;
        entry.bonusCoin = bonusCoin;
        this.allItemRewardDatas.Add(entry);
    }

    /// <summary>
    /// Finds or creates the district and tower nodes, then adds the floor unless its number is
    /// already present, in which case the first row for that floor wins and this one is ignored.
    /// </summary>
    public void AddFloorRating(int districtNum, int towerNum, int floorNum, int greatScoreCutoff, float greatTimeCutoff, int floorCompleteXP, int legacyGreatScoreCutoff, int legacyAverageScoreCutoff, int legacyBadScoreCutoff)
    {
        DistrictRatingData districtRatingData = null;
        foreach (DistrictRatingData existingDistrict in this.allDistrictRatingDatas)
        {
            if (existingDistrict.districtNumber == districtNum)
            {
                districtRatingData = existingDistrict;
                break;
            }
        }
        if (districtRatingData == null)
        {
            districtRatingData = new DistrictRatingData();
            districtRatingData.districtNumber = districtNum;
            this.allDistrictRatingDatas.Add(districtRatingData);
        }

        TowerRatingData towerRatingData = null;
        foreach (TowerRatingData existingTower in districtRatingData.towerRatingDatas)
        {
            if (existingTower.towerNumber == towerNum)
            {
                towerRatingData = existingTower;
                break;
            }
        }
        if (towerRatingData == null)
        {
            towerRatingData = new TowerRatingData();
            towerRatingData.towerNumber = towerNum;
            districtRatingData.towerRatingDatas.Add(towerRatingData);
        }

        // The early return comes after the district and tower nodes were created, so a duplicate
        // floor row still leaves those nodes in place.
        foreach (FloorRatingData existingFloor in towerRatingData.floorRatingDatas)
        {
            if (existingFloor.floorNumber == floorNum)
            {
                return;
            }
        }
        // The cast truncates toward zero: with greatScoreCutoff 1000, medium 25 and low 10 percent
        // give 250 and 100, and 999 at 25 percent gives 249.75, stored as 249.
        int mediumScoreCutoff = (int)((float)greatScoreCutoff * (this.mediumScoreThresholdPercent / 100f));
        int lowScoreCutoff = (int)((float)greatScoreCutoff * (this.lowScoreThresholdPercent / 100f));
        FloorRatingData floorRatingData = new FloorRatingData();
        floorRatingData.floorNumber = floorNum;
        floorRatingData.greatScoreCutoff = greatScoreCutoff;
        floorRatingData.mediumScoreCutoff = mediumScoreCutoff;
        floorRatingData.lowScoreCutoff = lowScoreCutoff;
        floorRatingData.greatTimeCutoff = greatTimeCutoff;
        floorRatingData.floorCompleteXP = floorCompleteXP;
        floorRatingData.legacyGreatScoreCutoff = legacyGreatScoreCutoff;
        floorRatingData.legacyAverageScoreCutoff = legacyAverageScoreCutoff;
        floorRatingData.legacyBadScoreCutoff = legacyBadScoreCutoff;
        towerRatingData.floorRatingDatas.Add(floorRatingData);
    }

    /// <summary>
    /// Stores the caller's array itself, so later changes to it show through.
    /// </summary>
    public void AddLevelXPConversion(int[] table)
    {
        this.xpToLevelTable = table;
    }

    /// <summary>
    /// Finds the entry for this skill type and level, taking the last match, or creates it with
    /// this row's swrveID. A part number already in that entry is ignored, so the first row for
    /// each part wins.
    /// </summary>
    public void AddDojoItem(bool isAttack, int skillLevel, int skillProportion, int coinPrice, int goldPrice, float propMultiplier, float ratioUIBar, string swrveID, int displayValue)
    {
        DojoSkillData.SkillType skillType = isAttack ? DojoSkillData.SkillType.Attack : DojoSkillData.SkillType.Defense;

        DojoSkillData skillData = null;
        foreach (DojoSkillData acData in this.allDojoSkillDatas)
        {
            if (acData.skillLevel == skillLevel && acData.skillType == skillType)
            {
                skillData = acData;
            }
        }
        if (skillData == null)
        {
            skillData = new DojoSkillData();
            skillData.skillLevel = skillLevel;
            skillData.skillType = skillType;
            skillData.swrveID = swrveID;
            this.allDojoSkillDatas.Add(skillData);
        }

        foreach (DojoSkillProp prop in skillData.proportions)
        {
            if (prop.skillPart == skillProportion)
            {
                return;
            }
        }

        DojoSkillProp addProp = new DojoSkillProp();
        addProp.skillPart = skillProportion;
        addProp.coinPrice = coinPrice;
        addProp.goldPrice = goldPrice;
        addProp.multiplier = propMultiplier;
        addProp.ratioUIBar = ratioUIBar;
        addProp.swrveID = swrveID;
        // uniqueID repeats swrveID; FindDojoItemMultiplier, FindDojoItemDisplayValue and
        // AddRecommendedGear find props by it.
        addProp.uniqueID = swrveID;
        addProp.displayValue = displayValue;
        skillData.proportions.Add(addProp);
    }

    /// <summary>
    /// Sorts each level's parts by part number, then the levels by skill type and level number, so
    /// later code can walk each skill in ascending order.
    /// </summary>
    public void FinaliseDojoItems()
    {
        foreach (DojoSkillData skill in this.allDojoSkillDatas)
        {
            skill.proportions.Sort((x, y) => x.skillPart.CompareTo(y.skillPart));
        }

        // Type first by enum value, then level: entries (Defense 1, Attack 2, Attack 1) become
        // Attack 1, Attack 2, Defense 1.
        allDojoSkillDatas.Sort((x, y) => x.skillType.CompareTo(y.skillType) == 0 ? x.skillLevel.CompareTo(y.skillLevel) : x.skillType.CompareTo(y.skillType));

        if (allDojoSkillDatas.Count > 0)
        {
            DojoSkillData.SkillType curSkillType = allDojoSkillDatas[0].skillType;
            int lvl = 0;
            foreach (DojoSkillData skill in this.allDojoSkillDatas)
            {
                if (skill.skillType != curSkillType)
                {
                    curSkillType = skill.skillType;
                    lvl = 0;
                }
                if (lvl + 1 == skill.skillLevel)
                {
                    lvl = skill.skillLevel;

                    // Level 1 expects parts numbered from 1 and other levels parts numbered from
                    // 0; a gap in the parts or a level out of sequence ends the walk.
                    int proportion = lvl == 1 ? 0 : -1;

                    foreach (DojoSkillProp prop in skill.proportions)
                    {
                        if (prop.skillPart == proportion + 1)
                        {
                            proportion = prop.skillPart;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Rows with an empty description key are dropped, though the item fields are filled first. The
    /// reward is taken from the first non-zero or non-empty of bonusMultiplier, cash, gold and
    /// item, in that order: cash 100 with gold 5 gives a Cash reward of 100.
    /// </summary>
    public void AddChallengeItem(string name, string reference, string descriptionLocalisationKey, bool used, int order, string category, int successesRequired, int timeLimit, string acceptTypes, string negateTypes, string specificTags, string allowedAttacks, string negateAttacks, int bonusMultiplier, int cash, int gold, string item)
    {
        ChallengeItem addItem = new ChallengeItem();
        ChallengeReward addReward = new ChallengeReward();
        ChallengeDefinition addDefinition = new ChallengeDefinition();

        addItem.Name = name;
        addItem.Reference = reference;
        addItem.DescriptionLocalisationKey = descriptionLocalisationKey;
        addItem.Used = used;
        addItem.Order = order;
        addItem.Category = category;

        // Compared with string.Empty only, so a null key passes this check and the row is kept.
        if (descriptionLocalisationKey == string.Empty)
        {
            return;
        }

        addDefinition.successesRequired = successesRequired;
        addDefinition.timeLimit = timeLimit;
        addDefinition.acceptTypes = acceptTypes;
        addDefinition.acceptAttacks = allowedAttacks;
        addDefinition.specificTags = specificTags;

        addDefinition.negateTypes = negateTypes;
        addDefinition.negateAttacks = negateAttacks;

        // Reward arguments after the first one set are ignored, so one row carries one reward.
        if (bonusMultiplier != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.BonusMultiplier,
                rewardValue = bonusMultiplier
            };
        }
        else if (cash != 0)
        {
            ChallengeReward cashReward = new ChallengeReward();
            cashReward.type = ChallengeReward.RewardType.Cash;
            cashReward.rewardValue = cash;
            addReward = cashReward;
        }
        else if (gold != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Gold,
                rewardValue = gold
            };
        }
        else if (item != string.Empty)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Equipment,
                perkName = item
            };
        }

        addItem.reward = addReward;
        addItem.definition = addDefinition;

        this.allChallengeItems.Add(addItem);
    }

    
    /// <summary>
    /// Same filter and reward order as AddChallengeItem, with points checked last, so points count
    /// only when the other four reward arguments are zero or empty. Results go to
    /// allObjectiveItems, which Start indexes by Reference.
    /// </summary>
    public void AddObjectiveItem(string name, string reference, string descriptionLocalisationKey, bool used, int order, string category, int successesRequired, int timeLimit, string acceptTypes, string negateTypes, string specificTags, string allowedAttacks, string negateAttacks, int bonusMultiplier, int cash, int gold, string item, int points)
    {
        ChallengeItem addItem = new ChallengeItem();
        ChallengeReward addReward = new ChallengeReward();
        ChallengeDefinition addDefinition = new ChallengeDefinition();

        addItem.Name = name;
        addItem.Reference = reference;
        addItem.DescriptionLocalisationKey = descriptionLocalisationKey;
        addItem.Used = used;
        addItem.Order = order;
        addItem.Category = category;

        if (descriptionLocalisationKey == string.Empty)
        {
            return;
        }

        addDefinition.successesRequired = successesRequired;
        addDefinition.timeLimit = timeLimit;
        addDefinition.acceptTypes = acceptTypes;
        addDefinition.acceptAttacks = allowedAttacks;
        addDefinition.specificTags = specificTags;

        addDefinition.negateTypes = negateTypes;
        addDefinition.negateAttacks = negateAttacks;

        if (bonusMultiplier != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.BonusMultiplier,
                rewardValue = bonusMultiplier
            };
        }
        else if (cash != 0)
        {
            ChallengeReward cashReward = new ChallengeReward();
            cashReward.type = ChallengeReward.RewardType.Cash;
            cashReward.rewardValue = cash;
            addReward = cashReward;
        }
        else if (gold != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Gold,
                rewardValue = gold
            };
        }
        else if (item != string.Empty)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Equipment,
                perkName = item
            };
        }
        else if (points != 0)
        {
            // Points rewards exist only for objectives and achievements; AddChallengeItem has no
            // points argument.
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Points,
                rewardValue = points
            };
        }

        addItem.reward = addReward;
        addItem.definition = addDefinition;

        this.allObjectiveItems.Add(addItem);
    }

    /// <summary>
    /// Same rules as AddObjectiveItem, including the points reward, but items go to
    /// allAchievementItems, which nothing here indexes.
    /// </summary>
    public void AddAchievementItem(string name, string reference, string descriptionLocalisationKey, bool used, int order, string category, int successesRequired, int timeLimit, string acceptTypes, string negateTypes, string specificTags, string allowedAttacks, string negateAttacks, int bonusMultiplier, int cash, int gold, string item, int points)
    {
        ChallengeItem addItem = new ChallengeItem();
        ChallengeReward addReward = new ChallengeReward();
        ChallengeDefinition addDefinition = new ChallengeDefinition();

        addItem.Name = name;
        addItem.Reference = reference;
        addItem.DescriptionLocalisationKey = descriptionLocalisationKey;
        addItem.Used = used;
        addItem.Order = order;
        addItem.Category = category;

        if (descriptionLocalisationKey == string.Empty)
        {
            return;
        }

        addDefinition.successesRequired = successesRequired;
        addDefinition.timeLimit = timeLimit;
        addDefinition.acceptTypes = acceptTypes;
        addDefinition.acceptAttacks = allowedAttacks;
        addDefinition.specificTags = specificTags;

        addDefinition.negateTypes = negateTypes;
        addDefinition.negateAttacks = negateAttacks;

        if (bonusMultiplier != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.BonusMultiplier,
                rewardValue = bonusMultiplier
            };
        }
        else if (cash != 0)
        {
            ChallengeReward cashReward = new ChallengeReward();
            cashReward.type = ChallengeReward.RewardType.Cash;
            cashReward.rewardValue = cash;
            addReward = cashReward;
        }
        else if (gold != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Gold,
                rewardValue = gold
            };
        }
        else if (item != string.Empty)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Equipment,
                perkName = item
            };
        }
        else if (points != 0)
        {
            addReward = new ChallengeReward
            {
                type = ChallengeReward.RewardType.Points,
                rewardValue = points
            };
        }

        addItem.reward = addReward;
        addItem.definition = addDefinition;

        this.allAchievementItems.Add(addItem);
    }

    /// <summary>
    /// Appended as given, with no duplicate check on id; hidden combos are kept, unlike hidden
    /// attachments, patterns and consumables.
    /// </summary>
    public void AddComboDefinition(int id, string name, string fancyNameLocalisationKey, string follows, string rewardType, int rewardAmount, string[] attackTags, string[] attackFacings, bool hidden)
    {
        ComboDefinition def = new ComboDefinition();
        def.id = id;
        def.name = name;
        def.fancyNameLocalisationKey = fancyNameLocalisationKey;
        def.follows = follows;
        def.rewardType = rewardType;
        def.rewardAmount = rewardAmount;
        def.attackTags = attackTags;
        def.attackFacings = attackFacings;
        def.hidden = hidden;

        this.allComboDefinitions.Add(def);
    }

    /// <summary>
    /// Appended without merging, so a floor may end up with several entries.
    /// </summary>
    public void AddLevelObjectiveItem(int district, int tower, int floor, string[] objectiveReferences)
    {
        LevelObjectiveItem addItem = new LevelObjectiveItem();
        addItem.district = district;
        addItem.tower = tower;
        addItem.floor = floor;
        addItem.objectiveReferences = objectiveReferences;

        this.allLevelObjectiveItems.Add(addItem);
    }

    /// <summary>
    /// Duplicates are appended; GetStarRequirementForTower returns the first district and tower
    /// match.
    /// </summary>
    public void AddStarUnlockData(int district, int tower, int starsRequired)
    {
        StarUnlockData data = new StarUnlockData();
        data.district = district;
        data.tower = tower;
        data.starsRequired = starsRequired;

        this.allStarUnlockDatas.Add(data);
    }

    /// <summary>
    /// Rows added after Awake miss the A/B revive modifier, which Awake applies only to rows
    /// present at that time.
    /// </summary>
    public void AddRevivePriceItem(int numPurchased, int price, string swrveID)
    {
        RevivePriceItem data = new RevivePriceItem();
        data.numPurchased = numPurchased;
        data.price = price;
        data.swrveID = swrveID;

        this.allRevivePriceItems.Add(data);
    }

    /// <summary>
    /// Only coinPrice is set among the prices, so goldPrice and starPrice stay 0; see AmmoItem for
    /// the letter-case rule on weaponName.
    /// </summary>
    public void AddAmmoItem(string weaponName, int level, int coinPrice, int extraAmmo, string swrveID)
    {
        AmmoItem data = new AmmoItem();
        data.weaponName = weaponName;
        data.level = level;
        data.coinPrice = coinPrice;
        data.extraAmmo = extraAmmo;
        data.swrveID = swrveID;

        this.allAmmoItems.Add(data);
    }

    /// <summary>
    /// Appended as given; no lookup in this class reads these entries.
    /// </summary>
    public void AddEnemyIntroItem(string nameLocalisationKey, string descriptionLocalisationKey, string portraitPath, string outlinePath, int district, int tower, int floor, bool endless, string enemyParamsToMatch)
    {
        EnemyIntroItem data = new EnemyIntroItem();
        data.nameLocalisationKey = nameLocalisationKey;
        data.descriptionLocalisationKey = descriptionLocalisationKey;
        data.portraitPath = portraitPath;
        data.outlinePath = outlinePath;
        data.district = district;
        data.tower = tower;
        data.floor = floor;
        data.endless = endless;
        data.enemyParamsToMatch = enemyParamsToMatch;

        this.allEnemyIntroItems.Add(data);
    }

    /// <summary>
    /// Appended as given; this list is the one Start passes to ScoreManager.
    /// </summary>
    public void AddEnemyLoot(string enemyType, int dropRate, int cashChance, int itemChance, int baseCashAmount, bool itemEndlessModeOnly)
    {
        EnemyLoot data = new EnemyLoot();
        data.enemyType = enemyType;
        data.dropRate = dropRate;
        data.cashChance = cashChance;
        data.itemChance = itemChance;
        data.baseCashAmount = baseCashAmount;
        data.itemEndlessModeOnly = itemEndlessModeOnly;

        this.allEnemyLootTypes.Add(data);
    }

    /// <summary>
    /// Stores the array itself; each set is appended without merging.
    /// </summary>
    public void AddSlotMachineProbabilitySet(SlotReelDistribution[] distributions)
    {
        SlotMachineProbabilitySet data = new SlotMachineProbabilitySet();
        data.distributions = distributions;

        this.allSlotMachineProbabilitySets.Add(data);
    }

    /// <summary>
    /// Finds or creates the district and tower nodes and ignores a floor already present. Dojo
    /// values, the weapon and the vest are looked up at this moment, so dojo items, weapons with
    /// their attachments, and clothing should be added before this runs.
    /// </summary>
    public void AddRecommendedGear(int districtIndex, int towerIndex, int floorIndex, string attackPowerID, string defensePowerID, string weaponID, int weaponLevel, string[] attachmentIDs, string vestID)
    {
        DistrictRecommendedGear districtData = null;
        foreach (DistrictRecommendedGear data in this.allRecommendedGearTypes)
        {
            if (data.district == districtIndex)
            {
                districtData = data;
                break;
            }
        }
        if (districtData == null)
        {
            districtData = new DistrictRecommendedGear();
            districtData.district = districtIndex;
            this.allRecommendedGearTypes.Add(districtData);
        }

        TowerRecommendedGear towerData = null;
        foreach (TowerRecommendedGear data in districtData.towerGears)
        {
            if (data.tower == towerIndex)
            {
                towerData = data;
                break;
            }
        }
        if (towerData == null)
        {
            towerData = new TowerRecommendedGear();
            towerData.tower = towerIndex;
            districtData.towerGears.Add(towerData);
        }

        foreach (RecommendedGear data in towerData.floorGears)
        {
            if (data.floor == floorIndex)
            {
                return;
            }
        }
        RecommendedGear recommendedData = new RecommendedGear();
        
        recommendedData.attackPowerID = attackPowerID;
        // A dojo ID that no prop has gives 0 for both the power and the display value.
        recommendedData.attackPower = this.FindDojoItemMultiplier(attackPowerID);
        recommendedData.attackDisplayValue = this.FindDojoItemDisplayValue(attackPowerID);
        recommendedData.defensePowerID = defensePowerID;
        recommendedData.defensePower = this.FindDojoItemMultiplier(defensePowerID);
        recommendedData.defenseDisplayValue = this.FindDojoItemDisplayValue(defensePowerID);
        recommendedData.weaponID = weaponID;
        recommendedData.weaponLevel = weaponLevel;
        WeaponType weaponForID;
        // The weapon match is case-insensitive here; when it fails, every weapon field except
        // weaponID and weaponLevel stays unset.
        if (FindWeaponType(weaponID, out weaponForID))
        {
            // This passes weaponLevel - 1 on to GetStats, which also takes 0 as the base and
            // indexes upgrades[level-1]. So recommended level 1 means the base weapon and level 2
            // means the first upgrade. A level of 0 leaves the level-dependent fields unset.
            recommendedData.weaponIconName = weaponForID.recommendedGearIcon;
            if (weaponLevel > 0)
            {
                recommendedData.weaponFirepower = weaponForID.GetStats(weaponLevel - 1).firePower;
                recommendedData.weaponLocalizationKey = weaponForID.GetLocalisationKey(weaponID, weaponLevel - 1);
                recommendedData.weaponSwrveID = weaponForID.GetSwrveID(weaponID, weaponLevel - 1);
            }
        }

        recommendedData.attachmentIDs = attachmentIDs;
        // The arrays are allocated whenever attachmentIDs is not null, even if they are never
        // filled below.
        if (attachmentIDs != null)
        {
            recommendedData.attachmentIconNames = new string[recommendedData.attachmentIDs.Length];
            recommendedData.attachmentLocalizationKeys = new string[recommendedData.attachmentIDs.Length];
            recommendedData.attachmentSwrveIDs = new string[recommendedData.attachmentIDs.Length];
            for (int i = 0; i < attachmentIDs.Length; ++i)
            {
                // With no weapon ID or a level of 0 the loop stops at once, so all three arrays
                // stay full of nulls.
                if (weaponID == string.Empty || weaponLevel == 0)
                    break;
                WeaponAttachment curAttachment;
                // Uses the same one-step level shift as the weapon fields above; an attachment not
                // found leaves that index null.
                FindAttachment(weaponID, weaponLevel - 1, attachmentIDs[i], out curAttachment);
                if (curAttachment != null)
                {
                    recommendedData.attachmentIconNames[i] = curAttachment.recommendedGearIcon;
                    recommendedData.attachmentLocalizationKeys[i] = curAttachment.localisationKey;
                    recommendedData.attachmentSwrveIDs[i] = curAttachment.swrveID;
                }
            }
        }

        recommendedData.vestID = vestID;
        GearItem vestForID;
        // Vests are looked up among clothing only, with a case-sensitive tag match.
        if (FindGearItem(CustomisationPlayer.GearType.Clothing, vestID, out vestForID))
        {
            recommendedData.vestIconName = vestForID.recommendedGearIcon;
            recommendedData.vestLocalizationKey = vestForID.localisationKey;
            recommendedData.vestSwrveID = vestForID.swrveID;
        }

        recommendedData.floor = floorIndex;
        towerData.floorGears.Add(recommendedData);
    }

    /// <summary>
    /// One gift entry, reached by list position through GetGiftByIndex.
    /// </summary>
    [System.Serializable]
    public class GiftItem
    {
        public string swrveID;
        public GiftCategory category;
        public string specificID;
        public int amount;
        public string icon;
    }
	
	[UnityEngine.SerializeField]
	public List<GiftItem> allGiftItems = new List<GiftItem>();

    /// <summary>
    /// Category strings are matched exactly; any other value leaves category at its default Cash
    /// with amount 0, and the gift is still appended with its icon.
    /// </summary>
    public void AddGiftItem(string swrveID, string category, string specificID, int amount, string iconName)
    {
        GiftItem data = new GiftItem();
        data.swrveID = swrveID;
        if (category == "Perk")
        {
            data.category = GiftCategory.Perk;
            data.specificID = specificID;
        }
        else if (category == "Gold")
        {
            data.category = GiftCategory.Gold;
            data.amount = amount;
        }
        else if (category == "Cash")
        {
            data.category = GiftCategory.Cash;
            data.amount = amount;
        }
        data.icon = iconName;
        this.allGiftItems.Add(data);
    }

    /// <summary>
    /// The first weapon added is the default; string.Empty when none has been added.
    /// </summary>
    public string GetDefaultWeaponTypeName()
    {
        if (this.allWeaponTypes.Count > 0)
        {
            return this.allWeaponTypes[0].uniqueTag;
        }
        return string.Empty;
    }

    /// <summary>
    /// Case-insensitive through ToUpper on both sides, and the first match wins; a null uniqueTag
    /// throws at the ToUpper call.
    /// </summary>
    public bool FindWeaponType(string uniqueTag, out WeaponType weaponType)
    {
        string upCaseUniqueTag = uniqueTag.ToUpper();
        foreach (WeaponType currentType in this.allWeaponTypes)
        {
            if (currentType.uniqueTag.ToUpper() == upCaseUniqueTag)
            {
                weaponType = currentType;
                return true;
            }
        }

        weaponType = null;
        return false;
    }

    /// <summary>
    /// Level 0 searches the base weapon's attachments and level N searches upgrades[N - 1]; the
    /// weapon match is case-insensitive and the attachment match case-sensitive.
    /// </summary>
    public bool FindAttachment(string weaponName, int level, string attachmentID, out WeaponAttachment attachment)
    {
        WeaponType weapType;
        List<WeaponAttachment> attachments = null;
        attachment = null;

        FindWeaponType(weaponName, out weapType);

        if (level == 0)
        {
            attachments = weapType.attachments;
        }
        else
        {
            attachments = weapType.upgrades[level - 1].attachments;
        }

        if (attachments != null)
        {
            foreach (WeaponAttachment childAttachment in attachments)
            {
                if (childAttachment.uniqueTag == attachmentID)
                {
                    attachment = childAttachment;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Compares the stored weaponName exactly with the upper-cased tag and the level exactly; the
    /// first match wins.
    /// </summary>
    public bool FindAmmoType(string uniqueTag, int level, out AmmoItem ammoItem)
    {
        string upCaseUniqueTag = uniqueTag.ToUpper();
        foreach (AmmoItem currentItem in this.allAmmoItems)
        {
            if (currentItem.weaponName == upCaseUniqueTag &&
                    currentItem.level == level)
            {
                ammoItem = currentItem;
                return true;
            }
        }

        ammoItem = null;
        return false;
    }

    /// <summary>
    /// Returns true whenever the weapon exists, even with no bundle, in which case bundleType is
    /// null; the weapon tag match here is case-sensitive.
    /// </summary>
    public bool FindWeaponBundle(string weaponName, out WeaponBundle bundleType)
    {
        foreach (WeaponType weaponType in this.allWeaponTypes)
        {
            if (weaponType.uniqueTag == weaponName)
            {
                bundleType = weaponType.GetWeaponBundle();
                return true;
            }
        }

        bundleType = null;
        return false;
    }

    /// <summary>
    /// Reports the first group's effect; with no groups it gives Stamina and false, so the bool
    /// must be checked.
    /// </summary>
    public bool GetDefaultConsumables(out ConsumedEffect consumableEffect)
    {
        if (this.allConsumableGroups.Count > 0)
        {
            consumableEffect = this.allConsumableGroups[0].effect;
            return true;
        }
        consumableEffect = ConsumedEffect.Stamina;
        return false;
    }

    /// <summary>
    /// First group with that effect; groups made by FindCreateConsumableGroup are unique per
    /// effect.
    /// </summary>
    public bool FindConsumableGroup(out ConsumableGroup consumableGroup, ConsumedEffect consumedEffect)
    {
        foreach (ConsumableGroup currentGroup in this.allConsumableGroups)
        {
            if (currentGroup.effect == consumedEffect)
            {
                consumableGroup = currentGroup;
                return true;
            }
        }

        consumableGroup = null;
        return false;
    }

    /// <summary>
    /// Builds new groups holding only OneShot-tagged items, skips the Ammo group entirely, and
    /// leaves out groups that end up empty. The ConsumableType objects inside are the catalogue's
    /// own.
    /// </summary>
    public List<ConsumableGroup> FindAllOneShotConsumables()
    {
        List<ConsumableGroup> retVal = new List<ConsumableGroup>();
        foreach (ConsumableGroup allGroup in this.allConsumableGroups)
        {
            if (allGroup.effect == ConsumedEffect.Ammo)
            {
                continue;
            }

            ConsumableGroup returnedGroup = new ConsumableGroup(allGroup.effect, allGroup.buttonIconName, allGroup.buttonLocalisationKey);
            foreach (ConsumableType type in allGroup.consumables)
            {
                if (type.IsAvailableForShop(ConsumableType.Shop.OneShot))
                {
                    returnedGroup.consumables.Add(type);
                }
            }
            if (returnedGroup.consumables.Count != 0)
            {
                retVal.Add(returnedGroup);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Like FindAllOneShotConsumables but for the Endless tag, and the Ammo group is included.
    /// </summary>
    public List<ConsumableGroup> FindAllEndlessConsumables()
    {
        List<ConsumableGroup> retVal = new List<ConsumableGroup>();
        foreach (ConsumableGroup allGroup in this.allConsumableGroups)
        {
            ConsumableGroup returnedGroup = new ConsumableGroup(allGroup.effect, allGroup.buttonIconName, allGroup.buttonLocalisationKey);
            foreach (ConsumableType type in allGroup.consumables)
            {
                if (type.IsAvailableForShop(ConsumableType.Shop.Endless))
                {
                    returnedGroup.consumables.Add(type);
                }
            }

            if (returnedGroup.consumables.Count != 0)
            {
                retVal.Add(returnedGroup);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Returns a filtered copy of the first Ammo group that has a OneShot item, or null when none
    /// does.
    /// </summary>
    public ConsumableGroup FindOneShotAmmoPerk()
    {
        List<ConsumableGroup> retVal = new List<ConsumableGroup>();
        foreach (ConsumableGroup allGroup in this.allConsumableGroups)
        {
            if (allGroup.effect != ConsumedEffect.Ammo)
            {
                continue;
            }

            ConsumableGroup returnedGroup = new ConsumableGroup(allGroup.effect, allGroup.buttonIconName, allGroup.buttonLocalisationKey);
            foreach (ConsumableType type in allGroup.consumables)
            {
                if (type.IsAvailableForShop(ConsumableType.Shop.OneShot))
                {
                    returnedGroup.consumables.Add(type);
                }
            }
            if (returnedGroup.consumables.Count != 0)
            {
                return returnedGroup;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps every item not tagged OneShot, so items tagged Endless or Tattoos are kept too, while
    /// the Ammo group yields nothing.
    /// </summary>
    public List<ConsumableGroup> FindAllPermanentConsumables()
    {
        List<ConsumableGroup> retVal = new List<ConsumableGroup>();
        foreach (ConsumableGroup allGroup in this.allConsumableGroups)
        {
            ConsumableGroup returnedGroup = new ConsumableGroup(allGroup.effect, allGroup.buttonIconName, allGroup.buttonLocalisationKey);
            foreach (ConsumableType type in allGroup.consumables)
            {
                if (!type.IsAvailableForShop(ConsumableType.Shop.OneShot) &&
                    returnedGroup.effect != ConsumedEffect.Ammo)
                {
                    returnedGroup.consumables.Add(type);
                }
            }

            if (returnedGroup.consumables.Count != 0)
            {
                retVal.Add(returnedGroup);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Filters on the Tattoos tag, which IsAvailableForShop uses for Shop.Tattoo.
    /// </summary>
    public List<ConsumableGroup> FindAllTattooConsumables()
    {
        List<ConsumableGroup> retVal = new List<ConsumableGroup>();
        foreach (ConsumableGroup allGroup in this.allConsumableGroups)
        {
            ConsumableGroup returnedGroup = new ConsumableGroup(allGroup.effect, allGroup.buttonIconName, allGroup.buttonLocalisationKey);
            foreach (ConsumableType type in allGroup.consumables)
            {
                if (type.IsAvailableForShop(ConsumableType.Shop.Tattoo))
                {
                    returnedGroup.consumables.Add(type);
                }
            }

            if (returnedGroup.consumables.Count != 0)
            {
                retVal.Add(returnedGroup);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Total item count across groups: groups of 2 and 3 items give 5.
    /// </summary>
    public int GetConsumableCount(List<ConsumableGroup> listToCount)
    {
        int count = 0;
        foreach (ConsumableGroup group in listToCount)
        {
            foreach (ConsumableType type in group.consumables)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Exact match on uniqueTag across all groups, first match wins.
    /// </summary>
    public bool FindConsumableType(string uniqueTag, out ConsumableType consumableType)
    {
        foreach (ConsumableGroup group in this.allConsumableGroups)
        {
            foreach (ConsumableType type in group.consumables)
            {
                if (type.uniqueTag == uniqueTag)
                {
                    consumableType = type;
                    return true;
                }
            }
        }

        consumableType = null;
        return false;
    }

    /// <summary>
    /// "WeaponCooldown" is replaced by "SU_WPN_COOLDOWN" before searching; otherwise it is the same
    /// search as FindConsumableType, also giving back the owning group.
    /// </summary>
    public bool FindConsumableTypeAndGroup(string uniqueTag, out ConsumableType consumableType, out ConsumableGroup cGroup)
    {
        if (uniqueTag == "WeaponCooldown")
        {
            uniqueTag = "SU_WPN_COOLDOWN";
        }
        foreach (ConsumableGroup group in this.allConsumableGroups)
        {
            foreach (ConsumableType type in group.consumables)
            {
                if (type.uniqueTag == uniqueTag)
                {
                    cGroup = group;
                    consumableType = type;
                    return true;
                }
            }
        }

        cGroup = null;
        consumableType = null;
        return false;
    }

    /// <summary>
    /// Compares the argument with each consumable's slot, not its uniqueTag.
    /// </summary>
    public bool FindConsumableTypeBySlot(string uniqueTag, out ConsumableType consumableType)
    {
        foreach (ConsumableGroup group in allConsumableGroups)
        {
            foreach (ConsumableType type in group.consumables)
            {
                if (type.slot == uniqueTag)
                {
                    consumableType = type;
                    return true;
                }
            }
        }

        consumableType = null;
        return false;
    }

    /// <summary>
    /// Gives the group's effect and the item's index within that group's list; on a miss it gives
    /// Multipler_XP and -1, so the bool must be checked first.
    /// </summary>
    public bool FindConsumableTypePos(out ConsumedEffect outEffect, out int outItemIndex, string uniqueTag)
    {
        foreach (ConsumableGroup group in allConsumableGroups)
        {
            int cItem = group.consumables.Count;
            for (int i = 0; i < cItem; ++i)
            {
                if (group.consumables[i].uniqueTag == uniqueTag)
                {
                    outEffect = group.effect;
                    outItemIndex = i;
                    return true;
                }
            }
        }
        outEffect = ConsumedEffect.Multipler_XP;
        outItemIndex = -1;
        return false;
    }

    /// <summary>
    /// Null for an index at or past the end; a negative index passes the check and the list indexer
    /// throws.
    /// </summary>
    public GiftItem GetGiftByIndex(int index)
    {
        if (index >= allGiftItems.Count)
            return null;

        return allGiftItems[index];
    }

    /// <summary>
    /// The first item's tag in the list for gearType, or string.Empty when that list is empty or
    /// the type is not one of the three handled.
    /// </summary>
    public string GetDefaultGearItemName(CustomisationPlayer.GearType gearType)
    {
        if (gearType == CustomisationPlayer.GearType.Clothing)
        {
            return GetDefaultGearItemName(this.allClothingItemTypes);
        }
        else if (gearType == CustomisationPlayer.GearType.Accessories)
        {
            return GetDefaultGearItemName(this.allAccessoryItemTypes);
        }
        else if (gearType == CustomisationPlayer.GearType.Tattoos)
        {
            return GetDefaultGearItemName(this.allTattooItemTypes);
        }

        return string.Empty;
    }

    private static string GetDefaultGearItemName(List<GearItem> myList)
    {
        if (myList.Count > 0)
        {
            return myList[0].uniqueTag;
        }

        return string.Empty;
    }

    /// <summary>
    /// Searches accessories, then clothing, then tattoos, and reports the first list that has the
    /// tag; on a miss gearType is set to Clothing, so the bool must be checked.
    /// </summary>
    public bool FindGearItemAndType(string uniqueTag, out CustomisationPlayer.GearType gearType, out GearItem gearItem)
    {
        if (this.FindGearItem(CustomisationPlayer.GearType.Accessories, uniqueTag, out gearItem))
        {
            gearType = CustomisationPlayer.GearType.Accessories;
            return true;
        }
        else if (this.FindGearItem(CustomisationPlayer.GearType.Clothing, uniqueTag, out gearItem))
        {
            gearType = CustomisationPlayer.GearType.Clothing;
            return true;
        }
        else if (this.FindGearItem(CustomisationPlayer.GearType.Tattoos, uniqueTag, out gearItem))
        {
            gearType = CustomisationPlayer.GearType.Tattoos;
            return true;
        }

        gearItem = null;
        gearType = CustomisationPlayer.GearType.Clothing;
        return false;
    }

    /// <summary>
    /// Picks the list for gearType; any other type finds nothing.
    /// </summary>
    public bool FindGearItem(CustomisationPlayer.GearType gearType, string uniqueTag, out GearItem gearItem)
    {
        if (gearType == CustomisationPlayer.GearType.Clothing)
        {
            return FindGearItem(this.allClothingItemTypes, uniqueTag, out gearItem);
        }
        else if (gearType == CustomisationPlayer.GearType.Accessories)
        {
            return FindGearItem(this.allAccessoryItemTypes, uniqueTag, out gearItem);
        }
        else if (gearType == CustomisationPlayer.GearType.Tattoos)
        {
            return FindGearItem(this.allTattooItemTypes, uniqueTag, out gearItem);
        }

        gearItem = null;
        return false;
    }

    /// <summary>
    /// Case-sensitive, first match wins.
    /// </summary>
    private static bool FindGearItem(List<GearItem> myList, string uniqueTag, out GearItem gearItem)
    {
        foreach (GearItem item in myList)
        {
            if (item.uniqueTag == uniqueTag)
            {
                gearItem = item;
                return true;
            }
        }

        gearItem = null;
        return false;
    }

    /// <summary>
    /// Returns the first consumable, in group and list order, that passes every enabled test; with
    /// no flags set that is the first consumable of the first group.
    /// </summary>
    public bool ReverseLookUpUniqueTag(out string uniqueTag, TestConsumable testConsumable, bool isEffectSet, bool isWeaponSet, bool isLifetimeFloorsSet, bool isModifierValueSet)
    {
        foreach (ConsumableGroup group in this.allConsumableGroups)
        {
            bool predicatesMatch = true;
            if (isEffectSet)
            {
                predicatesMatch = predicatesMatch && group.effect == testConsumable.effect;
            }

            if (predicatesMatch)
            {
                foreach (ConsumableType type in group.consumables)
                {
                    bool innerPredicatesMatch = true;

                    if (isLifetimeFloorsSet)
                    {
                        // Floors match when equal or when both sides are zero or less: a stored -1
                        // matches a query of 0, and a stored 3 matches only 3.
                        innerPredicatesMatch = innerPredicatesMatch && (type.lifetimeFloors == testConsumable.inner.lifetimeFloors || (type.lifetimeFloors <= 0 && !(testConsumable.inner.lifetimeFloors > 0)));
                    }

                    if (isModifierValueSet)
                    {
                        innerPredicatesMatch = innerPredicatesMatch && type.modifierValue == testConsumable.inner.modifierValue;
                    }

                    if (isWeaponSet)
                    {
                        // Weapon names compare case-insensitively; a null weaponName on either
                        // side throws at ToUpper.
                        innerPredicatesMatch = innerPredicatesMatch && type.weaponName.ToUpper() == testConsumable.weaponName.ToUpper();
                    }

                    if (innerPredicatesMatch)
                    {
                        uniqueTag = type.uniqueTag;
                        return true;
                    }
                }
            }
        }

        uniqueTag = string.Empty;
        return false;
    }

    /// <summary>
    /// First prop across all skills whose uniqueID matches; 0 when none does.
    /// </summary>
    public float FindDojoItemMultiplier(string dojoID)
    {
        foreach (DojoSkillData skill in this.allDojoSkillDatas)
        {
            foreach (DojoSkillProp prop in skill.proportions)
            {
                if (prop.uniqueID == dojoID)
                {
                    return prop.multiplier;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Same search as FindDojoItemMultiplier; the int displayValue is returned as a float.
    /// </summary>
    public float FindDojoItemDisplayValue(string dojoID)
    {
        foreach (DojoSkillData skill in this.allDojoSkillDatas)
        {
            foreach (DojoSkillProp prop in skill.proportions)
            {
                if (prop.uniqueID == dojoID)
                {
                    return prop.displayValue;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// First entry for the level and type; AddDojoItem keeps these unique.
    /// </summary>
    public bool FindDojoItem(out DojoSkillData dojoItem, int skillLevel, DojoSkillData.SkillType skillType)
    {
        foreach (DojoSkillData acSkillData in this.allDojoSkillDatas)
        {
            if (acSkillData.skillLevel == skillLevel && acSkillData.skillType == skillType)
            {
                dojoItem = acSkillData;
                return true;
            }
        }
        
        dojoItem = null;
        return false;
    }

    /// <summary>
    /// Highest level listed for the type, or 0 when the type has none.
    /// </summary>
    public int FindMaxLevelForDojoSkill(DojoSkillData.SkillType skillType)
    {
        int maxVal = 0;
        foreach (DojoSkillData acSkillData in this.allDojoSkillDatas)
        {
            if (acSkillData.skillType == skillType && acSkillData.skillLevel > maxVal)
            {
                maxVal = acSkillData.skillLevel;
            }
        }

        return maxVal;
    }

    /// <summary>
    /// Largest part multiplier over all levels of the type; the maximum starts at 0, so negative
    /// multipliers give 0.
    /// </summary>
    public float GetMaxDojoMultiplier(DojoSkillData.SkillType skillType)
    {
        float maxVal = 0;
        foreach (DojoSkillData acSkillData in this.allDojoSkillDatas)
        {
            if (acSkillData.skillType == skillType)
            {
                foreach (DojoSkillProp prop in acSkillData.proportions)
                {
                    if (prop.multiplier > maxVal)
                    {
                        maxVal = prop.multiplier;
                    }
                }
            }
        }

        return maxVal;
    }

    /// <summary>
    /// 0 when no row matches the district and tower.
    /// </summary>
    public int GetStarRequirementForTower(int district, int tower)
    {
        StarUnlockData data = GetStarUnlockData(district, tower);
        if (data != null)
            return data.starsRequired;
        return 0;
    }

    private StarUnlockData GetStarUnlockData(int district, int tower)
    {
        foreach (StarUnlockData data in this.allStarUnlockDatas)
        {
            if (data.district == district && data.tower == tower)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Walks the rating tree by number; null when any level is missing.
    /// </summary>
    private FloorRatingData GetFloorRatingData(int district, int tower, int floor)
    {
        foreach (DistrictRatingData distData in this.allDistrictRatingDatas)
        {
            if (distData.districtNumber == district)
            {
                foreach (TowerRatingData towerData in distData.towerRatingDatas)
                {
                    if (towerData.towerNumber == tower)
                    {
                        foreach (FloorRatingData floorData in towerData.floorRatingDatas)
                        {
                            if (floorData.floorNumber == floor)
                            {
                                return floorData;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the stored list, not a copy.
    /// </summary>
    public List<DistrictRatingData> GetAllFloorRatingData()
    {
        return this.allDistrictRatingDatas;
    }

    /// <summary>
    /// 0 when the floor has no rating row.
    /// </summary>
    public int GetFloorCompleteXP(int district, int tower, int floor)
    {
        FloorRatingData data = GetFloorRatingData(district, tower, floor);
        if (data != null)
            return data.floorCompleteXP;
        return 0;
    }

    /// <summary>
    /// Walks district and tower to the floor and computes its cash; 0 when any level is missing.
    /// </summary>
    public int GetFloorBounty(int districtNumber, int towerNumber, int floorNumber, bool success, bool isRepeatPlay)
    {
        foreach (FloorRewards.TowerLookupData districtData in FloorRewardsData.AllFloorRewardDatas)
        {
            if (districtData.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData towerData in districtData.TowerData)
                {
                    if (towerData.TowerNumber == towerNumber)
                    {
                        // This fast path expects floor N at index N-1. It is skipped when fewer
                        // than N floors are stored, and the fallback scan runs. The scan covers
                        // towers whose floors are out of order.
                        if (floorNumber <= towerData.FloorData.Count && towerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return this.CalculateFloorBounty(towerData.FloorData[floorNumber - 1], success, isRepeatPlay);
                        }
                        else
                        {
                            foreach (FloorRewards.FloorRewardData floorRewardData in towerData.FloorData)
                            {
                                if (floorRewardData.FloorNumber == floorNumber)
                                {
                                    return this.CalculateFloorBounty(floorRewardData, success, isRepeatPlay);
                                }
                            }
                        }
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Base bounty times the floor's cash multiplier, divided by the failure divisor when not
    /// successful and by the replay divisor on a repeat, then floored: base 100, multiplier 1.5,
    /// failed repeat with divisors 2 and 3 gives 150 / 2 / 3 = 25.
    /// </summary>
    private int CalculateFloorBounty(FloorRewards.FloorRewardData floorReward, bool success, bool isRepeatPlay)
    {
        float replayDivisor = isRepeatPlay ? (float)floorReward.ReplayDivisor : 1f;
        float failureDivisor = success ? 1f : (float)floorReward.FailureDivisor;

        // Dividing in float before flooring keeps fractions until the end: 100 / 3 gives 33 here,
        // not a value rounded at each step.
        return Mathf.FloorToInt(((float)FloorRewardsData.RewardsBaseDatas.Bounty * floorReward.CashMultiplier) / failureDivisor / replayDivisor);
    }

    /// <summary>
    /// Same tree walk and fast path as GetFloorBounty; null instead of 0 on a miss.
    /// </summary>
    public int[] GetStarBounty(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (FloorRewards.TowerLookupData districtData in FloorRewardsData.AllFloorRewardDatas)
        {
            if (districtData.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData towerData in districtData.TowerData)
                {
                    if (towerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= towerData.FloorData.Count && towerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return this.CalculateStarBounty(towerData.FloorData[floorNumber - 1]);
                        }
                        else
                        {
                            foreach (FloorRewards.FloorRewardData floorRewardData in towerData.FloorData)
                            {
                                if (floorRewardData.FloorNumber == floorNumber)
                                {
                                    return this.CalculateStarBounty(floorRewardData);
                                }
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Four floored amounts for 0 to 3 stars, each its own base times its own multiplier: a base of
    /// 40 with multiplier 1.25 gives 50 at that index.
    /// </summary>
    private int[] CalculateStarBounty(FloorRewards.FloorRewardData floorReward)
    {
        int[] cashArray = new int[4];
        cashArray[0] = Mathf.FloorToInt((float)FloorRewardsData.RewardsBaseDatas.ZeroStar * floorReward.ZeroStarCashMultiplier);
        cashArray[1] = Mathf.FloorToInt((float)FloorRewardsData.RewardsBaseDatas.OneStar * floorReward.OneStarCashMultiplier);
        cashArray[2] = Mathf.FloorToInt((float)FloorRewardsData.RewardsBaseDatas.TwoStar * floorReward.TwoStarCashMultiplier);
        cashArray[3] = Mathf.FloorToInt((float)FloorRewardsData.RewardsBaseDatas.ThreeStar * floorReward.ThreeStarCashMultiplier);

        return cashArray;
    }

    /// <summary>
    /// Reciprocal of the floor's replay divisor, so 4 gives 0.25; 1 when the floor is not found.
    /// </summary>
    public float GetReplayModifier(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (FloorRewards.TowerLookupData districtData in FloorRewardsData.AllFloorRewardDatas)
        {
            if (districtData.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData towerData in districtData.TowerData)
                {
                    if (towerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= towerData.FloorData.Count && towerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return 1f / (float)towerData.FloorData[floorNumber - 1].ReplayDivisor;
                        }
                        else
                        {
                            foreach (FloorRewards.FloorRewardData floorRewardData in towerData.FloorData)
                            {
                                if (floorRewardData.FloorNumber == floorNumber)
                                {
                                    return 1f / (float)floorRewardData.ReplayDivisor;
                                }
                            }
                        }
                    }
                }
            }
        }
        return 1f;
    }

    /// <summary>
    /// Reciprocal of the floor's failure divisor, so 2 gives 0.5; 1 when the floor is not found.
    /// </summary>
    public float GetFailureModifier(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (FloorRewards.TowerLookupData districtData in FloorRewardsData.AllFloorRewardDatas)
        {
            if (districtData.DistrictNumber == districtNumber)
            {
                foreach (FloorRewards.FloorLookupData towerData in districtData.TowerData)
                {
                    if (towerData.TowerNumber == towerNumber)
                    {
                        if (floorNumber <= towerData.FloorData.Count && towerData.FloorData[floorNumber - 1].FloorNumber == floorNumber)
                        {
                            return 1f / (float)towerData.FloorData[floorNumber - 1].FailureDivisor;
                        }
                        else
                        {
                            foreach (FloorRewards.FloorRewardData floorRewardData in towerData.FloorData)
                            {
                                if (floorRewardData.FloorNumber == floorNumber)
                                {
                                    return 1f / (float)floorRewardData.FailureDivisor;
                                }
                            }
                        }
                    }
                }
            }
        }
        return 1f;
    }

    /// <summary>
    /// Null when the district, tower or floor has no entry.
    /// </summary>
    public RecommendedGear GetRecommendedGear(int districtNumber, int towerNumber, int floorNumber)
    {
        foreach (DistrictRecommendedGear districtData in this.allRecommendedGearTypes)
        {
            if (districtData.district == districtNumber)
            {
                foreach (TowerRecommendedGear towerData in districtData.towerGears)
                {
                    if (towerData.tower == towerNumber)
                    {
                        foreach (RecommendedGear floorData in towerData.floorGears)
                        {
                            if (floorData.floor == floorNumber)
                            {
                                return floorData;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Looks the tag up among tattoos only, then takes the first Tattoo reward row with the same
    /// tier; 0 for an empty tag, an unknown tattoo or a tier with no row.
    /// </summary>
    public int GetTattooMoneyBonus(string tattooTag)
    {
        if (tattooTag == string.Empty)
        {
            return 0;
        }

        GearItem gear;
        if (FindGearItem(this.allTattooItemTypes, tattooTag, out gear))
        {
            foreach (ItemRewardData rewardData in allItemRewardDatas)
            {
                if (rewardData.vanity == VanityType.Tattoo && rewardData.tierNumber == gear.vanityTier)
                {
                    return rewardData.bonusCoin;
                }
            }
            return 0;
        }
        else
        {
            return 0;
        }
    }

    public float GetMaxGearDefence()
    {
        return this.maxGearDefence;
    }

    /// <summary>
    /// Largest defence among clothing, never below 1: defences 0.4 and 0.8 give 1, while 0.4 and
    /// 2.5 give 2.5. Accessories and tattoos are not counted.
    /// </summary>
    private void CalculateMaxGearDefence()
    {
        this.maxGearDefence = 1;

        foreach (GearItem item in this.allClothingItemTypes)
        {
            this.maxGearDefence = Mathf.Max(item.defence, this.maxGearDefence);
        }
    }

    private void EnsureWeaponTagUniqueness(string newTag)
    {
        foreach (WeaponType item in this.allWeaponTypes)
        {
            if (item.uniqueTag == newTag)
            {
            }
        }
    }

    private void EnsureGearTagUniqueness(string newTag, CustomisationPlayer.GearType gearType)
    {
        if (gearType == CustomisationPlayer.GearType.Clothing)
        {
            EnsureGearTagUniqueness(this.allClothingItemTypes, newTag);
        }
        else if (gearType == CustomisationPlayer.GearType.Accessories)
        {
            EnsureGearTagUniqueness(this.allAccessoryItemTypes, newTag);
        }
        else if (gearType == CustomisationPlayer.GearType.Tattoos)
        {
            EnsureGearTagUniqueness(this.allTattooItemTypes, newTag);
        }
    }

    private static void EnsureGearTagUniqueness(List<GearItem> myList, string newTag)
    {
        foreach (GearItem item in myList)
        {
            if (item.uniqueTag == newTag)
            {
            }
        }
    }

    private void EnsureWeaponAttachmentTagUniqueness(string newTag)
    {
        foreach (WeaponType weaponType in this.allWeaponTypes)
        {
            foreach (WeaponAttachment attachment in weaponType.attachments)
            {
                if (attachment.uniqueTag == newTag)
                {
                }
            }
            foreach (WeaponUpgrade upgrade in weaponType.upgrades)
            {
                foreach (WeaponAttachment attachment in upgrade.attachments)
                {
                    if (attachment.uniqueTag == newTag)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends "Name" to the key with no separator, so key "K" is looked up as "KName".
    /// </summary>
    public static string GetLocalisedName(string key)
    {
        return Localization.instance.Get(key + LocalisationSuffixName);
    }

    public static string GetLocalisedDescription(string key)
    {
        return Localization.instance.Get(key + LocalisationSuffixDescription);
    }
	
	/// <summary>
	/// Passes each weapon and upgrade, clothing and tattoo item, dojo part, ammo item and
	/// consumable to the A/B container; accessories, gifts and revive prices are not passed. Runs
	/// from Awake and on each AbTestDataChanged, and returns at once with no container.
	/// </summary>
	public void UpdateWithAbTestData()
	{
        if (SwrveAnalyticsProvider.AbTestContainer == null)
        {
            return;
        }

		foreach (WeaponType weaponType in this.allWeaponTypes)
		{
			SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(weaponType);
			foreach (WeaponUpgrade upgrade in weaponType.upgrades)
			{
				SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(upgrade);
			}
		}
		// Goes through GetAllGearOfType, which returns the stored lists themselves.
		foreach (GearItem gi in this.GetAllGearOfType(CustomisationPlayer.GearType.Clothing))
		{
			SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(gi);
		}
		foreach (GearItem gi in this.GetAllGearOfType(CustomisationPlayer.GearType.Tattoos))
		{
			SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(gi);
		}
		foreach (DojoSkillData ds in this.allDojoSkillDatas)
		{
			foreach (DojoSkillProp dp in ds.proportions)
			{
				SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(dp);
			}
		}
		foreach (AmmoItem ai in this.allAmmoItems)
		{
			SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(ai);
		}

		// Consumables
		foreach (ConsumableGroup group in this.allConsumableGroups)
		{
			foreach (ConsumableType type in group.consumables)
			{
				SwrveAnalyticsProvider.AbTestContainer.UpdateWithAbTestValues(type);
			}
		}
	}

    // Attempts to adjust the given cost by a power from the A/B test.
    // Returns true if modified successfully, false if no change.
    private bool UpdateABTestItem_RevivePriceModifier(ref int revivePrice)
    {
        if (SwrveAnalyticsProvider.AbTestContainer == null)
        {
            return false;
        }

        if (SwrveAnalyticsProvider.AbTestContainer.RevivePriceModifier.HasValue)
        {
            // The modifier is added, not multiplied: a price of 200 with a modifier of 25 becomes
            // 225.
            revivePrice = revivePrice + SwrveAnalyticsProvider.AbTestContainer.RevivePriceModifier.Value;
            return true;
        }

        return false;
    }
}
