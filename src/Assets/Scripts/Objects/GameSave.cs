/*
 * Holds one match's settings and running state: team colors, scores, quarter number, scoring
 * values, ball toggles and random-event frequencies. Arena width, quarter time and minimum players
 * are stored as indexes into the static lists; getters map an index back to its enum value, and
 * setters search the list for a value. EndQuarter advances QuarterNumber, appends a QuarterSummary
 * and snapshots each character's MVP data, which GetQuarterPoints and GetMvp read later. The
 * constructor builds TeamManager's color sets if they are empty.
 */
using System;
using System.Collections.Generic;

public class GameSave
{
	public const int MAX_HALFTIMES = 3;

	public enum ArenaWidths
	{
		Practice4x3 = 37,
		Practice = 45,
		Small = 78,
		Medium = 88,
        Large = 100,
	}

	public enum MinPlayersInGame
	{
		Two = 2,
		Four = 4,
		Six = 6,
	}

	/// <summary>
	/// Values are seconds; GetQuarterTime returns them as an int.
	/// </summary>
	public enum QuarterTime
	{
		Thirty = 30,
		Sixty = 60,
		Ninety = 90,
		TwoMinutes = 120,
		ThreeMinutes = 180,
		FourMinutes = 240,
	}

    public List<Player.PlayerTypes> UnlockedPlayers;

	private List<QuarterSummary> quarterSummaries = new List<QuarterSummary>();
	private List<PlayerData> playerDatas = new List<PlayerData>();
	public int GoalieLevel;
	public bool AlwaysControlBallCarrier;

	public TeamManager.ColorSet HomeColorSet;
	public TeamManager.ColorSet AwayColorSet;
	public int QuarterNumber;
	public int HomeTeamScore;
	public int AwayTeamScore;
	public CityNameSportsTeam HomeTeamName;
	public CityNameSportsTeam AwayTeamName;
	public int MaxPoints;
	public int MaxPlayers = 6;
	/// <summary>
	/// Index 1 into MinPlayersList, so the default minimum is Four.
	/// </summary>
	private int minPlayersIndex = 1;
	public ArenaScript.FloorTypes FloorType = ArenaScript.FloorTypes.Random;
	/// <summary>
	/// Index 1 into ArenaWidthsList, so the default width is Medium.
	/// </summary>
	public int ArenaWidthIndex = 1;

	public int PointsPerNet = 4;
	public int PointsPerFieldGoal = 2;
	public int PointsPerHoop = 3;
	public int PointsPerDunk = 3;

	/// <summary>
	/// Index 2 into QuarterTimeList, so the default is Ninety, which is 90 seconds.
	/// </summary>
	public int QuarterTimeIndex = 2;
	public int NumberOfHalftimes = 2;

	public Dictionary<Ball.Types, bool> BallActive = new Dictionary<Ball.Types, bool>();

	public bool AutoBalanceTeams = true;
	public bool Goalies = true;
	public int CpuLevel = 1;

	public bool SuddenDeathOvertime = true;

	public Dictionary<RandomEvent.Types, int> RandomEventFrequencies = new Dictionary<RandomEvent.Types, int>();

	public static List<ArenaWidths> ArenaWidthsList = new List<ArenaWidths>
	{
		ArenaWidths.Small,
		ArenaWidths.Medium,
		ArenaWidths.Large,
	};

	public static List<QuarterTime> QuarterTimeList = new List<QuarterTime>
	{
		QuarterTime.Thirty,
		QuarterTime.Sixty,
		QuarterTime.Ninety,
		QuarterTime.TwoMinutes,
		QuarterTime.ThreeMinutes,
		QuarterTime.FourMinutes,
	};

	public static List<MinPlayersInGame> MinPlayersList = new List<MinPlayersInGame>
	{
		MinPlayersInGame.Two,
		MinPlayersInGame.Four,
		MinPlayersInGame.Six,
	};

	public MinPlayersInGame MinPlayers
	{
		get{ return MinPlayersList[minPlayersIndex]; }
	}

	public int MinPlayersIndex
	{
		get{ return minPlayersIndex; }
	}

