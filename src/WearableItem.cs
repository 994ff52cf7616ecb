/*
 * Serializable base record for clothing and addon items, which Wardrobe matches by id and monkey.
 * textureId and textureName are serialized but hidden in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class WearableItem
{
	public int id;

	public string name;

	public MonkeyType monkey;
	
	public Texture texture;

	public Texture textureLo;

	[HideInInspector]
	public int textureId;
	
	[HideInInspector]
	public string textureName;
	
	public bool isTextureLo;
	
	public Vector2 coords;

	public Color colour;

	public int weight;

	public bool isHideEyes;

	public bool isHideMouth;
}
