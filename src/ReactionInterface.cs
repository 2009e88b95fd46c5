/// <summary>
/// The victim's answer to a contact. Impacted tells whether the strike counts as a hit; a reaction
/// that does not impact, such as an attack played back, leaves the victim unharmed.
/// </summary>
public interface ReactionInterface
{
	void Play(CombatContact contact);
	bool Impacted { get; }
}
