/*
 * Runs the options screens. Init resets the team colour indices, draws the floor button and builds
 * seven ball-type checkboxes; Start does nothing, so Init runs only when called. The public
 * parameterless methods switch canvases from OptionsMenus and set GameGlobal.UI_ID, which the
 * checkbox and plus/minus controls read to decide whether to save. The floor and arena methods
 * step GameGlobal.ActiveGame and redraw the matching button, and the team colour methods cycle
 * their indices.
 */
using UnityEngine;
using System;

public class OptionsScript : MonoBehaviour {

    /// <summary>
    /// Init restores these defaults; the away field initializer matches its default of 1.
    /// </summary>
    private const int HOME_TEAM_DEFAULT_COLORSET = 0;
    private const int AWAY_TEAM_DEFAULT_COLORSET = 1;

    public int HomeTeamColorIndex;
    public int AwayTeamColorIndex = 1;

	void Start() {
    }

    private void updateFloorTypeIcon() {
        // The sprite name is built from the lower-cased floor enum name, so Ice gives
        // floor-icon-ice.
        var sFloor = GameGlobal.ActiveGame.FloorType.ToString().ToLower();
        OptionsMenus.FloorChangeButton = GameResources.GetSprite("floor-icon-" + sFloor);

        // RandomFloor stays as the label for any floor type not listed below.
        GameResources.LanguageKeys k = GameResources.LanguageKeys.RandomFloor;
        switch (GameGlobal.ActiveGame.FloorType) {
            case ArenaScript.FloorTypes.Blacktop: k = GameResources.LanguageKeys.Street; break;
            case ArenaScript.FloorTypes.Court: k = GameResources.LanguageKeys.Court; break;
            case ArenaScript.FloorTypes.Ice: k = GameResources.LanguageKeys.Ice; break;
            case ArenaScript.FloorTypes.Turf: k = GameResources.LanguageKeys.Turf; break;
        }
        OptionsMenus.FloorChangeButtonScript.SetText(k);
    }

