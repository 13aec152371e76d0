/*
 * Runs the between-periods screen: it shows a newspaper-style recap of the score, lets human
 * players move their icons between team slots, and counts down into the next period of play. Start
 * builds the prompt texts and puts one icon per non-AI controller into the slot keyed by its side
 * and player type. It fills in the recap only on wide screens. Update is driven each frame by the
 * isCoundownGoin flag. While the flag is false it shows prompts and accepts confirmations; while
 * it is true it counts countDownTime down, closes the transition and then calls beginGame, which
 * copies the chosen player types onto GameGlobal.AssignedControllers before loading the gameplay
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class HalfTimesSceneScript : PlayerPickerBaseScene
{
    #region Variables

    /// <summary>
    /// Seconds left in the countdown. It is reset to TIMER_AMOUNT whenever the countdown is idle or
    /// cancelled, and it loses one whole second per Start press while running.
    /// </summary>
    private float countDownTime = TIMER_AMOUNT;

    /// <summary>
    /// Set when the countdown starts, by Escape or by a Start confirmation. It is cleared only by a
    /// Cancel from an icon outside the centre band.
    /// </summary>
    private bool isCoundownGoin = false;

    /// <summary>
    /// Blinking start prompt, kept hidden until every human icon holds a slot.
    /// </summary>
    private SpriteText startText;

    /// <summary>
    /// First and second lines of the change-player hint; changeText2 copies changeText1's
    /// visibility every frame.
    /// </summary>
    private SpriteText changeText1;

    private SpriteText changeText2;

    /// <summary>
    /// Ticks every 0.5 s so Update can toggle startText on and off.
    /// </summary>
    private Clock blinkClock;

    List<PlayerIcon> homeTeamPlayerIcons = new List<PlayerIcon>();

    List<PlayerIcon> awayTeamPlayerIcons = new List<PlayerIcon>();

    #endregion

    /// <summary>
    /// Writes each picker's PlayerType onto every assigned controller whose player id sits in that
    /// picker, so the next scene uses the types chosen here. Ids with no entry in
    /// AssignedControllers are skipped. Any exception stops the copy midway and returns its message
    /// instead of loading. Update shows whatever string comes back in countDownText.
    /// </summary>
    private string beginGame()
    {
        try
        {
            foreach (PlayerPickScript picker in playerPickers.Values)
            {
                foreach (int playerId in picker.GetAllPlayers())
                {
                    if ( GameGlobal.AssignedControllers.ContainsKey(playerId))
                    {
                        GameGlobal.AssignedControllers[playerId].PlayerType = picker.PlayerType;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            return e.Message;
        }
        // Loads the gameplay scene by its build index; the loading text returned below is what
        // countDownText shows meanwhile.
        Application.LoadLevel((int)GameGlobal.SceneIds.GamePlay);
        return GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.LevelLoading);
    }

    /// <summary>
    /// Builds the grey subheadline in the tiny font, centred at height 1.6 in the recap and scaled
    /// like the other texts.
    /// </summary>
    private void createSubheadline(string text)
    {
        SpriteText subheadline = new SpriteText("tinyfont",
            GameResources.GetAllSprites(),
            GameResources.TinyFontCharacterIndexes,
            0, 0.05f, 1, text);
        subheadline.Transform.position = new Vector3(0, 1.6f, 0);
        subheadline.CenterText();
        subheadline.Transform.localScale = new Vector3(scale, scale, scale);
        subheadline.Color = ColorUtility.HexToColor("5b5b5b");
    }

    /// <summary>
    /// Places the MVP's number as grey tiny-font text just left of centre, beside the MVP picture.
    /// </summary>
    private void createMvpNumber(string text)
    {
        SpriteText mvpNumber = new SpriteText("tinyfont",
            GameResources.GetAllSprites(),
            GameResources.TinyFontCharacterIndexes,
            0, 0.05f, 1, text);
        mvpNumber.Transform.position = new Vector3(-.14f, 0.06f, 0);
        mvpNumber.CenterText();
        mvpNumber.Transform.localScale = new Vector3(scale, scale, scale);
        mvpNumber.Color = ColorUtility.HexToColor("5b5b5b");
    }

    /// <summary>
    /// Inserts the localized Home or Away word into the text's first format placeholder and
    /// upper-cases the result. With showWinners false the side is flipped, so the trailing team is
    /// named; every caller here passes false. Example: home leads, so homeTeamWinning is true, it
    /// flips to false, and the Away word is inserted.
    /// </summary>
    private string formatTeamText(string text, bool homeTeamWinning, bool showWinners)
    {
        if (!showWinners)
        {
            homeTeamWinning = !homeTeamWinning;
        }

        return string.Format(text,
            homeTeamWinning ? GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Home)
            : GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Away)).ToUpper();
    }

    /// <summary>
    /// Fills in the recap. It picks the MVP picture, mirrors it for an away MVP and writes the
    /// MVP's number, then chooses a headline sprite and a subheadline from the score. A tie picks
    /// between the no-points and tied headlines. Otherwise two things choose the wording: the
    /// leader's overall margin (scoreDelta), and which team scored more in the period read through
    /// GetQuarterPoints. Final-period variants are used when QuarterNumber equals
    /// NumberOfHalftimes. The default subheadline survives only where no branch replaces it.
    /// </summary>
    private void setupNewspaper()
    {
        string subheadlineText = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.SubheadlineDefault);

        // MVP Player
        PlayerData mvp = GameGlobal.ActiveGame.GetMvp();

        // Configure MVP Image
        SpriteRenderer _spriteRenderer;
        // The MVP picture is a child of twoDee; a goalie gets the goalie sprite, and anyone else
        // gets the sprite named after their PlayerType.
        Transform t = twoDee.transform.FindChild("halftimes-MVP");
        _spriteRenderer = t.GetComponent<SpriteRenderer>();
        if (mvp.IsGoalie)
        {
            _spriteRenderer.sprite = GameResources.GetSprite("halftimes-MVP-Goalie");
        }
        else
        {
            _spriteRenderer.sprite = GameResources.GetSprite("halftimes-MVP-" + mvp.PlayerType.ToString());
        }
        // Away MVPs are flipped with a negative x scale and moved to x -0.27, keeping their y;
        // home MVPs are set back to normal scale at x 0.
        if (mvp.IsHomeTeam)
        {
            t.localScale = new Vector3(1f, 1f, 1f);
            t.localPosition = new Vector3(0, t.localPosition.y, 0);
        }
        else
        {
            t.localScale = new Vector3(-1f, 1f, 1f);
            t.localPosition = new Vector3(-0.27f, t.localPosition.y, 0);
        }

        // Configure MVP Text
        string playerNum = mvp.PlayerNumber == 0 ? "CP" : mvp.PlayerNumber.ToString("D2");
        // Player number 0 is shown as CP, and other numbers as two digits, e.g. 7 becomes 07.
        createMvpNumber(playerNum);

        // Equal scores hide the team banner and use one of the tie headlines.
        if (GameGlobal.ActiveGame.AwayTeamScore == GameGlobal.ActiveGame.HomeTeamScore)
        {
            // TIE
            _spriteRenderer = twoDee.transform.FindChild("halftimes-team").GetComponent<SpriteRenderer>();
            _spriteRenderer.gameObject.SetActive(false);

            _spriteRenderer = twoDee.transform.FindChild("halftimes-headline").GetComponent<SpriteRenderer>();

            // Both scores are 0 here. The subheadline is FansBored when
            // GameGlobal.ActiveGame.Goalies is true and GoaliesOnStrike when it is false, and in
            // the last period GooseEggs replaces either.
            if (GameGlobal.ActiveGame.AwayTeamScore == 0)
            {
                // nice try
                _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-nopoints");

                subheadlineText = GameGlobal.ActiveGame.Goalies ?
                    GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.FansBored) :
                    GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.GoaliesOnStrike);

                // QuarterNumber equal to NumberOfHalftimes marks the last period; every final
                // variant below uses this same test.
                if (GameGlobal.ActiveGame.QuarterNumber == GameGlobal.ActiveGame.NumberOfHalftimes)
                {
                    // FINAL SCORE 0-0
                    subheadlineText = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.GooseEggs);
                }
            }
            else
            {
                // TIED
                _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-tiedup");

                subheadlineText = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.ExcitementPalpable);
            }
        }
        else
        {
            // Stays false when the away team leads, so the team banner sprite is replaced only for
            // a home lead.
            bool homeTeamIsWinning = false;

            // Handle TEAM subheadline
            if (GameGlobal.ActiveGame.AwayTeamScore < GameGlobal.ActiveGame.HomeTeamScore)
            {
                // takes 1st/2nd/FINAL ... HOME TEAM
                _spriteRenderer = twoDee.transform.FindChild("halftimes-team").GetComponent<SpriteRenderer>();
                _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-home");

                homeTeamIsWinning = true;
            }

            // Handle HEADLINE subheadline
            _spriteRenderer = twoDee.transform.FindChild("halftimes-headline").GetComponent<SpriteRenderer>();

            var scoreHigh = GameGlobal.ActiveGame.AwayTeamScore > GameGlobal.ActiveGame.HomeTeamScore ?
                GameGlobal.ActiveGame.AwayTeamScore :
                GameGlobal.ActiveGame.HomeTeamScore;

            int scoreLow = GameGlobal.ActiveGame.AwayTeamScore < GameGlobal.ActiveGame.HomeTeamScore ?
                GameGlobal.ActiveGame.AwayTeamScore :
                GameGlobal.ActiveGame.HomeTeamScore;

            // Overall margin of the leader, e.g. 18 to 11 gives 7; the thresholds 5, 10 and 20
            // below choose wording by this value.
            int scoreDelta = scoreHigh - scoreLow;

            // Points each side scored in one period, chosen by QuarterNumber - 1. Comparing leader
            // with trailer decides between comeback, kept lead and an even period.
            int leadingTeamQuarterPoints = GameGlobal.ActiveGame.GetQuarterPoints(homeTeamIsWinning, GameGlobal.ActiveGame.QuarterNumber - 1);
            int trailingTeamQuarterPoints = GameGlobal.ActiveGame.GetQuarterPoints(!homeTeamIsWinning, GameGlobal.ActiveGame.QuarterNumber - 1);

            // The trailing team outscored the leader in that period.
            if (leadingTeamQuarterPoints < trailingTeamQuarterPoints)
            {
                // comeback
                _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-comeback");
                subheadlineText = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.FansGoBazonkers);
            }
            else if (leadingTeamQuarterPoints > trailingTeamQuarterPoints)
            {
                // maintains lead

                if (GameGlobal.ActiveGame.QuarterNumber == GameGlobal.ActiveGame.NumberOfHalftimes)
                {
                    // FINAL
                    _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-takesFINAL");

                    // The three assignments form a ladder where the highest threshold reached
                    // wins. Under 5 gives TooCloseToCall, 5 to 9 gives HopeLostFor naming the
                    // trailing team, 10 to 19 gives WinAssured and 20 or more gives CryMercy.
                    // Example: margin 12 passes through HopeLostFor to WinAssured and stays there.
                    subheadlineText =
                        scoreDelta < 5
                        ? GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.TooCloseToCall)
                    : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.HopeLostFor____Team), homeTeamIsWinning, false);
                    subheadlineText =
                        scoreDelta < 10
                        ? subheadlineText
                    : GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.WinAssured);
                    subheadlineText =
                        scoreDelta < 20
                        ? subheadlineText
                        : GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.CryMercy);
                }
                else
                {
                    _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-maintainlead");

                    // Same ladder for a lead kept mid-game. Under 5 gives PlayingCatchUp naming
                    // the trailer, 5 to 9 DoYourBestSaysFan, 10 to 19 BeSafeSaysMom, and 20 or
                    // more FreePretzelFor naming the trailer.
                    subheadlineText =
                        scoreDelta < 5
                        ? formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.____PlayingCatchUp), homeTeamIsWinning, false)
                        : GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.DoYourBestSaysFan);
                    subheadlineText =
                        scoreDelta < 10
                        ? subheadlineText
                        : GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.BeSafeSaysMom);
                    subheadlineText =
                        scoreDelta < 20
                        ? subheadlineText
                        : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.FreePretzelFor____Team), homeTeamIsWinning, false);
                }
            }
            else
            {
                // still anyone's game
                subheadlineText = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StillAnyonesGame);

                // Both sides scored the same in the period. The final period uses TeamsLastChance
                // under margin 5 and HopeLostFor from 5 up, both naming the trailing team.
                if (GameGlobal.ActiveGame.QuarterNumber == GameGlobal.ActiveGame.NumberOfHalftimes)
                {
                    // FINAL
                    _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-takesFINAL");

                    subheadlineText =
                        scoreDelta < 5
                        ? formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.____TeamsLastChance), homeTeamIsWinning, false)
                        : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.HopeLostFor____Team), homeTeamIsWinning, false);
                }
                else if (GameGlobal.ActiveGame.QuarterNumber == 2)
                {
                    // takes 2nd
                    _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-takes2nd");
                    subheadlineText =
                        leadingTeamQuarterPoints != trailingTeamQuarterPoints
                        ? GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.DontCallItComeback)
                        : subheadlineText;
                    // After period 2, a margin of 5 or more switches to OutlookGrimFor naming the
                    // trailer; under 5 keeps StillAnyonesGame.
                    subheadlineText =
                        scoreDelta < 5
                        ? subheadlineText
                        : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.OutlookGrimFor____), homeTeamIsWinning, false);
                    subheadlineText =
                        scoreDelta < 10
                        ? subheadlineText
                        : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.OutlookGrimFor____), homeTeamIsWinning, false);
                }
                else if (GameGlobal.ActiveGame.QuarterNumber == 1)
                {
                    // takes 1st
                    _spriteRenderer.sprite = GameResources.GetSprite("halftimes-headline-takes1st");
                    // After period 1, under 5 keeps StillAnyonesGame, 5 to 9 gives HardRoadFor and
                    // 10 or more TeamNeedsHelp, each naming the trailing team. Periods matching
                    // none of these tests leave the headline sprite unchanged.
                    subheadlineText =
                        scoreDelta < 5
                        ? subheadlineText
                        : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.HardRoadFor____Team), homeTeamIsWinning, false);
                    subheadlineText =
                        scoreDelta < 10
                        ? subheadlineText
                        : formatTeamText(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.____TeamNeedsHelp), homeTeamIsWinning, false);
                }
            }
        }
        // Reached from every branch, so the recap always gets exactly one subheadline.
        createSubheadline(subheadlineText);

    }


    /// <summary>
    /// Calls base.Start before anything here touches the inherited pickers, scale or wideScreen. It
    /// then opens the transition, creates the prompt texts, sets the shared UI id to Halftimes and
    /// restores each human controller's icon to its slot.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        TransitionScript.GetScript().OpenTransition(false);
        // Ticks after 0.5 s; Update toggles startText on each tick and then resets the clock.
        blinkClock = new Clock
        {
            TimeUntilTick = 0.5f
        };

        startText = new SpriteText("font",
            GameResources.GetAllSprites(),
            GameResources.FontCharacterIndexes,
            GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 101,
            GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.PressStartToGoOn).ToUpper());
        startText.Transform.localPosition = new Vector3(0, -4, 0);
        startText.Transform.localScale = new Vector3(scale, scale, scale);
        startText.Color = Color.white;
        startText.CenterText();
        // Hidden until allTeamsGo is true.
        startText.Active = false;

        // The localized hint may contain a newline; its two parts go on two lines at y -2 and
        // -2.5, and the second line stays empty when there is no newline.
        string[] splitChangeString = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.PressBToChangePlayer).ToUpper().Split('\n');
        changeText1 = new SpriteText("font",
            GameResources.GetAllSprites(),
            GameResources.FontCharacterIndexes,
            GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 101,
            splitChangeString[0]);
        changeText1.Transform.localPosition = new Vector3(0, -2, 0);
        changeText1.Transform.localScale = new Vector3(scale, scale, scale);
        changeText1.Color = ColorUtility.HexToColor("797F76");
        changeText1.CenterText();

        string textTwo = string.Empty;
        if (splitChangeString.Length > 1)
        {
            textTwo = splitChangeString[1];
        }
        changeText2 = new SpriteText("font",
            GameResources.GetAllSprites(),
            GameResources.FontCharacterIndexes,
            GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 101,
            textTwo);
        changeText2.Transform.localPosition = new Vector3(0, -2.5f, 0);
        changeText2.Transform.localScale = new Vector3(scale, scale, scale);
        changeText2.Color = changeText1.Color;
        changeText2.CenterText();

        // Update maps ResetToDefault back to this id and handles pickers and icons only while the
        // id is Halftimes.
        GameGlobal.UI_ID = GameGlobal.UI_IDs.Halftimes;

        PlayerIcon playerIcon;
        // AI controllers get no icon. A negative PlayerTeam goes to a home slot and a positive one
        // to an away slot. The picker key is the side flag as text plus the numeric PlayerType,
        // e.g. home with type 2 gives True2.
        foreach(GameGlobal.ControllerInfo info in GameGlobal.AssignedControllers.Values)
        {
            if(!info.IsAi)
            {
                playerIcon = createPlayerIconSprite(info.PlayerId, info.PlayerNumber);
                playerIcon.SetController(info);
                playerIcon.OverrideTeam = info.PlayerTeam;
                playerIcon.IsAssigned = true;

                string teamType = "error fatal oh noews";
                if (info.PlayerTeam < 0)
                {
                    SetPlayerToSlot(true, (int)info.PlayerType, info.PlayerId);
                    teamType = "True" + (int)info.PlayerType;
                }
                else if (info.PlayerTeam > 0)
                {
                    SetPlayerToSlot(false, (int)info.PlayerType, info.PlayerId);
                    teamType = "False" + (int)info.PlayerType;
                }

                playerIcon.SetSlot(playerPickers[teamType], teamType);
                // Icons are offset to the right of their slot by 0.6 per PlayerId.
                playerIcon.SetPosition(playerPickers[teamType].transform.position + (new Vector3(info.PlayerId * 0.6f, 0, 0)));
            }
        }

        // The recap is only built on wide screens.
        if (wideScreen)
        {
            setupNewspaper();
        }
    }

    /// <summary>
    /// Each frame it advances or idles the countdown and its texts, recolours the pickers and polls
    /// every icon for Cancel, A and Start. base.Update runs last.
    /// </summary>
    protected override void Update ()
    {
        // Escape starts the countdown without any confirmation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isCoundownGoin = true;
        }

        if (isCoundownGoin)
        {
            countDownTime -= Time.deltaTime;
            // Truncated to whole seconds, e.g. 2.7 shows 2; once it falls below 1 the scene starts
            // closing.
            int timeLeft = (int)countDownTime;

            if (timeLeft < 1)
            {
                TransitionScript transition = TransitionScript.GetScript();

                // An open transition is closed first; once it is closed, beginGame runs and its
                // result, loading text or an error message, replaces the countdown. Other
                // transition states match no case, so this waits frame by frame.
                switch (transition.State)
                {
                    case TransitionScript.States.opened:
                        transition.CloseTransition(string.Empty, string.Empty);
                        break;
                    case TransitionScript.States.closed:
                        countDownText.SetText(beginGame());
                        countDownText.CenterText();
                        break;
                }
            }
            else
            {
                countDownText.SetText(string.Format(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.GameWillBegin), timeLeft.ToString()));
                countDownText.CenterText();
            }
            // While counting, the countdown and its background show and the start and change
            // prompts are hidden.
            countDownText.Active = true;
            countDownTextBg.enabled = true;
            startText.Active = false;
            changeText1.Active = false;
        }
        else
        {
            countDownText.Active = false;
            countDownTextBg.enabled = false;
            // With every human icon in a slot, the change hint shows and startText blinks on each
            // tick. The timer is also held at TIMER_AMOUNT, so a later start counts down in full.
            if (allTeamsGo() && isCoundownGoin == false)
            {
                changeText1.Active = true;
                blinkClock.Update(Time.deltaTime);
                if (blinkClock.Ticks > 0)
                {
                    startText.Active = !startText.Active;
                    blinkClock.Reset();
                }
                countDownTime = TIMER_AMOUNT; //reset
                countDownText.Active = false;
                countDownTextBg.enabled = false;
            }
            else
            {
                startText.Active = false;
            }
        }

        // The second hint line always follows the first.
        changeText2.Active = changeText1.Active;

        if (GameGlobal.UI_ID == GameGlobal.UI_IDs.ResetToDefault)
        {
            GameGlobal.UI_ID = GameGlobal.UI_IDs.Halftimes;
        }

        if (GameGlobal.UI_ID == GameGlobal.UI_IDs.Halftimes)
        {
            // Every frame, pickers are recoloured to the active game's home or away colour set.
            foreach (PlayerPickScript picker in playerPickers.Values)
            {
                if (picker.IsHomeTeam)
                    picker.SetColor(
                        GameGlobal.ActiveGame.HomeColorSet.Primary,
                        GameGlobal.ActiveGame.HomeColorSet.Secondary);
                else
                    picker.SetColor(
                        GameGlobal.ActiveGame.AwayColorSet.Primary,
                        GameGlobal.ActiveGame.AwayColorSet.Secondary);

                picker.UI_ID = GameGlobal.UI_IDs.Halftimes;
            }

            for (int i = 0; i < this.playerIcons.Count; i++)
            {
                playerIcons[i].GameObject.SetActive(true);
                // The flag is true only for assigned icons while the countdown runs.
                playerIcons[i].Update(this.isCoundownGoin && playerIcons[i].IsAssigned);

                // Outside the countdown, Cancel clears the icon's slot, plays the cancel sound and
                // reopens the transition.
                if(isCoundownGoin == false && playerIcons[i].HitCancel == true)
                {
                    TransitionScript.GetScript().OpenTransition(false);
                    PlaySFX(MenuCancel);
                    playerIcons[i].ClearSlot();
                }
                // Only icons more than 2 units from the centre in x handle the input below.
                if(Mathf.Abs(playerIcons[i].GameObject.transform.position.x) > 2f)
                {
                    if(isCoundownGoin)
                    {
                        // During the countdown, Cancel aborts it and restores the full timer, and
                        // each Start press takes one second off.
                        if (playerIcons[i].HitCancel == true)
                        {
                            TransitionScript.GetScript().OpenTransition(false);
                            isCoundownGoin = false;
                            countDownTime = TIMER_AMOUNT;
                            playerIcons[i].ClearSlot();
                        }
                        if(playerIcons[i].HitStart == true)
                        {
                            countDownTime--;
                        }
                    }
                    else
                    {
                        if (isCoundownGoin == false && playerIcons[i].HitCancel == true)
                        {
                            TransitionScript.GetScript().OpenTransition(false);
                            PlaySFX(MenuCancel);
                            playerIcons[i].ClearSlot();
                        }
                        // Pressing A on an icon without a slot asks for confirmation.
                        if (Mathf.Abs(playerIcons[i].GameObject.transform.position.x) > 2f && playerIcons[i].HasSlot == false
                            && playerIcons[i].HitA == true)
                        {
                            checkForPlayerConfirmation(playerIcons[i]);
                        }
                        // The countdown starts on Start, or on Space for an assigned icon, once
                        // allTeamsGo holds. The expo override starts it regardless.
                        if ((allTeamsGo() && (playerIcons[i].HitStart == true ||
                            (Input.GetKeyDown(KeyCode.Space) && playerIcons[i].IsAssigned && allTeamsGo()))) ||
                            playerIcons[i].HitStartExpoOverride())
                        {
                            checkForPlayerConfirmation(playerIcons[i]);
                            PlaySFX(MenuSelect);
                            isCoundownGoin = true;
                        }
                    }
                }
            }
        }
        

        base.Update();
    }

    /// <summary>
    /// True when each non-AI icon holds a slot, so it is also true with no icons or with only AI
    /// icons.
    /// </summary>
    bool allTeamsGo()
    {
        foreach (PlayerIcon playerIcon in playerIcons)
        {
            if (!playerIcon.IsAi && !playerIcon.HasSlot)
            {
                return false;
            }
        }
        return true;
    }
}
