/*
 * Challenge-mode version of the team selection screen. On Start it hides the team buttons, turns
 * the floor button into a plain icon, shows the prev/next challenge buttons, and draws a title
 * plus a column of settings text. Each frame it rebuilds that text when
 * GameGlobal.CurrentChallengeLevel changes. It also shows or hides the prev/next buttons based on
 * the level, the unlocked maximum, and whether a countdown or transition is under way. The
 * settings are read from GameGlobal.ActiveGame after ChallengeModeSceneScript.SetActiveChallenge
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeModePlayerPickerSceneScript : TeamSelectionSceneScript
{
    SpriteText challengeTitleText = null;
    /// <summary>
    /// X_POS and Y_POS place the settings column's first line, and Y_SPACING is the gap between
    /// lines.
    /// </summary>
    const float X_POS = 2.28f;
    const float Y_POS = 2.4f;
    const float Y_SPACING = .4f;
    List<SpriteText> gameSettingsText = new List<SpriteText>();

    /// <summary>
    /// Counts down from 0 as lines are added, and updateSettings resets it.
    /// </summary>
    int settingsTextLine = 0;
    Image floorButton;
    ChallengeModeButtonScript challengeModePrev = null;
    ChallengeModeButtonScript challengeModeNext = null;

    List<GameGlobal.ControllerInfo> playerTeamMembers = new List<GameGlobal.ControllerInfo>();

    /// <summary>
    /// Level the text was last built for; a mismatch in Update triggers a rebuild.
    /// </summary>
    int displayChallengeLevel = GameGlobal.CurrentChallengeLevel;
    private string challengeNumberText()
    {
        // Fills the localized challenge format with the current level number.
        return string.Format( GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.Challenge____ ), GameGlobal.CurrentChallengeLevel );
    }

    private void addSettingsText( string challengeText )
    {
        SpriteText text = new SpriteText( "tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, 1, challengeText );
        text.Transform.localPosition = new Vector3( X_POS, Y_POS + settingsTextLine * Y_SPACING, 0 );
        text.Transform.localScale = new Vector3( scale, scale, scale );

        settingsTextLine--;
        gameSettingsText.Add( text );
    }

    private void updateSettings()
    {
        // Runs first so the GameGlobal.ActiveGame reads below reflect the current challenge.
        ChallengeModeSceneScript.SetActiveChallenge();

        string floorTypeName = GameGlobal.ActiveGame.FloorType.ToString().ToLower();
        // The sprite name comes from the lowercased floor type; for example, a floor type named
        // Ice gives "floor-icon-ice".
        floorButton.overrideSprite = GameResources.GetSprite( "floor-icon-" + floorTypeName );

        challengeTitleText.SetText( challengeNumberText() );
        challengeTitleText.CenterText();

        // Old lines are destroyed and the line counter reset, so the rebuilt list starts again at
        // the top.
        settingsTextLine = 0;
        foreach ( SpriteText challengeText in gameSettingsText )
        {
            challengeText.Destroy();
        }
        gameSettingsText.Clear();


        string label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.Arena );
        string value = GameGlobal.ActiveGame.GetArenaWidth().ToString();
        addSettingsText( label + ": " + value );

        label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.GameTime );
        value = TimeOptionsScript.GetTimeText( GameGlobal.ActiveGame.GetQuarterTime() );
        addSettingsText( label + ": " + value );

        label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.MinPlayers );
        value = ( (int)GameGlobal.ActiveGame.MinPlayers ).ToString();
        addSettingsText( label + ": " + value );

        // The away starting score line appears only when that score is above 0.
        if ( GameGlobal.ActiveGame.AwayTeamScore > 0 )
        {
            label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.AwayTeamStartingScore );
            value = GameGlobal.ActiveGame.AwayTeamScore.ToString();
            addSettingsText( label + ": " + value );
        }

        // With goalies the line shows their level; otherwise it shows Goalie: No.
        if ( GameGlobal.ActiveGame.Goalies )
        {
            label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.GoalieLevel );
            value = GameGlobal.ActiveGame.GoalieLevel.ToString();
            addSettingsText( label + ": " + value );
        }
        else
        {
            label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.Goalie );
            value = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.No );
            addSettingsText( label + ": " + value );
        }

        label = GameResources.GetCurrentLanguageText( GameResources.LanguageKeys.CpuPlayerLevel );
        value = GameGlobal.ActiveGame.CpuLevel.ToString();
        addSettingsText( label + ": " + value );
    }

    protected override void closeOptionsMenu()
    {
        // From team selection, closing the menu loads the title scene; from any other UI it just
        // closes the options.
        switch ( GameGlobal.UI_ID )
        {
            case GameGlobal.UI_IDs.TeamSelection:
            SceneManager.LoadScene( (int)GameGlobal.SceneIds.Title );
            break;
            default:
            oScript.CloseOptions();
            break;
        }
    }

    protected override void Update()
    {
        base.Update();

        // Rebuilds only on a level change, since a rebuild destroys and recreates every line.
        if ( displayChallengeLevel != GameGlobal.CurrentChallengeLevel )
        {
            updateSettings();
            displayChallengeLevel = GameGlobal.CurrentChallengeLevel;
        }

        // Neither button shows during the countdown or while the transition is not fully open.
        if ( isCoundownGoin == true || transitionScript.State != TransitionScript.States.opened )
        {
            challengeModePrev.Hide();
            challengeModeNext.Hide();
        }
        else
        {
            if ( GameGlobal.CurrentChallengeLevel <= 0 )
            {
                challengeModePrev.Hide();
            }
            else
            {
                challengeModePrev.Show();
            }

            // The cap for Next is the unlocked maximum clamped to 0–10. With 12 unlocked, Next
            // hides at level 10; with 3 unlocked, it hides at 3.
            if ( GameGlobal.CurrentChallengeLevel >= Mathf.Clamp( GameGlobal.MaxChallengeLevelUnlocked, 0, 10 ) )
            {
                challengeModeNext.Hide();
            }
            else
            {
                challengeModeNext.Show();
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        // Looked up before updateSettings runs at the end of Start, which sets this image's
        // sprite.
        floorButton = GameObject.Find( "2D/Canvas/Panel/FloorButton" ).GetComponent<Image>();

        GameObject challengeModePrevObj = GameObject.Find( "2D/Canvas/Panel/ChallengeModePrev" );
        GameObject challengeModeNextObj = GameObject.Find( "2D/Canvas/Panel/ChallengeModeNext" );

        challengeModePrevObj.SetActive( true );
        challengeModeNextObj.SetActive( true );

        challengeModePrev = challengeModePrevObj.GetComponent<ChallengeModeButtonScript>();
        challengeModeNext = challengeModeNextObj.GetComponent<ChallengeModeButtonScript>();

        //deactivate all team stuff because it is not used here
        {
            // deactivate team stuff
            GameObject.Find( "2D/Canvas/Panel/HomeTeamButton/uniform-c1" ).SetActive( false );
            GameObject.Find( "2D/Canvas/Panel/HomeTeamButton/uniform-c2" ).SetActive( false );
            GameObject.Find( "2D/Canvas/Panel/AwayTeamButton/uniform-c1" ).SetActive( false );
            GameObject.Find( "2D/Canvas/Panel/AwayTeamButton/uniform-c2" ).SetActive( false );
            GameObject.Find( "2D/Canvas/Panel/HomeTeamButton" ).SetActive( false );
            GameObject.Find( "2D/Canvas/Panel/AwayTeamButton" ).SetActive( false );
        }
        {
            // Removing the Button and the options script leaves only the image that updateSettings
            // swaps.
            GameObject.Destroy( GameObject.Find( "2D/Canvas/Panel/FloorButton" ).GetComponent<Button>() );
            GameObject.Destroy( GameObject.Find( "2D/Canvas/Panel/FloorButton" ).GetComponent<GameOptionsButtonScript>() );
        }

        float extraX = 5.4f;
        // Title x is 5.4 on wide screens and 4.2 otherwise.
        if ( !wideScreen )
        {
            extraX = 4.2f;
        }

        challengeTitleText = new SpriteText( "superfont", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 1, challengeNumberText() );
        challengeTitleText.Transform.position = new Vector3( ( extraX ), 3, 0 );
        challengeTitleText.CenterText();
        challengeTitleText.Transform.localScale = new Vector3( scale, scale, scale );

        // Runs after the title text exists, since updateSettings sets that text.
        updateSettings();
    }
}
