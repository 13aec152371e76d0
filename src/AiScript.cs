/*
 * Simulates a gamepad for an AI-driven player. Each frame Update advances its clocks and timers,
 * picks the active command and runs a handler that sets a stick vector, sets shoot, pass or turbo
 * flags, or writes a destination on Me. Other code reads the result through GetStick, ShootButton,
 * PassButton, TurboButton and FightButton; TurboButton and FightButton clear their flag when read.
 * Commands set through AiCommand only take effect after a delay that depends on CPU level. Any
 * handler can set the imConfused status, which makes Update run the circling command until a
 * delayed command is applied, and passing is deferred to LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class AiScript : MonoBehaviour
{
    public const bool DEBUG_AI_ON = true;

    public bool DEBUG_BUTTON_A;
    public bool SupportHuman;

    /// <summary>
    /// Tables indexed by GameGlobal.ActiveGame.CpuLevel, where a higher level gives shorter times:
    /// level 0 re-evaluates every 1.7 s and waits 1.3 s before switching commands, while level 3
    /// uses 0.4 s and 0.3 s.
    /// </summary>
    List<float> aiEvalTimes = new List<float>() { 1.7f, 1.1f, 0.6f, 0.4f };
    List<float> aiCommandDelays = new List<float>() { 1.3f, 0.7f, 0.4f, 0.3f };

    private Ball targetBall;

    /// <summary>
    /// Grows by deltaTime while shootButton is held and drops back to zero once it is released;
    /// tryToScore compares it with a tenth of distanceToGoal.
    /// </summary>
    float shotButtonTimer;
    /// <summary>
    /// Fraction of shot charge, compared with Me.GetShotChargePercent, at which tryToScore releases
    /// the shot; Update sets it on the same frame, just before calling tryToScore.
    /// </summary>
    float chargeShotThreshhold;
    /// <summary>
    /// Only ever grows, and serves as the angle source for the circling stick.
    /// </summary>
    float genericTimer;

    Vector2 stick;
    bool shootButton;
    bool passButton;
    bool turboButton;
    bool callPassToTarget;

    /// <summary>
    /// ballPickerClock limits how often the closest ball is picked again, moveClock throttles
    /// writes to Me.Destination, and shootClock is reset when a shot is released; stickToPoint
    /// leaves the stick alone while shootClock is below 1 tick.
    /// </summary>
    Clock ballPickerClock = new Clock();
    Clock moveClock = new Clock();
    Clock shootClock = new Clock();

    /// <summary>
    /// With SupportHuman set, the CPU level is ignored and the second-to-last entry is used, which
    /// is 0.6 s evaluation and 0.4 s command delay with the four-entry tables above.
    /// </summary>
    public float aiEvaluationTime { get { return SupportHuman ? aiEvalTimes[aiEvalTimes.Count - 2] : aiEvalTimes[GameGlobal.ActiveGame.CpuLevel]; } }
    public float aiCommandDelay { get { return SupportHuman ? aiCommandDelays[aiCommandDelays.Count - 2] : aiCommandDelays[GameGlobal.ActiveGame.CpuLevel]; } }

    public enum AiCommands
    {
        dontDoNuthin, goInCirclesLikeAnAsshole, goToPosition, getBall, attack, positionToScore, tryToScore, chargeShotScore,
        positionToProtectGoal, protectGoal, tryToDunk,
        guardBetween, passTo, protectCharacter
    }
    AiCommands aiCommand;
    AiCommands nextAiCommand;
    float nextAiCommandTimer;

    float buttonTimer;

    public AiCommands AiCommand
    {
        get { return aiCommand; }
        set
        {
            // The setter only queues the value, and starts the countdown only if none is running.
            // Setting it again during a pending delay replaces the queued command without
            // restarting the timer, so the last value wins when Update's countdown expires.
            nextAiCommand = value;
            if (nextAiCommandTimer <= 0) { nextAiCommandTimer = aiCommandDelay; }
        }
    }

    float evaluationTimer;

    public enum AiStatuses { normal, shotBlocked, chargingShot, badAttackPosition, imConfused }
    public AiStatuses aiStatus;

    public AiStatuses AiStatus { get { return aiStatus; } }

    public AiCommands DebugAiCommand;
    /// <summary>
    /// Starts at MaxValue, so tryToScore treats the goal as out of range until Update's first
    /// evaluation frame measures it.
    /// </summary>
    float distanceToGoal = float.MaxValue;
    public int DebugMoveClock;

    [SerializeField]
    public Player Me;
    
    [SerializeField]
    public TeamManager TeamManager;

    [SerializeField]
    public AiMasterControl MasterControlScript;

    [SerializeField]
    public Player PassToPlayer;
    
    [SerializeField]
    public Character AttackCharacter;

    [SerializeField]
    public Character ProtectCharacter;

    [SerializeField]
    public Player EnemyBallCarrier;

    Vector3 shotPoint = Vector3.zero;

    Vector3 goalPos1 = Vector3.zero;
    Vector3 goalPos2 = Vector3.zero;

    public Vector3 DebugDestination = Vector3.zero;

    private bool endRoundState;

    internal void SetEndRoundState()
    {
        endRoundState = true;
    }

    public bool ShootButton { get { return shootButton; } }
    public bool PassButton { get { return passButton; } }
    /// <summary>
    /// Acts as a one-shot button: the first read after it is set returns true and clears it. Update
    /// also clears it every frame before the handlers run.
    /// </summary>
    public bool TurboButton { get { if (turboButton) { turboButton = false; return true; } return false; } }

    public bool FightButton
    {
        get
        {
            // Pressing consumes shootButton and then blocks further presses for 0.2 s through
            // buttonTimer, which Update counts down.
            if (buttonTimer > 0) { return false; }

            if (shootButton)
            {
                shootButton = false;
                buttonTimer = 0.2f;
                return true;
            }
            return false;
        }
    }

    float stickToPoint(PlayObject target)
    {
        // A null target leaves the stick unchanged and returns 0.
        if (target != null)
        {
            return stickToPoint(target.transform.position);
        }
        return 0;
    }

    /// <summary>
    /// Points the stick along the XZ plane from this transform toward point and returns the
    /// distance. Distance includes height, so the stick is shorter than 1 when heights differ. For
    /// example, with equal heights and offset (3, 4) the distance is 5 and the stick is (0.6, 0.8).
    /// It returns 0 without touching the stick while shootClock is below 1 tick or when already on
    /// the point.
    /// </summary>
    float stickToPoint(Vector3 point)
    {

        Me.PATH_DEBUG += " shootclock: " + shootClock.Ticks;
        if (shootClock.Ticks < 1) { return 0; }

        float distance = Vector3.Distance(transform.position, point);

        float xDistance = point.x - transform.position.x;
        float zDistance = point.z - transform.position.z;

        Me.PATH_DEBUG += " distance: " + distance;

        if (distance == 0)
        {
            return 0;
        }

        float oneOverDistance = 1 / distance;

        if (float.IsNaN(oneOverDistance)) { Debug.LogError("delicious naan1 " + distance + " " + oneOverDistance + " " + xDistance + "," + zDistance); }

        stick = new Vector2(xDistance * oneOverDistance, zDistance * oneOverDistance);

        Me.PATH_DEBUG += string.Format(" stick set to {0} * {2}, {1}, {2} = {3} ", xDistance, zDistance, oneOverDistance, stick);

        if (float.IsNaN(stick.x) || float.IsNaN(stick.y)) { Debug.LogError("delicious naan2 " + distance + " " + oneOverDistance + " " + xDistance + "," + zDistance); }

        return distance;
    }

    /// <summary>
    /// Returns true when the ray toward aimAt hits nothing within range, or first hits an object
    /// tagged Player, PlayerHome or PlayerAway. tryToScore treats true as an unusable target, so a
    /// target counts as visible only when the first hit is some other object.
    /// </summary>
    bool checkRayForGoal(Vector3 aimAt, int range, int layerMask)
    {
        RaycastHit hit = new RaycastHit();
        return (Physics.Raycast(transform.position, aimAt - transform.position, out hit, range, layerMask) == false
            || hit.transform.tag == "Player" || hit.transform.tag == "PlayerHome" || hit.transform.tag == "PlayerAway");
    }

    /// <summary>
    /// Inside the attack box depth, it aims at the target and presses shoot, but only if shoot is
    /// not already held. Beyond twice that depth it uses turbo and chases through Destination,
    /// throttled by moveClock. In between it changes nothing: with AttackBoxSize.z 1.5 it strikes
    /// at 1.5 or less, chases beyond 3, and holds between the two.
    /// </summary>
    void attackTarget()
    {
        if (Me == null) { return; }

        if (AttackCharacter == null)
        {
            aiStatus = AiStatuses.imConfused;
            return;
        }

        float distance = Vector3.Distance(Me.Position, AttackCharacter.Position);

        if (distance <= Me.AttackBoxSize.z)
        {
            if (shootButton == false)
            {
                stickToPoint(AttackCharacter);
                shootButton = true;
            }
        }
        else if (distance > Me.AttackBoxSize.z * 2)
        {
            turboButton = true;

            if (moveClock.Ticks > 0)
            {
                moveClock.Reset();
                Me.Destination = AttackCharacter.Position;
            }
        }

    }

    /// <summary>
    /// Runs from LateUpdate when the passTo command flagged it. It aims at PassToPlayer and toggles
    /// passButton: the button is released once it is held and Me.PassToPlayer is set, and pressed
    /// otherwise.
    /// </summary>
    void passToTarget()
    {
        if (Me == null) { return; }

        if (PassToPlayer == null) { return; }

        stickToPoint(PassToPlayer);

        if (passButton && Me.PassToPlayer != null)
        {
            passButton = false;
        }
        else
        {
            passButton = true;
        }
    }

    void getBall()
    {
        // With a single ball it is always the target, so no picking or clock is needed.
        if (GameGlobal.SceneScript.Balls.Count == 1)
        {
            targetBall = GameGlobal.SceneScript.GetBall(0);
        }
        else
        {
            ballPickerClock.Update(Time.deltaTime);

            // Picks again when there is no target, when the target was taken, or when
            // ballPickerClock passes 1 tick, choosing the closest ball that has no owner and a
            // GoalType of Undefined.
            if (targetBall == null || targetBall.HasOwner || ballPickerClock.Ticks > 1)
            {
                ballPickerClock.Reset();

                float closestBallDistance = float.MaxValue;
                float currentDistance;

                foreach (Ball ball in GameGlobal.SceneScript.Balls)
                {
                    if (ball.HasOwner || ball.GoalType != GoalAreaScript.GoalTypes.Undefined) { continue; }

                    currentDistance = Vector3.Distance(Me.transform.position, ball.transform.position);

                    if (currentDistance < closestBallDistance)
                    {
                        foreach (Player p in CharacterManager.AllPlayers)
                        {
                            if (p.Ball != null && p.Ball.Id == ball.Id) { continue; }
                        }

                        targetBall = ball;
                        closestBallDistance = currentDistance;
                    }
                }
            }
        }

        // Any unusable target sets the confused status and drops the target, so the next call
        // picks afresh.
        if (targetBall == null)
        {
            aiStatus = AiStatuses.imConfused;
            return;
        }

        if (targetBall.HasOwner)
        {
            aiStatus = AiStatuses.imConfused;
            targetBall = null;
            return;
        }

        if (targetBall.GoalType != GoalAreaScript.GoalTypes.Undefined)
        {
            aiStatus = AiStatuses.imConfused;
            targetBall = null;
            return;
        }


        // Releases buttons so that walking to the ball does not keep shooting or passing from an
        // earlier command.
        passButton = false;
        shootButton = false;

        DebugMoveClock = moveClock.Ticks;
        // Destination is refreshed only when moveClock passes 1 tick, so a rolling ball is
        // followed at that rate.
        if (moveClock.Ticks > 1)
        {
            moveClock.Reset();
            Me.Destination = targetBall.transform.position;
        }
    }

    void tryToDunk()
    {
        // Presses shoot when a dunk is possible, and otherwise heads for the opponent's hoop.
        if (Me.CanDunk)
        {
            shootButton = true;
        }
        else
        {
            Me.Destination = Me.TeamManager.TheirHoopPosition;
        }
    }


    void tryToScore()
    {
        // Without the ball it aims toward the world origin and becomes confused. The status check
        // makes this happen once rather than every frame.
        if (Me.HasBall == false && aiStatus != AiStatuses.imConfused)
        {
            stickToPoint(Vector3.zero);
            
            aiStatus = AiStatuses.imConfused;
            return;
        }


        passButton = false;

        // Release step: once shoot is held and the charge reaches the threshold, it aims at
        // shotPoint, resets shootClock so stickToPoint freezes the aim, and lets go.
        if (shootButton && Me.GetShotChargePercent() >= chargeShotThreshhold)
        {
            stickToPoint(shotPoint);
            shootClock.Reset();
            shootButton = false;
            return;
        }

        Vector3 myPosition = new Vector3(Mathf.Abs(Me.Position.x), 0, Me.Position.z);

        int shotRange = 5;
        bool shotBlocked = true;

        switch (Me.Type)
        {
            case Player.PlayerTypes.Basketman:
                // Basketman and Batsman count as blocked only when farther than shotRange, which
                // skips the raycasts below. Other types start blocked and only become unblocked
                // through a visible target. For example, a Basketman 4 units away shoots straight
                // at the hoop, while other types at 4 units must find a clear target first.
                shotBlocked = shotRange < this.distanceToGoal;

                shotPoint = Me.TeamManager.TheirHoopPosition;
                break;
            case Player.PlayerTypes.Batsman:
                shotBlocked = shotRange < this.distanceToGoal;

                shotPoint = Me.TeamManager.TheirFieldGoalPosition;
                // A Batsman past the goal's hoop point on x (greater for home, smaller for away)
                // reports shotBlocked without pressing shoot.
                if (Me.IsHomeTeam ? Me.Position.x > TeamManager.TheirGoalScript.HoopPoint.x : Me.Position.x < TeamManager.TheirGoalScript.HoopPoint.x)
                {
                    aiStatus = AiStatuses.shotBlocked;
                    return;
                }
                break;
        }

        if (shotRange >= this.distanceToGoal && shotBlocked)
        {
            // Inverting the mask lets the rays pass through the Goalie Box layer.
            int layerMask = 1 << LayerMask.NameToLayer("Goalie Box");
            layerMask = ~layerMask;

            // Each target is tested with three rays: offset by +0.274 and -0.274 in z, and at its
            // centre. The first target whose three rays all count as visible becomes shotPoint.
            foreach (Vector3 aimAt in TeamManager.TheirGoalScript.AiShotTargets)
            {
                bool canSeeGoalTarget = true;

                float sillyDistance = 0.274f;

                Vector3 aimAt2 = new Vector3(aimAt.x, aimAt.y, aimAt.z + sillyDistance);
                if (checkRayForGoal(aimAt2, shotRange, layerMask))
                {
                    Debug.DrawLine(transform.position, aimAt2, Color.red, 0.1f);
                    canSeeGoalTarget = false;
                }
                else
                {
                    Debug.DrawLine(transform.position, aimAt2, Color.blue, 0.1f);
                }

                aimAt2 = new Vector3(aimAt.x, aimAt.y, aimAt.z - sillyDistance);
                if (checkRayForGoal(aimAt2, shotRange, layerMask))
                {
                    Debug.DrawLine(transform.position, aimAt2, Color.red, 0.1f);
                    canSeeGoalTarget = false;
                }
                else
                {
                    Debug.DrawLine(transform.position, aimAt2, Color.blue, 0.1f);
                }

                aimAt2 = new Vector3(aimAt.x, aimAt.y, aimAt.z);
                if (checkRayForGoal(aimAt2, shotRange, layerMask))
                {
                    Debug.DrawLine(transform.position, aimAt2, Color.red, 0.1f);
                    canSeeGoalTarget = false;
                }
                else
                {
                    Debug.DrawLine(transform.position, aimAt2, Color.blue, 0.1f);
                }

                if (canSeeGoalTarget)
                {
                    shotBlocked = false;
                    
                    shotPoint = aimAt;
                    break;
                }
            }
        }

        if (shotBlocked == true)
        {
            aiStatus = AiStatuses.shotBlocked;
            return;
        }

        if (Me.ShootButtonTemporarilyDisabled)
        {
            shootButton = false;
            return;
        }

        shootButton = true;

        // While the status is chargingShot, Update sets the threshold to full charge. The status
        // becomes normal once shoot has been held longer than a tenth of distanceToGoal in
        // seconds, which is 0.4 s at 4 units away; Hockeyman and Rollergirl are always normal.
        if (Me.Type == Player.PlayerTypes.Hockeyman || Me.Type == Player.PlayerTypes.Rollergirl || shotButtonTimer > (this.distanceToGoal * 0.1f))
        {
            aiStatus = AiStatuses.normal;
        }
        else
        {
            aiStatus = AiStatuses.chargingShot;
        }


    }

    /// <summary>
    /// Does nothing until moveClock reaches 1 tick. The away team goes to goalPos1 and the home
    /// team to goalPos2, and a Batsman is shifted 2 units on x.
    /// </summary>
    void positionToScore()
    {
        if (moveClock.Ticks < 1) { return; }

        passButton = false;
        shootButton = false;

        Vector3 scorePoint = Vector3.zero;

        if (Me.IsHomeTeam == false)
        {
            scorePoint = goalPos1;
            turboButton = true;

            if (Me.Type == Player.PlayerTypes.Batsman) { scorePoint = new Vector3(scorePoint.x + 2, scorePoint.y, scorePoint.z); }
        }
        else
        {
            scorePoint = goalPos2;
            turboButton = true;

            if (Me.Type == Player.PlayerTypes.Batsman) { scorePoint = new Vector3(scorePoint.x - 2, scorePoint.y, scorePoint.z); }
        }

        if (moveClock.Ticks > 0)
        {
            Me.Destination = scorePoint;
            moveClock.Reset();
        }

        aiStatus = AiStatuses.normal;
    }



    void positionToProtectGoal()
    {
        // On each moveClock tick it picks the near or far score point of its own goal at random.
        if (moveClock.Ticks > 0)
        {
            moveClock.Reset();
            if (RandomUtility.Bool)
                Me.Destination = TeamManager.MyGoalScript.ScorePointNear;
            else
                Me.Destination = TeamManager.MyGoalScript.ScorePointFar;
        }
    }

    // Use this for initialization
    public void Init()
    {
        // Must run after Me and TeamManager are assigned and before positionToScore uses these.
        // Both points sit about 3 units in front of the opponent's goal on x, with the sign
        // flipped per team. For a home player with the goal at x 10, they are (7, 0, 0.54) and
        // (7.06, 0, -0.6).
        goalPos1 = new Vector3(TeamManager.TheirGoal.transform.position.x - 3f * (Me.IsHomeTeam ? 1 : -1), 0, 0.54f);
        goalPos2 = new Vector3(TeamManager.TheirGoal.transform.position.x - 3 * 0.98f * (Me.IsHomeTeam ? 1 : -1), 0, -0.6f);
    }

    /// <summary>
    /// Skips the command delay, but a command still queued through AiCommand replaces this one when
    /// its timer expires.
    /// </summary>
    public void SetAttackCharacter(Character character)
    {
        aiCommand = AiCommands.attack;
        AttackCharacter = character;
    }

	// Update is called once per frame
	void Update ()
    {
        // Once SetEndRoundState runs, nothing in this class clears it, so the AI stays idle from
        // then on.
        if (GameGlobal.SceneScript.Paused || Me == null || Me.IsAi == false || endRoundState) { return; }

        moveClock.Update(Time.deltaTime);
        shootClock.Update(Time.deltaTime);

        buttonTimer -= Time.deltaTime;
        genericTimer += Time.deltaTime;

        if (shootButton)
        {
            shotButtonTimer += Time.deltaTime;
        }
        else
        {
            shotButtonTimer = 0;
        }

        // The flag is true for one frame per aiEvaluationTime. distanceToGoal is refreshed on that
        // frame, and guardBetween acts only then.
        bool evaluationTime = false;
        if (evaluationTimer < aiEvaluationTime)
        {
            evaluationTimer += Time.deltaTime;
        }
        else
        {
            evaluationTimer = 0;
            evaluationTime = true;

            distanceToGoal = Vector3.Distance(TeamManager.TheirGoalScript.CenterPoint, transform.position);
        }

        if (nextAiCommandTimer > 0)
        {
            nextAiCommandTimer -= Time.deltaTime;
            // Applying the queued command also resets the status to normal, which is the only way
            // a confused state ends here.
            if (nextAiCommandTimer <= 0)
            {
                aiCommand = nextAiCommand;
                aiStatus = AiStatuses.normal;
            }
        }

        if (Me.HasBall) { targetBall = null; }

        AiCommands command = AiCommand;
        // Being confused overrides what runs this frame, but leaves the stored command in place
        // for when the status clears.
        if (aiStatus == AiStatuses.imConfused) { command = AiCommands.goInCirclesLikeAnAsshole; }

        DebugAiCommand = command;
        turboButton = false;

        // While mid-shot under any other command, it only keeps aiming at shotPoint and skips the
        // handlers and the pathfinding step.
        if (Me.IsShooting && command != AiCommands.tryToScore)
        {
            shootButton = false;
            stickToPoint(shotPoint);
            return;
        }

        switch (command)
        {
            case AiCommands.goToPosition:
                stickToPoint(Me.HomePosition);
                break;

            case AiCommands.attack:
                passButton = false;
                attackTarget();
                break;

            case AiCommands.getBall:
                getBall();
                break;

            case AiCommands.tryToScore:
                // This early return also skips the pathfinding call at the end.
                if (Me.HasBall == false) { return; }
                if (aiStatus == AiStatuses.chargingShot)
                {
                    chargeShotThreshhold = 1f;
                }
                else
                {
                    // The -1 value marks "not fixed yet". A Batsman with a ball heavier than 0.5
                    // gets a fixed 0.9. Otherwise the threshold is k times the distance to
                    // shotPoint, capped at 1: a Soccerman with a light ball 3 units away needs
                    // 0.6, and at 6 units the value 1.2 clamps to 1.
                    chargeShotThreshhold = -1;

                    float k = 0.25f;
                    switch (Me.Type)
                    {
                        case Player.PlayerTypes.Soccerman:
                            k = 0.2f;
                            if (Me.Ball.RigidBody.mass > 0.5f) k = 0.25f;
                            break;
                        case Player.PlayerTypes.Batsman:
                            k = 0.27f;
                            if (Me.Ball.RigidBody.mass > 0.5f) chargeShotThreshhold = 0.9f;
                            break;
                    }

                    if (chargeShotThreshhold == -1) chargeShotThreshhold = Mathf.Min(1f, k * Vector3.Distance(Me.transform.position, shotPoint));
                }

                tryToScore();
                break;

            case AiCommands.chargeShotScore:
                chargeShotThreshhold = 1;
                tryToScore();
                break;

            case AiCommands.positionToScore:
                positionToScore();
                break;

            case AiCommands.tryToDunk:
                tryToDunk();
                break;

            case AiCommands.passTo:
                if (Me.HasBall == false)
                {
                    aiStatus = AiStatuses.imConfused;
                    break;
                }
                shootButton = false;
                // The pass itself happens in LateUpdate, after all Update calls this frame.
                callPassToTarget = true;
                break;

            case AiCommands.positionToProtectGoal:
                positionToProtectGoal();
                break;

            case AiCommands.protectGoal:
                // The destination lies halfway along x between the goalie, or the net centre when
                // there is no goalie, and the enemy ball carrier; without a carrier, x is the far
                // score point's. On z it lies halfway toward the far or near net edge, depending
                // on which side the point is on, plus a VectorUtility.Random(0.2f) offset.
                if (moveClock.Ticks > 0)
                {
                    moveClock.Reset();

                    float xLoc = TeamManager.MyGoalScript.ScorePointFar.x;
                    float zLoc = 0;

                    Vector3 point = TeamManager.MyGoalie != null ? TeamManager.MyGoalie.Position : TeamManager.MyGoalScript.NetGoalCenterPoint;

                    if (EnemyBallCarrier != null)
                    {

                        xLoc = (point.x + EnemyBallCarrier.Position.x) * 0.5f;
                    }

                    if (point.z > 0)
                    {
                        zLoc = (point.z + TeamManager.MyGoalScript.NetGoalFar.z) * 0.5f;
                    }
                    else
                    {
                        zLoc = (point.z + TeamManager.MyGoalScript.NetGoalNear.z) * 0.5f;

                    }

                    Me.Destination = new Vector3(xLoc, 0, zLoc) + VectorUtility.Random(0.2f);
                }
                break;

            case AiCommands.goInCirclesLikeAnAsshole:
                passButton = false;
                shootButton = false;

                // The stick turns at 5 radians per second of genericTimer, but only once
                // shootClock passes 1 tick.
                if (shootClock.Ticks > 1)
                {
                    float angle = genericTimer * 5;
                    stick = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                }
                break;

            case AiCommands.guardBetween:
                if (evaluationTime)
                {
                    // Aims at the average of the teammates' positions and its own hoop, taken at
                    // its own height. With two teammates the sum of three points is divided by 3.
                    Vector3 pos = Vector3.zero;
                    int count = 0;

                    foreach (Player player in TeamManager.Team)
                    {
                        if (Me != player)
                        {
                            count++;
                            pos = pos + player.transform.position;
                        }
                    }

                    count++;
                    pos = pos + new Vector3(TeamManager.MyHoopPosition.x, Me.transform.position.y, TeamManager.MyHoopPosition.z);

                    stickToPoint(pos / count);
                }
                break;

            case AiCommands.protectCharacter:
                if (ProtectCharacter != null)
                {
                    // The target sits one unit from the protected character, toward this player's
                    // own side on x and toward the centre line on z.
                    stickToPoint(new Vector3(ProtectCharacter.transform.position.x + (Me.IsHomeTeam ? -1 : 1), ProtectCharacter.transform.position.y, ProtectCharacter.transform.position.z + (ProtectCharacter.transform.position.z > 0 ? -1 : 1)));
                }
                else
                {
                    Debug.LogWarning("ProtectCharacter is null");
                    aiStatus = AiStatuses.imConfused;
                }
                break;

            default:
                // Of the current enum values, only dontDoNuthin reaches this branch.
                if (shootClock.Ticks > 0)
                {
                    stick = Vector2.zero;
                }
                break;
        }

        // Whenever a destination is set and the scene is not auto-moving,
        // Me.SetAiStickForPathfinding runs after the handler.
        if(Me.Destination != null && GameGlobal.SceneScript.AutoMove == false)
        {
            Me.SetAiStickForPathfinding();
        }
	}

    /// <summary>
    /// LateUpdate performs the deferred pass, then fills the debug fields, using -9999 on each axis
    /// when there is no destination.
    /// </summary>
    void LateUpdate()
    {
        if (Me == null) { return; }
        if (callPassToTarget == true)
        {
            callPassToTarget = false;
            passToTarget();
        }

        DEBUG_BUTTON_A = shootButton || FightButton;
        DebugDestination = Me.Destination == null ? new Vector3(-9999, -9999, -9999) : (Vector3)Me.Destination;
    }

    public Vector2 GetStick()
    {
        // Stick magnitudes inside 0.3 are filtered by VectorUtility.DeadZone before being handed
        // out.
        return VectorUtility.DeadZone(stick, 0.3f);
    }

    public void ResetStick()
    {
        // The stick is cleared only once shootClock has passed 0 ticks.
        if (shootClock.Ticks > 0) { stick = Vector3.zero; }
    }

    public void StickToPoint(Vector3 point)
    {
        Me.PATH_DEBUG += " is shooting?" + Me.IsShooting;

        // External aiming is ignored while Me is shooting, so the shot direction stays fixed.
        if (Me.IsShooting == false)
        {
            stickToPoint(point);
        }
    }

    public void ResetButtons()
    {
        shootButton = false;
        turboButton = false;
        passButton = false;
    }

    void Start () {}
}
