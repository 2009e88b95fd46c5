using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DortaRa;

/// <summary>
/// Runs one enemy: its AI behaviour, its enemy state (attacks, reactions, responses), its DortaRa
/// state machine, the combat token the AICoordinator hands out, the strikes it takes and its death.
/// </summary>
[AddComponentMenu("Character/Enemy Controller")]
[RequireComponent(typeof(CombatController), typeof(MovementController))]
public class EnemyController : MonoBehaviour, AttackTargetListener, SmartBombTarget
{
	/// <summary>
	/// Raised when the enemy starts, once it is registered with the AICoordinator.
	/// </summary>
	public static System.Action<EnemyController> EnemySpawned;
	/// <summary>
	/// Raised when the enemy's game object is destroyed.
	/// </summary>
	public static System.Action<EnemyController> EnemyDestroyed;
	public static System.Action<EnemyController> EnemyStartedAttacking;
	/// <summary>
	/// Raised when the enemy gives back its combat token.
	/// </summary>
	public static System.Action<EnemyController> EnemyStoppedAttacking;

	public EnemyParameters EnemyParameters;

	/// <summary>
	/// The first state of the enemy's state machine; without one the enemy has no state machine.
	/// </summary>
	[EditInlineNew(typeof(StateConstructionInterface))]
	public ScriptableObject InitialState;

	private CombatHealth m_Health;
	private CombatController m_CombatController;
	private CombatAttackComponent m_AttackComponent;
	private CharacterFacing m_Facing;
	private EnemyStrikeReceiver m_StrikeReceiver;
	private StateMachine m_StateMachine;

	private AIBehaviour m_Behaviour;
	/// <summary>
	/// The behaviour a ranged behaviour component started the enemy with, if any.
	/// </summary>
	private AIBehaviour m_RangedBehaviour;

	private EnemyStateTag m_CurrentStateTag;
	private EnemyState m_CurrentState;

	private AICoordinator.CombatToken m_CombatToken = AICoordinator.CombatToken.None;
	private float m_ProneDuration;
	private float m_ProneEndTime;
	private float m_BaseCombatSpeed;
	private bool m_IsDead;

	public MovementController MovementControl { get; private set; }

	/// <summary>
	/// While set, the enemy neither runs its behaviour nor takes combat tokens.
	/// </summary>
	public bool DisabledByCoordinator { get; set; }

	public AICoordinator.CombatToken EnemyCombatToken
	{
		get { return m_CombatToken; }
	}

	public bool HasCombatToken
	{
		get { return m_CombatToken != AICoordinator.CombatToken.None; }
	}

	public bool IsRangedBehaviour
	{
		get { return m_Behaviour != null && m_Behaviour == m_RangedBehaviour; }
	}

	public Facing CharacterFacing
	{
		get { return m_Facing.CurrentFacing; }
	}

	public void GiveCombatToken(AICoordinator.CombatToken token)
	{
		m_CombatToken = token;
	}

	/// <summary>
	/// False while dead, disabled by the coordinator, prone after a hit, or when the behaviour does
	/// not attack.
	/// </summary>
	public bool CanAttack()
	{
		return !m_IsDead
			&& !DisabledByCoordinator
			&& Time.time >= m_ProneEndTime
			&& m_Behaviour != null
			&& m_Behaviour.CanAttack();
	}

	public void StartAttacking()
	{
		if (m_IsDead || m_Behaviour == null)
		{
			return;
		}

		m_Behaviour.StartAttacking();
		SingletonBehaviour<AICoordinator>.Instance.OnEnemyAttacking(this);

		if (EnemyStartedAttacking != null)
		{
			EnemyStartedAttacking(this);
		}
	}

	public void StopAttacking()
	{
		if (m_Behaviour != null)
		{
			m_Behaviour.StopTryingToAttack();
		}
		ReleaseCombatToken();
	}

	/// <summary>
	/// The enemy's attack is over: the token goes back and the coordinator may hand out the next.
	/// </summary>
	public void AttackCompleted()
	{
		ReleaseCombatToken();
		if (SingletonBehaviour<AICoordinator>.Instance != null)
		{
			SingletonBehaviour<AICoordinator>.Instance.OnEnemyResponded();
		}
	}

	private void ReleaseCombatToken()
	{
		if (!HasCombatToken)
		{
			return;
		}

		m_CombatToken = AICoordinator.CombatToken.None;
		if (EnemyStoppedAttacking != null)
		{
			EnemyStoppedAttacking(this);
		}
	}

	/// <summary>
	/// Invoked by the behaviour after each attack request; while it is pending the enemy waits.
	/// </summary>
	private void DelayBetweenAttacks()
	{
	}

	public void SetProneDuration(float duration)
	{
		m_ProneDuration = duration;
	}

	/// <summary>
	/// Scales the speed at which the enemy closes in to attack, from its speed at start.
	/// </summary>
	public void SetRunSpeedMultiplier(float multiplier)
	{
		MovementControl.SetCombatSpeed(m_BaseCombatSpeed * multiplier);
	}

