using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the host does: the host's scene table, frames, keys; a fresh PlayerPrefs file per test.
public static class Game
{
	public static void Start(int scene = 0, bool freshPrefs = true)
	{
		if (freshPrefs)
		{
			// A new empty prefs file each time, so nothing one test saves is read by the next. The
			// engine and this variable are shared, which is why the assembly runs tests one at a
			// time.
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		}
		Engine.Reset();
		Rewired.ReInput.Reset();
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	// runs frames until the condition holds (false if it never did within the frames)
	public static bool RunUntil(Func<bool> condition, int frames = 3000)
	{
		for (int i = 0; i < frames; i++)
		{
			if (condition()) return true;
			Engine.Frame();
		}
		// Checked once more after the last frame, so a condition met on that frame still gives
		// true.
		return condition();
	}

	public static void Press(KeyCode key, int framesAfter = 5)
	{
		Engine.PressKey(key);
		// One frame for the press itself, then framesAfter for the game to act on it.
		Engine.Run(1 + framesAfter);
	}

	public static void Hold(KeyCode key, int frames)
	{
		Engine.HoldKey(key);
		Engine.Run(frames);
		Engine.ReleaseKey(key);
		// Two more frames so the release is seen before the next input.
		Engine.Run(2);
	}

	public static void BootToTitle()
	{
		Start();
		Assert.True(RunUntil(() => Engine.LoadedScene == 2));
		Engine.Run(5);
	}

	// title -> Quick Match picker -> one keyboard player on a slot -> countdown -> match scene
	public static void QuickMatchWithKeyboardPlayer()
	{
		BootToTitle();
		Press(KeyCode.Space);
		Assert.True(RunUntil(() => Engine.LoadedScene == 4));
		TakeASlotAndStart();
	}

	// in a picker: the keyboard player joins (Z), moves its icon onto a slot, takes it and starts -> the match scene
	public static void TakeASlotAndStart()
	{
		Engine.Run(60);
		Press(KeyCode.Z, 10);
		Hold(KeyCode.LeftArrow, 40);
		Press(KeyCode.Z);
		Press(KeyCode.Return);
		Assert.True(RunUntil(() => Engine.LoadedScene == 5, 900));
	}

	public static Player Human { get { return CharacterManager.AllPlayers.First(p => !p.IsAi); } }

	// the arena's floor is scene content (not written): the tip-off ball is taken as the player's ball collider would take it
	public static void TipOff(SceneScript scene, Player player)
	{
		Assert.True(RunUntil(() => scene.GameState == SceneScript.GameStates.TipOff && scene.Balls.Count > 0, 1800));
		player.GrabBall(scene.Balls[0]);
		Assert.True(RunUntil(() => scene.GameState == SceneScript.GameStates.Playing, 10));
	}
}
