/*
 * Plays sound two ways: one-shot 3D clips on throwaway objects, and music on this instance's
 * AudioSource reached through singletone; both scale by H_Settings volumes.
 */
using UnityEngine;

public class H_Sound_Music : MonoBehaviour {
	public static H_Sound_Music singletone;
	public AudioClip[] Tracks;

	void Awake()
	{
		singletone = this;
	}

	// звук в точке: слышен до distance, удаляется, когда доиграет
	public static void PlayClipAt(AudioClip clip, Vector3 position, float volume = 1f, float pitch = 1f, float distance = 500f)
	{
		GameObject sound = new GameObject("One shot audio");
		sound.transform.position = position;
		AudioSource source = sound.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume * H_Settings.VolumeSnd;
		source.pitch = pitch;
		source.maxDistance = distance;
		source.spatialBlend = 1f;
		source.Play();
		// Lifetime is clip length over pitch, since a higher pitch plays faster: a 4 s clip at
		// pitch 2 is destroyed after 2 s.
		Destroy(sound, clip.length / pitch);
	}

	// -1 - тишина
	public static void playTrack(int track)
	{
		AudioSource music = singletone.GetComponent<AudioSource>();
		music.Stop();
		if (track < 0) return;
		music.clip = singletone.Tracks[track];
		music.volume = H_Settings.VolumeMus;
		music.Play();
	}
}
