/// <summary>
/// Where log output goes: ConsoleLogger or SilentLogger.
/// </summary>
public abstract class Logger
{
	public abstract void Log(object message);
	public abstract void Warning(object message);
	public abstract void Error(object message);
}
