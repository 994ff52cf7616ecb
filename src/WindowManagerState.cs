/// <summary>
/// Window manager states; EMPTY and PREPPING come after OPENING, valued four and five.
/// </summary>
public enum WindowManagerState {
	IDLE,
	LOADING,
	CLOSING,
	OPENING,
	EMPTY,
	PREPPING
}
