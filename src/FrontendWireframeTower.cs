/*
 * Drives the wireframe view of one tower. SetupTower stores the scene, floor count and level type,
 * clears the selection to -1 and sets up the camera. RequestFloorChange moves the selection within
 * the tower's floors. It then moves the camera, places and colours the matching floor model, and
 * updates the level to load and the last-visited data. For arcade towers it also updates the floor
 * label, star ranking and bounty label, and then refreshes the scroll buttons. The scroll buttons
 * call CanRequestFloorChange to decide whether they are enabled and RequestFloorChange to step
 * floors.
 */
using UnityEngine;

public class FrontendWireframeTower : MonoBehaviour
{
	public FrontendWireframeCameraController cameraCtrl_wireframe;

	public UIButton startButton;

	public UILabel towerDisplayNameLabel;

	public UILabel floorString;

	public FrontendMapStarRanking floorRanking;

	public FrontendWireframeFloor[] Floors;

	private string towerSceneName;

	private FrontendLoadLevel loadLevelScript;

	private LevelType levelType;

	public UIPanel overrideInfoPanel;

	public PlayMakerFSM fsm;

	public int CameraStartMoveFloorNum = 5;

	public int CameraStopMoveFloorNum = 20;

	/// <summary>
	/// World-space height of one floor; floor n sits at n * 0.1066 and a 26-floor tower is about
	/// 2.77 high.
	/// </summary>
	private float floorHeight = 0.1066f;

	private int numFloors = 26;

	/// <summary>
	/// -1 means nothing is selected yet; SetupTower restores this.
	/// </summary>
	private int selectedFloor = -1;

	public bool IsCurrentFloorUnlocked
	{
		get
		{
			// Endless towers count as unlocked on every floor; IsSelectedFloorUnlocked has no such
			// exception.
			return levelType == LevelType.Endless || SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(towerSceneName, selectedFloor);
		}
	}

	private void Awake()
	{
		if (!(startButton == null))
		{
			// Found once here and used on every floor change to set which level the start button
			// loads.
			loadLevelScript = startButton.GetComponent<FrontendLoadLevel>();
		}
	}

	public void SetupTower(string towerDisplayName, string towerSceneName, int numFloors, LevelType levelType)
	{
		if (towerDisplayNameLabel != null)
		{
			towerDisplayNameLabel.text = towerDisplayName;
		}
		this.towerSceneName = towerSceneName;
		this.numFloors = numFloors;
		this.levelType = levelType;
		selectedFloor = -1;
		// The camera object is activated before it is set up, with the floors where its movement
		// starts and stops.
		cameraCtrl_wireframe.gameObject.SetActive(true);
		cameraCtrl_wireframe.SetupCamera(this, CameraStartMoveFloorNum, CameraStopMoveFloorNum, floorHeight);
		cameraCtrl_wireframe.ShowPanel(true, overrideInfoPanel);
	}

	public float GetHeight()
	{
		return numFloors * floorHeight;
	}

	public bool IsSelectedFloorUnlocked()
	{
		return SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(towerSceneName, selectedFloor);
	}

	public void SetSpecificFloor(int specificFloor)
	{
		selectedFloor = specificFloor;
		// A change of 0 reuses the full refresh path, and the clamp pulls an out-of-range floor
		// back into range.
		RequestFloorChange(0);
	}

	/// <summary>
	/// Unlike RequestFloorChange this does not clamp: on floor 0, a change of -1 gives -1, so it
	/// returns false and the down button is disabled.
	/// </summary>
	public bool CanRequestFloorChange(int changeAmount)
	{
		int targetFloor = selectedFloor + changeAmount;
		if (targetFloor < 0 || targetFloor >= numFloors)
		{
			return false;
		}
		return true;
	}

