/// <summary>
/// Notified when breakout is deactivated, or when breakout or reverse breakout becomes allowed.
/// </summary>
public interface BreakoutListener
{
	void BreakoutDeactivated();
	void BreakoutAllowed();
	void ReverseBreakoutAllowed();
}