	/// <summary>
	/// Picks at random among the attacks the current state offers against the player; null when it
	/// offers none.
	/// </summary>
	public AttackParameters SelectAttack()
	{
		if (m_CurrentState == null || m_CurrentState.GetAttacks() == null)
		{
			return null;
		}

		GameObject target = GameObject.FindGameObjectWithTag("Player");
		AttackSelectionContext context = new AttackSelectionContext(AttackHeight.Unknown, AttackDirection.Forward, gameObject, target);
		List<AttackParameters> attacks = m_CurrentState.GetAttacks().SelectAttack(context).Where(attack => attack != null).ToList();
		if (attacks.Count == 0)
		{
			return null;
		}

		return attacks[Random.Range(0, attacks.Count)];
	}

	private void OnAttackFinished(CombatAttack attack)
	{
		// An interrupted attack is reported as null; the hit that interrupted it is handled in
		// OnStruck.
		if (attack != null)
		{
			AttackCompleted();
		}
	}

	public void ChangeBehaviour(AIBehaviour newBehaviour)
	{
		if (m_Behaviour != null)
		{
			m_Behaviour.OnExit();
		}

		// A token taken for the old behaviour is not kept for the new one.
		ReleaseCombatToken();

		m_Behaviour = newBehaviour;
		if (m_Behaviour != null)
		{
			m_Behaviour.OnStart();
		}
	}

	/// <summary>
	/// A tag that EnemyParameters pairs with no state leaves the state as it is.
	/// </summary>
	public void ChangeState(EnemyStateTag newStateTag)
	{
		EnemyParameters.TaggedEnemyState taggedState = EnemyParameters.States.FirstOrDefault(s => s.State == newStateTag);
		if (taggedState == null)
		{
			return;
		}

		m_CurrentStateTag = newStateTag;
		m_CurrentState = taggedState.Parameters;
		m_StrikeReceiver.SetReactionSelector(m_CurrentState != null ? m_CurrentState.GetReactionSelector() : null);
	}

	public void ResetState()
	{
		ChangeState(EnemyParameters.NormalStateTag);
	}

	public bool IsInState(EnemyStateTag stateTag)
	{
		return m_CurrentStateTag == stateTag;
	}

	public string GetEnemyStateName()
	{
		return m_CurrentStateTag != null ? m_CurrentStateTag.name : "None";
	}

	/// <summary>
	/// The player is starting an attack on this enemy. The current state's responses are tried
	/// with one roll: each response whose tags match the attack (or that has none) takes its
	/// PercentChance of the hundred, in order, and the one the roll falls in is attacked back.
	/// </summary>
	public void AttackStartedOnMe(CombatAttack attack)
	{
		if (m_IsDead || attack.Attacker == null || m_CurrentState == null || m_CurrentState.Responses == null || m_CurrentState.Responses.Responses == null)
		{
			return;
		}

		int roll = Random.Range(0, 100);
		int chance = 0;
		foreach (AIResponse response in m_CurrentState.Responses.Responses)
		{
			if (response.AttackParams == null || !ResponseMatches(response, attack))
			{
				continue;
			}

			chance += response.PercentChance;
			if (roll < chance)
			{
				m_CombatController.RequestAttackAsReaction(response.AttackParams, attack.Attacker);
				if (SingletonBehaviour<AICoordinator>.Instance != null)
				{
					SingletonBehaviour<AICoordinator>.Instance.OnEnemyResponded();
				}
				return;
			}
		}
	}

	private bool ResponseMatches(AIResponse response, CombatAttack attack)
	{
		if (response.Tags == null || response.Tags.Count == 0)
		{
			return true;
		}
		List<AttackTag> attackTags = attack.AttackParameters.TagsNew;
		return attackTags != null && response.Tags.Any(tag => attackTags.Contains(tag));
	}

	/// <summary>
	/// Called by the enemy's strike receiver after a strike has landed. A strike that interrupts
	/// the enemy ends its attempt to attack, gives back its token and keeps it from attacking for
	/// the prone duration.
	/// </summary>
	public void OnStruck(CombatContact contact)
	{
		if (contact.VictimWasNotInterrupted || m_IsDead)
		{
			return;
		}

		m_ProneEndTime = Time.time + m_ProneDuration;
		if (m_Behaviour != null)
		{
			m_Behaviour.Impacted();
		}

		if (HasCombatToken)
		{
			ReleaseCombatToken();
			SingletonBehaviour<AICoordinator>.Instance.OnEnemyAttackInterrupted();
		}

		SendStateEvent(DortaRa.EventType.Interrupt);
	}

