/*
 * Registers five states with Add and no base.Init, so other states log an error and return 0. The
 * entries use consecutive frames rather than lists.
 */
using UnityEngine;


public class NPC_StreakerAnimations : Animations
{

    public override void Init()
    {

        // 8 + (int)(t * 2) % 2 alternates 8 and 9 every 0.5 s.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.IdleDefense, new AnimationData() { Rate = 2, Frames = 2, StartFrame = 8, Loop = true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.IdleOffense, new AnimationData() { SingleFrame = 15 });
        // both move states start at frame 1. Defense cycles 1–2, while offense cycles 1–6 in 1.2 s
        // at 5 fps.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveDefense, new AnimationData() { Rate = 5, Frames = 2, StartFrame = 1, Loop = true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveOffense, new AnimationData() { Rate = 5, Frames = 6, StartFrame = 1, Loop = true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Stunned, new AnimationData() { SingleFrame = 11 });

    }
}
