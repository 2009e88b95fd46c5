namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the cost in local currency.
	/// </summary>
	public struct LocalCost: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public LocalCost(double value)
		{
			// Shares the key "local_cost" with RealWorldCurrencySpent. It is formatted with the
			// invariant culture.
			Value = value;
		}

		/// <summary>
		/// The cost of this IAP event, in real world currency.
		/// </summary>
		public double Value { get; private set; }

		/// <summary>
		/// This returns "local_cost"
		/// </summary>
		public string Id { get { return "local_cost"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
	}
}
