// Stand-in for the Unity engine's serializer, as far as Instantiate needs it: a GameObject
// hierarchy is copied with its components; a game script keeps the values of its serialized
// fields (others start as the script's own initialisers leave them), and references to objects
// inside the copied hierarchy point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		public static GameObject Clone (GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<Component> originals = new List<Component> ();
			bool wasBuildingAsset = Engine.buildingAsset;
			Engine.buildingAsset = false;
			Engine.BeginBuild ();
			try {
				GameObject copy = CopyTree (original, null, map, originals);
				foreach (Component c in originals) CopyFields (c, (Component)map [c], map);
				foreach (Component c in originals) Engine.Added ((Component)map [c]);
				copy.name = original.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				return copy;
			} finally {
				Engine.buildingAsset = wasBuildingAsset;
				Engine.EndBuild ();
			}
		}

		static GameObject CopyTree (GameObject o, Transform parent, Dictionary<object, object> map, List<Component> originals)
		{
			GameObject c = new GameObject (o.name);
			c.layer = o.layer;
			c.tag = o.tag;
			c.activeSelf = o.activeSelf;
			map [o] = c;
			map [o.transform] = c.transform;
			c.transform.SetParentOnly (parent);
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localRotation = o.transform.localRotation;
			c.transform.localScale = o.transform.localScale;
			foreach (Component comp in o.components) {
				if (comp is Transform || comp.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance (comp.GetType (), true);
				nc.gameObject = c;
				c.components.Add (nc);
				map [comp] = nc;
				originals.Add (comp);
			}
			foreach (Transform child in o.transform.children) CopyTree (child.gameObject, c.transform, map, originals);
			return c;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType (); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.Name == "awoken" || f.Name == "started") continue;
					if (!engineType && !Serialization.IsSerialized (f)) continue;
					f.SetValue (to, Map (f.GetValue (from), map));
				}
			}
		}

		static object Map (object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType ().IsPrimitive || v.GetType ().IsEnum) return v;
			object mapped;
			if (map.TryGetValue (v, out mapped)) return mapped;
			if (v is Object) return v;
			Type type = v.GetType ();
			if (type.IsArray) {
				Array src = (Array)v;
				Array dst = Array.CreateInstance (type.GetElementType (), src.Length);
				map [v] = dst;
				for (int i = 0; i < src.Length; i++) dst.SetValue (Map (src.GetValue (i), map), i);
				return dst;
			}
			if (v is IList) {
				IList dst = (IList)Activator.CreateInstance (type);
				map [v] = dst;
				foreach (object item in (IList)v) dst.Add (Map (item, map));
				return dst;
			}
			if (v is IDictionary || v is Delegate || type.IsValueType && type.Assembly == typeof(Object).Assembly) return v;
			if (!type.IsSerializable && !type.IsValueType) return v;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject (type);
			map [v] = copy;
			// All fields of a nested object are copied here, private and non-serialized ones
			// included, so the copy can carry state Unity would drop; Unity copies only the fields
			// its serialization rules accept.
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (copy, Map (f.GetValue (v), map));
			return copy;
		}
	}

	/// <summary>Unity's rule for which fields of a script it saves in a scene or prefab.</summary>
	internal static class Serialization
	{
		public static bool IsSerialized (FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttributes (typeof(SerializeField), true).Length == 0) return false;
			return IsSerializableType (f.FieldType);
		}

		public static bool IsSerializableType (Type t)
		{
			// An array of arrays, or with line below a list of lists, counts as serializable here
			// whenever the innermost element type does; Unity does not serialize such nested
			// collections.
			if (t.IsArray) return t.GetArrayRank () == 1 && IsSerializableType (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof(List<>)) return IsSerializableType (t.GetGenericArguments () [0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom (t)) return true;
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
			if (typeof(Delegate).IsAssignableFrom (t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			return t.IsSerializable && t.Assembly != typeof(object).Assembly;
		}
	}
}
