using System;
using System.Collections.Generic;
using UnityEngine;
using AnalyticsAttributes;

/// <summary>
/// Counts what the player does on one floor or endless run (hits, evades, combos, smart bombs,
/// kills) for the outro panels, and submits the floor's analytics when it ends: the completed (or
/// failed) floor event, the first-completion event, the list of combos and, during the start
/// tutorial period, the tutorial floor event and the floor's first hit.
/// </summary>
public class LevelAnalytics
{
	// The kills so far: the analytics submitter hears every enemy death of the floor or run.
	public int EnemiesKilled { get { return AnalyticsSubmitter.Instance.NumEnemiesKilled; } }
	public int EnemiesKilledByGun { get; private set; }
	public int HighestCombo { get; private set; }
	public int PlayerCombosComplete { get; private set; }
	public int PlayerEvades { get; private set; }
	public int PlayerKicksHitTotal { get; private set; }
	public int PlayerPunchesHit { get; private set; }
	public int PlayerSmartBombs { get; private set; }

	private int punchesExecuted;
	private int kicksExecuted;
	private int weaponSwings;
	private int weaponHits;
	private int enemyStrikesMissed;
	private int strikesReceived;
	private bool firstContactMade;
	private List<int> comboIds = new List<int>();
	private FloorId endlessFloorId;

	public LevelAnalytics()
	{
		WeaponSelectionMode.OnWeaponModeExpire += OnWeaponModeExpired;
	}

	/// <summary>
	/// Clears every count; run at the start of each floor or endless run.
	/// </summary>
	public void ResetTierOneLevelAnalytics()
	{
		EnemiesKilledByGun = 0;
		HighestCombo = 0;
		PlayerCombosComplete = 0;
		PlayerEvades = 0;
		PlayerKicksHitTotal = 0;
		PlayerPunchesHit = 0;
		PlayerSmartBombs = 0;

		punchesExecuted = 0;
		kicksExecuted = 0;
		weaponSwings = 0;
		weaponHits = 0;
		enemyStrikesMissed = 0;
		strikesReceived = 0;
		firstContactMade = false;
		comboIds.Clear();
	}

	public void OnFloorComplete(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, bool justCompletedLevel)
	{
		SubmitFloorEnd(currentLevelData, "success", true, justCompletedLevel);
	}

	public void OnIndexBasedLevelFailed(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData, bool timeRanOut)
	{
		SubmitFloorEnd(currentLevelData, timeRanOut ? "timed_out" : "died", false, false);
	}

	public void OnEndlessModeLevelStarted(HistoricalLevelDataContainer levelData, CurrentLevelDataContainer currentLevelData)
	{
		endlessFloorId = new FloorId(currentLevelData.currentDistrictParams.Index + 1, currentLevelData.currentTowerParams.TowerIndex + 1, currentLevelData.currentFloorIdx + 1, true);
	}

	/// <summary>
	/// The report carries the run's result; only the combos are submitted here.
	/// </summary>
	public void OnEndlessModeLevelFinished(FrontendEndlessReportCard report, bool didQuit)
	{
		SubmitComboList(endlessFloorId);
	}

	/// <summary>
	/// Nothing to take: the kill count is read from the analytics submitter as it goes.
	/// </summary>
	public void SendCombatCounts()
	{
	}

	public void OnPlayerEvaded()
	{
		PlayerEvades++;
	}

	public void OnEnemyMissed()
	{
		enemyStrikesMissed++;
	}

	public void OnPlayerAttacked(FirstContactType.ActionType attackType, NumKicksExecuted.KickDirection kickDirection, int attackDamage)
	{
		switch (attackType)
		{
			case FirstContactType.ActionType.Punch:
				punchesExecuted++;
				break;
			case FirstContactType.ActionType.Kick:
				kicksExecuted++;
				break;
			case FirstContactType.ActionType.Weapon:
				weaponSwings++;
				break;
		}
	}

	public void OnPlayerAttackStarted(CombatAttack attack)
	{
	}

	public void OnEnemyContacted(CombatContact contact)
	{
	}

