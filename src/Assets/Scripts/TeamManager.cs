/*
 * Builds and runs one side of the match. Init places this side's goal and wires its scoring zones
 * to a single goal script, and AddPlayers then creates the goalie (when the game uses goalies) and
 * one Player for each matching controller entry. Score and roster are not kept here: they are read
 * from and written to GameGlobal.ActiveGame and CharacterManager, chosen by the isHomeTeam flag.
 * TheirGoal and TheirGoalScript must be filled in from outside before SetTheirGoalPositions runs.
 * A static table of home/away uniform color groups, filled by InitColorSets, feeds lazily cached
 * lists that NewColorUnlock resets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

public class TeamManager : MonoBehaviour {
    
    public const float BRIGHT_LEVEL = 0.7f;
    public const float INDIVIDUAL_BRIGHT_LEVEL = 0.55f;

    /// <summary>
    /// Goes up once for each non-AI player created through addPlayer. Nothing in this class lowers
    /// or resets it, so a second AddPlayers call adds to the same count.
    /// </summary>
    int humansOnTeam = 0;
    public int HumansOnTeam { get { return humansOnTeam; } }

    public Goalie MyGoalie;
    public Goalie TheirGoalie;
    
    /// <summary>
    /// Filled in Init with five named children of MyGoal. SetGoalieBoxEnabled switches them all
    /// together, and before Init the list is empty, so toggling does nothing.
    /// </summary>
    List<GameObject> goalieBoxParts = new List<GameObject>();

    private AiMasterControl aiMasterControl;
    private SceneScript sceneScript;

    bool isHomeTeam = false;
    GoalScript goalScript;
    int score = 0;
    /// <summary>
    /// Set by AddPlayers to the User of the first human entry that has an input player. It stays
    /// null when every player on this side is AI.
    /// </summary>
    User teamCaptain;

    public bool WeScored = false;

    public GameObject MyGoal;
    public GoalScript MyGoalScript;
    public GameObject TheirGoal;
    public GoalScript TheirGoalScript;

    /// <summary>
    /// Stays Vector3.zero until SetTheirGoalPositions runs. Its height is flattened to 0 so it lies
    /// on the floor plane.
    /// </summary>
    private Vector3 theirHoopPosition = Vector3.zero;
    public Vector3 TheirHoopPosition { get { return theirHoopPosition; } }
    private Vector3 myHoopPosition = Vector3.zero;
    public Vector3 MyHoopPosition { get { return myHoopPosition; } }

    public Vector3 TheirFieldGoalPosition = Vector3.zero;


    /// <summary>
    /// Must run before AddPlayers, FlashGoalLights and the goal-related setters, because they all
    /// rely on MyGoal, MyGoalScript or goalScript. sceneScript is assigned before addGoal is
    /// called, because addGoal reads sceneScript.Scale.
    /// </summary>
    public void Init(bool isHomeTeam, float offsetY, GameObject scene3d, SceneScript sceneScript)
    {
        this.isHomeTeam = isHomeTeam;
        this.sceneScript = sceneScript;

        this.MyGoal = addGoal(isHomeTeam,offsetY,scene3d);

        // The list is replaced rather than appended to, so a second Init drops the parts of the
        // earlier goal. Transform.Find returns null for a missing child, so a renamed child throws
        // at .gameObject.
        goalieBoxParts = new List<GameObject>();
        goalieBoxParts.Add(MyGoal.transform.Find("Bear 1").gameObject);
        goalieBoxParts.Add(MyGoal.transform.Find("Bear 2").gameObject);
        goalieBoxParts.Add(MyGoal.transform.Find("Bear 3").gameObject);
        goalieBoxParts.Add(MyGoal.transform.Find("Too Close").gameObject);
        goalieBoxParts.Add(MyGoal.transform.Find("Too Far").gameObject);

        // This name exists only because addGoal renames the "3D GOAL-MASTER" object to it.
        // MyGoalScript is therefore the same component as the goalScript field.
        this.MyGoalScript = MyGoal.transform.Find("goalScript object").GetComponent<GoalScript>();

        // Picks up any score already stored in the active game for this side.
        this.score = (isHomeTeam) ? GameGlobal.ActiveGame.HomeTeamScore : GameGlobal.ActiveGame.AwayTeamScore;
    }

    /// <summary>
    /// The getter ignores the score field and reads the shared total. The setter writes the total
    /// back to GameGlobal and then raises the opposing goalie's concentration. For example, on the
    /// home side, Score = Score + 1 updates HomeTeamScore and calls
    /// TheirGoalie.IncreaseDynamicConcentration.
    /// </summary>
    public int Score
    {
        get { return (isHomeTeam) ? GameGlobal.ActiveGame.HomeTeamScore : GameGlobal.ActiveGame.AwayTeamScore; }
        set { 
            score = value;
            if (isHomeTeam)
                GameGlobal.ActiveGame.HomeTeamScore = score;
            else
                GameGlobal.ActiveGame.AwayTeamScore = score;
            if (TheirGoalie != null)
                TheirGoalie.IncreaseDynamicConcentration();
        }
    }

    /// <summary>
    /// Reads the opposite side's total directly, so no reference to the other TeamManager is
    /// needed.
    /// </summary>
    public int TheirScore
    {
        get { return (isHomeTeam) ? GameGlobal.ActiveGame.AwayTeamScore : GameGlobal.ActiveGame.HomeTeamScore; }
    }

    /// <summary>
    /// Returns CharacterManager's list for this side, so players registered by addPlayer appear
    /// here.
    /// </summary>
    public List<Player> Team
    {
        get { return (isHomeTeam) ? CharacterManager.HomeTeam : CharacterManager.AwayTeam; }
    }

    public bool IsHomeTeam
    {
        get { return isHomeTeam; }
    }

    /// <summary>
    /// Write-only. Assigning it also calls Init with this side, so it must be set after Init has
    /// fixed isHomeTeam, and assigning null throws.
    /// </summary>
    public AiMasterControl AiMasterControlSetter
    {
        set { this.aiMasterControl = value; aiMasterControl.Init(isHomeTeam); }
    }

    public User TeamCaptain
    {
        get { return teamCaptain; }
    }

    

    /// <summary>
    /// Creates a player from the controller entry stored under configId, copies that entry's number
    /// and looks onto it, and registers the player with CharacterManager.
    /// </summary>
    private Player addPlayer(Player.PlayerTypes type, int configId)
    {
        // The running count of all players, taken before this one is added, is passed to
        // Player.Create.
        int playerNum = CharacterManager.AllPlayersCount;

        Player player = Player.Create(type, playerNum, isHomeTeam, true);

        // Negative ids are stored as -1. For example, test key -100 stores -1, but the lookups
        // below still use the raw configId and so still find the entry.
        player.ControllerConfigurationId = (configId >= 0) ? configId : -1;
        player.PlayerNumber = GameGlobal.AssignedControllers[configId].PlayerNumber;
        player.SkinTone = GameGlobal.AssignedControllers[configId].SkinTone;
        player.HairColor = GameGlobal.AssignedControllers[configId].HairColor;
        

        // Runs after skin tone and hair color are copied so that the sprites use them.
        player.SetSpriteColors();

        CharacterManager.AddPlayer(player, isHomeTeam);

        if (!player.IsAi) { humansOnTeam++; }
        return player;
    }

    /// <summary>
    /// Instantiates this side's goal prefab under Playfield and points every scoring zone and rim
    /// at one GoalScript. It pairs the two hoop zones and the two field-goal zones, then places the
    /// goal at its end of the arena.
    /// </summary>
    private GameObject addGoal(bool isHomeTeam, float offsetY, GameObject scene3d)
    {
        Transform playFieldTransform = scene3d.transform.Find("Playfield/3D Floor");

        float arenaWidth = GameGlobal.GetArenaWidthValue();

        GameObject newGoal = GameObject.Instantiate(GameResources.GetGoalPrefab(isHomeTeam));
        newGoal.transform.parent = scene3d.transform.Find("Playfield");
        newGoal.transform.localScale = Vector3.one;
        // Every zone below reports to this one component, which is also kept in the goalScript
        // field.
        goalScript = newGoal.transform.Find("3D GOAL-MASTER").GetComponent<GoalScript>();

        //Monitoring of Net Scoring Area
        Transform[] netChildObjects = newGoal.transform.Cast<Transform>().Where(c => c.gameObject.tag == "ScoreAreaNet").ToArray();
        // Cast<Transform> walks only the direct children of the goal, so tagged nets nested deeper
        // are not set up.
        foreach (Transform zone in netChildObjects)
        {
            GoalAreaScript gas = zone.GetComponent<GoalAreaScript>();
            gas.GoalType = GoalAreaScript.GoalTypes.Net;
            gas.IsHomeTeam = isHomeTeam;
            gas.GoalScript = goalScript;
        }


        //Monitoring of High Hoop Point Scoring
        Transform childTransform = newGoal.transform.Find("ScoreArea-Hoop-Top");
        GoalAreaScript goalAreaScript1 = childTransform.GetComponent<GoalAreaScript>();
        goalAreaScript1.GoalType = GoalAreaScript.GoalTypes.Hoop1;
        goalAreaScript1.IsHomeTeam = isHomeTeam;
        goalAreaScript1.GoalScript = goalScript;

        //Monitoring of Low Hoop Point Scoring
        childTransform = newGoal.transform.Find("ScoreArea-Hoop-Bottom");
        GoalAreaScript goalAreaScript2 = childTransform.GetComponent<GoalAreaScript>();
        goalAreaScript2.GoalType = GoalAreaScript.GoalTypes.Hoop2;
        goalAreaScript2.IsHomeTeam = isHomeTeam;
        goalAreaScript2.GoalScript = goalScript;
        // The two hoop zones point at each other through MatchedGoalScript, in both directions.
        goalAreaScript2.MatchedGoalScript = goalAreaScript1;
        goalAreaScript1.MatchedGoalScript = goalAreaScript2;

        childTransform = newGoal.transform.Find("ScoreArea-FieldGoal-Front");
        // The locals are reused here. The hoop zones are already fully linked, so reassigning
        // these variables leaves them unchanged.
        goalAreaScript1 = childTransform.GetComponent<GoalAreaScript>();
        goalAreaScript1.GoalType = GoalAreaScript.GoalTypes.Field1;
        goalAreaScript1.IsHomeTeam = isHomeTeam;
        goalAreaScript1.GoalScript = goalScript;

        childTransform = newGoal.transform.Find("ScoreArea-FieldGoal-Back");
        goalAreaScript2 = childTransform.GetComponent<GoalAreaScript>();
        goalAreaScript2.GoalType = GoalAreaScript.GoalTypes.Field2;
        goalAreaScript2.IsHomeTeam = isHomeTeam;
        goalAreaScript2.GoalScript = goalScript;
        goalAreaScript2.MatchedGoalScript = goalAreaScript1;
        // The field-goal front and back zones are paired both ways, just like the hoops.
        goalAreaScript1.MatchedGoalScript = goalAreaScript2;

        Transform[] hoopChildObjects = newGoal.transform.Cast<Transform>().Where(c => c.gameObject.tag == "Hoop").ToArray();

        foreach (Transform zone in hoopChildObjects)
        {
            // Every direct child tagged "Hoop" needs a RimShotScript; otherwise this line throws a
            // NullReferenceException.
            zone.gameObject.GetComponent<RimShotScript>().GoalScript = goalScript;
        }

        // This is the distance from the arena centre along z. For an arena width of 60, it is 30 -
        // 12 = 18, which puts the home goal at z = -18 and the away goal at z = +18.
        float positionOffsetZ = ((arenaWidth / 2f) - 12f);

        float goalOffsetY = .2f; //Offset above the ground

        // The home goal goes on the negative-z end and the away goal on the positive-z end.
        if (isHomeTeam)
            newGoal.transform.localPosition = new Vector3(0f, goalOffsetY, -positionOffsetZ);
        else
            newGoal.transform.localPosition = new Vector3(0f, goalOffsetY, positionOffsetZ);

        //Goal not to rotate
        newGoal.transform.eulerAngles = new Vector3(0, 0, 0);

        // Renames the "3D GOAL-MASTER" object; Init relies on this to find MyGoalScript by the new
        // name.
        goalScript.name = "goalScript object";
        // Passes the scene scale divided by Playfield's local x scale. For example, a Scale of 2
        // with a Playfield scale of 0.5 gives 4.
        goalScript.Init(isHomeTeam, sceneScript.Scale / newGoal.transform.parent.transform.localScale.x, offsetY); //Scale for the GoalZone

        return newGoal;
    }



    /// <summary>
    /// Spawns a player prefab as this side's goalie and attaches a GoalieColliderScript to its
    /// "Extra Collider" child. It wraps the object in a Goalie NPC and registers that NPC with
    /// CharacterManager.
    /// </summary>
    private GameObject addGoalie()
    {
        //the following is the parent of the model
        GameObject goalieObject = GameObject.Instantiate(GameResources.GetPlayerPrefab());

        if (goalieObject != null)
        {

            Transform transformGoalieCollider = goalieObject.transform.Find("Extra Collider");

            GoalieColliderScript goalieColliderScript = transformGoalieCollider.gameObject.AddComponent<GoalieColliderScript>();
            // Moves the extra collider onto the "GoaliePlayerCollider" layer. If that layer name
            // does not exist, NameToLayer returns -1.
            transformGoalieCollider.gameObject.layer = LayerMask.NameToLayer("GoaliePlayerCollider");
            // Only the z component of the spawned object's forward vector is used, placed on the x
            // axis.
            goalieColliderScript.Direction = new Vector3(goalieObject.transform.forward.z, 0, 0); //To the defenders of the Left Side
            goalieColliderScript.SceneScript = sceneScript;

            // The cast throws an InvalidCastException if NPC.Create returns something that is not
            // a Goalie.
            Goalie goalie = (Goalie)NPC.Create(NPC.NpcTypes.Goalie, goalieObject, SceneSelectorScript.GetGoalieTeam(isHomeTeam));
            goalie.OrientToGoalPosts();
            goalieColliderScript.Goalie = goalie;

            // Stored so that VictoryDance and AllFaceBall can reach the goalie.
            MyGoalie = goalie;

            // Sizes the extra collider to the goalie's width and height.
            transformGoalieCollider.localScale = new Vector3(goalie.Width, goalie.Height, goalie.Width);

            CharacterManager.AddNpc(goalie);
        }
        return goalieObject;
    }
    
    /// <summary>
    /// Call this after Init, because it uses MyGoalScript and isHomeTeam.
    /// </summary>
    public void AddPlayers(bool hardCodedAdd, int hardCodedPlayers = 2)
    {
        if (GameGlobal.ActiveGame.Goalies)
        {
            // The goal script receives the goalie's GameObject, not the Goalie NPC.
            MyGoalScript.Goalie = addGoalie();
        }

        //Fill with pointless 'AI' players when testing
        if (GameGlobal.AssignedControllers.Count == 0)
        {
            // Runs only when no controllers are assigned at all. It adds AI entries keyed -100,
            // -101 and so on, with team -1 for the home side and 1 for the away side.
            for (int i = 0; i < hardCodedPlayers; i++)
            {
                int key = -100 - i;
                // The player type is drawn at random from the active game's unlocked types when
                // that list exists. Otherwise it is drawn from every type below END.
                GameGlobal.AssignedControllers.Add(key, new GameGlobal.ControllerInfo { PlayerId = key, IsAi = true, PlayerTeam = (isHomeTeam) ? -1 : 1, PlayerType = (GameGlobal.ActiveGame != null && GameGlobal.ActiveGame.UnlockedPlayers != null) ? GameGlobal.ActiveGame.UnlockedPlayers[UnityEngine.Random.Range(0, GameGlobal.ActiveGame.UnlockedPlayers.Count)] : (Player.PlayerTypes)UnityEngine.Random.Range(0, (int)Player.PlayerTypes.END) });
            }
        }

        foreach (int key in GameGlobal.AssignedControllers.Keys)
        {
            // An entry with team -1 joins the home side and one with team 1 joins the away side.
            // When AddControllersForHomeTeam() is true, the home side also takes every entry,
            // whatever its team.
            if ((GameGlobal.AssignedControllers[key].PlayerTeam == -1 && isHomeTeam) || (GameGlobal.AssignedControllers[key].PlayerTeam == 1 && !isHomeTeam) ||
                (isHomeTeam && SceneSelectorScript.AddControllersForHomeTeam()))
            {
                // The dictionary key doubles as the configuration id that addPlayer looks up.
                Player thePlayer = addPlayer(GameGlobal.AssignedControllers[key].PlayerType, key);

                thePlayer.ColorIndexOverride = GameGlobal.AssignedControllers[key].ColorIndexOverride;

                Rewired.Player player = GameGlobal.AssignedControllers[key].RewiredPlayer;
                // Only entries with an input player are marked as playing, and only those entries
                // can supply the captain.
                if (player != null)
                {
                    player.isPlaying = true;
                    // The captain is the first human in the dictionary's enumeration order.
                    if (!GameGlobal.AssignedControllers[key].IsAi && teamCaptain == null)
                    {
                        teamCaptain = thePlayer.User;   //First human team member is the captain
                    }
                }
            }
        }
    }

    //Live-update team captain if a player switches!
    public Player GetTeamCaptainPlayer()
    {
        // The captain is matched by User on every call, so if that user now controls a different
        // player on this side, that player is returned. It returns null when there is no captain
        // or when the captain's user controls no player here.
        if (teamCaptain == null) { return null; }

        foreach (Player player in Team)
        {
            if (player.User == teamCaptain)
            {
                return player;
            }
        }
        return null; //This team has no human team captain AI are controlling the players on this team
    }


    /// <summary>
    /// Requires TheirGoal and TheirGoalScript to be assigned from outside first. Both positions are
    /// flattened to height 0.
    /// </summary>
    public void SetTheirGoalPositions()
    {
        //Global position of the hoop
        Vector3 t = TheirGoal.transform.Find("ScoreArea-Hoop-Top").transform.position;
        theirHoopPosition = new Vector3(t.x, 0f, t.z);

        //Global position of the Field Goal
        Vector3 g = TheirGoalScript.FieldGoalCenterPoint;
        TheirFieldGoalPosition = new Vector3(g.x, 0, g.z);
    }

    /// <summary>
    /// Call this after Init; it reads the top hoop zone of MyGoal and drops its height.
    /// </summary>
    public void SetMyHoopPosition()
    {
        //Global position of the hoop
        Vector3 t = MyGoal.transform.Find("ScoreArea-Hoop-Top").transform.position;
        myHoopPosition = new Vector3(t.x, 0f, t.z);
    }

    /// <summary>
    /// Uses the parts gathered in Init, which come only from this side's goal.
    /// </summary>
    public void SetGoalieBoxEnabled(bool enabled)
    {
        foreach (GameObject p in goalieBoxParts)
            p.gameObject.SetActive(enabled);
    }

    /// <summary>
    /// Looks up the "dunkzone" child on every call; if MyGoal has no such child, this throws.
    /// </summary>
    public void SetDunkZoneEnabled(bool v)
    {
        Transform t = MyGoal.transform.Find("dunkzone");
        t.gameObject.SetActive(v);
    }

    /// <summary>
    /// Silently does nothing until AiMasterControlSetter has been assigned. Passing null stores
    /// null and then also calls NullifyPassToMe.
    /// </summary>
    public void PassToMe(Player player)
    {
        if (aiMasterControl == null) { return; }

        aiMasterControl.PassToMe = player;
        if (player == null)
            aiMasterControl.NullifyPassToMe();
    }


    /// <summary>
    /// Stunned players keep their current animation. The goalie, if any, plays the winner animation
    /// as well.
    /// </summary>
    public void VictoryDance()
    {
        foreach (Player player in Team)
        {
            if (!player.Stunned)
                player.SetAnimationState(AnimationActionManager.Actions.Chilling, CharacterSpriteScript.AnimationStates.Winner);
        }
        if (MyGoalie != null)
            MyGoalie.SetAnimationState(CharacterSpriteScript.AnimationStates.Winner);
    }

    /// <summary>
    /// Home players aim along +x and away players along -x. The goalie switches to its defensive
    /// idle animation.
    /// </summary>
    public void AllFaceBall()
    {
        foreach (Player player in Team)
        {
            player.AimDirection = new Vector2((isHomeTeam) ? 1f : -1f, 0f);
        }
        if (MyGoalie != null)
            MyGoalie.SetAnimationState(CharacterSpriteScript.AnimationStates.IdleDefense);
    }

    /// <summary>
    /// Uses the goalScript field set in addGoal, so Init must have run first.
    /// </summary>
    public void FlashGoalLights()
    {
        goalScript.SetScored();
    }

    /// <summary>
    /// The values start at 1, not 0.
    /// </summary>
    public enum UniformColor
    {
        Primary = 1,
        Secondary = 2
    }

    /// <summary>
    /// Pairs a home uniform with an away uniform. Groups with Locked set are left out of
    /// UnlockedSets, PrimarySets and SecondarySets, and UnlockFlag names the unlock value that
    /// belongs to the group.
    /// </summary>
    public class ColorSetGroup
    {
        public ColorSet Home;
        public ColorSet Away;

        public bool Locked;
        public UnlockManager.UnlockValues UnlockFlag;
    }

    public class ColorSet
    {
        public GameResources.LanguageKeys Name;

        public Color Primary;
        public Color PrimaryShine;

        public Color Secondary;
        public Color SecondaryShine;

        public Color PrimaryIcon;
        public Color SecondaryIcon;
    }

    public static void InitColorSets()
    {
        // Clearing first lets this method run again without Dictionary.Add throwing on duplicate
        // keys. The cached lists are not reset here, so NewColorUnlock is needed for them to
        // rebuild.
        ColorSets.Clear();

        // Each group sets the main colors, their shine variants, and the icon colors for both the
        // home and the away uniform.
        ColorSets.Add(GameResources.LanguageKeys.ColorSet_PrimaryBasic, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("006cbf"),
                    PrimaryShine = ColorUtility.HexToColor("8bA2B4"),

                    Secondary = ColorUtility.HexToColor("c0c0c0"),
                    SecondaryShine = ColorUtility.HexToColor("e5e5e5"),
                
                    PrimaryIcon = ColorUtility.HexToColor("006cbf"),
                
                    SecondaryIcon = ColorUtility.HexToColor("c0c0c0")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("25235F"),
                    PrimaryShine = ColorUtility.HexToColor("4D4B8A"),

                    Secondary = ColorUtility.HexToColor("FCFF56"),
                    SecondaryShine = ColorUtility.HexToColor("FFFFBA"),
                
                    PrimaryIcon = ColorUtility.HexToColor("25235F"),
                
                    SecondaryIcon = ColorUtility.HexToColor("FCFF56")
            },
        });

        ColorSets.Add(GameResources.LanguageKeys.ColorSet_SecondaryBasic, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("D9D9D9"),
                    PrimaryShine = ColorUtility.HexToColor("F3F3F3"),

                    Secondary = ColorUtility.HexToColor("72130D"),
                    SecondaryShine = ColorUtility.HexToColor("9D322C"),
                
                    PrimaryIcon = ColorUtility.HexToColor("D9D9D9"),
                
                    SecondaryIcon = ColorUtility.HexToColor("72130D")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("CA4343"),
                    PrimaryShine = ColorUtility.HexToColor("F09090"),

                    Secondary = ColorUtility.HexToColor("FFFF61"),
                    SecondaryShine = ColorUtility.HexToColor("f9f96b"),
                
                    PrimaryIcon = ColorUtility.HexToColor("CA4343"),
                
                    SecondaryIcon = ColorUtility.HexToColor("FFFF61")
            },
        });

        ColorSets.Add(GameResources.LanguageKeys.ColorSet_Practice, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("129702"),
                    PrimaryShine = ColorUtility.HexToColor("29B718"),

                    Secondary = ColorUtility.HexToColor("EEEEEE"),
                    SecondaryShine = ColorUtility.HexToColor("FFFFFF"),
                
                    PrimaryIcon = ColorUtility.HexToColor("129702"),
                
                    SecondaryIcon = ColorUtility.HexToColor("EEEEEE")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("1C4E1B"),
                    PrimaryShine = ColorUtility.HexToColor("469745"),

                    Secondary = ColorUtility.HexToColor("EED867"),
                    SecondaryShine = ColorUtility.HexToColor("FFF2B2"),
                
                    PrimaryIcon = ColorUtility.HexToColor("1C4E1B"),
                
                    SecondaryIcon = ColorUtility.HexToColor("EED867")
            },
        });

        ColorSets.Add(GameResources.LanguageKeys.ColorSet_Credits, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("FF49A4"),
                    PrimaryShine = ColorUtility.HexToColor("FF9FCF"),

                    Secondary = ColorUtility.HexToColor("efefef"),
                    SecondaryShine = ColorUtility.HexToColor("ffffff"),
                
                    PrimaryIcon = ColorUtility.HexToColor("FF49A4"),
                
                    SecondaryIcon = ColorUtility.HexToColor("efefef")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("632860"),
                    PrimaryShine = ColorUtility.HexToColor("894F86"),

                    Secondary = ColorUtility.HexToColor("FFC1FF"),
                    SecondaryShine = ColorUtility.HexToColor("fff1ff"),
                
                    PrimaryIcon = ColorUtility.HexToColor("632860"),
                
                    SecondaryIcon = ColorUtility.HexToColor("FFC1FF")
            },
        });


        // This is the first locked group. It stays out of the unlocked, primary and secondary
        // lists while Locked is true.
        ColorSets.Add(GameResources.LanguageKeys.ColorSet_AlamoCowHats, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("0027C3"),
                    PrimaryShine = ColorUtility.HexToColor("FE9FD9"),

                    Secondary = ColorUtility.HexToColor("E20000"),
                    SecondaryShine = ColorUtility.HexToColor("EDC99F"),
                
                    PrimaryIcon = ColorUtility.HexToColor("0027C3"),
                
                    SecondaryIcon = ColorUtility.HexToColor("E20000")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("BE0000"),
                    PrimaryShine = ColorUtility.HexToColor("E7A3A3"),

                    Secondary = ColorUtility.HexToColor("E4EBEA"),
                    SecondaryShine = ColorUtility.HexToColor("F5F7F7"),
                
                    PrimaryIcon = ColorUtility.HexToColor("BE0000"),
                
                    SecondaryIcon = ColorUtility.HexToColor("E4EBEA")
            },

            Locked = true,
            UnlockFlag = UnlockManager.UnlockValues.Color2
        });

        

        ColorSets.Add(GameResources.LanguageKeys.ColorSet_HellportGlittercorns, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("FD029C"),
                    PrimaryShine = ColorUtility.HexToColor("FEA3DB"),

                    Secondary = ColorUtility.HexToColor("171820"),
                    SecondaryShine = ColorUtility.HexToColor("494949"),
                
                    PrimaryIcon = ColorUtility.HexToColor("FD029C"),
                
                    SecondaryIcon = ColorUtility.HexToColor("171820")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("2212AD"),
                    PrimaryShine = ColorUtility.HexToColor("AFA9E1"),

                    Secondary = ColorUtility.HexToColor("0C0E1B"),
                    SecondaryShine = ColorUtility.HexToColor("A7A8AC"),
                
                    PrimaryIcon = ColorUtility.HexToColor("2212AD"),
                
                    SecondaryIcon = ColorUtility.HexToColor("A7A8AC")
            },

            Locked = true,
            UnlockFlag = UnlockManager.UnlockValues.Color3
        });

        ColorSets.Add(GameResources.LanguageKeys.ColorSet_LobingBaskets, new ColorSetGroup()
        {
            Home = new ColorSet
            {
                Primary = ColorUtility.HexToColor("FE7407"),
                    PrimaryShine = ColorUtility.HexToColor("fdcca7"),

                    Secondary = ColorUtility.HexToColor("1B1B1B"),
                    SecondaryShine = ColorUtility.HexToColor("979393"),
                
                    PrimaryIcon = ColorUtility.HexToColor("FE7407"),
                
                    SecondaryIcon = ColorUtility.HexToColor("1B1B1B")
            },
            Away = new ColorSet
            {
                Primary = ColorUtility.HexToColor("FE3901"),
                    PrimaryShine = ColorUtility.HexToColor("fbbda0"),

                    Secondary = ColorUtility.HexToColor("D9D9D9"),
                    SecondaryShine = ColorUtility.HexToColor("fbbda0"),

                    PrimaryIcon = ColorUtility.HexToColor("FE3901"),

                    SecondaryIcon = ColorUtility.HexToColor("D9D9D9")
            },

            Locked = true,
            UnlockFlag = UnlockManager.UnlockValues.Color1
        });

    }

    /// <summary>
    /// Built from ColorSets on the first read and then cached. Neither InitColorSets nor
    /// NewColorUnlock resets it, so it keeps the groups that were present at that first read.
    /// </summary>
    static List<ColorSetGroup> allColorGroups = null;
    public static List<ColorSetGroup> AllColorGroups
    {
        get
        {
            if(allColorGroups == null)
            {
                allColorGroups = new List<ColorSetGroup>();
                foreach (ColorSetGroup group in ColorSets.Values)
                {
                    allColorGroups.Add(group);
                }
            }
            return allColorGroups;
        }
    }

    static List<ColorSet> unlockedSets = null;
    /// <summary>
    /// Lists the home set and then the away set of every unlocked group; for example, three
    /// unlocked groups give six sets.
    /// </summary>
    public static List<ColorSet> UnlockedSets
    {
        get
        {
            if (unlockedSets == null)
            {
                unlockedSets = new List<ColorSet>();
                foreach (ColorSetGroup group in ColorSets.Values)
                {
                    if (group.Locked)
                    {
                        //Skip the locked sets
                    }
                    else
                    {

                        if (group.Home != null)
                            unlockedSets.Add(group.Home);

                        if (group.Away != null)
                            unlockedSets.Add(group.Away);
                    }
                }
            }
            return unlockedSets;
        }
    }

    static List<ColorSet> primarySets = null;
    /// <summary>
    /// Contains only the home set of each unlocked group, and it is cached until NewColorUnlock
    /// runs.
    /// </summary>
    public static List<ColorSet> PrimarySets
    {
        get
        {
            if (primarySets == null)
            {
                primarySets = new List<ColorSet>();
                foreach (ColorSetGroup group in ColorSets.Values)
                {
                    if (group.Home != null && !group.Locked)
                        primarySets.Add(group.Home);
                }
            }
            return primarySets;
        }
    }

    static List<ColorSet> secondarySets = null;
    /// <summary>
    /// Contains only the away set of each unlocked group, and it is cached until NewColorUnlock
    /// runs.
    /// </summary>
    public static List<ColorSet> SecondarySets
    {
        get
        {
            if (secondarySets == null)
            {
                secondarySets = new List<ColorSet>();
                foreach (ColorSetGroup group in ColorSets.Values)
                {
                    if (group.Away != null && !group.Locked)
                        secondarySets.Add(group.Away);
                }
            }
            return secondarySets;
        }
    }



    /// <summary>
    /// Keyed by the language key that names each group, and filled by InitColorSets.
    /// </summary>
    public static Dictionary<GameResources.LanguageKeys, ColorSetGroup> ColorSets = new Dictionary<GameResources.LanguageKeys, ColorSetGroup>();

    /// <summary>
    /// Drops three of the cached lists so that their next read rebuilds them from the current
    /// Locked flags.
    /// </summary>
    public static void NewColorUnlock()
    {
        unlockedSets = null;
        primarySets = null;
        secondarySets = null;
    }


    /// <summary>
    /// Checks only the first ball and returns false when there is none. The home half is x &lt; 0
    /// and the away half is x &gt; 0, so a ball at exactly x = 0 counts for neither side.
    /// </summary>
    public bool BallOnOurSide
    {
        get
        {
            Ball ball = this.sceneScript.GetBall(0);

            if (ball == null) { return false; }

            if (isHomeTeam)
                return ball.transform.position.x < 0;
            else
                return ball.transform.position.x > 0;
        }
    }

    /// <summary>
    /// Hides this side's goal and its matching 2D sprite object. GameObject.Find locates only
    /// active objects, so a second call finds nothing and throws at SetActive.
    /// </summary>
    internal void RemoveMyGoal()
    {
        MyGoal.SetActive(false);

        //Remove 2D displays :(
        string goalSpritesName = "GOAL SPRITES " + (isHomeTeam ? "HOME" : "AWAY");
        GameObject GoalSprites = GameObject.Find("2D/" + goalSpritesName);
        GoalSprites.SetActive(false);
    }
}
