/*
 * A thrown banana. Init launches it with a random impulse and sets up its scaled sprite and
 * shadow. Characters with the right tags that hit it are queued, then knocked down on the next
 * fixed step while the banana is pushed back and upward.
 */
using UnityEngine;
using System.Collections.Generic;

public class BananaScript : MonoBehaviour {
	BaseSpriteScript spriteScript;

	/// <summary>
	/// Filled by OnCollisionEnter and emptied at every FixedUpdate, so each contact causes one
	/// knockdown.
	/// </summary>
	List<Character> CharSlippers = new List<Character> ();

	public void Init(float scale, Vector3 startPosition) {
		transform.position = startPosition;
		GetComponent<Rigidbody>().AddForce (new Vector3(Random.Range(-6f, 6f), 8, Random.Range(-5f, -8f)));

		// Expects the parent to hold a child named "BananaSprite".
		var bananaSprite = transform.parent.Find("BananaSprite").gameObject;
		bananaSprite.transform.localScale = Vector3.one * scale;
		spriteScript = GetComponent<BaseSpriteScript> ();
		spriteScript.Scale = scale;
		spriteScript.AddSprite (bananaSprite);
		spriteScript.SpriteOffsetY = -0.2f;
		spriteScript.ShadowSprite = "shadow-med";
		spriteScript.Init ();
	}

	void Start () {
	
	}
	
	void FixedUpdate () {
		foreach(var slipper in CharSlippers) {
			slipper.Knockdown (slipper.transform.forward, true, true, true, 1, 1, false);
			// Pushes the banana against the slipper's facing and upward, 8 units each, once per
			// slipper.
			GetComponent<Rigidbody>().AddForce(-slipper.transform.forward * 8 + transform.up * 8);
		}
		lock(CharSlippers) {
			CharSlippers.Clear();
		}
	}

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag == "PlayerHome" ||
			collision.gameObject.tag == "PlayerAway" ||
			collision.gameObject.tag == "NPC") {
			var script = collision.gameObject.GetComponent<CharacterSpriteScript>();
			// Tagged objects without a CharacterSpriteScript cannot slip.
			if (script == null) {
				return;
			}
			var slipper = script.Character;
			CharSlippers.Add(slipper);
			slipper.PlaySFX (Character.SFXes.Slip);
		}

	}
}
