// Stand-in for the Unity engine's legacy Animation: named states with length, speed, time and
// wrap mode, advanced each frame; Once ends after length/speed, Loop never ends. The art's clips
// are blank: a clip the object lacks is answered with a blank clip of that name, whose length
// and events come from Resources/AnimationClips.json where listed (else length 0, no events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>> ();
		static Dictionary<string, JsonElement> data;

		/// <summary>A blank clip of that name, with the length and events the data file lists.</summary>
		internal static AnimationClip Blank (string name)
		{
			if (data == null) {
				string path = Path.Combine (AppContext.BaseDirectory, "Resources", "AnimationClips.json");
				data = File.Exists (path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (path)) : new Dictionary<string, JsonElement> ();
			}
			AnimationClip clip = new AnimationClip { name = name };
			JsonElement e;
			if (data.TryGetValue (name, out e)) {
				clip.length = e.GetProperty ("length").GetSingle ();
				JsonElement evs;
				if (e.TryGetProperty ("events", out evs))
					foreach (JsonElement ev in evs.EnumerateArray ())
						clip.events.Add (new KeyValuePair<float, string> (ev.GetProperty ("time").GetSingle (), ev.GetProperty ("function").GetString ()));
			}
			return clip;
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public bool enabled;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState> ();
		public WrapMode wrapMode;
		public AnimationClip clip;

		public AnimationState this [string name] {
			get {
				foreach (AnimationState s in states) if (s.name == name) return s;
				AddClip (AnimationClip.Blank (name), name);
				return states [states.Count - 1];
			}
		}

		public IEnumerator GetEnumerator () { return new List<AnimationState> (states).GetEnumerator (); }

		public void AddClip (AnimationClip clip, string newName)
		{
			states.RemoveAll (s => s.name == newName);
			states.Add (new AnimationState { name = newName, clip = clip ?? AnimationClip.Blank (newName) });
		}

		public bool isPlaying { get { return states.Exists (s => s.enabled); } }

		public bool IsPlaying (string name) { return this [name].enabled; }

		public bool Play () { return clip != null && Play (clip.name); }

		public bool Play (string name)
		{
			foreach (AnimationState s in states) if (s.name != name) Stop (s);
			Start (this [name]);
			return true;
		}

		public void CrossFade (string name) { Play (name); }

		public void CrossFade (string name, float fadeLength) { Play (name); }

		public void Blend (string name, float targetWeight = 1f, float fadeLength = 0.3f) { Start (this [name]); }

		/// <summary>Plays from the state's time, which Stop and the end of a Once clip rewind.</summary>
		static void Start (AnimationState s) { s.enabled = true; }

		public void Stop ()
		{
			foreach (AnimationState s in states) Stop (s);
		}

		public void Stop (string name) { Stop (this [name]); }

		static void Stop (AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		/// <summary>Advances the playing states by a frame, firing the events they pass.</summary>
		internal void Tick (float dt)
		{
			foreach (AnimationState s in new List<AnimationState> (states)) {
				if (!s.enabled) continue;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
				float from = s.time, to = s.time + dt * s.speed, len = s.clip.length;
				bool ends = mode == WrapMode.Once && to >= len;
				foreach (KeyValuePair<float, string> ev in s.clip.events.ToArray ()) {
					float t = ev.Key;
					bool passed = mode == WrapMode.Loop && len > 0f
						? Passed (from % len, from % len + (to - from), t) || Passed (from % len, from % len + (to - from), t + len)
						: t >= from && (t < to || ends && t <= len);
					if (passed && s.enabled && !destroyed && gameObject.active) gameObject.SendMessage (ev.Value, null, SendMessageOptions.DontRequireReceiver);
				}
				if (ends) Stop (s);
				else s.time = mode == WrapMode.Once || mode == WrapMode.ClampForever ? Math.Min (to, len) : to;
			}
		}

		static bool Passed (float from, float to, float t) { return t >= from && t < to; }
	}
}
