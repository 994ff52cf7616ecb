/*
 * Switches shared materials between low and high textures, matched by array index: the context
 * menu sets all to low, and Start sets the high ones when the quality level is 2 or above.
 */
using UnityEngine;

public class BMMaterialManager : MonoBehaviour
{
	public Material[] mats;
	public Texture[] texturesLo;
	public Texture[] texturesHi;
	
	[ContextMenu("Set All To Lo")]
	void PrepToLo()
	{
		var len = mats.Length;
		for (var i = 0; i < len; i++)
		{
			mats[i].mainTexture = texturesLo[i];
		}
	}
	
	void Start()
	{
		var isHiQuality = BMQualityManager.GetLevel() >= 2;
		var len = mats.Length;
		for (var i = 0; i < len; i++)
		{
			if (!isHiQuality)
				break;
				
			mats[i].mainTexture = texturesHi[i];	
		}
	}
}
