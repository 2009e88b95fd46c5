/*
 * Keeps a ring of the last MaxEvents strike times and counts how many fall inside a recent window.
 */
using UnityEngine;

public class StrikeTracker : MonoBehaviour, StrikeReceiver
{
	public int MaxEvents = 10;
	private int Index;
	private float[] TimeOccured;
    void Start()
	{
		TimeOccured = new float[MaxEvents];
		// Slots start at negative infinity, so unused slots never count as recent.
		for(int i = 0; i < MaxEvents; ++i)
			TimeOccured[i] = float.NegativeInfinity;
	}

    public void ReceiveStrike(CombatContact contact)
	{
		// Once every slot is used, each new strike overwrites the oldest; e.g. with MaxEvents 10
		// the eleventh strike replaces the first.
		TimeOccured[Index] = contact.StrikeTime;
		Index++;
		Index %= MaxEvents;
    }

    public bool WillImpact(CombatContact contact)
    {
        return false;
    }
	
	public int StrikeCount(float Duration)
	{
		int sum = 0;
		float timePast = Time.realtimeSinceStartup - Duration;
		
		foreach(var time in TimeOccured)
		{
			if(time > timePast)
				sum++;
		}
		return sum;
	}
}
