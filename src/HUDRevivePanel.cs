/*
 * Timed revive prompt. Each time it is enabled, it loads the saved map and player data and shows
 * price and gold. It then starts a one-second repeating countdown. When the countdown reaches
 * panelTimeout, it rejects once through HUDUpdates, reports endless-mode analytics and sends
 * "TriggerReviveFailed" to the FSM. PauseCountdown stops the count without stopping the tick
 * sound. ResetTimer zeroes the count, which OnEnable does not do.
 */
using UnityEngine;

public class HUDRevivePanel : MonoBehaviour
{
	// ui
	public UIButton YesButton;
    public UIButton NoButton;
    public UILabel priceLabel;
    public UILabel currentGoldLabel;
    public UILabel timeRemainingLabel;
    public float panelTimeout;
    public AudioClip revivePanelCountdownAudio;
    public AudioClip revivePanelAppearAudio;

    // Main saved values used by all panels
	private CustomisationMapData mData;
	private CustomisationPlayer player;

    private int currentGold;
    private int numPurchased;
	private float panelStarted;
    public PlayMakerFSM fsm;
    private HUDUpdates myManager;
    private EndlessAnalyticsSubmitter analyticsSubmitter;

    bool hasTriggeredReject = false;

    public float panelCountdown
    {
        get;
        set;
    }

    public float audioVolume = 1.0f;
    public float audioPitch = 1.0f;

	public bool PauseCountdown
	{
		get;
		set;	
	}
	
	void OnEnable()
	{
	    mData = CustomisationMapData.GetPersistentInstance();
		player = CustomisationPlayer.GetPersistentInstance();
		
		RefreshDisplay();
				
		panelStarted = Time.realtimeSinceStartup;        
        GameObject UIRoot = GameObject.Find("UI Root(Clone)");
        // Assumes "UI Root(Clone)" exists when the panel is enabled; RejectRevive calls into the
        // HUDUpdates found here.
        myManager = UIRoot.GetComponent<HUDUpdates>();
        // The first tick comes one second after enabling and then every second; OnDisable cancels
        // it, so re-enabling starts a fresh schedule.
        InvokeRepeating("UpdateCountdown", 1, 1);
        
        PauseCountdown = false;

        NGUITools.PlaySound(revivePanelAppearAudio, audioVolume, audioPitch);

        fsm.Fsm.Event("TriggerReviveEnabled");
	}
	
	void Update()
	{
		// Gold is polled each frame, but labels are rebuilt only when the amount differs from the
		// last refresh.
		int newGold = player.GetCurrentGold();
		if(newGold != currentGold)
		{
			RefreshDisplay();
		}

        if( timeRemainingLabel != null )
            timeRemainingLabel.text = (panelTimeout - panelCountdown).ToString();

        // The flag makes the timeout reject only once, even though the countdown keeps rising.
        if (panelCountdown >= panelTimeout && !hasTriggeredReject)
        {
            hasTriggeredReject = true;
            RejectRevive();
        }
	}

    void UpdateCountdown()
    {
        if (!PauseCountdown)
        {
            panelCountdown += 1;
        }
        // The tick sound plays every second until a reject has been triggered, even while the
        // countdown is paused.
        if (!hasTriggeredReject)
        {
            NGUITools.PlaySound(revivePanelCountdownAudio, audioVolume, audioPitch);
        }
    }
    
    public void RejectRevive()
    {
        myManager.OnPlayerRejectRevive();

        if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
        {
            if (analyticsSubmitter == null)
            {
                analyticsSubmitter = FindObjectOfType(typeof(EndlessAnalyticsSubmitter)) as EndlessAnalyticsSubmitter;
            }

            if (analyticsSubmitter != null)
            {
                analyticsSubmitter.OnReviveResult(false);
            }
        }


        if(fsm != null) fsm.Fsm.Event("TriggerReviveFailed");
    }
	
	void RefreshDisplay()
	{
		// The price is read for the number of revives already applied, matching what the Yes
		// button will charge.
		numPurchased = SingletonBehaviour<LevelManager>.Instance.NumRevivesApplied;
		
		string itemId = "-1";
		int revivePrice = mData.GetRevivePrice(numPurchased, out itemId);
		
		currentGold = player.GetCurrentGold();
		
		// NGUI markup colours the symbol white and "[-]" returns to the label's previous colour
		// before the price digits.
		priceLabel.text = "[FFFFFF]^[-]" + revivePrice; //translate to gold symbol
		priceLabel.MarkAsChanged();
		
		if( currentGoldLabel != null )
		{
			currentGoldLabel.text = "[FFFFFF]^[-]" + currentGold;
			currentGoldLabel.MarkAsChanged();
		}
	}
	
	public void ResetTimer()
	{
        panelCountdown = 0f;
    }
	
	void OnDisable()
	{
        CancelInvoke("UpdateCountdown");
    }
}
