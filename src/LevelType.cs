/// <summary>
/// Normal is first, so the default value zero is Normal. Campaign and Arcade are the names the HUD
/// and the map use for the same normal tower levels.
/// </summary>
public enum LevelType
{
	Normal,
	Endless,
	Campaign = Normal,
	Arcade = Normal,
}
