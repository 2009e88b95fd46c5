namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing amount of Gold purchased.
	/// </summary>
	public struct GoldPurchased: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public GoldPurchased(int value)
		{
			// Stored as an int and sent under "gold_purchased".
			Value = value;
		}

		/// <summary>
		/// This returns the amount of Gold purchased.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "gold_purchased".
		/// </summary>
		public string Id { get { return "gold_purchased"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
