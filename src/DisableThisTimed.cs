/*
 * After stopEmitTime seconds, stops every legacy ParticleEmitter on this GameObject from emitting;
 * particles already emitted carry on.
 */
using System.Collections;
using UnityEngine;

public class DisableThisTimed : MonoBehaviour
{
	public float stopEmitTime;

	private ParticleEmitter emitter;

	private IEnumerator Start()
	{
	    ParticleEmitter[] emitters = this.GetComponents<ParticleEmitter>();
	    // With no emitters, the coroutine ends at once without waiting.
	    if (emitters.Length > 0)
	    {
	        yield return new WaitForSeconds(this.stopEmitTime);
	        foreach (ParticleEmitter emitter in emitters)
	        {
	            emitter.emit = false;
	        }
	    }
	}
}
