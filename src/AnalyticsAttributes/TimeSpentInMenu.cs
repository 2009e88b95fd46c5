namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the amount of time spent in a menu.
	/// </summary>
	public struct TimeSpentInMenu: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public TimeSpentInMenu(System.TimeSpan value)
		{
			// Sent under "time_spent_in_menu".
			Value = value;
		}

		/// <summary>
		/// This returns the time spent in the menu.
		/// </summary>
		public System.TimeSpan Value { get; private set; }

		/// <summary>
		/// This returns "time_spent_in_menu".
		/// </summary>
		public string Id { get { return "time_spent_in_menu"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return (0.1f * (int)System.Math.Round(10.0 * Value.TotalSeconds)).ToString(); } }
	}
}
