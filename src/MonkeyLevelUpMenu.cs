/*
 * Shows a level-up window that takes a monkey from its parameters, moves it into a holder and on
 * to the UI layer, and has it celebrate in a loop until OK closes the window and runs the optional
 * callback.
 */
using System.Collections;
using UnityEngine;

public class MonkeyLevelUpMenuParams : Window2Params
{
	/// <summary>
	/// On open this monkey is re-parented under monkeyHolder, taking it out of its previous parent.
	/// </summary>
	public BMonkey monkey;
	public AlertMenu.ClickAction okFunc;
}

public class MonkeyLevelUpMenu : Window2
{
	public InputElement okButton;
	
	public GameObject monkeyHolder;
	
	
	
	private MonkeyLevelUpMenuParams param;
	
	protected override void Enable()
	{
		okButton.inputAction += OnInputAction;
	}
	
	protected override void Disable()
	{
		okButton.inputAction -= OnInputAction;
	}
	
	
	
	private void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
	{
		if(action == InputElement.InputAction.UP)
		{
			if(target == okButton)
			{
				// The window closes before okFunc runs; a null okFunc just closes it.
				CloseSelf();
				if (param.okFunc != null) { param.okFunc.Invoke(); }
			}
		}
	}
	
	protected override IEnumerator ProcessOpen(Window2Params parameters)
	{
		// The monkey is placed at the holder's origin with no rotation and unit scale.
		// OnOpenComplete follows at once, while the celebration keeps running in its own
		// coroutine.
		param = (MonkeyLevelUpMenuParams)parameters;
		BMonkey monkey = param.monkey;
		
		monkey.transform.parent = monkeyHolder.transform;
		monkey.transform.localPosition = Vector3.zero;
		monkey.transform.localRotation = Quaternion.identity;
		monkey.transform.localScale = Vector3.one;
		monkey.SetToLayer("UI");
		
		StartCoroutine(DoMonkeyJump(monkey));
		
		OnOpenComplete();
		yield break;
	}
	
	IEnumerator DoMonkeyJump(BMonkey monkey)
	{
		// Repeats while this component is enabled: a small celebration, a wait until the animation
		// ends, a smile, then a 3-second pause.
		while (enabled)
		{
			monkey.animManager.isReturnToIdle = true;
			monkey.DoSmallCelebrate(-1);
			while(monkey.animManager.isAnimating) { yield return null; }
			
			monkey.face.ChangeExpression(EyeType.DEFAULT, MouthType.SMILE);
			
			yield return new WaitForSeconds(3);
		}
	}
}
