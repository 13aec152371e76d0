using System.Collections.Generic;
using UnityEngine;

// a menu of text items under a title, with a cursor beside the current item: the controlling player moves it
// with "Y", chooses with "A" and backs out with "B" or "back"; the keyboard (arrows, Return/Space, Escape) always works
public class Menu
{
	public enum Actions { ManualAction }

	public const int NO_ACTION = -1;

	private class Item
	{
		public SpriteText Text;
		public Actions Action;
		public int ActionId;
	}

	public Rewired.Player ControllingPlayer;
	public AudioSource MenuChange;
	public AudioSource MenuSelect;
	public AudioSource MenuCancel;
	public Vector3 MicPosition;	// where the menu sounds are heard

	private GameObject gameObject;
	private SpriteRenderer cursor;
	private float cursorSize;
	private float charSize;
	private System.Func<string, SpriteText> newText;	// a line in the menu's font
	private float lineSpacing;

	private List<Item> items = new List<Item>();
	private int currentItem;
	private int selectedAction = NO_ACTION;
	private bool backButtonHit;
	private int activatedFrame = -1;

	public Menu(Transform parent, string title, Sprite cursorSprite, float cursorSize, string fontName, Dictionary<string, Sprite> allSprites, Dictionary<char, int> characterIndexes, int defaultCharacterIndex, float charSize, int sortingOrder, float scale, float lineSpacing, Vector3 position)
	{
		this.cursorSize = cursorSize;
		this.charSize = charSize;
		newText = text => new SpriteText(fontName, allSprites, characterIndexes, defaultCharacterIndex, charSize, sortingOrder, text);
		this.lineSpacing = lineSpacing;

		gameObject = new GameObject("Menu");
		gameObject.transform.SetParent(parent, false);
		gameObject.transform.localPosition = position;
		gameObject.transform.localScale = new Vector3(scale, scale, scale);

		addText(title, 0f);

		cursor = new GameObject("Cursor").AddComponent<SpriteRenderer>();
		cursor.sprite = cursorSprite;
		cursor.sortingOrder = sortingOrder;
		cursor.transform.SetParent(gameObject.transform, false);
		cursor.transform.localScale = new Vector3(cursorSize, cursorSize, cursorSize);
	}

	public Transform Transform
	{
		get { return gameObject.transform; }
	}

	public bool Active
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value && !gameObject.activeSelf)
			{
				// the key or button that opened the menu is still down this frame
				activatedFrame = Time.frameCount;
				currentItem = 0;
				placeCursor();
			}
			gameObject.SetActive(value);
		}
	}

	// true once after the player backed out of the menu
	public bool BackButtonHit
	{
		get
		{
			bool hit = backButtonHit;
			backButtonHit = false;
			return hit;
		}
	}

	// the id of the manual action chosen since the last read, or NO_ACTION
	public int ManuallySelectedAction
	{
		get
		{
			int action = selectedAction;
			selectedAction = NO_ACTION;
			return action;
		}
	}

	public void AddMenuItem(string text, Actions action, int actionId)
	{
		items.Add(new Item { Text = addText(text, -(items.Count + 1) * lineSpacing), Action = action, ActionId = actionId });
	}

	public void Update()
	{
		if (Time.frameCount == activatedFrame)
		{
			return;
		}
		Rewired.Player player = ControllingPlayer;
		bool up = Input.GetKeyDown(KeyCode.UpArrow) || (player != null && player.GetButtonDown("Y"));
		bool down = Input.GetKeyDown(KeyCode.DownArrow) || (player != null && player.GetNegativeButtonDown("Y"));
		bool select = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || (player != null && player.GetButtonDown("A"));
		bool back = Input.GetKeyDown(KeyCode.Escape) || (player != null && (player.GetButtonDown("B") || player.GetButtonDown("back")));

		if (up != down)
		{
			currentItem = (currentItem + (down ? 1 : items.Count - 1)) % items.Count;
			placeCursor();
			play(MenuChange);
		}
		if (select && items[currentItem].Action == Actions.ManualAction)
		{
			selectedAction = items[currentItem].ActionId;
			play(MenuSelect);
		}
		else if (back)
		{
			backButtonHit = true;
			play(MenuCancel);
		}
	}

	private SpriteText addText(string text, float y)
	{
		SpriteText spriteText = newText(text);
		spriteText.Transform.SetParent(gameObject.transform, false);
		spriteText.Transform.localPosition = new Vector3(0f, y, 0f);
		spriteText.CenterText();
		return spriteText;
	}

	// left of the current item's centred text
	private void placeCursor()
	{
		Item item = items[currentItem];
		float x = -(item.Text.Text.Length / 2f + 1f) * charSize - cursorSize;
		cursor.transform.localPosition = new Vector3(x, item.Text.Transform.localPosition.y, 0f);
	}

	private void play(AudioSource sound)
	{
		AudioSource.PlayClipAtPoint(sound.clip, MicPosition, Mathf.Clamp01(GlobalOptions.SoundVolumeLevel * 4f));
	}
}
