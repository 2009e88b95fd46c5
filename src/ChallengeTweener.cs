/*
 * Drives one challenge popup. TweenerNotifier assigns a challenge with SetChallenge, shows the
 * panel with TryToggleIn, and calls TryToggleOut once WaitDelay has passed since finishedTime.
 * Trigger stamps finishedTime. If the panel is hidden, Trigger also deactivates it and drops the
 * challenge, which frees the slot for another challenge.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChallengeTweener
{
    public TweenPosition tweener;
    public float WaitDelay;

    [HideInInspector]
    public Challenge challenge;

    [HideInInspector]
    public float finishedTime;

    [HideInInspector]
    public bool onScreen;

    public HUDProgressBar progressBar;

    public UILabel titleLabel;

    /// <summary>
    /// This overload takes a UITweener so it can be used where a tween is passed in; the tween
    /// itself is ignored.
    /// </summary>
    public void Trigger( UITweener tween )
	{
		Trigger();
	}

    public void Trigger()
    {
        finishedTime = Time.realtimeSinceStartup;

        // When a tweener is hidden, delete the challenge 
        // because we don't need it anymore.
        if( !onScreen )
        {
            tweener.gameObject.SetActive( false );
            challenge = null;
        }
    }

    public void TryToggleIn()
    {
        if( !onScreen )
        {
            tweener.gameObject.SetActive( true );
            tweener.Toggle();
            onScreen = true;
        }

        finishedTime = Time.realtimeSinceStartup;

        // Refresh label information after
        // the challenge is selected.
        RefreshDisplay();
    }

    public void TryToggleOut()
    {
        tweener.Toggle();
        onScreen = false;
        finishedTime = Time.realtimeSinceStartup;
    }

    public void SetChallenge( Challenge c )
    {
        challenge = c;
        progressBar.SetChallenge( c );
        RefreshDisplay();
    }

    void RefreshDisplay()
    {
        SetTitleText();
    }

    void SetTitleText()
    {
        if( challenge != null )
        {
            titleLabel.text = challenge.Description.ToUpper();
        }
    }
}
