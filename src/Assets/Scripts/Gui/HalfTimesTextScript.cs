/*
 * Builds the centred white heading shown between periods. While QuarterNumber is within
 * NumberOfHalftimes, it shows the localized halftime text formatted with QuarterNumber; past that,
 * it shows the overtime word followed by the overtime count. The text is stretched to double width
 * except in Spanish.
 */
using UnityEngine;

public class HalfTimesTextScript : MonoBehaviour {

	SpriteText spriteText;

	void Start ()
	{
		int quarter = 0;
		quarter = GameGlobal.ActiveGame.QuarterNumber;

		string s = string.Format(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Halftime____).ToUpper(), quarter);
		if (quarter > GameGlobal.ActiveGame.NumberOfHalftimes)
		{
			// For example, with NumberOfHalftimes 2 and QuarterNumber 3, the label is the overtime
			// word followed by " 1".
			s = GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.Overtime).ToUpper() + " " + (quarter - GameGlobal.ActiveGame.NumberOfHalftimes);
		}
		spriteText = new SpriteText("superfont", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 101, s);
		spriteText.Transform.parent = transform;
		spriteText.Transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		if (GlobalOptions.CurrentLanguage != GlobalOptions.Languages.Spanish)
		{
			spriteText.Transform.localScale = new Vector3(2f, 1, 1);
		}
		else
		{
			spriteText.Transform.localScale = new Vector3(1, 1, 1);
		}
		spriteText.Color = Color.white;
		spriteText.CenterText();
	}
	
	void Update ()
	{
	}
}
