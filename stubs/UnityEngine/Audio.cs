// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): audio sources, clips and the listener, holding their state; nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float maxDistance = 500f;
		public float spatialBlend;
		bool playing;

		/// <summary>
		/// Unlike Unity, stays true after the clip ends.
		/// </summary>
		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}

	public class AudioClip : Object
	{
		// seconds; the host's blank clips last none
		public float length;
	}

	public class AudioListener : Behaviour
	{
	}
}

// The scripts name this namespace (using UnityEngine.Audio) without using its mixer.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
