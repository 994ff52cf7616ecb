/// <summary>
/// Tells the player the infinite energy bought is theirs (PurchaseHandler credits it); OK closes it.
/// </summary>
public class AlertAwardedInfEnergyMenu : AlertMenu {
}
