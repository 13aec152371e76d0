/*
 * Base for a checkbox row whose child "CheckButton" holds a Button and a GameOptionsButtonScript.
 * UpdateImage stores the value and picks the sprite "button-" plus an optional "Active-" plus True
 * or False. Update repeats this every frame, so highlight changes show without a new value. Init
 * stretches the row to its parent's width and creates the label. Subclasses override Toggle and
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckboxOptionsScript : MonoBehaviour {

    private Button button;
    private GameOptionsButtonScript gobs;

    /// <summary>
    /// The last value passed to UpdateImage; Update reuses it to redraw.
    /// </summary>
    private bool value;

    protected SpriteText spriteText;

    public GameResources.LanguageKeys LanguageKey;

    /// <summary>
    /// Looked up once on first use and cached afterwards.
    /// </summary>
    public GameOptionsButtonScript Gobs {
        get {
            if(gobs == null) {
                gobs = transform.FindChild("CheckButton").gameObject.GetComponent<GameOptionsButtonScript>();
            }
            return gobs;
        }
    }

    public CheckboxOptionsScript() {}

    /**
     * What should happen when this button is pressed.
     */
    public virtual void Toggle() {}

    public void UpdateImage(bool value) {
        this.value = value;
        if( button == null ) {
            button = transform.FindChild("CheckButton").gameObject.GetComponent<Button>();
        }
        if( button == null ) {
            return;
        }
        string active = string.Empty;
        if( Gobs != null && Gobs.IsHighlighted ) {
            active = "Active-";
        }
        // For example, a true value on a highlighted button loads "button-Active-True".
        button.image.overrideSprite = GameResources.GetSprite("button-" + active + value.ToString());
    }

    public virtual void Init() {
        RectTransform parentTransform = this.transform.parent.gameObject.GetComponent<RectTransform>();
        // This local shadows the component's transform, so this.transform is used where the plain
        // Transform is meant.
        RectTransform transform = GetComponent<RectTransform>();
        // Takes the width from the parent and keeps the row's own height.
        transform.sizeDelta = new Vector2(parentTransform.sizeDelta.x, transform.sizeDelta.y);
        spriteText = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, 101, 
                GameResources.GetCurrentLanguageText(LanguageKey).ToUpper());
        spriteText.Transform.parent = transform;
        spriteText.Transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - 2, 0);
        spriteText.Transform.localScale = new Vector3(100, 100, 100);
        // Here transform is the RectTransform, and its grandparent must carry a Canvas.
        spriteText.SortingOrder = transform.parent.transform.parent.gameObject.GetComponent<Canvas>().sortingOrder + 1;
        spriteText.Color = Color.white;
        RectTransform txtTransform = spriteText.GameObject.AddComponent<RectTransform>();
        // Anchors the label near the left edge: for a parent 400 wide, x = -200 + 20 = -180, and y
        // is 10.
        txtTransform.anchoredPosition = new Vector2(-parentTransform.sizeDelta.x * 0.5f + 20, 10);
    }

    void Update() {
        if( Gobs != null ) {
            UpdateImage(value);
        }
    }
}
