using UnityEngine;

/// <summary>
/// Contains Logic for determining whether a combat animation can be interrupted by
/// another type of event. Allows for controlling attack speed and reaction timing.
/// </summary>
[AddComponentMenu("Combat/Breakout Controller")]
public class CombatBreakoutController : MonoBehaviour
{
	private bool m_IsActive;
	private bool m_IsBreakoutAllowed;
	private bool m_IsReverseBreakoutAllowed;
	
	public bool IsActive()
	{
		return m_IsActive;
	}
	
	public bool CanBreakout()
	{
		// Free when idle; during an action only once AllowBreakout has run.
		return ( !m_IsActive || m_IsBreakoutAllowed );
	}
	
	public bool CanReverseBreakout( CombatAttack newAttack, CombatAttack currentAttack )
	{
		bool aReverseBreakout = false;
		
		//if either of these values were not set intelligently, we do not want to break out of the current animation.
		if( newAttack.AttackDirection == Facing.Undecided ||
			currentAttack.AttackDirection == Facing.Undecided ||
			newAttack.AttackDirection == Facing.Unknown ||
			currentAttack.AttackDirection == Facing.Unknown )
		{
			// Undecided or Unknown directions never allow a reverse breakout.
			aReverseBreakout = false;
		}
		//if the current attack is facing a different direction that the new attack, we will allow a breakout
		else if( newAttack.AttackDirection != currentAttack.AttackDirection )
		{
			aReverseBreakout = true;
		}
		
		//action check
		return ( !m_IsActive || m_IsReverseBreakoutAllowed && aReverseBreakout );
	}
	
	/// <summary>
	/// A negative time never schedules that step, e.g. a negative duration keeps the action active
	/// until CancelAction or a new schedule.
	/// </summary>
	public void ScheduleAction( float duration, float breakoutTime, float reverseBreakoutTime )
	{
		// Clears timers from the previous action so they cannot unlock or end this one.
		CancelInvoke();
		
		m_IsActive = true;
		
		//breakout action
		m_IsBreakoutAllowed = false;
		if( breakoutTime >= 0 )
		{
			Invoke("AllowBreakout", breakoutTime);
		}

		//reverse breakout action
		m_IsReverseBreakoutAllowed = false;
		if( reverseBreakoutTime >= 0 )
		{
			Invoke("AllowReverseBreakout", reverseBreakoutTime);
		}

		//deactivate the action entirely
		if( duration >= 0 )
		{
			Invoke("Deactivate", duration);
		}
	}
	
	public void ScheduleAction( float duration, float breakoutTime)
	{
		CancelInvoke();
		m_IsReverseBreakoutAllowed = false;
		
		m_IsActive = true;
		
		//breakout action
		m_IsBreakoutAllowed = false;
		if( breakoutTime >= 0 )
		{
			Invoke("AllowBreakout", breakoutTime);
		}

		//deactivate the action entirely
		if( duration >= 0 )
		{
			Invoke("Deactivate", duration);
		}
	}
	
	/// <summary>
	/// Active but breakable right away, with no end time.
	/// </summary>
	public void ScheduleAction()
	{
		CancelInvoke();
		m_IsReverseBreakoutAllowed = false;
		
		m_IsActive = true;
		
		//breakout action
		m_IsBreakoutAllowed = true;
	}
	
	/// <summary>
	/// Never deactivates by itself; the caller must call CancelAction.
	/// </summary>
	public void ScheduleAction(float breakoutTime)
	{
		CancelInvoke();
		m_IsReverseBreakoutAllowed = false;
		
		m_IsActive = true;
		
		//breakout action
		m_IsBreakoutAllowed = false;
		if( breakoutTime >= 0 )
		{
			Invoke("AllowBreakout", breakoutTime);
		}
	}
	
	public void CancelAction()
	{
		// Stops pending unlocks first so a later AllowBreakout cannot touch the next state.
		CancelInvoke();
		Deactivate();
	}
	
	private void AllowBreakout()
	{
		m_IsBreakoutAllowed = true;
	}
	
	private void AllowReverseBreakout()
	{
		m_IsReverseBreakoutAllowed = true;
	}
	
	private void Deactivate()
	{
		m_IsActive = false;
	}
}
