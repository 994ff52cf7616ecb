// Stand-in for the Unity engine's level loading: a scene is a blank placeholder.
namespace UnityEngine
{
	public static partial class Application
	{
		public static void LoadLevel (string name) {}

		public static AsyncOperation LoadLevelAsync (string name) { return new AsyncOperation (); }

		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return new AsyncOperation (); }
	}
}
