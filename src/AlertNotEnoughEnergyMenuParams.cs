/// <summary>
/// The not-enough-energy alert's yes function (yesFunc); without one, yes opens the energy store.
/// </summary>
public class AlertNotEnoughEnergyMenuParams : AlertMenuParams {
}
