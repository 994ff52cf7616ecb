using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Every test starts from an empty engine: no objects, no PlayerPrefs, time zero.</summary>
public abstract class GameTest
{
	protected GameTest ()
	{
		Engine.Reset ();
	}
}
