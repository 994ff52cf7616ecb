/*
 * Moves a banana bomb along negative z and spins it each frame. Once it passes targetPosZ, it
 * shows the impact on targetPlayer (if one is set) and destroys itself.
 */
using UnityEngine;

public class BananaBombObj : MonoBehaviour {

	public float targetPosZ;
	
	public GamePlayer targetPlayer;
	
	float speed = -9;
	
	// Use this for initialization
	void Start () {
		transform.localScale = Vector3.one*1.5f;
		transform.localEulerAngles = Vector3.down*90;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 position = base.transform.position;
		// Because speed is negative, z decreases every frame, and the arrival check below relies
		// on that.
		position.z += this.speed * Time.deltaTime;
		base.transform.position = position;
		
		base.transform.RotateAroundLocal(Vector3.left, 0.1f);
		
		if (base.transform.position.z < this.targetPosZ) {
			
			if(targetPlayer!=null){
				BananaBombs.ShowImpact(targetPlayer);
			}
			Destroy(base.gameObject);
		}
	}
}
