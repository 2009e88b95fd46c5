using UnityEngine;
using System;

public class HUDObjectiveNotifier : TweenerNotifier 
{
	void Start()
	{
		// Subscribed in Start, so ObjectiveManager.Instance must already exist at that point.
		ObjectiveManager.Instance.OnObjectiveProgress += OnObjectiveUpdate;
		
		foreach(ChallengeTweener tween in tweeners)
		{
			EventDelegate.Add(tween.tweener.onFinished, tween.Trigger);
		}
	}
	
	void OnObjectiveUpdate (Challenge challenge)
	{
		// Survive challenges are reported only once completed. Progress on every other challenge
		// type fires the first tweener straight away.
		if(challenge.type != Challenge.ChallengeType.Survive || (challenge.type == Challenge.ChallengeType.Survive && challenge.Completed))
		{
			ToggleFirstTweener(challenge);
		}
	}
	
	void OnDestroy()
	{
		if(ObjectiveManager.Instance != null)
		{
			ObjectiveManager.Instance.OnObjectiveProgress -= OnObjectiveUpdate;
		}
		
		foreach(ChallengeTweener tween in tweeners)
		{
			EventDelegate.Remove(tween.tweener.onFinished, tween.Trigger);
		}
	}
}
