/*
 * Builds a table with four states only, and does not call base.Init, so any other state makes
 * GetFramePlayer log an error and return frame 0. Add throws on a repeated key, so Init can run
 * only once per instance.
 */
using System.Collections.Generic;
using UnityEngine;


public class NPC_BandMemberAnimations : Animations
{

    /// <summary>
    /// read when Init runs. Rate is a float copied into each entry, so changing this afterwards
    /// leaves the stored rates unchanged.
    /// </summary>
    public float marchspeed = 5.98f;

    public override void Init()
    {
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveDefense, new AnimationData() { Rate = marchspeed, FrameList = new List<int> { 1,1,2,3,3,4 }, Loop = true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveOffense, new AnimationData() { Rate = 10, FrameList = new List<int> { 6,7,8,9 }, Loop = true });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.TurboDefense, new AnimationData() { Rate = marchspeed, FrameList = new List<int> { 1,2,2,3,4,4 }, Loop = true });
        // Not looping, at 1 fps: 11 for 3 s, then 12 for t in [3,4). From 4 s, over is true,
        // holding 12.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Stunned, new AnimationData() { Rate = 1, FrameList = new List<int>{ 11,11,11,12 } });
    }
}
