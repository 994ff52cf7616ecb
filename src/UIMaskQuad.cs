/*
 * Crops a four-vertex quad horizontally to a fraction between 0 and 1 without stretching its
 * texture. Init stores the original corners and UVs once. UpdateValue moves the right-hand
 * vertices and their UVs toward the left ones by that fraction.
 */
using UnityEngine;

public class UIMaskQuad : MonoBehaviour
{
	#region variables
	private Vector3[] verts;
	/// <summary>
	/// Indices into verts; topLeft means smallest x and smallest y, and bottomRight means largest x
	/// and largest y.
	/// </summary>
	private int topLeft, bottomLeft, topRight, bottomRight;

	private Vector2[] uvs;
	private Mesh mesh;

	private float amount = 1;
	#endregion

	#region MonoBehaviour functions
	void Start()
	{
		Init();
	}
	#endregion

	private void Init()
	{
		if(mesh == null)
		{
			mesh = GetComponent<MeshFilter>().mesh;
			verts = new Vector3[]{ mesh.vertices[0], mesh.vertices[1], mesh.vertices[2], mesh.vertices[3] };
			uvs = new Vector2[]{ mesh.uv[0], mesh.uv[1], mesh.uv[2], mesh.uv[3] };

			for(int i = 0; i < verts.Length; i++)
			{
				Vector3 vert = verts[i];
				// Each index starts at 0 and moves to any vertex at least as far in both of its
				// directions.
				if(vert.x <= verts[topLeft].x && vert.y <= verts[topLeft].y)
				{
					topLeft = i;
				}
				if(vert.x >= verts[topRight].x && vert.y <= verts[topRight].y)
				{
					topRight = i;
				}
				if(vert.x <= verts[bottomLeft].x && vert.y >= verts[bottomLeft].y)
				{
					bottomLeft = i;
				}
				if(vert.x >= verts[bottomRight].x && vert.y >= verts[bottomRight].y)
				{
					bottomRight = i;
				}
			}
		}
	}

	#region public functions
	public void UpdateValue(float newAmount)
	{
		// Init only runs its body once, so UpdateValue also works when called before Start.
		Init();
		amount = Mathf.Clamp(newAmount, 0, 1);

		Vector3[] newVerts = new Vector3[]{ mesh.vertices[0], mesh.vertices[1], mesh.vertices[2], mesh.vertices[3] };
		Vector2[] newUvs = new Vector2[]{ mesh.uv[0], mesh.uv[1], mesh.uv[2], mesh.uv[3] };
		// Right-hand corners are rebuilt from the stored originals, so repeated calls never
		// compound. With left x -1, right x 1 and amount 0.5, the right edge moves to 0 and its U
		// value goes from 1 to 0.5.
		newVerts[bottomRight] = verts[bottomLeft] + (verts[bottomRight] - verts[bottomLeft]) * amount;
		newVerts[topRight] = verts[topLeft] + (verts[topRight] - verts[topLeft]) * amount;
		newUvs[bottomRight] = uvs[bottomLeft] + (uvs[bottomRight] - uvs[bottomLeft]) * amount;
		newUvs[topRight] = uvs[topLeft] + (uvs[topRight] - uvs[topLeft]) * amount;
		mesh.vertices = newVerts;
		mesh.uv = newUvs;
	}
	#endregion
}
