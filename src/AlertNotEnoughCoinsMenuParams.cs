/// <summary>
/// The not-enough-coins alert's OK function (okFunc).
/// </summary>
public class AlertNotEnoughCoinsMenuParams : AlertMenuParams {
}