	public void OnPlayerPerformCombo(int comboId)
	{
		PlayerCombosComplete++;
		comboIds.Add(comboId);
	}

	public void OnPlayerJumped()
	{
	}

	public void OnPlayerCrouched()
	{
	}

	/// <summary>
	/// The floor's first hit is reported during the start tutorial period, with the time it took.
	/// </summary>
	public void OnPlayerHitEnemy(FirstContactType.ActionType attackType, NumKicksExecuted.KickDirection kickDirection)
	{
		if (!firstContactMade)
		{
			firstContactMade = true;

			if (AnalyticsSubmitter.StartTutorialActive)
			{
				TimeSpan timeTaken = TimeSpan.FromSeconds(SingletonBehaviour<LevelManager>.Instance.LevelTime.ElapsedFloatTime);
				AnalyticsSubmitter.Instance.Submit(new TutorialFirstActionAnalyticsEvent(new SessionID(AnalyticsSubmitter.SessionID),
					new TimeTilFirstContact(timeTaken), new FirstContactType(attackType, kickDirection)));
			}
		}

		switch (attackType)
		{
			case FirstContactType.ActionType.Punch:
				PlayerPunchesHit++;
				break;
			case FirstContactType.ActionType.Kick:
				PlayerKicksHitTotal++;
				break;
			case FirstContactType.ActionType.Weapon:
				weaponHits++;
				break;
		}
	}

	public void OnPlayerHitByEnemy(GameObject attacker)
	{
	}

	/// <summary>
	/// Hits the vest absorbed are not counted as strikes received.
	/// </summary>
	public void OnPlayerHitByEnemyActualDamage(CombatContact contact, bool vestNegated)
	{
		if (!vestNegated)
		{
			strikesReceived++;
		}
	}

	public void OnPlayerUsedSmartBomb()
	{
		PlayerSmartBombs++;
	}

	/// <summary>
	/// Told the length of each run of hits when it ends.
	/// </summary>
	public void OnHitReset(int lastHits)
	{
		HighestCombo = Mathf.Max(HighestCombo, lastHits);
	}

	private void OnWeaponModeExpired(int targetCount, int shotCount, int killCount, int invalidCount, float timeTaken, WeaponSelectionMode.WeaponModeExpireState endState)
	{
		EnemiesKilledByGun += killCount;
	}

