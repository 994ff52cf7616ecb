/// <summary>
/// The messages posted through Messenger; each listener is registered under one of these.
/// </summary>
public enum GameMessageType{
	OnAnimComplete,
	OnActionComplete,
	OnBonusUpdated,
	OnScoreboardPlayerUpdated,
}
