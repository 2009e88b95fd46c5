/*
 * Wraps one pending WWW request for a player's progress and is polled each frame with the elapsed
 * time. Errors are checked before completion, and an error starting with "403" counts as not
 * authenticated. A finished request's text goes to the decoder. An unfinished request fails once
 * duration seconds have added up.
 */
using System;
using UnityEngine;

public class ProgressionRetrieverFromWWW : IPlayerProgressionRetriever
{
	IProgressResponseDecoder	decoder;

	float				duration;
	float				timeElapsed;

	WWW	www;

	public ProgressionRetrieverFromWWW(WWW inWWW, IProgressResponseDecoder inDecoder, float timeToComplete)
	{
		decoder			= inDecoder;
		duration		= timeToComplete;
		www				= inWWW;
	}

	public override ProgressRetrieveStatus Update(float deltaTime)
	{
		timeElapsed += deltaTime;

		if (!String.IsNullOrEmpty(www.error))
		{
			return www.error.StartsWith("403") ? ProgressRetrieveStatus.RetrieveNotAuthenticated : ProgressRetrieveStatus.RetrieveFailed;
		}
		else if (www.isDone)
		{
			decoder.Decode(www.text.ToString());

			return ProgressRetrieveStatus.RetrieveSucceeded;
		}
		else if (timeElapsed >= duration)
		{
			return ProgressRetrieveStatus.RetrieveFailed;
		}

		return ProgressRetrieveStatus.RetrieveInProgress;
	}

	public override FriendProgressItem GetResult()
	{
		return decoder.GetItem();
	}
}
