/*
 * Shows a floating text message. Play sets the text and colours on the child tk2dTextMesh and
 * snaps the object back to the y recorded in Awake. It then floats the object up 0.2 units over 2
 * s with easeOutQuad and deactivates it when the tween completes.
 */
using UnityEngine;

public class InGameMessage : MonoBehaviour {

	float initY;
	
	void Awake()
	{
		initY = gameObject.transform.localPosition.y;
	}
	
	public void Play(string message, Color col)
	{
		Play(message, col, Color.clear, false);
	}
	
	public void Play(string message, Color col1, Color col2, bool useGradient)
	{
		// The previous tween is stopped first so that a new message restarts cleanly from initY
		// instead of fighting a running move.
		iTween.Stop(gameObject);
		
		tk2dTextMesh textMesh = gameObject.GetComponentInChildren<tk2dTextMesh>();
		textMesh.text = message;
		textMesh.useGradient = useGradient;
		textMesh.color = col1;
		textMesh.color2 = col2;
		textMesh.Commit();
		
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, initY, gameObject.transform.localPosition.z);
		iTween.MoveBy (gameObject, iTween.Hash("time", 2f, "amount", Vector3.up * 0.2f, "oncomplete", "OnCompleteMessage", "easetype", iTween.EaseType.easeOutQuad));
	}
	
	void OnCompleteMessage()
	{
		gameObject.active = false;
	}
	
	void OnDestroy()
	{
		iTween.Stop(gameObject);
	}
}
