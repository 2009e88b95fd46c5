namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents the number of times a player read a given info screen.
	/// </summary>
	public struct NumInfoClicks: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public NumInfoClicks(int value, int index)
		{
			// index has no doc entry. It chooses the key, which means each info page is reported
			// under its own attribute.
			Value = value;
			InfoIndex = index;
		}

		/// <summary>
		/// This returns the number of times the player read the info.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns the info page's index.
		/// </summary>
		public int InfoIndex { get; private set; }

		/// <summary>
		/// This returns the key for this attribute.
		/// </summary>
		public string Id { get { return "info_clicks_" + InfoIndex; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
