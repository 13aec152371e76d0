/*
 * Tailors the shared animation table to the baseball character by running the base Init and then
 * overwriting entries by key. Every state in the base table gets a new entry except QuickShotStart
 * and PreDunk, which keep the base data. At runtime, GetFramePlayer looks up the state and turns
 * the elapsed seconds into an atlas frame using each entry's Rate, Loop and frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseballAnimations : Animations
{
    #region Init
    /// <summary>
    /// Adds to the dictionary used to infer the atlas frames used for a spritescript state
    /// </summary>
    public override void Init()
    {
        // base.Init has to run first: it fills the table with Dictionary.Add, which throws on a
        // key that is already present, so it would fail if it ran after the assignments below.
        base.Init();

        // Looping consecutive frames give 225 + (int)(t * 7) % 4. At t = 0.5 s, (int)3.5 = 3, so
        // the frame shown is 228.
        animationDatas[CharacterSpriteScript.AnimationStates.IdleDefense] =
            new AnimationData() { Rate = 7, Frames = 4, StartFrame = 225, Loop = true };

        // 13 entries at 15 fps make one cycle about 0.87 s long. Across the wrap, the four 241s at
        // the end and the four at the start join into eight steps on 241, about 0.53 s.
        animationDatas[CharacterSpriteScript.AnimationStates.IdleOffense] = // offense just walks from foot to foot
            new AnimationData()
            {
                Rate = 15,
                FrameList = new List<int> { 241, 241, 241, 241, 242, 243, 244, 245, 246, 241, 241, 241, 241 },
                Loop = true
            };

        // shared by the four move states and Winner, so changing it speeds up or slows down all of
        // them together.
        int moverate = 15;

        // move
        animationDatas[CharacterSpriteScript.AnimationStates.MoveDefense] =
            new AnimationData() { Rate = moverate, Frames = 6, StartFrame = 33, Loop = true };

        // turbo
        animationDatas[CharacterSpriteScript.AnimationStates.TurboDefense] =
            new AnimationData() { Rate = moverate, Frames = 6, StartFrame = 65, Loop = true };

        // move with ball
        animationDatas[CharacterSpriteScript.AnimationStates.MoveOffense] =
            new AnimationData() { Rate = moverate, Frames = 6, StartFrame = 49, Loop = true };

        // turbo with ball
        animationDatas[CharacterSpriteScript.AnimationStates.TurboOffense] =
            new AnimationData() { Rate = moverate, Frames = 6, StartFrame = 65, Loop = true };

        #region shots

        // quick shot animation
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShot] =
            new AnimationData() { Rate = 99, SingleFrame = 81 };
        // Not looping, so the index is (int)(t * 20) until it reaches 9. From t = 0.45 s, over is
        // true and 90 stays on screen.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotJump] =
                        new AnimationData() { Rate = 20, FrameList = new List<int> { 82, 83, 84, 85, 86, 87, 88, 89, 90 } };
        // two entries at 26 fps, so over turns true at 2/26 ≈ 0.077 s, holding 92.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotShoot] =
                        new AnimationData() { Rate = 26, FrameList = new List<int> { 91, 92 } };

        // chargeshot animation
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotCharge] =
            new AnimationData() { Rate = 15, Loop = true, Frames = 5, StartFrame = 97 };
        // a single frame sets over once (int)(t * 15) > 1, i.e. from 2/15 ≈ 0.13 s.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShot] =
                        new AnimationData() { Rate = 15, SingleFrame = 102 };
        // plays 103, 104, 105, one every 1/18 s. From 3/18 ≈ 0.167 s, over is true and it holds
        // 105.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotJump] =
            new AnimationData() { Rate = 18, Frames = 3, StartFrame = 103 };
        // the low Rate keeps 107 up for 0.4 s before over turns true.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotShoot] =
            new AnimationData() { Rate = 5, SingleFrame = 107 };

        #endregion

        // pass
        animationDatas[CharacterSpriteScript.AnimationStates.PassStart] =
            new AnimationData() { Rate = 15, SingleFrame = 83 };
        // shows 84, then 106 after 1/15 s. At 2/15 s it stops on 106 with over set.
        animationDatas[CharacterSpriteScript.AnimationStates.Pass] =
            new AnimationData() { Rate = 15, FrameList = new List<int> { 84, 106 } };

        // tipoff
        animationDatas[CharacterSpriteScript.AnimationStates.TipOff] =
            new AnimationData() { Rate = 20, Frames = 5, StartFrame = 129 };

        // steal
        // Use Rate to control animation speed, 
        // and Loop value to choose whether or not it repeats forever.
        animationDatas[CharacterSpriteScript.AnimationStates.StealFight] =
            new AnimationData() { Rate = 15, FrameList = new List<int> { 145, 146, 147 } };

        // stunned
        animationDatas[CharacterSpriteScript.AnimationStates.Stunned] =
            new AnimationData() { Rate = 15, FrameList = new List<int> { 161, 162, 163 } };

        // knocked down
        animationDatas[CharacterSpriteScript.AnimationStates.KnockedDown] =
            new AnimationData() { Rate = 15, FrameList = new List<int> { 177, 178, 179, 180 } };

        // winner
        animationDatas[CharacterSpriteScript.AnimationStates.Winner] =
            new AnimationData() { Loop = true, Rate = moverate, Frames = 6, StartFrame = 193 };

        // Loser
        animationDatas[CharacterSpriteScript.AnimationStates.Loser] =
            new AnimationData() { Loop = true, Rate = 12, Frames = 6, StartFrame = 209 };
    }
    #endregion
}
