/// <summary>
/// The achievement just completed.
/// </summary>
public class AchievementAlertMenuParams : AchievementInfoMenuParams {
}
