/*
 * Moves a ParticleSystemRenderer's length scale linearly from startSize to endSize over
 * transitionTime seconds, then holds it there.
 */
using UnityEngine;

public class RampLengthScaleOverTime : MonoBehaviour
{
	public float startSize = 1f;
	public float endSize = 2f;
	public float transitionTime = 1f;
	float fScaleDeltaPerSecond = 1f;
	private ParticleSystemRenderer pRenderer;
	
	bool bShrinking;

	void Start ()
	{
		startSize = Mathf.Max(startSize, 0f);
		endSize = Mathf.Max(endSize, 0f);
		transitionTime = Mathf.Max(transitionTime, 0.001f);

		// For example, going from 2 to 0.5 over 0.5 s gives -3 per second. transitionTime is kept
		// at least 0.001, so the division never has a zero divisor.
		fScaleDeltaPerSecond = (endSize-startSize) / transitionTime;
		// Check if it's an expand or shrink
		bShrinking = fScaleDeltaPerSecond < 0f;

		pRenderer = gameObject.GetComponent<ParticleSystemRenderer>();
		if(pRenderer)
		{
			pRenderer.lengthScale = startSize;
		}
	}
	
	void Update ()
	{
		if(pRenderer)
		{
			pRenderer.lengthScale += fScaleDeltaPerSecond * Time.deltaTime;
			// Clamp needs the smaller bound first, so the bounds swap when shrinking.
			if(bShrinking)
			{
				pRenderer.lengthScale = Mathf.Clamp(pRenderer.lengthScale, endSize, startSize);
			}
			else
			{
				pRenderer.lengthScale = Mathf.Clamp(pRenderer.lengthScale, startSize, endSize);
			}
		}

	}
}
