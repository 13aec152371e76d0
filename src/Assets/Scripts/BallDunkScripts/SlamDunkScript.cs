/*
 * Plays the slam-dunk cutscene for one player and ball. Init caches the child renderers and hoop
 * markers once, and Play resets clocks, flags and per-player tuning before each dunk. Update then
 * moves the dunker leftward along a jump arc on every unpaused frame. While the ball is held, the
 * distance from dunker to hoop sets the background tint and the flashes, and decides whether a
 * press (or the CPU's random trigger distance) scores. After release the ball falls, scores with a
 * net swish, or ricochets off the rim, and once the dunker is 6 units below its start Update
 * reports the result through EndDunk and hides the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Controls;

public class SlamDunkScript : MonoBehaviour
{		
    /// <summary>
    /// Seconds after Play during which Update clears the player's buttons, so a press carried over
    /// from before the dunk cannot release the ball.
    /// </summary>
    private const float BUTTON_PREVENT_TIME = .36f;
    private List<SpriteRenderer> coloredBgs = new List<SpriteRenderer>();
    private SpriteRenderer netFront;
    private SpriteRenderer netBack;
    Player player;
    Ball ball;
	private GameObject playerSlam;
	private GameObject ballGameObject;
	private Transform hoopPosition;
	/// <summary>
	/// Point the released ball is measured against to detect a rim hit; Init keeps HoopCenterBall's
	/// y and z but pins x to -3.
	/// </summary>
	Vector3 hoopPositionBallCheck;
    private SpriteRenderer ballRenderer;
    private SpriteRenderer playerRenderer;
    private float buttonPreventTimer;
    private float hoopX;
    private float steps;
    private float playerSlamOrigY;
    /// <summary>
    /// jump is the dunker's height above playerSlamOrigY and jumpAmt its vertical speed; each frame
    /// Update adds jumpAmt to jump and takes grav per second off jumpAmt, which gives a parabolic
    /// arc.
    /// </summary>
    private float jump;
    private float jumpAmt;

    //BallGravity
    private float grav = 4.4f;
    private float dunkScale;
    /// <summary>
    /// Downward step the released ball takes each frame; it starts at 0, or at .1 on a score or .4
    /// on a ricochet, and grows by .08 per second.
    /// </summary>
    private float ballGrav = 0f;
    private bool buttonPressed = false;
    private bool ballReleased = false;
    private bool scored = false;
    private string sprite = "";
    /// <summary>
    /// Ball offsets from the dunker, already multiplied by dunkScale: the first is used outside the
    /// scoring window, the second at release and the third inside the window.
    /// </summary>
    private Vector3 ballPositionOffset = new Vector3();
    private Vector3 ballPositionOffset2 = new Vector3();
    private Vector3 ballPositionOffset3 = new Vector3();
	private float slamDunkButtonDistanceMax;
    private float slamDunkButtonDistanceMin;
    /// <summary>
    /// Midpoint of the scoring window, where the background shows the full team colour.
    /// </summary>
    private float perfectDunkDistance;
    /// <summary>
    /// DunkDistance below which the CPU presses the button, drawn at random in Play.
    /// </summary>
    private float cpuDunkDistance;
	private Clock animClock = new Clock ();
    private Clock colorClock = new Clock();
	private Clock swishClock = new Clock ();
    private Clock flashClock = new Clock();
    private int controllerConfig;
    /// <summary>
    /// When true, Play uses the Debug_ values below instead of the player's tuning; when false,
    /// Play copies the player's tuning into them so they show the current values.
    /// </summary>
    public bool Debug_ApplyDunkChanges = false;
    public float Debug_AdjustSlamX = 0;
    public Vector2 Debug_SlamBallPosition = Vector2.zero;
    public Vector2 Debug_SlamBallPosition2 = Vector2.zero;
    public Vector2 Debug_SlamBallPosition3 = Vector2.zero;
    public float Debug_SlamDunkButtonDistanceMax = 0;
    public float Debug_SlamDunkButtonDistanceMin = 0;
    public float Debug_DunkScriptJumpAmount = 0;
    public float Debug_ReleasePositionDistance = 0;
    public float DebugY = 0;
    public float DebugPercent = 0;
	/// <summary>
	/// Distance left of the hoop centre at which a scored ball is placed on release.
	/// </summary>
	public float DunkedBallAdjust = 2.1f;
	/// <summary>
	/// Leftward speed of the dunker in units per second.
	/// </summary>
	public float stepRate = 3.8f;
	public float AnimRate = .02f;
    public bool Ricochet = false;
    /// <summary>
    /// If the dunker passes this DunkDistance without pressing, the ball is released as a rim
    /// ricochet.
    /// </summary>
    public float RicochetDistance = -4f;
    /// <summary>
    /// Dunker x minus hoop x, recomputed each frame while the ball is held; it shrinks as the
    /// dunker walks left.
    /// </summary>
    public float DunkDistance = 9999f;
   


    public Ball Ball { get {return ball;} }


    /// <summary>
    /// Needs Init to have run first, since it uses the renderers and dunkScale Init sets. Resets
    /// all per-dunk state so the same object can be reused for every dunk.
    /// </summary>
    public void Play(Player p, Ball b) {
		animClock.TimeUntilTick = AnimRate;
		animClock.Reset ();		
        colorClock.TimeUntilTick = .04f;
        colorClock.Reset();	
		swishClock.TimeUntilTick = AnimRate;
		swishClock.Reset ();

        player = p;
        ball = b;

        // Types listed in the switch keep the per-type sprite prefix and get a ball sorting order
        // either side of 30100; any other type falls back to the generic slam sprites and keeps
        // the current order.
        sprite = "slam-" + player.Type;

        switch (player.Type)
        {
            case Player.PlayerTypes.Soccerman:
                ballRenderer.sortingOrder = 30099;
                break;
            case Player.PlayerTypes.Hockeyman:
            case Player.PlayerTypes.Eggman:
            case Player.PlayerTypes.Rollergirl:
            case Player.PlayerTypes.Basketman:
            case Player.PlayerTypes.Batsman:
                ballRenderer.sortingOrder = 30101;
                break;
            default:
                sprite = "slam";
                break;
        }

        gameObject.SetActive(true);

        buttonPressed = false;
        ballReleased = false;
		scored = false;

        steps = ((Mathf.Abs(hoopX) + p.SlamX) / stepRate);
        jumpAmt = p.SlamDunkScriptJump;
        jump = 0;
        ballGrav = 0;
        Ricochet = false;
        buttonPreventTimer = BUTTON_PREVENT_TIME;

        controllerConfig = p.ControllerConfigurationId;
        
        hoopX = gameObject.transform.Find("SlamDunkHoop-Front").localPosition.x;
        playerSlam.transform.localPosition = new Vector3(hoopX + p.SlamX - 1.28f, playerSlamOrigY, 0);
        ballGameObject.transform.localPosition = new Vector3(playerSlam.transform.localPosition.x + ballPositionOffset.x, playerSlam.transform.localPosition.y + ballPositionOffset.y, 0);
        ballRenderer.sprite = GameResources.GetSprite("dunk-" + ball.Type);

        //set dunk offsets
        ballPositionOffset = p.SlamBallPosition * dunkScale;
        ballPositionOffset2 = p.SlamBallPosition2 * dunkScale;
        ballPositionOffset3 = p.SlamBallPosition3 * dunkScale;

        playerRenderer.sprite = GameResources.GetSprite(sprite + "_0");
		// Home players are mirrored on x so the dunk runs the other way on screen; local positions
		// and distances are unchanged.
		if (p.IsHomeTeam) {
			transform.localScale = new Vector3 (-1, 1, 1);
		} else {
			transform.localScale = new Vector3(1, 1, 1);
		}


		slamDunkButtonDistanceMax = p.SlamDunkButtonMax;
		slamDunkButtonDistanceMin = p.SlamDunkButtonMin;

        // Example: with min 1 and max 3 the perfect distance is 2.
        perfectDunkDistance = ((slamDunkButtonDistanceMin + slamDunkButtonDistanceMax)/2);

        if (Debug_ApplyDunkChanges ) {
            playerSlam.transform.localPosition = new Vector3(hoopX + Debug_AdjustSlamX - 1.28f, playerSlamOrigY, 0);
            ballPositionOffset = (Debug_SlamBallPosition * dunkScale);
            ballPositionOffset2 = (Debug_SlamBallPosition2 * dunkScale);
            ballPositionOffset3 = (Debug_SlamBallPosition3 * dunkScale);


            slamDunkButtonDistanceMax = Debug_SlamDunkButtonDistanceMax;
            slamDunkButtonDistanceMin = Debug_SlamDunkButtonDistanceMin;
            jumpAmt = Debug_DunkScriptJumpAmount;

        } else { 
            
            Debug_AdjustSlamX = p.SlamX;
            Debug_SlamBallPosition = p.SlamBallPosition;
            Debug_SlamBallPosition2 = p.SlamBallPosition2;
            Debug_SlamBallPosition3 = p.SlamBallPosition3;
            Debug_SlamDunkButtonDistanceMax = p.SlamDunkButtonMax;
            Debug_SlamDunkButtonDistanceMin = p.SlamDunkButtonMin;
            Debug_DunkScriptJumpAmount = jumpAmt;
        }
        
        // Chooses where the CPU presses. With min 1 and max 3, Pro picks a trigger from 1 to 3,
        // Rookie from 0 to 4 and other levels from .5 to 3.5, so weaker CPUs can press too early
        // or too late and miss.
        switch (GameGlobal.ActiveGame.CpuLevel)
        {
            case Team.CpuLevels.Pro:
                cpuDunkDistance = UnityEngine.Random.Range(slamDunkButtonDistanceMin, slamDunkButtonDistanceMax);
                break;
            case Team.CpuLevels.Rookie:
                cpuDunkDistance = UnityEngine.Random.Range(slamDunkButtonDistanceMin - 1, slamDunkButtonDistanceMax + 1);
                break;
            default:
                cpuDunkDistance = UnityEngine.Random.Range(slamDunkButtonDistanceMin -.5f, slamDunkButtonDistanceMax +.5f);
                break;
        
        }

    }

	/// <summary>
	/// Caches the tinted background renderers, the net renderers animated on a score, the dunker
	/// and ball objects scaled by dunkScale, and the hoop markers.
	/// </summary>
	public void Init(float dunkScale) {
        this.dunkScale = dunkScale;

        coloredBgs = new List<SpriteRenderer>();
        coloredBgs.Add(gameObject.transform.Find("SlamDunkBG/bg-color").GetComponent<SpriteRenderer>());
        coloredBgs.Add(gameObject.transform.Find("SlamDunkBG/top-bar").GetComponent<SpriteRenderer>());
        coloredBgs.Add(gameObject.transform.Find("SlamDunkBG/bottom-bar").GetComponent<SpriteRenderer>());
        coloredBgs.Add(gameObject.transform.Find("SlamDunkBG/fade-side-left").GetComponent<SpriteRenderer>());
        coloredBgs.Add(gameObject.transform.Find("SlamDunkBG/fade-side-right").GetComponent<SpriteRenderer>());

        netBack = gameObject.transform.Find("SlamDunkBG/net-back").GetComponent<SpriteRenderer>();
        netFront = gameObject.transform.Find("SlamDunkBG/net-front").GetComponent<SpriteRenderer>();

        gameObject.transform.Find("SlamDunkBall").transform.localScale = new Vector2(dunkScale, dunkScale);
        gameObject.transform.Find("SlamDunker").transform.localScale = new Vector2(dunkScale, dunkScale);
        playerSlam = gameObject.transform.Find("SlamDunker").gameObject;
        playerRenderer = playerSlam.GetComponent<SpriteRenderer>();
        playerSlamOrigY = playerSlam.transform.localPosition.y;
        ballGameObject = gameObject.transform.Find("SlamDunkBall").gameObject;
        ballRenderer = ballGameObject.GetComponent<SpriteRenderer>();
		hoopPosition = gameObject.transform.Find("SlamDunkBG/HoopCenter");
		// Shifts the hoop marker .2 right in world space, so DunkDistance is measured from the
		// shifted position.
		hoopPosition.position = new Vector3(hoopPosition.position.x + .2f, hoopPosition.position.y, hoopPosition.position.z);

		hoopPositionBallCheck = gameObject.transform.Find("HoopCenterBall").localPosition;
		
		hoopPositionBallCheck = new Vector3(-3, hoopPositionBallCheck.y, hoopPositionBallCheck.z);

    }

	void Start(){
        flashClock.TimeUntilTick = .02f;

	}

    void Update()
    {
        
        
        if (GameGlobal.SceneScript.Paused) return;
        animClock.Update(Time.deltaTime);
        // Resetting once Ticks exceeds 1 keeps the frame suffix for the walk frames low, and the
        // in-window frames are offset from it by 2.
        if (animClock.Ticks > 1) animClock.Reset();
        colorClock.Update(Time.deltaTime);
        flashClock.Update(Time.deltaTime);
        // Counts the prevent window down and clears the player's buttons on every frame until it
        // runs out.
        if (buttonPreventTimer > 0)
        {
            buttonPreventTimer -= Time.deltaTime;
            SportsballControllers.ResetAllButtons(player.ControllerConfigurationId);
        }

        float play_y = playerSlamOrigY + jump;
        // Moves the dunker left by stepRate per second at the height set by the previous frame's
        // jump.
        playerSlam.transform.localPosition = new Vector3(playerSlam.transform.localPosition.x -(stepRate * Time.deltaTime), play_y , 0);

        if (ballReleased)
        {
            ballGrav += .08f * Time.deltaTime;
			// On x, a scored ball drops straight, a ricochet moves right at 20 per second and a
			// miss drifts left at .4 per second. On y it falls by ballGrav per frame; a ricochet
			// adds .6, so with ballGrav starting at .4 it first rises .2 per frame.
			ballGameObject.transform.localPosition = new Vector3(ballGameObject.transform.localPosition.x + (scored ? 0 : Ricochet ? 20 * Time.deltaTime : -.4f * Time.deltaTime), ballGameObject.transform.localPosition.y - ballGrav + (Ricochet ? .6f : 0));

            if (scored == true) {
				swishClock.Update (Time.deltaTime);
                // Plays net frames 0 to 10 once, then holds frame 0.
                if (swishClock.Ticks <= 10)
                {
                    netFront.sprite = GameResources.GetSprite("bg_net_front_" + swishClock.Ticks);
					netBack.sprite = GameResources.GetSprite("bg_net_back_" + swishClock.Ticks);
				}
				else {
					netFront.sprite = GameResources.GetSprite ("bg_net_front_0");
					netBack.sprite = GameResources.GetSprite ("bg_net_back_0");
				}

			}
        }
		
		jump += jumpAmt * Time.deltaTime;
		jumpAmt -= grav * Time.deltaTime;
		
		// play_y was taken before this frame's jump update, so the dunk ends on the first frame
		// that starts more than 6 below the original height.
		if (play_y < playerSlamOrigY - 6) {
			GameGlobal.SceneScript.EndDunk(scored);
			gameObject.SetActive (false);
		}
        DebugY = play_y;
        
        
        if (!ballReleased)
        {
            bool button = false;
            DunkDistance = playerSlam.transform.localPosition.x - hoopPosition.localPosition.x;
			bool isLegitDunk = DunkDistance> slamDunkButtonDistanceMin && DunkDistance < slamDunkButtonDistanceMax;
			// Background brightness falls off linearly and reaches 0 two units from the perfect
			// distance. Example: perfect 2 and distance 2.5 give 1 - .25 = .75 of the team's
			// primary colour.
			float percentColored = Mathf.Clamp01(1 - (Mathf.Abs(perfectDunkDistance - DunkDistance) * .5f));
            Color newColor = player.IsHomeTeam ? new Color(GameGlobal.ActiveGame.HomeColorSet.Primary.r * percentColored, GameGlobal.ActiveGame.HomeColorSet.Primary.g * percentColored, GameGlobal.ActiveGame.HomeColorSet.Primary.b * percentColored) : new Color(GameGlobal.ActiveGame.AwayColorSet.Primary.r * percentColored, GameGlobal.ActiveGame.AwayColorSet.Primary.g * percentColored, GameGlobal.ActiveGame.AwayColorSet.Primary.b * percentColored);
            if (isLegitDunk)
            {
                // check for more flashes
                if (colorClock.Ticks % 2 == 0)
                {
                    // Inside the window the background switches to the secondary colour on even
                    // colorClock ticks, and bulbs may flash.
                    newColor = player.IsHomeTeam ? GameGlobal.ActiveGame.HomeColorSet.Secondary : GameGlobal.ActiveGame.AwayColorSet.Secondary;
                }
                FlashBulbs(4);
                
            }
            foreach (SpriteRenderer coloredbg in coloredBgs)
            {
                coloredbg.color = newColor;
            }

            DebugPercent = percentColored;

			// Outside the window the dunker uses frame Ticks and the first ball offset; inside it
			// uses frame Ticks + 2 and the third offset, so the pose changes while a press would
			// score.
			if (!isLegitDunk) {
				playerRenderer.sprite = GameResources.GetSprite (sprite + "_" + animClock.Ticks);
				ballGameObject.transform.localPosition = new Vector3 (playerSlam.transform.localPosition.x + ballPositionOffset.x, playerSlam.transform.localPosition.y + ballPositionOffset.y, 0);
			} else {
				playerRenderer.sprite = GameResources.GetSprite (sprite + "_" + (animClock.Ticks + 2));
				ballGameObject.transform.localPosition = new Vector3 (playerSlam.transform.localPosition.x + ballPositionOffset3.x, playerSlam.transform.localPosition.y + ballPositionOffset3.y, 0);
			}
			


            // No press is read until the prevent timer has run out.
            if (buttonPreventTimer <= 0)
            {
                if (player.IsAi)
                {
                    // The AI presses once the shrinking distance falls below its chosen trigger.
                    if (DunkDistance < cpuDunkDistance)
                    {
                        button = true;
                    }
                }
                else
                {
					// Human input reacts only on the frame the A button goes down on the player's
					// Rewired player.
					button = player.RewiredPlayer.GetButtonDown("A");
                }
            }

            // A press releases the ball from the second offset; if the dunker is inside the window
            // on that frame, the ball is instead snapped to the hoop and counted as scored.
            if (!buttonPressed && button == true)
            {
				player.PlaySFX (Character.SFXes.Shoot);
                playerRenderer.sprite = GameResources.GetSprite(sprite + "_4");
                buttonPressed = true;
                ballReleased = true;
                ballRenderer.sortingOrder = 30101;
                ballGameObject.transform.localPosition = new Vector3(playerSlam.transform.localPosition.x + ballPositionOffset2.x, playerSlam.transform.localPosition.y + ballPositionOffset2.y, 0);
				if (isLegitDunk) {
                    ballGameObject.transform.localPosition = new Vector3(hoopPosition.localPosition.x - DunkedBallAdjust, hoopPosition.localPosition.y);
					scored = true;
					ballGrav = .1f;
                }

            } else if (DunkDistance < RicochetDistance)
            {
                // With no press before RicochetDistance, the ball is released on its own as a rim
                // ricochet and can no longer score.
                ballGrav = .4f;
                ballReleased = true;
                Ricochet = true;
                if (ball != null) ball.PlaySound(Ball.SFXes.Rim);
            }
		} else {
			
            if (!scored)
            {

				// A missed ball that comes within 1 unit of the rim check point becomes a ricochet
				// and plays the rim sound, on every frame it stays that close.
				var dist = Vector3.Distance(ballGameObject.transform.localPosition, hoopPositionBallCheck);
                Debug_ReleasePositionDistance = dist;
                if (dist < 1)
				{
					Ricochet = true;
                    if (ball != null) ball.PlaySound(Ball.SFXes.Rim);
                }
			}
            else
            {
                // After a score the bulbs keep flashing with better odds than inside the window.
                FlashBulbs(2);
            }

			// Once the ball is released the background goes black.
			foreach (SpriteRenderer coloredbg in coloredBgs) {
                coloredbg.color = Color.black;
			}

        }

    }

    /// <summary>
    /// Spawns at most one camera-flash particle per call, gated by flashClock; randomChance sets
    /// how many ticks must pass since the last flash.
    /// </summary>
    public void FlashBulbs (int randomChance) {

        // Unity's int Random.Range excludes its max, so randomChance 2 needs more than 1 tick, and
        // 4 needs more than 1, 2 or 3 at random.
        if (flashClock.Ticks > UnityEngine.Random.Range(1, randomChance))
        {
            string effect = string.Empty;
            int lifeTime = 4;
            float yPos = 0;

            // Values 0 to 4 put the flash in the back or middle row 2 times in 5 each, and in the
            // front row 1 time in 5 with a longer life; each row has its own y band.
            switch (UnityEngine.Random.Range(0, 5))
            {
                case 0:
                case 1:
                    effect = "Flash_back";
                    yPos = UnityEngine.Random.Range(.69f, 1.05f);
                    break;
                case 2:
                case 3:
                    effect = "Flash_middle";
                    yPos = UnityEngine.Random.Range(-0.2f, .35f);
                    break;
                case 4:
                    effect = "Flash_front";
                    yPos = UnityEngine.Random.Range(-1.81f, -1f);
                    lifeTime = 5;
                    break;
            }
            var p = Particles.AddParticle(effect, lifeTime, new List<Particles.Behaviors> { Particles.Behaviors.AnimateOnce, Particles.Behaviors.LifeTime }, 8, Vector3.zero, Vector3.zero, 1f, Color.white, 30001, dunkScale, RandomUtility.Bool);
            p.SetParent(this.transform);
            p.SetScale(dunkScale);
            // The x is random from -5 to 5 relative to the dunk object, since the particle is
            // parented to it.
            p.SetPosition(new Vector3(UnityEngine.Random.Range(-5f, 5f), yPos), true);
            // The camera sound starts only when it is not already playing, so overlapping flashes
            // do not stack it.
            if (!GameGlobal.SceneScript.IsArenaSoundPlaying(ArenaAudioScript.Sounds.camera)) {
                GameGlobal.SceneScript.PlayArenaSound(ArenaAudioScript.Sounds.camera);
            }
            // Resetting restarts the wait before the next flash.
            flashClock.Reset();
        }

    }


}
