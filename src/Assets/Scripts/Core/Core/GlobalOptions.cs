/*
 * Holds process-wide settings: language, volume levels and two toggles whose setters have side
 * effects. AutoLogin starts the platform stats script when it changes from off to on. UseXinput
 * does nothing until the Rewired configuration exists; after that, a change is written to Rewired
 * and ReInput is reset.
 */
using UnityEngine;
using Rewired;

public static class GlobalOptions
{
	public enum Languages
	{
		English = 0,
		American,
		British,
		Spanish,
		END,   
	};

	

	public static Languages CurrentLanguage;
	public static float MusicVolumeLevel = .4f;
	public static float SoundVolumeLevel = .2f;

	private static bool autoLogin = true;
	public static bool AutoLogin
	{
		get
		{
			return autoLogin; 
		}
		set
		{
			// Setting this to true while it is already on does not start the stats script again.
			bool wasOff = !AutoLogin;
			autoLogin = value;
			 
			if (autoLogin && wasOff)
			{
				StatsAndAchievementsBase.InitStatsAndAchievementsScriptByPlatform();
			}
		}
	}

	private static bool useXinput = false;
	public static bool UseXinput
	{
		get
		{
			return useXinput;
		}
		set
		{
			if (Rewired.ReInput.configuration == null)
			{
				return;
			}
			else if (useXinput != value)
			{				
				useXinput = value;
				Rewired.ReInput.configuration.useXInput = useXinput;
				Rewired.ReInput.Reset();
			}
		}
	}

}
