/*
 * Each frame turns the transform by speed degrees about the rotation axis, independent of frame
 * time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public Vector3 rotation = new Vector3(0, 0, 0.1f);
    public float speed = 0.2f;

    private void Start()
    {
       
    }

    private void Update()
    {
        this.transform.Rotate(this.rotation, speed);
    }
}
