namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the local currency the play is changed in.
	/// </summary>
	public struct LocalCurrency: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public LocalCurrency(string value)
		{
			// Shares the key "local_currency" with RealWorldCurrencyUsed, so both report into the
			// same field.
			Value = value;
		}

		/// <summary>
		/// This returns the local currency the play is changed in.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "local_currency".
		/// </summary>
		public string Id { get { return "local_currency"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
