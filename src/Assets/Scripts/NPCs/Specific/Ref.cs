/*
 * Runs a referee NPC that never carries the ball and wanders after the players. Each frame Update
 * advances the whistle clock, keeps the rigidbody awake, and knocks away any ball it holds.
 * Otherwise it picks a new destination at most once every 3 seconds: toward the players during
 * play, and back to the centre at other times. BlowWhistle always starts the whistle animation,
 * but the shared whistleClock lets only one whistle sound start until the clock has ticked. While
 * the sprite is whistling, the ref stands still, and being knocked down makes it whistle.
 */
using UnityEngine;
using Rewired;

public class Ref : NPC
{
    private RefSpriteScript refSpriteScript;
    private float refCounter;
    /// <summary>
    /// Non-null while a whistle sound is in progress. BlowWhistle skips the sound while it is set,
    /// and Update clears it once the clock has ticked.
    /// </summary>
    private Clock whistleClock;
    /// <summary>
    /// Scales the global sound volume for the whistle; for example, a volume of 1 plays at 0.65.
    /// </summary>
    private float WHISTLE_MODIFIER = 0.65f;
    
    public override float MovementForce { get { return 2.5f; } }
    public override float MaxSpeed { get { return 5f; } }
    public override float Mass { get { return 74; } }
    public override int MaxHitPoints { get { return 2; } }
    public override int AttackPoints { get { return 1; } }
    public override float Height { get { return 0.4f; } }
    public override float Width { get { return 0.38f; } }

    public override float BallLocationX { get { return 0.1f; } }
    public override float BallLocationY { get { return -0.2f; } }


    public override void SetEndRoundState()
    {
    }



    /// <summary>
    /// The sprite animation restarts on every call, but repeated calls before the clock clears do
    /// not stack extra whistle sounds.
    /// </summary>
    public void BlowWhistle(float delay = 0)
    {
        refSpriteScript.BlowWhistle();
        if (whistleClock != null)
        {
            return;
        }
        whistleClock = new Clock();
        PlaySFX(SFXes.Whistle, delay, GlobalOptions.SoundVolumeLevel * WHISTLE_MODIFIER);
    }

    protected override void init(GameObject refObject, float scale, System.Type spriteScriptType)
    {
        base.init(refObject, scale, spriteScriptType);
        refObject.transform.position = new Vector3(0.0f, Y_POSITION, 0.0f);

        // Registers the scene's whistle AudioSource under SFXes.Whistle so PlaySFX can find it
        // later.
        AudioSource sfxWhistle = GameObject.Find("SFX Whistle").GetComponent<AudioSource>();
        sfx.Add(SFXes.Whistle, sfxWhistle);

        // The cast requires base.init to have created a RefSpriteScript.
        refSpriteScript = (RefSpriteScript)spriteScript;
    }

    // Use this for initialization
    void Start()
    {
        CanCarryBall = false;
        BlowWhistle();
    }
    
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    public override void Update()
    {
        // This runs before the pause check, so the whistle lock still expires while the game is
        // paused.
        if (whistleClock != null)
        {
            whistleClock.Update(Time.deltaTime);
            if (whistleClock.Ticks > 0)
            {
                whistleClock = null;
            }
        }
        playerCollider.GetComponent<Rigidbody>().WakeUp();
        base.Update();

        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }

        // Counts the time since the last destination choice; both branches below wait until it
        // exceeds 3 seconds.
        refCounter += Time.deltaTime;

        if (HasBall)
        {
            // Any ball the ref ends up holding is pushed away along transform.up at once.
            LoseBall(transform.up * 100);
        }
        else
        {
            switch (GameGlobal.SceneScript.GameState)
            {
                case SceneScript.GameStates.Playing:
                // During play, move toward the average location of human players
                if (!(refSpriteScript.IsWhistling) && refCounter > 3)
                {
                        currentWaypoint = 0;
                        refCounter = 0;

                        Vector2 aveLoc = CharacterManager.GetAveragePositionForAllPlayers();
                        // Halving places the destination midway between the centre and the
                        // players; an average of (4, -2) gives a destination at x 2, z -1.
                        aveLoc /= 2;
                        this.Destination = new Vector3(aveLoc.x, Transform.position.y, aveLoc.y);
                }
                break;

                default:
                if (!(refSpriteScript.IsWhistling) && refCounter > 3)
                {
                    // Outside of play, move back to the centre
                    Vector3 aveLoc = new Vector3(0, Transform.position.y, 0);
                    // The counter only resets when the ref is away from the centre, so once there
                    // it re-checks every frame.
                    if (Vector3.Distance(transform.position, aveLoc) > 0.1f)
                    {
                        refCounter = 0;
                        this.Destination = aveLoc;
                    }
                }
                break;

            }

            // Whistling cancels movement and restarts the 3-second wait, so the ref pauses after
            // each whistle.
            if (refSpriteScript.IsWhistling)
            {
                refCounter = 0;
                this.Destination = null;
            }
        }
    }

    public override bool Knockdown(Vector3 direction, bool overrideStunTimer = false, bool overrideInivincibleTimer = false, bool upForce = true, float forceFactor = 1, float upForceFactor = 1, bool koFromStun = false)
    {
        // Whistles with a 1-second sound delay, and koFromStun is forced to false.
        BlowWhistle(1);
        return base.Knockdown(direction, overrideStunTimer, overrideInivincibleTimer, upForce, forceFactor, upForceFactor, false); //Refs don't get ko'd from Stun
    }
}
