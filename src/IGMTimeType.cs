/// <summary>
/// Units a span can be counted in: minutes, hours, days or sessions.
/// </summary>
public enum IGMTimeType
{
	Minutes,
	Hours,
	Days,
	Sessions,
}
