/*
 * Starts from base.Init and then rewrites every base state except PreDunk. Several entries repeat
 * the base values, but StealFight and Winner flip looping (StealFight now stops after one pass,
 * Winner now repeats). ChargeShotCharge loops frames 193–194, the same frames as Winner.
 */
using System.Collections.Generic;
using UnityEngine;

public class RollerAnimation : Animations
{
    #region Init

    /// <summary>
    /// Adds to the dictionary used to infer the atlas frames used for a spritescript state
    /// </summary>
    public override void Init()
    {
        // must come first, because the base Add calls throw on keys that already exist.
        base.Init(); // most frames are the same

        // same single frame as the base, so over again turns true at 0.2 s.
        animationDatas[CharacterSpriteScript.AnimationStates.IdleDefense] = new AnimationData() { SingleFrame = 129 };
        animationDatas[CharacterSpriteScript.AnimationStates.IdleOffense] = new AnimationData() { SingleFrame = 129 };

        // six entries at the default 10 fps give a 0.6 s loop, with 17 and 19 each held for two
        // steps.
        animationDatas[CharacterSpriteScript.AnimationStates.MoveDefense] =
            new AnimationData() { Loop = true, FrameList = new List<int> { 17, 17, 18, 19, 19, 18 } };

        // turbo
        animationDatas[CharacterSpriteScript.AnimationStates.TurboDefense] =
            new AnimationData() { Loop = true, FrameList = new List<int> { 33, 34, 35, 34 } };
        // same two-step holds as MoveDefense on the with-ball row.
        animationDatas[CharacterSpriteScript.AnimationStates.MoveOffense] =
            new AnimationData() { Loop = true, FrameList = new List<int> { 49, 49, 50, 51, 51, 50} };

        // turbo with ball
        animationDatas[CharacterSpriteScript.AnimationStates.TurboOffense] =
            new AnimationData() { Loop = true, FrameList = new List<int> { 65, 66, 67, 66 } };

        //quick shot animation
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotStart] = new AnimationData() { Rate = 6, SingleFrame = 81 };
        // Rate 14 sets over at 2/14 ≈ 0.14 s.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShot] = new AnimationData() { Rate = 14, SingleFrame = 82 };
        // 83 then 84, 0.05 s each. From 0.1 s, over is true, holding 84.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotJump] = new AnimationData() {Rate=20,  FrameList = new List<int> { 83, 84 } };
        // shows the same 84 the jump ended on, with over from 0.2 s.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotShoot] = new AnimationData() { Rate = 10, SingleFrame = 84 };
        
        // chargeshot animation
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotCharge] = 
            new AnimationData() { Rate = 10, Loop=true, Frames = 2, StartFrame = 193 };
        // over from ≈0.14 s, matching QuickShot.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShot] =
            new AnimationData() { Rate = 14, SingleFrame = 101 };
        // four entries at 20 fps end at 0.2 s on 105.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotJump] =
            new AnimationData() { Rate = 20, FrameList = new List<int>{102, 103, 104, 105} };
        // reuses quick shot frame 84, with over from 0.2 s.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotShoot] =
            new AnimationData() { Rate = 10, SingleFrame = 84 };

        // pass
        animationDatas[CharacterSpriteScript.AnimationStates.PassStart] = 
            new AnimationData() { SingleFrame = 113 };
        // matches the base entry: 114, then 115, stopping at 0.1 s.
        animationDatas[CharacterSpriteScript.AnimationStates.Pass] =  
            new AnimationData() { Rate=20, FrameList = new List<int> { 114, 115 } };

        // tipoff
        animationDatas[CharacterSpriteScript.AnimationStates.TipOff] =
            new AnimationData() { Rate = 20, Frames = 3, StartFrame = 129 } ;

        // steal
        animationDatas[CharacterSpriteScript.AnimationStates.StealFight] =
            new AnimationData() {Rate=20, Frames=3, StartFrame=145};

        // stunned
        animationDatas[CharacterSpriteScript.AnimationStates.Stunned] =
            new AnimationData() { Rate = 10, Frames = 3, StartFrame = 161 };

        // knocked down
        animationDatas[CharacterSpriteScript.AnimationStates.KnockedDown] =
            new AnimationData() { Rate = 10, Frames = 5, StartFrame = 177 };

        // winner
        animationDatas[CharacterSpriteScript.AnimationStates.Winner] =
            new AnimationData() { Name = "winning", Rate = 10, Frames = 2, StartFrame = 193, Loop = true };

        // Loser
        animationDatas[CharacterSpriteScript.AnimationStates.Loser] =
            new AnimationData() { Rate = 5, Frames = 2, StartFrame = 209, Loop = true };

    }
    #endregion
}
