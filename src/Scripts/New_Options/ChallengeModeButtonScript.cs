/*
 * Steps GameGlobal.CurrentChallengeLevel up with Next and down with Prev; these methods apply no
 * bounds.
 */
using UnityEngine;

public class ChallengeModeButtonScript : GameOptionsButtonScript {

    public ChallengeModeButtonScript() {}

    public void Next() {
        GameGlobal.CurrentChallengeLevel++;
    }

    public void Prev() {
        GameGlobal.CurrentChallengeLevel--;
    }

}
