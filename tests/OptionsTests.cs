using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The title's options window, the picker's game options and the controller set-up (scene 3): each set from its screen, saved,
// and back after the game is started again (the PlayerPrefs file kept; the statics as a new run has them).
public class OptionsTests
{
	private static void restart()
	{
		// Each static is put back to a new run's value, so anything seen after the restart came
		// from the kept prefs file.
		GlobalOptions.MusicVolumeLevel = .4f;
		GlobalOptions.SoundVolumeLevel = .2f;
		GlobalOptions.CurrentLanguage = GlobalOptions.Languages.English;
		// With null, the next read builds ActiveGame again from the mode's saved options.
		GameGlobal.ActiveGame = null;
		GameGlobal.CustomButtonAssignments = new Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment>();
		GameGlobal.CustomKeyboardAssignments = new List<Dictionary<ControllerConfigurationSceneScript.KeyActions, KeyCode>>();
		GameGlobal.CustomMouseButtonAssignments = new Dictionary<ControllerConfigurationSceneScript.Actions, int>();
		Game.Start(0, freshPrefs: false);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2));
		Engine.Run(5);
	}

	private static string text(string path)
	{
		return GameObject.Find(path).GetComponent<SpriteFontText>().Text;
	}

	// title -> CONTROLS (the 6th item) -> scene 3
	private static ControllerConfigurationSceneScript openControllerSetUp()
	{
		Game.BootToTitle();
		// Three steps up from the first item land on CONTROLS.
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.Space);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 3));
		Engine.Run(5);
		return (ControllerConfigurationSceneScript)Object.FindObjectsOfType(typeof(ControllerConfigurationSceneScript)).Single();
	}

	// the popup polls the keyboard for the key, saves when it is up again
	private static void remapKey(System.Action setAction, KeyCode key)
	{
		setAction();
		// Two frames so the popup is polling before the key goes down. Press's frames after it let
		// the key be up again, when the popup saves.
		Engine.Run(2);
		Game.Press(key);
	}

	[Fact]
	public void TitleOptionsAreSavedAndBackAfterRestart()
	{
		try
		{
			Game.BootToTitle();
			Game.Press(KeyCode.UpArrow);
			Game.Press(KeyCode.UpArrow);
			Game.Press(KeyCode.Space);		// OPTIONS: music - +, sound - +, language - +, xinput, back
			Assert.Equal(GameGlobal.UI_IDs.TitleOptionsMenu, GameGlobal.UI_ID);
			Game.Press(KeyCode.DownArrow);
			Game.Press(KeyCode.Space);		// music +
			Game.Press(KeyCode.DownArrow);
			Game.Press(KeyCode.Space);		// sound -
			Game.Press(KeyCode.DownArrow);
			Game.Press(KeyCode.DownArrow);
			Game.Press(KeyCode.Space);		// language -: English wraps to Spanish
			Assert.Equal(GlobalOptions.Languages.Spanish, GlobalOptions.CurrentLanguage);
			// Music goes from .4 plus one step to .6, and (int)(.6 * 10) = 6. Sound goes from .2
			// minus one step to 0.
			Assert.Equal(6, (int)(Camera.main.GetComponent<AudioSource>().volume * 10));
			// The new language shows at once, not only after a restart.
			Assert.Equal("VOLVER", text("OptionsCanvas/Panel/Back"));

			// The options must come back from the prefs file alone.
			restart();
			Assert.Equal(.6f, GlobalOptions.MusicVolumeLevel, 3);
			Assert.Equal(0f, GlobalOptions.SoundVolumeLevel, 3);
			Assert.Equal(GlobalOptions.Languages.Spanish, GlobalOptions.CurrentLanguage);
			Assert.Equal("PARTIDO RÁPIDO", text("Canvas/Panel/QuickMatch"));
		}
		finally
		{
			// GlobalOptions aren't reset by Game.Start, so a failed assertion would leave later
			// tests in Spanish.
			GlobalOptions.CurrentLanguage = GlobalOptions.Languages.English;
		}
	}

	// the Quick Match picker's options window, opened as its options button's wiring does
	static OptionsScript openQuickMatchOptions()
	{
		Game.BootToTitle();
		Game.Press(KeyCode.Space);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4));
		Engine.Run(10);
		OptionsScript options = GameObject.Find("2D").GetComponent<OptionsScript>();
		options.OpenOptions();
		return options;
	}

	[Fact]
	public void PickerGameOptionIsSavedForItsModeAndBackAfterRestart()
	{
		// the options button and the CPU menu's buttons are wired in the scene: their methods, as the wiring calls them
		OptionsScript options = openQuickMatchOptions();
		options.OpenCpuOptions();
		Assert.Equal(GameGlobal.UI_IDs.CpuMenu, GameGlobal.UI_ID);
		GameOptionsPlusMinus cpuLevel = GameObject.Find("2D/CpuOptionCanvas/Panel/CpuLevel").GetComponent<GameOptionsPlusMinus>();
		cpuLevel.Action = GameOptionsPlusMinus.PlusMinusActions.CpuPlayerLevel;
		Engine.Run(2);
		// Selecting the + button steps the CPU level from 1 to 2.
		cpuLevel.transform.Find("+").GetComponent<GameOptionsButtonScript>().Selected = true;
		Engine.Run(2);
		options.CloseCpuOptions();
		options.CloseOptions();
		Engine.Run(2);
		Assert.Equal(GameGlobal.UI_IDs.TeamSelection, GameGlobal.UI_ID);
		// The key is "Game Options - ", then the mode, then the option's name.
		Assert.Equal(2, PlayerPrefs.GetInt("Game Options - QuickMatchCpuLevel"));

		restart();
		Game.Press(KeyCode.Space);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4));
		Assert.Equal(2, GameGlobal.ActiveGame.CpuLevel);
		// Free For All's own saved level is untouched and stays at the default 1.
		GameGlobal.GameMode = GameGlobal.GameModes.FreeForAll;
		GameGlobal.ActiveGame = null;
		Assert.Equal(1, GameGlobal.ActiveGame.CpuLevel);
	}

	[Fact]
	public void AtLeastOneBallStaysInPlay()
	{
		OptionsScript options = openQuickMatchOptions();
		options.OpenBallOptions();
		foreach (BallTypeOptionsScript ball in OptionsMenus.BallsOptionCanvas.GetComponentsInChildren<BallTypeOptionsScript>())
		{
			// Every type is toggled once, and the one left on is Base.
			ball.Toggle();
		}
		Assert.Equal(new[] { Ball.Types.Base }, activeBalls());
		options.CloseBallOptions();
		options.CloseOptions();

		// a save with every ball off loads with the last one on
		PlayerPrefs.SetInt("Game Options - QuickMatchBall Base", 0);
		GameGlobal.ActiveGame = null;
		Assert.Equal(new[] { Ball.Types.Base }, activeBalls());
	}

	private static List<Ball.Types> activeBalls()
	{
		List<Ball.Types> on = new List<Ball.Types>();
		foreach (KeyValuePair<Ball.Types, bool> ball in GameGlobal.ActiveGame.BallActive)
		{
			if (ball.Value) on.Add(ball.Key);
		}
		return on;
	}

	[Fact]
	public void JoystickButtonRemapAndDeadZoneAreBackAfterRestart()
	{
		Rewired.Joystick pad = Rewired.VirtualInput.PlugJoystick("Options Test Pad", 2, 8);
		try
		{
			ControllerConfigurationSceneScript setUp = openControllerSetUp();
			setUp.SetA1();
			Engine.Run(2);
			Game.Press(KeyCode.K);		// a key is no joystick button: the popup waits on
			// With 2 axes before the buttons, button index 6 is element 8. The label counts
			// buttons from 1: "Button 7".
			pad.SetButton(6, true);		// element 8: after the 2 axes
			Engine.Run(2);
			pad.SetButton(6, false);
			Engine.Run(2);
			Assert.Equal("Button 7", text("2D/ConfigCanvas/Panel/A/Button1"));
			setUp.IncreaseDeadZone();
			// One step up gives 2, and after the restart the axes read it as .2.
			Assert.Equal(2, GameGlobal.LastKnownControllerDeadzone);
			Game.Press(KeyCode.Escape);
			Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2));

			// Set to .1 first, so the .2 after the restart can only come from the save.
			pad.calibrationMap.Axes[0].deadZone = pad.calibrationMap.Axes[1].deadZone = .1f;
			restart();
			Assert.Equal(.2f, pad.calibrationMap.Axes[0].deadZone, 3);
			// the title's menu takes the pad, whose new A picks Quick Match
			pad.SetButton(6, true);
			Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4, 10));
			pad.SetButton(6, false);
		}
		finally
		{
			// Unplugged even on failure, so later tests don't see the pad.
			Rewired.VirtualInput.UnplugJoystick(pad);
		}
	}

	[Fact]
	public void KeyboardKeyRemapIsBackAfterRestartAndPlaysTheMatch()
	{
		ControllerConfigurationSceneScript setUp = openControllerSetUp();
		remapKey(setUp.SetA1, KeyCode.K);
		remapKey(setUp.SetLeft, KeyCode.A);	// one side of the X axis
		Game.Press(KeyCode.Escape);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2));
		// The KeyCode is saved as an int under KB0_A.
		Assert.Equal((int)KeyCode.K, PlayerPrefs.GetInt("KB0_A"));

		restart();
		Game.Press(KeyCode.Space);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4));
		Engine.Run(60);
		// K now does what Z did: join, then take a slot. A does the left arrow's move.
		Game.Press(KeyCode.K, 10);		// joins
		Game.Hold(KeyCode.A, 40);
		Game.Press(KeyCode.K);			// takes a slot
		Game.Press(KeyCode.Return);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 5, 900));
		Assert.Contains(GameGlobal.AssignedControllers.Values, c => c.IsKeyboardControlled && c.KeyboardSet.Map.GetFirstButtonMapWithAction("A").keyCode == KeyCode.K);
	}

	[Fact]
	public void KeyboardResetGivesTheDefaultsAndTakesNewKeys()
	{
		// a joystick's button saved before: the keyboard's reset leaves it
		GameGlobal.CustomButtonAssignments = new Dictionary<string, ControllerConfigurationSceneScript.RewiredElementAssignment> {
			{ "Saved Pad-A_1", new ControllerConfigurationSceneScript.RewiredElementAssignment(Rewired.ControllerType.Joystick, Rewired.ControllerElementType.Button,
				9, Rewired.AxisRange.Positive, KeyCode.None, Rewired.ModifierKeyFlags.None, 2, Rewired.Pole.Positive, false) } };
		ControllerConfigurationSceneScript setUp = openControllerSetUp();
		remapKey(setUp.SetA1, KeyCode.K);
		setUp.ResetButtonConfigToDefault();
		// The reset removes the saved key instead of writing the default over it.
		Assert.False(PlayerPrefs.HasKey("KB0_A"));
		Assert.Equal(KeyCode.Z, KeyboardHelper.CustomSets[0].Map.GetFirstButtonMapWithAction("A").keyCode);
		// A remap after the reset is still saved and comes back after the restart.
		remapKey(setUp.SetB1, KeyCode.J);
		Game.Press(KeyCode.Escape);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2));
		Assert.Equal("Saved Pad-A_1", PlayerPrefs.GetString("ElementAssignmentStrings"));

		restart();
		Assert.Equal(KeyCode.Z, KeyboardHelper.CustomSets[0].Map.GetFirstButtonMapWithAction("A").keyCode);
		Assert.Equal(KeyCode.J, KeyboardHelper.CustomSets[0].Map.GetFirstButtonMapWithAction("B").keyCode);
	}
}
