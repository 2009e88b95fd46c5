/*
 * A tutorial stage asset waits for a start event, then walks the player through an ordered list of
 * success events. RecieveEvent drives the stage from Inactive to Active and on to Done, advancing
 * Progress by one for each matching gameplay event. Tick must run every frame: it shows the first
 * hint once a short delay has passed, shows later hints after NextDisplayDelay, and ends the stage
 * on timeout. Each step can slow or pause time, show a hint through TutorialManager, spawn an
 * effect and play audio, and it submits analytics when it ends. All timers use real time, shifted
 * forward by any time spent in PauseTutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IntType = System.Int32;

#pragma warning disable 649

public class TutorialStage : ScriptableObject
{
    /// <summary>
    /// Chooses what StartGameplayModifiers does: Slow schedules a time-dilation request, Pause sets
    /// Time.timeScale to 0, and None changes no timing and makes tap steps show the barricade hint
    /// instead.
    /// </summary>
    public enum SlowdownType
	{
        Pause,
		Slow,
        None
	}
	
    public float Timeout               = 5.0f;    // Default 5 seconds. Set to 0 to disable timeout.
	/// <summary>
	/// Read only when resuming from PauseTutorial, where it is added to DelayGameplayModifiersFor
	/// to decide whether input stays disabled.
	/// </summary>
	public float DisableInputFor       = 0.05f;   // Pause skips gameplay for this amount of time
	public float DelayGameplayModifiersFor = 0.05f; // How long to wait before starting game play modifiers, allows enemies to be spawned and input filtered
    public int BindToWave              = -1;                         // Zero based wave to associate with   (-1 = any)
    /// <summary>
    /// Also changes the tap hint in DoDisplay, not just the timing.
    /// </summary>
    public SlowdownType slowdownType  = SlowdownType.Slow;
    /// <summary>
    /// Not serialized, so the asset never saves a run's phase; Awake also resets it on load.
    /// </summary>
    [NonSerialized] public Phase State = Phase.Inactive;
    /// <summary>
    /// Event type that moves the stage from Inactive to Active, provided the level, wave, weapon
    /// and target filters pass.
    /// </summary>
    public GameplayEvent.Type startEvent;
    /// <summary>
    /// Ordered steps, with Progress as the index of the current one; IsWeaponTutorial reads element
    /// 0, so the list must not be empty once events arrive.
    /// </summary>
    public List<TutorialSuccessEvent> successEvents;
    /// <summary>
    /// Compared with the enemy's EnemyParameters.name, and only for the enemy-distance event types
    /// in IsTargetMatch.
    /// </summary>
    public string stringParamsToMatch;                       // Default to empty, retrieved from game event
    /// <summary>
    /// An empty value turns the level check off; any other value must equal
    /// Application.loadedLevelName exactly.
    /// </summary>
    public string BindToLevel;
    /// <summary>
    /// Seconds between finishing one step and showing the next hint; 0 shows it at once inside
    /// ForceFinish, otherwise Tick shows it later.
    /// </summary>
    public float NextDisplayDelay = 0;
    /// <summary>
    /// Index into successEvents; it equals successEvents.Count once the stage is finished or
    /// Complete is called.
    /// </summary>
    public int Progress { get; private set; }

    /// <summary>
    /// Wrong-swipe counts per direction, indexed by the swipe's numeric value; allocated only in
    /// StartTutorialStage and never reset between steps, so each step's analytics carry counts from
    /// the whole stage.
    /// </summary>
    int[] BadSwipesDirection;
    /// <summary>
    /// Counts every wrong swipe, including directions outside the array.
    /// </summary>
    int BadSwipesSum                        = 0;

    /// <summary>
    /// Wrong-tap counts per facing (two slots), kept in the same way as the swipe counts.
    /// </summary>
    int[] BadTapsDirection;
    int BadTapsSum                          = 0;

    /// <summary>
    /// Inactive waits for startEvent, Active steps through successEvents, and Done ignores all
    /// further events until Reset.
    /// </summary>
    public enum Phase
	{
		Inactive,
		Active,
		Done
	}
	
    public TutorialStage()
	{
		Progress	= 0;
		State		= Phase.Inactive;
	}

    public string Name { get; set; }

    /// <summary>
    /// State is not serialized, so it is forced back to Inactive each time the asset loads.
    /// </summary>
    private void Awake()
    {
        State = Phase.Inactive;
    }
    /// <summary>
    /// Indexed by hint number (m_iCurrentMsg), not by Progress; a hint with no matching entry
    /// spawns nothing.
    /// </summary>
    public List<GameObject> effectsToSpawn;
    /// <summary>
    /// Kept so CancelGameplayModifiers can destroy it; a new spawn replaces the reference.
    /// </summary>
    private GameObject currentSpawnedEvent;
	
    /// <summary>
    /// Shows the hint for the current step through TutorialManager, then spawns effect number
    /// currentMsg at spawnPoint; reads successEvents[Progress], so Progress must be below the
    /// list's count.
    /// </summary>
    void DoDisplay( int currentMsg )
    {
        Vector3 cameraPos = new Vector3(0.0f, 0.0f, 0.0f);
        cameraPos = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Offsets are relative to the Player-tagged object's position, shifted one unit along x.
        cameraPos.x += 1;

        TutorialSuccessEvent sEvent = successEvents[Progress];

        if (sEvent != null)
        {
            // Get current instruction and display/start
            if (sEvent.eventType == GameplayEvent.Type.Swipe)
            {
                // Only the first listed swipe type picks the hint, even when the step accepts
                // several.
                if (sEvent.swipeTypes != null && sEvent.swipeTypes.Count > 0)
                {
                    TutorialSwipeType swipe = sEvent.swipeTypes[0];

                    // The hint index does not follow TutorialSwipeType's order: Down (ordinal 2)
                    // sends 1, Up (6) sends 2 and Right (0) sends 0, so this table must be kept in
                    // step with TutorialManager.
                    if (swipe == TutorialSwipeType.Down)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(1);
                    else if (swipe == TutorialSwipeType.Up)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(2);
                    else if (swipe == TutorialSwipeType.UpRight)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(3);
                    else if (swipe == TutorialSwipeType.DownRight)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(4);
                    else if (swipe == TutorialSwipeType.Right)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(0);
                    else if (swipe == TutorialSwipeType.Left)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(5);
                    else if (swipe == TutorialSwipeType.UpLeft)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(6);
                    else if (swipe == TutorialSwipeType.DownLeft)
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(7);
                    else if (swipe == TutorialSwipeType.AnyRight)
                    {
                        // AnyRight shows all three rightward hints (0, 3 and 4).
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(0);
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(3);
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(4);
                    }
                    else if (swipe == TutorialSwipeType.AnyLeft)
                    {
                        // AnyLeft shows the three leftward hints (5, 6 and 7).
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(5);
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(6);
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(7);
                    }

                }
            }
            else if (sEvent.eventType == GameplayEvent.Type.Tap)
            {
                // With no slowdown, tap steps show the barricade hint and leave spawnPoint
                // unchanged, so the effect appears at the previous position (the origin at first).
                if (slowdownType == SlowdownType.None)
                {
                    SingletonBehaviour<TutorialManager>.Instance.OnTutorialBarricade();
                }
                else if (sEvent.facing == TutorialTapFacing.Left)
                {
                    // With the player at (10, 0, 5), cameraPos is (11, 0, 5), so a left tap effect
                    // spawns at (7, 1, 6) and a right tap effect (next branch) at (13, 1, 6).
                    spawnPoint = new Vector3(cameraPos.x - 4, 1, cameraPos.z + 1.0f); ;
                    SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap(1);
                }
                else if (sEvent.facing == TutorialTapFacing.Right)
                {
                    spawnPoint = new Vector3(cameraPos.x + 2, 1, cameraPos.z + 1.0f); ;
                    SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap(0);
                }
            }
            else if (sEvent.eventType == GameplayEvent.Type.Pickup)
            {
                SingletonBehaviour<TutorialManager>.Instance.OnTutorialPickup();
            }
            else if (sEvent.eventType == GameplayEvent.Type.GunModeStarted)
            {
                SingletonBehaviour<TutorialManager>.Instance.OnTutorialGun();
            }
        }

        // The lower bound matters because PauseTutorial passes m_iCurrentMsg - 1, which is -1
        // before any hint has been shown.
        if (currentMsg >= 0 && currentMsg < effectsToSpawn.Count)
        {            
            currentSpawnedEvent = (GameObject)Instantiate(effectsToSpawn[currentMsg], spawnPoint, effectsToSpawn[currentMsg].transform.rotation);
        }        
    }

    /// <summary>
    /// Set by ForceFinish when NextDisplayDelay is non-zero; Tick clears it once it shows the
    /// delayed hint.
    /// </summary>
    bool nextStepDelayStarted = false;

    /// <summary>
    /// Shows hint m_iCurrentMsg with its matching audio clip, if any, and advances the hint
    /// counter; the first call comes from Tick and each later one follows a completed step.
    /// </summary>
    private void ShowNextMessage()
    {
        DoDisplay(m_iCurrentMsg);
        if (m_iCurrentMsg < TutorialAudio.Length)
        {
            NGUITools.PlaySound(TutorialAudio[m_iCurrentMsg]);
        }
        ++m_iCurrentMsg;
    }

    /// <summary>
    /// Prepares counters and timers for a new run but shows nothing; RecieveEvent sets
    /// timeDelayStarted so Tick shows the first hint after DelayGameplayModifiersFor.
    /// </summary>
    private void StartTutorialStage()
    {
        // Eight slots, one for each directional TutorialSwipeType value from 0 to 7.
        BadSwipesDirection = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0, };
        BadSwipesSum = 0;

        BadTapsDirection = new int[2] { 0, 0, };
        BadTapsSum = 0;

        State		= Phase.Active;
        m_iCurrentMsg = 0;
        Progress = 0;
		// pauseDuration is not cleared here, so earlier pauses still shift GetTutorialTime.
		SetStartTime();
    }

	/// <summary>
	/// Uses realtimeSinceStartup, so neither slow motion nor a timeScale of 0 stops the step timer;
	/// it is called at stage start and after each completed step, so timeouts count per step.
	/// </summary>
	private void SetStartTime()
	{
		timeTutorialStarted = Time.realtimeSinceStartup;
	}
	
    /// <summary>
    /// Requires StartTutorialStage to have run so the array exists.
    /// </summary>
    public void RecieveBadSwipe(SwipeType swipeDirection)
    {
        if ((IntType)swipeDirection < BadSwipesDirection.Length)
        {
            ++BadSwipesDirection[(IntType)swipeDirection];
        }

        ++BadSwipesSum;
    }

    public void RecieveBadTap(Facing tapDirection)
    {
        if ((int)tapDirection < BadTapsDirection.Length)
        {
            ++BadTapsDirection[(int)tapDirection];
        }

        ++BadTapsSum;
    }

    /// <summary>
    /// Filtered-out calls return Inactive without touching State, so the return value only shows
    /// the real phase when the level and wave checks pass.
    /// </summary>
    public Phase RecieveEvent(GameplayEvent cEvent, int waveNumber)
	{
        if (Application.loadedLevelName != BindToLevel && BindToLevel != string.Empty)
            return Phase.Inactive;

        if (this.BindToWave != -1 && waveNumber != this.BindToWave)
        {
            return Phase.Inactive;
        }

        // Cached on first use for the weapon check.
        if (player == null)
        {
            player = CustomisationPlayer.GetPersistentInstance();
        }

        // A weapon tutorial cannot start until the player has a weapon and ammo equipped; this
        // check is skipped once the stage is Active.
        if (IsWeaponTutorial() && State == Phase.Inactive)
        {
            if (!player.HasEquippedWeapon() || !player.HasEquippedWeaponAmmo())
            {
                return Phase.Inactive;
            }
        }
        
		switch (State)
		{
            case Phase.Inactive:
                {
                    // Detect first state change event
                    if (cEvent.type == startEvent)
                    {
                        // Quit the tutorial instantly if we're in the weapon selection
                        if (IsWeaponSelectionMode())
                        {
                            // Complete marks the stage Done without analytics or TutorialManager
                            // calls.
                            Complete();
                            return Phase.Done;
                        }
                        
                        // Do target matching here.
                        if (!IsTargetMatch(cEvent))
                            break;

                        // A target mismatch skips this, so the stage stays Inactive and waits for
                        // the next start event.
                        StartTutorialStage();

                        timeDelayStarted = true;
                    }

                    break;
                }

            // Only the current step is checked; events matching later steps are ignored until the
            // stage reaches them.
            case Phase.Active:
			{
                if (Progress >= successEvents.Count)
                    break;

                TutorialSuccessEvent sEvent = successEvents[Progress];

                if (sEvent.eventType == cEvent.type)
                {
                    // Starts true so that steps with no extra conditions (such as Pickup) match on
                    // type alone; each check that applies sets it false and then true on a match,
                    // so the last check that applies decides.
                    bool match = true;
                    
                    CheckAttackEvent(cEvent, sEvent, ref match);

                    CheckSwipeEvent(cEvent, sEvent, ref match);

                    CheckTapEvent(cEvent, sEvent, ref match);
                    
                    if (match)
                    {
                        // Advances exactly one step.
                        ForceFinish();
                    }
                }

                break;
			}
			
            case Phase.Done:
				break;
		}
		
        return State;
	}

    /// <summary>
    /// Ends the current step: sends analytics (not timed out) and advances Progress. Past the last
    /// step it marks the stage Done. Otherwise it hides the hint, restarts the step timer, and
    /// shows the next hint now or, if NextDisplayDelay is set, leaves it for Tick.
    /// </summary>
    private void ForceFinish()
    {
        SendTutorialCompleteAnalytics(successEvents[Progress], false);

        ++Progress;

        if (Progress >= successEvents.Count)
        {
            State = Phase.Done;
            CancelGameplayModifiers();

            SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish();
        }
        else
        {
            // Modifiers and the spawned effect are torn down between steps and rebuilt with the
            // next hint.
            CancelGameplayModifiers();
            SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish();

            SetStartTime();

            if (NextDisplayDelay == 0)
            {
                StartGameplayModifiers();
                ShowNextMessage();
            }
            else
            {
                nextStepDelayStarted = true;
            }
        }
    }

    /// <summary>
    /// Runs only while AnalyticsSubmitter.StartTutorialActive is set. timeTaken is measured from
    /// the step's start without subtracting pauses.
    /// </summary>
    private void SendTutorialCompleteAnalytics(TutorialSuccessEvent successEvent, bool bTimedOut)
    {
        if (AnalyticsSubmitter.StartTutorialActive)
        {
            float timeTaken = (Time.realtimeSinceStartup - timeTutorialStarted);

            if (successEvent.eventType == GameplayEvent.Type.Swipe)
            {
                AnalyticsSubmitter.Instance.Submit(
                    new TutorialSwipeActionAnalyticsEvent(
                        new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                        new AnalyticsAttributes.TimeTaken(TimeSpan.FromSeconds(timeTaken)),
                        new AnalyticsAttributes.NumIncorrectTaps(BadTapsSum, TutorialTapFacing.Any),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesSum, TutorialSwipeType.AnyLeft),
                        new AnalyticsAttributes.TimedOut(bTimedOut)
                        )
                    );

                if (successEvent.swipeTypes != null && successEvent.swipeTypes.Count > 0)
                {
                    TutorialSwipeType swipe = successEvent.swipeTypes[0];
                    
                    // Picks the one direction left out of the seven per-direction counts: the
                    // expected swipe's ordinal, or Right (0) for AnyRight and Left (4) for
                    // AnyLeft.
                    int swipeCountSent = (int)swipe;

                    if (swipe == TutorialSwipeType.AnyRight)
                        swipeCountSent = 0;
                    else if (swipe == TutorialSwipeType.AnyLeft)
                    {
                        swipeCountSent = 4;
                    }

                    // Reports the wrong-swipe counts for the seven other directions; with Down
                    // expected (2), inputs 0 to 6 map to indices 0, 1, 3, 4, 5, 6 and 7.
                    AnalyticsSubmitter.Instance.Submit(
                        new TutorialSwipeActionAnalyticsEventAny(
                            swipe.ToString(),
                            new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                            new AnalyticsAttributes.TimeTaken(System.TimeSpan.FromSeconds(timeTaken)),
                            new AnalyticsAttributes.NumIncorrectTaps(BadTapsSum, TutorialTapFacing.Any),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(0, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(0, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(1, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(1, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(2, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(2, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(3, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(3, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(4, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(4, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(5, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(5, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(6, (IntType)swipeCountSent)], (TutorialSwipeType)GetSwipeIndex(6, (IntType)swipeCountSent)),
                            new AnalyticsAttributes.TimedOut(bTimedOut)
                            )
                        );
                }
            }
            else if (successEvent.eventType == GameplayEvent.Type.Tap || successEvent.eventType == GameplayEvent.Type.Pickup ||
                     successEvent.eventType == GameplayEvent.Type.GunModeStarted)
            {
                AnalyticsSubmitter.Instance.Submit(
                    new TutorialTapActionAnalyticsEvent(
                        new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                        new AnalyticsAttributes.TimeTaken(TimeSpan.FromSeconds(timeTaken)),
                        new AnalyticsAttributes.NumIncorrectTaps(BadTapsSum, TutorialTapFacing.Any),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesSum, TutorialSwipeType.AnyLeft),
                        new AnalyticsAttributes.TimedOut(bTimedOut)
                        )
                    );
            }
        
            // Called after every step's analytics, including timed-out steps.
            AnalyticsSubmitter.Instance.CheckTutorialComplete();
        }
    }

    /// <summary>
    /// Maps 0 to 6 onto 0 to 7 while skipping validIndex: with validIndex 4, 3 gives 3, 4 gives 5
    /// and 6 gives 7.
    /// </summary>
    private IntType GetSwipeIndex(IntType inIndex, IntType validIndex)
    {
        if (validIndex <= inIndex)
            return inIndex + 1;
        else
            return inIndex;
    }

    /// <summary>
    /// For attack events, matches if any tag on the step equals any tag on the attack;
    /// additionalInfo must hold a CombatContextInterface, and an empty tag list never matches.
    /// </summary>
    private void CheckAttackEvent(GameplayEvent cEvent, TutorialSuccessEvent sEvent, ref bool found)
    {
        if (cEvent.type == GameplayEvent.Type.Attack)
        {
            found = false;
            CombatAttack cAttack = ((CombatContextInterface)cEvent.additionalInfo).Attack;

            foreach (AttackTag sTag in sEvent.eventTags)
            {
                foreach (AttackTag cTag in cAttack.AttackParameters.TagsNew)
                {
                    if (cTag == sTag)
                    {
                        found = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies whenever the step lists swipe types; additionalInfo must hold the swipe as an
    /// integer, which is read as TutorialSwipeType by its numeric value, so values 0 to 7 of the
    /// two enums must stay in the same order.
    /// </summary>
    private void CheckSwipeEvent(GameplayEvent cEvent, TutorialSuccessEvent sEvent, ref bool found)
    {
        if (sEvent.swipeTypes != null && sEvent.swipeTypes.Count > 0)
        {
            found = false;
            SwipeType cType = (SwipeType)(int)cEvent.additionalInfo;
            TutorialSwipeType cSwipe = (TutorialSwipeType)cType;

            // Any one accepted type is enough to match.
            foreach (TutorialSwipeType sSwipe in sEvent.swipeTypes)
            {
                if (sSwipe == TutorialSwipeType.AnyRight)
                {
                    if (cSwipe == TutorialSwipeType.Right || cSwipe == TutorialSwipeType.DownRight || cSwipe == TutorialSwipeType.UpRight)
                        found = true;
                }
                else if (sSwipe == TutorialSwipeType.AnyLeft)
                {
                    if (cSwipe == TutorialSwipeType.Left || cSwipe == TutorialSwipeType.DownLeft || cSwipe == TutorialSwipeType.UpLeft)
                        found = true;
                }
                else if (cSwipe == sSwipe)
                {
                    found = true;
                }
            }
        }
    }

    /// <summary>
    /// Same matching rules as the private overload, but for a raw swipe against the current step;
    /// it returns false when the step lists no swipe types and needs Progress below
    /// successEvents.Count.
    /// </summary>
    public bool CheckSwipeEvent(SwipeType swipe)
    {
        TutorialSuccessEvent sEvent = successEvents[Progress];
        TutorialSwipeType cSwipe = (TutorialSwipeType)swipe;

        if (sEvent.swipeTypes != null && sEvent.swipeTypes.Count > 0)
        {
            foreach (TutorialSwipeType sSwipe in sEvent.swipeTypes)
            {
                if (sSwipe == TutorialSwipeType.AnyRight)
                {
                    if (cSwipe == TutorialSwipeType.Right || cSwipe == TutorialSwipeType.DownRight || cSwipe == TutorialSwipeType.UpRight)
                        return true;
                }
                else if (sSwipe == TutorialSwipeType.AnyLeft)
                {
                    if (cSwipe == TutorialSwipeType.Left || cSwipe == TutorialSwipeType.DownLeft || cSwipe == TutorialSwipeType.UpLeft)
                        return true;
                }
                else if (cSwipe == sSwipe)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// For tap steps, additionalInfo holds a Facing as an integer, read as TutorialTapFacing by
    /// value; Any accepts every facing.
    /// </summary>
    private void CheckTapEvent(GameplayEvent cEvent, TutorialSuccessEvent sEvent, ref bool found)
    {
        if (sEvent.eventType == GameplayEvent.Type.Tap)
        {
            found = false;

            Facing cFace = (Facing)(int)cEvent.additionalInfo;
            TutorialTapFacing tFace = (TutorialTapFacing)cFace;

            if (tFace == sEvent.facing || sEvent.facing == TutorialTapFacing.Any)
            {
                found = true;
            }
        }
    }

    /// <summary>
    /// Tests a raw facing against the current step; false for any step that is not a tap.
    /// </summary>
    public bool CheckTapEvent(Facing facing)
    {
        TutorialSuccessEvent sEvent = successEvents[Progress];
        TutorialTapFacing tapDir = (TutorialTapFacing)facing;

        if (sEvent.eventType == GameplayEvent.Type.Tap)
        {
            if (tapDir == sEvent.facing || sEvent.facing == TutorialTapFacing.Any)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The cinematic check only runs when the Player-tagged object has a WeaponSelectionMode
    /// component.
    /// </summary>
    private bool IsWeaponSelectionMode()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player != null && player.GetComponent<WeaponSelectionMode>() != null)
        {
            if (player.GetComponent<WeaponSelectionMode>().Active || Singleton<CinematicMode>.Instance.IsActive)
            {
                return true;
            }
        }

        return false;
    }

    // Generic target filtering.
    // NOTE: Makes use of additionalInfo
    private bool IsTargetMatch(GameplayEvent cEvent)
    {
        // Only the six enemy-distance types are filtered, with additionalInfo as the enemy
        // GameObject; other event types, an empty filter, and enemies without an EnemyController
        // all pass.
        if (cEvent.type == GameplayEvent.Type.EnemyInDistance || cEvent.type == GameplayEvent.Type.EnemyInDistanceLeft ||
            cEvent.type == GameplayEvent.Type.EnemyInKickDistance || cEvent.type == GameplayEvent.Type.EnemyInKickDistanceLeft ||
            cEvent.type == GameplayEvent.Type.EnemyInPunchDistance || cEvent.type == GameplayEvent.Type.EnemyInPunchDistanceLeft)
        {
            if (stringParamsToMatch != null && stringParamsToMatch != string.Empty)
            {
                GameObject enemy = (GameObject)cEvent.additionalInfo;

                if (enemy.GetComponent<EnemyController>() != null)
                {
                    if (enemy.GetComponent<EnemyController>().EnemyParameters.name != stringParamsToMatch)
                        return false;
                }
            }

        }

        return true;
    }

    /// <summary>
    /// Non-null while this stage's slow motion is scheduled; it stops a second request from being
    /// stacked.
    /// </summary>
    NTTimeDilationRequest Req;
    /// <summary>
    /// Starts the slowdown chosen by slowdownType; the chronomatic component is created on demand
    /// if the scene has none.
    /// </summary>
    private void StartGameplayModifiers()
    {
        if (slowdownType == SlowdownType.Slow && Req == null)
        {
            NTChronomaticComponent chronoComponent = FindObjectOfType(typeof(NTChronomaticComponent)) as NTChronomaticComponent;

            if (chronoComponent == null)
            {
                GameObject gObject = new GameObject("_NTChrono");
                chronoComponent = gObject.AddComponent<NTChronomaticComponent>();
            }

            // With no timeout, slow motion lasts int.MaxValue seconds, so in practice until
            // cancelled; otherwise it uses the first step's delay, whatever the current Progress.
            float sloMoDurationSeconds = Timeout == 0 ? int.MaxValue : successEvents[0].delay;
            Req = chronoComponent.ScheduleSloMoDuration(0.05f, sloMoDurationSeconds, null);
        }
        else if (slowdownType == SlowdownType.Pause)
        {
            // Pause stops scaled time only; the real-time step timers keep running.
            Time.timeScale = 0;
        }
    }
    
    /// <summary>
    /// Undoes StartGameplayModifiers and removes the spawned effect; Pause always restores
    /// timeScale to 1, not to any earlier value.
    /// </summary>
    public void CancelGameplayModifiers()
    {
        if (slowdownType == SlowdownType.Slow && Req != null)
        {
            NTChronomaticComponent chronoComponent = FindObjectOfType(typeof(NTChronomaticComponent)) as NTChronomaticComponent;
            chronoComponent.CancelSloMoRequest(Req);
            Req = null;
        }
        else if (slowdownType == SlowdownType.Pause)
        {
            Time.timeScale = 1;
        }

        if (currentSpawnedEvent != null)
        {
            GameObject.Destroy(currentSpawnedEvent);
        }
    }
    
    /// <summary>
    /// Clears phase, progress and pause time, but leaves Req, the spawned effect and the timeScale
    /// untouched.
    /// </summary>
    public void Reset()
    {
		State		= Phase.Inactive;
		pauseStarted = 0;
		pauseDuration = 0;
        Progress = 0;
    }
    
    /// <summary>
    /// Jumps straight to Done, with Progress equal to the step count so the Active branch stops
    /// matching.
    /// </summary>
    public void Complete()
    {
        State = Phase.Done;
        Progress = successEvents.Count;
    }
    
    /// <summary>
    /// Pausing records the real time, drops slow motion and hides the hint. Resuming adds the
    /// paused span to pauseDuration, so timeouts skip it: started at 100 and paused from 103 to
    /// 110, a 5-second timeout fires at 112, not 105. It then sets input, restarts modifiers when
    /// due, and shows the last hint again.
    /// </summary>
    public void PauseTutorial(bool bPausing)
    {
        if (bPausing)
        {
            bPaused = true;
            pauseStarted = Time.realtimeSinceStartup;

            if (slowdownType == SlowdownType.Slow && Req != null)
            {
                NTChronomaticComponent chronoComponent = FindObjectOfType(typeof(NTChronomaticComponent)) as NTChronomaticComponent;
                chronoComponent.CancelSloMoRequest(Req);
                Req = null;
            }

            SingletonBehaviour<TutorialManager>.Instance.OnTutorialHide();
        }
        else
        {
            bPaused = false;
            pauseDuration += (Time.realtimeSinceStartup - pauseStarted);

            if (ShouldInputBeDisabled())
            {
                SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
            }
            else
            {
                SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
            }

            if (ShouldGameplayModifiersBeStarted())
            {
                StartGameplayModifiers();
            }

            // Shows the last hint again, spawning a new effect for it.
            DoDisplay(m_iCurrentMsg - 1);
        }
    }

	/// <summary>
	/// Start time shifted forward by all pauses; pauseDuration is cleared only by Reset.
	/// </summary>
	private float GetTutorialTime()
	{
		return timeTutorialStarted + pauseDuration;
	}

    /// <summary>
    /// Does nothing while paused. The delayed-hint check uses the raw step start, while the timeout
    /// and first-hint checks use pause-shifted time.
    /// </summary>
    public void Tick()
    {
        if (bPaused)
            return;
        
        // Activate slowdown after delayed time
        if(nextStepDelayStarted && Time.realtimeSinceStartup - timeTutorialStarted > NextDisplayDelay)
        {
            StartGameplayModifiers();
            ShowNextMessage();
            nextStepDelayStarted = false;
        }

        // Timed out
        if (Timeout != 0 && Time.realtimeSinceStartup > GetTutorialTime() + Timeout && State == Phase.Active)
        {
            SendTutorialCompleteAnalytics(successEvents[Progress], true);

            State = Phase.Done;
            CancelGameplayModifiers();

            SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish();
            // On timeout the whole tutorial is cancelled, not just this stage.
            SingletonBehaviour<TutorialManager>.Instance.CancelTutorial();
        }
        else if(ShouldGameplayModifiersBeStarted() && timeDelayStarted)
        {
            // Only the first hint uses this path; later ones go through ForceFinish or the delayed
            // block above.
            timeDelayStarted = false;

            ShowNextMessage();
            StartGameplayModifiers();
        }
    }
    /// <summary>
    /// With the step started at 100 and the default 0.05 delay, true after 100.05.
    /// </summary>
    private bool ShouldGameplayModifiersBeStarted()
    {
        return Time.realtimeSinceStartup > GetTutorialTime() + DelayGameplayModifiersFor;
    }
    /// <summary>
    /// With the defaults, input stays disabled for the first 0.1 seconds of pause-shifted step
    /// time.
    /// </summary>
    private bool ShouldInputBeDisabled()
    {
		return Time.realtimeSinceStartup < GetTutorialTime() + DisableInputFor + DelayGameplayModifiersFor;
    }
    /// <summary>
    /// Decided by the first step alone.
    /// </summary>
    public bool IsWeaponTutorial()
    {
        TutorialSuccessEvent sEvent = successEvents[0];

        if (sEvent.eventType == GameplayEvent.Type.GunModeStarted)
            return true;

        return false;
    }
	
	/// <summary>
	/// Values are cast to and from Facing by number, so Right (0) and Left (1) index
	/// BadTapsDirection; Any (4) is only a wildcard.
	/// </summary>
	public enum TutorialTapFacing
	{
		Right,
		Left,
		Undecided,
		Unknown,
		Any		/// Matches left and right
	}

	/// <summary>
	/// Values 0 to 7 are the eight directions in 45-degree steps, cast from SwipeType and used as
	/// BadSwipesDirection indices; AnyRight and AnyLeft (8 and 9) are wildcards only.
	/// </summary>
	public enum TutorialSwipeType
	{
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft,
        Up,
        UpRight,
        AnyRight,
        AnyLeft,
    }

    /// <summary>
    /// Indexed by hint number, like effectsToSpawn; hints beyond the array play no sound.
    /// </summary>
    public AudioClip[] TutorialAudio;
    /// <summary>
    /// Number of hints shown so far, which is also the index of the next hint.
    /// </summary>
    private int m_iCurrentMsg;

    CustomisationPlayer player;
    /// <summary>
    /// Last tap effect position; it starts at the origin and only tap hints update it.
    /// </summary>
    Vector3 spawnPoint = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Real time when the current step began.
    /// </summary>
    private float timeTutorialStarted = 0;
    private bool tutorialStarted = false;

    /// <summary>
    /// Set when the stage starts; Tick clears it after showing the first hint.
    /// </summary>
    private bool timeDelayStarted       = false;

    private bool bPaused;
    /// <summary>
    /// Real time when the current pause began.
    /// </summary>
    private float pauseStarted;
    /// <summary>
    /// Total seconds spent paused; it shifts GetTutorialTime forward.
    /// </summary>
    private float pauseDuration;
}
