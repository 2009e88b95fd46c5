/// <summary>
/// A test on a context, e.g. whether a scheduled action may still run. Contravariant in T like
/// ActionInterface.
/// </summary>
public interface ConditionInterface<in T>
{
	bool IsValid(T context);
}
