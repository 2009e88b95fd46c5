/*
 * Drives the frontend weapon shop. It tracks which weapon is centred on the selection ribbon and
 * which level of it is selected, works out prices with any active discounts, runs purchases and
 * equips through the persistent player state, and builds the 3D preview on a pedestal. The nested
 * ActiveShopItem wraps one weapon type and maps a selection index onto it: 0 is the base weapon,
 * 1..n are its upgrades, and n+1 is the bundle. Price, audio, pattern and attachment queries for
 * the weapon on show go through ActiveShopItem. UI parts hand themselves in through the Register
 * overloads and are called back when selection, price or ownership changes. The selection indexes
 * plus two option flags decide whether a price or purchase targets a weapon level, a pattern or an
 * attachment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Frontend/Weapons Mediator")]
public class FrontendWeaponsMediator : MonoBehaviour, IFrontendShopMediator {
    /// <summary>
    /// Outcome of RequestPurchase: Success after delivery, Fail_NotEnoughCash when the player state
    /// rejects the charge, and Fail_ErrorRefund when the charge was taken and then given back.
    /// </summary>
    public enum PurchaseResult {
        Success,
        Fail_NotEnoughCash,
        Fail_AmmoForUnownedWeapon,
        Fail_ErrorRefund,
    };

    public enum WeaponStatEnum {
        FirePower,
        AmmoClip,
        Range,
        RateOfFire
    };

    /// <summary>
    /// Which customisation sub-menu is in effect. GetOptionsActiveStatus derives it from two flags,
    /// and None covers both the case where both flags are off and the case where both are on.
    /// </summary>
    public enum OptionsActive {
        None,
        Attachments,
        Patterns
    };

    public const int maxWeaponAmmo = 10;

    //World Model references
    private CustomisationMgr customisationMgr = null;
    /// <summary>
    /// Persistent player save state, which holds ownership, equip state, currencies and ammo.
    /// ActiveShopItem reads the same instance.
    /// </summary>
    private CustomisationPlayer playerInstanceState = null;
    
    //Scene structure references
    public UIAtlas iconAtlas;
    public Transform weaponPedastal;            //Where to instance that little critter
    /// <summary>
    /// Real time (Time.realtimeSinceStartup) at which the item now on show became selected.
    /// TimeOnCurrentWeaponAnalytics measures dwell time from this value, and every selection change
    /// resets it.
    /// </summary>
    private float currentWeaponSelectTime = 0f;       //A summation of time on currentlyDisplayedWeapon

    public UIPanel priceDialogue;

    private UILabel upgradeLabel = null;

    public UIPanel statsPanelAmmo;
    public UIPanel levelPanel;
    public UIPanel statsPanelWeapon;

    public ParticleSystem purchaseSuccessFX;
    public UITweener starUnlockTween;
    public ParticleSystem starUnlockFX;

    /// <summary>
    /// Enabled while the ribbon is still moving, so no purchase can be tapped mid-scroll.
    /// UpdateCenterElement lowers it again once the ribbon has settled and the item grid is
    /// populated.
    /// </summary>
    public GameObject purchaseBlockCollider;

    public GameObject tutorialCompleteObject;

    /// <summary>
    /// Set by the prompt methods. Callers read it through DoesSuppressIGM and reset it through
    /// UnsuppressIGM.
    /// </summary>
    private bool suppressIGM = false;

    /// <summary>
    /// Model instance currently shown under weaponPedastal. AssembleWeapon replaces it and
    /// DestroyPedastalObject removes it.
    /// </summary>
    private GameObject pedastalObject = null;

    /// <summary>
    /// Fetched in Start. ShouldPlayStarAnimation and SetLastAnimatedStars dereference it, so star
    /// checks can only run after Start.
    /// </summary>
    private FrontendStarRewardMediator starMediator = null;

    /// <summary>
    /// Selection index within the active weapon: -1 means nothing is selected, 0 the base weapon,
    /// 1..n upgrade n, and upgrades.Count + 1 the bundle.
    /// </summary>
    private int currentSelectedItemIndex = -1;
    /// <summary>
    /// Index into the pattern list of the selected level, or -1 when no pattern is highlighted. It
    /// is reset when the patterns option is switched off or a tag is not found.
    /// </summary>
    private int selectedPatternIndex = -1;
    /// <summary>
    /// Index into the attachment list of the selected level, or -1 when none is highlighted. It is
    /// reset when the attachments option is switched off or a tag is not found.
    /// </summary>
    private int selectedAttachmentIndex = -1;
    
    /*** ACTUAL CLIENT DATA ***/
    
    //Discounts (nice place to store em), no UI
    private class Discount {
        /// <summary>
        /// Weapon tag the discount applies to. IsTheSame and DoesDiscountApply compare it ignoring
        /// case.
        /// </summary>
        public string weaponName;
        /// <summary>
        /// Selection index the discount targets. For ammo references, DoItemReferenceLookUp stores
        /// the ammo consumable's position here.
        /// </summary>
        public int weaponLevel;
        public bool isAmmo;
        /// <summary>
        /// Fraction taken off the price, so 0.25 removes a quarter. GetMoneyPrice rounds the amount
        /// taken off upwards.
        /// </summary>
        public float goldDiscount;
        public float coinDiscount;

        public Discount() {
        }

        public bool IsTheSame(string rhsWeaponName, int rhsWeaponLevel, bool rhsIsAmmo) {
            // Both names are upper-cased before comparing, so 'pistol' and 'Pistol' match, while
            // level and ammo flag must match exactly. ClearDiscount uses this test to drop
            // discounts after delivery.
            string lu = weaponName.ToUpper();
            return rhsWeaponName.ToUpper() == lu
                && weaponLevel == rhsWeaponLevel
                && isAmmo == rhsIsAmmo;
        }
    }

    private class AttachmentDiscount {
        /// <summary>
        /// Matched against an attachment's uniqueTag with an exact, case-sensitive string compare
        /// in GetAttachmentPrice and IsAttachmentDiscounted.
        /// </summary>
        public string attachmentID;
        public float goldDiscount;
        public float coinDiscount;

        public AttachmentDiscount() {
        }
    }

    /// <summary>
    /// Entries are appended without a duplicate check. Price and percentage lookups use the first
    /// matching entry.
    /// </summary>
    private List<Discount> discounts = new List<Discount>();

    /// <summary>
    /// Attachment discounts are kept apart from weapon discounts and match only by attachment ID,
    /// never by weapon or level.
    /// </summary>
    private List<AttachmentDiscount> attachmentDiscounts = new List<AttachmentDiscount>();

    //Generation Context
    private class ActiveShopItem {
        /// <summary>
        /// The weapon currently centred on the ribbon. An empty name means no weapon is set, and
        /// weaponType holds whatever FindWeaponType produced for the name.
        /// </summary>
        private string weaponName = string.Empty;
        private CustomisationMgr.WeaponType weaponType = null;
        private CustomisationMgr.AmmoItem ammoItem = null;
        
        /// <summary>
        /// Supplied once by OnStart from the mediator's Awake. Every data lookup in this class goes
        /// through these two references.
        /// </summary>
        CustomisationMgr daCMgr = null;
        CustomisationPlayer daCPlayer = null;
        
        public ActiveShopItem() {
        }
        
        public void OnStart(CustomisationMgr customisationMgr, CustomisationPlayer playerState) {
            daCMgr = customisationMgr;
            daCPlayer = playerState;
        }
        
        public bool IsSet() {
            // Tests only the name, so the item counts as set even when the weapon type lookup for
            // that name failed.
            return weaponName != string.Empty;
        }

        public void Clear() {
            // Returns the item to the unset state. SetWeaponIfDifferent calls this before loading
            // a new weapon, and OnWeaponMenuDeactivate calls it last, after its other uses of the
            // item.
            weaponName = string.Empty;
            weaponType = null;
            ammoItem = null;
        }

        public string GetSwrveID(int itemIndex, bool isAmmo) {
            // Ammo IDs are keyed by weapon name and ammo level. An index of 0 or below maps to
            // level 1, an upgrade index maps to that upgrade's level field, and the bundle index
            // passes through unchanged. For example, itemIndex 2 looks up the ammo for
            // upgrades[1].level.
            if(isAmmo) {
                if(itemIndex > 0) {
                    int upgIndex = itemIndex - 1;
                    if(upgIndex < weaponType.upgrades.Count) {
                        itemIndex = weaponType.upgrades[upgIndex].level;
                    }
                }
                else {
                    itemIndex = 1;
                }
                CustomisationMgr.AmmoItem foundAmmo;
                if(daCMgr.FindAmmoType(weaponName, itemIndex, out foundAmmo)) {
                    return foundAmmo.swrveID;
                }
            }
            else if(weaponType != null) {
                // Weapon IDs: index 0 is the base type and 1..n is the upgrade at n - 1. The
                // bundle index, where upgIndex equals upgrades.Count, falls through to an empty
                // string.
                if(itemIndex == 0) {
                    return weaponType.swrveID;
                }
                else {
                    int upgIndex = itemIndex - 1;
                    if(upgIndex != weaponType.upgrades.Count) {
                        CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                        return upgrade.swrveID;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the tag differs from the held name, using a case-sensitive
        /// compare. Callers use that result to report dwell time and reset the level selection. The
        /// same tag returns false and leaves the state untouched.
        /// </summary>
        public bool SetWeaponIfDifferent(string currentWeapon, int itemIndex) {
            if(currentWeapon != weaponName) {
                Clear();
                weaponName = currentWeapon;
                ++itemIndex;    //pedastal is slot 0
                if(!daCMgr.FindWeaponType(currentWeapon, out weaponType)) {
                    //No party
                }
                
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Callers pass an index from 0 to upgrades.Count + 1. The bundle index resolves to the
        /// prefab of the bundle's own data rather than an upgrade.
        /// </summary>
        public string GetPrefabName(int itemIndex) {
            if(itemIndex == 0) {
                return weaponType.weaponPrefab;
            }
            else {
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.upgradePrefab;
                }
                else {
                    return weaponType.GetWeaponBundle().weaponPrefab;
                }
            }
        }
        
        /// <summary>
        /// Uses the same index layout as GetPrefabName. For the bundle index, a transform is built
        /// on each call from zero vectors and factors of 1.
        /// </summary>
        public CustomisationMgr.WeaponFrontendTransform GetFrontendTransform(int itemIndex) {
            if(itemIndex == 0) {
                return weaponType.frontendWeaponTransform;
            }
            else {
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.frontendWeaponTransform;
                } else {
                    //There will always need something here as this is how non-upgrades are specified, would be better to 
                    //move the function to caller instead
                    return new CustomisationMgr.WeaponFrontendTransform(Vector3.zero, Vector3.zero, 1f, 1f);
                }
            }
        }
        
        /// <summary>
        /// The index is ignored, because every level of the item shares the one weapon name.
        /// </summary>
        public string GetWeaponName(int itemIndex) {
            return weaponName;
        }

        /// <summary>
        /// A weapon with 3 upgrades has its bundle at index 4, since 4 - 1 == 3. An unset weapon
        /// type answers false for every index.
        /// </summary>
        public bool IsBundle(int itemIndex) {
            if(weaponType != null) {
                int upgIndex = itemIndex - 1;
                return upgIndex == weaponType.upgrades.Count;
            }
            return false;
        }
        
        /// <summary>
        /// Counts only what the ribbon shows: the base and the upgrades not flagged hiddenInShop,
        /// plus one slot when a bundle exists. A base with 3 upgrades, one of them hidden, plus a
        /// bundle gives 1 + 2 + 1 = 4. No weapon type gives 0.
        /// </summary>
        public int GetNumSelectionItems() {
            if (weaponType != null) {
                //base is 1 position, all upgrades are 1...n
                int shopItems = 0;
                if(!weaponType.hiddenInShop) {
                    ++shopItems;
                }
                foreach(CustomisationMgr.WeaponUpgrade upgrade in weaponType.upgrades) {
                    if(!upgrade.hiddenInShop) {
                        ++shopItems;
                    }
                }
                return shopItems + (weaponType.GetWeaponBundle() != null ? 1 : 0);
            } else {
                return 0;
            }
        }

        //This functoin and the one following should be reconciled as they have very different conceptions of their order-of-argument processing
        public int GetPrice(bool isCoins, int itemIndex, bool isStars) {
            // isCoins is tested before isStars, so GetPrice(true, i, true) returns the coin price.
            // Only isCoins false with isStars true yields stars; with both false the result is
            // gold.
            if(itemIndex == 0) {
                //Base price
                if(isCoins) {
                    return weaponType.coinPrice;
                } else if(isStars) {
                    return weaponType.starPrice;
                } else {
                    return weaponType.goldPrice;
                }
            } else {
                // Same layout as elsewhere: indexes 1..n read upgrade n - 1, and upgIndex equal to
                // upgrades.Count reads the bundle.
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    if(isCoins) {
                        return upgrade.coinPrice;
                    } else if(isStars) {
                        return upgrade.starPrice;
                    } else {
                        return upgrade.goldPrice;
                    }
                } else {
                    CustomisationMgr.WeaponBundle bundle = weaponType.GetWeaponBundle();
                    if(isCoins) {
                        return bundle.coinPrice;
                    } else if(isStars) {
                        return bundle.starPrice;
                    } else {
                        return bundle.goldPrice;
                    }
                }
            }
        }
        
        /// <summary>
        /// XP granted on purchase, resolved per index in the same way as the prices.
        /// </summary>
        public float GetPurchaseXPBonus(int itemIndex) {
            if(itemIndex == 0) {
                //Base price
                return weaponType.purchaseXPBonus;
            } else {
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.purchaseXPBonus;
                } else {
                    //There will always need something here as this is how non-upgrades are specified, would be better to 
                    //move the function to caller instead
                    return weaponType.GetWeaponBundle().purchaseXPBonus;
                }
            }
        }

        /// <summary>
        /// A coming-soon item shows as Locked in GetInteractionStatus, whatever the ownership
        /// state.
        /// </summary>
        public bool IsComingSoon(int itemIndex) {
            if(itemIndex == 0) {
                return weaponType.comingSoon;
            }
            else {
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.comingSoon;
                }
                else {
                    //There will always need something here as this is how non-upgrades are specified, would be better to 
                    //move the function to caller instead
                    return weaponType.GetWeaponBundle().comingSoon;
                }
            }
        }
        
        /// <summary>
        /// Bounds-checked on both sides. Valid indexes return the configured list itself, not a
        /// copy, while the bundle index and negative indexes get a new empty list.
        /// </summary>
        public List<CustomisationMgr.WeaponPattern> GetWeaponPatterns(int itemIndex) {
            if(itemIndex == 0) {
                return weaponType.patterns;
            }
            else {
                int upgIndex = itemIndex - 1;
                if(upgIndex >= 0 && upgIndex < weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.patterns;
                }
            }
            return new List<CustomisationMgr.WeaponPattern>();  //invalid
        }
        
        /// <summary>
        /// Only the upper bound is checked. The bundle index gets a new empty list, and valid
        /// indexes return the configured list itself.
        /// </summary>
        public List<CustomisationMgr.WeaponAttachment> GetWeaponAttachments(int itemIndex) {
            if(itemIndex == 0) {
                return weaponType.attachments;
            }
            else {
                int upgIndex = itemIndex - 1;
                if(upgIndex < weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.attachments;
                }
            }
            return new List<CustomisationMgr.WeaponAttachment>();  //invalid
        }
        
        /// <summary>
        /// The first configured pattern is the default. Indexes without patterns, such as the
        /// bundle, give an empty string.
        /// </summary>
        public string GetDefaultWeaponPattern(int itemIndex) {
            List<CustomisationMgr.WeaponPattern> patterns = GetWeaponPatterns(itemIndex);
            if(patterns.Count > 0) {
                return patterns[0].uniqueTag;
            }
            return string.Empty;
        }
        
        /// <summary>
        /// A negative index (no selection) answers false without consulting the player state.
        /// Otherwise the query is keyed by the weapon type's uniqueTag and the raw selection index,
        /// as in the three checks below.
        /// </summary>
        public bool IsWeaponPatternEquipped(int itemIndex, string patternUniqueTag) {
            if (itemIndex < 0) {
                return false;
            }
            return daCPlayer.IsWeaponPatternEquipped(weaponType.uniqueTag, itemIndex, patternUniqueTag);
        }
        
        public bool IsWeaponAttachmentEquipped(int itemIndex, string attachmentUniqueTag) {
            if (itemIndex < 0) {
                return false;
            }
            return daCPlayer.IsWeaponAttachmentEquipped(weaponType.uniqueTag, itemIndex, attachmentUniqueTag);
        }
        
        public bool IsWeaponPatternOwned(int itemIndex, string patternUniqueTag) {
            if (itemIndex < 0) {
                return false;
            }
            return daCPlayer.IsWeaponPatternOwned(weaponType.uniqueTag, itemIndex, patternUniqueTag);
        }
        
        public bool IsWeaponAttachmentOwned(int itemIndex, string attachmentUniqueTag) {
            if (itemIndex < 0) {
                return false;
            }
            return daCPlayer.IsWeaponAttachmentOwned(weaponType.uniqueTag, itemIndex, attachmentUniqueTag);
        }
        
        /// <summary>
        /// Ammo held for the given level of the active weapon, read as uses from the player state.
        /// </summary>
        public int GetOwnedAmmo(int itemIndex) {
            return daCPlayer.GetWeaponUses(weaponName, itemIndex);
        }
        
        public int GetWeaponAmmo(string inWeaponName, int level) {
            return daCPlayer.GetWeaponUses(inWeaponName, level);
        }
        
        /// <summary>
        /// The cap is the level's maxClip plus the player's ammo pool modifier. For example,
        /// maxClip 6 with modifier 2 gives 8.
        /// </summary>
        public int GetWeaponMaxAmmo(string inWeaponName, int level) {
            CustomisationMgr.WeaponStats stats = daCPlayer.GetWeaponStats(inWeaponName, level);
            int maxClip = stats.maxClip;
            maxClip += daCPlayer.GetAmmoPoolModifier();
            return maxClip;
        }
        
        public int GetWeaponInitialAmmo(string inWeaponName, int level) {
            return daCPlayer.GetInitialAmmo(inWeaponName, level);
        }
        
        /// <summary>
        /// Maps the selection index to an ammo level in the same way as GetSwrveID. It then returns
        /// that ammo item's extraAmmo, or 0 when no ammo item exists for the level.
        /// </summary>
        public int GetExtraAmmo(int itemIndex) {
            if(itemIndex > 0) {
                int upgIndex = itemIndex - 1;
                if(upgIndex < weaponType.upgrades.Count) {
                    itemIndex = weaponType.upgrades[upgIndex].level;
                }
            }
            else {
                itemIndex = 1;
            }
            CustomisationMgr.AmmoItem foundAmmo;
            if(daCMgr.FindAmmoType(weaponName, itemIndex, out foundAmmo)) {
                return foundAmmo.extraAmmo;
            }
            return 0;
        }
        
        /// <summary>
        /// The base and the upgrades choose between the buy-ammo and purchase sounds. The bundle
        /// always returns its purchase sound.
        /// </summary>
        public string GetPurchaseAudioName(int itemIndex, bool isAmmo) {
            if(itemIndex == 0) {
                return isAmmo ? weaponType.buyAmmoAudioName : weaponType.purchaseAudioName;
            } else {
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return isAmmo ? upgrade.buyAmmoAudioName : upgrade.purchaseAudioName;
                } else {
                    return weaponType.GetWeaponBundle().purchaseAudioName;
                }
            }
        }
        
        //ONLY used for weapons
        public string GetEquipAudioName(int itemIndex) {
            // Returns null for the bundle index, which has no equip sound.
            if(itemIndex == 0) {
                return weaponType.equipAudioName;
            } else {
                int upgIndex = itemIndex - 1;
                if(upgIndex != weaponType.upgrades.Count) {
                    CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[upgIndex];
                    return upgrade.equipAudioName;
                } else {
                    return null;
                }
            }
        }
        
        private static bool isABundleOwned_Error_Once = true;
        /// <summary>
        /// Static, so any weapon tag can be checked, not just the active one. The bundle counts as
        /// owned once level upgrades.Count is owned, which is the highest upgrade and the last
        /// level DeliverWeaponBundle grants. An unknown tag answers false.
        /// </summary>
        public static bool IsABundleOwned(string bundleWeaponName, CustomisationMgr daCMgr, CustomisationPlayer daCPlayer) {
            CustomisationMgr.WeaponType weaponType;
            if(daCMgr.FindWeaponType(bundleWeaponName, out weaponType)) {
                return daCPlayer.IsWeaponUpgradeOwned(weaponType.uniqueTag, weaponType.upgrades.Count);
            }
            if(isABundleOwned_Error_Once) {
                isABundleOwned_Error_Once = false;
            }
            return false;
        }
        
        /// <summary>
        /// Only coinPrice is ever filled from data; goldPrice and starPrice are always 0. The
        /// selection index is mapped to an ammo level as in GetSwrveID. A result of false with all
        /// prices 0 means no ammo item exists for that level.
        /// </summary>
        public bool GetAmmoPrice(int itemIndex, out int coinPrice, out int goldPrice, out int starPrice) {
            if(itemIndex > 0) {
                int upgIndex = itemIndex - 1;
                if(upgIndex < weaponType.upgrades.Count) {
                    itemIndex = weaponType.upgrades[upgIndex].level;
                }
            }
            else {
                itemIndex = 1;
            }
            goldPrice = 0;
            starPrice = 0;
            CustomisationMgr.AmmoItem foundAmmoItem;
            bool foundAmmo = daCMgr.FindAmmoType(weaponName, itemIndex, out foundAmmoItem);
            if(foundAmmo) {
                coinPrice = foundAmmoItem.coinPrice;
                return true;
            } else {
                coinPrice = 0;
                return false;
            }
        }
    };

    /// <summary>
    /// Filled by UpdatePriceValues for the current selection. The value can be -1 while an options
    /// mode is active with nothing highlighted.
    /// </summary>
    public int reference_GoldPrice {
        get;
        set;
    }

    public int reference_CoinPrice {
        get;
        set;
    }

    public int reference_StarPrice {
        get;
        set;
    }
    
    /// <summary>
    /// Player's total stars from LevelProgressionData, refreshed together with the prices.
    /// </summary>
    public int reference_PlayerStars {
        get;
        set;
    }
    
    private ActiveShopItem activeItem = new ActiveShopItem();

    public bool DoesSuppressIGM() {
        return suppressIGM;
    }
    
    public void UnsuppressIGM() {
        suppressIGM = false;
    }
    
    private static FrontendWeaponsMediator cachedStaticReference = null;
    /// <summary>
    /// A found instance is cached in a static until a level load or this component's destruction
    /// clears it. A failed lookup is not cached, so later calls search again.
    /// </summary>
    public static FrontendWeaponsMediator GetFromCustomisationCentral() {
        if (cachedStaticReference == null) {
            const string kCentral = "CustomisationCentral";
            GameObject central = GameObject.Find(kCentral);
            if (central) {
                FrontendWeaponsMediator instanceState = central.GetComponent<FrontendWeaponsMediator>();
                if (instanceState == null) {
                    return null;
                }
                cachedStaticReference = instanceState;
                return instanceState;
            }
            return null;
        }
        return cachedStaticReference;
    }

    /// <summary>
    /// Called on level load and on destroy, so the static never keeps a component from a previous
    /// scene.
    /// </summary>
    private static void ClearLookupCache() {
        cachedStaticReference = null;
    }

    /* ACTUAL GAME LOGIC */

    void Awake() {
        /* Assumptions */
        //  Static (persistent) reference to customisationMgr
        playerInstanceState = CustomisationPlayer.GetPersistentInstance();
        // activeItem needs both references before any selection or price call. Handing them over
        // in Awake makes them available before other components' Start runs.
        customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        
        activeItem.OnStart(customisationMgr, playerInstanceState);
    }
    
    void Start() {
        // Star checks depend on this reference, so they only work once Start has run.
        starMediator = FrontendStarRewardMediator.GetFromCustomisationCentral();
    }
    
    private bool isMenuActive;
    private bool isUpdatingChildrenAfterActivation = false;
    
    /// <summary>
    /// Does nothing unless the weapon menu is active. Right after activation it re-centres the
    /// ribbon on the active weapon every frame, until the populator reports that weapon as its
    /// centred element (compared ignoring case). If no element is centred yet, it keeps trying.
    /// Otherwise, in infinite-ribbon mode, it follows whatever element the player scrolls into the
    /// centre.
    /// </summary>
    private void Update() {
        if(isMenuActive) {
            if(isUpdatingChildrenAfterActivation && activeItem.IsSet()) {
                // Each retry frame also resets the level selection to the base item.
                UpdateChangingWeaponScreens(0);
                if (populator != null && activeItem.IsSet()) {
                    MoveToCenter(activeItem.GetWeaponName(0));
                    string centerTag;
                    if(populator.GetCenteredElementTag(out centerTag)) {
                        isUpdatingChildrenAfterActivation = activeItem.GetWeaponName(0).ToUpper() != centerTag.ToUpper();
                    } else {
                        isUpdatingChildrenAfterActivation = true;
                    }
                }
            } else if(isInfiniteRibbon) {
                string centerTag;
                if(populator.GetCenteredElementTag(out centerTag)) {
                    UpdateCenterElement(centerTag);
                }
            }
        }
    }
    
    /// <summary>
    /// After a level load the cached reference is dropped, so the next lookup searches the new
    /// scene.
    /// </summary>
    private void OnLevelWasLoaded() {
        ClearLookupCache();
    }

    private void OnDestroy() {
        ClearLookupCache();
    }

    /// <summary>
    /// Only set through SetUsingInfiniteRibbon. While it is null, centring skips the ribbon and
    /// updates only the mediator's state.
    /// </summary>
    private FrontendWeaponsSelectionPopulator populator;
    private FrontendWeaponsAmmoForUnownedWeaponPanel ammoForUnownedWeaponPanel;
    private FrontendWeaponsItemPopulator itemPopulator = null;
    private FrontendWeaponsPatternsPopulator patternPopulator;
    private FrontendWeaponsAttachmentsPopulator attachmentPopulator;
    private FrontendWeaponsCustomisationInformationPanel customisationInfo;
    /// <summary>
    /// These UI parts are optional, and every use checks them for null.
    /// </summary>
    private FrontendWeaponsDiscreteScrollPips selectScrollPips = null;
    private FrontendWeaponsItemArrows upperSelectionArrow = null;
    private FrontendWeaponsItemArrows lowerSelectionArrow = null;
    /// <summary>
    /// Held between RequestPurchase and the delayed PlayPurchaseItemSound call, which clears it
    /// after playing.
    /// </summary>
    private AudioClip purchaseAudioClip;
    private AudioClip equipAudioClip;
    
    private bool isInfiniteRibbon = false;
    
    /* Override */
    
    public void SetUsingInfiniteRibbon(FrontendWeaponsSelectionPopulator whatPopulator) {
        // Ribbon mode makes Update poll the centred element each frame while the menu is active.
        populator = whatPopulator;
        isInfiniteRibbon = true;
    }
    
    public CustomisationMgr GetCustomisationMgr() {
        return customisationMgr;
    }
    
    /// <summary>
    /// A pending prompt wins over the equipped weapon when choosing what to centre. promptedItem is
    /// consumed here, and the flag set at the end hands further re-centring over to Update.
    /// </summary>
    public void OnWeaponMenuActivate() {
        //Initial triggered from a prompt, the actual modifications to the state of the weapon population process are handled at a low
        //level, so we just send a message to update the flags and setup where to aim the populator to match the centered item.
        if(itemPopulator != null && promptedItem == string.Empty) {
            itemPopulator.isInitialRegenerate = true;
        }
        
        {
            CustomisationPlayer pInstance = CustomisationPlayer.GetPersistentInstance();
            string desired = promptedItem != string.Empty ? promptedItem : pInstance.GetEquippedWeaponTag();
            if(desired != string.Empty) {
                MoveToCenter(desired);
            }
        }
        UpdateChangingWeaponScreens(0);
        promptedItem = string.Empty;
        isUpdatingChildrenAfterActivation = true;
        isMenuActive = true;
    }
    
    /// <summary>
    /// Order matters: the analytics ID and the prefab names unloaded by DestroyPedastalObject both
    /// come from activeItem, which is cleared last. Resetting the index to -1 marks that nothing is
    /// selected, for the pips and for the next activation.
    /// </summary>
    public void OnWeaponMenuDeactivate() {
        isMenuActive = false;
        TimeOnCurrentWeaponAnalytics(activeItem.GetSwrveID(currentSelectedItemIndex, false));
        DestroyPedastalObject();
        currentSelectedItemIndex = -1;
        if(selectScrollPips != null) {
            selectScrollPips.OnSelectionChange(currentSelectedItemIndex);
        }
        playerInstanceState.ConfigureInGameWeapon();
        activeItem.Clear();
    }
    
    /// <summary>
    /// Clears both weapon and attachment discounts, so prices computed after this are undiscounted.
    /// </summary>
    public void ClearDiscounts() {
        discounts.Clear();
        attachmentDiscounts.Clear();
    }
    
    public void OnSelectorButtonClick(string weaponTag) {
        MoveToCenter(weaponTag);
    }
    
    /// <summary>
    /// Moves the ribbon when one exists, then updates state. UpdateCenterElement waits while the
    /// ribbon is still moving, so with a ribbon the weapon switch may only happen on a later frame
    /// through Update.
    /// </summary>
    private void MoveToCenter(string weaponTag) {
        if(populator != null) {
            populator.MoveElementToCenter(weaponTag);
        }
        UpdateCenterElement(weaponTag);
    }
    
    private void UpdateCenterElement(string weaponTag) {
        // While the ribbon is still moving nothing is switched. The purchase blocker goes up
        // instead and the call returns; Update repeats it in ribbon mode once the ribbon has
        // settled.
        if (populator != null && !populator.IsSettled()) {
            if (purchaseBlockCollider != null && !purchaseBlockCollider.activeSelf) {
                purchaseBlockCollider.SetActive(true);
            }
            return;
        }

        // Captured before the switch, so dwell time is reported against the item that was on show
        // before.
        string swrveID = activeItem.GetSwrveID(currentSelectedItemIndex, false);
        if(activeItem.SetWeaponIfDifferent(weaponTag, currentSelectedItemIndex)) {
            // A weapon change resets the level to the base item. With no prior selection (-1) no
            // time is reported, and UpdateChangingWeaponScreens below still selects index 0.
            if(currentSelectedItemIndex >= 0) {
                TimeOnCurrentWeaponAnalytics(swrveID);
                currentSelectedItemIndex = 0;
            }
            currentWeaponSelectTime = Time.realtimeSinceStartup;
            UpdateChangingWeaponScreens(0);
        }
        
        // Runs on every settled call, so the prices also pick up discount or options-mode changes
        // while the weapon stays the same.
        UpdatePriceValues(currentSelectedItemIndex);
        
        // The blocker is lowered only once the item grid reports it is populated. Until then it
        // stays up across calls.
        if(purchaseBlockCollider != null && purchaseBlockCollider.activeSelf && itemPopulator.IsGridPopulated) {
            purchaseBlockCollider.SetActive(false);
        }
    }
    
    /// <summary>
    /// Prices are taken for currentSelectedItemIndex through GetMoneyPrice, so they follow the
    /// options mode. With patterns or attachments active, they describe the highlighted pattern or
    /// attachment.
    /// </summary>
    private void UpdatePriceValues(int currentItemIndex) {
        //Calculate Prices, given the current discounts
        reference_GoldPrice = GetMoneyPrice(false, currentSelectedItemIndex, false);
        reference_CoinPrice = GetMoneyPrice(true, currentSelectedItemIndex, false);
        reference_StarPrice = GetMoneyPrice(false, currentSelectedItemIndex, true);
        reference_PlayerStars = LevelProgressionData.Instance.GetTotalStarCount();
    }
    
    /// <summary>
    /// Resets the level selection for a newly shown weapon. It reports dwell time on the old item
    /// and restarts the timer. It also re-registers the pips, because the item count can differ
    /// between weapons.
    /// </summary>
    private void UpdateChangingWeaponScreens(int itemIndex) {
        if(currentSelectedItemIndex >= 0) {
            TimeOnCurrentWeaponAnalytics(activeItem.GetSwrveID(currentSelectedItemIndex, false));
        }
        currentWeaponSelectTime = Time.realtimeSinceStartup;
        currentSelectedItemIndex = itemIndex;
        int numItems = activeItem.GetNumSelectionItems();
        if(selectScrollPips != null) {
            selectScrollPips.OnRegister(numItems, currentSelectedItemIndex);
        }
        UpdateSelectionArrows(itemIndex, numItems);
    }
    
    /// <summary>
    /// Moves the level selection within the same weapon. Selecting the current index again does
    /// nothing, so dwell time and star checks are not repeated.
    /// </summary>
    public void UpdateCenterSelectionItem(int itemIndex) {
        if(currentSelectedItemIndex == itemIndex) {
            return;
        }
        if(currentSelectedItemIndex >= 0) {
            TimeOnCurrentWeaponAnalytics(activeItem.GetSwrveID(currentSelectedItemIndex, false));
        }
        currentWeaponSelectTime = Time.realtimeSinceStartup;
        if(activeItem != null) {
            // With isCoins false and isStars true, the value held in goldPrice is the star price
            // of the newly selected item.
            int goldPrice = activeItem.GetPrice(false, itemIndex, true);
            
            // Plays the star unlock once per threshold. For example, with 10 stars last animated,
            // a price of 15 and 20 stars owned, it plays and records 15, so items priced 15 or
            // less do not play it again.
            if(ShouldPlayStarAnimation(goldPrice) && itemPopulator != null) {
                PlayStarAnimation(itemIndex);
                SetLastAnimatedStars(goldPrice);
            }
        }
        currentSelectedItemIndex = itemIndex;
        if(selectScrollPips != null) {
            selectScrollPips.OnSelectionChange(currentSelectedItemIndex);
        }
        UpdateSelectionArrows(itemIndex, activeItem.GetNumSelectionItems());
    }

    /// <summary>
    /// Stays of 2 seconds or less are not reported. The campaign progress is sent with 1 added to
    /// each level index.
    /// </summary>
    private void TimeOnCurrentWeaponAnalytics(string swrveID) {
        float deltaTime = Time.realtimeSinceStartup - currentWeaponSelectTime;
        if(deltaTime > 2f) {
            TimeSpan timeSpan = TimeSpan.FromSeconds(deltaTime);
            AnalyticsSubmitter.Instance.Submit(new MenuItemAnalyticsEvent(swrveID,
                new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                new AnalyticsAttributes.TimeSpentInMenu(timeSpan),
                new AnalyticsAttributes.PlayerLevel(playerInstanceState.GetCurrentLevel()),
                new AnalyticsAttributes.CampaignProgress(
                    LevelManager.Instance.LatestCompletedLevel.DistrictIndex + 1,
                    LevelManager.Instance.LatestCompletedLevel.TowerIndex + 1,
                    LevelManager.Instance.LatestCompletedLevel.FloorIndex + 1
                    )
                ));
        }
    }
    
    //Starting at 0, this first position is at the selection, and then extends all the way up to the size of the ribbon
    private void UpdateSelectionArrows(int itemIndex, int numItems) {
        // With 4 items, index 0 hides the lower arrow and index 3 hides the upper one. With -1
        // selected, the lower arrow is hidden and the upper one shows whenever there is at least
        // one item.
        if(lowerSelectionArrow != null) {
            NGUITools.SetActiveSelf(lowerSelectionArrow.gameObject, itemIndex > 0);
        }
        if(upperSelectionArrow != null) {
            NGUITools.SetActiveSelf(upperSelectionArrow.gameObject, itemIndex < numItems - 1);
        }
    }
    
    public string GetActiveItemPrefabName(int itemIndex) {
        return activeItem.GetPrefabName(itemIndex);
    }
    
    /// <summary>
    /// Always reports true; the name is empty when no weapon is set.
    /// </summary>
    public bool GetActiveItemGroup(out string activeWeapon) {
        activeWeapon = activeItem.GetWeaponName(0);
        return true;
    }
    
    public int GetCurrentWeaponAmmo() {
        return activeItem.GetOwnedAmmo(0);
    }
    
    public int GetWeaponAmmo(string weaponName, int level) {
        return activeItem.GetWeaponAmmo(weaponName, level);
    }
    
    public int GetInitialWeaponAmmo(string weaponName, int index) {
        return activeItem.GetWeaponInitialAmmo(weaponName, index);
    }
    
    /// <summary>
    /// Stats of the selected level. With nothing selected, the index is -1 and is passed through as
    /// it is.
    /// </summary>
    public CustomisationMgr.WeaponStats GetCurrentSelectedWeaponStats() {
        return playerInstanceState.GetWeaponStats(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex);
    }
    
    //Discounts to money, hmm...
    private static bool DoesDiscountApply(Discount d, ActiveShopItem a, int i) {
        // Names are compared ignoring case, and the level must equal the selection index exactly.
        // The ammo flag is not checked here.
        return a.GetWeaponName(i).ToUpper() == d.weaponName.ToUpper() && i == d.weaponLevel;
    }
    
    public int GetMoneyPrice(bool isCoins, int itemIndex, bool isStars) {
        // Dispatches on the options mode. Weapon levels use discounts, patterns and attachments
        // return their own prices, and -1 means no pattern or attachment is highlighted.
        OptionsActive optionsStatus = GetOptionsActiveStatus();
        if(optionsStatus == OptionsActive.None) {
            foreach(Discount d in discounts) {
                // The first matching discount with a non-negative price wins. Gold price 100 with
                // goldDiscount 0.25 takes off ceil(25) = 25, giving 75. Price 3 with 0.5 takes off
                // ceil(1.5) = 2, giving 1. Price 1 with 0.9 would give 0 and is lifted to the
                // minimum of 1.
                if(DoesDiscountApply(d, activeItem, itemIndex)) {
                    //Base price
                    int thePrice = activeItem.GetPrice(isCoins, itemIndex, isStars);
                    // Star prices ignore discounts.
                    if(isStars) {
                        return thePrice;
                    }
                    else if(thePrice >= 0) {
                        int reducedPrice = Mathf.CeilToInt(thePrice*(isCoins ? d.coinDiscount : d.goldDiscount));
                        return Mathf.Max(1, thePrice - reducedPrice);
                    }
                }
            }
            // With no applicable discount, the raw price for the requested currency is returned.
            return activeItem.GetPrice(isCoins, itemIndex, isStars);
        }
        else if(optionsStatus == OptionsActive.Patterns) {
            // Pattern prices carry no discount, and isStars plays no part here: any request other
            // than coins returns the gold price.
            if(selectedPatternIndex == -1) {
                return -1;
            }
            List<CustomisationMgr.WeaponPattern> equipment = GetCurrentSelectedPatterns();
            CustomisationMgr.WeaponPattern weaponPattern = equipment[selectedPatternIndex];
            return isCoins ? weaponPattern.coinPrice : weaponPattern.goldPrice;
        }
        else if(optionsStatus == OptionsActive.Attachments) {
            if(selectedAttachmentIndex == -1) {
                return -1;
            }
            List<CustomisationMgr.WeaponAttachment> equipment = GetCurrentSelectedAttachments();
            CustomisationMgr.WeaponAttachment weaponAttachment = equipment[selectedAttachmentIndex];
            return GetAttachmentPrice(isCoins, weaponAttachment);
        }
        return 0;
    }

    /// <summary>
    /// Uses the same rounding as weapon discounts. Coin price 40 with coinDiscount 0.1 takes off
    /// ceil(4) = 4, giving 36, and the result is never below 1. A negative price is returned
    /// unchanged.
    /// </summary>
    private int GetAttachmentPrice(bool isCoins, CustomisationMgr.WeaponAttachment currentAttachment) {
        int thePrice = isCoins ? currentAttachment.coinPrice : currentAttachment.goldPrice;
        foreach (AttachmentDiscount ad in attachmentDiscounts) {
            if(ad.attachmentID == currentAttachment.uniqueTag && thePrice >= 0) {
                int reducedPrice = Mathf.CeilToInt(thePrice * (isCoins ? ad.coinDiscount : ad.goldDiscount));
                return Mathf.Max(1, thePrice - reducedPrice);
            }
        }
        return thePrice;
    }
    
    //Possible values of itemIndex = [-1, upgrades.size()], inclusive
    public PurchaseResult RequestPurchase(bool isCoins, int itemIndex, float purchaseAudioDelay, bool isStars = false, bool isAmmo = false) {
        // In weapon mode, itemIndex picks the level to price and deliver. In pattern and
        // attachment modes, the price comes from the highlighted option and delivery uses
        // currentSelectedItemIndex.
        int thePrice = GetMoneyPrice(isCoins, itemIndex, isStars);
        
        // For ammo, the computed price is replaced by the ammo item's coin price when that is
        // positive; otherwise the gold value from GetAmmoPrice is used.
        if(isAmmo) {
            int coin, gold, star;
            GetAmmoPrice(itemIndex, out coin, out gold, out star);
            bool isCoinsAmmo = coin > 0;
            thePrice = isCoinsAmmo ? coin : gold;
        }

        // The player state deducts the currency here. Every later branch works on the assumption
        // that the charge has already been taken.
        bool foundAndBoughtCash = playerInstanceState.AttemptPurchase(thePrice, isCoins, isStars);
        if(foundAndBoughtCash) {
            PlayPurchaseEffect();
            OptionsActive optionsStatus = GetOptionsActiveStatus();
            if (optionsStatus == OptionsActive.None) {
                {
                    //Play a sound
                    string audioClipName = activeItem.GetPurchaseAudioName(itemIndex, isAmmo);
                    // The sound is loaded by resource path and played after purchaseAudioDelay
                    // through Invoke. Invoke calls PlayPurchaseItemSound by its name, so renaming
                    // that method silences the sound.
                    UnityEngine.Object loadedAudio = Resources.Load(audioClipName);
                    if (loadedAudio != null) {
                        purchaseAudioClip = loadedAudio as AudioClip;
                        Invoke("PlayPurchaseItemSound", purchaseAudioDelay);
                    }
                }
                // The bundle check comes first, so the bundle index never reaches the
                // single-weapon delivery below.
                if (activeItem.IsBundle(itemIndex)) {
                    NotifyEventDistributorBundle();
                    DeliverWeaponBundle(activeItem.GetWeaponName(itemIndex));
                    playerInstanceState.ApplyXPPurchaseBonus(activeItem.GetPurchaseXPBonus(itemIndex));
                    return PurchaseResult.Success;
                }
                else if (isAmmo) {
                    int extraAmmo = activeItem.GetExtraAmmo(itemIndex);
                    // Ammo is delivered for itemIndex as given. The amount is the ammo item's
                    // extraAmmo for that level.
                    DeliverWeaponAmmo(activeItem.GetWeaponName(itemIndex), itemIndex, extraAmmo);
                    playerInstanceState.ApplyXPPurchaseBonus(activeItem.GetPurchaseXPBonus(itemIndex));
                    string swrveID = activeItem.GetSwrveID(itemIndex, isAmmo);
                    AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Gun_Ammo_Any,
                        swrveID, extraAmmo, isCoins, thePrice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
                    return PurchaseResult.Success;
                }
                else {
                    // The purchase event goes out before delivery and carries the selection index.
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Weapon, itemIndex));
                    DeliverWeapon(activeItem.GetWeaponName(itemIndex), itemIndex, activeItem.GetPurchaseXPBonus(itemIndex), activeItem.GetDefaultWeaponPattern(itemIndex));
                    string swrveID = activeItem.GetSwrveID(itemIndex, isAmmo);
                    AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Gun_Any,
                        swrveID, 1, isCoins, thePrice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop, false);
                    // When FacebookProxy reports a login, the weapon purchase is also posted as a
                    // shop item keyed by its swrveID.
                    if (FacebookProxy.Instance.IsLoggedIn) {
                        OpenGraphShopItem ogsItem = new OpenGraphShopItem(swrveID, OpenGraphShopItemType.Weapon);
                        ogsItem.Buy(false, null);
                    }
                    return PurchaseResult.Success;
                }
            }
            else if (optionsStatus == OptionsActive.Patterns) {
                // Pattern and attachment purchases use currentSelectedItemIndex, and they need a
                // highlighted entry to index into.
                List<CustomisationMgr.WeaponPattern> equipment = activeItem.GetWeaponPatterns(currentSelectedItemIndex);
                CustomisationMgr.WeaponPattern weaponPattern = equipment[selectedPatternIndex];
                DeliverWeaponPattern(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex, weaponPattern.purchaseXPBonus, weaponPattern.uniqueTag);
                AnalyticsSubmitter.Instance.SubmitGunUpgradePurchase(activeItem.GetSwrveID(currentSelectedItemIndex, false),
                    AnalyticsSubmitter.PurchaseStatType.Gun_Pattern_Any,
                    weaponPattern.swrveID, 1, isCoins, thePrice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop);
                return PurchaseResult.Success;
            }
            else if (optionsStatus == OptionsActive.Attachments) {
                List<CustomisationMgr.WeaponAttachment> equipment = activeItem.GetWeaponAttachments(currentSelectedItemIndex);
                CustomisationMgr.WeaponAttachment weaponAttachment = equipment[selectedAttachmentIndex];
                {
                    // Counted before delivery, so the event carries the number of attachments
                    // owned before this one.
                    int attachmentCount = playerInstanceState.GetWeaponAttachmentsOwnedCount(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex);
                    SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Weapon, attachmentCount));
                }
                DeliverWeaponAttachment(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex, weaponAttachment.purchaseXPBonus, weaponAttachment.uniqueTag);
                AnalyticsSubmitter.Instance.SubmitGunUpgradePurchase(activeItem.GetSwrveID(currentSelectedItemIndex, false),
                    AnalyticsSubmitter.PurchaseStatType.Gun_Attachment_Any,
                    weaponAttachment.swrveID, 1, isCoins, thePrice, AnalyticsAttributes.PurchaseOriginType.OriginType.Shop);
                return PurchaseResult.Success;
            }
            else {
                // Returns the charged amount to the currency that was used: coins when isCoins is
                // set, gold otherwise.
                if(isCoins) {
                    playerInstanceState.AddCoinEarned(thePrice);
                }
                else {
                    playerInstanceState.AddGoldEarned(thePrice);
                }
                return PurchaseResult.Fail_ErrorRefund;
            }
        }
        else {
            return PurchaseResult.Fail_NotEnoughCash;
        }
    }
    
    /// <summary>
    /// Invoked by name from RequestPurchase. It clears the clip afterwards, so the next purchase
    /// loads its own.
    /// </summary>
    private void PlayPurchaseItemSound() {
        NGUITools.PlaySound(purchaseAudioClip);
        purchaseAudioClip = null;
    }
    
    /// <summary>
    /// Sends three events to the distributor before the bundle is delivered: one purchase event and
    /// two upgrade events, with the values as given.
    /// </summary>
    private void NotifyEventDistributorBundle() {
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Weapon, 0));
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Weapon, 1));
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Upgrade, GameplayEvent.PurchasedThing.Weapon, 4));
    }
    
    /// <summary>
    /// The equip sound is played whether or not EquipWeapon succeeds. The item populator is
    /// refreshed afterwards and must already be registered.
    /// </summary>
    public void OnEquipCurrent(int itemIndex, float equipAudioDelay) {
        if(playerInstanceState.EquipWeapon(activeItem.GetWeaponName(itemIndex), itemIndex)) {
        } else {
        }
        {
            //Play a sound
            string audioClipName = activeItem.GetEquipAudioName(itemIndex);
            UnityEngine.Object loadedAudio = Resources.Load(audioClipName);
            if(loadedAudio != null) {
                equipAudioClip = loadedAudio as AudioClip;
                Invoke("PlayEquipWeaponSound", equipAudioDelay);
            }
        }
        itemPopulator.OnPriceStatusChange();
    }
    
    /// <summary>
    /// Only the patterns branch notifies its populator after a successful equip; the attachments
    /// branch only equips. In None mode nothing happens.
    /// </summary>
    public void OnEquipCurrentCustomisation() {
        OptionsActive optionsStatus = GetOptionsActiveStatus();
        if(optionsStatus == OptionsActive.Patterns) {
            List<CustomisationMgr.WeaponPattern> equipment = activeItem.GetWeaponPatterns(currentSelectedItemIndex);
            CustomisationMgr.WeaponPattern weaponPattern = equipment[selectedPatternIndex];
            if(!playerInstanceState.EquipWeaponPattern(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex, weaponPattern.uniqueTag)) {
                return;
            }
            patternPopulator.OnEquippedStatusChange();
        }
        else if(optionsStatus == OptionsActive.Attachments) {
            List<CustomisationMgr.WeaponAttachment> equipment = activeItem.GetWeaponAttachments(currentSelectedItemIndex);
            CustomisationMgr.WeaponAttachment weaponAttachment = equipment[selectedAttachmentIndex];
            if(!playerInstanceState.EquipWeaponAttachment(activeItem.GetWeaponName(currentSelectedItemIndex), currentSelectedItemIndex, weaponAttachment.uniqueTag)) {
                return;
            }
        }
    }
    
    private void PlayEquipWeaponSound() {
        NGUITools.PlaySound(equipAudioClip);
        equipAudioClip = null;
    }
    
    /// <summary>
    /// Passing -1 checks whether any level of the weapon is equipped.
    /// </summary>
    public bool IsWeaponEquipped(string uniqueTag) {
        return IsWeaponEquipped(uniqueTag, -1); 
    }
    
    public bool IsWeaponEquipped(string uniqueTag, int level) {
        // A bundle slot is never reported as equipped. For -1, IsBundle compares -2 with the
        // upgrade count and answers false, so the call reaches the any-level check.
        if(activeItem.IsBundle(level)) {
            return false;   //Bundle is not equippable
        }
        if(level < 0) {
            return playerInstanceState.IsWeaponEquipped(uniqueTag);
        }
        return playerInstanceState.IsWeaponEquipped(uniqueTag, level);
    }
    
    public bool IsWeaponOwned(string uniqueTag) {
        return playerInstanceState.IsWeaponOwned(uniqueTag);
    }
    
    public bool IsBundleOwned(string weaponTag) {
        return ActiveShopItem.IsABundleOwned(weaponTag, customisationMgr, playerInstanceState);
    }
    
    /// <summary>
    /// The XP bonus and the purchase flag apply only when the player state accepts the level. The
    /// discount is cleared and the prices are refreshed even when it does not.
    /// </summary>
    public void DeliverWeapon(string weaponTag, int newLevel, float purchaseXPBonus, string defaultPatternTag) {
        if(playerInstanceState.AcceptWeaponLevel(weaponTag, newLevel, defaultPatternTag, true)) {
            playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
            playerInstanceState.SetHasMadeWeaponPurchase();
        }
        ClearDiscount(weaponTag, newLevel, false);
        if(itemPopulator != null) {
            itemPopulator.OnPriceStatusChange();
        }
    }
    
    /// <summary>
    /// Pattern and attachment deliveries need their populators registered. They update them only
    /// when the player state accepted the item.
    /// </summary>
    public void DeliverWeaponPattern(string weaponTag, int weaponLevel, float purchaseXPBonus, string weaponPatternTag) {
        if(playerInstanceState.AcceptWeaponPattern(weaponTag, weaponLevel, weaponPatternTag)) {
            playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
            patternPopulator.OnOwnedStatusChange();
        }
    }
    
    public void DeliverWeaponAttachment(string weaponTag, int weaponLevel, float purchaseXPBonus, string weaponAttachmentTag) {
        if(playerInstanceState.AcceptWeaponAttachment(weaponTag, weaponLevel, weaponAttachmentTag)) {
            playerInstanceState.ApplyXPPurchaseBonus(purchaseXPBonus);
            if (customisationInfo != null) {
                customisationInfo.OnWeaponAttachmentInfoChange();
            }
            attachmentPopulator.OnOwnedStatusChange();
        }
    }
    
    private void DeliverWeaponBundle(string weaponTag) {
        //Bundle must deliver all lower level items, then (but maybe not in the same transaction) all ammo
        CustomisationMgr.WeaponType weaponType;
        // Levels 0 to upgrades.Count inclusive are the base and every upgrade; with 3 upgrades
        // that is levels 0-3. Each level not yet owned is granted with the default pattern that
        // the active item gives for that index. Only the base-level weapon discount is cleared
        // afterwards.
        if(customisationMgr.FindWeaponType(weaponTag, out weaponType)) {
            int maxLevelPlusOneIndex = weaponType.upgrades.Count;
            bool changed = false;
            for(int i = 0; i < maxLevelPlusOneIndex + 1; ++i) {
                if(!playerInstanceState.IsWeaponUpgradeOwned(weaponTag, i)) {
                    playerInstanceState.AcceptWeaponLevel(weaponTag, i, activeItem.GetDefaultWeaponPattern(i), true);
                    changed = true;
                }
            }
            if(changed) {
                ClearDiscount(weaponTag, 0, false);
                itemPopulator.OnPriceStatusChange();
            }
        }
    }
    
    private void DeliverWeaponAmmo(string weaponTag, int weaponLevel, int numAmmo) {
        CustomisationMgr.WeaponType weaponType;
        if(customisationMgr.FindWeaponType(weaponTag, out weaponType)) {
            // The ammo cap comes from GetAmmoMaxClip for currentSelectedItemIndex, and only ammo
            // discounts stored at level 0 are cleared.
            playerInstanceState.AcceptWeaponAmmo(weaponTag, weaponLevel, numAmmo, GetAmmoMaxClip(weaponTag, currentSelectedItemIndex));
            ClearDiscount(weaponTag, 0, true);
            itemPopulator.OnPriceStatusChange();
        }
    }

    private void RefreshPedastalObject(int itemIndex) {
    }

    /// <summary>
    /// Load callback from CustomWeaponManager. It replaces any previous pedestal model with a new
    /// child of weaponPedastal named after the weapon. It then places the model using the active
    /// item's frontend transform for the current selection, turns it 90 degrees about the up axis,
    /// and applies the configured custom elements before activating it.
    /// </summary>
    private void AssembleWeapon(string weaponName, bool succeded) {
        if(pedastalObject != null) {
            NGUITools.Destroy(pedastalObject);
        }
        GameObject newObj = NGUITools.AddChild(weaponPedastal.gameObject);
        pedastalObject = newObj;
        pedastalObject.name = weaponName;

        {
            CustomisationMgr.WeaponFrontendTransform cfParam = activeItem.GetFrontendTransform(currentSelectedItemIndex);
            pedastalObject.transform.localScale = new Vector3(cfParam.CustomisationScale, cfParam.CustomisationScale, cfParam.CustomisationScale);
            pedastalObject.transform.localPosition = cfParam.CustomisationOffset;
            pedastalObject.transform.localRotation = Quaternion.AngleAxis(90.0f, Vector3.up);
        }
        CustomWeaponManager.Instance.ApplyChangesTo(pedastalObject, weaponName);
        NGUITools.SetActive(pedastalObject, true);
    }
    
    /// <summary>
    /// A PADLOCK child is hidden only when a model was shown. Cached custom elements are then
    /// unloaded for the prefab names at indexes 0 to the item count minus 1, which needs activeItem
    /// to still be set.
    /// </summary>
    public void DestroyPedastalObject() {
        if(pedastalObject != null) {
            NGUITools.Destroy(pedastalObject);
            
            Transform padlock = weaponPedastal.FindChild("PADLOCK");
            if(padlock != null) {
                NGUITools.SetActive(padlock.gameObject, false);
            }
        }
        for(int i=0; i < activeItem.GetNumSelectionItems(); ++i) {
            CustomWeaponManager.Instance.UnloadAllElementFor(activeItem.GetPrefabName(i));
        }
    }
    
    /// <summary>
    /// True only for owned levels, since only those produce Equipped or Equippable; the out prices
    /// are discarded.
    /// </summary>
    public bool IsCurrentSelectedItemCustomisable() {
        {
            int piggyBank1, piggyBank2, piggyBank3;
            InteractionStatus status = GetInteractionStatus(currentSelectedItemIndex, out piggyBank1, out piggyBank2, out piggyBank3);
            return status == InteractionStatus.Equipped || status == InteractionStatus.Equippable;
        }
    }
    
    public List<CustomisationMgr.WeaponPattern> GetCurrentSelectedPatterns() {
        return activeItem.GetWeaponPatterns(currentSelectedItemIndex);
    }
    
    public List<CustomisationMgr.WeaponAttachment> GetCurrentSelectedAttachments() {
        return activeItem.GetWeaponAttachments(currentSelectedItemIndex);
    }
    
    /// <summary>
    /// Set by the prompt methods. OnWeaponMenuActivate centres on promptedItem in preference to the
    /// equipped weapon and then clears it.
    /// </summary>
    public string promptedItem = string.Empty;
    public int promptedItemLevel = -1;
    public string promptedAttachment = string.Empty;
    
    /// <summary>
    /// The index is set before OnDisplayWeaponSkinChange because that rebuild reads the highlighted
    /// pattern. Selecting the same pattern again skips the rebuild, and an unknown tag clears the
    /// selection without rebuilding.
    /// </summary>
    public void SetSelectedWeaponPattern(string patternUniqueTag) {
        List<CustomisationMgr.WeaponPattern> patterns = GetCurrentSelectedPatterns();
        int index = 0;
        foreach(CustomisationMgr.WeaponPattern pattern in patterns) {
            if(pattern.uniqueTag == patternUniqueTag) {
                bool changed = selectedPatternIndex != index;
                if(changed) {
                    selectedPatternIndex = index;
                    OnDisplayWeaponSkinChange();
                }
                return;
            }
            ++index;
        }
        selectedPatternIndex = -1;
    }
    
    /// <summary>
    /// An unknown tag clears the selection and refreshes the info panel, without rebuilding the
    /// model.
    /// </summary>
    public void SetSelectedWeaponAttachment(string attachmentUniqueTag) {
        List<CustomisationMgr.WeaponAttachment> attachments = GetCurrentSelectedAttachments();
        int index = 0;
        foreach(CustomisationMgr.WeaponAttachment attach in attachments) {
            if(attach.uniqueTag == attachmentUniqueTag) {
                bool changed = selectedPatternIndex != currentSelectedItemIndex;
                if(changed) {
                    selectedAttachmentIndex = index;
                    if (customisationInfo != null) {
                        customisationInfo.OnWeaponAttachmentInfoChange();
                    }
                    // The rebuild shows the highlighted attachment on top of the ones already
                    // equipped.
                    OnDisplayWeaponAttachmentChange();
                }
                return;
            }
            ++index;
        }
        selectedAttachmentIndex = -1;
        if (customisationInfo != null) {
            customisationInfo.OnWeaponAttachmentInfoChange();
        }
    }
    
    /// <summary>
    /// These queries go through activeItem with the selected level. With no level selected (-1)
    /// they answer false.
    /// </summary>
    public bool IsWeaponPatternEquipped(string patternUniqueTag) {
        return activeItem.IsWeaponPatternEquipped(currentSelectedItemIndex, patternUniqueTag);
    }
    
    public bool IsWeaponAttachmentEquipped(string attachmentUniqueTag) {
        return activeItem.IsWeaponAttachmentEquipped(currentSelectedItemIndex, attachmentUniqueTag);
    }
    
    public bool IsWeaponPatternOwned(string patternUniqueTag) {
        return activeItem.IsWeaponPatternOwned(currentSelectedItemIndex, patternUniqueTag);
    }
    
    public bool IsWeaponAttachmentOwned(string attachmentUniqueTag) {
        return activeItem.IsWeaponAttachmentOwned(currentSelectedItemIndex, attachmentUniqueTag);
    }

    public enum InteractionStatus {
        Locked,
        Equipped,
        Equippable,
        Soldout,
        Buyable,
        Inactive,
        InsufficientStars,
        Uninitiailised
    };
    
    /// <summary>
    /// Checks run in order: nothing highlighted gives Inactive, then Equipped, then Equippable, and
    /// otherwise Buyable with the pattern's list prices, which carry no discount.
    /// </summary>
    public InteractionStatus GetCurrentPatternStatus(out int coinPrice, out int goldPrice) {
        coinPrice = 0;
        goldPrice = 0;
        bool validIndex = (selectedPatternIndex >= 0);
        if(!validIndex) {
            return InteractionStatus.Inactive;
        }
        List<CustomisationMgr.WeaponPattern> patterns = GetCurrentSelectedPatterns();
        CustomisationMgr.WeaponPattern currentPattern = patterns[selectedPatternIndex];
        if(IsWeaponPatternEquipped(currentPattern.uniqueTag)) {
            return InteractionStatus.Equipped;
        }
        else if(IsWeaponPatternOwned(currentPattern.uniqueTag)) {
            return InteractionStatus.Equippable;
        }
        coinPrice = currentPattern.coinPrice;
        goldPrice = currentPattern.goldPrice;
        return InteractionStatus.Buyable;
    }
    
    /// <summary>
    /// Same order as the pattern status, but the Buyable prices are discounted through
    /// GetAttachmentPrice.
    /// </summary>
    public InteractionStatus GetCurrentAttachmentStatus(out int coinPrice, out int goldPrice) {
        coinPrice = 0;
        goldPrice = 0;
        bool validIndex = (selectedAttachmentIndex >= 0);
        if(!validIndex) {
            return InteractionStatus.Inactive;
        }
        List<CustomisationMgr.WeaponAttachment> attachments = GetCurrentSelectedAttachments();
        CustomisationMgr.WeaponAttachment currentAttachment = attachments[selectedAttachmentIndex];
        if(IsWeaponAttachmentEquipped(currentAttachment.uniqueTag)) {
            return InteractionStatus.Equipped;
        }
        else if(IsWeaponAttachmentOwned(currentAttachment.uniqueTag)) {
            return InteractionStatus.Equippable;
        }
        coinPrice = GetAttachmentPrice(true, currentAttachment);
        goldPrice = GetAttachmentPrice(false, currentAttachment);
        return InteractionStatus.Buyable;
    }
    
    /// <summary>
    /// Returns the highlighted attachment's stats for preview, but only while that attachment is
    /// not equipped. An equipped or absent attachment yields false with null stats.
    /// </summary>
    public bool DoesWeaponAttachmentModifyBaseStats(out CustomisationMgr.WeaponStats stats) {
        stats = null;
        bool outsideOfBounds = selectedAttachmentIndex < 0;
        if(outsideOfBounds) {
            return false;
        }
        List<CustomisationMgr.WeaponAttachment> attachments = GetCurrentSelectedAttachments();
        CustomisationMgr.WeaponAttachment currentAttachment = attachments[selectedAttachmentIndex];
        if(IsWeaponAttachmentEquipped(currentAttachment.uniqueTag)) {
            return false;
        }
        stats = currentAttachment.stats;
        return true;
    }
    
    public FrontendWeaponsMediator.OptionsActive GetOptionsActiveStatus() {
        if(isOptionPatternsActive && !isOptionAttachmentsActive) {
            return FrontendWeaponsMediator.OptionsActive.Patterns;
        }
        else if(!isOptionPatternsActive && isOptionAttachmentsActive) {
            return FrontendWeaponsMediator.OptionsActive.Attachments;
        }
        return FrontendWeaponsMediator.OptionsActive.None;
    }

    private bool isOptionPatternsActive = false;
    private bool isOptionAttachmentsActive = false;
    
    /// <summary>
    /// Switching patterns off drops the highlight, so GetCurrentWeaponPatternResource falls back to
    /// the equipped pattern.
    /// </summary>
    public void SetOptionPatternsActive(bool isActive) {
        isOptionPatternsActive = isActive;
        if(false == isActive) {
            selectedPatternIndex = -1;
        }
    }

    /// <summary>
    /// Always rebuilds the model to match the new mode. Switching off drops the highlighted
    /// attachment first, so the rebuild shows only the equipped attachments.
    /// </summary>
    public void SetOptionAttachmentsActive(bool isActive) {
        isOptionAttachmentsActive = isActive;
        if(false == isActive) {
            selectedAttachmentIndex = -1;
            if (customisationInfo != null) {
                customisationInfo.OnWeaponAttachmentInfoChange();
            }
        }
        OnDisplayWeaponAttachmentChange();
    }
    
    public void GetAmmoPrice(int itemIndex, out int coinPrice, out int goldPrice, out int starPrice) {
        activeItem.GetAmmoPrice(itemIndex, out coinPrice, out goldPrice, out starPrice);
    }
    
    public int GetAmmoMaxClip(string weaponName, int index) {
        return activeItem.GetWeaponMaxAmmo(weaponName, index);
    }
    
    /// <summary>
    /// Prices are filled first, for every outcome, and follow the options mode. Checks then run in
    /// order. Coming soon gives Locked, and the bundle gives Soldout or Buyable. An unowned level
    /// whose star price exceeds the player's stars gives InsufficientStars. Any other unowned level
    /// is Buyable or Locked, as decided below, and an owned level is Equipped or Equippable.
    /// </summary>
    public InteractionStatus GetInteractionStatus(int itemIndex, out int coinPrice, out int goldPrice, out int starPrice) {
        coinPrice = GetMoneyPrice(true, itemIndex, false);
        goldPrice = GetMoneyPrice(false, itemIndex, false);
        starPrice = GetMoneyPrice(false, itemIndex, true);
        
        string weaponName = activeItem.GetWeaponName(itemIndex);

        if(activeItem.IsComingSoon(itemIndex)) {
            return InteractionStatus.Locked;
        }
        
        if(activeItem.IsBundle(itemIndex)) {
            bool isOwned = IsBundleOwned(activeItem.GetWeaponName(itemIndex));
            return isOwned ? InteractionStatus.Soldout : InteractionStatus.Buyable;
        }
        
        if(starPrice > LevelProgressionData.Instance.GetTotalStarCount() && !playerInstanceState.IsWeaponUpgradeOwned(weaponName, itemIndex)) {
            return InteractionStatus.InsufficientStars;
        }
        
        if(!playerInstanceState.IsWeaponUpgradeOwned(weaponName, itemIndex)) {
            // Level 2 is buyable only when level 1 is owned, while the base at 0 always is.
            bool nextOwned = itemIndex <= 0 || playerInstanceState.IsWeaponUpgradeOwned(weaponName, itemIndex-1);
            return nextOwned ? InteractionStatus.Buyable : InteractionStatus.Locked;
        }
        bool equipped = playerInstanceState.IsWeaponEquipped(weaponName, itemIndex);
        return equipped ? InteractionStatus.Equipped : InteractionStatus.Equippable;
    }
    
    /// <summary>
    /// Reports the first matching discount as whole percentages, truncated, so 0.25 gives 25 and
    /// 0.333 gives 33. Names are compared case-sensitively here, and the ammo flag is ignored.
    /// </summary>
    public bool IsDiscounted(int itemIndex, out int coinDiscount, out int goldDiscount) {
        coinDiscount = 0;
        goldDiscount = 0;
        foreach(Discount d in discounts) {
            if(d.weaponName == activeItem.GetWeaponName(itemIndex) && d.weaponLevel == itemIndex) {
                coinDiscount = (int)(d.coinDiscount*100.0f);
                goldDiscount = (int)(d.goldDiscount*100.0f);
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Needs a highlighted attachment. It matches by uniqueTag and truncates percentages in the
    /// same way as IsDiscounted.
    /// </summary>
    public bool IsAttachmentDiscounted(out int coinDiscount, out int goldDiscount) {
        coinDiscount = 0;
        goldDiscount = 0;
        if(selectedAttachmentIndex == -1) {
            return false;
        }
        List<CustomisationMgr.WeaponAttachment> attachments = GetCurrentSelectedAttachments();
        CustomisationMgr.WeaponAttachment currentAttachment = attachments[selectedAttachmentIndex];
        foreach(AttachmentDiscount d in attachmentDiscounts) {
            if(d.attachmentID == currentAttachment.uniqueTag) {
                coinDiscount = (int)(d.coinDiscount*100.0f);
                goldDiscount = (int)(d.goldDiscount*100.0f);
                return true;
            }
        }
        return false;
    }
    
    public bool ShouldPlayStarAnimation(int starPrice) {
        if(starPrice > starMediator.LastStarTotalAnimated &&
           starPrice <= LevelProgressionData.Instance.GetTotalStarCount())
        {
            return true;
        }
        
        return false;
    }
    
    public void SetLastAnimatedStars(int starPrice) {
        starMediator.SetLastStarTotal(starPrice);
    }

    public void Register(FrontendWeaponsAmmoForUnownedWeaponPanel inAmmoForUnownedWeaponPanel) {
        ammoForUnownedWeaponPanel = inAmmoForUnownedWeaponPanel;
    }
    
    /// <summary>
    /// When the grid finishes populating, it calls RefreshTutorialReference, which may start the
    /// purchase tutorial.
    /// </summary>
    public void Register(FrontendWeaponsItemPopulator inItemPopulator) {
        itemPopulator = inItemPopulator;
        itemPopulator.gridPopulated = RefreshTutorialReference;
    }
    
    public void Register(FrontendWeaponsPatternsPopulator inPatternPopulator) {
        patternPopulator = inPatternPopulator;
    }
    
    public void Register(FrontendWeaponsAttachmentsPopulator inAttachmentPopulator) {
        attachmentPopulator = inAttachmentPopulator;
    }
    
    public void Register(FrontendWeaponsCustomisationInformationPanel inCustomisationInfo) {
        customisationInfo = inCustomisationInfo;
    }
    
    /// <summary>
    /// Registered pips are set up straight away with the current item count and selection.
    /// </summary>
    public void Register(FrontendWeaponsDiscreteScrollPips inSelectScrollPips) {
        selectScrollPips = inSelectScrollPips;
        if (selectScrollPips != null) {
            selectScrollPips.OnRegister(activeItem.GetNumSelectionItems(), currentSelectedItemIndex);
        }
    }
    
    /// <summary>
    /// The arrow's isUpper flag decides which of the two slots it fills.
    /// </summary>
    public void Register(FrontendWeaponsItemArrows inItemArrow) {
        if(inItemArrow.isUpper) {
            upperSelectionArrow = inItemArrow;
        }
        else {
            lowerSelectionArrow = inItemArrow;
        }
        
        // in case we are already selected
        if (NGUITools.GetActive(inItemArrow.transform.parent.gameObject)) {
            UpdateSelectionArrows(currentSelectedItemIndex, activeItem.GetNumSelectionItems());
        }
    }
    
    private List<FrontendWeaponsRow> weaponRowElements = new List<FrontendWeaponsRow>();
    
    /// <summary>
    /// Rows are kept in registration order, and TriggerWeaponPurchaseTutorial uses the first one at
    /// level 0.
    /// </summary>
    public void Register(FrontendWeaponsRow newRow) {
        weaponRowElements.Add(newRow);
    }
    
    public void Unregister(FrontendWeaponsRow oldRow) {
        weaponRowElements.Remove(oldRow);
    }

    /// <summary>
    /// For the first row at level 0, OnClick is sent straight to the tutorial object when that
    /// weapon is already owned or the player cannot afford it. Otherwise the row runs the tutorial
    /// itself. A null object, or no row at level 0, does nothing.
    /// </summary>
    public void TriggerWeaponPurchaseTutorial(GameObject onWeaponPurchaseTutorial) {
        if(onWeaponPurchaseTutorial == null) {
            return;
        }
        foreach(FrontendWeaponsRow row in weaponRowElements) {
            if(row.GetWeaponLevel() == 0) {
                if(playerInstanceState.IsWeaponUpgradeOwned(row.GetWeaponName(), 0)) {
                    onWeaponPurchaseTutorial.SendMessage("OnClick");
                    return;
                }
                // Prices are those of the active item at index 0, and a price of -1 never counts
                // as affordable. For example, coin price 50 with 40 coins but gold price 5 with 10
                // gold is affordable.
                int coinPrice = GetMoneyPrice(true, 0, false);
                int goldPrice = GetMoneyPrice(false, 0, false);
                int coinCount = playerInstanceState.GetCurrentCoins();
                int goldCount = playerInstanceState.GetCurrentGold();
                bool canPurchase = (coinPrice >= 0 && coinCount >= coinPrice) || (goldPrice >= 0 && goldCount >= goldPrice);
                if(!canPurchase) {
                    onWeaponPurchaseTutorial.SendMessage("OnClick");
                    return;
                }
                row.TriggerWeaponPurchaseTutorial(onWeaponPurchaseTutorial);
                onWeaponPurchaseTutorial = null;
                return;
            }
        }
    }

    void PlayPurchaseEffect() {
        FrontendUtils.PlayParticleEffect(purchaseSuccessFX);
    }

    /// <summary>
    /// The tween is fetched from the item populator for the given index, replacing the inspector
    /// value. It is reset before playing so that it starts from the beginning.
    /// </summary>
    public void PlayStarAnimation(int index) {
        if(starUnlockFX != null) {
            FrontendUtils.PlayParticleEffect(starUnlockFX);
        }
        starUnlockTween = itemPopulator.GetStarUnlockForCentredElement(index);
        if(starUnlockTween != null) {
            NGUITools.SetActiveSelf(starUnlockTween.gameObject, true);
            starUnlockTween.Reset();
            starUnlockTween.Play(true);
        }
    }
    
    /// <summary>
    /// Parses a reference string, and the prefixes must match exactly. WEAPON_ followed by one of
    /// five names, compared ignoring case, gives that weapon at level 0. EQUIPPED_AMMO_ followed by
    /// an amount targets the equipped weapon's ammo. Anything else returns false with an empty tag
    /// and level -1.
    /// </summary>
    private bool DoItemReferenceLookUp(out string itemUniqueTag, string itemReference, out bool isWeapon, out bool isAmmo, out int weaponLevel) {
        const string kWeapon = "WEAPON_";
        const string kAmmo = "EQUIPPED_AMMO_";
        if(itemReference.StartsWith(kWeapon)) {
            string suffix = itemReference.Substring(kWeapon.Length);
            if(suffix.ToUpper() == "PISTOL") {
                itemUniqueTag = "Pistol";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            }
            else if(suffix.ToUpper() == "SHOTGUN") {
                itemUniqueTag = "Shotgun";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            }
            else if(suffix.ToUpper() == "AUTO") {
                itemUniqueTag = "Auto";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            }
            else if(suffix.ToUpper() == "MINIGUN") {
                itemUniqueTag = "Minigun";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            }
            else if(suffix.ToUpper() == "RPG") {
                itemUniqueTag = "RPG";
                isWeapon = true;
                isAmmo = false;
                weaponLevel = 0;
                return true;
            }
        }
        else if(itemReference.StartsWith(kAmmo)) {
            string uniqueWeaponTag = playerInstanceState.GetEquippedWeaponTag();
            string suffix = itemReference.Substring(kAmmo.Length);
            int ammoAmount;
            // A non-numeric amount becomes -1, which then has to equal an extraAmmo of -1 for the
            // search to succeed.
            if(!int.TryParse(suffix, out ammoAmount)) {
                ammoAmount = -1;
            }
            CustomisationMgr.TestConsumable c = new CustomisationMgr.TestConsumable();
            c.weaponName = uniqueWeaponTag;
            c.effect = CustomisationMgr.ConsumedEffect.Ammo;
            c.inner.lifetimeFloors = ammoAmount;
            string uniqueAmmoTag;
            // The reverse lookup only decides whether the search runs; uniqueAmmoTag is not read
            // afterwards.
            if(customisationMgr.ReverseLookUpUniqueTag(out uniqueAmmoTag, c, true, true, true, false)) {
                CustomisationMgr.ConsumableGroup group;
                customisationMgr.FindConsumableGroup(out group, CustomisationMgr.ConsumedEffect.Ammo);
                // The reported level is the position of the first consumable in the ammo group
                // that matches both amount and weapon. With amount 5, a match at position 2 yields
                // level 2.
                for(int i=0; i < group.consumables.Count; ++i) {
                    CustomisationMgr.ConsumableType ct = group.consumables[i];
                    if(ct.extraAmmo == ammoAmount && ct.weaponName == uniqueWeaponTag) {
                        itemUniqueTag = uniqueWeaponTag;
                        isWeapon = false;
                        isAmmo = true;
                        weaponLevel = i;
                        return true;
                    }
                }
            }
        }
        itemUniqueTag = string.Empty;
        isWeapon = false;
        isAmmo = false;
        weaponLevel = -1;
        return false;
    }
    
    //Here's the public interface for the opening dialogues: the list 
    public bool HasDiscounts() {
        return discounts.Count > 0;
    }

    public bool HasAttachmentDiscounts() {
        return attachmentDiscounts.Count > 0;
    }
    
    /// <summary>
    /// Uses IsTheSame, so names match ignoring case. Every matching entry is removed, duplicates
    /// included.
    /// </summary>
    private void ClearDiscount(string itemReference, int weaponLevel, bool isAmmo) {
        discounts.RemoveAll(
            delegate(Discount x) {
                return x.IsTheSame(itemReference, weaponLevel, isAmmo);
            }
        );
    }
    
    /// <summary>
    /// Only references that DoItemReferenceLookUp understands create a discount; any other
    /// reference is dropped without notice. The parameter order here is gold, then coin.
    /// </summary>
    public void ApplyDiscount(string itemReference, float goldDiscount, float coinDiscount) {
        bool isWeapon;
        bool isAmmo;
        int weaponLevel;
        string uniqueWeaponTag;
        if(DoItemReferenceLookUp(out uniqueWeaponTag, itemReference, out isWeapon, out isAmmo, out weaponLevel)) {
            Discount d = new Discount();
            d.weaponName = uniqueWeaponTag;
            d.weaponLevel = weaponLevel;
            d.isAmmo = isAmmo;
            d.coinDiscount = coinDiscount;
            d.goldDiscount = goldDiscount;
            discounts.Add(d);
        }
    }
    
    /// <summary>
    /// Direct form taking coin, then gold, the reverse of the reference overload. It always creates
    /// a weapon discount, never an ammo one.
    /// </summary>
    public void ApplyDiscount(string weaponTag, int weaponLevel, float coinDiscount, float goldDiscount) {
        Discount d = new Discount();
        d.weaponName = weaponTag;
        d.weaponLevel = weaponLevel;
        d.isAmmo = false;
        d.coinDiscount = coinDiscount;
        d.goldDiscount = goldDiscount;
        discounts.Add(d);
    }

    /// <summary>
    /// Stored without validation. The ID must equal an attachment's uniqueTag exactly to ever
    /// apply.
    /// </summary>
    public void ApplyAttachmentDiscount(string itemReference, float goldDiscount, float coinDiscount) {
        AttachmentDiscount ad = new AttachmentDiscount();
        ad.attachmentID = itemReference;
        ad.coinDiscount = coinDiscount;
        ad.goldDiscount = goldDiscount;
        attachmentDiscounts.Add(ad);
    }

    /// <summary>
    /// A weapon discount stays valid only while its level is unowned. An ammo discount stays valid
    /// while held ammo is below maxClip plus the pool modifier, so 7 held against a cap of 8 is
    /// still valid.
    /// </summary>
    public bool IsDiscountValid(string itemReference) {
        bool isWeapon;
        bool isAmmo;
        int weaponLevel;
        string uniqueWeaponTag;
        if(DoItemReferenceLookUp(out uniqueWeaponTag, itemReference, out isWeapon, out isAmmo, out weaponLevel)) {
            if(isWeapon) {
                return !playerInstanceState.IsWeaponUpgradeOwned(uniqueWeaponTag, weaponLevel);
            }
            else if(isAmmo) {
                int currentUsed = playerInstanceState.GetWeaponUses(uniqueWeaponTag, weaponLevel);
                int currentMax = playerInstanceState.GetWeaponStats(uniqueWeaponTag, weaponLevel).maxClip;
                currentMax += playerInstanceState.GetAmmoPoolModifier();
                return currentUsed < currentMax;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Only weapon references are gifted: level 0, no XP bonus, and the base type's first pattern
    /// as the default. Ammo references are ignored.
    /// </summary>
    public void GiftItem(string itemReference) {
        string uniqueWeaponTag;
        bool isWeapon;
        bool isAmmo;
        int wLevel;
        if (DoItemReferenceLookUp(out uniqueWeaponTag, itemReference, out isWeapon, out isAmmo, out wLevel)) {
            if(isWeapon) {
                CustomisationMgr.WeaponType weaponType;
                if(customisationMgr.FindWeaponType(uniqueWeaponTag, out weaponType)) {
                    DeliverWeapon(uniqueWeaponTag, 0, 0.0f, weaponType.patterns[0].uniqueTag);
                }
            }
        }
    }
    
    /// <summary>
    /// Opens the weapons screen by clicking its jump button. If the menu is not yet active, the
    /// weapon is preselected so that activation centres on it; if it is active, the ribbon moves
    /// there at once. promptedItem stays set either way for OnWeaponMenuActivate.
    /// </summary>
    public void PromptItem(string itemReference) {
        GameObject jobMaster = GameObject.Find("Button_JumpToWeapons");
        jobMaster.SendMessage("OnClick");
        suppressIGM = true;
        bool isWeapon;
        bool isAmmo;
        int promptedWeaponLevel;
        string promptUniqueWeaponTag;
        if(DoItemReferenceLookUp(out promptUniqueWeaponTag, itemReference, out isWeapon, out isAmmo, out promptedWeaponLevel)) {
            if(!isMenuActive) {
                if(isWeapon) {
                    //Because there's no "OnSelect" ahead of time for spinning game...
                    string swrveID = activeItem.GetSwrveID(currentSelectedItemIndex, false);
                    if(activeItem.SetWeaponIfDifferent(promptUniqueWeaponTag, currentSelectedItemIndex)) {
                        if(currentSelectedItemIndex >= 0) {
                            TimeOnCurrentWeaponAnalytics(swrveID);
                        }
                        currentWeaponSelectTime = Time.realtimeSinceStartup;
                    }
                    if(selectScrollPips != null) {
                        selectScrollPips.OnSelectionTypeChange(activeItem.GetNumSelectionItems());
                    }
                }
                promptedItem = promptUniqueWeaponTag;
                // Weapon references always select the base level 0, since DoItemReferenceLookUp
                // reports level 0 for them.
                UpdateCenterSelectionItem(promptedWeaponLevel);
            }
            else {
                MoveToCenter(promptUniqueWeaponTag);
            }
            //Wait until next activation
            promptedItem = promptUniqueWeaponTag;
        }
    }
    
    /// <summary>
    /// instantTransition fires the InstantTransition FSM event on the jump button instead of
    /// clicking it. Either way the weapon is centred and its level selected at once, and the prompt
    /// is recorded for the next activation.
    /// </summary>
    public void PromptItem(string weaponTag, int weaponLevel, bool instantTransition = false) {
        GameObject jobMaster = GameObject.Find("Button_JumpToWeapons");
        if(!instantTransition) {
            jobMaster.SendMessage("OnClick");
        } else {
            PlayMakerFSM jobFSM = jobMaster.GetComponent<PlayMakerFSM>();
            jobFSM.Fsm.Event("InstantTransition");
        }
        suppressIGM = true;
        promptedItem = weaponTag;
        promptedItemLevel = weaponLevel;
        UpdateCenterElement(weaponTag);
        UpdateCenterSelectionItem(weaponLevel);
    }
    
    /// <summary>
    /// Sets the level directly, without dwell-time analytics or a pips update. It then opens the
    /// customiser and highlights the attachment after the transition has been triggered.
    /// </summary>
    public void PromptAttachment(string weaponTag, int weaponLevel, string attachmentID, bool instantTransition = false) {
        suppressIGM = true;
        promptedItem = weaponTag;
        promptedItemLevel = weaponLevel;
        UpdateCenterElement(weaponTag);
        currentSelectedItemIndex = weaponLevel;
        promptedAttachment = attachmentID;
        GameObject jobMaster = GameObject.Find("Button_JumpToWeaponsCustomiser");
        if(!instantTransition) {
            jobMaster.SendMessage("OnClick");
        } else {
            PlayMakerFSM jobFSM = jobMaster.GetComponent<PlayMakerFSM>();
            jobFSM.Fsm.Event("InstantTransition");
        }
        SetSelectedWeaponAttachment(attachmentID);
    }
    
    //Manage how weapon model looks
    private CustomisationMgr.WeaponPattern GetCurrentWeaponPatternResource() {
        // In pattern mode this reads the highlighted pattern, so selectedPatternIndex must be
        // valid. Otherwise the equipped pattern is used.
        if(isOptionPatternsActive) {
            return GetCurrentSelectedPatterns()[selectedPatternIndex];
        }
        return GetEquippedWeaponPatternResource(currentSelectedItemIndex);
    }
    
    /// <summary>
    /// No patterns gives null. An equipped tag picks the matching entry, or null when it is not in
    /// the list, and no equipped tag falls back to the first pattern.
    /// </summary>
    private CustomisationMgr.WeaponPattern GetEquippedWeaponPatternResource(int itemIndex) {
        List<CustomisationMgr.WeaponPattern> equipment = activeItem.GetWeaponPatterns(itemIndex);
        if(equipment.Count <= 0) {
            return null;
        }
        string weaponPatternTag = playerInstanceState.GetEquippedWeaponPattern(activeItem.GetWeaponName(itemIndex), itemIndex);
        if(weaponPatternTag != string.Empty) {
            return equipment.Find(x => x.uniqueTag == weaponPatternTag);
        }
        return equipment[0];
    }
    
    /// <summary>
    /// Preview list: the equipped attachments plus the highlighted one when it is not already
    /// equipped. The list comes new from GetEquippedWeaponAttachmentResources, so adding to it
    /// leaves the configuration untouched.
    /// </summary>
    private List<CustomisationMgr.WeaponAttachment> GetCurrentWeaponAttachmentResources() {
        List<CustomisationMgr.WeaponAttachment> equipment = GetCurrentSelectedAttachments();
        List<OwnedWeaponAttachment> ownedEquipped = playerInstanceState.GetEquippedWeaponAttachments(activeItem.GetWeaponName(
                                                                                                          currentSelectedItemIndex),
                                                                                                      currentSelectedItemIndex);
        List<CustomisationMgr.WeaponAttachment> ownedEquipment = GetEquippedWeaponAttachmentResources(currentSelectedItemIndex);
        if(selectedAttachmentIndex != -1) {
            CustomisationMgr.WeaponAttachment selectedAttachment = equipment[selectedAttachmentIndex];
            if(ownedEquipped.Find(x => x.GetUniqueTag() == selectedAttachment.uniqueTag) == null) {
                CustomisationMgr.WeaponAttachment search = equipment.Find(x => x.uniqueTag == selectedAttachment.uniqueTag);
                if(search != null) {
                    ownedEquipment.Add(search);
                }
            }
        }
        return ownedEquipment;
    }

    /// <summary>
    /// Maps the player's equipped attachments back to their configured entries for this level, and
    /// drops any tag the level does not list.
    /// </summary>
    private List<CustomisationMgr.WeaponAttachment> GetEquippedWeaponAttachmentResources(int itemIndex) {
        List<CustomisationMgr.WeaponAttachment> equipment = activeItem.GetWeaponAttachments(itemIndex);
        List<OwnedWeaponAttachment> ownedEquipped = playerInstanceState.GetEquippedWeaponAttachments(activeItem.GetWeaponName(itemIndex), itemIndex);
        List<CustomisationMgr.WeaponAttachment> ownedEquipment = new List<CustomisationMgr.WeaponAttachment>();
        foreach(OwnedWeaponAttachment equippedAttachment in ownedEquipped) {
            CustomisationMgr.WeaponAttachment equippedCopy = equipment.Find(x => x.uniqueTag == equippedAttachment.GetUniqueTag());
            if(equippedCopy != null) {
                ownedEquipment.Add(equippedCopy);
            }
        }
        return ownedEquipment;
    }

    /// <summary>
    /// Skin preview: the highlighted or equipped pattern, with only equipped attachments. The
    /// configuration is cleared, then the BaseMesh slot and one slot per attachment category are
    /// set, and the load calls AssembleWeapon when done.
    /// </summary>
    public void OnDisplayWeaponSkinChange() {
        string prefabName = activeItem.GetPrefabName(currentSelectedItemIndex);
        
        CustomWeaponManager.Instance.ClearAllConfigFor(prefabName);
        
        CustomWeaponManager.Instance.ConfigureElementFor(prefabName, "BaseMesh", GetCurrentWeaponPatternResource().skinNameFrontend);
        List<CustomisationMgr.WeaponAttachment> attachments = GetEquippedWeaponAttachmentResources(currentSelectedItemIndex);
        foreach(CustomisationMgr.WeaponAttachment attach in attachments) {
            CustomWeaponManager.Instance.ConfigureElementFor(prefabName, GetWeaponCategory(attach.attachmentPrefab), attach.attachmentPrefab);
        }
        CustomWeaponManager.Instance.LoadElementFor(prefabName, AssembleWeapon);
    }

    /// <summary>
    /// Attachment preview: the equipped pattern, with the equipped attachments plus the highlighted
    /// one, built the same way as the skin preview.
    /// </summary>
    private void OnDisplayWeaponAttachmentChange() {
        string prefabName = activeItem.GetPrefabName(currentSelectedItemIndex);
        
        CustomWeaponManager.Instance.ClearAllConfigFor(prefabName);
        
        CustomWeaponManager.Instance.ConfigureElementFor(prefabName, "BaseMesh", GetEquippedWeaponPatternResource(currentSelectedItemIndex).skinNameFrontend);
        List<CustomisationMgr.WeaponAttachment> attachments = GetCurrentWeaponAttachmentResources();
        foreach(CustomisationMgr.WeaponAttachment attach in attachments) {
            CustomWeaponManager.Instance.ConfigureElementFor(prefabName, GetWeaponCategory(attach.attachmentPrefab), attach.attachmentPrefab);
        }
        CustomWeaponManager.Instance.LoadElementFor(prefabName, AssembleWeapon);
    }
    
    /// <summary>
    /// Loads the equipped look of any level for a callback the caller supplies, without touching
    /// the pedestal. A level without patterns loads nothing, so the callback is never called.
    /// </summary>
    public void LoadInWeapon(int itemIndex, System.Action<string, bool> weaponLoaded) {
        string prefabName = activeItem.GetPrefabName(itemIndex);
        
        CustomWeaponManager.Instance.ClearAllConfigFor(prefabName);
        
        CustomisationMgr.WeaponPattern patterns = GetEquippedWeaponPatternResource(itemIndex);
        if(patterns != null) {
            CustomWeaponManager.Instance.ConfigureElementFor(prefabName, "BaseMesh", patterns.skinNameFrontend);
            List<CustomisationMgr.WeaponAttachment> attachments = GetEquippedWeaponAttachmentResources(itemIndex);
            foreach(CustomisationMgr.WeaponAttachment attach in attachments) {
                CustomWeaponManager.Instance.ConfigureElementFor(prefabName, GetWeaponCategory(attach.attachmentPrefab), attach.attachmentPrefab);
            }
            CustomWeaponManager.Instance.LoadElementFor(prefabName, weaponLoaded);
        }
    }
    
    /// <summary>
    /// The category is the text before the first underscore, so 'Sight_Red' gives 'Sight'. A name
    /// without an underscore gives an empty string.
    /// </summary>
    protected string GetWeaponCategory(string name) {
        string[] split = name.Split('_');
        if(split.Length < 2) {
            return string.Empty;
        }
        return split[0];
    }
    
    //For tutorial
    public void RefreshTutorialReference() {
        // Runs each time the item grid finishes populating (see Register) and passes the tutorial
        // object set on this component.
        TriggerWeaponPurchaseTutorial(tutorialCompleteObject);
    }
}
