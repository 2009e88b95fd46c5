namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Store's Receipt.
	/// </summary>
	public struct StoreReceipt: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public StoreReceipt(string value)
		{
			// Sent under "store_receipt" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the Store's Receipt.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "store_receipt".
		/// </summary>
		public string Id { get { return "store_receipt"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
