/// <summary>
/// Runs an action as an enumerator over a context, then calls Finish, which says whether the action
/// was interrupted.
/// </summary>
public interface ActionInterface<in T>
{
	System.Collections.IEnumerator Run(T context);
	void Finish(T context, bool interrupted);
}
