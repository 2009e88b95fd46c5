/*
 * Temporary upgrade that counts down by frame time and is complete once the remaining seconds
 * reach zero or below.
 */
using UnityEngine;

public class CountdownUpgrade : CustomisationPlayer.TemporaryUpgrade
{
	public float originalSeconds;
	public float secondsRemaining;

	public void ReduceCountdown()
	{
		secondsRemaining -= Time.deltaTime;
	}

	public bool IsComplete()
	{
		return (secondsRemaining <= 0.0f);
	}
}
