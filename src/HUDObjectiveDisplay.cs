/*
 * Drives the end-of-level objective panel. FirePanel fills the score labels and the challenge
 * rows, starts the title particle effects and starts the tween chain that begins at firstTween.
 * After that, Update polls starParentTween. Once that tween has finished, Update asks each of the
 * first starCount stars in pointStars to advance. It rebuilds the challenge rows on every frame
 * except those where one of those stars is still working. Skip fast-forwards the chain and sets
 * IsSkipping, which the stars read so they jump to completion. DeactivatePanel hides the panel,
 * zeroes the star count, calls OnPanelDeactivate and may submit a score-screen analytics event.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDObjectiveDisplay : MonoBehaviour
{
	public GameObject objectiveDisplayPanel = null;
	public GameObject objectiveCollider = null;
	public ParticleSystem[] titleEffects;
	public UILabel[] SubObjectiveNameLabel;
	public UILabel[] SubObjectiveCompletedLabel;
	public UISprite[] SubObjectiveTicks;
	
	/// <summary>
	/// Number of row slots to fill. The name label, reward label and tick arrays are indexed from 0
	/// to NumSubobjectives - 1, so each array must hold at least this many entries.
	/// </summary>
	public int NumSubobjectives = 3;

	public HUDTriggerTween starParentTween;
	public HUDObjectiveStar[] pointStars;

	public GameObject InitialScoreObject;
	public GameObject FinalScoreObject;

	public HUDTriggerTween recordParentTween = null;
	public UITweener recordTween = null;


	public HUDTriggerTween firstTween = null;

	private int district;
	private int tower;
	private int floor;

	/// <summary>
	/// Set from the report card's star count in FirePanel and zeroed in DeactivatePanel. Update
	/// indexes pointStars with it, so it must not exceed pointStars.Length.
	/// </summary>
	private int numStarsToTrigger;
	private bool isNewRecord = false;

	private FrontendReportCard eolData;

	public delegate void OnPanelDeactivateDel();
	public OnPanelDeactivateDel OnPanelDeactivate = null;

	private bool hasActivated = false;
	private bool hasDeactivated = false;

	private List<Challenge> mySubobjectives = null;
	public bool IsSkipping { get; private set; }

	/// <summary>
	/// Realtime stamp taken in FirePanel. DeactivatePanel subtracts it from the current realtime to
	/// report how long the screen was viewed.
	/// </summary>
	private float DisplayStartedTime;

    /// <summary>
    /// The optional tag name of the outro cinematic object to check for (if it exists)
    /// </summary>
    public string CinematicObjectTag = "OutroCinematic";

	void Start()
	{
		SingletonBehaviour<ObjectiveManager>.Instance.RegisterOutroDisplay( this );
	}

	void Update()
	{
		// Once the record parent chain has finished and the level set a new high score, the record
		// tween is enabled, and it is enabled again on every later frame.
		if( recordParentTween.IsFinished() && isNewRecord == true )
		{
			recordTween.enabled = true;
		}

		if( starParentTween.IsFinished() == true )
		{
			// IsStarWorkDone both advances a star and reports whether it is done, so the stars run
			// one after another. The loop returns at the first unfinished star, and later stars
			// are not polled that frame. For example, with a star count of 2, star 1 is first
			// polled on the frame after star 0 returns true.
			for( int i = 0; i < numStarsToTrigger; ++i )
			{
				HUDObjectiveStar star = pointStars[i];
				if( star.IsStarWorkDone( IsSkipping ) == false )
				{
					return;
				}
			}
		}

		// Reached while the star tween is still running, or once every triggered star is done. The
		// rows are rebuilt from the stored list on each such frame.
		if( mySubobjectives != null )
		{
			RefreshSubobjectives( mySubobjectives );
		}
	}

	/// <summary>
	/// Called when [panel deactivate].
	/// </summary>
	public void DeactivatePanel()
	{
        objectiveDisplayPanel.SetActive(false);
        objectiveCollider.SetActive(false);

		// With the count at zero, Update no longer polls any stars once the panel is hidden.
		numStarsToTrigger = 0;

		hasDeactivated = true;

		if( OnPanelDeactivate != null )
			OnPanelDeactivate();


        if (AnalyticsSubmitter.StartTutorialActive)
        {
            // If FirePanel never ran, the start stamp is 0, so the reported time is the whole time
            // since startup.
            float timeViewed = Time.realtimeSinceStartup - DisplayStartedTime;
            AnalyticsSubmitter.Instance.Submit(new SkipScreenAnalyticsEvent("Score_Screen",
                                                                new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                                                                new AnalyticsAttributes.WasSkipped(IsSkipping),
                                                                new AnalyticsAttributes.TimeViewed(System.TimeSpan.FromSeconds(timeViewed))));
            AnalyticsSubmitter.Instance.CheckTutorialComplete();
        }
	}

	public void RefreshSubobjectives( List<Challenge> subObjectives )
	{
		if( subObjectives == null )
			return;

		for( int i = 0; i < NumSubobjectives; ++i )
		{
			// Slots past the end of the list are hidden so no stale text is left showing. An
			// uncompleted challenge shows "0" and no tick, while a completed one shows its reward,
			// so 50 becomes "+ 50".
			if( i < subObjectives.Count )
			{
				Challenge subObjective = subObjectives[i];
				SubObjectiveNameLabel[i].text = subObjective.Description.ToUpper();
				SubObjectiveNameLabel[i].MarkAsChanged();
				SubObjectiveNameLabel[i].gameObject.SetActive(true);
				SubObjectiveCompletedLabel[i].text = ( subObjective.Completed ? FormatReward( subObjective.reward.rewardValue ) : "0" );
				SubObjectiveCompletedLabel[i].MarkAsChanged();
				SubObjectiveCompletedLabel[i].gameObject.SetActive(true);
				SubObjectiveTicks[i].gameObject.SetActive(subObjective.Completed);
			}
			else
			{
				SubObjectiveNameLabel[i].gameObject.SetActive(false);
				SubObjectiveCompletedLabel[i].gameObject.SetActive(false);
				SubObjectiveTicks[i].gameObject.SetActive(false);
			}
		}
	}

	public void FirePanel( List<Challenge> subObjectives, int _district, int _tower, int _floor, FrontendReportCard _eolData )
	{
		// With no panel assigned, nothing is stored and no state is changed.
		if( objectiveDisplayPanel == null )
			return;

		DisplayStartedTime = Time.realtimeSinceStartup;
		
		mySubobjectives = subObjectives;
		hasActivated = true;
		eolData = _eolData;
		district = _district;
		tower = _tower;
		floor = _floor;
		objectiveDisplayPanel.SetActive( true );
		
        objectiveCollider.SetActive( true );

		RefreshSubobjectives( subObjectives );

		// The initial label shows the floored current score. The final label adds this level's
		// objective rewards, so a score of 1234.7 with rewards of 300 shows "1234" and "1534".
		Transform initialScoreLbl = InitialScoreObject.transform.FindChild( "Label_SCORE" );
		if( initialScoreLbl != null )
		{
			UILabel initialScoreLbl_Cmp = initialScoreLbl.gameObject.GetComponent< UILabel >();
			initialScoreLbl_Cmp.text = Mathf.FloorToInt( SingletonBehaviour< ScoreManager >.Instance.CurrentScore ).ToString();
			initialScoreLbl_Cmp.MarkAsChanged();
			InitialScoreObject.SetActive( true );
		}

		Transform finalScoreLbl = FinalScoreObject.transform.FindChild( "Label_SCORE" );
		if( finalScoreLbl != null )
		{
			UILabel finalScoreLbl_Cmp = finalScoreLbl.gameObject.GetComponent< UILabel >();
			finalScoreLbl_Cmp.text = ( Mathf.FloorToInt( SingletonBehaviour< ScoreManager >.Instance.CurrentScore ) + SingletonBehaviour< ObjectiveManager >.Instance.GetThisLevelsRewards() ).ToString();
			finalScoreLbl_Cmp.MarkAsChanged();
			FinalScoreObject.SetActive( true );
		}

		// Must be set before Update next runs, so that Update drives the right number of stars.
		numStarsToTrigger = _eolData.starCount;

		foreach( ParticleSystem effect in titleEffects )
		{
			if( effect )
			{
				if ( NGUITools.GetActive(effect.gameObject) == false ) 
				{
					NGUITools.SetActive(effect.gameObject, true);
				}

				if( effect.isPlaying == false ) 
				{
					effect.Play();
				}
			}
		}

		isNewRecord = eolData.isNewHighScore;

		if( firstTween != null )
			firstTween.StartTween();
	}

	public bool IsPanelActive()
	{
		if( objectiveDisplayPanel == null )
			return false;

		return objectiveDisplayPanel.activeSelf;
	}

	private string FormatReward( int rewardAmount )
	{
		return "+ " + rewardAmount.ToString();
	}

	/// <summary>
	/// IsFinished on the first link also waits for every link after it through nextTween, so this
	/// covers the whole chain.
	/// </summary>
	public bool AreTweenersFinished()
	{
		return firstTween.IsFinished();
	}

	public void Skip()
	{
		firstTween.SkipToEnd();
		// Set after the chain is skipped, so the stars fill instantly on their next poll. Nothing
		// in this class clears it.
		IsSkipping = true;
	}

}
