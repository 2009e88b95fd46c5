/// <summary>
/// A command waiting on an NTTimeline. ExpirationTime starts as the delay; the timeline turns it
/// into an absolute time when the event is scheduled.
/// </summary>
public class NTTimelineEvent
{
	public float ExpirationTime;

	private NTCommand command;

	public NTTimelineEvent(float delay, NTCommand command)
	{
		ExpirationTime = delay;
		this.command = command;
	}

	public void Expire()
	{
		command.Execute();
	}
}
