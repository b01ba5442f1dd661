// Stand-in for the XNA skinning sample's model data: a skeleton (bind pose, inverse bind pose, parent
// of each bone) and its animation clips, each a time-ordered list of bone keyframes. The game finds
// it in Model.Tag; the placeholder models here carry none.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    public class SkinningData
    {
        public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose,
                            List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            AnimationClips = animationClips;
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }

        public Dictionary<string, AnimationClip> AnimationClips { get; private set; }

        /// <summary>Each bone's transform relative to its parent when not animated.</summary>
        public List<Matrix> BindPose { get; private set; }

        /// <summary>Each bone's inverse world transform in the bind pose.</summary>
        public List<Matrix> InverseBindPose { get; private set; }

        /// <summary>The parent index of each bone; a parent always comes before its children, the root's is -1.</summary>
        public List<int> SkeletonHierarchy { get; private set; }
    }

    public class AnimationClip
    {
        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }

        public TimeSpan Duration { get; private set; }

        /// <summary>Every bone's keyframes, sorted by time.</summary>
        public List<Keyframe> Keyframes { get; private set; }
    }

    public class Keyframe
    {
        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        public int Bone { get; private set; }
        public TimeSpan Time { get; private set; }

        /// <summary>The bone's transform relative to its parent from this time on.</summary>
        public Matrix Transform { get; private set; }
    }
}
