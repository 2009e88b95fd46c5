/*
 * Tracks one player challenge by counting successes from gameplay events or from elapsed time, and
 * reports progress through the OnComplete, OnPartialComplete and OnMiss callbacks. RecieveEvent
 * checks each event first against NegateTypes, where a match counts as a miss. It then checks
 * AcceptTypes with the tag, target, purchase, combo and weapon-level filters, and
 * RecieveAllowedEvent dispatches the event to a counter method that ends in RegisterSuccess,
 * RegisterMiss or RegisterComplete. Tick must run every frame after Start so time-based challenges
 * advance and time limits expire. SuccessesLeft, TimeTaken, IsValid and Completed hold the shared
 * progress.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances sort by Order through IComparable, so a List of challenges can be sorted with
/// List.Sort.
/// </summary>
public class Challenge : System.IComparable
{
    /// <summary>
    /// Survive completes by lasting TimeLimit seconds; Tick treats every type other than Survive as
    /// event-counted with an optional time limit. Survive is the first value, so it is also the
    /// default when no type is assigned.
    /// </summary>
    public enum ChallengeType
    {
        Survive,
        EventDriven,
        Frontend,
        BattleMode
    }
    public enum Difficulty
    {
        Easy,
        Medium,
        Hard
    }

    public enum SpecialRulesType
    {
        None,
        OneHitKO,
        NoAttacksAllowed,
        FiveHitComboKO,
        GunSpecificOrder,
        ControlsReversed
    }
    public enum TargetType
    {
        None,
        Barricade,
        SingleEnemy,
        SingleGangBrokenWheel,
        SingleGangToxicYouth,
        SingleGangGhouls,
        SingleGangCrazyBarrel,
        SingleGangAlbino,
        SingleGangBaller,
        SingleGangFatBoss,
        SingleGangSamurai,
        SingleGangVoodoo,
        SingleGangCrazyBlade,
        Barrel

    }

    public string Name{get; set; }
    public string Reference{get; set; }
    public string DescriptionLocalisationKey{get; set; }
    public int Order{ get; set; }

    /// <summary>
    /// The localised text is used as a format string where {0} is SuccessesRequired and {1} is
    /// TimeLimit; for example, "Get {0} kills in {1}s" with 5 and 30 reads "Get 5 kills in 30s".
    /// </summary>
    public string Description
    {
        get { return 
                string.Format(Localization.instance.Get(DescriptionLocalisationKey), SuccessesRequired, TimeLimit); }
    
    }
    public float TimeTaken { get; private set; }
    public float TimeStarted { get; private set; }
    public bool Completed { get; private set; }
    public bool Claimed { get; set; }
    public bool Failed { get; private set; }
    public bool Paused { get; private set; }

    /// <summary>
    /// Counts down from SuccessesRequired; reaching zero or below completes the challenge.
    /// </summary>
    public int SuccessesLeft{ get; private set; }
    /// <summary>
    /// Gate for evade and counter challenges: evade-start events set it, and attacks or evades only
    /// score while it is true.
    /// </summary>
    public bool IsValid { get; private set; }

    public ChallengeType type{ get; set; }


    public List<GameplayEvent.Type> AcceptTypes = new List<GameplayEvent.Type>();
    public List<GameplayEvent.Type> NegateTypes = new List<GameplayEvent.Type>();

    public List<AttackTag> AllowedAttackTags = new List<AttackTag>();
    public List<AttackTag> NegateAttackTags = new List<AttackTag>();
    public List<GameplayEvent.PurchasedThing> PurchaseTypes = new List<GameplayEvent.PurchasedThing>();
    public List<Combo> AllowedCombos = new List<Combo>();

    public int SuccessesRequired{ get; set;}
    public float TimeLimit{ get; set; }
    public bool NeedsValidate{ get; set; }
    public TargetType Target{ get; set; }

    public bool missAllowed = true;
    public bool ResetAtLevelEnd{ get; set; }
    public bool TargetToMatch { get; set; }

    public int SecondarySuccessesNeeded{ get; set; }
    public bool AutomaticSuccess{ get; set; }

    public int WeaponLevelRequired { get; set; }

    public bool NoResetOnNegate { get; set; }

    public bool NeedUniqueUpgrade { get; set; }

    /// <summary>
    /// Reward handed over by the factory through SetReward; this class only stores it.
    /// </summary>
    public CustomisationMgr.ChallengeReward reward;

    public bool Loaded{ get; set;}

    public bool ForcesLevelEnd { get; private set; }

    /// <summary>
    /// Time.time at the previous Tick, used to add frame deltas to TimeTaken; Start and Unpause
    /// reset it so time spent paused is never counted.
    /// </summary>
    private float lastTick = 0f;
    /// <summary>
    /// Whole second of Time.time seen by the last Survive tick, used to fire one partial-progress
    /// callback per second.
    /// </summary>
    private int lastSecond = 0;
    /// <summary>
    /// Victim of the previous accepted combat event, used by the SingleEnemy target rule.
    /// </summary>
    private GameObject lastTarget = null;

    public Challenge.SpecialRulesType additionalRules;
    public Challenge.Difficulty difficulty;

    public delegate void OnChallengeModeSetupDel();
    public delegate void OnChallengeModeExitDel();
    public delegate void OnCompleteDel(Challenge challenge);
    public delegate void OnPartialCompleteDel(Challenge challenge);
    public delegate void OnMissDel(Challenge challenge);


    public OnChallengeModeSetupDel OnChallengeModeSetup;
    public OnChallengeModeExitDel OnChallengeModeExit;
    public OnCompleteDel OnComplete;
    public OnPartialCompleteDel OnPartialComplete;
    public OnMissDel OnMiss;

    /// <summary>
    /// Result of feeding one event in: Setup marks evade-start or evade-cancel bookkeeping, and
    /// Irrelevant means the event did not affect the count.
    /// </summary>
    public enum CompleteStatus
    {
        Complete, Partial, Miss, Fail, Irrelevant,
        Setup
    }

    private CustomisationMgr customisationMgr;
    private CustomisationPlayer player;


    public void SetReward(CustomisationMgr.ChallengeReward _reward)
    {
        reward = _reward;
    }


    public void SetForcesLevelEnd(bool _force)
    {
        ForcesLevelEnd = _force;
    }

    /// <summary>
    /// Used when restoring progress; Survive challenges complete only through Tick reaching
    /// TimeLimit, so a zero count does not complete them.
    /// </summary>
    public void SetSuccessesLeft(int left)
    {
        SuccessesLeft = left;
        if (SuccessesLeft <= 0 && type != ChallengeType.Survive)
        {
            Completed = true;
        }
    }

    public void SetTimeTaken(float taken)
    {
        TimeTaken = taken;
    }

    public void SetCompleted(bool completed)
    {
        Completed = completed;
    }

    public void SetClaimed(bool claimed)
    {
        Claimed = claimed;
    }


    /// <summary>
    /// Casting a non-Challenge throws InvalidCastException, and a null argument throws
    /// NullReferenceException on other.Order.
    /// </summary>
    public int CompareTo(object obj)
    {
        var other = (Challenge)obj;

        return this.Order.CompareTo(other.Order);
    }

    /// <summary>
    /// Marking a challenge invalid also sets NeedsValidate, so from then on RecieveAttack clears
    /// IsValid after each scoring hit and another evade start is needed before the next one.
    /// </summary>
    public void SetValidated(bool valid)
    {
        IsValid = valid;
        if (!IsValid)
        {
            NeedsValidate = true;
        }
    }

    /// <summary>
    /// Syncs pause state with LevelManager before the early return, so a paused challenge still
    /// notices when the level resumes.
    /// </summary>
    public void Tick()
    {
        if (LevelManager.Instance.PauseTimeinLevel && !Paused)
        {
            Pause();
        }
        if (!LevelManager.Instance.PauseTimeinLevel && Paused)
        {
            Unpause();
        }

        if (Paused || Completed)
        {
            return;
        }

        // Example: with the last tick at 10.0 and Time.time now 10.02, TimeTaken grows by 0.02.
        float dT = Time.time - lastTick;
        TimeTaken += dT;
        lastTick = Time.time;

        if (type == ChallengeType.Survive)
        {
            if (!Completed)
            {
                if (TimeTaken >= TimeLimit)
                {
                    RegisterComplete();
                }
                else
                {
                    // Uses absolute Time.time rather than TimeTaken. Going from 12.9 to 13.1
                    // crosses into second 13 and fires one partial callback.
                    int nextSecond = (int)Time.time;
                    if (lastSecond < nextSecond) //new second
                    {
                        RegisterPartialComplete();
                    }
                    lastSecond = nextSecond;
                }
            }
        }
        else
        {
            // A TimeLimit of 0 means no limit. On expiry the miss normally resets progress, and
            // the timer restarts from zero so the limit applies again.
            if (TimeLimit != 0f && !Failed && TimeTaken >= TimeLimit)
            {
                RegisterMiss();
                TimeTaken = 0;
            }

        }
    }

    /// <summary>
    /// Completed and Failed short-circuit before any filtering, so finished challenges ignore
    /// further events and fire no callbacks.
    /// </summary>
    public CompleteStatus RecieveEvent(GameplayEvent cEvent)
    {
        if (Completed)
        {
            return CompleteStatus.Complete;
        }
        if (Failed)
        {
            return CompleteStatus.Fail;
        }

        foreach (GameplayEvent.Type type in NegateTypes)
        {
            if (cEvent.type != type)
            {
                continue;
            }
            // With no negate tags configured, any event of a negated type counts; otherwise the
            // attack must carry one of NegateAttackTags.
            if (NegateAttackTags.Count > 0 && !MatchAttackTags(type, cEvent, NegateAttackTags))
            {
                continue;
            }
            // MatchEventValidation returns false for evade start and evade cancel, which are
            // recorded for validation instead of counting as misses.
            if (!MatchEventValidation(type, cEvent))
            {
                continue;
            }

            RegisterMiss();
            return CompleteStatus.Miss;
        }

        foreach (GameplayEvent.Type type in AcceptTypes)
        {
            if (type != cEvent.type)
            {
                continue;
            }
            // The first accept type equal to the event decides. A failed filter breaks out of the
            // loop, and the event falls through as Irrelevant.
            if (AllowedAttackTags.Count > 0 && !MatchAttackTags(type, cEvent, AllowedAttackTags))
            {
                break;
            }
            if (!CheckTarget(type, cEvent))
            {
                break;
            }
            if (!MatchPurchaseType(type, cEvent))
            {
                break;
            }
            if (!MatchCombo(type, cEvent))
            {
                break;
            }
            if (!MatchWeaponTag(type, cEvent))
            {
                break;
            }

            return RecieveAllowedEvent(cEvent);

        }
        return CompleteStatus.Irrelevant;
    }

    /// <summary>
    /// Only Attack, Kill and Evade carry a CombatContact in additionalInfo; other event types pass.
    /// One shared tag between the attack and tagList is enough to match.
    /// </summary>
    private bool MatchAttackTags(GameplayEvent.Type type, GameplayEvent cEvent, List<AttackTag> tagList)
    {
        if (type == GameplayEvent.Type.Attack || type == GameplayEvent.Type.Kill || type == GameplayEvent.Type.Evade)
        {
            CombatAttack attack = (cEvent.additionalInfo as CombatContact).Attack;
            foreach (AttackTag attackTag in attack.AttackParameters.TagsNew)
            {
                foreach (AttackTag tag in tagList)
                {
                    if (attackTag == tag) //match!
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// For Purchase and Upgrade, the purchased item must appear in PurchaseTypes, so an empty list
    /// rejects every purchase; other event types pass.
    /// </summary>
    private bool MatchPurchaseType(GameplayEvent.Type type, GameplayEvent cEvent)
    {
        if (type == GameplayEvent.Type.Purchase || type == GameplayEvent.Type.Upgrade)
        {
            GameplayEvent.PurchasedThing thing = (GameplayEvent.PurchasedThing)cEvent.additionalInfo;
            foreach (GameplayEvent.PurchasedThing tag in PurchaseTypes)
            {
                if (tag == thing)
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// An empty AllowedCombos accepts any combo; otherwise the event's combo must equal one listed
    /// with ==.
    /// </summary>
    private bool MatchCombo(GameplayEvent.Type type, GameplayEvent cEvent)
    {
        if (type == GameplayEvent.Type.Combo && AllowedCombos.Count != 0)
        {
            Combo combo = (Combo)cEvent.additionalInfo;
            foreach (Combo allowedCombo in AllowedCombos)
            {
                if (allowedCombo == combo)
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies only to Kill events when WeaponLevelRequired is non-zero. The player's equipped
    /// weapon level must equal it exactly, and the player instance is fetched once and cached.
    /// </summary>
    private bool MatchWeaponTag(GameplayEvent.Type type, GameplayEvent cEvent)
    {
        if (type == GameplayEvent.Type.Kill && WeaponLevelRequired != 0)
        {
            if (player == null)
                player = CustomisationPlayer.GetPersistentInstance();
            if (WeaponLevelRequired == player.GetEquippedWeaponConfigLevel())
            {
                return true;

            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Non-combat events always pass. For combat events, barricade victims are rejected unless the
    /// target is Barricade, so ordinary kill challenges never count barricades.
    /// </summary>
    private bool CheckTarget(GameplayEvent.Type type, GameplayEvent cEvent)
    {
        if (type == GameplayEvent.Type.Attack || type == GameplayEvent.Type.Kill || type == GameplayEvent.Type.Evade)
        {   var context = (cEvent.additionalInfo as CombatContextInterface);
            CombatAttack attack = context.Attack;
            CombatContact contact = cEvent.additionalInfo as CombatContact;

            if (Target != TargetType.Barricade)
            {
                if (contact.Victim.IsBarricade())
                {
                    return false;
                }
            }
            if (Target == TargetType.None)
            {
                return true;
            }
            // A victim that differs from the last one registers a miss, which resets progress
            // unless NoResetOnNegate. The event is still accepted, so it becomes the first success
            // against the new victim. The first hit, with lastTarget still null, also registers a
            // miss.
            if (Target == TargetType.SingleEnemy)
            {
                if (lastTarget != contact.Victim)
                {
                    RegisterMiss();
                    lastTarget = contact.Victim;
                 
                }
				lastTarget = contact.Victim;
          
                return true;
            }
            else if (Target == TargetType.SingleGangBrokenWheel || Target == TargetType.SingleGangToxicYouth ||
                Target == TargetType.SingleGangGhouls || Target == TargetType.SingleGangAlbino || Target == TargetType.SingleGangBaller ||
                Target == TargetType.SingleGangCrazyBarrel || Target == TargetType.SingleGangCrazyBlade || Target == TargetType.SingleGangFatBoss ||
                Target == TargetType.SingleGangSamurai || Target == TargetType.SingleGangVoodoo)
            {
                string targetString = string.Empty;
                switch (Target)
                {
                    case TargetType.SingleGangBrokenWheel:
                        targetString = "BrokenWheel";
                        break;
                    case TargetType.SingleGangToxicYouth:
                        targetString = "Toxic";
                        break;
                    case TargetType.SingleGangGhouls:
                        targetString = "Ghoul";
                        break;
                    case TargetType.SingleGangCrazyBarrel:
                        targetString = "Barrel";
                        break;
                    case TargetType.SingleGangAlbino:
                        targetString = "Albino";
                        break;
                    case TargetType.SingleGangBaller:
                        targetString = "Baller";
                        break;
                    case TargetType.SingleGangFatBoss:
                        targetString = "FatBoss";
                        break;
                    case TargetType.SingleGangSamurai:
                        targetString = "Samurai";
                        break;
                    case TargetType.SingleGangVoodoo:
                        targetString = "Voodoo";
                        break;
                    case TargetType.SingleGangCrazyBlade:
                        targetString = "Blade";
                        break;
                }

                // Gang membership is a substring test on the enemy parameter asset name; a victim
                // without an EnemyController is not filtered and passes.
                EnemyController enemy = contact.Victim.GetComponent<EnemyController>();
                if (enemy != null)
                {
                    if (!enemy.EnemyParameters.name.Contains(targetString))
                    {
                        return false;
                    }
                }
            }
            else if (Target == TargetType.Barricade)
            {
                if (contact.Victim.IsBarricade())
                {
                    return true;
                }
                return false;
            }
            else if (Target == TargetType.Barrel)
            {
                string targetString = "barrel";
                var characterSockets = contact.Victim.GetComponent<CharacterSockets>();
                var projectileBridge = contact.Victim.GetComponent<ProjectileBridge>();
                // A barrel victim needs both components, and its name must contain "barrel" in any
                // letter case.
                if (characterSockets != null && projectileBridge != null && characterSockets.name.ToLower().Contains(targetString))
                    return true;
                return false;
            }
        }
        return true;
    }

    private bool IsProjectile(GameObject check)
    {
        if (check.GetComponent<ProjectileBridge>() != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returning false stops a negate match from registering a miss. Evade and SkillEvade in the
    /// negate list spend any current validity, then count as misses.
    /// </summary>
    private bool MatchEventValidation(GameplayEvent.Type type, GameplayEvent cEvent)
    {
        if (type == GameplayEvent.Type.EvadeStarted || type == GameplayEvent.Type.EvadeCancelled)
        {
            RecieveAllowedEvent(cEvent);
            return false;
        }
        else if (type == GameplayEvent.Type.Evade || type == GameplayEvent.Type.SkillEvade)
        {
            if (IsValid)
            {
                IsValid = false;
                return true;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Routes an accepted event to its counter. Types not listed return Miss without calling
    /// RegisterMiss, so no reset or callback happens.
    /// </summary>
    private CompleteStatus RecieveAllowedEvent(GameplayEvent cEvent)
    {
        if (Completed)
        {
            return CompleteStatus.Complete;
        }
        switch (cEvent.type)
        {
            case GameplayEvent.Type.Attack:
            case GameplayEvent.Type.Kill:
            case GameplayEvent.Type.Counter:
                return RecieveAttack((cEvent.additionalInfo as CombatContextInterface).Attack);
            case GameplayEvent.Type.Evade:
            case GameplayEvent.Type.SkillEvade:
                return RecieveEvade();
            case GameplayEvent.Type.HitInterrupt:
            case GameplayEvent.Type.ComboReset:
                return RecieveMiss();
            case GameplayEvent.Type.AddScore:
                // Score amounts are truncated to int before counting down; 12.9 counts as 12.
                return RecieveScore((float)cEvent.additionalInfo);
            case GameplayEvent.Type.GunAttack:
            case GameplayEvent.Type.BadassRank:
            case GameplayEvent.Type.Purchase:
            case GameplayEvent.Type.Combo:
                return RecieveSuccess();
            case GameplayEvent.Type.Upgrade:
                return RecieveUpgrade(cEvent.secondarySuccesses);
            case GameplayEvent.Type.Collect:
                return RecieveCollect(cEvent.secondarySuccesses);
            case GameplayEvent.Type.EvadeStarted:
            case GameplayEvent.Type.SkillEvadeStarted:
                RecieveEvadeStarted();
                return CompleteStatus.Setup;
            case GameplayEvent.Type.EvadeCancelled:
                RecieveEvadeCancelled(cEvent.additionalInfo as CombatAttack);
                return CompleteStatus.Setup;
            default:
                return CompleteStatus.Miss;
        }


    }

    private void RecieveEvadeStarted()
    {
        IsValid = true;
    }

    /// <summary>
    /// Only a cancel that carries an attack removes validity; a null attack leaves IsValid
    /// unchanged.
    /// </summary>
    private void RecieveEvadeCancelled(CombatAttack attack)
    {
        if (attack != null)
        {

            IsValid = false;
        }
    }

    /// <summary>
    /// Subtracts a batch at once. For example, with 10 left, collecting 3 leaves 7 and returns
    /// Partial, and collecting 0 returns Miss without firing any callback.
    /// </summary>
    private CompleteStatus RecieveCollect(int secondarySuccesses)
    {
        int lastSuccessesLeft = SuccessesLeft;
        SuccessesLeft -= secondarySuccesses;
        if (SuccessesLeft <= 0)
        {
            RegisterComplete();
            return CompleteStatus.Complete;
        }
        else if (SuccessesLeft < lastSuccessesLeft)
        {
            RegisterPartialComplete();
            return CompleteStatus.Partial;
        }
        return CompleteStatus.Miss;
    }

    private CompleteStatus RecieveScore(float newScore)
    {
        return RecieveCollect((int)newScore);
    }

    /// <summary>
    /// With NeedUniqueUpgrade set, only upgrade events whose secondarySuccesses is 0 or less count.
    /// </summary>
    private CompleteStatus RecieveUpgrade(int secondarySuccesses)
    {
        if (NeedUniqueUpgrade && secondarySuccesses > 0)
        {
            return CompleteStatus.Irrelevant;
        }
        return RegisterSuccess();
    }

    private CompleteStatus RecieveEvade()
    {
        if (!IsValid)
        {
            return CompleteStatus.Irrelevant;
        }

        return RegisterSuccess();
    }

    private CompleteStatus RecieveMiss()
    {
        RegisterMiss();
        return CompleteStatus.Miss;
    }

    private CompleteStatus RecieveSuccess()
    {
        return RegisterSuccess();
    }

    /// <summary>
    /// Hits that impacted nothing, or arrive without validation, are ignored. When NeedsValidate is
    /// set, validity is consumed so each hit needs a fresh evade start.
    /// </summary>
    private CompleteStatus RecieveAttack(CombatAttack attack)
    {
        if (!attack.AnyImpacted)
        {
            return CompleteStatus.Irrelevant;
        }
        if (!IsValid)
        {
            return CompleteStatus.Irrelevant;
        }


        if (NeedsValidate)
        {
            IsValid = false;
        }

        if (TimeLimit > 0 && type == ChallengeType.EventDriven)
        {
            // For timed event challenges the clock restarts on the first success, so the limit
            // measures the time taken to finish the set rather than the wait before starting it.
            if (SuccessesLeft == SuccessesRequired)
            {
                TimeTaken = 0;
            }
        }

        return RegisterSuccess();
    }

    /// <summary>
    /// Example: with 3 left, a success leaves 2 and returns Partial; with 1 left, it reaches 0 and
    /// completes.
    /// </summary>
    private CompleteStatus RegisterSuccess()
    {
        int lastSuccessesLeft = SuccessesLeft;
        SuccessesLeft--;
        if (SuccessesLeft <= 0)
        {
            RegisterComplete();
            return CompleteStatus.Complete;
        }
        else if (SuccessesLeft < lastSuccessesLeft)
        {
            RegisterPartialComplete();
            return CompleteStatus.Partial;
        }
        return CompleteStatus.Miss;
    }

    private void RegisterComplete()
    {
        Completed = true;
        End();
        if (OnComplete != null)
        {
            OnComplete(this);
        }
    }
    private void RegisterPartialComplete()
    {
        if (OnPartialComplete != null)
        {
            OnPartialComplete(this);
        }
    }

    /// <summary>
    /// NoResetOnNegate keeps progress but still fires OnMiss. Reset itself does nothing once the
    /// challenge is completed.
    /// </summary>
    private void RegisterMiss()
    {
        if (!NoResetOnNegate)
        {
            Reset();
        }

        if (OnMiss != null)
        {
            OnMiss(this);
        }
    }

    /// <summary>
    /// Clears completion first, because Reset leaves completed challenges untouched.
    /// </summary>
    public void HardReset()
    {
        Completed = false;
        Reset();
    }

    /// <summary>
    /// AutomaticSuccess grants one success up front; for example, SuccessesRequired 5 starts with 4
    /// left.
    /// </summary>
    public void Reset()
    {
        if (Completed)
        {
            return;
        }
        SuccessesLeft = SuccessesRequired;
        TimeTaken = 0;
        if (AutomaticSuccess)
        {
            SuccessesLeft--;
        }
    }

    /// <summary>
    /// Frontend challenges progress only through events and never start a timed session. Completed
    /// challenges are also skipped so their state is kept.
    /// </summary>
    public void Start()
    {
        if (Completed || type == ChallengeType.Frontend)
        {
            return;
        }

        lastTick = Time.time;
        lastSecond = (int)Time.time;
        Completed = false;

        // Loaded progress survives one Start and is only wiped when the challenge resets at level
        // end.
        if (Loaded)
        {
            // hack to prevent start resetting the data when paused.
            Loaded = false;

            if (ResetAtLevelEnd)
            {
                Reset();
            }
        }
        else
        {
            Reset();
        }

        if (OnChallengeModeSetup != null)
        {
            OnChallengeModeSetup();
        }
    }

    public void Pause()
    {
        Paused = true;
    }


    /// <summary>
    /// Moving lastTick to now keeps the paused time out of the next Tick's delta.
    /// </summary>
    public void Unpause()
    {
        Paused = false;

        if (Failed || Completed)
        {
            return;
        }

        lastTick = Time.time;
    }

    private void End()
    {
        if (Failed)
        {
        }

    }

    /// <summary>
    /// Only fires the exit callback; progress is left as it is.
    /// </summary>
    public void Stop()
    {
        if (OnChallengeModeExit != null)
        {
            OnChallengeModeExit();
        }
    }
}
