using UnityEngine;

/// <summary>
/// The corners of a quad mesh, from the extremes of its vertices (all zero for an empty mesh).
/// </summary>
public class QuadData
{
	public struct Vertex
	{
		public Vector3 pos;
	}

	public Vertex bottomLeft;
	public Vertex topLeft;
	public Vertex bottomRight;

	public QuadData(Mesh mesh)
	{
		Vector3[] vertices = mesh.vertices;
		Vector3 first = vertices.Length > 0 ? vertices[0] : Vector3.zero;
		float minX = first.x, minY = first.y, maxX = first.x, maxY = first.y;
		foreach(Vector3 v in vertices)
		{
			minX = Mathf.Min(minX, v.x);
			minY = Mathf.Min(minY, v.y);
			maxX = Mathf.Max(maxX, v.x);
			maxY = Mathf.Max(maxY, v.y);
		}
		bottomLeft.pos = new Vector3(minX, minY, first.z);
		topLeft.pos = new Vector3(minX, maxY, first.z);
		bottomRight.pos = new Vector3(maxX, minY, first.z);
	}
}
