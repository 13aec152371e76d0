/*
 * Checkbox that switches one ball type on or off in the active game. Toggle flips the flag but
 * will not let the last active ball type be turned off.
 */
using UnityEngine;

public class BallTypeOptionsScript : CheckboxOptionsScript {

    public Ball.Types BallType;

    /**
     * What should happen when this button is pressed.
     */
    public override void Toggle() {
        GameGlobal.ActiveGame.BallActive[BallType] = !GameGlobal.ActiveGame.BallActive[BallType];
        // If the flip left no type active, the flag is restored. For example, toggling off Basket
        // when it is the only active type puts it back to true, and the checkbox stays checked.
        bool ballActive = false;
        for(int i = 0; i < (int)Ball.Types.END; i++) {
            if(GameGlobal.ActiveGame.BallActive[(Ball.Types)i]) {
                ballActive = true;
                break;
            }
        }
        if(!ballActive) {
            GameGlobal.ActiveGame.BallActive[BallType] = true;
        }
        UpdateImage(GameGlobal.ActiveGame.BallActive[BallType]);
    }

    public override void Init() {
        // LanguageKey must be set before base.Init, which creates the label from it.
        LanguageKey = GameResources.GetLanguageKeyForBallType(BallType);
        base.Init();
        UpdateImage(GameGlobal.ActiveGame.BallActive[BallType]);
        Gobs.UseDefaultImages = false;
    }
}
