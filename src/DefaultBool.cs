/*
 * Named bool setting resolved on every conversion by a lookup in the GameSettings definition data,
 * which starts from defaultedValue and may overwrite it.
 */
using UnityEngine;

[System.Serializable]
public class DefaultBool 
	{	
	public string name;
	public bool defaultedValue;

    public override string ToString()
        {
        // Goes through the implicit string operator below, so printing also performs a fresh
        // settings lookup.
        return (string)this;
        }

	public static implicit operator bool(DefaultBool d)
		{
		bool returnValue = d.defaultedValue;

		GameSettings.instance.definition.data.Get (d.name, ref returnValue);
		return returnValue;

		}
	
	public static implicit operator string( DefaultBool d )
		{
		return ( (bool)d ).ToString();
		}
	}
