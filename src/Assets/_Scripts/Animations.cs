using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The data collected here will be used to determine what frames get used for what animations in the character's sprite atlas
/// derived character types can overwrite the animations with specific data
/// </summary>
public class Animations
{
    public int QuickShotShootFrame;
    public int ChargeShotShootFrame;
    public int QuickShotJumpFrame;
    public int ChargeShotJumpFrame;

    #region Player stuff

    /// <summary>
    /// class used in the Dictionary.
    /// </summary>
    public class AnimationData
    {
        /// <summary>
        /// Only the SingleFrame setter sets this and nothing resets it. Once a frame is assigned,
        /// the entry stays single-frame and GetFrame ignores FrameList, Frames and Loop.
        /// </summary>
        private bool isSingleFrame = false;
        private int singleFrame;

        /// <summary>
        /// true once a single frame has been set through SingleFrame.
        /// </summary>
        public bool IsSingleFrame
        {
            get { return isSingleFrame; }
        }

        /// <summary> just for reference. </summary>
        public string Name = "[unnamed data]";

        /// <summary> frames per second (FPS) </summary>
        public float Rate = 10;

        /// <summary> holds the number of frames to step through, starting at StartFrame </summary>
        public int Frames = 1;

        /// <summary> the first in a consecutive, and repeating sequence of frames </summary>
        private int startFrame = -99999;

        /// <summary>
        /// sets IsSingleFrame to true (as well as the frame's value).
        /// </summary>
        public int SingleFrame
        {
            get { return singleFrame; }
            // Assigning SingleFrame, even to 0, is what makes the entry single-frame. StartFrame
            // keeps its -99999 default unless it is set too, so GetStartFrame and GetEndFrame
            // report -99999 for such entries.
            set { singleFrame = value; isSingleFrame = true; }
        }

        /// <summary> explicit list of atlas frames to step through </summary>
        public List<int> FrameList;

        /// <summary>
        /// Read only for entries that are not single-frame. A looping entry never sets over to
        /// true.
        /// </summary>
        public bool Loop = false;

        /// <summary>
        /// true when no FrameList is used, so the frames run consecutively from StartFrame.
        /// The FrameList is used as soon as it exists and holds at least one entry.
        /// </summary>
        public bool consecutiveFrames
        {
            // Same test as HasFrameList. A non-empty FrameList wins, and GetFrame then ignores
            // Frames and StartFrame.
            get { return (FrameList == null) || (FrameList.Count == 0); }
        }

        /// <summary>
        /// returns the first element in the FrameList, so long as one exists
        /// </summary>
        public int StartFrame
        {
            get
            {
                // Reading this overwrites the stored startFrame with FrameList[0]. A value set
                // through StartFrame is lost once a list exists, and it stays replaced even if the
                // list is later emptied.
                if ((FrameList != null) && (FrameList.Count > 0))
                    startFrame = (FrameList[0]);

                return startFrame;
            }
            set { startFrame = value; }
        }//</end startframe>
    }//</end AnimationData class>

    #endregion


    /// <summary> one entry represents the data needed to know which frames to use for what animation, if they're single frame or timed etc. </summary>
    protected Dictionary<CharacterSpriteScript.AnimationStates, AnimationData> animationDatas = new Dictionary<CharacterSpriteScript.AnimationStates, AnimationData>();

    /// <summary> you can overload this. It's just how we add play specific data to the Dictionary. </summary>
    public virtual void Init()
    {
        // idle
        animationDatas.Add(CharacterSpriteScript.AnimationStates.IdleDefense, new AnimationData() { SingleFrame = 129 });
        // Add throws on a duplicate key, so Init may run only once per instance. Derived classes
        // call this first and then replace entries through the indexer.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.IdleOffense, new AnimationData() { SingleFrame = 129 });

        // move
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveDefense,
            new AnimationData() { Loop = true, FrameList = new List<int> { 17, 18, 19, 18 } });

        // turbo
        animationDatas.Add(CharacterSpriteScript.AnimationStates.TurboDefense,
            new AnimationData() { Loop = true, FrameList = new List<int> { 33, 34, 35, 34 } });

        // move with ball
        animationDatas.Add(CharacterSpriteScript.AnimationStates.MoveOffense,
            new AnimationData() { Loop = true, FrameList = new List<int> { 49, 50, 51, 50 } });

        // turbo with ball
        animationDatas.Add(CharacterSpriteScript.AnimationStates.TurboOffense,
            new AnimationData() { Loop = true, FrameList = new List<int> { 65, 66, 67, 66 } });

        #region shots

        // quick shot animation
        animationDatas.Add(CharacterSpriteScript.AnimationStates.QuickShotStart, new AnimationData() { SingleFrame = 81 });
        // Two entries at 20 fps: 82 for 0.05 s, then 83, then over at 0.1 s while holding 83.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.QuickShot, new AnimationData() { Rate = 20, FrameList = new List<int> { 82, 83 } });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.QuickShotJump, new AnimationData(){ SingleFrame = 84 });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.QuickShotShoot, new AnimationData() { SingleFrame = 84 });

