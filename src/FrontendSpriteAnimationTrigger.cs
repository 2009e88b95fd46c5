/*
 * Replays a non-looping sprite animation at random intervals. The countdown only runs while the
 * animation is idle, so each wait starts after the previous play ends.
 */
using UnityEngine;

public class FrontendSpriteAnimationTrigger : MonoBehaviour
{
	public float meanTimeToTrigger = 5.0f;
	public float maxVariation = 2.5f;
	
	private UISpriteAnimation animator;
	private float timeToTrigger = 0.0f;

	private void Start()
	{
		animator = GetComponent<UISpriteAnimation>();
		animator.loop = false;

		timeToTrigger = CalculateTimeToNextTrigger();
	}
	
	private void Update()
	{
		if( !animator.isPlaying )
		{
			timeToTrigger -= Time.deltaTime;
			
			if(timeToTrigger < 0.0f )
			{				
				animator.Reset();
				timeToTrigger = CalculateTimeToNextTrigger();
			}
		}
	}
	
	private float CalculateTimeToNextTrigger()
	{
		// With the defaults 5 and 2.5, waits fall between 2.5 and 7.5 seconds. If maxVariation
		// exceeds the mean, negative waits fire on the next idle frame.
		float result = Random.Range(meanTimeToTrigger - maxVariation, meanTimeToTrigger + maxVariation);
		
		return result;
	}
}
