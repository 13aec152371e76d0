/*
 * Holds one match's figures for the achievement code: mode, outcome flags, per-team human counts,
 * scores and the hat-trick counter. All are public fields with defaults.
 */
using System.Collections.Generic;

public class GameStats
{
	public GameStats()
	{
	}

	public GameGlobal.GameModes GameMode = GameGlobal.GameModes.Undefined;
	public List<Player.PlayerTypes> PlayerTypes = new List<Player.PlayerTypes>();

	public bool Quit = false;
	
	public bool HomeTeamWinner = true;

	public bool SuddenDeathReached = false;

	/// <summary>
	/// Example: 1 human at home and 0 away makes this true and MatchStartedVsHuman false; 0 on both
	/// teams still counts as vs CPU.
	/// </summary>
	public bool MatchStartedVsCpu { get { return HumansOnHomeTeam == 0 || HumansOnAwayTeam == 0; } }
	public bool MatchStartedVsHuman { get { return HumansOnHomeTeam > 0 && HumansOnAwayTeam > 0; } }

	public float GameTime = 0f;

	public int MaxChallengeModeUnlocked = 0;

	public bool DidTheWave = false;
	public bool OffThePost = false;

	public bool FreeForAllVs6 = false;

	public bool HumanGoalAtTheBuzzerFTW = false;
	public bool WonVsCpu = false;

	public bool GameVsHuman = false;
	public int HumanPlayersInGame = 0;
	public int HumansOnHomeTeam = 0;
	public int HumansOnAwayTeam = 0;

	public int PointsScoredHomeTeam = 0;
	public int PointsScoredAwayTeam = 0;

	public int MaxHatTricksByHumanVsCpu = 0;
}
