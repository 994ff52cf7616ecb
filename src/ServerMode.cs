/// <summary>
/// Chooses which server a connection targets.
/// </summary>
public enum ServerMode {
	Local,
	Dev,
	Server
}
