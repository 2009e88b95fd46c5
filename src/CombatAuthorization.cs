/// <summary>
/// This class holds all questions that could be asked of 
/// CombatBlockController that have to do with authorization.
/// Authorization relates to things like: whether the character
/// is currently involved in some action that would outweigh
/// the precendence of an attack (whether their attack or a reaction).
/// </summary>
public class CombatAuthorization : UnityEngine.MonoBehaviour
{
	private CombatBreakoutController m_BreakoutController;
	private CombatAttackComponent m_AttackController;
	private CombatReactionController m_ReactionController;
	private CombatHealth m_Health;
	
	/// <summary>
	/// Death outranks everything; a reaction blocks attacks until its breakout window opens; an
	/// ongoing attack blocks unless the new one may interrupt it.
	/// </summary>
	public bool IsAttackAllowed( CombatAttack attack )
	{
		//can't attack if the character is dead
		if( m_Health.IsDead )
		{
			return false;
		}
		
		//are we reacting, and is breakout not allowed?
		if(  m_ReactionController.IsReacting() && !m_BreakoutController.CanBreakout() )
		{
			return false;
		}
		//are we attacking, and can the current attack not be interrupted by this one?
		if( m_AttackController.IsAttacking() && !m_AttackController.CanBeInterruptedBy(attack) )
		{
			return false;
		}
		
		//all attacks allowed
		return true;
	}
	
	/// <summary>
	/// Reactions are never refused, so hits always get played.
	/// </summary>
	public bool IsReactionAllowed( CombatReaction reaction )
	{
		return true;
	}
	
	public bool IsBlockAllowed()
	{
		//can't block if the character is dead
		if( m_Health.IsDead )
		{
			return false;
		}
		
		//can't block if character is in action
		return m_BreakoutController.CanBreakout();
	}
	
	private void Awake()
	{
		m_BreakoutController 	= gameObject.GetOrCreateComponent<CombatBreakoutController>();
		m_AttackController 		= gameObject.GetOrCreateComponent<CombatAttackComponent>();
		m_ReactionController 	= gameObject.GetOrCreateComponent<CombatReactionController>();
		m_Health 				= gameObject.GetOrCreateComponent<CombatHealth>();
	}
}
