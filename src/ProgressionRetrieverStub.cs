/*
 * Simulates a retrieval without a network call. It ignores the player ID, waits until the summed
 * frame times exceed duration, then decodes a fixed reply and succeeds. With a duration of 2 and
 * one-second frames, the second update reaches exactly 2 and still reports in progress; the third
 * succeeds.
 */
using UnityEngine;

public class ProgressionRetrieverStub : IPlayerProgressionRetriever
{
	IProgressResponseDecoder responseDecoder;

	string responseString = "{\"PlayerName\":\"TestPlayer\",\"MaxDistrict\":\"0\",\"MaxTower\":\"1\",\"MaxFloor\":\"3\"}";

	float	duration;
	float	timeElapsed;

	public ProgressionRetrieverStub(string playerID, IProgressResponseDecoder decoder, float timeToComplete)
	{
		responseDecoder = decoder;
		duration = timeToComplete;
	}

	public override ProgressRetrieveStatus Update(float deltaTime)
	{
		timeElapsed += deltaTime;

		if (timeElapsed > duration)
		{
			responseDecoder.Decode(responseString);
			return ProgressRetrieveStatus.RetrieveSucceeded;
		}

		return ProgressRetrieveStatus.RetrieveInProgress;
	}

	public override FriendProgressItem GetResult()
	{
		return responseDecoder.GetItem();
	}
}
