using System;

namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the amount of time the player spent in a level.
	/// </summary>
	public struct TimeInLevel: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public TimeInLevel(System.TimeSpan value)
		{
			// Sent under "level_time".
			Value = value;
		}

		/// <summary>
		/// This returns the time spent in the level.
		/// </summary>
		public System.TimeSpan Value { get; private set; }

		/// <summary>
		/// This returns "level_time".
		/// </summary>
		public string Id { get { return "level_time"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.TotalSeconds.ToString(); } }
	}
}
