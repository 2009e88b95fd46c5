using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tracks score, combo hits, the score multiplier, cash collected and white bag (bonus item) drops
/// across the waves of a level.
/// </summary>
public class ScoreManager : SingletonBehaviour<ScoreManager>
{
	private LevelFlowLinearWave currentLevelFlow;

    public string[] PossibleUnlimitedItems;
    public int[] TierBoundaries;

    public float probabilityWidth = 1;

    /// <summary>
    /// This is the spawned enemy index that will carry the forced white bag. A value of -1 means no
    /// bag this wave.
    /// </summary>
    private int bonusBagGiveIndex = -1;
    private int whiteBagLastDropped;
    private int waveNumber;
    private PickupBonusCollection collectedBonuses = new PickupBonusCollection();
    private int totalCashCollected;

    /// <summary>
    /// DO NOT MODIFY - Designers modify this through the Customisation Editor under Drop Rates
    /// </summary>
    [HideInInspector]
    public List<CustomisationMgr.EnemyLoot> KnownLootDrops;

    public int MaxItemBonuses = 3;

	public float CashIncreaseByWave = 10f;
	public float CashBagBaseValueMultiplier = 1f;
	
    public HUDValuesUpdater hudUpdater;

    public float CurrentScore
    {
        get { return m_CurrentScore; }
    }

    /// <summary>
    /// DO NOT MODIFY - Designers modify this through the Customisation Editor under Free Items
    /// </summary>
    [HideInInspector]
    public List<CustomisationMgr.ConsumableGroup> KnownFreeItems;

    [EditInlineNew(typeof(PickupSetDef))]
    public UnityEngine.Object forcedWhiteBag;

    public int CurrentTotalHitCount
    {
        get { return m_TotalHitCount; }
    }

    public float CurrentMultiplier
    {
        get { return m_CurrentMultiplier; }
    }

    public float EnemyDeathMultiplier = 10;
    public float PlayerStrikeMultiplier = 1;

    [Serializable]
    public class MultiplierLevel
    {
        public float Time = 10;
        public float Timeout = 15.0f;
        public int HitCount = 3;
        public float Multiplier = 2;
    }

    public System.Action<float> MultiplierIncreased;
    public System.Action<float> MultiplierReset;
    public System.Action<float> ScoreReset;
    public System.Action<float> ScoreAdded;

    public System.Action<int> HitAdded;
    public System.Action<int> HitsReset;

