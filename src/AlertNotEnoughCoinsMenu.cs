/// <summary>
/// Tells the player the coins are short; OK closes it and runs okFunc, if any.
/// </summary>
public class AlertNotEnoughCoinsMenu : AlertMenu {
}
