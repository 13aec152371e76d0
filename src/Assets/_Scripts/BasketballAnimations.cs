/*
 * Fits the basketball character's frames into the shared table: base.Init fills every state, and
 * the indexer then replaces most of them. QuickShotStart, PassStart, TipOff, Stunned and PreDunk
 * keep the base data. Entries that set no Rate, such as MoveOffense, run at the default of 10 fps.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasketballAnimations : Animations
{
    #region Init
    /// <summary>
    /// Adds to the dictionary used to infer the atlas frames used for a spritescript state
    /// </summary>
    public override void Init()
    {
        // must come before the indexer writes, because the base Add calls throw on a key that
        // already exists.
        base.Init();

        // default Rate 10, so over turns true once (int)(t * 10) > 1, from 0.2 s.
        animationDatas[CharacterSpriteScript.AnimationStates.IdleDefense] =
            new AnimationData() { SingleFrame = 225 };
        // Rate 1 swaps the frame once a second: 241 for t in [0,1), 242 in [1,2), then back to
        // 241.
        animationDatas[CharacterSpriteScript.AnimationStates.IdleOffense] = 
            new AnimationData() { Rate = 1, FrameList = new List<int>{241, 242}, Loop=true};

        // shared Rate for the two defensive movement loops.
        int moveratef = 10;

        // move
        animationDatas[CharacterSpriteScript.AnimationStates.MoveDefense] =
            new AnimationData() { Rate = moveratef, Frames = 6, StartFrame = 17, Loop = true };

        // turbo
        animationDatas[CharacterSpriteScript.AnimationStates.TurboDefense] =
            new AnimationData() { Rate = moveratef, Frames = 6, StartFrame = 33, Loop = true };

        // move with ball
        animationDatas[CharacterSpriteScript.AnimationStates.MoveOffense] =
            new AnimationData() { FrameList = new List<int> { 49, 50, 51, 52, 53, 54 }, Loop = true };

        // turbo with ball
        animationDatas[CharacterSpriteScript.AnimationStates.TurboOffense] =
            new AnimationData() { Rate = 15, FrameList = new List<int> { 65, 66, 67, 68, 69, 70 }, Loop = true };

        #region shots

        // quick shot animation
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShot] =
            new AnimationData() { Rate = 10, FrameList = new List<int>{81} };
        // three equal entries at 8 fps hold frame 82 and only set over at 3/8 = 0.375 s, so
        // repeating an entry lengthens the hold.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotJump] =
            new AnimationData() { Rate = 8, FrameList = new List<int> { 82, 82, 82 } };
        // A one-entry list finishes when (int)(t * 4) reaches 1, at 0.25 s. A SingleFrame entry at
        // the same Rate would wait for 2/Rate, which is 0.5 s.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotShoot] =
            new AnimationData() { Rate = 4, FrameList = new List<int> { 83} };

        // chargeshot animation
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotCharge] =
            new AnimationData() { Loop = true, Rate = 20, Frames = 4, StartFrame = 97 };
        // over from 2/12 ≈ 0.167 s.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShot] =
            new AnimationData() { Rate = 12, SingleFrame = 101 }; // a hold
        // Rate 99 makes over turn true at about 0.02 s, almost as soon as the state starts.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotJump] =
            new AnimationData() { Rate=99,  SingleFrame = 101 }; // a hold
        // like the quick shot release: 102 for 0.25 s, then over.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotShoot] =
            new AnimationData() { Rate = 4, FrameList = new List<int> { 102 } };

        #endregion

        // pass
        animationDatas[CharacterSpriteScript.AnimationStates.Pass] = new AnimationData() { SingleFrame = 114 };

        // steal
        animationDatas[CharacterSpriteScript.AnimationStates.StealFight] =
            new AnimationData() { Rate = 20, FrameList = new List<int> { 147, 148, 149, 149, 148, 147 } };

        // knocked down
        animationDatas[CharacterSpriteScript.AnimationStates.KnockedDown] =
            new AnimationData() { Rate = 10, Frames = 3, StartFrame = 177 };

        // winner
        animationDatas[CharacterSpriteScript.AnimationStates.Winner] =
            new AnimationData() { Name = "winning", Rate = 10, FrameList = new List<int>{193, 194, 195, 194}, Loop = true };

        // Loser
        animationDatas[CharacterSpriteScript.AnimationStates.Loser] =
            new AnimationData() { Name="losing", Rate = 6, FrameList = new List<int> { 209, 210, 211, 210 }, Loop = true  };
    }
    #endregion
}
