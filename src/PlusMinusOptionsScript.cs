using UnityEngine;
using UnityEngine.UI;

// An option set with a "-" and a "+" button: its label, then "-", its value and "+" in a row.
// The buttons are GameOptionsButtonScripts: selecting one clicks its Button, whose onClick calls Minus or Plus.
// Places are in the canvas units of this object, as SpriteFontText places its text (glyphs scaled 100, 2 units down).
public abstract class PlusMinusOptionsScript : MonoBehaviour
{
    private const float LABEL_X = -200f;
    private const float MINUS_X = 20f;
    private const float VALUE_X = 50f;
    private const float PLUS_X = 210f;
    private const int SORTING_ORDER = 101;

    public GameResources.LanguageKeys LanguageKey = GameResources.LanguageKeys.None;

    protected SpriteText spriteTextLabel;
    protected SpriteText spriteTextValue;

    /// <summary>
    /// Builds one row: the label at x -200, "-" at 20, the value at 50 and "+" at 210. Each call
    /// makes a fresh set of texts and buttons, so it should run once per object; Start makes that
    /// one call.
    /// </summary>
    protected void Init()
    {
        // The label is read from the current language only here, so it keeps the language that was
        // active when the row was built.
        spriteTextLabel = createText(GameResources.GetCurrentLanguageText(LanguageKey), LABEL_X);
        // The value text starts empty; subclasses fill spriteTextValue.
        spriteTextValue = createText(string.Empty, VALUE_X);
        createButton("-", MINUS_X).onClick.AddListener(Minus);
        createButton("+", PLUS_X).onClick.AddListener(Plus);
    }

    public abstract void Plus();

    public abstract void Minus();

    protected virtual void Start()
    {
        Init();
    }

    protected virtual void Update()
    {
    }

    private SpriteText createText(string text, float x)
    {
        SpriteText spriteText = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, GameResources.GetCharSize("font"), SORTING_ORDER, text);
        spriteText.Transform.SetParent(transform, false);
        // Texts sit 2 units below the buttons' y of 0 and are scaled by 100, matching how
        // SpriteFontText places its text.
        spriteText.Transform.localPosition = new Vector3(x, -2, 0);
        spriteText.Transform.localScale = new Vector3(100, 100, 100);
        return spriteText;
    }

    private Button createButton(string text, float x)
    {
        GameObject buttonObject = new GameObject(text);
        buttonObject.transform.SetParent(transform, false);
        buttonObject.transform.localPosition = new Vector3(x, 0, 0);
        Button button = buttonObject.AddComponent<Button>();
        button.image = buttonObject.AddComponent<Image>();
        buttonObject.AddComponent<BoxCollider2D>().isTrigger = true;
        GameOptionsButtonScript buttonScript = buttonObject.AddComponent<GameOptionsButtonScript>();
        buttonScript.SFX = GameOptionsButtonScript.SFXs.Change;
        buttonScript.SetText(text);
        return button;
    }
}
