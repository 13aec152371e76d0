using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Keyboard sets joined to Rewired players, saved keys, and the match's controls
public class InputTests
{
	// a keyboard player joins as the picker joins it: an icon takes the keyboard set
	static Rewired.Player join(KeyboardHelper.Set set)
	{
		PlayerIcon icon = new PlayerIcon(0, (GameObject)Object.Instantiate(GameResources.GetMiscPrefab("PlayerIcon")), 1);
		icon.SetController(set);
		return icon.RewiredPlayer;
	}

	static bool pressed(KeyCode key, Rewired.Player player)
	{
		Engine.PressKey(key);
		Engine.Frame();
		return player.GetButtonDown("A");
	}

	[Fact]
	public void KeyboardSetsKeysReachItsPlayer()
	{
		Game.Start();
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 1));
		Rewired.Player player = join(KeyboardHelper.CustomSets[0]);
		Assert.True(pressed(KeyCode.Z, player));
		// GetButtonDown holds only on the frame of the press. One frame later, with no new press,
		// it is false.
		Engine.Frame();
		Assert.False(player.GetButtonDown("A"));
		Engine.HoldKey(KeyCode.LeftArrow);
		Engine.Frame();
		// A held arrow reads as the full axis value, not a ramp.
		Assert.Equal(-1f, player.GetAxis("X"));
	}

	// the match's human: its controller configuration id (as Player.ControllerConfigurationId) and controller
	static int human(out GameGlobal.ControllerInfo human)
	{
		foreach (KeyValuePair<int, GameGlobal.ControllerInfo> info in GameGlobal.AssignedControllers)
		{
			human = info.Value;
			if (!human.IsAi) return info.Key;
		}
		// With no human among the assigned controllers, the result is null and -1.
		human = null;
		return -1;
	}

	[Fact]
	public void AHumansStartPausesTheMatch()
	{
		Game.QuickMatchWithKeyboardPlayer();
		Engine.Run(150);
		Assert.False(GameGlobal.SceneScript.Paused);
		Game.Press(KeyCode.Return);
		Assert.True(GameGlobal.SceneScript.Paused);
	}

	[Fact]
	public void AResetMakesAHeldButtonWaitForItsRelease()
	{
		Game.QuickMatchWithKeyboardPlayer();
		GameGlobal.ControllerInfo info;
		int id = human(out info);
		Assert.Same(KeyboardHelper.CustomSets[0], info.KeyboardSet);
		Engine.HoldKey(KeyCode.Z);
		Engine.Frame();
		Assert.True(info.RewiredPlayer.GetButtonDown("A"));
		// Z stays held across the reset. After it, the button must read neither held nor newly
		// down until the key is let go.
		Controls.SportsballControllers.ResetAllButtons(id);
		Engine.Run(3);
		Assert.False(info.RewiredPlayer.GetButton("A"));
		Assert.False(info.RewiredPlayer.GetButtonDown("A"));
		Engine.ReleaseKey(KeyCode.Z);
		Engine.Frame();
		// Once the key is released, a new press counts again.
		Assert.True(pressed(KeyCode.Z, info.RewiredPlayer));
	}

	[Fact]
	public void TheMouseAimsTheShotItsButtonReadies()
	{
		Game.QuickMatchWithKeyboardPlayer();
		// The scene script is read within 10 frames of the scene's load.
		Assert.True(Game.RunUntil(() => GameGlobal.SceneScript is GameplaySceneScript && GameGlobal.SceneScript != null, 10));
		Game.TipOff(GameGlobal.SceneScript, Game.Human);
		Ball ball = Game.Human.Ball;
		Engine.HoldKey(KeyCode.RightArrow);	// the arrows aim right
		Engine.Run(5);
		Engine.HoldKey(KeyCode.Mouse0);	// the left button is A: the shot is readied while it is held
		Engine.Run(5);
		Engine.MoveMouse(0, 200);		// up the screen: away from the camera on the floor
		Engine.Run(5);
		Engine.ReleaseKey(KeyCode.Mouse0);
		Assert.True(Game.RunUntil(() => !Game.Human.HasBall, 60));
		Engine.Run(2);
		Vector3 v = ball.Rigidbody.velocity;
		// The arrows aim right, yet the ball goes mostly along +z. The mouse's move up the screen
		// set the shot.
		Assert.True(v.z > Mathf.Abs(v.x), "the ball left at " + v);
	}
}
