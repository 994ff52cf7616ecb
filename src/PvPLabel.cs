/*
 * Fills a match row with the opponent's name, icon and optional Facebook name, both ratings and
 * the reward text. It keeps the PvP for the view's tap handling.
 */
using UnityEngine;
using ZenroRa;

public class PvPLabel : MonoBehaviour {

	public tk2dTextMesh username;
	public tk2dTextMesh rank;
	public tk2dTextMesh facebookName;
	public tk2dTextMesh reward;
	public GeekSprite rankIcon;

	public PvP pvp;

	public void SetDetails (PvP pvp, string rewardText) {
		this.pvp = pvp;
		// If ghost_a's user is the local user, ghost_b is the opponent and ghost_a is local;
		// otherwise the reverse.
		Ghost otherUser = pvp.ghost_a.user.id == DallenexClientAPI.instance.userManager.localUser.id ? pvp.ghost_b : pvp.ghost_a;
		Ghost localUser = pvp.ghost_a.user.id != DallenexClientAPI.instance.userManager.localUser.id ? pvp.ghost_b : pvp.ghost_a;
		username.text = otherUser.user.GetPresentableName();
		username.Commit();
		rankIcon.SwapSprite(GamenetOverlay.instance.extension.GetSpriteForRank(otherUser.user));
		rank.text = "You: " + localUser.rating.ThousandSeperate() + " Them: " + otherUser.rating.ThousandSeperate();
		rank.Commit();
		reward.text = rewardText;
		reward.Commit();
		if(facebookName != null) {
			facebookName.text = otherUser.user.GetFacebookName() != null ? otherUser.user.GetFacebookName() : " ";
			facebookName.Commit();
		}
	}
}
