/*
 * Changes only the quick shot and charge shot states, StealFight, KnockedDown, Winner and Loser.
 * After base.Init, the idle, move, turbo, pass, TipOff, Stunned and PreDunk entries keep their
 * base data.
 */
using System.Collections.Generic;
using UnityEngine;

public class FootballAnimations : Animations
{
    // just set the parts that are different. 
    public override void Init()
    {
        // needed first: the base Add calls would throw if these keys had already been written.
        base.Init();
        #region shots

        // quick shot animation
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotStart] = new AnimationData() { SingleFrame = 82 };
        // Rate 20 ends this hold at 2/20 = 0.1 s. The next line's Rate 40 ends it at 0.05 s.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShot] = new AnimationData() {Rate=20, SingleFrame = 82};
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotJump] = new AnimationData() {Rate=40, SingleFrame = 82};
        // Rate 6 keeps 83 up for 2/6 ≈ 0.33 s.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotShoot] = new AnimationData() { Rate = 6, SingleFrame = 83 };

        // chargeshot animation
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotCharge] =
            new AnimationData() { Rate = 20, Loop = true, Frames = 3, StartFrame = 97 };
        // over from 0.1 s.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShot] =
            new AnimationData() { Rate = 20, SingleFrame = 99 }; // a hold
        // consecutive 100 then 101 at 40 fps. From 0.05 s it holds 101 with over set.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotJump] =
            new AnimationData() { Rate = 40, Frames = 2, StartFrame = 100 };
        // Rate 3 holds 102 for about 0.67 s, the longest of the shot holds here.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotShoot] =
            new AnimationData() { Rate = 3, SingleFrame = 102 };

        #endregion

        // steal
        animationDatas[CharacterSpriteScript.AnimationStates.StealFight] =
           new AnimationData() { Rate = 10, Frames = 4, FrameList = new List<int>{145, 146, 147, 148, 148, 148, 148}};

        // knocked down
        animationDatas[CharacterSpriteScript.AnimationStates.KnockedDown] =
            new AnimationData() { Rate = 10, Frames = 3, StartFrame = 177 };

        // winner
        animationDatas[CharacterSpriteScript.AnimationStates.Winner] =
            new AnimationData() { Name = "winning", Rate = 10, FrameList = new List<int>{193, 194, 195, 194}, Loop = true };

        // Loser
        animationDatas[CharacterSpriteScript.AnimationStates.Loser] =
            new AnimationData() { Rate = 8, FrameList = new List<int> { 209, 210, 211, 210 }, Loop = true };
    }
}
