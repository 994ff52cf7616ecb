/*
 * Wraps a MiniJSON-decoded dictionary with typed, key-based getters. Each Get overload returns
 * false, leaving the target alone, when the wrapper is invalid or the key is absent, and otherwise
 * converts the value. The GetX helpers wrap those with a default. Nested objects become child
 * wrappers, and list and entity overloads build on them to fill IJSONEntity objects through
 * PopulateFromJSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class JSONWrapper
	{
	public IDictionary data;
	
	/// <summary>
	/// Starts from an empty JSON object, so a default wrapper is valid and has no keys.
	/// </summary>
	public JSONWrapper() : this("{}") { }
	
	public JSONWrapper(IDictionary json) 
		{
		data = json;
		}
	
	public JSONWrapper(string json)
		{
		data = (IDictionary)MiniJSON.jsonDecode( json );

		// A failed decode sets data to null, which makes IsValid false and every Get return false.
		data = MiniJSON.lastDecodeSuccessful() ? data : null;
		}
	
	public bool IsValid() {
		return ( null != data );
	}	
	
	public bool Get(string name, ref bool target)
		{
		if( !IsValid() )  return false;
		if( !data.Contains( name ) ) return false;
		// TryParse always writes its out argument, so a present but unparsable value such as "yes"
		// sets target to false and returns false.
		return bool.TryParse( data[ name ].ToString(), out target );
		}

	/// <summary>
	/// Returns the declaration position of the enum member whose name matches the stored string,
	/// not its numeric value; for enum {Low, High}, stored "High" gives 1, and an unknown name
	/// gives -1.
	/// </summary>
	public int GetEnum<T>(string name, T defaultVal )
		{
		string val = GetString( name, defaultVal.ToString() );
		int j = 0;
		foreach ( Enum i in Enum.GetValues( typeof( T ) ) )
			{
				if ( i.ToString() == val )
					{
					return j;
					}
				j++;
			}
		return -1;
		}

	public bool GetBool(string name, bool defaultVal)
		{
		bool val = defaultVal;
		if ( !Get( name, ref val ) )
			{
			// Restores the default because a failed parse has already written false into val.
			val = defaultVal;
			}
		return val;
		}
	
	public bool Get(string name, ref string target)
		{
		if( !IsValid() ) return false;
		if( !data.Contains( name ) ) return false;
		// Unlike the numeric getters this always succeeds for a present key; a JSON null gives a
		// null string, and other values are passed through ToString.
		target = ( null == data[ name ] ) ? null : data[ name ].ToString();
		return true;
		}

	public string GetString(string name, string defaultVal)
		{
		string val = defaultVal;
		if ( !Get( name, ref val ) )
			{
			val = defaultVal;
			}
		return val;
		}
	
	public bool Get(string name, ref int target)
		{
		if( !IsValid() ) return false;
		if( !data.Contains( name ) ) return false;
		return int.TryParse( data[ name ].ToString(), out target );
		}

	public int GetInt(string name, int defaultVal)
		{
		int val = defaultVal;
		if ( !Get( name, ref val ) )
			{
			val = defaultVal;
			}
		return val;
		}
	
	public bool Get(string name, ref long target)
		{
		if( !IsValid() ) return false;
		if( !data.Contains( name ) ) return false;
		return long.TryParse( data[ name ].ToString(), out target );
		}

	public long GetLong(string name, long defaultVal)
		{
		long val = defaultVal;
		if ( !Get( name, ref val ) )
			{
			val = defaultVal;
			}
		return val;
		}

	public bool Get( string name, ref float target )
		{
		if ( !IsValid() ) return false;
		if ( !data.Contains( name ) ) return false;
		return float.TryParse( data[ name ].ToString(), out target );
		}

	public float GetFloat( string name, float defaultVal )
		{
		float val = defaultVal;
		if ( !Get( name, ref val ) )
			{
			val = defaultVal;
			}
		return val;
		}
	
	public bool Get(string name, ref List<JSONWrapper> target)
		{
		if( !IsValid() ) return false;
		if( !data.Contains( name ) ) return false;
		ArrayList list = (ArrayList)data[name];
		target = new List<JSONWrapper>();
		for(int i = 0; i < list.Count; i++)
			{
			// Elements that are not objects become wrappers with null data, so they read as
			// invalid rather than throwing.
			target.Add( new JSONWrapper( list[i] as IDictionary) );
			}
		return true;
		}

	public bool Get( string name, ref List<string> target )
		{
		if ( !IsValid() ) return false;
		if ( !data.Contains( name ) ) return false;
		ArrayList list = (ArrayList)data[ name ];
		target = new List<string>();
		for ( int i = 0; i < list.Count; i++ )
			{
			target.Add( (string)list[ i ] );
			}
		return true;
		}

	public bool Get( string name, ref List<int> target )
		{
		if ( !IsValid() ) return false;
		if ( !data.Contains( name ) ) return false;
		ArrayList list = ( ArrayList )data[name];
		target = new List<int>();
		for ( int i = 0; i < list.Count; i++ )
			{
			// Unlike the scalar getters, this parses strictly, so a non-numeric element throws
			// instead of returning false.
			target.Add( int.Parse( list[ i ].ToString() ) );
			}
		return true;
		}

	public bool Get( string name, ref List<float> target )
		{
		if ( !IsValid() ) return false;
		if ( !data.Contains( name ) ) return false;
		ArrayList list = ( ArrayList )data[ name ];
		target = new List<float>();
		for ( int i = 0; i < list.Count; i++ )
			{
			target.Add( float.Parse( list[ i ].ToString() ) );
			}
		return true;
		}

	public bool Get( string name, ref JSONWrapper target )
		{
		if ( !IsValid() ) return false;
		if ( !data.Contains( name ) ) return false;
		target = new JSONWrapper( (IDictionary)data[ name ] );
		return true;
		}
	
	/// <summary>
	/// Fills an existing target in place, so target must already be constructed.
	/// </summary>
	public bool Get<T>(string name, ref T target) where T : IJSONEntity
		{
		JSONWrapper jObject = null;
		if(Get( name, ref jObject ))
			{
			target.PopulateFromJSON(jObject);
			return true;
			}
		return false;
		}

	/// <summary>
	/// Appends new entities to the list passed in rather than replacing it, so target must be
	/// non-null and any items already there remain.
	/// </summary>
	public bool Get<T>( string name, ref List<T> target ) where T : IJSONEntity, new()
	{
		if ( !IsValid() ) return false;
		if ( !data.Contains( name ) ) return false;

		List<JSONWrapper> jsonList = new List<JSONWrapper>();
		
		if( Get( name, ref jsonList ) )
			{
			for( int i = 0; i < jsonList.Count; i++ )
				{
				T newT = new T();
				newT.PopulateFromJSON( jsonList[ i ] );
				target.Add(newT);
				}
			return true;
			}
		return false;
	}

	public IJSONEntity[] Get(string name, Type t)
    {
        if (!IsValid()) return null;
        if (!data.Contains(name)) return null;

        List<JSONWrapper> jsonList = new List<JSONWrapper>();

        if (Get(name, ref jsonList))
        {
            int l = jsonList.Count;
            // Builds an array typed as t, creating each element with its parameterless constructor
            // before filling it from JSON.
            IJSONEntity[] returnVal = (Array.CreateInstance(t, l) as IJSONEntity[]);
            for (int i = 0; i < l; i++)
            {
                returnVal[i] = (Activator.CreateInstance(t) as IJSONEntity);
                returnVal[i].PopulateFromJSON(jsonList[i]);
            }
            return returnVal;
        }
        return null;
    }

    public bool Get(string name, ref IJSONEntity[] target)
    {
        if (!IsValid()) return false;
        if (!data.Contains(name)) return false;

        List<JSONWrapper> jsonList = new List<JSONWrapper>();

        if (Get(name, ref jsonList))
        {
            int l = jsonList.Count;
            // Fills the existing elements in place only when the counts match exactly; a length
            // mismatch returns false and changes nothing.
            if (l == target.Length)
            {
                for (int i = 0; i < l; i++)
                {
                    target[i].PopulateFromJSON(jsonList[i]);
                }
                return true;
            }
            return false;
        }
        return false;
    }

	public bool Get<T>( string name, ref T[] target ) where T : IJSONEntity, new()
    {
        if (!IsValid()) return false;
        if (!data.Contains(name)) return false;

        List<JSONWrapper> jsonList = new List<JSONWrapper>();

        if (Get(name, ref jsonList))
        {
            for (int i = 0; i < jsonList.Count; i++)
            {
                // Fills the existing elements in place, so target must already hold at least as
                // many constructed elements as the JSON list.
                T element = target[i];
                element.PopulateFromJSON(jsonList[i]);
            }
            return true;
        }
        return false;
    }

	public override string ToString() 
		{
		return MiniJSON.jsonEncode(data);
		}
	
	public static string JSONEncode(string target)
		{
		return MiniJSON.jsonEncode( target );
		}
	}
