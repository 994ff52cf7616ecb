/*
 * Moves a camera around a character. The setup methods store a per-step rotation angle or
 * field-of-view change, and FixedUpdate applies it every physics step until StopMovement or
 * OnDisable. Awake records the starting local pose and field of view for Reset, then deactivates
 * the object.
 */
using UnityEngine;

public class PersonalCamera : MonoBehaviour {

    [HideInInspector]
    public Vector3 initPos;

    Quaternion initRot;
    float initFoV;
    Camera cam;
    public Transform character;

    float angleChange;
    bool isRotating = false;
    Vector3 angleDir = Vector3.up;

    float foVChange;
    bool isZooming = false;

    void Awake()
    {

        initPos = transform.localPosition;
        initRot = transform.localRotation;
        cam = GetComponent<Camera>();
        initFoV = cam.fieldOfView;
        gameObject.active = false;
    }

    public void Reset()
    {
        transform.localPosition = initPos;
        transform.localRotation = initRot;
        cam.fieldOfView = initFoV;
    }
	
	public void RotateAroundPlayer(float angle, float time, Vector3 dir)
	{
	    RotateAroundPlayer(0f, angle, time,  dir);
	}
    
    /// <summary>
    /// Resets the camera, turns it by extraRot and then back by angle, and sweeps forward from
    /// there. For example, angle 30 and time 2 give a step of 60 / 60 = 1 degree, so at 30 fixed
    /// steps a second the camera covers 60 degrees in 2 s.
    /// </summary>
    public void RotateAroundPlayer(float extraRot, float angle, float time, Vector3 dir)
    {
        isRotating = true;
        Reset();
        transform.RotateAround(character.transform.position, dir, extraRot);
        transform.RotateAround(character.transform.position, dir, -angle);
        angleDir = dir;
        angleChange = (angle * 2) / (time * 30);
    }
    
    public void RotateAroundPlayerBy(float angleChange, Vector3 dir)
    {        
        RotateAroundPlayerBy(0, angleChange, dir);
    }
    
    /// <summary>
    /// Unlike RotateAroundPlayer this does not call Reset, so startAngle is added to the current
    /// pose.
    /// </summary>
    public void RotateAroundPlayerBy(float startAngle, float angleChange, Vector3 dir)
    {        
        isRotating = true;
        transform.RotateAround(character.transform.position, dir, startAngle);
        this.angleChange = angleChange;
        angleDir = dir;        
    }
    
    /// <summary>
    /// The change is added to the field of view every fixed step and keeps going until StopMovement
    /// runs.
    /// </summary>
    public void Zoom(float foVChange)
    {
        Zoom(cam.fieldOfView, foVChange);
    }

    public void Zoom(float initFoV, float foVChange)
    {        
        isZooming = true;
        cam.fieldOfView = initFoV;
        this.foVChange = foVChange;
    }

    void OnDisable()
    {
        StopMovement();
    }

    public void StopMovement()
    {        
        isRotating = false;
        isZooming = false;
    }

	void FixedUpdate () {
        
        if (isRotating)
        {
            transform.RotateAround(character.transform.position, angleDir, angleChange );
        }
        
        if (isZooming)
        {
            cam.fieldOfView += foVChange;
        }
	}
}
