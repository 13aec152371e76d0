/*
 * A plus/minus control that leaves the stepping rule to GameGlobal.SetNextMinPlayers and
 * SetPrevMinPlayers and shows MinPlayers afterward.
 */
using UnityEngine;

public class MinPlayersOptionsScript : PlusMinusOptionsScript {

    public override void Plus()
    {
        PlusPlayers();
    }

    public override void Minus()
    {
        MinusPlayers();
    }

    public void PlusPlayers()
    {
        GameGlobal.SetNextMinPlayers();
        // The int cast shows MinPlayers as a number.
        spriteTextValue.ReplaceText(((int)GameGlobal.MinPlayers).ToString());
    }

    public void MinusPlayers()
    {
        GameGlobal.SetPrevMinPlayers();
        spriteTextValue.ReplaceText(((int)GameGlobal.MinPlayers).ToString());
    }

    protected override void Start()
    {
        Init();
        spriteTextValue.ReplaceText(((int)GameGlobal.MinPlayers).ToString());
    }

    /// <summary>
    /// No per-frame work; the text changes only on a press or at Start.
    /// </summary>
    protected override void Update()
    {
    }
}
