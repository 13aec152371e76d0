/*
 * Drives the floating head icon. Init caches the bubble and two digit renderers and puts the
 * digits one sorting step above the bubble, and the setters then change sprites, colors, shape and
 * sort order. Non-CPU icons track other icon colliders that overlap them. GrabChild attaches the
 * first of these, Update then carries that icon 0.3 units above this one with the up-pointing
 * shape, and DropChild releases it. Most setters use the cached renderers, so Init, which Start
 * runs, must come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script applied to the player icon prefab, which is the head-icon that floats above each character.
/// It controls the sprites between sets of numbers on the bubble.
/// </summary>
public class PlayerIconScript : MonoBehaviour {

    // Fields -------------------------------------------------------------
    // Shape enums for choosing which texture to display on the icon's shape. 
    // Supports different shapes for the different colored-backgrounds, and optional arrow textures for pointing to other characters.
    public enum Shapes { HomePointUp, AwayPointUp, HomePointLeft, AwayPointLeft, HomePointRight, AwayPointRight, Circle, PointUp }

    // True from the moment after Init() is called, to the end of the game scene.
    private bool initialized;
    /// <summary>
    /// The lock guards Init so the setup runs only once, even if Init is called again.
    /// </summary>
    private object locky = new object();

    // Sprite components for the circle and the two numbers, to easily change the colors and shape.
    private SpriteRenderer bubble;
    private SpriteRenderer number1;
    private SpriteRenderer number2;

    private SpriteText debugText;

    public int number;

    public Vector3 DebugMovement = Vector3.zero;

    public string DEBUG = String.Empty;

    /// <summary>
    /// isCpu is fixed by the first Init call, so Start's Init(false) does not override an earlier
    /// Init(true).
    /// </summary>
    private bool isCpu;
    private GameObject childIcon;

    /// <summary>
    /// Holds the colliders of other icons now overlapping this one, with no duplicates, and is
    /// filled only for non-CPU icons.
    /// </summary>
    List<GameObject> whosTouchingMe = new List<GameObject>();

    //-------------------------------------
    public bool HasChild {
        get { return childIcon != null; }
    }
    
    //-------------------------------------
    public bool TouchingCpu {
        get { return whosTouchingMe.Count > 0; }
    }

    // Methods ------------------------------------------------------------
    // Fetches the components and sets the sort order.
    public void Init(bool isCpu = false) {
        lock (locky) {
            if (!initialized) {
                this.isCpu = isCpu;
                bubble = GetComponent<SpriteRenderer>();
                bubble.sortingOrder = 32000;
                number1 = transform.FindChild("player-number-1").GetComponent<SpriteRenderer>();
                number1.sortingOrder = 32001;
                number2 = transform.FindChild("player-number-2").GetComponent<SpriteRenderer>();
                number2.sortingOrder = 32001;
                initialized = true;
            }
        }
    }

    //-------------------------------------
    public void SetActive(bool active) {
        bubble.enabled = active;
        number1.enabled = active;
        number2.enabled = active;
    }

    // Calculates the id number sprites for the two numbers.
    public void SetIconToPlayerId(int id) {
        number1.sprite = GameResources.GetSprite("player-numbers_" + 11); // p
        number2.sprite = GameResources.GetSprite("player-numbers_" + id);
    }

    public void SetNumber(int number) {
        // The parameter hides the public number field, so only the parameter is clamped and used;
        // the field is not changed here.
        number = Mathf.Clamp(number, 0, 99);

        // Before Init the renderers are null and the method does nothing.
        if (number1 != null && number2 != null) {
            string num1 = "0";
            string num2;

            // 42 gives the digits 4 and 2, and 7 gives 0 and 7.
            if (number > 9) {
                num1 = number.ToString().Substring(0, 1);
                num2 = number.ToString().Substring(1, 1);
            } else {
                num2 = number.ToString();
            }

            // CPU icons always show sprites 10 and 11, whatever the number.
            if (isCpu) {
                num1 = "10";
                num2 = "11";
            }

            number1.sprite = GameResources.GetSprite("player-numbers_" + num1);
            number2.sprite = GameResources.GetSprite("player-numbers_" + num2);
        }
    }

    public void SetColors(Color bubbleColor, Color numberColor) {
        bubble.color = bubbleColor;
        number1.color = numberColor;
        number2.color = numberColor;
    }

    public void SwapIconColors() {
        // Order matters. With a white bubble and black digits, number1 becomes white, the bubble
        // takes number2's black, and number2 copies number1's new white.
        number1.color = bubble.color;
        bubble.color = number2.color;
        number2.color = number1.color;
    }

    public void ResetColorsAndShape() {
        ResetColors();
        SetShape(Shapes.Circle);
    }

    public void ResetColors() {
        SetColors(Color.white, Color.black);
    }

    public void SetShape(Shapes shape) {
        // The enum value is the sprite index, so Circle gives player-icons_6 and PointUp gives
        // player-icons_7.
        SetShape("player-icons_" + (int)shape);
    }

    public void SetShape(string sprite) {
        bubble.sprite = GameResources.GetSprite(sprite);
    }

    public void SetSortOrder(int index) {
        bubble.sortingOrder = index;
        number1.sortingOrder = index + 1;
        number2.sortingOrder = number1.sortingOrder;
    }

    //-------------------------------------
    public bool DropChild() {
        // The released icon is reset before the reference is cleared, and this icon goes back to a
        // circle.
        if (childIcon != null) {
            childIcon.transform.parent.GetComponent<PlayerIconScript>().ResetColorsAndShape();
            childIcon = null;
            SetShape(Shapes.Circle);
            return true;
        }
        return false;
    }

    //-------------------------------------
    public bool GrabChild() {
        // This takes the first touching icon only when none is held. The held object is a collider
        // whose parent carries the PlayerIconScript and gets moved.
        if (childIcon == null && whosTouchingMe.Count > 0) {
            childIcon = whosTouchingMe[0];
            childIcon.transform.parent.GetComponent<PlayerIconScript>().ResetColorsAndShape();
            return true;
        }
        return false;
    }

    //-------------------------------------
    void Start() {
        Init(false);
	}

	//-------------------------------------
	void Update() {
        if (childIcon != null) {
            // The child's parent is moved every frame and PointUp is set again, so the shape stays
            // while a child is held.
            childIcon.transform.parent.position = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
            SetShape(Shapes.PointUp);
        }
	}

    //-------------------------------------
    void OnTriggerStay2D(Collider2D other) {
        String gameObjectName = other.gameObject.name;
        if (gameObjectName.Contains("player icon collider ")) {
            int charId = IconBase.GetIdFromName(gameObjectName);
            // Only colliders whose name yields a negative id are tracked, and CPU icons track
            // none. The Contains check stops this every-step callback from adding duplicates.
            if (!isCpu && charId < 0) {
                if (!whosTouchingMe.Contains(other.gameObject)) {
                    whosTouchingMe.Add(other.gameObject);
                }
            }
        }
    }

    //-------------------------------------
    void OnTriggerExit2D(Collider2D other) {
        String gameObjectName = other.gameObject.name;
        if (gameObjectName.Contains("player icon collider ")) {
            int charId = IconBase.GetIdFromName(gameObjectName);
            // This uses the same filter as on stay, so an object is removed under the same rule
            // that added it.
            if (!isCpu && charId < 0) {
                if (whosTouchingMe.Contains(other.gameObject)) {
                    whosTouchingMe.Remove(other.gameObject);
                }
            } 
        }
    }
}
