/*
 * Lets a character take a ball whose trigger it touches. Unscored balls are unfrozen on contact,
 * and a series of weaponized, carry, pickup and stun checks then decides whether the Character
 * grabs the ball.
 */
using Rewired;

public class BallColliderScript : UnityEngine.MonoBehaviour
{
    public Character Character;

    private void getBall(UnityEngine.Collider other, bool allowWeaponized)
    {
        if (other.gameObject.tag == "Ball")
        {
            Ball ball = GameGlobal.SceneScript.GetBall(other.gameObject);
            if (ball == null)
            {
                return;
            }
            if (ball.WasScored)
            {
                return;
            }
            if (ball.IsFrozenUntilTouch)
            {
                ball.SetFrozenUntilTouch(false);
            }

            // Logic for weaponized
            bool notShooter = true;
            // Non-Player characters keep both flags true, so with allowWeaponized true they return
            // on any weaponized ball. A Player passes only if it shot that ball.
            bool isShooter = true;
            if (this.Character is Player)
            {
                notShooter = ball.PlayerIdWhoShotTheBall != ((Player)this.Character).UserId;
                isShooter = !notShooter;
            }
            if (notShooter && !allowWeaponized)
            {
                notShooter = false;
            }


            //Dont allow non carriers to pickup weaponized balls, bypass if this player threw the ball the ball
            if (ball.Weaponized && notShooter)
            {
                return;
            }
            if (!this.Character.HasBall && this.Character.CanCarryBall)
            {
                if (!ball.Weaponized || isShooter)
                {
                    if (ball != null)
                    {
                        // Goalies skip the CanPickup check, but stunned characters never grab.
                        if (this.Character is Goalie || ball.CanPickup)
                        {
                            if (!this.Character.Stunned)
                            {
                                this.Character.GrabBall(ball);
                            }
                        }
                    }
                }
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(UnityEngine.Collider other)
    {
        this.getBall(other, true);
    }

    private void OnTriggerStay(UnityEngine.Collider other)
    {
        this.getBall(other, true);
    }
}
