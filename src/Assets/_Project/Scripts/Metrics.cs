/*
 * Collects per-ball and per-player records in two static lists that outlive any one scene until
 * ClearAll empties them. The lists hold references to the metric objects, so changes made after
 * adding show up when LogToDisk runs. LogToDisk writes every ball line before any player line,
 * each as a type word followed by space-separated Key=Value pairs, and hands the whole text to
 * StringToDisk.Write.
 */
using System.Collections.Generic;
using System.Text;

// play statistics of one match: every ball and player adds its metric when it is created, fills it in during play,
// and the match writes them all to metrics.txt when it ends
public static class Metrics
{
    private const string FILE_NAME = "metrics.txt";

    public class BallMetric
    {
        public Ball.Types Type;
        public float StartTime;
        public float EndTime;
        public float TimeHeld;
        public float TimeLoose;
        public int Points;
        public int Dunks;
        public int Shots;
    }

    public class PlayerMetric
    {
        public string PlayerName;
        public bool IsHomeTeam;
        public int ShotsTaken;
        public int ShotsScored;
        public int PointsScored;
        public int ScoresNet;
        public int ScoresField;
        public int ScoresHoop;
        public int BallsStolen;
        public int BallsStolenFromMe;
        public int Errors;
        public int Hittings;
        public int TimesStunned;
        public int TimesKOed;
        public int DunksAttempted;
        public int DunksSlammed;
        public float PlayTime;
        public float AiTime;
        public float BallCarryTime;
    }

    /// <summary>
    /// Adding order is the order of lines in the file.
    /// </summary>
    private static List<BallMetric> ballMetrics = new List<BallMetric>();
    private static List<PlayerMetric> playerMetrics = new List<PlayerMetric>();

    public static void AddBallMetric(BallMetric m)
    {
        ballMetrics.Add(m);
    }

    public static void AddPlayerMetric(PlayerMetric m)
    {
        playerMetrics.Add(m);
    }

    /// <summary>
    /// Without this between matches, LogToDisk writes the earlier match's entries again.
    /// </summary>
    public static void ClearAll()
    {
        ballMetrics.Clear();
        playerMetrics.Clear();
    }

    public static void LogToDisk()
    {
        StringBuilder text = new StringBuilder();
        foreach (BallMetric b in ballMetrics)
        {
            // Fields follow declaration order; for example, a ball never shot ends "Dunks=0
            // Shots=0".
            text.AppendLine(string.Format("ball Type={0} StartTime={1} EndTime={2} TimeHeld={3} TimeLoose={4} Points={5} Dunks={6} Shots={7}",
                b.Type, b.StartTime, b.EndTime, b.TimeHeld, b.TimeLoose, b.Points, b.Dunks, b.Shots));
        }
        foreach (PlayerMetric p in playerMetrics)
        {
            // Placeholders 0 to 18 match the 19 PlayerMetric fields in declaration order, so a new
            // field needs both a new Key={n} pair and a new argument.
            text.AppendLine(string.Format("player PlayerName={0} IsHomeTeam={1} ShotsTaken={2} ShotsScored={3} PointsScored={4} ScoresNet={5} ScoresField={6} ScoresHoop={7} " +
                "BallsStolen={8} BallsStolenFromMe={9} Errors={10} Hittings={11} TimesStunned={12} TimesKOed={13} DunksAttempted={14} DunksSlammed={15} " +
                "PlayTime={16} AiTime={17} BallCarryTime={18}",
                p.PlayerName, p.IsHomeTeam, p.ShotsTaken, p.ShotsScored, p.PointsScored, p.ScoresNet, p.ScoresField, p.ScoresHoop,
                p.BallsStolen, p.BallsStolenFromMe, p.Errors, p.Hittings, p.TimesStunned, p.TimesKOed, p.DunksAttempted, p.DunksSlammed,
                p.PlayTime, p.AiTime, p.BallCarryTime));
        }
        // The text passed here holds one line per ball, then one per player.
        StringToDisk.Write(FILE_NAME, text.ToString());
    }
}
