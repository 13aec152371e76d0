/*
 * Ball-contact trigger on a character's collider child. When a weaponized ball that counts as an
 * enemy ball touches it, the owning character is knocked down and the ball is sent back with a
 * reflected velocity. OnTriggerEnter allows this and OnTriggerStay does not, so a ball that stays
 * overlapping cannot cause a knockdown by staying. Contacts that don't qualify change nothing.
 */
using UnityEngine;

public class PlayerColliderScript : MonoBehaviour {

	public PlayerColliderScript() {
	}
	
    //---------------------------------
    void getBall(Collider other, bool allowWeaponized) {

        // variables
        Character myCharacter = gameObject.transform.parent.GetComponent<Character>();

        // hit the ball?
        if (other.gameObject.tag == "Ball") {

            // get the ball
            Ball ball = GameGlobal.SceneScript.GetBall(other.gameObject);
            // A Ball-tagged object that the scene does not know as a ball is ignored.
            if (ball == null) return;

            // Non-player characters treat every ball as an enemy ball, while a player treats a
            // ball that way only if another user id shot it.
            bool isEnemyBall = true;
            bool isMyBall = true;
            if (myCharacter is Player) {
                isEnemyBall = (ball.PlayerIdWhoShotTheBall != ((Player)myCharacter).UserId);
                isMyBall = !isEnemyBall;
            }

            if (isEnemyBall && !allowWeaponized) {
                 isEnemyBall = false;
            }

            // The knockdown direction follows the ball's forward vector.
            if (ball.Weaponized && isEnemyBall) {
                ball.PlaySound(Ball.SFXes.Hit);
                myCharacter.Knockdown(ball.transform.forward, true, false);

                // make the ball bounce away
                if (ball.LastCharacterToHaveBall != null) {

                    // For a Home holder with the ball moving toward +x, the x and z parts swap: v
                    // (5,-2,-3) has z below 0, so it becomes (3,2,5). Otherwise x and z are
                    // reversed. In all four branches the y part is made positive.
                    if (ball.LastCharacterToHaveBall.Team == Character.Teams.Home) {

                        if (ball.GetComponent<Rigidbody>().velocity.x > 0.0f) {
                            ball.GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.z),
                                                                         Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.y),
                                                                         ball.GetComponent<Rigidbody>().velocity.x * (ball.GetComponent<Rigidbody>().velocity.z < 0.0f ? 1 : -1) );
                        } else {
                            ball.GetComponent<Rigidbody>().velocity = new Vector3(-ball.GetComponent<Rigidbody>().velocity.x,
                                                                         Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.y),
                                                                         -ball.GetComponent<Rigidbody>().velocity.z);
                        }
                    
                    }
                    else if (ball.LastCharacterToHaveBall.Team == Character.Teams.Away) {

                        // This mirrors the Home case for -x: v (-5,-2,3) has z not below 0, so it
                        // becomes (-3,2,-5).
                        if (ball.GetComponent<Rigidbody>().velocity.x < 0.0f) {
                            ball.GetComponent<Rigidbody>().velocity = new Vector3(-Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.z),
                                                                         Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.y),
                                                                         -ball.GetComponent<Rigidbody>().velocity.x * (ball.GetComponent<Rigidbody>().velocity.z < 0.0f ? 1 : -1));
                        } else {
                            ball.GetComponent<Rigidbody>().velocity = new Vector3(-ball.GetComponent<Rigidbody>().velocity.x,
                                                                         Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.y),
                                                                         -ball.GetComponent<Rigidbody>().velocity.z);
                        }
                    
                    }
                }

                return;
            }

        }
    }
    //---------------------------------
    void Start() {
	}
	//---------------------------------
	void Update() {
	}

    //---------------------------------
    private void OnTriggerEnter(Collider other) {
        getBall(other, true);
    }
    //---------------------------------
    private void OnTriggerStay(Collider other) {
        // Passing false means a ball that stays in contact cannot knock the character down.
        getBall(other, false);
    }
}
