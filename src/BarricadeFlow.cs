/// <summary>
/// The part of a level in which the player has to break a barricade. The camera and the weapon HUD
/// follow its start and stop through the static events.
/// </summary>
public class BarricadeFlow
{
	public static System.Action BarricadeFlowStarted;
	public static System.Action BarricadeFlowStopped;

	public void Start()
	{
		if (BarricadeFlowStarted != null)
		{
			BarricadeFlowStarted();
		}
	}

	public void Stop()
	{
		if (BarricadeFlowStopped != null)
		{
			BarricadeFlowStopped();
		}
	}
}
