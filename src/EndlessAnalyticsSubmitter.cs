using UnityEngine;

/// <summary>
/// Times one endless run for the analytics: the run starts with this object and ends when a
/// revive is refused or, on a quit, when the object goes away.
/// </summary>
public class EndlessAnalyticsSubmitter : MonoBehaviour
{
	private float startTime;
	private bool runActive;

	void Start()
	{
		AnalyticsSubmitter.Instance.SubmitEndlessModeStart();
		startTime = Time.time;
		runActive = true;
	}

	/// <summary>
	/// A refused revive ends the run; an accepted one lets it go on.
	/// </summary>
	public void OnReviveResult(bool revived)
	{
		if (!revived)
		{
			EndRun();
		}
	}

	void OnDestroy()
	{
		EndRun();
	}

	private void EndRun()
	{
		if (!runActive)
		{
			return;
		}

		runActive = false;

		if (AnalyticsSubmitter.AnalyticsSubmitterExists)
		{
			AnalyticsSubmitter.Instance.SubmitEndlessModeEnd(Time.time - startTime);
		}
	}
}