	public GameSave()
	{
		if (TeamManager.ColorSets.Count == 0)
		{
			TeamManager.InitColorSets();
		}
		// The home team takes the Home half of the primary basic set, and the away team takes the
		// Away half of the secondary basic set.
		HomeColorSet = TeamManager.ColorSets[GameResources.LanguageKeys.ColorSet_PrimaryBasic].Home;
		AwayColorSet = TeamManager.ColorSets[GameResources.LanguageKeys.ColorSet_SecondaryBasic].Away;

		// Adds a true entry for every integer from 0 to END-1, cast to Ball.Types; END itself gets
		// no entry.
		for (int i=0; i<(int)Ball.Types.END; i++)
		{
			BallActive.Add((Ball.Types)i, true);
		}
	}

	public TeamManager.ColorSet GetColorSet(bool isHomeTeam)
	{
		return isHomeTeam ? HomeColorSet : AwayColorSet;
	}

	/// <summary>
	/// For the away team, primary and secondary are swapped: asking for primary returns
	/// AwayColorSet.SecondaryIcon.
	/// </summary>
	public UnityEngine.Color GetColorFlippedForAway(bool primary, bool isHomeTeam)
	{
		if (primary)
		{
			return isHomeTeam ? HomeColorSet.PrimaryIcon : AwayColorSet.SecondaryIcon;
		}
		return isHomeTeam ? HomeColorSet.SecondaryIcon : AwayColorSet.PrimaryIcon;
	}

	/// <summary>
	/// Cycles Small, Medium, Large, then back to Small; the index wraps to 0 past the end of the
	/// list.
	/// </summary>
	public ArenaWidths NextArenaWidth()
	{
		ArenaWidthIndex++;
		if (ArenaWidthIndex >= ArenaWidthsList.Count)
		{
			ArenaWidthIndex = 0;
		}
		return ArenaWidthsList[ArenaWidthIndex];
	}
	/// <summary>
	/// A width that is not in ArenaWidthsList, such as either practice width, leaves
	/// ArenaWidthIndex unchanged.
	/// </summary>
	public void SetArenaWidth(ArenaWidths width)
	{
		for (int i=0; i<ArenaWidthsList.Count; i++)
		{
			if (width == ArenaWidthsList[i])
			{
				ArenaWidthIndex = i;
				break;
			}
		}
	}
	public ArenaWidths GetArenaWidth()
	{
		if (ArenaWidthIndex >= 0 && ArenaWidthIndex < ArenaWidthsList.Count)
		{
			return ArenaWidthsList[ArenaWidthIndex];
		}
		// An out-of-range index logs an error and falls back to Medium.
		UnityEngine.Debug.LogError("arena width index out of range: " + ArenaWidthIndex);
		return ArenaWidths.Medium;
	}

	public void SetQuarterTime(QuarterTime time)
	{
		for (int i=0; i<QuarterTimeList.Count; i++)
		{
			if (time == QuarterTimeList[i])
			{
				QuarterTimeIndex = i;
				break;
			}
		}
	}

	public int GetQuarterTime()
	{
		if (QuarterTimeIndex >= 0 && QuarterTimeIndex < QuarterTimeList.Count)
		{
			return (int)QuarterTimeList[QuarterTimeIndex];
		}
		// An out-of-range index logs an error and gives 0 seconds.
		UnityEngine.Debug.LogError("quarter time index out of range: " + QuarterTimeIndex);
		return 0;
	}

	/// <summary>
	/// A value that is not in the list leaves minPlayersIndex unchanged.
	/// </summary>
	public void SetMinPlayers(MinPlayersInGame minPlayers)
	{
		for (int i=0; i<MinPlayersList.Count; i++)
		{
			if (minPlayers == MinPlayersList[i])
			{
				minPlayersIndex = i;
				break;
			}
		}
	}


/// <summary>
/// Call once per finished period with that period's points. QuarterNumber rises before the summary
/// is appended, so starting from 0, one call leaves QuarterNumber 1 and one summary. playerDatas is
/// rebuilt on each call, so only the latest MVP snapshot is kept.
/// </summary>
public void EndQuarter(int homeTeamPointsScored, int awayTeamPointsScored)
{
    QuarterNumber++;

    quarterSummaries.Add(new QuarterSummary()
    {
        HomeTeamPointsScored = homeTeamPointsScored,
        AwayTeamPointsScored = awayTeamPointsScored
    });

    playerDatas = new List<PlayerData>();

    foreach (Character character in CharacterManager.AllCharacters)
    {
        // The Goalie test comes first. Goalie entries keep PlayerType undefined and PlayerNumber
        // 0, and characters that are neither Goalie nor Player are skipped.
        if (character is Goalie)
        {
            Goalie g = (Goalie)character;

            playerDatas.Add(new PlayerData()
            {
                MvpPoints = character.MvpPoints,
                IsGoalie = true,
                Name = character.name,
                IsHomeTeam = g.IsHomeTeam
            });
        }
        else if (character is Player)
        {
            Player p = character as Player;

            playerDatas.Add(new PlayerData()
            {
                PlayerType = p.Type,
                MvpPoints = p.MvpPoints,
                PlayerNumber = p.PlayerNumber,
                Name = p.name,
                IsHomeTeam = p.IsHomeTeam
            });
        }
    }
}

