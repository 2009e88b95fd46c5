/// <summary>
/// One key/value pair of an analytics event: the key the analytics backend sees and the value as text.
/// </summary>
public interface IAnalyticsEventAttribute
{
	string Id { get; }
	string TextValue { get; }
}
