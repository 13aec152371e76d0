/*
 * Runs a streaker NPC that first plays a jump animation until stripClock ticks and then, once a
 * second, chooses where to run. It heads for ball 0 when that ball exists and is unowned.
 * Otherwise, including while it holds the ball, it flees to a point away from all players. Every
 * knockdown is counted, and after three it flickers and removes itself, dropping the ball, once
 * its stun timer runs out. Init must run after spriteScript is set, and SetBall/LoseBall mirror
 * the held ball onto the front sprite layer.
 */
using UnityEngine;

public class Streaker : NPC
{
    private const int KNOCKDOWNS_UNTIL_DEAD = 3;
    private StreakerSpriteScript streakerSpriteScript;
    private float streakerCounter;
    private int knockdowns;

    /// <summary>
    /// Starts true, so Update does nothing else until stripClock first ticks.
    /// </summary>
    private bool jumping=true;
    private Clock stripClock = new Clock();

    public override float MovementForce { get { return 2.0f; } }
    public override float MaxSpeed { get { return 2.2f; } }
    public override float Mass { get { return 80; } }
    public override int MaxHitPoints { get { return 1; } }
    public override int AttackPoints { get { return 0; } }
    public override float Height { get { return 0.35f; } }
    public override float Width { get { return 0.5f; } }

    public override float BallLocationX { get { return 0.1f; } }
    public override float BallLocationY { get { return -0.3f; } }

    void Start()
    {
    }

    public void Init()
    {
        this.gameObject.name = "streaker " + CharacterManager.NpcCounter;
        streakerSpriteScript = (StreakerSpriteScript)spriteScript;
        // Gives the jump phase its 1.5-second length before the first Update advances the clock.
        stripClock.TimeUntilTick = 1.5f;
    }

    /// <summary>
    /// Replaces the base physics step: it only moves toward Destination, and does nothing while
    /// paused or stunned.
    /// </summary>
    public override void FixedUpdate()
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }
        if (Stunned)
        {
            return;
        }
        MoveToDestination(Time.fixedDeltaTime, false);
    }

    // Update is called once per frame
    public override void Update()
    {
        // Pausing returns before base.Update, so nothing in the base update runs while paused.
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }
        base.Update();

        if(jumping)
        {
            stripClock.Update(Time.deltaTime);
            if(stripClock.Ticks>0)
            {
                jumping = false;
                streakerSpriteScript.Jumping = false;
            }
            return;
        }

        // Once dead, the sprite visibility toggles every 5 frames: frames 0–4 give 0 (hidden), and
        // frames 5–9 give 1 (shown).
        if (knockdowns >= KNOCKDOWNS_UNTIL_DEAD)
        {
            spriteScript.GetRenderer(2).sprite = null;
            if ((Time.frameCount / 5) % 2 == 0)
            {
                spriteScript.SetActive(false);
            }
            else
            {
                spriteScript.SetActive(true);
            }
            if (stunTimer <= 0)
            {
                this.LoseBall(transform.forward);
                // Execution continues below in the same frame after Destroy.
                Destroy();
            }
        }

        streakerCounter += Time.deltaTime;
        // Destinations are re-chosen only after more than 1 second.
        if (streakerCounter > 1.00f)
        {
            bool moveAway = true;

            if (!HasBall)
            {
                Ball ball = GameGlobal.SceneScript.GetBall(0);
                if (ball != null)
                {
                    moveAway = false;

                    if (ball.OwnerId == null)
                    {
                        Destination = new Vector3(ball.transform.position.x, Transform.position.y, ball.transform.position.z);
                    }
                    else
                    {
                        moveAway = true;
                    }
                }
            }
            if (moveAway)
            {
                Vector2 pos = CharacterManager.GetPositionAwayFromAllPlayers(this.gameObject);
                Destination = new Vector3(pos.x, Transform.position.y, pos.y);
            }
            // Resetting the waypoint index restarts the path toward the new destination.
            currentWaypoint = 0;
            streakerCounter = 0;
        }
    }

    /// <summary>
    /// Offsets for animation frames 1–6 are mirrored by flipX. For example, frame 6 with flipX -1
    /// gives x 0.30. Any other frame gets zero.
    /// </summary>
    public override Vector3 GetBallHandlingPosition(int frame, int flipX)
    {
        switch (frame)
        {
            case 1: return new Vector3(-0.20f * flipX, 0, 0.1f);
            case 2: return new Vector3(-0.10f * flipX, 0, 0.1f);
            case 3: return new Vector3(0, 0, 0.1f);
            case 4: return new Vector3(-0.10f * flipX, 0, 0.1f);
            case 5: return new Vector3(-0.20f * flipX, 0, 0.1f);
            case 6: return new Vector3(-0.30f * flipX, 0, 0.1f);
        }
        return Vector3.zero;
    }

    public override bool SetBall(Ball ball, BallSpriteScript ballSpriteScript, bool forceSet = false)
    {
        bool ballSet = base.SetBall(ball, ballSpriteScript, forceSet);
        if (ballSet)
        {
            
            // Reuses the ball's first sprite so the held ball is drawn on the ballInFront layer.
            GameObject ghostBall = ballSpriteScript.GetSprite(0);
            
            spriteScript.SetSprite(ghostBall, (int)NpcSpriteScript.SpriteLayers.ballInFront);
        }
        return ballSet;
    }

    public override Ball LoseBall(Vector3 loseDirection)
    {
        Ball ball = null;
        // Without a ball, the base is not called and null is returned.
        if (HasBall)
        {
            ball = base.LoseBall(loseDirection);
            spriteScript.SetSprite(null, (int)NpcSpriteScript.SpriteLayers.ballInFront);
        }
        return ball;
    }

    public override bool Knockdown(Vector3 direction, bool overrideStunTimer = false, bool overrideInivincibleTimer = false, bool upForce = true, float forceFactor = 1, float upForceFactor = 1, bool koFromStun=false)
    {
        // Every knockdown counts toward removal, and koFromStun is always passed as false.
        knockdowns += 1;
        return base.Knockdown(direction, overrideStunTimer, overrideInivincibleTimer, upForce, forceFactor, upForceFactor, false); //Streakers don't get ko'd from Stun
    }
}
