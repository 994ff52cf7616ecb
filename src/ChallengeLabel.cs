/*
 * Fills a challenge row from a ghost and a reward string: name, rank icon from the overlay
 * extension, a rating prefixed by the extension's label, and the reward. Each mesh is committed
 * right after its text is set.
 */
using UnityEngine;
using ZenroRa;

public class ChallengeLabel : MonoBehaviour {
	public tk2dTextMesh username;
	public tk2dTextMesh rank;
	public tk2dTextMesh reward;
	public tk2dTextMesh facebookName;
	public GeekSprite rankIcon;
	public Ghost ghost;
	public string facebookId;

	public void SetDetails (Ghost ghost, string rewardText) {
		this.ghost = ghost;
		username.text = ghost.user.GetPresentableName();
		username.Commit();
		rankIcon.SwapSprite(GamenetOverlay.instance.extension.GetSpriteForRank(ghost.user));
		rank.text = GamenetOverlay.instance.extension.GetChallengeLabelPrefix() + ghost.rating.ThousandSeperate();
		rank.Commit();
		reward.text = rewardText;
		reward.Commit();
		// The Facebook name mesh is optional; a null name shows as a single space.
		if(facebookName != null) {
			facebookName.text = ghost.user.GetFacebookName() != null ? ghost.user.GetFacebookName() : " ";
			facebookName.Commit();
		}
	}
}
