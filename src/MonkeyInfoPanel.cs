/*
 * Sets the info panel's title to the monkey's name in upper case and sets whether the level
 * labels, progress bar and background are shown.
 */
using System;
using UnityEngine;

public class MonkeyInfoPanel : MonoBehaviour
{
	public tk2dTextMesh titleLabel;
	public tk2dTextMesh level1;
	public tk2dTextMesh level2;
	public UIMaskQuad bar;
	public tk2dSprite bg;

	public void UpdateInfo (bool isUnlocked, string monkeyName, int curLevel, int nextLevel, float per)
	{
		titleLabel.text = monkeyName.ToUpper ();
		// Commit pushes the new text to the text mesh, which otherwise keeps showing the old text.
		titleLabel.Commit ();
		
		level1.gameObject.active = isUnlocked;
		level2.gameObject.active = isUnlocked;
		bar.gameObject.active = isUnlocked;
		bg.gameObject.active = isUnlocked;
		
		level1.gameObject.active = false;
		level2.gameObject.active = false;
		bg.gameObject.active = false;
		bar.gameObject.active = false;
	}
}
