/// <summary>
/// The quality levels of the project's quality settings, by their index (QualitySettings.GetQualityLevel).
/// </summary>
public enum QualityLevel
{
	Low = 0,
	Medium = 1,
	High = 2
}
