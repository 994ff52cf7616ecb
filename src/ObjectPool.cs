/*
 * A FIFO pool of inactive copies of one prefab. instantiate reuses the oldest recycled copy, or
 * makes a new one when the pool is empty. recycle deactivates a copy and parks it under the pool
 * manager's object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool
{
    public GameObject prefab;

    public Queue<GameObject> pool;

    public ObjectPool()
    { 
        pool = new Queue<GameObject>(); 
    }

    public int Count
    {
        get { return pool.Count; }
    }

    public GameObject instantiate(Vector3 position, Quaternion rotation)
    {
        GameObject obj;
        if (pool.Count == 0)
        {
            obj = Object.Instantiate(prefab, position, rotation) as GameObject;
        }
        else
        {
            obj = pool.Dequeue();
            obj.transform.parent = null;
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActiveRecursively(true);
            // A reused object gets its Start methods called again by message, so it can reset as
            // if new; fresh instances get Start from Unity.
            obj.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
        }
        return obj;
    }

    public void recycle(GameObject obj)
    {
        obj.SetActiveRecursively(false);
        obj.transform.parent = ObjectPoolManager.instance.gameObject.transform;
		pool.Enqueue(obj);
	}
}
