/*
 * Event timer whose pending list stays sorted by absolute expiration time; Update advances the
 * clock, schedules queued delayed events, then expires due events from the front.
 */
using System.Collections.Generic;
using UnityEngine;

public class NTTimeline
{
	protected float						CurrentTime;
	protected List<NTTimelineEvent>		PendingEvents = new List<NTTimelineEvent>();
	protected List<NTTimelineEvent>		DelayedEventsToSchedule = new List<NTTimelineEvent>();

	public NTTimeline()
	{
		CurrentTime = 0.0f;
	}

	public void Update( float TimeDelta )
	{
		CurrentTime += TimeDelta;

		// Delayed events join the pending list here, with their delay counted from the time just
		// reached.
		foreach( NTTimelineEvent NewEvent in DelayedEventsToSchedule )
		{
			ScheduleEvent( NewEvent );
		}
		DelayedEventsToSchedule.Clear();

		int		ExpireIdx = 0;
		while( ExpireIdx < PendingEvents.Count )
		{
			// An event expires only once the clock has strictly passed its time; exceptions from
			// Expire are swallowed so the remaining due events still run.
			if(PendingEvents[ExpireIdx].ExpirationTime < CurrentTime)
			{
				try{
				PendingEvents[ExpireIdx].Expire();
				}catch{
				}
				PendingEvents.RemoveAt(ExpireIdx);
				continue;
			}
			else
				break; // because sorted by time
		}
	}
    
	public void ScheduleDelayedEvent( NTTimelineEvent inEvent )
	{
		DelayedEventsToSchedule.Add(inEvent);
	}

	public void ScheduleEvent( NTTimelineEvent inEvent )
	{
		// An empty queue resets the clock to 0.
		if(PendingEvents.Count==0)
			CurrentTime = 0.0f;
		
		// ExpirationTime arrives as a delay and becomes absolute here; a delay of 2 at time 3
		// gives 5.
		inEvent.ExpirationTime += CurrentTime;

		int InsertIdx = 0;
		// Inserts after every event with equal or earlier expiry, so ties keep scheduling order.
		foreach( NTTimelineEvent TimelineEvent in PendingEvents )
		{
			if( TimelineEvent.ExpirationTime <= inEvent.ExpirationTime )
			{
				InsertIdx++;
			}
			else
				break;
		}

		PendingEvents.Insert(InsertIdx,inEvent);
	}

	public void RemoveAll()
	{
		// Events queued for delayed scheduling are not cleared.
		PendingEvents.Clear();
		CurrentTime = 0.0f;
	}
}
