namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing a converted_guid for matching fraudulent purchases.
	/// </summary>
	public struct ConvertedGUID: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public ConvertedGUID(int value)
		{
			// Stored as an int and sent under "converted_guid".
			Value = value;
		}

		/// <summary>
		/// This returns the converted Id of this purchase.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "converted_guid".
		/// </summary>
		public string Id { get { return "converted_guid"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
