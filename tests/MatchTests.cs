/*
 * Plays a Quick Match through Game's helpers and checks scoring, quarter ends, overtime or sudden
 * death, and pause. match sets the options and started waits for the match scene's script. tipOff
 * hands the keyboard player the tip-off ball, and score marks a goal on the ball that player held.
 * The calls must come in that order, since score takes the shooter's ball and only has one after a
 * tip-off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A Quick Match in the match scene (5) and the halftime scene (6). The arena's floor and goal zones are scene content
// (not written): the tip-off ball is taken as the keyboard player's ball collider would take it, and a goal is marked
// on the ball as the goal's GoalAreaScript marks it.
public class MatchTests
{
	/// <summary>
	/// halftimes is the number of halftime scenes between periods. match(1) gives two 30 s
	/// quarters, and match(0) gives a single one.
	/// </summary>
	static GameplaySceneScript match(int halftimes, bool suddenDeath = false)
	{
		Game.QuickMatchWithKeyboardPlayer();
		// the options, read by the match scene's start in the next frame
		GameGlobal.ActiveGame.QuarterTimeIndex = 0;	// 30 s
		GameGlobal.ActiveGame.NumberOfHalftimes = halftimes;
		GameGlobal.ActiveGame.SuddenDeathOvertime = suddenDeath;
		return started();
	}

	/// <summary>
	/// Waits at most 10 frames for GameGlobal.SceneScript to become the gameplay scene's script.
	/// </summary>
	static GameplaySceneScript started()
	{
		Assert.True(Game.RunUntil(() => GameGlobal.SceneScript is GameplaySceneScript && GameGlobal.SceneScript != null, 10));
		return (GameplaySceneScript)GameGlobal.SceneScript;
	}

	static Player tipOff(GameplaySceneScript scene)
	{
		Game.TipOff(scene, Game.Human);
		return Game.Human;
	}

	/// <summary>
	/// The scoring side is worked out from the shooter's team. A home shooter into their goal gives
	/// true == true, so home scores. A home own goal gives true == false, so away scores. An away
	/// shooter into their goal gives false == true, so away scores.
	/// </summary>
	static Ball score(Player shooter, GoalAreaScript.GoalTypes type, bool intoTheirGoal = true)
	{
		Ball ball = shooter.Ball;
		shooter.LoseBall(Vector3.zero);
		ball.WasScored = true;
		ball.HomeTeamScore = shooter.IsHomeTeam == intoTheirGoal;
		ball.GoalType = type;
		return ball;
	}

	/// <summary>
	/// Each goal type gets its own point value, so the score alone shows which option was used. For
	/// example, Field2 gives 6.
	/// </summary>
	[Theory]
	[InlineData(GoalAreaScript.GoalTypes.Net, 5)]
	[InlineData(GoalAreaScript.GoalTypes.Field2, 6)]
	[InlineData(GoalAreaScript.GoalTypes.Hoop1, 7)]
	[InlineData(GoalAreaScript.GoalTypes.Dunk, 8)]
	public void GoalCountsItsTypesPointsFromTheOptions(GoalAreaScript.GoalTypes type, int points)
	{
		GameplaySceneScript scene = match(1);
		Player human = tipOff(scene);
		// The points are set after the tip-off and still count, so they are read when the goal is
		// counted.
		GameGlobal.ActiveGame.PointsPerNet = 5;
		GameGlobal.ActiveGame.PointsPerFieldGoal = 6;
		GameGlobal.ActiveGame.PointsPerHoop = 7;
		GameGlobal.ActiveGame.PointsPerDunk = 8;
		score(human, type);
		Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.Scored, 10));
		Assert.Equal(points, human.IsHomeTeam ? GameGlobal.ActiveGame.HomeTeamScore : GameGlobal.ActiveGame.AwayTeamScore);
		Assert.Equal(0, human.IsHomeTeam ? GameGlobal.ActiveGame.AwayTeamScore : GameGlobal.ActiveGame.HomeTeamScore);
	}

	[Fact]
	public void OwnGoalCountsForTheOtherSide()
	{
		GameplaySceneScript scene = match(1);
		Player human = tipOff(scene);
		Ball ball = score(human, GoalAreaScript.GoalTypes.Net, false);
		Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.Scored, 10));
		Assert.Equal(GameGlobal.ActiveGame.PointsPerNet, human.IsHomeTeam ? GameGlobal.ActiveGame.AwayTeamScore : GameGlobal.ActiveGame.HomeTeamScore);
		// The scene marks the ball as going into the wrong goal when it counts it.
		Assert.True(ball.WrongGoal);
	}

	[Fact]
	public void QuarterEndsInTheHalftimeSceneAndTheLastQuarterEndsTheGame()
	{
		GameplaySceneScript scene = match(1);
		score(tipOff(scene), GoalAreaScript.GoalTypes.Net);
		tipOff(scene);
		// The first quarter runs out on its clock, and the halftime scene (6) loads.
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 6, 3600));
		Assert.Equal(1, GameGlobal.ActiveGame.QuarterNumber);
		Engine.Run(30);
		Game.Press(KeyCode.Return);	// the keyboard player's start: the countdown
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 5, 600));
		scene = started();
		// The first quarter's goal is still on the home score after the halftime scene, because
		// the keyboard player is on the home team.
		Assert.Equal(GameGlobal.ActiveGame.PointsPerNet, GameGlobal.ActiveGame.HomeTeamScore);
		tipOff(scene);
		Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.GameOver, 3600));
		// With one halftime, the second quarter is the last one, so the count stays at 1 and the
		// game ends.
		Assert.Equal(1, GameGlobal.ActiveGame.QuarterNumber);
		Game.Press(KeyCode.Return);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2, 10));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TiedLastQuarterGoesToOvertimeOrSuddenDeath(bool suddenDeath)
	{
		// With no halftime, the single quarter ends 0 to 0.
		GameplaySceneScript scene = match(0, suddenDeath);
		tipOff(scene);
		if (!suddenDeath)
		{
			// Without sudden death, the tie still goes to the halftime scene and counts a quarter.
			Assert.True(Game.RunUntil(() => Engine.LoadedScene == 6, 3600));
			Assert.Equal(1, GameGlobal.ActiveGame.QuarterNumber);
			return;
		}
		Assert.True(Game.RunUntil(() => scene.IsSuddenDeath, 3600));
		score(tipOff(scene), GoalAreaScript.GoalTypes.Net);
		Assert.True(Game.RunUntil(() => scene.GameState == SceneScript.GameStates.GameOver, 1200));
		// With sudden death, one goal ends the game, the quarter count stays at 0, and that goal's
		// points are the whole home score.
		Assert.Equal(0, GameGlobal.ActiveGame.QuarterNumber);
		Assert.Equal(GameGlobal.ActiveGame.PointsPerNet, GameGlobal.ActiveGame.HomeTeamScore);
	}

	[Fact]
	public void PauseStopsThePlayAndQuitGoesToTheTitle()
	{
		GameplaySceneScript scene = match(1);
		Player human = tipOff(scene);
		Game.Press(KeyCode.Escape);
		Assert.True(scene.Paused);
		// While paused, 60 frames pass without the clock moving, and the player's body is
		// kinematic.
		float timeLeft = scene.timeLeft;
		Engine.Run(60);
		Assert.Equal(timeLeft, scene.timeLeft);
		Assert.True(human.Rigidbody.isKinematic);
		// Continue is the pause menu's first item. One DownArrow later, Return picks Quit.
		Game.Press(KeyCode.Return);	// Continue
		Assert.False(scene.Paused);
		Assert.False(human.Rigidbody.isKinematic);
		Assert.True(scene.timeLeft < timeLeft);
		Game.Press(KeyCode.Escape);
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Return);	// Quit
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2, 10));
	}
}
