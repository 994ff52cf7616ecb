// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): components on a
// GameObject, enabling, coroutines, Invoke and the message methods found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Collider collider { get { return go.collider; } }

		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public T[] GetComponents<T> () where T : Component { return go.GetComponents<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return go.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component { return go.GetComponentsInChildren<T> (includeInactive); }

		public void SendMessage (string methodName) { go.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage (methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.EnabledChanged (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			// A name the script has no method for throws here, once the null method is used; Unity
			// instead logs that the coroutine couldn't be started and runs nothing.
			MethodInfo m = Messages.Find (GetType (), methodName);
			object[] args = m.GetParameters ().Length == 0 ? new object[0] : new object[] { value };
			return Engine.StartCoroutine (this, (IEnumerator)m.Invoke (this, args), methodName);
		}

		public void StopCoroutine (string methodName) { Engine.StopCoroutines (this, methodName); }

		public void Invoke (string methodName, float time) { Engine.Invoke (this, methodName, time); }

		public void CancelInvoke () { Engine.CancelInvoke (this, null); }

		public void CancelInvoke (string methodName) { Engine.CancelInvoke (this, methodName); }
	}

	/// <summary>Finds and calls the message methods (Awake, Update, SendMessage targets...)
	/// by name, private and inherited ones included, as Unity does.</summary>
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo> ();

		public static MethodInfo Find (Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (cache.TryGetValue (key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
			cache [key] = found;
			return found;
		}

		/// <summary>Calls the method if the behaviour has it; an IEnumerator result runs as a
		/// coroutine. Returns whether there was such a method.</summary>
		public static bool Send (MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = Find (target.GetType (), name);
			if (m == null) return false;
			object[] args = m.GetParameters ().Length == 0 ? new object[0] : new object[] { arg };
			object result;
			try {
				result = m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return true;
			}
			if (result is IEnumerator) Engine.StartCoroutine (target, (IEnumerator)result, name);
			return true;
		}
	}
}
