using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tap state machine: Inactive, FirstTap, BetweenTaps, SecondTap. A single tap is reported only
/// after the double-tap window runs out.
/// </summary>
[AddComponentMenu("Input/Tap Detector")]
public class TapDetector : SingletonBehaviour<TapDetector>, TouchInputListener
{
	#region Variables
	private Vector2 m_TouchStartPosition;
	private Vector2 m_TouchLastPosition;
	
	private TapState m_TapState = TapState.Inactive;

	[InspectorTooltip("If user holds finger on screen for this long, it also counts as a tap.")]
	public float TapHoldMinDuration = 0.2f;

	[InspectorTooltip("How long user can touch screen for it to still register as a tap.")]
	public float TapMaxDuration = 0.5f;
	
	
	[InspectorTooltip("How far the finger can move across the screen for it to still register as a tap.")]
	public float TapMaxMovement = 0.2f;

	[InspectorTooltip("Max time between two taps for them to count as a double tap.")]
	public float MaxTimeBetweenDoubleTaps = 0.5f;
		
	private List<TapListener> m_Listeners = new List<TapListener>();
	
	#endregion
	
	#region Private methods
	
   	private void Awake()
	{
    	InputFacade.RegisterListener(this);
	}
    
	private void OnDestroy()
	{
		if (InputFacade.Instance != null)
			InputFacade.UnRegisterListener(this);
	}
	
	public void OnTouchBegan(Vector2 screenPosition)
	{
		var previousPosition = m_TouchLastPosition;
		m_TouchLastPosition = screenPosition;

		// Clears every pending CancelTap, FinishTap or EndBetweenTaps, so a second touch arriving
		// in time stops the single tap from firing.
		CancelInvoke();
		
		//  initial tap, right now when it's pressed down
		if (m_TapState == TapState.Inactive)
		{
			m_TouchStartPosition = screenPosition;
			m_TapState = TapState.FirstTap;
		}
	
		// second tap, calculate if it's close enough to first tap
		else if (m_TapState == TapState.BetweenTaps)
		{
			// Distance should be roughly the same for first and second tap
			var dist = Vector2.Distance(m_TouchStartPosition, screenPosition) / Mathf.Min(Screen.height, Screen.width);
			// A second touch too far from the first starts a new first tap, not a double tap.
			if (dist > TapMaxMovement)
			{
				m_Listeners.ForEach(listener => listener.OnSingleTapDetected(previousPosition));
				m_TouchStartPosition = screenPosition;
				m_TapState = TapState.FirstTap;
			}
			else
			{
				m_TapState = TapState.SecondTap;
			}
		}
	
		// Cancel tap if it lasts too long, but finish tap if it lasts a long time
		Invoke("CancelTap", TapMaxDuration);
		// Since TapHoldMinDuration is shorter than TapMaxDuration, holding finishes the tap first,
		// and FinishTap's CancelInvoke removes the pending cancel.
		Invoke("FinishTap", TapHoldMinDuration);
	}

	public void OnTouchMoved(Vector2 screenPosition)
	{
		m_TouchLastPosition = screenPosition;
		
		// check if touch has moved too far (is a swipe), if it has, cancel touch
		var dist = Vector2.Distance(m_TouchStartPosition, screenPosition) / Mathf.Min(Screen.height, Screen.width);
		// Moving beyond TapMaxMovement, measured against the shorter screen side, drops the whole
		// sequence and its timers.
		if (m_TapState != TapState.Inactive && dist > TapMaxMovement)
		{
			m_TapState = TapState.Inactive;
			CancelInvoke();
		}
	}

	public void OnTouchEnded(Vector2 screenPosition)
	{
		m_TouchLastPosition = screenPosition;
		
		if (m_TapState != TapState.BetweenTaps)
			FinishTap();
	}
	
	private void FinishTap()
	{
		CancelInvoke();
	
		// Finished first tap
		if (m_TapState == TapState.FirstTap)
		{
			FinishFirstTap();
		}
	
		// Finished second tap
	    else if (m_TapState == TapState.SecondTap)
		{
			FinishSecondTap();
		}
	}
	
	private void FinishFirstTap()
	{
		// OnTapDetected fires on every finished tap; the single or double tap is decided later.
		m_Listeners.ForEach(listener => listener.OnTapDetected(m_TouchLastPosition));

		m_TapState = TapState.BetweenTaps;
	
		// Opens the double-tap window; it uses TapMaxDuration, not MaxTimeBetweenDoubleTaps.
		Invoke("EndBetweenTaps", TapMaxDuration);
	}
	
	private void FinishSecondTap()
	{
		m_TapState = TapState.Inactive;
		
		m_Listeners.ForEach(listener => listener.OnTapDetected(m_TouchLastPosition));
		m_Listeners.ForEach(listener => listener.OnDoubleTapDetected(m_TouchLastPosition));
	}

	private void CancelTap()
	{
		m_TapState = TapState.Inactive;
	}
	
	private void EndBetweenTaps()
	{
		// If we're here, that means the user has done one tap (waited for too long) and has not gone to second tap
		m_TapState = TapState.Inactive;
		
		m_Listeners.ForEach(listener => listener.OnSingleTapDetected(m_TouchLastPosition));
	}
	
	#endregion
	
	public static void RegisterListener(TapListener sl)
	{
		Instance.m_Listeners.Add(sl);
	}

	public static void UnRegisterListener(TapListener sl)
	{
		if (Instance != null)
			Instance.m_Listeners.Remove(sl);
	}
}
