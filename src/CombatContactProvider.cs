/// <summary>
/// A combat context that stands for one contact, so conditions answer for that contact alone.
/// </summary>
public interface CombatContactProvider
{
	CombatContact Contact { get; }
}
