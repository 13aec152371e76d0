/*
 * Knock-over trigger belonging to a character. On every physics step that another collider stays
 * inside it, a matching target is pushed away from the owner, knocked down, and loses any ball it
 * holds. Targets are matched by the tag list and an optional name-prefix filter. The Collided flag
 * records a hit until ResetCollided is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NonPlayerKOColliderScript : MonoBehaviour {

    public Character Character;
    public List<string> KOTags = new List<string> { "PlayerCollider", "NpcCollider" };
    public float KOPower = 4;
    public float BallLosePower = 260;
    public float BallLoseUpFactor = 250;
    public String IgnoreNamesThatStartWith = string.Empty;
    private bool collided;

	public NonPlayerKOColliderScript() {
	}
    
    public bool Collided {
        get { return collided; }
    }

    public void ResetCollided() {
        collided = false;
    }

    private void OnTriggerStay(Collider other) {
        // An empty or null IgnoreNamesThatStartWith turns the name filter off.
        if (KOTags.Contains(other.gameObject.tag) && (string.IsNullOrEmpty(IgnoreNamesThatStartWith) || !other.name.StartsWith(IgnoreNamesThatStartWith))) {
                // character that is getting knocked
                
                // vector pointing away
                Vector3 dif = other.transform.position - Character.transform.position;

                Character character = other.transform.parent.GetComponent<Character>();
                
                // if they aren't invincible,
                if (!character.IsInvincible) {

                    // if it's a goalie, ignore
                    if (character is Goalie) return;
                    
                    // With dif (1,0,0) and the default powers, the ball gets dif times 260 plus
                    // the owner's up vector times 250.
                    if (character.HasBall) {
                        // send it flying in the direction (with a some net-speed)
                        character.LoseBall(dif*BallLosePower + (Character.transform.up*BallLoseUpFactor));
                    }
                    character.Knockdown(dif*KOPower, false);
                }

                // This is also set for invincible targets, while a goalie returns above and leaves
                // the flag unchanged.
                collided = true; 
        }
    }

    private void OnTriggerExit(Collider other) {

    }
}
