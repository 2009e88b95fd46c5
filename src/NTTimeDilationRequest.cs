/// <summary>
/// A request to run game time at Scale (0.1 is ten times slower) while it is held by an
/// NTChronomatic.
/// </summary>
public class NTTimeDilationRequest
{
	public float Scale;

	public NTTimeDilationRequest(float scale)
	{
		Scale = scale;
	}
}
