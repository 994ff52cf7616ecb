/*
 * A toggle for one of three quality choices. Selecting it stores the choice and maps 0, 1 and 2 to
 * quality levels 0, 2 and 5.
 */
using UnityEngine;

public class DefaultToggleQualityButton : DefaultToggleButton {
	public int quality;
	
	// Use this for initialization
	public override void Start () 
	{
		
		// The selected state is set before base.Start, which draws it, by matching the current
		// level against this button's choice.
		int q = BMQualityManager.LevelFromQuality(QualitySettings.GetQualityLevel());
		isSelected = q == quality;
		
		base.Start();
		
	}
	protected override void Select()
	{
		PlayerPrefs.SetInt("quality", quality);
		switch (quality) {
			case 0:
				QualitySettings.SetQualityLevel(0);
					break;
			case 1:
				QualitySettings.SetQualityLevel(2);
					break;
			case 2:
				QualitySettings.SetQualityLevel(5);
					break;
		}
		
		base.Select();
	}
}
