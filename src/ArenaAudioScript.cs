/*
 * Loads named child AudioSources into a dictionary keyed by Sounds, then plays, stops, pauses,
 * resumes and sets the volume of those sources by key. Init must run before the other calls. Every
 * method checks ContainsKey, so keys that Init never adds, such as drop and crash, are silently
 * ignored. Crowd playback is scaled by the number of fans.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaAudioScript : MonoBehaviour
{
    public enum Sounds
    {
        gameplayMusic,
        hamboneyMusic,
        anthem,
        goTeam,
        marchingBand,

        crowd,
        crowdLoop,

        horn,
        pointTally,
        drop,
        crash,
        ohNo,

        timeuptick1,
        timeuptick2,
        timeuptick3,
        timeuptick4,

        pause,
        camera
    }

    AudioSource horn;

    Dictionary<Sounds, AudioSource> sounds = new Dictionary<Sounds, AudioSource>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this can run only once per instance.
    /// </summary>
    public void Init()
    {
        sounds.Add(Sounds.marchingBand, transform.Find("MSX Stars & Stripes").GetComponent<AudioSource>());
        // Random.Range with integers excludes its upper bound, so this chooses "MSX Gameplay1" or
        // "MSX Gameplay2".
        sounds.Add(Sounds.gameplayMusic, transform.Find("MSX Gameplay" + UnityEngine.Random.Range(1, 3)).GetComponent<AudioSource>());
        sounds.Add(Sounds.hamboneyMusic, transform.Find("MSX Hamboni").GetComponent<AudioSource>());
        sounds.Add(Sounds.anthem, transform.Find("MSX Anthem").GetComponent<AudioSource>());

        sounds.Add(Sounds.goTeam, transform.Find("MSX Go Team").GetComponent<AudioSource>());

        sounds.Add(Sounds.crowd, transform.Find("SFX CrowdSound").GetComponent<AudioSource>());
        sounds.Add(Sounds.crowdLoop, transform.Find("SFX CrowdLoop").GetComponent<AudioSource>());

        sounds.Add(Sounds.horn, transform.Find("SFX Horn").GetComponent<AudioSource>());
        sounds.Add(Sounds.ohNo, transform.Find("MSX Oh No").GetComponent<AudioSource>());

        sounds.Add(Sounds.pointTally, transform.Find("SFX Point Tally").GetComponent<AudioSource>());

        sounds.Add(Sounds.camera, transform.Find("SFX Camera").GetComponent<AudioSource>());

        sounds.Add(Sounds.timeuptick1, transform.Find("SFX Time Up Tick1").GetComponent<AudioSource>());
        sounds.Add(Sounds.timeuptick2, transform.Find("SFX Time Up Tick2").GetComponent<AudioSource>());
        sounds.Add(Sounds.timeuptick3, transform.Find("SFX Time Up Tick3").GetComponent<AudioSource>());
        sounds.Add(Sounds.timeuptick4, transform.Find("SFX Time Up Tick4").GetComponent<AudioSource>());

        sounds.Add(Sounds.pause, transform.Find("SFX Pause").GetComponent<AudioSource>());
    }

    public const float HAMBONI_VOLUME_MODIFIER = 0.7f;

    /// <summary>
    /// Scales the volume by the fan count as a percentage and clamps it to 0..1: base 0.8 with 50
    /// fans gives 0.4, and with 200 fans it gives 1.
    /// </summary>
    public static float CrowdVolumeLevel(float baseVolume)
    {
        return Mathf.Clamp01(baseVolume * (SceneSelectorScript.GetNumberOfFans() / 100f));
    }

    public void Play(Sounds sound, float delay = 0, float volume = -1)
    {
        // A negative volume means "use the sound option level". A delay of zero plays at once; any
        // other delay goes to PlayDelayed in seconds.
        if (volume < 0) { volume = GlobalOptions.SoundVolumeLevel; }

        if (sounds.ContainsKey(sound))
        {
            switch (sound)
            {
                case Sounds.crowd:
                    volume = CrowdVolumeLevel(volume);
                    break;
            }

            sounds[sound].volume = volume;

            if (delay == 0) { sounds[sound].Play(); }
            else { sounds[sound].PlayDelayed(delay); }
        }
    }

    public void Stop(Sounds sound)
    {
        if (sounds.ContainsKey(sound))
        {
            sounds[sound].Stop();
        }
    }

    public void Pause(Sounds sound)
    {
        if (sounds.ContainsKey(sound))
        {
            sounds[sound].Pause();
        }
    }

    public void Resume(Sounds sound)
    {
        if (sounds.ContainsKey(sound))
        {
            // Restarts only a source that is not playing, and sets it to the music volume option
            // regardless of the volume it had before.
            if (sounds[sound].isPlaying == false)
            {
                sounds[sound].volume = GlobalOptions.MusicVolumeLevel;
                sounds[sound].Play();
            }
        }
    }

    public void SetVolume(Sounds sound, float volume)
    {
        if (sounds.ContainsKey(sound))
        {
            // Values outside 0..1 are clamped rather than rejected.
            sounds[sound].volume = Mathf.Clamp01(volume);
        }
    }

    public bool IsPlaying(Sounds sound)
    {
        if (sounds.ContainsKey(sound))
        {
            return sounds[sound].isPlaying;
        }
        return false;
    }
    
    void Start()
    {
    }

    void Update()
    {
    }
}
