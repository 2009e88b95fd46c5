/*
 * Watches one UITweener on this object and reacts to changes in its enabled flag in Update.
 * Turning on fires the start actions, and turning off fires the end actions. With fireOnPingPong,
 * a sign flip of amountPerDelta while enabled fires the start actions again. Each firing is
 * filtered by firingDirection, plays an optional sound and sends OnClick to configured objects,
 * either at once or after a delay. Delayed sends use a pool of five slots, each tied to its own
 * InvokeTrigger_N method, because Invoke takes only a method name.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Tween Listener")]
public class FrontendTweenerListener : MonoBehaviour 
{
    public enum Direction {Both = 0, Forward = 1, Reverse = 2}

    /// <summary>
    /// Sound or trigger delays at or below this value are fired immediately instead of through
    /// Invoke.
    /// </summary>
    private const float delayMinimum = 0.033333335f;
    /// <summary>
    /// Number of delayed triggers that can be pending at once; it must match the count of
    /// InvokeTrigger_N methods.
    /// </summary>
    private const int maxDelays = 5;
    public Direction firingDirection;
    public bool fireOnPingPong;

    private UITweener tweener;
    /// <summary>
    /// Enabled state seen on the previous Update, used to detect the start and end edges.
    /// </summary>
    private bool tweenerWasEnabled;
    public AudioClip tweenStartSound;
    public float tweenStartSoundDelay;
    public AudioClip tweenFinishSound;
    public float tweenFinishSoundDelay;
    public int tweenGroup = 0;
    /// <summary>
    /// Tween direction at the last check (positive amountPerDelta is forward), used to spot
    /// ping-pong reversals.
    /// </summary>
    private bool lastForwards;

    [System.Serializable]
    public class Triggerable
    {
        public GameObject button;
        public float buttonDelay;
    }

    public Triggerable[] triggeredOnTweenStart;
    public Triggerable[] triggeredOnTweenEnd;

    public bool playStartSoundOnSkip = true;
    public bool playFinishSoundOnSkip = true;

    private Delays[] delayedTriggers = new Delays[maxDelays];

	void Start () 
    {
		UITweener[] tweeners = GetComponents<UITweener>();
        foreach(UITweener tween in tweeners)
        {
            if(tween.tweenGroup == tweenGroup)
            {
                // There is no break, so when several tweeners share the group, the last one
                // returned wins.
                tweener = tween;
            }
        }

		for(int i = 0; i < maxDelays; i++)
		{
			delayedTriggers[i] = new Delays();
		}
	}	

    void Update()
    {
		if(tweener.enabled)
		{
			if(!tweenerWasEnabled)
			{
				FireOnTweenStart();
				tweenerWasEnabled = true;
				// The direction is recorded at start so the ping-pong branch fires only on a later
				// reversal.
				lastForwards = tweener.amountPerDelta > 0.0f;
			}
			//for ping pong animations
			else if(fireOnPingPong)
			{
				bool forward = tweener.amountPerDelta > 0.0f;
				
				if(forward != lastForwards)
				{
					lastForwards = forward;
					FireOnTweenStart();	
				}
			}
		}
		else 
		{
			if(tweenerWasEnabled)
			{
				FireOnTweenEnd();
				tweenerWasEnabled = false;
			}
		}
    }

    void FireOnTweenStart()
    {
		if (IsListeningDirection())
        {
			if(tweenStartSound){
				// For a skipped tween, the sound plays only when playStartSoundOnSkip is set.
				if ( playStartSoundOnSkip || !tweener.wasSkipped ) {
					if(tweenStartSoundDelay > delayMinimum){
						Invoke( "PlayStartTweenSound" , tweenStartSoundDelay);
					}else{
						PlayStartTweenSound();
					}
				}
			}
			
			int noOfTriggers = triggeredOnTweenStart.Length;
		
			for(int i = 0; i < noOfTriggers; i++)
			{
				Triggerable trigger = triggeredOnTweenStart[i];
				// A trigger with a delay above the minimum takes a pool slot; all others fire now.
				if(trigger.buttonDelay > delayMinimum){
					SpecialInvoke(i , true , trigger.buttonDelay);
				}else{
					FireStartTrigger(i);
				}
			}
        }
	}

    void FireOnTweenEnd()
    {
        if(IsListeningDirection())
        {
			if(tweenFinishSound)
			{
				if ( playFinishSoundOnSkip || !tweener.wasSkipped ) 
				{
					if(tweenFinishSoundDelay > delayMinimum)
					{
						Invoke( "PlayFinishTweenSound" , tweenFinishSoundDelay);
					}
					else
					{
						PlayFinishTweenSound();
					}
				}
			}
			
			int noOfTriggers = triggeredOnTweenEnd.Length;
		
			for(int i = 0; i < noOfTriggers; i++)
			{
				Triggerable trigger = triggeredOnTweenEnd[i];
				if(trigger.buttonDelay > delayMinimum)
				{
					SpecialInvoke(i , false , trigger.buttonDelay);
				}
				else
				{
					FireEndTrigger(i);
				}
			}
        }
    }

	void PlayStartTweenSound()
	{
		NGUITools.PlaySound(tweenStartSound);
	}
	
	void PlayFinishTweenSound()
	{
		NGUITools.PlaySound(tweenFinishSound);
	}
	
	void FireStartTrigger(int triggerIndex)
	{
        if(triggeredOnTweenStart[triggerIndex].button != null)
        {
			triggeredOnTweenStart[triggerIndex].button.SendMessage("OnClick");
		}
	}
	
	void FireEndTrigger(int triggerIndex)
	{
		if(triggeredOnTweenEnd[triggerIndex].button != null)
        {
			triggeredOnTweenEnd[triggerIndex].button.SendMessage("OnClick");
		}
	}

	/// <summary>
	/// Takes the first free slot, stores the trigger in it and schedules that slot's
	/// InvokeTrigger_N. If all five slots are waiting, nothing is scheduled and this trigger never
	/// fires.
	/// </summary>
	void SpecialInvoke(int triggerIndex , bool useStartTriggers , float timeDelay)
	{
		for(int i = 0; i < 	maxDelays; ++i)
		{
			if(delayedTriggers[i].IsFree())
			{
				delayedTriggers[i].Set(triggerIndex , useStartTriggers);
				// For example, slot 2 builds "InvokeTrigger_2", which Invoke finds by name on this
				// component.
				string command = "InvokeTrigger_" + i;
				Invoke(command, timeDelay);
				break;
			}
		}
	}
	
	void InvokeTrigger_0()
	{
		InvokeTrigger(0);
	}
	
	void InvokeTrigger_1()
	{
		InvokeTrigger(1);
	}
	
	void InvokeTrigger_2()
	{
		InvokeTrigger(2);
	}
	
	void InvokeTrigger_3()
	{
		InvokeTrigger(3);
	}
	
	void InvokeTrigger_4()
	{
		InvokeTrigger(4);
	}
	
	/// <summary>
	/// Get frees the slot before the trigger fires, so an OnClick that schedules another delayed
	/// trigger can reuse the same slot.
	/// </summary>
	void InvokeTrigger(int index)
	{
		bool startTrigger;
		int triggerIndex;
		delayedTriggers[index].Get(out triggerIndex , out startTrigger);
		
		if(startTrigger)
		{
			FireStartTrigger(triggerIndex);
		}
		else 
		{
			FireEndTrigger(triggerIndex);	
		}
	}
	
	/// <summary>
	/// One pending delayed trigger: its index and whether it belongs to the start or end list. The
	/// slot counts as taken from Set until Get.
	/// </summary>
	class Delays
	{
		private bool isWaiting;
		private int mTriggerIndex;
		private bool mStartTriggers;
		
		public bool IsFree()
		{
			return !isWaiting;
		}
		
		public void Set(int triggerIndex , bool startTriggers)
		{
			isWaiting = true;
			mTriggerIndex = triggerIndex;
			mStartTriggers = startTriggers;
		}
		
		public void Get(out int triggerIndex , out bool startTriggers)
		{
			triggerIndex = mTriggerIndex;
			startTriggers = mStartTriggers;
			isWaiting = false;
		}
	}

    /// <summary>
    /// True when firingDirection is Both or matches the tween's current direction. For example,
    /// Reverse with amountPerDelta -0.5 gives true and with +0.5 gives false. For end firings this
    /// is the direction at the moment the tweener turned off.
    /// </summary>
    bool IsListeningDirection()
    {
        bool forward = (tweener.amountPerDelta > 0.0f);
        bool forwardDone = (forward && firingDirection == Direction.Forward);
        bool reverseDone = (!forward && firingDirection == Direction.Reverse);
        bool both = firingDirection == Direction.Both;

        return both || forwardDone || reverseDone;
    }
}
