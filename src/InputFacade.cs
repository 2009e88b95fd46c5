using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns the first finger's touches from NTInput into OnTouchBegan, OnTouchMoved and OnTouchEnded
/// for the registered listeners (the swipe, tap, hold and circle detectors). It has the lowest
/// priority, so a touch taken by a pickup or by weapon mode never becomes a punch or a kick. While
/// InputDisabled is set nothing is sent.
/// </summary>
public class InputFacade : SingletonBehaviour<InputFacade>, InputListener
{
	public bool InputDisabled { get; set; }

	private List<TouchInputListener> m_Listeners = new List<TouchInputListener>();
	private int m_FingerId = -1;

	public static void RegisterListener(TouchInputListener listener)
	{
		Instance.m_Listeners.Add(listener);
	}

	public static void UnRegisterListener(TouchInputListener listener)
	{
		if (Instance != null)
		{
			Instance.m_Listeners.Remove(listener);
		}
	}

	public bool HandleMouse(MouseInput mouse)
	{
		return false;
	}

	public bool HandleTouch(Touch touch)
	{
		if (touch.phase == TouchPhase.Began && m_FingerId == -1)
		{
			m_FingerId = touch.fingerId;
		}
		if (touch.fingerId != m_FingerId)
		{
			return false;
		}

		bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
		if (ended)
		{
			m_FingerId = -1;
		}

		if (InputDisabled)
		{
			return false;
		}

		if (touch.phase == TouchPhase.Began)
		{
			m_Listeners.ForEach(listener => listener.OnTouchBegan(touch.position));
		}
		else if (touch.phase == TouchPhase.Moved)
		{
			m_Listeners.ForEach(listener => listener.OnTouchMoved(touch.position));
		}
		else if (ended)
		{
			m_Listeners.ForEach(listener => listener.OnTouchEnded(touch.position));
		}
		return false;
	}

	public int GetPriority()
	{
		return 0;
	}

	private void Start()
	{
		NTInput input = SingletonBehaviour<NTInput>.Instance;
		if (input == null)
		{
			input = gameObject.AddComponent<NTInput>();
		}
		input.Register(this);
	}

	private void OnDestroy()
	{
		if (SingletonBehaviour<NTInput>.Instance != null)
		{
			SingletonBehaviour<NTInput>.Instance.Unregister(this);
		}
	}
}
