/*
 * Drives the arena scoreboard, with two-digit team scores, a six-digit clock and quarter markers.
 * Init finds the digit renderers under the sign, parents the sign to the camera and sets up the
 * quarter indicators from the active game. SetSignScores raises only the target scores. Update
 * then counts the displayed scores up one point per team at a time, after a one-second delay,
 * playing a tally sound for each point. SetTimeLeft redraws the clock directly.
 */
using UnityEngine;

public class SignScript : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds before tallying starts; SetSignScores resets it to 1 on every call.
    /// </summary>
    private float tickDelayTimer;

    public int homeScore;
    /// <summary>
    /// Target score; Update steps homeScore up toward it.
    /// </summary>
    public int nextHomeScore;

    public int awayScore;
    public int nextAwayScore;

    private SpriteRenderer homeDigit1;
    private SpriteRenderer homeDigit2;

    private SpriteRenderer awayDigit1;
    private SpriteRenderer awayDigit2;

    private SpriteRenderer timeDigit1;
    private SpriteRenderer timeDigit2;
    private SpriteRenderer timeDigit3;
    private SpriteRenderer timeDigit4;
    private SpriteRenderer timeDigit5;
    private SpriteRenderer timeDigit6;

    SpriteRenderer quarter1, quarter2, quarter3, quarter4;

    /// <summary>
    /// Starts at -1, so the very first tally waits 1.6 seconds after the delay. Later ticks reset
    /// it to 0 and wait 0.6 seconds.
    /// </summary>
    private float scoreTimer = -1;

    /// <summary>
    /// True while either displayed score is still behind its target.
    /// </summary>
    public bool UpdatingScores
    {
        get
        {
            return nextHomeScore > homeScore || nextAwayScore > awayScore;
        }
    }

    /// <summary>
    /// Splits each score into tens and units, for example 37 gives "score-font_3" and
    /// "score-font_7".
    /// </summary>
    private void updateScores()
    {
        homeDigit1.sprite = GameResources.GetSprite("score-font_" + (homeScore / 10));
        homeDigit2.sprite = GameResources.GetSprite("score-font_" + (homeScore % 10));
        awayDigit1.sprite = GameResources.GetSprite("score-font_" + (awayScore / 10));
        awayDigit2.sprite = GameResources.GetSprite("score-font_" + (awayScore % 10));
    }

    /// <summary>
    /// Both the displayed and target scores start at the given values, so no tally animation plays
    /// for the starting score.
    /// </summary>
    public void Init(Vector3 position, float scale, Transform cameraTransform, Color homeColor, Color awayColor, int homeTeamScore, int awayTeamScore)
    {
        transform.position = position;
        transform.localScale = new Vector3(scale, scale, scale);
        transform.parent = cameraTransform;

        homeDigit1 = transform.Find("Home/Home Score 1").GetComponent<SpriteRenderer>();
        homeDigit2 = transform.Find("Home/Home Score 2").GetComponent<SpriteRenderer>();

        awayDigit1 = transform.Find("Away/Away Score 1").GetComponent<SpriteRenderer>();
        awayDigit2 = transform.Find("Away/Away Score 2").GetComponent<SpriteRenderer>();

        transform.Find("Home/Home Text").GetComponent<SpriteRenderer>().color = homeColor;
        transform.Find("Away/Away Text").GetComponent<SpriteRenderer>().color = awayColor;

        timeDigit1 = transform.Find("Time/Digit 1").GetComponent<SpriteRenderer>();
        timeDigit2 = transform.Find("Time/Digit 2").GetComponent<SpriteRenderer>();
        timeDigit3 = transform.Find("Time/Digit 3").GetComponent<SpriteRenderer>();
        timeDigit4 = transform.Find("Time/Digit 4").GetComponent<SpriteRenderer>();
        timeDigit5 = transform.Find("Time/Digit 5").GetComponent<SpriteRenderer>();
        timeDigit6 = transform.Find("Time/Digit 6").GetComponent<SpriteRenderer>();

        homeDigit1.sprite = GameResources.GetSprite("score-font_0");
        homeDigit2.sprite = GameResources.GetSprite("score-font_0");

        awayDigit1.sprite = GameResources.GetSprite("score-font_0");
        awayDigit2.sprite = GameResources.GetSprite("score-font_0");

        homeScore = homeTeamScore;
        awayScore = awayTeamScore;
        nextHomeScore = homeTeamScore;
        nextAwayScore = awayTeamScore;
        updateScores();

        quarter1 = transform.Find("Quarters/Q1").GetComponent<SpriteRenderer>();
        quarter2 = transform.Find("Quarters/Q2").GetComponent<SpriteRenderer>();
        quarter3 = transform.Find("Quarters/Q3").GetComponent<SpriteRenderer>();
        quarter4 = transform.Find("Quarters/Q4").GetComponent<SpriteRenderer>();

        // Shows NumberOfHalftimes + 1 quarter markers, for example 1 shows Q1 and Q2. Other values
        // leave the markers' enabled states as they are.
        switch (GameGlobal.ActiveGame.NumberOfHalftimes)
        {
            case 0:
                quarter1.enabled = true;
                quarter2.enabled = false;
                quarter3.enabled = false;
                quarter4.enabled = false;
                break;

            case 1:
                quarter1.enabled = true;
                quarter2.enabled = true;
                quarter3.enabled = false;
                quarter4.enabled = false;
                break;

            case 2:
                quarter1.enabled = true;
                quarter2.enabled = true;
                quarter3.enabled = true;
                quarter4.enabled = false;
                break;

            case 3:
                quarter1.enabled = true;
                quarter2.enabled = true;
                quarter3.enabled = true;
                quarter4.enabled = true;
                break;
        }

        // Fills the marker for the current zero-based quarter, but only when that marker is one of
        // those shown.
        if (GameGlobal.ActiveGame.QuarterNumber <= GameGlobal.ActiveGame.NumberOfHalftimes)
        {
            switch (GameGlobal.ActiveGame.QuarterNumber)
            {
                case 0:
                    quarter1.sprite = GameResources.GetSprite("quarter-filled");
                    break;

                case 1:
                    quarter2.sprite = GameResources.GetSprite("quarter-filled");
                    break;

                case 2:
                    quarter3.sprite = GameResources.GetSprite("quarter-filled");
                    break;

                case 3:
                    quarter4.sprite = GameResources.GetSprite("quarter-filled");
                    break;
            }
        }
    }

    /// <summary>
    /// Adds points to the chosen team's target and leaves the other team's target unchanged.
    /// Repeated calls accumulate, and each call restarts the one-second delay.
    /// </summary>
    public void SetSignScores(bool homeTeamScore, int points)
    {
        // determine score to show
        nextHomeScore = homeTeamScore ? nextHomeScore + points : nextHomeScore;
        nextAwayScore = !homeTeamScore ? nextAwayScore + points : nextAwayScore;

        tickDelayTimer = 1;
    }

    /// <summary>
    /// Negative input is clamped to 0. For example, timeLeft 125 with 47 gives 02:05 47, and
    /// timeLeft -5 gives -5/60 = 0 minutes and max(0, -5) = 0 seconds.
    /// </summary>
    public void SetTimeLeft(int timeLeft, int milliseconds)
    {
        var minutes = Mathf.Max(0, timeLeft / 60);
        var seconds = Mathf.Max(0, timeLeft % 60);
        milliseconds = Mathf.Max(0, milliseconds);

        timeDigit1.sprite = GameResources.GetSprite("time-font_" + (minutes / 10));
        timeDigit2.sprite = GameResources.GetSprite("time-font_" + (minutes % 10));
        timeDigit3.sprite = GameResources.GetSprite("time-font_" + (seconds / 10));
        timeDigit4.sprite = GameResources.GetSprite("time-font_" + (seconds % 10));
        timeDigit5.sprite = GameResources.GetSprite("time-font_" + (milliseconds / 10));
        timeDigit6.sprite = GameResources.GetSprite("time-font_" + (milliseconds % 10));
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Runs only while a target is ahead of its displayed score; the delay counts down first
        // and blocks the tally.
        if (nextHomeScore > homeScore || nextAwayScore > awayScore)
        {
            if (tickDelayTimer > 0)
            {
                tickDelayTimer -= Time.deltaTime;
                return;
            }

            scoreTimer += Time.deltaTime;
            if (scoreTimer > 0.6f)
            {
                // Both teams may gain a point in the same tick, and each gain plays its own tally
                // sound.
                if (nextHomeScore > homeScore)
                {
                    homeScore++;
                    GameGlobal.SceneScript.PlayArenaSound(ArenaAudioScript.Sounds.pointTally, 0, -1);
                }

                if (nextAwayScore > awayScore)
                {
                    awayScore++;
                    GameGlobal.SceneScript.PlayArenaSound(ArenaAudioScript.Sounds.pointTally, 0, -1);
                }

                updateScores();
                scoreTimer = 0;
            }
        }
    }
}
