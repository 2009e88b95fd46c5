/// <summary>
/// Marks the map's clickable districts and towers.
/// </summary>
public interface IFrontendMapInfo
{
}
