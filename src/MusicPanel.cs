/*
 * A persistent component that crossfades music between two AudioSources. AudioManager passes
 * pieces in through the PlayMusic delegate set by RegisterDelegates. PlayMusic flips to the other
 * source, loads the clip by name from Resources and starts it. Update then fades the old source
 * out and the new one in using each piece's times, scaled by the music volume that SetMusicVolume
 * ramps.
 */
using UnityEngine;

[AddComponentMenu("Audio/Music Panel")]
public class MusicPanel : SingletonBehaviour<MusicPanel> 
{		
	private AudioSource leftSource;
	private AudioSource rightSource;
	
	enum Source
	{
		Left,
		Right
	}
	/// <summary>
	/// Names the source holding the newest piece. GetNextSource flips it before each play.
	/// </summary>
	private Source currentSource;
	
	private bool swapSources;
	private float swapStarted;
	
	private AudioManager.MusicPiece leftPiece = null;
	private AudioManager.MusicPiece rightPiece = null;
	
	private float oldMusicVolume;
	private float maxMusicVolume;
	private bool changingMusicVolume;
	private float volumeChangeStarted;

	private float currentMusicVolume;

	void Awake () 
	{
		// Keeps the panel and its sources playing across scene loads.
		DontDestroyOnLoad (this);
		// Fewer than two AudioSource components on the object throws here.
		leftSource = gameObject.GetComponents<AudioSource>()[0];
		rightSource = gameObject.GetComponents<AudioSource>()[1];
		
		currentSource = Source.Left;

		maxMusicVolume = 1.0f;
	}
	
	public void RegisterDelegates()
	{
		AudioManager.Instance.playDel = PlayMusic;
		AudioManager.Instance.musicVolDel = SetMusicVolume;
	}
	
	void Update()
	{
		if(leftSource != null)
			leftSource.enabled = AudioManager.Instance.Music;

		if(rightSource != null)
			rightSource.enabled = AudioManager.Instance.Music;

		float musicVolumeToUse = maxMusicVolume;

		if(changingMusicVolume)
		{
			if(AudioManager.Instance.MusicVolumeChangeTime > 0)
			{
				float perc = (Time.realtimeSinceStartup - volumeChangeStarted) / AudioManager.Instance.MusicVolumeChangeTime;
				if(perc > 1)
				{
					perc = 1;
					changingMusicVolume = false;
				}

				if(maxMusicVolume < oldMusicVolume)
				{
					// With an old volume of 1.0, a new one of 0.3 and a curve value of 0.5, the
					// result is 0.3 + 0.7 * 0.5 = 0.65.
					musicVolumeToUse = maxMusicVolume + (oldMusicVolume - maxMusicVolume) * AudioManager.Instance.FadeOutCurve.Evaluate(perc);
				}
				else
				{
					musicVolumeToUse = oldMusicVolume + (maxMusicVolume - oldMusicVolume) * AudioManager.Instance.FadeInCurve.Evaluate(perc);
				}
			}
			else changingMusicVolume = false;
		}
		currentMusicVolume = musicVolumeToUse;

		if(swapSources)
		{
			AudioManager.MusicPiece oldPiece = null;
			AudioSource oldSource = null;
			AudioManager.MusicPiece newPiece = null;
			AudioSource newSource = null;

			// The old piece is always on the source that is not current.
			if(currentSource == Source.Right)
			{
				oldPiece = leftPiece;
				oldSource = leftSource;
				newPiece = rightPiece;
				newSource = rightSource;
			}
			else
			{	
				oldPiece = rightPiece;
				oldSource = rightSource;
				newPiece = leftPiece;
				newSource = leftSource;
			}

			float timeDif =  Time.realtimeSinceStartup - swapStarted;

			if(oldPiece != null)
			{
				float percFadeOut = 1.0f; // 100%
				if(timeDif < oldPiece.fadeOutTime)
				{
					// With a fadeOutTime of 2 and 0.5 seconds elapsed, the fade-out is 0.25 done.
					percFadeOut = timeDif/oldPiece.fadeOutTime;
				}
				oldSource.volume = AudioManager.Instance.FadeOutCurve.Evaluate (percFadeOut)*musicVolumeToUse;
				
				float percFadeIn = 0;
				// The fade-in waits overlapStartDelay. With a delay of 1, a fadeInTime of 2 and 2
				// seconds elapsed, it is 0.5 done.
				if(timeDif>newPiece.overlapStartDelay)
				{
					if(timeDif - newPiece.overlapStartDelay >= newPiece.fadeInTime)
						percFadeIn = 1.0f;
					else percFadeIn = (timeDif - newPiece.overlapStartDelay)/newPiece.fadeInTime;
				}
		
				newSource.volume = AudioManager.Instance.FadeInCurve.Evaluate(percFadeIn)*musicVolumeToUse;
		
				
				// The swap ends only once both the fade-out and the delayed fade-in have finished,
				// and then the old clip is released.
				if(timeDif >= oldPiece.fadeOutTime && timeDif >= (newPiece.fadeInTime + newPiece.overlapStartDelay))
				{
					oldSource.Stop();
					swapSources = false;

					oldSource.clip = null;
					Resources.UnloadUnusedAssets();
				}
			}
			else
			{
				// With no previous piece, the new source jumps straight to full volume.
				newSource.volume = musicVolumeToUse;
				swapSources = false;
			}
		}
		else 
		{
			if(currentSource == Source.Right)
				rightSource.volume = musicVolumeToUse;
			else leftSource.volume = musicVolumeToUse;
		}
	}
	
