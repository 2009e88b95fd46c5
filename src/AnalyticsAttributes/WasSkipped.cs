namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents a was_skipped analytics attribute.
	/// </summary>
	public struct WasSkipped: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public WasSkipped(bool value)
		{
			// Sent under "skipped".
			Value = value;
		}

		/// <summary>
		/// This returns whether the message was skipped.
		/// </summary>
		public bool Value { get; private set; }

		/// <summary>
		/// This returns "skipped".
		/// </summary>
		public string Id { get { return "skipped"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
