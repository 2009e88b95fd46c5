namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the payment provider used.
	/// </summary>
	public struct PaymentProvider: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public PaymentProvider(string value)
		{
			// Sent under "payment_provider" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the payment provider.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "payment_provider".
		/// </summary>
		public string Id { get { return "payment_provider"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
