/*
 * Named float setting resolved on every conversion by a lookup in the GameSettings definition
 * data, starting from defaultedValue, which stands unless the lookup overwrites it.
 */
using UnityEngine;

[System.Serializable]
public class DefaultFloat 
	{	
	public string name;
	public float defaultedValue;

	public override string ToString()
		{
		return (string)this;
		}

	public static implicit operator float(DefaultFloat d)
		{
		float returnValue = d.defaultedValue;

		GameSettings.instance.definition.data.Get (d.name, ref returnValue);
		return returnValue;

		}
	
	public static implicit operator string( DefaultFloat d )
		{
		return ( (float)d ).ToString();
		}
	}
