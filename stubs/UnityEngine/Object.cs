// Stand-in for the Unity engine (UnityEngine.Object): the base of every engine object, with
// Unity's "fake null" (a destroyed object compares equal to null), deferred Destroy,
// Instantiate as a deep clone and the object finds.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn) return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull (o); }

		public override bool Equals (object o)
		{
			if (o == null) return IsNull (this);
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode () { return RuntimeHelpers.GetHashCode (this); }

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		public static void Destroy (Object obj, float t)
		{
			if (!IsNull (obj)) Engine.QueueDestroy (obj, t);
		}

		public static void DestroyObject (Object obj) { Destroy (obj, 0f); }

		public static void DestroyImmediate (Object obj)
		{
			if (!IsNull (obj)) Engine.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original)
		{
			if (original is GameObject) return Cloner.Clone ((GameObject)original, null, null);
			if (original is Component) {
				Component c = (Component)original;
				GameObject copy = Cloner.Clone (c.gameObject, null, null);
				return copy.GetComponent (c.GetType ());
			}
			// Any other object is copied field by field here, so reference fields such as arrays
			// and lists stay shared with the original. Unity's copy duplicates the serialized
			// data.
			Object o = (Object)original.MemberwiseClone ();
			o.name = original.name + "(Clone)";
			return o;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			if (original is GameObject) return Cloner.Clone ((GameObject)original, position, rotation);
			Component c = (Component)original;
			return Cloner.Clone (c.gameObject, position, rotation).GetComponent (c.GetType ());
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all [0] : null;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.Live ()) {
				if (!go.active) continue;
				if (type.IsAssignableFrom (typeof(GameObject))) found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c)) found.Add (c);
			}
			Object[] typed = (Object[])Array.CreateInstance (type, found.Count);
			found.CopyTo (typed);
			return typed;
		}
	}
}
