/*
 * Reaches each mode from the title by pressing DownArrow to its item and then Space. It waits up
 * to 60 frames for the picker scene (4), and only when that scene loads does the keyboard player
 * take a slot and start. Either way, scene 5 must load within 900 frames, and one more frame runs
 * before the mode's script is fetched from the "Scene" object. score marks a goal directly on a
 * ball, naming who touched it last and which side scores.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Practice, Challenge, Free For All and Credits, each from the title (Quick Match, Practice, Challenge, Free For All,
// Credits, ...): the mode's rule at work. A goal is marked on the ball as GoalAreaScript marks it.
public class ModesTests
{
	// the title's item -> its scene; for a picker, the keyboard player takes a slot and starts -> the mode's scene
	private static T open<T>(int titleItem) where T : SceneScript
	{
		// titleItem counts presses down from Quick Match, so open(3) presses DownArrow three times
		// and lands on Free For All.
		for (int i = 0; i < titleItem; i++) Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Space);
		// If scene 4 does not load within 60 frames, the picker step is skipped and the check for
		// scene 5 follows.
		if (Game.RunUntil(() => Engine.LoadedScene == 4, 60))
		{
			Game.TakeASlotAndStart();
		}
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 5, 900));
		Engine.Frame();
		return GameObject.Find("Scene").GetComponent<T>();
	}

	/// <summary>
	/// Who scores is set by homeTeamScore, which defaults to the home side. The last character to
	/// have the ball is also set, and that is who a Free For All goal counts for.
	/// </summary>
	private static void score(Ball ball, Character lastToTouch, bool homeTeamScore = true)
	{
		ball.LastCharacterToHaveBall = lastToTouch;
		ball.HomeTeamScore = homeTeamScore;
		ball.GoalType = GoalAreaScript.GoalTypes.Net;
		ball.WasScored = true;
	}

	[Fact]
	public void PracticeGoalScoresNothingTheGoalFlashesAndBallsRespawn()
	{
		Game.BootToTitle();
		PracticeModeSceneScript practice = open<PracticeModeSceneScript>(1);
		Assert.True(Game.RunUntil(() => practice.Balls.Count == 1, 900));	// by default with a goalie: one ball at a time
		Player me = Assert.Single(CharacterManager.AllPlayers);
		Ball ball = practice.Balls[0];
		score(ball, me);
		SpriteRenderer lights = GameObject.Find("2D/GOAL SPRITES AWAY/lights").GetComponent<SpriteRenderer>();
		// The away goal's light sprite switches to its lit frame within 60 frames of the goal.
		Assert.True(Game.RunUntil(() => lights.sprite.name == "goal-lights_1", 60));
		// The scored ball leaves the list, neither the team nor the player gains a point, and a
		// new ball follows within 5 frames.
		Assert.True(Game.RunUntil(() => !practice.Balls.Contains(ball), 300));
		Assert.Equal(0, GameGlobal.ActiveGame.HomeTeamScore);
		Assert.Equal(0, me.MyPoints);
		Assert.True(Game.RunUntil(() => practice.Balls.Count == 1, 5));

		// Ten frames pass after Escape before checking that the game is paused.
		Game.Press(KeyCode.Escape, 10);
		Assert.True(practice.Paused);
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Return);		// Quit
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2, 60));
	}

	[Fact]
	public void ChallengePickerStepsOnlyThroughUnlockedLevels()
	{
		Game.BootToTitle();
		// The saved level is set after boot but before the picker opens. This makes level 2 both
		// the current level and the highest one that can be reached, so next starts hidden and
		// prev is shown.
		PlayerPrefs.SetInt("ChallengeLevel", 2);
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Space);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4));
		Engine.Run(120);
		Transform panel = GameObject.Find("2D/Canvas/Panel").transform;
		ChallengeModeButtonScript prev = panel.Find("ChallengeModePrev").GetComponent<ChallengeModeButtonScript>();
		ChallengeModeButtonScript next = panel.Find("ChallengeModeNext").GetComponent<ChallengeModeButtonScript>();
		Assert.Equal(2, GameGlobal.CurrentChallengeLevel);
		Assert.True(prev.gameObject.activeSelf);
		Assert.False(next.gameObject.activeSelf);

		prev.Prev();	// as the button's wiring calls it
		Engine.Run(2);
		Assert.Equal(1, GameGlobal.CurrentChallengeLevel);
		Assert.True(next.gameObject.activeSelf);
		// Level 1 has the away team start with 2 points, goalies on, and a 60 s quarter.
		Assert.Equal(2, GameGlobal.ActiveGame.AwayTeamScore);	// level 1's rules
		Assert.True(GameGlobal.ActiveGame.Goalies);
		Assert.Equal(60, GameGlobal.ActiveGame.GetQuarterTime());
		prev.Prev();
		Engine.Run(2);
		// At level 0, prev hides. next then steps 0 to 1 to 2, and the third press wraps to 0.
		Assert.False(prev.gameObject.activeSelf);
		next.Next();
		next.Next();
		next.Next();	// past the highest unlocked: back to the first
		Assert.Equal(0, GameGlobal.CurrentChallengeLevel);
	}

	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 0)]
	public void ChallengeWinUnlocksTheNextLevelALossDoesNot(bool homeScores, int levelAfter)
	{
		Game.BootToTitle();
		ChallengeModeSceneScript challenge = open<ChallengeModeSceneScript>(2);
		Player human = Game.Human;
		Game.TipOff(challenge, human);
		Ball ball = human.Ball;
		human.LoseBall(Vector3.zero);
		// With homeScores true the keyboard player's team scores and wins. With false, the away
		// team scores and wins.
		score(ball, human, homeScores);
		Game.TipOff(challenge, human);
		// Zeroing the clock ends the single period right after the second tip-off.
		challenge.timeLeft = 0f;
		Assert.True(Game.RunUntil(() => challenge.GameState == SceneScript.GameStates.GameOver, 900));
		Assert.Equal(0, GameGlobal.ActiveGame.QuarterNumber);	// one period
		// A win raises both the highest unlocked level and the current level from 0 to 1. A loss
		// leaves both at 0.
		Assert.Equal(levelAfter, GameGlobal.MaxChallengeLevelUnlocked);
		Assert.Equal(levelAfter, GameGlobal.CurrentChallengeLevel);

		Game.Press(KeyCode.Return);
		// Return at game over goes back to the picker scene (4).
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 4, 60));
	}

	[Fact]
	public void FreeForAllGoalScoresForTheLastToTouchAndTheFirstToMaxPointsWins()
	{
		Game.BootToTitle();
		// The mode and points target are set on GameGlobal before the picker opens, and the match
		// copies them into ActiveGame.
		GameGlobal.GameMode = GameGlobal.GameModes.FreeForAll;
		GameGlobal.MaxPoints = 5;
		FreeForAllSceneScript ffa = open<FreeForAllSceneScript>(3);
		Assert.Equal(5, GameGlobal.ActiveGame.MaxPoints);
		Assert.True(Game.RunUntil(() => ffa.GameState == SceneScript.GameStates.Playing, 900));
		Player me = CharacterManager.AllPlayers.Find(p => !p.IsAi);
		Player cpu = CharacterManager.AllPlayers.Find(p => p.IsAi);
		Assert.All(CharacterManager.AllPlayers, p => Assert.True(p.IsHomeTeam));

		// Goal 0 goes to the CPU. Goals 1 to 5 go to the keyboard player, each worth one point
		// here, and the fifth of those reaches MaxPoints 5 and ends the game. The loop then stops
		// at six goals or at game over.
		for (int goal = 0; goal < 6 && ffa.GameState != SceneScript.GameStates.GameOver; goal++)
		{
			// A scored ball can still be in the list, so only a ball not yet scored is picked.
			Assert.True(Game.RunUntil(() => ffa.Balls.Exists(b => !b.WasScored), 300));
			score(ffa.Balls.Find(b => !b.WasScored), goal == 0 ? cpu : me);
			Engine.Run(10);
		}
		Assert.Equal(SceneScript.GameStates.GameOver, ffa.GameState);
		Assert.Equal(1, cpu.MyPoints);
		Assert.Equal(5, me.MyPoints);
		Transform trophy = GameObject.Find("2D/2D Camera").transform.Cast<Transform>().First(t => t.name.Contains("Trophy"));
		// The trophy under the 2D camera shows the text sprite for the keyboard player winning.
		Assert.Equal("trophy-you", trophy.Find("Text").GetComponent<SpriteRenderer>().sprite.name);

		Game.Press(KeyCode.Return);
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 2, 60));
	}

	[Fact]
	public void CreditsRollAsLetterBallsAndTheTitleLoadsWhenAllAreGone()
	{
		Game.BootToTitle();
		CreditsSceneScript credits = open<CreditsSceneScript>(4);
		Assert.True(Game.RunUntil(() => credits.Balls.Count > 0, 900));
		Assert.All(credits.Balls, b => Assert.Equal(Ball.Types.Credits, b.Type));
		// Every ball is a credits letter, and the first one stays frozen until something touches
		// it.
		Assert.True(credits.Balls[0].IsFrozenUntilTouch);

		// skip to the list's last lines, shown one a frame
		FieldInfo index = typeof(CreditsSceneScript).GetField("creditIndex", BindingFlags.NonPublic | BindingFlags.Instance);
		// The credit line index is pushed 120 lines ahead, so the roll reaches its last lines
		// sooner.
		index.SetValue(credits, (int)index.GetValue(credits) + 120);
		Assert.True(Game.RunUntil(() =>
		{
			// The condition sets creditTime to 100 before every frame until the title (scene 2)
			// loads.
			credits.creditTime = 100f;
			return Engine.LoadedScene == 2;
		}, 900));
		Assert.Empty(credits.Balls);	// the last letters were gone first
	}
}
