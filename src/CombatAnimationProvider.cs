/// <summary>
/// A state context that can play combat animations.
/// </summary>
public interface CombatAnimationProvider
{
	CombatAnimation CombatAnimation { get; }
}
