/*
 * Holds process-wide game state as static members and saves settings through Unity PlayerPrefs.
 * ActiveGame creates a GameSave on first use and fills it from PlayerPrefs for the current
 * GameMode through LoadGameOptions. SaveGameOptions writes the same fields back, and
 * ResetGameOptionsToDefault overwrites them and then saves. Keys join OPTIONS_KEY or
 * GAME_OPTIONS_KEY with mode and option enum names, so QuickMatch net points live under "Game
 * Options - QuickMatchNetPoints". Challenge progress is kept directly in PlayerPrefs and
 * controller assignments in shared dictionaries. Stats calls go to a platform object that exists
 * only after SetupStatsAndAchievements.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameGlobal
{
    /// <summary>
    /// Every game-option key contains the member names, not the numbers, so renaming a mode leaves
    /// its saved options under keys nothing reads.
    /// </summary>
    public enum GameModes
    {
        Undefined = -1,
        Season = 0,
        QuickMatch = 1,
        Practice = 2,
        Expo = 3,
        Credits = 4,
        ChallengeMode = 5,
        FreeForAll = 6,
    };

    public enum SceneIds
    {
        Startup = 0,
        LogoScreen = 1,
        Title = 2,
        ControllerConfig = 3,
        ControllerSelection = 4,
        GamePlay = 5,
        HalftimesScreen = 6,
    };

    /// <summary>
    /// Selects which ActiveGame points field GetPointsByType and SetPointsByType use; dunks have no
    /// member here and their points are set directly.
    /// </summary>
    public enum GoalTypesPrime
    {
        Net = 0,
        Field = 1,
        Hoop = 2,
    };

    public enum UI_IDs
    {
        Undefined = 0,
        ResetToDefault = 1,
        TeamSelection = 2,
        TitleQuitMenu = 3,
        ScoringMenu = 4,
        ArenaSizeMenu = 5,
        GameTimeMenu = 6,
        RandomEventMenu = 7,
        BallTypesMenu = 8,
        CpuMenu = 9,
        Halftimes = 10,
        FreeForAll = 11,
        TitlePlayMenu = 12,
        TitleOptionsMenu = 13
    }

    /// <summary>
    /// Each name is appended to the mode key to form a PlayerPrefs key, so names must stay unique
    /// and stable; Ball and RandomEvent keys also get a type name added.
    /// </summary>
    public enum GameOptions
    {
        ArenaSize = 0,
        NetPoints = 1,
        HoopPoints = 2,
        PostPoints = 3,
        QuarterTimeLength = 4,
        HalfTimes = 5,
        Ball = 6,
        RandomEvent = 7,
        AutoBalanceTeams = 8,
        GoaliesOn = 9,
        CpuGoalieLevel = 10,
        CpuLevel = 11,
        AlwaysControlBallCarrier = 12,
        SuddenDeathOvertime = 13,
        MinPlayers = 14,
        MaxPoints = 15
    };

    /// <summary>
    /// These names form the keys under OPTIONS_KEY read by LoadOptions and written by SaveOptions,
    /// for example "Options - Language".
    /// </summary>
    public enum Options
    {
        MusicVolumeLevel = 0,
        SoundVolumeLevel = 1,
        Language = 2,
        Xinput = 3,
        AutoLogin = 4
    };

    public const float UI_SCREEN_LIMIT_X = 7.6f;
    public const float UI_SCREEN_LIMIT_Y = 4.6f;

    public static SceneScript SceneScript = null;

    /// <summary>
    /// Created once by SetupStatsAndAchievements; while it is null, the stats forwarding methods
    /// below do nothing.
    /// </summary>
    private static StatsAndAchievementsBase statsAndAchievements = null;

    public static int LastKnownControllerDeadzone = 0;
    public static int SetControllerDeadzoneDelta = 0;

    public static Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment> CustomButtonAssignments = new Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment>();
    public static List<Dictionary<ControllerConfigurationSceneScript.KeyActions, KeyCode>> CustomKeyboardAssignments = new List<Dictionary<ControllerConfigurationSceneScript.KeyActions, KeyCode>>();
    public static Dictionary<ControllerConfigurationSceneScript.Actions, int> CustomMouseButtonAssignments = new Dictionary<ControllerConfigurationSceneScript.Actions, int>();

    public const bool EXPO_BUILD = false;
    public const string EXPO_NAME = "EXPO";

    public static UI_IDs UI_ID = UI_IDs.Undefined;

    /// <summary>
    /// Per-controller record stored in AssignedControllers; a non-null KeyboardSet marks the entry
    /// as keyboard-driven.
    /// </summary>
    public class ControllerInfo
    {
        public Rewired.Player RewiredPlayer = null;
        public Player.PlayerTypes PlayerType = Player.PlayerTypes.Hockeyman;
        public int PlayerId;
        public int PlayerNumber;
        public int PlayerTeam;
        public int PlayerSlot;
        public bool SelectingPlayer = false;
        public int JoystickId;
        public int LastRewiredPlayerId;
        public bool IsAi = false;
        public Color SkinTone;
        public Color HairColor;
        public int ColorIndexOverride;
        public float MaxStickX = 0.5f;
        public float MaxStickY = 0.5f;
        public KeyboardHelper.Set KeyboardSet = null;

        public bool IsKeyboardControlled
        {
            get
            {
                return KeyboardSet != null;
            }
        }

        public bool UsesMouse
        {
            get
            {
                // The && short-circuits, so HasMouse is read only when a KeyboardSet exists.
                return IsKeyboardControlled && KeyboardSet.HasMouse;
            }
        }
    }

    public static PlayerIcon PrimaryPlayerIcon = null;
    /// <summary>
    /// Backing field for ActiveGame; set it to null through the setter and the next read rebuilds
    /// the save from PlayerPrefs.
    /// </summary>
    private static GameSave activeGame = null;
    public const string VERSION = "1.3.5";

    /// <summary>
    /// Key prefixes for PlayerPrefs; the trailing " - " is part of every stored key, so changing it
    /// leaves earlier saves under keys nothing reads.
    /// </summary>
    public const string OPTIONS_KEY = "Options - ";
    public const string GAME_OPTIONS_KEY = "Game Options - ";

    /// <summary>
    /// Uniform scale that GetWinText applies on each axis.
    /// </summary>
    public const float OUT_OF_GAME_SCALE = 4.0f;

    public const int MAX_POINTS_PER_GOAL = 5;
    public const int MIN_POINTS_PER_GOAL = 1;
    public const int DEFAULT_POINTS_PER_NET = 4;
    public const int DEFAULT_POINTS_PER_HOOP = 3;
    public const int DEFAULT_POINTS_PER_DUNK = 3;
    public const int DEFAULT_POINTS_PER_FIELDGOAL = 2;

    public const int MAX_CPU_LEVEL = 3;
    public const int MAX_GOALIE_LEVEL = 3;

    public static bool FightingUsesStamina = false;

    public static bool QuitGame = false;

    public static int CharacterCount = 0;

    /// <summary>
    /// Stored per mode under the MaxPoints game-option key and kept within 5 to 35 on both read and
    /// write.
    /// </summary>
    public static int MaxPoints
    {
        get
        {
            int maxPoints = 0;
            string key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.MaxPoints.ToString();
            if (PlayerPrefs.HasKey(key))
            {
                maxPoints = PlayerPrefs.GetInt(key);
            }
            else
            {
                maxPoints = DefaultMaxPoints();
            }

            // Stored and default values are both clamped: a stored 40 becomes 35 and a stored 2
            // becomes 5.
            maxPoints = Mathf.Clamp(maxPoints, 5, 35);

            // Because of this write, every read of the getter also writes PlayerPrefs.
            PlayerPrefs.SetInt(key, maxPoints); // if it's there than awesome, just clamping it, otherwise let's force the default

            return maxPoints;
        }
        set
        {
            int v = Mathf.Clamp(value, 5, 35);
            string key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.MaxPoints.ToString();
            PlayerPrefs.SetInt(key, v);

            // Reading ActiveGame here creates and loads a GameSave if none exists yet, so the
            // clamped value lands on the save object as well as in PlayerPrefs.
            if(GameGlobal.ActiveGame != null)
            {
                GameGlobal.ActiveGame.MaxPoints = v;
            }
        }
    }

    /// <summary>
    /// The new GameSave is stored in activeGame before LoadGameOptions runs, so that method's own
    /// reads of ActiveGame get this instance instead of building another.
    /// </summary>
    public static GameSave ActiveGame
    {
        get
        {
            if (activeGame == null)
            {
                activeGame = new GameSave();
                // Options come from the GameMode in effect now; changing GameMode later does not
                // reload them unless ActiveGame is first set to null.
                LoadGameOptions();
            }

            return activeGame;
        }
        set
        {
            activeGame = value;
        }
    }

    /// <summary>
    /// Selects which key set MaxPoints, LoadGameOptions, SaveGameOptions and
    /// ResetGameOptionsToDefault use.
    /// </summary>
    public static GameModes GameMode = GameModes.QuickMatch;
    /// <summary>
    /// Passes through to ActiveGame, so the first access may load options from PlayerPrefs.
    /// </summary>
    public static int MaxPlayers
    {
        get
        {
            return ActiveGame.MaxPlayers;
        }
        set
        {
            ActiveGame.MaxPlayers = value;
        }
    }

    public static GameSave.MinPlayersInGame MinPlayers
    {
        get
        {
            return ActiveGame.MinPlayers;
        }
    }

    /// <summary>
    /// Seeded to 0 in PlayerPrefs on first read, and capped at 11 on return even if a larger value
    /// is stored.
    /// </summary>
    public static int MaxChallengeLevelUnlocked
    {
        get
        {
            if (!PlayerPrefs.HasKey("ChallengeLevel"))
            {
                PlayerPrefs.SetInt("ChallengeLevel", 0);
            }

            return Mathf.Min(PlayerPrefs.GetInt("ChallengeLevel"), 11);
        }
    }
    public static int CurrentChallengeLevel
    {
        get
        {
            // On first read the current level starts at the highest unlocked level.
            if (!PlayerPrefs.HasKey("CurrentChallengeLevel"))
            {
                PlayerPrefs.SetInt("CurrentChallengeLevel", MaxChallengeLevelUnlocked);
            }

            return PlayerPrefs.GetInt("CurrentChallengeLevel");
        }
        set
        {
            int v = value;
            // Out-of-range values wrap. With 3 levels unlocked, -1 gives 3 and 4 gives 0. With 11
            // unlocked, -1 gives 10 because of the cap.
            if(v < 0)
            {
                v = Mathf.Min(MaxChallengeLevelUnlocked, 10);
            }
            else if(v > MaxChallengeLevelUnlocked)
            {
                v = 0;
            }
            PlayerPrefs.SetInt("CurrentChallengeLevel", v);
        }
    }
    /// <summary>
    /// ChallengeLevel is written first so that MaxChallengeLevelUnlocked on the next line sees the
    /// new unlock. With 3 unlocked and current 2, the result is 4 unlocked and current 3. With 11
    /// unlocked and current 10, both stay the same.
    /// </summary>
    public static void IncrementChallengeLevel()
    {
        PlayerPrefs.SetInt("ChallengeLevel", Mathf.Clamp(MaxChallengeLevelUnlocked + 1, 0, 11));
        CurrentChallengeLevel = Mathf.Clamp(Mathf.Clamp(CurrentChallengeLevel + 1, 0, MaxChallengeLevelUnlocked), 0, 10);
    }
    /// <summary>
    /// Writes 0 to both challenge keys directly, without the wrapping in the CurrentChallengeLevel
    /// setter.
    /// </summary>
    public static void ResetChallengeMode()
    {
        PlayerPrefs.SetInt("ChallengeLevel", 0);
        PlayerPrefs.SetInt("CurrentChallengeLevel", 0);
    }

    /// <summary>
    /// Returns 25 for FreeForAll and for every other mode; MaxPoints falls back to it when no value
    /// is stored.
    /// </summary>
    public static int DefaultMaxPoints()
    {
        switch(GameGlobal.GameMode)
        {
            case GameModes.FreeForAll:
                {
                    return 25;
                }
            default:
                {
                    return 25;
                }
        }
    }

    /// <summary>
    /// Runs once: later calls see a non-null object and skip, so InitByPlatform is not called
    /// again.
    /// </summary>
    public static void SetupStatsAndAchievements()
    {
        if (statsAndAchievements == null)
        {
            statsAndAchievements = StatsAndAchievementsBase.GetStatsAndAchievementsScriptByPlatform();

            statsAndAchievements.InitByPlatform();
        }
    }

    /// <summary>
    /// Before SetupStatsAndAchievements has run, the stats passed here are not forwarded anywhere.
    /// </summary>
    public static void LogEndGameStats(GameStats stats)
    {
        if (statsAndAchievements != null)
        {
            statsAndAchievements.LogEndGameStats(stats);
        }
    }

    public static void LogMidGameStats(GameStats stats)
    {
        if (statsAndAchievements != null)
        {
            statsAndAchievements.LogMidGameStats(stats);
        }
    }

    public static void ResetSteamAchievements()
    {
        if (statsAndAchievements != null)
        {
            statsAndAchievements.ResetAllAchievements();
        }
    }

    public static int GetArenaWidthValue()
    {

        // Delegates to SceneSelectorScript and does not read ActiveGame, unlike GetArenaWidth.
        return SceneSelectorScript.GetArenaWidthValue();
    }
    public static GameSave.ArenaWidths GetArenaWidth()
    {
        // ArenaWidthIndex is loaded from PlayerPrefs without a range check, so it must lie within
        // ArenaWidthsList for this lookup to succeed.
        return GameSave.ArenaWidthsList[ActiveGame.ArenaWidthIndex];
    }
    /// <summary>
    /// Maps a goal type to the matching ActiveGame points field; any value outside the three
    /// members returns 0.
    /// </summary>
    public static int GetPointsByType(GoalTypesPrime type)
    {
        switch(type)
        {
            case GoalTypesPrime.Net:
                {
                    return ActiveGame.PointsPerNet;
                }
            case GoalTypesPrime.Hoop:
                {
                    return ActiveGame.PointsPerHoop;
                }
            case GoalTypesPrime.Field:
                {
                    return ActiveGame.PointsPerFieldGoal;
                }
            default:
                {
                    return 0;
                }
        }
    }
    /// <summary>
    /// Changes only the in-memory ActiveGame; the value reaches PlayerPrefs on the next
    /// SaveGameOptions call. Unknown types change nothing.
    /// </summary>
    public static void SetPointsByType(GoalTypesPrime type, int value)
    {
        switch (type)
        {
            case GoalTypesPrime.Net:
                {
                    ActiveGame.PointsPerNet = value;
                    break;
                }
            case GoalTypesPrime.Hoop:
                {
                    ActiveGame.PointsPerHoop = value;
                    break;
                }
            case GoalTypesPrime.Field:
                {
                    ActiveGame.PointsPerFieldGoal = value;
                    break;
                }
        }
    }

    /// <summary>
    /// GameSave does the index stepping; SaveGameOptions stores the resulting MinPlayersIndex.
    /// </summary>
    public static void SetNextMinPlayers()
    {
        ActiveGame.NextMinPlayersIndex();
    }
    public static void SetPrevMinPlayers()
    {
        ActiveGame.PrevMinPlayersIndex();
    }

    public static GameSave.QuarterTime Time
    {
        get
        {
            // Same rule as the arena width: QuarterTimeIndex comes from PlayerPrefs unchecked and
            // must lie within QuarterTimeList.
            return GameSave.QuarterTimeList[ActiveGame.QuarterTimeIndex];
        }
    }

    public static bool RewiredReady = false;

    public static Dictionary<int, ControllerInfo> AssignedControllers = new Dictionary<int, ControllerInfo>();
    public static Vector3 LastKnownBallPosition = Vector3.zero;
    public static int RewiredPlayerCount = 0;

    /// <summary>
    /// Compares only the first joystick of each assigned player. Entries with no player, no
    /// controllers or zero joysticks are skipped, and an empty dictionary returns false.
    /// </summary>
    public static bool AssignedControllersContainsStick(int stickId)
    {
        foreach(ControllerInfo i in AssignedControllers.Values)
        {
            if(i.RewiredPlayer != null && i.RewiredPlayer.controllers != null && i.RewiredPlayer.controllers.joystickCount > 0 && i.RewiredPlayer.controllers.Joysticks[0].id == stickId)
            {
                return true;
            }
        }

        return false;
    }

    public static void ClearAssignedControllers()
    {
        // The count and dictionary are reset before the null check, so they are cleared even when
        // Rewired players are unavailable.
        RewiredPlayerCount = 0;
        AssignedControllers.Clear();
        if (Rewired.ReInput.players == null)
        {
            Debug.LogError("ReInput players are null!");
            return;
        }

        // The loop runs from index 0 to allPlayerCount - 2, so the player at the final index keeps
        // its controllers.
        for(int i = 0; i < (Rewired.ReInput.players.allPlayerCount - 1); i++)
        {
            Rewired.ReInput.players.GetPlayer(i).controllers.ClearAllControllers();
        }
    }

    public static SpriteText GetWinText()
    {
        // Font sprites and the character table come from GameResources; the text itself is fixed.
        SpriteText text = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, -100000, "HOME TEAM WINS!");
        text.Transform.position = new Vector3(0, 0, 0);
        // Placed at the world origin, tilted 90 degrees about X and scaled 4x on each axis;
        // centering is done after that.
        text.Transform.eulerAngles = new Vector3(90, 0, 0);
        text.Transform.localScale = new Vector3(GameGlobal.OUT_OF_GAME_SCALE, GameGlobal.OUT_OF_GAME_SCALE, GameGlobal.OUT_OF_GAME_SCALE);
        text.CenterText();

        return text;
    }

    #region Saves and such
    /// <summary>
    /// Only Practice, QuickMatch and Expo have defaults here; other modes go straight to saving
    /// their current values. Practice resets only the goalie settings.
    /// </summary>
    internal static void ResetGameOptionsToDefault()
    {
        string key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString();
        switch (GameGlobal.GameMode)
        {
            case GameModes.Practice:
                {
                    GameGlobal.ActiveGame.Goalies = true;
                    GameGlobal.ActiveGame.GoalieLevel = 1;
                    break;
                }
            case GameModes.QuickMatch:
            case GameModes.Expo:
                {
                    GameGlobal.ActiveGame.ArenaWidthIndex = 1;
                    
                    GameGlobal.ActiveGame.PointsPerNet = DEFAULT_POINTS_PER_NET;
                    GameGlobal.ActiveGame.PointsPerHoop = DEFAULT_POINTS_PER_HOOP;
                    GameGlobal.ActiveGame.PointsPerDunk = DEFAULT_POINTS_PER_DUNK;
                    GameGlobal.ActiveGame.PointsPerFieldGoal = DEFAULT_POINTS_PER_FIELDGOAL;

                    GameGlobal.ActiveGame.QuarterTimeIndex = 1;

                    GameGlobal.ActiveGame.NumberOfHalftimes = 2;

                    // A new dictionary prevents duplicate-key exceptions from Add when defaults
                    // are applied to a save that was already loaded.
                    GameGlobal.ActiveGame.BallActive = new Dictionary<Ball.Types, bool>();

                    // Enables each integer 0 through 6 cast to Ball.Types, the same seven types
                    // that loading and saving iterate.
                    for (int i = 0; i < 7; i++)
                    {
                        GameGlobal.ActiveGame.BallActive.Add((Ball.Types)i, true);
                    }

                    GameGlobal.ActiveGame.AutoBalanceTeams = true;
                    GameGlobal.ActiveGame.Goalies = true;
                    GameGlobal.ActiveGame.GoalieLevel = 1;
                    GameGlobal.ActiveGame.CpuLevel = 1;
                    break;
                }
        }

        // Saving right away means a later LoadGameOptions for this mode returns these defaults.
        SaveGameOptions();
    }
    /// <summary>
    /// Overwrites each value only when its key exists, so GameSave's initial values act as
    /// defaults, except where a mode supplies its own fallback. The ActiveGame getter calls this
    /// method, and the method reaches the save through ActiveGame.
    /// </summary>
    internal static void LoadGameOptions()
    {
        string key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString();
        switch (GameGlobal.GameMode)
        {
            case GameModes.FreeForAll:
                {
                    // An enum joined to a string uses its name, so this equals calling ToString
                    // and gives "Game Options - FreeForAllMinPlayers".
                    key = key + GameOptions.MinPlayers;
                    if (PlayerPrefs.HasKey(key))
                    {
                        var value = PlayerPrefs.GetInt(key);
                        // The stored value is an index into MinPlayersList; values outside it are
                        // ignored and the save keeps its current setting.
                        if (value >= 0 && value < GameSave.MinPlayersList.Count)
                        {
                            GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersList[value]);
                        }
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.NetPoints;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.PointsPerNet = PlayerPrefs.GetInt(key);
                    }
                    else
                    {
                        // FreeForAll has its own fallbacks when no key exists: 1 per net, 2 per
                        // post and 3 per hoop.
                        GameGlobal.ActiveGame.PointsPerNet = 1;
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.PostPoints;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.PointsPerFieldGoal = PlayerPrefs.GetInt(key);
                    }
                    else
                    {
                        GameGlobal.ActiveGame.PointsPerFieldGoal = 2;
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.HoopPoints;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.PointsPerHoop = PlayerPrefs.GetInt(key);
                    }
                    else
                    {
                        GameGlobal.ActiveGame.PointsPerHoop = 3;
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.CpuLevel;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.CpuLevel = PlayerPrefs.GetInt(key);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.MaxPoints;
                    // FreeForAll is the only mode whose MaxPoints is loaded here; other modes read
                    // it through the MaxPoints property.
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.MaxPoints = PlayerPrefs.GetInt(key);
                    }
                    break;
                }
            case GameModes.ChallengeMode:
                {
                    key = key + GameGlobal.GameOptions.AlwaysControlBallCarrier;
                    if (PlayerPrefs.HasKey(key))
                    {
                        // Any nonzero stored integer counts as true.
                        GameGlobal.ActiveGame.AlwaysControlBallCarrier = (PlayerPrefs.GetInt(key) == 0 ? false : true);
                    }

                    break;
                }
            case GameModes.Practice:
                {
                    key = key + GameGlobal.GameOptions.GoaliesOn;
                    // Because GetInt gets a default, Practice starts with goalies on and goalie
                    // level 1 when nothing is stored.
                    GameGlobal.ActiveGame.Goalies = (PlayerPrefs.GetInt(key, 1) == 0 ? false : true);

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.CpuGoalieLevel;
                    GameGlobal.ActiveGame.GoalieLevel = PlayerPrefs.GetInt(key, 1);
                    break;
                }
            case GameModes.QuickMatch:
            case GameModes.Expo:
                {
                    // The two modes share this code but not their keys: this gives "Game Options -
                    // QuickMatchArenaSize" or the Expo equivalent.
                    key = key + GameGlobal.GameOptions.ArenaSize;
                    if(PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.ArenaWidthIndex = PlayerPrefs.GetInt(key);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.MinPlayers.ToString();
                    if (PlayerPrefs.HasKey(key))
                    {
                        var value = PlayerPrefs.GetInt(key);
                        if (value >= 0 && value < GameSave.MinPlayersList.Count)
                        {
                            GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersList[value]);
                        }
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.NetPoints;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.PointsPerNet = PlayerPrefs.GetInt(key);
                    }

                    key =  GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.PostPoints;
                    if(PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.PointsPerFieldGoal = PlayerPrefs.GetInt(key);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.HoopPoints;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.PointsPerHoop = PlayerPrefs.GetInt(key);
                    }

                    // Dunk points are not stored, so every load resets them to the default.
                    GameGlobal.ActiveGame.PointsPerDunk = DEFAULT_POINTS_PER_DUNK;

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.QuarterTimeLength;
                    if(PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.QuarterTimeIndex = PlayerPrefs.GetInt(key);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.HalfTimes;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.NumberOfHalftimes = PlayerPrefs.GetInt(key);
                    }

                    // Rebuilt rather than added to, because Add throws on duplicate keys if this
                    // runs again on the same save.
                    GameGlobal.ActiveGame.BallActive = new Dictionary<Ball.Types, bool>();
                    bool anyBallActive = false;

                    // Ball keys are "Game Options - QuickMatchBall " followed by the type name; a
                    // missing key leaves that type active.
                    for(int i = 0; i < 7; i++)
                    {
                        bool active = true;
                        Ball.Types type = (Ball.Types)i;
                        key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.Ball.ToString() + " " + type.ToString();
                        if(PlayerPrefs.HasKey(key))
                        {
                            active = (PlayerPrefs.GetInt(key) == 0 ? false : true);
                        }

                        if(active)
                        {
                            anyBallActive = true;
                        }

                        // Handles the case where every ball is disabled: on the last type, if
                        // nothing was active so far, that type is forced on. If every stored value
                        // is 0, only type 6 ends up active.
                        if(!anyBallActive && i == 6)
                        {
                            Debug.LogWarning("At least one ball must be active!");
                            active = true;
                        }

                        GameGlobal.ActiveGame.BallActive.Add(type, active);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.AutoBalanceTeams.ToString();
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.AutoBalanceTeams = (PlayerPrefs.GetInt(key) == 0 ? false : true);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.GoaliesOn;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.Goalies = (PlayerPrefs.GetInt(key) == 0 ? false : true);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.CpuGoalieLevel;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.GoalieLevel = PlayerPrefs.GetInt(key);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.CpuLevel;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.CpuLevel = PlayerPrefs.GetInt(key);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.AlwaysControlBallCarrier;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.AlwaysControlBallCarrier = (PlayerPrefs.GetInt(key) == 0 ? false : true);
                    }

                    key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.SuddenDeathOvertime;
                    if (PlayerPrefs.HasKey(key))
                    {
                        GameGlobal.ActiveGame.SuddenDeathOvertime = (PlayerPrefs.GetInt(key) == 0 ? false : true);
                    }

                    // Cleared first so that Add below cannot hit existing keys.
                    GameGlobal.ActiveGame.RandomEventFrequencies.Clear();

                    // Casts integers 0 through 12 to RandomEvent.Types and skips any whose name
                    // starts with START_ or END_; each remaining type gets its stored frequency,
                    // or 2 if none is stored.
                    for(int i = 0; i < 13; i++)
                    {
                        RandomEvent.Types t = (RandomEvent.Types)i;

                        if(t.ToString().StartsWith("START_") || t.ToString().StartsWith("END_"))
                        {
                            continue;
                        }

                        key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString() + GameOptions.RandomEvent.ToString() + " - " + t.ToString();

                        if(PlayerPrefs.HasKey(key))
                        {
                            GameGlobal.ActiveGame.RandomEventFrequencies.Add(t, PlayerPrefs.GetInt(key));
                        }
                        else
                        {
                            GameGlobal.ActiveGame.RandomEventFrequencies.Add(t, 2);
                        }
                    }

                    break;
                }
        }
    }
    /// <summary>
    /// Writes the same keys that LoadGameOptions reads for each mode; modes without a case write
    /// nothing.
    /// </summary>
    internal static void SaveGameOptions()
    {
        string key = GameGlobal.GAME_OPTIONS_KEY + GameGlobal.GameMode.ToString();
        switch (GameGlobal.GameMode)
        {
            case GameModes.FreeForAll:
                {
                    // The index is stored rather than the MinPlayersList entry, and
                    // LoadGameOptions range-checks that index.
                    PlayerPrefs.SetInt(key + GameOptions.MinPlayers.ToString(), GameGlobal.ActiveGame.MinPlayersIndex);
                    PlayerPrefs.SetInt(key + GameOptions.NetPoints.ToString(), GameGlobal.ActiveGame.PointsPerNet);
                    PlayerPrefs.SetInt(key + GameOptions.HoopPoints.ToString(), GameGlobal.ActiveGame.PointsPerHoop);
                    PlayerPrefs.SetInt(key + GameOptions.PostPoints.ToString(), GameGlobal.ActiveGame.PointsPerFieldGoal);
                    PlayerPrefs.SetInt(key + GameOptions.CpuLevel.ToString(), GameGlobal.ActiveGame.CpuLevel);
                    PlayerPrefs.SetInt(key + GameOptions.MaxPoints.ToString(), GameGlobal.ActiveGame.MaxPoints);
                    break;
                }
            case GameModes.ChallengeMode:
                {
                    // Booleans are stored as 1 or 0.
                    PlayerPrefs.SetInt(key + GameOptions.AlwaysControlBallCarrier, (GameGlobal.ActiveGame.AlwaysControlBallCarrier ? 1 : 0));
                    break;
                }
            case GameModes.Practice:
                {
                    PlayerPrefs.SetInt(key + GameOptions.CpuGoalieLevel, GameGlobal.ActiveGame.GoalieLevel);
                    PlayerPrefs.SetInt(key + GameOptions.GoaliesOn, (GameGlobal.ActiveGame.Goalies ? 1 : 0));
                    break;
                }
            case GameModes.QuickMatch:
            case GameModes.Expo:
                {
                    PlayerPrefs.SetInt(key + GameOptions.ArenaSize, GameGlobal.ActiveGame.ArenaWidthIndex);
                    PlayerPrefs.SetInt(key + GameOptions.MinPlayers.ToString(), GameGlobal.ActiveGame.MinPlayersIndex);
                    PlayerPrefs.SetInt(key + GameOptions.NetPoints.ToString(), GameGlobal.ActiveGame.PointsPerNet);
                    PlayerPrefs.SetInt(key + GameOptions.HoopPoints.ToString(), GameGlobal.ActiveGame.PointsPerHoop);
                    PlayerPrefs.SetInt(key + GameOptions.PostPoints.ToString(), GameGlobal.ActiveGame.PointsPerFieldGoal);
                    PlayerPrefs.SetInt(key + GameOptions.QuarterTimeLength, GameGlobal.ActiveGame.QuarterTimeIndex);
                    PlayerPrefs.SetInt(key + GameOptions.HalfTimes, GameGlobal.ActiveGame.NumberOfHalftimes);

                    for(int i = 0; i < 7; i++)
                    {
                        Ball.Types t = (Ball.Types)i;
                        // The BallActive indexer throws if a type is missing, so the dictionary
                        // must hold all seven types, as LoadGameOptions and the reset defaults
                        // leave it.
                        PlayerPrefs.SetInt(key + GameOptions.Ball.ToString() + " " + t.ToString(), GameGlobal.ActiveGame.BallActive[t] ? 1 : 0);
                    }

                    for (int i = 0; i < 13; i++)
                    {
                        RandomEvent.Types t = (RandomEvent.Types)i;

                        // Uses the same START_/END_ filter as loading, so exactly the loaded types
                        // are written; RandomEventFrequencies must contain each of them.
                        if (t.ToString().StartsWith("START_") || t.ToString().StartsWith("END_"))
                        {
                            continue;
                        }

                        PlayerPrefs.SetInt(key + GameOptions.RandomEvent.ToString() + " - " + t.ToString(), GameGlobal.ActiveGame.RandomEventFrequencies[t]);
                    }

                    PlayerPrefs.SetInt(key + GameOptions.AutoBalanceTeams.ToString(), GameGlobal.ActiveGame.AutoBalanceTeams ? 1 : 0);
                    PlayerPrefs.SetInt(key + GameOptions.GoaliesOn, GameGlobal.ActiveGame.Goalies ? 1 : 0);
                    PlayerPrefs.SetInt(key + GameOptions.CpuGoalieLevel, GameGlobal.ActiveGame.GoalieLevel);
                    PlayerPrefs.SetInt(key + GameOptions.CpuLevel, GameGlobal.ActiveGame.CpuLevel);
                    PlayerPrefs.SetInt(key + GameOptions.AlwaysControlBallCarrier, (GameGlobal.ActiveGame.AlwaysControlBallCarrier ? 1 : 0));
                    PlayerPrefs.SetInt(key + GameOptions.SuddenDeathOvertime, (GameGlobal.ActiveGame.SuddenDeathOvertime ? 1 : 0));
                    break;
                }
        }
    }

    internal static void LoadOptions()
    {
        // Each global option is applied only when its key exists; otherwise GlobalOptions keeps
        // its current value.
        string key = GameGlobal.OPTIONS_KEY + GameGlobal.Options.MusicVolumeLevel;
        if (PlayerPrefs.HasKey(key))
        {
            GlobalOptions.MusicVolumeLevel = PlayerPrefs.GetFloat(key);
        }

        key = GameGlobal.OPTIONS_KEY + GameGlobal.Options.SoundVolumeLevel;
        if (PlayerPrefs.HasKey(key))
        {
            GlobalOptions.SoundVolumeLevel = PlayerPrefs.GetFloat(key);
        }

        key = GameGlobal.OPTIONS_KEY + GameGlobal.Options.Language;
        if (PlayerPrefs.HasKey(key))
        {
            // The stored integer is cast to GlobalOptions.Languages directly.
            GlobalOptions.CurrentLanguage = (GlobalOptions.Languages)PlayerPrefs.GetInt(key);
        }

        key = GameGlobal.OPTIONS_KEY + GameGlobal.Options.Xinput;
        if (PlayerPrefs.HasKey(key))
        {
            // Xinput is true only for a stored 1, while AutoLogin below treats any nonzero value
            // as true.
            GlobalOptions.UseXinput = (PlayerPrefs.GetInt(key) == 1 ? true : false);
        }

        key = GameGlobal.OPTIONS_KEY + GameGlobal.Options.AutoLogin;
        if (PlayerPrefs.HasKey(key))
        {
            GlobalOptions.AutoLogin = (PlayerPrefs.GetInt(key) == 0 ? false : true);
        }
    }
    /// <summary>
    /// Writes all five options every time, the volumes as floats and the rest as integers.
    /// </summary>
    internal static void SaveOptions()
    {
        PlayerPrefs.SetFloat(GameGlobal.OPTIONS_KEY + GameGlobal.Options.MusicVolumeLevel, GlobalOptions.MusicVolumeLevel);
        PlayerPrefs.SetFloat(GameGlobal.OPTIONS_KEY + GameGlobal.Options.SoundVolumeLevel, GlobalOptions.SoundVolumeLevel);
        PlayerPrefs.SetInt(GameGlobal.OPTIONS_KEY + GameGlobal.Options.Language, (int)GlobalOptions.CurrentLanguage);
        PlayerPrefs.SetInt(GameGlobal.OPTIONS_KEY + GameGlobal.Options.Xinput, (GlobalOptions.UseXinput ? 1 : 0));
        PlayerPrefs.SetInt(GameGlobal.OPTIONS_KEY + GameGlobal.Options.AutoLogin, (GlobalOptions.AutoLogin ? 1 : 0));
    }
    #endregion
}
