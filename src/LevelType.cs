/// <summary>
/// Normal is first, so the default value zero is Normal.
/// </summary>
public enum LevelType
{
	Normal,
	Endless,
}
