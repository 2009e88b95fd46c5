/*
 * Persists game-wide settings and progress to PlayerPrefs and wires the player's health data into
 * the level lifecycle. On start it loads player health, the intro-movie flag, audio settings and
 * the last level played. LevelManager events drive the rest: each level start registers a spawn
 * listener that feeds the stored PlayerSaveData into the new PlayerController, each level exit
 * removes that listener, and each level change copies the controller's state back and saves it.
 * CurrentLevelData is the plain district/tower/floor record used when saving the last level.
 */
using UnityEngine;
using System;

public class CurrentLevelData
{
	public bool IsEndless;
	public int DistrictIndex;
	public int TowerIndex;
	public int FloorIndex;
	public CurrentLevelData()
	{

	}

	public CurrentLevelData(int DistrictIndex, int TowerIndex, int FloorIndex)
	{
		this.DistrictIndex = DistrictIndex;
		this.TowerIndex = TowerIndex;
		this.FloorIndex = FloorIndex;
		this.IsEndless = false;
	}
}

public class SaveData : SingletonBehaviour<SaveData>
{
	public const string LevelProgressionKey = "LevelProgressionData";
	const string LastLevelPlayedKey = "LastLevelPlayed";
	const string IntroMoviePlayedKey = "IntroMoviePlayed";
	private const int IntroMoviePlayedVersion = 1;
	const string MusicKey = "MusicSoundOn";
	const string SFXKey = "SFXSoundOn";

	[SerializeField] private PlayerSaveData m_PlayerSaveData = null;

	public static PlayerSaveData PlayerSaveData 
	{ 
		get 
		{ 
			// Static access goes through the singleton instance; the data object itself is
			// assigned in the serialized field.
			return Instance.m_PlayerSaveData; 
		} 
	}

	void Awake()
	{
		LevelManager.Instance.LevelChanged += OnLevelChanged;
		LevelManager.Instance.LevelStarted += RegisterPlayerControllerCallbacks;
		LevelManager.Instance.LevelExit += UnregisterPlayerControllerCallbacks;
	}

	void Start()
	{
		m_PlayerSaveData.Load(); // needs to be loaded before PlayerController is started
		LoadIntroMoviePlayed();
		LoadAudioSettings();
		LoadLastLevelPlayed();
	}


	void RegisterPlayerControllerCallbacks()
	{
		PlayerController.AddLocalPlayerListener(OnPlayerSpawned, null);
	}
	void UnregisterPlayerControllerCallbacks()
	{
		PlayerController.RemoveLocalPlayerListener(OnPlayerSpawned, null);
	}

	void OnDestroy()
	{
		// Skips unsubscribing when no LevelManager instance is available at teardown.
		if (LevelManager.Instance == null)
		{
			return;
		}
		LevelManager.Instance.LevelChanged -= OnLevelChanged;
		LevelManager.Instance.LevelStarted -= RegisterPlayerControllerCallbacks;
		LevelManager.Instance.LevelExit -= UnregisterPlayerControllerCallbacks;
	}

	void OnPlayerSpawned (PlayerController pc)
	{
		pc.Load(PlayerSaveData);
	}

	public void SaveLevelProgression()
	{
		string progressionData = LevelProgressionData.Instance.GetProgressionDataToSave();
		PlayerPrefs.SetString(LevelProgressionKey, progressionData);
		PlayerPrefs.Save();
	}

	public void LoadLevelProgression()
	{
		LevelProgressionData.Instance.Load(PlayerPrefs.GetString(LevelProgressionKey));
		// A profile with no progression saved yet starts with the first floor unlocked.
		if (PlayerPrefs.GetString(LevelProgressionKey) == string.Empty)
		{
			LevelProgressionData.Instance.ResetAllLevels();
		}
	}

	void OnLevelChanged(int DistrictIndex, int TowerIndex, int FloorIndex)
	{
		if (PlayerController.LocalPlayer != null)
		{
			// Copies live player state into PlayerSaveData before it is saved below; with no local
			// player, the stored values are saved unchanged.
			PlayerController.LocalPlayer.Save(PlayerSaveData);
		}

		// save the cached local data
		PlayerSaveData.Save();
	}

	// LastLevelPlayed

	public void SaveLastLevelPlayed()
	{
		CurrentLevelData level = LevelManager.Instance.LatestLevel;

		// Stored as district|tower|floor|endless, for example "0|2|5|False".
		PlayerPrefs.SetString(LastLevelPlayedKey, string.Format("{0}|{1}|{2}|{3}", level.DistrictIndex, level.TowerIndex, level.FloorIndex, level.IsEndless));
		PlayerPrefs.Save();
	}

	void LoadLastLevelPlayed()
	{
		string lastLevel = PlayerPrefs.GetString(LastLevelPlayedKey, String.Empty);
		if(string.IsNullOrEmpty(lastLevel))
		{
			return;
		}

		string[] split = lastLevel.Split('|');
		// Fewer than four parts leaves the latest level untouched.
		if(split.Length < 4)
		{
			return;
		}
		int district = int.Parse(split[0]);
		int tower = int.Parse(split[1]);
		int floor = int.Parse(split[2]);

		bool endless = bool.Parse(split[3]);
		endless = false;

		// The level is restored as non-endless whatever the stored flag said, and the tower's last
		// visited floor is set to that same floor.
		LevelManager.Instance.SetLatestLevelData(district, tower, floor, endless);
		LevelManager.Instance.SetLastVisitedFloorForTower(district, tower, floor);
	}


	// IntroMovie
	public bool IntroMoviePlayed{ get; private set; }
	public void SaveIntroMoviePlayed()
	{
		// Stored as version|played, for example "1|1"; a change to IntroMoviePlayedVersion makes
		// older entries read as not played.
		PlayerPrefs.SetString(IntroMoviePlayedKey, IntroMoviePlayedVersion + "|" + 1 );
		PlayerPrefs.Save();
	}
	
	void LoadIntroMoviePlayed()
	{
		string introPlayed = PlayerPrefs.GetString(IntroMoviePlayedKey);
		
		if(string.IsNullOrEmpty(introPlayed))
		{
			IntroMoviePlayed = false;
			return;
		}
		
		string[] split = introPlayed.Split('|');
		if(split.Length < 2)
		{
			IntroMoviePlayed = false;
			return;
		}
		
		if(int.Parse(split[0]) != IntroMoviePlayedVersion)
		{
			IntroMoviePlayed = false;
			return;
		}
		
		IntroMoviePlayed = (int.Parse(split[1]) > 0);
	}


	// Audio
	public void SaveAudioSettings()
	{
		PlayerPrefs.SetInt(MusicKey, (AudioManager.Instance.Music ? 1 : 0));
		PlayerPrefs.SetInt(SFXKey, (AudioManager.Instance.SFX ? 1 : 0));
		PlayerPrefs.Save();
	}
	
	void LoadAudioSettings()
	{
		// Missing keys default to 1, so music and sound effects start enabled.
		int music = PlayerPrefs.GetInt(MusicKey, 1);
		int sfx = PlayerPrefs.GetInt(SFXKey, 1);
		AudioManager.Instance.setMusicEnabled(music > 0);
		AudioManager.Instance.setSFXEnabled(sfx > 0);
	}
}
