using UnityEngine;

public class H_Sound_Music : MonoBehaviour {
	public static void PlayClipAt(AudioClip clip, Vector3 position, float volume = 1f, float minDistance = 1f, float maxDistance = 500f)
	{
		throw new System.NotImplementedException("Sailing, the camera and touch input");
	}

	public static void playTrack(int track)
	{
		throw new System.NotImplementedException("Sailing, the camera and touch input");
	}
}