        // chargeshot animation
        animationDatas.Add(CharacterSpriteScript.AnimationStates.ChargeShotCharge,
            new AnimationData() { Loop = true, Rate = 20, Frames = 4, StartFrame = 97 });
        // Single-frame entries default to Rate 10, so over turns true once the timer reaches 0.2 s
        // (10 × 0.2 = 2, the first step above 1).
        animationDatas.Add(CharacterSpriteScript.AnimationStates.ChargeShot, new AnimationData() { SingleFrame = 101 });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.ChargeShotJump, new AnimationData() { SingleFrame = 101 });
        // Consecutive and not looping: frames 102–105 at 20 fps, over at 0.2 s holding 105.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.ChargeShotShoot,
            new AnimationData() { Rate = 20, Frames = 4, StartFrame = 102 });

        #endregion

        // pass
        animationDatas.Add(CharacterSpriteScript.AnimationStates.PassStart, new AnimationData() { SingleFrame = 113 });
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Pass, new AnimationData() { Rate = 20, FrameList = new List<int> { 114, 115 } });

        // tipoff
        animationDatas.Add(CharacterSpriteScript.AnimationStates.TipOff,
            new AnimationData() { Rate = 20, Frames = 3, StartFrame = 129 } );

        // steal
        animationDatas.Add(CharacterSpriteScript.AnimationStates.StealFight,
            new AnimationData() { Loop = true, Rate = 20, Frames = 3, StartFrame = 145 } );

        // stunned
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Stunned,
            new AnimationData() { Rate = 10, Frames = 3, StartFrame = 161 });

        // knocked down
        animationDatas.Add(CharacterSpriteScript.AnimationStates.KnockedDown,
            new AnimationData() { Rate = 10, Frames = 5, StartFrame = 177 });

        // winner
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Winner,
            new AnimationData() { Rate = 10, Frames = 2, StartFrame = 193 });

        // Loser
        animationDatas.Add(CharacterSpriteScript.AnimationStates.Loser,
            new AnimationData() { Loop = true, Rate = 5, Frames = 2, StartFrame = 209 });

        // Reuses the tip-off start frame 129 at 10 fps, so 129–131 take 0.3 s instead of 0.15 s.
        animationDatas.Add(CharacterSpriteScript.AnimationStates.PreDunk,
            new AnimationData() { Rate = 10, Frames = 3, StartFrame = 129 });
    }//</end Init>

    /// <summary>
    /// If any one of the animations has ended, the state machine wants to go
    /// to it's next state based on the over = true flag.
    /// </summary>
    /// <param name="animationState">which animation we're looking up</param>
    /// <param name="animationTimer"> seconds since the state machine changed states, we use seconds to avoid using frame rate in the calculations </param>
    /// <param name="over">sets a flag to true when the animation has completed it's cycle</param>
    /// <returns></returns>
    public virtual int GetFramePlayer(CharacterSpriteScript.AnimationStates animationState, float animationTimer, out bool over)
    {
        // Cleared first so that every early return leaves over false.
        over = false;
        if (!animationDatas.ContainsKey(animationState))
        {
            Debug.LogError("animation state '" + animationState.ToString() + "' not found in animationDatas dictionary!");
            // An unknown state gives frame 0 with over false, which looks the same as a real frame
            // 0.
            return 0;
        }
        AnimationData data = animationDatas[animationState];
        return GetFrame(data, animationTimer, out over);
    }

    /// <summary>
    /// returns the atlas frame to display for the given animation data at the given time.
    /// </summary>
    /// <param name="data">different for every character type</param>
    /// <param name="animationTimer">this is incrementing, and used to compare it against startframe and end frame</param>
    /// <param name="over">set to true when a non looping animation has finished</param>
    /// <returns></returns>
    public static int GetFrame(AnimationData data, float animationTimer, out bool over)
    {
        // Single-frame is checked before Loop and before FrameList, so a SingleFrame set alongside
        // either one wins. The step index is timer × Rate truncated, which assumes a non-negative
        // timer.
        over = false;
        if (data.IsSingleFrame)
        {
            // Over once the step index reaches 2, i.e. timer × Rate ≥ 2. At Rate 99 that is about
            // 0.02 s; at Rate 5 it is 0.4 s.
            if ((int)(animationTimer * data.Rate) > 1)
            {
                over = true;
            }
            return data.SingleFrame;
        }
        // looping types of animation.
        if (data.Loop)
        {
            over = false; // never stop!

            // Frames must be at least 1, or the modulo throws DivideByZeroException. Example: Rate
            // 20, Frames 4, StartFrame 97 at 0.3 s gives step 6, 6 % 4 = 2, frame 99.
            if (data.consecutiveFrames)
                return data.StartFrame + ((int)(animationTimer * data.Rate)) % data.Frames;
            else
            {
                // Example: list {17, 18, 19, 18} at Rate 10 and 0.25 s gives index 2, frame 19.
                // The list repeats every 0.4 s.
                return data.FrameList[(int)(animationTimer * data.Rate) % data.FrameList.Count];
            }
        }
        // non looping in frame list type of animation
        else
        {
            int retVal;

            // consecutive frames
            if (data.consecutiveFrames)
            {
                // Example: StartFrame 161, Frames 3, Rate 10 at 0.35 s gives 164. That is past the
                // range, so over is set and 163 is returned.
                retVal = data.StartFrame + (int)(animationTimer * data.Rate);
                if (retVal < (data.StartFrame + data.Frames))
                {
                    over = false; //continue!
                    return retVal;
                }
                else // stop at last frame
                {
                    over = true;
                    return (data.StartFrame + data.Frames - 1);
                }
            }
            else // frame list
            {
                var checkIndex = (int)(animationTimer * data.Rate);
                // Over turns true at timer ≥ Count / Rate, one step after the last entry began.
                // Two entries at 20 fps end at 0.1 s.
                if (checkIndex < data.FrameList.Count) // not at last frame
                {
                    retVal = data.FrameList[checkIndex];
                    over = false; //continue!
                    return retVal;
                }
                else // stop at last frame
                {
                    over = true;
                    return (data.FrameList[data.FrameList.Count - 1]);
                }
            }
        }
    }//</end GetFrame>    

    /// <summary>
    /// tells whether the animation uses a frame list instead of a consecutive set of frames.
    /// </summary>
    /// <returns>true if the frame list exists and holds at least one frame</returns>
    public bool HasFrameList(CharacterSpriteScript.AnimationStates animationState)
    {
        if (!animationDatas.ContainsKey(animationState))
        {

            Debug.LogError("animation state '" + animationState.ToString() + "' not found in animationDatas dictionary!");
            return false;
        }
        AnimationData data = animationDatas[animationState];
        // The negation of AnimationData.consecutiveFrames.
        if ((data.FrameList != null) && (data.FrameList.Count > 0))
            return true;

        return false;
    }

    /// <summary>
    /// returns the last frame of the animation's frame list.
    /// </summary>
    /// <param name="animationState">which animation</param>
    /// <returns>the last frame in the list, or -1 if the list is empty</returns>
    public int GetLastFrameListFrame(CharacterSpriteScript.AnimationStates animationState)
    {
        // A missing state returns 0 and an empty list returns -1. FrameList is read without a null
        // check, so call this only after HasFrameList, as GetEndFrame does.
        if (!animationDatas.ContainsKey(animationState))
        {
            Debug.LogError(string.Concat("animation state '" + animationState.ToString() +
                                         "' not found in animationDatas dictionary!"));
            return 0;
        }
        AnimationData data = animationDatas[animationState];
        if (data.FrameList.Count == 0)
            return -1;
        return (data.FrameList[data.FrameList.Count - 1]);
    }

    /// <summary>
    /// returns the number of consecutive frames of the animation.
    /// </summary>
    /// <param name="animationState"></param>
    /// <returns></returns>
    public int GetNumberOfFrames(CharacterSpriteScript.AnimationStates animationState)
    {
        // Returns Frames as set, even for list entries where GetFrame ignores it; a list entry
        // with Frames = 4 still reports 4.
        if (!animationDatas.ContainsKey(animationState))
        {

            Debug.LogError("animation state '" + animationState.ToString() + "' not found in animationDatas dictionary!");
            return 0;
        }
        AnimationData data = animationDatas[animationState];
        return data.Frames;
    }

    /// <summary>
    /// returns the first frame of the animation.
    /// </summary>
    /// <param name="animationState"></param>
    /// <returns></returns>
    public int GetStartFrame(CharacterSpriteScript.AnimationStates animationState)
    {
        // For a list entry this is FrameList[0]. For a single-frame entry without StartFrame set,
        // it is -99999.
        if (!animationDatas.ContainsKey(animationState))
        {
            Debug.LogError("animation state '" + animationState.ToString() + "' not found in animationDatas dictionary!");
            return 0;
        }
        AnimationData data = animationDatas[animationState];
        return data.StartFrame;
    }

    /// <summary>
    /// returns the last frame of the FrameList, or the last of the consecutive frames.
    /// </summary>
    /// <param name="animationState"></param>
    /// <returns></returns>
    public int GetEndFrame(CharacterSpriteScript.AnimationStates animationState)
    {
        // may or may not have a valid framelist....
        if (HasFrameList(animationState))
            return GetLastFrameListFrame(animationState);

        // Example: StartFrame 177 and Frames 5 give 181. A single-frame entry yields -99999 here,
        // not its SingleFrame.
        return GetStartFrame(animationState) + GetNumberOfFrames(animationState) - 1;
    }
}
