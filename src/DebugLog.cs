/// <summary>
/// A debug message string paired with a float time value.
/// </summary>
public struct DebugLog {
	public string				message;
	public float				time;
}
