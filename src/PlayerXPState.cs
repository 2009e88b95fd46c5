/*
 * Tracks a player's total XP and derives level and progress from a table of cumulative XP
 * thresholds. Level and progress are cached; SetXPRaw and Clear only invalidate the cache, and the
 * next getter recomputes it without raising level-up notifications, while adding XP recomputes at
 * once and queues one notification per level gained.
 */
using UnityEngine;
using System.Collections;

/**
 * @brief Player XP state container. Wraps player level and handling 
 * increasing experience points. Also includes level up messages.
 *
 */
public class PlayerXPState
{
	private int currentXP;
	
	private int currentLevel = 1;
	private int[] xpToLevelTable;
	
	private float levelPropThrough;
	
	private bool cacheValid = false;
	
	public PlayerXPState(int[] xpTable)
	{
		this.xpToLevelTable = xpTable;
	}
	
	private void UpdateCache(bool hasXPChanged)
	{
		cacheValid = false;
		
		int oldLevel = currentLevel;
		// Get new level
		currentLevel = CalculateLevelFromXP(currentXP, xpToLevelTable);

		if (hasXPChanged)
		{
			// One pass per level gained: level 2 to 4 queues two notifications when the
			// Button_LevelUp object exists, and sets hasJustLeveled either way.
			for (int ii = (currentLevel - oldLevel); ii > 0; ii--)
			{
				Debug.Log("Queue level up");
				GameObject levelUpButton = GameObject.Find("Button_LevelUp");
				if(levelUpButton != null)
				{
					FrontendNotificationQueue notificationQueue = FrontendNotificationQueue.GetFromNotificationQueue();
					notificationQueue.AddNotificationTriggeredOnClick(levelUpButton);
				}

				hasJustLeveled = true;
			}
		}
		levelPropThrough = CaclulateProportionThroughLevel();
		
		cacheValid = true;
	}
	
	private int CalculateLevelFromXP(int xpValue, int[] xpTable)
	{
		// Returns one plus the index of the first threshold above xpValue. With {100, 250, 500}, 0
		// XP gives 1, 100 gives 2, and 600 runs past the end and gives 4.
		int level = 0;	
		
		for (; level < xpTable.Length; level++)
		{
			if (xpTable[level] > xpValue)
			{
				break;
			}
		}
		// Return now, indexed by 1
		return level + 1; 
	}
	
	private float CaclulateProportionThroughLevel()
	{
		int xpIndex = currentLevel - 1;
		
		// Check we're not over max level
		if (xpIndex >= xpToLevelTable.Length)
		{
			return 1.0f;
		}
		
		// Progress is the XP past the previous threshold over the gap to the next: with {100, 250,
		// 500} and 175 XP, level 2 gives (175-100)/(250-100) = 0.5. Past the last threshold it is
		// 1.
		int nextLevelXPRequirement = xpToLevelTable[xpIndex];
		int lastLevelXPRequirement = xpIndex > 0 ? xpToLevelTable[(xpIndex - 1)] : 0;
		
		int deltaXPRequirement = nextLevelXPRequirement - lastLevelXPRequirement;
		
		int deltaXP = xpIndex > 0 ? currentXP - (xpToLevelTable[(xpIndex - 1)]) : currentXP;
		
		float propThrough = (float)deltaXP / (float)deltaXPRequirement;
		
		return propThrough;
	}
	
	public bool WouldLevelUp(int addedXP)
    {
        int xpIndex = GetCurrentLevel() - 1;

        // Check we're not over max level
        if (xpIndex >= xpToLevelTable.Length)
        {
            return false;
        }

        int nextLevelXPRequirement = xpToLevelTable[xpIndex];
        int lastLevelXPRequirement = xpIndex > 0 ? xpToLevelTable[(xpIndex - 1)] : 0;

        int deltaXPRequirement = nextLevelXPRequirement - lastLevelXPRequirement;

        int deltaXP = xpIndex > 0 ? currentXP - (xpToLevelTable[(xpIndex - 1)]) : currentXP;

        // True only when addedXP exceeds the XP still needed: at level 2 with 175 XP, 75 remain,
        // so 76 returns true and 75 returns false.
        return addedXP > (deltaXPRequirement - deltaXP);
    }
	
	// This method doesn't cutoff at the end of each level, really using the lets 
	// players go arbirtrarily high
	public void AddXP(int xp)
	{
		AddXPNoLevelCutoff(xp);
	}
	
	public void ApplyXPPurchaseBonus(float purchaseXPBonus)
	{
		// The bonus is a fraction of total XP, rounded down: 1000 XP with 0.1 adds 100. Results of
		// zero or less are ignored.
		AddXPNoLevelCutoff(Mathf.FloorToInt(this.currentXP * purchaseXPBonus));
	}
	
	private void AddXPWithLevelCutoff(int addedXP)
	{
		if (addedXP <= 0)
		{
			return;	
		}
		
		int XPresult = currentXP + addedXP;
		int currentLevelIndex = this.GetCurrentLevel () - 1;
		int nextLevelXPRequirement = this.xpToLevelTable[currentLevelIndex];
		
		if(XPresult >= nextLevelXPRequirement)
		{
			currentXP = nextLevelXPRequirement + 1;
		}
		else
		{
			currentXP = XPresult;
		}
			
		UpdateCache(true);
	}

	private void AddXPNoLevelCutoff(int addedXP)
	{
		if (addedXP <= 0)
		{
			return;	
		}
		
		// Refreshing the cache first makes currentLevel match the old XP, so UpdateCache counts
		// only the levels gained by this add.
		GetCurrentLevel();
		int result = currentXP + addedXP;
		currentXP = result;
		
		UpdateCache(true);
	}
	
	public int GetCurrentLevel()
	{
		if (!cacheValid)
		{
			UpdateCache(false);
		}
		
		return currentLevel;
	}

	public float GetPropToNextLevel()
	{
		if (!cacheValid)
		{
			UpdateCache(false);
		}
		
		return levelPropThrough;
	}
	
	// Directly set the XP; the cached level is recalculated on next access
	public void SetXPRaw(int xp)
	{
		this.currentXP = xp;
		cacheValid = false;
	}
	
	public int GetXPRaw()
	{
		return currentXP;
	}
	
	public void Clear()
	{
		currentXP = 0;
		cacheValid = false;
	}
	
	private bool hasJustLeveled;
	public bool GetHasJustLeveled()
	{
		return this.hasJustLeveled;
	}
	public void ResetHasJustLeveled()
	{
		this.hasJustLeveled = false;
	}
	
}
