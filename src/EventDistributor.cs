/*
 * Queues each gameplay event and delivers it to all registered handlers at the end of the current
 * frame through a coroutine, dropping events sent while no handler is registered.
 */
using System.Collections;

public class EventDistributor : SingletonBehaviour<EventDistributor>
{
	private OnEventRecieveDel OnEventRecieve;

	public delegate void OnEventRecieveDel(GameplayEvent cEvent);

	public void RegisterDelegate(OnEventRecieveDel del)
	{
		OnEventRecieve += del;
	}

	public void UnregisterDelegate(OnEventRecieveDel del)
	{
		OnEventRecieve -= del;
	}

	public void RecieveEvent(GameplayEvent cEvent)
	{
		if (OnEventRecieve == null)
			return;

		StartCoroutine(DoRecieveEvent(cEvent));
	}

	private IEnumerator DoRecieveEvent(GameplayEvent cEvent)
	{
		yield return new UnityEngine.WaitForEndOfFrame();
		if (OnEventRecieve != null)
			OnEventRecieve(cEvent);
	}
}
