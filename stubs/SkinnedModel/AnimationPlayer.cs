// Stand-in for the XNA skinning sample's animation player: plays one clip of a SkinningData,
// applying the clip's keyframes up to the current time to the bind pose, then composing the bones
// down the skeleton and with the inverse bind pose into the skin transforms the renderer takes.
using System;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    public class AnimationPlayer
    {
        private readonly SkinningData skinningData;
        private readonly bool looping;
        private readonly Matrix[] boneTransforms;
        private readonly Matrix[] worldTransforms;
        private readonly Matrix[] skinTransforms;
        private AnimationClip currentClip;
        private TimeSpan currentTime;
        private int nextKeyframe;

        public AnimationPlayer(SkinningData skinningData, bool looping)
        {
            if (skinningData == null)
            {
                throw new ArgumentNullException("skinningData");
            }
            this.skinningData = skinningData;
            this.looping = looping;
            int boneCount = skinningData.BindPose.Count;
            boneTransforms = new Matrix[boneCount];
            worldTransforms = new Matrix[boneCount];
            skinTransforms = new Matrix[boneCount];
            ResetBones();
        }

        /// <summary>The position in the clip; setting it goes back to the bind pose and replays up to there on the next Update.</summary>
        public TimeSpan CurrentTime
        {
            get { return currentTime; }
            set
            {
                currentTime = value;
                ResetBones();
            }
        }

        /// <summary>The current clip's duration.</summary>
        public TimeSpan Length { get { return currentClip == null ? TimeSpan.Zero : currentClip.Duration; } }

        public void StartClip(AnimationClip clip)
        {
            if (clip == null)
            {
                throw new ArgumentNullException("clip");
            }
            currentClip = clip;
            currentTime = TimeSpan.Zero;
            ResetBones();
        }

        /// <summary>Advances (or sets) the time and recomputes the bone, world and skin transforms.</summary>
        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform)
        {
            UpdateBoneTransforms(time, relativeToCurrentTime);
            UpdateWorldTransforms(rootTransform);
            UpdateSkinTransforms();
        }

        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }

        private void ResetBones()
        {
            skinningData.BindPose.CopyTo(boneTransforms, 0);
            nextKeyframe = 0;
        }

        private void UpdateBoneTransforms(TimeSpan time, bool relativeToCurrentTime)
        {
            if (currentClip == null)
            {
                throw new InvalidOperationException("AnimationPlayer.Update was called before StartClip");
            }
            if (relativeToCurrentTime)
            {
                time += currentTime;
            }
            TimeSpan duration = currentClip.Duration;
            if (looping && duration > TimeSpan.Zero)
            {
                while (time >= duration)
                {
                    time -= duration;
                }
            }
            else if (time > duration)
            {
                time = duration;
            }
            if (time < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("time");
            }

            // Keyframes are applied in order, so going back in time replays from the bind pose.
            if (time < currentTime)
            {
                ResetBones();
            }
            currentTime = time;

            var keyframes = currentClip.Keyframes;
            while (nextKeyframe < keyframes.Count && keyframes[nextKeyframe].Time <= currentTime)
            {
                Keyframe keyframe = keyframes[nextKeyframe];
                boneTransforms[keyframe.Bone] = keyframe.Transform;
                nextKeyframe++;
            }
        }

        private void UpdateWorldTransforms(Matrix rootTransform)
        {
            for (int bone = 0; bone < worldTransforms.Length; bone++)
            {
                int parent = skinningData.SkeletonHierarchy[bone];
                Matrix parentWorld = parent < 0 ? rootTransform : worldTransforms[parent];
                worldTransforms[bone] = boneTransforms[bone] * parentWorld;
            }
        }

        private void UpdateSkinTransforms()
        {
            for (int bone = 0; bone < skinTransforms.Length; bone++)
            {
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
            }
        }
    }
}
