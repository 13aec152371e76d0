public static class Team
{
	// the ends of GameSave.CpuLevel (0..3, set in the game options)
	public static class CpuLevels
	{
		public const int Rookie = 0;
		public const int Pro = 3;
	}
}
