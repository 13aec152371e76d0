/*
 * Fits the hockey character's frames onto the shared table: base.Init fills every state, and most
 * are then replaced by key. IdleDefense, IdleOffense, QuickShotStart, PassStart, Stunned and
 * PreDunk keep the base data. Many entries use frame lists with repeated numbers, so a pose stays
 * up for several steps without needing a separate timing field.
 */
using System.Collections.Generic;
using UnityEngine;

public class HockeyAnimation : Animations
{
    public override void Init()
    {
        // must run before the writes below, since its Add calls throw on duplicate keys.
        base.Init();
        // no Rate, so the default 10 fps applies: 10 entries give a 1 s cycle, with 17 and 20 each
        // held for 0.3 s.
        animationDatas[CharacterSpriteScript.AnimationStates.MoveDefense] =
             new AnimationData() { FrameList = new List<int> { 17, 17, 17, 18, 19, 20, 20, 20, 21, 22 }, Loop = true };
        // 18 entries at the default 10 fps give a 1.8 s loop that borrows frames from both move
        // rows.
        animationDatas[CharacterSpriteScript.AnimationStates.TurboDefense] =
            new AnimationData() { FrameList = new List<int> { 33, 34, 35, 36, 37, 38, 49,50,51, 52, 53, 54, 17, 18, 19, 20, 21, 22 }, Loop = true };

        // (int)(t * 5) % 12 picks the entry, so one cycle takes 2.4 s.
        animationDatas[CharacterSpriteScript.AnimationStates.MoveOffense] =
            new AnimationData() { Rate = 5, FrameList = new List<int> { 49, 49, 50, 51, 51, 50, 52, 52, 53, 54, 54, 53 }, Loop = true }; 
        // 24 entries at 5 fps make a 4.8 s cycle. Because the index wraps to 0, frames 33–36
        // replay at the start of every cycle.
        animationDatas[CharacterSpriteScript.AnimationStates.TurboOffense] =
            new AnimationData() { Rate = 5, FrameList = new List<int> { 33, 34, 35, 36, 68, 69, 70, 69, 65, 66, 67, 66, 68, 69, 70, 69, 65, 66, 67, 66, 68, 69, 70, 69 }, Loop = true };

        #region shots

        // quick shot animation
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShot] =
            new AnimationData() { Rate = 90, SingleFrame = 81 };
        // Rate 90 sets over at 2/90 ≈ 0.022 s.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotJump] =
            new AnimationData() { Rate = 90, SingleFrame = 81 };
        // 82 for 0.1 s, then 83 for four steps (0.4 s). Over turns true at 0.5 s, holding 83.
        animationDatas[CharacterSpriteScript.AnimationStates.QuickShotShoot] =
            new AnimationData() { Rate = 10, FrameList = new List<int> { 82, 83, 83, 83, 83} };

        // chargeshot animation
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotCharge] =
            new AnimationData() { Rate = 30, Loop=true, Frames = 3, StartFrame = 97 };
        // over after ≈0.022 s.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShot] =
            new AnimationData() { Rate = 90, SingleFrame = 100 }; // actually, is single frame... pause
        // same as ChargeShot, so over again turns true after ≈0.022 s.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotJump] =
            new AnimationData() { Rate = 90, SingleFrame = 100 }; // actually, is single
        // 100, 101 and 102 at 0.1 s each, then 83 for 0.3 s. It stops at 0.6 s with over set.
        animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotShoot] =
            new AnimationData() { Rate = 10, FrameList = new List<int> { 100, 101, 102, 83, 83, 83 } }; // heavy on 83

        #endregion

        // pass
        animationDatas[CharacterSpriteScript.AnimationStates.Pass] = new AnimationData() { SingleFrame = 114 };

        // tipoff
        animationDatas[CharacterSpriteScript.AnimationStates.TipOff] =
                     new AnimationData() { Rate = 20, Frames = 4, StartFrame = 129 };

        // steal
        animationDatas[CharacterSpriteScript.AnimationStates.StealFight] =
            new AnimationData() { Rate = 15, FrameList = new List<int> { 33,34,35,36 } };

        // knocked down
        animationDatas[CharacterSpriteScript.AnimationStates.KnockedDown] =
            new AnimationData() { Rate = 10, Frames = 3, StartFrame = 177 };

        // winner
        animationDatas[CharacterSpriteScript.AnimationStates.Winner] =
            new AnimationData() { Name = "winning", Rate = 10, FrameList = new List<int> 
            { 193, 194, 194, 195, 196, 196, 196, 196, 196, 196, 196, 196 }, Loop = true };

        // Loser
        animationDatas[CharacterSpriteScript.AnimationStates.Loser] =
            new AnimationData() { Rate = 5, Frames = 4, StartFrame = 209, Loop = true };
    }
}
