/*
 * Fills the animation table inherited from Animations with soccer sprite-sheet frames for each
 * character state. Each entry takes one of three forms: a run of consecutive frames (StartFrame
 * plus Frames, looping or played once), one SingleFrame, or an explicit FrameList played in order.
 * Rate differs per state, so the shot and charge phases can each be paced on their own.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class SoccerAnimations : Animations
{
	public SoccerAnimations ()
	{

	}
	override public void Init()
	{
		// The base entries must be in place first, because the indexer assignments below replace
		// entries rather than add to them; a state not listed here keeps whatever value the base
		// gave it.
		base.Init ();

		// This rate is shared by the four movement loops, so changing it speeds up or slows down
		// walking and dashing together.
		int rate = 10;
		animationDatas[CharacterSpriteScript.AnimationStates.MoveDefense] = 		new AnimationData(){Rate = rate,	Frames = 6, 	StartFrame = 17, Loop = true};
		animationDatas[CharacterSpriteScript.AnimationStates.TurboDefense] = 		new AnimationData(){Rate = rate,	Frames = 6, 	StartFrame = 33, Loop = true};
		animationDatas[CharacterSpriteScript.AnimationStates.MoveOffense] = 		new AnimationData(){Rate = rate,	Frames = 6, 	StartFrame = 49, Loop = true};
		animationDatas[CharacterSpriteScript.AnimationStates.TurboOffense] = 		new AnimationData(){Rate = rate,	Frames = 6, 	StartFrame = 65, Loop = true};
		animationDatas[CharacterSpriteScript.AnimationStates.QuickShot] = 			new AnimationData(){Rate = 40,	SingleFrame = 81};	
		animationDatas[CharacterSpriteScript.AnimationStates.QuickShotJump] = 		new AnimationData(){Rate = 40,	SingleFrame = 82};	
		animationDatas[CharacterSpriteScript.AnimationStates.QuickShotShoot] = 		new AnimationData(){Rate = 10, 	SingleFrame = 83};
		animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotCharge] = 	new AnimationData(){Rate = 20,	Frames = 3, 	StartFrame = 97, Loop = true};
		animationDatas[CharacterSpriteScript.AnimationStates.ChargeShot] = 			new AnimationData(){Rate = 10,	SingleFrame = 99};	
		animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotJump] = 		new AnimationData(){Rate = 90,	SingleFrame = 100};	
		// This plays frames 101 and 102 once and does not loop, so the shot pose ends, which lets
		// the finished state be detected and the player returned to idle.
		animationDatas[CharacterSpriteScript.AnimationStates.ChargeShotShoot] = 	new AnimationData(){Rate = 5,	Frames = 2,	StartFrame = 101};	
		animationDatas[CharacterSpriteScript.AnimationStates.TipOff] = 				new AnimationData(){Rate = 20,	Frames = 5,		StartFrame = 129};	
		animationDatas[CharacterSpriteScript.AnimationStates.StealFight] = 			new AnimationData(){Rate = 20,	Frames = 3,		StartFrame = 145, Loop = true};	
		animationDatas[CharacterSpriteScript.AnimationStates.KnockedDown] = 		new AnimationData(){Rate = 10,	Frames = 4,		StartFrame = 177};	
		// Frame 194 appears again at the end, so the loop runs 193, 194, 195, 194, 193 and so on,
		// swinging back and forth instead of jumping from 195 back to 193.
		animationDatas[CharacterSpriteScript.AnimationStates.Winner] = 				new AnimationData(){Name = "winning",	Rate = 10,	FrameList = new List<int>(){193,194,195,194},Loop = true};	
		animationDatas[CharacterSpriteScript.AnimationStates.Loser] = 				new AnimationData(){Rate = 5,	FrameList = new List<int>(){209,210,211,210},	Loop = true};	
	}
}
