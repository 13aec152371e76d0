/*
 * A plus/minus control that steps GameGlobal.MaxPoints by 5 per press, so 20 becomes 25, and shows
 * the new total.
 */
using UnityEngine;

public class MaxPointsOptionsScript : PlusMinusOptionsScript {

    public override void Plus()
    {
        GameGlobal.MaxPoints += 5;
        spriteTextValue.ReplaceText("  ");  // Text isn't properly clearing
        spriteTextValue.ReplaceText(GameGlobal.MaxPoints.ToString());
    }

    public override void Minus()
    {
        GameGlobal.MaxPoints -= 5;
        spriteTextValue.ReplaceText("  ");  // Text isn't properly clearing
        spriteTextValue.ReplaceText(GameGlobal.MaxPoints.ToString());
    }

    protected override void Start()
    {
        Init();
        spriteTextValue.ReplaceText(GameGlobal.MaxPoints.ToString());
    }

    /// <summary>
    /// Overrides the base Update with nothing, so the text changes only on Plus, Minus and Start.
    /// </summary>
    protected override void Update()
    {
    }
}
