using UnityEngine;

/// <summary>
/// What an attack selector is asked for: the height and direction the input calls for, who attacks
/// and whom.
/// </summary>
public class AttackSelectionContext
{
	public AttackSelectionContext(AttackHeight height, AttackDirection direction, GameObject attacker, GameObject target)
	{
		Height = height;
		Direction = direction;
		Attacker = attacker;
		Target = target;
	}

	public AttackHeight Height { get; private set; }
	public AttackDirection Direction { get; private set; }
	public GameObject Attacker { get; private set; }
	public GameObject Target { get; private set; }
}
