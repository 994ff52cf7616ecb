/// <summary>
/// Five game states, LOADING through QUIT, implicitly numbered zero to four.
/// </summary>
public enum GameState {
	LOADING,
	INTRO,
	PLAY,
	COMPLETE,
	QUIT
}
