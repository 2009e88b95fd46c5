namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the game's session ID.
	/// </summary>
	public struct SessionID: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public SessionID(int value)
		{
			// Stored as an int and sent in decimal form.
			Value = value;
		}

		/// <summary>
		/// This returns the session ID.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "session_id".
		/// </summary>
		public string Id { get { return "session_id"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }

		/// <summary>
		/// This provides the value associated with the current session.
		/// ID.
		/// </summary>
		public static SessionID CurrentID { get { return new SessionID(AnalyticsSubmitter.SessionID); } }
	}
}
