using UnityEngine;

/// <summary>
/// Trigger attached to a Player. While TurboKOing is set, it knocks down the first eligible
/// overlapping character, then clears the flag.
/// </summary>
public class KOColliderScript : MonoBehaviour {

    public Player Player;

	public KOColliderScript() {
	}

    private void OnTriggerStay(Collider other) {
        // only used for turbo move: knocks over headbutted ppl
        if (Player.TurboKOing) {
            if (other.gameObject.tag == "Player" ||
                other.gameObject.tag == "PlayerHome" ||
                other.gameObject.tag == "PlayerAway" ||
                other.gameObject.tag == "NPC") {

                // Any object with one of these tags is assumed to carry a Character component.
                Character character = other.gameObject.GetComponent<Character>();

                // if the person is invincible,
                if (character.IsInvincible) {
                    return;
                }

                // if the person's team is different, OR allow friendly fire...
                if (Player.Team != character.Team || SceneSelectorScript.IsFrienemies() || SceneSelectorScript.IsEnemies()) {

                    // Goalies are never knocked down. TurboKOing stays set, so another overlap can
                    // still be hit.
                    if (character is Goalie) return;
                    
                    Player.TemporaryNoBall(0.45f); // kill yourself so it still looks like a turbo miss
                    if (character.HasBall) {
                        // send it flying in the direction (with a some net-speed)
                        character.LoseBall((Player.transform.forward * 20.0f) + (Player.transform.up * 100.0f));
                    }
                    character.Knockdown(Player.transform.forward, false);
                    Player.TurboKOing = false; // so it doesn't keep doing this
                }
            }
        }
    }

}
