/// <summary>
/// Game mode, either Story or Arcade; the default zero value is Story.
/// </summary>
public enum Mode
{
	Story,
	Arcade
}
