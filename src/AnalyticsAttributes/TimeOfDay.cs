namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the game's time of day.
	/// </summary>
	public struct TimeOfDay: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="hours">The hour to be set</param>
		/// <param name="minutes">The minute to be set</param>
		public TimeOfDay(int hours, int minutes)
		{
			// The hour and minute are stored as given, with no range check.
			Hours = hours;
			Minutes = minutes;
		}

		public int Hours { get; private set; }
		public int Minutes { get; private set; }

		/// <summary>
		/// This returns "time_of_day".
		/// </summary>
		public string Id { get { return "time_of_day"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return string.Format("{0}.{1}", Hours.ToString(), Minutes < 30 ? "00" : "30"); } }

		/// <summary>
		/// This provides the value associated with the current local time.
		/// </summary>
		public static TimeOfDay CurrentLocalTime
		{
			get
			{
				// Uses the device's local clock, not UTC.
				System.DateTime now = System.DateTime.Now;
				return new TimeOfDay(now.Hour, now.Minute);
			}
		}
	}
}
