// Part of the stand-in for Unity's UnityEngine assembly: audio clips and sources, which play silently but take as long as their clips.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// In seconds; set by the asset's data, since there is no sound to measure.
		[field: SerializeField] public float length { get; set; }
	}

	// A source plays on the unscaled clock, as sound does in Unity, and stops at the end of its
	// clip unless it loops.
	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startedAt, startPosition, oneShotsEnd;
		[SerializeField] float sourcePitch = 1f;

		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1f;
		[field: SerializeField] public bool playOnAwake { get; set; } = true;

		static float Now
		{
			get { return Time.realtimeSinceStartup; }
		}

		float Position
		{
			get { return playing ? startPosition + (Now - startedAt) * sourcePitch : startPosition; }
		}

		float Length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled)
				{
					return false;
				}
				if (Now < oneShotsEnd)
				{
					return true;
				}
				return playing && clip != null && (loop || (Position >= 0f && Position < Length));
			}
		}

		// Play after Pause goes on from where the source was paused.
		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (!paused)
			{
				startPosition = 0f;
			}
			startedAt = Now;
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			startPosition = 0f;
			oneShotsEnd = 0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null && isActiveAndEnabled)
			{
				oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length);
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public static class AudioSettings
	{
		public static int outputSampleRate { get; set; } = 44100;
	}
}
