/*
 * Customisable item pairing an animation clip with a name hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class AnimationItem : CustomisableItem
{
	[HideInInspector]
	public string animName;
	public AnimationClip animClip;
	
	public AnimationItem() : base()
	{

	}
}
