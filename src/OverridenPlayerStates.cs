/*
 * Maps the current player state to the configured override whose OriginalState matches it.
 */
using System;
using UnityEngine;

public class OverridenPlayerStates : ScriptableObject
{
	[SerializeField]
	private OverridenPlayerStateObject[] overridenStates;
	
	/// <summary>
	/// Returns the first matching entry in array order, or null if none matches.
	/// </summary>
	public OverridenPlayerState GetState(PlayerState currentState)
	{
		foreach(OverridenPlayerStateObject over in overridenStates)
		{
			if(over.OverrideState.OriginalState == currentState)
			{
				return over.OverrideState;
			}
		}
		
		return null;
	}
}

[Serializable]
public class OverridenPlayerStateObject
{
	[SerializeField][EditInlineNew(typeof(OverridenPlayerState))]
	private UnityEngine.Object overrideState;
	
	public OverridenPlayerState OverrideState
	{
		// Null if the serialized object is not an OverridenPlayerState.
		get { return overrideState as OverridenPlayerState; }
	}
}