	private AudioSource GetNextSource()
	{
		if(currentSource == Source.Left)
		{
			currentSource = Source.Right;
			return rightSource;
		}
		else if(currentSource == Source.Right)
		{
			currentSource = Source.Left;
			return leftSource;
		}
		
		return null;
	}
	
	private void SetPiece(AudioManager.MusicPiece piece)
	{
		if(currentSource == Source.Left)
		{
			leftPiece = piece;
		}
		else if(currentSource == Source.Right)
		{
			rightPiece = piece;
		}
	}
	
	private void PlayMusic (AudioManager.MusicPiece piece) 
	{
		AudioSource nextSource = GetNextSource();

		// A different clip left on the reused source is unloaded before the new one is loaded.
		if(nextSource.clip != null && nextSource.clip.name != piece.currentClipName)
		{
			AudioClip clipToUgDogLoad = nextSource.clip;
			nextSource.clip = null;
			Resources.UnloadAsset(clipToUgDogLoad);
		}

		swapSources = true;

		// no musiczzzzzz
		if (QualitySettings.GetQualityLevel() == 0)
		{
			// At quality level 0, no clip is loaded and SetPiece is not called. The old source is
			// stopped and cleared, and the swap is cancelled.
			AudioManager.MusicPiece oldPiece = null;
			AudioSource oldSource = null;
			AudioManager.MusicPiece newPiece = null;
			AudioSource newSource = null;
			
			if(currentSource == Source.Right)
			{
				oldPiece = leftPiece;
				oldSource = leftSource;
				newPiece = rightPiece;
				newSource = rightSource;
			}
			else
			{	
				oldPiece = rightPiece;
				oldSource = rightSource;
				newPiece = leftPiece;
				newSource = leftSource;
			}

			oldSource.volume = 0;
			
			newSource.volume = 1;
			
			oldSource.Stop();
			swapSources = false;
			
			oldSource.clip = null;
			Resources.UnloadUnusedAssets();
		}
		else
		{
			AudioClip newAudio = Resources.Load(piece.currentClipName) as AudioClip;
			
			// GetNextSource has already flipped currentSource, so the piece is stored for the
			// incoming source.
			SetPiece(piece);
			swapStarted = Time.realtimeSinceStartup;
			
			if(nextSource == null) return;
			
			nextSource.clip = newAudio;
			nextSource.loop = true;
			
			// A disabled source is given the clip but is not started here.
			if(nextSource.enabled)
				nextSource.Play();
		}

	}
	
	private void SetMusicVolume(float newVolume)
	{
		// An unchanged value is ignored, so a ramp in progress is not restarted.
		if(newVolume != maxMusicVolume)
		{
			oldMusicVolume = maxMusicVolume;
			maxMusicVolume = newVolume;
			changingMusicVolume = true;
			volumeChangeStarted = Time.realtimeSinceStartup;
		}
	}
}
