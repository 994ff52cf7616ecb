/*
 * Fills a leaderboard row from a score: rank icon from the overlay extension, rank and score
 * through ThousandSeperate, and the presentable name. Each mesh is committed after its text is
 * set.
 */
using UnityEngine;
using ZenroRa;

public class LeaderboardLabel : MonoBehaviour {

	public tk2dTextMesh rankText;
	public tk2dTextMesh usernameText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh facebookNameText;
	public GeekSprite rankIcon;
	public string facebookID;

	public void SetDetails(Score score) {
		rankIcon.SwapSprite(GamenetOverlay.instance.extension.GetSpriteForRank(score.user));
		rankText.text = score.rank.ThousandSeperate();
		rankText.Commit();
		usernameText.text = score.user.GetPresentableName();
		usernameText.Commit();
		scoreText.text = score.score.ThousandSeperate();
		scoreText.Commit();
		// Optional mesh; a null Facebook name shows as a single space.
		if(facebookNameText != null) {
			facebookNameText.text = score.user.GetFacebookName() != null ? score.user.GetFacebookName() : " ";
			facebookNameText.Commit();
		}
	}
}
