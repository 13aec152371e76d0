/*
 * Binds a plus/minus control to one setting picked by Action and shows it in spriteTextValue. Plus
 * and Minus step the setting within its range, rewrite the text through the value property and
 * save options only on the title quit or title options menus. Deadzone has no step; instead,
 * Update polls GameGlobal.LastKnownControllerDeadzone and rewrites the text when it changes.
 */
using UnityEngine;

public class GameOptionsPlusMinus : PlusMinusOptionsScript {

    public enum PlusMinusActions { undefined, GoalieLevel, CpuPlayerLevel, SoundVolume, MusicVolume, Language, Deadzone };
    public PlusMinusActions Action;

    /// <summary>
    /// Formats the setting for display; volumes show as tenths, so 0.6 shows 6. Language and volume
    /// strings carry trailing spaces, while Deadzone stays unpadded so it matches the string Update
    /// compares against.
    /// </summary>
    string value
    {
        get
        {
            switch (Action)
            {
                case PlusMinusActions.CpuPlayerLevel:   return GameGlobal.ActiveGame.CpuLevel.ToString();
                case PlusMinusActions.GoalieLevel:      return GameGlobal.ActiveGame.GoalieLevel.ToString();
                case PlusMinusActions.Language:         return GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.CurrentLanguage) + "           ";
                case PlusMinusActions.MusicVolume:      return (int)(GlobalOptions.MusicVolumeLevel * 10f) + "           ";
                case PlusMinusActions.SoundVolume:      return (int)(GlobalOptions.SoundVolumeLevel * 10f) + "           ";
                case PlusMinusActions.Deadzone:         return GameGlobal.LastKnownControllerDeadzone.ToString();
            }
            return "?";
        }
    }

    public void UpdateText()
    {
        spriteTextValue.ReplaceText(value);
    }

    public override void Plus() 
    {
        switch (Action)
        {
            case PlusMinusActions.CpuPlayerLevel:
                // Levels are clamped to 0 through the GameGlobal maximum, so Plus at the maximum
                // leaves the value unchanged.
                GameGlobal.ActiveGame.CpuLevel = Mathf.Clamp(GameGlobal.ActiveGame.CpuLevel + 1, 0, GameGlobal.MAX_CPU_LEVEL);
                break;

            case PlusMinusActions.GoalieLevel:
                GameGlobal.ActiveGame.GoalieLevel = Mathf.Clamp(GameGlobal.ActiveGame.GoalieLevel + 1, 0, GameGlobal.MAX_GOALIE_LEVEL);
                break;

            case PlusMinusActions.Language:
                // Language cycles through indices 0 to 3: Plus from 3 wraps to 0.
                int x = (int)GlobalOptions.CurrentLanguage;
                x++;
                if (x >= 4)
                    x = 0;
                GlobalOptions.CurrentLanguage = (GlobalOptions.Languages)x;
                break;

            case PlusMinusActions.MusicVolume:
                // Volumes move in steps of 0.2 clamped to 0..1: from 0.8 one Plus gives 1.0, shown
                // as 10, and another Plus stays at 1.
                GlobalOptions.MusicVolumeLevel = Mathf.Clamp01(GlobalOptions.MusicVolumeLevel + 0.2f);
                // Music volume is pushed to the main camera's AudioSource at once; sound volume is
                // only stored.
                Camera.main.GetComponent<AudioSource>().volume = GlobalOptions.MusicVolumeLevel;
                break;

            case PlusMinusActions.SoundVolume:
                GlobalOptions.SoundVolumeLevel = Mathf.Clamp01(GlobalOptions.SoundVolumeLevel + 0.2f);
                break;
        }
        // The text is refreshed for every Action, including Deadzone, which has no step of its
        // own.
        UpdateText();
        switch (GameGlobal.UI_ID)
        {
            case GameGlobal.UI_IDs.TitleQuitMenu:
            case GameGlobal.UI_IDs.TitleOptionsMenu:
                GameGlobal.SaveOptions();
                break;
        }
    }
    public override void Minus() 
    {
        switch (Action)
        {
            case PlusMinusActions.CpuPlayerLevel:
                GameGlobal.ActiveGame.CpuLevel = Mathf.Clamp(GameGlobal.ActiveGame.CpuLevel - 1, 0, GameGlobal.MAX_CPU_LEVEL);
                break;

            case PlusMinusActions.GoalieLevel:
                GameGlobal.ActiveGame.GoalieLevel = Mathf.Clamp(GameGlobal.ActiveGame.GoalieLevel - 1, 0, GameGlobal.MAX_GOALIE_LEVEL);
                break;

            case PlusMinusActions.Language:
                int x = (int)GlobalOptions.CurrentLanguage;
                x--;
                // Minus from 0 wraps to 3.
                if (x < 0)
                    x = 3;
                GlobalOptions.CurrentLanguage = (GlobalOptions.Languages)x;
                break;

            case PlusMinusActions.MusicVolume:
                GlobalOptions.MusicVolumeLevel = Mathf.Clamp01(GlobalOptions.MusicVolumeLevel - 0.2f);
                Camera.main.GetComponent<AudioSource>().volume = GlobalOptions.MusicVolumeLevel;
                break;

            case PlusMinusActions.SoundVolume:
                GlobalOptions.SoundVolumeLevel = Mathf.Clamp01(GlobalOptions.SoundVolumeLevel - 0.2f);
                break;
        }
        UpdateText();
        switch (GameGlobal.UI_ID)
        {
            case GameGlobal.UI_IDs.TitleQuitMenu:
            case GameGlobal.UI_IDs.TitleOptionsMenu:
                GameGlobal.SaveOptions();
                break;
        }
    }

    protected override void Start()
    {
        Init();
        UpdateText();
    }

    /// <summary>
    /// Replaces the base per-frame behaviour; only Deadzone refreshes here, while other values
    /// refresh only on Plus, Minus and Start.
    /// </summary>
    protected override void Update()
    {
        switch (Action)
        {
            case PlusMinusActions.Deadzone:
                if (spriteTextValue.Text != GameGlobal.LastKnownControllerDeadzone.ToString())
                    UpdateText();
                break;
        }
    }

}
