using Rewired.ControllerExtensions;
using Rewired.Data.Mapping;
using UnityEngine;

// Utility class for various audio source functions.
public static class LibraryAudioSource {

	/// <summary>
	/// A negative volume, the default, means the global sound volume level is used.
	/// </summary>
	public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume=-1) {
		if (volume < 0)
		{
			volume = GlobalOptions.SoundVolumeLevel;
		}
		GameObject tempGO = new GameObject("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.clip = clip; // define the clip
		aSource.volume = volume;
		aSource.minDistance = 5;
		// Fully 3D, so the clip's loudness depends on its distance from the listener.
		aSource.spatialBlend = 1;
		aSource.Play(); // start the sound
		GameObject.Destroy(tempGO, clip.length); // destroy object after clip duration (this will not account for whether it is set to loop)
		return aSource; // return the AudioSource reference
	}
}