	public float GetHealth()
	{
		return m_Health.CurrentHealth;
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public void DebugKill()
	{
		m_Health.Kill();
	}

	private void OnDied(CombatHealth health)
	{
		m_IsDead = true;
		StopAttacking();
		MovementControl.StopMoveCloseForAttack();
		MovementControl.AddDisabledToken();
		StartCoroutine(DisappearAfterReaction());
	}

	/// <summary>
	/// Waits for the death reaction to play out, then fades the enemy out if it can fade (the fade
	/// destroys it) or destroys it.
	/// </summary>
	private IEnumerator DisappearAfterReaction()
	{
		// The strike's reaction starts after the damage that killed the enemy.
		yield return null;
		while (m_CombatController.IsReacting())
		{
			yield return null;
		}

		FadeCharacterInterface fade = gameObject.GetInterfaceComponent<FadeCharacterInterface>();
		if (fade != null)
		{
			fade.StartFadeOut();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void SendStateEvent(DortaRa.EventType type)
	{
		if (m_StateMachine == null)
		{
			return;
		}

		StateEventWrapper evt = new StateEventWrapper();
		evt.Type = type;
		m_StateMachine.ProcessEvent(evt);
	}

	private void BuildStateMachine()
	{
		if (InitialState == null)
		{
			return;
		}

		EnemyControllerContext context = new EnemyControllerContext(gameObject, this);
		m_StateMachine = new StateMachine(new StateFactory(), new StateProcessFactory(context), context, InitialState as StateConstructionInterface);
		m_StateMachine.Start();
		SendStateEvent(DortaRa.EventType.Create);
	}

	private void Awake()
	{
		m_Health = gameObject.GetOrCreateComponent<CombatHealth>();
		m_CombatController = gameObject.GetOrCreateComponent<CombatController>();
		m_AttackComponent = gameObject.GetOrCreateComponent<CombatAttackComponent>();
		m_Facing = gameObject.GetOrCreateComponent<CharacterFacing>();
		MovementControl = gameObject.GetOrCreateComponent<MovementController>();
		m_BaseCombatSpeed = MovementControl.CombatMoveSpeed;

		m_StrikeReceiver = gameObject.GetOrCreateComponent<EnemyStrikeReceiver>();
		m_StrikeReceiver.Initialize(this, m_Health, EnemyParameters.StrikeReceiverParams);

		m_Health.LoadHealth(EnemyParameters.MaxHealth);
		m_Health.Died += OnDied;
		m_AttackComponent.AttackFinished += OnAttackFinished;

		ResetState();
	}

	private void Start()
	{
		// Enemies are as much stronger as the scale-up in force when they start.
		EnemyScaleUpManager scaleUpManager = SingletonBehaviour<EnemyScaleUpManager>.Instance;
		if (scaleUpManager != null)
		{
			m_Health.LoadHealth(EnemyParameters.MaxHealth * scaleUpManager.CurrentScaleUp.healthMultiplier);
			m_AttackComponent.AddDamageToken(new DamageToken(scaleUpManager.CurrentScaleUp.damageMultiplier));
		}

		// A behaviour component may supply the first behaviour (and starts it itself); otherwise
		// the enemy closes in and attacks when given a token.
		AIBehaviourComponent behaviourComponent = GetComponent<AIBehaviourComponent>();
		AIBehaviour behaviour = behaviourComponent != null ? behaviourComponent.GetInitialBehaviour() : null;
		if (behaviour != null && behaviourComponent is AIBehaviourComponent_Ranged)
		{
			m_RangedBehaviour = behaviour;
		}
		if (behaviour == null)
		{
			behaviour = new AIBehaviour_Reference(gameObject, MovementControl, m_CombatController);
			behaviour.Start();
		}
		ChangeBehaviour(behaviour);

		BuildStateMachine();

		if (SingletonBehaviour<AICoordinator>.Instance != null)
		{
			SingletonBehaviour<AICoordinator>.Instance.RegisterEnemy(this);
		}

		if (EnemySpawned != null)
		{
			EnemySpawned(this);
		}
	}

	private void Update()
	{
		if (m_StateMachine != null)
		{
			m_StateMachine.Update(Time.deltaTime);
		}

		if (!m_IsDead && !DisabledByCoordinator && m_Behaviour != null)
		{
			m_Behaviour.Update(Time.deltaTime, m_CurrentState);
		}
	}

	private void LateUpdate()
	{
		if (!m_IsDead && !DisabledByCoordinator && m_Behaviour != null)
		{
			m_Behaviour.LateUpdate(Time.deltaTime, m_CurrentState);
		}
	}

	private void OnEnable()
	{
		SendStateEvent(DortaRa.EventType.Activate);
	}

	private void OnDisable()
	{
		SendStateEvent(DortaRa.EventType.Deactivate);
	}

	private void OnDestroy()
	{
		if (m_Behaviour != null)
		{
			m_Behaviour.OnEnemyDestroyed();
		}

		ReleaseCombatToken();

		if (SingletonBehaviour<AICoordinator>.Instance != null)
		{
			SingletonBehaviour<AICoordinator>.Instance.UnregisterEnemy(this);
		}

		if (EnemyDestroyed != null)
		{
			EnemyDestroyed(this);
		}
	}
}
