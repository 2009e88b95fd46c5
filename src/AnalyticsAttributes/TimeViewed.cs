namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the amount of time seen.
	/// </summary>
	public struct TimeViewed: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public TimeViewed(System.TimeSpan value)
		{
			// Sent under "time_viewed".
			Value = value;
		}

		/// <summary>
		/// This returns the amount of time viewed.
		/// </summary>
		public System.TimeSpan Value { get; private set; }

		/// <summary>
		/// This returns "time_viewed".
		/// </summary>
		public string Id { get { return "time_viewed"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.TotalSeconds.ToString(); } }
	}
}
