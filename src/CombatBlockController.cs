using UnityEngine;

/// <summary>
/// The block controller is an extension of the CombatController to denote the capability
/// to block. Blocking should prevent incoming attacks from hitting their targets.
/// </summary>
[AddComponentMenu("Combat/Combat Controller")]
[RequireComponent(typeof(CombatAnimation))]
public class CombatBlockController : MonoBehaviour
{
	private CombatAnimation m_CombatAnimation;
	private CombatBreakoutController m_BreakoutController;
	private BlockParameters m_CurrentBlock;
	
	public bool IsBlocking()
	{
		return m_CurrentBlock != null;
	}
	
	/// <summary>
	/// Ignores null; otherwise does nothing at present.
	/// </summary>
	public void BlockThisAttack( CombatAttack Attack )
	{
		if (Attack == null)
		{
			return;
		}
	}
	
	public void StartBlock( BlockParameters blockParams )
	{
		CancelInvoke();
		
		m_CurrentBlock = blockParams;
		
		// Locks other actions for 0.2 s with no end time; StopBlock ends it at the same moment.
		m_BreakoutController.ScheduleAction(breakoutTime: 0.2f);
		m_CombatAnimation.PlayCombatAnimation( m_CurrentBlock.AnimationToPlay );
		
		// Ends the block after a fixed 0.2 s regardless of the clip's length.
		Invoke("StopBlock", 0.2f);
	}
	
	public void StopBlock()
	{
		if (!IsBlocking())
		{
			return;
		}
		
		// Frees the breakout lock so attacks and blocks are permitted again.
		m_BreakoutController.CancelAction();
		m_CurrentBlock = null;
	}
	
	
	private void Awake()
	{
		m_CombatAnimation 		= GetComponent<CombatAnimation>();
		m_BreakoutController 	= gameObject.GetOrCreateComponent<CombatBreakoutController>();
	}
}
