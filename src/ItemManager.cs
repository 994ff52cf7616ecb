/*
 * Attaches and removes held props for the BMonkey on the same GameObject. Each create method
 * spawns the prefab from Jungle's shared data under a holder or body part, but only when none is
 * already held. Each remove method destroys the prop and clears its field. The shield also has
 * face hooks: OnStartShield sets scrunched eyes and a gritted mouth, and OnEndShield hands back to
 * ResetLook. Awake must run before any call, because it fetches the BMonkey and MonkeyFace
 * components that these methods use.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {
	
	[HideInInspector]
	public GameObject shield;
	
	[HideInInspector]
	public GameObject mace;
		
	[HideInInspector]
	public GameObject shotgun;
	
	[HideInInspector]
	public GameObject blowPipe;

	[HideInInspector]
	public GameObject blowDart;
	
	[HideInInspector]
	public GameObject gatlingGun;
	
	BMonkey character;
	MonkeyFace face;
	
	void Awake()
	{
		character = GetComponent<BMonkey>();
		face = GetComponent<MonkeyFace>();
	}
	
	public void OnCreateShotgun()
	{		
		//create the shotgun because we don't have one
		if(shotgun == null)
		{
			GlobalObjectData shotgunData = Jungle.GetInstance().shotgun;
			shotgun = CreatePrefabItem(shotgunData.prefab, character.shotgunHolder);
		}
	}
	
	public void OnRemoveShotgun()
	{
		Debug.Log("ItemManager.OnRemoveShotgun - shotgun:"+shotgun);
		if(shotgun != null)
		{
			DestroyObject(shotgun);			
			shotgun = null;
		}
	}
	
	public void OnCreateMace()
	{		
		//create the mace because we don't have one
		if(mace == null)
		{
			GlobalObjectData maceData = Jungle.GetInstance().mace;
			mace = CreatePrefabItem(maceData.prefab, character.maceHolder);
		}
	}	

	public void OnRemoveMace()
	{
		if(mace != null)
		{
			DestroyObject(mace);
			mace = null;
		}
	}
	
	public void CreateShield()
	{
		//create the shield because we don't have one
		if(shield == null)
		{
			GlobalObjectData shieldData = Jungle.GetInstance().shield;
			shield = CreatePrefabItem(shieldData.prefab, character.shieldHolder);
		}
	}
	
	public void RemoveShield()
	{
		if(shield != null)
		{			
			DestroyObject(shield);;
			shield = null;
		}
	}
	
	public void OnStartShield()
	{
		face.ChangeEyes(EyeType.SCRUNCH);
		face.ChangeMouth(MouthType.GRITTED);
	}
	
	public void OnEndShield()
	{
		face.ResetLook();	
	}
		
	public void CreateBlowPipe()
	{
		if(blowPipe == null)
		{
			GlobalObjectData data = Jungle.GetInstance().blowPipe;
			blowPipe = CreatePrefabItem(data.prefab, character.blowpipeHolder);
		}
	}
	
	//returns the newly created dart
	public GameObject CreateDart()
	{
		// CreateBlowPipe must be called first, since the dart starts at the pipe's position. Each
		// call spawns a new dart even if one exists, and blowDart then refers only to the newest,
		// which is the one DestroyDart removes.
		GlobalObjectData data = Jungle.GetInstance().blowDart;
		blowDart = CreatePrefabItem(data.prefab, character.GetBodyPart(data.parent));
		blowDart.transform.position = blowPipe.transform.position;
		return blowDart;
	}
	
	public void DestroyDart()
	{
		if(blowDart != null)
		{
			DestroyObject(blowDart);
			blowDart = null;
		}
	}
	
	public void DestroyBlowPipe()
	{
		if(blowPipe != null)
		{
			Destroy(blowPipe);
			blowPipe = null;
		}
	} 
	
	public void OnCreateGatlingGun()
	{
		if(gatlingGun == null)
		{
			GlobalObjectData gatlingGunData = Jungle.GetInstance().gatlingGun;
			gatlingGun = CreatePrefabItem(gatlingGunData.prefab, character.GetBodyPart(gatlingGunData.parent));
		}
	}
	
	public void OnDestroyGatlingGun()
	{
		if(gatlingGun != null)
		{
			Destroy(gatlingGun);
			gatlingGun = null;
		}	
	}
	
	/// <summary>
	/// Spawns the item at the origin, then parents it and applies the prefab's own position,
	/// rotation and scale as local values. The prefab's transform therefore acts as the offset from
	/// the holder.
	/// </summary>
	GameObject CreatePrefabItem(GameObject prefab, Transform parent)
	{
		GameObject itemObj = Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity);
		
		itemObj.transform.parent = parent;
		itemObj.transform.localPosition = prefab.transform.position;
		itemObj.transform.localRotation = prefab.transform.rotation;
		itemObj.transform.localScale = prefab.transform.localScale;
		
		return itemObj;
	}
}
