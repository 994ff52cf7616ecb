using System;
using UnityEngine;

/// <summary>
/// Groups a view's text fields; a return typed while it is shown submits it.
/// </summary>
public class GamenetUIForm : MonoBehaviour
{
	public event Action submit;
	
	void Update()
	{
		if (Input.inputString.IndexOfAny(new char[]{'\n', '\r'}) >= 0 && submit != null)
			submit();
	}
}
