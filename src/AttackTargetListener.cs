/// <summary>
/// Callback to a target when an attack on it starts.
/// </summary>
public interface AttackTargetListener
{
	void AttackStartedOnMe(CombatAttack attack);
}