    public void Init()
    {
        HomeTeamColorIndex = HOME_TEAM_DEFAULT_COLORSET;
        AwayTeamColorIndex = AWAY_TEAM_DEFAULT_COLORSET;
        updateFloorTypeIcon();
        
        // Setup BallTypes Selection (Hardcoded)
        var panel = OptionsMenus.BallsOptionCanvas.transform.FindChild("Panel").gameObject;        
        // Seven checkboxes, one per Ball.Types value 0 to 6, are stacked 30 units apart from y
        // -60: i = 0 sits at -60 and i = 6 at -240. Every call to Init instantiates a fresh set.
        for (var i = 0; i < 7; i++)
        {
            var g = (GameObject)GameObject.Instantiate(GameResources.GetMiscPrefab("BallCheckbox"));
            var newScript = g.GetComponent<BallTypeOptionsScript>();
            // Passing false keeps the prefab's local layout relative to the panel instead of its
            // world position, before the anchored position is set.
            g.transform.SetParent(panel.transform, false);
            RectTransform rect = g.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0, -60 - 30 * i);

            newScript.BallType = (Ball.Types)i;
            newScript.Init();
        }
    }

    // ========================================================================
    // ==========================  Main Canvas  ===============================    
    public void BackToTitle()
    {
        // Loads by the build index taken from the SceneIds enum value.
        Application.LoadLevel((int)GameGlobal.SceneIds.Title);
    }

    public void OpenOptions()
    {
        // Challenge, Practice and FreeForAll open their own canvas and leave MainCanvas up. Every
        // other mode swaps MainCanvas for OptionsCanvas and sets TitleQuitMenu, one of the two
        // UI_ID values under which the controls save.
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.ChallengeMode:
                OptionsMenus.ChallengeCpuOptionCanvas.SetActive(true);
                GameGlobal.UI_ID = GameGlobal.UI_IDs.CpuMenu;
                break;
            case GameGlobal.GameModes.Practice:
                OptionsMenus.PracticeCpuOptionCanvas.SetActive(true);
                GameGlobal.UI_ID = GameGlobal.UI_IDs.CpuMenu;
                break;
            case GameGlobal.GameModes.FreeForAll:
                OptionsMenus.FreeForAllOptionCanvas.SetActive(true);
                GameGlobal.UI_ID = GameGlobal.UI_IDs.FreeForAll;
                break;
            default:
                OptionsMenus.MainCanvas.SetActive(false);
                OptionsMenus.OptionsCanvas.SetActive(true);
                GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
                break;
        }
    }

    public void CloseOptions() 
    {
        // Closes whichever canvas OpenOptions chose for the current mode, so GameMode must not
        // change in between.
        switch (GameGlobal.GameMode)
        {
            case GameGlobal.GameModes.ChallengeMode:
                OptionsMenus.ChallengeCpuOptionCanvas.SetActive(false);
                break;
            case GameGlobal.GameModes.Practice:
                OptionsMenus.PracticeCpuOptionCanvas.SetActive(false);
                break;
            case GameGlobal.GameModes.FreeForAll:
                OptionsMenus.FreeForAllOptionCanvas.SetActive(false);
                break;
            default:
                OptionsMenus.OptionsCanvas.SetActive(false);
                break;
        }
        // MainCanvas is reactivated in every mode, UI_ID is reset and game options are saved.
        OptionsMenus.MainCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.ResetToDefault;
        GameGlobal.SaveGameOptions();
    }

    // ========================================================================
    // ==========================  Options Canvas  ===============================    
    public void OpenArenaOptions()
    {
        // Each sub-menu hides OptionsCanvas, shows one sub-canvas and sets its UI_ID. Those UI_IDs
        // are neither TitleQuitMenu nor TitleOptionsMenu, so the checkbox and plus/minus controls
        // on a sub-canvas skip their own save.
        OptionsMenus.OptionsCanvas.SetActive(false);
        OptionsMenus.ArenaOptionCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.ArenaSizeMenu;
    }

    public void CloseArenaOptions()
    {
        OptionsMenus.ArenaOptionCanvas.SetActive(false);
        OptionsMenus.OptionsCanvas.SetActive(true);
        // Returning restores TitleQuitMenu, so option controls on OptionsCanvas save again.
        GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
    }

    public void OpenScoringOptions()
    {
        OptionsMenus.OptionsCanvas.SetActive(false);
        OptionsMenus.ScoringOptionCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.ScoringMenu;
    }

    public void CloseScoringOptions()
    {
        OptionsMenus.ScoringOptionCanvas.SetActive(false);
        OptionsMenus.OptionsCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
    }

    public void OpenRandomEventOptions()
    {
        OptionsMenus.OptionsCanvas.SetActive(false);
        OptionsMenus.RandomEventOptionCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.RandomEventMenu;
    }

    public void CloseRandomEventOptions()
    {
        OptionsMenus.RandomEventOptionCanvas.SetActive(false);
        OptionsMenus.OptionsCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
    }

    public void OpenBallOptions()
    {
        OptionsMenus.OptionsCanvas.SetActive(false);
        OptionsMenus.BallsOptionCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.BallTypesMenu;
    }

    public void CloseBallOptions()
    {
        OptionsMenus.BallsOptionCanvas.SetActive(false);
        OptionsMenus.OptionsCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
    }

    public void OpenTimeOptions()
    {
        OptionsMenus.OptionsCanvas.SetActive(false);
        OptionsMenus.GameTimeOptionCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.GameTimeMenu;
    }

    public void CloseTimeOptions()
    {
        OptionsMenus.GameTimeOptionCanvas.SetActive(false);
        OptionsMenus.OptionsCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
    }

    public void OpenCpuOptions()
    {
        OptionsMenus.OptionsCanvas.SetActive(false);
        OptionsMenus.CpuOptionCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.CpuMenu;
    }

    public void CloseCpuOptions()
    {
        OptionsMenus.CpuOptionCanvas.SetActive(false);
        OptionsMenus.OptionsCanvas.SetActive(true);
        GameGlobal.UI_ID = GameGlobal.UI_IDs.TitleQuitMenu;
    }

    // ========================================================================
    // ==========================  Options Canvas  ===============================    
    public void UpdateFloorType()
    {
        updateFloorTypeIcon();
    }

    // ========================================================================
    // ==========================  Arena Options Canvas  ===============================    
    public void ChangeFloorType()
    {
        // Steps to the next floor type, then redraws the icon and label.
        GameGlobal.ActiveGame.NextFloorType();
        UpdateFloorType();

    }

    public void ChangeArenaSize()
    {
        GameSave.ArenaWidths width = GameGlobal.ActiveGame.NextArenaWidth();
        // After the width is stepped, the arena button is redrawn through UpdateImageAndText.
        OptionsMenus.ArenaSizeButtonScript.UpdateImageAndText();
    }

    // ========================================================================
    // ==========================  Scoring Options Canvas  ===============================    
    public void ChangeHomeTeamColor()
    {
        HomeTeamColorIndex++;
        // Wraps modulo the primary set count: with 4 sets, index 3 steps to 0.
        HomeTeamColorIndex = HomeTeamColorIndex % TeamManager.PrimarySets.Count;
    }

    public void ChageAwayTeamColor()
    {
        AwayTeamColorIndex++;
        // Away colours wrap on the secondary set count, which may differ from the primary count.
        AwayTeamColorIndex = AwayTeamColorIndex % TeamManager.SecondarySets.Count;
    }
}
