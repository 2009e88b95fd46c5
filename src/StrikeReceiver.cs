/// <summary>
/// A component that takes the strikes landing on its object. ReceiveStrike records on the contact
/// what the strike did (Impacted, CausedDeath, Evaded, ...).
/// </summary>
public interface StrikeReceiver
{
	void ReceiveStrike(CombatContact contact);
	bool WillImpact(CombatContact contact);
}
