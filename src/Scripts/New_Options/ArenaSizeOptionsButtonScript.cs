/*
 * Option button for arena size. Three localized labels, Small, Medium and Large, sit at the same
 * spot, and only the one matching GameGlobal's arena width is active. The button sprite is swapped
 * to "arena-icon-" plus the width name. Start creates the labels under the button's parent,
 * fetches the Button and calls UpdateImageAndText. Update whitens the labels while pi is null, and
 * OnTriggerStay2D turns them yellow when a "player icon" collider overlaps the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaSizeOptionsButtonScript : GameOptionsButtonScript {

    public ArenaSizeOptionsButtonScript() {}

    /// <summary>
    /// Index 0 is Small, 1 is Medium and 2 is Large; the entries are filled in Start, and
    /// UpdateImageAndText needs them to exist.
    /// </summary>
    private SpriteText[] spriteTexts = new SpriteText[3];

    /// <summary>
    /// A width outside the three cases leaves the labels' visibility unchanged but still sets the
    /// sprite.
    /// </summary>
    public void UpdateImageAndText() {
        GameSave.ArenaWidths arenaWidth = GameGlobal.GetArenaWidth();
        switch (arenaWidth) {
            case GameSave.ArenaWidths.Small:
                spriteTexts[0].Active = true;
                spriteTexts[1].Active = false;
                spriteTexts[2].Active = false;
            break;
            case GameSave.ArenaWidths.Medium:
                spriteTexts[0].Active = false;
                spriteTexts[1].Active = true;
                spriteTexts[2].Active = false;
            break;
            case GameSave.ArenaWidths.Large:
                spriteTexts[0].Active = false;
                spriteTexts[1].Active = false;
                spriteTexts[2].Active = true;
            break;
        }
        // For example, Medium loads the sprite "arena-icon-Medium".
        button.image.overrideSprite = GameResources.GetSprite("arena-icon-" + arenaWidth.ToString());
    }

    protected override void Start() {
        base.Start();
        // Each loop index maps to one language key; the default case is never reached for 0
        // through 2.
        for(int i = 0; i < 3; i++) {
            GameResources.LanguageKeys languageKey;
            switch(i) {
                case 0: languageKey = GameResources.LanguageKeys.Small; break;
                case 1: languageKey = GameResources.LanguageKeys.Medium; break;
                case 2: languageKey = GameResources.LanguageKeys.Large; break;
                default: languageKey = GameResources.LanguageKeys.UNDEFINED; break;
            }
            spriteTexts[i] = new SpriteText("font", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, -100000,
                    GameResources.GetCurrentLanguageText(languageKey).ToUpper());
            spriteTexts[i].Transform.parent = transform.parent;
            // The label is placed two units below the button, in the parent's local space.
            spriteTexts[i].Transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 2, 0);
            spriteTexts[i].CenterText();
            spriteTexts[i].Transform.localScale = new Vector3(100, 100, 100);
            // The Canvas is taken from the grandparent, or else from the great-grandparent; one of
            // them must have one, since sortingOrder is read next.
            Canvas canvas = transform.parent.transform.parent.gameObject.GetComponent<Canvas>();
            if(canvas == null) {
                canvas = transform.parent.transform.parent.transform.parent.gameObject.GetComponent<Canvas>();
            }
            // One above the canvas's sorting order, so the labels draw over the canvas.
            spriteTexts[i].SortingOrder = canvas.sortingOrder + 1;
            spriteTexts[i].Color = Color.white;
        }
        // The Button must be assigned before UpdateImageAndText, which sets its image sprite.
        button = gameObject.GetComponent<Button>();
        UpdateImageAndText();
    }

    protected override void Update() {
        base.Update();
        if ( pi == null ) {
            spriteTexts[0].Color = Color.white;
            spriteTexts[1].Color = Color.white;
            spriteTexts[2].Color = Color.white;
        }
    }

    protected override void OnTriggerStay2D(Collider2D other) {
        // While disableHack is positive, overlaps are ignored entirely, including the base
        // handling.
        if ( disableHack > 0 ) {
            return;
        }
        if(other.name.StartsWith("player icon")) {
            base.OnTriggerStay2D(other);
            // This checks the inherited spriteText, not the three labels, before recoloring them.
            if(spriteText != null) {
                spriteTexts[0].Color = Color.yellow;
                spriteTexts[1].Color = Color.yellow;
                spriteTexts[2].Color = Color.yellow;
            }
        }
    }
}
