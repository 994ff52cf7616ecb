using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Every test starts from an empty engine (no objects, no PlayerPrefs, time zero) and
/// the game's static state as a new process has it: singletons, event subscribers and caches.</summary>
public abstract class GameTest
{
	static List<KeyValuePair<FieldInfo, object>> statics;

	protected GameTest ()
	{
		Engine.Reset ();
		if (statics == null) {
			statics = new List<KeyValuePair<FieldInfo, object>> ();
			foreach (Type t in typeof (Currency).Assembly.GetTypes ())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) statics.Add (new KeyValuePair<FieldInfo, object> (f, f.GetValue (null)));
		}
		foreach (KeyValuePair<FieldInfo, object> s in statics) {
			object v = s.Value;
			if (v is ICollection && !(v is Array)) {
				v.GetType ().GetMethod ("Clear", Type.EmptyTypes).Invoke (v, null);
				if (!s.Key.IsInitOnly) s.Key.SetValue (null, v);
			} else if (!s.Key.IsInitOnly) {
				s.Key.SetValue (null, v is Array ? ((Array)v).Clone () : v);
			}
		}
	}
}
