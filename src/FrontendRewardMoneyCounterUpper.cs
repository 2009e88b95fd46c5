/*
 * Counts a reward subtotal up from zero on a child label, frame by frame, then passes control to
 * the next chained elements. A click or a tweener callback runs StartTrigger, which asks the
 * mediator for the target and for an optional second stage: an extra action, an extra count
 * target, or both. Update then steps the IntLerper and writes each value it produces. When the
 * count finishes, Update either runs the second stage or calls Finalise. Finalise stops the
 * looping sound, raises "MoneyFinished" on the FSM, toggles the chained elements and tells the
 * mediator that counting is over. The mediator is fetched in Start, so StartTrigger relies on
 * Start having run first.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Reward Money Subtotal")]
public class FrontendRewardMoneyCounterUpper : MonoBehaviour 
{
	/// <summary>
	/// True while a second stage (extra action or extra count) is still owed after the first count
	/// finishes; cleared once that stage has been started.
	/// </summary>
	private bool isMoreToDo = false;
	private bool isExtraCount = false;
	/// <summary>
	/// Target of the second count, which starts from the value the first count ended on.
	/// </summary>
	private int extraCountTarget;
	
	private System.Action extraAction = null;
	
	public IntLerper moneyLerper;
	
	public FrontendChainableAdapter 				nextChainedElement = null;
	/// <summary>
	/// These are only toggled when nextChainedElement is set; null entries are skipped.
	/// </summary>
	public FrontendChainableAdapter[]				auxillaryNextChainedElements = {};
	
	/// <summary>
	/// When a next element exists, the mediator hears of the finish only if this is set; with no
	/// next element it is told anyway.
	/// </summary>
	public bool										forceThisIsLastCounter = false;
	
	public FrontendRewardMediator.SubtotalType 		displayValue = FrontendRewardMediator.SubtotalType.ScoreMoney;
	
	public FrontendRewardMediator.WhatFinished		lastOfWhat = FrontendRewardMediator.WhatFinished.NotApplicable;

	public AudioClip moneyAddedLoopingSound = null;
	AudioSource loopingSource = null;

	private bool 									started = false;
	
	private FrontendRewardMediator					mediator = null;
	
	
	private void Start()
	{
		mediator = FrontendRewardMediator.GetFromCustomisationCentral();
	}
	
	private void			OnClick()
	{
		StartTrigger();
	}
	
	private void 			Finalise()
	{
		StopLoopingSound();

		if(fsm != null)
		{
			fsm.Fsm.Event(  "MoneyFinished"  );
		}

		if(nextChainedElement != null)
		{
			// Skip state is read once, so the main and auxiliary elements all get the same
			// treatment.
			bool skipSituation = mediator.IsSkipping();
			nextChainedElement.ToggleChainer();
			
			if(skipSituation)
			{
				nextChainedElement.ForceSkip();			
			}
			
			foreach(FrontendChainableAdapter currElement in this.auxillaryNextChainedElements)
			{
				if(currElement != null)
				{
					currElement.ToggleChainer();
					
					if(skipSituation)
					{
						currElement.ForceSkip();						
					}
				}
			}
			
			if(forceThisIsLastCounter)
			{
				mediator.OnMoneyCountingUpFinished(lastOfWhat);
			}
		}
		else
		{
			mediator.OnMoneyCountingUpFinished(lastOfWhat);
		}
	}
	
	public PlayMakerFSM fsm;

	private void 			Update()
	{
		// Nothing happens until StartTrigger has run. A second stage restarts the lerper, so it
		// keeps counting and this branch keeps running.
		if(started && moneyLerper.IsCounting())
		{
			if(mediator.IsSkipping())
			{
				// On skip, the lerper is moved to its end before this frame's step.
				moneyLerper.SkipToTheEnd();
			}
			
			int result;
			// A true result means the count reached its target; result carries the current value
			// in either case.
			if (moneyLerper.DoLerp(Time.deltaTime, out result))
			{
				if(isMoreToDo)
				{
					if(extraAction != null)
					{
						extraAction();						//do stuff that could have taken some time to arrive at a target value
					}
										
					if(isExtraCount)
					{
						// Example: first target 500, extraCountTarget 650. The count goes on from
						// 500 to 650, and because isMoreToDo is cleared below, the next finish
						// goes to Finalise.
						moneyLerper.StartLerp(result, extraCountTarget);
						SetDisplayValue(result, false);							//birds count up to their total bonus
					}
					else
					{
						Finalise();
						SetDisplayValue(result, true);							//no birds to do
					}
					
					isMoreToDo = false;
				}
				else
				{
					Finalise();
					SetDisplayValue(result, true);
				}
			}
			else
			{
				SetDisplayValue(result, false);
			}
		}
	}
	
	/// <summary>
	/// Finds the child "Label_STAT_CASHAMOUNT", activates it if needed and formats by displayValue.
	/// ScoreMoney gives the plain integer. TotalTime treats the value as milliseconds: 75042 gives
	/// "1:15.042", and 9005 gives "09.005" with no minutes part. Any other type uses group
	/// separators and, in static form, a colour-markup prefix.
	/// </summary>
	private void 			SetDisplayValue(int newValue, bool staticForm)
	{
		Transform cash = this.gameObject.transform.FindChild("Label_STAT_CASHAMOUNT");
		
		if( NGUITools.GetActive( cash.gameObject ) == false)
		{
			NGUITools.SetActive( cash.gameObject, true);
		}
		
		UILabel valueLabel = cash.gameObject.GetComponent<UILabel>();
		string stringValue = string.Empty;
			
		if(displayValue == FrontendRewardMediator.SubtotalType.ScoreMoney)
		{
			stringValue = newValue.ToString();
		}
		else if(displayValue == FrontendRewardMediator.SubtotalType.TotalTime)
		{
			System.TimeSpan time = new System.TimeSpan(0,0,0,0, newValue);								
			stringValue = (time.Minutes > 0 ? time.Minutes.ToString() + ":"  : string.Empty) + (time.Seconds < 10 ? "0" :  string.Empty) + time.Seconds.ToString() + "." + (time.Milliseconds < 100 ? ( time.Milliseconds < 10 ? "00" : "0" ) : string.Empty) + time.Milliseconds.ToString();
		}
		else
		{
			if(staticForm)
			{
				stringValue = "[FFFFFF]{[-]" + string.Format( "{0:n0}", newValue );						
			}
			else
			{
				stringValue = string.Format( "{0:n0}", newValue );						
			}
		}
		
		valueLabel.text = stringValue;
		valueLabel.MarkAsChanged();
	}
	
	/// <summary>
	/// Overload for tweener callbacks; the tweener argument is ignored.
	/// </summary>
	private void			StartTrigger(UITweener dontCare)
	{
		StartTrigger();
	}
	
	private void			StartTrigger()
	{
		// The started guard turns repeat clicks or callbacks into no-ops.
		if(!started)
		{
			int target;
			
			// this bit is where counters can expand their work IF they 
			// need to count up more than one stage
			mediator.GetWorkingValues(displayValue, out target, out isExtraCount, out extraCountTarget, out extraAction);
			
			isMoreToDo = (isExtraCount || extraAction != null);
			
			// Shows 0 at once, so the label doesn't keep an old value for the first frame.
			SetDisplayValue(0, false);
			moneyLerper.StartLerp(0, target);
			started = true;

			PlayLoopingSound();
		}
	}

	private void			PlayLoopingSound() 
	{
		loopingSource = FrontendUtils.PlayLoopingSound( moneyAddedLoopingSound );
	}

	private void			StopLoopingSound() 
	{
		FrontendUtils.StopLoopingSound( loopingSource );
	}
}
