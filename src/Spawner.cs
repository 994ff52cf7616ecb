/*
 * Spawns objects from preconfigured caches when one matches the prefab, and falls back to plain
 * Instantiate otherwise. It also tracks which cached objects are live. Awake registers the static
 * instance, initialises each cache and sizes the tracking table to their combined capacity.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {
	
	static public Spawner spawner;
	
	public	ObjectCache[]	caches;

	public Hashtable		activeCachedObjects;

	void Awake() {
		spawner	= this;
		
		int maxSize	= 0;
		for (int i = 0; i < caches.Length; i++) {
			caches[i].Initialize();
			
			maxSize	+= caches[i].cacheSize;
		}
		
		
		activeCachedObjects	= new Hashtable(maxSize);
	}
	
	static public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
		ObjectCache cache = null;
		
		if (spawner) {
			// There is no break, so if two caches share a prefab, the last one wins.
			for (int i = 0; i < spawner.caches.Length; i++) {
				if (spawner.caches[i].prefab == prefab) {
					cache		= spawner.caches[i];
				}
			}
		}
		
		
		if (cache == null) {
			return Instantiate(prefab, position, rotation) as GameObject;
		}
		
		
		GameObject obj		= cache.GetNextObjectInCache();

		obj.transform.position		= position;
		obj.transform.rotation		= rotation;
		obj.SetActiveRecursively(true);
		
		spawner.activeCachedObjects[obj]	= true;
		
		return obj;
	}

    public static void Destroy2(GameObject objectToDestroy)
    {
		// Objects spawned from a cache are deactivated and marked inactive, not destroyed.
		// Anything else is destroyed, including every object when no Spawner exists.
		if (spawner && spawner.activeCachedObjects.ContainsKey(objectToDestroy)) {
            Debug.Log("--1");
			objectToDestroy.SetActiveRecursively(false);
			spawner.activeCachedObjects[objectToDestroy]	= false;
		} else {
            Debug.Log("--2");
            Destroy(objectToDestroy);
		}
	}
}
