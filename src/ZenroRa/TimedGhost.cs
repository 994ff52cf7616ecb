/*
 * Records and replays timestamped ghost events as JSON. GhostEvent pairs a time with a payload.
 * GhostRecorder collects events plus a header and emits them as an events array and a header
 * object without outer braces, so its text is a fragment to place inside an object.
 * TimedGhostRecorder stamps each payload with the seconds since Start. TimedGhostPlayer loads the
 * same events and header keys, and on each Update step fires OnEvent for the events whose time
 * falls in the window just advanced. SimpleGhostData and SimpleGhostHeader are minimal payload and
 * header types.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenroRa
{
	public class GhostEvent<T> : IJSONEncodable, IJSONEntity where T : IJSONEncodable, IJSONEntity, new()
	{
		private float _time;
		private T _data;
		
		public GhostEvent(){}
		
		public GhostEvent(float time, T data)
		{
			this._time = time;
			this._data = data;
		}
		
		public float time{get{return _time;}}
		
		public T data{get{return _data;}}
		
		public string ConvertToJSON()
		{
			// Invariant culture keeps the decimal point as '.' on every locale.
			return "{\"time\":" + time.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"data\":" + data.ConvertToJSON() + "}";
		}

		public void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("time", ref _time);
			
			// A fresh T is created first so Get has an instance to fill.
			_data = new T();
			json.Get("data", ref _data);
		}
	}
	
	public class GhostRecorder<T, U> : IJSONEncodable where T : IJSONEncodable where U : IJSONEncodable, IJSONEntity, new()
	{
		private List<T> events;
		
		private U _header;
	
		public GhostRecorder()
		{
			events = new List<T>();
			_header = new U();
		}

		public U header{get{return _header;}}
		
		public virtual void Record(T data)
		{
			events.Add(data);
		}
		
		public void Clear()
		{
			events.Clear();
		}
		
		public string ConvertToJSON()
		{
			
			string tmp = string.Empty;
			for (int i=0; i < events.Count ; i++)
			{
				tmp += (i == 0 ? string.Empty : ",") + events[i].ConvertToJSON();
			}
			
			// Example with two events and a SimpleGhostHeader: "events":[{...},{...}],"header":{}.
			return "\"events\":[" + tmp + "]," + "\"header\":" + header.ConvertToJSON();
		}
	}
	
	public class TimedGhostRecorder<T, U> : GhostRecorder<GhostEvent<T>, U> where T : IJSONEncodable, IJSONEntity, new() where U : IJSONEncodable, IJSONEntity, new()
	{
		/// <summary>
		/// Left at 0 until Start is called, so earlier records are timed from game start.
		/// </summary>
		private float startTime;
		
		public TimedGhostRecorder() : base()
		{
			
		}
		
		public void Start()
		{
			// Clears earlier events and restarts the clock.
			Clear();
			startTime = Time.time;
		}
		
		/// <summary>
		/// Overload that takes the bare payload. Example: Start at 10 s and Record at 12.5 s stores
		/// time 2.5.
		/// </summary>
		public void Record(T data)
		{
			base.Record(new GhostEvent<T>(Time.time - startTime, data));
		}
	}
	
	public class TimedGhostPlayer<T, U> where T : IJSONEncodable, IJSONEntity, new() where U : IJSONEncodable, IJSONEntity, new()
	{
		public delegate void onEvent(T e);
		public event onEvent OnEvent;
		
		/// <summary>
		/// Playback clock, in the same seconds as the recorded times. Only Update advances it, and
		/// Load does not reset it.
		/// </summary>
		private float currentTime;
		
		private List<GhostEvent<T>> events;
		
		private U _header;
		
		public TimedGhostPlayer()
		{
			events = new List<GhostEvent<T>>();
			_header = new U();
		}
		
		public U header{get{return _header;}}
		
		public void Load(JSONWrapper json)
		{
			json.Get<U>("header", ref _header);
			json.Get<GhostEvent<T>>("events", ref this.events);
		}
		
		public void Update(float time)
		{
			// The window excludes its start and includes its end. Example: with currentTime 1.0
			// and step 0.5, events in (1.0, 1.5] fire, in list order. An event stamped exactly 0
			// falls outside every window.
			foreach(GhostEvent<T> e in events)
			{
				if(e.time > currentTime && e.time <= currentTime + time)
					if(OnEvent != null)
						OnEvent(e.data);
			}
			currentTime += time;
		}
	}
	
	public class SimpleGhostData : IJSONEncodable, IJSONEntity
	{
		private string _message;
		
		public SimpleGhostData(){}
		
		public SimpleGhostData(string message)
		{
			this._message = message;
		}
		
		public string message{get{return _message;}}
		
		public virtual string ConvertToJSON()
		{
			// The message goes through JSONEncode rather than raw concatenation.
			return "{\"message\":" + JSONWrapper.JSONEncode(message) + "}";
		}
		
		public virtual void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("message", ref _message);
		}
	}
	
	public class SimpleGhostHeader : IJSONEncodable, IJSONEntity
	{
		public SimpleGhostHeader(){}
		
		public string ConvertToJSON()
		{
			return "{}";
		}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
		}
	}
}