	public bool RequestFloorChange(int changeAmount)
	{
		// Clamped to 0..numFloors-1; with 26 floors, floor 25 plus 1 stays 25, so result is false.
		// From the -1 set by SetupTower, a change of 0 gives floor 0 and result true.
		int targetFloor = Mathf.Clamp(selectedFloor + changeAmount, 0, numFloors - 1);
		bool result = selectedFloor != targetFloor;
		selectedFloor = targetFloor;
		SelectFloor(selectedFloor);
		if (FriendTrackerProxy.UseFriendProgressList() && levelType != LevelType.Endless)
		{
			cameraCtrl_wireframe.FriendProgressTowerPopulator.SetFloor(selectedFloor);
		}
		// spanStart is the first tower floor covered by Floors[i]; each entry covers floorCount
		// floors, so the entry whose span holds selectedFloor is the one placed and coloured.
		int spanStart = 0;
		for (int i = 0; i < Floors.Length; i++)
		{
			// Every entry is instanced and hidden each call, so only the entry covering the
			// selected floor is visible afterwards.
			Floors[i].CreateFloorInstance(base.gameObject);
			Floors[i].HideFloor();
			if (selectedFloor >= spanStart && selectedFloor < Floors[i].floorCount + spanStart)
			{
				Floors[i].PositionFloor(new Vector3(0f, (float)selectedFloor * floorHeight, 0f));
				if (levelType == LevelType.Endless || SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(towerSceneName, selectedFloor))
				{
					Floors[i].SetFloorColour(cameraCtrl_wireframe.floorUnlockedColour);
				}
				else
				{
					Floors[i].SetFloorColour(cameraCtrl_wireframe.floorLockedColour);
				}
			}
			spanStart += Floors[i].floorCount;
		}
		// After the loop spanStart is the total of all floorCount values. A selection exactly one
		// past the last span, e.g. floor 25 with counts 10, 10 and 5, is drawn with the last
		// entry.
		if (selectedFloor == spanStart)
		{
			Floors[Floors.Length - 1].PositionFloor(new Vector3(0f, (float)selectedFloor * floorHeight, 0f));
			Renderer floorRenderer = Floors[Floors.Length - 1].GetComponent<Renderer>();
			for (int j = 0; j < floorRenderer.materials.Length; j++)
			{
				if (SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(towerSceneName, selectedFloor))
				{
					Floors[Floors.Length - 1].SetFloorColour(cameraCtrl_wireframe.floorUnlockedColour);
				}
				else
				{
					Floors[Floors.Length - 1].SetFloorColour(cameraCtrl_wireframe.floorLockedColour);
				}
			}
		}
		if (levelType == LevelType.Arcade)
		{
			// Shown 1-based: selected floor 0 displays as the localized word followed by ":1".
			floorString.text = Localization.instance.Get("Floor") + ":" + (selectedFloor + 1);
			loadLevelScript.SetLevelToLoadData(towerSceneName, selectedFloor, levelType);
			SingletonBehaviour<LevelManager>.Instance.SetLastVisitedLevelData(towerSceneName, selectedFloor, levelType == LevelType.Endless);
			LevelProgressionData.FloorCompletionData floorCompletionData = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(towerSceneName, selectedFloor);
			LevelProgressionData.LevelIndex levelIndex = SingletonBehaviour<LevelProgressionData>.Instance.GetLevelIndex(towerSceneName, selectedFloor);
			if (floorRanking != null)
			{
				CustomisationMapData persistentInstance = CustomisationMapData.GetPersistentInstance();
				LevelProgressionData.LevelIndex levelIndex2 = SingletonBehaviour<LevelProgressionData>.Instance.GetLevelIndex(towerSceneName, selectedFloor);
				// Map floor data is keyed by 1-based district, tower and floor numbers. With no
				// persistent instance a default MapFloor is used.
				CustomisationMapData.MapFloor mapFloor = ((!persistentInstance) ? new CustomisationMapData.MapFloor() : persistentInstance.GetFloorData(levelIndex2.DistrictIndex + 1, levelIndex2.TowerIndex + 1, levelIndex2.FloorIndex + 1));
				int numStars = 0;
				// Stars are computed only for a nonzero high score with floor data present;
				// otherwise 0 stars are shown.
				if (mapFloor != null && mapFloor.floorData != null && floorCompletionData.HighScore != 0)
				{
					numStars = FrontendUtils.CalculateScoreStarCount(levelIndex.DistrictIndex, levelIndex.TowerIndex, levelIndex.FloorIndex, floorCompletionData.HighScore);
				}
				int fastestTimeSeconds = 0;
				// long.MaxValue marks "no time recorded"; fastestTimeSeconds stays 0 then and the
				// great-time flag is false.
				if (floorCompletionData.FastestTime != long.MaxValue)
				{
					// Whole seconds, truncated: 95,500 ms becomes 95.
					fastestTimeSeconds = (int)System.TimeSpan.FromMilliseconds(floorCompletionData.FastestTime).TotalSeconds;
				}
				// The great-time flag needs a recorded time no greater than the floor's cutoff,
				// e.g. 95 s against a cutoff of 100.
				floorRanking.SetStars(numStars, fastestTimeSeconds != 0 && mapFloor != null && mapFloor.floorData != null && fastestTimeSeconds <= mapFloor.floorData.greatTimeCutoff, floorCompletionData.PerfectRun);
			}
			// The bounty label also takes 1-based indices.
			FrontendFloorBountyLabel.SetUI(levelIndex.DistrictIndex + 1, levelIndex.TowerIndex + 1, levelIndex.FloorIndex + 1, floorCompletionData.BonusClaimed);
		}
		else
		{
			loadLevelScript.SetLevelToLoadData(towerSceneName, selectedFloor, levelType);
			SingletonBehaviour<LevelManager>.Instance.SetLastVisitedLevelData(towerSceneName, selectedFloor, levelType == LevelType.Endless);
		}
		// The scroll buttons are refreshed after every change, so they become disabled on reaching
		// the top or bottom floor.
		if (cameraCtrl_wireframe != null)
		{
			if (cameraCtrl_wireframe.scrollUpButton != null)
			{
				cameraCtrl_wireframe.scrollUpButton.SetVisibility();
			}
			if (cameraCtrl_wireframe.scrollDownButton != null)
			{
				cameraCtrl_wireframe.scrollDownButton.SetVisibility();
			}
		}
		// The event is sent only when the selected floor really moved, not on a clamped or zero
		// change.
		if (fsm != null && result)
		{
			fsm.Fsm.Event("TowerPopulateFinished");
		}
		return result;
	}

	public void SelectFloor(int floorNum)
	{
		cameraCtrl_wireframe.SetCameraAtDirectFloor(floorNum, floorHeight);
	}

	/// <summary>
	/// Formats as minutes:seconds.milliseconds. 83,045 ms gives "1:23.045" and 5,007 ms gives
	/// "00:05.007". Minutes are never zero-padded, and the long.MaxValue marker gives "--:--".
	/// </summary>
	private string GetTimeString(long milliseconds)
	{
		if (milliseconds < long.MaxValue)
		{
			System.TimeSpan timeSpan = System.TimeSpan.FromMilliseconds(milliseconds);
			return ((timeSpan.Minutes <= 0) ? "00:" : (timeSpan.Minutes + ":")) + ((timeSpan.Seconds >= 10) ? string.Empty : "0") + timeSpan.Seconds + "." + ((timeSpan.Milliseconds >= 100) ? string.Empty : ((timeSpan.Milliseconds >= 10) ? "0" : "00")) + timeSpan.Milliseconds;
		}
		return "--:--";
	}
}
