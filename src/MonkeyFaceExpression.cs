/*
 * Eye and mouth choice for a face; the two-argument constructor uses the same eye type for both
 * eyes.
 */
using UnityEngine;

public class MonkeyFaceExpression
{
	public EyeType leftEye, rightEye;
	public MouthType mouth;
	 
	public MonkeyFaceExpression(EyeType eyes, MouthType mouth)
		: this(eyes, eyes, mouth)
	{}
	
	public MonkeyFaceExpression(EyeType leftEye, EyeType rightEye, MouthType mouth)
	{
		this.leftEye = leftEye;
		this.rightEye = rightEye;
		this.mouth = mouth;
	}
}
