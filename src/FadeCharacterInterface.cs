/// <summary>
/// A character that can fade out of view.
/// </summary>
public interface FadeCharacterInterface
{
	void StartFadeOut();
}
