/*
 * Lazily provides one JobManager: it reuses one found in the scene, or creates a new GameObject
 * holding it. The cached reference is cleared on quit.
 */
using UnityEngine;

public class JobManager : MonoBehaviour
{
    private static JobManager _instance;

    public static JobManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(JobManager)) as JobManager;
                if (!_instance)
                {
                    GameObject go = new GameObject("JobManager");
                    _instance = go.AddComponent<JobManager>();
                }
            }
            return _instance;
        }
    }
    void OnApplicationQuit()
    {
        _instance = null;
    }
}
