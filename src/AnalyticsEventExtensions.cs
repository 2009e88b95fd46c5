using System.Collections.Generic;

/// <summary>
/// The forms in which providers send an event's attributes.
/// </summary>
public static class AnalyticsEventExtensions
{
	/// <summary>
	/// The attributes as key/value text. An attribute whose key comes again replaces the earlier one.
	/// </summary>
	public static Dictionary<string, string> ToDictionary(this IAnalyticsEvent analyticsEvent)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (IAnalyticsEventAttribute attribute in analyticsEvent.Attributes)
		{
			values[attribute.Id] = attribute.TextValue;
		}

		return values;
	}

	/// <summary>
	/// The attributes as one JSON object of strings.
	/// </summary>
	public static string ToJson(this IAnalyticsEvent analyticsEvent)
	{
		return MiniJSON.Json.Serialize(analyticsEvent.ToDictionary());
	}
}
