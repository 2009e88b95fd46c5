/*
 * Resolves effect tags to bindings and plays their audio cue and particle prefab through a
 * CombatEffects. Overrides sit on top of the default list and win over it. RequestOverrideDuration
 * also schedules an event on the table's own timeline, which only moves forward when UpdateTable
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableInternal
{
	protected CombatEffects EffectsPlayer;
	protected List<EffectBinding> DefaultEffects;
	protected List<EffectBinding> Overrides = new List<EffectBinding>();
	protected NTTimeline Timeline = new NTTimeline();
	
	
	
	public TableInternal( CombatEffects inEP, List<EffectBinding> inEffects )
	{
		EffectsPlayer = inEP;
		// The list is kept by reference, so changes to the asset's list show up in later lookups.
		DefaultEffects = inEffects;
	}
	
	
	
	public
	void UpdateTable( float deltaTime )
	{
		Timeline.Update( deltaTime );
	}
	
	
	
	public
	void PlayEffect( EffectTag inTag )
	{
		PlayEffectOn( inTag, EffectsPlayer );
	}
	
	
	
	public
	void PlayEffectOn( EffectTag inTag, CombatEffects inEffectsPlayer )
	{
		EffectBinding bind = FindEffect( inTag );
		
		if ( bind != null )
		{
			if ( bind.Cue != null )
			{
				PlayAudioCue( bind.Cue, inEffectsPlayer );
			}
			if ( bind.PFX != null )
			{
				// PlayPFX reads bind.Socket, so any binding with a prefab needs a socket set.
				PlayPFX( bind.PFX, bind.Socket, bind.AttachEffectToSocket, inEffectsPlayer );
			}
		}
	}
	
	
	
	protected
	void PlayAudioCue( AudioCue inCue, CombatEffects inEffectsPlayer )
	{
		// play cue
		inEffectsPlayer.PlayAudioCue( inCue );
	}
	
	
	
	protected
	void PlayPFX( GameObject inPrefab, SocketData inSocket, bool inAttach, CombatEffects inEffectsPlayer )
	{
		if ( inAttach )
		{
			inEffectsPlayer.PlayAndAttachEffect( inPrefab, inSocket.SocketType );
		}
		else
		{
			inEffectsPlayer.PlayEffect( inPrefab, inSocket.SocketType, true );
		}
	}
	
	
	
	/// Search the effects overrides and then defaults for the EffectBinding for the incomming tag
	/// Returns NULL if tag not found
	protected
	EffectBinding FindEffect( EffectTag inTag )
	{
		EffectBinding replace = null;
		// Walking backwards makes the most recently added override for a tag win: adding override
		// A and then B for the same tag returns B. Tags match by reference.
		for ( int i = Overrides.Count - 1; i >= 0; --i )
		{
			EffectBinding bind = Overrides[i];
			if ( bind.Tag == inTag )
			{
				replace = bind;
				break;
			}
		}
		if ( replace != null )
		{
			return replace;
		}
		

		EffectBinding effect = null;
		foreach( EffectBinding bind in DefaultEffects )
		{
			if ( bind.Tag == inTag )
			{
				effect = bind;
				break;
			}
		}
		
		return effect;
	}
	
	
	
	public
	void RequestOverride( EffectBinding bind )
	{
		Overrides.Add(bind);
	}
	
	
	
	// This schedules the override's removal on the table's timeline
	public
	void RequestOverrideDuration( EffectBinding bind, float duration )
	{
		RequestOverride( bind );
		
		NTTimelineEvent ev = EffectEventFactory.Create( bind, duration, this );
		
		Timeline.ScheduleEvent( ev );
	}
	
	
	
	public
	void RemoveOverride( EffectBinding bind )
	{
		// List.Remove drops only the first matching entry, so a binding added twice stays active
		// until it is removed twice.
		Overrides.Remove( bind );
	}
}
