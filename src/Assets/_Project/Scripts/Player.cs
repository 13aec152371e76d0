/*
 * Drives one controllable athlete. Each frame, Update runs the timers, boosts, stamina and
 * hit-point regeneration, and works out which field region the player is in. During play it also
 * runs handleControls, which turns human Rewired input or AI flags into fighting, shooting,
 * passing, turbo, aim and a move value, and checkForHittings, which resolves attack-collider
 * contacts. FixedUpdate feeds that move value to Move, which applies force in pulses timed by a
 * clock. Sport subclasses, attached by the static Create factory, override the virtual tuning
 * properties. init must run before most members, since it wires the sprite script, animation
 * manager, AI script, sounds, path points and the metric registered with Metrics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;

public abstract class Player : Character
{
    public const float TURBO_DECAY_AMOUNT = 5f;
    /// <summary>
    /// Fraction of TurboBoostAmount above which turbo grants protection and spawns fire particles;
    /// with the default amount of 2.5 the threshold is 0.875.
    /// </summary>
    public const float TURBO_EFFECT_PERCENT = 0.35f;
    /// <summary>
    /// Fraction of TurboBoostAmount above which a TurboKOing player keeps its trail; once turbo
    /// decays below it (1.625 with the default 2.5), Update clears TurboKOing.
    /// </summary>
    public const float TURBO_KO_PERCENT = 0.65f;

    /// <summary>
    /// Field-region flags recomputed every Update from the player's position against the mirrored
    /// path points; read through the matching public properties.
    /// </summary>
    private bool playerMidfield = false;
    private bool playerLeft = false;
    private bool playerRight = false;
    private bool playerAbove = false;
    private bool playerBelow = false;

    /// <summary>
    /// Created in init; CurrentAction, AnimationState and SetAnimationState all go through it, so
    /// they cannot be used before init.
    /// </summary>
    AnimationActionManager animationActionManager;
    /// <summary>
    /// Move only applies force on frames where this clock has ticked, then resets it with an
    /// interval clamped between FastestMovementTimeUntilTick and SlowestMovementTimeUntilTick.
    /// </summary>
    Clock moveClock;//how long the tiny pause between pushes is
    /// <summary>
    /// Drives the two-phase colour flash while IsProtected; init sets its interval to 0.08 s.
    /// </summary>
    Clock colorClock = new Clock();

    /// <summary>
    /// IsIdle turns true once idleTimer, advanced every Update and zeroed by ResetIdleTimer on any
    /// input, reaches this value.
    /// </summary>
    public const float IDLE_TIMEOUT = 300.0f; // in seconds, so 5 minutes

    /// <summary>
    /// Default returned by all three SlamBallPosition properties unless a subclass overrides them.
    /// </summary>
    private Vector2 slamBallForPlayer = new Vector2(0f, 0f);

    /// <summary>
    /// Per-player statistics; init names it, tags the team and registers it with Metrics, and
    /// gameplay methods increment its counters.
    /// </summary>
    private Metrics.PlayerMetric metric = new Metrics.PlayerMetric();

    /// <summary>
    /// Dead zone used for MoveDirection and for the move vector derived from the aim stick in
    /// handleControls.
    /// </summary>
    public const float MIN_DEADZONE = 0.3f;
    private const float TEMP_BUTTON_DISABLE_TIME = 0.6f;
    /// <summary>
    /// Used as the cooldown for the shoot and pass disable timers after a shot, a steal or a dunk
    /// attempt.
    /// </summary>
    private const float REPEATED_ATTACK_RESET_TIME = 0.6f;
    /// <summary>
    /// Jump sets jumpTimer to this value, and Update counts it down during play.
    /// </summary>
    private const float JUMP_RESET_TIME = 0.6f;
    /// <summary>
    /// JustSwapped starts swapTimer at this value, and SwapIcon stays true while it is positive.
    /// </summary>
    private const float SWAP_TIME = 0.4f;

    /// <summary>
    /// Input strength in the range 0..1, computed by setMoveAndAngle and consumed by Move from
    /// FixedUpdate.
    /// </summary>
    private float move;
    /// <summary>
    /// Phase accumulator for the Anthem aim spin in Update; it is never reset.
    /// </summary>
    private float genericTimer;
    private float jumpTimer;
    private float idleTimer;
    /// <summary>
    /// Accumulates time and restores one hit point each time it passes 5 seconds.
    /// </summary>
    private float hpTimer;
    /// <summary>
    /// Time since the last charge particle; generateChargicles zeroes it on each spawn.
    /// </summary>
    private float chargeParticleTimer;
    /// <summary>
    /// Tracks attack readiness, cooldowns and the animation reset; reset from AttackTime and
    /// AttackAnimationTime in init and ResetForPlay.
    /// </summary>
    private AttackInfo attackInfo = new AttackInfo();
    private PlayerSpriteScript playerSpriteScript;
    private AiScript aiScript;

    /// <summary>
    /// Set by OnTriggerEnter only on the player's attacking half and cleared on exit; CanDunk also
    /// needs inDunkZoneTime to be positive.
    /// </summary>
    private bool inDunkZone = false;
    /// <summary>
    /// OnTriggerStay refreshes this to 1 while inside a DunkZone, and Update decays it at 10 per
    /// second, so CanDunk lapses about 0.1 s after stay events stop.
    /// </summary>
    public float inDunkZoneTime = 0f;

    /// <summary>
    /// moveDirection is the body's travel input, while aimDirection is where the stick points. The
    /// stick only becomes moveDirection when the player is not charging or passing.
    /// </summary>
    Vector2 moveDirection = Vector2.zero;
    Vector2 aimDirection = Vector2.zero;
    /// <summary>
    /// Seconds the shoot button has been held with the ball, capped at ChargeShotTime. Any positive
    /// value means the player is winding up a shot.
    /// </summary>
    protected float shotCharge;
    /// <summary>
    /// Ensures the charge sound plays once per full charge; cleared whenever the charge is released
    /// or cancelled.
    /// </summary>
    private bool shotChargePlayed;
    private float temporarilyDisableShootButtonTimer;
    private float temporarilyDisablePassButtonTimer;
    /// <summary>
    /// Set on every SetBall call and after a steal; it blocks shoot and pass until both buttons are
    /// released or the ball is lost, so a button already held at pickup does not fire at once.
    /// </summary>
    public bool justPickedUpBall = false;
    private User user;
    /// <summary>
    /// Predicted catch point from FindPassToTarget. PassBall aims its force here, while PassTo is
    /// only used to turn the body.
    /// </summary>
    private Vector3 passToTarget = Vector3.zero;
    protected Vector3 ballHandlingRotation = Vector3.zero;
    
    /// <summary>
    /// Inspector mirrors refreshed by Update and Move; gameplay never reads them.
    /// </summary>
    public float DebugMovementClockTimePassed = 0f;
    public float DebugMovementClockTurnover = 0f;
    public Vector2 DebugAimDirection = Vector2.zero;
    public Vector2 DebugMoveDirection = Vector2.zero;
    public Vector3 DebugVelocity = Vector3.zero;
    public float DebugPlayerX = 0f;
    public float DebugPlayerY = 0f;
    public float DebugSpeed = 0f;
    public float DebugVelocityFwdAngle = 0f;
    public int PlayerAssists = 0;
    // APATH VARS   
    public Vector3 A1PathPoint = Vector3.zero;
    /// <summary>
    /// Copied in init from the opposing goal's child transforms with x made non-negative and y
    /// zeroed, so one set of values describes both sides of the field.
    /// </summary>
    public Vector3 A2PathPoint = Vector3.zero;
    //BPATH VARS
    public Vector3 B1PathPoint = Vector3.zero;
    public Vector3 B2PathPoint = Vector3.zero;
    //CPATH VARS
    public Vector3 C1PathPoint = Vector3.zero;
    public Vector3 C2PathPoint = Vector3.zero;

    /// <summary>
    /// Limits afterimage trail particles to one every 0.06 s.
    /// </summary>
    private Clock trailClock = new Clock() { TimeUntilTick = 0.06f };
    /// <summary>
    /// Set to TurboBoostAmount by Turbo and decayed exponentially in Update; while positive it
    /// replaces dashBoost in Move's force and speed cap.
    /// </summary>
    private float turboBoost;
    /// <summary>
    /// Grows by 50 per second. Each time it reaches 1, one stamina point is added and it restarts
    /// at 0. At most one point is added per frame and the remainder is dropped: at 60 fps that
    /// takes two frames per point, about 30 points per second.
    /// </summary>
    private float turboRechargeDelay;
    /// <summary>
    /// Ranges from 0 to StaminaRechargeTime. Turbo needs it full and empties it, and each fight
    /// costs a share of it when fighting uses stamina.
    /// </summary>
    private float stamina;
    /// <summary>
    /// Speed boost after a steal, only non-zero for SpecialDashOnSteal types; it decays
    /// exponentially in Update.
    /// </summary>
    private float dashBoost;
    /// <summary>
    /// Set to FightPlayerBoost when an attack starts and decays by 10 per second; it adds to force
    /// and the speed cap in Move.
    /// </summary>
    private float attackBoost;
    /// <summary>
    /// Cleared at the start of every handleControls and set while charging a shot or holding a pass
    /// with a target; IsAiming also requires the ball.
    /// </summary>
    private bool isAiming;

    /// <summary>
    /// Team colours written to the sprite renderers each Update and swapped back and forth during
    /// the protection flash.
    /// </summary>
    public Color SkinTone;
    public Color HairColor;
    public Color ColorPrimary = Color.white;
    public Color ColorSecondary = Color.black;
    public Color ColorPrimaryShine = Color.white;
    public Color ColorSecondaryShine = Color.grey;
    public Vector3 HomePosition = Vector3.zero;

    /// <summary>
    /// True from a turbo by a SpecialTurboKO type until turbo decays below the TURBO_KO_PERCENT
    /// threshold.
    /// </summary>
    public bool TurboKOing = false;

    /// <summary>
    /// Prevents repeat swaps while the swap button stays held; swapTimer drives the swap icon.
    /// </summary>
    private bool justSwapped;
    private float swapTimer;

    public AnimationActionManager.Actions DebugCurrentAction;

    /// <summary>
    /// While the pass button is held, handleControls fills these with the chosen receiver. CanPass
    /// triggers the Pass animation on release, and PassBall turns toward PassTo.
    /// </summary>
    public Vector3 PassTo = Vector3.zero;
    public bool CanPass = false;
    public Player PassToPlayer = null;

    public CameraVisibilities IsOnCamera = CameraVisibilities.On;       

    public int HatTricks = 0;

    public int ColorIndexOverride = 0;               

    /// <summary>
    /// Create maps each member other than undefined and END to a subclass component; END marks the
    /// count.
    /// </summary>
    public enum PlayerTypes
    {
        undefined = -1,
        Soccerman,
        Hockeyman,
        Eggman,
        Rollergirl,
        Basketman,
        Batsman,
        END
    }

    /// <summary>
    /// Abstract and virtual members below are per-sport tuning; subclasses override them and the
    /// base logic reads them only through these names.
    /// </summary>
    public abstract PlayerTypes Type { get; }

    public abstract Vector2 QuickShotVector();
    public abstract Vector2 ChargeShotVector();
    public virtual bool AutoAim { get { return false; } }

    /// <summary>
    /// QuickShotSpin is also the torque PassBall applies to a passed ball.
    /// </summary>
    public virtual Vector3 QuickShotSpin { get { return new Vector3(0f, 0f, 0f); } }
    public virtual Vector3 ChargeShotSpin { get { return new Vector3(0f, 0f, 0f); } }
    public virtual float SlamDunkScriptJump { get { return 4.8f; } }
    public virtual float SlamX { get { return 7.2f; } }
                                 
    public virtual Vector3 SlamBallPosition { get { return slamBallForPlayer; } }
    public virtual Vector3 SlamBallPosition2 { get { return slamBallForPlayer; } }
    public virtual Vector3 SlamBallPosition3 { get { return slamBallForPlayer; } }

    public abstract float QuickShotPower { get; }
    public abstract float ChargeShotPower { get; }

    public virtual float SlamDunkButtonMax { get { return 2f; } }
    public virtual float SlamDunkButtonMin { get { return 1f; } }
    /// <summary>
    /// Also serves as the full-stamina value: stamina starts at it, is capped at it, and Turbo
    /// requires it.
    /// </summary>
    public virtual int StaminaRechargeTime { get { return 100; } }
    /// <summary>
    /// Turbo starts at this value and loses turboBoost × TurboBoostDecay per second. With the
    /// defaults 2.5 and 3.5 it falls below the 0.875 protection threshold after about 0.3 s and
    /// below the 0.06 cut-off after about 1.07 s.
    /// </summary>
    public virtual float TurboBoostAmount { get { return 2.5f; } }
    public virtual float TurboBoostDecay { get { return 3.5f; } }
    /// <summary>
    /// Dash values are zero unless SpecialDashOnSteal, so a steal gives no dash to other types.
    /// </summary>
    public virtual float DashBoostAmount { get { return SpecialDashOnSteal ? 1.3f : 0f; } }
    public virtual float DashBoostDecay { get { return SpecialDashOnSteal ? 2.2f : 0f; } }

    /// <summary>
    /// A SpecialKoAttack type always hits with 10 points; others use the base value.
    /// </summary>
    public override int AttackPoints { get { return SpecialKoAttack ? 10 : base.AttackPoints; } }
    public virtual bool WeaponizedChargeShot { get { return false; } }
    /// <summary>
    /// Steal makes the attacker take the ball. Loose instead calls TemporaryNoBall(0.75f) on the
    /// attacker itself.
    /// </summary>
    public virtual FightBallActions StealBallAction { get { return FightBallActions.Loose; } }
    public enum FightBallActions { Steal, Loose };
    public virtual bool SpecialSteal { get { return false; } }
    public virtual bool SpecialKoAttack { get { return false; } }
    public virtual bool SpecialChargeShot { get { return false; } }
    public virtual bool SpecialTurboKO { get { return false; } }
    /// <summary>
    /// Stun calls Stun with AttackPoints on the victim; Knockdown calls Knockdown and awards bonus
    /// MVP points if the victim held the ball.
    /// </summary>
    public virtual FightPlayerActions StealPlayerAction { get { return FightPlayerActions.Stun; } }
    public enum FightPlayerActions { Stun, Knockdown };
    public virtual bool SpecialDashOnSteal { get { return false; } }
    public virtual bool SpecialMoveWhileShooting { get { return false; } }
    public virtual float FightPlayerBoost { get { return 0f; } }
    public virtual float FightPlayerJump { get { return 0f; } }
    public virtual float DunkJump { get { return 30000f; } }
    public virtual float QuickShotJump { get { return 0f; } }
    public virtual float ChargeShotJump { get { return 0f; } }
    public virtual float BallReleaseHeightQuickShot { get { return 0f; } }
    public virtual float BallReleaseHeightChargeShot { get { return this.BallReleaseHeightQuickShot; } }
    /// <summary>
    /// With the defaults, the stamina cost of an attack is StaminaRechargeTime /
    /// AttacksInStaminaBar = 100 / 3 ≈ 33.3, so a full bar pays for three attacks.
    /// </summary>
    public virtual int AttacksInSet { get { return 3; } }
    public virtual float AttacksInStaminaBar { get { return AttacksInSet; } }
    public virtual float TimeoutAfterAttack { get { return 0.4f; } }
    public virtual float TimeoutAfterAttackSet { get { return 0.8f; } }
    /// <summary>
    /// When true, the player cannot move, turbo or act at all until the attack animation resets.
    /// </summary>
    public virtual bool FrozenDuringAttackTimeout { get { return false; } }
    public virtual float WhiffPenalty { get { return 0f; } }
    /// <summary>
    /// Seconds of holding shoot needed for a charge shot; a release before this gives a quick shot.
    /// </summary>
    public virtual float ChargeShotTime { get { return 0.9f; } }
    /// <summary>
    /// By default, any shot charge stops movement; SpecialMoveWhileShooting types keep moving while
    /// charging.
    /// </summary>
    public virtual bool FrozenDuringShot { get { return !SpecialMoveWhileShooting; } }

    public virtual float ShotGoof() { return 0f; }
    /// <summary>
    /// The attack and its animation both last 80% of the timeout: 0.4 × 0.8 = 0.32 s with the
    /// default.
    /// </summary>
    public virtual float AttackTime() { return this.TimeoutAfterAttack * 0.8f; }
    public virtual float AttackAnimationTime() { return this.TimeoutAfterAttack * 0.8f; }

    /// <summary>
    /// Pass is blocked while its cooldown runs or while a pickup is still awaiting button release.
    /// </summary>
    private bool passButtonTemporarilyDisabled { get { return temporarilyDisablePassButtonTimer > 0f || justPickedUpBall; } }

    public bool CanDunk { get { return this.inDunkZone && this.inDunkZoneTime > 0; } }
    public bool PlayerMidfield { get { return playerMidfield; } }
    public bool PlayerLeft      { get { return playerLeft; } }
    public bool PlayerRight     { get { return playerRight; } }
    public bool PlayerAbove     { get { return playerAbove; } }
    public bool PlayerBelow     { get { return playerBelow; } }
    /// <summary>
    /// Setting true restarts the swap icon timer; setting false leaves the timer running down.
    /// </summary>
    public bool JustSwapped     { get { return justSwapped; } set { justSwapped = value; if (justSwapped) { swapTimer = SWAP_TIME; } } }

    public bool SwapIcon { get { return swapTimer > 0.0f; } }

    /// <summary>
    /// Looks up the controller assigned to this user's configuration id and returns null when none
    /// is assigned, for example after SetToAiControl sets the id to -1.
    /// </summary>
    public Rewired.Player RewiredPlayer
    {
        get
        {
            if (!GameGlobal.AssignedControllers.ContainsKey(ControllerConfigurationId))
            {
                return null;
            }
            else
            {
                return GameGlobal.AssignedControllers[ControllerConfigurationId].RewiredPlayer;
            }
        }
    }

    public bool IsKeyboardControlled
    {
        get
        {
            if (!GameGlobal.AssignedControllers.ContainsKey(ControllerConfigurationId))
            {
                return false;
            }
            else
            {
                return GameGlobal.AssignedControllers[ControllerConfigurationId].IsKeyboardControlled;
            }
        }
    }

    public bool UsesMouse
    {
        get
        {
            if (!GameGlobal.AssignedControllers.ContainsKey(ControllerConfigurationId))
            {
                return false;
            }
            else
            {
                return GameGlobal.AssignedControllers[ControllerConfigurationId].UsesMouse;
            }
        }
    }

    /// <summary>
    /// Returns -1 when no controller is assigned to the configuration id.
    /// </summary>
    public int PlayerId
    {
        get
        {
            return GameGlobal.AssignedControllers.ContainsKey(ControllerConfigurationId) ? GameGlobal.AssignedControllers[ControllerConfigurationId].PlayerId : -1;
        }
    }

    /// <summary>
    /// Returns a fraction in 0..1 because shotCharge is capped, e.g. 0.45 / 0.9 = 0.5 at half
    /// charge.
    /// </summary>
    public float GetShotChargePercent()
    {
        return shotCharge / ChargeShotTime;
    }

    public bool WasStunned
    {
        get { return this.wasStunned; }
        set { this.wasStunned = value; }
    }

    public bool IsAiming { get { return isAiming && HasBall; } }

    public User User
    {
        get
        {
            return this.user;
        }

        set
        {
            this.user = value;
        }
    }

    /// <summary>
    /// Reads and writes straight through to User, so User must be assigned first.
    /// </summary>
    public int PlayerNumber
    {
        get { return this.User.PlayerNumber; }
        set { this.User.PlayerNumber = value; }
    }

    public int UserId { get { return user.Id; } }

    public TeamManager TeamManager
    {
        get
        {
           // Picks the manager from Team, which init sets before any lookup.
           return IsHomeTeam ? GameGlobal.SceneScript.HomeTeamManager : GameGlobal.SceneScript.AwayTeamManager;
        }
    }

    public AnimationActionManager.Actions CurrentAction { get { return this.animationActionManager.Action; } }
    public CharacterSpriteScript.AnimationStates AnimationState { get { return this.animationActionManager.AnimationState; } }
    /// <summary>
    /// Only acts when the animation state changes, and then restarts the sprite animation timer. A
    /// call with the current state but another action leaves the action unchanged.
    /// </summary>
    public void SetAnimationState(AnimationActionManager.Actions action, CharacterSpriteScript.AnimationStates animationState)
    {
        if (this.AnimationState != animationState)
        {
            this.animationActionManager.Set(action, animationState);
            playerSpriteScript.ResetAnimationTimer();
        }
    }

    /// <summary>
    /// Applies the minimum dead zone to the stored move input.
    /// </summary>
    public Vector2 MoveDirection
    {
        get
        {
            return VectorUtility.DeadZone(moveDirection, MIN_DEADZONE);
        }
    }

    /// <summary>
    /// Reads the aim stick for a human controller; it returns zero when there is no Rewired player.
    /// Gamepad axes are rescaled per controller, and the mouse only aims during a wind-up while a
    /// mouse button is held.
    /// </summary>
    public Vector2 GetStick()
    {
        if (RewiredPlayer == null)
        {
            return Vector2.zero;
        }
        // While a shot or pass is being released, the aim is locked to its last value so the ball
        // leaves in the direction that was set.
        switch (this.animationActionManager.AnimationState)
        {
            case CharacterSpriteScript.AnimationStates.QuickShot:
            case CharacterSpriteScript.AnimationStates.QuickShotJump:
            case CharacterSpriteScript.AnimationStates.QuickShotShoot:
            case CharacterSpriteScript.AnimationStates.ChargeShot:
            case CharacterSpriteScript.AnimationStates.ChargeShotJump:
            case CharacterSpriteScript.AnimationStates.ChargeShotShoot:
            case CharacterSpriteScript.AnimationStates.Pass:
                return this.AimDirection;
        }
        // Keeps the previous aim as the fallback when the mouse gives no usable offset.
        Vector2 stick = this.AimDirection;
        if (IsKeyboardControlled)
        {
            if (UsesMouse)
            {
                bool mouseAimState = false;
                switch (this.AnimationState) //the mouse only aims while getting ready to shoot or pass
                {
                    case CharacterSpriteScript.AnimationStates.QuickShotStart:
                    case CharacterSpriteScript.AnimationStates.ChargeShotCharge:
                    case CharacterSpriteScript.AnimationStates.PassStart:
                        mouseAimState = true;
                        break;
                }

                // The cursor's x/z offset becomes the aim only when it clears a 0.5 dead zone. It
                // is normalized and the cursor is re-centred, so each flick is measured from the
                // middle.
                if (mouseAimState && RewiredPlayer.controllers.Mouse.GetAnyButton())
                {
                    Vector2 newStick = new Vector2(MouseScript.GetActiveMouseScript.Position.x, MouseScript.GetActiveMouseScript.Position.z);
                    newStick = VectorUtility.DeadZone(newStick, 0.5f);
                    if (newStick.x != 0 || newStick.y != 0)
                    {
                        stick = newStick;
                        stick.Normalize();
                        MouseScript.GetActiveMouseScript.ResetToCenter();
                    }
                }
                else
                {
                    // Outside a mouse wind-up, the keyboard axes drive the aim and the cursor is
                    // kept centred.
                    stick = new Vector2(RewiredPlayer.GetAxis("X"), RewiredPlayer.GetAxis("Y"));
                    MouseScript.GetActiveMouseScript.ResetToCenter();
                }
            }
            else
            {
                stick = new Vector2(RewiredPlayer.GetAxis("X"), RewiredPlayer.GetAxis("Y"));
            }
        }
        else
        {
            // Records the largest magnitude seen on each axis and divides by it, so a stick that
            // only reaches 0.8 still yields 1.0 once 0.8 has been seen.
            stick = new Vector2(RewiredPlayer.GetAxis("X"), RewiredPlayer.GetAxis("Y"));

            GameGlobal.AssignedControllers[ControllerConfigurationId].MaxStickX = Mathf.Max(GameGlobal.AssignedControllers[ControllerConfigurationId].MaxStickX, Mathf.Abs(stick.x));
            GameGlobal.AssignedControllers[ControllerConfigurationId].MaxStickY = Mathf.Max(GameGlobal.AssignedControllers[ControllerConfigurationId].MaxStickY, Mathf.Abs(stick.y));

            stick = new Vector2(stick.x / GameGlobal.AssignedControllers[ControllerConfigurationId].MaxStickX, stick.y / GameGlobal.AssignedControllers[ControllerConfigurationId].MaxStickY);
        }
        if (float.IsNaN(stick.x) || float.IsNaN(stick.y)) { Debug.LogError("delicious naan9 " + stick); }
        // Any non-zero stick counts as activity for the idle timeout.
        if (stick != Vector2.zero)
        {
            ResetIdleTimer();
        }
        return stick;
        
    }

    public Vector2 AimDirection
    {
        get
        {
            return aimDirection;
        }

        set
        {
            aimDirection = value;
            if (float.IsNaN(aimDirection.x) || float.IsNaN(aimDirection.y)) { Debug.LogError("delicious naan4 " + aimDirection); }
        }
    }
    public bool AttackReady { get { return attackInfo.AttackReady; } }
    public bool AttackAnimationReset { get { return attackInfo.AnimationReset; } }
    public bool ShootButtonTemporarilyDisabled { get { return temporarilyDisableShootButtonTimer > 0f || justPickedUpBall; } }
    public bool HitOver { get { return attackColliderScript.HitOver; } set { attackColliderScript.HitOver = value; } }
    public bool IsHomeTeam { get { return this.Team == Teams.Home; } }
    /// <summary>
    /// Turbo protects the player only while it is above 35% of TurboBoostAmount and no shot is
    /// under way: with the default 2.5 that means turboBoost above 0.875.
    /// </summary>
    public override bool IsProtected { get { return !this.IsShooting && this.TurboBoost > TurboBoostAmount * TURBO_EFFECT_PERCENT; } }
    /// <summary>
    /// True during the quick-shot states, or any charge-shot state through IsChargeShooting.
    /// </summary>
    public bool IsShooting
    {
        get
        {
            switch (animationActionManager.AnimationState)
            {
                case CharacterSpriteScript.AnimationStates.QuickShotStart:
                case CharacterSpriteScript.AnimationStates.QuickShot:
                case CharacterSpriteScript.AnimationStates.QuickShotJump:
                case CharacterSpriteScript.AnimationStates.QuickShotShoot:
                    return true;
            }
            return IsChargeShooting;
        }
    }
    public bool IsChargeShooting
    {
        get
        {
            switch (animationActionManager.AnimationState)
            {
                case CharacterSpriteScript.AnimationStates.ChargeShotCharge:
                case CharacterSpriteScript.AnimationStates.ChargeShot:
                case CharacterSpriteScript.AnimationStates.ChargeShotJump:
                case CharacterSpriteScript.AnimationStates.ChargeShotShoot:
                    return true;
            }
            return false;
        }
    }
    public bool ShotChargeFull()
    {
        return shotCharge >= ChargeShotTime;
    }
    public void ResetIdleTimer() { idleTimer = 0f; }
    public bool IsIdle { get { return idleTimer >= IDLE_TIMEOUT; } }
    /// <summary>
    /// Fraction of full stamina, e.g. 50 / 100 = 0.5.
    /// </summary>
    public float StaminaPercent { get { return stamina / StaminaRechargeTime; } }
    public int LastControllerConfigurationId { get { return this.user.LastControllerConfigurationId; } }
    public int ControllerConfigurationId
    { get { return this.user.ControllerConfigurationId; }
        set { this.user.ControllerConfigurationId = value; }
    }
    public bool IsAi { get { return this.user.IsAi; } }
    public AiScript.AiStatuses AiStatus { get { return aiScript.AiStatus; } }
    public float TurboBoost { get { return turboBoost; } }
    public float DashBoost { get { return dashBoost; } }

    public bool AiSupportHuman { get { return this.aiScript.SupportHuman; } set { this.aiScript.SupportHuman = value; } }

    public void OverrideSpriteForTesting(Sprite sprite)
    {
        this.playerSpriteScript.OverrideSpriteForTesting(sprite);
    }


    /// <summary>
    /// Each button helper reads the AI script's flags for AI players and Rewired actions for
    /// humans. C is turbo, B is pass, and A is both fight (press) and shoot (hold); handleControls
    /// tells them apart by whether the player has the ball.
    /// </summary>
    private bool turboButtonPressed()
    {
        if(IsAi)
        {
            return aiScript.TurboButton;
        }
        else
        {
            return RewiredPlayer.GetButtonDown("C");
        }
    }

    private bool fightButtonPressed()
    {
        if (IsAi)
        {
            return aiScript.FightButton;
        }
        else
        {
            return RewiredPlayer.GetButtonDown("A");
        }
    }

    private bool shootButtonDown()
    {
        if (IsAi)
        {
            return aiScript.ShootButton;
        }
        else
        {
            return RewiredPlayer.GetButton("A");
        }
    }

    private bool passButtonPressed()
    {
        if (IsAi)
        {
            return aiScript.PassButton;
        }
        else
        {
            return RewiredPlayer.GetButtonDown("B");
        }
    }

    /// <summary>
    /// For AI the same PassButton flag counts as both pressed and held.
    /// </summary>
    private bool passButtonDown()
    {
        if (IsAi)
        {
            return aiScript.PassButton;
        }
        else
        {
            return RewiredPlayer.GetButton("B");
        }
    }

    /// <summary>
    /// AI never reports a release edge; the shot release path in handleControls only needs shoot to
    /// be no longer down.
    /// </summary>
    private bool shootButtonUp()
    {
        if (IsAi)
        {
            return false;
        }
        else
        {
            return RewiredPlayer.GetButtonUp("A");
        }
    }

    private bool passButtonUp()
    {
        if (IsAi)
        {
            return false;
        }
        else
        {
            return RewiredPlayer.GetButtonUp("B");
        }
    }

    /// <summary>
    /// Converts moveDirection into a 0..1 strength and a facing. Strength is the mean of the
    /// absolute axes, so (1,0) gives 0.5 and (0.7,0.7) gives 0.7. The body yaws toward travel.
    /// </summary>
    private void setMoveAndAngle()
    {
        move = (Mathf.Abs(moveDirection.x) + Mathf.Abs(moveDirection.y)) / 2f;
        if ( move > 0)
        {
            transform.eulerAngles = new Vector3(0f, Mathf.Atan2(moveDirection.x, moveDirection.y) * Mathf.Rad2Deg, 0f);
        }
        // Movement is kept in two cases: while Chilling or Charging, unless FrozenDuringShot
        // applies and a charge is under way; or while Fighting, unless frozen during an unready
        // attack timeout. It is always zeroed during a dunk.
        if ((((CurrentAction != AnimationActionManager.Actions.Chilling && CurrentAction != AnimationActionManager.Actions.Charging) || (FrozenDuringShot && shotCharge > 0f))
            && (CurrentAction != AnimationActionManager.Actions.Fighting || (FrozenDuringAttackTimeout && !AttackReady))) || GameGlobal.SceneScript.GameState == SceneScript.GameStates.Dunking)
        {
            move = 0f;
        }
    }

    /// <summary>
    /// Switches the wind-up animation to ChargeShotCharge once the charge is full, playing the
    /// charge sound once. It spawns rising charge particles faster as the charge grows.
    /// </summary>
    private void generateChargicles()
    {
        if (shotCharge >= ChargeShotTime)
        {
            if (!shotChargePlayed)
            {
                PlaySFX(SFXes.Charge, 0f, -1f);
                shotChargePlayed = true;
            }
            SetAnimationState(AnimationActionManager.Actions.Charging, CharacterSpriteScript.AnimationStates.ChargeShotCharge);
        }
        else
        {
            SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.QuickShotStart);
        }

        if (shotCharge > 0.1f)
        {
            chargeParticleTimer += Time.deltaTime;
            float chargeMod = 0.6f;//this is how far beneath the sprite the flakes start
            // The spawn interval shrinks as the charge builds: with ChargeShotTime 0.9, a charge
            // of 0.2 gives 0.02 + 0.7 × 0.06 = 0.062 s, and a full charge gives 0.02 s.
            float chargeParticleInterval = 0.02f + (ChargeShotTime - shotCharge) * 0.06f;
            if (chargeParticleTimer > chargeParticleInterval)
            {
                GameObject baseSprite = spriteScript.GetSprite(0);
                // Particles start at a random point in a 1×1 square centred 0.6 below the sprite
                // and drift back toward the sprite. They also carry 2% of the body's velocity and
                // a random primary or secondary team colour.
                Vector3 deviation = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f) - chargeMod);
                chargeParticleTimer = 0f;
                Particles.AddParticle("chargicle", 0, new List<Particles.Behaviors>() { Particles.Behaviors.AlphaFade}, 0,
                    new Vector3(deviation.x + baseSprite.transform.position.x, baseSprite.transform.position.y, deviation.z + 2f + baseSprite.transform.position.z), new Vector3(-deviation.x * 0.05f, 0f, -(deviation.z + chargeMod) * 0.05f) + GetComponent<Rigidbody>().velocity * 0.02f,
                    GameGlobal.SceneScript.Scale,
                    RandomUtility.Bool ? GameGlobal.ActiveGame.GetColorSet(IsHomeTeam).Primary : GameGlobal.ActiveGame.GetColorSet(IsHomeTeam).Secondary, spriteScript.GetRenderer(5).sortingOrder + UnityEngine.Random.Range(-5, 5), 0.3f, false);
            }
        }
    }

    /// <summary>
    /// Spawns a faded copy of the current sprite frame at most once per trailClock tick, drawn 100
    /// sorting steps behind the player.
    /// </summary>
    private void addTrail()
    {
        trailClock.Update(Time.deltaTime);
        if (trailClock.Ticks >= 1)
        {
            trailClock.Reset();
            Particles.AddParticle(Type.ToString() + "E-white_" + playerSpriteScript.Frame, 0, new List<Particles.Behaviors>() { Particles.Behaviors.AlphaFade}, 0, playerSpriteScript.GetSprite(5).transform.position, Vector3.zero,
                                    playerSpriteScript.Scale, ColorUtility.RandomizedAtAlpha(0.6f), playerSpriteScript.GetRenderer(5).sortingOrder - 100, 2f, playerSpriteScript.IsFlipped);
        }
        
    }

    /// <summary>
    /// Turns input into actions in a fixed order: swap, stun and freeze exits, turbo, then fight
    /// and pass-request without the ball or shoot and pass with it, and finally aim and move.
    /// Called only from Update during Playing and Scored.
    /// </summary>
    private void handleControls(float deltaTime)
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }

        bool aimedThisUpdate = false;
        isAiming = false;

        if (SwapButtonPressed())
        {
            // Swapping runs first so the other player takes over input from the next frame.
            SwapPlayer();
        }

        if (RewiredPlayer != null && !RewiredPlayer.GetButton("D"))
        {
            // SwapButtonPressed requires JustSwapped to be false, so clearing it only on release
            // allows one swap per press.
            this.JustSwapped = false;
        }

        if (CurrentAction == AnimationActionManager.Actions.Stunned)
        {
            // A stunned player cannot take the ball for 0.3 s, loses turbo, and skips all other
            // input, including aim.
            this.TemporaryNoBall(0.3f);
            this.CancelTurbo();
            return;
        }

        // A frozen attack timeout skips everything below, so move keeps its last value until the
        // animation resets.
        if (!this.AttackAnimationReset && this.FrozenDuringAttackTimeout)
        {
            return;
        }

        if (turboButtonPressed())
        {
            // Turbo is refused only while a freezing attack is still cooling down.
            if (!this.FrozenDuringAttackTimeout || this.AttackReady)
            {
                this.Turbo();
            }
        }

        if ((justPickedUpBall && !shootButtonDown() && !passButtonDown()) || !HasBall)
        {
            justPickedUpBall = false;
        }

        // The scoring team skips fight, shoot and pass handling while the Scored state lasts; aim
        // and move are still updated below.
        if(GameGlobal.SceneScript.GameState == SceneScript.GameStates.Scored && this.TeamManager.WeScored)
        {

        }
        else if (!HasBall && !IsShooting)
        {
            shotCharge = 0f;
            shotChargePlayed = false;
            // Attack cost is zero unless fighting uses stamina; with the defaults it is 100 / 3 ≈
            // 33.3 points.
            float attackCost = 0;
            if (GameGlobal.FightingUsesStamina)
            {
                attackCost = StaminaRechargeTime / this.AttacksInStaminaBar;
            }

            if (attackCost <= stamina && CanMove && !ShootButtonTemporarilyDisabled && fightButtonPressed())
            {
                // attackInfo.Attack decides whether an attack may start now; on success the attack
                // collider is switched on for checkForHittings to read.
                if (attackInfo.Attack())
                {
                    ResetIdleTimer();
                    HitOver = false;
                    attackColliderScript.gameObject.SetActive(true);
                    speed = MaxSpeed;
                    SetAnimationState(AnimationActionManager.Actions.Fighting, CharacterSpriteScript.AnimationStates.StealFight);
                    stamina -= attackCost;
                    PlaySFX(SFXes.Whif, 0f, GlobalOptions.SoundVolumeLevel * WHIF_SFX_VOLUME_MODIFIER);
                    // Pushes the body along its up axis by FightPlayerJump minus 100, so with the
                    // default jump of 0 the push is downward.
                    GetComponent<Rigidbody>().AddForce((transform.up * FightPlayerJump) - (transform.up * 100f));
                    attackBoost = FightPlayerBoost;
                }
            }



            if (passButtonPressed())
            {
                // Without the ball, the pass button asks the team manager to pass to this player.
                this.TeamManager.PassToMe(this);
            }
        }
        else
        {
            bool canPass = false;
            bool shotBlocked = false;

            // Releasing shoot while pass is held turns the wind-up into a pass wind-up instead of
            // a shot.
            if (shootButtonUp() && passButtonDown())
            {
                ResetIdleTimer();
                SetAnimationState(AnimationActionManager.Actions.Passing, CharacterSpriteScript.AnimationStates.PassStart);
                shotChargePlayed = false;
            }

            if (passButtonUp() && shootButtonDown())
            {
                ResetIdleTimer();
            }

            // Holding shoot with the ball either starts a dunk inside the dunk zone or builds the
            // shot charge; the Shooting check stops it while a shot is being released.
            if (!ShootButtonTemporarilyDisabled && 
                shootButtonDown() && CurrentAction != AnimationActionManager.Actions.Shooting)
            {
                if (CanDunk)
                {
                    this.Jump(DunkJump);
                    this.SetAnimationState(AnimationActionManager.Actions.Shooting, CharacterSpriteScript.AnimationStates.PreDunk);
                    metric.DunksAttempted++;
                    // The shoot cooldown stops the still-held button from starting another dunk or
                    // shot straight away.
                    temporarilyDisableShootButtonTimer = REPEATED_ATTACK_RESET_TIME;
                }
                else
                {
                    isAiming = true;
                    CanPass = false;
                    ResetIdleTimer();
                    if(shotCharge == 0 && UsesMouse)
                    {
                        // The mouse is re-centred at the start of a charge so the aim offset is
                        // measured from there.
                        MouseScript.GetActiveMouseScript.ResetToCenter();
                    }

                    if (shotCharge < ChargeShotTime)
                    {
                        // At 60 fps, a ChargeShotTime of 0.9 is reached after 54 frames; the clamp
                        // stops any overshoot.
                        shotCharge += deltaTime;
                        if (shotCharge > ChargeShotTime)
                        {
                            shotCharge = ChargeShotTime;
                        }
                    }
                    generateChargicles();
                }
            }
            else
            {
                // Once shoot is released during a wind-up, a positive charge chooses ChargeShot
                // when full or QuickShot otherwise. This only sets the animation; ShootBall
                // releases the ball.
                if (!ShootButtonTemporarilyDisabled && (CurrentAction == AnimationActionManager.Actions.Chilling || CurrentAction == AnimationActionManager.Actions.Charging) && !passButtonDown())
                {
                    if (shotCharge > 0f)
                    {
                        if (CurrentAction != AnimationActionManager.Actions.Shooting)
                        {
                            if (shotCharge >= ChargeShotTime)
                            {
                                SetAnimationState(AnimationActionManager.Actions.Shooting, CharacterSpriteScript.AnimationStates.ChargeShot);
                            }
                            else
                            {
                                SetAnimationState(AnimationActionManager.Actions.Shooting, CharacterSpriteScript.AnimationStates.QuickShot);
                            }
                        }
                        shotChargePlayed = false;
                    }
                }
                else
                {
                    shotChargePlayed = false;
                }
            }

            // While pass is held, a receiver is chosen again each frame. CanPass is only true when
            // both a predicted point and a player are found.
            if ((!passButtonTemporarilyDisabled && passButtonDown()) || shotBlocked)
            {
                ResetIdleTimer();
                if (CurrentAction == AnimationActionManager.Actions.Chilling)
                {
                    SetAnimationState(AnimationActionManager.Actions.Passing, CharacterSpriteScript.AnimationStates.PassStart);
                }
                CanPass = false;
                PassToPlayer = null;
                TargetPrediction.Coord target = FindPassToTarget(IsHomeTeam, out PassToPlayer);
                if (target != null && PassToPlayer != null)
                {
                    isAiming = true;
                    CanPass = true;
                    PassTo = new Vector3(PassToPlayer.transform.position.x, this.gameObject.transform.position.y, PassToPlayer.transform.position.z);
                    // PassTo keeps this player's height so LookAt stays level, while passToTarget
                    // uses the predicted catch point at the receiver's height.
                    passToTarget = new Vector3(target.x, PassToPlayer.transform.position.y, target.z);
                }
            }
            else
            {
                // Releasing pass throws if a receiver was found, otherwise it returns a passing
                // player to idle.
                if (!passButtonDown())
                {
                    if (CanPass)
                    {
                        SetAnimationState(AnimationActionManager.Actions.Passing, CharacterSpriteScript.AnimationStates.Pass);
                    }
                    else if (CurrentAction == AnimationActionManager.Actions.Passing)
                    {
                        SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleOffense);
                    }
                }
            }
        }

        // Without a usable controller, including id -1 or a Rewired player with no controllers,
        // the aim comes from the AI script's stick.
        if(ControllerConfigurationId == -1 || !GameGlobal.AssignedControllers.ContainsKey(ControllerConfigurationId) || GameGlobal.AssignedControllers[ControllerConfigurationId].RewiredPlayer == null || GameGlobal.AssignedControllers[ControllerConfigurationId].RewiredPlayer.controllers.Controllers.Count() == 0 )
        {
            this.aimDirection = aiScript.GetStick();
            if (float.IsNaN(aimDirection.x) || float.IsNaN(aimDirection.y)) { Debug.LogError("delicious naan6 " + aimDirection); }
        }
        else
        {
            aimDirection = GetStick();
        }

        if (this.aimDirection == Vector2.zero)
        {
            // With no stick input, the aim falls back to the current facing, so shots and passes
            // still have a direction.
            aimDirection = new Vector2(transform.forward.x, transform.forward.z);
            if (float.IsNaN(aimDirection.x) || float.IsNaN(aimDirection.y)) { Debug.LogError("delicious naan0 " + aimDirection); }
        }
        else
        {
            // Atan2(x, y) gives the yaw with +z as forward, e.g. an aim of (1,0) turns the body to
            // 90°.
            float rot = Mathf.Atan2(aimDirection.x, aimDirection.y);
            rot *= Mathf.Rad2Deg;
            transform.eulerAngles = new Vector3(0f, rot, 0f);
            aimedThisUpdate = true;
        }
        
        // Outside a shot or pass, the aim stick also drives movement, filtered by the minimum dead
        // zone.
        if (aimedThisUpdate && shotCharge == 0f && CurrentAction != AnimationActionManager.Actions.Passing)
        {
            moveDirection = VectorUtility.DeadZone(aimDirection, MIN_DEADZONE);
        }
        else
        {
            if(shotCharge > 0f && SpecialMoveWhileShooting)
            {
                addTrail();
            }
            // During a charge, the player only keeps moving if the type can move while shooting
            // and the stick is active; otherwise the move input is cleared.
            if (FrozenDuringShot || shotCharge == 0f || !aimedThisUpdate)
            {
                moveDirection = Vector2.zero;
            }
        }

        setMoveAndAngle();
    }

    /// <summary>
    /// Throws toward the predicted catch point. The horizontal direction is normalized and scaled
    /// to 25 with a fixed vertical 10: a target straight ahead on z gives (0, 10, 25) ×
    /// BallPassPower. Spin is added, then the ball is released.
    /// </summary>
    public void PassBall()
    {
        if (HasBall)
        {
            transform.LookAt(PassTo);
            PlaySFX(SFXes.Shoot, 0f, -1f);
            this.Ball.BallSpriteScript.gameObject.SetActive(true);
            this.Ball.gameObject.transform.rotation = gameObject.transform.rotation;

            Vector3 passForce = passToTarget - gameObject.transform.position;
            passForce.Normalize();
            passForce *= 25f;
            passForce = new Vector3(passForce.x, 10f, passForce.z);

            this.Ball.BallSpriteScript.gameObject.GetComponent<Rigidbody>().AddForce(BallPassPower * passForce);
            this.Ball.BallSpriteScript.gameObject.GetComponent<Rigidbody>().AddRelativeTorque(QuickShotSpin);
            LoseBall(Vector3.zero);
            CanPass = false;//must manually reset this so it doesn't play pass animation
        }
    }

    /// <summary>
    /// Resolves the attack collider's latest contact during a Fighting action. HitOver is set after
    /// a successful hit, so each attack lands at most once.
    /// </summary>
    private void checkForHittings()
    {
        if(attackColliderScript.HitGameObject == null)
        {
            return;
        }

        GameObject objectCollided = attackColliderScript.HitGameObject;

        switch(CurrentAction)
        {
            case AnimationActionManager.Actions.Fighting:
                if (!this.HitOver)
                {
                    bool hitSomething = false;
                    Character characterHit = null;
                    switch (objectCollided.gameObject.tag)
                    {
                        case "PlayerCollider":
                            Player playerHit = GameGlobal.SceneScript.GetPlayer(objectCollided.gameObject);

                            // Only players on the other team count, except in the friend/enemy
                            // modes where any player can be hit.
                            if (playerHit != null && (playerHit.IsHomeTeam != IsHomeTeam || SceneSelectorScript.IsFrienemies() || SceneSelectorScript.IsEnemies()))
                            {
                                // Hitting a protected player knocks the attacker down instead.
                                // Clearing the hit object stops the same contact from being
                                // processed again.
                                if (playerHit.IsProtected)
                                {
                                    playerHit.ProtectVs(this);
                                    attackColliderScript.HitGameObject = null;
                                }
                                else
                                {
                                    hitSomething = true;
                                    characterHit = playerHit;
                                    attackInfo.HitSuccess();
                                }
                            }

                            break;
                        case "NpcCollider":
                            NPC npcHit = CharacterManager.GetNpc(objectCollided.gameObject);
                            // The NPC is recorded even when protected, but hitSomething stays
                            // false, so nothing happens to it.
                            characterHit = npcHit;

                            if (npcHit != null && !npcHit.IsProtected)
                            {
                                hitSomething = true;
                            }
                            break;
                    }

                    if (hitSomething)
                    {
                        metric.Hittings++;
                        // Ball handling happens before the stun or knockdown, so it sees who held
                        // the ball at the moment of the hit.
                        if(characterHit.HasBall)
                        {
                            if(StealBallAction == FightBallActions.Steal)
                            {
                                GrabBall(characterHit.Ball);
                                metric.BallsStolen++;
                                justPickedUpBall = true;
                                temporarilyDisablePassButtonTimer = REPEATED_ATTACK_RESET_TIME;
                                temporarilyDisableShootButtonTimer = REPEATED_ATTACK_RESET_TIME;
                                // A steal disables shoot and pass briefly and starts the dash
                                // boost for types that have one.
                                dashBoost = DashBoostAmount;
                            }
                            else
                            {
                                TemporaryNoBall(0.75f);
                            }
                        }

                        bool attackSucceeded = false;
                        switch (StealPlayerAction)
                        {
                            case FightPlayerActions.Stun:
                                attackSucceeded = characterHit.Stun(this.gameObject.transform.forward, AttackPoints);
                                if (attackSucceeded)
                                {
                                    PlaySFX(SFXes.Hit, 0f, GlobalOptions.SoundVolumeLevel * HIT_SFX_VOLUME_MODIFIER);
                                }
                                break;
                            case FightPlayerActions.Knockdown:
                                // Possession is captured before the knockdown so the bonus
                                // reflects the moment of the hit.
                                bool hadBall = characterHit.HasBall;
                                attackSucceeded = characterHit.Knockdown(gameObject.transform.forward, false, false, true);
                                if (attackSucceeded && hadBall) //extra credit
                                {
                                    mvpPoints += 0.3f;
                                }
                                break;
                        }
                        
                        
                        // Only a hit the victim actually took is recorded as a fight and ends this
                        // attack.
                        if (attackSucceeded)
                        {
                            RowdyCloudManager.AddFight(CharacterId, characterHit.CharacterId);
                            this.HitOver = true;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Wires a freshly added component. Team is set first because TeamManager, used for the AI
    /// script and the path points, depends on it. The sprite script is fetched before the animation
    /// manager and base.Init, which use it.
    /// </summary>
    private void init(User user, GameObject playerObject, int id, bool isHomeTeam, float scale, GameObject playerCollider)
    {
        Team = isHomeTeam ? Teams.Home : Teams.Away;

        metric.PlayerName = playerObject.name;
        metric.IsHomeTeam = isHomeTeam;

        Metrics.AddPlayerMetric(metric);

        this.playerSpriteScript = playerObject.GetComponent<PlayerSpriteScript>();
        animationActionManager = new AnimationActionManager(this, playerSpriteScript.Animation);
        base.Init(playerObject, this.playerSpriteScript, playerCollider);
        this.aiScript = playerObject.GetComponent<AiScript>();
        aiScript.Me = this;
        aiScript.TeamManager = this.TeamManager;
        aiScript.Init();

        // Places the body at centre width, 4 units back, at the character's height.
        playerObject.transform.position = new Vector3(0f, this.Height, -4f);
        this.user = user;
        this.id = id;

        playerSpriteScript.Init(this, scale);
        idleTimer = 0f;
        // Players start with full stamina, so turbo is available at once.
        stamina = StaminaRechargeTime;//start with full stam

        if (GameGlobal.SceneScript != null)
        {
            // Sound sources are looked up by object name and only when a scene script exists.
            AudioSource source = GameObject.Find("SFX Turbo").GetComponent<AudioSource>();
            sfx.Add(SFXes.Turbo, source);
            source = GameObject.Find("SFX Whif").GetComponent<AudioSource>();
            sfx.Add(SFXes.Whif, source);
            source = GameObject.Find("SFX Charge").GetComponent<AudioSource>();
            sfx.Add(SFXes.Charge, source);
            source = GameObject.Find("SFX Star").GetComponent<AudioSource>();
            sfx.Add(SFXes.Star, source);
        }

        // Movement starts at the slowest pulse interval and speeds up as input is held.
        moveClock = new Clock() { TimeUntilTick = SlowestMovementTimeUntilTick };
        colorClock = new Clock() { TimeUntilTick = 0.08f };
        attackInfo.Reset(this, this.AttackTime(), this.AttackAnimationTime());

        // Each path point is mirrored to a non-negative x, so Update can test left and right using
        // the negated values.
        Vector3 pathPointLocation = TeamManager.TheirGoal.transform.Find("A1PathPoint").position;
        A1PathPoint = new Vector3(Mathf.Abs(pathPointLocation.x), 0f, pathPointLocation.z);

        pathPointLocation = TeamManager.TheirGoal.transform.Find("A2PathPoint").position;
        A2PathPoint = new Vector3(Mathf.Abs(pathPointLocation.x), 0f, pathPointLocation.z);

        pathPointLocation = TeamManager.TheirGoal.transform.Find("B1PathPoint").position;
        B1PathPoint = new Vector3(Mathf.Abs(pathPointLocation.x), 0f, pathPointLocation.z);

        pathPointLocation = TeamManager.TheirGoal.transform.Find("B2PathPoint").position;
        B2PathPoint = new Vector3(Mathf.Abs(pathPointLocation.x), 0f, pathPointLocation.z);

        pathPointLocation = TeamManager.TheirGoal.transform.Find("C1PathPoint").position;
        C1PathPoint = new Vector3(Mathf.Abs(pathPointLocation.x), 0f, pathPointLocation.z); 

        pathPointLocation = TeamManager.TheirGoal.transform.Find("C2PathPoint").position;
        C2PathPoint = new Vector3(Mathf.Abs(pathPointLocation.x), 0f, pathPointLocation.z);
    }

    public void ExitArena()
    {
        // FixedUpdate walks toward this point when AutoMove is on.
        Destination = new Vector3(0f, 0f, -4.4f);
    }

    public void SetSpriteColors()
    {
        this.playerSpriteScript.SetColors();
    }
    public void SwapPlayerIconColors()
    {
        this.User.SwapIconColors();
    }

    public void SortOrderOverride(int orderInLayer)
    {
        playerSpriteScript.SortOrderOverride(orderInLayer);
    }

    /// <summary>
    /// Escape counts for any player, human or AI, whether or not controllers are allowed; the
    /// controller start button only counts for humans when allowController is true.
    /// </summary>
    public bool StartButtonPressed(bool allowController, bool overrideExpoBuild = false)
    {
        if (allowController && !IsAi)
        {
            if (RewiredPlayer.GetButtonDown("start"))
                {
                    return true;
                }
        }
        if (Input.GetKeyDown(KeyCode.Escape))//hard-coded esc for checking keyboard specifically because it's universal
        {
            return true;
        }

        return false;
    }

    public bool ShotButtonPressed()
    {
        if (!IsAi && RewiredPlayer.GetButtonDown("A"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// AI players and enemies mode never swap; a human swaps only on a fresh press of D while
    /// JustSwapped is clear.
    /// </summary>
    public bool SwapButtonPressed()
    {
        if (IsAi || SceneSelectorScript.IsEnemies())
        {
            return false;
        }
        return !JustSwapped && RewiredPlayer != null && RewiredPlayer.GetButtonDown("D");
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        // A player without the ball clears the ball images on sprite layers 3 and 11 when toggled.
        if (!this.HasBall)
        {
            this.spriteScript.GetRenderer(3).sprite = null;
            this.spriteScript.GetRenderer(11).sprite = null;
        }
    }

    /// <summary>
    /// Restores a player for a new play: attack state, timers, full hit points, idle defence
    /// animation, no charge, and cleared controller buttons.
    /// </summary>
    public void ResetForPlay()
    {
        attackInfo.Reset(this, this.AttackTime(), this.AttackAnimationTime());
        hpTimer = 0f;
        invincibleTimer = 0f;
        noBallTimer = 0f;
        stunTimer = 0f;
        hitPoints = MaxHitPoints;
        this.SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
        shotCharge = 0f;
        this.ballHandlingRotation = Vector3.zero;
        Controls.SportsballControllers.ResetAllButtons(ControllerConfigurationId);
    }

    public void ClearAiPassToMe()
    {
        aiScript.PassToPlayer = null;
    }

    public void AiAttackCharacter(Character character)
    {
        this.aiScript.SetAttackCharacter(character);
    }

    /// <summary>
    /// Ignores commands meant for the other team, logging an error. The target is only stored for
    /// the commands that use it, and passTo and protectGoal accept only a Player.
    /// </summary>
    public void SetAiCommand(AiScript.AiCommands command, bool isAiHomeTeam, Character toCharacter = null)
    {
        if(isAiHomeTeam != IsHomeTeam)
        {
            Debug.LogError("WRONG TEAM DUMBASS");
            return;
        }

        aiScript.AiCommand = command;
        if (toCharacter != null)
        {
            switch (command)
            {
                case AiScript.AiCommands.passTo:
                    if (toCharacter is Player)
                    {
                        aiScript.PassToPlayer = (Player)toCharacter;
                    }
                    break;
                case AiScript.AiCommands.attack:
                    aiScript.AttackCharacter = toCharacter;
                    break;
                case AiScript.AiCommands.protectCharacter:
                    aiScript.ProtectCharacter = toCharacter;
                    break;
                case AiScript.AiCommands.protectGoal:
                    if (toCharacter is Player)
                    {
                        aiScript.EnemyBallCarrier = (Player)toCharacter;
                    }
                    break;
            }
        }
    }

    public AiScript.AiCommands GetAiCommand()
    {
        return aiScript.AiCommand;
    }

    public void ResetAiStick()
    {
        aiScript.ResetStick();
    }

    /// <summary>
    /// Stops the body and all boosts and returns the move pulse to its slowest interval.
    /// </summary>
    public void Halt()
    {
        dashBoost = 0f;
        turboBoost = 0f;
        attackBoost = 0f;
        Rigidbody.velocity = Vector3.zero;
        moveClock.Reset(SlowestMovementTimeUntilTick);
    }

    public override void SetEndRoundState()
    {
        aiScript.SetEndRoundState();
    }

    /// <summary>
    /// Applies forward force in pulses. Force lands only on frames where moveClock ticked, unless a
    /// boost is active. Each tick shortens the interval while moving and lengthens it while idle,
    /// so holding input accelerates the pulse rate.
    /// </summary>
    public override void Move(float move)
    {
        if (GetComponent<Rigidbody>().isKinematic)//shoud never be called if kinematic but yeah sometimes
        {
            return;
        }

        if(CanMove)
        {
            // Turbo and dash do not stack; turbo wins whenever it is positive.
            float turboAndDashBoost = turboBoost > 0f ? turboBoost : dashBoost;
            if(turboAndDashBoost > TurboBoostAmount * 0.5f || attackBoost > this.FightPlayerBoost * 0.5f)
            {
                // Above half a boost, the body drives forward at full strength even with no stick
                // input.
                move = 1f;
            }
            float floorFriction = GameGlobal.SceneScript.GetFloorFriction();
            // Floor friction scales the force by 2f + 1: a friction of 0 gives ×1 and a friction
            // of 1 gives ×3.
            float multiplier = move * (MovementForce + turboAndDashBoost + attackBoost) * 2000 * (floorFriction * 2f + 1f); 

            if(float.IsNaN(multiplier))
            {
                Debug.LogWarning(string.Format("NaN detected!  {0} * ({1} + {2}+{3}) * 2000 = {4}", move, MovementForce, turboBoost, attackBoost, multiplier));
                multiplier = 0f;
            }

            if (moveClock.Ticks > 0)//check for ticks because of slower speed
            {
                float newTime = moveClock.TimeUntilTick;
                if (move > 0f)
                {
                     newTime -= MovementTimeUntilTickDecreaseAmount;
                }
                else
                {
                     newTime += MovementTimeUntilTickIncreaseAmount;
                }

                // Clamps the interval to the allowed range, so repeated ticks cannot push it past
                // the fastest or slowest value.
                if (newTime > SlowestMovementTimeUntilTick)
                {
                    newTime = SlowestMovementTimeUntilTick;
                }
                else if(newTime < FastestMovementTimeUntilTick)
                {
                    newTime = FastestMovementTimeUntilTick;
                }
                moveClock.Reset(newTime);
            }
            else
            {
                if (turboAndDashBoost <= 0f && attackBoost <= 0f)
                {
                    multiplier = 0f;
                }
            }

            float angle = Vector3.Angle(transform.forward, GetComponent<Rigidbody>().velocity);
            DebugVelocityFwdAngle = angle;

            // Moving more than 135° away from the facing, as when reversing, shrinks the tick
            // interval by 10% for each such frame, so the turn gets force sooner.
            if(angle > 135f)
            {
                 moveClock.Reset(moveClock.TimeUntilTick * 0.9f);
            } 

            Rigidbody.AddRelativeForce(new Vector3(0f, 0f, multiplier));
            // Carrying the ball caps speed at 75% of MaxSpeed plus any boosts; only horizontal
            // velocity is clamped, and vertical velocity is kept.
            float maxSpeed = MaxSpeed * (HasBall ? 0.75f : 1f) + turboAndDashBoost + attackBoost; 
            if (Rigidbody.velocity.magnitude > maxSpeed)
            {

                Vector3 newV = Rigidbody.velocity.normalized * maxSpeed;
                Rigidbody.velocity = new Vector3(newV.x, GetComponent<Rigidbody>().velocity.y, newV.z);
            }
            DebugVelocity = Rigidbody.velocity;
            DebugMovementClockTimePassed = moveClock.TimePassed;
            DebugMovementClockTurnover = moveClock.TimeUntilTick;
        }
    }

    public override bool SetBall(Ball ball, BallSpriteScript ballSpriteScript, bool forceSet = false)
    {
        // Set before the base call, so the pickup guard is raised even when the assignment fails;
        // handleControls clears it once the ball is absent.
        justPickedUpBall = true;
        bool retval = base.SetBall(ball, ballSpriteScript, forceSet);

        if (retval)
        {
            GameObject realBase = ballSpriteScript.GetSprite(0);
            playerSpriteScript.SetSprite(realBase, 3);
            playerSpriteScript.SetSprite(realBase, 11);

            if (this.aiScript != null)
            {
                aiScript.ResetButtons();
            }

            // When an AI teammate picks up the ball and the game always controls the carrier, the
            // captain's control moves to this player.
            if(IsAi && GameGlobal.ActiveGame.AlwaysControlBallCarrier && this.TeamManager.TeamCaptain != null)
            {
                Player captain = this.TeamManager.GetTeamCaptainPlayer();
                if (captain != null)
                {
                    GameGlobal.SceneScript.SwitchPlayersControl(this, captain);
                }
            }
        }
        return retval;
    }

    /// <summary>
    /// Hands this user's control to the next AI teammate chosen by the scene; both idle timers are
    /// reset.
    /// </summary>
    public void SwapPlayer()
    {
        ResetIdleTimer();
        Player selfAiPlayer = GameGlobal.SceneScript.NextAiPlayer(this);
        selfAiPlayer.ResetIdleTimer();
        GameGlobal.SceneScript.SwitchPlayersControl(this, selfAiPlayer);
    }

    public void ShootBall( bool chargeShot)
    {
        if(!HasBall)
        {
            return;
        }
        CanPass = false;
        PlaySFX(SFXes.Shoot, 0f, -1f);
        Ball.Shoot(chargeShot, WeaponizedChargeShot, this);
        // A shot with under one second left, outside sudden death, marks the ball as at the
        // buzzer.
        if(GameGlobal.SceneScript.TimeLeft < 1 && !GameGlobal.SceneScript.IsSuddenDeath)
        {
            Ball.AtTheBuzzer = true;
        }
        metric.ShotsTaken++;
        // The shoot cooldown stops the still-held button from starting a new charge after the
        // release.
        temporarilyDisableShootButtonTimer = REPEATED_ATTACK_RESET_TIME;
    }

    public void ResetShotCharge()
    {
        shotCharge = 0;
    }

    /// <summary>
    /// Removes the ball images from sprite layers 3 and 11 after the base releases the ball.
    /// </summary>
    public override Ball LoseBall(Vector3 loseDirection)
    {
        Ball retVal = base.LoseBall(loseDirection);
        playerSpriteScript.SetSprite(null, 3);
        playerSpriteScript.SetSprite(null, 11);
        return retVal;
    }

    public override void BallStolen()
    {
        base.BallStolen();
        metric.BallsStolenFromMe++;
        playerSpriteScript.SetSprite(null, 3);
        playerSpriteScript.SetSprite(null, 11);
    }

    public void GoofUp()
    {
        metric.Errors++;
    }

    public override void Scored(int points, GoalAreaScript.GoalTypes goalType)
    {
        base.Scored(points, goalType);
        metric.ShotsScored++;
        metric.PointsScored += points;
        // Counts scores by goal type; paired field and hoop types share one counter each.
        switch(goalType)
        {
            case GoalAreaScript.GoalTypes.Net:
                metric.ScoresNet++; break;
            case GoalAreaScript.GoalTypes.Field1:
            case GoalAreaScript.GoalTypes.Field2:
                metric.ScoresField++; break;
            case GoalAreaScript.GoalTypes.Hoop1:
            case GoalAreaScript.GoalTypes.Hoop2:
                metric.ScoresHoop++; break;
        }
    }

    public void SetToAiControl()
    {
        // An id of -1 makes RewiredPlayer null, and handleControls then takes its aim from the AI
        // script.
        ControllerConfigurationId = -1;
    }

    /// <summary>
    /// Called when this protected player is hit: the attacker is turned to face it and knocked back
    /// the way it came, and this player earns 0.6 MVP points.
    /// </summary>
    public void ProtectVs(Player otherPlayer)
    {
        otherPlayer.Transform.LookAt(Transform);
        otherPlayer.Knockdown(-otherPlayer.Transform.forward);
        mvpPoints += 0.6f;
    }

    /// <summary>
    /// Turbo only fires on a full stamina bar and empties it; a SpecialTurboKO type also starts KO
    /// mode.
    /// </summary>
    public void Turbo()
    {
        ResetIdleTimer();
        if (!Stunned)
        {
            if (stamina >= this.StaminaRechargeTime)
            {
                PlaySFX(SFXes.Turbo, 0f, -1f);
                turboBoost = TurboBoostAmount;
                stamina = 0f;
                turboRechargeDelay = 0f;
                if(this.SpecialTurboKO)
                {
                    this.TurboKOing = true;
                }
            }
        }
    }

    public void ClearStamina()
    {
        stamina = 0f;
        // Setting the delay to 1 means the next Update already meets the threshold and adds the
        // first stamina point.
        turboRechargeDelay = 1f;
    }

    public void CancelTurbo()
    {
        turboBoost = 0f;
        dashBoost = 0f;
    }

    public void Jump(float power)
    { 
        GetComponent<Rigidbody>().AddForce(new Vector3(0f, power, 0f));
        // Starts the jump timer that Update counts down during play.
        jumpTimer = JUMP_RESET_TIME;
    }

    public override bool Stun(Vector3 direction, int strength)
    {
        if (base.Stun(direction, strength))
        {
            // The stun animation is skipped while knocked down, so it does not override the
            // knockdown pose; the base result is still returned.
            if (this.AnimationState != CharacterSpriteScript.AnimationStates.KnockedDown)
            {
                move = 0f;
                SetAnimationState(AnimationActionManager.Actions.Stunned, CharacterSpriteScript.AnimationStates.Stunned);
                metric.TimesStunned++;
            }
            return true;
        }
        return false;
    }

    public override bool Knockdown(Vector3 direction, bool overrideStunTimer = false, bool overrideInivincibleTimer = false, bool upForce = true, float forceFactor = 1, float upForceFactor = 1, bool koFromStun = false)
    { 
        if (base.Knockdown(direction, overrideStunTimer, overrideInivincibleTimer, upForce, forceFactor, upForceFactor, false))
        {
            move = 0f;
            SetAnimationState(AnimationActionManager.Actions.KnockedDown, CharacterSpriteScript.AnimationStates.KnockedDown);
            metric.TimesKOed++;
            return true;
        }
        return false;
    }

    public override void GrabBall(Ball ball)
    {
        // Assignment goes through the scene, and pass intent and idle time are only reset when it
        // succeeds.
        if (ball != null && !HasBall && GameGlobal.SceneScript.AssignBallToPlayer(ball, this))
        {
            CanPass = false;
            ResetIdleTimer();
        }
    }

    public void UpdateAnimation(Player player, Animations animation, float animationTimer, out int frame, out bool animationOver)
    {
        this.animationActionManager.UpdateAnimation(animation, animationTimer, out frame, out animationOver);
    }

    public void ResetAnimationTimer()
    {
        this.playerSpriteScript.ResetAnimationTimer();
    }

    public void DunkUpdate()
    {
        metric.DunksSlammed++;
    }

    /// <summary>
    /// Builds a player object from the shared prefab, names it after type and 1-based id, and
    /// attaches the subclass for the type. With addScript it also adds the sprite script and runs
    /// init. Otherwise the component is returned uninitialised.
    /// </summary>
    public static Player Create(PlayerTypes type, int id, bool isHomeTeam, bool addScript = true)
    {
        User user = new User(id, isHomeTeam);//temp constructor is to populate teams with players and ai

        GameObject playerObject = MonoBehaviour.Instantiate(GameResources.GetPlayerPrefab());
        playerObject.name = type.ToString() + " " + (id + 1);

        // The collider is found by path under the new name and then renamed, so a later player
        // created with the same name does not match it.
        GameObject playerCollider = GameObject.Find(playerObject.name + "/Player Collider");
        playerCollider.name = playerObject.name + " collider";


        Player player = null;

        switch (type)
        {
            case PlayerTypes.Soccerman:
                player = playerObject.AddComponent<SoccerPlayer>();
                break;
            case PlayerTypes.Hockeyman:
                player = playerObject.AddComponent<HockeyPlayer>();
                break;
            case PlayerTypes.Eggman:
                player = playerObject.AddComponent<FootballPlayer>();
                break;
            case PlayerTypes.Basketman:
                player = playerObject.AddComponent<BasketballPlayer>();
                if (GameGlobal.SceneScript != null)
                {
                    // A basketball player is given the hoop of its opponents, flattened to x/z.
                    Vector3 theirHoop = isHomeTeam ? GameGlobal.SceneScript.HomeTeamManager.TheirHoopPosition : GameGlobal.SceneScript.AwayTeamManager.TheirHoopPosition;
                    ((BasketballPlayer)player).TheirHoopPosition = new Vector2(theirHoop.x, theirHoop.z);
                }
                break;
            case PlayerTypes.Rollergirl:
                player = playerObject.AddComponent<RollerDerby>();
                break;
            case PlayerTypes.Batsman:
                player = playerObject.AddComponent<BaseballPlayer>();
                break;
        }

        if(player != null)
        {
            if(player.SpecialTurboKO)
            {
                // KO types turn their extra collider into a Default-layer trigger object that
                // carries a KOColliderScript pointing back at this player.
                Transform extraColliderObject = playerObject.transform.Find("Extra Collider");
                extraColliderObject.gameObject.layer = LayerMask.NameToLayer("Default");
                KOColliderScript KOScript = extraColliderObject.gameObject.AddComponent<KOColliderScript>();
                KOScript.Player = player;
            }

            if (addScript)
            {
                playerObject.AddComponent<PlayerSpriteScript>();
                player.init(user, playerObject, id, isHomeTeam, GameGlobal.SceneScript.Scale, playerCollider);
                player.attackColliderScript.MyCollider = playerCollider;
            }
        }
        else
        {
            Debug.LogError("player null???? WWWAAATTT: " + type);
        }        

        return player;
    }

    /// <summary>
    /// Tints a player's sprite renderers. The shine, turbo-empty and ball-carrier renderers may be
    /// null; turbo-empty is only tinted when the secondary shine exists. The ball-carrier pair get
    /// the primary colour brightened at 70% alpha.
    /// </summary>
    public static void SetTeamColor(Color skinTone, SpriteRenderer rBase, SpriteRenderer rC1, SpriteRenderer rC1shine, SpriteRenderer rC2, SpriteRenderer rC2shine, SpriteRenderer rSkin, SpriteRenderer rBallCarrier1, SpriteRenderer rBallCarrier2, SpriteRenderer rTurboEmpty, Color c1, Color c1shine, Color c2, Color c2shine)
    {
        rBase.color = Color.white;
        rC1.color = c1;
        if (rC1shine != null)
        {
            rC1shine.color = c1shine;
        }
        rC2.color = c2;
        if (rC2shine != null)
        {
            rC2shine.color = c2shine;
            if (rTurboEmpty != null)
            {
                rTurboEmpty.color = c2shine;
            }
        }
        rSkin.color = skinTone;

        if ((rBallCarrier1 != null) && (rBallCarrier2 != null))
        {
            Color c = ColorUtility.Brighten(c1, 0.7f);
            rBallCarrier1.color = new Color(c.r, c.g, c.b, 0.7f);
            rBallCarrier2.color = rBallCarrier1.color;
        }
    }

    /// <summary>
    /// Steers the AI stick toward the next path node. On finishing it clears Destination; on error
    /// it leaves the stick unchanged.
    /// </summary>
    public void SetAiStickForPathfinding()
    {
        bool finished = false, error = false;

        Vector3 nextpoint = GetNextNode(out finished, out error);

        if (!error && !finished)
        {
            PATH_DEBUG += "ai stick to " + nextpoint.ToString();
            aiScript.StickToPoint(nextpoint);
        }
        else if (finished == true)
        {
            
            Destination = null;
        }

    }

    /// <summary>
    /// Applies physics each fixed step: walk to a set Destination when auto-moving, otherwise apply
    /// the move from handleControls. A stunned player's pulse clock is held at its slowest
    /// interval, so movement restarts slowly.
    /// </summary>
    public override void FixedUpdate()
    {
        if (GameGlobal.SceneScript == null || GameGlobal.SceneScript.Paused)
        {
            return;
        }

        LimitVelocity();
        if (!Stunned)
        {
            moveClock.Update(Time.deltaTime);
            if (Destination.HasValue && !AtDestination && GameGlobal.SceneScript.AutoMove)
            {
                MoveToDestination(Time.fixedDeltaTime, false);
            }
            else
            {
                Move(move);
            }
        }
        else
        {
            moveClock.Reset(SlowestMovementTimeUntilTick);
        }
    }

    /// <summary>
    /// Runs per-frame logic in order: base update, pause check, regions, timers, boosts, stamina,
    /// health, metrics, then game-state handling and the protection flash. It does nothing until
    /// the ball collider exists.
    /// </summary>
    public override void Update()
    {
        if (BallCollider == null)
        {
            return;
        }

        // Captured before the base update so the frame a stun ends can be detected and the player
        // returned to idle with cleared buttons.
        bool wasStunnedBeforeUpdate = Stunned;
        base.Update();
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }

        if (StartButtonPressed(true))
        {
            GameGlobal.SceneScript.Pause(true, RewiredPlayer);
        }

        // Region test: above C1's z or below C2's z, then left or right beyond A1's or A2's x on
        // that side. Midfield means neither left nor right and |x| under B1's x. With A1.x = 5, a
        // player above at x = -6 is left.
        Vector3 mirroredPosition = new Vector3(Mathf.Abs(Position.x), 0f, Position.z);
        playerAbove = Position.z > C1PathPoint.z;
        playerBelow = Position.z < C2PathPoint.z;
        playerLeft = (playerAbove && Position.x < -A1PathPoint.x) || (playerBelow && Position.x < -A2PathPoint.x);
        playerRight = (playerAbove && Position.x > A1PathPoint.x) || (playerBelow && Position.x > A2PathPoint.x);
        playerMidfield = !playerLeft && !playerRight && mirroredPosition.x < B1PathPoint.x;

        if (swapTimer > 0f)
        {
            swapTimer -= Time.deltaTime;
        }

        if (inDunkZoneTime > 0f)
        {
            // Decays from the stay value of 1 to 0 in 0.1 s.
            inDunkZoneTime -= Time.deltaTime * 10f;
        }

        if (wasStunnedBeforeUpdate && !Stunned)
        {
            SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
            Controls.SportsballControllers.ResetAllButtons(ControllerConfigurationId);
        }

        if (dashBoost < 0.1f)
        {
            dashBoost = 0f;
        }
        else
        {
            if (SpecialDashOnSteal)
            {
                addTrail();
            }
            // Decays exponentially by dashBoost × DashBoostDecay per second and snaps to 0 below
            // 0.1; the trail only shows for SpecialDashOnSteal types.
            dashBoost -= Time.deltaTime * dashBoost * DashBoostDecay;
        }

        if (turboBoost < 0.06f)
        {
            turboBoost = 0f;
            TurboKOing = false;
        }
        else
        {
            // Decays exponentially; fire particles appear under the shadow while turbo is above
            // the protection threshold.
            turboBoost -= Time.deltaTime * turboBoost * TurboBoostDecay;
            if (turboBoost > TurboBoostAmount * TURBO_EFFECT_PERCENT)
            {
                Vector3 shadowPosition = playerSpriteScript.Shadow.transform.position;
                Particles.AddParticle("fire", 5, new List<Particles.Behaviors>() { Particles.Behaviors.AnimateOnce }, 20,
                    new Vector3(shadowPosition.x, shadowPosition.y, shadowPosition.z - 0.01f), Vector3.zero,
                    playerSpriteScript.Scale, Color.white, playerSpriteScript.GetRenderer(5).sortingOrder + 1, 1f, false);
            }

            if (turboBoost > TurboBoostAmount * TURBO_KO_PERCENT)
            {
                if (TurboKOing && SpecialTurboKO)
                {
                    addTrail();
                }
            }
            else
            {
                TurboKOing = false;
            }
        }

        turboRechargeDelay += 50f * Time.deltaTime;
        if (turboRechargeDelay >= 1f)
        {
            // Adds one stamina point per threshold crossing and caps it at StaminaRechargeTime.
            stamina++;
            turboRechargeDelay = 0f;
            if (stamina >= StaminaRechargeTime)
            {
                stamina = StaminaRechargeTime;
            }
        }

        if (attackBoost > 0.1f)
        {
            // Decays linearly by 10 per second and snaps to 0 at or below 0.1.
            attackBoost -= Time.deltaTime * 10f;
        }
        else
        {
            attackBoost = 0f;
        }

        idleTimer += Time.deltaTime;
        hpTimer += Time.deltaTime;
        if (hpTimer > 5f)
        {
            // Restores one hit point every 5 seconds, up to MaxHitPoints.
            if (hitPoints < MaxHitPoints)
            {
                hitPoints++;
            }
            hpTimer = 0f;
        }

        metric.PlayTime += Time.deltaTime;
        if (IsAi)
        {
            metric.AiTime += Time.deltaTime;
        }

        if (HasBall)
        {
            metric.BallCarryTime += Time.deltaTime;
            // The carrier drops the ball straight down on game over, or on a score when the scene
            // drops the ball on scoring.
            if ((GameGlobal.SceneScript.GameState == SceneScript.GameStates.Scored && GameGlobal.SceneScript.DropOnScore) || GameGlobal.SceneScript.GameState == SceneScript.GameStates.GameOver)
            {
                LoseBall(Vector3.down);
            }
        }

        attackInfo.Update(this, Time.deltaTime);

        switch (GameGlobal.SceneScript.GameState)
        {
            case SceneScript.GameStates.PlayersToPosition:
                if (Destination.HasValue)
                {
                    SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.MoveDefense);
                    aimDirection = transform.forward;
                    if (float.IsNaN(aimDirection.x) || float.IsNaN(aimDirection.y)) { Debug.LogError("delicious naan5 " + aimDirection); }
                }
                break;
            case SceneScript.GameStates.Anthem:
                genericTimer += Time.deltaTime;
                // During the anthem the aim circles at 10 radians per second, mirrored for the
                // home side. The body faces +x for home (Atan2(1,0) = 90°) and −x for away.
                aimDirection = new Vector2(Mathf.Cos(genericTimer * 10f) * (IsHomeTeam ? -1 : 1), Mathf.Sin(genericTimer * 10f));
                transform.eulerAngles = new Vector3(0f, Mathf.Atan2(IsHomeTeam ? 1 : -1, 0f) * Mathf.Rad2Deg, 0f);
                break;
            case SceneScript.GameStates.TipOff:
                move = 0f;
                break;
            case SceneScript.GameStates.Playing:
            case SceneScript.GameStates.Scored:
                // Cooldowns only count down in Playing and Scored, so they freeze during other
                // states.
                if (jumpTimer > 0f)
                {
                    jumpTimer -= Time.deltaTime;
                }
                if (temporarilyDisablePassButtonTimer > 0f)
                {
                    temporarilyDisablePassButtonTimer -= Time.deltaTime;
                }
                if (temporarilyDisableShootButtonTimer > 0f)
                {
                    temporarilyDisableShootButtonTimer -= Time.deltaTime;
                }
                DebugPlayerX = Position.x;
                DebugPlayerY = Position.y;
                DebugCurrentAction = CurrentAction;
                handleControls(Time.deltaTime);

                // Special attacks leave a trail until the attack is over; special charge shots
                // leave one while charging.
                if (CurrentAction == AnimationActionManager.Actions.Fighting && (SpecialKoAttack || SpecialSteal) && !attackInfo.AttackOver)
                {
                    addTrail();
                }
                else if (SpecialChargeShot && IsChargeShooting)
                {
                    addTrail();
                }

                checkForHittings();
                break;
            case SceneScript.GameStates.PreQuarterUp:
            case SceneScript.GameStates.QuarterUp:
            case SceneScript.GameStates.GameOver:
                aimDirection = transform.forward;
                break;
        }

        // Without the ball, any pending pass is cancelled and the ball images are cleared every
        // frame.
        if (!HasBall)
        {
            CanPass = false;
            playerSpriteScript.SetSprite(null, 3);
            playerSpriteScript.SetSprite(null, 11);
        }

        if (IsProtected)
        {
            spriteScript.GetRenderer(4).enabled = true;
            colorClock.Update(Time.deltaTime);
            // Alternates the team colours on each colorClock tick. When the tick count passes 1,
            // the clock resets and the cycle starts again.
            switch (colorClock.Ticks)
            {
                case 0:
                    spriteScript.GetRenderer(4).color = Color.black;
                    spriteScript.GetRenderer(6).color = ColorSecondary;
                    spriteScript.GetRenderer(8).color = ColorPrimary;
                    spriteScript.GetRenderer(7).color = ColorSecondaryShine;
                    spriteScript.GetRenderer(9).color = ColorPrimaryShine;
                    break;
                case 1:
                    spriteScript.GetRenderer(4).color = Color.white;
                    spriteScript.GetRenderer(6).color = ColorPrimary;
                    spriteScript.GetRenderer(8).color = ColorSecondary;
                    spriteScript.GetRenderer(7).color = ColorPrimaryShine;
                    spriteScript.GetRenderer(9).color = ColorSecondaryShine;
                    break;
                default:
                    colorClock.Reset();
                    break;
            }
        }
        else
        {
            // Leaving protection hides the flash renderer and restores the normal team colours.
            spriteScript.GetRenderer(4).enabled = false;
            spriteScript.GetRenderer(6).color = ColorPrimary;
            spriteScript.GetRenderer(8).color = ColorSecondary;
            spriteScript.GetRenderer(7).color = ColorPrimaryShine;
            spriteScript.GetRenderer(9).color = ColorSecondaryShine;
        }

        DebugAimDirection = aimDirection;
        DebugMoveDirection = moveDirection;
        DebugSpeed = speed;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only entering the dunk zone on the player's attacking half counts: home needs x > 0,
        // away needs x < 0, and dunks must be enabled.
        if (other.tag == "DunkZone" && SceneSelectorScript.DunksEnabled())
        {
            if ((IsHomeTeam && Position.x > 0f) || (!IsHomeTeam && Position.x < 0f))
            {
                inDunkZone = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving any dunk zone clears the flag, whichever half it is on.
        if (other.tag == "DunkZone")
        {
            inDunkZone = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "DunkZone")
        {
            inDunkZoneTime = 1f;
        }
    }

    /// <summary>
    /// Fixed speed ratings for display; unknown types get 0.
    /// </summary>
    public static int GetPlayerStatSpeed(PlayerTypes type)
    {
        switch (type)
        {
            case PlayerTypes.Soccerman:
                return 5;
            case PlayerTypes.Hockeyman:
                return 3;
            case PlayerTypes.Eggman:
                return 2;
            case PlayerTypes.Rollergirl:
                return 4;
            case PlayerTypes.Basketman:
                return 4;
            case PlayerTypes.Batsman:
                return 3;
            default:
                return 0;    
        }

    }

    /// <summary>
    /// Fixed fight ratings for display; unknown types get 0.
    /// </summary>
    public static int GetPlayerStatFight(PlayerTypes type)
    {
        switch (type)
        {
            case PlayerTypes.Soccerman:
                return 1;
            case PlayerTypes.Hockeyman:
                return 4;
            case PlayerTypes.Eggman:
                return 5;
            case PlayerTypes.Rollergirl:
                return 3;
            case PlayerTypes.Basketman:
                return 1;
            case PlayerTypes.Batsman:
                return 2;
            default:
                return 0;
        }
        
    }
    /// <summary>
    /// Fills the localized shots template with the two goal kinds each type can score on; types not
    /// listed get the undefined text.
    /// </summary>
    public static string GetPlayerStatShots(PlayerTypes type)
    {
        string shots = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StatShots____);
        string net = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StatShotNet);
        string hoop = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StatShotHoop);
        string field = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StatShotPosts);
        switch (type)
        {
            case PlayerTypes.Soccerman:
                return string.Format(shots, net, field);
            case PlayerTypes.Hockeyman:
                return string.Format(shots, net, net);
            case PlayerTypes.Eggman:
                return string.Format(shots, net, field);
            case PlayerTypes.Rollergirl:
                return string.Format(shots, net, net);
            case PlayerTypes.Basketman:
                return string.Format(shots, hoop, field);
            case PlayerTypes.Batsman:
                return string.Format(shots, field, net);
        }
        return GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.UNDEFINED);//add here if enum ever added to
    }
}