    private void NotifyEventDistributorScoreIncreased(float scoreDelta)
    {
		if (SingletonBehaviour<EventDistributor>.Instance != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.AddScore, scoreDelta, 0));
		}
	}

    private void NotifyEventDistributorComboReset()
    {
        // We aren't running in challenge mode, so don't report the score
        if (!ChallengeMgr.Instance.IsChallengeMode)
        {
            return;
        }

        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.ComboReset, null, 0));
    }

    private float m_CurrentScore;
    private float m_CurrentMultiplier = 1.0f;


    private int m_TotalHitCount;
    /// <summary>
    /// Holds the hit times since the last multiplier change. CheckMultiplierLevel uses them to time
    /// the last HitCount hits.
    /// </summary>
    private List<DateTime> m_CurrentLevelHitTimes = new List<DateTime>(30);

    private int m_NextMultiplierLevel;

    private CustomisationPlayer player;
    public List<MultiplierLevel> Multipliers;
    private CustomisationPlayer m_CustPlayer;

    public string endlessTeaserBagUniqueTag;

    public void AddScore(float score)
    {
        // The multiplier applies at the time points are added, so later multiplier changes never
        // rescale existing score.
        m_CurrentScore += score * m_CurrentMultiplier;
        if (ScoreAdded != null)
            ScoreAdded(m_CurrentScore);

        // Reports the floored delta, so fractional points go to the score total but never to the
        // event.
        NotifyEventDistributorScoreIncreased(Mathf.FloorToInt(score * m_CurrentMultiplier));
    }

    public void GivePickupBonus(PickupBonus givenBonus, UnityEngine.GameObject pickup)
    {
        collectedBonuses.AddBonus(givenBonus);

        if (hudUpdater != null)
        {
            if (givenBonus.awardType == PickupBonus.BonusType.Money)
            {
				// Wave scaling is applied on collection, so the same bag is worth more in later
				// waves.
				int cashAmount = GetCashAmountResult(givenBonus.awardValue);
                CustPlayer.AddCoinEarned(cashAmount);
                totalCashCollected += cashAmount;
            }

            hudUpdater.PickupCollected(collectedBonuses.GetBonusTypeCount(PickupBonus.BonusType.XP) +
            collectedBonuses.GetBonusTypeCount(PickupBonus.BonusType.Custom),
            collectedBonuses.GetTotalBonusType(PickupBonus.BonusType.Money), (givenBonus.awardType == PickupBonus.BonusType.Money) ? GetCashAmountResult(givenBonus.awardValue) : 0, pickup);
        }
    }

    public int GetTotalCashCollected()
    {
        return totalCashCollected;
    }

    private CustomisationPlayer CustPlayer
	{
		get
		{
			if (m_CustPlayer == null)
			{
				m_CustPlayer = CustomisationPlayer.GetPersistentInstance();
			}
			return m_CustPlayer;
		}
	}
    /// <summary>
    /// Determine the amount of the specified Bonus Type gathered during this level/play session
    /// </summary>
    /// <param name="typeReqd">The type of Bonus to retreive the value for</param>
    /// <returns>The number of bonuses collected</returns>
    public int GetTotalBonusType(PickupBonus.BonusType typeReqd)
    {
        return collectedBonuses.GetTotalBonusType(typeReqd);
    }

    public void PurgeBonuses(PickupBonus.BonusType typeReqd)
    {
        collectedBonuses.PurgeBonuses(typeReqd);
    }

    /// <summary>
    /// Check if the requested Bonus Tag is one the player has collected this level/play session
    /// </summary>
    /// <param name="bonusToCheck">The tag to evaluate against collected Bonuses</param>
    /// <returns>True if the player has the requested Bonus by this tag this level/play session</returns>
    public bool CustomBonusCheck(string bonusToCheck)
    {
        return collectedBonuses.CustomBonusCheck(bonusToCheck);
    }

    /// <summary>
    /// Determine the amount of the specified Bonus Type gathered during this level/play session
    /// </summary>
    /// <param name="typeReqd">The type of Bonus to retreive the counter for</param>
    /// <returns>The number of types of this bonus collected</returns>
    public int GetTotalBonusTypeCount(PickupBonus.BonusType typeReqd)
    {
        return collectedBonuses.GetBonusTypeCount(typeReqd);
    }

    /// <summary>
    /// Returns null when no loot is defined for this enemy.
    /// </summary>
    public PickupBonus DetermineDropType(string requestingEnemy)
    {
        //Assumes NO custom drops so always returns a money drop
        PickupBonus newBonus = null;
        CustomisationMgr.EnemyLoot enemyLootResult;
        if (FindEnemyLoot(requestingEnemy, out enemyLootResult))
            newBonus = new PickupBonus(PickupBonus.BonusType.Money, enemyLootResult.baseCashAmount);
        return newBonus;
    }

    public bool FindEnemyLoot(string enemyTag, out CustomisationMgr.EnemyLoot enemyLoot)
    {
        LevelType level = SingletonBehaviour<LevelManager>.Instance.CurrentLevelType;
        // Interate through the defined loot list and see if we have a loot drop for this enemy
        foreach (CustomisationMgr.EnemyLoot element in KnownLootDrops)
        {
            if (System.String.Equals(element.enemyType, enemyTag))
            {
                // Endless-only loot is skipped outside Endless mode. The first entry that passes
                // wins.
                if (level == LevelType.Endless || !element.itemEndlessModeOnly)
                {
                    enemyLoot = element;
                    return true;
                }
            }
        }
        enemyLoot = null;
        return false;
    }

    /// <summary>
    /// Determines if the specified enemy has loot under its defined Drop Chance field, using rate of modifiers granted by the
    /// player's current customisation setup
    /// </summary>
    /// <param name="enemyType">The type/tag of the enemy to retrieve the loot drop for</param>
    /// <returns>True if the design has a specified loot dropping for this enemy</returns>
    public bool GetDropResult(string enemyType)
    {
        CustomisationMgr.EnemyLoot enemyLootResult;

        //if the design has loot defined for this enemy, run on the probabilities
        if (FindEnemyLoot(enemyType, out enemyLootResult))
        {
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            float percentileResultRequired = enemyLootResult.dropRate * player.GetCashBagDropRateMultiplier();
            // The roll is an integer from 0 to 100. For example, a dropRate of 20 with a
            // multiplier of 1.5 gives 30, so rolls 0 to 29 drop, which is 30 of 101 values.
            int rollValue = (int)System.Math.Round(UnityEngine.Random.value * 100);

            if (rollValue < percentileResultRequired)
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Determines the value of the money received for the cash bag gathered, using rate of modifiers granted by the
    /// player's current customisation setup
    /// </summary>
    /// <param name="initialValue">The original cash amount the design states this particular cash bag isworth</param>
    /// <returns>The calculated value of the cash the player has gathered</returns>
    public int GetCashAmountResult(int initialValue)
    {
		// Truncates to int before the player multiplier is applied.
		initialValue = (int)(initialValue * CashBagBaseValueMultiplier);
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        float multiplier = player.GetCashBagContentsMultiplier();
        // For example, a base of 50 with a player multiplier of 1.2 at wave 3 with
        // CashIncreaseByWave 10 gives 60 + 20 = 80.
        float result = (initialValue * multiplier) + ((waveNumber - 1) * CashIncreaseByWave);
        return (int)result;
    }

    /// <summary>
    /// Sigmoid-based probability for wavenumber based whitebag drop (before relative factoring)
    /// </summary>
    public float probabilityMin;
    public float probabilityMax;
    public float probabilityMidPoint;

    public float getWhiteBagBaseModifier()
    {
        // The width is used as 1/width, so zero would divide by zero. In that case -1 is returned,
        // and the resulting negative roll never passes the drop check.
        if (probabilityWidth != 0)
        {
            return NTMaths.GeneralisedLogisticFunction(probabilityMin, probabilityMax, (1.0f / (probabilityWidth)), 1.0f, 1.0f, probabilityMidPoint, waveNumber);
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Relative 'fudge factor' to drop probabilities above
    /// Disincentivises dropping a white bag immediately after having dropped one.
    /// </summary>
    public int minBagInterval;
    public int maxBagInterval;

    public float getWhiteBagRelativeModifier()
    {
        float retVal;

        // This counts waves, not time. whiteBagLastDropped is 0 after a reset.
        int timeSinceLastDrop = waveNumber - whiteBagLastDropped;
        if (timeSinceLastDrop < minBagInterval)
        {
            retVal = 0;
        }
        else if (timeSinceLastDrop >= maxBagInterval)
        {
            retVal = 1;
        }
        else
        {
            // If min equals max, the earlier branches catch every case, so this division is never
            // by zero.
            float offsetMaxBagTime = maxBagInterval - minBagInterval;
            float timeSinceLastTimeout = (float)(timeSinceLastDrop - minBagInterval) / offsetMaxBagTime;
            // Smoothstep 3t²−2t³, which rises from 0 to 1. For example, with min 2, max 6 and 4
            // waves since the last drop, t is 0.5 and the result is 0.5.
            retVal = (3.0f - 2 * timeSinceLastTimeout) * timeSinceLastTimeout * timeSinceLastTimeout;
        }

        return retVal;
    }

    /// <summary>
    /// Players who have never played Endless also get the teaser bag before any tier bags.
    /// </summary>
    public void AssignItemPickups()
    {
        int currentWave = LevelManager.Instance.GetWaveNumberFromBinder();

        // Players who have never played Endless mode receive the teaser bag
        if (CustomisationPlayer.GetPersistentInstance().EndlessHighestLevel < 1)
        {
			CustomisationMgr.ConsumableType selectedForcedBag = SelectBonusWithUniqueTag(endlessTeaserBagUniqueTag);
			collectedBonuses.AssignItemPickup(selectedForcedBag);
        }

        // Determine product tier
        int productTier = 1;
        for (int index = 0; index < TierBoundaries.Length; index++)
        {
            // The tier is the first boundary above the current wave, and the last tier is used
            // past all boundaries. For example, with boundaries {5,10,15}, wave 7 gives tier 2 and
            // wave 20 gives tier 3.
            if (currentWave < TierBoundaries[index] || index == (TierBoundaries.Length - 1))
            {
                productTier = index + 1;
                break;
            }
        }

        // Attempt to assign bags until one fails
        bool canUseBonus = true;
        // This ends only when AssignItemPickup returns false, for example when SelectBonus returns
        // null because no candidate is left.
        while (canUseBonus)
        {
            canUseBonus = collectedBonuses.AssignItemPickup(SelectBonus(productTier));
        }
    }

    private CustomisationMgr.ConsumableType SelectBonusWithUniqueTag(string searchTag)
    {
        foreach (var group in KnownFreeItems)
        {
            foreach (CustomisationMgr.ConsumableType c in group.consumables)
            {
                if (c.uniqueTag == searchTag)
                {
                    return c;
                }
            }
        }

        // Given tag was not found, return  the default bag instead (Matching the A/B test group)
        return SelectBonus(2);
    }

    private CustomisationMgr.ConsumableType SelectBonus(int TierNumber)
    {
        List<CustomisationMgr.ConsumableType> possibleBonuses = new List<CustomisationMgr.ConsumableType>();
        List<float> bonusWeights = new List<float>();
        float totalWeightSum = 0;

        // Determine possible Free Items to pick
        for (int groupCount = 0; groupCount < KnownFreeItems.Count; groupCount++)
        {
            for (int consumableCount = 0; consumableCount < KnownFreeItems[groupCount].consumables.Count; consumableCount++)
            {
                // Start by getting weight based on Tier
                float bonusWeight = 0;
                // Any tier other than 1, 2 or 3 gives weight 0, and SelectBonus then returns null.
                if (TierNumber == 1)
                {
                    bonusWeight = KnownFreeItems[groupCount].consumables[consumableCount].itemBagChance_Tier1;
                }
                else if (TierNumber == 2)
                {
                    bonusWeight = KnownFreeItems[groupCount].consumables[consumableCount].itemBagChance_Tier2;
                }
                else if (TierNumber == 3)
                {
                    bonusWeight = KnownFreeItems[groupCount].consumables[consumableCount].itemBagChance_Tier3;
                }

                if (bonusWeight > 0)
                {
                    // Modify weight based on player's equipped gear
                    string relatedGearLabel = string.Empty;
                    var relatedSlot = CustomisationMgr.ConsumableGroup.GetEffectFromSlot(
                        KnownFreeItems[groupCount].consumables[consumableCount].slot, out relatedGearLabel);

                    // Determine if bonus is already gathered elsewhere
                    bool bonusPossibleCandidate = false;
                    // Allows item to receive bonus if it has an unlimited supply (ie not for items which directly increase capacity - eg: UpgradeMaxShots), also only items which modify the max of their future supply align with this
                    for (int index = 0; index < PossibleUnlimitedItems.Length; index++)
                    {
                        if (PossibleUnlimitedItems[index] == KnownFreeItems[groupCount].consumables[consumableCount].uniqueTag)
                        {
                            bonusPossibleCandidate = true;
                            break;
                        }
                    }
                    // If the item is limited, check if the player has in the current session
                    if (bonusPossibleCandidate == false)
                        bonusPossibleCandidate = !collectedBonuses.CheckForOwnedBonus(KnownFreeItems[groupCount].consumables[consumableCount].uniqueTag);

                    if (bonusPossibleCandidate == true
                        && !CustPlayer.HasTemporaryUpgrade(relatedSlot, KnownFreeItems[groupCount].consumables[consumableCount])
                        && !CustPlayer.HasFoundUpgrade(KnownFreeItems[groupCount].consumables[consumableCount]))
                    {
                        // Add to weight selection
                        possibleBonuses.Add(KnownFreeItems[groupCount].consumables[consumableCount]);
                        bonusWeights.Add(bonusWeight);
                        totalWeightSum += bonusWeight;
                    }
                }
            }
        }

        // Select the result based on the total and returned value
        float result = UnityEngine.Random.value * totalWeightSum;
        float runningTotal = 0;
        for (int index = 0; index < possibleBonuses.Count; index++)
        {
            runningTotal += bonusWeights[index];
            // Using <= means a result of exactly 0 picks the first candidate.
            if (result <= runningTotal)
                return possibleBonuses[index];

        }

        // No match
        return null;
    }

    public List<CustomisationMgr.ConsumableType> GetAssignedBonusItems()
    {
        return collectedBonuses.GetAssignedBonusItems();
    }

    public void Bind(LevelFlowFactory flowFactory)
    {
        flowFactory.FlowConstructed += OnFlowConstructed;
    }

    public void UnBind(LevelFlowFactory flowFactory)
    {
        flowFactory.FlowConstructed -= OnFlowConstructed;
    }

    /// <summary>
    /// Each wave-based flow counts as a new wave, so waveNumber is 1 on the first wave after
    /// ResetEverything.
    /// </summary>
    public void OnFlowConstructed(LevelFlow levelFlow)
    {
        if (levelFlow is LevelFlowLinearWave)
        {
            waveNumber++;
            currentLevelFlow = (LevelFlowLinearWave)levelFlow;

            //FOR AB TEST #1 : SEEDED WHITE BAG LOCATION & WAVE
            if (IsThisTheEndlessExtraBagWave(waveNumber))
            {
                // Index 1 is the second enemy spawned in the wave, so the bag always goes to it.
                bonusBagGiveIndex = 1;
                whiteBagLastDropped = waveNumber;
            }
            //END AB TEST#1
            else if (LevelManager.Instance.CurrentLevelType != LevelType.Endless)
            {
                bonusBagGiveIndex = -1; // effectively turns off WhiteBag drop functionality this level
            }
            else
            {
                float WhiteBagRoll = getWhiteBagBaseModifier() * getWhiteBagRelativeModifier();
                int itemsOnMap = SingletonBehaviour<PickupPool>.Instance.GetPickupAvailableCount();

                // Check and limit item bonuses if necessary
                int totalCustomCollected = collectedBonuses.GetBonusTypeCount(PickupBonus.BonusType.Custom);
                // Total white bags on the map plus those collected are capped at MaxItemBonuses.
                if (UnityEngine.Random.value < WhiteBagRoll && (itemsOnMap + totalCustomCollected) < MaxItemBonuses)
                {
                    List<string> enemiesInWave = currentLevelFlow.EnemiesInWave();
                    List<float> enemyWeights = new List<float>();
                    float totalWeight = 0;
                    foreach (string enemyResult in enemiesInWave)
                    {
                        CustomisationMgr.EnemyLoot lootItem;
                        if (FindEnemyLoot(enemyResult, out lootItem))
                        {
                            enemyWeights.Add(lootItem.itemChance);
                            totalWeight += lootItem.itemChance;
                        }
                        else
                        {
                            enemyWeights.Add(0);
                        }
                    }

                    // This picks the enemy by its itemChance weight. If every weight is 0, result
                    // is 0 and the first enemy is picked.
                    float result = UnityEngine.Random.value * totalWeight;
                    float runningTotal = 0;
                    for (int index = 0; index < enemiesInWave.Count; index++)
                    {
                        runningTotal += enemyWeights[index];
                        if (result <= runningTotal)
                        {
                            bonusBagGiveIndex = index;
                            whiteBagLastDropped = waveNumber;
                            break;
                        }

                    }
                }
            }
        }
    }

    private void UpdateWithAbTestValues()
    {
        if (SwrveAnalyticsProvider.AbTestContainer.ArcadeCashBagBaseValueMultiplier.HasValue)
        {
            CashBagBaseValueMultiplier = SwrveAnalyticsProvider.AbTestContainer.ArcadeCashBagBaseValueMultiplier.Value;
        }

        if (SwrveAnalyticsProvider.AbTestContainer.ArcadeCashBagIncreaseModifier.HasValue)
        {
            CashIncreaseByWave = SwrveAnalyticsProvider.AbTestContainer.ArcadeCashBagIncreaseModifier.Value;
        }
    }

    /// <summary>
    /// whiteBagLastDropped is reset to 0 along with the wave count, so the first bag interval is
    /// measured from wave 0.
    /// </summary>
    public void ResetEverything()
    {
        whiteBagLastDropped = 0;
        m_CurrentScore = 0;
        waveNumber         = 0;
        if (ScoreReset != null)
            ScoreReset(m_CurrentScore);
        ResetTotalHits();
        ResetMultiplier();

        PurgeBonuses(PickupBonus.BonusType.Custom);
        PurgeBonuses(PickupBonus.BonusType.Money);
        totalCashCollected = 0;
    }

    public void ResetTotalHits()
    {
        // LevelManager is told the combo count before it is cleared.
        SingletonBehaviour<LevelManager>.Instance.OnHitCountReset(m_TotalHitCount);

        m_TotalHitCount = 0;
        if (HitsReset != null)
            HitsReset(m_TotalHitCount);

		NotifyEventDistributorComboReset();				
    }

    public void ResetMultiplier()
    {
        // Reset the score count multiplier
        if (player != null)
        {
            // An upgrade whose multiplier exactly equals a level's Multiplier starts the player at
            // that level, which also starts its timeout. Any other value resets to 1x.
            int foundLevel = FindMultiplierLevel(player.GetMultiplierModifier());
            if (foundLevel != -1)
            {
                MoveToMultiplierLevel(foundLevel);
            }
            else
            {
                m_CurrentMultiplier = 1.0f;
                m_NextMultiplierLevel = 0;
            }
        }
        else
        {
            m_CurrentMultiplier = 1.0f;
            m_NextMultiplierLevel = 0;
        }

        m_CurrentLevelHitTimes.Clear();

        if (MultiplierReset != null)
            MultiplierReset(m_CurrentMultiplier);
    }

    public void AddHit()
    {
        // m_NextMultiplierLevel is clamped to the last index, so this stays in range once the top
        // level is reached.
        MultiplierLevel nextLevel = Multipliers[m_NextMultiplierLevel];

        // Each hit restarts the combo timeout, so the combo ends only after Timeout seconds with
        // no hits.
        CancelInvoke("ResetTotalHits");
        if (nextLevel.Timeout > 0)
        {
            Invoke("ResetTotalHits", nextLevel.Timeout);
        }

        m_TotalHitCount += 1;
        if (HitAdded != null)
            HitAdded(m_TotalHitCount);

        m_CurrentLevelHitTimes.Add(DateTime.Now);
        CheckMultiplierLevel();
    }

    public void MoveToNextMultiplierLevel()
    {
        MultiplierLevel nextLevel = Multipliers[m_NextMultiplierLevel];

        CancelInvoke("TimeoutMultiplier");
        if (nextLevel.Timeout > 0)
        {
            Invoke("TimeoutMultiplier", nextLevel.Timeout);
        }

        m_CurrentMultiplier = nextLevel.Multiplier;
        m_CurrentLevelHitTimes.Clear();

        // Clamped, so at the top level further triggers re-apply the last level and restart its
        // timeout.
        ++m_NextMultiplierLevel;
        if (m_NextMultiplierLevel >= Multipliers.Count)
        {
            m_NextMultiplierLevel = Multipliers.Count - 1;
        }

        if (MultiplierIncreased != null)
            MultiplierIncreased(m_CurrentMultiplier);

    }

    public void MoveToMultiplierLevel(int multiplierLevel)
    {
        MultiplierLevel nextLevel = Multipliers[multiplierLevel];

        CancelInvoke("TimeoutMultiplier");
        if (nextLevel.Timeout > 0)
        {
            Invoke("TimeoutMultiplier", nextLevel.Timeout);
        }

        m_CurrentMultiplier = nextLevel.Multiplier;
        m_CurrentLevelHitTimes.Clear();

        // Clamped to the last index, as in MoveToNextMultiplierLevel.
        m_NextMultiplierLevel = multiplierLevel + 1;
        if (m_NextMultiplierLevel >= Multipliers.Count)
        {
            m_NextMultiplierLevel = Multipliers.Count - 1;
        }

        if (MultiplierIncreased != null)
            MultiplierIncreased(m_CurrentMultiplier);

    }

    private int FindMultiplierLevel(float modifier)
    {
        int counter = 0;
        foreach (MultiplierLevel currentMultiplier in Multipliers)
        {
            // This is an exact float comparison, so the modifier must match the configured value
            // exactly.
            if (modifier == currentMultiplier.Multiplier)
            {
                return counter;
            }
            counter++;
        }
        return -1;
    }

    private void CheckMultiplierLevel()
    {
        if (m_NextMultiplierLevel >= Multipliers.Count)
            return;

        MultiplierLevel nextMultiplierLevel = Multipliers[m_NextMultiplierLevel];
        // The next level needs at least HitCount hits since the last change.
        if (m_CurrentLevelHitTimes.Count < nextMultiplierLevel.HitCount)
        {
            return;
        }

        // This takes the time of the HitCount-th most recent hit. For example, with HitCount 3 and
        // Time 10, the level rises if the last 3 hits came within 10 seconds.
        DateTime hitStart = m_CurrentLevelHitTimes[m_CurrentLevelHitTimes.Count - nextMultiplierLevel.HitCount];
        if ((DateTime.Now - hitStart).TotalSeconds < nextMultiplierLevel.Time)
        {
            MoveToNextMultiplierLevel();
        }
    }

    /// <summary>
    /// This runs through Invoke by name, so renaming it breaks the timeout.
    /// </summary>
    private void TimeoutMultiplier()
    {
        ResetMultiplier();
        ResetTotalHits();
    }

    private void OnPlayerHealthChanged(CombatHealth health, float newHealth)
    {
        // Any change to player health, not only damage, ends the combo and the multiplier.
        ResetTotalHits();
        ResetMultiplier();
    }

    private void OnStrikeImpacted(CombatContact contact)
    {
        AddScore(contact.Attack.Damage * PlayerStrikeMultiplier);
        AddHit();
    }

    private void OnEnemyDied(CombatHealth enemyHealth)
    {
        EnemyController enemy = enemyHealth.GetComponent<EnemyController>();
        AddScore(enemy.EnemyParameters.ScoreOnDeath * EnemyDeathMultiplier);
    }

    private void OnLevelWasLoaded(int Index)
    {
        ResetEverything();
        player = CustomisationPlayer.GetPersistentInstance();
    }

    private void UnregisterPlayerCallbacks(PlayerController player)
    {
        CombatHealth health = player.GetOrCreateComponent<CombatHealth>();
        health.HealthChanged       -= OnPlayerHealthChanged;

        CombatStrikeController strikeController = player.GetComponent<CombatStrikeController>();
        strikeController.StrikeImpacted -= OnStrikeImpacted;
    }

    private void RegisterPlayerCallbacks(PlayerController player)
    {
        CombatHealth health = player.GetOrCreateComponent<CombatHealth>();
        health.HealthChanged       += OnPlayerHealthChanged;

        CombatStrikeController strikeController = player.GetComponent<CombatStrikeController>();
        strikeController.StrikeImpacted += OnStrikeImpacted;
    }

    private void RegisterEnemyCallbacks(EnemyController enemy)
    {
        CombatHealth health = enemy.GetOrCreateComponent<CombatHealth>();
        health.Died  += OnEnemyDied;

    }

    private void UnregisterEnemyCallbacks(EnemyController enemy)
    {
        CombatHealth health = enemy.GetOrCreateComponent<CombatHealth>();
        health.Died  -= OnEnemyDied;
    }

    private void AssessBonusPickupPotential(EnemyController enemy)
    {
        if (currentLevelFlow != null)
        {
            // This gives the forced bag when the enemy at the chosen spawn index appears, then
            // clears the index so only one bag is given.
            if (bonusBagGiveIndex == currentLevelFlow.GetSpawnedEnemyIndex())
            {
                PickupComponent[] componentList = enemy.gameObject.GetComponents<PickupComponent>();
                for (int index = 0; index < componentList.Length; index++)
                {
                    if (componentList[index].defaultPickup != null && componentList[index].defaultPickup.name == "Pickup_Bonuses")
                    {
                        componentList[index].Pickup((PickupSetDef)forcedWhiteBag);
                        bonusBagGiveIndex = -1;   // unset
                    }
                }
            }
        }
    }

    private bool IsThisTheEndlessExtraBagWave(int wave)
    {
        //Apply the new rule for A/B test. The first iteration criteria is anyone who has never played Endless mode before.
        //If never played endless mode, get a cash bag on their second wave, but only once.
        //EndlessHighestLevel is set to 1 whenever a user encounters an Endless Level Select screen, thus revealing the purpose of the first level
        if (CustomisationPlayer.GetPersistentInstance().EndlessHighestLevel < 1)
        {
            // Only wave 2 of Endless, for players who have never reached the Endless select
            // screen.
            bool waveEqualsTwo = LevelManager.Instance.CurrentLevelType == LevelType.Endless && wave == 2;

            if (waveEqualsTwo)
                return true;
        }

        return false;
    }

    private void OnLevelStarted()
    {
        // A/B test overrides are read at each level start, before callbacks are registered.
        UpdateWithAbTestValues();

        PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        EnemyController.EnemySpawned          += RegisterEnemyCallbacks;
        // Both handlers are subscribed to the same event, so the enemy callbacks are registered
        // before the bag check runs for each spawned enemy.
        EnemyController.EnemySpawned          += AssessBonusPickupPotential;
        EnemyController.EnemyDestroyed        += UnregisterEnemyCallbacks;
    }

    private void OnLevelExit()
    {
        PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        EnemyController.EnemySpawned          -= RegisterEnemyCallbacks;
        EnemyController.EnemySpawned          -= AssessBonusPickupPotential;
        EnemyController.EnemyDestroyed        -= UnregisterEnemyCallbacks;

        currentLevelFlow = null;
    }

    private void Awake()
    {
        // This assumes LevelManager already exists at Awake.
        SingletonBehaviour<LevelManager>.Instance.LevelStarted    += OnLevelStarted;
        SingletonBehaviour<LevelManager>.Instance.LevelExit       += OnLevelExit;
        SingletonBehaviour<LevelManager>.Instance.LevelCleared    += ResetTotalHits;
    }


    void OnDestroy()
    {
        // This is necesarry on iOS to be cleaned up correctly
        if (SingletonBehaviour<LevelManager>.Instance != null)
        {
            SingletonBehaviour<LevelManager>.Instance.LevelStarted -= OnLevelStarted;
            SingletonBehaviour<LevelManager>.Instance.LevelExit    -= OnLevelExit;
            SingletonBehaviour<LevelManager>.Instance.LevelCleared -= ResetTotalHits;
        }
    }
}
