using System;

public class SingletonBehaviour<T> : CachedBehaviour where T : CachedBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Lazily finds the scene instance. A destroyed instance compares equal to null, so the
			// search runs again.
			if (SingletonBehaviour<T>.instance == null)
			{
				SingletonBehaviour<T>.instance = SetMyInstance();
			}
			return SingletonBehaviour<T>.instance;
		}
	}

	protected static T SetMyInstance()
	{
		SingletonBehaviour<T>.instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		return SingletonBehaviour<T>.instance;
	}
}
