/*
 * Switches one face part between sprites on a sheet by shifting its mesh UVs away from the
 * originals captured in Init, so offsets never build up. Ids run down eight rows and then move on
 * to the next column, which is 0.25 wide.
 */
using UnityEngine;

[System.Serializable]
public class MonkeyFaceComponent 
{
	public GameObject target;
	
	Mesh mesh;
	Vector2[] origUVs;
		
	float defaultOffsetX;
	public float charOffsetY;
	
	public int curComponentId = 0;
	
	int heightCount = 8;
	
	public void Init(float defaultOffsetX)
	{
		this.defaultOffsetX = defaultOffsetX;		
		mesh = target.GetComponent<MeshFilter>().mesh;		
		origUVs = (Vector2[])mesh.uv.Clone();		
	}
	
	public void Update(int componentId)
	{
		curComponentId = componentId;
		
		Vector2[] meshUVs = mesh.uv;
				
		float offsetX = defaultOffsetX;
		// For example, id 10 gives column 1, so offsetX is the default plus 0.25. It also gives
		// row 2, so offsetY is 1 − 0.25 + charOffsetY, which equals 0.75 + charOffsetY.
		offsetX += Mathf.Floor((componentId / heightCount)) * 0.25f;
		
		float offsetY = 1 - (componentId % heightCount) * (1f / heightCount) + charOffsetY;
		
		for (int i = 0; i < meshUVs.Length; i++)
		{
			Vector2 tempOrigUVs = origUVs[i];
		    Vector2 tempMeshUVs = meshUVs[i];
		
			tempMeshUVs.x = tempOrigUVs.x + offsetX;
		    tempMeshUVs.y = tempOrigUVs.y + offsetY;
        
			meshUVs[i] = tempMeshUVs;
		}		
		mesh.uv = meshUVs;
	}
}
