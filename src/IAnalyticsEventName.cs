/// <summary>
/// A piece of an analytics event name, as text.
/// </summary>
public interface IAnalyticsEventName
{
	string TextValue { get; }
}
