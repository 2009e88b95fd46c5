/// <summary>
/// What a barricade does when a strike lands on it.
/// </summary>
public interface IBarricadeReaction
{
	void PlayReaction();
}
