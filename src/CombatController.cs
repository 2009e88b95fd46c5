/*
 * Routes combat requests for one character: windups, attacks and blocks must pass authorization
 * before reaching the attack and block components, and attacks and reactions first stop any block
 * and interrupt both the attack and reaction components. A reaction whose attacker is the victim
 * of this character's current attack is held while the delayed-reaction flag is set, and it is
 * requested again when the flag unsets. Awake must run before any request, since it fetches or
 * creates every collaborator and subscribes to the flag.
 */
using UnityEngine;

/// <summary>
/// Component that handles the logic associated to attacks, reactions, and blocks.
/// It contains the logic for requesting specific combat actions,
/// as well as the events that are called at various frames of the animation.
/// </summary>
[AddComponentMenu("Combat/Combat Controller")]
[RequireComponent(typeof(CombatAttackComponent), typeof(CombatReactionController))]
public class CombatController : MonoBehaviour
{
	private CombatAuthorization m_Authorization;
	private CombatAttackComponent m_AttackComponent;
	private CombatReactionController m_ReactionController;
	private CombatBlockController m_BlockController;
	private CombatDelayedReactionFlag m_DelayedReactionFlag;
	private CombatReaction m_DelayedReaction;
	
	public void RequestWindup( CombatAttack attack )
	{
		if( !m_Authorization.IsAttackAllowed(attack) )
		{
			return;
		}
		
		m_AttackComponent.PerformWindup( attack );
	}
	
	public void RequestAttack( CombatAttack attack )
	{
		if( !m_Authorization.IsAttackAllowed(attack) )
		{
			return;
		}
		
		PerformAttack( attack );
	}
	
	/// <summary>
	/// Skips authorization entirely and builds the attack with this object as attacker and the
	/// given victim.
	/// </summary>
	public void RequestAttackAsReaction( AttackParameters atkParams, GameObject victim )
	{
		PerformAttack( new CombatAttack(atkParams, gameObject, victim) );
	}
	
	public void RequestReaction( CombatReaction reaction )
	{
		bool bIsDelayingDueToHitFlag = false;
		// Delaying applies only when the incoming reaction's attacker is the target of the attack
		// this character is currently making.
		if( m_AttackComponent.CurrentAttack != null &&
			reaction.Attack != null &&
			m_AttackComponent.CurrentAttack.Victim == reaction.Attack.Attacker )
		{
			bIsDelayingDueToHitFlag = true;
		}
		
		if( m_DelayedReactionFlag.IsSet && bIsDelayingDueToHitFlag )
		{
			// Only one reaction is held, so a later one replaces it.
			m_DelayedReaction = reaction;
		}
		else
		{		
			if( !m_Authorization.IsReactionAllowed(reaction) )
			{
				return;
			}
			
			PerformReaction( reaction );
		}
	}
	
	public void PerformReaction( CombatReaction reaction )
	{
		// Any block is stopped and current actions are interrupted before the reaction starts.
		StopBlock();
		
		//interruption
		m_AttackComponent.Interrupt();
		m_ReactionController.Interrupt();
		
		//play the reaction
		m_ReactionController.PlayReaction( reaction );
	}
	
	public void CancelDelayedReaction()
	{
		m_DelayedReaction = null;
	}
	
	private void OnDelayedReactionStopped()
	{
		if( m_DelayedReaction != null )
		{
			RequestReaction( m_DelayedReaction );
		}
		// Cleared after re-requesting so the same reaction is not replayed on the next unset.
		m_DelayedReaction = null;
	}
	
	public void PerformAttack( CombatAttack attack )
	{
		StopBlock();
		
		//interruption
		m_AttackComponent.Interrupt();
		m_ReactionController.Interrupt();
		
		//perform the attack
		m_AttackComponent.PerformAttack( attack );
	}
	
	public void StartBlock( BlockParameters blockParams )
	{
		// The block component is optional (GetComponent, not created), so blocking calls do
		// nothing without it.
		if( m_BlockController == null )
		{
			return;
		}
		if( !m_Authorization.IsBlockAllowed() )
		{
			return;
		}
		
		//interruption
		m_AttackComponent.Interrupt();
		m_ReactionController.Interrupt();
		m_BlockController.StartBlock( blockParams );
	}
	
	public void StopBlock()
	{
		if( m_BlockController == null )
		{
			return;
		}
		
		m_BlockController.StopBlock();
	}
	
	public bool IsBlocking()
	{
		return m_BlockController != null && m_BlockController.IsBlocking();
	}
	
	public bool IsInCombat()
	{
		bool bIsInCombat = false;
		
		// Blocking alone does not count as being in combat.
		if( m_AttackComponent != null && m_AttackComponent.IsAttacking() ){
			bIsInCombat = true;
		}
		if( m_ReactionController != null && m_ReactionController.IsReacting() ){
			bIsInCombat = true;
		}
		
		return bIsInCombat;
	}
	
	public bool IsReacting()
	{
		if( m_ReactionController != null && m_ReactionController.IsReacting() ){
			return true;
		}
		
		return false;
	}
	
	private void Awake()
	{
		m_Authorization = gameObject.GetOrCreateComponent<CombatAuthorization>();
		// RequireComponent guarantees this component exists, so plain GetComponent is enough here.
		m_AttackComponent = GetComponent<CombatAttackComponent>();
		m_ReactionController =  gameObject.GetOrCreateComponent<CombatReactionController>();
		m_BlockController = GetComponent<CombatBlockController>();
		m_DelayedReactionFlag = gameObject.GetOrCreateComponent<CombatDelayedReactionFlag>();
		m_DelayedReactionFlag.FlagUnset += OnDelayedReactionStopped;
	}
}
