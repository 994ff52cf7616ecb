/*
 * Drives a face made of two eye components and a mouth component, each switched by an integer id
 * that picks a sprite on its mesh. Every change is mirrored onto copyFace when one is set.
 * Expressions can be set directly or queued and popped later. An idle loop runs through Invoke:
 * DoIdleLooks schedules DoIdleFace, which blinks or glances and then schedules another idle face
 * or ResetLook, and ResetLook restarts the loop. ChangeExpression cancels pending idle calls
 * without restarting them.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonkeyFace : MonoBehaviour 
{
	public MonkeyFaceComponent leftEye;
	public MonkeyFaceComponent rightEye;
	public MonkeyFaceComponent mouth;
	
	public MonkeyFace copyFace;

	[HideInInspector]
	public Queue<MonkeyFaceExpression> expressionQueue = new Queue<MonkeyFaceExpression>();
	
	//TEMP offsetX
	public int tempOffsetX = 0;
	
	/// <summary>
	/// Eye ids saved by Blink so that UndoBlink can restore them 0.1 s later.
	/// </summary>
	int prevLeftEyeType, prevRightEyeType;
	/// <summary>
	/// Counts the TONGUE1 frames of the current raspberry; it returns to 0 when the raspberry ends.
	/// </summary>
	int raspberryCount = 0;
	
	/// <summary>
	/// When false, DoIdleFace does nothing and schedules nothing, so the idle chain stops until
	/// EnableIdle or ResetLook sets this back.
	/// </summary>
	bool isIdleEnabled = true;
	bool isDefaultEyes = true, isDefaultMouth = true;
		
	[ContextMenu ("AngryFace")]
	void ShowAngryFace()
	{
		leftEye.Init(-0.25f);
		rightEye.Init(-0.25f);
		mouth.Init(0f);
		
		ChangeExpression(EyeType.ANGRY_THIN, MouthType.FEAR);
	}
	
	/// <summary>
	/// Init must run before any Change call, because it fetches the meshes and original UVs that
	/// the components offset from.
	/// </summary>
	void Awake() 
	{	
		leftEye.Init(-0.25f);
		rightEye.Init(-0.25f);
		mouth.Init(0f);
		ChangeExpression(EyeType.NORMAL, MouthType.DEFAULT);		
	}
	
	public void DisableIdle()
	{
		isIdleEnabled = false;	
	}
	
	public void EnableIdle()
	{
		isIdleEnabled = true;	
	}
	
	/// <summary>
	/// Stores the visibility that Show restores later; Hide leaves these flags untouched.
	/// </summary>
	public void SetDefaultEyes(bool isDefaultEyes)
	{
		this.isDefaultEyes = isDefaultEyes;
		ToggleEyes(isDefaultEyes);
	}
	
	public void SetDefaultMouth(bool isDefaultMouth)
	{
		this.isDefaultMouth = isDefaultMouth;
		ToggleMouth(isDefaultMouth);
	}
	
	public void ToggleEyes(bool isVisible)
	{
		leftEye.target.active = isVisible;
		rightEye.target.active = isVisible;
	}
	
	public void ToggleMouth(bool isVisible)
	{
		mouth.target.active = isVisible;
	}
	
	public void Hide()
	{
		ToggleEyes(false);
		ToggleMouth(false);
	}
	
	public void Show()
	{
		ToggleEyes(isDefaultEyes);
		ToggleMouth(isDefaultMouth);
	}
	
	/// <summary>
	/// Keeps the caller's queue object itself, so later dequeues here also empty the caller's
	/// queue.
	/// </summary>
	public void QueueExpressions(Queue<MonkeyFaceExpression> expressions)
	{
		expressionQueue.Clear();
		expressionQueue = expressions;
	}
	
	public void QueueExpression(EyeType eyes, MouthType mouth)
	{
		expressionQueue.Clear();
		expressionQueue.Enqueue(new MonkeyFaceExpression(eyes, mouth));
	}
	
	public void ShowQueuedExpression()
	{
		ShowQueuedExpression(true);
	}
	
	/// <summary>
	/// Pops one expression per call; with an empty queue the face stays as it is.
	/// </summary>
	public void ShowQueuedExpression(bool isReset)
	{
		if(expressionQueue.Count > 0)
		{
			MonkeyFaceExpression expression = expressionQueue.Dequeue();
			ChangeLeftEye(expression.leftEye);
			ChangeRightEye(expression.rightEye);
			ChangeMouth(expression.mouth);			
		}
		else if (isReset)
		{
		}
	}
	
	public void ChangeExpression(MonkeyFaceExpression nextExpression)
	{
		CancelIdleLooks();
		
		ChangeLeftEye(nextExpression.leftEye);
		ChangeRightEye(nextExpression.rightEye);
		ChangeMouth(nextExpression.mouth);
	}
	
	public void ChangeExpression(EyeType eyes, MouthType mouth)
	{
		CancelIdleLooks();
		
		ChangeEyes(eyes);
		ChangeMouth(mouth);
	}
	
	public void ChangeEyes(EyeType eyesId)
	{
		ChangeLeftEye(eyesId);
		ChangeRightEye(eyesId);
	}
	
	public void ChangeLeftEye(EyeType eyesId)
	{
		leftEye.Update((int)eyesId);
		
		if(copyFace != null)
			copyFace.leftEye.Update((int)eyesId);
	}
	
	public void ChangeRightEye(EyeType eyesId)
	{
		rightEye.Update((int)eyesId);
		
		if(copyFace != null)
			copyFace.rightEye.Update((int)eyesId);
	}
	
	public void ChangeMouth(MouthType mouthId)
	{		
		mouth.Update((int)mouthId);
		
		if(copyFace != null)
			copyFace.mouth.Update((int)mouthId);
	}
	
	public void DoIdleLooks()
	{
		DoIdleLooks(1f, 2f);
	}
	
	/// <summary>
	/// Replaces any pending idle step with a single DoIdleFace; with the defaults it fires after 1
	/// to 2 s.
	/// </summary>
	public void DoIdleLooks(float minTime, float maxTime)
	{
		CancelIdleLooks();
		Invoke("DoIdleFace", UnityEngine.Random.Range(minTime, maxTime));
	}
	
	void DoIdleFace()
	{
		if(isIdleEnabled)
		{
			// The integer Random.Range excludes its maximum, so idleType runs from 0 to 5: 0 to 2
			// blink and 3 to 5 glance.
			int idleType = UnityEngine.Random.Range(0, 6);
			
			// Decides up front whether a glance is followed by another idle face (below 0.5) or by
			// ResetLook.
			float idleTimeBound = UnityEngine.Random.Range(0f, 1f);
			string resetFunc = "ResetLook";
			if(idleTimeBound < 0.5f)
				resetFunc = "DoIdleFace";
			
			if(idleType <= 2)
			{
				Blink();
			}
			else if (idleType <= 6)
			{
				float eyeTurnSide = UnityEngine.Random.Range(0f, 1f);
				if(eyeTurnSide <= 0.5)
				{
					ChangeEyes(EyeType.LOOK_LEFT);
				}
				else
				{
					ChangeEyes(EyeType.LOOK_RIGHT);
				}
				
				if(UnityEngine.Random.Range(0f, 1f) < 0.5f)
				{
					ChangeMouth(MouthType.OH);
				}
				else
				{
					ChangeMouth(MouthType.WRY);
				}
				
				Invoke(resetFunc, UnityEngine.Random.Range(1.5f, 3f));
			}
			else
			{
				BlowRaspberry();
			}
		}
	}
	
	public void BlowRaspberry()
	{		
		ChangeEyes(EyeType.SCRUNCH);
		
		BlowRaspberry1();
	}
	
	/// <summary>
	/// Each call shows TONGUE1, and BlowRaspberry2 switches to TONGUE2 0.05 s later, so one flap
	/// takes 0.1 s. The 21st call ends the raspberry after about 2 s and shows a queued expression
	/// or resets the look.
	/// </summary>
	public void BlowRaspberry1()
	{

		raspberryCount++;		
		if(raspberryCount > 20)
		{
			raspberryCount = 0;
			
			if(expressionQueue.Count > 0)
			{
				ShowQueuedExpression();
			}
			else
			{
				ResetLook();
			}
		}
		else
		{				
			ChangeMouth(MouthType.TONGUE1);			
			Invoke("BlowRaspberry2", 0.05f);
		}		
	}
	
	public void BlowRaspberry2()
	{
		ChangeMouth(MouthType.TONGUE2);
		Invoke("BlowRaspberry1", 0.05f);
	}
	
	/// <summary>
	/// Also re-enables idle and reschedules DoIdleFace, then picks one of two resting faces with
	/// equal odds.
	/// </summary>
	public void ResetLook()
	{
		isIdleEnabled = true;
		DoIdleLooks();
		
		int randomReset = UnityEngine.Random.Range(0, 2);
		
		if(randomReset == 0)
		{
			ChangeEyes(EyeType.NORMAL);
			ChangeMouth(MouthType.FEAR);
		}
		else 
		{
			ChangeEyes(EyeType.CONFUSED);
			ChangeMouth(MouthType.DEFAULT);
		}
		
	}
	
	/// <summary>
	/// BlowRaspberry1 and BlowRaspberry2 are not among these names, so a raspberry already in
	/// progress keeps running.
	/// </summary>
	public void CancelIdleLooks()
	{
		CancelInvoke("CancelIdleLooks");	
		CancelInvoke("ResetLook");
		CancelInvoke("DoIdleFace");
		CancelInvoke ( "UndoBlink");
	}
	
	void Blink ( )
	{
		prevLeftEyeType = leftEye.curComponentId;
		prevRightEyeType = rightEye.curComponentId;
		ChangeEyes(EyeType.CLOSED);
		Invoke ( "UndoBlink", 0.1f);
	}
	
	/// <summary>
	/// Writes the saved ids straight through the components, mirroring them to copyFace by hand. It
	/// then schedules the next idle face 1.5 to 3 s later.
	/// </summary>
	void UndoBlink ( )
	{
		leftEye.Update(prevLeftEyeType);
		if(copyFace != null)
			copyFace.leftEye.Update(prevLeftEyeType);
		
		rightEye.Update(prevRightEyeType);
		if(copyFace != null)
			copyFace.rightEye.Update(prevRightEyeType);
		
		Invoke("DoIdleFace", UnityEngine.Random.Range(1.5f, 3f));
	}
}
