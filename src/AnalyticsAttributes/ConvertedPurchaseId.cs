namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing a converted_purchase_id.
	/// </summary>
	public struct ConvertedPurchaseId: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public ConvertedPurchaseId(int value)
		{
			// Stored as an int and sent in decimal form under "converted_purchase_id".
			Value = value;
		}

		/// <summary>
		/// This returns the converted Id of this purchase.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "converted_purchase_id".
		/// </summary>
		public string Id { get { return "converted_purchase_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
