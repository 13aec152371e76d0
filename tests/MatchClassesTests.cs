using System.Reflection;
using UnityEngine;
using Xunit;

// The match's goals, CPU team control and brawls, as the match scene builds them
public class MatchClassesTests
{
	static bool isHomeTeam(AiMasterControl control)
	{
		// The field is private and read by name, so renaming it fails here at run time, not at
		// compile time.
		return (bool)typeof(AiMasterControl).GetField("isHomeTeam", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
	}

	// the goal's points are in front of the goal, toward the middle (home plays from x < 0); where the goal itself stands is the
	// scene's Playfield, which isn't written
	static void assertGoalOnItsSide(GoalScript goal, float side)
	{
		foreach (Vector3 p in new[] { goal.HoopPoint, goal.NetGoalCenterPoint, goal.NetGoalNear, goal.NetGoalFar, goal.ScorePointNear, goal.ScorePointFar })
		{
			// Take side = 1 for home's goal, with its centre at x = -10. A point at x = -9 gives
			// (-9 - -10) * 1 = 1 > 0, so it lies toward the middle.
			Assert.True((p.x - goal.CenterPoint.x) * side > 0f, p + " not in front of the goal at " + goal.CenterPoint);
		}
		Assert.True(goal.NetGoalNear.z < goal.NetGoalFar.z);
	}

	[Fact]
	public void TeamsGetTheirGoalsAndTheCpuTeamItsMasterControl()
	{
		Game.QuickMatchWithKeyboardPlayer();
		Engine.Run(2);
		SceneScript scene = GameGlobal.SceneScript;
		// the keyboard player is on the home team: the CPU supports him there; the all-CPU away team plays on its own
		Assert.True(isHomeTeam(scene.GetComponent<PlayerSupportAiMasterControl>()));
		Assert.False(isHomeTeam(scene.GetComponent<DemoAiMasterControl>()));

		// Home's target is the away team's goal object itself, not a copy of it.
		Assert.Same(scene.AwayTeamManager.MyGoalScript, scene.HomeTeamManager.TheirGoalScript);
		assertGoalOnItsSide(scene.HomeTeamManager.MyGoalScript, 1f);
		assertGoalOnItsSide(scene.AwayTeamManager.MyGoalScript, -1f);
	}

	[Fact]
	public void AFightAnsweredBecomesABrawlThatEndsAfterItsTime()
	{
		Game.QuickMatchWithKeyboardPlayer();
		Engine.Run(2);
		// from the tip-off on (RowdyCloudManager.Init clears clouds at the states before)
		Assert.True(Game.RunUntil(() => GameGlobal.SceneScript.GameState == SceneScript.GameStates.TipOff
			|| GameGlobal.SceneScript.GameState == SceneScript.GameStates.Playing, 1200));
		Player home = CharacterManager.HomeTeam[0], away = CharacterManager.AwayTeam[0];

		RowdyCloudManager.AddFight(home.CharacterId, away.CharacterId);
		Engine.Frame();
		// A one-sided fight makes no cloud. Only an answered one does.
		Assert.Empty(Object.FindObjectsOfType(typeof(RowdyCloudScript)));
		RowdyCloudManager.AddFight(away.CharacterId, home.CharacterId);	// hit back: a brawl
		// At 60 frames a second this is 3 s, still inside the brawl's 4 s, so both players are
		// hidden in the cloud.
		Engine.Run(3 * 60);	// its time is 4 s
		Assert.Single(Object.FindObjectsOfType(typeof(RowdyCloudScript)));
		Assert.False(home.gameObject.activeSelf);
		Assert.False(away.gameObject.activeSelf);

		// 2 s more makes 5 s, past the 4 s, so the cloud is gone and the players are back.
		Engine.Run(2 * 60);
		Assert.Empty(Object.FindObjectsOfType(typeof(RowdyCloudScript)));
		Assert.True(home.gameObject.activeSelf);
		Assert.True(away.gameObject.activeSelf);
	}
}
