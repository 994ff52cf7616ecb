/*
 * A player's health bar. SetPlayer subscribes OnUpdateHealth to the player's health event, which
 * recolours the bar and scales its width from the width saved in Awake. Start copies the bar's
 * scale to the background and begins full at 100, and OnDestroy drops the subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthIndicator : MonoBehaviour
{

		private GamePlayer gamePlayer;
		private float startScaleX;
		
		void Awake ()
		{
				// This is captured in Awake so the full width is known before Start or any health
				// update rescales the bar.
				if (barSprite != null) {
						startScaleX = barSprite.scale.x;
				}
		}
		 
		public tk2dSprite bgBarSprite;
		public tk2dSprite barSprite;
		
		IEnumerator Start ()
		{
				if (bgBarSprite != null) {
						bgBarSprite.scale = barSprite.scale;
						Vector3 pos = barSprite.gameObject.transform.localPosition;
						// This offsets the background 0.2 along z from the bar, so the two sprites
						// are not at the same depth.
						pos.z -= .2f;
						bgBarSprite.gameObject.transform.localPosition = pos;
				}
				OnUpdateHealth (100);
				yield return new WaitForSeconds (.1f);
		}
		
		public void Remove ()
		{
		
				Destroy (bgBarSprite.gameObject);
				Destroy (gameObject);
		}
		public void SetPlayer (GamePlayer gamePlayer)
		{
				this.gamePlayer = gamePlayer;
				gamePlayer.updateHealth += OnUpdateHealth;
		}
	
		public void SetHealthBar (float nameX, float sizeX)
		{
		}
	
		public void SetHealthBarAsChild (float nameX, float sizeX)
		{
		}
	
		void OnDestroy ()
		{
				if (gamePlayer != null) {
						gamePlayer.updateHealth -= OnUpdateHealth;
				}
		}
		
		/// <summary>
		/// Red fades from 1 above 50 health (≈0.17 at 100), and green fades below 50 (0 at 0
		/// health). The width scales linearly, so 50 health gives half the start width.
		/// </summary>
		void OnUpdateHealth (int health)
		{
				// At 75 health, red is 1 − 25/60 ≈ 0.58, green is 1, and the width is 0.75 of the
				// starting width.
				float red = 1f;
				if (health > 50) {
						red = 1f - (((float)health - 50) / 60);
				}
				
				float green = 1f;
				if (health < 50) {
						green = 1f - ((float)(50 - health) / 50f);
				}
				
				if (barSprite != null) {
						barSprite.color = new Color (red, green, 0f, 1f);
						barSprite.scale = new Vector3 (startScaleX * ((float)health / 100f), barSprite.scale.y, barSprite.scale.z);
				}
		}
}
