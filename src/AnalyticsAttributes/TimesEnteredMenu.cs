namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents an analytics attribute representing the number of times someone entered a menu.
	/// </summary>
	public struct TimesEnteredMenu: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public TimesEnteredMenu(int value)
		{
			// Stored as an int and sent under "times_entered_menu".
			Value = value;
		}

		/// <summary>
		/// This returns the number of times someone entered a menu.
		/// </summary>
		public int Value { get; private set; }

		/// <summary>
		/// This returns "times_entered_menu".
		/// </summary>
		public string Id { get { return "times_entered_menu"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
