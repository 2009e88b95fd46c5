using System.Collections.Generic;

/// <summary>
/// An event to be sent to analytics solutions.
/// </summary>
public interface IAnalyticsEvent
{
	string Name { get; }
	IEnumerable<IAnalyticsEventAttribute> Attributes { get; }
	AnalyticsSubmitter.StatTier Tier { get; }

	/// <summary>
	/// Hands the event to the provider through the provider call that fits the kind of event.
	/// </summary>
	void Submit(IAnalyticsSolutionProvider provider);
}
