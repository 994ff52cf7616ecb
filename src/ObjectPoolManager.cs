/*
 * A lazily created singleton that keeps one ObjectPool per prefab and remembers which pool issued
 * each instance. createPooled goes through the instance getter, which finds or creates the
 * manager. internalCreate then picks or makes the prefab's pool and records the result.
 * destroyPooled looks the object up in that record to recycle it, and destroys any object the
 * manager did not issue. Both destroy methods read the cached field directly, so the manager must
 * already exist, as it does after any createPooled call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour
{
    static ObjectPoolManager _instance = null;
    public static ObjectPoolManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ObjectPoolManager)) as ObjectPoolManager;

                if (!_instance)
                {
                    GameObject obj = new GameObject("ObjectPoolManager");
                    _instance = obj.AddComponent<ObjectPoolManager>();
                }
            }
            return _instance;

        }
    }

    void OnApplicationQuit()
    {
        _instance = null;
    }

    Dictionary<GameObject, ObjectPool> prefab2pool;

    /// <summary>
    /// Keyed by every object ever handed out; entries are only added, so an object that is recycled
    /// and reissued keeps mapping to its one pool.
    /// </summary>
    Dictionary<GameObject, ObjectPool> instance2pool;

    public static GameObject createPooled(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return instance.internalCreate(prefab, position, rotation);
    }

    public static void destroyPooled(GameObject obj)
    {
        _instance.internalDestroy(obj);
    }

    public static void destroyPooled(GameObject obj, float delay)
    {
        // The delayed destroy runs as a coroutine on the manager and waits in scaled game time
        // before recycling or destroying.
        _instance.StartCoroutine(_instance.internalDestroy(obj, delay));
    }

    void Awake()
    {
        prefab2pool = new Dictionary<GameObject, ObjectPool>();
        instance2pool = new Dictionary<GameObject, ObjectPool>();
    }

    ObjectPool createPool(GameObject prefab)
    {
        ObjectPool objectPool = new ObjectPool();
        objectPool.prefab = prefab;
        return objectPool;
    }

    GameObject internalCreate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ObjectPool objectPool;
        if (!prefab2pool.ContainsKey(prefab))
        {
            objectPool = createPool(prefab);

            prefab2pool[prefab] = objectPool;
        }
        else
        {
            objectPool = prefab2pool[prefab];
        }
        var res = objectPool.instantiate(position, rotation);


        instance2pool[res] = objectPool;
        return res;
    }

    void internalDestroy(GameObject obj)
    {
        if (instance2pool.ContainsKey(obj))
        {
            ObjectPool objectPool = instance2pool[obj];
            objectPool.recycle(obj);
        }
        else
        {
            Debug.LogWarning("Destroying non-pooled object " + obj.name);
            Destroy(obj);
        }
    }

    IEnumerator internalDestroy(GameObject obj, float delay)
    {


        yield return new WaitForSeconds(delay);
        internalDestroy(obj);
    }
}
