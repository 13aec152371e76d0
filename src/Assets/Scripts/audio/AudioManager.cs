/*
 * Plays one-shot clips by creating a temporary GameObject with an AudioSource. The object is
 * either parented to an emitter transform or placed at a fixed world point. The shorter overloads
 * default volume and pitch to 1, and each object is destroyed after the clip's pitch-adjusted
 * length.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioSource Play(AudioClip clip, Transform emitter)
	{
		return Play(clip, emitter, 1.0f, 1.0f);
	}
	 
	public AudioSource Play(AudioClip clip, Transform emitter, float volume)
	{
		return Play(clip, emitter, volume, 1.0f);
	}
	 
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
	{
		// Create an empty game object
		GameObject go = new GameObject("Audio: " + clip.name);
		 
		// Set the object position to the emitter's position
		go.transform.position = emitter.position;
		// Parenting makes the sound follow the emitter, and destroying the emitter also removes
		// the source.
		go.transform.parent = emitter;
		 
		// Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		// Playback time scales inversely with pitch: a 2-second clip at pitch 2 is destroyed after
		// 1 second.
		Destroy(go, clip.length / pitch);
		return source;
	}
	 
	public AudioSource Play(AudioClip clip, Vector3 point)
	{
		return Play(clip, point, 1.0f, 1.0f);
	}
	 
	public AudioSource Play(AudioClip clip, Vector3 point, float volume)
	{
		return Play(clip, point, volume, 1.0f);
	}
	 
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
	{
		// Create an empty game object
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = point;
		 
		// Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		// Uses the same pitch-scaled lifetime as the emitter overload, but the object stays where
		// it was placed.
		Destroy(go, clip.length / pitch);
		return source;
	}
}
