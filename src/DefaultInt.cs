/// <summary>
/// Reads an int from the settings definition by name; an empty name skips the lookup and returns
/// defaultedValue.
/// </summary>
[System.Serializable]
public class DefaultInt {
	
	public string name;						// Key to pull from dynamic definition
	public int defaultedValue;				// Value to use if key not found
											
	public DefaultInt () {
	}
	
	public override string ToString ()
	{
		// Goes through the implicit string conversion, so printing this does a settings lookup.
		return this;
	}
	
	public static implicit operator int(DefaultInt d) {
		int value = d.defaultedValue;
		if (d.name.Length == 0) {
			return value;
		}
		// The Get call only changes value when the key is present, so defaultedValue stays as the
		// fallback.
		GameSettings.instance.definition.data.Get(d.name, ref value);
		return value;
	}
	
	public static implicit operator string(DefaultInt d) {
		return ((int)d).ToString();
	}
}
