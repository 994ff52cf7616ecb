/*
 * Loads and caches one component per type from a same-named prefab in Resources, and declares an
 * abstract base for definition managers that refresh their definitions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Base definition manager.
/// </summary>
public abstract class BaseDefinitionManager : MonoBehaviour
    {
    /// <summary>
    /// Refreshs the definitions.
    /// </summary>
    public abstract void RefreshDefinitions();
    }

public class ResourceScriptManager
{	
	/// <summary>
	/// Caches one instance per type for the whole process; the first request fixes whether later
	/// callers get a clone or the prefab.
	/// </summary>
	static Dictionary< Type, MonoBehaviour > instances = new Dictionary< Type, MonoBehaviour >();
	public static T GetInstance<T>() where T:MonoBehaviour {
        return GetInstance<T>( false );
	}
	
	/// <summary>
	/// The prefab must sit at a Resources root named exactly like the type; for example,
	/// GameSettings loads "GameSettings".
	/// </summary>
	public static T GetInstance<T>( bool createInstance ) where T:MonoBehaviour  {
		Type type = typeof( T );
		if( instances.ContainsKey( type ) ) {
			return instances[ type ] as T;
		}

		T component;

        if ( createInstance )
			{
			component = (UnityEngine.Object.Instantiate(Resources.Load( type.Name)) as GameObject).GetComponent<T>();
			}
		else
			{
			// Without createInstance, the component on the prefab asset itself is returned and
			// cached, not a scene object.
			component = (Resources.Load( type.Name) as GameObject).GetComponent<T>();	
			}

		instances.Add( type, component );
		return component;
	}
}
