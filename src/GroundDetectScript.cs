using UnityEngine;

// on a character's "Ground Detect" child, a trigger at its feet: tells the character whether it stands on the floor
// or against a wall (Character.CanMove needs one of the two)
public class GroundDetectScript : MonoBehaviour
{
	public CharacterSpriteScript CharacterSpriteScript;

	private void setContact(Collider other, bool touching)
	{
		switch (other.gameObject.tag)
		{
			case "Floor":
				CharacterSpriteScript.Character.OnGround = touching;
				break;
			case "Wall":
				CharacterSpriteScript.Character.OnWall = touching;
				break;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		setContact(other, true);
	}

	private void OnTriggerExit(Collider other)
	{
		setContact(other, false);
	}
}
