// Stand-in for Unity's audio (AudioClip, AudioSource): silent, it keeps the playing state in game time; plain, for this game's code to run; not Unity's code.

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// the game's sounds aren't here: every clip is a blank placeholder, without samples
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, spatialBlend;
		bool playing;
		float end;

		// Playing from Play until Stop or the end of the clip (a blank clip ends in the frame it starts).
		public bool isPlaying { get { return playing && Time.time <= end; } }
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay)
		{
			playing = true;
			end = Time.time + delay + (clip != null ? clip.length : 0);
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
