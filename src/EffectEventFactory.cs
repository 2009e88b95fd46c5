/*
 * Wraps an NTCancelEffectOverride for one binding and table in an NTTimelineEvent with the given
 * duration.
 */
using UnityEngine;

public class EffectEventFactory
{
	public static
	NTTimelineEvent Create( EffectBinding bind, float duration, TableInternal inTable )
	{
		NTCancelEffectOverride cancelOverrideCmd = new NTCancelEffectOverride( inTable, bind );
		NTTimelineEvent resultEvent = new NTTimelineEvent( duration, cancelOverrideCmd );
		return resultEvent;
	}
}
