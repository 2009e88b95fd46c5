/// <summary>
/// Something to do when a timeline event expires.
/// </summary>
public abstract class NTCommand
{
	public abstract void Execute();
}
