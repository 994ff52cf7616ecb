/// <summary>
/// The achievement to show and the function to run when the window closes (may be null).
/// </summary>
public class AchievementInfoMenuParams : Window2Params {
	public Achievement achievement;
	public AlertMenu.ClickAction closeFunc;
}
