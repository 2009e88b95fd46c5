/*
 * Plays the NGUI tweeners on a target when clicked, after a FrontendDelayTrigger delay, and can
 * deactivate the target once they finish. OnClick sets the delay and Update fires it; OnDisable
 * fires a pending one at once so the click is not lost. Play gathers the tweeners into mTweens,
 * and Update then watches them and, after disableWhenFinishedDelay, deactivates the target and
 * clears mTweens.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Frontend/NT Button Tween")]
public class FrontendNTButtonTween : MonoBehaviour {
	
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay = false;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
	
	public FrontendDelayTrigger disableWhenFinishedDelay = new FrontendDelayTrigger();
	
	public bool includeChildren = false;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	
	private UITweener[] mTweens;
	
	public FrontendDelayTrigger delay = new FrontendDelayTrigger();
	
	void Start () {
		if (tweenTarget == null)
		{
			tweenTarget = this.gameObject;
		}
	}

	void OnClick() {
		delay.Set();
	}

	void OnDisable() {
		if(delay.IsSet()) {
			Trigger();
		}
	}

	private void Trigger() {
		delay.Reset();

		if (enabled)
			Play(true);
	}

	void Update () {
		if(delay.IsTriggered()) {
			Trigger();
		}

		// Finished means every collected tweener is disabled, including tweeners outside
		// tweenGroup; the target is deactivated only if all of them ended in the direction named
		// by disableWhenFinished.
		if (disableWhenFinished != AnimationOrTween.DisableCondition.DoNotDisable && mTweens != null) {
			bool allFinished = true;
			bool properDirection = true;
			for (int i = 0, cnt = mTweens.Length; i < cnt; ++i)
			{
				UITweener tw = mTweens[i];
				if (tw.enabled) {
					allFinished = false;
					break;
				}
				else if (tw.direction != (AnimationOrTween.Direction)disableWhenFinished)
				{
					properDirection = false;
				}
			}
			if (allFinished)
			{
				disableWhenFinishedDelay.Set();

				if(disableWhenFinishedDelay.IsTriggered()) {
					disableWhenFinishedDelay.Reset();

					if (properDirection) NGUITools.SetActive(tweenTarget, false);
					// Clearing mTweens stops this check until the next Play.
					mTweens = null;
				}
			}
		}
	}

	public void Play (bool forward)
	{
		GameObject go = (tweenTarget == null) ? this.gameObject : tweenTarget;
		
		if (!NGUITools.GetActive(go))
		{
			// An inactive target is left unplayed unless ifDisabledOnPlay is EnableThenPlay.
			if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}

		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();

		if (mTweens.Length == 0)
		{
			// With no tweeners there is nothing to wait for, so the target is deactivated at once.
			if (disableWhenFinished != AnimationOrTween.DisableCondition.DoNotDisable)
			{
				NGUITools.SetActive(tweenTarget, false);
			}
		}
		else
		{
			bool activated = false;
			// Reverse inverts the requested direction, so Play(true) then plays backwards.
			if (playDirection == AnimationOrTween.Direction.Reverse)
				forward = !forward;
			
			for (int i = 0, imax = mTweens.Length; i < imax; ++i)
			{
				UITweener tw = mTweens[i];
				
				if (tw.tweenGroup == tweenGroup)
				{
					if (!activated && !NGUITools.GetActive(go))
					{
						activated = true;
						NGUITools.SetActive(go, true);
					}
					
					if (playDirection == AnimationOrTween.Direction.Toggle)
						tw.Toggle();
					else
						tw.Play(forward);

					if (resetOnPlay)
						tw.Reset();
				}
			}
		}
	}
}
