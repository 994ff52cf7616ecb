/*
 * Alternates the label's second gradient colour between two colours every interval seconds of real
 * time, so the time scale does not affect it.
 */
using UnityEngine;

	public class FlashyBGButton : MonoBehaviour
{


		public tk2dTextMesh flashText;
		public Color colour1;
		public Color colour2;
		public float interval;

		float lastTime;
		int count;
	
		public FlashyBGButton ()
		{
		}
	

		public void OnEnable ()
		{
				// After enabling, the first flip waits one extra second, starting from colour1.
				lastTime = Time.realtimeSinceStartup + 1f;
				flashText.color2 = colour1;
				flashText.Commit ();
		}

		void Update ()
		{
				if (Time.realtimeSinceStartup - lastTime > interval) {
						lastTime = Time.realtimeSinceStartup;

						count++;
						flashText.color2 = (count % 2 == 0) ? colour1 : colour2;
						flashText.Commit ();
				}
		}
}
