/// <summary>
/// Picks the reaction to a contact. PlayerStrikeReceiver treats a null result as a plain hit.
/// </summary>
public interface ReactionSelectorInterface
{
	ReactionInterface SelectReaction(CombatContact contact);
}
