/*
 * Main HUD controller. It keeps the score label in step with ScoreManager events and, in campaign
 * levels, runs a coroutine that refreshes the countdown from the level's active timer. When the
 * player dies, or when the timer runs out, it enters cinematic mode; death then opens the revive
 * panel after a delay, and time-out sends a failure event to the FSM. Cinematic start and stop
 * hide and show the HUD through FSM events, but only after the star panel's intro has finished;
 * showing also raises OnHUDShow, which HUDWaveTitle listens to.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

[AddComponentMenu("HUD/HUD Update")]
public class HUDUpdates : MonoBehaviour
{
	
	public float UpdateFrequency = 1.0f;
	public GameObject m_waveResults;
	private int m_iHurryTime = 0;
	private bool m_bHurryUpTriggered = false;
	
	public GameObject hurryUpObj;
	public GameObject waveLabelObj;
	
	public UILabel		TimeLbl;
	public GameObject	TimeObject;
	public UILabel 		ScoreLabel;
	public GameObject	NextSectionButton;
	public UITweener[]  MainTimeRanOutTweener;
	
	public GameObject FailTimeOutObject;
	public GameObject FailDiedObject;
	public GameObject AttemptReviveObject;

	private HUDTimeDisplayModifier m_MainTimeDisplayModifier;
	private bool waveCleared;

    public GameObject hudPanel;
	/// <summary>
	/// The timer whose time-up event is subscribed; SetTimer and OnDestroy each release it, so only
	/// one timer holds the subscription.
	/// </summary>
	private TimeCounter currentTimer = null;
	private LevelTimeComponent timeComponent = null;

    public GameObject pauseButton;

	private void OnPlayerDied( CombatHealth playerHealth )
	{
        Singleton<CinematicMode>.Instance.SetCinematicMode(true, SingletonBehaviour<LevelManager>.Instance);
		// Cancelling first means repeated deaths leave a single pending ShowRevivePanel, two
		// seconds after the latest one.
		CancelInvoke("ShowRevivePanel");
		Invoke("ShowRevivePanel", 2);
	}
	
	private void ShowRevivePanel()
	{
		if(AttemptReviveObject != null)
		{
			AttemptReviveObject.SetActive(true);
			// The panel's countdown restarts every time the panel is shown.
			AttemptReviveObject.GetComponent<HUDRevivePanel>().ResetTimer();
		}
		
		
	}
	
	public void OnPlayerRejectRevive()
	{
	}

    public void SetTimer(LevelTimeComponent timeComponent)
    {
        // The old timer is released before switching, so OnTimeRanOut is not called by two timers.
        if (currentTimer != null)
        {
            currentTimer.UnregisterTimeUpDel(OnTimeRanOut);
        }

        // ActiveTimer can be null; then nothing is subscribed and UpdateHUD hides the time object.
        currentTimer = timeComponent.ActiveTimer;
		this.timeComponent = timeComponent;

        if (currentTimer != null)
        {
            currentTimer.RegisterTimeUpDel(OnTimeRanOut);
        }
    }

    private void OnTimeRanOut()
    {
        // Cinematic mode is entered before the FailTimeout event is sent to the FSM, when an FSM
        // is assigned.
        Singleton<CinematicMode>.Instance.SetCinematicMode(true, SingletonBehaviour<LevelManager>.Instance);

        if (fsm != null)
        {
            fsm.Fsm.Event("FailTimeout");
        }
    }

    private void DoSetScore(Challenge challenge)
    {
        SetScore(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);
    }

    private void SetScore(float newScore)
    {
        // The score is floored, then formatted with group separators: 12345.7 becomes "12,345",
        // with a culture-dependent separator.
        var scoreInt = Mathf.FloorToInt(newScore);
        ScoreLabel.text = string.Format("{0:n0}", scoreInt);
    }

    private IEnumerator UpdateHUD()
    {
        while (true)
        {
            // Update the timer
            if (TimeObject != null)
            {
                if (TimeLbl != null && currentTimer != null)
                {
                    if (TimeObject.activeSelf == false)
                    {
                        TimeObject.SetActive(true);
                    }

                    // Negative time is shown as 0, and "D2" pads to two digits, so 7.9 seconds
                    // shows "07"; the display modifier receives the unclamped seconds.
                    var secondsRemaining = Mathf.FloorToInt(currentTimer.GetTimeRemaining());
                    TimeLbl.text = Mathf.Max(secondsRemaining, 0).ToString("D2");

                    if (m_MainTimeDisplayModifier)
                    {
                        m_MainTimeDisplayModifier.SetTimeLeft(Mathf.FloorToInt(secondsRemaining));
                    }
                }
                else
                {
                    // Checked on every tick, so the time object hides whenever the label or the
                    // timer is missing.
                    TimeObject.SetActive(false);
                }
            }

            // Suspend the coroutine for a given time (or until the next frame depending on UpdateFrequency)
            yield return new WaitForSeconds(UpdateFrequency);
        }
    }

    void Awake()
    {
        PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        RegisterScoreManagerCallbacks();

        RegisterCinematicModeCallbacks();
        m_bHurryUpTriggered = true;
    }

    // Use this for initialization
    void Start()
    {
        SetScore(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);

        // The timer coroutine and time display run only in campaign levels; other level types only
        // update the score.
        if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Campaign)
        {
            StartCoroutine(UpdateHUD());

            m_MainTimeDisplayModifier = TimeLbl.GetComponent<HUDTimeDisplayModifier>();
            // SetTimer runs only when the level has an active timer; a level with TimeDisabled
            // then hides the time label's parent object.
            if( SingletonBehaviour<LevelManager>.Instance != null && SingletonBehaviour<LevelManager>.Instance.LevelTime != null && SingletonBehaviour<LevelManager>.Instance.LevelTime.ActiveTimer != null)
            {
                SetTimer(SingletonBehaviour<LevelManager>.Instance.LevelTime);
				
				if( timeComponent.TimeDisabled)
				{
					TimeLbl.transform.parent.gameObject.SetActive(false);	
				}
            }
        }
    }

    void OnDestroy()
    {
        PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        if (PlayerController.LocalPlayer != null)
        {
            UnregisterPlayerCallbacks(PlayerController.LocalPlayer);
        }

        UnregisterScoreManagerCallbacks();
        UnregisterCinematicModeCallbacks();

        // Releases the time-up subscription held on the current timer.
        if (currentTimer != null)
        {
            currentTimer.UnregisterTimeUpDel(OnTimeRanOut);
        }
    }
	
	public void updateResultsNode()
	{
        if (m_waveResults == null)
        {
            return;
        }

        // With no timer, both elapsed and remaining time are reported as 0.
        var elapsedGameplayTime = currentTimer != null ? currentTimer.GetElapsedTime() : 0.0f;
        var timeRemaining = currentTimer != null ? currentTimer.GetTimeRemaining() : 0.0f;
        var totalHitCount = SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount;
        // The multiplier is truncated to an int for the results panel.
        var currentMultiplier = (int)SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier;

        var resultsPanel = m_waveResults.GetComponent<waveResultsNode>();
        resultsPanel.updateData(elapsedGameplayTime, timeRemaining, totalHitCount, currentMultiplier);
	}

    public void EnableNextSectionButton()
    {
        if (NextSectionButton == null)
        {
            // An unassigned button raises an exception instead of being skipped silently.
            throw new Exception("Next section button is not hooked up in HUDUpdates");
        }

        NextSectionButton.SetActive(true);
    }

    private void HideHudPanel()
    {
        StartCoroutine(SetHudPanelVisibility(false));
    }

    private void ShowHudPanel()
    {
        StartCoroutine(SetHudPanelVisibility(true));
    }

    private IEnumerator SetHudPanelVisibility(bool makeVisible)
    {
        if (hudPanel == null)
        {
            yield break;
        }

        // Waits frame by frame while the star panel's intro is active, so the show and hide events
        // do not reach the FSM during the intro.
        var container = HUDServiceLocator.GetStarPanelContainer();
        while (container.IsIntroPanelActive())
            yield return new WaitForEndOfFrame();

        // OnHUDShow is raised only when showing, and only after the intro wait.
        if (makeVisible && OnHUDShow != null)
        {
            OnHUDShow();
        }

        if (fsm != null)
        {
            if (makeVisible)
            {
                // Showing maps to OnCinematicModeDeactivate and hiding to OnCinematicModeActivate.
                fsm.Fsm.Event("OnCinematicModeDeactivate");
            }
            else
            {
                fsm.Fsm.Event("OnCinematicModeActivate");
            }
        }
    }

    #region Callback registration

    void RegisterScoreManagerCallbacks()
    {
        SingletonBehaviour<ScoreManager>.Instance.ScoreAdded += SetScore;
        SingletonBehaviour<ScoreManager>.Instance.ScoreReset += SetScore;
    }

    void UnregisterScoreManagerCallbacks()
    {
        // ScoreManager may already be destroyed at teardown, so there is nothing to unsubscribe
        // from.
        if (SingletonBehaviour<ScoreManager>.Instance == null)
        {
            return;
        }

        SingletonBehaviour<ScoreManager>.Instance.ScoreAdded -= SetScore;
        SingletonBehaviour<ScoreManager>.Instance.ScoreReset -= SetScore;
    }

    void RegisterPlayerCallbacks(PlayerController player)
    {
        var health = player.GetOrCreateComponent<CombatHealth>();
        health.Died += OnPlayerDied;
    }

    void UnregisterPlayerCallbacks(PlayerController player)
    {
        var health = player.GetOrCreateComponent<CombatHealth>();
        health.Died -= OnPlayerDied;
    }

    void RegisterCinematicModeCallbacks()
    {
        Singleton<CinematicMode>.Instance.StartCinematicMode += HideHudPanel;
        Singleton<CinematicMode>.Instance.StopCinematicMode += ShowHudPanel;
    }

    void UnregisterCinematicModeCallbacks()
    {
        if (Singleton<CinematicMode>.Instance == null)
        {
            return;
        }

        Singleton<CinematicMode>.Instance.StartCinematicMode -= HideHudPanel;
        Singleton<CinematicMode>.Instance.StopCinematicMode -= ShowHudPanel;
    }
    #endregion

	/// <summary>
	/// Optional; every event sent to it first checks it for null.
	/// </summary>
	public PlayMakerFSM fsm;
	public delegate void OnHUDShowDel();
	public OnHUDShowDel OnHUDShow;
}
