/*
 * Loads per-floor objective sets from customisation data, selects the set for the current floor,
 * and feeds it gameplay events and per-frame ticks while it is active. Only one set is active at a
 * time, held in thisLevelsObjectives, and ObjectivesActive reflects it. Intro and outro HUD panels
 * register themselves. Waiting flags set by level loads and LevelCleared track panels that were
 * requested but not yet dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveManager : SingletonBehaviour<ObjectiveManager>
{
	private List<ObjectiveSet> allObjectives = new List<ObjectiveSet>();

	private ObjectiveSet thisLevelsObjectives;

	public ChallengeFactory factory;

	public delegate void OnObjectiveProgressDel(Challenge challenge);
	public delegate void OnObjectiveChangeDel(List<Challenge> challenges);

	private HUDObjectiveDisplay				outroDisplay;
	private HUDIntroObjectiveDisplay		introDisplay;

	public bool IntroPanelFired				{ get; private set; }

	private bool waitingToFireIntroPanel;
	private bool waitingToFireOutroPanel;

	/// <summary>
	/// Update runs InitObjectiveManager only while this is false and allObjectives is empty.
	/// </summary>
	private bool initialised;

	public bool ObjectivesActive			{ get { return thisLevelsObjectives != null; } }

	/// <summary>
	/// Zero-based floor position last passed to SetObjectiveByLevel, forwarded to the HUD panels
	/// and the score bar.
	/// </summary>
	private int district;
	private int tower;
	private int floor;

	public OnObjectiveProgressDel OnObjectiveProgress;
	public OnObjectiveChangeDel OnObjectiveChange;

	private void Awake()
	{
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(RecieveEvent);
		SingletonBehaviour<LevelManager>.Instance.LevelCleared += RequestOutroPanel;
		initialised = true;
	}

	/// <summary>
	/// Builds one set per level item, including items with no resolvable objectives; blank
	/// references and references missing from allObjectiveItemsDict are skipped.
	/// </summary>
	private void InitObjectiveManager()
	{
		CustomisationMgr cm = CustomisationMgr.GetFromCustomisationCentral();

		if (cm == null)
			return;

		foreach(CustomisationMgr.LevelObjectiveItem objectives in cm.allLevelObjectiveItems)
		{
			ObjectiveSet set = new ObjectiveSet();
			set.District = objectives.district;
			set.Tower = objectives.tower;
			set.Floor = objectives.floor;

			foreach(string reference in objectives.objectiveReferences)
			{
				if (string.IsNullOrEmpty(reference))
					continue;

				Challenge challenge = GetChallengeByRef(cm, reference);

				if (challenge != null)
				{
					set.AddObjective(challenge);
				}
			}

			allObjectives.Add(set);
		}

		initialised = true;
	}

	/// <summary>
	/// Returns null for an unknown key; otherwise the factory builds the challenge from that item.
	/// </summary>
	private Challenge GetChallengeByRef(CustomisationMgr customisationMgr, string reference)
	{
		if (customisationMgr.allObjectiveItemsDict.ContainsKey(reference))
		{
			return factory.CreateChallenge(customisationMgr.allObjectiveItemsDict[reference]);
		}

		return null;
	}

	private void Update()
	{
		if (initialised == false && allObjectives != null && allObjectives.Count == 0)
		{
			// Initialisation also waits for InputRecognitionManager to report inited.
			if (SingletonBehaviour<InputRecognitionManager>.Instance != null && SingletonBehaviour<InputRecognitionManager>.Instance.inited)
			{
				InitObjectiveManager();
			}
		}

		if (thisLevelsObjectives != null)
		{
			foreach(Challenge challenge in thisLevelsObjectives.GetSubObjectives())
			{
				challenge.Tick();
			}
		}
	}

	public void RegisterOutroDisplay(HUDObjectiveDisplay myDisplay)
	{
		outroDisplay = myDisplay;
		outroDisplay.OnPanelDeactivate += DismissOutroPanel;
	}

	public void RegisterIntroDisplay(HUDIntroObjectiveDisplay myDisplay)
	{
		introDisplay = myDisplay;
		introDisplay.OnPanelDeactivate += DismissIntroPanel;
	}

	public void RegisterScoreBar(HUDObjectiveScoreBar myScoreBar)
	{
		myScoreBar.SetFloorInfo(district, tower, floor);
	}

	public void StartObjectives()
	{
		FireIntroPanel();
	}

	/// <summary>
	/// Coroutine that shows the outro panel, polls at each end of frame until it closes, then
	/// clears the active set and IntroPanelFired. The loop reads outroDisplay, so a display must be
	/// registered first.
	/// </summary>
	public IEnumerator EndObjectives(FrontendReportCard eolData)
	{
		FireOutroPanel(eolData);

		while(outroDisplay.IsPanelActive())
		{
			yield return new WaitForEndOfFrame();
		}

		thisLevelsObjectives = null;
		IntroPanelFired = false;
	}

/// <summary>
/// Sums the rewards of completed objectives in the active set, or returns 0 when no set is active.
/// </summary>
public int GetThisLevelsRewards()
{
	if (thisLevelsObjectives == null)
	{
		return 0;
	}

	return thisLevelsObjectives.GetReward();
}

	private void FireOutroPanel(FrontendReportCard eolData)
	{
		if (outroDisplay == null)
		return;

		outroDisplay.FirePanel(null, district, tower, floor, eolData);
	}
	
	public void FireIntroPanel()
	{
		if (introDisplay == null)
			return;
		
		introDisplay.FirePanel(null, district, tower, floor);

		IntroPanelFired = true;
	}

	public bool IsOutroPanelActive()
	{
		if (outroDisplay == null)
			return false;

		return outroDisplay.IsPanelActive();
	}

	/// <summary>
	/// Reports whether LevelCleared has requested the outro since the last level load, not whether
	/// the panel was shown.
	/// </summary>
	public bool HasFiredOutroPanel()
	{
		if (outroDisplay == null)
			return false;

		return waitingToFireOutroPanel;
	}
	
	/// <summary>
	/// Also true from a level load until the intro panel's deactivate callback clears the request.
	/// </summary>
	public bool IsIntroPanelActive()
	{
		if (introDisplay == null)
			return false;

		return introDisplay.IsPanelActive() || waitingToFireIntroPanel;
	}

	private void RequestIntroPanel()
	{
		waitingToFireIntroPanel = true;
	}

	private void RequestOutroPanel()
	{
		waitingToFireOutroPanel = true;
	}

	/// <summary>
	/// Unsubscribes itself, so each intro display registration yields one dismissal; later
	/// deactivations do not clear the flag unless the display is registered again.
	/// </summary>
	private void DismissIntroPanel()
	{
		waitingToFireIntroPanel = false;
		introDisplay.OnPanelDeactivate -= DismissIntroPanel;
	}

	private void DismissOutroPanel()
	{
		outroDisplay.OnPanelDeactivate -= DismissOutroPanel;
	}

	private void RecieveEvent(GameplayEvent cEvent)
	{
		// Send to current objectives


		if (thisLevelsObjectives != null)
		{
			thisLevelsObjectives.RecieveEvent(cEvent);
		}
	}

	/// <summary>
	/// Arguments are zero-based while stored sets are one-based, so (0, 2, 4) selects District 1,
	/// Tower 3, Floor 5. The first match is hard-reset and announced through OnObjectiveChange;
	/// with no match, objectives are inactive and nothing is announced.
	/// </summary>
	public void SetObjectiveByLevel(int _district, int _tower, int _floor)
	{
		thisLevelsObjectives = null;

		district = _district;
		tower = _tower;
		floor = _floor;

		foreach(ObjectiveSet objectiveSet in allObjectives)
		{
			if (district + 1 == objectiveSet.District && tower + 1 == objectiveSet.Tower && floor + 1 == objectiveSet.Floor)
			{
				thisLevelsObjectives = objectiveSet;
				thisLevelsObjectives.ResetAllObjectives();
				break;
			}
		}

		if (thisLevelsObjectives != null)
		{
			if (OnObjectiveChange != null)
				OnObjectiveChange(thisLevelsObjectives.GetSubObjectives());
		}

	}

	public void UnsetObjectives()
	{
		thisLevelsObjectives = null;
	}

	public List<Challenge> GetSubobjectives()
	{
		if (thisLevelsObjectives == null)
			return null;

		return thisLevelsObjectives.GetSubObjectives();
	}

	/// <summary>
	/// Returns the references of completed objectives in list order, or null when no set is active.
	/// </summary>
	public string[] GetCompletedSubobjectivesString()
	{
		if (thisLevelsObjectives == null)
			return null;

		List<string> completedObjectives = new List<string>();

		Challenge[] subobjectives = thisLevelsObjectives.GetSubObjectives().ToArray();

		for (int i = 0; i < subobjectives.Length; i++)
		{
			if (subobjectives[i].Completed)
			{
				completedObjectives.Add(subobjectives[i].Reference.ToString());
			}
		}

		return completedObjectives.ToArray();
	}

	/// <summary>
	/// Unity calls this on each scene load: the intro is requested and the previous level's outro
	/// request is dropped.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		RequestIntroPanel();
		waitingToFireOutroPanel = false;
	}

	private void OnDestroy()
	{
		if (SingletonBehaviour<EventDistributor>.Instance != null)
			SingletonBehaviour<EventDistributor>.Instance.UnregisterDelegate(RecieveEvent);

		if (SingletonBehaviour<LevelManager>.Instance != null)
			SingletonBehaviour<LevelManager>.Instance.LevelCleared -= RequestOutroPanel;
	}
}
