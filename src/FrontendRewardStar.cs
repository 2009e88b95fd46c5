/*
 * Animates one reward star in stages and is polled each frame through IsStarWorkDone. The first
 * call only resets state and arms the star. Later calls fill the sprite over timeToFill seconds,
 * then play the completion tweener, and report done once the tweener's onFinished callback runs.
 * When skipping, the star fills at once, jumps the tweener to its end and returns true.
 */
using UnityEngine;

public class FrontendRewardStar : MonoBehaviour 
{
    public int starOrder = -1;                         //1 first
	public float timeToFill = 1.0f;
	public ParticleSystem[] effectsOnStart;
	public AudioClip fillSound;
    
	private UISprite filledSprite;
	private UITweener completedTweener;
		
	private bool isWorking = false;
	private bool isTweenerTriggered = false;
	private bool isTweenerFinished = false;

	private bool isEffectTriggered = false;
	private bool isAudioTriggered = false;

	private float timeFilledSoFar = 0.0f;
	
	public int GetStarNumber()
	{
		return starOrder;
	}

	private void Start()
	{
		filledSprite = GetComponentInChildren<UISprite>();
		
		completedTweener = GetComponent<UITweener>();
	}
	
	/// <summary>
	/// Returns true only when the star has finished, so callers keep polling until then. Each poll
	/// adds one frame's deltaTime to the fill.
	/// </summary>
	public bool   IsStarWorkDone(bool isSkipping)
	{
		if(isWorking)					
		{
			if(!isSkipping)
			{
				if(!isEffectTriggered)
				{
					FireStartEffects();
					isEffectTriggered = false;
				}
			
				timeFilledSoFar += Time.deltaTime;		
				
				float currentFill = timeFilledSoFar / timeToFill;
				filledSprite.fillAmount = Mathf.Clamp01(currentFill);
				filledSprite.MarkAsChanged();
				
				// The check is strictly greater than 1, so a frame that lands exactly on full
				// still returns false. Example: timeToFill 1.0 needs more than one second of
				// accumulated time.
				if(currentFill > 1.0f)
				{	
					if(!isTweenerTriggered)
					{
						completedTweener.Play(true);
						
						// The listener is added after Play. From then on, completion is reported
						// through isTweenerFinished on later polls.
						EventDelegate.Add(completedTweener.onFinished, OnTweenFinish);
						isTweenerTriggered = true;
																						
						return false;	
					}
					else
					{				
						return isTweenerFinished;
					}			
				}
				else
				{
					return false;	
				}
			}
			else
			{
				// The skip path does its work once, then keeps returning true on every later call.
				if(!isTweenerTriggered)
				{
					filledSprite.fillAmount = 1.0f;
					filledSprite.MarkAsChanged();
					completedTweener.Play(true);
					completedTweener.SkipToEnd();
										
					isTweenerTriggered = true;
					isTweenerFinished = true;
				}
				return true;	
			}
		}
		else
		{
			// isAudioTriggered is not reset here, so the fill sound plays at most once per
			// component.
			timeFilledSoFar = 0.0f;
			
			isTweenerTriggered = false;	
			isTweenerFinished = false;		
	
			isWorking = true;
			return false;
		}
	}
	
	/// <summary>
	/// Overload matching the tweener callback shape; the argument is ignored.
	/// </summary>
	public void OnTweenFinish(UITweener ourTweener)
	{
		OnTweenFinish();
	}
	
	public void OnTweenFinish()
	{		
		isTweenerFinished = true;
	}

	/// <summary>
	/// Activates and plays each assigned particle system that isn't already playing, then plays the
	/// fill sound once.
	/// </summary>
	private void FireStartEffects()
	{
		foreach(ParticleSystem currEffect in effectsOnStart)
		{
			if(currEffect) 
			{
				if(NGUITools.GetActive( currEffect.gameObject ) == false)
				{
					NGUITools.SetActive( currEffect.gameObject, true);
				}

				if(!currEffect.isPlaying)
				{
					currEffect.Play();
				}
			}
		}
		
		if(fillSound !=  null && !isAudioTriggered)
		{
            NGUITools.PlaySound(fillSound);
			isAudioTriggered = true;
		}
	}
}
