using System.Text;
using UnityEngine;
using Xunit;

// The game's texts drawn with the sprite fonts
public class TextTests
{
	// the characters a SpriteText draws (one glyph object per character, spaces left out) and its glyphs' sprites
	static string drawn(Transform spriteText, out string sprites)
	{
		StringBuilder chars = new StringBuilder(), names = new StringBuilder();
		foreach (Transform glyph in spriteText)
		{
			SpriteRenderer r = glyph.GetComponent<SpriteRenderer>();
			if (r == null) continue;	// the shadow
			chars.Append(glyph.name);
			// The trailing space ends each name, so a search for "font_" plus an index cannot also
			// match a longer index that starts with the same digits.
			names.Append(r.sprite.name).Append(' ');
		}
		sprites = names.ToString();
		return chars.ToString();
	}

	static void boot()
	{
		Game.Start();
		Assert.True(Game.RunUntil(() => Engine.LoadedScene == 1));
	}

	[Fact]
	public void SpriteFontTextDrawsItsKeyInTheCurrentLanguage()
	{
		boot();
		GlobalOptions.CurrentLanguage = GlobalOptions.Languages.Spanish;
		GameObject panel = new GameObject("Panel");
		GameObject label = new GameObject("label");
		label.transform.SetParent(panel.transform, false);
		label.SetActive(false);	// as in a scene: the key is set before the script wakes
		label.AddComponent<SpriteFontText>().LanguageKey = GameResources.LanguageKeys.CurrentLanguage;
		label.SetActive(true);
		Engine.Frame();
		// The text was built during the frame, so switching back to English now only keeps later
		// tests from starting in Spanish.
		GlobalOptions.CurrentLanguage = GlobalOptions.Languages.English;

		string sprites;
		Assert.Equal("ESPAÑOL", drawn(panel.transform.Find("SpriteText"), out sprites));
		Assert.DoesNotContain("font_" + GameResources.DEFAULT_CHARACTER_INDEX + " ", sprites);	// Ñ has its own glyph
	}

	[Fact]
	public void HalftimeTextFillsInTheQuarter()
	{
		boot();
		GlobalOptions.CurrentLanguage = GlobalOptions.Languages.Spanish;
		GameGlobal.ActiveGame = new GameSave { QuarterNumber = 2, NumberOfHalftimes = 2 };
		GameObject holder = new GameObject("HalfTimesText");
		holder.AddComponent<HalfTimesTextScript>();
		Engine.Frame();
		GlobalOptions.CurrentLanguage = GlobalOptions.Languages.English;
		GameGlobal.ActiveGame = null;	// the next use starts a fresh game

		string sprites;
		// Spaces are left out by drawn, so the quarter number follows the halftime word directly.
		Assert.Equal("DESCANSO2", drawn(holder.transform.Find("SpriteText"), out sprites));
	}

	[Fact]
	public void ACharacterTheFontLacksGetsTheDefaultGlyph()
	{
		boot();
		Assert.Equal(GameResources.DEFAULT_CHARACTER_INDEX, GameResources.TinyFontCharacterIndexes['?']);	// the default glyph draws '?'
		SpriteText text = new SpriteText("tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes,
			GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, 0, "A\u0004");	// tinyfont has no credits symbols
		string sprites;
		drawn(text.Transform, out sprites);
		Assert.Equal("tinyfont_" + GameResources.TinyFontCharacterIndexes['A'] + " tinyfont_" + GameResources.DEFAULT_CHARACTER_INDEX + " ", sprites);
	}
}
