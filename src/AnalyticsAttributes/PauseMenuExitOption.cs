namespace AnalyticsAttributes
{
	/// <summary>
	/// This struct represents a pause_menu_exit_option analytics attribute.
	/// </summary>
	public struct PauseMenuExitOption: IAnalyticsEventAttribute
	{
		/// <summary>
		/// This constructor sets the value of this attribute.
		/// </summary>
		/// <param name="value">The value to be set</param>
		public PauseMenuExitOption(FrontendSendAnalyticsEvent.PauseEventType value)
		{
			// Sent under "exit_option".
			Value = value;
		}

		/// <summary>
		/// This returns the option used to leave the pause menu.
		/// </summary>
		public FrontendSendAnalyticsEvent.PauseEventType Value { get; private set; }

		/// <summary>
		/// This returns "exit_option".
		/// </summary>
		public string Id { get { return "exit_option"; } }

		/// <summary>
		/// This returns the value formatted as text.
		/// </summary>
		public string TextValue { get { return Value.ToString(); } }
	}
}
