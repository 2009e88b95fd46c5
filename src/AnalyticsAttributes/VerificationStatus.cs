namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the Buy Validation status: Success or Fail (and reason).
	/// </summary>
	public struct VerificationStatus: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public VerificationStatus(ReceiptVerifyReturnCode value)
		{
			// Sent under "verification_status".
			Value = value;
		}

		/// <summary>
		/// This returns the reason this purchase failed, or success.
		/// </summary>
		public ReceiptVerifyReturnCode Value { get; private set; }

		/// <summary>
		/// This returns "verification_status".
		/// </summary>
		public string Id { get { return "verification_status"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
