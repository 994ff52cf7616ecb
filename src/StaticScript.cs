/*
 * Keeps derived components across scene loads under one shared container created on the first
 * Awake; overrides of Awake must call this one.
 */
using UnityEngine;

public class StaticScript : MonoBehaviour {

    static GameObject container = null;

    protected virtual void Awake()
    {
        if (!container)
        {
            container = new GameObject("StaticScripts");
            GameObject.DontDestroyOnLoad(container);
        }

        this.transform.parent = container.transform;
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
}
