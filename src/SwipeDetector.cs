/*
 * Turns touch callbacks from the input facade into swipe begin and end events for registered
 * listeners. A touch becomes a swipe once it travels far enough within the time limit, either
 * while held or on release. Its direction comes from the angle to the start point and is then
 * fixed. While held, dropping under the distance threshold, running out of time or turning into
 * another direction's range ends both the swipe and the touch. Update advances the duration shared
 * by the touch handlers.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Input/Swipe Detector")]
public class SwipeDetector : SingletonBehaviour<SwipeDetector>, TouchInputListener
{
	#region Variables
	/// <summary>
	/// Ranges are checked in order with strict bounds in degrees, so an angle exactly on a boundary
	/// falls to the right-swipe default.
	/// </summary>
	[InspectorTooltip("Defines swipes. If angle does not match any swipe listed here, right swipe is used. Therefor, do not define right swipe at all in this list.")]
	public SwipeSetting[] Swipes;
	
	private bool TouchStarted;
	private Vector2 TouchStartPosition;
	/// <summary>
	/// Seconds since the last touch began; Update keeps adding to it even when no finger is down.
	/// </summary>
	private float TouchDuration;
	
	private bool SwipeStarted;
	/// <summary>
	/// Direction chosen when the swipe began; later moves are only compared against it.
	/// </summary>
	private SwipeType SwipeTypeStarted;

	// value between 0-1
	[InspectorTooltip("Minimum distance user has to swipe for it to register as a swipe when keeping finger on screen. This is normalized between 0-1.")]
	public float SwipeMinLengthBeforeRelease = 0.1f;

	[InspectorTooltip("Minimum distance user has to swipe for it to register as a swipe when releasing finger from screen. This is normalized between 0-1.")]
	public float SwipeMinLengthAfterRelease = 0.1f;	
	
	[InspectorTooltip("If a touch lasts longer than this amount of time, it won't be considered a swipe.")]
	public float SwipeMaxDuration = 1.0f;
		
	private List<SwipeListener> m_Listeners = new List<SwipeListener>();
	#endregion

	#region Private methods
	
	private void Update() 
	{
		TouchDuration += Time.deltaTime;
	}
	
	/// <summary>
	/// Divides both axes by screen width, flipping y to grow downward, so y is not limited to 0–1
	/// on a non-square screen. Example: on 1920x1080, (960, 540) gives (0.5, 0.28125).
	/// </summary>
	public static Vector2 ConvertScreenPositionToRelative(Vector2 screenPosition)
	{
		return new Vector2(screenPosition.x / Screen.width, (Screen.height - screenPosition.y) / Screen.width);
	}
	
	/// <summary>
	/// Reverses the conversion above: relative (0.5, 0.28125) on 1920x1080 maps back to (960, 540).
	/// </summary>
	public static Vector2 ConvertRelativePositionToScreen(Vector2 relativePosition)
	{
		return new Vector2(relativePosition.x * Screen.width, Screen.height - relativePosition.y * Screen.width);
	}
	
	/// <summary>
	/// Resets the timer and clears any active swipe; no end event is sent for a swipe that was
	/// still active.
	/// </summary>
	public void OnTouchBegan(Vector2 screenPosition)
	{
		TouchStarted = true;
		TouchStartPosition = screenPosition;
		TouchDuration = 0.0f;

		SwipeStarted = false;
	}
	
	public void OnTouchMoved(Vector2 screenPosition)
	{
		if (SwipeStarted == false)
		{
			if (TouchStarted == false)
			{
				return;
			}
		
			// The held-touch threshold applies here; the release threshold is used only in
			// OnTouchEnded.
			if(IsValidSwipe(screenPosition, false) == false)
			{
				return;
			}
			
			// Swipe started, calculate SwipeType
			SwipeStarted = true;
			
			// Swipe type will be fixed from now
			SwipeTypeStarted = CalculateSwipeType(TouchStartPosition, screenPosition);
			
			SendSwipeBeginEvent(SwipeTypeStarted);
		}
		else
		{
			// Swipe started, check if user has changed direction
			if (IsValidSwipe(screenPosition, false) == false || CalculateSwipeType(TouchStartPosition, screenPosition) != SwipeTypeStarted)
			{
				SendSwipeEndEvent(SwipeTypeStarted);
				
				SwipeStarted = false;
				TouchStarted = false;
			}
		}
	}
	
	public void OnTouchEnded(Vector2 screenPosition)
	{
		if (TouchStarted == false)
		{
			return;
		}
		
		TouchStarted = false;
		
		// A quick flick can pass the release threshold without any move having started a swipe, so
		// begin and end are sent back to back.
		if (SwipeStarted == false)
		{
			if (IsValidSwipe(screenPosition, true) == false)
			{
				return;
			}
			
			// Swipe not started, but active. This means touch has ended with a move event.
			SwipeTypeStarted = CalculateSwipeType(TouchStartPosition, screenPosition);

			SendSwipeBeginEvent(SwipeTypeStarted);
		}
	
		// When a swipe was already active, the stored direction is reused even if the release
		// point lies in another range.
		SwipeStarted = false;
		
		SendSwipeEndEvent(SwipeTypeStarted);
	}
		
	private bool IsValidSwipe(Vector2 endPos, bool released)	
	{
		// Distance is normalised by the shorter screen side: a 216 pixel move on 1920x1080 gives
		// 0.2.
		var dist = Vector2.Distance(TouchStartPosition, endPos) / Mathf.Min(Screen.height, Screen.width);
		var minDist = released ? SwipeMinLengthAfterRelease : SwipeMinLengthBeforeRelease;
			
		// Both comparisons are strict, so a distance equal to the minimum does not count.
		var valid = TouchDuration < SwipeMaxDuration && dist > minDist;
		
		return valid;
	}
	
	private SwipeType CalculateSwipeType(Vector2 startPos, Vector2 endPos)
	{
		var angle = GetAngle(startPos, endPos);
		
		foreach (var swipeSetting in Swipes)
		{
			if (angle > swipeSetting.MinimumAngle && angle < swipeSetting.MaximumAngle)
			{
				return swipeSetting.SwipeType;
			}
		}
		
		// Angles that match no setting, including ones exactly on a boundary, become right swipes.
		return SwipeType.Right;
	}
	
  	private float GetAngle(Vector2 startPos, Vector2 endPos)
	{
	    // Atan2 returns -π to π, and negatives are shifted by 2π so the result covers 0–360
	    // degrees. Example: a move of (0, -10) gives -π/2, then 3π/2, which is 270 degrees.
	    var angle = Mathf.Atan2(endPos.y - startPos.y, endPos.x - startPos.x);

	    if (angle < 0.0f)
		{
	        angle = Mathf.PI * 2.0f + angle;
		}

	    return angle / Mathf.PI * 180.0f;
	}
	
	private void SendSwipeBeginEvent(SwipeType type)
	{
		m_Listeners.ForEach(listener => listener.OnSwipeBegin(type));
	}
	
	private void SendSwipeEndEvent(SwipeType type)
	{
		m_Listeners.ForEach(listener => listener.OnSwipeEnd(type));
	}
	
	// Register and unregister events
	#region Events
   	private void Awake()
	{
		// When the facade has no instance, registration is skipped and this detector receives no
		// touches.
		if (InputFacade.Instance != null)
    		InputFacade.RegisterListener(this);
	}
	
	private void OnDestroy()
	{
		if (InputFacade.Instance != null)
			InputFacade.UnRegisterListener(this);
	}
	
	public static void RegisterListener(SwipeListener sl)
	{
		// Instance is used without a null check, so the detector must exist before anyone
		// registers.
		Instance.m_Listeners.Add(sl);
	}

	public static void UnRegisterListener(SwipeListener sl)
	{
		// Unregistering after the detector is gone does nothing.
		if (Instance != null)
			Instance.m_Listeners.Remove(sl);
	}
	#endregion

	#endregion
}
