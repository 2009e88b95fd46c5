/// <summary>
/// Turns the time dilation requests it holds into the game's time scale.
/// </summary>
public abstract class NTChronomatic
{
	public abstract void AddRequest(NTTimeDilationRequest inRequest);
	public abstract void RemoveRequest(NTTimeDilationRequest inRequest);
}
