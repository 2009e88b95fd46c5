/*
 * Keeps a list of active time dilation requests and, after every add or remove, sets
 * Time.timeScale to the slowest requested scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class NTChronomatic_Slowest : NTChronomatic
{
	protected List<NTTimeDilationRequest>	Requests = new List<NTTimeDilationRequest>();

	public override void AddRequest( NTTimeDilationRequest inRequest )
	{
		Requests.Add(inRequest);
		Time.timeScale = CalculateTimeScale();
	}
	public override void RemoveRequest( NTTimeDilationRequest inRequest )
	{
		Requests.Remove(inRequest);
		Time.timeScale = CalculateTimeScale();
	}

	protected float CalculateTimeScale()
	{
		// Starting at 1 means no requests give normal speed and scales above 1 never apply;
		// requests of 0.5 and 0.2 give 0.2.
		float Scale = 1.0f;
		foreach( NTTimeDilationRequest request in Requests )
		{
			Scale = Mathf.Min( Scale, request.Scale );
		}
		return Scale;
	}
}
