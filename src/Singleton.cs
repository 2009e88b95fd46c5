/// <summary>
/// A plain class created on first use and kept for the rest of the run.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}
