/*
 * Runs in-game popup messages. Configuration rows kept in eventSources are turned at Start into
 * condition/action pairs, plus chain actions keyed by a trigger string. Game code calls the
 * On...Entry/Complete hooks. Each hook first lets every condition update itself, then picks one
 * true event for that trigger point, shows its popup through the templates registered by
 * IGMGUIRoot, and saves condition state to PlayerPrefs. Button clicks come back through IGMButton
 * callbacks to DealWithResponse, which completes the action waiting for an answer. Only one
 * manager survives; it persists across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IGMManager : MonoBehaviour
{
	public List<InGameCharacter> allInGameCharacters = new List<InGameCharacter>();	
	public PreviewValues preview = new PreviewValues();

	/// <summary>
	/// Set by the first instance to Awake; any later instance destroys its own GameObject.
	/// </summary>
	static private bool OnlyOne = false;
	/// <summary>
	/// Cleared on level load and on destroy so the lookup is redone against the current scene.
	/// </summary>
	static private IGMManager cachedIGMManager = null;

	const string playerPrefKey = "IGM_SaveStr";
	
	/// <summary>
	/// Finds the object named InGameMessaging only while the cache is empty; if none exists, it
	/// returns null and tries again on the next call.
	/// </summary>
	public static IGMManager GetFromInGameMessaging()
	{
		if(cachedIGMManager == null)
		{			
			string goName = "InGameMessaging";
			GameObject sceneMngr = GameObject.Find(goName);
			if(sceneMngr)
			{
				cachedIGMManager = sceneMngr.GetComponent<IGMManager>();
			}		
		}
		return cachedIGMManager;
	}

	private static void ClearLookupCache()
	{
		cachedIGMManager = null;
	}
	
	#region Population Interface	
	/// <summary>
	/// One configuration row. It is serializable so rows added through AddIGMEvent are kept with
	/// the component.
	/// </summary>
	[System.Serializable]
	public class EventSrc
	{
		public string swrveID;
		public string conditionName;
		public int priority;
		public int frequency;
		public int downtime;
		public bool canFireMultiple;
		public string triggerPoint;
		public string actionName;
		public string characterID;
		public string copyText;
		public string itemReference;
		public string guiMenu; 
		public float goldDiscount;
		public float coinDiscount;
		public bool yesNoButtons;
		
		public EventSrc(string iSwrveID, string iConditionName, int iPriority, int iFrequency, int iDowntime, bool iCanFireMultiple, 
						string iTriggerPoint, string iActionName, string iCharacterID, string iCopyText, string iItemReference, string iGuiMenu, 
						float iGoldDiscount, float iCoinDiscount, bool iYesNoButtons)
		{
			swrveID = iSwrveID; 
			conditionName = iConditionName;
			priority = iPriority;
			frequency = iFrequency;
			downtime = iDowntime;
			canFireMultiple = iCanFireMultiple;
			triggerPoint = iTriggerPoint;
			actionName = iActionName;
			characterID = iCharacterID;
			copyText = iCopyText;
			itemReference = iItemReference;
			guiMenu = iGuiMenu;
			goldDiscount = iGoldDiscount;
			coinDiscount = iCoinDiscount;
			yesNoButtons = iYesNoButtons;
		}
	}
	[SerializeField]
	List<EventSrc> eventSources = new List<EventSrc>();
	
	/// <summary>
	/// Rows only become events in InitialiseEvents, which runs from Start, so repopulating after
	/// Start does not change the live events.
	/// </summary>
	public void BeginRepopulation()
	{
		eventSources.Clear();
	}
	
	public void AddIGMEvent(string swrveID, string conditionName, int priority, int frequency, int downtime, bool canFireMultiple, 
						string triggerPoint, string actionName, string characterID, string copyText, string itemReference, string guiMenu, 
						float goldDiscount, float coinDiscount, bool yesNoButtons)
	{
		// An empty ID falls back to the copy text. Each existing row with an equal ID, taken in
		// list order, appends an underscore, and later rows are compared with the lengthened ID.
		// For example, with rows "A" and "A_" already present, adding "A" becomes "A_" and then
		// "A__".
		if(swrveID == string.Empty)
		{
			swrveID = copyText;
		}

		foreach(EventSrc eachSRC in eventSources)
		{
			if(eachSRC.swrveID == swrveID)
			{
				swrveID += "_";
			}
		}

		eventSources.Add(new EventSrc(swrveID, conditionName, priority, frequency, downtime, canFireMultiple, triggerPoint,
										actionName, characterID, copyText, itemReference, guiMenu, goldDiscount, coinDiscount, yesNoButtons));
	}
	
	/// <summary>
	/// Left empty; rows are consumed later, in Start.
	/// </summary>
	public void EndRepopulation()
	{
	}

	#endregion


	List<IGMEvent> allEvents = new List<IGMEvent>();
	List<IGMChainEvent> allChainEvents = new List<IGMChainEvent>();
		
	/// <summary>
	/// Rows whose action factory returns null are dropped. The condition name "CHAIN" makes a chain
	/// event that has no condition and is fired by TriggerChainAction with a matching triggerPoint
	/// string. All other rows also need a non-null condition from the factory.
	/// </summary>
	void InitialiseEvents()
	{
		allEvents.Clear();		
		foreach(EventSrc eachSRC in eventSources)
		{
			IGMAction newAction = IGMAction.Factory(eachSRC.swrveID, eachSRC.actionName, eachSRC.characterID, 
													eachSRC.copyText, eachSRC.itemReference, eachSRC.guiMenu,
													eachSRC.goldDiscount, eachSRC.coinDiscount, eachSRC.yesNoButtons);
			if(newAction == null)
			{
				continue;
			}
			if(eachSRC.conditionName == "CHAIN")
			{
				allChainEvents.Add(new IGMChainEvent(eachSRC.triggerPoint, newAction));
				continue;
			}
			
			IGMCondition newCondition = IGMCondition.Factory(eachSRC.conditionName,
														eachSRC.priority, eachSRC.frequency, eachSRC.downtime, eachSRC.canFireMultiple, eachSRC.triggerPoint);
			if(newCondition == null)
			{
				continue;
			}
			allEvents.Add(new IGMEvent(newCondition, newAction));
		}				
	}	

	/// <summary>
	/// Marks the object DontDestroyOnLoad, so the flag plus the destroy keep one manager across
	/// scenes.
	/// </summary>
	void Awake()
	{
		if(OnlyOne)
		{
			Destroy(gameObject);
			return;
		}
		
		OnlyOne = true;
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		// Inspector preview values are replaced with the class defaults on start.
		preview = new PreviewValues();
		
		// Events must exist before Load, because Load matches each saved record against allEvents.
		InitialiseEvents();
		Load();
	}

	/// <summary>
	/// The manager survives the load, but the cached lookup is cleared so other callers search
	/// again.
	/// </summary>
	void OnLevelWasLoaded()
	{
		ClearLookupCache();
	}

	void OnDestroy()
	{
		ClearLookupCache();
	}
	
	public UIPanel choiceTemplate = null;
	public UIPanel okTemplate = null;
	/// <summary>
	/// Called by IGMGUIRoot. TriggerTemplate shows nothing until both the choice and OK templates
	/// are set.
	/// </summary>
	public void InitialiseTemplate(IGMPanel.ButtonsType buttonType, UIPanel uiPanel)
	{
		if(buttonType == IGMPanel.ButtonsType.YesNoChoice)
		{
			choiceTemplate = uiPanel;
		}
		else if(buttonType == IGMPanel.ButtonsType.OnlyOK)
		{
			okTemplate = uiPanel;
		}
	}

	IGMAction actionAwaitingResponse = null;
	IGMAction actionAwaitingTrigger = null;
	/// <summary>
	/// A chain action queued while a popup was open fires on the first frame with no panel enabled.
	/// Only one can wait; a later queue request overwrites it.
	/// </summary>
	void Update()
	{
		if(actionAwaitingTrigger != null && isIGMPanelEnabled == false)
		{
			TriggerAction(actionAwaitingTrigger);
			actionAwaitingTrigger = null;		
		}
	}
	
	/// <summary>
	/// Set through IGMPanel's OnEnable and OnDisable.
	/// </summary>
	bool isIGMPanelEnabled = false;	
	public void OnIGMPanelEnable()
	{
		isIGMPanelEnabled = true;	
	}
	public void OnIGMPanelDisable()
	{
		isIGMPanelEnabled = false;	
	}

	// Events identify themselves as a trigger point, only a valid trigger point will be noticed
	public void OnFloorComplete()
	{
		// Every condition sees the hook, whatever its own trigger point, so it can update its own
		// counters before the selection below.
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnFloorComplete();
		}

        LookToTriggerEvent(IGMCondition.TriggerPoint.FloorComplete);

		// The player is told the floor-complete step finished whether or not a popup was chosen.
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		if(player != null)
		{
			player.OnIGMFloorCompleteFinished();
		}
	}

	public void OnEndlessComplete()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnEndlessComplete();
		}

        LookToTriggerEvent(IGMCondition.TriggerPoint.EndlessComplete);
	}
	
	/// <summary>
	/// Returns true when an event was chosen for this trigger point.
	/// </summary>
	public bool OnTowerEntry(int districtID, int towerID)
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnTowerEntry(districtID, towerID);
		}

        return LookToTriggerEvent(IGMCondition.TriggerPoint.TowerEntry);
	}
	
	public void OnDistrictEntry(int districtID)
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnDistrictEntry(districtID);
		}

        LookToTriggerEvent(IGMCondition.TriggerPoint.DistrictEntry);
	}
	
	public void OnCityEntry()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnCityEntry();
		}

        LookToTriggerEvent(IGMCondition.TriggerPoint.CityEntry);
	}
	
	public bool OnMainMenuEntry()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnMainMenuEntry();
		}
		
        return LookToTriggerEvent(IGMCondition.TriggerPoint.MainMenuEntry);
	}
	
	public void OnGearsMenuEntry()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnGearsMenuEntry();
		}
		
		// If the menu's mediator asks for suppression, the request is used up here. The event is
		// still picked, marked as fired and saved, but no popup is shown.
		bool override_suppression = false;
		GameObject ccRoot = GameObject.Find("CustomisationCentral");
		if(ccRoot != null)
		{
			FrontendGearMediator mediator = FrontendGearMediator.GetFromCustomisationCentral();
			if(mediator.DoesSuppressIGM())
			{
				override_suppression = true;
				mediator.UnsuppressIGM();
			}
		}
		
        LookToTriggerEvent(IGMCondition.TriggerPoint.GearsMenuEntry, override_suppression);
	}
	
	public void OnWeaponsMenuEntry()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnWeaponsMenuEntry();
		}
		
		bool override_suppression = false;
		GameObject ccRoot = GameObject.Find("CustomisationCentral");
		if(ccRoot != null)
		{
			FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
			if(mediator.DoesSuppressIGM())
			{
				override_suppression = true;
				mediator.UnsuppressIGM();
			}
		}
		
        LookToTriggerEvent(IGMCondition.TriggerPoint.WeaponsMenuEntry, override_suppression);
	}	
	
	public void OnDojoMenuEntry()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnDojoMenuEntry();
		}
		
		bool override_suppression = false;
		GameObject ccRoot = GameObject.Find("CustomisationCentral");
		if(ccRoot != null)
		{
			FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();
			if(mediator.DoesSuppressIGM())
			{
				override_suppression = true;
				mediator.UnsuppressIGM();
			}
		}
		
        LookToTriggerEvent(IGMCondition.TriggerPoint.DojoMenuEntry, override_suppression);
	}	

	public void OnSuppliesMenuEntry()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnSuppliesMenuEntry();
		}
		
		bool override_suppression = false;
		GameObject ccRoot = GameObject.Find("CustomisationCentral");
		if(ccRoot != null)
		{
			FrontendConsumablesMediator mediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
			if(mediator.DoesSuppressIGM())
			{
				override_suppression = true;
				mediator.UnsuppressIGM();
			}
		}
		
        LookToTriggerEvent(IGMCondition.TriggerPoint.SuppliesMenuEntry, override_suppression);
	}	
	
	/// <summary>
	/// Notifies conditions through OnSkillPowerPurchase and matches the PowerSkillPurchase trigger
	/// point.
	/// </summary>
	public void OnSkillPowerPurchase_SpecialCase()
	{
		foreach(IGMEvent eachEvent in allEvents)
		{
			eachEvent.daCondition.OnSkillPowerPurchase();
		}
		
        LookToTriggerEvent(IGMCondition.TriggerPoint.PowerSkillPurchase);

	}
	
	
	public enum ButtonResponse
	{
		BR_Affirmative,
		BR_Acknowledge,
		BR_Negative
	}
	
	IGMAction mDeferredAction = null;
	ButtonResponse mDeferredResponse = ButtonResponse.BR_Acknowledge;
	
	/// <summary>
	/// The action and its answer are stored, the bridge is asked for in-game messaging, and
	/// MainMenu is loaded. CompleteMainMenuActions later runs the stored completion.
	/// </summary>
	public void RequestActionOnMainMenu(IGMAction action, ButtonResponse response)
	{
		SetDeferredAction(action, response);
		FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
		if(bridge)
		{
			bridge.RequestInGameMessaging();
		}		
		Application.LoadLevel("MainMenu");
	}		
	
	/// <summary>
	/// Invoke calls by method name after delay seconds, so renaming OnFloorComplete or
	/// OnEndlessComplete breaks this call without a compile error.
	/// </summary>
	public void RequestFloorCompleteIGM(float delay, bool forEndless)
	{
		if(!forEndless)
		{
			Invoke("OnFloorComplete", delay);
		}
		else
		{
			Invoke("OnEndlessComplete", delay);
		}
	}

	void SetDeferredAction(IGMAction action, ButtonResponse response)
	{
		mDeferredAction = action;
		mDeferredResponse = response;
	}	
	
	/// <summary>
	/// Runs the completion that matches the stored answer once, then clears it, so a second call
	/// does nothing.
	/// </summary>
	public void CompleteMainMenuActions()
	{
		if(mDeferredAction != null)
		{
			if(mDeferredResponse == ButtonResponse.BR_Acknowledge)
			{
				mDeferredAction.CompleteActionOKResponse();
			}
			else if(mDeferredResponse == ButtonResponse.BR_Affirmative)
			{
				mDeferredAction.CompleteActionYesResponse();
			}
			else if(mDeferredResponse == ButtonResponse.BR_Negative)
			{
				mDeferredAction.CompleteActionNoResponse();
			}
			mDeferredAction = null;
		}
	}

    /// <summary>
    /// Collects events for this trigger point whose condition is true. A lower EventPriority number
    /// wins. For example, true events with priorities 2, 1 and 1 give highestPriority 1, the 2 is
    /// removed, and one of the two 1s is picked by Random.Range, whose integer upper bound is
    /// exclusive. The chosen condition's OnFiring runs even when the popup is suppressed, and the
    /// return value is true in that case too. Save runs on every call, including when nothing
    /// matched.
    /// </summary>
    bool LookToTriggerEvent(IGMCondition.TriggerPoint currentTrigger, bool suppressEvent = false)
	{
		List<IGMEvent> potentialEvents = new List<IGMEvent>();
		int highestPriority = int.MaxValue;		
		foreach(IGMEvent eachEvent in allEvents)
		{
			if(currentTrigger == eachEvent.daCondition.MyTriggerPoint && eachEvent.daCondition.IsTrue())
			{
				highestPriority = System.Math.Min(eachEvent.daCondition.EventPriority, highestPriority);
			    potentialEvents.Add(eachEvent);
			}
		}
				
		bool returnValue = false;		
		if(potentialEvents.Count > 0)
		{
			// Now we have a pool of all events that are true
			// Need to remove any of lesser priority
			potentialEvents.RemoveAll(pe => pe.daCondition.EventPriority > highestPriority);				
			
			// Of those that remain, choose a random one
			int potentialCount = potentialEvents.Count;
			
			IGMEvent eventToFire;
			if(potentialCount == 1)
			{
				eventToFire = potentialEvents[0];
			}
			else
			{
				eventToFire = potentialEvents[Random.Range(0, potentialEvents.Count)];
			}
			
			// Fire the event
			eventToFire.daCondition.OnFiring();

            //playing the appropriate igm panel popup dialog by using TriggerAction()
            if (!suppressEvent)
                TriggerAction(eventToFire.daAction);

            returnValue = true;
		}
		

		Save();

        return returnValue;
	}


	
	/// <summary>
	/// Works only in play mode. It shows the preview character's popup without recording an
	/// awaiting action.
	/// </summary>
	public void DisplayPreviewValues()
	{
		if(Application.isPlaying)
		{
			InGameCharacter character = FindCharacter(preview.characterName);
			if(character != null)
			{
				TriggerTemplate(character, preview.buttons, preview.messageText);
			}
		}
	}
	
 
    
	/// <summary>
	/// Nothing happens if the action says it cannot trigger or its character ID has no match.
	/// PlayerHasChoice picks the yes/no template over OK. The awaiting action is replaced, so only
	/// the latest popup's action receives the answer.
	/// </summary>
	void TriggerAction(IGMAction actionToTrigger)
	{
		if(actionToTrigger.IsValidToTrigger())
		{
			InGameCharacter character = FindCharacter(actionToTrigger.CharacterID);
			if(character == null)
			{
				return;
			}
			MessageBox mbType = actionToTrigger.PlayerHasChoice ? MessageBox.MB_YESNO : MessageBox.MB_OK;
			TriggerTemplate(character, mbType, actionToTrigger.CopyText);
			actionAwaitingResponse = actionToTrigger;			
		}
	}
	
	/// <summary>
	/// Only the first chain event whose trigger string matches exactly is used. If a panel is open,
	/// the action is deferred to Update instead of shown.
	/// </summary>
	public void TriggerChainAction(string chainTrigger)
	{
		foreach(IGMChainEvent eachEvent in allChainEvents)
		{
			if(chainTrigger == eachEvent.daTriggerPoint)
			{
				if(isIGMPanelEnabled == false)
				{
					TriggerAction(eachEvent.daAction);
				}
				else
				{
					// Queue it up for triggering when next possible
					actionAwaitingTrigger = eachEvent.daAction;
				}
				break;
			}
		}		
	}
	
	
	/// <summary>
	/// The title shows the localized display name, the message is localized from the given key, and
	/// the portrait sprite is set. Each child that is not found is skipped. Button labels use the
	/// character's texts as they are, not localized.
	/// </summary>
	void TriggerTemplate(InGameCharacter speaker, MessageBox mbType, string messageLocKey)
	{	
		if(okTemplate == null || choiceTemplate == null)
		{
			return;
		}
		
		GameObject templateGO = (mbType == MessageBox.MB_OK ? okTemplate.gameObject : choiceTemplate.gameObject);
		
		Transform titleTF = templateGO.transform.FindChild("Label_TITLE");
		if(titleTF != null)
		{
			UILabel theLabel = titleTF.GetComponent<UILabel>();
			theLabel.text = Localization.instance.Get(speaker.displayNameLocKey);
			theLabel.MarkAsChanged(); 
		}
		
		Transform messageTF = templateGO.transform.FindChild("Label_MESSAGE");
		if(messageTF != null)
		{
			UILabel theLabel = messageTF.GetComponent<UILabel>();
			theLabel.text = Localization.instance.Get(messageLocKey);
			theLabel.MarkAsChanged();
		}
		
		// Buttons 
		if(mbType == MessageBox.MB_OK)
		{
			SetupOKButton(templateGO, speaker.okButtonText);
		}
		else 
		{
			SetupYesButton(templateGO, speaker.yesButtonText);
			SetupNoButton(templateGO, speaker.noButtonText);
		}
		
		// Sprite		
		Transform spriteTF = templateGO.transform.FindChild("SPRITE_Portrait");
		if(spriteTF != null)
		{
			UISprite theSprite = spriteTF.GetComponent<UISprite>();
			theSprite.spriteName = speaker.portraitName;
			theSprite.MarkAsChanged();
		}
		
		if(mbType == MessageBox.MB_OK)
		{
			// Only OK popups record a start time; DealWithResponse reads it for tutorial
			// analytics.
			timeStartedIGM = Time.realtimeSinceStartup;
		}

		// The template is activated first, then every UITweener on its root plays forward.
		NGUITools.SetActive(templateGO, true);

		// Turn on animation
		UITweener[] allTweeners = templateGO.GetComponents<UITweener>();
		foreach(UITweener eachTweener in allTweeners)
		{
			eachTweener.Play(true);
		}
	}

	/// <summary>
	/// The awaiting action is cleared before its completion runs. A completion that triggers a new
	/// popup therefore sets a new awaiting action that is not wiped afterwards. With no awaiting
	/// action, the response is ignored.
	/// </summary>
	void DealWithResponse(ButtonResponse response)
	{
        if(actionAwaitingResponse != null)
		{
			IGMAction completedAction = actionAwaitingResponse;
			actionAwaitingResponse = null;
			if(response == ButtonResponse.BR_Acknowledge)
			{				
				completedAction.CompleteActionOKResponse();

				if (AnalyticsSubmitter.StartTutorialActive)
				{
					// Real seconds between showing the OK popup and pressing OK, sent only while
					// the start tutorial is active.
					float tutorialTimeElapsed = Time.realtimeSinceStartup - timeStartedIGM;
					AnalyticsSubmitter.Instance.Submit(new IGMPopupAnalyticsEvent(
						completedAction.SwrveID,
						new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
						new AnalyticsAttributes.TimeViewed(System.TimeSpan.FromSeconds(tutorialTimeElapsed)),
                        AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
						AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
						AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime
					));

					AnalyticsSubmitter.Instance.CheckTutorialComplete();
				}
			}
			else if(response == ButtonResponse.BR_Affirmative)
			{
				completedAction.CompleteActionYesResponse();
			}
			else if(response == ButtonResponse.BR_Negative)
			{
				completedAction.CompleteActionNoResponse();
			}			
		}
	}

	void SetupOKButton(GameObject templateGO, string okTerm)
	{
		SetupAButton(templateGO, "Button_OK", "Label_OK", okTerm, ButtonResponse.BR_Acknowledge);
	}
	void SetupYesButton(GameObject templateGO, string yesTerm)
	{
		SetupAButton(templateGO, "Button_YES", "Label_YES", yesTerm, ButtonResponse.BR_Affirmative);
	}
	void SetupNoButton(GameObject templateGO, string noTerm)
	{
		SetupAButton(templateGO, "Button_NO", "Label_NO", noTerm, ButtonResponse.BR_Negative);
	}
	
	/// <summary>
	/// A missing button is skipped, but the label child is expected under it. An IGMButton is added
	/// only when absent, and its callback is reset on every popup with this button's response.
	/// </summary>
	void SetupAButton(GameObject parentPanel, string buttonName, string labelName, string labelText, ButtonResponse response)
	{
		Transform yesButtonTF = parentPanel.transform.FindChild(buttonName);
		if(yesButtonTF == null)
		{
			return;
		}

		Transform yesLabel = yesButtonTF.Find(labelName);
		UILabel theLabel = yesLabel.GetComponent<UILabel>();			
		theLabel.text = labelText;
		theLabel.MarkAsChanged();
			
		IGMButton theButton = yesButtonTF.GetComponent<IGMButton>();
		if(theButton == null)
		{
			theButton = yesButtonTF.gameObject.AddComponent<IGMButton>();
		}		
		theButton.SetOnClickCallback(DealWithResponse, response);		
	}

	InGameCharacter FindCharacter(string uniqueName)
	{
		foreach(InGameCharacter eachCharacter in allInGameCharacters)
		{
			// Character names match regardless of case. A character that is not found gives null,
			// and no popup is shown for it.
			if(eachCharacter.uniqueName.ToLower() == uniqueName.ToLower())
			{
				return eachCharacter;
			}
		}
		return null;
	}
	

	#region Persistent storage

	/// <summary>
	/// The format is "Version:4" followed by one "~"-separated record per event whose condition
	/// fires only once. Other events keep no state across sessions.
	/// </summary>
	void Save ()
	{
		string theWholeString = "Version:4";
		foreach(IGMEvent eachEvent in allEvents)
		{
			string saveStr;
			if(eachEvent.IsSaved(out saveStr))
			{
				theWholeString += "~" + saveStr;
			}
		}
		
		PlayerPrefs.SetString(playerPrefKey, theWholeString);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// A string without "~", such as an empty one or a version with no records, loads nothing.
	/// Versions 1 to 3 are overwritten with a fresh save, discarding their records, and any other
	/// version is left untouched. Each record is offered to every event. A record that no event
	/// accepts triggers a resave, which writes only current events and so drops it.
	/// </summary>
	void Load ()
	{
		string theWholeString = PlayerPrefs.GetString(playerPrefKey);
		string[] properTags = theWholeString.Split('~');
		bool needsResave = false;
		if(properTags.Length > 1)
		{
			if(properTags[0] == "Version:1" || properTags[0] == "Version:2" || properTags[0] == "Version:3")
			{
				Save();
				return;
			}

			if(properTags[0] != "Version:4")
			{
				return;
			}			
						
			for(int index = 1; index < properTags.Length; ++index)
			{
				string eachData = properTags[index];
				bool wasLoaded = false;
				
				foreach(IGMEvent eachEvent in allEvents)
				{
					if(eachEvent.IsLoaded(eachData))
					{
						wasLoaded = true;
					}
				}

				if(!wasLoaded)
				{
					needsResave = true;
				}
			}
		}

		if(needsResave)
		{
			Save();
		}
	}
	
	/// <summary>
	/// Only storage is emptied. Conditions in memory keep their state until the next Save writes it
	/// back.
	/// </summary>
	public void ClearSaveData()
	{
		PlayerPrefs.SetString(playerPrefKey, string.Empty);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// uniqueName is what action character IDs are matched against. The display name is a
	/// localization key, while the button texts are shown as written.
	/// </summary>
	[System.Serializable]
	public class InGameCharacter
	{
		public string uniqueName = string.Empty;
		public string displayNameLocKey = string.Empty;
		
		public string portraitName = string.Empty;
		
		public string okButtonText = "Ok";
		public string yesButtonText = "Yes";
		public string noButtonText = "No";		
	}
	
	public enum MessageBox
	{
		MB_OK,
		MB_YESNO
	}

	[System.Serializable]
	public class PreviewValues
	{
		public string characterName = "mentor";
		public string messageText = "I got a good deal on tattoos from my buddy down at ink4life.\n\nwant me to cut you in?";
		public MessageBox buttons = MessageBox.MB_YESNO;
	}
		
	/// <summary>
	/// Pairs one condition with its action. The condition decides when it fires, and the action
	/// supplies the popup and its completions.
	/// </summary>
	class IGMEvent
	{
		public IGMCondition daCondition;
		public IGMAction daAction;
		
		public IGMEvent(IGMCondition cause, IGMAction effect)
		{
			daCondition = cause;
			daAction = effect;
		}

		/// <summary>
		/// The record has 14 pipe-separated fields: condition name, action name, then label/value
		/// pairs for ExtraID, Frequency, FiresOnce, Downtime, FloorsOfTrue and TriggerPoint, so the
		/// values sit at odd indexes 3 to 13.
		/// </summary>
		public bool IsSaved(out string saveStr)
		{
			saveStr = string.Empty;
			if(daCondition.FiresOnceOnly)
			{
				saveStr += daCondition.GetSaveName() + "|" + daAction.GetSaveName() 
								+ "|ExtraID|" + daCondition.GetExtraID()
								+ "|Frequency|" + daCondition.FloorFrequency.ToString() 
								+ "|FiresOnce|" + daCondition.HasFired().ToString() 
								+ "|Downtime|" + daCondition.GetRemainingDowntime().ToString()
								+ "|FloorsOfTrue|" + daCondition.GetFloorsSetTrue().ToString()
								+ "|TriggerPoint|" + daCondition.MyTriggerPoint.ToString();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// A record belongs to this event only if the names, extra ID, frequency and trigger point
		/// all match. State is applied only after the identity and the FiresOnce, Downtime and
		/// FloorsOfTrue labels check out. Any parse exception is caught and treated as not loaded.
		/// </summary>
		public bool IsLoaded(string loadStr)
		{
			string[] loadedData = loadStr.Split('|');
			if(loadedData.Length != 14)
			{
				return false;
			}

			try{				
				IGMCondition.TriggerPoint expectedTriggerPoint = (IGMCondition.TriggerPoint)System.Enum.Parse(typeof(IGMCondition.TriggerPoint), loadedData[13]);
	
				bool rightOne = (daCondition.GetSaveName() == loadedData[0]) 
							&& (daAction.GetSaveName() == loadedData[1])
							&& (daCondition.GetExtraID() == loadedData[3])
							&& (daCondition.FloorFrequency == int.Parse(loadedData[5]))
							&& (daCondition.MyTriggerPoint == expectedTriggerPoint);
				if(rightOne == false)
				{
					return false;
				}
				
				if(loadedData[6] != "FiresOnce")
				{
					return false;
				}
				bool hasFired = bool.Parse(loadedData[7]);
				if(loadedData[8] != "Downtime")
				{					
					return false;
				}
				int remainingDownTime = int.Parse(loadedData[9]);
				if(loadedData[10] != "FloorsOfTrue")
				{
					return false;
				}
				int floorsOfTrue = int.Parse(loadedData[11]);
				
				daCondition.Load(hasFired, remainingDownTime, floorsOfTrue);
				
				return true;
			}
			catch
			{
				// No op
			}
			return false;
		}
	}
	
	/// <summary>
	/// A chain action with no condition, fired only by TriggerChainAction when its trigger string
	/// matches.
	/// </summary>
	class IGMChainEvent
	{
		public string daTriggerPoint;
		public IGMAction daAction;
		
		public IGMChainEvent(string triggerPoint, IGMAction effect)
		{
			daTriggerPoint = triggerPoint;
			daAction = effect;
		}
	}

	#endregion
  



	/// <summary>
	/// Real-time start of the last OK popup, used for the tutorial's viewed-time analytics.
	/// </summary>
	float timeStartedIGM = 0f;

}
