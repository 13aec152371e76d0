/*
 * Controls a dropped light fixture. Start sizes its sprite to the scene scale, plays a drop sound
 * and caches a crash clip. While falling, Update alternates two sprites once per second. A floor
 * collision freezes the body at a fixed height and flags the impact; the next Update then shows
 * the crash sprite, plays the crash sound and stops all further work. Contact with a player-tagged
 * object before that knocks the character down.
 */
using UnityEngine;

public class LightScript : MonoBehaviour {
	
    private float animTimer;
    private int frame = 1;
    private bool impacted;
    private bool finished;
    private BaseSpriteScript spriteScript;
    private AudioClip crash;
    
    void Start() {

        GameObject spriteObj = transform.parent.Find("LightSprite").gameObject;
        spriteObj.transform.localScale = Vector3.one * GameGlobal.SceneScript.Scale;

        spriteScript = GetComponent<BaseSpriteScript>();
        spriteScript.Scale = GameGlobal.SceneScript.Scale;
        spriteScript.AddSprite(spriteObj);
        spriteScript.ShadowSprite = "shadow-med";
        spriteScript.Init();

        // Both sounds are looked up by scene object name, and the drop sound plays only once, at
        // spawn.
        AudioSource drop = GameObject.Find("SFX Drop").GetComponent<AudioSource>();
        LibraryAudioSource.PlayClipAt(drop.clip, transform.position);

        crash = GameObject.Find("SFX Crash").GetComponent<AudioSource>().clip;
    }
    
    void Update() {
        if (finished) return;

        animTimer += Time.deltaTime;

        // The sprite toggles between light-1 and light-2 once more than a second has passed since
        // the last swap.
        if (!impacted && animTimer > 1.0f) {
                animTimer = 0;
                frame = (frame == 1 ? 2 : 1);
                spriteScript.GetRenderer(0).sprite = GameResources.GetSprite("light-" + frame);
        } else if (impacted) {
            spriteScript.GetRenderer(0).sprite = GameResources.GetSprite("light-crash");
            finished = true;
            LibraryAudioSource.PlayClipAt(crash, transform.position);
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (finished) return;

        // Becoming kinematic and snapping the local y keep the body where it landed.
        if (collision.gameObject.tag == "Floor") { // impact
            impacted = true;
            GetComponent<Rigidbody>().isKinematic = true;
            transform.localPosition = new Vector3(transform.localPosition.x, -6.595132f, transform.localPosition.z);
        } else if (collision.gameObject.tag == "Player" ||
                   collision.gameObject.tag == "PlayerHome" ||
                   collision.gameObject.tag == "PlayerAway") { // offensive (only way to knock over dead people)
            CharacterSpriteScript charSpriteScript = collision.gameObject.GetComponent<CharacterSpriteScript>();
            // Objects that carry a player tag but have no CharacterSpriteScript are ignored.
            if (charSpriteScript == null) return;
            Character character = charSpriteScript.Character;
            character.Knockdown(-character.transform.forward, true, true, true, 3.0f, 2.0f, false);
            character.PlaySFX(Character.SFXes.Bonk, 0.0f, GlobalOptions.SoundVolumeLevel * 1.5f);
        }
    }

}
