/*
 * Registers only MoveDefense and Stunned without base.Init, so other states log an error and
 * return 0.
 */
using System.Collections.Generic;
using UnityEngine;


public class NPC_CheerAnimations : Animations
{

    public override void Init()
    {

        // four frames at 4 fps loop once a second.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveDefense, new AnimationData() { Rate = 4, FrameList = new List<int>{ 0,1,2 ,3}, Loop = true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Stunned, new AnimationData() { Rate = 10, SingleFrame = 4} );
    }
}
