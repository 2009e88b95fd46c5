namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the game's session length.
	/// </summary>
	public struct SessionLength: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public SessionLength(System.TimeSpan value)
		{
			// Sent under "session_length".
			Value = value;
		}

		/// <summary>
		/// This returns the session length.
		/// </summary>
		public System.TimeSpan Value { get; private set; }

		/// <summary>
		/// This returns "session_length".
		/// </summary>
		public string Id { get { return "session_length"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return ((int)System.Math.Round(Value.TotalSeconds)).ToString(); } }
	}
}
