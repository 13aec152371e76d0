using UnityEngine;

// the screen wipe between scenes: closed (covering the screen) when a scene starts, opened while it plays,
// closed again before the next scene loads; it slides over WIPE_TIME seconds each way
public class TransitionScript : MonoBehaviour
{
	public enum States { closed, opening, opened, closing }
	public enum Medallions { ssdt }

	private const float WIPE_TIME = 0.5f;
	private const float WIPE_DISTANCE = 20f;	// far enough to clear the screen
	private const int SORTING_ORDER = 32100;	// above everything, player icons included

	private static TransitionScript current;

	private Transform wipe;
	private SpriteRenderer medallion;
	private SpriteText headline;
	private SpriteText subheadline;
	private float openness;	// 0 closed, 1 opened

	public States State { get; private set; }

	// the scene's "Transition" object holds it
	public static TransitionScript GetScript()
	{
		if (current == null)
		{
			current = GameObject.Find("Transition").GetComponent<TransitionScript>();
		}
		return current;
	}

	void Awake()
	{
		State = States.closed;
		wipe = new GameObject("Wipe").transform;
		wipe.SetParent(transform, false);
		SpriteRenderer cover = wipe.gameObject.AddComponent<SpriteRenderer>();
		cover.sprite = GameResources.GetSprite("transition");
		cover.sortingOrder = SORTING_ORDER;
		medallion = new GameObject("Medallion").AddComponent<SpriteRenderer>();
		medallion.transform.SetParent(wipe, false);
		medallion.sortingOrder = SORTING_ORDER + 1;
		headline = addText(0.5f);
		subheadline = addText(-0.5f);
	}

	private SpriteText addText(float y)
	{
		SpriteText text = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, GameResources.GetCharSize("font"), SORTING_ORDER + 2, string.Empty);
		text.Transform.SetParent(wipe, false);
		text.Transform.localPosition = new Vector3(0f, y, 0f);
		return text;
	}

	void Update()
	{
		if (State == States.opening || State == States.closing)
		{
			float target = State == States.opening ? 1f : 0f;
			openness = Mathf.MoveTowards(openness, target, Time.deltaTime / WIPE_TIME);
			wipe.localPosition = new Vector3(openness * WIPE_DISTANCE, 0f, 0f);
			if (openness == target)
			{
				State = State == States.opening ? States.opened : States.closed;
			}
		}
	}

	public void OpenTransition(bool instantly)
	{
		State = States.opening;
		if (instantly)
		{
			openness = 1f;
			wipe.localPosition = new Vector3(WIPE_DISTANCE, 0f, 0f);
			State = States.opened;
		}
	}

	// the headlines are shown on the wipe while it is closed
	public void CloseTransition(string headlineText, string subheadlineText)
	{
		headline.SetText(headlineText);
		headline.CenterText();
		subheadline.SetText(subheadlineText);
		subheadline.CenterText();
		State = States.closing;
	}

	public void SetMedallionSprite(Medallions medallionType)
	{
		medallion.sprite = GameResources.GetSprite("medallion-" + medallionType);
	}
}
