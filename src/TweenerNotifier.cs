/*
 * Manages a set of challenge popups. Each frame it slides out any popup that has stayed on screen
 * longer than its WaitDelay. ToggleFirstTweener plays a sound and shows a challenge on the popup
 * already holding it; if no popup holds it, the first hidden, empty popup is used.
 */
using UnityEngine;		using System.Collections;

public class TweenerNotifier : MonoBehaviour
{
    public ChallengeTweener[] tweeners;

	public AudioClip	UpdateAudio;
	public AudioClip	CompleteAudio;

    void Update()
    {
        foreach( var tweener in tweeners )
        {
            if( tweener.onScreen && Time.realtimeSinceStartup - tweener.finishedTime > tweener.WaitDelay )
            {
                tweener.TryToggleOut();
            }
        }
    }

    public bool IsChallengeOnScreen( Challenge challenge )
    {
        foreach( var tweener in tweeners )
        {
            if( tweener.challenge == challenge )
            {
                return true;
            }
        }

        return false;
    }

    public void ToggleFirstTweener( Challenge challenge )
    {
		if( challenge.Completed )
		{
			NGUITools.PlaySound( CompleteAudio );
		}
		else
		{
			NGUITools.PlaySound( UpdateAudio );
		}

		foreach ( var tweener in tweeners )
        {
            if( tweener == null ) continue;

            // A popup that has been toggled out keeps its challenge until its Trigger runs, so
            // that popup is reused rather than a second one being shown.
            if( tweener.challenge == challenge ||
                ( tweener.challenge == null && 
                  !tweener.onScreen && !IsChallengeOnScreen( challenge ) ) )
            {
                tweener.SetChallenge( challenge );
				tweener.TryToggleIn();
				break;
            }
        }
    }
}
