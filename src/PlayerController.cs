/*
 * Drives the local player's combat by turning tap and swipe input into CombatAttack requests for
 * the CombatController. It picks attack parameters from the current PlayerState, or from an
 * override of it, and picks targets with a multi-target selector. Static delegates tell other code
 * when the player spawns, is destroyed, is revived or ends a level. Strike impacts are queued as
 * they arrive and drained in Update, which reports them to LevelManager. Damage tokens are rebuilt
 * from initialization data, and saved health has the customisation health multiplier divided out,
 * which Load multiplies back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Player/Player Controller")]
[RequireComponent(typeof(CombatController), typeof(CharacterFacing))]
public class PlayerController : MonoBehaviour, AttackListener
{
    /// <summary>
    /// Used both by the target selector and by the debug display to find enemies.
    /// </summary>
    public const string TargetTag = "Enemy";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the controller that woke most recently is the one
    /// held here.
    /// </summary>
    public static PlayerController LocalPlayer = null;
    /// <summary>
    /// These three events are static, so their subscriptions outlive any single player and are
    /// managed through the Add and Remove methods below.
    /// </summary>
    static System.Action<PlayerController> PlayerSpawned = null;
    static System.Action<PlayerController> PlayerDestroyed = null;
    static System.Action<PlayerController> PlayerLevelEnded = null;

    /// <summary>
    /// Raised only from Revive, after PlayerDestroyed and before PlayerSpawned.
    /// </summary>
    public System.Action<PlayerController> PlayerRevived = null; // getting revived

    /// <summary>
    /// Start and ResetState read NormalState from here, so it must be assigned before Start runs.
    /// </summary>
    public PlayerParameters PlayerParameters = null;
    private CombatAttackComponent attackComponent = null;
    private CombatController m_CombatController = null;
    private CharacterFacing m_CharacterFacing = null;
    private CombatHealth m_CombatHealth = null;
    private PlayerStrikeReceiver m_PlayerStrikeReceiver = null;
	
	private PlayerTargetSelectorMultitarget TargetSelector = null;

    /// <summary>
    /// The tokens are kept so SetupPlayerDamageTokens can remove the previous ones before adding
    /// new ones, so multipliers do not stack across repeated initializations.
    /// </summary>
    private ConditionalDamageToken kickToken = null;
    private ConditionalDamageToken punchToken = null;
    private DamageToken damageToken = null;

    /// <summary>
    /// Limits the strike receiver's Initialize to the first call of Initialize.
    /// </summary>
    private bool hasInitialisedOnce = false;

    /// <summary>
    /// Facing recorded when a windup starts; RequestWindup compares it with the requested facing so
    /// it does not request the same windup again.
    /// </summary>
    private Facing m_CurrentWindupFacing = Facing.Unknown;
    /// <summary>
    /// The last attack started; FindAttack picks it again only when it is the sole candidate.
    /// </summary>
    private AttackParameters m_PreviousAttackParameters = null;
    private GameObject m_LastTarget = null;
    /// <summary>
    /// Set by WindupStartedByMe and cleared by AttackStartedByMe; while set, a tap attack reuses
    /// this windup's parameters.
    /// </summary>
    private CombatAttack m_CurrentWindupAttack = null;
    private PlayerState m_CurrentState = null;
    /// <summary>
    /// Optional replacement map that GetAttackState consults before it falls back to the current
    /// state.
    /// </summary>
    private OverridenPlayerStates m_OverridenStates = null;
    public static bool DebugCombat = false;
    /// <summary>
    /// Passed to the strike receiver in Awake while it is still 1.0; SetupPlayerDamageTokens later
    /// overwrites this field from the initialization data.
    /// </summary>
    private float m_DamageTakenMultiplier = 1.0f;

    void Awake()
    {
        // Assigned first so that other components can reach the player while the rest of the setup
        // runs.
        LocalPlayer = this;

		Exceptionator Exceptionator = gameObject.GetOrCreateComponent<Exceptionator>();
        m_CombatController = GetComponent<CombatController>();
        m_CharacterFacing = GetComponent<CharacterFacing>();
        m_CombatHealth = gameObject.GetOrCreateComponent<CombatHealth>();
        attackComponent = gameObject.GetOrCreateComponent<CombatAttackComponent>();
        m_PlayerStrikeReceiver = CreatePlayerStrikeReceiver(attackComponent, m_CombatHealth, m_DamageTakenMultiplier);

		TargetSelector = new PlayerTargetSelectorMultitarget(transform, TargetTag);

        //automation set up
        EvadeController evade = gameObject.GetOrCreateComponent<EvadeController>();
        // On a successful evade, the evade controller calls SetLockOn on the target selector.
        evade.RegisterSuccessDelegate(TargetSelector.SetLockOn);

        var contactController = gameObject.GetOrCreateComponent<CombatStrikeController>();
        // Impacts are only queued here; Update processes them on the main frame loop.
        contactController.StrikeImpacted += OnStrikeImpacted;

        var successHandler = gameObject.GetOrCreateComponent<NotifyAIofSmartBombComplete>();
    }

    private PlayerStrikeReceiver CreatePlayerStrikeReceiver(CombatAttackComponent inCAC,CombatHealth inCH, float inDamageTakenMultiplier) {
        PlayerStrikeReceiver psr = gameObject.GetOrCreateComponent<PlayerStrikeReceiver>();
        psr.SetAll(inCAC,inCH,inDamageTakenMultiplier);
        return psr;
    }

    void Start()
    {
        // Entering the normal state also installs that state's reaction selector on the strike
        // receiver.
        ChangeState(PlayerParameters.NormalState);

        SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
		
		// Spawned listeners fire only after the state and the debug display are set up.
		if (PlayerSpawned != null)
        {
            PlayerSpawned(this);
        }
    }

    /// <summary>
    /// Listeners see a teardown, a revive and then a fresh spawn of this same object, with the
    /// saved player data reset between the revive and the spawn.
    /// </summary>
    public void Revive()
    {
        if (PlayerDestroyed != null)
        {
            PlayerDestroyed(this);
        }

        if (PlayerRevived != null)
        {
            PlayerRevived(this);
        }

        SaveData.PlayerSaveData.Reset();

        if (PlayerSpawned != null)
        {
            PlayerSpawned(this);
        }
    }

    /// <summary>
    /// May be called more than once: damage tokens and the weapon are rebuilt each time, but the
    /// strike receiver is initialized only on the first call.
    /// </summary>
    public void Initialize(PlayerInitializationData data)
    {
        SetupPlayerDamageTokens(data);

        var smartBombController = gameObject.GetOrCreateComponent<SmartBombController>();
        smartBombController.SetEquipedWeapon(data.EquippedWeaponTag, data.EquippedWeaponLevel);
		
		// WeaponAttachment is fetched rather than created, so it must already be on the object.
		WeaponAttachment weaponAttachment = GetComponent<WeaponAttachment>();
		weaponAttachment.AssembleWeapon(data.EquippedWeaponName,data.EquippedWeaponCount);

        if (!hasInitialisedOnce) {
            m_PlayerStrikeReceiver.Initialize(data);
        }
        hasInitialisedOnce = true;
    }


    public void SetPlayerDamageTakenMultiplier(PlayerInitializationData data) {
        m_PlayerStrikeReceiver.SetDamageTakenMultiplier( data );
    }

    public void ResetPlayerDamageTakenMultiplier() {
        m_PlayerStrikeReceiver.ResetDamageTakenMultiplier();
    }


    /// <summary>
    /// The base token is always replaced using DamageMultiplier. Punch and kick tokens are added
    /// only when their multiplier is above 1.0. For example, a KickPowerMultiplier of 1.5 adds a
    /// kick token, while 1.0 removes the old one and adds none.
    /// </summary>
    public void SetupPlayerDamageTokens(PlayerInitializationData data)
    {
        // we run it on init data with new values
        m_DamageTakenMultiplier = data.DamageTakenMultiplier;

        if ( damageToken != null ) {
            attackComponent.RemoveDamageToken( damageToken);
            damageToken = null;
        }
        if (damageToken == null)
        {
            damageToken = new DamageToken(data.DamageMultiplier);
            attackComponent.AddDamageToken(damageToken);
        }

        if ( punchToken != null ) {
            attackComponent.RemoveDamageToken(punchToken);
            punchToken = null;
        }
        if (data.PunchPowerMultiplier > 1.0f)
        {
            punchToken = new ConditionalDamageToken(data.PunchPowerMultiplier, InputCategory.TagCategory.Punch);
            attackComponent.AddDamageToken(punchToken);
        }

        if ( kickToken != null ) {
            attackComponent.RemoveDamageToken(kickToken);
            kickToken = null;
        }
        if (data.KickPowerMultiplier > 1.0f)
        {
            kickToken = new ConditionalDamageToken(data.KickPowerMultiplier, InputCategory.TagCategory.Kick);
            attackComponent.AddDamageToken(kickToken);
        }
    }

    void OnDestroy()
    {
        if (SingletonBehaviour<DebugManager>.Instance != null)
        {
            SingletonBehaviour<DebugManager>.Instance.RemoveDebugDisplay(DrawDebug);
        }

        // Stops any pending SwitchTargets invoke scheduled by the attack requests.
        CancelInvoke();

        if (PlayerDestroyed != null)
        {
            PlayerDestroyed(this);
        }

        if (PlayerLevelEnded != null)
        {
            PlayerLevelEnded(this);
        }
		
		// Clearing the static reference stops later AddLocalPlayerListener calls from firing for a
		// destroyed player.
		LocalPlayer = null;
		PlayerParameters = null;
    }

    /// <summary>
    /// If a player already exists, spawned is called at once, so late subscribers do not miss it;
    /// spawned is then subscribed for future spawns. The destroyed callback is optional.
    /// </summary>
    public static void AddLocalPlayerListener(System.Action<PlayerController> spawned, System.Action<PlayerController> destroyed = null)
    {
        if (LocalPlayer != null)
        {
            spawned(LocalPlayer);
        }

        PlayerSpawned += spawned;
        if (destroyed != null)
        {
            PlayerDestroyed += destroyed;
        }
    }

    public static void AddLevelEndedListener(System.Action<PlayerController> onLevelEnded)
    {
        PlayerLevelEnded += onLevelEnded;
    }

    public static void RemoveLevelEndedListener(System.Action<PlayerController> onLevelEnded)
    {
        PlayerLevelEnded -= onLevelEnded;
    }

    public static void RemoveLocalPlayerListener(System.Action<PlayerController> spawned, System.Action<PlayerController> destroyed = null)
    {
        PlayerSpawned -= spawned;
        // A null destroyed argument leaves PlayerDestroyed unchanged, because removing null from a
        // delegate has no effect.
        PlayerDestroyed -= destroyed;
    }

    private void OnStrikeImpacted(CombatContact contact)
    {
        // The pending delayed reaction is cancelled immediately, and the rest of the handling is
        // deferred to Update.
        m_CombatController.CancelDelayedReaction();

        DeferredContacts.Enqueue(contact);
    }

    private Queue<CombatContact> DeferredContacts = new Queue<CombatContact>();

    /// <summary>
    /// Expects a non-empty queue, which Update guarantees. Checks run in the order punch, weapon,
    /// kick; only kicks report a real direction. Every contact, classified or not, is passed to
    /// OnEnemyContacted.
    /// </summary>
    private void ProcessDeferredStrikeImpacted()
    {
        //remove from q here
        CombatContact contact = DeferredContacts.Dequeue();
        
        if (attackComponent.IsPunchAttack(contact.Attack))
        {
            SingletonBehaviour<LevelManager>.Instance.OnPlayerHitEnemy(AnalyticsAttributes.FirstContactType.ActionType.Punch,
                                                                       AnalyticsAttributes.NumKicksExecuted.KickDirection.All);
        }
        else if (attackComponent.IsWeaponAttack(contact.Attack))
        {
            SingletonBehaviour<LevelManager>.Instance.OnPlayerHitEnemy(AnalyticsAttributes.FirstContactType.ActionType.Weapon,
                                                                       AnalyticsAttributes.NumKicksExecuted.KickDirection.All);
        }
        else
        {
            AnalyticsAttributes.NumKicksExecuted.KickDirection outDirection;
            if (attackComponent.IsKickAttack(contact.Attack, out outDirection))
            {
                SingletonBehaviour<LevelManager>.Instance.OnPlayerHitEnemy(AnalyticsAttributes.FirstContactType.ActionType.Kick,
                                                                           outDirection);
            }
        }
        SingletonBehaviour<LevelManager>.Instance.OnEnemyContacted(contact);
    }

	private void Update() {
		// Drains the whole queue each frame; contacts added while processing are handled in the
		// same frame.
		while (DeferredContacts.Count > 0) {
			ProcessDeferredStrikeImpacted();
		}
	}

    public void RequestWindup(Facing desiredFacing)
    {
        var playerState = GetAttackState();

        // && binds tighter than ||, so this returns when a windup already exists for the same
        // facing, or when the state has no tap attacks at all.
        if (m_CurrentWindupFacing == desiredFacing &&
            m_CurrentWindupAttack != null ||
            playerState.GetTapAttacks() == null)
        {
            return;
        }

		GameObject target = TargetSelector.PrimaryTarget(desiredFacing);
        var parameters = FindFacingAttack(playerState.GetTapAttacks(), desiredFacing, target) as AttackWithWindupParameters;
        
        // The as cast yields null for parameters that are not windup parameters, so only windup
        // attacks that have an animation continue.
        if (parameters == null || parameters.WindupAnimation == null)
        {
            return;
        }

        var attack = new CombatAttack(parameters, gameObject, target, TargetSelector);
        attack.AttackDirection = desiredFacing;
        m_CombatController.RequestWindup(attack);
    }

    public void RequestSwipeAttack(SwipeType swipeType)
    {
        var playerState = GetAttackState();

        if (playerState.GetSwipeAttacks() == null)
        {
            return;
        }

        // The facing derived from the swipe is used both for choosing the target and as the attack
        // direction.
        Facing desiredFacing = SwipeUtility.GetSwipeFacing(swipeType);

		GameObject target = TargetSelector.PrimaryTarget(desiredFacing);
        var newAttackParameters = FindSwipeAttack(playerState.GetSwipeAttacks(), swipeType, target);
        if (newAttackParameters == null)
        {
            return;
        }

        var attack = new CombatAttack(newAttackParameters, gameObject, target, TargetSelector);
        attack.AttackDirection = desiredFacing;
        m_CombatController.RequestAttack(attack);

        // temporary fix, 
        if (IsInvoking("SwitchTargets"))
        {
            CancelInvoke("SwitchTargets");
        }

        // Each attack restarts the timer, so SwitchTargets runs only after 0.5 seconds pass with
        // no further tap or swipe attack.
        Invoke("SwitchTargets", 0.5f);
    }

    public void RequestTapAttack(Facing desiredFacing)
    {
        var playerState = GetAttackState();

        // During a windup, the attack proceeds even if the state has no tap attacks, because the
        // windup's own parameters are used.
        if (m_CurrentWindupAttack == null && playerState.GetTapAttacks() == null)
        {
            return;
        }

		GameObject target = TargetSelector.PrimaryTarget(desiredFacing);
        // The target is still chosen fresh from the requested facing, even when the windup's
        // parameters are reused.
        var overridenAtkParameters = m_CurrentWindupAttack == null
            ? FindFacingAttack(playerState.GetTapAttacks(), desiredFacing, target)
            : m_CurrentWindupAttack.AttackParameters;
        if (overridenAtkParameters == null)
        {
            return;
        }

        var attack = new CombatAttack(overridenAtkParameters, gameObject, target, TargetSelector);
        attack.AttackDirection = desiredFacing;
        m_CombatController.RequestAttack(attack);

        // temporary fix, 
        if (IsInvoking("SwitchTargets"))
        {
            CancelInvoke("SwitchTargets");
        }

        Invoke("SwitchTargets", 0.5f);
    }
    private void SwitchTargets()
    {
		TargetSelector.SwitchTargets();
    }

    public void RequestCircleAttack()
    {

    }

    public void RequestHoldAttack(Facing desiredFacing)
    {

    }

    protected AttackParameters FindSwipeAttack(AttackSelectorInterface attackSelector, SwipeType swipeType, GameObject target)
    {
        // Height comes from the swipe type; direction comes from the swipe type relative to the
        // current facing.
        var atkHeight = SwipeUtility.MapSwipeTypeToAttackHeight(swipeType);
        var atkDirection = SwipeUtility.MapSwipeTypeToAttackDirection(swipeType, m_CharacterFacing.CurrentFacing);
        return FindAttack(attackSelector, atkHeight, atkDirection, target);
    }

    protected AttackParameters FindFacingAttack(AttackSelectorInterface attackSelector, Facing desiredFacing, GameObject target)
    {
        // Matching the current facing means Forward and anything else means Backward; height is
        // left Unknown, so height does not narrow the choice.
        var atkDirection = desiredFacing == m_CharacterFacing.CurrentFacing ? AttackDirection.Forward : AttackDirection.Backward;
        return FindAttack(attackSelector, AttackHeight.Unknown, atkDirection, target);
    }

    /// <summary>
    /// Candidates other than the previous attack are preferred. For example, with candidates A and
    /// B and previous attack A, B is returned; with only A, A is returned; with no candidates, or a
    /// null selector, the result is null.
    /// </summary>
    protected AttackParameters FindAttack(AttackSelectorInterface attackSelector, AttackHeight atkHeight, AttackDirection atkDirection, GameObject target)
    {
        if (attackSelector == null)
        {
            return null;
        }

        var context = new AttackSelectionContext(atkHeight, atkDirection, gameObject, target);
        var sameAttack = null as AttackParameters;
        var validAtkParamaters = new List<AttackParameters>();
        foreach (var candidateAtk in attackSelector.SelectAttack(context))
        {
            if (candidateAtk == m_PreviousAttackParameters)
            {
                sameAttack = candidateAtk;
            }
            else
            {
                validAtkParamaters.Add(candidateAtk);
            }
        }

        if (validAtkParamaters.Count > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index always
            // falls within the list.
            return validAtkParamaters[UnityEngine.Random.Range(0, validAtkParamaters.Count)];
        }

        return sameAttack;
    }

    /// <summary>
    /// Starting any attack ends the current windup and records its parameters and victim for
    /// FindAttack and the debug display.
    /// </summary>
    public void AttackStartedByMe(CombatAttack attack)
    {
        m_PreviousAttackParameters = attack.AttackParameters;
        m_LastTarget = attack.Victim;
        m_CurrentWindupAttack = null;
    }

    public void WindupStartedByMe(CombatAttack attack)
    {
        m_CurrentWindupAttack = attack;
        // Records the character's actual facing, not the requested one.
        m_CurrentWindupFacing = m_CharacterFacing.CurrentFacing;
    }

    private PlayerState GetAttackState()
    {
        // An override found for the current state takes priority; a null result falls back to the
        // current state.
        if (m_OverridenStates != null)
        {
            var overridenState = m_OverridenStates.GetState(m_CurrentState);
            if (overridenState != null)
            {
                return overridenState;
            }
        }
        return m_CurrentState;
    }

    public void OverrideStates(OverridenPlayerStates states)
    {
        m_OverridenStates = states;
    }

    public void ClearOverridenStates()
    {
        m_OverridenStates = null;
    }

    public void ChangeState(PlayerState newState)
    {
        // The reaction selector is updated only when the state actually changes; if it is not a
        // ReactionSelectorInterface, null is installed.
        if (m_CurrentState != newState)
        {
            m_CurrentState = newState;
            PlayerStrikeReceiver psr = gameObject.GetOrCreateComponent<PlayerStrikeReceiver>();
            psr.SetReactionSelector(newState.ReactionSelector as ReactionSelectorInterface);
        }
    }

    public bool IsInState(PlayerState state)
    {
        return m_CurrentState == state;
    }

    public void ResetState()
    {
        ChangeState(PlayerParameters.NormalState);
    }
    public PlayerState GetPlayerState()
    {
        return m_CurrentState;
    }

    /// <summary>
    /// Current health is restored to full, at the scaled maximum, rather than read from the save
    /// data. For example, a MaxHealth of 100 with a multiplier of 1.5 loads as 150 out of 150.
    /// </summary>
    public void Load(PlayerSaveData psd)
    {
        //customisation health multipiler 
        CustomisationPlayer cp = CustomisationPlayer.GetPersistentInstance();

        float goodHealth = psd.MaxHealth * cp.GetHealthMultiplier();

        m_CombatHealth.LoadHealth(goodHealth, goodHealth);
    }

    public void Save(PlayerSaveData psd)
    {
        CustomisationPlayer cp = CustomisationPlayer.GetPersistentInstance();

        // Divides out the multiplier so the save holds unscaled values; for example, 150 divided
        // by 1.5 is stored as 100.
        float unmodifiedMaxHealth = m_CombatHealth.MaxHealth / cp.GetHealthMultiplier();
        float unmodifiedCurrentHealth = m_CombatHealth.CurrentHealth / cp.GetHealthMultiplier();


        psd.CurrentHealth = unmodifiedCurrentHealth;
        psd.MaxHealth = unmodifiedMaxHealth;
    }

    static public bool DebugClosestOnly = true;
    /// <summary>
    /// XPos is the y coordinate of the first debug line, and each later line sits LineSeparation
    /// pixels lower.
    /// </summary>
    static int XPos = 500;
    static int LineSeparation = 10;

    private void DrawDebug()
    {
        float buttonWidth = Screen.width * 0.20f;
        Vector2 basePosition = new Vector2(Screen.width * 0.10f, 0.0f);
        float buttonHeight = Screen.height * 0.05f;
        float y = 0.0f;

        // The toggle button is drawn every frame; the details below appear only while DebugCombat
        // is on.
        if (GUI.Button(new Rect(basePosition.x + (buttonWidth * 3), y, buttonWidth, buttonHeight), "Debug Combat"))
        {
            DebugCombat = !DebugCombat;
        }

        if (!DebugCombat)
        {
            return;
        }
        
        var lineIndex = 0;
        GUI.Label(new Rect(5, (XPos + (lineIndex * LineSeparation)), 300, 100), "Player = " + m_CurrentState.name);
        GUI.Label(new Rect(150, (XPos + (lineIndex * LineSeparation)), 500, 100), GetCharacterMove(gameObject));
        lineIndex++;

        var enemiesInScene = GameObject.FindGameObjectsWithTag(TargetTag);

        var closestTarget = null as GameObject;
        if (DebugClosestOnly)
        {
            foreach (var enemy in enemiesInScene)
            {
                // Closeness is measured by horizontal distance only.
                if (closestTarget == null || Mathf.Abs(enemy.transform.position.x - transform.position.x) < Mathf.Abs(closestTarget.transform.position.x - transform.position.x))
                {
                    closestTarget = enemy;
                }
            }

            // The last attacked target, when it still exists, replaces the closest enemy found
            // above.
            if (m_LastTarget != null)
            {
                closestTarget = m_LastTarget;
            }

            if (closestTarget != null)
            {
                var enemyController = closestTarget.GetComponent<EnemyController>();
                if (enemyController != null)
                {
                    GUI.Label(new Rect(5, (XPos + (lineIndex * LineSeparation)), 300, 100), "Enemy = " + enemyController.GetEnemyStateName());
                    GUI.Label(new Rect(150, (XPos + (lineIndex * LineSeparation)), 500, 100), GetCharacterMove(closestTarget));
                }
            }
        }
        else
        {
            foreach (var enemy in enemiesInScene)
            {
                var enemyController = enemy.GetComponent<EnemyController>();
                if (enemyController != null)
                {
                    GUI.Label(new Rect(5, (XPos + (lineIndex * LineSeparation)), 300, 100), "Enemy = " + enemyController.GetEnemyStateName());
                    GUI.Label(new Rect(150, (XPos + (lineIndex * LineSeparation)), 500, 100), GetCharacterMove(enemy));
                    lineIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Both a CombatAttackComponent and a CombatReactionController must be on the object. The
    /// result is empty when the object is neither attacking nor reacting.
    /// </summary>
    private string GetCharacterMove(GameObject go)
    {
        string characterMove = string.Empty;
        var attackComponent = go.GetComponent<CombatAttackComponent>();
        if (attackComponent.IsAttacking())
        {
            characterMove += "Attack = " + attackComponent.CurrentAttack.AttackParameters.name;
        }

        var reactionController = go.GetComponent<CombatReactionController>();
        if (reactionController.IsReacting())
        {
            characterMove += "Reaction = " + reactionController.CurrentReaction.ReactionParameters.name;
        }

        return characterMove;
    }

    void OnDrawGizmos()
    {
        DrawTargetGizmo();
    }

    private void DrawTargetGizmo()
    {
        // Draws a yellow sphere on the player when there is no locked target, and a green sphere
        // on the target otherwise.
        if (TargetSelector == null || TargetSelector.MostRecentLockedTarget == null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 0.2f);
        }
        else
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(TargetSelector.MostRecentLockedTarget.transform.position, 0.2f);
        }
    }
}
