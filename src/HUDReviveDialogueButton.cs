/*
 * Yes/No button on the revive prompt. No hands rejection to the parent HUDRevivePanel. Yes prices
 * the next revive from the count already applied and tries to spend gold. If paid, it revives the
 * tagged player through LevelManager. If not, it shows the gold failure panel, pauses the parent
 * countdown and hides the prompt. Start must find "UI Root(Clone)" with HUDUpdates and
 * HUDPrefabSpawner, or the cached references stay null.
 */
using UnityEngine;

public class HUDReviveDialogueButton : MonoBehaviour
{
    public enum AcceptStatus
    {
        Yes,
        No
    }
    public AcceptStatus buttonResponse;
	public FrontendDelayTrigger delay = new FrontendDelayTrigger(); 
	public PlayMakerFSM fsm;
	public UITweener goldPurchaseFailureOptions;

	private CustomisationPlayer player;
	private CustomisationMapData mData;
	private HUDUpdates myManager;
	private HUDPrefabSpawner prefabSpawner;

	private UITweener parentTweener;
	private HUDRevivePanel parentPanel;
	private TweenPosition parentPositionTween;
	private UIButtonTween reverseTween;
	private GameObject igpButton;
	private GameObject igpPanel;
	private GameObject goldPanel;

	private float panelStarted;

	private bool hasPanelStarted;
	private bool hasIGPFinished;
	private bool hasFailureTriggered;
	private bool hasTriggered;
	
	private int lastGold;

    private EndlessAnalyticsSubmitter analyticsSubmitter;

	// Use this for initialization
	void Start ()
	{
		GameObject UIRoot = GameObject.Find ("UI Root(Clone)");
		if(UIRoot != null)
		{
			myManager = UIRoot.GetComponent<HUDUpdates>();
			prefabSpawner = UIRoot.GetComponent<HUDPrefabSpawner>();
			if(myManager == null || prefabSpawner == null)
			{
				return;
			}
		}
		else
		{
			return;
		}
		
		player = CustomisationPlayer.GetPersistentInstance();
		mData = CustomisationMapData.GetPersistentInstance();
		
		igpButton = prefabSpawner.menuBar.GetComponent<FrontendBarTweenerContainer>().igpButton;
        igpPanel = prefabSpawner.menuBar.GetComponent<FrontendBarTweenerContainer>().purchasePanel;
        goldPanel = prefabSpawner.menuBar.GetComponent<FrontendBarTweenerContainer>().goldFailureTweener;
		
        // The button must be a direct child of a HUDRevivePanel; RejectRevive and the failure path
        // both use this reference.
        parentPanel = transform.parent.gameObject.GetComponent<HUDRevivePanel>();
		
		panelStarted = Time.realtimeSinceStartup;
		hasPanelStarted = true;
		
		delay.Reset ();
	}

	void Update()
	{
		// Hides the menu bar's IGP button on every frame while this button exists, even if
		// something else turns it back on.
		if(igpButton != null)
		{
            if(igpButton.activeSelf)
            {
                igpButton.SetActive(false);
            }
		}
		
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}

	void OnClick()
	{
		// The delay is armed before the response is handled; Trigger only resets it, so this does
		// not run the click logic again.
		delay.Set();
		if(buttonResponse == AcceptStatus.No)
		{
			RejectRevive();
			
			return;
		}
		else if(buttonResponse == AcceptStatus.Yes)
		{					
			// The price depends on how many revives this level has already applied, so each
			// further revive can cost a different amount.
			int revivesPurchased = SingletonBehaviour<LevelManager>.Instance.NumRevivesApplied;
			
			string itemId = "-1";
			int price = mData.GetRevivePrice(revivesPurchased, out itemId);
			
			bool paid = player.AttemptPurchase(price, false, false);
			
			if(paid)
			{
				bool isSuccess = false;
				
				// The player is found by the "Player" tag. With no such object, the revive is
				// rejected through the parent panel and reported as a failure.
				GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
				if(playerObject != null)
				{
					PlayerController controller = playerObject.GetComponent<PlayerController>();
                    controller.Revive();
					
					// LevelManager is told after the controller revives; this is the count
					// RefreshDisplay and the next price lookup read.
					SingletonBehaviour<LevelManager>.Instance.ApplyRevive();
					
					hasPanelStarted = false;
					isSuccess = true;

                    if(fsm != null) fsm.Fsm.Event("TriggerReviveSuccess");
				}
				else
				{
					RejectRevive();
					isSuccess = false;
				}

                // Endless levels also report the revive result to an EndlessAnalyticsSubmitter,
                // found once and then cached.
                if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless)
                {
                    if (analyticsSubmitter == null)
                    {
                        analyticsSubmitter = FindObjectOfType(typeof(EndlessAnalyticsSubmitter)) as EndlessAnalyticsSubmitter;
                    }

                    if (analyticsSubmitter != null)
                    {
                        analyticsSubmitter.OnReviveResult(isSuccess);
                    }
                }
				
				// Submitted whenever gold was taken, whether or not a player object was found,
				// using the item id and price from GetRevivePrice.
				AnalyticsSubmitter.Instance.SubmitAnyPurchase(AnalyticsSubmitter.PurchaseStatType.Supply_Revive, itemId, 1, false, price, AnalyticsAttributes.PurchaseOriginType.OriginType.IGM, false);
			}
			else
			{
				FrontendGoldFailurePanel.Display ();
				hasFailureTriggered = true;
				// The parent's countdown stops while the gold failure panel is shown, and the
				// prompt itself is deactivated.
				parentPanel.PauseCountdown = true;

                parentPanel.gameObject.SetActive(false);
			}
			
			return;
		}
	}

	void Trigger()
	{
		delay.Reset ();
	}

	void RejectRevive()
	{
		hasPanelStarted = false;

		parentPanel.RejectRevive();
		
		return;
	}
	
	/// <summary>
	/// Matches the (string, bool, string) signature of IAPPurchaser's PurchaseRequestComplete; it
	/// only records that the purchase flow finished.
	/// </summary>
	void UnpauseCountdown(string itemId, bool success, string extraInfo)
	{
		hasIGPFinished = true;
		
		return;
	}
	
	/// <summary>
	/// Tween-callback form; it only clears the failure flag.
	/// </summary>
	void UnpauseCountdown(UITweener tween)
	{
		hasFailureTriggered = false;
		
		return;
	}

	void UnpauseCountdown()
	{
		hasIGPFinished = false;
		hasFailureTriggered = false;
	}

	void OnDestroy()
	{
	}
}
