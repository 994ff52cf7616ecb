// Stand-in for the Unity engine's WWW, WWWForm and AssetBundle. A request goes to the in-process
// stand-in server registered for the URL's host (WWW.RegisterServer, not Unity's API: the host and
// the tests register the game's servers), else over real HTTP; it is done on the next frame.
// An asset bundle is the JSON a server sends: {"mainAsset": {component class: {field: value}},
// "assets": {name: asset type}}, the main asset built like a Resources prefab (see Placeholders)
// and the named assets blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();

		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value)); }
		public void AddField (string fieldName, int i) { AddField (fieldName, i.ToString ()); }
	}

	public class WWW
	{
		/// <summary>What a stand-in server is handed: the URL, the form's fields (a repeated field:
		/// its last value; empty with no form) and the url-encoded body.</summary>
		public sealed class Request
		{
			public string url;
			public Dictionary<string, string> fields = new Dictionary<string, string> ();
			public byte[] body;
		}

		/// <summary>A server's answer: text or bytes, or an error; headers are optional.</summary>
		public sealed class Response
		{
			public string text, error;
			public byte[] bytes;
			public Dictionary<string, string> headers;
		}

		static readonly Dictionary<string, Func<Request, Response>> servers = new Dictionary<string, Func<Request, Response>> ();
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };

		/// <summary>Sends every later request for that host name to the server (null: real HTTP again).</summary>
		public static void RegisterServer (string host, Func<Request, Response> server)
		{
			if (server == null) servers.Remove (host);
			else servers [host] = server;
		}

		public readonly string url;
		readonly Response response;
		readonly int frame = Engine.frameCount;
		AssetBundle bundle;

		public WWW (string url) : this (url, null) {}

		public WWW (string url, WWWForm form)
		{
			this.url = url;
			Request request = new Request { url = url };
			if (form != null) {
				List<string> pairs = new List<string> ();
				foreach (KeyValuePair<string, string> f in form.fields) {
					request.fields [f.Key] = f.Value;
					pairs.Add (Uri.EscapeDataString (f.Key) + "=" + Uri.EscapeDataString (f.Value));
				}
				request.body = Encoding.UTF8.GetBytes (string.Join ("&", pairs));
			}
			Func<Request, Response> server;
			try {
				response = servers.TryGetValue (new Uri (url).Host, out server) ? server (request) : Http (request);
			} catch (Exception e) {
				if (!(e is HttpRequestException || e is OperationCanceledException || e is UriFormatException)) Debug.LogException (e);
				response = new Response { error = e.Message };
			}
			if (response.bytes == null) response.bytes = Encoding.UTF8.GetBytes (response.text ?? "");
			if (response.text == null) response.text = Encoding.UTF8.GetString (response.bytes);
		}

		static Response Http (Request request)
		{
			HttpRequestMessage message = new HttpRequestMessage (request.body == null ? HttpMethod.Get : HttpMethod.Post, request.url);
			if (request.body != null) {
				message.Content = new ByteArrayContent (request.body);
				message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue ("application/x-www-form-urlencoded");
			}
			HttpResponseMessage reply = http.Send (message);
			Response response = new Response { headers = new Dictionary<string, string> () };
			foreach (KeyValuePair<string, IEnumerable<string>> h in reply.Headers) response.headers [h.Key] = string.Join (", ", h.Value);
			foreach (KeyValuePair<string, IEnumerable<string>> h in reply.Content.Headers) response.headers [h.Key] = string.Join (", ", h.Value);
			using (MemoryStream body = new MemoryStream ()) {
				reply.Content.ReadAsStream ().CopyTo (body);
				response.bytes = body.ToArray ();
			}
			if (!reply.IsSuccessStatusCode) response.error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			return response;
		}

		public bool isDone { get { return Engine.frameCount > frame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return response.error; } }
		public string text { get { return response.text; } }
		public byte[] bytes { get { return response.bytes; } }

		/// <summary>The headers, their names in capitals as Unity gives them.</summary>
		public Dictionary<string, string> responseHeaders {
			get {
				Dictionary<string, string> headers = new Dictionary<string, string> ();
				if (response.headers != null)
					foreach (KeyValuePair<string, string> h in response.headers) headers [h.Key.ToUpperInvariant ()] = h.Value;
				return headers;
			}
		}

		/// <summary>The bundle the answer holds (see the top of this file), or null.</summary>
		public AssetBundle assetBundle {
			get {
				if (bundle == null && error == null) {
					try {
						bundle = new AssetBundle (Path.GetFileNameWithoutExtension (new Uri (url).AbsolutePath), Placeholders.Parse (text));
					} catch (Exception e) {
						Debug.LogError ("The asset bundle at " + url + " could not be read: " + e.Message);
					}
				}
				return bundle;
			}
		}

		/// <summary>Downloads the bundle; each download is fresh (the game's URLs differ every time).</summary>
		public static WWW LoadFromCacheOrDownload (string url, int version) { return new WWW (url); }

		public static string EscapeURL (string s) { return Uri.EscapeDataString (s).Replace ("%20", "+"); }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		internal AssetBundle (string name, JsonElement pack)
		{
			this.name = name;
			JsonElement listed;
			if (pack.TryGetProperty ("assets", out listed))
				foreach (JsonProperty p in listed.EnumerateObject ())
					assets [p.Name] = Assets.Blank (p.Name, typeof(Object).Assembly.GetType ("UnityEngine." + p.Value.GetString ()));
			mainAsset = Placeholders.Build (name, true, go => Placeholders.AddComponents (go, pack.GetProperty ("mainAsset"), assets));
		}

		public bool Contains (string name) { return assets.ContainsKey (name); }

		public Object Load (string name)
		{
			Object asset;
			return assets.TryGetValue (name, out asset) ? asset : null;
		}

		/// <summary>Frees the bundle; with unloadAllLoadedObjects its main asset and assets are destroyed too.</summary>
		public void Unload (bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) {
				Engine.DestroyNow (mainAsset);
				foreach (Object asset in assets.Values) if (asset != null) asset.destroyed = true;
			}
			destroyed = true;
		}
	}
}
