/// <summary>
/// Seven window states, INACTIVE through CLOSED, implicitly numbered zero to six.
/// </summary>
public enum WindowState {
	INACTIVE,
	LOADING,
	LOADED,
	OPENING,
	OPEN,
	CLOSING,
	CLOSED
}
