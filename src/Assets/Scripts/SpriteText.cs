/*
 * Builds a line of sprite text as one child SpriteRenderer per non-space character, in text order,
 * which layOut then places charSize apart. SetText throws away and rebuilds every glyph, and each
 * setter pushes its value to all current renderers. An optional shadow is a second SpriteText
 * parented under this one. Color, SortingOrder, SetText and CenterText each forward to the shadow,
 * so it tracks the text, its layout and its draw order.
 */
using System.Collections.Generic;
using UnityEngine;

// A line of text drawn with a sprite font: a GameObject holding one SpriteRenderer child per character (none for a space),
// each showing the glyph "<font>_<index>" of the character's index in the font's character map, charSize apart.
public class SpriteText
{
	/// <summary>
	/// A fraction of charSize: with charSize 0.5 the shadow sits 0.0625 right and 0.0625 down.
	/// </summary>
	private const float SHADOW_OFFSET = 0.125f;	// of a character, right and down
	/// <summary>
	/// Multiplies red, green and blue; alpha is left as is.
	/// </summary>
	private const float SHADOW_BRIGHTNESS = 0.2f;

	private string fontName;
	/// <summary>
	/// Checked first for a glyph name; on a miss the sprite comes from GameResources.GetSprite.
	/// </summary>
	private Dictionary<string, Sprite> allSprites;
	private Dictionary<char, int> characterIndexes;
	/// <summary>
	/// Used for any character missing from characterIndexes.
	/// </summary>
	private int defaultCharacterIndex;
	private float charSize;
	private int sortingOrder;
	private string text;
	private Color color = Color.white;
	private bool centered;
	private GameObject gameObject;
	private List<SpriteRenderer> renderers = new List<SpriteRenderer>();
	private SpriteText shadow;

	public SpriteText(string fontName, Dictionary<string, Sprite> allSprites, Dictionary<char, int> characterIndexes, int defaultCharacterIndex, float charSize, int sortingOrder, string text)
	{
		this.fontName = fontName;
		this.allSprites = allSprites;
		this.characterIndexes = characterIndexes;
		this.defaultCharacterIndex = defaultCharacterIndex;
		this.charSize = charSize;
		this.sortingOrder = sortingOrder;
		gameObject = new GameObject("SpriteText");
		SetText(text);
	}

	public Transform Transform
	{
		get { return gameObject.transform; }
	}

	public GameObject GameObject
	{
		get { return gameObject; }
	}

	public string Text
	{
		get { return text; }
	}

	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			foreach (SpriteRenderer renderer in renderers)
			{
				renderer.color = value;
			}
			if (shadow != null)
			{
				// White (1,1,1,1) gives the shadow (0.2,0.2,0.2,1).
				shadow.Color = new Color(value.r * SHADOW_BRIGHTNESS, value.g * SHADOW_BRIGHTNESS, value.b * SHADOW_BRIGHTNESS, value.a);
			}
		}
	}

	public bool Active
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public int SortingOrder
	{
		set
		{
			sortingOrder = value;
			foreach (SpriteRenderer renderer in renderers)
			{
				renderer.sortingOrder = value;
			}
			if (shadow != null)
			{
				// One below the text so the shadow draws behind it.
				shadow.SortingOrder = value - 1;
			}
		}
	}

	public void SetText(string text)
	{
		this.text = text;
		foreach (SpriteRenderer renderer in renderers)
		{
			Object.Destroy(renderer.gameObject);
		}
		renderers.Clear();
		foreach (char c in text)
		{
			// Spaces get no renderer but still take a charSize step in layOut.
			if (c == ' ')
			{
				continue;
			}
			int index;
			if (!characterIndexes.TryGetValue(c, out index))
			{
				index = defaultCharacterIndex;
			}
			string spriteName = fontName + "_" + index;
			Sprite sprite;
			if (!allSprites.TryGetValue(spriteName, out sprite))
			{
				sprite = GameResources.GetSprite(spriteName);
			}
			GameObject glyph = new GameObject(c.ToString());
			glyph.transform.SetParent(gameObject.transform, false);
			SpriteRenderer renderer = glyph.AddComponent<SpriteRenderer>();
			renderer.sprite = sprite;
			renderer.color = color;
			renderer.sortingOrder = sortingOrder;
			renderers.Add(renderer);
		}
		// layOut relies on renderers matching the non-space characters one to one, in order.
		layOut();
		if (shadow != null)
		{
			shadow.SetText(text);
		}
	}

	public void ReplaceText(string text)
	{
		SetText(text);
	}

	// centres the line on the text's own position (kept when the text changes)
	public void CenterText()
	{
		centered = true;
		layOut();
		if (shadow != null)
		{
			shadow.CenterText();
		}
	}

	// a darker copy of the text, a little right, down and behind
	public void AddShadow()
	{
		// Built with the same font data and one lower sorting order; the shadow gets no shadow of
		// its own.
		shadow = new SpriteText(fontName, allSprites, characterIndexes, defaultCharacterIndex, charSize, sortingOrder - 1, text);
		shadow.Transform.SetParent(gameObject.transform, false);
		shadow.Transform.localPosition = new Vector3(charSize * SHADOW_OFFSET, -charSize * SHADOW_OFFSET, 0);
		if (centered)
		{
			shadow.CenterText();
		}
		// Re-applying the current colour gives the new shadow its darkened colour.
		Color = color;
	}

	public void Destroy()
	{
		Object.Destroy(gameObject);
	}

	private void layOut()
	{
		// For "AB C" with charSize 1, x starts at -1.5, so A sits at -1.5, B at -0.5, and C at
		// 1.5; the space's 0.5 slot stays empty.
		float x = centered ? -(text.Length - 1) * charSize / 2f : 0f;
		int r = 0;
		foreach (char c in text)
		{
			if (c != ' ')
			{
				renderers[r++].transform.localPosition = new Vector3(x, 0, 0);
			}
			x += charSize;
		}
	}
}
