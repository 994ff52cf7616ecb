/// <summary>
/// Three game modes, LOCAL, SERVER and TRAINING, implicitly valued zero to two.
/// </summary>
public enum GameMode {
	LOCAL,
	SERVER,
	TRAINING
}
