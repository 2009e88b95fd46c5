using UnityEngine;
using System;
using System.Linq;
using P31RestKit.MiniJSON;

public partial class LevelManager : SingletonBehaviour<LevelManager> 
{
	public CustomCharacterName characterName;

	/// <summary>
	/// Passed to the policy on each revive.
	/// </summary>
	public float revivedAdditionalTime = 10f;

	[ShowAsTag]
	public string CinematicObjectTag = "OutroCinematic";

	/// <summary>
	/// Counts asset callbacks. Two are needed, one for the character and one for the weapon. Each
	/// branch in LoadInAssetForLevel triggers exactly one of them, directly when there is nothing
	/// to load.
	/// </summary>
	private int assetLoaded = 0;
	private int assetCountNeeded = 2;

	private LevelFlowFactory flowFactory;
    private HUDNumbersBinder hudNumbersBinder;

    private Level InternalLevel;

	#region Events
	/// <summary>
	/// A callback function that is fired after the scene has loaded and all awake functions have been processed.
	/// Additionally, it calls the OnLoadingScreenLoaded as a sanity check to see if we're going forward with the 
	/// level load or to the main menu.
	/// 
	/// Order of execution MUST be in the following order
	/// ##########
	/// > TargetAssetManager Awake
	/// Custom Character subscribes to Post-Download of character asset
	/// > CustomCharacterSet Awake
	/// CustomCharacter starts downloading character asset
	/// Custom Character finishes downloading of character asset
	/// Custom Character starts downloading level-targeted assets (if any) - CHARACTERS.XXXX, STORE IN TARGETASSETMANAGER
	/// CustomCharacterSet Start - START LOADING LEVEL-TARGETED ASSETS (NOT CHARACTER ASSETS)
	/// Finish downloading level-targeted assets downloading - FIRE ONPRELOADLEVEL
	/// Load Next Level Asynchronously
	/// All Level assets loaded
	/// OnLevelWasLoaded
	/// OnPreloadLevel() - Listen to cachedasset download complete - NOT NEEDED FOR LOCAL BUILD
	/// Start()
	/// ##########
	/// 
	/// It is not safe to read PlayerPrefs during OnLevelWasLoaded as we still need to wait for the 
	/// OnPreloadLevel
	/// </summary>
    void OnLevelWasLoaded(int Index)
    {	
		// Runs for every scene load, so the mode switch and the timesUp reset also apply to menus.
		// With no tower set, nothing else runs. With a tower set, three scenes pass through here
		// in turn. The loading scene returns early, and the tower scene (its name without spaces)
		// starts asset loading. The floor scene that LoadNextSubLevel then loads performs the
		// setup below.
		if(shouldTriggerModeSwitch)
		{  
			// If this was a game mode switch, trigger that with the new character.
			CustomisationPlayer persistentPlayer = CustomisationPlayer.GetPersistentInstance();
			
			if(persistentPlayer != null)
			{
				persistentPlayer.TriggerModeSwitch();
			}
			
			// Unset trigger flag.
			shouldTriggerModeSwitch = false;
		}

        // Reset when we load a new level.
        timesUp = false;

        if (currentLevelDataContainer.currentTowerParams != null)
        {
			//Don't kick off any asset loading or UI triggers while the LoadingMap is up
			if(Application.loadedLevelName == LoadingSceneName)
				return;

            SetupLevelSides();

            // A floor scene must not share the tower's spaceless name, or its load would restart
            // asset loading instead of setting the floor up.
            if (Application.loadedLevelName == currentLevelDataContainer.currentTowerParams.TowerName.Replace(" ", string.Empty))
            {
			   //First time flow for openGL craziness
			   LoadInAssetForLevel();
               return;
            }

			//Update Music depending on level type
			if(CurrentLevelType == LevelType.Normal)
				SingletonBehaviour<AudioManager>.Instance.PlayMusic(AudioManager.MusicClip.GamePlayNormal);
			else if(CurrentLevelType == LevelType.Endless)
				SingletonBehaviour<AudioManager>.Instance.PlayMusic(AudioManager.MusicClip.GamePlayEndless);

			// Reset perk count for this level
			NumRevivesApplied = 0;

            // Flows start before the perks loadout and before LevelStarted.
            StartLevelFlowSystem();

			//Ensure cinematic system cleans up any existing cinematics (safety net)
			Singleton<CinematicMode>.Instance.SetCinematicMode(false,this);

			// Requires a persistent player in floor scenes; it is not null-checked here.
			CustomisationPlayer persistentPlayer = CustomisationPlayer.GetPersistentInstance();
			persistentPlayer.ResetEquippedWeaponCoolDown();
			persistentPlayer.DoPerksLoadout(CurrentLevelType);

            // Hack: This code is to fix how Unity draws shadows in Android (blowing up textures unnecessarily)
            Light[] lights = FindObjectsOfType(typeof(Light)) as Light[];

            for (int i = 0; i < lights.Length; i++)
            {
                if (lights[i].type == LightType.Directional)
                {
                    lights[i].enabled = false;
                    lights[i].enabled = true;
                }
            }

			// For script to listen to for level starting. 
			if (LevelStarted != null)
				LevelStarted();

            // Ensures we never double book a delegate.
            EnemyController.EnemySpawned -= RegisterEnemyCallbacks;
            EnemyController.EnemyDestroyed -= UnregisterEnemyCallbacks;

            // Reset the current number of enemies killed for the analytics
            AnalyticsSubmitter.Instance.ResetEnemiesKilled();

            // The removals above keep these subscriptions single even when this runs more than
            // once.
            EnemyController.EnemySpawned += RegisterEnemyCallbacks;
            EnemyController.EnemyDestroyed += UnregisterEnemyCallbacks;
            // The policy initialises the level last, after LevelStarted has fired.
            SetupLevel();
        }
    }

