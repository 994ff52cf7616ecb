/*
 * Debug-build logging tagged with a type name, filtered per type. Types passed to Hide are always
 * silenced, and once any type is passed to Focus only focused types print. Warnings ignore both
 * lists but, like logs, are dropped outside debug builds. The overloads only format the message
 * and funnel into the single-string versions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public static class GeekLog 
    {
    /// <summary>
    /// Types whose Log calls are suppressed; filled only through Hide.
    /// </summary>
    private static readonly List<Type> hide = new List<Type>();
    /// <summary>
    /// When non-empty, Log prints only for these types; for example, after Focus(typeof(A)),
    /// Log&lt;B&gt; prints nothing even if B is not hidden.
    /// </summary>
    private static readonly List<Type> focus = new List<Type>();

    /// <summary>
    /// Hide the specified type.
    /// </summary>
    /// <param name="type"> Type. </param>
    public static void Hide(Type type)
        {
        // Release builds never register types, so both lists stay empty there.
        if ( !Debug.isDebugBuild ) return;
        if ( !hide.Contains( type ) ) hide.Add( type );
        }

    public static void Focus(Type type)
        {
        if( !Debug.isDebugBuild ) return;
        if ( !focus.Contains( type ) ) focus.Add( type );
        }

    public static void Log<T>(object obj)
        {
        // Calls ToString on obj, so a null obj throws before any filtering.
        Log<T>( obj.ToString() );
        }

    public static void Log<T>(string message)
        {
        if ( !Debug.isDebugBuild ) return;
        if ( hide.Contains ( typeof( T ) ) ) return;
        if ( ( focus.Count > 0 ) && !focus.Contains( typeof( T ) ) ) return;
        Debug.Log( typeof(T) + ": " + message );
        }

    public static void Log<T>(string message, object param1)
        {
        Log<T>( string.Format( message, param1 ) );
        }

    public static void Log<T>(string message, object param1, object param2)
        {
        Log<T>( string.Format( message, param1, param2 ) );
        }

    public static void Log<T>(string message, object param1, object param2, object param3)
        {
        Log<T>( string.Format( message, param1, param2, param3 ) );
        }

    public static void Log<T>(string message, params object[] param)
        {
        Log<T>( string.Format( message, param ) );
        }

    public static void Log(Type type, object obj, params object[] param)
        {
        // The same hide and focus rules as Log<T>, applied to a runtime Type.
        if ( !Debug.isDebugBuild || hide.Contains( type ) || ( ( focus.Count > 0 ) && !focus.Contains( type ) ) ) return;
        // Formats only when params are given, so a message containing braces passes through
        // unchanged when none are supplied.
        Debug.Log( type + ": " + ( param.Length > 0 ? string.Format( obj.ToString(), param ) : obj ) );
        }

    #region Warnings
    public static void LogWarning<T>(object obj)
        {
        LogWarning<T>( obj.ToString() );
        }

    public static void LogWarning<T>(string message)
        {
        if ( !Debug.isDebugBuild ) return;
        // Warnings skip the hide and focus lists, so a hidden type's warnings still appear in
        // debug builds.
        Debug.LogWarning( typeof( T ) + ": " + message );
        }

    public static void LogWarning<T>(string message, object param1)
        {
        LogWarning<T>( string.Format( message, param1 ) );
        }

    public static void LogWarning<T>(string message, object param1, object param2)
        {
        LogWarning<T>( string.Format( message, param1, param2 ) );
        }

    public static void LogWarning<T>(string message, object param1, object param2, object param3)
        {
        LogWarning<T>( string.Format( message, param1, param2, param3 ) );
        }

    public static void LogWarning<T>(string message, params object[] param)
        {
        LogWarning<T>( string.Format( message, param ) );
        }
    #endregion
    }
