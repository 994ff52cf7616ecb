/*
 * Shows the local user's name, level, rank icon, progress bar and remaining xp, read once in
 * Start.
 */
using UnityEngine;

public class GamenetUserProgressView : MonoBehaviour {

	public tk2dTextMesh username;
	public tk2dTextMesh currentLevel;
	public tk2dTextMesh expProgress;
	public GeekSprite rankIcon;
	public ProgressBar levelProgressBar;

	void Start () {
		RefreshProgress();
	}

	void RefreshProgress () {
		// The name is set only when logged in, but the level fields are filled either way.
		if(ZenroRa.DallenexClientAPI.instance.isLoggedIn) {
			username.text = ZenroRa.DallenexClientAPI.instance.userManager.localUser.GetPresentableName();
			username.Commit();
		}

		ZenroRa.Progress.ProgressGain currentProgress = ZenroRa.DallenexClientAPI.instance.userManager.localUser.progress.GetLevel();
		rankIcon.SwapSprite(GamenetOverlay.instance.extension.GetSpriteForRank(ZenroRa.DallenexClientAPI.instance.userManager.localUser));
		currentLevel.text = "Level " + currentProgress.level.ToString();
		currentLevel.Commit();
		// Nothing refreshes these after Start, so later progress doesn't show.
		levelProgressBar.percent = currentProgress.progressToNextLevel;
		expProgress.text = "need " + currentProgress.expToNextLevel + " xp ";
		expProgress.Commit();
	}
}
