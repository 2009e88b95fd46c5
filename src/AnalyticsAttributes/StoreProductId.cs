namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Store's Product ID.
	/// </summary>
	public struct StoreProductId: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public StoreProductId(string value)
		{
			// Sent under "store_product_id" exactly as it was given.
			Value = value;
		}

		/// <summary>
		/// This returns the Store's Product ID.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// This returns "store_product_id".
		/// </summary>
		public string Id { get { return "store_product_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value; } }
	}
}
