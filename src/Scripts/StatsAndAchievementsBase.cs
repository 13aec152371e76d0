/*
 * Abstract base for platform achievement reporting. The static entry finds the scene object named
 * StatsAndAchievements, attaches an AndroidAchievements component and calls InitByPlatform.
 * Subclasses then receive mid-game and end-game GameStats. Login state is one static flag, and
 * Awake keeps the object across scene loads.
 */
using UnityEngine;

public abstract class StatsAndAchievementsBase : MonoBehaviour {

	public enum Achievement
	{
		WIN_GAME_VS_CPU,
		HAT_TRICK_X3,
		CHALLENGE_MODE_POINTS_SINGLE,
		AT_THE_BUZZER,
		SUDDEN_DEATH,
		CHALLENGE_10,
		DO_THE_WAVE,
		OFF_THE_POST,
		FREE_FOR_ALL,

		/// <summary>
		/// Sentinel used as the achievement count; new achievements must go above it.
		/// </summary>
		END_OF_LIST,
	}

	public static bool IsLoggedIn { get; protected set; }

	public static StatsAndAchievementsBase GetStatsAndAchievementsScriptByPlatform()
	{
		GameObject go = GameObject.Find("StatsAndAchievements");
		if (go != null)
		{
			// Each call adds another component to the same object.
			return go.AddComponent<AndroidAchievements>();
		}

		Debug.LogError("StatsAndAchievements game object missing");
		return null;
	}

	public static void InitStatsAndAchievementsScriptByPlatform()
	{
		StatsAndAchievementsBase statsAndAchievements = GetStatsAndAchievementsScriptByPlatform();

		if (statsAndAchievements == null)
			return;

		statsAndAchievements.InitByPlatform();

	}

	public abstract void InitByPlatform();

	public abstract void LogEndGameStats(GameStats gameStats);

	public abstract void LogMidGameStats(GameStats gameStats);

	private void Awake()
	{
		//When loading into results view, this object will be destroyed if a new scene is loaded back into game
		DontDestroyOnLoad(gameObject);
	}

	public virtual void Start()
	{

	}

	public abstract void ResetAllAchievements();

	internal static string GetPlatformStatus()
	{
		// Produces " - Signed In" or " - Not Signed In".
		return " - " + ( StatsAndAchievementsBase.IsLoggedIn ? "Signed In" : "Not Signed In");
	}
}