	/// <summary>
	/// District, tower and floor go out one-based.
	/// </summary>
	private void SubmitFloorEnd(CurrentLevelDataContainer currentLevelData, string floorResult, bool success, bool firstCompletion)
	{
		int districtIndex = currentLevelData.currentDistrictParams.Index;
		int towerIndex = currentLevelData.currentTowerParams.TowerIndex;
		int floorIndex = currentLevelData.currentFloorIdx;

		string floorPostfix = new AnalyticsEventNames.FloorPostfix(districtIndex + 1, towerIndex + 1).TextValue;
		SessionID sessionID = new SessionID(AnalyticsSubmitter.SessionID);
		LevelManager levelManager = SingletonBehaviour<LevelManager>.Instance;
		TimeTaken timeTaken = new TimeTaken(TimeSpan.FromSeconds(levelManager.LevelTime.ElapsedFloatTime));
		ScoreAchieved score = new ScoreAchieved(Mathf.FloorToInt(SingletonBehaviour<ScoreManager>.Instance.CurrentScore));
		PerksActive perks = new PerksActive(ToArray(AnalyticsSubmitter.EquippedPerkSwrveIDs));
		ItemsUsed items = new ItemsUsed(ToArray(AnalyticsSubmitter.EquippedItemSwrveIDs));

		AnalyticsSubmitter.Instance.Submit(new FloorCompletedAnalyticsEvent(floorPostfix,
			sessionID,
			new FloorNumber(floorIndex + 1),
			new SuccessfulEvades(PlayerEvades),
			new StrikesReceived(strikesReceived),
			new ReviveCount(levelManager.NumRevivesApplied),
			timeTaken,
			new FloorSuccess(floorResult),
			new SecondaryObjectivesCompleted(),
			perks,
			items,
			new NumEnemiesKilled(EnemiesKilled),
			new NumSmartBombUsed(PlayerSmartBombs),
			score,
			CumulativeGameTime.CurrentCumulativeTime,
			CumulativeMissionTime.CurrentCumulativeTime,
			CumulativeEndlessModeTime.CurrentCumulativeTime));

		if (firstCompletion)
		{
			AnalyticsSubmitter.Instance.Submit(new FloorCompletedFirstTimeAnalyticsEvent(floorPostfix,
				sessionID,
				new FloorNumber(floorIndex + 1),
				new SuccessfulEvades(PlayerEvades),
				new StrikesReceived(strikesReceived),
				new ReviveCount(levelManager.NumRevivesApplied),
				timeTaken,
				new FloorSuccess(floorResult),
				new SecondaryObjectivesCompleted(),
				perks,
				items,
				new NumEnemiesKilled(EnemiesKilled),
				score,
				CumulativeGameTime.CurrentCumulativeTime,
				CumulativeMissionTime.CurrentCumulativeTime,
				CumulativeEndlessModeTime.CurrentCumulativeTime));
		}

		FloorId floorId = new FloorId(districtIndex + 1, towerIndex + 1, floorIndex + 1, false);

		if (AnalyticsSubmitter.StartTutorialActive)
		{
			NumPunchesExecuted punches = new NumPunchesExecuted(punchesExecuted);
			NumPunchesContacted punchesHit = new NumPunchesContacted(PlayerPunchesHit);
			NumKicksExecuted kicks = new NumKicksExecuted(kicksExecuted, NumKicksExecuted.KickDirection.All);
			NumKicksContacted kicksHit = new NumKicksContacted(PlayerKicksHitTotal, NumKicksExecuted.KickDirection.All);
			NumWeaponSwings swings = new NumWeaponSwings(weaponSwings);
			NumWeaponsContacted swingsHit = new NumWeaponsContacted(weaponHits);
			NumCombosExecuted combos = new NumCombosExecuted(PlayerCombosComplete);
			FloorReplayCount replays = new FloorReplayCount(levelManager.GetFloorReplayCount(districtIndex, towerIndex, floorIndex));

			if (success)
			{
				AnalyticsSubmitter.Instance.Submit(new TutorialFloorCompletedAnalyticsEvent(sessionID, floorId,
					punches, punchesHit, kicks, kicksHit, swings, swingsHit, combos,
					new StrikesReceived(strikesReceived), new NumEnemyStrikesMissed(enemyStrikesMissed), new SuccessfulEvades(PlayerEvades),
					replays, timeTaken,
					CumulativeGameTime.CurrentCumulativeTime, CumulativeMissionTime.CurrentCumulativeTime, CumulativeEndlessModeTime.CurrentCumulativeTime));
			}
			else
			{
				AnalyticsSubmitter.Instance.Submit(new TutorialFloorFailedAnalyticsEvent(sessionID, floorId,
					punches, punchesHit, kicks, kicksHit, swings, swingsHit, combos,
					new StrikesReceived(strikesReceived), new NumEnemyStrikesMissed(enemyStrikesMissed), new SuccessfulEvades(PlayerEvades),
					replays, timeTaken,
					CumulativeGameTime.CurrentCumulativeTime, CumulativeMissionTime.CurrentCumulativeTime, CumulativeEndlessModeTime.CurrentCumulativeTime));
			}
		}

		SubmitComboList(floorId);
	}

	/// <summary>
	/// Combo ids in the order performed, comma separated; nothing is sent without combos.
	/// </summary>
	private void SubmitComboList(FloorId floorId)
	{
		if (comboIds.Count == 0)
		{
			return;
		}

		string comboList = string.Join(",", comboIds.ConvertAll(id => id.ToString()).ToArray());
		AnalyticsSubmitter.Instance.Submit(new ComboListAnalyticsEvent(new SessionID(AnalyticsSubmitter.SessionID), floorId, new ComboList(comboList)));
	}

	private static string[] ToArray(List<string> ids)
	{
		return ids != null ? ids.ToArray() : new string[0];
	}
}
