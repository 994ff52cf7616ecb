/*
 * An icon-only tile: it caches its own base UVs, skips side mesh and input setup, and makes side
 * refreshes do nothing.
 */
using UnityEngine;

public class TilePreview : Tile
{
	private static Vector2[] iconUVs2;
	
	/// <summary>
	/// Unity calls this Start instead of Tile's, so sideMesh and the input hook are never set up.
	/// </summary>
	void Start ()
	{
		iconMesh = iconMeshFilter.mesh;
		
		if (iconUVs2 == null)
		{
			iconUVs2 = (Vector2[])iconMeshFilter.sharedMesh.uv.Clone();
		}
		
		UpdateTile(null);
	}
	
	public override void Refresh()
	{
		float xOff = 0;
		float yOff = 1;
		if (bonus != null)
		{
			xOff = bonus.tileOffsetX;
			yOff = bonus.tileOffsetY;
		}
		Vector2[] uvs = iconMesh.uv;
		for (int i = 0; i < uvs.Length; i++)
		{
			var uv   = uvs[i];
			uv.x = iconUVs2[i].x + xOff;
			uv.y = iconUVs2[i].y + yOff;
			uvs[i] = uv;
		}
		iconMesh.uv = uvs;
	}
	
	protected override void RefreshSides()
	{
		//DO NOTHING
	}
}
