// Stand-in for the Unity engine's rendering: cameras, renderers, materials, shaders, textures,
// meshes, lights, particles and GUI hold their settings and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public bool isSupported { get { return true; } }

		/// <summary>
		/// Any name gives a new shader, unlike Unity, which returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders () {}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material (Shader shader) { this.shader = shader; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes the image's size from a PNG or JPEG header; the pixels are not kept.</summary>
		public bool LoadImage (byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data [0] == 0x89 && data [1] == 'P') {
				width = data [16] << 24 | data [17] << 16 | data [18] << 8 | data [19];
				height = data [20] << 24 | data [21] << 16 | data [22] << 8 | data [23];
				return true;
			}
			// A JPEG gives true but leaves the width and height unchanged, unlike Unity, which
			// takes the image's size from it.
			return data [0] == 0xFF && data [1] == 0xD8;
		}

		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps) {}
		public void Apply () {}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary (int width, int height, int depthBuffer) { return new RenderTexture { width = width, height = height }; }
		public static void ReleaseTemporary (RenderTexture temp) {}
	}

	public static class Profiler
	{
		public static int GetRuntimeMemorySize (Object o) { Texture t = o as Texture; return t != null ? t.width * t.height * 4 : 0; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public void RecalculateBounds ()
		{
			bounds = new Bounds (vertices.Length > 0 ? vertices [0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices) bounds.Encapsulate (v);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Bounds bounds;
	}

	public class MeshRenderer : Renderer {}

	public class SkinnedMeshRenderer : Renderer {}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public Rect rect = new Rect (0f, 0f, 1f, 1f);
		public float depth, farClipPlane = 1000f;
		public bool orthographic;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public void Render () {}

		public static Camera main { get { foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c; return null; } }
		public static Camera current { get { return null; } }

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera> ();
				foreach (GameObject go in Engine.Live ()) {
					Camera c = go.GetComponent<Camera> ();
					if (c != null && c.enabled && go.active) list.Add (c);
				}
				return list.ToArray ();
			}
		}

		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }

		/// <summary>
		/// The camera is treated as orthographic whatever its settings, its rotation is ignored and
		/// z is scaled with x and y, unlike Unity, which uses the camera's projection and takes z
		/// as a distance from the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 p) { return transform.position + new Vector3 (p.x - pixelWidth / 2f, p.y - pixelHeight / 2f, p.z) * (orthographicSize * 2f / pixelHeight); }

		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 d = p - transform.position;
			float unit = orthographicSize * 2f;
			return new Vector3 (d.x / (unit * pixelWidth / pixelHeight) + 0.5f, d.y / unit + 0.5f, d.z);
		}

		public Ray ScreenPointToRay (Vector3 p) { return new Ray (ScreenToWorldPoint (p), transform.forward); }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI
	{
		/// <summary>
		/// This button is never pressed, unlike Unity's, which returns true on the frame it is
		/// clicked.
		/// </summary>
		public static bool Button (Rect position, string text) { return false; }
		public static void Label (Rect position, string text) {}
		public static void Label (Rect position, string text, GUIStyle style) {}
		public static string TextField (Rect position, string text, int maxLength) { return text; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine (Vector3 from, Vector3 to) {}
		public static void DrawCube (Vector3 center, Vector3 size) {}
		public static void DrawWireCube (Vector3 center, Vector3 size) {}
		public static void DrawWireSphere (Vector3 center, float radius) {}
	}

	public static class Graphics
	{
		public static void Blit (Texture source, RenderTexture dest) {}
		public static void DrawTexture (Rect screenRect, Texture texture, Material mat) {}
	}
}
