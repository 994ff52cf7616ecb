using UnityEngine;
using System.Collections;

/// <summary>
/// A coroutine run on JobManager.instance that says when it has finished.
/// </summary>
public class Job
{
	public delegate void JobComplete(Job job, bool wasKilled);
	public event JobComplete jobComplete;

	/// <summary>
	/// Starts the coroutine at once.
	/// </summary>
	public static Job make(IEnumerator coroutine)
	{
		Job job = new Job();
		JobManager.instance.StartCoroutine(job.Run(coroutine));
		return job;
	}

	private IEnumerator Run(IEnumerator coroutine)
	{
		// Waiting on the started coroutine suspends even when it ended at once, so a caller that
		// subscribes right after make (JobCollection.AddJob) still hears of the end.
		yield return JobManager.instance.StartCoroutine(coroutine);
		if(jobComplete != null)
		{
			jobComplete(this, false);
		}
	}
}
