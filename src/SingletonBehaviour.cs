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

	/// <summary>
	/// Creates the instance on a new object named after the type when the scene has none.
	/// </summary>
	public static void EnsureExists()
	{
		if (Instance == null)
		{
			instance = new UnityEngine.GameObject(typeof(T).Name).AddComponent<T>();
		}
	}

	protected static T SetMyInstance()
	{
		SingletonBehaviour<T>.instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		return SingletonBehaviour<T>.instance;
	}
}
