namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the player's total current currency, either cash or gold, depending on the currency being changed.
	/// </summary>
	public struct TotalCurrentCurrency: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public TotalCurrentCurrency(int value)
		{
			// Stored as an int and sent under "total_current_currency".
			Value = value;
		}

		/// <summary>
		/// This returns the total amount of gold or cash the player posseses.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "total_current_currency".
		/// </summary>
		public string Id { get { return "total_current_currency"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
