/*
 * Countdown in real time that ignores timescale. Set arms it for `time` seconds unless it is
 * already armed. Each IsTriggered call subtracts the time elapsed since the previous call, and
 * Reset disarms it.
 */
using UnityEngine;

[System.Serializable]
public class FrontendDelayTrigger
{
	public float time;

	protected bool isTriggering;
	protected float timeToTrigger;
	protected float timeDelta;

	public void Reset()
	{
		isTriggering = false;
		timeToTrigger = 0.0f;
	}
	
	public void Set()
	{
		if( isTriggering == false )
		{
			isTriggering = true;
			timeToTrigger = time;
			timeDelta = Time.realtimeSinceStartup;
		}
	}

	public bool IsSet()
	{
		return isTriggering;
	}

	public bool IsInstant()
	{
		return timeToTrigger <= 0.0f;

	}

	public bool IsTriggered()
	{
		if( isTriggering )
		{
			// Example: time 0.5, polled 0.3 s and 0.6 s after Set; the remainder goes 0.2, then
			// -0.1, so the second poll fires.
			timeToTrigger -= Time.realtimeSinceStartup - timeDelta;
			timeDelta = Time.realtimeSinceStartup;
			return (timeToTrigger < 0.0f);
		}
		
		return false;
	}
}
