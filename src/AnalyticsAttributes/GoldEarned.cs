namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing amount of gold earned.
	/// </summary>
	public struct GoldEarned: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public GoldEarned(int value)
		{
			// Stored as an int and sent under "gold_earned".
			Value = value;
		}

		/// <summary>
		/// This returns the amount of gold earned.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "gold_earned".
		/// </summary>
		public string Id { get { return "gold_earned"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