    /// <summary>
    /// Without a policy this does nothing, and WasPlayerHitThisLevel is not reset either.
    /// </summary>
    private void SetupLevel()
    {
        if (currentPolicy != null)
        {
            WasPlayerHitThisLevel = false;
            currentPolicy.InitLevel(historicalLevelDataContainer, currentLevelDataContainer, levelAnalytics, levelTime);
        }
    }

    private void RegisterEnemyCallbacks(EnemyController enemy)
    {
        CombatHealth health = enemy.GetComponent<CombatHealth>();
        if (health != null)
        {
            health.Died += AnalyticsSubmitter.Instance.OnEnemyDied;
        }
    }

    private void UnregisterEnemyCallbacks(EnemyController enemy)
    {
        CombatHealth health = enemy.GetComponent<CombatHealth>();
        // Removal is skipped when no submitter exists, so Instance is not touched then.
        if (health != null && AnalyticsSubmitter.AnalyticsSubmitterExists)
        {
            health.Died -= AnalyticsSubmitter.Instance.OnEnemyDied;
        }
    }
	#endregion

    public void ApplyRevive()
    {
        // Reset to 0 for each floor scene in OnLevelWasLoaded.
        NumRevivesApplied++;
		currentPolicy.ApplyRevive(levelTime, revivedAdditionalTime);
    }

    public int CalculateTotalEnemiesInLevel()
    {
        int count = 0;

        if (currentLevelDataContainer.currentTowerParams != null && currentLevelDataContainer.currentLevelParameters != null)
        {
            var endGuard = currentLevelDataContainer.currentLevelParameters.Flows.Count;
            for (int flows = 0; flows < endGuard; flows++)
            {
                if (currentLevelDataContainer.currentLevelParameters.Flows[flows] != null)
                {
                    count += currentLevelDataContainer.currentLevelParameters.Flows[flows].GetEnemyTotal();
                }
            }
        }
        return count;
    }

    public int CalculateNumberOfWavesInLevel()
    {
        int count = 0;

        // Requires currentLevelParameters whenever a tower is set.
        if (currentLevelDataContainer.currentTowerParams != null)
        {
            foreach (FlowParameters flow in currentLevelDataContainer.currentLevelParameters.Flows)
            {
                if (flow != null && flow.IsWave())
                {
                    count++;
                }
            }
        }

        return count;
    }

    public bool IsLatestLevelReplay()
    {
        int currentDistrict = LatestLevel.DistrictIndex;
        int currentTower = LatestLevel.TowerIndex;
        int currentFloor = LatestLevel.FloorIndex;

        LevelProgressionData.FloorCompletionData completionData = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, currentDistrict, currentTower, currentFloor);
        bool wasCompleted = SingletonBehaviour<LevelProgressionData>.Instance.IsFloorCompleted(0, currentDistrict, currentTower, currentFloor);