	/// <summary>
	/// Quarters below 1 give 0, and larger numbers are clamped to the last recorded summary. For
	/// example, with 2 summaries, quarterNumber 5 returns quarter 2's points.
	/// </summary>
	public int GetQuarterPoints(bool isHomeTeam, int quarterNumber)
	{
		if (quarterNumber < 1)
		{
			return 0;
		}

		quarterNumber = UnityEngine.Mathf.Clamp(quarterNumber, 1, quarterSummaries.Count);
		return isHomeTeam ? quarterSummaries[quarterNumber-1].HomeTeamPointsScored : quarterSummaries[quarterNumber-1].AwayTeamPointsScored;
	}

	public ArenaScript.FloorTypes NextFloorType()
	{
		int ft = (int)FloorType;
		ft++;
		// Steps the floor type by its integer value and wraps to 0 after 4.
		if (ft > 4)
		{
			ft = 0;
		}
		FloorType = (ArenaScript.FloorTypes)ft;
		return FloorType;
	}

	public void SetRandomFloorType()
	{
		// The integer Range excludes its upper bound, so this picks a value from 0 to 3.
		FloorType = (ArenaScript.FloorTypes)UnityEngine.Random.Range(0, 4);
	}

	/// <summary>
	/// Undefined or Random is replaced with a concrete random type and stored in FloorType, so the
	/// choice stays for the rest of the game.
	/// </summary>
	public ArenaScript.FloorTypes ValidFloorTypeForGame()
	{
		if (FloorType == ArenaScript.FloorTypes.Undefined || FloorType == ArenaScript.FloorTypes.Random)
		{
			SetRandomFloorType();
		}
		return FloorType;
	}

	/// <summary>
	/// Picks the highest MvpPoints in the latest EndQuarter snapshot and chooses randomly among
	/// ties. If the snapshot is empty or every entry is below 0, it logs a warning and returns a
	/// placeholder goalie with an empty name.
	/// </summary>
	public PlayerData GetMvp()
	{
		List<PlayerData> mvps = new List<PlayerData>();
		float maxPoints = 0;
		foreach (PlayerData pd in playerDatas)
		{
			if (pd.MvpPoints > maxPoints)
			{
				maxPoints = pd.MvpPoints;
			}
		}
		foreach (PlayerData pd in playerDatas)
		{
			if (pd.MvpPoints == maxPoints)
			{
				mvps.Add(pd);
			}
		}
		if (mvps.Count > 0)
		{
			return mvps[UnityEngine.Random.Range(0, mvps.Count)];
		}
		UnityEngine.Debug.LogWarning("mvps not found!");
		return new PlayerData { IsGoalie = true };
	}

    /// <summary>
    /// Stops at the last entry without wrapping, unlike NextArenaWidth.
    /// </summary>
    internal void NextMinPlayersIndex()
    {
		if (minPlayersIndex < MinPlayersList.Count - 1)
		{
			minPlayersIndex++;
		}
    }

    internal void PrevMinPlayersIndex()
    {
		if (minPlayersIndex > 0)
		{
			minPlayersIndex--;
		}
    }
}

public class QuarterSummary
{
	public int HomeTeamPointsScored;
	public int AwayTeamPointsScored;
}

/// <summary>
/// A snapshot of one character taken by EndQuarter. Goalie entries keep the default empty Name only
/// if the character has none, and always keep PlayerType undefined.
/// </summary>
public class PlayerData
{
	public bool IsHomeTeam;
	public bool IsGoalie;
	public float MvpPoints;
	public string Name = string.Empty;
	public int PlayerNumber;
	public Player.PlayerTypes PlayerType = Player.PlayerTypes.undefined;

    public PlayerData()
    {
    }
}
