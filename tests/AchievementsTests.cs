using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stats of a match reach AndroidAchievements (put on "StatsAndAchievements" at boot), which reports each
// achievement earned once through Social.ReportProgress; the game over writes the match's metrics file.
public class AchievementsTests
{
	private const string WIN = "achievement: ACHIEVEMENT_ID_WIN_GAME_VS_CPU 100";

	// how often the win was reported while the frames ran (the stand-in prints each report)
	private static int winReports(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(console); }
		// Splitting on '\n' leaves a trailing '\r' under Windows line endings, so each line is
		// trimmed before the exact match with WIN.
		return output.ToString().Split('\n').Count(l => l.TrimEnd() == WIN);
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 0)]
	public void QuickMatchWinAgainstTheCpuIsReportedOnceButNotWhenQuit(bool quit, int reports)
	{
		Game.BootToTitle();
		Assert.NotNull(GameObject.Find("StatsAndAchievements").GetComponent<AndroidAchievements>());
		// as GameplaySceneScript.endGameStats hands them over: one human on the home team, which won
		GameStats stats = new GameStats { GameMode = GameGlobal.GameModes.QuickMatch, HumansOnHomeTeam = 1, HumanPlayersInGame = 1, WonVsCpu = true, Quit = quit };
		// With Quit set, the same winning stats must produce no report at all.
		Assert.Equal(reports, winReports(() => { GameGlobal.LogEndGameStats(stats); Engine.Run(240); }));	// reports are checked every 3 s
		// Later frames must not report again, since each achievement is reported only once.
		Assert.Equal(0, winReports(() => Engine.Run(240)));
	}

	[Fact]
	public void GameOverWritesEachPlayersMetricsAndReportsTheWin()
	{
		Game.QuickMatchWithKeyboardPlayer();
		Engine.Run(60);
		GameplaySceneScript scene = GameObject.Find("Scene").GetComponent<GameplaySceneScript>();
		// The file is removed first so the lines read below come only from this game over.
		File.Delete("metrics.txt");
		GameGlobal.ActiveGame.HomeTeamScore = 3;	// the keyboard player's home team leads as the clock runs out
		GameGlobal.ActiveGame.AwayTeamScore = 1;
		Assert.Equal(1, winReports(() => { scene.GameState = SceneScript.GameStates.PreGameOver; Engine.Run(240); }));
		string[] lines = File.ReadAllLines("metrics.txt");
		File.Delete("metrics.txt");
		Assert.Equal(CharacterManager.AllPlayers.Count, lines.Count(l => l.StartsWith("player PlayerName=")));
		Player human = CharacterManager.AllPlayers.Single(p => !p.IsAi);
		Assert.Contains(lines, l => l.StartsWith("player PlayerName=" + human.name + " IsHomeTeam=True "));
	}
}
