/*
 * Configures and runs a numbered challenge match against CPU opponents. When the scene
 * initializes, SetActiveChallenge resets the shared GameGlobal.ActiveGame settings to common
 * defaults. It then applies the overrides for GameGlobal.CurrentChallengeLevel: arena, floor,
 * active balls, CPU and goalie levels, the away team's starting score, quarter length, random
 * events, opponent player types and the player types unlocked for that level. The overrides also
 * write into the ControllerInfo objects held in GameGlobal.AssignedControllers. When a quarter
 * runs out the game ends, and the home team wins only by leading outright. A win on the highest
 * unlocked level raises that level when the end-of-game stats are logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeModeSceneScript : GameplaySceneScript
{
	public const int MAX_CHALLENGES = 10;
	
	protected override void init ()
	{
		// SetActiveChallenge runs before base.init, so the chosen level's settings are already in
		// GameGlobal.ActiveGame when the base initialization runs.
		SetActiveChallenge();
		base.init ();
	}

	protected override void setPreQuarterUp ()
	{
		// A quarter's time running out sends the game straight to PreGameOver with timeLeft and
		// the tick timer at zero, so a challenge is played as one period; SetActiveChallenge also
		// sets NumberOfHalftimes to 0.
		GameState = GameStates.PreGameOver;
		timeLeft = 0;
		timeUpTickTimer = 0;
	}

	protected override bool homeTeamWinConditionMet ()
	{
		// The home team must lead strictly, so a tie such as 4 to 4 counts as a loss; on levels
		// that start AwayTeamScore above zero the home side must first make up that head start.
		return GameGlobal.ActiveGame.HomeTeamScore > GameGlobal.ActiveGame.AwayTeamScore;
	}
	
	public override void initGameStats()
	{
		// Challenges have no human opponents, so every human counted is on the home team and the
		// total equals the home count.
		gameStats.HumansOnHomeTeam = HomeTeamManager.HumansOnTeam;
		gameStats.HumansOnAwayTeam = 0;
		gameStats.GameVsHuman = false;
		gameStats.HumanPlayersInGame = gameStats.HumansOnHomeTeam;
	}
	
	public override void endGameStats()
	{
		gameStats.HomeTeamWinner = homeTeamWinConditionMet();
		// Only a win on the highest level reached so far unlocks more; for example, winning level
		// 2 with the max at 4 leaves the max at 4, and MaxChallengeModeUnlocked is not assigned
		// here.
		if(gameStats.HomeTeamWinner && 
		   GameGlobal.CurrentChallengeLevel == GameGlobal.MaxChallengeLevelUnlocked) {
			GameGlobal.IncrementChallengeLevel();
			gameStats.MaxChallengeModeUnlocked = GameGlobal.MaxChallengeLevelUnlocked;
		}
		// WonVsCpu simply mirrors the home win, since the away side here is counted as having no
		// humans.
		gameStats.WonVsCpu = gameStats.HomeTeamWinner;
		gameStats.GameTime = 0;
		GameGlobal.LogEndGameStats(gameStats);
	}

	/// <summary>
	/// Works in place on globals: it reads CurrentChallengeLevel and rewrites MaxPlayers,
	/// ActiveGame and the AI entries in AssignedControllers; a level outside 0 to 10 matches no
	/// case and leaves only the defaults.
	/// </summary>
	public static void SetActiveChallenge()
	{
		// index counts team 1 AI controllers in the levels that give the first opponent a
		// different player type from the rest.
		int index = 0;

		// set intro defaults
		GameGlobal.MaxPlayers = 3;

		// Each call resets scores, point values, minimum players, arena, floor, CPU, goalies and
		// quarter time, so one level's overrides of these do not carry into the next; each case
		// then changes only what differs.
		GameGlobal.ActiveGame.HomeTeamScore = 0;

		GameGlobal.ActiveGame.NumberOfHalftimes = 0;
		GameGlobal.ActiveGame.SuddenDeathOvertime = false;

		GameGlobal.ActiveGame.SetMinPlayers (GameSave.MinPlayersInGame.Four);
		GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Medium);
		GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Blacktop;

		GameGlobal.ActiveGame.PointsPerNet = 4;
		GameGlobal.ActiveGame.PointsPerHoop = 3;
		GameGlobal.ActiveGame.PointsPerDunk = 3;
		GameGlobal.ActiveGame.PointsPerFieldGoal = 2;

		GameGlobal.ActiveGame.CpuLevel = 0;
		GameGlobal.ActiveGame.GoalieLevel = 0;
		GameGlobal.ActiveGame.Goalies = false;
		GameGlobal.ActiveGame.AwayTeamScore = 0;
		GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Thirty);

		// A new dictionary is built on each call with Ball.Types values 0 through 6 set to false,
		// so only the balls a case switches on end up true.
		GameGlobal.ActiveGame.BallActive = new Dictionary<Ball.Types, bool> ();
		for (int i=0; i<7; i++) {
			GameGlobal.ActiveGame.BallActive.Add ((Ball.Types)i, false);
		}
		// Clear must come before the adds because Dictionary.Add throws on a key that is already
		// present; RandomEvent.Types values 0 through 12 start at frequency 0.
		GameGlobal.ActiveGame.RandomEventFrequencies.Clear ();
		for (int i=0; i<13; i++) {
			GameGlobal.ActiveGame.RandomEventFrequencies.Add ((RandomEvent.Types)i, 0);
		}

		// individual challenge settings
		switch (GameGlobal.CurrentChallengeLevel) {
		// Every case follows one pattern: set the arena, turn on its balls, set CPU and goalie
		// strength and the away head start, give team 1 AI controllers their player types, and
		// replace UnlockedPlayers with that level's list.
		case 0:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Small);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Blacktop;

			GameGlobal.ActiveGame.BallActive [Ball.Types.Soccer] = true;

			GameGlobal.ActiveGame.CpuLevel = 0;
			GameGlobal.ActiveGame.GoalieLevel = 0;
			GameGlobal.ActiveGame.Goalies = false;
			GameGlobal.ActiveGame.AwayTeamScore = 0;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Thirty);
			
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				// Only AI controllers on team 1 are changed; human controllers and AI on other
				// teams keep their player types.
				if (conInfo.IsAi && conInfo.PlayerTeam == 1) {
					conInfo.PlayerType = Player.PlayerTypes.Basketman;
				}
			}

			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Soccerman,
				Player.PlayerTypes.Hockeyman,
				Player.PlayerTypes.Eggman
			};
			break;
			
		case 1:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Small);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Turf;
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Foot] = true;

			GameGlobal.ActiveGame.CpuLevel = 0;
			GameGlobal.ActiveGame.GoalieLevel = 0;
			GameGlobal.ActiveGame.Goalies = true;
			// The away team starts on 2, so if it scores nothing more, the home team needs at
			// least 3 points to win (3 > 2).
			GameGlobal.ActiveGame.AwayTeamScore = 2;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Sixty);
			
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if (conInfo.IsAi && conInfo.PlayerTeam == 1) {
					conInfo.PlayerType = Player.PlayerTypes.Soccerman;
				}
			}

			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Rollergirl,
				Player.PlayerTypes.Batsman
			};
			break;

		case 2:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Medium);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Ice;
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Bowling] = true;

			GameGlobal.ActiveGame.CpuLevel = 1;
			GameGlobal.ActiveGame.GoalieLevel = 1;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 3;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Ninety);
			
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if (conInfo.IsAi && conInfo.PlayerTeam == 1) {
					conInfo.PlayerType = Player.PlayerTypes.Hockeyman;
				}
			}

			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Soccerman,
				Player.PlayerTypes.Basketman
			};
			break;

		case 3:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Small);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Court;
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Hockey] = true;

			GameGlobal.ActiveGame.CpuLevel = 1;
			GameGlobal.ActiveGame.GoalieLevel = 1;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 4;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Sixty);

			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if (conInfo.IsAi && conInfo.PlayerTeam == 1) {
					conInfo.PlayerType = Player.PlayerTypes.Rollergirl;
				}
			}

			// Streaker gets frequency 3 on this level only; every other event stays at the 0 set
			// above.
			GameGlobal.ActiveGame.RandomEventFrequencies [RandomEvent.Types.Streaker] = 3;
			
			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Soccerman,
				Player.PlayerTypes.Hockeyman,
				Player.PlayerTypes.Eggman,
				Player.PlayerTypes.Rollergirl,
				Player.PlayerTypes.Basketman,
				Player.PlayerTypes.Batsman
			};
			break;

		case 4:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Large);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Turf;

			GameGlobal.ActiveGame.BallActive [Ball.Types.Base] = true;

			GameGlobal.ActiveGame.CpuLevel = 1;
			GameGlobal.ActiveGame.GoalieLevel = 2;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 0;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.TwoMinutes);
			
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if (conInfo.IsAi && conInfo.PlayerTeam == 1) {
					conInfo.PlayerType = Player.PlayerTypes.Eggman;
				}
			}

			GameGlobal.ActiveGame.RandomEventFrequencies [RandomEvent.Types.MarchingBand] = 3;
			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Soccerman
			};
			break;

		case 5:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Small);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Ice;
			// Minimum players is raised to Six here and in case 6; the reset at the top of each
			// call sets it back to Four for the other levels.
			GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersInGame.Six);
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Tennis] = true;

			GameGlobal.ActiveGame.CpuLevel = 2;
			GameGlobal.ActiveGame.GoalieLevel = 2;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 5;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Ninety);
			
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if (conInfo.IsAi && conInfo.PlayerTeam == 1) {
					conInfo.PlayerType = Player.PlayerTypes.Basketman;
				}
			}

			GameGlobal.ActiveGame.RandomEventFrequencies [RandomEvent.Types.Hamboney] = 3;

			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Hockeyman,
				Player.PlayerTypes.Rollergirl,
				Player.PlayerTypes.Batsman
			};
			break;

		case 6:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Large);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Blacktop;
			GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersInGame.Six);

			GameGlobal.ActiveGame.BallActive [Ball.Types.Basket] = true;

			GameGlobal.ActiveGame.CpuLevel = 3;
			GameGlobal.ActiveGame.GoalieLevel = 2;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 0;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.ThreeMinutes);

			index = 0;
			// Team 1 AI controllers are numbered in the order AssignedControllers.Values yields
			// them: the first becomes Batsman, the second and third Hockeyman, and a fourth or
			// later keeps the type it already had.
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if(conInfo.IsAi && conInfo.PlayerTeam == 1) {
					switch(index) {
					case 0:
						conInfo.PlayerType = Player.PlayerTypes.Batsman;
						break;
					case 1:
					case 2:
						conInfo.PlayerType = Player.PlayerTypes.Hockeyman;
						break;
					}
					index++;
				}
			}
			
			GameGlobal.ActiveGame.RandomEventFrequencies [RandomEvent.Types.BananaPeel] = 3;
			GameGlobal.ActiveGame.RandomEventFrequencies [RandomEvent.Types.Streaker] = 3;

			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Rollergirl,
				Player.PlayerTypes.Basketman
			};
			break;

		case 7:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Medium);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Turf;
			GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersInGame.Four);
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Foot] = true;
			GameGlobal.ActiveGame.BallActive [Ball.Types.Bowling] = true;
			GameGlobal.ActiveGame.BallActive [Ball.Types.Hockey] = true;

			GameGlobal.ActiveGame.CpuLevel = 3;
			GameGlobal.ActiveGame.GoalieLevel = 2;
			GameGlobal.ActiveGame.Goalies = false;
			GameGlobal.ActiveGame.AwayTeamScore = 0;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Sixty);
			
			// Point values are changed from the defaults (net 4, hoop 3, dunk 3, field goal 2) to
			// net 2, field goal 3, hoop 4, dunk 2 for this level only.
			GameGlobal.ActiveGame.PointsPerNet = 2;
			GameGlobal.ActiveGame.PointsPerFieldGoal = 3;
			GameGlobal.ActiveGame.PointsPerHoop = 4;
			GameGlobal.ActiveGame.PointsPerDunk = 2;
			
			index = 0;
			// Same numbering as case 6: the first team 1 AI becomes Eggman, the second and third
			// Soccerman.
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if(conInfo.IsAi && conInfo.PlayerTeam == 1) {
					switch(index) {
					case 0:
						conInfo.PlayerType = Player.PlayerTypes.Eggman;
						break;
					case 1:
					case 2:
						conInfo.PlayerType = Player.PlayerTypes.Soccerman;
						break;
					}
					index++;
				}
			}
			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Hockeyman,
				Player.PlayerTypes.Rollergirl
			};
			break;
			
		case 8:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Small);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Court;
			GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersInGame.Four);
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Base] = true;
			GameGlobal.ActiveGame.BallActive [Ball.Types.Basket] = true;
			GameGlobal.ActiveGame.BallActive [Ball.Types.Tennis] = true;
			
			GameGlobal.ActiveGame.CpuLevel = 3;
			GameGlobal.ActiveGame.GoalieLevel = 3;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 0;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Sixty);
			
			index = 0;
			// The first team 1 AI becomes Basketman, the second and third Rollergirl, and any
			// later ones keep their previous type.
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if(conInfo.IsAi && conInfo.PlayerTeam == 1) {
					switch(index) {
					case 0:
						conInfo.PlayerType = Player.PlayerTypes.Basketman;
						break;
					case 1:
					case 2:
						conInfo.PlayerType = Player.PlayerTypes.Rollergirl;
						break;
					}
					index++;
				}
			}
			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Eggman
			};
			break;
			
		case 9:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Medium);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Blacktop;
			GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersInGame.Four);
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Soccer] = true;

			GameGlobal.ActiveGame.CpuLevel = 3;
			GameGlobal.ActiveGame.GoalieLevel = 3;
			GameGlobal.ActiveGame.Goalies = true;
			GameGlobal.ActiveGame.AwayTeamScore = 4;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.Ninety);
			
			index = 0;
			// The first team 1 AI becomes Soccerman and the second and third Hockeyman.
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if(conInfo.IsAi && conInfo.PlayerTeam == 1) {
					switch(index) {
					case 0:
						conInfo.PlayerType = Player.PlayerTypes.Soccerman;
						break;
					case 1:
					case 2:
						conInfo.PlayerType = Player.PlayerTypes.Hockeyman;
						break;
					}
					index++;
				}
			}

			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Rollergirl
			};
			break;
			
		case 10:
			GameGlobal.ActiveGame.SetArenaWidth (GameSave.ArenaWidths.Large);
			GameGlobal.ActiveGame.FloorType = ArenaScript.FloorTypes.Turf;
			GameGlobal.ActiveGame.SetMinPlayers(GameSave.MinPlayersInGame.Four);
			
			GameGlobal.ActiveGame.BallActive [Ball.Types.Foot] = true;

			GameGlobal.ActiveGame.CpuLevel = 3;
			GameGlobal.ActiveGame.GoalieLevel = 3;
			GameGlobal.ActiveGame.Goalies = false;
			GameGlobal.ActiveGame.AwayTeamScore = 0;
			GameGlobal.ActiveGame.SetQuarterTime (GameSave.QuarterTime.FourMinutes);
			
			// The highest scoring values of any level: field goal 4, hoop 5, net 2, dunk 3.
			GameGlobal.ActiveGame.PointsPerNet = 2;
			GameGlobal.ActiveGame.PointsPerFieldGoal = 4;
			GameGlobal.ActiveGame.PointsPerHoop = 5;
			GameGlobal.ActiveGame.PointsPerDunk = 3;
			
			index = 0;
			foreach (GameGlobal.ControllerInfo conInfo in GameGlobal.AssignedControllers.Values) {
				if(conInfo.IsAi && conInfo.PlayerTeam == 1) {
					// Every team 1 AI opponent becomes Eggman, whatever its position.
					conInfo.PlayerType = Player.PlayerTypes.Eggman;
					index++;
				}
			}
			GameGlobal.ActiveGame.UnlockedPlayers = new List<Player.PlayerTypes>{
				Player.PlayerTypes.Batsman
			};
			break;
		}
	}
}
