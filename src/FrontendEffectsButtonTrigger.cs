/*
 * Plays a set of particle systems when clicked, activating any inactive ones first, and then
 * watches them every frame. While a play request is pending, paused systems are stopped until
 * every entry counts as playing. When a finish callback is assigned, it fires once on the frame
 * the systems go from playing to finished, and is then cleared.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Trigger Effect (Non-looping)")]
public class FrontendEffectsButtonTrigger : MonoBehaviour
{
	public delegate void OnEffectsFinishDel();
	
	public ParticleSystem[] effects;
	
	private bool playRequest			= false;
	private bool wasPlayingLastFrame	= false;
	
	public OnEffectsFinishDel OnEffectsFinish;
	
	void OnClick()
	{
		foreach(ParticleSystem effect in effects)
		{
			if(effect)
			{
				if(!NGUITools.GetActive(effect.gameObject))
					NGUITools.SetActive(effect.gameObject, true);
				
				if(!effect.isPlaying)
					effect.Play();
				
				playRequest	= true;
			}
		}
	}
	
	void Update()
	{
		if(playRequest)
		{
			int numPlaying	= 0;
			
			foreach(ParticleSystem effect in effects)
			{
				if(effect)
				{
					if(effect.isPaused)
						effect.Stop();
					else if(!effect.isStopped)
						numPlaying++;
				}
				else
				{
					numPlaying++;
				}
			}
			
			// The request stays set until every entry counts as playing, and missing entries count
			// as playing; with 3 entries where 2 are running and 1 is missing, numPlaying is 3 and
			// the request clears.
			playRequest	= numPlaying != effects.Length;
		}
		
		if(OnEffectsFinish != null)
		{
			int numAlive	= 0;
			
			foreach(ParticleSystem effect in effects)
			{
				if(effect && !effect.IsAlive())
					numAlive++;
			}
			
			// numAlive counts systems that are no longer alive, so the set counts as playing while
			// fewer than all entries have died; with 2 systems and 1 finished, 1 < 2 means still
			// playing.
			bool isPlayingNow	=	numAlive < effects.Length;
			
			// This fires only on the playing-to-finished transition, and Cleanup then drops the
			// callback so each assignment runs at most once.
			if(wasPlayingLastFrame && !isPlayingNow)
			{
				if(OnEffectsFinish != null)
					OnEffectsFinish();
				
				Cleanup();
			}
			
			wasPlayingLastFrame	= isPlayingNow;
		}
	}
	
	void Cleanup()
	{
		OnEffectsFinish	= null;
	}
}
