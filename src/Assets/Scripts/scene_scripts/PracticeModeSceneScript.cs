/*
 * Sets up a practice arena with two linked team managers, no home goal and no center wall or line,
 * two players added through the home manager, and team colors on every player. Each frame it locks
 * the camera to center and runs a state machine: wait for the A* scan, send players to home spots,
 * spawn the opening balls, then keep balls topped up while playing. Scores are checked every
 * playing frame, and DropOnScore reports false.
 */
using UnityEngine;
using System.Collections;

public class PracticeModeSceneScript : SceneScript {
    // Use this for initialization
    void Start () {
        init();
    }

    // Update is called once per frame
    void Update () {
        updateScene();
    }

    /// <summary>
    /// Coroutine that yields until the download ends, then wraps the image in a center-pivot sprite
    /// and registers it under "BatsmanE-base_" plus the frame number; the 4x4 texture is resized by
    /// LoadImageIntoTexture, and on error nothing is overridden, only logged.
    /// </summary>
    System.Collections.IEnumerator WaitForRequest(WWW www, int frameNumber) {
        yield return www;

        if (www.error == null) {
            Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);

            www.LoadImageIntoTexture(texture);

            Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            GameResources.OverrideSpriteForTesting("BatsmanE-base_" + frameNumber, image);
        }
        else {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    public override bool DropOnScore { get { return false; } }

    
    private void loadTestSpritesheet() {
        //	Spritesheets
        int frames;
        int frameColumn;
        int frameRow;
        string spitheetsPath;
        WWW www;
    }

    protected override void init()
    {
        // Passed to AddPlayers below, so the home manager adds its two players with this flag
        // false.
        bool isHomeTeam = false;

        base.init();

        cameraScript.LockToCenter();

        Transform center = scene3d.transform.Find("Playfield/3D Center Goalie Wall");
        center.gameObject.SetActive(false);

        HomeTeamManager = gameObject.AddComponent<TeamManager>();
        HomeTeamManager.Init(true, 0.0f, scene3d, this);

        AwayTeamManager = gameObject.AddComponent<TeamManager>();
        AwayTeamManager.Init(false, 0.0f, scene3d, this);

        // Each manager's TheirGoal is the other's MyGoal, with its GoalScript taken from the child
        // "goalScript object"; both links must exist before SetTheirGoalPositions runs.
        HomeTeamManager.TheirGoal = AwayTeamManager.MyGoal;
        HomeTeamManager.TheirGoalScript = HomeTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();

        AwayTeamManager.TheirGoal = HomeTeamManager.MyGoal;
        AwayTeamManager.TheirGoalScript = AwayTeamManager.TheirGoal.transform.Find("goalScript object").GetComponent<GoalScript>();

        AwayTeamManager.SetTheirGoalPositions();
        HomeTeamManager.SetTheirGoalPositions();

        // Runs after both goal links are made, so the away side's target goal is already linked
        // before the home goal is removed.
        HomeTeamManager.RemoveMyGoal();

        //messy, init order is key here
        initDunkery();
        removePlayerWalls();
        // Dunk zones are off while pathfindingInit runs and are switched back on right after it.
        HomeTeamManager.SetDunkZoneEnabled(false);
        AwayTeamManager.SetDunkZoneEnabled(false);
        pathfindingInit();
        HomeTeamManager.SetDunkZoneEnabled(true);
        AwayTeamManager.SetDunkZoneEnabled(true);

        HomeTeamManager.AddPlayers(isHomeTeam, 2);

        //Disable center line
        GameObject.Find("FIELD CENTER LINE").SetActive(false);

        GameGlobal.SceneScript.ClearMeshRenderers();

        foreach(Player player in CharacterManager.AllPlayers) {
            //First, set colors
            player.ColorPrimary = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).Primary;
            player.ColorSecondary = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).Secondary;
            player.ColorPrimaryShine = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).PrimaryShine;
            player.ColorSecondaryShine = GameGlobal.ActiveGame.GetColorSet(player.IsHomeTeam).SecondaryShine;
            player.SetSpriteColors();
        }
    }

    //Main game loop, Update() calls this
    protected override bool updateScene() {
        bool ok = base.updateScene();
        Ball newBall;
        int ballCount;

        // A failed base update or a paused scene skips the state machine and returns false.
        if (!ok || GameGlobal.SceneScript.Paused)
            return false;

        // The target is cleared and the camera recentred on every frame.
        cameraScript.Target = null;
        cameraScript.LockToCenter();

        switch(GameState)
        {
            case GameStates.Initializing:

                // Players are only sent out once the A* graph scan has finished.
                if(!AstarPath.active.isScanning)
                    GameState = GameStates.PlayersEnterArena;
                break;


            case GameStates.PlayersEnterArena:
                SendPlayersToStartPositions();
                break;

            case GameStates.PlayersToPosition:
                break;

            case GameStates.AllReady:
                // With goalies one ball is spawned, otherwise three; integer Random.Range excludes
                // END, so types run from 0 to END-1, dropped at height 4 with x in -3..0 and z in
                // -2..2.
                ballCount = GameGlobal.ActiveGame.Goalies ? 1 : 3;

                for(int i = 0; i < ballCount; i++)
                {
                    newBall = addBall((Ball.Types)Random.Range(0, (int)Ball.Types.END), new Vector3(Random.Range(-3.0f, 0.0f), 4.0f, Random.Range(-2.0f, 2.0f)));
                }

                //Must be called after each time the surface is changed
                arenaScript.SetFloorPhysics();

                GameState = GameStates.Playing;
                UnfreezeCharactersAndBalls();

                break;


            case GameStates.Playing:
            // Scored falls through here and is turned straight back into Playing.
            case GameStates.Scored:
                GameState = GameStates.Playing;
                checkForScores();

                if(GameGlobal.ActiveGame.Goalies) {
                    if(Balls.Count == 0)
                        addBall((Ball.Types)Random.Range(0, (int)Ball.Types.END), new Vector3(Random.Range(-3.0f, 0.0f), 4.0f, Random.Range(-2.0f, 2.0f)));
                } else {
                    // Below three balls one is always added; at three or four, Random.Range(1,
                    // 100) yields 1 to 99, so a 1-in-99 chance per frame; at five or more none are
                    // added.
                    if(Balls.Count < 3 || (Balls.Count < 5 && Random.Range(1, 100) == 5))
                        newBall = addBall((Ball.Types)Random.Range(0, (int)Ball.Types.END), new Vector3(Random.Range(-3.0f, 0.0f), 4.0f, Random.Range(-2.0f, 2.0f)));
                }
                break;
        }
        
        if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if(Input.GetKeyDown(KeyCode.L))
            {
            }
        }

        return true;
    }

    
    //The player have been sent to their start positions
    //Now pause everything and wait (This function will activate when they are READY)
    public override void SendPlayersToStartPositions() {
        // Turf physics is set before positioning; the AllReady branch later calls SetFloorPhysics
        // again.
        arenaScript.TurfFloorPhysics();

        int count = 0;

        foreach (Player player in CharacterManager.AllPlayers) {
            player.Destination = Vector3.zero;

            // Only players without a home spot take a slot, and count rises only for them, so the
            // first such player gets (-1.5, Y, 0), the second (-2.5, Y, 0); a seventh gets no slot
            // and keeps zero.
            if (player.HomePosition == Vector3.zero) {
                switch (count) {
                    case 2:
                        player.HomePosition = new Vector3(-1f, player.Y_POSITION, -1f);
                        break;

                    case 0:
                        player.HomePosition = new Vector3(-1.5f, player.Y_POSITION, 0f);
                        break;

                    case 4:
                        player.HomePosition = new Vector3(-1f, player.Y_POSITION, 1f);
                        break;

                    case 5:
                        player.HomePosition = new Vector3(-2f, player.Y_POSITION, -1f);
                        break;

                    case 1:
                        player.HomePosition = new Vector3(-2.5f, player.Y_POSITION, 0f);
                        break;

                    case 3:
                        player.HomePosition = new Vector3(-2f, player.Y_POSITION, 1f);
                        break;
                }
                count++;
            }

            player.Destination = player.HomePosition;
            player.ResetForPlay();
        }
        // Moving to PlayersToPosition means PlayersEnterArena calls this just once.
        GameState = GameStates.PlayersToPosition;
    }


    
    /// <summary>
    /// updateScene locks the camera to center each frame, so these follow hooks leave it as it is.
    /// </summary>
    public override void FollowBall(Ball ball) {
    }
    public override void FollowCharacter(Character character) {
    }


    /// <summary>
    /// Practice mode neither starts nor ends game stats.
    /// </summary>
    public override void initGameStats()
    {

    }

    public override void endGameStats()
    {

    }
}
