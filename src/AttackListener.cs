/// <summary>
/// Callbacks to the attacker when its own attack or windup starts.
/// </summary>
public interface AttackListener
{
	void AttackStartedByMe(CombatAttack attack);
	void WindupStartedByMe(CombatAttack attack);
}
