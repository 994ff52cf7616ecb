/*
 * Places banana props on two hand holders and removes them; CreatePrefabItem, which BananaBombs
 * also uses for the falling bombs, spawns a prefab under a parent transform.
 */
using UnityEngine;

public class BananaManager: MonoBehaviour
{
	public Transform bananaLHolder;
	public Transform bananaRHolder;
	GameObject bananaL;
	GameObject bananaR;
	
    public void CreateBananas ()
    {
		GlobalObjectData bananaObj = Jungle.GetInstance().banana;
		bananaL = CreatePrefabItem(bananaObj.prefab, bananaLHolder);
		bananaR = CreatePrefabItem(bananaObj.prefab, bananaRHolder);
    }
	
	public void DestroyBananas()
	{
		// Each slot is checked and nulled, so calling this twice, or before CreateBananas, does
		// nothing.
		if (bananaL != null)
		{
			Destroy(bananaL);
			bananaL = null;
		}
		
		if (bananaR != null)
		{
			Destroy(bananaR);
			bananaR = null;
		}
	}
	
    public GameObject CreatePrefabItem(GameObject prefab, Transform parent)
    {                       
		var instantiatedObject = Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity);
        instantiatedObject.transform.parent = parent;
        // The prefab's own position, rotation and scale become the offsets relative to the new
        // parent.
        instantiatedObject.transform.localPosition = prefab.transform.position;
		instantiatedObject.transform.localRotation = prefab.transform.rotation;
		instantiatedObject.transform.localScale = prefab.transform.localScale;
        return instantiatedObject;
    }

}
