namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the amount of real world currency spent.
	/// </summary>
	public struct RealWorldCurrencySpent: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public RealWorldCurrencySpent(double value)
		{
			// Sent under "local_cost", the same key that LocalCost uses.
			Value = value;
		}

		/// <summary>
		/// This returns the cost, in real world currency.
		/// </summary>
		public double Value { get; private set; }

		/// <summary>
		/// This returns "local_cost".
		/// </summary>
		public string Id { get { return "local_cost"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
	}
}
