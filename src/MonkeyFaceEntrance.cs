/*
 * A face that switches to thin angry eyes and a gritted mouth at Start.
 */
using UnityEngine;

public class MonkeyFaceEntrance : MonkeyFace 
{
	void Start()
	{
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.GRITTED);
	}
}
