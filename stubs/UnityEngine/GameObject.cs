// Stand-in for the Unity engine (UnityEngine.GameObject): components, Unity 3.5 activation
// (each object's own `active` flag), tags, layers, messages and finds.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		public int layer;
		public bool isStatic;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject () : this ("New Game Object") {}

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			isAsset = Engine.buildingAsset;
			Engine.Register (this);
		}

		public GameObject (string name, params Type[] types) : this (name)
		{
			foreach (Type t in types) AddComponent (t);
		}

		public GameObject gameObject { get { return this; } }

		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) return;
				activeSelf = value;
				if (value) Engine.Activate (this);
				else Engine.Deactivate (this);
			}
		}

		public void SetActiveRecursively (bool state)
		{
			active = state;
			foreach (Transform child in transform.Children ()) child.gameObject.SetActiveRecursively (state);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes (typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent (t) == null) AddComponent (t);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof(T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType (c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (Component c in components) if (c.GetType ().Name == type && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T> () where T : Component
		{
			List<T> list = new List<T> ();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add ((T)c);
			return list.ToArray ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			List<T> list = new List<T> ();
			Collect (this, list, includeInactive);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !go.active) return;
			list.AddRange (go.GetComponents<T> ());
			foreach (Transform child in go.transform.Children ()) Collect (child.gameObject, list, includeInactive);
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (active) {
				foreach (Component c in components.ToArray ())
					if (c is MonoBehaviour && !c.destroyed) received |= Messages.Send ((MonoBehaviour)c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage (string methodName) { BroadcastMessage (methodName, null, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options)
		{
			// Every object's own SendMessage runs with DontRequireReceiver, and the options passed
			// on reach only the children, which do the same, so this stub never logs an error.
			// Unity logs one under RequireReceiver when no component in the hierarchy receives the
			// message.
			SendMessage (methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.Children ()) child.gameObject.BroadcastMessage (methodName, parameter, options);
		}

		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] parts = name.Trim ('/').Split ('/');
				GameObject root = Find (parts [0]);
				if (root == null) return null;
				Transform t = root.transform.Find (string.Join ("/", parts, 1, parts.Length - 1));
				return t != null ? t.gameObject : null;
			}
			foreach (GameObject go in Engine.Live ()) if (go.active && go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject go in Engine.Live ()) if (go.active && go.tag == tag) list.Add (go);
			return list.ToArray ();
		}
	}
}
