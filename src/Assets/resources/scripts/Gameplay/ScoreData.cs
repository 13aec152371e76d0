// one entry of the match's score record: who scored, how much, and whether it was into the right goal
public class ScoreData
{
	public int characterId;
	public int points;
	public bool correctGoal;
}
