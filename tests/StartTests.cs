/*
 * Walks the game from boot through the title's Quick Match choice to a started match, driving each
 * step through the frame loop as a player would.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheLogoAndReachesTheTitle()
	{
		Game.Start();
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 1));
		// Rewired is ready by the logo scene, before the title loads.
		Assert.True(GameGlobal.RewiredReady);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2));
	}

	[Fact]
	public void QuickMatchOnTheTitleOpensItsPicker()
	{
		Game.BootToTitle();
		// A different mode is set first, so the check after loading shows the title's choice set
		// Quick Match.
		GameGlobal.GameMode = GameGlobal.GameModes.Credits;
		Game.Press(KeyCode.Space);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4));
		Assert.Equal(GameGlobal.GameModes.QuickMatch, GameGlobal.GameMode);
		Assert.Single(Object.FindObjectsOfType(typeof(TeamSelectionSceneScript)));
	}

	[Fact]
	public void PickerStartsTheMatchWithTheKeyboardPlayerAndCpus()
	{
		Game.QuickMatchWithKeyboardPlayer();
		GameGlobal.ControllerInfo human = null;
		int cpus = 0;
		foreach (GameGlobal.ControllerInfo info in GameGlobal.AssignedControllers.Values)
		{
			// Each assigned controller is either a CPU or the one human.
			if (info.IsAi) cpus++;
			else human = info;
		}
		Assert.NotNull(human);
		Assert.Equal(-1, human.PlayerTeam);
		Assert.True(cpus > 0);
		Assert.True(Game.RunUntil(() => Object.FindObjectsOfType(typeof(GameplaySceneScript)).Length == 1, 2));	// the mode's scene script, added by the selector
	}
}
