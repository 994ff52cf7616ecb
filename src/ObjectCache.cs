using UnityEngine;
using System;

/// <summary>
/// A Spawner's pool for one prefab: cacheSize inactive copies made up front and handed out in
/// turn.
/// </summary>
[Serializable]
public class ObjectCache
{
	public GameObject prefab;
	public int cacheSize;

	private GameObject[] objects;
	private int cacheIndex;

	public void Initialize()
	{
		objects = new GameObject[cacheSize];
		for(int i = 0; i < cacheSize; i++)
		{
			objects[i] = (GameObject)UnityEngine.Object.Instantiate(prefab);
			objects[i].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Round-robin: after the last copy comes the first again, whether or not it is still in use.
	/// </summary>
	public GameObject GetNextObjectInCache()
	{
		GameObject obj = objects[cacheIndex];
		cacheIndex = (cacheIndex + 1) % objects.Length;
		return obj;
	}
}
