/*
 * Turns game statistics into Google Play Games achievement reports. LogMidGameStats and
 * LogEndGameStats only set flags in achievementsAchieved. Update later sends each set flag through
 * Social.ReportProgress at 100 percent and clears it, so a report goes out on the next poll, not
 * when the stat is logged. InitByPlatform activates the Play Games platform, starts authentication
 * and rebuilds the flag table, and Update retries it on a growing interval while not logged in.
 * The static IsLoggedIn flag, set by the authentication callback, gates the logging methods and
 * the retry loop.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AndroidAchievements : StatsAndAchievementsBase
{
    /// <summary>
    /// Accumulates frame time between achievement polls and is reset after each poll.
    /// </summary>
    private Clock achievementCheck = new Clock();
    /// <summary>
    /// Time since the last login attempt, compared against initClockTicks.
    /// </summary>
    private Clock initClock = new Clock();
    /// <summary>
    /// Retry threshold for initClock in its Ticks units; it doubles after each retry and is clamped
    /// to 5..300, so the thresholds run 5, 10, 20, 40, 80, 160 and then stay at 300.
    /// </summary>
    private int initClockTicks = 5;
    /// <summary>
    /// True means the achievement was earned and not yet reported; Update clears it when it sends
    /// the report.
    /// </summary>
    private System.Collections.Generic.Dictionary<Achievement, bool> achievementsAchieved = new System.Collections.Generic.Dictionary<Achievement, bool>();

    public override void InitByPlatform()
    {
        if (GlobalOptions.AutoLogin)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            // Authentication is asynchronous, so IsLoggedIn changes only when this callback runs,
            // and the flag table below is built before success is known.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    IsLoggedIn = true;
                }
                else
                {
                    IsLoggedIn = false;
                }
            });

            // Rebuilding on every attempt drops any pending flags. One false entry is added per
            // Achievement value below END_OF_LIST, so END_OF_LIST must stay last in the enum.
            achievementsAchieved = new System.Collections.Generic.Dictionary<Achievement, bool>();
            for (int i = 0; i < (int)(Achievement.END_OF_LIST); i++)
            {
                achievementsAchieved.Add((Achievement)i, false);
            }
        }
    }

    /// <summary>
    /// Either drives login retries or, once logged in or when AutoLogin is off, polls the pending
    /// flags.
    /// </summary>
    void Update()
    {
        //if login failed for any reason try it again in 5s, then 10
        //and stop trying after 5min
        if (IsLoggedIn == false && GlobalOptions.AutoLogin == true)
        {
            initClock.Update(Time.deltaTime);
            if (initClock.Ticks >= initClockTicks)
            {
                InitByPlatform();
                initClock.Reset();
                initClockTicks *= 2;
                initClockTicks = Mathf.Clamp(initClockTicks, 5, 300);
            }
        }
        else
        {
            achievementCheck.Update(Time.deltaTime);
            // Polls only after the check clock passes 2 ticks, so at most one batch of reports
            // goes out per interval.
            if (achievementCheck.Ticks > 2)
            {
                achievementCheck.Reset();
                // The keys are copied so the loop can assign into achievementsAchieved without
                // enumerating the dictionary it changes.
                System.Collections.Generic.List<Achievement> keylist = new System.Collections.Generic.List<Achievement>(achievementsAchieved.Keys);

                foreach (Achievement entry in keylist)
                {
                    if (achievementsAchieved[entry])
                    {
                        // Cleared before reporting so each earned flag is sent once; a failed
                        // report is only logged by logAchievementSuccess and is not queued again
                        // here.
                        achievementsAchieved[entry] = false;

                        switch (entry)
                        {
                            case Achievement.WIN_GAME_VS_CPU:
                                // Each case reports full progress, which unlocks the achievement
                                // outright; the string must match an achievement id known to the
                                // Play Games service.
                                Social.ReportProgress("ACHIEVEMENT_ID_WIN_GAME_VS_CPU", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.HAT_TRICK_X3:
                                Social.ReportProgress("ACHIEVEMENT_ID_HAT_TRICK_X3", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.CHALLENGE_MODE_POINTS_SINGLE:
                                Social.ReportProgress("ACHIEVEMENT_ID_CHALLENGE_MODE_POINTS_SINGLE", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.AT_THE_BUZZER:
                                Social.ReportProgress("ACHIEVEMENT_ID_AT_THE_BUZZER", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.SUDDEN_DEATH:
                                Social.ReportProgress("ACHIEVEMENT_ID_SUDDEN_DEATH", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.CHALLENGE_10:
                                Social.ReportProgress("ACHIEVEMENT_ID_CHALLENGE_10", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.DO_THE_WAVE:
                                Social.ReportProgress("ACHIEVEMENT_ID_DO_THE_WAVE", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.OFF_THE_POST:
                                Social.ReportProgress("ACHIEVEMENT_ID_OFF_THE_POST", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                            case Achievement.FREE_FOR_ALL:
                                Social.ReportProgress("ACHIEVEMENT_ID_FREE_FOR_ALL", 100.0f, new System.Action<bool>(logAchievementSuccess));
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Completion callback for ReportProgress; only a failed report produces output, as a warning.
    /// </summary>
    void logAchievementSuccess(bool success)
    {
        if (success)
        { }
        else Debug.LogWarning("Achievement NOT awarded?");
    }

    public override void Start()
    {
    }

    public override void LogMidGameStats(GameStats gameStats)
    {
        // Nothing is recorded while signed out, so stats from matches played before login never
        // become pending.
        if (!StatsAndAchievementsBase.IsLoggedIn)
        {
            return;
        }

        switch (gameStats.GameMode)
        {
            case GameGlobal.GameModes.ChallengeMode:
                // Example: 35 home points sets the flag and 34 sets it false; like the assignments
                // below, the value replaces the pending state.
                achievementsAchieved[Achievement.CHALLENGE_MODE_POINTS_SINGLE] = gameStats.PointsScoredHomeTeam >= 35;
                break;
        }

        // A separate switch, so ChallengeMode gets both its own flag above and the shared match
        // flags here.
        switch (gameStats.GameMode)
        {
            case GameGlobal.GameModes.Season:
            case GameGlobal.GameModes.QuickMatch:
            case GameGlobal.GameModes.ChallengeMode:
                achievementsAchieved[Achievement.HAT_TRICK_X3] = gameStats.MaxHatTricksByHumanVsCpu >= 3;
                achievementsAchieved[Achievement.AT_THE_BUZZER] = gameStats.HumanGoalAtTheBuzzerFTW;
                // MatchStartedVsCpu holds when either team has no humans, so sudden death in a
                // human-vs-human match does not count.
                achievementsAchieved[Achievement.SUDDEN_DEATH] = gameStats.SuddenDeathReached && gameStats.MatchStartedVsCpu;
                achievementsAchieved[Achievement.DO_THE_WAVE] = gameStats.DidTheWave;
                achievementsAchieved[Achievement.OFF_THE_POST] = gameStats.OffThePost;
                break;
        }
    }

    public override void LogEndGameStats(GameStats gameStats)
    {
        if (!StatsAndAchievementsBase.IsLoggedIn)
        {
            return;
        }

        switch (gameStats.GameMode)
        {
            case GameGlobal.GameModes.QuickMatch:
                // A quit quick match leaves WIN_GAME_VS_CPU unchanged instead of setting it false.
                if (gameStats.Quit)
                    break;
                achievementsAchieved[Achievement.WIN_GAME_VS_CPU] = gameStats.WonVsCpu;
                break;
            case GameGlobal.GameModes.ChallengeMode:
                // Example: reaching challenge 10 or higher sets the flag.
                achievementsAchieved[Achievement.CHALLENGE_10] = gameStats.MaxChallengeModeUnlocked >= 10;
                break;
            case GameGlobal.GameModes.FreeForAll:
                achievementsAchieved[Achievement.FREE_FOR_ALL] = gameStats.FreeForAllVs6;
                break;
        }
    }

    public override void ResetAllAchievements()
    {
    }
}
