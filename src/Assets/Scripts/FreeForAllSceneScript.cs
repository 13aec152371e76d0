/*
 * Runs a free-for-all match where players compete for points individually and the first to reach
 * the point limit ends the game. init cross-wires two team managers' goals, removes the home goal
 * and the center wall, adds players through the home manager, and gives each player its own color
 * set. Unity's Update calls updateScene, a state machine that goes from waiting on the pathfinding
 * scan, through positioning and ball spawning, to play and game over. checkForScores credits each
 * newly scored ball to its last holder and keeps the leader in winner, which updateScene,
 * SetPlayersWinLose, endGameStats and LateUpdate all read.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeForAllSceneScript : SceneScript {

    /// <summary>
    /// Leading player, set only in checkForScores; stays null until a Player (not any other
    /// Character) is credited with a score.
    /// </summary>
    private Player winner = null;
    /// <summary>
    /// One clock per player, keyed by Id, so the on-screen score catches up to MyPoints one step at
    /// a time rather than all at once.
    /// </summary>
    private Dictionary<int, Clock> scoreUpdateClocks = new Dictionary<int, Clock>();
    /// <summary>
    /// Paces the leader's icon color swap to once per 0.5-second tick.
    /// </summary>
    private Clock colorClock = new Clock { TimeUntilTick = 0.5f};

    public override bool DropOnScore => false;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the type is 0 to 6; the float ranges put
    /// the ball at height 4, with x in -3..0 and z in -2..2.
    /// </summary>
    private Ball addBall() {
        return addBall((Ball.Types) Random.Range(0, 7),
            new Vector3(Random.Range(-3.0f, 0.0f), 4, Random.Range(-2.0f, 2.0f)));
    }

    protected override void init() {
        GameGlobal.GameMode = GameGlobal.GameModes.FreeForAll;
        GameGlobal.ActiveGame.MaxPoints = GameGlobal.MaxPoints;
        // Passed to AddPlayers below.
        bool statsCounted = false;
        // Set before base.init(); it also makes the AllReady state spawn three balls instead of
        // one.
        GameGlobal.ActiveGame.Goalies = false;
        base.init();
        cameraScript.LockToCenter();
        var goalWall = scene3d.transform.Find("Playfield/3D Center Goalie Wall");
        goalWall.gameObject.SetActive(false);
        HomeTeamManager = gameObject.AddComponent<TeamManager>();
        HomeTeamManager.Init(true, 0, scene3d, this);
        AwayTeamManager = gameObject.AddComponent<TeamManager>();
        AwayTeamManager.Init(false, 0, scene3d, this);
        // Each manager's target is the other's goal, and the goal script is looked up on the
        // goal's "goalScript object" child.
        HomeTeamManager.TheirGoal = AwayTeamManager.MyGoal;
        HomeTeamManager.TheirGoalScript = HomeTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();
        AwayTeamManager.TheirGoal = HomeTeamManager.MyGoal;
        AwayTeamManager.TheirGoalScript = AwayTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();
        HomeTeamManager.AiMasterControlSetter = gameObject.AddComponent<FreeForAllAiMasterControl>();
        AwayTeamManager.SetTheirGoalPositions();
        HomeTeamManager.SetTheirGoalPositions();
        // With the home goal gone, the away manager's goal is the only one left to score into.
        HomeTeamManager.RemoveMyGoal();
        initDunkery();
        removePlayerWalls();
        // Dunk zones are turned off only while pathfindingInit runs, then turned back on.
        HomeTeamManager.SetDunkZoneEnabled(false);
        AwayTeamManager.SetDunkZoneEnabled(false);
        pathfindingInit();
        HomeTeamManager.SetDunkZoneEnabled(true);
        AwayTeamManager.SetDunkZoneEnabled(true);
        HomeTeamManager.AddPlayers(statsCounted, 1);
        GameObject.Find("FIELD CENTER LINE").SetActive(false);
        GameGlobal.SceneScript.ClearMeshRenderers();
        int playerNumber = 0;
        int aiColorMappingNumber = 0;
        // AI players take the Away palette of successive color groups (first AI group 0, second
        // group 1, and so on); humans take the Home palette at their ColorIndexOverride.
        // Dictionary.Add throws if two players share an Id.
        foreach (Player p in CharacterManager.AllPlayers) {
            scoreUpdateClocks.Add(p.Id, new Clock { TimeUntilTick = 0.6f });
            var colorIndexOverride = p.ColorIndexOverride;
            // PlayerNumber is reused as the displayed score; updateScene raises it toward
            // MyPoints.
            p.PlayerNumber = 0;
            p.User.SetIconActive(true);
            if (p.IsAi) {
                p.User.SetIconColors(TeamManager.AllColorGroups[aiColorMappingNumber].Away.PrimaryIcon, TeamManager.AllColorGroups[aiColorMappingNumber].Away.SecondaryIcon);
                p.ColorPrimary = TeamManager.AllColorGroups[aiColorMappingNumber].Away.Primary;
                p.ColorSecondary = TeamManager.AllColorGroups[aiColorMappingNumber].Away.Secondary;
                p.ColorPrimaryShine = TeamManager.AllColorGroups[aiColorMappingNumber].Away.PrimaryShine;
                p.ColorSecondaryShine = TeamManager.AllColorGroups[aiColorMappingNumber].Away.SecondaryShine;
                aiColorMappingNumber++;
            } else {
                p.User.SetIconColors(TeamManager.AllColorGroups[colorIndexOverride].Home.PrimaryIcon, TeamManager.AllColorGroups[colorIndexOverride].Home.SecondaryIcon);
                p.ColorPrimary = TeamManager.AllColorGroups[colorIndexOverride].Home.Primary;
                p.ColorSecondary = TeamManager.AllColorGroups[colorIndexOverride].Home.Secondary;
                p.ColorPrimaryShine = TeamManager.AllColorGroups[colorIndexOverride].Home.PrimaryShine;
                p.ColorSecondaryShine = TeamManager.AllColorGroups[colorIndexOverride].Home.SecondaryShine;
            }
            p.SetSpriteColors();
        }
        arenaAudioScript.Resume(ArenaAudioScript.Sounds.gameplayMusic);
        initGameStats();
    }

    protected override bool updateScene() {
        var retv = base.updateScene();
        // Nothing below runs when the base update declines or the game is paused.
        if (!retv || GameGlobal.SceneScript.Paused) {
            return false;
        }
        cameraScript.Target = null;
        cameraScript.LockToCenter();
        colorClock.Update(Time.deltaTime);
        bool updateColors = false;
        foreach (Player p in CharacterManager.AllPlayers) {
            // The leader flashes only above 60% of the limit: with MaxPoints 10 that means more
            // than 6 points. Every other player, and the leader below the threshold, has steady
            // colors restored each frame.
            if (p == winner && p.MyPoints > GameGlobal.ActiveGame.MaxPoints * 0.6f) {
                updateColors = true;
            } else {
                p.User.SetIconColors(p.ColorPrimary, p.ColorSecondary);
            }
        }
        if (updateColors && colorClock.Ticks > 0 && winner != null) {
            winner.SwapPlayerIconColors();
            colorClock.Reset();
        }
        switch (GameState) {
            case GameStates.Initializing:
                // Stays in Initializing until the A* graph scan has finished.
                if (!AstarPath.active.isScanning) {
                    GameState = GameStates.PlayersEnterArena;
                }
                break;
            case GameStates.PlayersEnterArena:
                SendPlayersToStartPositions();
                break;
            // Nothing in this method moves the game out of this state.
            case GameStates.PlayersToPosition:    
                break;
            case GameStates.AllReady:
                // Goalies is false for this mode, so three balls are spawned.
                int ballCount = GameGlobal.ActiveGame.Goalies ? 1 : 3;
                for (int i = 0; i < ballCount; i++) {
                    addBall();
                }
                arenaScript.SetFloorPhysics();
                GameState = GameStates.Playing;
                UnfreezeCharactersAndBalls();
                break;
            case GameStates.Playing:
            // Scored falls through to Playing and is reset to Playing each frame; checkForScores
            // may then set Scored or PreGameOver again.
            case GameStates.Scored:
                foreach (Player p in CharacterManager.AllPlayers) {
                    scoreUpdateClocks[p.Id].Update(Time.deltaTime);
                    // The displayed score trails MyPoints by at most one step per clock tick, each
                    // step playing a star sound; a 3-point dunk gives three stars spread over
                    // three ticks.
                    if (p.MyPoints > p.PlayerNumber
                        && scoreUpdateClocks[p.Id].Ticks > 0
                    ) {
                        scoreUpdateClocks[p.Id].Reset();
                        p.PlaySFX(Character.SFXes.Star);
                        p.PlayerNumber++;
                    }
                }
                GameState = GameStates.Playing;
                checkForScores();
                // Below three balls one is always added; at three or four, Random.Range(1, 100)
                // returns 1 to 99, so a ball is added with a 1-in-99 chance per frame.
                if (Balls.Count < 3 || (Balls.Count < 5 && Random.Range(1, 100) == 5)) {
                    addBall();
                }
                break;
            case GameStates.PreGameOver:
                // Switching state first means this branch runs only once.
                GameState = GameStates.GameOver;
                SetPlayersWinLose();
                removePlayerWalls();
                arenaAudioScript.Play(ArenaAudioScript.Sounds.horn, 0, GlobalOptions.SoundVolumeLevel * HORN_VOLUME_MODIFIER);
                endGameStats();
                break;
            case GameStates.GameOver:
                arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
                arenaScript.UpdateFans(cameraScript.transform.position);
                foreach (Player p in CharacterManager.AllPlayers) {
                    // Any player's start button, or the space key, leaves the scene.
                    if (p.StartButtonPressed(true, true) || Input.GetKey(KeyCode.Space)) {
                        SceneSelectorScript.PostGameSceneChange();
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// A ball is credited only when it is scored, not marked for deletion, and not already counted;
    /// each credited ball sets the state to Scored.
    /// </summary>
    protected override void checkForScores() {
        Ball scorer = null;
        foreach (Ball b in Balls) {
            if (b.WasScored || b.MarkedForDeletion) {
                scorer = b;
                if (scorer != null && !scorer.MarkedForDeletion && !scorer.ScoreAdded) {
                    int homeScore = GameGlobal.ActiveGame.HomeTeamScore;
                    int awayScore = GameGlobal.ActiveGame.AwayTeamScore;
                    int points = 0;
                    // Goal types not listed here score 0 points.
                    switch (scorer.GoalType) {
                        case GoalAreaScript.GoalTypes.Net:
                            points = GameGlobal.ActiveGame.PointsPerNet;
                            break;
                        case GoalAreaScript.GoalTypes.Field1: case GoalAreaScript.GoalTypes.Field2:
                            points = GameGlobal.ActiveGame.PointsPerFieldGoal;
                            break;
                        case GoalAreaScript.GoalTypes.Hoop1: case GoalAreaScript.GoalTypes.Hoop2:
                            points = GameGlobal.ActiveGame.PointsPerHoop;
                            break;
                        case GoalAreaScript.GoalTypes.Dunk:
                            points = GameGlobal.ActiveGame.PointsPerDunk;
                            break;
                    }
                    // Every score goes to the home total and flashes the away goal's lights, since
                    // that goal is shared by all players.
                    GameGlobal.ActiveGame.HomeTeamScore += points;
                    AwayTeamManager.FlashGoalLights();
                    scorer.SetScored(points, 0);
                    GameState = GameStates.Scored;
                    Player sp = null;
                    if (scorer.LastCharacterToHaveBall != null) {
                        if (scorer.LastCharacterToHaveBall is Player) {
                            sp = (Player)scorer.LastCharacterToHaveBall;
                        }
                        var sd = new ScoreData {
                            characterId = scorer.LastCharacterToHaveBall.CharacterId,
                            points = points,
                        };
                        sd.correctGoal = true;
                        // Any Character holder is credited, but only a Player can become the
                        // leader or end the game.
                        scorer.LastCharacterToHaveBall.Scored(points, scorer.GoalType);
                        if (sp != null) {
                            // Strictly greater, so on a tie the earlier leader keeps the title.
                            if (winner == null || sp.MyPoints > winner.MyPoints) {
                                winner = sp;
                            }
                            // Reaching the limit (not just passing it) overrides the Scored state
                            // with PreGameOver.
                            if (sp.MyPoints >= GameGlobal.ActiveGame.MaxPoints) {
                                GameState = GameStates.PreGameOver;
                            }
                        }
                        arenaScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
                    }
                }
            }
        }
    }

    public override void initGameStats() {
        // Human count comes from the home manager, the one players are added through in init.
        gameStats.HumanPlayersInGame = HomeTeamManager.HumansOnTeam;
    }

    public override void endGameStats() {

        // Flags a win by the only human in a six-player game.
        if (gameStats.HumanPlayersInGame == 1 && CharacterManager.AllPlayers.Count == 6
            && !winner.IsAi
        ) {
            gameStats.FreeForAllVs6 = true;
        }
        GameGlobal.LogEndGameStats(gameStats);
    }

    /// <summary>
    /// Only players with no home position get one, and i counts only those, so the first such
    /// player gets (-1.5, y, 0); the six slots form two rows of three along x.
    /// </summary>
    public override void SendPlayersToStartPositions() {
        arenaScript.TurfFloorPhysics();
        int i = 0;
        foreach (Player p in CharacterManager.AllPlayers) {
            p.Destination = Vector3.zero;
            if (p.HomePosition == Vector3.zero) {
                switch (i) {
                    case 2: p.HomePosition = new Vector3(-1f, p.Y_POSITION, -1f); break;
                    case 0: p.HomePosition = new Vector3(-1.5f, p.Y_POSITION, 0f); break;
                    case 4: p.HomePosition = new Vector3(-1f, p.Y_POSITION, 1f); break;
                    case 5: p.HomePosition = new Vector3(-2f, p.Y_POSITION, -1f); break;
                    case 1: p.HomePosition = new Vector3(-2.5f, p.Y_POSITION, 0f); break;
                    case 3: p.HomePosition = new Vector3(-2f, p.Y_POSITION, 1f); break;
                }
                i++;
            }
            p.Destination = p.HomePosition;
            p.ResetForPlay();
        }
        // Positioning has been ordered, so the state machine moves on.
        GameState = GameStates.PlayersToPosition;
    }

    /// <summary>
    /// Does nothing in this mode; updateScene keeps the camera locked to the center.
    /// </summary>
    public override void FollowBall(Ball ball) {

    }

    public override void FollowCharacter(Character character) {

    }

    /// <summary>
    /// Fades in the overlay and shows a trophy as a child of the camera, 10 units in front of it,
    /// whose text sprite depends on whether the winner is AI.
    /// </summary>
    public void SetPlayersWinLose() {
        overlayScript.Init(OverlayScript.States.FadeIn);
        var trophy = UnityEngine.Object.Instantiate(GameResources.GetMiscPrefab("Trophy"));
        trophy.transform.localScale = new Vector3(Scale, Scale, Scale);
        trophy.transform.parent = cameraObject.transform;
        trophy.transform.localPosition = new Vector3(0, 0, 10);

        if (winner.IsAi) {
            trophy.transform.Find("Text").GetComponent<SpriteRenderer>().sprite = GameResources.GetSprite("trophy-cpu");
        } else {
            trophy.transform.Find("Text").GetComponent<SpriteRenderer>().sprite = GameResources.GetSprite("trophy-you");
        }

        foreach (Player p in CharacterManager.AllPlayers) {
            if (p == winner) {
                winner.SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.Winner);
                // Sets the winner's displayed score to the full limit at once.
                p.PlayerNumber = GameGlobal.ActiveGame.MaxPoints;
            } else {
                p.SetAnimationState(AnimationActionManager.Actions.Losing, CharacterSpriteScript.AnimationStates.Loser);
                // Losers are sent to a spot near the edge of the field.
                p.Destination = new Vector3(0, 0, -4.4f);
            }
        }

        // Every character drops its ball and is barred from picking one up again.
        foreach (Character c in CharacterManager.AllCharacters) {
            c.CanCarryBall = false;
            c.LoseBall(Vector3.zero);
        }
    }

    void Start() {
        init();
    }

    void Update() {
        updateScene();
    }

    void LateUpdate() {
        // The icon shape is applied every frame, after all Update calls.
        foreach (var p in CharacterManager.AllPlayers) {
            p.User.SetIconShape("mini-scoreboard");
        }
        // Once the game is over, the winner is held at a fixed spot with its position frozen and a
        // raised sort order.
        if (winner != null && GameGlobal.SceneScript.GameState == GameStates.GameOver) {
            winner.SortOrderOverride(11000);
            winner.transform.position = new Vector3(-0.06f, winner.Position.y, 0.094f);
            winner.Rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        }
    }
}
