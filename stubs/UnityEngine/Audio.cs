// Stand-in for the Unity engine's audio: sources and clips hold their settings and play nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;

		public bool isPlaying { get { return false; } }
		public void Play () {}
		public void Stop () {}
		public void PlayOneShot (AudioClip clip) {}
		public void PlayOneShot (AudioClip clip, float volumeScale) {}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
