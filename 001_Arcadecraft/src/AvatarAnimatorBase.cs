/*
 * Chooses, starts and advances skinned animations for the room's avatars. PlayRandomIdle picks an
 * AnimationType from the avatar's role and the machine it is attached to. PlayAnimation hands that
 * type to mAvatarAnimator and falls back to Idle1 if it throws. SetAvatarAnimation then takes the
 * next AnimationPlayer from that type's slot in mAnimationPool and stores it on the avatar. Once
 * per frame UpdateAllAnimations advances each active avatar's player, copies its skin transforms
 * to the avatar object and runs time-windowed side effects: machine wobble for angry gamers,
 * pop-machine audio, and the falling avatar's descent and removal. mAnimationPool must be filled
 * by AvatarAnimatorPC.LoadAllAnimations before any animation is set.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;


namespace Arcadecraft
{
    /// <summary>
    /// Holds the shared animation pool and the per-frame animation logic; AvatarAnimatorPC derives
    /// from it and supplies the asset loading.
    /// </summary>
    public class AvatarAnimatorBase
    {
        /// <summary>
        /// Height subtracted from a falling avatar's Y on every UpdateAllAnimations call, so the
        /// fall speed follows the frame rate rather than elapsed time.
        /// </summary>
        public const float ANGRY_AVATAR_FALLING_SPEED = 0.05f;
        /// <summary>
        /// Lowest Y a falling avatar is clamped to; the descent stops here while the fall clip
        /// keeps running.
        /// </summary>
        public const float ANGRY_AVATAR_FALLING_MAX_HEIGHT_OFF_GROUND = 0.3f;

        /// <summary>
        /// Pool sizes per animation type. LoadCustomAnimation allocates this many players and
        /// SetAvatarAnimation wraps its rotating index at the same value, so the two must agree.
        /// With a size of 1, every avatar given that type shares one AnimationPlayer; with 2,
        /// consecutive assignments alternate between two players.
        /// </summary>
        public const int MAX_ANIMS_PER_TYPE__IDLE1 = 1;
        public const int MAX_ANIMS_PER_TYPE__STAND = 1;
        public const int MAX_ANIMS_PER_TYPE__CELEBRATE = 1;
        public const int MAX_ANIMS_PER_TYPE__SITDOWN_WHEEL_PLAY = 1;
        public const int MAX_ANIMS_PER_TYPE__COCKTAIL_JOYSTICK_PLAY = 2;
        public const int MAX_ANIMS_PER_TYPE__STANDUP_JOYSTICK_PLAY = 2;
        public const int MAX_ANIMS_PER_TYPE__POP_MACHINE = 1;
        public const int MAX_ANIMS_PER_TYPE__STANDUP_ANGRY = 1;
        public const int MAX_ANIMS_PER_TYPE__ANGRY_AVATAR_DANGLE = 1;
        public const int MAX_ANIMS_PER_TYPE__ANGRY_AVATAR_FALL = 1;
        public const int MAX_ANIMS_PER_TYPE__EMPTY_COIN_BOX = 1;
        public const int MAX_ANIMS_PER_TYPE__STANDUP_PINBALL = 1;

        //-------------------------------------------------------------------------
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Owner of the mAvatars list that every method here reads by index and writes back to.
        /// </summary>
        public AvatarManagerBase mAvatarManagerBase;
        /// <summary>
        /// Object whose SetAvatarAnimation PlayAnimation calls; AvatarAnimatorPC passes itself, so
        /// calls land in the inherited SetAvatarAnimation below.
        /// </summary>
        public AvatarAnimatorPC mAvatarAnimator;


        //---------------------------------------------------------------------
        public enum AnimationType
        {
              /// <summary>
              /// Values double as indexes into mAnimationPool. MAX_UNIQUE_AVATAR_ANIMATION_TYPES
              /// equals 12, the pool length, and ANIMATION_TYPE_INVALID lies past it and marks a
              /// slot that has not been filled.
              /// </summary>
              Idle1                      = 0
            , Stand                      = 1
            , Celebrate                  = 2
            , Sitdown_Wheel_Play         = 3
            , Cocktail_Joystick_Play     = 4
            , Standup_Joystick_Play      = 5
            , PopMachine                 = 6
            , Standup_Angry              = 7
            , AngryAvatar_Dangle         = 8
            , AngryAvatar_Fall           = 9
            , EmptyCoinBox               = 10
            , Standup_Pinball            = 11
            , MAX_UNIQUE_AVATAR_ANIMATION_TYPES
            , ANIMATION_TYPE_INVALID
        }

        /// <summary>
        /// One pool slot per animation type: parallel arrays of players and their skinning data,
        /// plus the rotating index of the entry to hand out next. Because it is a struct, it must
        /// be changed through mAnimationPool[i] directly, since edits to a local copy are lost.
        /// </summary>
        public struct tAnimationPoolInfo
        {
            public AvatarAnimatorBase.AnimationType         mAnimationType;
            public int                                      mCurrentAnimIndexInPool;
            public SkinnedModel.AnimationPlayer[]           mAnimationPoolPerType;
            public SkinnedModel.SkinningData[]              mAnimationSkinningData;

            /// <summary>
            /// Clears the slot before LoadCustomAnimation fills it.
            /// </summary>
            public void Init()
            {
                mAnimationType          = AvatarAnimatorBase.AnimationType.ANIMATION_TYPE_INVALID;
                mCurrentAnimIndexInPool = 0;
                mAnimationPoolPerType   = null;
                mAnimationSkinningData  = null;
            }
        }
        //---------------------------------------------------------------------
        public AvatarAnimatorBase.tAnimationPoolInfo[] mAnimationPool;

        
        //---------------------------------------------------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game, AvatarManagerBase avatar_manager, AvatarAnimatorPC avatar_animator)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mAvatarManagerBase = avatar_manager;
            mAvatarAnimator = avatar_animator;

            // Reset runs last, so every Initialize also clears the per-session pop audio flag.
            Reset();
        }

        //---------------------------------------------------------------------
        public void Reset()
        {
            mPlayPopMachineAudioThisTime = false;
        }

        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        public bool PlayRandomIdle(int avatar_index)
        {
            // Checks run in priority order. The signed-in player's own avatar idles, qualifying
            // custom avatars and the change-boy stand, and any other avatar is animated according
            // to the machine it is attached to. Returns PlayAnimation's result, or false with no
            // change when no avatars exist.
            bool anim_played = false;

            if (mAvatarManagerBase.mAvatars.Count == 0) return (false);

            if (avatar_index == mAvatarManagerBase.mSignedInPlayerIndex)
            {
                anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Idle1);
            }
            else if ((mAvatarManagerBase.IsAvatarIndexUsingCustomAvatar(avatar_index) && 
                      !mAvatarManagerBase.IsAvatarIndexUsingCustomAvatar_SuperGamer(avatar_index)) ||
                     (mAvatarManagerBase.IsAvatarIndexUsingCustomAvatar_SuperGamer(avatar_index) && 
                      this.ArcadecraftGame.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY))
            {
                // Reached for a custom avatar that is not the super gamer, or for the super gamer
                // only while its state is SUPER_GAMER_TYPE__REQUESTING_TO_PLAY; in any other
                // super-gamer state that avatar falls through to the checks below.
                anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Stand);
            }
            else if (avatar_index == mAvatarManagerBase.mChangeBoyAvatarIndex)
            {
                anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Stand);
            }
            else
            {
                // mMachineAttachedToIndex is an arcade room index, and every machine query below
                // uses it.
                int arcade_room_index = mAvatarManagerBase.mAvatars[avatar_index].mMachineAttachedToIndex;
                // Sit-down is tested before the angry flag, so an angry gamer on a sit-down
                // machine still gets a seated animation.
                if (this.ArcadecraftGame.IsMachineASitDown(arcade_room_index))
                {
                    ArcadeMachineDefinition.eControlType control_type = this.ArcadecraftGame.GetMachineControllerType(arcade_room_index);
                    if (control_type == ArcadeMachineDefinition.eControlType.ARCADE_MACHINE_CONTROL_TYPE_WHEEL)
                    {
                        anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Sitdown_Wheel_Play);
                    }
                    else
                    {
                        anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Cocktail_Joystick_Play);
                    }
                }
                else if (mAvatarManagerBase.mAvatars[avatar_index].mIsAngryGamer)
                {
                    anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Standup_Angry);
                }
                else if (this.ArcadecraftGame.IsMachineAPopMachine(arcade_room_index))
                {
                    // Draws once per pop-machine assignment: a value of 0.5 or more, about half
                    // the time, enables the dispensing sound. mPlayPopMachineAudioThisTime is a
                    // single field, so the latest draw applies to every avatar currently playing
                    // PopMachine.
                    float play_audio_chance = RNG.GetRandomFloat(0.0f, 1.0f);
                    mPlayPopMachineAudioThisTime = (play_audio_chance >= 0.5f) ? (true) : (false);
                    anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.PopMachine);
                }
                else if (this.ArcadecraftGame.IsMachineAPinballMachine(arcade_room_index))
                {
                    anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Standup_Pinball);
                }
                else if (this.ArcadecraftGame.IsMachineAJukeBox(arcade_room_index))
                {
                    // Jukebox avatars use the Celebrate clip.
                    anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Celebrate);

                }

                // "standup and play" is our default play-animation...if there's no special breed of machine present
                else
                {
                    anim_played = PlayAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Standup_Joystick_Play);
                }
            }

            return (anim_played);
        }

        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        public bool PlayAnimation(int avatar_index, AvatarAnimatorBase.AnimationType animation_type)
        {
            // Tries the requested type, then Idle1 if that throws. If Idle1 also throws, the
            // avatar is disabled and false is returned. For example, a type past the pool's
            // length, such as ANIMATION_TYPE_INVALID, fails the first call and the avatar idles
            // instead.
            bool anim_played = false;
            try
            {
                mAvatarAnimator.SetAvatarAnimation(avatar_index, animation_type);
                anim_played = true;
            }
            catch
            {
                try
                {
                    mAvatarAnimator.SetAvatarAnimation(avatar_index, AvatarAnimatorBase.AnimationType.Idle1);
                    anim_played = true;
                }
                catch
                {
                    mAvatarManagerBase.DisableAvatar(avatar_index);
                    anim_played = false;
                }
            }
            return (anim_played);
        }

        //---------------------------------------------------------------------
        public void SetAvatarAnimation(int avatar_index, AvatarAnimatorBase.AnimationType animation_type)
        {
            // Reads the avatar entry, changes it and stores it back near the end; that store is
            // what keeps the new player and type in the manager.
            AvatarManagerBase.tAvatarInfo avatar_info = mAvatarManagerBase.mAvatars[avatar_index];

            // Stays 0 for a type with no case below, and the wrap test at the end then resets the
            // index to 0 after every call.
            int max_anims_per_type = 0;

            if (animation_type == AnimationType.Idle1)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__IDLE1;
            }
            else if (animation_type == AnimationType.Stand)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__STAND;
            }
            else if (animation_type == AnimationType.Celebrate)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__CELEBRATE;
            }
            else if (animation_type == AnimationType.Sitdown_Wheel_Play)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__SITDOWN_WHEEL_PLAY;
            }
            else if (animation_type == AnimationType.Cocktail_Joystick_Play)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__COCKTAIL_JOYSTICK_PLAY;
            }
            else if (animation_type == AnimationType.Standup_Joystick_Play)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__STANDUP_JOYSTICK_PLAY;
            }
            else if (animation_type == AnimationType.PopMachine)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__POP_MACHINE;
            }
            else if (animation_type == AnimationType.Standup_Angry)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__STANDUP_ANGRY;
            }
            else if (animation_type == AnimationType.AngryAvatar_Dangle)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__ANGRY_AVATAR_DANGLE;
            }
            else if (animation_type == AnimationType.AngryAvatar_Fall)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__ANGRY_AVATAR_FALL;
            }
            else if (animation_type == AnimationType.EmptyCoinBox)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__EMPTY_COIN_BOX;
            }
            else if (animation_type == AnimationType.Standup_Pinball)
            {
                max_anims_per_type = MAX_ANIMS_PER_TYPE__STANDUP_PINBALL;
            }
            else
            {
                // error
            }

            // Hands out the pool entry at the rotating index. For Cocktail_Joystick_Play, with
            // size 2, successive calls across all avatars get entries 0, 1, 0, 1, so two avatars
            // assigned in a row play on different players.
            int anim_index = mAnimationPool[(int)animation_type].mCurrentAnimIndexInPool;

            avatar_info.mCurrentAnimation = mAnimationPool[(int)animation_type].mAnimationPoolPerType[anim_index];
            avatar_info.mCurrentAnimationType = animation_type;

            SkinnedModel.SkinningData skinning_data = mAnimationPool[(int)animation_type].mAnimationSkinningData[anim_index];

            // The clip is looked up under the key "Take 001", so every animation asset must
            // contain a clip with that name.
            avatar_info.mCurrentAnimation.StartClip(skinning_data.AnimationClips["Take 001"]);
            // These three types have side effects tied to clip time in UpdateAllAnimations (pop
            // audio, machine wobble, end of fall), so their time is set to zero to measure those
            // windows from the clip start.
            if ((animation_type == AnimationType.PopMachine) ||
                (animation_type == AnimationType.Standup_Angry) ||
                (animation_type == AnimationType.AngryAvatar_Fall))
            {
                avatar_info.mCurrentAnimation.CurrentTime = TimeSpan.Zero;
            }

            // update the avatar information so that the next time this method is called, the proper cycling behavior will occur
            mAvatarManagerBase.mAvatars[avatar_index] = avatar_info;
            // Indexing mAnimationPool directly is required: the slot is a struct, and incrementing
            // a local copy would never advance the stored index.
            mAnimationPool[(int)animation_type].mCurrentAnimIndexInPool++;
            if (mAnimationPool[(int)animation_type].mCurrentAnimIndexInPool >= max_anims_per_type)
            {
                mAnimationPool[(int)animation_type].mCurrentAnimIndexInPool = 0;
            }
        }
        
        //-------------------------------------------------------------------------
        public void UpdateAllAnimations(GameTime game_time)
        {
            // Records, per avatar index, the player advanced this frame. Avatars can share a
            // player from the same pool slot, and advancing it once per sharer would run the clip
            // faster. A later avatar holding an already advanced player only copies its skin
            // transforms.
            SkinnedModel.AnimationPlayer[] animation_players_processed_this_frame = new SkinnedModel.AnimationPlayer[mAvatarManagerBase.mAvatars.Count];

            for (int avatar_index = 0; avatar_index < mAvatarManagerBase.mAvatars.Count; avatar_index++)
            {
                if (mAvatarManagerBase.mAvatars[avatar_index].mIsActive == true)
                {
                    if (mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimation != null)
                    {
                        //---------
                        bool is_avatar_pending_animation_player_processing = false;
                        try
                        {
                            // Only lower indexes have been filled at this point in the frame, so
                            // the first avatar in list order owns the update and the timed side
                            // effects below.
                            for (int index = 0; index < mAvatarManagerBase.mAvatars.Count; index++)
                            {
                                if (animation_players_processed_this_frame[index] != null)
                                {
                                    if (mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimation == animation_players_processed_this_frame[index])
                                    {
                                        is_avatar_pending_animation_player_processing = true;
                                        break;
                                    }
                                }
                            }
                            animation_players_processed_this_frame[avatar_index] = mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimation;
                        }
                        catch
                        {
                        }
                        //---------

                        AvatarManagerBase.tAvatarInfo avatar_info = mAvatarManagerBase.mAvatars[avatar_index];

                        bool play_anim_look_at_clip_end_time = true;
                        if (mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimationType == AvatarAnimatorBase.AnimationType.AngryAvatar_Fall)
                        {
                            play_anim_look_at_clip_end_time = false;
                        }

                        TimeSpan current_anim_time = (new TimeSpan(0, 0, 0));

                        {
                            // Time is read before this frame's Update, so the timed windows and
                            // the end-of-clip test below use the time at the start of the frame.
                            current_anim_time = avatar_info.mCurrentAnimation.CurrentTime;
                        }

                        if (is_avatar_pending_animation_player_processing == false)
                        {
                            // Advances by the frame's elapsed game time with an identity root
                            // transform, then copies the resulting skin transforms onto the
                            // rendered avatar object.
                            avatar_info.mCurrentAnimation.Update(game_time.ElapsedGameTime, true, Matrix.Identity);
                            avatar_info.mSunburnsAvatarObject.SkinBones = avatar_info.mCurrentAnimation.GetSkinTransforms();

                            if (avatar_info.mCurrentAnimationType == AvatarAnimatorBase.AnimationType.Standup_Angry)
                            {
                                TimeSpan angry_avatar_start_time_1 = TimeSpan.FromSeconds(2.0);
                                TimeSpan angry_avatar_end_time_1 = TimeSpan.FromSeconds(2.2);
                                TimeSpan angry_avatar_start_time_2 = TimeSpan.FromSeconds(5.3);
                                TimeSpan angry_avatar_end_time_2 = TimeSpan.FromSeconds(5.5);

                                // Wobble fires while the pre-update time is strictly inside 2.0 to
                                // 2.2 s or 5.3 to 5.5 s of the clip; a frame whose time is exactly
                                // 2.0 s does not trigger it.
                                if (((current_anim_time > angry_avatar_start_time_1) && (current_anim_time < angry_avatar_end_time_1)) ||
                                    ((current_anim_time > angry_avatar_start_time_2) && (current_anim_time < angry_avatar_end_time_2)))
                                {
                                    AngryGamer_WobbleMachine(game_time, avatar_info);
                                }
                            }
                            else if (avatar_info.mCurrentAnimationType == AvatarAnimatorBase.AnimationType.PopMachine)
                            {
                                if (mPlayPopMachineAudioThisTime)
                                {
                                    TimeSpan pop_machine_start_time = TimeSpan.FromSeconds(2.7);
                                    TimeSpan pop_machine_end_time = TimeSpan.FromSeconds(2.9);
                                    // The window is strictly between 2.7 and 2.9 s, and the
                                    // IsPlaying check keeps the several frames inside it from
                                    // stacking the cue.
                                    if ((current_anim_time > pop_machine_start_time) && (current_anim_time < pop_machine_end_time))
                                    {
                                        ArcadeMachineEntity machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(avatar_info.mMachineAttachedToIndex);
                                        if (machine != null)
                                        {
                                            if (this.ArcadecraftGame.mcAudioManager.IsPlaying("PopMachineDispensing") == false)
                                            {
                                                this.ArcadecraftGame.mcAudioManager.Play3DCue("PopMachineDispensing", this.ArcadecraftGame.GetAudioCameraObject());
                                            }
                                        }
                                    }
                                }
                            }
                            else if (avatar_info.mCurrentAnimationType == AvatarAnimatorBase.AnimationType.AngryAvatar_Fall)
                            {
                                // Descends by ANGRY_AVATAR_FALLING_SPEED per frame and clamps at
                                // the floor height: from Y 0.42 the frames give 0.37, 0.32, then
                                // 0.3, and Y stays there.
                                float updated_y_pos = avatar_info.mPosition.Y;
                                updated_y_pos -= ANGRY_AVATAR_FALLING_SPEED;
                                if (updated_y_pos < ANGRY_AVATAR_FALLING_MAX_HEIGHT_OFF_GROUND) updated_y_pos = ANGRY_AVATAR_FALLING_MAX_HEIGHT_OFF_GROUND;
                                avatar_info.mPosition.Y = updated_y_pos;
                                // The falling avatar's position is always set with a rotation
                                // value of 180 passed to the manager.
                                float angry_avatar_rot_y = 180.0f;
                                mAvatarManagerBase.SetAvatarPositionAndRotation_ForFallingAvatar(avatar_index, avatar_info.mPosition, angry_avatar_rot_y);
                            }
                        }
                        else
                        {
                            // This shared player was already advanced this frame, so only its
                            // current pose is copied.
                            avatar_info.mSunburnsAvatarObject.SkinBones = avatar_info.mCurrentAnimation.GetSkinTransforms();
                        }

                        // Only AngryAvatar_Fall reaches the end-of-clip test.
                        if (play_anim_look_at_clip_end_time == false)
                        {
                            double clip_length_total_seconds = avatar_info.mCurrentAnimation.Length.TotalSeconds;
                            // Compares the pre-update time with the clip length, so removal
                            // happens on the frame after the time reaches the end.
                            if (current_anim_time.TotalSeconds >= clip_length_total_seconds)
                            {
                                if (mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimationType == AvatarAnimatorBase.AnimationType.AngryAvatar_Fall)
                                {
                                    this.ArcadecraftGame.DisableAngryGamerAvatar();
                                    mAvatarManagerBase.DisableAvatar(avatar_index);
                                    // Re-reads the entry after DisableAvatar so the store below
                                    // does not overwrite the disabled state with values read
                                    // before the disable.
                                    avatar_info = mAvatarManagerBase.mAvatars[avatar_index];
                                }
                                else
                                {
                                    PlayRandomIdle(avatar_index);
                                }
                            }
                        }
                        else
                        {

                        }

                        // keep the updated animation in our manager
                        mAvatarManagerBase.mAvatars[avatar_index] = avatar_info;
                    }
                }
            }
        }

        //-------------------------------------------------------------------------
        public void AngryGamer_WobbleMachine(GameTime game_time, AvatarManagerBase.tAvatarInfo avatar_info)
        {
            // Called every frame while an angry gamer's clip is inside a wobble window. The pound
            // cue starts whenever it is not already playing. A new wobble starts only when the
            // machine has none active, and that start also opens the bookkeeper's angry-gamer
            // chapter with the machine's title. Nothing happens if no machine exists at the
            // avatar's room index.
            ArcadeMachineEntity machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(avatar_info.mMachineAttachedToIndex);
            if (machine != null)
            {
                //-----

                if (this.ArcadecraftGame.mcAudioManager.IsPlaying("AngryGamerPoundMachine") == false)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("AngryGamerPoundMachine", this.ArcadecraftGame.GetAudioCameraObject());
                }

                //-----

                if (machine.IsWobbleActive() == false)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("AngryGamerPoundMachine", this.ArcadecraftGame.GetAudioCameraObject());

                    bool ignore_top_point_if_backfaced = false;
                    bool use_gainzone_for_altered_wobble_magnitude = false;
                    // Wobble direction comes from the camera, with both option flags off.
                    machine.ApplyWobble(ignore_top_point_if_backfaced, MachineWobble.eWobbleDirections.WOBBLE_DIRECTION__BASED_ON_CAMERA, use_gainzone_for_altered_wobble_magnitude);
                    ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(avatar_info.mMachineAttachedToIndex);
                    if (arcade_machine != null)
                    {
                        this.ArcadecraftGame.Bookkeeper_SetCurrentMachineName(arcade_machine.GetFakeGameTitle_FIXED());
                        this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__ANGRY_GAMER_PLAYING, game_time);

                    }

                }
            }
        }

        /// <summary>
        /// Set by PlayRandomIdle on each PopMachine choice, cleared by Reset and read by
        /// UpdateAllAnimations.
        /// </summary>
        public bool mPlayPopMachineAudioThisTime = false;
        //-------------------------------------------------------------------------
    }
}
