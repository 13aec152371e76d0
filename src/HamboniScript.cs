using UnityEngine;

// the ice machine: drives in from the front, crosses the rink to the back to its own music, knocks down whoever it runs
// into, then goes away
public class HamboniScript : MonoBehaviour
{
	private const float SPEED = 0.5f;

	private BaseSpriteScript spriteScript;
	private float endZ;

	/// <summary>
	/// The machine travels along +z from position.z to the mirrored -position.z. For example, a
	/// start at z = -3 is removed once past z = 3. This needs a sibling named "HamboniSprite" under
	/// the parent.
	/// </summary>
	public void Init(float scale, Vector3 position)
	{
		transform.position = position;
		endZ = -position.z;
		GetComponent<Rigidbody>().isKinematic = true;

		GameObject spriteObj = transform.parent.Find("HamboniSprite").gameObject;
		spriteObj.transform.localScale = Vector3.one * scale;
		spriteScript = GetComponent<BaseSpriteScript>();
		spriteScript.Scale = scale;
		spriteScript.AddSprite(spriteObj);
		spriteScript.ShadowSprite = "shadow-med";
		spriteScript.Init();

		GameGlobal.SceneScript.PlayHamboniMusic();
	}

	private void Update()
	{
		// Frozen while paused or during a dunk, so it resumes where it stopped.
		if (GameGlobal.SceneScript.Paused || GameGlobal.SceneScript.GameState == SceneScript.GameStates.Dunking)
		{
			return;
		}

		// At 0.5 units per second, the -3 to 3 trip takes 12 s of unpaused time.
		transform.position += Vector3.forward * SPEED * Time.deltaTime;
	}

	// after the frame's updates, its sprite script's included
	private void LateUpdate()
	{
		if (transform.position.z > endZ)
		{
			GameGlobal.SceneScript.StopHamboniMusic();
			// Destroy takes effect at the end of the frame, so spriteScript is still usable on the
			// next line.
			Destroy(transform.parent.gameObject);
			spriteScript.DestroyAll();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "PlayerHome" || collision.gameObject.tag == "PlayerAway" || collision.gameObject.tag == "NPC")
		{
			CharacterSpriteScript script = collision.gameObject.GetComponent<CharacterSpriteScript>();
			// Goalies and objects without a CharacterSpriteScript are never knocked down.
			if (script == null || script.Character is Goalie)
			{
				return;
			}
			script.Character.Knockdown(Vector3.forward);
		}
	}
}
