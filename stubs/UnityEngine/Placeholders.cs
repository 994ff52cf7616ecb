// Stand-in for what the Unity editor saved in scenes and prefabs. A placeholder object is built
// for a script; the data file src/Resources/<name>.json, where there is one, is written over it
// (a GameObject is a JSON object of component class name -> that component's field values, and
// "GameObject" -> the object's own fields, such as its tag); then every serialized field still
// null is filled the way Unity's serializer fills it: a GameObject or Component field gets a child
// named after the field (carrying that component), an asset field a blank asset, a [Serializable]
// class a new instance, an array or List stays as long as it is (null: empty) with each element
// filled, a string "". A type already being filled further up is left null, and filling stops 6
// levels down. Awake and OnEnable run once the whole graph is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 6;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Assembly game;

		/// <summary>The game's global class of that name deriving from baseType (with stubs, also
		/// a plug-in's or the engine's), or null.</summary>
		internal static Type GameType (string name, Type baseType, bool stubs)
		{
			if (game == null) game = Assembly.Load ("Assembly-CSharp");
			Type t = game.GetType (name);
			if (t == null && stubs) t = typeof(Object).Assembly.GetType (name) ?? typeof(Object).Assembly.GetType ("UnityEngine." + name);
			return t != null && baseType.IsAssignableFrom (t) ? t : null;
		}

		/// <summary>Builds a GameObject named name (an asset, or a live object whose Awake and
		/// OnEnable wait until it is whole), lets write put its components on it, then fills it.</summary>
		internal static GameObject Build (string name, bool asset, Action<GameObject> write)
		{
			bool wasBuildingAsset = Engine.buildingAsset;
			Engine.buildingAsset = asset;
			Engine.BeginBuild ();
			try {
				GameObject go = new GameObject (name);
				write (go);
				FillTree (go, 0, new List<Type> ());
				return go;
			} finally {
				Engine.buildingAsset = wasBuildingAsset;
				Engine.EndBuild ();
			}
		}

		/// <summary>Adds the script (if any) and the components src/Resources/<dataName>.json gives the object.</summary>
		internal static void AddScript (GameObject go, Type script, string dataName)
		{
			if (script != null) go.AddComponent (script);
			string path = Path.Combine (AppContext.BaseDirectory, "Resources", dataName + ".json");
			if (File.Exists (path)) AddComponents (go, Parse (File.ReadAllText (path)), null);
		}

		internal static JsonElement Parse (string json)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			return JsonDocument.Parse (json, options).RootElement;
		}

		/// <summary>Puts on the object each component the JSON object names, with its field values.</summary>
		internal static void AddComponents (GameObject go, JsonElement components, IDictionary<string, Object> assets)
		{
			foreach (JsonProperty p in components.EnumerateObject ()) {
				if (p.Name == "GameObject") {
					Write (go, p.Value, go, assets);
					continue;
				}
				Type type = GameType (p.Name, typeof(Component), true);
				if (type == null) {
					Debug.LogWarning ("No component class " + p.Name);
					continue;
				}
				Component c = go.GetComponent (type) ?? go.AddComponent (type);
				Write (c, p.Value, go, assets);
			}
		}

		static void Write (object target, JsonElement values, GameObject holder, IDictionary<string, Object> assets)
		{
			foreach (JsonProperty p in values.EnumerateObject ()) {
				FieldInfo f = null;
				for (Type t = target.GetType (); t != null && f == null; t = t.BaseType) f = t.GetField (p.Name, Fields);
				if (f == null) Debug.LogWarning (target.GetType ().Name + " has no field " + p.Name);
				else f.SetValue (target, Read (p.Value, f.FieldType, p.Name, holder, assets));
			}
		}

		/// <summary>A JSON value as a field of that type: a string names an asset (one of the
		/// bundle's, else a blank one) or, for a GameObject or Component, the object at that path
		/// below the holder ("" the holder itself; missing objects on the path are made, and the
		/// component put on the last); an object gives a GameObject or Component field
		/// a child with those components, else the field values of the asset, class or struct.</summary>
		static object Read (JsonElement v, Type t, string name, GameObject holder, IDictionary<string, Object> assets)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString () : v.GetRawText ();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse (t, v.GetString ()) : Enum.ToObject (t, v.GetInt64 ());
			if (t == typeof(bool)) return v.GetBoolean ();
			if (t.IsPrimitive) return Convert.ChangeType (v.GetDouble (), t, CultureInfo.InvariantCulture);
			Type element = ElementType (t);
			if (element != null) {
				IList list = t.IsArray ? Array.CreateInstance (element, v.GetArrayLength ()) : (IList)Activator.CreateInstance (t);
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray ()) {
					object o = Read (e, element, name, holder, assets);
					if (t.IsArray) list [i++] = o;
					else list.Add (o);
				}
				return list;
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom (t)) {
				GameObject go = v.ValueKind == JsonValueKind.String ? holder : Child (holder, name);
				if (v.ValueKind == JsonValueKind.String)
					foreach (string part in v.GetString ().Split (new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)) {
						Transform found = go.transform.Find (part);
						go = found != null ? found.gameObject : Child (go, part);
					}
				if (t != typeof(GameObject) && go.GetComponent (t) == null) go.AddComponent (t);
				if (v.ValueKind != JsonValueKind.String) AddComponents (go, v, assets);
				return t == typeof(GameObject) ? go : (object)go.GetComponent (t);
			}
			object target;
			if (typeof(Object).IsAssignableFrom (t)) {
				Object asset;
				if (v.ValueKind != JsonValueKind.Object) return assets != null && assets.TryGetValue (v.GetString (), out asset) && t.IsInstanceOfType (asset) ? asset : Assets.Blank (v.GetString (), t);
				target = Assets.Blank (name, t);
			} else target = New (t);
			Write (target, v, holder, assets);
			return target;
		}

		static Type ElementType (Type t)
		{
			if (t.IsArray) return t.GetElementType ();
			return t.IsGenericType && t.GetGenericTypeDefinition () == typeof(List<>) ? t.GetGenericArguments () [0] : null;
		}

		static object New (Type t)
		{
			if (t.IsValueType || t.GetConstructor (Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance (t, true);
			return RuntimeHelpers.GetUninitializedObject (t);
		}

		static GameObject Child (GameObject parent, string name)
		{
			GameObject child = new GameObject (name);
			child.transform.SetParentOnly (parent.transform);
			return child;
		}

		/// <summary>Fills the components on the object and the objects below it.</summary>
		static void FillTree (GameObject go, int depth, List<Type> chain)
		{
			List<Transform> children = go.transform.Children ();
			foreach (Component c in go.components.ToArray ())
				if (!chain.Contains (c.GetType ())) {
					chain.Add (c.GetType ());
					Fill (c, go, depth, chain);
					chain.Remove (c.GetType ());
				}
			foreach (Transform child in children) FillTree (child.gameObject, depth, chain);
		}

		static void Fill (object target, GameObject holder, int depth, List<Type> chain)
		{
			for (Type t = target.GetType (); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (Fields))
					// An object field hidden from the inspector is one no editor could have wired.
					if (Serialization.IsSerialized (f) && !(f.IsDefined (typeof(HideInInspector), false) && typeof(Object).IsAssignableFrom (ElementType (f.FieldType) ?? f.FieldType))) {
						object v = f.GetValue (target);
						object filled = FillValue (v, f.FieldType, f.Name, holder, depth, chain);
						if (filled != v) f.SetValue (target, filled);
					}
		}

		static object FillValue (object v, Type t, string name, GameObject holder, int depth, List<Type> chain)
		{
			if (t == typeof(string)) return v ?? "";
			Type element = ElementType (t);
			if (element != null) {
				IList list = (IList)v ?? (t.IsArray ? Array.CreateInstance (element, 0) : (IList)Activator.CreateInstance (t));
				for (int i = 0; i < list.Count; i++) {
					object e = list [i], filled = FillValue (e, element, name, holder, depth, chain);
					if (filled != e) list [i] = filled;
				}
				return list;
			}
			if (v != null && (v is Object || t.IsValueType) || depth >= MaxDepth || chain.Contains (t) || t.IsAbstract) return v;
			if (t == typeof(GameObject)) return Child (holder, name);
			if (typeof(Component).IsAssignableFrom (t)) {
				GameObject child = Child (holder, name);
				Component c = child.GetComponent (t) ?? child.AddComponent (t);
				FillTree (child, depth + 1, chain);
				return c;
			}
			if (typeof(Object).IsAssignableFrom (t)) return Assets.Blank (name, t);
			if (!t.IsClass || !Serialization.IsSerializableType (t)) return v;
			if (v == null) v = New (t);
			chain.Add (t);
			Fill (v, holder, depth + 1, chain);
			chain.Remove (t);
			return v;
		}
	}
}
