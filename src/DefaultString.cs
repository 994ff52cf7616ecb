/// <summary>
/// Reads a string from the settings definition by name; unlike DefaultInt there is no check for an
/// empty name.
/// </summary>
[System.Serializable]
public class DefaultString {
	
	public string name;						// Key to pull from dynamic definition
	public string defaultedValue;			// Value to use if key not found
											
	public DefaultString () {
	}
	
	public static implicit operator string(DefaultString d) {
		string value = d.defaultedValue;
		// value keeps defaultedValue when the key is not found.
		GameSettings.instance.definition.data.Get(d.name, ref value);
		return value;
	}
}
