/*
 * Coordinates registered enemies so their attacks on the player are spaced out in time and split
 * between the player's left and right sides. Start schedules UpdateCoordinator every updateRate
 * seconds. Each tick caches the local player, queues GiveAttackPermission after the delay from the
 * AttackTimings cycle, and starts the repeating formation update once. GiveAttackPermission counts
 * current token holders by side and picks the next eligible enemy round-robin through
 * FindEnemyToAttack. It then hands that enemy a combat token and a run-speed multiplier from the
 * AttackSpeeds cycle. RegisterEnemy and the Died event keep the enemy list current, and aiDisabled
 * gates all token handing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class AICoordinator : SingletonBehaviour<AICoordinator> 
{
	/// <summary>
	/// Pushed to each enemy through SetProneDuration when it registers, so changing it later
	/// affects only enemies registered afterwards.
	/// </summary>
	public float EnemyProneDuration = 1.5f;
	[HideInInspector]
	public float CombatRangeFromOpponent = 2.0f;
	/// <summary>
	/// This and enemySpacingOffset are read once, in Start, to build the formation.
	/// </summary>
	public float minSafeZoneFromOpponent = 4.0f;
	public float enemySpacingOffset = 1.0f;
	public int EnemyCountToEngageInCombatASide = 1; 

	public float DelayAfterHittingPlayer = 0.1f;
	public float DelayAfterEnemyInterrupted = 0.8f;
	public float DelayAfterEnemyGrabbed = 1.2f;

	// How often to update the formation.
	public float UpdateFormationTimer = 0.3f;

	/// <summary>
	/// Registration order drives the round-robin order in which enemies are offered the combat
	/// token.
	/// </summary>
	protected List<EnemyController> 	enemies = new List<EnemyController>();
	private AIFormation 				formation;
	private Transform 					player;
	/// <summary>
	/// Read only when Start schedules UpdateCoordinator, so changing it afterwards has no effect.
	/// </summary>
	private float 						updateRate = 0.1f;

	// Tutorial events
	private TutorialEventMonitor tutorialMonitor = new TutorialEventMonitor();
	private float tutorialUpdateRate = 0.05f;

	private bool 						aiDisabled = false;

	/// <summary>
	/// Round-robin cursor into enemies; it can run past the end after an increment or a removal,
	/// and FindEnemyToAttack wraps it back to 0.
	/// </summary>
	private int EnemyIndexToAttack = 0;
	private int CurrentAttackSpeedIndex = 0;
	private int CurrentAttackTimeIndex = 0;
	/// <summary>
	/// Counts tokens handed out since the last NewWaveStarting call.
	/// </summary>
	private int TotalPermissionsGiven = 0;
	
	/// <summary>
	/// Both lists are cycled by index, one entry per granted attack: speeds give the run-speed
	/// multiplier, timings give the delay before the next grant.
	/// </summary>
	private List<float>					AttackSpeeds = new List<float>();
	private List<float>					AttackTimings = new List<float>();

	/// <summary>
	/// CombatLeft and CombatRight name the side of the player an attacker holds; Any lets the
	/// chosen enemy's facing decide.
	/// </summary>
	public enum CombatToken
	{
		None,
		CombatLeft,
		CombatRight,
		Any
	};

	// Accessors
	public List<EnemyController> AllEnemies
	{
		get { return enemies; }
	}

	public bool GlobalAIDisabled
	{
		get { return aiDisabled; }
	}

	#region Debug

	private void AddDebugKillToDebugMenu()
	{
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
	}

	private void DrawDebug()
	{
		float bw = Screen.width * 0.2f;
		float bh = Screen.height * 0.1f;

		// The button is 20% of the screen wide and starts at 60% across; on a 1000 px wide screen,
		// bw is 200 and x is 600.
		if (GUI.Button(new Rect(Screen.width - bw * 2.0f, Screen.height * 0.15f, bw, bh), "DEBUG KILL"))
		{
			SingletonBehaviour<AICoordinator>.Instance.KillAllEnemies();
		}
	}

	private void KillAllEnemies()
	{
		// Searches the whole scene instead of the registered list, so enemies that never
		// registered are killed too.
		EnemyController[] enemies = FindObjectsOfType(typeof(EnemyController)) as EnemyController[];

		foreach (var enemy in enemies)
		{
			enemy.DebugKill();
		}
	}
	#endregion

	private void RemovePlayer()
	{
		// Clearing the cached player lets UpdatePlayer pick up the next local player on the
		// following tick.
		player = null;
		tutorialMonitor.RemoveAllCheckers();
	}

	private void Start()
	{
		InvokeRepeating("UpdateCoordinator", 0f, updateRate);
		formation = new Formation_Single(minSafeZoneFromOpponent, enemySpacingOffset);
		SetDefaultAttackSpeeds();

		AddDebugKillToDebugMenu();

		SingletonBehaviour<LevelManager>.Instance.LevelCleared += RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelFail += RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit += RemovePlayer;
	}

	private void OnDestroy()
	{
		// Skips unsubscribing when no LevelManager instance is available.
		if(SingletonBehaviour<LevelManager>.Instance == null)
		{
			return;
		}

		SingletonBehaviour<LevelManager>.Instance.LevelCleared -= RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelFail -= RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit -= RemovePlayer;
	}

	public void StartTutorialMonitor()
	{
		// Cancelling first keeps repeated calls from stacking several repeating tutorial updates.
		CancelInvoke("UpdateTutorials");

		if (SingletonBehaviour<TutorialManager>.Instance.IsTutorialLevel(Application.loadedLevelName) || SingletonBehaviour<EnemyIntroManager>.Instance.IsEnemyIntroLevel())
		{
			InvokeRepeating("UpdateTutorials", 0f, tutorialUpdateRate);
		}
	}

	public void UpdateCoordinator()
	{
		UpdatePlayer();
		UpdateEnemyTokens();
	
		// The check keeps the formation timer from being scheduled again on each 0.1 s coordinator
		// tick.
		if(!IsInvoking("UpdateFormation"))
		{
			InvokeRepeating("UpdateFormation", UpdateFormationTimer, UpdateFormationTimer);
		}
	}

	private void UpdateTutorials()
	{
		tutorialMonitor.Update();
	}

	public int GetEnemyCount()
	{
		return enemies.Count;
	}

	private void UpdatePlayer()
	{
		if (player == null)
		{
			player = PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject.transform : null;
		}
	}

	private void UpdateEnemyTokens()
	{
		if (aiDisabled)
		{
			return;
		}

		if(enemies.Count() == 0)
		{
			return;
		}
		 
		// Find when the next attack should occur:
		float nextAttackTime = DetermineNextAttackTime();

		// if there is only one enemy and the enemy isn't attacking then just let him attack at the 
		// time he wants to
		if (enemies.Count() == 1 && !enemies[0].HasCombatToken)
		{
			// A lone enemy without a token gets a fixed 1.5 s delay, whatever the timing list
			// says.
			nextAttackTime = 1.5f;
		}

		// Only one grant is pending at a time, and its delay is fixed when it is scheduled. With
		// timings [4.0], grants come roughly every 4 s plus up to one 0.1 s tick.
		if(!IsInvoking("GiveAttackPermission"))
		{
			Invoke("GiveAttackPermission", nextAttackTime);
		}
	}


	private void UpdateFormation()
	{
		if (formation != null)
		{
			formation.Update(enemies);
		}
	}
	#region Tutorial Checkers

	/// <summary>
	/// Builds a fresh checker of the same type as the template, copying maxDistance for the
	/// distance variants. Types are tested in order and the first match wins; unmatched types add
	/// nothing. The checker gets the live enemies list and the player object, which is null when
	/// there is no local player.
	/// </summary>
	public void AddTutorialEvent(ScriptableObject checkType)
	{
		GameObject playerObj = PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject : null;

		TutorialEventCheck tutorialEventCheck = null;

		if (checkType is TutorialEventCheck_KickDistance)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_KickDistance>();
		}
		else if (checkType is TutorialEventCheck_PunchDistance)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_PunchDistance>();
		}
		else if (checkType is TutorialEventCheck_KickDistanceLeft)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_KickDistanceLeft>();
		}
		else if (checkType is TutorialEventCheck_PunchDistanceLeft)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_PunchDistanceLeft>();
		}
		else if (checkType is TutorialEventCheck_BarricadeAppeared)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_BarricadeAppeared>();
		}
        else if (checkType is TutorialEventCheck_IntroDistance)
        {
            tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_IntroDistance>();
            ((TutorialEventCheck_IntroDistance)tutorialEventCheck).maxDistance = ((TutorialEventCheck_IntroDistance)checkType).maxDistance;
        }
		else if (checkType is TutorialEventCheck_Distance)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_Distance>();
			((TutorialEventCheck_Distance)tutorialEventCheck).maxDistance = ((TutorialEventCheck_Distance)checkType).maxDistance;
		}
		else if (checkType is TutorialEventCheck_DistanceLeft)
		{
			tutorialEventCheck = ScriptableObject.CreateInstance<TutorialEventCheck_DistanceLeft>();
			((TutorialEventCheck_DistanceLeft)tutorialEventCheck).maxDistance = ((TutorialEventCheck_DistanceLeft)checkType).maxDistance;
		}

		// add checker to monitor
		if (tutorialEventCheck != null)
		{
			tutorialEventCheck.Init(enemies, playerObj);
			tutorialMonitor.AddChecker(tutorialEventCheck);
		}
	}

	#endregion

	#region AttackTimings
	
	/// <summary>
	/// Stores the caller's list as it is, without resetting CurrentAttackSpeedIndex;
	/// CalculateNextRunSpeed wraps that index and copes with a null or empty list.
	/// </summary>
	public void	SetAttackSpeeds(List<float> inAttackSpeeds)
	{
		AttackSpeeds = inAttackSpeeds;
	}
	public void SetDefaultAttackSpeeds()
	{
		AttackSpeeds.Clear();
		AttackSpeeds.Add(1.0f);
	}

	public void SetAttackTimings(List<float> inAttackTimings)
	{
		// The cycle restarts at its first entry; an empty list falls back to the single default
		// delay of 4 s.
		CurrentAttackTimeIndex = 0;
		if( inAttackTimings.Count == 0)
		{
			SetDefaultAttackTimings();
		}
		else
		{
			AttackTimings = inAttackTimings;
		}
	}

	public void SetDefaultAttackTimings()
	{
		AttackTimings = new List<float>();
		AttackTimings.Clear();
		AttackTimings.Add(4.0f);
	}

	protected float DetermineNextAttackTime()
	{
		// with no attack timing info keep the next token check short
		if( AttackTimings.Count == 0 )
		{
			// Reached when SetAttackTimings was given a list that was later emptied, or when
			// AttackTimings was never set.
			return 2.0f;
		}
	
		if(CurrentAttackTimeIndex >= AttackTimings.Count)
		{
			CurrentAttackTimeIndex = 0;
		}
		
		float nextAttackTime = AttackTimings[CurrentAttackTimeIndex];

		return nextAttackTime;
	}

	
	#endregion
	/// <summary>
	/// The early returns happen before any index changes, so a refused grant leaves the cursors
	/// where they were.
	/// </summary>
	protected void GiveAttackPermission()
	{
		if( enemies.Count() == 0)
			return;

		int leftCount = 0;
		int rightCount = 0;
		int rangedCount = 0;

		CountAttackTokens(enemies, out leftCount, out rightCount, out rangedCount);

		// no enemies should be able to attack while there are attacks occuring on both sides
		if (leftCount > 0 && rightCount > 0)
			return;

		if( aiDisabled )
		{
			return;
		}
		
		// Allow melee enemies to get the combat token
		CombatToken AttackDirection = CombatToken.Any;
		// The side that is already taken decides the side of the new attack: a left attacker means
		// the next token is for the right.
		if (leftCount > 0)
		{
			AttackDirection = CombatToken.CombatRight;
		}
		else if (rightCount > 0)
		{
			AttackDirection = CombatToken.CombatLeft;
		}

		// Ranged enemies are eligible only while no ranged enemy holds a token. For example,
		// leftCount 1 and rangedCount 0 give direction CombatRight with ranged allowed.
		int enemyToAttackIndex = FindEnemyToAttack(EnemyIndexToAttack, AttackDirection, ((rangedCount == 0) ? true : false));
		if(enemyToAttackIndex >= 0)
		{
			EnemyIndexToAttack = enemyToAttackIndex;
			EnemyController enemy = enemies[EnemyIndexToAttack];

			// select a side for the direction if this attack has no direction specified
			if (AttackDirection == CombatToken.Any)
			{
				// Facing Right maps to CombatLeft, which matches FindEnemyToAttack's rule that
				// CombatLeft attackers must not face left.
				if(enemy.CharacterFacing == Facing.Right)
				{
					AttackDirection = CombatToken.CombatLeft;
				}
				else
				{
					AttackDirection = CombatToken.CombatRight;
				}
			}
			
			enemy.GiveCombatToken(AttackDirection);
			enemy.StartAttacking();
			TotalPermissionsGiven++;
			float newRunSpeed = CalculateNextRunSpeed();
			enemy.SetRunSpeedMultiplier(newRunSpeed);
			
			// increment the attacktime index
			if(++CurrentAttackTimeIndex >= AttackTimings.Count)
			{
				CurrentAttackTimeIndex = 0;
			}
			
			// move to the next guy for when we give out the next token
			EnemyIndexToAttack++;
		}
	}

	/// <summary>
	/// Scans at most enemies.Count entries, starting at StartIndex and wrapping, and returns the
	/// first enemy that has no token, can attack, passes the ranged filter and, if melee, faces a
	/// way allowed for the direction. It returns -1 when none qualifies. A single enemy skips every
	/// check except CanAttack. Example: with three enemies and StartIndex 3, the scan wraps to 0
	/// and checks 0, 1, 2.
	/// </summary>
	private int FindEnemyToAttack(int StartIndex, CombatToken AttackDirection, bool AllowRanged )
	{
		int currentIndex = StartIndex;
		int numChecked = 0;
		bool bFoundEnemy = false;

		// Special case for a single enemy
		if (enemies.Count == 1)
		{
			if (enemies[0].CanAttack())
			{
				return 0;
			}
			else
			{
				return -1;
			}

		}

		do
		{
			// Wrap array
			if(currentIndex >= enemies.Count() || currentIndex < 0)
			{
				currentIndex = 0;
			}
			
			// Check if enemy can attack
			if (!enemies[currentIndex].HasCombatToken && enemies[currentIndex].CanAttack())
			{
				if( AllowRanged || enemies[currentIndex].IsRangedBehaviour == false )
				{
					if( enemies[currentIndex].IsRangedBehaviour || 
						( AttackDirection == CombatToken.Any || 
						 ( AttackDirection == CombatToken.CombatLeft && enemies[currentIndex].CharacterFacing != Facing.Left) || 
						 ( AttackDirection == CombatToken.CombatRight && enemies[currentIndex].CharacterFacing != Facing.Right ) ) )
					{
						bFoundEnemy = true;
						break;
					}
				}
			}
			
			currentIndex++;
			numChecked++;
		} while (numChecked < enemies.Count());
		
		if( !bFoundEnemy )
		{
			currentIndex = -1;
		}
		
		return currentIndex;
	}

	/// <summary>
	/// Returns the next entry of AttackSpeeds and advances the cursor. With [1.2, 0.8], successive
	/// calls give 1.2, 0.8, 1.2. A null or empty list, or an entry of 0, yields 1.0.
	/// </summary>
	private float CalculateNextRunSpeed()
	{
		float newRunSpeedMultiplier = 0.0f;
		
		if(AttackSpeeds != null && AttackSpeeds.Count > 0)
		{
			if (CurrentAttackSpeedIndex >= AttackSpeeds.Count)
			{
				CurrentAttackSpeedIndex = 0;
			}
			
			newRunSpeedMultiplier = AttackSpeeds[CurrentAttackSpeedIndex];
			
			if(++CurrentAttackSpeedIndex >= AttackSpeeds.Count)
			{
				CurrentAttackSpeedIndex = 0;
			}
		}
		
		if(newRunSpeedMultiplier == 0.0f)
		{
			newRunSpeedMultiplier = 1.0f;
		}
		
		return newRunSpeedMultiplier;
	}

	private int CountAttackingEnemies(List<EnemyController> enemies)
	{
		int attackingCount = 0;

		foreach (var enemy in enemies)
		{
			if (enemy.HasCombatToken)
			{
				attackingCount++;
			}
		}

		return attackingCount;
	}

	/// <summary>
	/// A ranged token holder is counted only as ranged, whatever its side. A melee holder whose
	/// token is None or Any is not counted at all.
	/// </summary>
	private void CountAttackTokens(List<EnemyController> enemies, out int leftAttackers, out int rightAttackers, out int rangedAttackers)
	{
		leftAttackers = 0;
		rightAttackers = 0;
		rangedAttackers = 0;

		foreach (var enemy in enemies)
		{
			if (enemy.HasCombatToken)
			{
				if (enemy.IsRangedBehaviour)
				{
					rangedAttackers++;
				}
				else if (enemy.EnemyCombatToken == CombatToken.CombatLeft)
				{
					leftAttackers++;
				}
				else if (enemy.EnemyCombatToken == CombatToken.CombatRight)
				{
					rightAttackers++;
				}
			}
		}
	}

	/// <summary>
	/// Sets aiDisabled without changing each enemy's DisabledByCoordinator; NewWaveStarting clears
	/// it, and the next coordinator tick schedules grants again.
	/// </summary>
	public void StopAllEnemiesAttacking()
	{
		aiDisabled = true;
	
		if(IsInvoking("GiveAttackPermission"))
		{
			CancelInvoke("GiveAttackPermission");
		}
	
		foreach (EnemyController enemy in enemies)
		{
			enemy.StopAttacking();
		}
	}

	public void NewWaveStarting()
	{
		aiDisabled = false;
		TotalPermissionsGiven = 0;
	}

	/// <summary>
	/// Called when Enemy has finished combat actions.
	/// </summary>
	public void OnEnemyResponded()
	{
		// Tell everyone that they should now attack
		if (enemies.Count() > 1)
		{
            // This fires only with more than one enemy, so a lone enemy keeps the timing chosen in
            // UpdateEnemyTokens.
            KickStartAttacking();
		}
	}

	/// <summary>
	/// Cancelling the pending grant makes this one happen immediately, and the next tick schedules
	/// a fresh delay from the timing cycle.
	/// </summary>
	public void KickStartAttacking()
	{
		if (IsInvoking("GiveAttackPermission"))
		{
			CancelInvoke("GiveAttackPermission");
		}
		GiveAttackPermission();
	}

	public void OnEnemyHitPlayer()
	{

	}

	public void OnEnemyAttackInterrupted()
	{

	}

	public void OnEnemyGrabbed()
	{

	}

	public void OnEnemyGivenUp()
	{

	}
	
	public void OnEnemyAttacking(EnemyController enemy)
	{
		
	}
	
	private void Awake()
	{
		
	}

	/// <summary>
	/// Duplicates are ignored. The enemy must have a CombatHealth component, because its Died event
	/// is subscribed without a null check. The first enemy on an empty list replaces any pending
	/// grant with one 0.1 s away.
	/// </summary>
	public void RegisterEnemy(EnemyController newEnemy)
	{
		bool isFirstEnemyRegistered = false;
		if (enemies.Count() == 0)
		{
			isFirstEnemyRegistered = true;
		}

		if (!enemies.Contains(newEnemy))
		{
			newEnemy.SetProneDuration(EnemyProneDuration);
			newEnemy.DisabledByCoordinator = aiDisabled;
			enemies.Add(newEnemy);
			CombatHealth health = newEnemy.GetComponent<CombatHealth>();
			health.Died += OnEnemyDied;
		}

		if (isFirstEnemyRegistered)
		{
			CancelInvoke("GiveAttackPermission");
			Invoke("GiveAttackPermission", 0.1f);
		}
	}

	private void OnEnemyDied(CombatHealth health)
	{
		EnemyController enemy = health.GetComponent<EnemyController>();
		if (enemy != null)
		{
			UnregisterEnemy(enemy);

			// Unsubscribing keeps handlers from piling up if the same enemy registers again.
			health.Died -= OnEnemyDied;
		}
	}

	public void UnregisterEnemy(EnemyController enemy)
	{
		// EnemyIndexToAttack is not adjusted, so after a removal the next search may start one
		// enemy later or wrap.
		enemies.Remove(enemy);
	}

    /// <summary>
    /// Unlike StopAllEnemiesAttacking, this also deactivates every enemy's GameObject and marks
    /// each one as disabled. A grant that is already pending still returns early, because
    /// GiveAttackPermission checks aiDisabled.
    /// </summary>
    public void DisableAllEnemy()
    {
        aiDisabled = true;

        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].DisabledByCoordinator = aiDisabled;
            enemies[i].gameObject.SetActive(false);
        }
    }

    public void EnableAllEnemy()
    {
        aiDisabled = false;

        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].DisabledByCoordinator = aiDisabled;
            enemies[i].gameObject.SetActive(true);
        }
    }
}
