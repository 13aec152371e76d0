/*
 * Holds the menu sound sources in static fields, filled in Start from named children, so any code
 * can play them through PlaySFX at the main camera.
 */
using UnityEngine;

public class MenuSfxScript : MonoBehaviour {
	
    public static AudioSource MenuChange;
    public static AudioSource MenuSelect;
    public static AudioSource MenuCancel;

    public MenuSfxScript() {
	}

    public static void PlaySFX(AudioSource audioSource, float volumeScale) {
        // A source that is not yet assigned, as before Start runs, is skipped without a sound.
        if (audioSource == null) return;
        // Volume is the global level times volumeScale, clamped to 0..1; a level of 0.8 with a
        // scale of 1.5 gives 1.2, which plays at 1.
        AudioSource.PlayClipAtPoint(audioSource.clip, Camera.main.transform.position, Mathf.Clamp01(GlobalOptions.SoundVolumeLevel * volumeScale));
    }

    //-----------------------
    void Start() {
        MenuChange = transform.FindChild("SFX Menu Change").GetComponent<AudioSource>();
        MenuSelect = transform.FindChild("SFX Menu Select").GetComponent<AudioSource>();
        MenuCancel = transform.FindChild("SFX Menu Cancel").GetComponent<AudioSource>();
    }

    //-----------------------
    void Update() {
	}
}
