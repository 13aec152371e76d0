/*
 * Sets up the gameplay scene for the current GameGlobal.GameMode. Start attaches the matching
 * scene script and keeps or removes the SlamDunkery object. The static helpers answer per-mode
 * questions for other code, and several of them treat Practice, Credits and FreeForAll as special
 * cases while giving every other mode the default answer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneSelectorScript : MonoBehaviour {
	
	#region Mono Behaviour Functions
    private void Start()
    {
        GameObject slamDunkery = GameObject.Find("SlamDunkery");
        var slamDunkScript = slamDunkery.GetComponent<SlamDunkScript>();
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Season:
            case GameGlobal.GameModes.QuickMatch:
            case GameGlobal.GameModes.Expo:
                gameObject.AddComponent<GameplaySceneScript>();
                break;
            case GameGlobal.GameModes.ChallengeMode:
                gameObject.AddComponent<ChallengeModeSceneScript>();
                break;
            case GameGlobal.GameModes.FreeForAll:
                gameObject.AddComponent<FreeForAllSceneScript>();
                break;
            case GameGlobal.GameModes.Practice:
                gameObject.AddComponent<PracticeModeSceneScript>();
                break;
            case GameGlobal.GameModes.Credits:
                // Credits gives both teams the same colour set, index 3 of
                // TeamManager.PrimarySets, and removes the dunk script before adding its own scene
                // script.
                GameGlobal.ActiveGame.HomeColorSet = TeamManager.PrimarySets[3];
                GameGlobal.ActiveGame.AwayColorSet = TeamManager.PrimarySets[3];

                Destroy(slamDunkScript);
                gameObject.AddComponent<CreditsSceneScript>();
                break;
        }

        // DunksEnabled is false for Credits and FreeForAll, so in those modes the whole
        // SlamDunkery object is destroyed; in every other mode the dunk script is enabled.
        if (DunksEnabled())
        {
            slamDunkScript.enabled = true;
        }
        else
        {
            slamDunkScript.enabled = false;
            Destroy(slamDunkery);
        }
	}

	private void Update () 
	{
		
	}
    #endregion

    internal static bool DunksEnabled()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.FreeForAll:
                return false;
            default:
                return true;
        }
    }

    internal static bool AddControllersForHomeTeam()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.FreeForAll:
                return true;
            default:
                return false;
        }
    }

    internal static bool ShowAdTiles()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.FreeForAll:
            return false;
            default:
                return true;
        }
    }

    internal static bool PlayAnthem()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.ChallengeMode:
            case GameGlobal.GameModes.FreeForAll:
            return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Practice and Credits get no fans, FreeForAll gets 50 and other modes 100. Challenge mode
    /// adds 8 per level to a base of 20, capped at 100: level 5 gives 60, and level 11 would give
    /// 108 and is clamped to 100.
    /// </summary>
    internal static int GetNumberOfFans()
    {
        int maxFans = 100;
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
                return 0;

            case GameGlobal.GameModes.ChallengeMode:
                return Mathf.Clamp(GameGlobal.CurrentChallengeLevel * 8+ 20, 0, 100);

            case GameGlobal.GameModes.FreeForAll:
                return 50;
            default:
                return Mathf.Clamp(maxFans, 0, 100);
        }
    }

    /// <summary>
    /// IsFrienemies covers Practice and Credits and IsEnemies covers only FreeForAll, so no mode
    /// returns true for both.
    /// </summary>
    internal static bool IsFrienemies()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
                return true;
            default:
                return false;
        }
    }

    internal static bool IsEnemies()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.FreeForAll:
                return true;
        }
        return false;
    }

    /// <summary>
    /// In Practice, Credits and FreeForAll both sides get the full player list from the scene
    /// script.
    /// </summary>
    internal static IEnumerable<Player> GetTeam(bool isHomeTeam)
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.FreeForAll:
                return GameGlobal.SceneScript.GetAllPlayers();
            default:
                return GameGlobal.SceneScript.GetTeam(isHomeTeam);
        }
    }

    /// <summary>
    /// Practice and FreeForAll swap the sides, so asking for the home goalie's team gives Away.
    /// </summary>
    internal static Character.Teams GetGoalieTeam(bool isHomeTeam)
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.FreeForAll:
                return isHomeTeam ? Character.Teams.Away : Character.Teams.Home;
            default:
                return isHomeTeam ? Character.Teams.Home : Character.Teams.Away;

        }
    }

    /// <summary>
    /// In Practice, Credits and FreeForAll the width follows the screen's aspect; orthographicSize
    /// cancels out, leaving width over height. 1024×768 gives 1.33 and 37, and 1920×1080 gives 1.78
    /// and 45. Other modes use GameSave.ArenaWidthsList at the active game's ArenaWidthIndex,
    /// truncated to int.
    /// </summary>
    internal static int GetArenaWidthValue()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.FreeForAll:
                var screenHeight = Camera.main.orthographicSize;
                var screenWidth = screenHeight * Screen.width / Screen.height;
                var aspectRatio = new Vector2(screenWidth, screenHeight);
                var ratio = aspectRatio.x / aspectRatio.y;
                if(ratio < 1.58f)
                {
                    return 37;
                }
                return 45;
            default:
                return (int)GameSave.ArenaWidthsList[GameGlobal.ActiveGame.ArenaWidthIndex];
        }
    }

    internal static bool IsFlippableColors()
    {
        switch(GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.Credits:
            case GameGlobal.GameModes.FreeForAll:
            return false;
            default:
                return true;
        }
    }

    internal static bool AwayTeamPickers()
    {
        switch(GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Season:
            case GameGlobal.GameModes.Practice:
            case GameGlobal.GameModes.ChallengeMode:
            case GameGlobal.GameModes.FreeForAll:
            return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// After a match, Expo and ChallengeMode return to controller selection, and all other modes go
    /// to the title scene.
    /// </summary>
    internal static void PostGameSceneChange()
    {
        switch(GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.Expo:
            case GameGlobal.GameModes.ChallengeMode:
                    Application.LoadLevel((int)GameGlobal.SceneIds.ControllerSelection);
            break;
            default:
                    Application.LoadLevel((int)GameGlobal.SceneIds.Title);
            break;
        }
    }

    public static bool LockIconShapes()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.FreeForAll:
                return true;
        }
        return false;
    }

    public static bool CpuIconsOn()
    {
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.FreeForAll:
                return true;
        }
        return false;
    }
}
