using System.Collections.Generic;

/// <summary>
/// A base class for encapsulation of events to be sent to analytics solutions.
/// </summary>
public abstract class AnalyticsEvent : IAnalyticsEvent
{
	/// <summary>
	/// Initializes a new instance of the <see cref="AnalyticsEvent"/> class.
	/// </summary>
	/// <param name='name'>
	/// The name of the event for analytics services receiving it.
	/// </param>
	/// <param name='attributes'>
	/// The attributes of the event to be submitted.
	/// </param>
	public AnalyticsEvent (string name, IEnumerable<IAnalyticsEventAttribute> attributes) : this (name, AnalyticsSubmitter.StatTier.Regular, attributes)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="AnalyticsEvent"/> class.
	/// </summary>
	/// <param name='name'>
	/// The name of the event for analytics services receiving it.
	/// </param>
	/// <param name='attributes'>
	/// The attributes of the event to be submitted.
	/// </param>
	public AnalyticsEvent (string name, params IAnalyticsEventAttribute[] attributes) : this (name, AnalyticsSubmitter.StatTier.Regular, attributes)
	{
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AnalyticsEvent"/> class.
	/// </summary>
	/// <param name='name'>
	/// The name of the event for analytics services receiving it.
	/// </param>
	/// <param name='tier'>
	/// The tier of the event (<see cref="AnalyticsSubmitter.StatTier"/>) for determining if it requires a successful receipt verification (or pass-through).
	/// </param>
	/// <param name='attributes'>
	/// The attributes of the event to be submitted.
	/// </param>
	AnalyticsEvent (string name, AnalyticsSubmitter.StatTier tier, IEnumerable<IAnalyticsEventAttribute> attributes)
	{
		// The public constructors always pass StatTier.Regular, so every event built through them
		// carries the Regular tier.
		Name = name;
		Attributes = attributes;
		Tier = tier;
	}
   
    /// <summary>
    /// The name of the event.
    /// </summary>
    public string Name
    {
        get;
        private set;
    }
    
    /// <summary>
    /// The attributes of the event.
    /// </summary>
    public IEnumerable<IAnalyticsEventAttribute> Attributes
    {
        get;
        private set;
    }

	/// <summary>
	/// The tier of the event (<see cref="AnalyticsSubmitter.StatTier"/>) for determining if the submitted events go through a successful receipt verification (or pass-through).
	/// </summary>
	public virtual AnalyticsSubmitter.StatTier Tier
	{
		get;
		private set;
	}

	/// <summary>
	/// Submits the event to the given analytics provider.
	/// </summary>
	public abstract void Submit (IAnalyticsSolutionProvider provider);
}
