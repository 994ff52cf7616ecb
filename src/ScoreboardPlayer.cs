/*
 * Fills one scoreboard row for a player. SetPlayer writes the name and rank icon, sizes the health
 * bar to the label, builds a floating head with the player's head addons and body material, and
 * subscribes to the death event. UpdateBonuses shows up to three bonus icons and moves the head.
 * On death the row greys the name and removes the bar and the head.
 */
using UnityEngine;

public class ScoreboardPlayer : MonoBehaviour
{
	public HealthIndicator healthBar;
    public tk2dTextMesh nameLabel;
    public tk2dSprite   rankIcon;
	public GameObject loadingIcon;
	
	private GamePlayer player;	
	private GameObject head;
	public ScoreboardPlayerBonusIcon[] bonusIcons = new ScoreboardPlayerBonusIcon[3];
	
	void Start ()
	{
		loadingIcon.SetActiveRecursively(false);
        for (var i = 0; i < bonusIcons.Length; i++)
        {
            var bonus = bonusIcons[i];
            bonus.gameObject.SetActiveRecursively(false);
        }
        // Reads player, so SetPlayer must be called before Start runs.
        Messenger<int>.postMessage(GameMessageType.OnScoreboardPlayerUpdated, this.player.playerId);
	}
	
	public GameObject SetPlayer(GamePlayer player)
	{
        this.player = player;
		this.player.die += OnPlayerDeath;
		
		if (player.isMe && player.isGuest)
		{
            nameLabel.text = "YOU";
        }
        else
        {
            // Names are cut to 12 characters and upper-cased; a guest who is the local player
            // shows as YOU.
            string name = player.presName;
            if (name.Length > 12)
                name = name.Substring(0, 12);

            nameLabel.text = name.ToUpper();
        }
		nameLabel.Commit();
        
		rankIcon.gameObject.active = !player.isGuest;
		if (!player.isGuest)
			rankIcon.spriteId = rankIcon.GetSpriteIdByName("Rank_" + player.rank.id);
		var pos = rankIcon.gameObject.transform.localPosition;
		// Shifts the rank icon left for shorter names: 'YOU' (3 characters) gives -0.63 - 9 / 2.8
		// ≈ -3.84, and a 12-character name gives -0.63.
		pos.x = -0.63f - (12 - nameLabel.text.Length) / 2.8f;
		rankIcon.gameObject.transform.localPosition = pos;

		var labelBounds = nameLabel.gameObject.GetComponentInChildren<MeshFilter>().mesh.bounds;
       	healthBar.SetPlayer(player);
		healthBar.SetHealthBar(nameLabel.gameObject.transform.localPosition.x, labelBounds.size.x);
		
		
		head = Instantiate(player.character.floatingHead) as GameObject;
		for (int i = 0; i < player.character.mainOutfit.addons.Count; i++)
		{
			var addonItem = player.character.mainOutfit.addons[i];
			// Copies only addons whose id is not -1 and that attach to the head, putting them on
			// the Scoreboard layer with the body's material.
			if (addonItem.id != -1 && addonItem.parentNode == BodyPart.HEAD)
			{
				var addonObj = Instantiate(addonItem.prefab) as GameObject;
				addonObj.layer = LayerMask.NameToLayer("Scoreboard");
				addonObj.transform.parent = head.transform;
				addonObj.transform.localPosition = Vector3.zero;
				addonObj.transform.localRotation = Quaternion.identity;
				addonObj.transform.localScale = Vector3.one;
				addonObj.renderer.sharedMaterial = player.character.mainBody.renderer.sharedMaterial;
			}
		}
		
		MonkeyFace face = head.GetComponent<MonkeyFace>();
		face.ToggleEyes(player.character.face.leftEye.target.active);
		face.ToggleMouth(player.character.face.mouth.target.active);
		
		head.renderer.sharedMaterial = player.character.mainBody.renderer.sharedMaterial;
		head.transform.parent = this.transform;
		// The floating head prefab's world position and rotation are reused as its offsets inside
		// the row.
		head.transform.localPosition = player.character.floatingHead.transform.position;
		head.transform.localRotation = player.character.floatingHead.transform.rotation;
		
		return head;
	}
	
	void OnDestroy()
	{
		if (this.player != null)
		{
			// Unsubscribing stops the player's die event from calling into a destroyed row.
			this.player.die -= OnPlayerDeath;
		}
	}
	
	void OnPlayerDeath(GamePlayer deadPlayer)
	{
        this.nameLabel.color = new Color(0.8f, 0.8f, 0.8f);
        this.nameLabel.useGradient = false;
        this.nameLabel.Commit();
		this.healthBar.Remove();
        Destroy(head);
		Messenger<int>.postMessage(GameMessageType.OnScoreboardPlayerUpdated, deadPlayer.playerId);
	}
	
	public void UpdateBonuses()
	{
		var len = player.bonusList.Length;
		var iconId = 0;
		for (var i = 0; i < len; i++)
		{
			var bonus = player.bonusList[i];
			if (bonus != null)
			{
				// Icons fill in order from slot 0, and the loop stops after the third. Bonuses in
				// list slots 1 and 4 light icons 0 and 1, and icon 2 is then hidden below.
				var icon = bonusIcons[iconId];
				icon.gameObject.SetActiveRecursively(true);
				icon.UpdateBonus(bonus);
				iconId++;
				if (iconId > 2)
					break;
			}
		}
		
		for (var i = iconId; i < 3; i++)
		{
			var icon = bonusIcons[i];
			icon.gameObject.SetActiveRecursively(false);
		}
		
		// Once head is destroyed on death it compares equal to null, so it is skipped.
		if (head != null)
		{
			var pos = head.transform.localPosition;
			// The head moves right to -4.4 when any bonus icon shows, and sits at -6.4 otherwise.
			if (iconId > 0)
			{
				pos.x = -4.4f;
			}
			else
			{
				pos.x = -6.4f;
			}
			head.transform.localPosition = pos;
		}
	}
	
	public void ShowLoading()
	{
		loadingIcon.SetActiveRecursively(true);
	}
	
	public void HideLoading()
	{
		loadingIcon.SetActiveRecursively(false);
	}
}
