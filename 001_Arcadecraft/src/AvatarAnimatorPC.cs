/*
 * Loads the PC avatar animation assets into the pool that AvatarAnimatorBase draws from, and
 * registers this object as the base class's animator. Initialize must come before
 * LoadAllAnimations, because loading reads the content repository through ArcadecraftGame.
 * LoadAllAnimations sizes mAnimationPool to one slot per animation type and fills each slot
 * through LoadCustomAnimation. That method builds the type's players from the skinning data of a
 * single model. Every type loads as looping except AngryAvatar_Fall, which is the one type whose
 * clip end UpdateAllAnimations watches.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;


namespace Arcadecraft
{
    public class AvatarAnimatorPC : AvatarAnimatorBase
    {
        //------------------------------------------------------------
        //------------------------------------------------------------
        //------------------------------------------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game, AvatarManagerBase avatar_manager)
        {
            // Passes itself as the animator, so PlayAnimation in the base calls this object's
            // inherited SetAvatarAnimation.
            Initialize(arcadecraft_game, avatar_manager, this);
        }

        //------------------------------------------------------------
        public void LoadAllAnimations()
        {
            // Replaces any previous pool; MAX_UNIQUE_AVATAR_ANIMATION_TYPES gives 12 slots, one
            // per loadable type.
            mAnimationPool = new AvatarAnimatorBase.tAnimationPoolInfo[(int)AvatarAnimatorBase.AnimationType.MAX_UNIQUE_AVATAR_ANIMATION_TYPES];

            bool looping = true;
            LoadCustomAnimation("Idle", AvatarAnimatorBase.AnimationType.Idle1, MAX_ANIMS_PER_TYPE__IDLE1, looping);
            looping = true;
            LoadCustomAnimation("Stand", AvatarAnimatorBase.AnimationType.Stand, MAX_ANIMS_PER_TYPE__STAND, looping);
            looping = true;
            LoadCustomAnimation("Celebrate", AvatarAnimatorBase.AnimationType.Celebrate, MAX_ANIMS_PER_TYPE__CELEBRATE, looping);
            looping = true;
            LoadCustomAnimation("Sitdown_Wheel_Play", AvatarAnimatorBase.AnimationType.Sitdown_Wheel_Play, MAX_ANIMS_PER_TYPE__SITDOWN_WHEEL_PLAY, looping);
            looping = true;
            LoadCustomAnimation("Cocktail_Joystick_Play", AvatarAnimatorBase.AnimationType.Cocktail_Joystick_Play, MAX_ANIMS_PER_TYPE__COCKTAIL_JOYSTICK_PLAY, looping);
            looping = true;
            LoadCustomAnimation("Standup_Joystick_Play", AvatarAnimatorBase.AnimationType.Standup_Joystick_Play, MAX_ANIMS_PER_TYPE__STANDUP_JOYSTICK_PLAY, looping);
            looping = true;
            LoadCustomAnimation("PopMachine", AvatarAnimatorBase.AnimationType.PopMachine, MAX_ANIMS_PER_TYPE__POP_MACHINE, looping);

            // looping is still true from the previous assignment.
            LoadCustomAnimation("Standup_Angry", AvatarAnimatorBase.AnimationType.Standup_Angry, MAX_ANIMS_PER_TYPE__STANDUP_ANGRY, looping);
            looping = true;
            LoadCustomAnimation("AngryAvatar_Dangle", AvatarAnimatorBase.AnimationType.AngryAvatar_Dangle, MAX_ANIMS_PER_TYPE__ANGRY_AVATAR_DANGLE, looping);
            // AngryAvatar_Fall is the only type loaded with looping off.
            looping = false;
            LoadCustomAnimation("AngryAvatar_Fall", AvatarAnimatorBase.AnimationType.AngryAvatar_Fall, MAX_ANIMS_PER_TYPE__ANGRY_AVATAR_FALL, looping);

            looping = true;
            LoadCustomAnimation("EmptyCoinBox", AvatarAnimatorBase.AnimationType.EmptyCoinBox, MAX_ANIMS_PER_TYPE__EMPTY_COIN_BOX, looping);

            looping = true;
            LoadCustomAnimation("Standup_Pinball", AvatarAnimatorBase.AnimationType.Standup_Pinball, MAX_ANIMS_PER_TYPE__STANDUP_PINBALL, looping);

        }

        //------------------------------------------------------------
        //------------------------------------------------------------
        //------------------------------------------------------------
        private void LoadCustomAnimation(string anim_asset_name, AvatarAnimatorBase.AnimationType anim_type, int max_anims_per_type, bool looping)
        {
            // Clears the slot first, then allocates player and skinning-data arrays of
            // max_anims_per_type entries, the same size SetAvatarAnimation wraps at.
            mAnimationPool[(int)anim_type].Init();

            mAnimationPool[(int)anim_type].mAnimationType                = anim_type;
            mAnimationPool[(int)anim_type].mAnimationPoolPerType         = new SkinnedModel.AnimationPlayer[max_anims_per_type];
            mAnimationPool[(int)anim_type].mAnimationSkinningData        = new SkinnedModel.SkinningData[max_anims_per_type];

            // One model per type, loaded from "AvatarAnimations/PC/" plus the asset name; for
            // example, "Idle" gives "AvatarAnimations/PC/Idle".
            Microsoft.Xna.Framework.Graphics.Model model = this.ArcadecraftGame.mContentRepository.Load<Microsoft.Xna.Framework.Graphics.Model>("AvatarAnimations/" + "PC" + "/" + anim_asset_name);
            SceneObject sceneObject = new SceneObject(model);
            // Each entry gets its own AnimationPlayer over the same SkinningData, so pooled
            // players of one type can be at different times. If the model's Tag is not
            // SkinningData, the entries stay null.
            for (int i = 0; i < max_anims_per_type; i++)
            {
                if (model.Tag is SkinnedModel.SkinningData)
                {
                    SkinnedModel.SkinningData skinningData = model.Tag as SkinnedModel.SkinningData;

                    mAnimationPool[(int)anim_type].mAnimationPoolPerType[i]      = new SkinnedModel.AnimationPlayer(skinningData, looping);
                    mAnimationPool[(int)anim_type].mAnimationSkinningData[i]     = skinningData;
                }
                else
                {
                }
            }
        }
        //------------------------------------------------------------
    }
}
