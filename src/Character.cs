/*
 * Implements a physics-driven game character that steers along Pathfinding seeker paths, carries
 * and passes a ball, takes stuns and knockdowns, and plays positional sound effects. Init must run
 * first, because it wires the sprite, attack cube, ball collider, seeker and sound table that
 * nearly every other member uses. Setting Destination asks the seeker for a path. Each FixedUpdate
 * then calls MoveToDestination, which polls GetNextNode for a waypoint, turns toward it and calls
 * the subclass's Move. Update counts down the shared timers (noBallTimer, stunTimer,
 * invincibleTimer and delayed sounds), and those timers gate what Stun, Knockdown and SetBall may
 * do.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;
using System.Linq;

public abstract class Character : PlayObject
{
    /// <summary>
    /// Horizontal distance, with the character placed at the destination's height, within which
    /// GetNextNode counts the character as arrived.
    /// </summary>
    public const float MAX_DESTINATION_DISTANCE = 0.2f;
    /// <summary>
    /// Base pass strength; BallPassPower multiplies it by the ball's scaled mass.
    /// </summary>
    public const float PASS_POWER = 25f;
    /// <summary>
    /// Knockdown sets this invincibility directly. The shorter STUN_INVINCIBLE_TIME is granted by
    /// Update when any stun or knockdown timer runs out.
    /// </summary>
    public const float KO_INVINCIBLE_TIME = 2f;
    public const float STUN_INVINCIBLE_TIME = 0.8f;
    /// <summary>
    /// Multipliers on GlobalOptions.SoundVolumeLevel; for example Knockdown plays Bonk at 0.5 * 1.5
    /// = 0.75 when the global level is 0.5.
    /// </summary>
    public const float BONK_SFX_VOLUME_MODIFIER = 1.5f;
    public const float WHIF_SFX_VOLUME_MODIFIER = 1.8f;
    public const float HIT_SFX_VOLUME_MODIFIER = 1.9f;
    public const float MVP_POINTS_KO_BALL_CARRIER = 0.3f;

    public enum SFXes
    {
        Turbo, Bonk, Whif, Hit, Shoot, Pickup, Charge, Slip, Whistle, Star
    }

    /// <summary>
    /// Text trace of the branch GetNextNode took on its latest call; some branches overwrite it and
    /// later steps append to it.
    /// </summary>
    public string PATH_DEBUG = string.Empty;

    public enum CameraVisibilities
    {
        On, OffLeft, OffRight
    }

    public enum Teams
    {
        None, Home, Away
    }

    /// <summary>
    /// Pending sound held in sfxDelays until Update counts its delay below zero. It is replayed
    /// through audioSource when one was given, otherwise through the enum lookup. A negative volume
    /// is replaced by the global level at construction time.
    /// </summary>
    protected class SoundDelay
    {
        public SFXes sound;
        public AudioSource audioSource;
        public float delay;
        public float volume;
        public SoundDelay(SFXes sound, float delay, float volume = -1)
        {
            if (volume < 0) volume = GlobalOptions.SoundVolumeLevel;
            this.volume = volume;
            this.sound = sound;
            this.delay = delay;
        }
        public SoundDelay(AudioSource audioSource, float delay, float volume = -1)
        {
            if (volume < 0) volume = GlobalOptions.SoundVolumeLevel;
            this.volume = volume;
            this.audioSource = audioSource;
            this.delay = delay;
        }
    }

    protected float speed;
    protected bool wasStunned;
    protected Seeker seeker;
    protected Ball ball;
    public Teams Team;
    protected Transform ballCollider;
    /// <summary>
    /// Path returned by the seeker; currentWaypoint indexes its vectorPath, and pathReady becomes
    /// true once GetNextNode has accepted an error-free path.
    /// </summary>
    protected Path path;
    protected int currentWaypoint;
    protected bool hasDestination;
    protected bool atDestination;
    protected bool pathReady;
    protected Vector3 destination;
    protected Vector3? locationWhenDestinationSet;
    /// <summary>
    /// Frame count from when Destination was last set; Update re-requests the path once more than
    /// 600 frames have passed.
    /// </summary>
    protected int timeWhenDestinationSet;
    /// <summary>
    /// Filled only by Init, and only when a scene script exists. PlaySFX logs an error for any key
    /// missing here.
    /// </summary>
    protected Dictionary<SFXes, AudioSource> sfx = new Dictionary<SFXes, AudioSource>();
    protected List<SoundDelay> sfxDelays = new List<SoundDelay>();
    protected float mvpPoints;
    /// <summary>
    /// Lowered by Stun; refilled to MaxHitPoints on knockdown and when a stun ends.
    /// </summary>
    protected int hitPoints;
    /// <summary>
    /// Decremented every Update without a floor, so it goes negative; IsInvincible only checks for
    /// a value above zero.
    /// </summary>
    protected float invincibleTimer;
    protected float stunTimer;
    /// <summary>
    /// While positive, SetBall refuses pickups and Update keeps the ball collider on the "Player No
    /// Ball" layer.
    /// </summary>
    protected float noBallTimer;
    protected Collider capsuleCollider;
    protected CharacterSpriteScript spriteScript;
    protected AttackColliderScript attackColliderScript;
    public int CharacterId;
    public bool OnGround = true;
    public bool OnWall = false;
    public bool Stunned;
    public bool CanCarryBall = true;
    public int MyPoints;
    /// <summary>
    /// Built in Init from BallLocationX and BallLocationY, with the Y value placed on the z axis.
    /// </summary>
    public Vector3 BallLocation;

    public abstract float MovementForce { get; }
    public abstract float MaxSpeed { get; }
    public abstract float Mass { get; }
    public abstract void Move(float move);
    public abstract void GrabBall(Ball ball);
    public abstract void SetEndRoundState();
    /// <summary>
    /// Height minus 0.2; with the default Height of 0.3 this gives 0.1.
    /// </summary>
    public float Y_POSITION
    {
        get
        {
            return this.Height - 0.2f;
        }
    }

    // Descendants should override these
    public virtual float SlowestMovementTimeUntilTick { get { return 1; } }
    public virtual float FastestMovementTimeUntilTick { get { return 0.1f; } }
    public virtual float MovementTimeUntilTickDecreaseAmount { get { return 0.1f; } }
    public virtual float MovementTimeUntilTickIncreaseAmount { get { return 0.2f; } }
    public virtual Vector3 AttackBoxSize { get { return new Vector3(1, 1, 1); } }
    public virtual Vector3 AttackBoxPosition { get { return new Vector3(0, 0, 1); } }
    public virtual int MaxHitPoints { get { return 3; } }
    public virtual int AttackPoints { get { return 1; } }
    public virtual float Height { get { return 0.3f; } }
    public virtual float Width { get { return 0.4f; } }
    public virtual float LooseBallForce { get { return 300f; } }
    public virtual float StunForceScale { get { return 1f; } }
    public virtual float KnockDownForceScale { get { return 2.5f; } }
    public virtual float StunTimerAmount { get { return 0.6f; } }
    public virtual float KnockdownTimerAmount { get { return 1.5f; } }
    public virtual float BallLocationX { get { return 0f; } }
    public virtual float BallLocationY { get { return 0f; } }
    public virtual bool IsProtected { get { return false; } }

    /// <summary>
    /// Init and the end of a stun in Update both call this; Knockdown swaps in the knocked-down
    /// material instead.
    /// </summary>
    protected virtual void RestoreFriction()
    {
        GetComponent<Collider>().material = GameResources.GetPhysicMaterial("player-normal physic material");
    }

    protected virtual void SetKnockdownFriction()
    {
        GetComponent<Collider>().material = GameResources.GetPhysicMaterial("player-knocked on ass physic material");
    }

    public bool CanMove { get { return OnGround || OnWall; } }
    public bool IsInvincible { get { return invincibleTimer > 0f; } }
    /// <summary>
    /// A character without a seeker is reported as done.
    /// </summary>
    public bool IsSeekerDone { get { return seeker == null ? true : seeker.IsDone(); } }
    public float StunTimer { get { return stunTimer; } }
    public float MvpPoints { get { return mvpPoints; } }

    public Ball Ball
    {
        get
        {
            return ball;
        }
        set
        {
            Debug.LogWarning("FOR TESTING ONLY! DO NOT USE THIS IN GAME!");
            ball = value;
        }
    }

    /// <summary>
    /// The ball's gameObject test uses Unity's overloaded null check, so a destroyed ball object
    /// reads as not held. A ball queued to shoot on the next fixed update counts as released unless
    /// it already has a goal type.
    /// </summary>
    public bool HasBall
    {
        get
        {
            return Ball != null && Ball.gameObject != null
                && (!Ball.NextFixedUpdateShoot || Ball.GoalType != GoalAreaScript.GoalTypes.Undefined);
        }
    }

    public Transform BallCollider { get { return ballCollider; } }

    /// <summary>
    /// For example, if ScaledMass returned 2, the pass power would be 25 * 2 = 50.
    /// </summary>
    public float BallPassPower { get { return PASS_POWER * global::Ball.ScaledMass(Ball); } }

    public Vector3? Destination
    {
        get
        {
            return hasDestination ? (Vector3?)destination : null;
        }
        // Every assignment clears the path state, even one that repeats the current value. Update
        // relies on this to force a fresh path request.
        set
        {
            currentWaypoint = 0;
            path = null;
            pathReady = false;
            if (!value.HasValue)
            {
                // Clearing the destination counts as arrived.
                hasDestination = false;
                atDestination = true;
                locationWhenDestinationSet = null;
            }
            else
            {
                hasDestination = true;
                atDestination = false;
                destination = value.Value;
                // The seeker computes the path separately; GetNextNode collects it only after
                // seeker.IsDone() reports true. The seeker must already have been assigned by
                // Init.
                seeker.StartPath(Transform.position, destination);
                locationWhenDestinationSet = destination;
                timeWhenDestinationSet = Time.frameCount;
            }
        }
    }

    public bool AtDestination { get { return atDestination; } }

    public Rigidbody Rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

    /// <summary>
    /// Default hooks for subclasses: no ball offset, no rotation, and the ball always drawn in
    /// front.
    /// </summary>
    public virtual Vector3 GetBallHandlingPosition(int frame, int flipX)
    {
        return Vector3.zero;
    }

    public virtual bool IsBallInFront(int frame)
    {
        return true;
    }

    public virtual Vector3 GetBallHandlingRotation(int frame, int flipX)
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Wires the character to its child objects and scene audio. Stun, SetBall, LoseBall,
    /// Destination and Update all depend on the references set here.
    /// </summary>
    public virtual void Init(GameObject characterObject, CharacterSpriteScript spriteScript, GameObject playerCollider)
    {
        // Post-increment of the shared counter, so the id is the old count plus one.
        CharacterId = 1 + GameGlobal.CharacterCount++;
        GameObject attackCube = characterObject.transform.Find("Attack Cube").gameObject;
        attackCube.transform.localScale = AttackBoxSize;
        attackCube.transform.localPosition = AttackBoxPosition;
        attackColliderScript = attackCube.GetComponent<AttackColliderScript>();
        if (attackColliderScript != null)
        {
            // The attack collider starts inactive.
            attackColliderScript.gameObject.SetActive(false);
        }
        this.spriteScript = spriteScript;
        spriteScript.Character = this;
        hitPoints = MaxHitPoints;
        ballCollider = Transform.Find("Ball Collider");
        BallColliderScript ballColliderScript = ballCollider.GetComponent<BallColliderScript>();
        ballColliderScript.Character = this;
        characterObject.GetComponent<Rigidbody>().mass = Mass;
        BallLocation = new Vector3(BallLocationX, 0f, BallLocationY);
        // With the default Width 0.4 and Height 0.3, the scale becomes (0.4, 0.3, 0.4).
        characterObject.transform.localScale = new Vector3(Width, Height, Width);
        RestoreFriction();
        characterObject.GetComponent<Rigidbody>().mass = Mass;
        seeker = characterObject.GetComponent<Seeker>();
        GroundDetectScript groundDetect = Transform.Find("Ground Detect").GetComponent<GroundDetectScript>();
        groundDetect.CharacterSpriteScript = spriteScript;
        // Sounds are registered only when a scene script exists. Without one, later PlaySFX calls
        // log missing-clip errors.
        if (GameGlobal.SceneScript != null)
        {
            AudioSource audioSource = GameObject.Find("SFX Bonk").GetComponent<AudioSource>();
            sfx.Add(SFXes.Bonk, audioSource);
            audioSource = GameObject.Find("SFX Hit").GetComponent<AudioSource>();
            sfx.Add(SFXes.Hit, audioSource);
            audioSource = GameObject.Find("SFX Pickup").GetComponent<AudioSource>();
            sfx.Add(SFXes.Pickup, audioSource);
            audioSource = GameObject.Find("SFX Slip").GetComponent<AudioSource>();
            sfx.Add(SFXes.Slip, audioSource);
            audioSource = GameObject.Find("SFX Shoot").GetComponent<AudioSource>();
            sfx.Add(SFXes.Shoot, audioSource);
        }
    }

    public SpriteRenderer GetRenderer(int index)
    {
        return spriteScript.GetRenderer(index);
    }

    public GameObject GetSprite(int index)
    {
        return spriteScript.GetSprite(index);
    }

    public GameObject GetShadow()
    {
        return spriteScript.Shadow;
    }

    public void ResetStunTimer()
    {
        stunTimer = 0f;
    }

    public void ResetHitPoints()
    {
        hitPoints = MaxHitPoints;
    }

    public virtual void SetActive(bool active)
    {
        gameObject.SetActive(active);
        spriteScript.SetActive(active);
    }

    /// <summary>
    /// Returns false and does nothing while invincible. Each hit subtracts strength from hitPoints.
    /// For example, with MaxHitPoints 3 and strength 1, the first two hits stun (3 to 2, then 2 to
    /// 1) and the third reaches 0 and becomes a knockdown.
    /// </summary>
    public virtual bool Stun(Vector3 direction, int strength)
    {
        if (IsInvincible)
        {
            return false;
        }
        Stunned = true;
        hitPoints -= strength;
        if (hitPoints > 0)
        {
            if (HasBall)
            {
                // A stunned carrier drops the ball with its vertical push halved.
                LoseBall(new Vector3(direction.x, direction.y * 0.5f, direction.z) * LooseBallForce * global::Ball.ScaledMass(ball));
            }
            stunTimer = StunTimerAmount;
            // Stun does not grant invincibility itself; Update does that when stunTimer expires.
            gameObject.GetComponent<Rigidbody>().AddForce(direction * StunForceScale * 19500f);
            return true;
        }
        // overrideStunTimer is true so that a stun already in progress cannot block the knockdown.
        return Knockdown(direction, true, false, true, 1f, 1f, true);
    }

    /// <summary>
    /// Ignored while invincible unless overrideInivincibleTimer is set, and ignored while a stun
    /// timer is running unless overrideStunTimer is set. On success it refills hit points, drops
    /// the ball, launches the body and grants KO invincibility.
    /// </summary>
    public virtual bool Knockdown(Vector3 direction, bool overrideStunTimer = false, bool overrideInivincibleTimer = false, bool upForce = true, float forceFactor = 1, float upForceFactor = 1, bool koFromStun = false)
    {
        if (IsInvincible && !overrideInivincibleTimer)
        {
            return false;
        }
        if (stunTimer <= 0f || overrideStunTimer)
        {
            Stunned = true;
            PlaySFX(SFXes.Bonk, 0f, GlobalOptions.SoundVolumeLevel * BONK_SFX_VOLUME_MODIFIER);
            ResetHitPoints();
            if (HasBall)
            {
                LoseBall(direction * LooseBallForce * global::Ball.ScaledMass(ball));
            }
            stunTimer = KnockdownTimerAmount;
            // Horizontal force is scaled by forceFactor, and the incoming y component is
            // discarded. Vertical force becomes a fixed 4.5 * upForceFactor, or 0 when upForce is
            // false.
            direction = new Vector3(direction.x * forceFactor, upForce ? 4.5f * upForceFactor : 0f, direction.z * forceFactor);
            // Heavier characters get a smaller launch. For example, Mass 100 gives 9900 * 0.0001 *
            // 2 = 1.98, and with KnockDownForceScale 2.5 the force is 1.98 * 1500 * 2.5 = 7425.
            float massFactor = (10000f - Mass) * 0.0001f * 2f;
            float force = massFactor * 1500f * KnockDownForceScale;
            // The body is made non-kinematic and its velocity cleared, so the launch starts from
            // rest.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            gameObject.GetComponent<Rigidbody>().AddForce(direction * force);
            SetKnockdownFriction();
            invincibleTimer = KO_INVINCIBLE_TIME;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks a teammate to pass to and returns the predicted intercept point, or null when no ball
    /// is held. The first pass finds open teammates by line of sight. The second pass chooses,
    /// among those within 30 units who are not holding a ball, the one whose bearing is closest to
    /// this character's facing.
    /// </summary>
    public virtual TargetPrediction.Coord FindPassToTarget(bool isHomeTeam, out Player targetPlayer)
    {
        targetPlayer = null;
        if (Ball == null)
        {
            return null;
        }
        // Pass speed is expressed per half fixed step. For example, power 50, ball mass 1 and
        // fixedDeltaTime 0.02 give 50 * 0.01 = 0.5.
        float passSpeed = BallPassPower / Ball.gameObject.GetComponent<Rigidbody>().mass * (Time.fixedDeltaTime * 0.5f);
        Dictionary<int, TargetPrediction.Coord> openTargets = new Dictionary<int, TargetPrediction.Coord>();
        TargetPrediction.Coord target = null;
        foreach (Player teammate in SceneSelectorScript.GetTeam(isHomeTeam))
        {
            if (teammate == this)
            {
                continue;
            }
            // Teammate velocity is scaled by fixedDeltaTime so it is in per-step units like
            // passSpeed.
            target = TargetPrediction.Intercept(transform.position, teammate.gameObject.transform.position, teammate.gameObject.GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime, passSpeed);
            RaycastHit hit;
            // The mask keeps every layer except the five named, so objects on those layers neither
            // block nor register the ray.
            int layerMask = ~(1 << LayerMask.NameToLayer("Ignore")
                | 1 << LayerMask.NameToLayer("Goalie Box")
                | 1 << LayerMask.NameToLayer("NPC")
                | 1 << LayerMask.NameToLayer("AttackAndAttackCollider")
                | 1 << LayerMask.NameToLayer("Player"));
            // When IsEnemies is true the raycast is skipped, so no teammate is marked open and
            // target is reset to null.
            if (!SceneSelectorScript.IsEnemies() && Physics.Raycast(transform.position, teammate.transform.position - transform.position, out hit, 1000f, layerMask))
            {
                // A teammate counts as open when the first thing the ray hits is tagged
                // "PlayerHome" or "PlayerAway" for the passer's side. In frienemies mode, any tag
                // starting with "Player" counts.
                if (hit.transform.tag == "Player" + (isHomeTeam ? "Home" : "Away")
                    || SceneSelectorScript.IsFrienemies() && hit.transform.tag.StartsWith("Player"))
                {
                    // Keyed by Id; Dictionary.Add throws if two teammates share an Id.
                    openTargets.Add(teammate.Id, target);
                    continue;
                }
            }
            target = null;
        }
        float facing = transform.eulerAngles.y;
        float smallestAngle = float.MaxValue;
        if (openTargets.Count > 0)
        {
            foreach (Player teammate in GameGlobal.SceneScript.GetTeam(isHomeTeam))
            {
                if (openTargets.ContainsKey(teammate.Id) && Vector3.Distance(transform.position, teammate.transform.position) < 30f)
                {
                    float deltaZ = transform.position.z - teammate.Transform.position.z;
                    float deltaX = transform.position.x - teammate.Transform.position.x;
                    // The delta runs from the teammate to this character, so adding 180 flips it
                    // into the bearing from this character toward the teammate, in the same 0 to
                    // 360 range as eulerAngles.y. For example, a teammate straight ahead on +z
                    // gives Atan2(0, negative) = 180, which becomes 360; against a facing of 0,
                    // the wrap in the next lines makes the difference 0.
                    float angle = Mathf.Atan2(deltaX, deltaZ) * Mathf.Rad2Deg + 180f;
                    float difference = Mathf.Abs(angle - facing);
                    float wrappedDifference = 360f - difference;
                    // Takes the shorter way around the circle, so 350 degrees apart counts as 10.
                    float angleDifference = difference < wrappedDifference ? difference : wrappedDifference;
                    if (angleDifference < smallestAngle && !teammate.HasBall)
                    {
                        smallestAngle = angleDifference;
                        target = openTargets[teammate.Id];
                        targetPlayer = teammate;
                    }
                }
            }
        }
        return target;
    }

    public virtual bool SetBall(Ball ball, BallSpriteScript ballSpriteScript, bool forceSet = false)
    {
        if (ball == null)
        {
            Debug.LogError("null ball on setball");
            return false;
        }
        // && binds tighter than ||, so forceSet bypasses every check: already holding, noBallTimer
        // still running, and the ball marked for deletion.
        if (!HasBall && noBallTimer <= 0f && !ball.MarkedForDeletion || forceSet)
        {
            PlaySFX(SFXes.Pickup);
            // The ball sprite and shadow are hidden while the character carries the ball, and the
            // sprite is tagged with this character's Id.
            ballSpriteScript.SetActive(false);
            ballSpriteScript.Shadow.SetActive(false);
            ballSpriteScript.Id = Id;
            this.ball = ball;
            this.ball.SetOwner(this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the dropped ball, or null if none was held. The noBallTimer it starts stops SetBall
    /// from taking the ball straight back. Update restores the collider layers when that timer
    /// ends.
    /// </summary>
    public virtual Ball LoseBall(Vector3 loseDirection)
    {
        Ball lostBall = null;
        if (HasBall)
        {
            lostBall = ball;
            TemporaryNoBall();
            if (this is Player)
            {
                gameObject.layer = LayerMask.NameToLayer("Player Ball Override Ignore");
            }
            BallCollider.gameObject.layer = LayerMask.NameToLayer("Player No Ball");
            gameObject.GetComponent<Rigidbody>().mass = Mass;
            Ball.Lose(loseDirection, VectorUtility.Random(1f));
            GameGlobal.SceneScript.FollowBall(ball);
            ball = null;
        }
        return lostBall;
    }

    /// <summary>
    /// Unlike LoseBall, this clears ownership without starting noBallTimer or changing collider
    /// layers.
    /// </summary>
    public virtual void BallStolen()
    {
        Ball.OwnerId = null;
        gameObject.GetComponent<Rigidbody>().mass = Mass;
        ball = null;
    }

    /// <summary>
    /// Returns the point to steer toward plus two flags. With no destination: finished and no
    /// error. Clean arrival: finished and no error, which makes MoveToDestination snap into place.
    /// Missing or failed path: finished and error both stay true, so MoveToDestination stops
    /// without snapping. Otherwise the result is not finished, and the target is a path waypoint or
    /// the destination itself.
    /// </summary>
    public Vector3 GetNextNode(out bool finished, out bool error)
    {
        finished = true;
        error = true;
        if (!Destination.HasValue)
        {
            PATH_DEBUG = "Destination null";
            error = false;
            return Vector3.zero;
        }
        // The seeker's result is collected only once; setting pathReady stops later calls from
        // re-checking it.
        if (!pathReady && seeker.IsDone())
        {
            if (path == null)
            {
                path = seeker.GetCurrentPath();
                if (path == null)
                {
                    PATH_DEBUG = "!!Path null after seeker getcurrentpath";
                    Debug.LogWarning(name + " path null");
                    return Vector3.zero;
                }
            }
            if (!path.error)
            {
                PATH_DEBUG = "no path error...";
                pathReady = true;
                currentWaypoint = 0;
            }
            else
            {
                PATH_DEBUG = "!!path error!!";
                Debug.LogWarning(name + " path error?");
                return Vector3.zero;
            }
        }
        // The character's height is replaced with the destination's, so only horizontal distance
        // counts. For example, 0.15 units away horizontally is treated as arrived even with a
        // height gap.
        Vector3 levelPosition = new Vector3(Transform.position.x, Destination.Value.y, Transform.position.z);
        float distanceToDestination = Vector3.Distance(levelPosition, Destination.Value);
        if (distanceToDestination <= MAX_DESTINATION_DISTANCE)
        {
            atDestination = true;
            PATH_DEBUG = "at destination";
            finished = true;
            error = false;
            return Vector3.zero;
        }
        // While the seeker is still working, the character steers straight at the destination.
        if (path == null && !pathReady && !seeker.IsDone())
        {
            PATH_DEBUG = "still seeking susan";
            error = false;
            finished = false;
            return destination;
        }
        if (path != null)
        {
            PATH_DEBUG = "path not null...";
            if (pathReady)
            {
                PATH_DEBUG += "path ready...";
                if (currentWaypoint < path.vectorPath.Count)
                {
                    error = false;
                    finished = false;
                    // Looks up to five waypoints ahead, from the farthest back toward the current
                    // one. Because the loop bound reads currentWaypoint, the first clear waypoint
                    // found ends the loop. For example, from waypoint 2, if 7 is blocked and 6 is
                    // clear, currentWaypoint becomes 6 and the loop stops at i = 5. If none are
                    // clear, it stays unchanged.
                    for (int i = currentWaypoint + 5; i >= currentWaypoint; i--)
                    {
                        if (i < 0 || i >= path.vectorPath.Count)
                        {
                            continue;
                        }
                        // The waypoint is flattened to the character's height. Lines from the
                        // centre and from both side edges must all miss walls, so the character's
                        // full width fits past corners.
                        Vector3 waypoint = new Vector3(path.vectorPath[i].x, Position.y, path.vectorPath[i].z);
                        Vector3 leftEdge = Position - transform.right * Width * 0.5f;
                        Vector3 rightEdge = Position + transform.right * Width * 0.5f;
                        int wallMask = 1 << LayerMask.NameToLayer("Wall");
                        if (Physics.Linecast(Position, waypoint, wallMask) || Physics.Linecast(leftEdge, waypoint, wallMask) || Physics.Linecast(rightEdge, waypoint, wallMask))
                        {
                            PATH_DEBUG += "pathfinding raycast hit...";
                            Debug.DrawLine(Position, waypoint, Color.red, 0.1f);
                            Debug.DrawLine(leftEdge, waypoint, Color.red, 0.1f);
                            Debug.DrawLine(rightEdge, waypoint, Color.red, 0.1f);
                        }
                        else
                        {
                            currentWaypoint = i;
                            PATH_DEBUG += "next waypoint " + currentWaypoint + "...";
                            Debug.DrawLine(Position, waypoint, Color.yellow, 0.1f);
                            Debug.DrawLine(leftEdge, waypoint, Color.yellow, 0.1f);
                            Debug.DrawLine(rightEdge, waypoint, Color.yellow, 0.1f);
                        }
                    }
                }
                else
                {
                    PATH_DEBUG += "set to last waypoint...";
                    // Past the end of the path, the index is clamped to the last waypoint and the
                    // character heads for the exact destination.
                    currentWaypoint = path.vectorPath.Count - 1;
                    error = false;
                    finished = false;
                    return destination;
                }
                // Before the final waypoint, the character steers at that waypoint; at the final
                // one it steers at the destination itself rather than the path's last node.
                if (currentWaypoint < path.vectorPath.Count - 1)
                {
                    error = false;
                    finished = false;
                    PATH_DEBUG += "current waypoint " + currentWaypoint + " " + path.vectorPath[currentWaypoint];
                    return path.vectorPath[currentWaypoint];
                }
                PATH_DEBUG += "last waypoint next";
                error = false;
                finished = false;
                return destination;
            }
            // Both flags still hold their initial true values here, so MoveToDestination treats
            // this case as finished.
            PATH_DEBUG += "!!!path not ready";
            Debug.LogWarning(name + " path not ready");
            return destination;
        }
        PATH_DEBUG += "END OF METHOD!";
        finished = false;
        error = false;
        return destination;
    }

    /// <summary>
    /// Returns true when GetNextNode reports finished, and false while still travelling, paused,
    /// without a destination, or before a path exists.
    /// </summary>
    public bool MoveToDestination(float fixedDeltaTime, bool stopAtDestination)
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return false;
        }
        if (!Destination.HasValue)
        {
            return false;
        }
        bool finished = false;
        bool error = false;
        Vector3 nextNode = GetNextNode(out finished, out error);
        if (finished && !error)
        {
            Vector3 target = Destination.Value;
            // A clean arrival snaps the character horizontally onto the target, keeping its
            // height, and stops it so it does not overshoot.
            gameObject.transform.position = new Vector3(target.x, gameObject.transform.position.y, target.z);
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        if (!Destination.HasValue || finished)
        {
            return true;
        }
        if (path == null)
        {
            return false;
        }
        // LookAt would also tilt the character toward the node's height; restoring the x and z
        // angles keeps only the turn about the y axis.
        float eulerX = Transform.eulerAngles.x;
        float eulerZ = Transform.eulerAngles.z;
        Transform.LookAt(nextNode);
        Transform.eulerAngles = new Vector3(eulerX, Transform.eulerAngles.y, eulerZ);
        // The character slows to 0.2 within the last three waypoints when stopAtDestination is
        // set, and always after game over. For example, on a 10-waypoint path, waypoint 7 is not
        // below 7, so Move gets 0.2.
        if (GameGlobal.SceneScript.GameState != SceneScript.GameStates.GameOver
            && (currentWaypoint < path.vectorPath.Count - 3 || !stopAtDestination))
        {
            Move(0.9f);
        }
        else
        {
            Move(0.2f);
        }
        return false;
    }

    public void PlaySFX(SFXes sound, float delay = 0, float volume = -1)
    {
        if (sfx.ContainsKey(sound))
        {
            PlaySFX(sfx[sound], delay, volume);
        }
        else
        {
            Debug.LogError(sound + " clip not found.");
        }
    }

    /// <summary>
    /// A negative volume means the global level. With no delay, the source is stopped if it is
    /// playing and its clip is played at the character's position. Any other delay, including a
    /// negative one, is queued for Update.
    /// </summary>
    public void PlaySFX(AudioSource audioSource, float delay = 0, float volume = -1)
    {
        if (volume < 0f)
        {
            volume = GlobalOptions.SoundVolumeLevel;
        }
        if (delay == 0f)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            LibraryAudioSource.PlayClipAt(audioSource.clip, Transform.position, volume);
        }
        else
        {
            sfxDelays.Add(new SoundDelay(audioSource, delay, volume));
        }
    }

    public void TemporaryNoBall(float time = 0.45f)
    {
        noBallTimer = time;
    }

    /// <summary>
    /// For example, scoring 2 points adds 7 MVP points and 2 to MyPoints.
    /// </summary>
    public virtual void Scored(int points, GoalAreaScript.GoalTypes goalType)
    {
        mvpPoints += 5 + points;
        MyPoints += points;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Stunned characters do not steer, but velocity is still limited.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }
        LimitVelocity();
        if (!Stunned)
        {
            MoveToDestination(Time.fixedDeltaTime, true);
        }
    }

    public virtual void Update()
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }
        // Holding the ball earns one MVP point per second. The ball is dropped in place once it
        // has a goal type.
        if (HasBall)
        {
            Ball.UpdateMetrics(true);
            mvpPoints += Time.deltaTime;
            if (Ball.GoalType != GoalAreaScript.GoalTypes.Undefined)
            {
                LoseBall(Vector3.zero);
            }
        }
        if (sfxDelays.Count > 0)
        {
            // Entries that fall below zero are played at once, then filtered out by rebuilding the
            // list after the loop rather than removing them during enumeration.
            foreach (SoundDelay soundDelay in sfxDelays)
            {
                soundDelay.delay -= Time.deltaTime;
                if (soundDelay.delay < 0f)
                {
                    if (soundDelay.audioSource != null)
                    {
                        PlaySFX(soundDelay.audioSource, 0f, soundDelay.volume);
                    }
                    else
                    {
                        PlaySFX(soundDelay.sound, 0f, soundDelay.volume);
                    }
                }
            }
            sfxDelays = sfxDelays.Where(x => x.delay >= 0f).ToList();
        }
        // Reassigning the destination restarts the path from the current position and resets the
        // frame counter; at 60 frames per second this happens roughly every ten seconds.
        if (hasDestination && Time.frameCount - timeWhenDestinationSet > 600)
        {
            Destination = destination;
        }
        // While the timer runs, the ball collider is held on the "Player No Ball" layer. When it
        // ends, the layers are restored, and a character that still reports holding the ball is
        // reconciled.
        if (noBallTimer > 0f)
        {
            noBallTimer -= Time.deltaTime;
            if (noBallTimer <= 0f)
            {
                noBallTimer = 0f;
                if (gameObject.layer == LayerMask.NameToLayer("Player Ball Override Ignore"))
                {
                    gameObject.layer = LayerMask.NameToLayer("Player No Ball");
                }
                BallCollider.gameObject.layer = LayerMask.NameToLayer("Player");
                if (HasBall && Ball.gameObject.activeInHierarchy)
                {
                    // If the ball still names this character as owner, the pickup is re-run with
                    // forceSet; otherwise the ball is dropped.
                    if (Ball.OwnerId == CharacterId)
                    {
                        SetBall(Ball, Ball.BallSpriteScript, true);
                        Debug.LogError("Player-Ball relationship effed. Force SetBall called.");
                    }
                    else
                    {
                        LoseBall(Vector3.zero);
                    }
                }
            }
            else
            {
                BallCollider.gameObject.layer = LayerMask.NameToLayer("Player No Ball");
            }
        }
        else if (BallCollider.gameObject.layer != LayerMask.NameToLayer("Player"))
        {
            Debug.LogWarning(name + " ball collider not on Player layer even though noball timer expired");
            BallCollider.gameObject.layer = LayerMask.NameToLayer("Player");
        }
        if (Stunned)
        {
            stunTimer -= Time.deltaTime;
            // Ending a stun or knockdown grants short invincibility, refills hit points and
            // restores friction. It then re-requests the path, since the hit may have moved the
            // character.
            if (stunTimer <= 0f)
            {
                invincibleTimer = STUN_INVINCIBLE_TIME;
                Stunned = false;
                ResetHitPoints();
                RestoreFriction();
                wasStunned = true;
                Destination = Destination;
            }
        }
        // This counts down every frame, including while stunned, so KO invincibility partly
        // overlaps the knockdown timer.
        invincibleTimer -= Time.deltaTime;
    }
}
