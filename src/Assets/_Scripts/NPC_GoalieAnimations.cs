/*
 * Gives this character its own small table with no base entries: nine states, each added once with
 * Add, so any other state logs an error and returns frame 0.
 */
using System.Collections.Generic;
using UnityEngine;


public class NPC_GoalieAnimations : Animations
{

    public override void Init()
    {

        // default Rate 10, so over turns true from 0.2 s.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.IdleDefense, new AnimationData() { SingleFrame = 17});
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveDefense, new AnimationData() { FrameList = new List<int>{17,18,19,18}, Loop = true});
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveOffense, new AnimationData() { FrameList = new List<int>{17,18,19,18}, Loop = true});
        // the same data as GoalieSwipe below. Both play 33–36 at 20 fps and stop at 0.2 s on 36.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.StealFight, new AnimationData() { Rate = 20, Frames=4, StartFrame=33});
        animationDatas.Add(CharacterSpriteScript.AnimationStates.KnockedDown, new AnimationData() { SingleFrame = 49});
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Pass, new AnimationData() { Rate = 10, FrameList = new List<int> { 97, 98 } });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.GoalieSwipe, new AnimationData() { Rate = 20, Frames = 4, StartFrame = 33 });
        // 65 for 1/15 s, then 66 for 5/15 s. At 0.4 s, over is true, holding 66.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Jump, new AnimationData() { Rate = 15, FrameList = new List<int> { 65,66, 66, 66, 66, 66 } });
        // four entries at 15 fps give a 4/15 ≈ 0.27 s loop that is mostly frame 66.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Winner, new AnimationData() { Rate = 15, Loop = true, FrameList = new List<int> { 65, 66, 66, 66 }});

    }
}
