using System;
using System.Collections.Generic;
using UnityEngine;

// The game's registry of loaded resources (sprites, prefabs, music, physic materials, all from Resources),
// of the sprite fonts' character maps and of the texts in the current language (the table: GameResourcesTexts.cs).
public static partial class GameResources
{
	// '?': the glyph drawn for a character that a font lacks (the same index in every font sheet)
	public const int DEFAULT_CHARACTER_INDEX = 31;

	// Glyph order of the sheets: sprite "<font>_<i>" draws character i. "font" and "superfont" share one order.
	// Both orders begin with ASCII ' ' to '_', then the Spanish capitals, then each font's symbols
	// (1 empty and 3 full stat pip; 4, 6, 8, 9 and 2448 the credits' symbols, 2448 the copyright sign).
	private const string FONT_GLYPHS = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ÁÉÍÓÚÑÜ¡¿\u0001\u0003\u0004\u0006\u0008\u0009\u0990";
	/// <summary>
	/// Same order as "font" but stopping after the first two symbols, so every character tinyfont
	/// has keeps the same index in both.
	/// </summary>
	private const string TINYFONT_GLYPHS = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ÁÉÍÓÚÑÜ¡¿\u0001\u0003";

	private static Dictionary<char, int> fontCharacterIndexes = characterIndexes(FONT_GLYPHS);
	private static Dictionary<char, int> tinyFontCharacterIndexes = characterIndexes(TINYFONT_GLYPHS);

	private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	private static Dictionary<string, AudioClip> musix = new Dictionary<string, AudioClip>();
	private static Dictionary<string, PhysicMaterial> physicMaterials = new Dictionary<string, PhysicMaterial>();

	private static Dictionary<LanguageKeys, string[]> texts;

	#region Fonts

	public static Dictionary<char, int> FontCharacterIndexes
	{
		get { return fontCharacterIndexes; }
	}

	public static Dictionary<char, int> TinyFontCharacterIndexes
	{
		get { return tinyFontCharacterIndexes; }
	}

	public static Dictionary<char, int> GetFontCharacterIndexes(string fontName)
	{
		return fontName == "tinyfont" ? tinyFontCharacterIndexes : fontCharacterIndexes;
	}

	public static float GetCharSize(string fontName)
	{
		return fontName == "tinyfont" ? 0.05f : 0.08f;
	}

	// SpriteFontText sets its text 2 units under its own place, right for "font";
	// tinyfont's smaller glyphs go up by half the difference in size, to stay on the same centre
	public static float GetFontVerticalOffset(string fontName)
	{
		return fontName == "tinyfont" ? 1.5f : 0f;
	}

	private static Dictionary<char, int> characterIndexes(string glyphs)
	{
		Dictionary<char, int> indexes = new Dictionary<char, int>();
		// If a character appeared twice, its later index would win.
		for (int i = 0; i < glyphs.Length; i++)
		{
			indexes[glyphs[i]] = i;
			// the sheets hold capitals only: a small letter draws its capital
			indexes[char.ToLowerInvariant(glyphs[i])] = i;
		}
		return indexes;
	}

	#endregion

	#region Loading

	public static void LoadAll()
	{
		LoadAllPrefabs();
		LoadAllSprites();
		LoadAllMusix();
		LoadAllPhysicMaterials();
	}

	public static void LoadAllPrefabs()
	{
		loadAll(prefabs, "Prefabs");
	}

	public static void LoadAllSprites()
	{
		loadAll(sprites, "Sprites");
	}

	public static void LoadAllMusix()
	{
		loadAll(musix, "Musix");
	}

	public static void LoadAllPhysicMaterials()
	{
		loadAll(physicMaterials, "PhysicMaterials");
	}

	/// <summary>
	/// A later load overwrites entries of the same name, including ones set by
	/// OverrideSpriteForTesting.
	/// </summary>
	private static void loadAll<T>(Dictionary<string, T> loaded, string folder) where T : UnityEngine.Object
	{
		foreach (T resource in Resources.LoadAll<T>(folder))
		{
			loaded[resource.name] = resource;
		}
	}

	// a name not loaded yet (asked before LoadAll) is loaded now
	private static T get<T>(Dictionary<string, T> loaded, string folder, string name) where T : UnityEngine.Object
	{
		T resource;
		if (!loaded.TryGetValue(name, out resource))
		{
			// Resources.Load gives null for a missing asset. That null is cached, so a later
			// request does not retry.
			resource = Resources.Load<T>(folder + "/" + name);
			loaded[name] = resource;
		}
		return resource;
	}

	#endregion

	#region Sprites

	public static Sprite GetSprite(string name)
	{
		return get(sprites, "Sprites", name);
	}

	// all sprites by name; SpriteText finds its glyphs here
	public static Dictionary<string, Sprite> GetAllSprites()
	{
		return sprites;
	}

	public static void OverrideSpriteForTesting(string name, Sprite sprite)
	{
		sprites[name] = sprite;
	}

	// A ball's sheet "ball-<Type>" holds it rendered every 60 degrees about x, y (from 30) and z (see BallRendererScript):
	// frame x * 36 + y * 6 + z.
	public static Sprite GetBallFrame(Ball.Types type, Vector3 eulerAngles)
	{
		// Each axis snaps to the nearest of 6 steps, giving frames 0 to 215. For example, euler
		// (120, 90, 300) gives x 2, y 1, z 5 and frame 72 + 6 + 5 = 83.
		int x = (int)Mathf.Round(eulerAngles.x / 60) % 6;
		int y = (int)Mathf.Round((eulerAngles.y - 30) / 60) % 6;
		int z = (int)Mathf.Round(eulerAngles.z / 60) % 6;
		return GetSprite("ball-" + type + "_" + (x * 36 + y * 6 + z));
	}

