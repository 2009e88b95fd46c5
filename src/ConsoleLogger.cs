/// <summary>
/// Logger whose Log, Warning and Error overrides all ignore the message.
/// </summary>
public class ConsoleLogger : Logger
{
    
    public override void Log(object message)
    {
    }

    public override void Warning(object message)
    {
    }

    public override void Error(object message)
    {
    }
}
