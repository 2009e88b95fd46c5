namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the game's date.
	/// </summary>
	public struct Date: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public Date(string value)
		{
			// Sent as the same text it was given, under "date", with no date formatting applied.
			Value = value;
		}

		/// <summary>
		/// This returns the game's date.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "date".
		/// </summary>
		public string Id { get { return "date"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