        return wasCompleted;
    }

    public bool IsLastVisitedLevelReplay()
    {
        int districtIndex = LastTowerVisitedLevel.DistrictIndex;
        int towerIndex = LastTowerVisitedLevel.TowerIndex;
        int floorIndex = LastTowerVisitedLevel.FloorIndex;

        LevelProgressionData.FloorCompletionData completionData = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, districtIndex, towerIndex, floorIndex);
        return SingletonBehaviour<LevelProgressionData>.Instance.IsFloorCompleted(0, districtIndex, towerIndex, floorIndex);
    }

    public int GetWaveNumberFromBinder()
    {
        return hudNumbersBinder.GetWaveNumber();
    }

	/// <summary>
	/// Null flows are removed in place from the registered LevelParameters list. Non-endless levels
	/// get an intro cinematic flow first. With no registered parameters, InternalLevel stays as it
	/// was.
	/// </summary>
	private void StartLevelFlowSystem()
	{
        if (currentLevelDataContainer.currentLevelParameters != null)
        {
            for (int flows = 0; flows < currentLevelDataContainer.currentLevelParameters.Flows.Count; flows++)
            {
                if (currentLevelDataContainer.currentLevelParameters.Flows[flows] == null)
                {
                    currentLevelDataContainer.currentLevelParameters.Flows.RemoveAt(flows);
                    flows--;
                }
            }

            FlowRunner runner = new FlowRunner(currentLevelDataContainer.currentLevelParameters.Flows, flowFactory);
            if (CurrentLevelType != LevelType.Endless)
            {
                runner.InsertFlowParameters(0, ScriptableObject.CreateInstance<FlowPlayIntroCinematicParameters>());
            }

            InternalLevel = new Level(AllEnemyWaveCleared, runner);
            InternalLevel.Start();
        }
	}

	public void RegisterCurrentLevelParameters(LevelParameters levelParam)
	{
        this.currentLevelDataContainer.currentLevelParameters = levelParam;
	}

	public void RegisterLevelType(LevelType levelType)
	{
        this.currentLevelDataContainer.currentLevelType = levelType;
	}

	private void LoadInAssetForLevel()
	{
		// Reset before the requests because either callback may run synchronously inside them.
		assetLoaded = 0;

		if (characterName != null)
		{
			CustomCharacterManager.Instance.LoadElementFor(this.characterName.GetInGameCharacterName(), AllCustomCharacterLoaded);
		}
		else
		{
			AllCustomCharacterLoaded(string.Empty, false);
		}

		CustomisationPlayer persistentPlayer = CustomisationPlayer.GetPersistentInstance();

		if(persistentPlayer != null && persistentPlayer.HasEquippedWeapon())
		{
			CustomWeaponManager.Instance.LoadElementFor( persistentPlayer.GetEquippedInGameWeaponName(), AllWeaponLoaded );
		}
		else
		{
			AllWeaponLoaded(string.Empty,false);
		}
	}

	/// <summary>
	/// A failed load still counts, so the floor loads even when an asset fails.
	/// </summary>
	private void AllCustomCharacterLoaded(string characterName, bool succeded)
	{
		assetLoaded++;
		AssetsLoaded();
	}

	private void AllWeaponLoaded(string weaponName, bool succeded)
	{
		assetLoaded++;
		AssetsLoaded();
	}

	private void AssetsLoaded()
	{
		// The equality check means only the call that reaches exactly 2 loads the floor.
		if (assetLoaded == assetCountNeeded)
		{
			LoadNextSubLevel();
		}
	}

	/// <summary>
	/// Only the equipped weapon is unloaded; the character is not.
	/// </summary>
	private void UnloadAssets()
	{
		CustomisationPlayer persistentplayer = CustomisationPlayer.GetPersistentInstance();

		if(persistentplayer !=null && persistentplayer.HasEquippedWeapon() )
		{
			CustomWeaponManager.Instance.UnloadAllElementFor(persistentplayer.GetEquippedInGameWeaponName());
		}
	}

	public void RegenerateGear()
	{
		CustomisationPlayer persistentPlayer = CustomisationPlayer.GetPersistentInstance();

		if(persistentPlayer != null)
		{
			persistentPlayer.RegenerateGear();
		}
	}

	/// <summary>
	/// Retrieves the scripted cinematic game object and tells it to start.
	/// </summary>
	private void TriggerOutroCinematic()
	{
		// Falls back to LevelComplete when the tag is invalid or no tagged object exists. Enabling
		// PlayCinematicShot is what starts the outro.
		EndPreviousSection();

		if (!NTExtensions.IsTagValid(CinematicObjectTag))
		{
			// Support for legacy LevelManger lacking custom tag
			LevelComplete();
			return;
		}

		GameObject cinematicObject = GameObject.FindGameObjectWithTag(CinematicObjectTag);
		
		if (cinematicObject == null )
		{
			LevelComplete();
			return;
		}

		PlayCinematicShot playOutroCinematic = cinematicObject.GetComponent<PlayCinematicShot>();
		
		if (playOutroCinematic == null )
		{
			// This prevents charactercontroller from not playing the death animation when we kill enemies,
			// but there's no cinematics in the level.
			return;
		}
		
		playOutroCinematic.enabled = true;

		if (OutroCinematicStarted != null)
		{
			OutroCinematicStarted();
		}
	}
}
