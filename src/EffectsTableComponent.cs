/*
 * Puts a TableInternal on a game object so effects can be played by tag and overridden for a
 * while. Awake builds the table around this object's CombatEffects and the asset's binding list,
 * Update advances its timeline by each frame's delta time, and the table-wide methods make one
 * call per binding.
 */
using UnityEngine;

public class EffectsTableComponent : MonoBehaviour
{
	public EffectsTable Table;
	
	protected
	TableInternal internalTable;
	
	void Awake()
	{
		CombatEffects ec = gameObject.GetOrCreateComponent<CombatEffects>();
		// With no asset assigned, an empty one is made, so lookups find nothing instead of
		// failing.
		if ( Table == null )
		{
			Table = ScriptableObject.CreateInstance<EffectsTable>();
		}
		internalTable = new TableInternal( ec, Table.Table );
	}
	
	
	
	void Update()
	{
		internalTable.UpdateTable( Time.deltaTime );
	}
	
	
	
	public
	void PlayEffect( EffectTag inTag )
	{
		internalTable.PlayEffect( inTag );
	}
	
	
	
	public void PlayEffectOn(EffectTag inTag, CombatEffects effectsPlayer)
	{
		internalTable.PlayEffectOn(inTag,effectsPlayer);
	}
	
	
	
	public
	void AnimEvent_PlayEffect( EffectTag inTag )
	{
		PlayEffect( inTag );
	}
	
	
	
	public
	void RequestOverrideDuration( EffectBinding bind, float duration )
	{
		internalTable.RequestOverrideDuration( bind, duration );
	}
	
	
	
	public
	void RequestOverride( EffectsTable table )
	{
		
		foreach( EffectBinding bind in table.Table )
		{
		
			internalTable.RequestOverride( bind );
		}
	}
	
	
	
	public
	void RequestOverrideDuration( EffectsTable table, float duration )
	{
		foreach( EffectBinding bind in table.Table )
		{
			internalTable.RequestOverrideDuration( bind, duration );
		}
	}
	
	
	
	public
	void RemoveOverride( EffectsTable table )
	{
		foreach ( EffectBinding bind in table.Table )
		{
			internalTable.RemoveOverride( bind );
		}
	}
}
