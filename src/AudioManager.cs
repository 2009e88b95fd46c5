/*
 * A singleton that chooses which music piece should play, tracks whether music and sound effects
 * are enabled, and fades the global listener volume when audio is paused. It does not play music
 * itself. Start wires playDel and musicVolDel through the music panel's RegisterDelegates, and
 * PlayMusic and SetWeaponMode then call those delegates. Scene loads pick a music type from the
 * level name. Update drives the pause fade over MuteTime using real time.
 */
using UnityEngine;

public class AudioManager : SingletonBehaviour<AudioManager>
{
	#region Musc

	/// <summary>
	/// These values are the keys GetAudioClip matches against each piece's clipType.
	/// </summary>
	public enum MusicClip
	{
		GamePlayNormal,
		GamePlayEndless,
		Map,
		MainMenu,
		Title,
		ArcadeMenu
	}

	[System.Serializable]
	public class MusicPiece
	{
		public float fadeInTime;
		public float fadeOutTime;
		public string[] clipNames;
		public MusicClip clipType;

		public float overlapStartDelay;

		/// <summary>
		/// PlayMusic advances this before each play and wraps it. With three clip names and a start
		/// of 0, the first play uses index 1.
		/// </summary>
		[HideInInspector] public int currentClipIndex;

		public string currentClipName
		{
			// This indexes clipNames directly, so an empty array throws here.
			get { return clipNames[currentClipIndex]; }
		}
	}

	public MusicPiece[] musicPieces;

	public GameObject musicPanel;
	private GameObject panel;

	public delegate void PlayMusicClip(MusicPiece piece);
	/// <summary>
	/// This stays null until the panel registers, and PlayMusic then selects a piece but nothing
	/// plays.
	/// </summary>
	public PlayMusicClip playDel;

	public delegate void SetMusicVolume(float musicVol);
	public SetMusicVolume musicVolDel;

	public AnimationCurve FadeInCurve;
	public AnimationCurve FadeOutCurve;

	#endregion


	#region Settings

	public bool Music = true;
	public bool SFX = true;

	public float MutedAudioVolume = 0.2f;

	public float MuteTime = 0.2f;

	public float WeaponModeMusicVolume = 0.3f;

	public float MusicVolumeChangeTime = 0.1f;

	private const int soundSourcesNativeSampleRate = 24000;
	
	private bool audioMuted = false;
	private bool mutingAudio = false;
	private float muteChangeStarted = 0;

	#endregion


	/// <summary>
	/// Counts outstanding disable requests, so nested callers must each re-enable.
	/// </summary>
	private int musicDisabled;

	#region Init / Update

	void Awake()
	{
		AudioSettings.outputSampleRate = soundSourcesNativeSampleRate;
	}

	void Start()
	{
		// Returns early when a panel is already held, so a second Start does not reset the
		// counter.
		if (panel != null)
			return;

		// An existing tagged panel is reused before the prefab is instantiated.
		panel = GameObject.FindGameObjectWithTag("AudioPanel");
		if (panel == null)
			panel = (GameObject)Instantiate(musicPanel);

		// reset
		musicDisabled = 0;
		panel.GetComponent<MusicPanel>().RegisterDelegates();
	}

	public void setMusicEnabled(bool enabled)
	{
		if (enabled)
		{
			// Two disables and then one enable leave the count at 1, so Music stays false.
			// Enabling at zero stays at zero.
			if (musicDisabled > 0)
				musicDisabled--;
		}
		else musicDisabled++;

		Music = (musicDisabled == 0);
		SaveData.Instance.SaveAudioSettings();
	}

	public void setSFXEnabled(bool enabled)
	{
		SFX = enabled;
		if (enabled)
			NGUITools.soundVolume = 1f;
		else NGUITools.soundVolume = 0f;

		SaveData.Instance.SaveAudioSettings();
		
	}

	public void PlayMusic(MusicClip whichMusic)
	{
		MusicPiece clip = GetAudioClip(whichMusic);
		if (clip == null) 
			return;

		clip.currentClipIndex++;
		if (clip.currentClipIndex >= clip.clipNames.Length)
			clip.currentClipIndex = 0;

		// play the music clip
		if (clip != null && playDel != null)
			playDel (clip);
	}

	public MusicPiece GetAudioClip(MusicClip whichMusic)
	{
		// The first piece with a matching type wins, and later duplicates are ignored.
		foreach (MusicPiece currentClip in musicPieces)
		{
			if (whichMusic == currentClip.clipType)
				return currentClip;
		}

		return null;
	}

	// should be in its own file
	public enum Which
	{
		Music,
		SFX
	}
	
	void Update()
	{
		float volume = 1.0f;

		if (mutingAudio)
		{
			// Real time keeps the fade running even when the time scale is 0. With MuteTime 0.2,
			// the fade is half done after 0.1 seconds.
			float perc = (Time.realtimeSinceStartup - muteChangeStarted) / MuteTime;
			if (perc > 1.0f)
			{
				perc = 1.0f;
				mutingAudio = false;
			}

			if (audioMuted)
			{
				// A curve value of 0 gives MutedAudioVolume and 1 gives full volume. FadeOutCurve
				// is used while muting.
				volume = MutedAudioVolume + ((1 - MutedAudioVolume) * FadeOutCurve.Evaluate(perc));
			}
			else
			{
				volume = MutedAudioVolume + ((1 - MutedAudioVolume) * FadeInCurve.Evaluate(perc));
			}

			AudioListener.volume = volume;
		}
	}

	void OnLevelWasLoaded()
	{
		// Any other scene name leaves the current music unchanged.
		switch (Application.loadedLevelName)
		{
		case "MainMenu":
			PlayMusic(MusicClip.MainMenu);
			break;

		case "MapScreen":
			PlayMusic(MusicClip.Map);
			break;

		case "TitleScreen":
			PlayMusic(MusicClip.Title);
			break;

		case "ArcadeMode":
			PlayMusic(MusicClip.ArcadeMenu);
			break;
		}
	}

	#endregion

	public void SetAudioPaused(bool pause)
	{
		// Repeating the current state is ignored, so a running fade is not restarted.
		if (audioMuted != pause)
		{
			audioMuted = pause;
			if (MuteTime > 0.0f)
			{
				mutingAudio = true;
				muteChangeStarted = Time.realtimeSinceStartup;
			}
			else if (audioMuted)
				AudioListener.volume = MutedAudioVolume;
			else
				AudioListener.volume = 1.0f;
		}
	}

	public void SetWeaponMode(bool weaponMode)
	{
		if (weaponMode)
			musicVolDel(WeaponModeMusicVolume);
		else musicVolDel(1.0f);
	}
}
