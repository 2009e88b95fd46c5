/// <summary>
/// Tracks how much time has passed and invokes callback when time is up.
/// </summary>
public class TimeCounter
{
	public TimeCounter()
	{
	}

	/// <summary>
	/// true if the timer is paused or Start() has not been called
	/// </summary>
	public bool IsPaused
	{
		// Starts true, so Update does nothing until Start() or RunTimer() is called.
		get { return isPaused; }
	}

	public void RegisterTimeUpDel(System.Action del)
	{
		Expired += del;
	}


	public void UnregisterTimeUpDel(System.Action del)
	{
		Expired -= del;
	}


	public void RunTimer(float expiryTime, System.Action callback)
	{
		// Reset() does not clear callbacks, so ones added by earlier RunTimer calls still fire
		// with the new one.
		Reset();
		SetExpiryTime(expiryTime);

		if (callback != null)
		{
			Expired += callback;
		}

		Start();
	}


	public void Start()
	{
		elapsedTime = 0f;
		Unpause();
	}


	public void Stop()
	{
		Pause();
	}


	public void Reset()
	{
		elapsedTime = 0f;
		expiryTime = 0f;
		isUsingExpiryTime = false;
	}


	public void Pause()
	{
		isPaused = true;
	}


	public void Unpause()
	{
		isPaused = false;
	}


	public void AddExpiryTime(float time)
	{
		// Unlike SetExpiryTime, this extends the deadline without restarting elapsed time.
		expiryTime += time;
		isUsingExpiryTime = true;
	}


	public void SetExpiryTime(float time)
	{
		elapsedTime = 0f;
		expiryTime = time;
		isUsingExpiryTime = true;


	}


	public void Update(float deltaTime)
	{
		if (IsPaused)
			return;

		elapsedTime += deltaTime;

		// Fires once per crossing; the flag rearms only after an update where elapsed time is
		// below expiry time again.
		if (elapsedTime >= expiryTime && isUsingExpiryTime)
		{
			if (!timeUpDelTriggered)
			{
				if (Expired != null)
					Expired();

				timeUpDelTriggered = true;
			}
		}
		else
		{
			timeUpDelTriggered = false;
		}
	}

	/// <summary>
	/// Call to get how much time is left from current timer
	/// </summary>
	public float GetTimeRemaining()
	{
		// Goes negative once expired: expiry 5 and elapsed 6 give -1.
		return isUsingExpiryTime ? expiryTime - elapsedTime : 0f;
	}

	/// <summary>
	/// Call to check how much time has passed
	/// </summary>
	public float GetElapsedTime()
	{
		return elapsedTime;
	}

	private System.Action Expired;

	private float expiryTime;
	private float elapsedTime;
	private bool isUsingExpiryTime;
	private bool isPaused = true;
	private bool timeUpDelTriggered;
}
