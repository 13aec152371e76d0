/*
 * Base MonoBehaviour for a match scene: it wires up the camera, arena, audio and pause menu,
 * tracks the balls in play and moves the match through its GameStates. Unity calls Awake, which
 * subscribes to controller events, then Start, which runs init and commonInit, then Update every
 * frame and FixedUpdate on the physics step. Update runs updateScene, which waits for the scene
 * transition to open, handles the pause menu and quitting, updates controllers and removes deleted
 * balls. FixedUpdate walks players to their start spots. A dunk begins with SlamDunk and must end
 * with EndDunk, which relies on the dunkPlayer that SlamDunk stored. Subclasses supply the stats
 * hooks and may override the virtual steps.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections.Generic;

using Rewired;

public abstract class SceneScript : MonoBehaviour
{

    /// <summary>
    /// The pause menu, SlamDunk and FixedUpdate compare states by name only, so the order of these
    /// values does not matter to the code shown.
    /// </summary>
    public enum GameStates { Initializing, PlayersEnterArena, Anthem, PlayersToPosition, AllReady, TipOff, Playing, Dunking, Scored, PreQuarterUp, QuarterUp, PreGameOver, GameOver, }

    /// <summary>
    /// Action ids given to the two pause menu items in initMenu and read back from
    /// Menu.ManuallySelectedAction in updateScene, so the two places must use the same values.
    /// </summary>
    private const int UNPAUSE_ACTION = 0;
    private const int QUIT_ACTION = 1;

    public const float OFFSET_Y = 0;    // game object offset so the average height is off the texture
    public const float HORN_VOLUME_MODIFIER = 1.8f;

    public List<string> DEBUGAssignedControllers;

    private Menu currentMenu;

    private Transform transform2D;
    protected OverlayScript overlayScript;
    private Transform frontWall;

    /// <summary>
    /// Counter for ball ids: addBall takes its current value and then increments it, so ids start
    /// at 0 and are never reused within a scene.
    /// </summary>
    private int ballsCount;
    /// <summary>
    /// While set, CameraPosition reports the origin instead of the camera's position. updateScene
    /// clears it at the end of every frame.
    /// </summary>
    private bool cameraFrozen;

    /// <summary>
    /// Player who is mid-dunk, set by SlamDunk and cleared by EndDunk; EndDunk reads it without a
    /// null check.
    /// </summary>
    protected Player dunkPlayer;

    /// <summary>
    /// Seconds spent in PlayersToPosition; FixedUpdate teleports everyone home once it passes 5.
    /// </summary>
    protected float playersToPositionTimeout;


    protected GameObject scene3d;
    protected GameObject cameraObject;
    protected Camera cameraComponent;
    protected SlamDunkScript slamDunkScript;
    protected ArenaAudioScript arenaAudioScript;
    protected ArenaScript arenaScript;

    protected CameraScript cameraScript;

    /// <summary>
    /// Pixel-to-unit factor worked out in commonInit from the camera's orthographic size and passed
    /// to the arena, menu, balls and dunk display.
    /// </summary>
    protected float scale;
    protected float startTimer;

    protected NetworkManager networkManager;

    public Fans.ExcitementLevels DebugFansExcitementLevel;
    public float DebugCheerVolume;

    public bool DebugDoWave = false;
    public bool DebugWaveHomeTeam = true;

    public bool DrawPlayerOffscreenBubbles = true;

    public GameStates GameState;
    public Vector2 OrthographicScreenSize;

    /// <summary>
    /// Sprite scripts of live balls keyed by ball id, kept in step with Balls by addBall and
    /// removeBall.
    /// </summary>
    private Dictionary<int, BallSpriteScript> ballScripts = new Dictionary<int, BallSpriteScript>();

    /// <summary>
    /// Stays true until the scene transition reports opened; until then updateScene opens it and
    /// holds back gameplay.
    /// </summary>
    protected bool transitionShouldOpen = true;

    protected GameStats gameStats = new GameStats();

    /// <summary>
    /// Balls in play. addBall and removeBall are the only places shown that add or remove entries;
    /// the freeze, score and lookup methods all walk this list.
    /// </summary>
    public List<Ball> Balls = new List<Ball>();

    /// <summary>
    /// DebugBalls is assigned the Balls list itself in addBall and removeBall, so both names refer
    /// to one list.
    /// </summary>
    public List<Character> DebugCharactersWithBall = new List<Character>();
    public List<Ball> DebugBalls = new List<Ball>();

    public TeamManager HomeTeamManager;
    public TeamManager AwayTeamManager;

    /// <summary>
    /// Lock object for SlamDunk, so that two dunk requests arriving together cannot both switch the
    /// state to Dunking.
    /// </summary>
    protected object locky = new object();

    public abstract void initGameStats();
    public abstract void endGameStats();


    /// <summary>
    /// Looked up by path under the 3D root on first use and cached; scene3d must already be set by
    /// commonInit.
    /// </summary>
    public Transform FrontWall
    {
        get
        {
            if (frontWall == null)
            {
                frontWall = scene3d.transform.Find("Playfield/3D wall-front");
            }
            return frontWall;
        }
    }

    /// <summary>
    /// Found by name on first use and cached afterward; it throws if no object called "2D" exists.
    /// </summary>
    public Transform Transform2D
    {
        get
        {
            if (transform2D == null)
            {
                transform2D = GameObject.Find("2D").transform;
            }
            return transform2D;
        }
    }

    /// <summary>
    /// Default of -1 for scenes without a game clock; subclasses with a timer override it.
    /// </summary>
    public virtual float TimeLeft
    {
        get
        {
            return -1f;
        }
    }

    /// <summary>
    /// True in every state but Playing and Scored, meaning characters are steered by the scene
    /// rather than by normal play.
    /// </summary>
    public bool AutoMove
    {
        get
        {
            switch (GameState)
            {
                case GameStates.Playing:
                case GameStates.Scored:
                    return false;
                default:
                    return true;
            }
        }
    }

    public virtual bool DropOnScore
    {
        get { return true; }
    }

    /// <summary>
    /// False when the menu has not been built yet, so this check can run before initMenu.
    /// </summary>
    public bool Paused
    {
        get
        {
            return currentMenu != null && currentMenu.Active;
        }
    }

    /// <summary>
    /// Ignored for the first 2 seconds after the level loads and after GameOver. The pause sound
    /// volume is four times the sound option, capped at 1: 0.2 gives 0.8 and 0.5 gives 1. Pausing
    /// fades the overlay in and turns physics off; unpausing reverses both and then forces every
    /// body back to non-kinematic.
    /// </summary>
    public virtual void Pause(bool pause, Rewired.Player rewiredPlayer)
    {
        if (Time.timeSinceLevelLoad < 2 || GameState == GameStates.GameOver)
        {
            return;
        }
        PlayArenaSound(ArenaAudioScript.Sounds.pause, 0f, Mathf.Clamp01(GlobalOptions.SoundVolumeLevel * 4));

        currentMenu.ControllingPlayer = rewiredPlayer;
        currentMenu.Active = pause;

        if (pause)
        {
            overlayScript.Init(OverlayScript.States.FadeIn);
            RigidBodyManager.DisablePhysics();
        }
        else
        {
            overlayScript.Init(OverlayScript.States.FadeOut);
            RigidBodyManager.EnablePhysics();
            ForceEnablePhysicsOnGameObjects();
        }
    }

    /// <summary>
    /// Makes each character's rigidbody non-kinematic, along with any rigidbody on its direct
    /// children (iterating a Transform visits only its immediate children), and does the same for
    /// every ball. Unpause calls it after physics is turned back on.
    /// </summary>
    public void ForceEnablePhysicsOnGameObjects()
    {
        foreach (var character in CharacterManager.AllCharacters)
        {
            character.Rigidbody.isKinematic = false;
            foreach (var child in character.transform)
            {
                Rigidbody rigidbody = ((Transform)child).GetComponent<Rigidbody>();
                if (rigidbody != null)
                {
                    rigidbody.isKinematic = false;
                }
            }
        }

        foreach (var ball in Balls)
        {
            ball.Rigidbody.isKinematic = false;
        }
    }

    /// <summary>
    /// Used as the menu's mic position in initMenu, so cameraObject must be set before the menu is
    /// built.
    /// </summary>
    public Vector3 CameraPosition
    {
        get
        {
            if (cameraFrozen)
            {
                return new Vector3();
            }
            return cameraObject.transform.position;
        }
    }

    public float Scale
    {
        get
        {
            return scale;
        }
    }

    public virtual bool IsSuddenDeath
    {
        get { return false; }
    }

    /// <summary>
    /// Returns the opposing side: true gives the away manager and false the home manager.
    /// </summary>
    public TeamManager TheirTeamManager(bool iAmHomeTeam)
    {
        return iAmHomeTeam ? AwayTeamManager : HomeTeamManager;
    }

    /// <summary>
    /// Must run before anything that uses the camera, arena, audio or menu. It clears metrics,
    /// hides the cursor and enables the mouse only if an assigned controller uses one.
    /// </summary>
    protected void commonInit()
    {
        Metrics.ClearAll();
        Cursor.visible = false;

        MouseScript.Enabled = false;
        MouseScript.Draw = false;

        foreach (GameGlobal.ControllerInfo ci in GameGlobal.AssignedControllers.Values)
        {
            if (ci.UsesMouse)
            {
                MouseScript.Enabled = true;
                break;
            }
        }

        // init our gamestats
        gameStats = new GameStats();
        gameStats.GameMode = GameGlobal.GameMode;
        // Only Practice and Credits set up stats here; other modes call initGameStats at some
        // other point.
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
                initGameStats();
                break;
        }

        // Registers this scene globally and resets character bookkeeping before any characters or
        // balls are created.
        GameGlobal.SceneScript = this;
        GameGlobal.CharacterCount = 0;
        CharacterManager.Init();

        scene3d = GameObject.Find("3D");
        cameraObject = GameObject.Find("2D/2D Camera");
        cameraComponent = cameraObject.GetComponent<Camera>();
        overlayScript = GameObject.Find("2D/2D Camera/Overlay").GetComponent<OverlayScript>();

        // get the screen sizes
        float orthoSizeY = cameraObject.GetComponent<Camera>().orthographicSize;
        // orthographic y measurement from center of screen to edge
        float orthoSizeX = orthoSizeY * Screen.width / Screen.height;   // orthographic x measurement from center of screen to edge
        // Half-extents of the visible area in world units. An orthographic size of 5.4 on a
        // 1920x1080 screen gives x = 5.4 * 1920 / 1080 = 9.6, so the view spans 9.6 units either
        // side of the camera.
        OrthographicScreenSize = new Vector2(orthoSizeX, orthoSizeY);

        cameraScript = cameraObject.GetComponent<CameraScript>();

        if (cameraObject == null)
        {
            // whoah whoah!
            Debug.LogError("No camera object!");
        }

        cameraComponent = cameraObject.GetComponent<Camera>();
        if (cameraComponent == null)
        {
            // whoah whoah!
            Debug.LogError("No camera component!");
        }

        // scale it all down to 1px = 0.01 unit
        int screenHeight = 1080;
        // Based on a 1080-pixel reference height: 1080 / 2 / 100 = 5.4, divided by the
        // orthographic size. An orthographic size of 5.4 gives a scale of 1, and a size of 2.7
        // gives 2.
        scale = (screenHeight / 2f / 100f) / cameraComponent.orthographicSize;

        Transform arena = scene3d.transform.Find("Playfield");
        arenaScript = arena.GetComponent<ArenaScript>();
        arenaScript.Init(this, scale, 0f);

        // The menu needs scale and the camera position, so it is built only after both are set.
        initMenu();

        Transform audioTransform = cameraObject.transform.Find("Mic");
        arenaAudioScript = audioTransform.GetComponent<ArenaAudioScript>();
        arenaAudioScript.Init();
        // The arena is given the audio script only after it has been initialized.
        arenaScript.AudioScript = arenaAudioScript;

        // The camera is told the arena's x scale, the half screen width and the floor width.
        cameraScript.Init(arena.localScale.x, OrthographicScreenSize.x, arenaScript.Floor3dWidth);

        // initial excitement
        SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
    }

    protected void pathfindingInit()
    {
        // Re-scans the active pathfinding graph; call it after the playfield geometry is in place.
        AstarPath.active.Scan();
    }

    /// <summary>
    /// Default start-up; subclasses override it and are expected to call commonInit, directly or
    /// through this base.
    /// </summary>
    protected virtual void init()
    {

        commonInit();

        if (GameGlobal.AssignedControllers.Count == 0)
        {
            Debug.LogWarning("No controllers active in SceneScript!");
        }
    }


    /// <summary>
    /// Sizes the dunk backdrop to twice the scene scale and deactivates the dunk display so it
    /// stays hidden until SlamDunkScript.Play runs. It needs cameraComponent and scale from
    /// commonInit.
    /// </summary>
    protected void initDunkery()
    {
        float orthoSizeY = cameraComponent.orthographicSize * 2;
        float orthoSizeX = orthoSizeY / Screen.height * Screen.width;   // orthographic x measurement from center of screen to edge
        float slamDunkHeight = scale * 2;
        GameObject.Find("SlamDunkBG").transform.localScale = new Vector2(slamDunkHeight, slamDunkHeight);

        GameObject slamDunkery = GameObject.Find("SlamDunkery");
        slamDunkery.SetActive(false);
        slamDunkScript = slamDunkery.GetComponent<SlamDunkScript>();
        slamDunkScript.Init(slamDunkHeight);
    }

    /// <summary>
    /// Hides the front wall, which enablePlayerWalls turns back on once players reach their start
    /// spots in FixedUpdate.
    /// </summary>
    protected void removePlayerWalls()
    {
        FrontWall.gameObject.SetActive(false);
    }

    protected void enablePlayerWalls()
    {
        FrontWall.gameObject.SetActive(true);
    }

    // return true if it's time to update the game
    protected virtual bool updateScene()
    {
        // The first frames only open the transition. While it is opening the method returns false
        // and nothing else runs; once it reports opened, the flag stops the check for the rest of
        // the scene.
        TransitionScript transition = TransitionScript.GetScript();

        if (transitionShouldOpen)
        {
            switch (transition.State)
            {
                case TransitionScript.States.closed:
                    transition.OpenTransition(false);
                    break;
                case TransitionScript.States.opening:
                    return false;
                case TransitionScript.States.opened:
                    transitionShouldOpen = false;
                    break;
            }
        }

        if (Paused)
        {
            // Keeps the open menu one unit below the camera in y, so it follows the camera as it
            // moves.
            currentMenu.Transform.position = new Vector3(cameraObject.transform.position.x,
                        cameraObject.transform.position.y - 1f,
                        cameraObject.transform.position.z);
            if (currentMenu.BackButtonHit)
            {
                Pause(false, null);
            }
        }
        else
        {
            // GetKey is true for as long as the key is held, but from the next frame Paused is
            // true and this branch no longer runs.
            if (UnityEngine.Input.GetKey(KeyCode.Escape))
            {
                Pause(true, null);
            }
        }

        Controls.SportsballControllers.Update(this);

        // Rebuilds the menu if it is missing; the menu action switch below reads it on every
        // frame.
        if( currentMenu == null)
        {
            // must be transitioning to a new scene pre-upd8
            Debug.LogWarning("Why is the menu null?");
            initMenu();
        }

        switch (currentMenu.ManuallySelectedAction)
        {
            case UNPAUSE_ACTION:
                Pause(false, null);
                break;
            case QUIT_ACTION:
                // Quitting counts as a quit in the stats unless the game had already reached
                // PreGameOver or GameOver. In both cases the title scene is loaded.
                gameStats.Quit = true;
                switch (GameState)
                {
                    case SceneScript.GameStates.PreGameOver:
                    case SceneScript.GameStates.GameOver:
                        gameStats.Quit = false;
                        break;
                }
                Application.LoadLevel((int)GameGlobal.SceneIds.Title);
                break;
        }

        if (Paused)
        {
            currentMenu.Update();
        }
        else
        {
            Particles.Update(Time.deltaTime);
            RowdyCloudManager.Update();

            // A player is off-screen once their x distance from the camera is more than the
            // half-width. With the camera at x = 0 and a half-width of 9.6, x = -10 is OffLeft, x
            // = 10 is OffRight and x = 9 is On.
            foreach (Player p in CharacterManager.AllPlayers)
            {
                if (p.Position.x - cameraObject.transform.position.x < -OrthographicScreenSize.x)
                {
                    p.IsOnCamera = Character.CameraVisibilities.OffLeft;
                }
                else if (p.Position.x - cameraObject.transform.position.x > OrthographicScreenSize.x)
                {
                    p.IsOnCamera = Character.CameraVisibilities.OffRight;
                }
                else
                {
                    p.IsOnCamera = Character.CameraVisibilities.On;
                }
            }

            // remove any balls that need to be deleted
            List<Ball> toRemove = new List<Ball>();
            foreach (Ball b in Balls)
            {
                if (b.DeleteNow)
                {
                    toRemove.Add(b);
                }
            }
            foreach (Ball b in toRemove)
            {
                removeBall(b);
            }
        }

        // The tick count in the file name gives each screenshot a different name.
        if (Input.GetKeyDown(KeyCode.F11))
        {
            // capture image from camera
            Application.CaptureScreenshot("SCREENSHOT-" + DateTime.Now.Ticks.ToString() + ".PNG");
        }

        // Any camera freeze is cleared every frame, so a freeze holds only until the end of the
        // current frame's updateScene.
        cameraFrozen = false;
        cameraScript.Frozen = false;

        return true;
    }

    /// <summary>
    /// Builds the pause menu with a random cursor and the Continue and Quit items, whose action ids
    /// updateScene reads each frame. The menu is rotated 90 degrees about x and starts inactive, so
    /// Paused is false until Pause activates it.
    /// </summary>
    protected void initMenu()
    {
        String cursor = GameResources.GetRandomCursor();

        currentMenu = new Menu(null, "Game Menu", GameResources.GetSprite(cursor + "0"), 0.024f, "font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, -100000, scale, 0.1f, new Vector3());

        currentMenu.MenuChange = GameObject.Find("SFX Menu Change").GetComponent<AudioSource>();
        currentMenu.MenuSelect = GameObject.Find("SFX Menu Select").GetComponent<AudioSource>();
        currentMenu.MenuCancel = GameObject.Find("SFX Menu Cancel").GetComponent<AudioSource>();

        currentMenu.MicPosition = CameraPosition;

        // add some stuff for options
        currentMenu.AddMenuItem(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Continue), Menu.Actions.ManualAction, UNPAUSE_ACTION);
        currentMenu.AddMenuItem(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Quit), Menu.Actions.ManualAction, QUIT_ACTION);
        currentMenu.Transform.Rotate(new Vector3(90f, 0f, 0f));

        currentMenu.Active = false;
    }


    /// <summary>
    /// Handles only the first ball in Balls that has WasScored set. The first pass takes the ball
    /// from its holder, marks it scored, moves the state to Scored and tells the goal. Once the
    /// ball says it is ready to reset, the score is logged a single time and its last holder and
    /// goal type are cleared. If the post-score timer has also expired, the ball is removed and the
    /// fans calm down.
    /// </summary>
    protected virtual void checkForScores()
    {
        Ball ball = null;
        foreach (Ball b in Balls)
        {
            if (b.WasScored)
            {
                ball = b;
                break;
            }
        }
        if (ball != null)
        {
            if (ball.HasOwner)
            {
                DropBall(ball);
            }
            if (!ball.ScoreAdded)
            {
                ball.SetScored(0, 0);
                GameState = GameStates.Scored;

                // Always signals the home team manager's opposing goal, whichever team scored.
                HomeTeamManager.TheirGoalScript.SetScored();
            }

            if (!ball.ScoreLogged && ball.BallScoredResetReady)
            {
                ball.ScoreLogged = true;
                ball.LastCharacterToHaveBall = null;
                ball.GoalType = GoalAreaScript.GoalTypes.Undefined;

                if (ball.PostScoreTimerExpired)
                {
                    removeBall(ball);
                    SetFanExcitementLevel(Fans.ExcitementLevels.Calm);
                }
            }
        }
    }

    /// <summary>
    /// The first ball gets id 0 and is named with id + 1, so a ball of type T is called "T 1". The
    /// same id keys ballScripts, and because ids keep rising, Dictionary.Add never sees a duplicate
    /// key here.
    /// </summary>
    protected Ball addBall(Ball.Types type, Vector3 position)
    {
        int id = ballsCount++;
        GameObject ballGameObject = Instantiate(GameResources.GetBallPrefab(type));
        ballGameObject.name = type.ToString() + " " + (id + 1);
        BallSpriteScript bodyScript = ballGameObject.GetComponent<BallSpriteScript>();
        Ball ball = Ball.Create(type, ballGameObject, bodyScript, id, scale, position);
        ballScripts.Add(id, bodyScript);
        Balls.Add(ball);

        DebugBalls = Balls;

        ClearMeshRenderer(ball.gameObject);

        return ball;
    }

    /// <summary>
    /// Undoes addBall: it ends the ball's metric, drops it from both collections and then destroys
    /// its sprites and object. Callers walking Balls must not call this inside their loop.
    /// </summary>
    protected void removeBall(Ball ball)
    {
        ball.EndMetric();

        Balls.Remove(ball);
        ballScripts.Remove(ball.Id);
        ball.BallSpriteScript.DestroyAll();
        ball.Destroy();

        DebugBalls = Balls;
    }

    protected void commonGamePlayEndGameStats()
    {
    }

    /// <summary>
    /// The hat-trick record counts only human players in games that are not against other humans,
    /// and keeps the highest value seen. The current scores are copied in before the stats are
    /// logged.
    /// </summary>
    protected void commonGamePlayMidGameStats()
    {

        foreach (Player player in CharacterManager.AllPlayers)
        {
            if (!gameStats.GameVsHuman && !player.IsAi && player.HatTricks > gameStats.MaxHatTricksByHumanVsCpu)
            {
                gameStats.MaxHatTricksByHumanVsCpu = player.HatTricks;
            }
        }
        gameStats.PointsScoredHomeTeam = GameGlobal.ActiveGame.HomeTeamScore;
        gameStats.PointsScoredAwayTeam = GameGlobal.ActiveGame.AwayTeamScore;

        GameGlobal.LogMidGameStats(gameStats);
    }

    public void LogAchievement_OffThePost()
    {
        gameStats.OffThePost = true;
    }

    public virtual List<StreakerFan> ReserveStreakerSlots()
    {
        return null;
    }

    public void SetGameObjectSeat(GameObject go, int row, int seat)
    {
        go.transform.position = Fans.GetFanPosition(row, seat);
    }

    public void StopMusic()
    {
        arenaAudioScript.Stop(ArenaAudioScript.Sounds.gameplayMusic);
    }

    public void PauseMusic()
    {
        arenaAudioScript.Pause(ArenaAudioScript.Sounds.gameplayMusic);
    }

    public void ResumeMusic()
    {
        arenaAudioScript.Resume(ArenaAudioScript.Sounds.gameplayMusic);
    }

    /// <summary>
    /// Gameplay music is stopped rather than paused here, and StopHamboniMusic resumes it
    /// afterward. The hambone track plays at 70% of the music volume.
    /// </summary>
    public void PlayHamboniMusic()
    {
        arenaAudioScript.Stop(ArenaAudioScript.Sounds.gameplayMusic);
        arenaAudioScript.Play(ArenaAudioScript.Sounds.hamboneyMusic, 0f, GlobalOptions.MusicVolumeLevel * 0.7f);
    }

    public void StopHamboniMusic()
    {
        arenaAudioScript.Stop(ArenaAudioScript.Sounds.hamboneyMusic);
        arenaAudioScript.Resume(ArenaAudioScript.Sounds.gameplayMusic);
    }

    public void PlayMarchingBandMusic()
    {
        arenaAudioScript.Stop(ArenaAudioScript.Sounds.gameplayMusic);
        arenaAudioScript.Play(ArenaAudioScript.Sounds.marchingBand, 0f, GlobalOptions.MusicVolumeLevel);
    }

    public void StopMarchingBandMusic()
    {
        arenaAudioScript.Stop(ArenaAudioScript.Sounds.marchingBand);
        arenaAudioScript.Resume(ArenaAudioScript.Sounds.gameplayMusic);
    }

    public void SetFanExcitementLevel(Fans.ExcitementLevels level)
    {
        arenaScript.SetFanExcitementLevel(level);
    }

    public void UpdateLights(float cameraX)
    {
        arenaScript.UpdateLights(cameraX);
    }

    public void ClearMeshRenderer(GameObject g)
    {
        MeshRenderer mr = g.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            mr.enabled = false;
        }
    }

    /// <summary>
    /// Hides the MeshRenderer on every active GameObject in the scene.
    /// </summary>
    public void ClearMeshRenderers()
    {
        object[] gameObjects = FindObjectsOfType(typeof(GameObject));
        foreach (object o in gameObjects)
        {
            GameObject g = (GameObject)o;
            ClearMeshRenderer(g);
        }
    }

    /// <summary>
    /// A negative volume, including the default of -1, means the current sound option level.
    /// </summary>
    public void PlayArenaSound(ArenaAudioScript.Sounds sound, float delay = 0, float volume = -1)
    {
        if (volume < 0)
        {
            volume = GlobalOptions.SoundVolumeLevel;
        }
        arenaAudioScript.Play(sound, delay, volume);
    }

    public bool IsArenaSoundPlaying(ArenaAudioScript.Sounds sound)
    {
        return arenaAudioScript.IsPlaying(sound);
    }

    /// <summary>
    /// Every NPC type is built from the player prefab and differs only in its starting height. The
    /// NPC is registered with CharacterManager on no team and its mesh renderer is hidden. Types
    /// not listed get null.
    /// </summary>
    public NPC AddNpc(NPC.NpcTypes type)
    {
        GameObject npcObject = null;

        switch (type)
        {
            case NPC.NpcTypes.Ref:
                npcObject = GameObject.Instantiate(GameResources.GetPlayerPrefab());
                npcObject.transform.position = new Vector3(0, 1f, 0);
                break;
            case NPC.NpcTypes.Streaker:
                npcObject = GameObject.Instantiate(GameResources.GetPlayerPrefab());
                npcObject.transform.position = new Vector3(0, 5.0f, 0);
                break;
            case NPC.NpcTypes.CheerLead:
                npcObject = GameObject.Instantiate(GameResources.GetPlayerPrefab());
                npcObject.transform.position = new Vector3(0, 999f, 0);
                break;
            case NPC.NpcTypes.BandMember:
                npcObject = GameObject.Instantiate(GameResources.GetPlayerPrefab());
                npcObject.transform.position = new Vector3(0, 999f, 0);
                break;
        }

        if (npcObject != null)
        {
            NPC npc = NPC.Create(type, npcObject, Character.Teams.None);
            CharacterManager.AddNpc(npc);
            ClearMeshRenderer(npc.gameObject);
            return npc;
        }
        return null;
    }

    /// <summary>
    /// Hands every idle human player over to the AI.
    /// </summary>
    public void SetIdlePlayersToAi()
    {
        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.IsIdle && !p.IsAi)
            {
                p.SetToAiControl();
            }
        }
    }

    public bool HasAiPlayersInPlay()
    {
        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.IsAi)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refuses a joystick that Rewired already has assigned. Otherwise the first AI player whose
    /// last configuration id equals the joystick id is given that id, and the method returns true.
    /// </summary>
    public bool SetControlConfigToLastKnownPlayer(Rewired.Joystick joystick)
    {
        if (ReInput.controllers.IsJoystickAssigned(joystick))
        {
            // already in use by another player
            return false;
        }

        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.IsAi && p.LastControllerConfigurationId == joystick.id)
            {
                p.ControllerConfigurationId = joystick.id;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as the joystick overload, but the in-use check covers every player's current
    /// configuration id, AI players included.
    /// </summary>
    public bool SetControlConfigToLastKnownPlayer(int configId)
    {
        if (IsControlConfigInUse(configId))
        {
            // already in use by another player
            return false;
        }

        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.IsAi && p.LastControllerConfigurationId == configId)
            {
                p.ControllerConfigurationId = configId;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like SetControlConfigToLastKnownPlayer, but it takes the first AI player in list order,
    /// whatever its last configuration.
    /// </summary>
    public bool SetControlConfigToAnyAvailablePlayer(Rewired.Joystick joystick)
    {
        if (ReInput.controllers.IsJoystickAssigned(joystick))
        {
            // already in use by another player
            return false;
        }

        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.IsAi)
            {
                p.ControllerConfigurationId = joystick.id;
                return true;
            }
        }
        return false;
    }

    public bool SetControlConfigToAnyAvailablePlayer(int configId)
    {
        if (IsControlConfigInUse(configId))
        {
            // already in use by another player
            return false;
        }

        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.IsAi)
            {
                p.ControllerConfigurationId = configId;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches the current configuration id of every player, AI players included.
    /// </summary>
    public bool IsControlConfigInUse(int configId)
    {
        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (p.ControllerConfigurationId == configId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps each configuration id in use to whether the first player found with it is human. Later
    /// players with the same id are skipped, so the first one decides.
    /// </summary>
    public Dictionary<int, bool> GetControlConfigsInUse()
    {
        Dictionary<int, bool> configsInUse = new Dictionary<int, bool>();
        foreach (Player p in CharacterManager.AllPlayers)
        {
            if (!configsInUse.ContainsKey(p.ControllerConfigurationId))
            {
                configsInUse.Add(p.ControllerConfigurationId, !p.IsAi);
            }
        }
        return configsInUse;
    }

    /// <summary>
    /// Looks one and then two places ahead of the player on their team, wrapping around, and
    /// returns the first AI player found, or the player itself if neither is AI. In a team of
    /// three, index 0 checks 1 then 2 and index 2 checks 0 then 1. In a team of two, the second
    /// check wraps back to the player itself. A player not found in the team is treated as index 0.
    /// </summary>
    public Player NextAiPlayer(Player player)
    {
        Player next;
        int nextIndex = 0;
        List<Player> team = CharacterManager.GetTeam(player.IsHomeTeam);
        for (int i = 0; i < team.Count; ++i)
        {
            if (team[i] == player)
            {
                nextIndex = i;
            }
        }

        // next player on team
        next = team[(nextIndex + 1) % team.Count];
        if (next.IsAi)
        {
            return next;
        }

        // the player after that
        nextIndex++;
        next = team[(nextIndex + 1) % team.Count];
        if (next.IsAi)
        {
            return next;
        }

        // no other available players, stay with yerself
        return player;
    }

    /// <summary>
    /// Swaps the controlling users of the two players and flags both as just swapped.
    /// </summary>
    public void SwitchPlayersControl(Player player1, Player player2)
    {
        User user = player2.User;
        player2.User = player1.User;
        player1.User = user;
        player1.JustSwapped = true;
        player2.JustSwapped = true;
    }

    public Player GetPlayer(int playerId)
    {
        return CharacterManager.GetPlayer(playerId);
    }

    public Player GetPlayer(GameObject gameObject)
    {
        return CharacterManager.GetPlayer(gameObject);
    }

    public List<Player> GetAllPlayers()
    {
        return CharacterManager.GetAllPlayers();
    }

    public List<Player> GetTeam(bool isHomeTeam)
    {
        return CharacterManager.GetTeam(isHomeTeam);
    }

    public TeamManager GetTeamManager(bool isHomeTeam)
    {
        return isHomeTeam ? HomeTeamManager : AwayTeamManager;
    }

    /// <summary>
    /// Returns null for any index outside Balls rather than throwing.
    /// </summary>
    public Ball GetBall(int index)
    {
        if (Balls.Count > index && index >= 0)
        {
            return Balls[index];
        }
        return null;
    }

    public Ball GetBall(GameObject ballGameObject)
    {
        foreach (Ball b in Balls)
        {
            if (b.gameObject == ballGameObject)
            {
                return b;
            }
        }
        return null;
    }

    /// <summary>
    /// Refuses null arguments and refuses everything after GameOver. Otherwise it passes straight
    /// to AssignBallToCharacter.
    /// </summary>
    public virtual bool AssignBallToPlayer(Ball ball, Player player)
    {
        if (ball == null || player == null)
        {
            // whoah whoah!
            return false;
        }

        if (GameState == GameStates.GameOver)
        {
            return false;
        }

        Player lastCharacterToHaveBall = null;
        if (ball.LastCharacterToHaveBall != null && ball.LastCharacterToHaveBall is Player)
        {
            lastCharacterToHaveBall = (Player)ball.LastCharacterToHaveBall;
        }
        return AssignBallToCharacter(ball, player);
    }

    /// <summary>
    /// Runs under a lock on the ball. It only proceeds when the character holds no ball and the
    /// ball has not been scored. The current holder is flagged as stolen from first, so SetBall
    /// learns whether this was a steal. The camera follows the character after any attempt that
    /// passes the check, whether or not SetBall succeeds.
    /// </summary>
    public bool AssignBallToCharacter(Ball ball, Character character)
    {
        lock (ball)
        {
            if (character != null && ball != null && !character.HasBall && !ball.WasScored)
            {
                bool ballStolen = false;
                // make sure the other characters get the ball taken away
                foreach (Character c in CharacterManager.AllCharacters)
                {
                    if (c.HasBall && c.Ball == ball)
                    {
                        ballStolen = true;
                        c.BallStolen();
                    }
                }
                bool success = character.SetBall(ball, ball.BallSpriteScript, ballStolen);
                if (!success && ballStolen)
                {
                    // whoah whoah whoah!
                    Debug.LogError("Set ball failed!");
                }
                FollowCharacter(character);
                return success;
            }
        }
        return false;
    }

    public float GetFloorFriction()
    {
        return arenaScript.GetFloorFriction();
    }

    /// <summary>
    /// Stops the wave, resets the timeout and gives any player whose HomePosition is still
    /// Vector3.zero a default spot; zero counts as unset. Home players fill slots 0, 2 and 4 on the
    /// negative-x side, and away players fill 1, 3 and 5 on the positive side. Past the third unset
    /// player on a team, positionCount keeps its previous value. Each player then heads to their
    /// home position, and FixedUpdate takes over in PlayersToPosition.
    /// </summary>
    public virtual void SendPlayersToStartPositions()
    {
        arenaScript.StopWave();
        playersToPositionTimeout = 0;

        arenaScript.TurfFloorPhysics();

        int homeCount = 0;
        int awayCount = 0;
        int positionCount = 0;
        foreach (Player player in CharacterManager.AllPlayers)
        {
            player.Destination = Vector3.zero;
            if (player.HomePosition == Vector3.zero)
            {
                if (player.IsHomeTeam)
                {
                    switch (homeCount)
                    {
                        case 0:
                            positionCount = 0;
                            break;
                        case 1:
                            positionCount = 2;
                            break;
                        case 2:
                            positionCount = 4;
                            break;
                    }
                    homeCount++;
                }
                else
                {
                    switch (awayCount)
                    {
                        case 0:
                            positionCount = 1;
                            break;
                        case 1:
                            positionCount = 3;
                            break;
                        case 2:
                            positionCount = 5;
                            break;
                    }
                    awayCount++;
                }
                // Slots 0 and 1 sit 2 units from centre on z = 0; slots 2 to 5 sit 1 unit from
                // centre on z = -1 or 1.
                switch (positionCount)
                {
                    case 2:
                        player.HomePosition = new Vector3(-1, player.Y_POSITION, -1);
                        break;
                    case 0:
                        player.HomePosition = new Vector3(-2, player.Y_POSITION, 0);
                        break;
                    case 4:
                        player.HomePosition = new Vector3(-1, player.Y_POSITION, 1);
                        break;
                    case 5:
                        player.HomePosition = new Vector3(1, player.Y_POSITION, -1);
                        break;
                    case 1:
                        player.HomePosition = new Vector3(2, player.Y_POSITION, 0);
                        break;
                    case 3:
                        player.HomePosition = new Vector3(1, player.Y_POSITION, 1);
                        break;
                }
            }
            player.Destination = player.HomePosition;
            player.ResetForPlay();
        }

        GameState = GameStates.PlayersToPosition;
    }

    public virtual void FollowBall(Ball ball)
    {
        cameraScript.Target = ball.gameObject.transform;
    }

    public virtual void FollowCharacter(Character character)
    {
        cameraScript.Target = character.transform;
    }

    public virtual void FollowGameObject(GameObject gameObject)
    {
        cameraScript.Target = gameObject.transform;
    }

    public void AddRowdyCloud(List<int> fighters)
    {
        GameObject rowdyCloudObject = Instantiate(GameResources.GetMiscPrefab("RowdyCloud"));
        RowdyCloudScript rowdyCloudScript = rowdyCloudObject.transform.Find("Collider").GetComponent<RowdyCloudScript>();
        rowdyCloudScript.Init(fighters, 0f);
        RowdyCloudManager.AddCloud(rowdyCloudScript);
        ClearMeshRenderer(rowdyCloudObject);
    }

    /// <summary>
    /// A dunk can only start from Playing. The state is checked again under the lock so that only
    /// one of two racing calls starts the dunk. The dunk display is started, the dunker is stored
    /// for EndDunk, and characters and balls are frozen in x and z.
    /// </summary>
    public virtual void SlamDunk(Player player, Ball ball)
    {
        if (player == null || ball == null)
        {
            // whoah whoah!
            return;
        }

        if (GameState != GameStates.Dunking)
        {

            lock (locky)
            {

                if (GameState == GameStates.Playing)
                {

                    SetFanExcitementLevel(Fans.ExcitementLevels.Excited);

                    GameState = GameStates.Dunking;
                    slamDunkScript.Play(player, ball);
                    dunkPlayer = player;

                    FreezeCharactersAndBalls();
                }
            }
        }
    }

    /// <summary>
    /// Needs dunkPlayer from SlamDunk. It ends every dunk by unfreezing bodies, placing the dunker
    /// one unit below the hoop, resetting buttons and returning to Playing.
    /// </summary>
    public void EndDunk(bool scored)
    {
        UnfreezeCharactersAndBalls();

        var goal = dunkPlayer.TeamManager.TheirGoalScript;

        if (scored)
        {
            Ball ball = slamDunkScript.Ball;
            if (ball == null)
            {
                // If the dunk script lost track of its ball, the first ball in Balls is used
                // instead.
                ball = GetBall(0);
                Debug.LogWarning("WTF ball null");
            }
            else
            {
                ball = GetBall(ball.gameObject);
            }
            ball.Dunk(scored);
            dunkPlayer.LoseBall(new Vector3(0f, -1f, 0f));
            ball.WasScored = true;
            ball.GoalType = GoalAreaScript.GoalTypes.Dunk;
            // The side the dunker stands on decides the scoring team: a dunker at x = 3 sets
            // HomeTeamScore to true, and one at x = -3 sets it to false. With WasScored set,
            // checkForScores picks the ball up on a later frame.
            ball.HomeTeamScore = (dunkPlayer.transform.position.x > 0);
            goal.Swish();
            ball.transform.position = goal.HoopPoint;

            dunkPlayer.DunkUpdate();
        }
        else
        {
            SetFanExcitementLevel(Fans.ExcitementLevels.Angry);

            // bounce the ball off the hoop
            Ball ball = dunkPlayer.Ball;
            if (ball == null)
            {
                // whoah whoah!
                ball = GetBall(0);
                Debug.LogWarning("WTF ball null");
            }

            ball.Dunk(scored);

            dunkPlayer.LoseBall(Vector3.zero);
            // On a ricochet, the ball flies back toward centre and upward: a dunker at x > 0 gives
            // vx = -2, vy = 2, with a random z in [-1, 1], and the rim sound plays. Otherwise it
            // drops away more gently, with vx = ±1, vy = -1 and a random z in [-0.4, 0.4].
            if (slamDunkScript.Ricochet)
            {
                ball.GetComponent<Rigidbody>().velocity
                                = new Vector3((dunkPlayer.transform.position.x > 0 ? -2 : 2), 2, UnityEngine.Random.Range(-1f, 1f));
                goal.RimShot();
            }
            else
            {
                ball.GetComponent<Rigidbody>().velocity
                                = new Vector3((dunkPlayer.transform.position.x > 0 ? -1 : 1), -1, UnityEngine.Random.Range(-0.4f, 0.4f));
            }

            // The missed ball starts 0.4 units below the hoop point.
            ball.transform.position = new Vector3(goal.HoopPoint.x, goal.HoopPoint.y - 0.4f, goal.HoopPoint.z);
        }

        // put the player back under the hoop
        dunkPlayer.transform.position = new Vector3(goal.HoopPoint.x, goal.HoopPoint.y - 1, goal.HoopPoint.z);

        Controls.SportsballControllers.ResetAllPlayersButtons();
        dunkPlayer = null;

        GameState = GameStates.Playing;
    }

    /// <summary>
    /// Takes the ball from every character holding it and drops it in place with zero velocity.
    /// </summary>
    public void DropBall(Ball b)
    {
        foreach (Character c in CharacterManager.AllCharacters)
        {
            if (c.Ball == b)
            {
                c.LoseBall(Vector3.zero);
            }
        }
    }

    public void SetCharacterVecocitiesToZero()
    {
        foreach (Character character in CharacterManager.AllCharacters)
        {
            character.Rigidbody.velocity = Vector3.zero;
            character.Rigidbody.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Locks x and z position and all rotation, leaving only vertical motion. SlamDunk and the end
    /// of PlayersToPosition use it to hold everyone in place.
    /// </summary>
    public void FreezeCharacters()
    {
        foreach (Character c in CharacterManager.AllCharacters)
        {
            c.Rigidbody.constraints = RigidbodyConstraints.FreezePositionX
                                        | RigidbodyConstraints.FreezePositionZ
                                        | RigidbodyConstraints.FreezeRotation;
        }
    }

    public void FreezeBalls()
    {
        foreach (Ball b in Balls)
        {
            b.Rigidbody.constraints = RigidbodyConstraints.FreezePositionX
                                        | RigidbodyConstraints.FreezePositionZ
                                        | RigidbodyConstraints.FreezeRotation;
        }
    }

    public void FreezeCharactersAndBalls()
    {
        FreezeCharacters();
        FreezeBalls();
    }

    /// <summary>
    /// Returns characters to normal play constraints: free in x and z, fixed in y, no rotation.
    /// </summary>
    public void UnfreezeCharacters()
    {
        foreach (Character c in CharacterManager.AllCharacters)
        {
            c.Rigidbody.constraints = RigidbodyConstraints.FreezePositionY
                                        | RigidbodyConstraints.FreezeRotation;
        }
    }

    /// <summary>
    /// Balls get no constraints at all, so they move and spin freely.
    /// </summary>
    public void UnfreezeBalls()
    {
        foreach (Ball b in Balls)
        {
            b.Rigidbody.constraints = RigidbodyConstraints.None;
        }
    }

    public void UnfreezeCharactersAndBalls()
    {
        UnfreezeCharacters();
        UnfreezeBalls();
    }

    // Use this for initialization
    void Start()
    {
        init();
    }

    // NOTE: This gets called more frequently on higher FPS machines
    void FixedUpdate()
    {
        // Inspector switch that starts one wave and then turns itself off.
        if (DebugDoWave)
        {
            DebugDoWave = false;
            arenaScript.DoWave(DebugWaveHomeTeam);
        }

        if (!Paused)
        {
            switch (GameState)
            {
                case GameStates.PlayersToPosition:
                    bool allReady = true;
                    // NOTE: When their dest == home position, then they are in position
                    foreach (Player p in CharacterManager.AllPlayers)
                    {
                        // A player who has not arrived is set to the Chilling animation if needed
                        // and marks the group as not ready. Their destination is pointed back at
                        // their home position in case anything changed it.
                        if (!p.MoveToDestination(Time.fixedDeltaTime, true))
                        {
                            if (p.CurrentAction != AnimationActionManager.Actions.Chilling)
                            {
                                p.SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.MoveDefense);
                            }
                            allReady = false;
                            if (p.Destination != p.HomePosition)
                            {
                                p.Destination = p.HomePosition;
                            }
                        }
                    }

                    // Time.deltaTime read inside FixedUpdate returns the fixed step, so this
                    // counts physics time. After more than 5 seconds, anyone still walking is
                    // teleported to their home position.
                    playersToPositionTimeout += Time.deltaTime;
                    if (playersToPositionTimeout > 5f)
                    {
                        foreach (Player p in CharacterManager.AllPlayers)
                        {
                            p.transform.position = p.HomePosition;
                        }
                        allReady = true;
                        playersToPositionTimeout = 0;
                    }

                    // Once everyone is in place, walls go back up, destinations are cleared, the
                    // state becomes AllReady and characters are frozen with zero velocity, ready
                    // for the next phase.
                    if (allReady)
                    {
                        enablePlayerWalls();
                        foreach (Player p in CharacterManager.AllPlayers)
                        {
                            p.Destination = null;
                        }
                        GameState = GameStates.AllReady;
                        FreezeCharacters();

                        SetCharacterVecocitiesToZero();
                    }
                    break;
                case GameStates.GameOver:
                    break;

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        updateScene();
    }

    /// <summary>
    /// Each subscription here is matched by an unsubscribe in OnDestroy, so the static Rewired
    /// events never call a destroyed scene.
    /// </summary>
    protected virtual void Awake()
    {
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;
    }

    void OnDestroy()
    {
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;
    }

    /// <summary>
    /// When a joystick reconnects, the first human player whose assigned controller has that
    /// joystick id gets all their controllers cleared and that joystick added back.
    /// </summary>
    void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        foreach (Player player in CharacterManager.AllPlayers)
        {
            if (!player.IsAi
                    && GameGlobal.AssignedControllers.ContainsKey(player.ControllerConfigurationId)
                    && GameGlobal.AssignedControllers[player.ControllerConfigurationId].JoystickId == args.controllerId)
            {
                // rewire joystick to player
                player.RewiredPlayer.controllers.ClearAllControllers();
                player.RewiredPlayer.controllers.AddController<Rewired.Joystick>(args.controllerId, true);
                break;
            }
        }
    }

    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        // controller was detected to be disconnected without a disconnection event (pre-disconnect)
    }

    void OnControllerPreDisconnect(ControllerStatusChangedEventArgs args)
    {
        // controller is disconnecting
    }
}
