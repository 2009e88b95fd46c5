/*
 * Runs social media jobs one at a time from a FIFO queue, advanced by calling Update each frame.
 * StartJobs appends a batch and replaces the single completion handler, so jobs still queued from
 * earlier batches report to the newest handler. A batch containing a critical job first disposes
 * and discards all pending jobs, though not the one running.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SocialMediaJobQueue
{
	public delegate void JobCompleteHandler(ISocialMediaJob job, bool success, string error);

	private JobCompleteHandler CurrentOnCompletedEvent;

	private Queue<ISocialMediaJob> PendingJobs = new Queue<ISocialMediaJob>();

	public ISocialMediaJob CurrentJob { get; private set; }

	public void Update()
	{
		if (CurrentJob == null)
		{
			if (PendingJobs.Count == 0)
			{
				return;
			}
			CurrentJob = PendingJobs.Dequeue();
		}
		// A job whose Update throws counts as completed, reporting whatever its WasSuccessful
		// says.
		try
		{
			CurrentJob.Update();
		}
		catch (Exception)
		{
			OnCompletedCurrentJob();
			return;
		}
		if (CurrentJob.IsDone)
		{
			OnCompletedCurrentJob();
		}
	}

	public void StartJobs(IEnumerable<ISocialMediaJob> jobs, Action<bool, string> onCompleted)
	{
		StartJobs(jobs, delegate(ISocialMediaJob job, bool success, string error)
		{
			if (onCompleted != null)
			{
				onCompleted(success, error);
			}
		});
	}

	public void StartJobs(IEnumerable<ISocialMediaJob> jobs, JobCompleteHandler onCompleted)
	{
		if (jobs.Any((ISocialMediaJob x) => x.IsCritical))
		{
			ClearPendingJobs();
		}
		foreach (ISocialMediaJob pendingJob in jobs)
		{
			PendingJobs.Enqueue(pendingJob);
		}
		CurrentOnCompletedEvent = onCompleted;
	}

	private void OnCompletedCurrentJob()
	{
		// The count is taken before the handler runs, so a failed critical job removes only as
		// many jobs as were pending when it ended, taken from the front of the queue.
		int count = PendingJobs.Count;
		if (CurrentOnCompletedEvent != null)
		{
			CurrentOnCompletedEvent(CurrentJob, CurrentJob.WasSuccessful, string.Empty);
		}
		if (!CurrentJob.WasSuccessful && CurrentJob.IsCritical)
		{
			ClearJobs(count);
		}
		CurrentJob.Dispose();
		CurrentJob = null;
	}

	private void ClearJobs(int jobs)
	{
		for (int i = 0; i < jobs; i++)
		{
			ISocialMediaJob socialMediaJob = PendingJobs.Dequeue();
			if (socialMediaJob != null)
			{
				socialMediaJob.Dispose();
			}
		}
	}

	private void ClearPendingJobs()
	{
		foreach (ISocialMediaJob pendingJob in PendingJobs)
		{
			pendingJob.Dispose();
		}
		PendingJobs.Clear();
	}
}
