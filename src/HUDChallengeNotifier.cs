/*
 * Plays the notifier tweeners in response to challenge events from ChallengeMgr. When a completed
 * challenge forces the level to end, LevelManager is told the level is complete before the tweener
 * is toggled. Failed and missed challenges produce nothing. Each tweener's finish event calls that
 * tweener's Trigger. OnDestroy removes both the challenge handlers and these finish hooks.
 */
using UnityEngine;

public class HUDChallengeNotifier : TweenerNotifier {
	
    bool debug;
    
	// Use this for initialization
	void Start () {
        SingletonBehaviour<ChallengeMgr>.Instance.OnComplete += OnChallengeComplete;
        SingletonBehaviour<ChallengeMgr>.Instance.OnPartialComplete += OnChallengePartialComplete;
        SingletonBehaviour<ChallengeMgr>.Instance.OnFail += OnChallengeFail;
        SingletonBehaviour<ChallengeMgr>.Instance.OnMiss += OnChallengeMiss;
        foreach(ChallengeTweener ct in tweeners)
        {
            // Only tweeners already in the list when Start runs get this hook.
            EventDelegate.Add(ct.tweener.onFinished, ct.Trigger);
        }
	}
    
    private void OnChallengeComplete(Challenge challenge)
    {
        if(challenge.ForcesLevelEnd)
        {
            SingletonBehaviour<LevelManager>.Instance.LevelComplete();
        }
        ToggleFirstTweener(challenge);
    }
    
    private void OnChallengePartialComplete(Challenge challenge)
    {
        // Survive challenges and inactive challenges show nothing on partial completion.
        if(challenge.type != Challenge.ChallengeType.Survive && SingletonBehaviour<ChallengeMgr>.Instance.IsActiveChallenge(challenge))
        {
            ToggleFirstTweener(challenge);
        }
    }
    
    private void OnChallengeFail(Challenge challenge)
    {
    }
    
    private void OnChallengeMiss(Challenge challenge)
    {
    }

    private void OnDestroy()
    {
        // Events are detached only when a manager instance still exists.
        if(SingletonBehaviour<ChallengeMgr>.Instance != null)
        {
            SingletonBehaviour<ChallengeMgr>.Instance.OnComplete -= OnChallengeComplete;
            SingletonBehaviour<ChallengeMgr>.Instance.OnPartialComplete -= OnChallengePartialComplete;
            SingletonBehaviour<ChallengeMgr>.Instance.OnFail -= OnChallengeFail;
            SingletonBehaviour<ChallengeMgr>.Instance.OnMiss -= OnChallengeMiss;
        }
        foreach(ChallengeTweener ct in tweeners)
        {
            EventDelegate.Remove(ct.tweener.onFinished, ct.Trigger);
        }
    }
}
