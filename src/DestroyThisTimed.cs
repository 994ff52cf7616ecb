/*
 * Destroys its GameObject destroyTime seconds after Start runs.
 */
using System;
using UnityEngine;

public class DestroyThisTimed : MonoBehaviour
{
	public float destroyTime;

	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, this.destroyTime);
	}
}
