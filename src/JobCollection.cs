/*
 * Tracks a set of jobs and raises allJobsComplete once the last tracked job reports completion,
 * whether it finished or was killed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JobCollection
{
    public event Action allJobsComplete;

    public List<Job> _jobList = new List<Job>();

    public void AddJob(Job j)
    {
        j.jobComplete += OnJobComplete;
        _jobList.Add(j);
    }

    private void OnJobComplete(Job completedJob, bool wasKilled)
    {
        _jobList.Remove(completedJob);
        // This fires only when a completion empties the list, so a collection with no jobs added
        // never raises it.
        if(_jobList.Count == 0
            && allJobsComplete != null)
        {
            allJobsComplete();
        }
    }
}
