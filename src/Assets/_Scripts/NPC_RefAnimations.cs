/*
 * Sets up six states for this character with Add and no base.Init. Any other state makes
 * GetFramePlayer log an error and return frame 0, and running Init twice would throw.
 */
using System.Collections.Generic;


public class NPC_RefAnimations : Animations
{
    public override void Init()
    {
        animationDatas.Add(CharacterSpriteScript.AnimationStates.IdleDefense, new AnimationData() { SingleFrame = 6 });
        // six entries at the default 10 fps loop every 0.6 s.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveDefense, new AnimationData() { FrameList = new List<int> { 0,1,2,3,4,5 }, Loop=true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveOffense, new AnimationData() { FrameList = new List<int> { 0,1,2,3,4,5 }, Loop = true });
        // At Rate 2, two 9s hold frame 9, and over turns true when (int)(t * 2) reaches 2, at 1 s.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.StealFight, new AnimationData() { Rate = 2, FrameList = new List<int> { 9,9 } });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Stunned, new AnimationData() { SingleFrame = 7 });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.KnockedDown, new AnimationData() { SingleFrame = 8 });
    }
}
