/*
 * Drives a menu button's highlight, sound and click from two inputs: a ControllerUiScript whose
 * ActiveButton equals Id, and a PlayerIcon whose collider overlaps this button's 2D trigger and is
 * kept in pi. Each Update recomputes the highlight, colours the sprite text yellow or white and
 * swaps the button sprite. When Selected is set or the stored icon reports HitA, Update plays the
 * chosen sound, stores the icon in GameGlobal.PrimaryPlayerIcon and sends a pointer click to this
 * GameObject. It then starts the 0.1 second disableHack countdown, which keeps pi empty until it
 * runs out.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameOptionsButtonScript : SpriteFontText {

    public enum SFXs { Select, Change, Cancel }
    public SFXs SFX;

    public bool UseDefaultImages = true;
    public string DEBUGSTRING;
    public int Id;  // Used for Xbox controller ID
    private bool isHighlighted;
    private PlayerPickerBaseScene sceneScript;
    protected Button button;
    public bool ControllerSelectable; 
    public int ControllerSelectionOrder; // Order for xbox controller selection

    // For xbox controller support
    public bool Selected;
    public PlayerIcon pi;
    public float disableHack;

    public bool IsHighlighted {
        get { return isHighlighted;  }
    }

    /// <summary>
    /// Finds the GameObject named Scene on first use and caches its PlayerPickerBaseScene; the
    /// trigger callbacks resolve icons by collider name through it.
    /// </summary>
    public PlayerPickerBaseScene SceneScript
    {
        get
        {
            if (sceneScript == null)
            {
                sceneScript = GameObject.Find("Scene").GetComponent<PlayerPickerBaseScene>();
            }
            return sceneScript;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        button = gameObject.GetComponent<Button>();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        ControllerUiScript c = ControllerUiScript.GetControllerUiScript();
        // With a controller UI present but inactive, everything after the base update is skipped,
        // so highlight, sprites and clicks stay frozen.
        if (c != null)
        {
            if (!c.IsActive)
            {
                return;
            }
        }

        if (pi != null && !pi.GameObject.activeSelf)
            pi = null;

        // Without an icon the highlight is cleared, except on a controller button that the
        // controller points at, or when no controller UI exists.
        if (pi == null)
        {
            // Controller buttons must be explicitly set to highlighted
            if (!ControllerSelectable || ((c != null) && (c.ActiveButton != Id)))
                isHighlighted = false;
        }


        // Controller support
        if (ControllerSelectable && c != null)
        {
            if (c.ActiveButton == Id)
                isHighlighted = true;
        }

        if (spriteText != null)
        {
            if (isHighlighted)
                spriteText.Color = Color.yellow;
            else
                spriteText.Color = Color.white;
        }

        if (UseDefaultImages)
        {
            if (isHighlighted)
                button.image.overrideSprite = GameResources.GetSprite("button9-Active");
            else
                button.image.overrideSprite = GameResources.GetSprite("button9");
        }

        // While the countdown runs, pi is emptied every frame, so the icon check below cannot fire
        // the button again until it reaches zero.
        if (disableHack > 0)
        {
            disableHack -= Time.deltaTime;
            pi = null;
        }

        DEBUGSTRING = (pi == null) ? " NULLY " : pi.PlayerNumber.ToString();

        // Controller support
        if ((c != null) && (c.ActiveButton == Id) && c.NewSelection)
        {
            MenuSfxScript.PlaySFX(MenuSfxScript.MenuChange, 4f);
            c.ClearNewSelection();
        }
        
        if (Selected || ((pi != null) && pi.HitA))
        {
            GameGlobal.PrimaryPlayerIcon = pi;  // hack! (save pi for future use)

            switch (SFX)
            {
                case SFXs.Select:   MenuSfxScript.PlaySFX(MenuSfxScript.MenuSelect, 4f); break;
                case SFXs.Change:   MenuSfxScript.PlaySFX(MenuSfxScript.MenuChange, 4f); break;
                case SFXs.Cancel:   MenuSfxScript.PlaySFX(MenuSfxScript.MenuCancel, 4f); break;
            }
            disableHack = 0.1f;
            pi = null;
            Selected = false;

            // A synthetic pointer click runs the Button's onClick handlers as a mouse click would.
            ExecuteEvents.Execute(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }

    // For xbox controller support
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.name.StartsWith("player icon"))
            return;

        pi = SceneScript.GetPlayerIconByName(other.name);
        if (pi != null)
        {
            var hitA = pi.HitA;
        }
    }

    protected virtual void OnTriggerStay2D(Collider2D other)
    {
        // Ignored during the countdown, so an icon that is still overlapping cannot re-enter pi or
        // the highlight.
        if (disableHack > 0)
            return;

        if (!other.name.StartsWith("player icon"))
            return;
        
        pi = SceneScript.GetPlayerIconByName(other.name);
        if ((pi != null) && (spriteText != null)) {           
            spriteText.Color = Color.yellow;
            isHighlighted = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Any exit clears pi, even one from a collider that is not a player icon.
        pi = null;
    }

}
