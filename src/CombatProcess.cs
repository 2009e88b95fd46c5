/// <summary>
/// Work spread over a strike: started when the strike begins, updated each frame while it lasts,
/// shut down when it ends.
/// </summary>
public interface CombatProcess
{
	void Startup();
	void Update(float deltaTime);
	void Shutdown();
}
