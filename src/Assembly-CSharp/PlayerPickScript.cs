/*
 * Drives one character slot on the team-pick screen: it shows a character's portrait, name and
 * stats, and records which player ids are assigned to the slot. Init loads the portraits under the
 * parent object and rebuilds four text lines, and it runs again from Update whenever PlayerType
 * changes. While a "player icon collider" overlaps the slot, the slot asks SceneScript to assign
 * that player, and leaving the trigger removes the id again. Update also locks and dims the slot
 * when the active game's unlocked list lacks PlayerType, and it clears the slot's players while
 * locked.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerPickScript : MonoBehaviour
{
    private const float TIMER_AMOUNT = 5f;

    /// <summary>
    /// Backing field for IsHomeTeam; Update passes it to Init when the slot is rebuilt.
    /// </summary>
    private bool isHomeTeam = false;
    public PlayerPickerBaseScene SceneScript;
    public int SlotId;
    private SpriteRenderer slotRenderer;
    private SpriteRenderer frameRenderer;
    private SpriteRenderer lockRenderer;

    /// <summary>
    /// Ids of the players placed in this slot; AddPlayer keeps it free of duplicates.
    /// </summary>
    private List<int> playersInSlot = new List<int>();
    /// <summary>
    /// Every renderer whose alpha Update dims to 0.4 when the slot is locked and sets back to 1
    /// when it unlocks.
    /// </summary>
    private List<SpriteRenderer> allRenderers = new List<SpriteRenderer>();
    /// <summary>
    /// Text lines this slot owns; Init destroys and recreates them, so nothing outside should keep
    /// references to them.
    /// </summary>
    private List<SpriteText> allText = new List<SpriteText>();

    private string key;

    /// <summary>
    /// The PlayerType that Init last built the visuals for; Update compares it with PlayerType to
    /// detect a change and rebuild.
    /// </summary>
    private Player.PlayerTypes lastKnownPlayerType;
    public Player.PlayerTypes PlayerType = Player.PlayerTypes.Eggman;
    private SpriteText spriteTextLine;
    private SpriteRenderer portrait, portraitC1, portraitC2;
    public GameGlobal.UI_IDs UI_ID = GameGlobal.UI_IDs.TeamSelection;
    private bool disabled = false;

    /// <summary>
    /// The setter mirrors the three portrait layers horizontally for the away side (x scale -1) and
    /// restores them for the home side, so it needs the portrait fields that Init assigns first.
    /// </summary>
    public bool IsHomeTeam
    {
        set
        {
            isHomeTeam = value;
            if (IsHomeTeam)
            {
                portrait.transform.localScale = new Vector3(1, 1, 1);
                portraitC1.transform.localScale = new Vector3(1, 1, 1);
                portraitC2.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                portrait.transform.localScale = new Vector3(-1, 1, 1);
                portraitC1.transform.localScale = new Vector3(-1, 1, 1);
                portraitC2.transform.localScale = new Vector3(-1, 1, 1);
            }

        }
        get { return isHomeTeam; }
    }

    public string Key { get { return key; } }

    public bool Disabled { get { return disabled; } }

    public bool HasPlayers
    {
        get
        {
            return playersInSlot.Count > 0;
        }
    }

    /// <summary>
    /// Finds the sibling renderers under the parent, rebuilds the text lines and loads the
    /// portraits, so it can be called again to switch characters. The lock icon is hidden here, and
    /// Update shows it again if the character is still locked.
    /// </summary>
    public void Init(bool isHomeTeam)
    {
        lastKnownPlayerType = PlayerType;
        portrait = transform.parent.Find("sprite").GetComponent<SpriteRenderer>();
        portraitC1 = transform.parent.Find("sprite c1").GetComponent<SpriteRenderer>();
        portraitC2 = transform.parent.Find("sprite c2").GetComponent<SpriteRenderer>();
        frameRenderer = transform.parent.Find("frame").GetComponent<SpriteRenderer>();
        lockRenderer = transform.parent.Find("lock").GetComponent<SpriteRenderer>();
        lockRenderer.enabled = false;
        slotRenderer = GetComponent<SpriteRenderer>();

        // Destroys the text objects from any earlier Init before recreating them, so repeated
        // calls do not stack duplicate text.
        foreach (var item in allText)
        {
            item.Destroy();
        }
        allText.Clear();
        allRenderers.Clear();
        allRenderers.Add(portrait);
        allRenderers.Add(portraitC1);
        allRenderers.Add(portraitC2);
        allRenderers.Add(frameRenderer);
        allRenderers.Add(slotRenderer);

        // Runs after the portraits are found because the setter scales them.
        IsHomeTeam = isHomeTeam;

        var spriteLine = GameResources.GetCurrentLanguageText(GameResources.GetLanguageKeyForPlayerType(PlayerType));

        var textWidth = 0.16f;


        // Name line, tinted with the team's PrimaryShine colour; it is kept in spriteTextLine so
        // Update can reset its scale.
        spriteTextLine = new SpriteText("tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, -100000, spriteLine);
        spriteTextLine.Transform.localScale = Vector3.one;
        spriteTextLine.SortingOrder = 2;
        spriteTextLine.Transform.parent = transform.parent;
        // The four lines sit 0.16 to the right of the slot at y offsets +0.1, +0.03, -0.04 and
        // -0.11, so they stack 0.07 apart.
        spriteTextLine.Transform.localPosition = new Vector3(transform.localPosition.x + textWidth, transform.localPosition.y + 0.1f, 0);
        spriteTextLine.CenterText();
        spriteTextLine.Color = GameGlobal.ActiveGame.GetColorSet(isHomeTeam).PrimaryShine;
        allText.Add(spriteTextLine);

        // Sprite names come from the lowercased enum name, for example Eggman gives
        // "portrait-eggman", "portrait-eggman-c1" and "portrait-eggman-c2".
        portrait.sprite = GameResources.GetSprite("portrait-" + PlayerType.ToString().ToLower());
        portraitC1.sprite = GameResources.GetSprite("portrait-" + PlayerType.ToString().ToLower() + "-c1");
        portraitC2.sprite = GameResources.GetSprite("portrait-" + PlayerType.ToString().ToLower() + "-c2");

        // The speed and fight lines fill a localized format string with a five-character bar built
        // by getStatChars.
        var stat = string.Format(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StatSpeed____), getStatChars(Player.GetPlayerStatSpeed(PlayerType)));
        var spriteText = new SpriteText("tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, -100000, stat);
        spriteText.Transform.localScale = Vector3.one;
        spriteText.SortingOrder = 2;
        spriteText.Transform.parent = transform.parent;
        spriteText.Transform.localPosition = new Vector3(transform.localPosition.x + textWidth, transform.localPosition.y + 0.03f, 0);
        spriteText.CenterText();
        allText.Add(spriteText);
        stat = string.Format(GameResources.GetCurrentLanguageText(GameResources.LanguageKeys.StatFight____), getStatChars(Player.GetPlayerStatFight(PlayerType)));
        spriteText = new SpriteText("tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, -100000, stat);
        spriteText.Transform.localScale = Vector3.one;
        spriteText.SortingOrder = 2;
        spriteText.Transform.parent = transform.parent;
        spriteText.Transform.localPosition = new Vector3(transform.localPosition.x + textWidth, transform.localPosition.y - 0.04f, 0);
        spriteText.CenterText();
        allText.Add(spriteText);

        // The shots line shows the string from Player.GetPlayerStatShots directly, with no bar.
        SpriteText spriteText2 = new SpriteText("tinyfont", GameResources.GetAllSprites(), GameResources.TinyFontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.05f, -100000, Player.GetPlayerStatShots(PlayerType));
        spriteText2.Transform.localScale = Vector3.one;
        spriteText2.SortingOrder = 2;
        spriteText2.Transform.parent = transform.parent;
        spriteText2.Transform.localPosition = new Vector3(transform.localPosition.x + textWidth, transform.localPosition.y - 0.11f, 0);
        spriteText2.CenterText();
        allText.Add(spriteText2);
    }

    /// <summary>
    /// Builds a fixed five-character bar that has one character for each index 0 to 4. The first
    /// kind is used while stat is greater than the index, so stat 3 gives three "\x03" followed by
    /// two "\x01". A stat of 0 or below gives all "\x01", and 5 or more gives all "\x03".
    /// </summary>
    private string getStatChars(int stat)
    {
        var rtn = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            if (stat > i)
            {
                rtn += "\x03";
            }
            else
            {
                rtn += "\x01";
            }
        }
        return rtn;
    }

    /// <summary>
    /// Tints only the two colour layers; the base portrait keeps its own colours.
    /// </summary>
    internal void SetColor(Color color1, Color color2)
    {
        portraitC1.color = color1;
        portraitC2.color = color2;
    }

    public void AddPlayer(int playerId)
    {
        if (!playersInSlot.Contains(playerId))
        {
            playersInSlot.Add(playerId);
        }
    }

    public void RemovePlayer(int playerId)
    {
        if (playersInSlot.Contains(playerId))
        {
            playersInSlot.Remove(playerId);
        }
    }

    public bool HasPlayer(int playerId)
    {
        return playersInSlot.Contains(playerId);
    }

    /// <summary>
    /// Returns a copy, so callers can change the list without affecting the slot.
    /// </summary>
    public List<int> GetAllPlayers()
    {
        return new List<int>(playersInSlot.ToArray());
    }

    public void SetKey(string key)
    {
        this.key = key;
    }

    void Start()
    {
    }

    /// <summary>
    /// Does nothing unless the global UI id matches this slot's screen.
    /// </summary>
    void Update()
    {
        if (GameGlobal.UI_ID != UI_ID)
        {
            return;
        }

        // Uses the disabled flag from the previous frame, so a locked slot drops any players that
        // were assigned to it.
        if (disabled)
        {
            playersInSlot.Clear();
        }

        if (lastKnownPlayerType != PlayerType)
        {
            Init(isHomeTeam);
        }

        // Fades the highlight toward black; OnTriggerStay2D sets it to white on a successful
        // assignment, so each assignment shows a short flash.
        slotRenderer.color = Color.Lerp(slotRenderer.color, Color.black, Time.deltaTime * 4);
        spriteTextLine.Transform.localScale = Vector3.one;
        // The slot counts as locked only when a game is active, it has an unlocked list, and that
        // list lacks PlayerType. Without an active game or a list, the slot is treated as
        // unlocked.
        if (GameGlobal.ActiveGame != null && GameGlobal.ActiveGame.UnlockedPlayers != null && !GameGlobal.ActiveGame.UnlockedPlayers.Contains(PlayerType))
        {
            disabled = true;
            foreach (var item in allRenderers)
            {
                item.color = new Color(item.color.r, item.color.g, item.color.b, 0.4f);
            }

            foreach (var item in allText)
            {
                item.Color = new Color(item.Color.r, item.Color.g, item.Color.b, 0.4f);
            }

            lockRenderer.enabled = true;
        }
        else
        {
            // Alpha is restored only on the locked-to-unlocked transition, so unlocked slots do
            // not rewrite their colours every frame.
            if (disabled)
            {
                foreach (var item in allRenderers)
                {
                    item.color = new Color(item.color.r, item.color.g, item.color.b, 1f);
                }
                foreach (var item in allText)
                {
                    item.Color = new Color(item.Color.r, item.Color.g, item.Color.b, 1f);
                }
                lockRenderer.enabled = false;
            }
            disabled = false;
        }
    }

    /// <summary>
    /// Runs on every physics step while a collider overlaps the slot, so SetPlayerToSlot is called
    /// repeatedly during the overlap.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (disabled)
        {
            return;
        }
        var name = other.gameObject.name;

        if (GameGlobal.UI_ID != UI_ID)
        {
            return;
        }

        // Icon colliders carry their player id in the object name, and IconBase.GetIdFromName
        // extracts it.
        if (name.Contains("player icon collider "))
        {
            var id = IconBase.GetIdFromName(name);
            bool worked = this.SceneScript.SetPlayerToSlot(IsHomeTeam, SlotId, id);
            if (worked)
            {
                slotRenderer.color = Color.white;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        var name = other.gameObject.name;

        // Strips the prefix and parses what remains as the id, for example "player icon collider
        // 2" gives 2.
        if (name.Contains("player icon collider "))
        {
            name = name.Replace("player icon collider ", string.Empty);
            var id = int.Parse(name);
            RemovePlayer(id);
        }
    }
}
