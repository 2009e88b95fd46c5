/*
 * Plays SequentialClips one after another on the attached AudioSource, starting in Awake. Update
 * moves to the next clip when the source stops. After the last clip, it either loops or the
 * component shuts itself down after the clip's length. FinishSequentialAudio fades out along a
 * curve over FadeOutTime, or stops at once when that time is not positive.
 */
using UnityEngine;

public class SequentialAudio : MonoBehaviour
{
	public AudioClip[] SequentialClips;
	public bool LoopFinalClip;
	
	public float FadeOutTime;
	public AnimationCurve FadeOutCurve;
	
	private int CurrentAudioIndex;
	
	private bool FadingAudio = false;
	private float FadeStartTime;
	
	void Awake()
	{
		CurrentAudioIndex = 0;
		
		audio.enabled = true;
		audio.volume = 1.0f;
		
		PlayNextClip();
	}
	
	void PlayNextClip()
	{
		if(SequentialClips.Length <= 0)
			return;
		
		audio.clip = SequentialClips[CurrentAudioIndex];
		audio.loop = false;
		
		// With three clips, the third assignment brings the index to 3, which equals the length.
		CurrentAudioIndex += 1;
		
		// Once the last clip is assigned it either loops or the component is shut down after it plays.
		if( CurrentAudioIndex == SequentialClips.Length)
		{
			if(LoopFinalClip)
				audio.loop = true;
			else Invoke("KillSequentialAudio", audio.clip.length);
		}
		// Sound effects being off leaves the clip assigned but not playing.
		if (AudioManager.Instance.SFX)
			audio.Play();
	}
	
	public void Update()
	{
		if(CurrentAudioIndex < SequentialClips.Length && !audio.isPlaying)
			PlayNextClip();
		
		if(FadingAudio)
		{
			// With a FadeOutTime of 2, one second after finishing began the curve is sampled at
			// 0.5.
			float percFade = (Time.realtimeSinceStartup - FadeStartTime)/FadeOutTime;
			audio.volume = FadeOutCurve.Evaluate(percFade);
		}
	}
	
	public void FinishSequentialAudio()
	{
		if(audio.enabled)
		{
			if(FadeOutTime > 0)
			{
				FadingAudio = true;
				FadeStartTime = Time.realtimeSinceStartup;
			}
			else KillSequentialAudio();
		}
	}
	
	public void KillSequentialAudio()
	{
		CancelInvoke("PlayNextClip");
		audio.Stop();
		audio.enabled = false;
	}
}
