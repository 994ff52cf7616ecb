// Stand-in for the Unity engine's player loop. Not part of Unity's API: the host and the tests
// drive the game with it (Engine.Step / Run / RunSeconds / RunUntil) and start afresh with
// Engine.Reset. A frame runs Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, the
// end-of-frame work and the deferred destroys, then advances Time by a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame lasts exactly this long here, so game time moves in equal steps of a
		/// thirtieth of a second; in Unity each frame lasts as long as the device took to run it.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		/// <summary>Exceptions the game's code threw inside the loop (Unity logs and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception> ();

		internal static bool buildingAsset;
		static int buildDepth;
		static readonly List<MonoBehaviour> awaitingAwake = new List<MonoBehaviour> ();
		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>> ();
		static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<Action> endOfFrame = new List<Action> ();
		internal static float time, deltaTime = FrameTime, realtime, timeScale = 1f;
		internal static int frameCount;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step ()
		{
			deltaTime = FrameTime * timeScale;
			StartPending ();
			// FixedUpdate runs exactly once per frame here, with the same step as Update; Unity
			// runs it zero or more times a frame, at its own fixed timestep.
			CallAll ("FixedUpdate");
			CallAll ("Update");
			RunInvokes ();
			RunCoroutines (false);
			foreach (GameObject go in Live ())
				foreach (Animation a in go.GetComponents<Animation> ())
					if (a.isEnabled && go.active && !go.destroyed) Guard (() => a.Tick (deltaTime));
			CallAll ("LateUpdate");
			Action[] actions = endOfFrame.ToArray ();
			endOfFrame.Clear ();
			foreach (Action a in actions) Guard (a);
			RunCoroutines (true);
			RunDestroys ();
			time += deltaTime;
			// Real time since startup grows by one fixed step a frame, unaffected by timeScale and
			// by how long the frame really took; in Unity it reads the actual clock.
			realtime += FrameTime;
			frameCount++;
		}

		public static void Run (int frames)
		{
			for (int i = 0; i < frames; i++) Step ();
		}

		/// <summary>Runs frames until that much game time has passed.</summary>
		public static void RunSeconds (float seconds)
		{
			int frames = (int)Math.Ceiling (seconds / FrameTime - 1e-4);
			Run (Math.Max (frames, 1));
		}

		/// <summary>Runs frames until the condition holds or maxFrames have run; says whether it held.</summary>
		public static bool RunUntil (Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition ()) return true;
				Step ();
			}
			return condition ();
		}

		/// <summary>Destroys every object and asset, stops every coroutine and clears PlayerPrefs,
		/// time and the random seed; with keepSavedPrefs the saved PlayerPrefs file is read again
		/// on first use, as after a restart.</summary>
		public static void Reset (bool keepSavedPrefs = false)
		{
			foreach (GameObject go in objects.ToArray ()) if (go.transform.parent == null) DestroyNow (go);
			objects.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			destroyQueue.Clear ();
			endOfFrame.Clear ();
			awaitingAwake.Clear ();
			buildDepth = 0;
			Resources.Clear ();
			Application.levels.Clear ();
			PlayerPrefs.Reset (keepSavedPrefs);
			time = realtime = 0f;
			timeScale = 1f;
			frameCount = 0;
			Random.rng = new System.Random (1);
			Exceptions.Clear ();
			if (resetting != null) resetting ();
		}

		/// <summary>The plug-in stand-ins clear the state a test gave them here.</summary>
		internal static event Action resetting;

		internal static void Later (Action action) { endOfFrame.Add (action); }

		internal static List<GameObject> Live () { return new List<GameObject> (objects); }

		internal static void Register (GameObject go)
		{
			if (!go.isAsset) objects.Add (go);
		}

		/// <summary>While a scene or prefab is built, Awake and OnEnable wait until it is whole.</summary>
		internal static void BeginBuild () { buildDepth++; }

		internal static void EndBuild ()
		{
			if (--buildDepth > 0) return;
			MonoBehaviour[] list = awaitingAwake.ToArray ();
			awaitingAwake.Clear ();
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed && mb.gameObject.active) Wake (mb);
		}

		internal static void Added (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.isAsset || !c.gameObject.active) return;
			if (buildDepth > 0) awaitingAwake.Add (mb);
			else Wake (mb);
		}

		static void Wake (MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				Call (mb, "Awake");
			}
			if (mb.isEnabled && !mb.destroyed && mb.gameObject.active) Call (mb, "OnEnable");
		}

		internal static void Activate (GameObject go)
		{
			if (go.isAsset) return;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed) {
					if (buildDepth > 0) awaitingAwake.Add ((MonoBehaviour)c);
					else Wake ((MonoBehaviour)c);
				}
		}

		internal static void Deactivate (GameObject go)
		{
			if (go.isAsset) return;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				StopCoroutines (mb, null);
				if (mb.awoken && mb.isEnabled) Call (mb, "OnDisable");
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !mb.gameObject.active || mb.gameObject.isAsset) return;
			Call (mb, mb.isEnabled ? "OnEnable" : "OnDisable");
		}

		static bool Runnable (MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.isEnabled && mb.gameObject.active && !mb.gameObject.destroyed;
		}

		static void StartPending ()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (GameObject go in Live ())
					foreach (Component c in go.components.ToArray ()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || mb.started || !Runnable (mb)) continue;
						mb.started = true;
						any = true;
						Messages.Send (mb, "Start", null);
					}
			}
		}

		/// <summary>Sends a message to every running behaviour, e.g. OnApplicationPause.</summary>
		public static void Broadcast (string method, object arg)
		{
			foreach (GameObject go in Live ())
				foreach (Component c in go.components.ToArray ())
					if (c is MonoBehaviour && Runnable ((MonoBehaviour)c)) Messages.Send ((MonoBehaviour)c, method, arg);
		}

		static void CallAll (string method)
		{
			foreach (GameObject go in Live ())
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && Runnable (mb)) Call (mb, method);
				}
		}

		internal static void Call (MonoBehaviour mb, string method)
		{
			if (Messages.Find (mb.GetType (), method) != null) Messages.Send (mb, method, null);
		}

		internal static void Guard (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			if (routine == null) {
				c.done = true;
				return c;
			}
			if (!owner.gameObject.active || owner.destroyed) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push (routine);
			Advance (c);
			if (!c.done) coroutines.Add (c);
			return c;
		}

		static void Advance (Coroutine c)
		{
			c.frame = frameCount;
			while (c.stack.Count > 0) {
				IEnumerator e = c.stack.Peek ();
				bool more;
				try {
					more = e.MoveNext ();
				} catch (Exception ex) {
					Debug.LogException (ex);
					c.done = true;
					return;
				}
				if (!more) {
					c.stack.Pop ();
					continue;
				}
				object current = e.Current;
				if (current is IEnumerator) {
					c.stack.Push ((IEnumerator)current);
					continue;
				}
				c.waitingOn = current;
				if (current is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)current).seconds;
				return;
			}
			c.done = true;
			// A coroutine waiting on this one goes on at once, as in Unity.
			foreach (Coroutine w in coroutines.ToArray ())
				if (!w.done && w.waitingOn == (object)c && Alive (w)) Advance (w);
		}

		static bool Alive (Coroutine c)
		{
			return !c.owner.destroyed && c.owner.gameObject.active && !c.owner.gameObject.destroyed;
		}

		static bool Ready (Coroutine c, bool atEndOfFrame)
		{
			object w = c.waitingOn;
			if (w is WaitForEndOfFrame) return atEndOfFrame;
			if (atEndOfFrame) return false;
			if (w is WaitForSeconds) return time >= c.resumeAt - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void RunCoroutines (bool atEndOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done) continue;
				if (!Alive (c)) {
					c.done = true;
					continue;
				}
				// One that already ran this frame (just started, or resumed) waits for the next.
				if ((atEndOfFrame || c.frame != frameCount) && Ready (c, atEndOfFrame)) Advance (c);
			}
			coroutines.RemoveAll (c => c.done);
		}

		internal static void StopCoroutines (MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && (name == null || c.methodName == name)) c.done = true;
		}

		internal static void Invoke (MonoBehaviour target, string method, float delay)
		{
			invokes.Add (new Invocation { target = target, method = method, at = time + delay });
		}

		internal static void CancelInvoke (MonoBehaviour target, string method)
		{
			invokes.RemoveAll (i => i.target == (object)target && (method == null || i.method == method));
		}

		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.ToArray ()) {
				if (i.target.destroyed) {
					invokes.Remove (i);
					continue;
				}
				if (time < i.at - 1e-5f || !i.target.gameObject.active) continue;
				invokes.Remove (i);
				Messages.Send (i.target, i.method, null);
			}
		}

		internal static void QueueDestroy (Object obj, float delay)
		{
			destroyQueue.Add (new KeyValuePair<float, Object> (time + delay, obj));
		}

		static void RunDestroys ()
		{
			foreach (KeyValuePair<float, Object> d in destroyQueue.ToArray ()) {
				if (time + deltaTime < d.Key - 1e-5f) continue;
				destroyQueue.Remove (d);
				if (!d.Value.destroyed) DestroyNow (d.Value);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.Children ()) DestroyNow (child.gameObject);
				Component[] all = go.components.ToArray ();
				foreach (Component c in all) Disable (c);
				foreach (Component c in all) DestroyComponent (c);
				go.destroyed = true;
				go.transform.SetParentOnly (null);
				objects.Remove (go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) {
				DestroyNow (comp.gameObject);
				return;
			}
			if (comp != null) {
				DestroyComponent (comp);
				comp.gameObject.components.Remove (comp);
				return;
			}
			obj.destroyed = true;
		}

		/// <summary>A destroyed object's components are all disabled before any is destroyed.</summary>
		static void Disable (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !c.destroyed && mb.isEnabled && mb.gameObject.active) {
				mb.isEnabled = false;
				Call (mb, "OnDisable");
			}
		}

		static void DestroyComponent (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !c.destroyed) {
				Disable (c);
				Call (mb, "OnDestroy");
				StopCoroutines (mb, null);
			}
			c.destroyed = true;
		}
	}
}
