/*
 * Runs one attack at a time for a combatant. PerformAttack scales the attack's damage through a
 * DamageEvaluator built from added damage tokens. It then hands the attack's timings to the
 * breakout, strike, action and delayed-reaction helpers, records victim and attacker, and notifies
 * listeners, targets and the level manager. A timed Invoke later ends the attack through
 * FinishAttack, or first through PlayHoldAnimation when a hold animation is set, while Interrupt
 * tears the same state down early. The helpers are fetched or created in Awake, so the public
 * methods expect Awake to have run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TimeWindow
{
	public float StartTime = 0;
	public float StopTime = 0;
}

public class AttackTag : ScriptableObject {}

/// <summary>
/// A multiplier applied to attack damage while it is registered with a DamageEvaluator; the factor
/// is fixed at construction.
/// </summary>
public class DamageToken
{
	protected float m_Multiplier = 1f;
	
	public DamageToken(float inFactor)
	{
		this.m_Multiplier = inFactor;
	}
	
	public float Multiplier
	{
		get
		{
			return this.m_Multiplier;
		}
	}
}

/// <summary>
/// Applies its multiplier only when the attack falls in tagTypeNeeded, as judged by the
/// InputCategory passed to Evaluate.
/// </summary>
public class ConditionalDamageToken : DamageToken
{
	public InputCategory.TagCategory tagTypeNeeded;

	public ConditionalDamageToken(float inFactor, InputCategory.TagCategory tagType) : base(inFactor)
	{
		tagTypeNeeded = tagType;
	}
}

public class DamageEvaluator
{
	protected List<DamageToken> Tokens = new List<DamageToken>();

	public void AddToken(DamageToken tokenToAdd)
	{
		Tokens.Add(tokenToAdd);
	}
	
	public void RemoveToken(DamageToken tokenToRemove)
	{
		Tokens.Remove(tokenToRemove);
	}
	
	/// <summary>
	/// Multiplies together the factors of every token that applies, starting from 1, so an empty
	/// token list gives 1. Example: tokens 2 and 0.5 plus a Kick-only 1.5, on a punch, give 2 × 0.5
	/// = 1 because the kick token is skipped. inputMatcher is only consulted when a conditional
	/// token is present.
	/// </summary>
	public float Evaluate(CombatAttack attack, InputCategory inputMatcher)
	{
		float returnVal = 1;
		
		foreach (DamageToken thisToken in Tokens)
		{
			//skip if the conditional token does not match
			if (thisToken is ConditionalDamageToken && !inputMatcher.IsTagCategory(((ConditionalDamageToken)thisToken).tagTypeNeeded, attack))
			{
				continue;
			}

			returnVal *= thisToken.Multiplier;
		}
		
		return returnVal;
	}
}

[RequireComponent(typeof(CombatAnimation))]
[AddComponentMenu("Combat/Attack Component")]
public class CombatAttackComponent : MonoBehaviour
{
	public Action<CombatAttack> AttackStarted;
	public Action<CombatAttack> AttackFinished;
	
	private ActionController m_ActionController;
	private CombatAnimation m_CombatAnimation;
	private CombatBreakoutController m_BreakoutController;
	private CombatStrikeController m_StrikeController;
	private CombatTargets m_Targets;
	private CombatDelayedReactionFlag m_DelayedReactionFlag;
		
	/// <summary>
	/// Set only by PerformAttack and cleared by FinishAttack and Interrupt; null means no attack is
	/// running.
	/// </summary>
	private CombatAttack m_CurrentAttack = null;
	
	protected InputCategory inputMatcher;

	protected DamageEvaluator DamageCalc = new DamageEvaluator();

	public CombatAttack CurrentAttack
	{
		get
		{
			return m_CurrentAttack;
		}
	}
	public void AddDamageToken(DamageToken addToken)
	{
		DamageCalc.AddToken(addToken);
	}

	public void RemoveDamageToken(DamageToken removeToken)
	{
		DamageCalc.RemoveToken(removeToken);
	}

	/// <summary>
	/// An attack counts as running only while one is recorded and the breakout controller's
	/// scheduled action is still active.
	/// </summary>
	public bool IsAttacking()
	{
		return m_CurrentAttack != null && m_BreakoutController.IsActive();
	}
	
	public bool CanBeInterruptedBy(CombatAttack attack)
	{
		// The checks short-circuit, so m_CurrentAttack.CanBeInterruptedBy is only reached when an
		// attack is running and neither breakout window allows the switch.
		return (!IsAttacking()
		        || m_BreakoutController.CanBreakout()
		        || m_BreakoutController.CanReverseBreakout(attack, m_CurrentAttack)
		        || m_CurrentAttack.CanBeInterruptedBy(attack));
	}
	
	public void Interrupt()
	{	
		// Attacking state is read before clearing, since IsAttacking itself depends on
		// m_CurrentAttack.
		bool attacking = IsAttacking();
		m_CurrentAttack = null;
		
		// When nothing was running, only the reference is cleared; listeners, helpers and targets
		// are left alone.
		if (!attacking) {
			return;
		}

		if (AttackFinished != null)
		{
			AttackFinished(m_CurrentAttack);
		}
		
		m_BreakoutController.CancelAction();
		m_StrikeController.CancelAllStrikes();
		m_ActionController.FinishAllActions(interrupted:true);
		
		m_Targets.Victim = null;
		m_Targets.Attacker = null;
		m_CurrentAttack = null;

		// Stops the pending timed finish so it does not run again after this teardown.
		CancelInvoke("FinishAttack");
	}
	
	/// <summary>
	/// Plays the windup animation and tells AttackListener components on this object, without
	/// recording a current attack. attack.AttackParameters must be an AttackWithWindupParameters,
	/// because the cast result is used directly.
	/// </summary>
	public void PerformWindup(CombatAttack attack)
	{
		AttackWithWindupParameters parameters = attack.AttackParameters as AttackWithWindupParameters;
		m_CombatAnimation.PlayCombatAnimation(parameters.WindupAnimation);
		m_StrikeController.CancelAllStrikes();
		
		
		this.ForEachComponent<AttackListener>(delegate(AttackListener t) {
			t.WindupStartedByMe(attack);
		});
	}

	public void PerformAttack(CombatAttack attack)
	{
		GameObject victim = attack.Victim;
		AttackParameters parameters = attack.AttackParameters;
		m_StrikeController.CancelAllStrikes();		
		
	
		// Cancels every pending Invoke on this component, so a previous attack's FinishAttack or
		// PlayHoldAnimation cannot end this new attack early.
		CancelInvoke();
		m_ActionController.FinishAllActions(interrupted:true);
		
		float duration = DetermineDuration(parameters);

		// Scaling happens before strikes are scheduled, so the attack passed to the strike
		// controller already carries the scaled damage; NoDamageScale attacks keep their damage as
		// given.
		if (!attack.NoDamageScale)
		{
			attack.Damage *= DamageCalc.Evaluate(attack, inputMatcher);
		}
		
		m_BreakoutController.ScheduleAction(duration, parameters.BreakOutTime, parameters.ReverseBreakOutTime);
		m_CombatAnimation.CrossFadeCombatAnimation(parameters.AnimationToPlay, parameters.AnimationBlendTime);	
		m_StrikeController.ScheduleStrikes(attack);		
		m_ActionController.ScheduleCombatActions(parameters.Actions2, attack);
		m_DelayedReactionFlag.SetFlagWindow(parameters.DelayReactionWindow);

		
		m_Targets.Victim = victim;
		m_Targets.Attacker = gameObject;
		
		// Recorded before AttackStarted fires, so handlers see this attack as CurrentAttack.
		m_CurrentAttack = attack;
		NotifyEventDistributor(attack);	
		NotifyLevelManagerForAnalytics(attack);
		
		if (AttackStarted != null)
		{
			AttackStarted(attack);
		}				
		
		NotifyTargetsOfIncomingAttack(attack);
		
		this.ForEachComponent<AttackListener>(delegate(AttackListener t) {
			t.AttackStartedByMe(attack);
		});
		
				
		// With a hold animation, PlayHoldAnimation runs once the main clip's length has passed,
		// instead of FinishAttack running at the computed duration.
		if (parameters.HoldAnimation != null) {
			Invoke("PlayHoldAnimation", parameters.AnimationToPlay.length);
		}
		else {
			Invoke("FinishAttack", duration);			
		}

		// Only one analytics category is reported, checked in the order punch, weapon, kick; an
		// attack in none of them reports nothing here.
		if (IsPunchAttack(attack))
		{
			SingletonBehaviour<LevelManager>.Instance.OnPlayerAttacked(AnalyticsAttributes.FirstContactType.ActionType.Punch, AnalyticsAttributes.NumKicksExecuted.KickDirection.All, attack != null ? (int)attack.Damage : 0);
		}
		else if (IsWeaponAttack(attack))
		{
			SingletonBehaviour<LevelManager>.Instance.OnPlayerAttacked(AnalyticsAttributes.FirstContactType.ActionType.Weapon, AnalyticsAttributes.NumKicksExecuted.KickDirection.All, attack != null ? (int)attack.Damage : 0);
		}
		else
		{
			AnalyticsAttributes.NumKicksExecuted.KickDirection kickDirection;
			if (IsKickAttack(attack, out kickDirection))
			{
				SingletonBehaviour<LevelManager>.Instance.OnPlayerAttacked(AnalyticsAttributes.FirstContactType.ActionType.Kick, kickDirection, attack != null ? (int)attack.Damage : 0);
			}
		}
	}
	
	public bool IsPunchAttack(CombatAttack attack)
	{
		return inputMatcher.IsTagCategory(InputCategory.TagCategory.Punch, attack);
	}
	public bool IsWeaponAttack(CombatAttack attack)
	{
		return inputMatcher.IsTagCategory(InputCategory.TagCategory.Weapon, attack);
	}
	public bool IsKickAttack(CombatAttack attack, out AnalyticsAttributes.NumKicksExecuted.KickDirection kickDirection)
	{
		bool isKick = inputMatcher.IsTagCategory(InputCategory.TagCategory.Kick, attack);
		// Non-kicks report direction All so that the out value is always assigned.
		kickDirection = isKick ? inputMatcher.GetKickDirection(attack) : AnalyticsAttributes.NumKicksExecuted.KickDirection.All;
		return isKick;
	}
	
	/// <summary>
	/// The attack lasts for the longest of the clip length, the breakout time and every strike
	/// time, minus the blend time. Example: clip 1.2, breakout 0.8 and strikes at 0.5 and 1.4 give
	/// 1.4 − 0.2 blend = 1.2. With no clip, the clip term is 0.
	/// </summary>
	private float DetermineDuration(AttackParameters atkParams)
	{
		float duration = atkParams.AnimationToPlay != null ? atkParams.AnimationToPlay.length : 0;
		duration = Mathf.Max(duration, atkParams.BreakOutTime);
		
		foreach(StrikeData strike in atkParams.Strikes)
		{
			duration = Mathf.Max(duration, strike.Time);
		}
		
		duration -= atkParams.AnimationBlendTime;
		
		return duration;
	}
	
	private void NotifyTargetsOfIncomingAttack(CombatAttack attack)
	{
		if (attack == null)
		{
			return;
		}

		if (attack.TargetSelector == null)
		{
			return;
		}

		// Only EnemyController components on each selected target are told of the attack; null
		// targets are skipped.
		foreach(GameObject targetObject in attack.TargetSelector.Targets(attack.AttackDirection))
		{
			if (targetObject == null)
			{
				continue;
			}
			
			EnemyController[] listeners = targetObject.GetComponents<EnemyController>();
			foreach(AttackTargetListener thisListener in listeners)
			{
				if (thisListener != null)
				{
					thisListener.AttackStartedOnMe(attack);
				}
			}
		}
	}
	
	/// <summary>
	/// Normal end of an attack, reached through Invoke from PerformAttack or through
	/// PlayHoldAnimation.
	/// </summary>
	private void FinishAttack()
	{
		if (AttackFinished != null)
		{
			AttackFinished(m_CurrentAttack);
		}
		
		// Actions end as not interrupted here, unlike the interrupted finish used by Interrupt.
		if (m_CurrentAttack != null)
			m_ActionController.FinishAllActions(false);
		
		m_Targets.Victim = null;
		m_Targets.Attacker = null;
		m_CurrentAttack = null;
	}
	
	private void PlayHoldAnimation()
	{
		// Plays the hold clip only while an attack is current and its hold condition holds for
		// this object; otherwise the attack ends now. Once the hold clip plays, nothing in this
		// component schedules FinishAttack, so the attack stays current until Interrupt or the
		// next PerformAttack.
		if (m_CurrentAttack != null &&
		    m_CurrentAttack.AttackParameters.HoldAnimCondition != null &&
		    (m_CurrentAttack.AttackParameters.HoldAnimCondition as ConditionInterface<GameObject>).IsValid(gameObject)) {
			
			m_CombatAnimation.PlayCombatAnimation(m_CurrentAttack.AttackParameters.HoldAnimation);
		}
		else {
			FinishAttack();
		}
	}
	
	private void Awake()
	{
		m_CombatAnimation = GetComponent<CombatAnimation>();
		// Missing helpers are added here; CombatAnimation is guaranteed by RequireComponent.
		m_StrikeController = this.GetOrCreateComponent<CombatStrikeController>();
		m_BreakoutController = this.GetOrCreateComponent<CombatBreakoutController>();
		m_ActionController = this.GetOrCreateComponent<ActionController>();
		m_Targets = this.GetOrCreateComponent<CombatTargets>();
		m_DelayedReactionFlag = this.GetOrCreateComponent<CombatDelayedReactionFlag>();
		// Loaded from a Resources asset named InputCategory; Resources.Load returns null if no
		// such asset exists.
		inputMatcher = Resources.Load("InputCategory", typeof(InputCategory)) as InputCategory;
	}
	
	private void NotifyLevelManagerForAnalytics(CombatAttack attack)
	{
		// Analytics are only reported for attacks whose attacker has a PlayerController.
		if (attack.Attacker.GetComponent<PlayerController>() != null)
		{
			SingletonBehaviour<LevelManager>.Instance.OnPlayerAttackStarted(attack);
		}
	}
	private void NotifyEventDistributor(CombatAttack attack)
	{
		// Skipped when no EventDistributor exists; as with analytics, only player attacks raise
		// the event.
		if (SingletonBehaviour<EventDistributor>.Instance == null)
		{
			return;
		}

		if (attack.Attacker.GetComponent<PlayerController>() != null)
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.AttackStarted, attack, 0));
		}
	}
}
