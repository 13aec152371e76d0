/*
 * A menu button that draws its label as a child SpriteText and highlights it. While a collider
 * whose name starts with "player icon" stays inside the button's trigger, the label turns yellow
 * and MouseOver is true, but only when GameGlobal.UI_ID equals the button's UI_ID. Init must run
 * before SetActive, SetSortingOrder or any trigger callback, because it fetches spriteRenderer and
 * creates spriteText. Callers read MouseOver and Action to decide what a press does.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
	public GameGlobal.UI_IDs UI_ID;

	bool mouseOver;
	public bool MouseOver
	{
		get { return mouseOver; }
	}

	SpriteText spriteText;

	SpriteRenderer spriteRenderer;
	int action;
	public int Action
	{
		get { return action; }
	}

	WindowScript window;

	public void Init(WindowScript window, GameGlobal.UI_IDs uiId, string text, int action, bool isSmall=false)
	{
		UI_ID = uiId;
		this.action = action;
		this.spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();

		if (isSmall)
		{
			this.spriteRenderer.sprite = GameResources.GetSprite("button-small");
			// The new BoxCollider2D sizes itself to the small sprite now on the renderer. It is
			// made a trigger so the OnTriggerStay2D and OnTriggerExit2D callbacks fire.
			Destroy(this.gameObject.GetComponent<BoxCollider2D>());
			BoxCollider2D b = this.gameObject.AddComponent<BoxCollider2D>();
			b.isTrigger = true;
		}

		float scale = 1;
		spriteText = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 31501, text);
		this.spriteText.Transform.parent = this.transform;
		this.spriteText.Transform.localPosition = new Vector3(0, 0, 0);
		this.spriteText.CenterText();
		this.spriteText.Transform.localScale = new Vector3(scale, scale, scale);
		this.spriteText.Color = Color.white;
	}

	public void SetActive()
	{
		this.spriteText.Color = Color.white;
		mouseOver = false;
		this.gameObject.SetActive (true);
	}

	public void SetSortingOrder(int order)
	{
		this.spriteRenderer.sortingOrder = order;
		// The label sorts one above the background so it draws on top.
		this.spriteText.SortingOrder = order + 1;
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
	}

	void OnTriggerStay2D(Collider2D other)
	{
		// Buttons that belong to another screen ignore the cursor, so only the current UI
		// highlights.
		if (GameGlobal.UI_ID != UI_ID)
		{
			return;
		}
		if (other.name.StartsWith("player icon"))
		{
			mouseOver = true;
			this.spriteText.Color = Color.yellow;
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		// Leaving clears the highlight no matter which collider left or what UI_ID is.
		this.spriteText.Color = Color.white;
		mouseOver = false;
	}
}
