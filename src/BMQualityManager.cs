/*
 * Converts between game quality levels and Unity quality indices, which map one to one, and Init
 * sets quality level 1.
 */
using UnityEngine;

public class BMQualityManager
{
	public static void Init()
	{
		int quality = 1;
		
		QualitySettings.SetQualityLevel( QualityFromLevel(quality) );
	}
	
	public static int LevelFromQuality(int quality)
	{
		return quality;
	}
	
	public static int QualityFromLevel(int localLevel)
	{					
		return localLevel;
	}
	
	public static int GetLevel()
	{
		return QualitySettings.GetQualityLevel();
	}
}
