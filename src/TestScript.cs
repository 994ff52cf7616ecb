/*
 * Two seconds after start, switches this object's material to the VertexLit shader, colours it
 * red, and shows on screen whether the shader is supported.
 */
using UnityEngine;
using System.Collections;

public class TestScript : MonoBehaviour {

	string debugStr = "...";

	// Use this for initialization
	IEnumerator Start () 
	{
		debugStr = "try";
		yield return new WaitForSeconds(2.0f);
		renderer.material.shader = Shader.Find("VertexLit");
		renderer.material.color = Color.red;
		debugStr = "isSupported:" + renderer.material.shader.isSupported;
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(0, 0, 500, 200), debugStr);
	}
}
