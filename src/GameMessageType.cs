/// <summary>
/// Member names match handler names in the style of the message delegates below.
/// </summary>
public enum GameMessageType{
	OnAnimComplete,
	OnActionComplete,
	OnBonusUpdated,
	OnScoreboardPlayerUpdated,
}
