/*
 * Plays a tagged effect on an attack's victim, using the binding found in the attack source's
 * effects table. Run finishes in one step, and Finish has nothing to undo.
 */
using UnityEngine;
using System.Collections;



// Scriptable Object

public class AttackerEffectOnVictim : ScriptableObject, ActionInterface<CombatContextInterface>
{
	
	public EffectTag Tag;
	

	
	public IEnumerator Run(CombatContextInterface context)
	{
		if ( Tag == null )
			yield break;

		GameObject attackerObject = context.Attack.Attacker;
		GameObject victimObject = context.Victim;
		if ( attackerObject != null && victimObject != null )
		{
			// Both components are added if missing, so the lookup uses the source object's table
			// while the sound and particles play on the victim.
			CombatEffects ce = victimObject.GetOrCreateComponent<CombatEffects>();
			EffectsTableComponent etc = attackerObject.GetOrCreateComponent<EffectsTableComponent>();
			etc.PlayEffectOn( Tag, ce );
		}
		
		yield break;
	}
	
	
	
	public void Finish( CombatContextInterface context, bool interrupted )
	{
		// nothing to clean up
	}
}
