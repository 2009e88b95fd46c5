/*
 * Passes only when the object has a CombatHealth whose current health is strictly above MinHealth.
 */
using UnityEngine;

public class ActionCond_Health : ScriptableObject, ConditionInterface<GameObject>
{
	public float MinHealth;

	public bool IsValid(GameObject go)
	{
		CombatHealth combatHealth = go.GetComponent<CombatHealth>();
		if(combatHealth != null)
		{
			return combatHealth.CurrentHealth > MinHealth;
		}
		return false;
	}
}
