using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slow motion for a set time. Each request slows game time to its scale (the slowest request
/// wins) until its duration has passed, counted in game time, so a duration of 0.3 at a scale of
/// 0.1 lasts 3 real seconds. Then the request is dropped and its callback runs.
/// </summary>
public class NTChronomaticComponent : MonoBehaviour
{
	private NTChronomatic chronomatic = new NTChronomatic_Slowest();
	private NTTimeline timeline = new NTTimeline();
	private List<NTTimeDilationRequest> activeRequests = new List<NTTimeDilationRequest>();

	/// <summary>
	/// onExpired may be null; it does not run for a cancelled request.
	/// </summary>
	public NTTimeDilationRequest ScheduleSloMoDuration(float scale, float duration, Action onExpired)
	{
		NTTimeDilationRequest request = new NTTimeDilationRequest(scale);
		activeRequests.Add(request);
		chronomatic.AddRequest(request);
		timeline.ScheduleEvent(new NTTimelineEvent(duration, new ExpireSloMo(this, request, onExpired)));
		return request;
	}

	public void CancelSloMoRequest(NTTimeDilationRequest request)
	{
		EndRequest(request);
	}

	void Update()
	{
		timeline.Update(Time.deltaTime);
	}

	/// <summary>
	/// Time scale is global, so requests still held when this goes away are dropped.
	/// </summary>
	void OnDestroy()
	{
		foreach (NTTimeDilationRequest request in activeRequests.ToArray())
		{
			EndRequest(request);
		}
	}

	/// <summary>
	/// Returns false when the request had already ended.
	/// </summary>
	private bool EndRequest(NTTimeDilationRequest request)
	{
		if (!activeRequests.Remove(request))
		{
			return false;
		}

		chronomatic.RemoveRequest(request);
		return true;
	}

	private class ExpireSloMo : NTCommand
	{
		private NTChronomaticComponent component;
		private NTTimeDilationRequest request;
		private Action onExpired;

		public ExpireSloMo(NTChronomaticComponent component, NTTimeDilationRequest request, Action onExpired)
		{
			this.component = component;
			this.request = request;
			this.onExpired = onExpired;
		}

		public override void Execute()
		{
			if (component.EndRequest(request) && onExpired != null)
			{
				onExpired();
			}
		}
	}
}
