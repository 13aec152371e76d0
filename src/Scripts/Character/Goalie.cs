/*
 * AI goalkeeper that shadows a delayed history of ball positions, jumps at high loose balls, and
 * when holding the ball drifts near the goal and then passes forward. A concentration number,
 * where lower means sharper, sets force, top speed and how far its target trails the live ball.
 * IncreaseDynamicConcentration lowers that number, and it drifts back to a base set by the game's
 * goalie level. Update chooses Destination, and FixedUpdate turns toward it and pushes through
 * Move. FindPassToTarget and passBall release the ball. init needs Team set first, and centerPoint
 * stays zero until OrientToGoalPosts runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Goalie : NPC
{
    public override float MovementForce
    {
        get
        {
            // Thresholds compare against the enum numbers, where smaller is sharper: below 22
            // gives 3.8, 22 to 29 gives 3.3, 30 and above gives 2.5. Example: a Medium base (30)
            // gives 2.5, and one IncreaseDynamicConcentration drops it to 20, giving 3.8.
            if (DynamicConcentrationLevel < (int)ConcentrationLevels.High)
            {
                return 3.8f;
            }
            else if (DynamicConcentrationLevel < (int)ConcentrationLevels.Medium)
            {
                return 3.3f;
            }

            return 2.5f;
        }
    }

    public override float MaxSpeed
    {
        get
        {
            // Same bands as MovementForce: 2.2 below 22, 2.0 from 22 to 29, 1.7 from 30 up.
            if (DynamicConcentrationLevel < (int)ConcentrationLevels.High)
            {
                return 2.2f;
            }
            else if (DynamicConcentrationLevel < (int)ConcentrationLevels.Medium)
            {
                return 2.0f;
            }

            return 1.7f;
        }
    }

    public override float Mass
    {
        get { return 110; }
    }

    public override int MaxHitPoints
    {
        get { return 10; }
    }

    public override int AttackPoints
    {
        get { return 10; }
    }

    public override float Height
    {
        get { return .44f; }
    }

    public override float Width
    {
        get { return .32f; }
    }

    public override float BallLocationX
    {
        get { return .2f; }
    }

    public override float BallLocationY
    {
        get { return -.3f; }
    }

    public override bool IsProtected
    {
        get { return true; }
    }

    protected override void RestoreFriction()
    {
        // needs to be okay for jumping off edge of goal
        GetComponent<Collider>().material = GameResources.GetPhysicMaterial("goalie physic material");
    }

    /// <summary>
    /// The numbers are ordered inversely: a lower value is sharper. DynamicConcentrationLevel also
    /// sizes the ball-position history and picks which sample is chased.
    /// </summary>
    public enum ConcentrationLevels
    {
        Low = 39,
        Medium = 30,
        High = 22,
    }

    /// <summary>
    /// Ball positions sampled once per Update while the goalie is without the ball. Index 0 is the
    /// oldest and the last entry is the newest.
    /// </summary>
    public List<Vector3> lastBallPostions = new List<Vector3>();
    public ConcentrationLevels BaseConcentrationLevel = ConcentrationLevels.Low;
    /// <summary>
    /// Moves down by CONCENTRATION_INCREMENT on IncreaseDynamicConcentration, never below 0. It
    /// climbs back by 1 per concentration-clock reset, never above BaseConcentrationLevel.
    /// </summary>
    public int DynamicConcentrationLevel = 39;
    private const int CONCENTRATION_INCREMENT = 10;

    /// <summary>
    /// Counts down only while holding the ball. It resets to HOLD_TIME only after a pass target is
    /// found, so an unsuccessful search retries every frame.
    /// </summary>
    private float holdTimer = HOLD_TIME;
    private const float HOLD_TIME = 1.3f;
    private float jumpPower;

    Clock ConcentrationClock = new Clock();
    private GameObject goal;
    /// <summary>
    /// Midpoint of the goal's right-hand poles at the goalie's height, set by OrientToGoalPosts.
    /// Both the carrying drift and setDestinationCenterLine use it.
    /// </summary>
    private Vector3 centerPoint;
    private Vector3 lastPosition;

    public float DebugDistance;
    public int DebugDifficulty;
    public CharacterSpriteScript.AnimationStates DebugAnimationState;
    public bool ShouldBeWalking;
    public float DebugVelocityMagnitude;
    public Vector3 DebugVelocity;

    public bool IsHomeTeam
    {
        get { return Team == Teams.Home; }
    }

    public GoalieSpriteScript SpriteScript { get { return (GoalieSpriteScript)spriteScript; } }

    /// <summary>
    /// Refuses backward passes: home passes only to targets at or beyond its own x, away only to
    /// targets at or below it. The pass vector keeps only the target's z heading; x is forced
    /// forward for the team and y is a fixed loft.
    /// </summary>
    void passBall(Vector3 target)
    {
        if (IsHomeTeam)
        {
            if (target.x < Position.x)
            {
                return;
            }
        }
        else
        {
            if (target.x > Position.x)
            {
                return;
            }
        }

        if (Ball.gameObject != null)
        {
            Ball oldBall = Ball;

            PlaySFX(SFXes.Shoot, 0, -1);

            Ball.BallSpriteScript.gameObject.SetActive(true);
            Ball.BallSpriteScript.Update();
            Ball.gameObject.transform.rotation = gameObject.transform.rotation;

            Vector3 direction = target - gameObject.transform.position;

            direction.Normalize();

            direction *= 25;

            // Example: a target straight ahead along +x for home normalizes to (1,0,0), scales to
            // (25,0,0), becomes (25,12,0), then is multiplied by BallPassPower.
            direction = new Vector3(Mathf.Abs(direction.x) * (IsHomeTeam ? 1 : -1), 12, direction.z);

            direction *= BallPassPower;

            if (OverrideShotVectorWithDebug)
            {
                direction = DebugShotVector;
            }

            LoseBall(direction);

            SpriteScript.AnimationState = CharacterSpriteScript.AnimationStates.Pass;
        }
    }

    public Vector3 DebugShotVector = Vector3.zero;
    public bool OverrideShotVectorWithDebug;

    void setDestinationCenterLine(Vector3 lastBallPostion)
    {
        // Weighted three-quarters toward the goal center. Example: ball sample at z 2 and center z
        // 0 gives z 0.5; the goalie's own y is kept.
        Vector3 centerLineRoam = (lastBallPostion * .25f) + (centerPoint * .75f);

        debugDestination = centerLineRoam;
        debugPosition = transform.position;
        Destination = new Vector3(centerLineRoam.x, transform.position.y, centerLineRoam.z);
    }

    Vector3 debugDestination;
    Vector3 debugPosition;

    protected override void init(GameObject npcObject, float scale, System.Type spriteScriptType)
    {
        base.init(npcObject, scale, spriteScriptType);
        ConcentrationClock.TimeUntilTick = 5;
        // Reads Team through IsHomeTeam, so Team must be assigned before init; NPC.Create does
        // that.
        goal = IsHomeTeam ? GameGlobal.SceneScript.HomeTeamManager.MyGoal : GameGlobal.SceneScript.AwayTeamManager.MyGoal;

        gameObject.layer = LayerMask.NameToLayer("Goalie");

        float goalX = goal.transform.position.x;

        // Stands 1.6 units in front of its goal, on +x for home and -x for away, at the shared
        // Y_POSITION and z 0.
        npcObject.transform.position = new Vector3(goalX + ((IsHomeTeam ? 1 : -1) * 1.6f), Y_POSITION, 0);
        npcObject.transform.eulerAngles = new Vector3(0, IsHomeTeam ? 180 : 0, 0);

        // Goalie level 3 gives High concentration and the strongest jump. Level 2 gives Medium.
        // Level 0 and every other value give Low, with 0 jumping at 26000 and the rest at 24000.
        switch (GameGlobal.ActiveGame.GoalieLevel)
        {
            case 3:
                BaseConcentrationLevel = ConcentrationLevels.High;
                jumpPower = 30000;
                break;
            case 2:
                BaseConcentrationLevel = ConcentrationLevels.Medium;
                jumpPower = 28000;
                break;
            case 0:
                BaseConcentrationLevel = ConcentrationLevels.Low;
                jumpPower = 26000;
                break;
            default:
                BaseConcentrationLevel = ConcentrationLevels.Low;
                jumpPower = 24000;
                break;
        }

        DynamicConcentrationLevel = (int)BaseConcentrationLevel;

        RestoreFriction();
    }

    /// <summary>
    /// Lowers the number, which makes the goalie sharper, by 10 and clamps at 0. Update later eases
    /// it back toward the base.
    /// </summary>
    public void IncreaseDynamicConcentration()
    {
        DynamicConcentrationLevel -= CONCENTRATION_INCREMENT;
        if (DynamicConcentrationLevel < 0)
        {
            DynamicConcentrationLevel = 0;
        }
    }

    /// <summary>
    /// Uses only the two right-hand poles of the goal, so their midpoint is taken as the goal
    /// center in x and z.
    /// </summary>
    public void OrientToGoalPosts()
    {
        Transform back = goal.transform.Find("back pole right");
        Transform front = goal.transform.Find("front pole right");

        Vector3 goalPostCenter = (back.position + front.position) * 0.5f;

        centerPoint = new Vector3(goalPostCenter.x,
                             transform.position.y,
                             goalPostCenter.z);
    }

    /// <summary>
    /// Unlike NPC.Move, this does not check CanMove and caps only horizontal speed, keeping
    /// vertical velocity so a jump is not clipped. Example: with MaxSpeed 2.5 while carrying, the
    /// cap is 2.5 × 0.75 = 1.875.
    /// </summary>
    public override void Move(float move)
    {
        Rigidbody.AddRelativeForce(new Vector3(0, 0, move * MovementForce * 2000));

        float modifiedMaxSpeed = MaxSpeed * (HasBall ? .75f : 1);

        if (Rigidbody.velocity.magnitude > modifiedMaxSpeed)
        {
            Vector3 velocity = Rigidbody.velocity.normalized * modifiedMaxSpeed;
            Rigidbody.velocity = new Vector3(velocity.x, GetComponent<Rigidbody>().velocity.y, velocity.z);
        }

        DebugVelocityMagnitude = Rigidbody.velocity.magnitude;
        DebugVelocity = Rigidbody.velocity;
    }

    /// <summary>
    /// On a successful pickup the ball's sprite is drawn on the goalie's ballInFront layer;
    /// LoseBall clears that layer.
    /// </summary>
    public override bool SetBall(Ball ball, BallSpriteScript ballSpriteScript, bool forceSet = false)
    {
        bool setBall = base.SetBall(ball, ballSpriteScript, forceSet);
        if (setBall)
        {
            GameObject ballSprite = ballSpriteScript.GetSprite(0);
            SpriteScript.SetSprite(ballSprite,(int)GoalieSpriteScript.SpriteLayers.ballInFront);
        }
        return setBall;
    }

    /// <summary>
    /// Returns null and leaves the sprite alone when the goalie holds no ball.
    /// </summary>
    public override Ball LoseBall(Vector3 loseDirection)
    {
        Ball lostBall = null;
        if (HasBall)
        {
            lostBall = base.LoseBall(loseDirection);

            SpriteScript.SetSprite(null, (int)GoalieSpriteScript.SpriteLayers.ballInFront);
        }
        return lostBall;
    }

    /// <summary>
    /// Applies the difficulty-based upward force once; Update avoids repeat calls by checking for
    /// the Jump animation.
    /// </summary>
    public void Jump()
    {
        if (CanMove)
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, jumpPower, 0));
            SpriteScript.AnimationState = CharacterSpriteScript.AnimationStates.Jump;
        }
    }

    /// <summary>
    /// Returns a predicted intercept point for a teammate the goalie can see, or null, with
    /// targetPlayer set to the chosen teammate. Every teammate except the goalie gets a prediction
    /// and three line checks; those that pass are kept by Id. Among the kept ones, those within 30
    /// units and not holding the ball are compared by angle from the goalie's current facing. If
    /// none of them qualifies, the value left from the first loop is returned and targetPlayer
    /// stays null.
    /// </summary>
    public override TargetPrediction.Coord FindPassToTarget(bool isHomeTeam, out Player targetPlayer)
    {
        targetPlayer = null;

        if (Ball == null)
        {
            return null;
        }

        // Ball travel per half fixed step, from pass power over ball mass; it is compared against
        // the teammate's per-step velocity.
        float ballSpeed = BallPassPower / Ball.gameObject.GetComponent<Rigidbody>().mass * (Time.fixedDeltaTime * .5f);

        Dictionary<int, TargetPrediction.Coord> checkedPlayer = new Dictionary<int, TargetPrediction.Coord>();
        TargetPrediction.Coord foundPlayer = null;

        foreach (Player possibleTarget in SceneSelectorScript.GetTeam(isHomeTeam))
        {
            if (possibleTarget == this)
            {
                continue;
            }

            foundPlayer = TargetPrediction.Intercept(
                gameObject.transform.position,
                possibleTarget.gameObject.transform.position,
                possibleTarget.gameObject.GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime, ballSpeed);

            // Layer mask that passes through Ignore, Goalie Box, NPC, attack colliders and the
            // Player layer, so the lines below stop on the first other object.
            int layer = ~((1 << LayerMask.NameToLayer("Ignore"))
                        | (1 << LayerMask.NameToLayer("Goalie Box"))
                        | (1 << LayerMask.NameToLayer("NPC"))
                        | (1 << LayerMask.NameToLayer("AttackAndAttackCollider"))
                        | (1 << LayerMask.NameToLayer("Player")));

            RaycastHit rayHit;

            // Three lines, to the teammate's center and 0.15 either side in z, must each end on a
            // teammate-tagged object. In frienemies mode any "Player" tag counts. A line that hits
            // nothing also fails.
            bool rayHitsClear = true;
            float raycastSpacing = .15f;
            var targetPos = possibleTarget.transform.position;

            Vector3 linear = targetPos;

            if (Physics.Linecast(transform.position, linear, out rayHit, layer)
                && (rayHit.transform.tag == (isHomeTeam ? "PlayerHome" : "PlayerAway") || (SceneSelectorScript.IsFrienemies() && rayHit.transform.tag.StartsWith("Player"))))
            {
                Debug.DrawLine(transform.position, linear,Color.blue,.1f);
            }
            else
            {
                Debug.DrawLine(transform.position, linear, Color.red, .1f);
                rayHitsClear = false;
            }
            

            linear = new Vector3(targetPos.x, targetPos.y, targetPos.z + raycastSpacing);
            
            if (Physics.Linecast(transform.position, linear, out rayHit, layer)
                && (rayHit.transform.tag == (isHomeTeam ? "PlayerHome" : "PlayerAway") || (SceneSelectorScript.IsFrienemies() && rayHit.transform.tag.StartsWith("Player"))))
            {
                Debug.DrawLine(transform.position, linear, Color.blue, .1f);
            }
            else
            {
                Debug.DrawLine(transform.position, linear, Color.red, .1f);
                rayHitsClear = false;
            }

            linear = new Vector3(targetPos.x, targetPos.y, targetPos.z - raycastSpacing);
            if (Physics.Linecast(transform.position, linear, out rayHit, layer)
                && (rayHit.transform.tag == (isHomeTeam ? "PlayerHome" : "PlayerAway") || (SceneSelectorScript.IsFrienemies() && rayHit.transform.tag.StartsWith("Player"))))
            {
                Debug.DrawLine(transform.position, linear, Color.blue, .1f);
            }
            else
            {
                Debug.DrawLine(transform.position, linear, Color.red, .1f);
                rayHitsClear = false;
            }

            // Only fully clear teammates are kept. foundPlayer is nulled on failure, so if none
            // pass it is null after the loop.
            if (rayHitsClear)
            {
                checkedPlayer.Add(possibleTarget.Id, foundPlayer);
            }
            else
            {
                foundPlayer = null;
            }
        }

        float currentRotation = gameObject.transform.eulerAngles.y;

        if (checkedPlayer.Count > 0)
        {
            Vector3 delta;

            float minDistance = float.MaxValue;

            foreach (Player possibleCurrentOwner in SceneSelectorScript.GetTeam(isHomeTeam))
            {
                if (checkedPlayer.ContainsKey(possibleCurrentOwner.Id))
                {
                    if (Vector3.Distance(transform.position, possibleCurrentOwner.transform.position) < 30)
                    {
                        delta = gameObject.transform.position - possibleCurrentOwner.Transform.position;
                        // delta points from the teammate to the goalie, so adding 180 gives the
                        // bearing from the goalie to the teammate, in 0 to 360.
                        float playerY = (Mathf.Atan2(delta.x, delta.z) * Mathf.Rad2Deg) + 180;

                        float possibleLimit = Mathf.Abs(playerY - currentRotation);
                        float igonrePossibleLimit = 360 - possibleLimit;

                        // Wrapped angular gap. Example: facing 90 and bearing 350 gives |260|, and
                        // 360 - 260 = 100, so the gap is 100.
                        float distance = possibleLimit < igonrePossibleLimit ? possibleLimit : igonrePossibleLimit;

                        if (distance < minDistance)
                        {
                            if (!possibleCurrentOwner.HasBall)
                            {
                                minDistance = distance;
                                foundPlayer = checkedPlayer[possibleCurrentOwner.Id];
                                targetPlayer = possibleCurrentOwner;
                            }
                        }
                    }
                }
            }
        }

        return foundPlayer;
    }

    /// <summary>
    /// Runs even when not in the Playing state, unlike Update, so the goalie keeps walking to its
    /// last Destination.
    /// </summary>
    public override void FixedUpdate()
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }

        float delta = Vector3.Distance(lastPosition, transform.position);
        DebugDistance = delta;
        // ShouldBeWalking is true when the goalie moved more than 0.006 since the previous fixed
        // step.
        if (delta > .006f)
        {
            ShouldBeWalking = true;
        }
        else
        {
            ShouldBeWalking = false;
        }

        float eulerX = Transform.eulerAngles.x;
        float eulerZ = Transform.eulerAngles.z;
        // Turns only around y toward the destination for the Move call below, keeping the current
        // x and z tilt.
        Transform.LookAt(destination);
        Transform.eulerAngles = new Vector3(eulerX, Transform.eulerAngles.y, eulerZ);

        // Within 0.02 it snaps onto the destination and stops. Within 0.5 it pushes at 0.2,
        // otherwise at 0.5.
        if (Vector3.Distance(Transform.position, destination) < .02f)
        {
            gameObject.transform.position = destination;
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            atDestination = true;
        }
        else if (Vector3.Distance(Transform.position, destination) < .5f)
        {
            Move(.2f);
        }
        else
        {
            Move(.5f);
        }

        // After moving, the facing is reset to 90 for home or 270 for away, whatever direction it
        // walked.
        Transform.eulerAngles = new Vector3(eulerX, IsHomeTeam ? 90 : 270, eulerZ);
        lastPosition = transform.position;
    }

    /// <summary>
    /// Does nothing unless the game is Playing and unpaused. The debug fields are still refreshed
    /// first.
    /// </summary>
    public override void Update()
    {
        DebugDifficulty = GameGlobal.ActiveGame.GoalieLevel;
        DebugAnimationState = SpriteScript.AnimationState;

        if (GameGlobal.SceneScript.Paused || GameGlobal.SceneScript.GameState != SceneScript.GameStates.Playing)
        {
            return;
        }

        base.Update();

        ConcentrationClock.Update(Time.deltaTime);

        // Once the clock reports more than one tick, concentration relaxes by one step toward the
        // base and the clock restarts.
        if (ConcentrationClock.Ticks > 1)
        {
            DynamicConcentrationLevel += 1;

            if (DynamicConcentrationLevel > (int)BaseConcentrationLevel)
            {
                DynamicConcentrationLevel = (int)BaseConcentrationLevel;
            }

            ConcentrationClock.Reset();
        }

        if (HasBall)
        {
            // Hit points are refilled every frame while holding the ball.
            hitPoints = MaxHitPoints;

            holdTimer -= Time.deltaTime;

            float closestPlayerDistance = 999;
            Player closestPlayer = null;
            float distance = 999;

            // Finds the nearest opponent. With no opponents the distance stays 999, so the chase
            // branch is skipped.
            foreach (Player player in SceneSelectorScript.GetTeam(!IsHomeTeam))
            {
                distance = Vector3.Distance(player.Position, Position);
                if (distance < closestPlayerDistance)
                {
                    closestPlayerDistance = distance;
                    closestPlayer = player;
                }
            }

            // An opponent closer than 1 unit is chased, but only if a ray toward them hits an
            // opponent-tagged object first.
            if (closestPlayerDistance < 1)
            {
                RaycastHit hitInfo;
                if (Physics.Raycast(transform.position, closestPlayer.transform.position - transform.position, out hitInfo, 1000))
                {
                    if (hitInfo.transform.tag == "Player" + (IsHomeTeam ? "Away" : "Home") || (SceneSelectorScript.IsFrienemies() && hitInfo.transform.tag.StartsWith("Player")))
                    {
                        Destination = closestPlayer.Position;
                    }
                }
            }
            else
            {
                // Otherwise the goalie sways on z between -1 and 1 along the goal center's x, one
                // cycle every 2π seconds.
                float desiredHomeAwayPosition = Mathf.Sin(Time.time);
                Destination = new Vector3(centerPoint.x, transform.position.y, desiredHomeAwayPosition); // Z
            }

            if (holdTimer <= 0)
            {

                Player targetPlayer;

                TargetPrediction.Coord passLocation = FindPassToTarget(IsHomeTeam, out targetPlayer);

                if (passLocation != null)
                {
                    Vector3 target = new Vector3(passLocation.x, gameObject.transform.position.y, passLocation.z);

                    transform.LookAt(target);

                    passBall(target);

                    holdTimer = HOLD_TIME;
                }
            }
        }
        else
        {
            // Without the ball, only ball 0 is tracked.
            Ball ball = GameGlobal.SceneScript.GetBall(0);
            if (ball != null)
            {
                lastBallPostions.Add(new Vector3(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z));

                // The history gains one sample per frame and sheds only the oldest one per frame
                // once it exceeds max(DynamicConcentrationLevel, 1).
                if (lastBallPostions.Count > Mathf.Max(DynamicConcentrationLevel, 1))
                {
                    lastBallPostions.RemoveAt(0);
                }

                // Distance is measured to the oldest sample, so the goalie reacts to where the
                // ball was, not where it is.
                float distanceFromBall = Vector3.Distance(transform.position, lastBallPostions[0]);

                // With the ball owned, the goalie goes to the middle of the history when that
                // oldest sample is within 2. Otherwise it holds mostly near the goal center.
                if (ball.OwnerId.HasValue)
                {
                    if (distanceFromBall < 2)
                    {
                        Destination = lastBallPostions[Mathf.Clamp(lastBallPostions.Count / 2, 0, lastBallPostions.Count - 1)];
                    }
                    else
                    {
                        setDestinationCenterLine(lastBallPostions[0]);
                    }
                }
                else
                {
                    // For a loose ball it chases sample min(level/2, count-1) plus one fixed step
                    // of ball velocity. With a full history of N samples that sample trails the
                    // newest by about N/2 frames: 39 gives 19 frames and 22 gives 10.
                    Destination = lastBallPostions[Mathf.Min((DynamicConcentrationLevel / 2), lastBallPostions.Count - 1)] + ball.GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;

                    if (SpriteScript.AnimationState != CharacterSpriteScript.AnimationStates.Jump && distanceFromBall < 2)
                    {
                        // It jumps only when the ball is within 2 in both x and z of the goalie
                        // and above height 1.
                        if ((Mathf.Abs(transform.position.x - ball.transform.position.x) < 2) && (Mathf.Abs(transform.position.z - ball.transform.position.z) < 2) && (ball.Position.y > 1))
                        {
                            Jump();
                        }
                    }
                }
            }
        }
    }

    internal void SetAnimationState(CharacterSpriteScript.AnimationStates animationStates)
    {
        SpriteScript.AnimationState = animationStates;
    }
}
