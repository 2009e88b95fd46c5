/*
 * One star on the objective panel. Its fill is advanced by repeated IsStarWorkDone calls rather
 * than by its own Update. The first call only resets and arms the star. Later calls add the
 * elapsed realtime to the fill and fire the start effects and a one-shot sound. Once the fill
 * passes timeToFill, the star plays its completion tweener and reports done only after
 * OnTweenFinish marks that tweener finished. While skipping, the fill and the tweener jump to
 * their end and the star reports done at once.
 */
using UnityEngine;

public class HUDObjectiveStar : MonoBehaviour
{
	public int starOrder = -1;
	public ParticleSystem[] effectsOnStart;

	private UISprite filledSprite;

	public float timeToFill = 1.0f;
	public AudioClip fillSound;
	
	private UITweener completedTweener;

	private bool isWorking = false;

	private float timeFilledSoFar = 0;

	private bool isTweenerTriggered = false;
	private bool isTweenerFinished = false;

	private bool isEffectTriggered = false;
	private bool isAudioTriggered = false;
	private float lastTick;




	/// <summary>
	/// Gets the star number.
	/// </summary>
	/// <returns>The star number.</returns>
	public int GetStarNumber()
	{
		return starOrder;
	}

	// Use this for initialization
	void Start() 
	{
		// The first child sprite serves as the fill, and this object's own tweener serves as the
		// completion animation. IsStarWorkDone uses both.
		filledSprite = GetComponentInChildren< UISprite >();
		if( filledSprite == null )
		{
		}

		completedTweener = GetComponent< UITweener >();
		if( completedTweener == null )
		{
		}

		lastTick = Time.realtimeSinceStartup;
	}

	void Update()
	{
	}

	/// <summary>
	/// Determines whether this star is work done.
	/// </summary>
	/// <returns><c>true</c> if this instance is star work done; otherwise, <c>false</c>.</returns>
	public bool IsStarWorkDone( bool isSkipping )
	{
		// Measured from lastTick, which is reset on every call; this elapsed time is added to the
		// fill on every call.
		float timeSpent = Time.realtimeSinceStartup - lastTick;
		lastTick = Time.realtimeSinceStartup;
		// An unarmed star spends this call resetting its state, so the first call always returns
		// false.
		if( isWorking == true )
		{
			if( isSkipping == false )
			{
				if( isEffectTriggered == false )
				{
					FireStartEffects();
					isEffectTriggered = false;
				}

				timeFilledSoFar += timeSpent;
				// With timeToFill 1.0 and 1.2 seconds accumulated, the ratio is 1.2. The sprite is
				// clamped to 1, but the raw ratio decides completion, and a ratio of exactly 1.0
				// does not yet count as full.
				float percentFilled = timeFilledSoFar / timeToFill;
				filledSprite.fillAmount = Mathf.Clamp01( percentFilled );
				filledSprite.MarkAsChanged();
				if( percentFilled > 1.0f )
				{
					if( isTweenerTriggered == false )
					{
						// The finish callback is attached here, and completion is reported on
						// later calls, so this call returns false.
						completedTweener.Play( true );
                        EventDelegate.Add(completedTweener.onFinished, OnTweenFinish);
						isTweenerTriggered = true;
						return false;
					}
					else
					{
						return isTweenerFinished;
					}
				}
			}
			else
			{
				// The skip path completes the star in a single call, whether or not it had started
				// filling.
				if( isTweenerTriggered == false )
				{
					filledSprite.fillAmount = 1.0f;
					filledSprite.MarkAsChanged();
					completedTweener.Play( true );
					completedTweener.SkipToEnd();
					isTweenerTriggered = true;
					isTweenerFinished = true;
				}
				return true;
			}
		}
		else
		{
			timeFilledSoFar = 0.0f;
			isTweenerTriggered = false;
			isTweenerFinished = false;
			isWorking = true;
		}
		return false;
	}

	public void OnTweenFinish( UITweener ourTweener )
	{
		OnTweenFinish();
	}

	public void OnTweenFinish()
	{
		isTweenerFinished = true;
	}

	private void FireStartEffects()
	{
		foreach( ParticleSystem effect in effectsOnStart )
		{
			if( effect )
			{
				if ( NGUITools.GetActive(effect.gameObject) == false ) 
				{
					NGUITools.SetActive(effect.gameObject, true);
				}

				if( effect.isPlaying == false ) 
				{
					effect.Play();
				}
			}
		}
		// The fill sound plays at most once in this star's lifetime.
		if( fillSound != null && isAudioTriggered == false )
		{
			NGUITools.PlaySound( fillSound );
			isAudioTriggered = true;
		}
	}
}
