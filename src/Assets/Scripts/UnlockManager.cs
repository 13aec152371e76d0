using UnityEngine;

// which of the locked colour sets the player has unlocked, kept in PlayerPrefs as "Unlock - Color1" = 1 etc.
public static class UnlockManager
{
	public enum UnlockValues
	{
		Color1,
		Color2,
		Color3
	}

	// unlocks the colour set groups whose flag is set (TeamManager.InitColorSets runs first)
	public static void LoadUnlocks()
	{
		foreach (TeamManager.ColorSetGroup group in TeamManager.ColorSets.Values)
		{
			if (group.Locked && PlayerPrefs.GetInt("Unlock - " + group.UnlockFlag) == 1)
			{
				group.Locked = false;
			}
		}
		TeamManager.NewColorUnlock();
	}
}
