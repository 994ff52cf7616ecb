/// <summary>
/// Shows an achievement as it is completed, queued one after another by AchievementManager; the
/// close button closes it, letting the next one show.
/// </summary>
public class AchievementAlertMenu : AchievementInfoMenu {
}