	// the pause menu's cursor is a ball of a random type: its sheet's name, to which the caller appends the frame
	public static string GetRandomCursor()
	{
		// The int Range excludes its maximum, so END is never picked.
		return "ball-" + (Ball.Types)UnityEngine.Random.Range(0, (int)Ball.Types.END) + "_";
	}

	#endregion

	#region Prefabs and physic materials

	public static GameObject GetMiscPrefab(string name)
	{
		return get(prefabs, "Prefabs", name);
	}

	public static GameObject GetPlayerPrefab()
	{
		return get(prefabs, "Prefabs", "player");
	}

	public static GameObject GetBallPrefab(Ball.Types type)
	{
		return get(prefabs, "Prefabs", "ball-" + type);
	}

	public static GameObject GetGoalPrefab(bool isHomeTeam)
	{
		return get(prefabs, "Prefabs", isHomeTeam ? "goal-home" : "goal-away");
	}

	public static PhysicMaterial GetPhysicMaterial(string name)
	{
		return get(physicMaterials, "PhysicMaterials", name);
	}

	#endregion

	#region Languages

	public enum LanguageKeys
	{
		None,
		UNDEFINED,
		CurrentLanguage,

		Arena,
		GameTime,
		MinPlayers,
		AwayTeamStartingScore,
		Goalie,
		GoalieLevel,
		CpuPlayerLevel,
		No,
		Small,
		Medium,
		Large,
		Court,
		Ice,
		Turf,
		Street,
		RandomFloor,
		Continue,
		Quit,
		FreeForAll,
		Challenge____,

		StatSpeed____,
		StatFight____,
		StatShots____,
		StatShotNet,
		StatShotHoop,
		StatShotPosts,
		GameWillBegin,
		LevelLoading,

		Halftime____,
		Overtime,
		Home,
		Away,
		PressStartToGoOn,
		PressBToChangePlayer,
		SubheadlineDefault,
		FansBored,
		GoaliesOnStrike,
		GooseEggs,
		ExcitementPalpable,
		FansGoBazonkers,
		TooCloseToCall,
		WinAssured,
		CryMercy,
		HopeLostFor____Team,
		____PlayingCatchUp,
		DoYourBestSaysFan,
		BeSafeSaysMom,
		FreePretzelFor____Team,
		StillAnyonesGame,
		____TeamsLastChance,
		DontCallItComeback,
		OutlookGrimFor____,
		HardRoadFor____Team,
		____TeamNeedsHelp,

		ColorSet_PrimaryBasic,
		ColorSet_SecondaryBasic,
		ColorSet_Practice,
		ColorSet_Credits,
		ColorSet_AlamoCowHats,
		ColorSet_HellportGlittercorns,
		ColorSet_LobingBaskets,

		PlayerType_Soccerman,
		PlayerType_Hockeyman,
		PlayerType_Eggman,
		PlayerType_Rollergirl,
		PlayerType_Basketman,
		PlayerType_Batsman,

		BallType_Basket,
		BallType_Foot,
		BallType_Hockey,
		BallType_Bowling,
		BallType_Tennis,
		BallType_Soccer,
		BallType_Base,

		QuickMatch,
		Practice,
		ChallengeMode,
		Credits,
		Controls,
		Options,
		Music,
		Sound,
		Language,
		XInput,
		Back,
	}

	// the table's rows: key name, then the text in English, American, British and Spanish (GlobalOptions.Languages order)
	public static void InitLanguages()
	{
		texts = new Dictionary<LanguageKeys, string[]>();
		foreach (string[] row in languageTable)
		{
			// Enum.Parse throws for a key name not in LanguageKeys; a repeated key keeps its last
			// row.
			texts[(LanguageKeys)Enum.Parse(typeof(LanguageKeys), row[0])] = new string[] { row[1], row[2], row[3], row[4] };
		}
	}

	public static string GetCurrentLanguageText(LanguageKeys key)
	{
		if (texts == null)
		{
			InitLanguages();
		}
		// A key with no row throws KeyNotFoundException, and CurrentLanguage must be 0 to 3.
		return texts[key][(int)GlobalOptions.CurrentLanguage];
	}

	public static LanguageKeys GetLanguageKeyForBallType(Ball.Types type)
	{
		switch (type)
		{
			case Ball.Types.Basket:		return LanguageKeys.BallType_Basket;
			case Ball.Types.Foot:		return LanguageKeys.BallType_Foot;
			case Ball.Types.Hockey:		return LanguageKeys.BallType_Hockey;
			case Ball.Types.Bowling:	return LanguageKeys.BallType_Bowling;
			case Ball.Types.Tennis:		return LanguageKeys.BallType_Tennis;
			case Ball.Types.Soccer:		return LanguageKeys.BallType_Soccer;
			case Ball.Types.Base:		return LanguageKeys.BallType_Base;
		}
		return LanguageKeys.UNDEFINED;
	}

	public static LanguageKeys GetLanguageKeyForPlayerType(Player.PlayerTypes type)
	{
		switch (type)
		{
			case Player.PlayerTypes.Soccerman:	return LanguageKeys.PlayerType_Soccerman;
			case Player.PlayerTypes.Hockeyman:	return LanguageKeys.PlayerType_Hockeyman;
			case Player.PlayerTypes.Eggman:		return LanguageKeys.PlayerType_Eggman;
			case Player.PlayerTypes.Rollergirl:	return LanguageKeys.PlayerType_Rollergirl;
			case Player.PlayerTypes.Basketman:	return LanguageKeys.PlayerType_Basketman;
			case Player.PlayerTypes.Batsman:	return LanguageKeys.PlayerType_Batsman;
		}
		return LanguageKeys.UNDEFINED;
	}

	#endregion
}
