/*
 * Runs the end credits as a playable scene in which each credit line is spelled out as a row of
 * letter balls. The balls spawn frozen at the far side of the centered camera view and drift until
 * they are touched or expire. init hands up to six joysticks to players, builds both teams with
 * their goals removed, fills the home team with six players and colors them. Each frame,
 * updateScene walks the base state machine into a permanent Playing state, where a timer releases
 * credits in list order using each entry's own delay. Unclaimed balls expire after a fixed
 * lifetime, and the title scene loads once the list is used up and no balls remain.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class CreditsSceneScript : SceneScript
{
    private const float MAX_CREDIT_TIME = 6.0f;
    private const float MIN_CREDIT_TIME = 1.0f;
    /// <summary>
    /// Seconds an unowned credit ball may live before updateScene marks it for deletion.
    /// </summary>
    private const float BALL_LIFETIME = 4.0f;

    /// <summary>
    /// Accumulated seconds since the last credit was shown. Starting at 5 against a nextCreditTime
    /// of 6 makes the first credit appear one second after Playing begins.
    /// </summary>
    public float creditTime = 5.0f;
    /// <summary>
    /// Starts at -1 so the first timer tick increments it to 0, the first list entry.
    /// </summary>
    private int creditIndex = -1;
    /// <summary>
    /// Delay before the next credit fires. It is replaced by the TimeUntilNext of each credit as
    /// that credit is shown.
    /// </summary>
    private float nextCreditTime = 6.0f;
    /// <summary>
    /// Shown strictly in order, one entry per timer tick. TimeUntilNext is the wait after that
    /// entry before the next one appears. Headings use 1.0 and the last name of a group uses 6.0,
    /// which leaves a six-second gap before the next heading. Empty strings spawn no balls and only
    /// hold time. The trailing empty entries give the last balls time to expire before the scene
    /// can end.
    /// </summary>
    private List<Credit> credits = new List<Credit>
    {
        Credit.Create("SUPER SLAM DUNK",                true,             1.0f),
        Credit.Create("TOUCHDOWN",                      true,             6.0f),
        
        Credit.Create("Concept & Design",               true,             1.0f),
        Credit.Create("Dario Venn",                     false,            6.0f),
        Credit.Create("Programming",                    true,          	  1.0f),
        Credit.Create("Dario Venn",                     false,            6.0f),
        Credit.Create("Art",                            true,          	  1.0f),
        Credit.Create("Tomas Ulrey",                    false,            1.0f),
        Credit.Create("Oren Blakely",                   false,            1.0f),
        Credit.Create("Hugo Partlow",                   false,            1.0f),
        Credit.Create("Nadia Crow",                     false,            1.0f),
        Credit.Create("Greta Marlow Finch",             false,            1.0f),
        Credit.Create("Dario Venn",                     false,            1.0f),
        Credit.Create("Valentin Eskerud",               false,            1.0f),
        Credit.Create("Farid Nouri",                    false,            6.0f),
        Credit.Create("Music",                          true,             1.0f),
        Credit.Create("Milo Serrat",                    false,            1.0f),
        Credit.Create("Dario Venn",                     false,            6.0f),
        Credit.Create("Sound Effects",                  true,             1.0f),
        Credit.Create("Dario Venn",                     false,            6.0f),

        Credit.Create("Backers",                        true,          	  1.0f),
        Credit.Create("Ezra Den Holtby",                false,            1.0f),
        Credit.Create("bluequill77",                    false,            1.0f),
        Credit.Create("LORENZ TAVIC",                   false,            1.0f),
        Credit.Create("Dale " + ((char)6) + " Pruett",                         false,            1.0f),
        Credit.Create("Neil Tarbox",                    false,            1.0f),
        Credit.Create("Ivy & Rowan T",                  false,            1.0f),
        Credit.Create("Paula Benvenuto",                false,            1.0f),
        Credit.Create("Rosa Quillen",                   false,            1.0f),
        Credit.Create("Victor-Nightowl3381",            false,            1.0f),
        Credit.Create("Colby Dunmore",                  false,            1.0f),
        Credit.Create("SkyBoltK4" + ((char)8),          false,            1.0f),
        Credit.Create("Marta Venn",                     false,            1.0f),
        Credit.Create("Damon Pryce",                    false,            1.0f),
        Credit.Create("CALDER WYNNE",                   false,            1.0f),
        Credit.Create("Ted" + ((char)9) + "Ashcombe",   false,            1.0f),
        Credit.Create("Lyle Barstow",                   false,            1.0f),
        Credit.Create("Corbin Sandvik",                 false,            1.0f),
        Credit.Create("Cousin Walt",                    false,            1.0f),
        Credit.Create("quietfox9",                      false,            6.0f),

        Credit.Create("Special Thanks",                 true,          	  1.0f),
        Credit.Create("Ezra Den Holtby",                false,            1.0f),
        Credit.Create("Matthias Krollner",              false,            1.0f),
        Credit.Create("Gordon Ellery Paxton",           false,            1.0f),
        Credit.Create("Inez Robles",                    false,            1.0f),
        Credit.Create("Vincent Morello",                false,            1.0f),
        Credit.Create("Vincent Zadrowski",              false,            1.0f),
        Credit.Create("Trevin Ashford",                 false,            1.0f),
        Credit.Create("Carter Willis",                  false,            1.0f),
        Credit.Create("Tomas Delacroix",                false,            1.0f),
        Credit.Create("Josephine Larue",                false,            1.0f),
        Credit.Create("Tai Mori",                       false,            1.0f),
        Credit.Create("Oren Tiller",                    false,            1.0f),
        Credit.Create("Oren Basset",                    false,            1.0f),
        Credit.Create("Lucien Larue",                   false,            1.0f),
        Credit.Create("Lucien Ostermann",               false,            1.0f),
        Credit.Create("Helena Padgett",                 false,            1.0f),
        Credit.Create("Everett Cole",                   false,            1.0f),
        Credit.Create("RJ Montalvo",                    false,            1.0f),
        Credit.Create("Wade Stonebridge",               false,            1.0f),
        Credit.Create("Gavin Marsh",                    false,            1.0f),
        Credit.Create("Neil Varnakis",                  false,            1.0f),
        Credit.Create("Einar Ljótur Bergsson",          false,            1.0f),
        Credit.Create("Abe Corliss",                    false,            1.0f),
        Credit.Create("Seamus O'Fallon",                false,            1.0f),
        Credit.Create("Harold Simmons",                 false,            1.0f),
        Credit.Create("Wanda Presley",                  false,            1.0f),
        Credit.Create("Walt Tran",                      false,            1.0f),
        Credit.Create("Celia Venn",                     false,            1.0f),
        Credit.Create("Anders Kolbe Nørgaard",          false,            1.0f),
        Credit.Create("Paula Benvenuto",                false,            1.0f),
        Credit.Create("Torsten Maier",                  false,            1.0f),
        Credit.Create("Beckett Mori",                   false,            1.0f),
        Credit.Create("Idris Salem",                    false,            1.0f),
        Credit.Create("Vera Louise Kendrick",           false,            1.0f),
        Credit.Create("Rosa Quillen",                   false,            1.0f),
        Credit.Create("Minseok Park",                   false,            1.0f),
        Credit.Create("Wren Dumont",                    false,            1.0f),
        Credit.Create("Penelope Lau",                   false,            1.0f),
        Credit.Create("Derek Fontaine",                 false,            1.0f),
        Credit.Create("Marcus Vo",                      false,            1.0f),
        Credit.Create("Marcus Victor Holloway",         false,            1.0f),
        Credit.Create("Hal Brinkley",                   false,            1.0f),
        Credit.Create("Peter Park",                     false,            1.0f),
        Credit.Create("Raymond Ostler",                 false,            1.0f),
        Credit.Create("Leon Ambrose",                   false,            1.0f),
        Credit.Create("Carla Westbrook",                false,            1.0f),
        Credit.Create("Rei Whitaker",                   false,            1.0f),
        Credit.Create("Brody Flanagan",                 false,            1.0f),
        Credit.Create("Gerald Vincent",                 false,            1.0f),
        Credit.Create("Ryan Ha",                        false,            1.0f),
        Credit.Create("Tamara Heller",                  false,            1.0f),
        Credit.Create("Gunnar Hákonarson",              false,            1.0f),
        Credit.Create("Wei Chen",                       false,            1.0f),
        Credit.Create("Saga Lindqvist",                 false,            1.0f),
        Credit.Create("Mikkel R Jensen",                false,            1.0f),
        Credit.Create("Owen Pickering",                 false,            1.0f),
        Credit.Create("Nina-Rae Vincent",               false,            1.0f),
        Credit.Create("Henrik Vossberg",                false,            1.0f),
        Credit.Create("Nate Roe",                       false,            1.0f),
        Credit.Create("Dennis Hurley",                  false,            1.0f),
        Credit.Create("Abel Stone",                     false,            1.0f),
        Credit.Create("Viktor Sandgren",                false,            1.0f),
        Credit.Create("Sam Fox",                        false,            1.0f),
        Credit.Create("Roland Hayes",                   false,            1.0f),
        Credit.Create("Roland Willis",                  false,            1.0f),
        Credit.Create("Etienne Larue",                  false,            1.0f),
        Credit.Create("Benny Ortega",                   false,            1.0f),
        Credit.Create("Ted Ashcombe",                   false,            1.0f),
        Credit.Create("Jonas Falk",                     false,            1.0f),
        Credit.Create("Jörg Brückner",                  false,            1.0f),
        Credit.Create("Levente Fazekas",                false,            1.0f),
        Credit.Create("Bert Bertram",                   false,            1.0f),
        Credit.Create("DJ Kessler",                     false,            1.0f),
        Credit.Create("Dane Ambrose",                   false,            1.0f),
        Credit.Create("Elias Toubiana",                 false,            1.0f),
        Credit.Create("Rex Halden",                     false,            6.0f),

        Credit.Create("EXTRA Special Thanks",           true,             6.0f),
        Credit.Create(((char)4) + "YOU" + ((char)4),  false,            6.0f),

        Credit.Create("", false, 6.0f),
        Credit.Create(((char)2448) + "2015 Kestrel Works Inc", false, 1.0f),
        Credit.Create("All Rights Reserved", false, 1.0f),

        Credit.Create("", false, 6.0f),
        Credit.Create("", false, 6.0f),
        Credit.Create("", false, 6.0f)
    };

    /// <summary>
    /// Builds the credits arena. Controllers are assigned before base.init runs, and the team
    /// managers are created after it. Pathfinding is started here, and updateScene waits for its
    /// scan to finish before players enter.
    /// </summary>
    protected override void init()
    {
        GameGlobal.ActiveGame.Goalies = false;

        // Rebuilds the controller table from scratch, so each joystick gets a fresh sequential
        // player slot.
        GameGlobal.ClearAssignedControllers();
        int count = 0;
        foreach (Joystick js in ReInput.controllers.Joysticks)
        {
            // The slot index equals the number already assigned: the first joystick gets Rewired
            // player 0, the next gets 1, and so on.
            count = GameGlobal.AssignedControllers.Count;
            GameGlobal.ControllerInfo controllerInfo = new GameGlobal.ControllerInfo
            {
                RewiredPlayer = ReInput.players.GetPlayer(count),
                PlayerTeam = -1,
                PlayerType = (Player.PlayerTypes)Random.Range(0, 5),
                LastRewiredPlayerId = count,
                JoystickId = js.id,
                PlayerId = count
            };
            controllerInfo.RewiredPlayer.controllers.AddController(js, true);
            ControllerData.Info ci = ControllerData.GetControllerInfo(controllerInfo.RewiredPlayer, GameGlobal.CustomButtonAssignments);

            GameGlobal.AssignedControllers.Add(count, controllerInfo);

            // Stops after six joysticks, so any further controllers are left unassigned.
            if (GameGlobal.AssignedControllers.Count >= 6)
                break;
        }

        base.init();

        cameraScript.LockToCenter();

        arenaAudioScript.Resume(ArenaAudioScript.Sounds.marchingBand);

        HomeTeamManager = gameObject.AddComponent<TeamManager>();
        HomeTeamManager.Init(true, 0.0f, scene3d, this);

        AwayTeamManager = gameObject.AddComponent<TeamManager>();
        AwayTeamManager.Init(false, 0.0f, scene3d, this);

        // Each team's target goal is the other team's own goal. These links are set before either
        // goal is removed.
        HomeTeamManager.TheirGoal = AwayTeamManager.MyGoal;
        HomeTeamManager.TheirGoalScript = HomeTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();

        AwayTeamManager.TheirGoal = HomeTeamManager.MyGoal;
        AwayTeamManager.TheirGoalScript = AwayTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();

        HomeTeamManager.RemoveMyGoal();
        AwayTeamManager.RemoveMyGoal();

        scene3d.transform.Find("Playfield/3D wall-front").gameObject.SetActive(false);

        pathfindingInit();

        // Only the home team is populated, with six players. These match the six slots in
        // SendPlayersToStartPositions.
        HomeTeamManager.AddPlayers(true, 6);

        GameGlobal.SceneScript.ClearMeshRenderers();

        // Recolors every player from the color set of its own side and then applies the colors to
        // its sprites.
        foreach (Player player in CharacterManager.AllPlayers)
        {
            player.ColorPrimary = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).Primary;
            player.ColorSecondary = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).Secondary;
            player.ColorPrimaryShine = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).PrimaryShine;
            player.ColorSecondaryShine = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).SecondaryShine;
            player.SetSpriteColors();
        }
    }

    /// <summary>
    /// Returns false without doing anything else when the base update fails. Otherwise it keeps the
    /// camera centered, advances the state machine, and then runs ball expiry and the end-of-scene
    /// check.
    /// </summary>
    protected override bool updateScene()
    {
        // Base-class stuff
        if (!base.updateScene())
            return false;

        // Clearing the target and relocking every frame keeps the view fixed on the center,
        // together with the empty FollowBall and FollowCharacter overrides.
        cameraScript.Target = null;
        cameraScript.LockToCenter();

        // Local to this frame. It is only true on a frame where the timer ticks past the end of
        // the list.
        bool readyToEnd = false;

        switch (GameState)
        {
            // Normal game play states -- --  -- --  -- --  -- --  -- --  -- --

            case GameStates.Initializing:
                // Waits until the A* scan started by pathfindingInit is finished before players
                // move.
                if (!AstarPath.active.isScanning)
                    GameState = GameStates.PlayersEnterArena;
                break;

            case GameStates.PlayersEnterArena:
                SendPlayersToStartPositions();
                break;

            case GameStates.PlayersToPosition:
                break;

            case GameStates.AllReady:
                arenaScript.SetFloorPhysics();
                GameState = GameStates.Playing;
                UnfreezeCharactersAndBalls();
                break;

            case GameStates.Playing:
            case GameStates.Scored:
                // A scored ball would otherwise move the state to Scored. Forcing Playing keeps
                // the credit timer running throughout.
                GameState = GameStates.Playing;	// stay in Playing state the whole time

                // Pausing only stops the credit timer, because break leaves just the switch. The
                // ball drift and expiry below still run.
                if (Paused)
                    break;

                creditTime += Time.deltaTime;

                if (creditTime > nextCreditTime)
                {
                    creditIndex++;

                    // Past the end, no ball is spawned. creditTime still resets, so with the last
                    // delay of 6.0 the index keeps rising by one every six seconds. readyToEnd is
                    // set again on each of those ticks until the balls are gone.
                    if (creditIndex >= credits.Count)
                        readyToEnd = true;

                    if (!readyToEnd && creditIndex >= 0)
                    {
                        nextCreditTime = credits[creditIndex].TimeUntilNext;

                        Ball ball;
                        // Centers the row on x = 0. For "Art", length 3 gives offsetX -1.5 and
                        // offset -1.3, so the letters land at x = -0.52, -0.12 and 0.28, each 0.4
                        // apart.
                        float offsetX = -credits[creditIndex].Text1.Length / 2.0f;
                        float offset = offsetX + 0.2f;

                        foreach (char c in credits[creditIndex].Text1)
                        {
                            // A space advances the column without spawning a ball, so words keep
                            // their spacing.
                            if (c != ' ')
                            {
                                ball = addBall(Ball.Types.Credits, new Vector3(offset * 0.4f, 1.0f, -4.0f));
                                // Credit balls stay frozen until a player touches them. They get a
                                // fixed blue body with a white letter, and IsSuper selects the
                                // heading style of letter.
                                ball.SetFrozenUntilTouch(true);
                                ball.SetColor(new Color(0.3f, 0.4f, 0.96f));
                                ball.SetLetter(credits[creditIndex].IsSuper, c, Color.white);
                            }
                            offset += 1.0f;
                        }
                    }

                    creditTime = 0.0f;
                }
                break;
        }

        // Expired balls are collected first and removed after the loop, so Balls is not changed
        // while it is being enumerated.
        List<Ball> delList = new List<Ball>();

        foreach (Ball ball in Balls)
        {
            if (ball.IsFrozenUntilTouch)
            {
                // Moves a still-untouched ball along its own forward axis at one unit per second,
                // so each credit row slides as a whole.
                ball.transform.Translate(0.0f, 0.0f, Time.deltaTime, ball.transform);
            }

            // Expiry is in two stages. An unowned ball older than BALL_LIFETIME is flagged as
            // scored and marked for deletion. It is removed later, once its post-score timer has
            // expired and it is still unowned. A held ball is never removed.
            if (!ball.HasOwner && !ball.WasScored && ball.LifeTime > BALL_LIFETIME)
            {
                ball.WasScored = true;
                ball.SetMarkedForDeletion();
            }

            if (!ball.HasOwner && ball.WasScored && ball.PostScoreTimerExpired)
            {
                delList.Add(ball);
            }
        }

        foreach (Ball ball in delList)
        {
            removeBall(ball);
        }

        // Leaves for the title scene only on a tick past the end of the list while no balls are
        // left. If balls remain, the check repeats on the next tick.
        if (readyToEnd && Balls.Count == 0)
        {
            Application.LoadLevel((int)GameGlobal.SceneIds.Title);
        }

        return true;
    }

    /// <summary>
    /// Left empty, so the credits record no game statistics.
    /// </summary>
    public override void initGameStats()
    {
    }

    public override void endGameStats()
    {
    }

    /// <summary>
    /// Switches the floor to turf physics and sends every player to a home spot. It then moves the
    /// state to PlayersToPosition.
    /// </summary>
    public override void SendPlayersToStartPositions()
    {
        arenaScript.TurfFloorPhysics();
        int home = 0;
        foreach (Player player in CharacterManager.AllPlayers)
        {
            // Resets the destination first so the old target is dropped. It is set again from
            // HomePosition below.
            player.Destination = Vector3.zero;

            // Only players without a home spot, which is marked by Vector3.zero, take the next
            // slot. Players who already have one keep it and do not use up a slot.
            if (player.HomePosition == Vector3.zero)
            {
                // Slots alternate sides around the center in the order 0 left, 1 right, 2
                // back-left, 3 front-right, 4 front-left, 5 back-right. For example, the second
                // unplaced player gets (1.5, Y, 0). A seventh player matches no case, so it keeps
                // Vector3.zero and heads to the origin.
                switch (home)
                {
                    case 2:
                        player.HomePosition = new Vector3(-1.0f, player.Y_POSITION, -1.0f);
                        break;
                    case 0:
                        player.HomePosition = new Vector3(-1.5f, player.Y_POSITION, 0.0f);
                        break;
                    case 4:
                        player.HomePosition = new Vector3(-1.0f, player.Y_POSITION, 1.0f);
                        break;
                    case 5:
                        player.HomePosition = new Vector3(1.0f, player.Y_POSITION, -1.0f);
                        break;
                    case 1:
                        player.HomePosition = new Vector3(1.5f, player.Y_POSITION, 0.0f);
                        break;
                    case 3:
                        player.HomePosition = new Vector3(1.0f, player.Y_POSITION, 1.0f);
                        break;
                }

                home++;
            }

            player.Destination = player.HomePosition;
            player.ResetForPlay();
        }

        GameState = GameStates.PlayersToPosition;
    }

    /// <summary>
    /// Empty so that ball events never move the camera away from its locked center.
    /// </summary>
    public override void FollowBall(Ball ball)
    {
        return;
    }

    public override void FollowCharacter(Character character)
    {
        return;
    }

    /// <summary>
    /// Unity calls this once, and it runs the scene setup.
    /// </summary>
    private void Start()
    {
        init();
    }

    /// <summary>
    /// Unity calls this each frame and drives the whole credits sequence through updateScene.
    /// </summary>
    private void Update()
    {
        updateScene();
    }

    /// <summary>
    /// One credit line. The scene reads only Text1, IsSuper and TimeUntilNext. Text2 and the color
    /// are stored or declared but not read here.
    /// </summary>
    public class Credit
    {
        private string text1;
        private string text2;
        private bool super;
        private Color color;
        private float timeUntilNext;

        public Credit(string text1, bool super, Color color, float timeUntilNext)
        {
            this.text1 = text1;
            this.super = super;
            this.color = color;
            this.timeUntilNext = timeUntilNext;
        }

        public bool IsSuper { get { return super; } }
        public float TimeUntilNext { get { return timeUntilNext; } }
        public string Text1 { get { return text1; } }

        /// <summary>
        /// Shorthand that uses white as the color.
        /// </summary>
        public static Credit Create(string text1, bool super, float timeUntilNext)
        {
            return Create(text1, super, Color.white, timeUntilNext);
        }

        public static Credit Create(string text1, bool super, Color color, float timeUntilNext)
        {
            return new Credit(text1, super, color, timeUntilNext);
        }
    }
}
