/// <summary>
/// Barricade reaction whose PlayReaction does nothing when it is called.
/// </summary>
public class NullBarricadeReaction : IBarricadeReaction
{
	public void PlayReaction() {}
}
