/*
 * Draws a string with a sprite font by building a SpriteText from either OverrideText or a
 * language key's text. Characters the font lacks become '?', and the text is upper-cased when
 * AllCaps is set. The SpriteText sits under this object's parent, not under this object, so Update
 * copies this object's local position onto it each frame. SetText rebuilds it from scratch for any
 * change.
 */
using UnityEngine;
using Rewired;
using System;


public class SpriteFontText : MonoBehaviour {

	public string SpriteFontName = "font";
	protected SpriteText spriteText;
	private float verticalTextOffset = 0;
	public bool Center = true;
	public bool AllCaps = true;
	private string text = string.Empty;
	public GameResources.LanguageKeys LanguageKey = GameResources.LanguageKeys.None;
	public string OverrideText = null;
	public float Xoffset = 0;
	public float Yoffset = 0;
	public bool Shadowed = false;


	/// <summary>
	/// Example, with a font that lacks 'é' and AllCaps on: "café" becomes "caf?" and then "CAF?". A
	/// null input yields the literal "NULL".
	/// </summary>
	string saniText(string text)
	{
		if (text == null)
		{
			return "NULL";
		}
		string sanitizeText = string.Empty;
		var charsArray = text.ToCharArray ();
		foreach (var c in charsArray) {
			if (GameResources.GetFontCharacterIndexes (SpriteFontName).ContainsKey (c)) {
				sanitizeText += c;
			} else
				sanitizeText += '?';
		}
		
		
		if (AllCaps) {
			return sanitizeText.ToUpper ();
		}
		return sanitizeText;
		
	}
	
	/// <summary>
	/// Reads as fully transparent black and ignores writes until a SpriteText exists.
	/// </summary>
	public Color Color {
		get {
			if (spriteText == null)
			{
				return new Color (0, 0, 0, 0);
			}
			return spriteText.Color;
		}
		set {
			if (spriteText == null)
			{
				return;
			}
			spriteText.Color = value;
		}
	}
	
	public string Text
	{
		get
		{
			return text;
		}
	}
	
	protected virtual void initSpriteText()
	{
		// OverrideText applies only when no language key is set and the text is non-empty.
		if (LanguageKey == GameResources.LanguageKeys.None
		    && OverrideText != null
		    && OverrideText != string.Empty)
		{
			text = OverrideText;
		}
		
		
		// Nothing is built with no text and no key, and an existing SpriteText is never rebuilt
		// here, which is why SetText clears it first.
		if ((text == string.Empty && LanguageKey == GameResources.LanguageKeys.None)
		    || spriteText != null)
		{
			return;
		}
		
		spriteText = new SpriteText(SpriteFontName, GameResources.GetAllSprites(), GameResources.GetFontCharacterIndexes(SpriteFontName), GameResources.DEFAULT_CHARACTER_INDEX, GameResources.GetCharSize (SpriteFontName), -100000, saniText(text));
		spriteText.Transform.parent = this.transform.parent;
		
		
		verticalTextOffset = GameResources.GetFontVerticalOffset(SpriteFontName);
		// Placed 2 below this object, plus the font's vertical offset and Xoffset and Yoffset;
		// Update repeats the same formula.
		spriteText.Transform.localPosition = new Vector3(this.transform.localPosition.x + Xoffset,
		                                                 this.transform.localPosition.y - 2 + verticalTextOffset + Yoffset,
		                                                 0);

		if (Center)
			spriteText.CenterText ();
		spriteText.Transform.localScale = new Vector3 (100f, 100f, 100f);
		if (Shadowed)
			spriteText.AddShadow();

		// hack to fix stupid font sorting order
		try {
			// Looks for a Canvas two, three or four levels up and draws one above its sorting
			// order; if an ancestor is missing, the exception is swallowed and the default order
			// stays.
			var canvas = this.transform.parent.transform.parent.gameObject.GetComponent<Canvas>();
			if (canvas == null) {
				canvas = this.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<Canvas>();
				if (canvas == null) {
					canvas = this.transform.parent.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<Canvas>();
				}
			}
			if (canvas != null) {
				spriteText.SortingOrder = canvas.sortingOrder+1;
			}
		}
		catch (Exception) {}


		// The text is set to white after every build, replacing any colour set before.
		spriteText.Color = Color.white;
		
	}
	
	public void SetText(GameResources.LanguageKeys languageKey)
	{
		LanguageKey = languageKey;
		SetText (GameResources.GetCurrentLanguageText(LanguageKey));
	}
	
	/// <summary>
	/// Destroys the current SpriteText and builds a new one for the new text.
	/// </summary>
	public void SetText(string text)
	{
		if (spriteText != null)
		{
			lock (spriteText)
			{
				spriteText.Destroy();
				spriteText = null;
			}
		}
		this.text = text;
		initSpriteText();
	}
	
	public void Hide()
	{
		// Builds the SpriteText first if needed, so it exists and is hidden along with this
		// object.
		initSpriteText();
		if (spriteText != null)
			spriteText.Active = false;
		this.gameObject.SetActive(false);
	}
	
	public void Show()
	{
		initSpriteText();
		if (spriteText != null)
			spriteText.Active = true;
		this.gameObject.SetActive(true);
	}
	
	protected virtual void Awake()
	{
		// Resolves LanguageKey or OverrideText into a built SpriteText as soon as the component
		// wakes.
		SetText (LanguageKey);
		
		
	}
	protected virtual void Start () {
	
	}

	protected virtual void Update() {
		if (spriteText != null) {
			spriteText.Transform.localPosition = new Vector3(this.transform.localPosition.x + Xoffset,
		                                                 this.transform.localPosition.y - 2 + verticalTextOffset + Yoffset,
		                                                 0);
		}
	}
	
}
