/*
 * Binds a checkbox to one boolean setting picked by Action: four flags on GameGlobal.ActiveGame,
 * or GlobalOptions.UseXinput. Toggle flips the flag, redraws the box from the value property and
 * saves options only while the UI is on the title quit or title options menu. Start calls Init
 * before drawing the initial state.
 */
using UnityEngine;

public class GameOptionsCheckbox : CheckboxOptionsScript
{
    public enum CheckBoxActions { undefined, AutoBalanceTeams, Goalies, AlwaysControlBallCarrier, SuddenDeathOvertime, UseXInput };
    /// <summary>
    /// Reads the current flag for Action; undefined always reads false, so such a box draws
    /// unchecked.
    /// </summary>
    private bool value {
        get
        { 
            switch (Action) 
            { 
                case CheckBoxActions.AutoBalanceTeams:
                    return GameGlobal.ActiveGame.AutoBalanceTeams;
                case CheckBoxActions.Goalies:
                    return GameGlobal.ActiveGame.Goalies;
                case CheckBoxActions.AlwaysControlBallCarrier:
                    return GameGlobal.ActiveGame.AlwaysControlBallCarrier;
                case CheckBoxActions.SuddenDeathOvertime:
                    return GameGlobal.ActiveGame.SuddenDeathOvertime;
                case CheckBoxActions.UseXInput:
                    return GlobalOptions.UseXinput;
                default:
                    return false;
            }
        }
    }
    public CheckBoxActions Action;
    /// <summary>
    /// With Action undefined nothing is flipped, but the image is still redrawn and the save check
    /// still runs.
    /// </summary>
    public override void Toggle()
    {
        // perform action
        switch (Action)
        {
            case CheckBoxActions.AutoBalanceTeams:
                GameGlobal.ActiveGame.AutoBalanceTeams = !GameGlobal.ActiveGame.AutoBalanceTeams;
                break;
            case CheckBoxActions.Goalies:
                GameGlobal.ActiveGame.Goalies = !GameGlobal.ActiveGame.Goalies;
                break;
            case CheckBoxActions.AlwaysControlBallCarrier:
                GameGlobal.ActiveGame.AlwaysControlBallCarrier = !GameGlobal.ActiveGame.AlwaysControlBallCarrier;
                break;
            case CheckBoxActions.SuddenDeathOvertime:
                GameGlobal.ActiveGame.SuddenDeathOvertime = !GameGlobal.ActiveGame.SuddenDeathOvertime;
                break;
            case CheckBoxActions.UseXInput:
                GlobalOptions.UseXinput = !GlobalOptions.UseXinput;
                break;
        }

        UpdateImage(value);
        // Other UI_ID values leave the change unsaved here.
        switch (GameGlobal.UI_ID)
        {
            case GameGlobal.UI_IDs.TitleQuitMenu:
            case GameGlobal.UI_IDs.TitleOptionsMenu:
                GameGlobal.SaveOptions();
                break;
        }
    }

    void Start()
    {
        Init();
        UpdateImage(value);
    }
}
