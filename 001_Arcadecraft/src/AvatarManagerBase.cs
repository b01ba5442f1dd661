/*
 * Manages the pool of avatar characters standing at arcade machines and behind the counter. Each
 * slot in mAvatars is a tAvatarInfo value holding a scene object, timers, a machine attachment and
 * word-bubble text, and struct fields change only by copying a slot out, editing it and storing it
 * back. During play, Update counts down timers and picks one slot per frame to attach to a free
 * machine spot or to release, then advances animations and word bubbles. Fixed-role avatars
 * (signed-in player, change boy, bookkeeper, super gamer, salesman, game collector) stay out of
 * that random cycle and are placed by their own Enable/Disable methods. Machine events and the
 * angry-gamer pickup flow detach, re-index or relabel the affected slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SkinnedModel;

namespace Arcadecraft
{
public class AvatarManagerBase
{

    //  these structs must match their underlying classes to make the 'ref' keyword compile
    public struct tAvatarInfo
    {
        /// <summary>
        /// Per-avatar state, stored by value in mAvatars. The list indexer returns a copy, so a
        /// field change only sticks once the edited copy is assigned back to its slot. That is why
        /// methods here read a slot into a local, change it and store it again. Calls made through
        /// a reference-typed field such as mSunburnsAvatarObject still reach the shared object
        /// without a write-back.
        /// </summary>
        public AnimationPlayer mCurrentAnimation;                                               //  current "animation player" this avatar is using
        public AvatarAnimatorBase.AnimationType mCurrentAnimationType;                          //  which animation-type this avatar is currently using
        public bool mIsActive;                                                                  //  whether we should draw this avatar or disable it
        public Vector3 mPosition;                                                               //  where the avatar is positioned in 3D-space... the center of the avatar is NOT the same as local '0'

        public float mRotation;                                                                 //  rotation for avatar (in degrees)
        public float mScaleFactor;                                                              //  how much to scale the avatar by
        public int mGridHeight;                                                                 //  "height" of a machine (0 = normal, or one-space tall.. 1=two-spaces) this avatar is adjacent
        public int mGridWidth;                                                                  //  "width" of the machine this avatar is adjacent

        public int mPlayer2_GridHeight;                                                         //  "height" the our '2nd player is standing at (if the the avatar is standing behind a multi-player). 
        public int mPlayer2_GridWidth;                                                          //  ditto.. but on the other horizontal side

        public int mMachineAttachedToIndex;                                                     //  only if this avatar is playing, the specific index of the machine it's playing
        public TimeSpan mTimeUntilActive;                                                       //  how long until this avatar replaces a current avatar OR becomes active its first time
        public TimeSpan mTimeUntilInactive;                                                     //  how long to stay active
        public TimeSpan mTimeUntilWordBubbleActive;                                             //  how long until this avatar's word bubble is active
        public string mWordBubbleText;                                                          //  text it's trying to say
        public Color mWordBubbleTextColor;                                                      //  color of text, if not black
        public bool mIsAngryGamer;                                                              //  this avatar might be a slightly different type of avatar
        public bool mAngryGamerPickedUp;                                                        //  if this avatar is angry (and showing), has the player picked it up? 

        public SceneObject mSunburnsAvatarObject;                                               //  pointer to underlying sceneobject

        /// <summary>
        /// Puts a newly created slot into its inactive default: no scene object, no animation, no
        /// machine, grid sizes at INVALID_AVATAR_INDEX and a scale of 0.01.
        /// SetAvatarPositionAndRotation later applies that scale uniformly in the world matrix.
        /// Unlike Disable, it draws no random wait, so mTimeUntilActive starts at zero.
        /// </summary>
        public void Init()
        {
            mIsActive = false;
            mPosition = Vector3.Zero;
            mRotation = 0.0f;
            mScaleFactor = 0.01f;
            mGridHeight = AvatarManagerBase.INVALID_AVATAR_INDEX;
            mGridWidth = AvatarManagerBase.INVALID_AVATAR_INDEX;
            mMachineAttachedToIndex = AvatarManagerBase.INVALID_AVATAR_INDEX;
            mTimeUntilActive = TimeSpan.Zero;
            mTimeUntilInactive = TimeSpan.Zero;
            mTimeUntilWordBubbleActive = TimeSpan.Zero;
            mWordBubbleText = "";
            mWordBubbleTextColor = Color.Black;
            mIsAngryGamer = false;
            mAngryGamerPickedUp = false;

            mSunburnsAvatarObject = null;
            mCurrentAnimation = null;
            mCurrentAnimationType = AvatarAnimatorBase.AnimationType.ANIMATION_TYPE_INVALID;
        }

        /// <summary>
        /// Returns an avatar to the waiting pool. It hides the scene object, detaches the machine,
        /// clears bubble and angry-gamer state, and draws a new whole-second wait between the two
        /// BECOMING_ACTIVE constants before EnableDisableAvatars may enable the slot again.
        /// Visibility is set without a null test, so the slot needs a scene object. Position,
        /// rotation and scale are kept, and the game is not told about the machine; DisableAvatar
        /// does that with the index it read before this call.
        /// </summary>
        public void Disable()
        {
            mIsActive = false;
            mSunburnsAvatarObject.Visibility = ObjectVisibility.None;
            // Once this reset runs, the previous attachment is gone, so any caller that must
            // release the machine has to read mMachineAttachedToIndex first.
            mMachineAttachedToIndex = AvatarManagerBase.INVALID_AVATAR_INDEX;
            mTimeUntilActive = TimeSpan.FromSeconds(RNG.GetRandomInt(MIN_SECONDS_BEFORE_BECOMING_ACTIVE, MAX_SECONDS_BEFORE_BECOMING_ACTIVE));
            mTimeUntilInactive = TimeSpan.Zero;
            mTimeUntilWordBubbleActive = TimeSpan.Zero;
            mWordBubbleText = "";
            mWordBubbleTextColor = Color.Black;
            mIsAngryGamer = false;
            mAngryGamerPickedUp = false;
        }


        /// <summary>
        /// Marks the slot active and clears bubble and angry-gamer state, like Disable. It leaves
        /// mMachineAttachedToIndex alone, and shows the scene object only when one exists. Callers
        /// set position, rotation, stay time and attachment afterwards, then store the copy.
        /// </summary>
        public void Enable()
        {
            mIsActive = true;

            //  this saves from trying to turn on the visibility of a currently-invalid avatar
            if (mSunburnsAvatarObject != null)
            {
                mSunburnsAvatarObject.Visibility = ObjectVisibility.Rendered;
            }

            mTimeUntilActive = TimeSpan.FromSeconds(RNG.GetRandomInt(MIN_SECONDS_BEFORE_BECOMING_ACTIVE, MAX_SECONDS_BEFORE_BECOMING_ACTIVE));      //  won't get changed until MachineAttached and we know how long to stay active

            mTimeUntilInactive = TimeSpan.Zero;
            mTimeUntilWordBubbleActive = TimeSpan.Zero;
            mWordBubbleText = "";
            mWordBubbleTextColor = Color.Black;
            mIsAngryGamer = false;
            mAngryGamerPickedUp = false;
        }

    }
    //  END OF STRUCT


    private ArcadecraftGame arcadecraft_game;

    /// <summary>
    /// Shared "none" marker (-1) for avatar slots, machine indices and grid sizes. Valid list
    /// indices start at 0, so it never collides with a real slot.
    /// </summary>
    public const int INVALID_AVATAR_INDEX = -1;
    /// <summary>
    /// Used only as the starting capacity of mAvatars. The list can grow past it, and the loops
    /// over mAvatars are bounded by Count, not by this value.
    /// </summary>
    public const int MAX_AVATARS = 17;
    /// <summary>
    /// Timer ranges in whole seconds, passed to RNG.GetRandomInt. They cover the wait before an
    /// inactive avatar may appear and how long a random avatar stays at a machine. The last
    /// constant is the fixed delay before a newly attached avatar's word bubble shows.
    /// </summary>
    private const int MIN_SECONDS_BEFORE_BECOMING_ACTIVE = 2;
    private const int MAX_SECONDS_BEFORE_BECOMING_ACTIVE = 4;
    private const int MIN_SECONDS_BEFORE_BECOMING_INACTIVE = 5;
    private const int MAX_SECONDS_BEFORE_BECOMING_INACTIVE = 8;
    private const int MIN_SECONDS_BEFORE_WORDBUBBLE_BECOMES_ACTIVE = 1;

    public int mSignedInPlayerIndex = INVALID_AVATAR_INDEX;                    //  index of the player signed in (if not -1)
    /// <summary>
    /// Slots reserved for fixed-role characters; INVALID_AVATAR_INDEX means the role has no slot.
    /// Initialize and UnloadAvatars reset all of them. The random enable/disable cycle skips the
    /// signed-in and change-boy slots, as well as any slot whose scene object name marks a custom
    /// avatar.
    /// </summary>
    public int mChangeBoyAvatarIndex = INVALID_AVATAR_INDEX;
    public int mBookkeeperAvatarIndex = INVALID_AVATAR_INDEX;
    public int mSuperGamerAvatarIndex = INVALID_AVATAR_INDEX;
    public int mSalesmanAvatarIndex = INVALID_AVATAR_INDEX;
    public int mGameCollectorAvatarIndex = INVALID_AVATAR_INDEX;
    public List<tAvatarInfo> mAvatars = new List<tAvatarInfo>(MAX_AVATARS);     //  the possible avatars and animation state of each

    /// <summary>
    /// Created in Initialize and given this manager. It supplies bubble text and color when an
    /// avatar attaches, and is updated and drawn from Update and DrawText.
    /// </summary>
    private WordBubbles mWordBubbles = null;
    /// <summary>
    /// Pending request recorded by NextAvatarShouldBeAngryGamer. While it is set with a valid
    /// index, EnableDisableAvatars works on that slot instead of a random one and treats its wait
    /// as expired. It is cleared when an angry gamer is actually placed, when no machine can take
    /// one, and on every game start or resume.
    /// </summary>
    private bool mNextAvatarShouldBeAngryGamer = false;
    private int mIndexOfNextAvatarShouldBeAngryGamer = INVALID_AVATAR_INDEX;

    private float MOVE_CHANGE_BOY_TO_THE_GROUND_HACK = 0.0f;                    //  hack to move the changeboy avatar down a bit in Y-space otherwise his cojones are exposed when he bends over the container


    //  avatar buttons can get clipped if avatar is up high in the air... then player can't pickup avatar.. this solves that
    const float DEBUG_TEXT_OFFSET_Y = 1.7f;
    /// <summary>
    /// The button anchor is the avatar position raised by ANGRY_AVATAR_BUTTON_OFFSET_Y world units,
    /// projected to the screen and then shifted ANGRY_AVATAR_BUTTON_OFFSET_X pixels left. A
    /// projection landing at x = 400 draws the button at x = 390.
    /// </summary>
    int ANGRY_AVATAR_BUTTON_OFFSET_X = 10;
    float ANGRY_AVATAR_BUTTON_OFFSET_Y = 2.0f;

    //  these 3 classes are replacements for: (note: load multiple animations for each avatar.. so can load with different clothing through the game (like Xmas for example)
    //      avatar.cs
    //      avatarloadimporttype.cs
    //      avatarmanager.cs
    public AvatarLoaderPC mAvatarLoader;
    /// <summary>
    /// Both are created in Initialize and handed this manager. The loader is asked to load all
    /// avatars on the first in-game update and to switch in the custom characters' models. The
    /// animator is asked, by slot index, to play an idle or a named animation type, and to advance
    /// all animations each frame.
    /// </summary>
    public AvatarAnimatorPC mAvatarAnimator;

    //  the most basic information an AvatarManager has
    public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }


    //####################################################################################################
    public void Initialize( ArcadecraftGame arcadecraft_game )
    {
        // Must run before the other members. It creates the loader, animator and word bubbles,
        // each initialized with the game and this manager, and resets every role index and the
        // angry-gamer request. mAvatars itself is created with the object, not here.
        this.ArcadecraftGame = arcadecraft_game;

        mAvatarLoader = new AvatarLoaderPC();
        mAvatarAnimator = new AvatarAnimatorPC();

        //  prepare the avatar-loader (synchronous in this case.. but could be aynch like machine manager)
        mAvatarLoader.Initialize(arcadecraft_game, this );

        //  prepare the animator
        mAvatarAnimator.Initialize(arcadecraft_game, this );

        //  handles all text popups by the avatars
        mWordBubbles = new WordBubbles();
        mWordBubbles.Initialize(arcadecraft_game, this );


        mSignedInPlayerIndex = INVALID_AVATAR_INDEX;
        mChangeBoyAvatarIndex = INVALID_AVATAR_INDEX;
        mBookkeeperAvatarIndex = INVALID_AVATAR_INDEX;
        mSuperGamerAvatarIndex = INVALID_AVATAR_INDEX;
        mSalesmanAvatarIndex = INVALID_AVATAR_INDEX;
        mGameCollectorAvatarIndex = INVALID_AVATAR_INDEX;

        mNextAvatarShouldBeAngryGamer = false;
        mIndexOfNextAvatarShouldBeAngryGamer = INVALID_AVATAR_INDEX;
    }



    //####################################################################################################
    public void LoadContent_Global()
    {
        // Loads the animation set once for the whole game and reports progress through the game's
        // loading display. The avatar models themselves are loaded later, by Update or
        // PressStartActivated.
        this.ArcadecraftGame.DisplayWhatsBeingLoaded( "Load Avatar Animations" );
        mAvatarAnimator.LoadAllAnimations();
    }

    //####################################################################################################
    public void LoadContent_InGame()
    {
        //  load all the resoultion textures (and remember the textures/variables used for drawing)
        LoadTexturesBasedOnResolution();

        // Per-game content: the resolution-dependent variables first, then the word bubbles' own
        // content.
        mWordBubbles.LoadContent();
    }


    //####################################################################################################
    private void LoadTexturesBasedOnResolution()
    {
        SetVarsBasedOnResolution();
    }


    //####################################################################################################
    private void SetVarsBasedOnResolution()
    {
    }


    //####################################################################################################
    public void VideoResolutionChanged( bool is_swapping_hi_low_res_textures )
    {
        //  remember to call SetVarsBasedOnResolution() / LoadTexturesBasedOnResolution() when menu changes the Hi/Low res
        LoadTexturesBasedOnResolution();

        // The hi/low-res swap flag is passed on unchanged so the word bubbles handle their own
        // resolution change.
        mWordBubbles.VideoResolutionChanged( is_swapping_hi_low_res_textures );
    }



    //####################################################################################################
    public void UnloadContent()
    {
        // Unloads every avatar and then sets mAvatars to null. UnloadAvatars,
        // ClearWashroomBlockedMessage, DEBUG_DrawAvatarNames, Game_StartNew, Game_StartNewOrResume
        // and Update test for that null; most other members index the list directly.
        UnloadAvatars();
        mAvatars = null;
    }


    //####################################################################################################
    public void UnloadAvatar( int avatar_index )
    {
        // The order matters. DisableAvatar first releases the avatar's machine through the game
        // while the slot still exists, then the scene object leaves the Sunburn object manager,
        // then the slot is removed and each later slot moves down one index. Role indices are not
        // shifted here; UnloadAvatars resets them after emptying the list. An out-of-range index
        // does nothing beyond a debug assert.
        if( avatar_index >= 0 && avatar_index < mAvatars.Count  )
        {
            DisableAvatar( avatar_index );  // disable the avatar first so the arcade room can get updated

            ArcadecraftGame.mSceneInterface.ObjectManager.Remove( mAvatars[ avatar_index ].mSunburnsAvatarObject );
            mAvatars.Remove( mAvatars[ avatar_index ] );
        }
        else
            System.Diagnostics.Debug.Assert( false );
    }


    //####################################################################################################
    public void UnloadAvatars()
    {
        // Empties the list by always unloading slot 0 until Count reaches zero, so the loop never
        // relies on indices that shift under it. It then resets every role index, since none of
        // them can point at a live slot any more. With mAvatars null, only the role indices are
        // reset.
        if( mAvatars != null )
        {
            //  "for" loop fails because it can exceed the bounds as the avatars are being removed
            while( mAvatars.Count > 0 )
            {
                UnloadAvatar( 0 );      // remove the first avatar.. after all the avatars below it get moved up one
            }
        }

        mSignedInPlayerIndex = INVALID_AVATAR_INDEX;
        mChangeBoyAvatarIndex = INVALID_AVATAR_INDEX;
        mBookkeeperAvatarIndex = INVALID_AVATAR_INDEX;
        mSuperGamerAvatarIndex = INVALID_AVATAR_INDEX;
        mSalesmanAvatarIndex = INVALID_AVATAR_INDEX;
        mGameCollectorAvatarIndex = INVALID_AVATAR_INDEX;
    }


    //####################################################################################################
    public void DisableAllAvatars()
    {
        // Disables every active slot except the signed-in player's, going through DisableAvatar so
        // attached machines are released. Fixed-role, custom and angry-gamer avatars are included,
        // unlike in DisableAllAvatars_ExceptForCustomAvatars. Inactive slots are not touched, so
        // their waits are not redrawn.
        bool is_valid_to_disable = false;
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            is_valid_to_disable = true;

            if( ii == mSignedInPlayerIndex )
            {
                is_valid_to_disable = false;
            }

            if( is_valid_to_disable )
            {
                if( mAvatars[ ii ].mIsActive )
                {
                    DisableAvatar( ii );
                }
            }
        }
    }
    //####################################################################################################
    /// <summary>
    /// Function to disable avatars that dont fall under the category of custom avatars
    /// </summary>
    public void DisableAllAvatars_ExceptForCustomAvatars()
    {
        // Keeps the signed-in player, the change boy, any angry gamer, and any slot whose scene
        // object name IsAvatarIndexUsingCustomAvatar recognises. That name check reads each slot's
        // scene object, so every slot needs one. Only active slots that pass all four tests are
        // disabled.
        bool is_valid_to_disable = false;
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            is_valid_to_disable = true;
            if( ii == mSignedInPlayerIndex || ii == mChangeBoyAvatarIndex || mAvatars[ ii ].mIsAngryGamer || IsAvatarIndexUsingCustomAvatar( ii ) )
            {
                is_valid_to_disable = false;
            }

            if( is_valid_to_disable )
            {
                if( mAvatars[ ii ].mIsActive )
                {
                    DisableAvatar( ii );
                }
            }
        }
    }


    //####################################################################################################
    public void Update( GameTime game_time )
    {
        //  don't update anything until the global assets are loaded
        if( this.ArcadecraftGame.AreGlobalAssetsLoaded() == false )
        {
            // Update gates its work in a fixed order. It returns early when global assets aren't
            // loaded, when on the main menu or press-start screen, or while exiting. The first
            // update past those checks asks the loader to load all avatars. It then returns early
            // when there are no avatars or when the debug switch turns them off.
            return;
        }

        //  don't update the avatars on the main menu or press-start screen, or while exiting
        if(  this.ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU || this.ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_PRESS_START_SCREEN || this.ArcadecraftGame.mGameIsExiting == true )
        {
            return; //  avatars are either not loaded yet.. or we don't want to update them yet
        }

        //  first time update we load all avatars
        if( mAvatarLoader.mAvatarsHaveBeenLoaded == false )
        {
            mAvatarLoader.LoadAllAvatars();
        }

        if( mAvatars == null || mAvatars.Count == 0 )  // not initialized or ready yet
        {
            return;
        }

        //  special case for disabling avatars from time to time.. mainly for slower PCs
        if( this.ArcadecraftGame.IsDebugMenu_IsAvatarsDisabled() == true )
        {
            return;
        }



        //  game display has ended and we are about to exit the game // game-session has ended and the leaderboards are up
        if( this.ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME && this.ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME_YEAR_CHANGE )
        {
            // basically plays the register animation for every avatar.. then stops at the end of display leaders.. then when we always go to the main menu
            mAvatarAnimator.UpdateAllAnimations( game_time );
        }
        else
        {
            // In play, animations advance even while the room is not ready, but no slot is enabled
            // or disabled until it is.
            if( this.ArcadecraftGame.IsArcadeRoomStateReady() == false )
            {
                mAvatarAnimator.UpdateAllAnimations( game_time );
                return; //  don't update/enable avatars till the arcade room is updated (otherwise they will attach to nothing... causing an assert)
            }



            // Enabling and disabling runs before the animation update. A slot enabled here has
            // already had its idle started by EnableAvatar when UpdateAllAnimations advances it
            // this frame.
            EnableDisableAvatars( game_time );

            mAvatarAnimator.UpdateAllAnimations( game_time );

            mWordBubbles.Update( game_time );


            //
            //  update the bounds of every active avatar
            //  
            for( int ii = 0; ii < mAvatars.Count; ii++ )
            {
                if( mAvatars[ ii ].mIsActive )
                {
                    // The slot copy holds the same scene object reference, so CalculateBounds acts
                    // on the real object without a write-back. It runs last, after this frame's
                    // moves.
                    mAvatars[ ii ].mSunburnsAvatarObject.CalculateBounds();
                }
            }
        }
    }


    //####################################################################################################
    private void EnableDisableAvatars( GameTime game_time )
    {
        //  we do not want to enable/disable any of the avatars when an interface is up (so if the user is looking an interface (like score-entry) the avatars get bobbed around!)
        if( this.ArcadecraftGame.IsValidTimeToEnableDisableAvatars() == false )
        {
            return;
        }

        // Runs in two passes. First, every slot in the random cycle has one timer reduced by the
        // frame's elapsed time: the wait to appear while inactive, the stay time while active.
        // Then at most one slot, chosen at random or forced by a pending angry-gamer request, is
        // checked and possibly enabled or disabled. A slot whose timer ran out may wait further
        // frames until it is picked; at 60 frames per second a 3-second wait expires after about
        // 180 frames. The timer keeps going negative meanwhile, which the checks below absorb.
        tAvatarInfo avatar = new tAvatarInfo();

        //  update the timers for all avatars.. so when we hit one we can enable or disable it.. or start wordbubbles
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            //  skip the signed in player
            if( ii == mSignedInPlayerIndex || ii == mChangeBoyAvatarIndex || IsAvatarIndexUsingCustomAvatar( ii ) )
            {
                continue;
            }

            // The decrement is made on this copy and takes effect only through the assignment back
            // to mAvatars[ii] after the branch.
            avatar = mAvatars[ ii ];
            if( mAvatars[ ii ].mIsActive == false )
            {
                avatar.mTimeUntilActive -= game_time.ElapsedGameTime;
            }
            else
            {
                avatar.mTimeUntilInactive -= game_time.ElapsedGameTime;
            }
            mAvatars[ ii ] = avatar;
        }

        //  now pick a random avatar to work with
        int random_avatar_index = RNG.GetRandomInt( 0, mAvatars.Count - 1 );
        // A pending request with a valid index replaces the random pick, so that slot is examined
        // every frame until the request is cleared.
        if( mNextAvatarShouldBeAngryGamer == true && mIndexOfNextAvatarShouldBeAngryGamer != INVALID_AVATAR_INDEX )
        {
            random_avatar_index = mIndexOfNextAvatarShouldBeAngryGamer;
        }

        //  skip the signed in player
        if( random_avatar_index == mSignedInPlayerIndex || random_avatar_index == mChangeBoyAvatarIndex || IsAvatarIndexUsingCustomAvatar( random_avatar_index ) )
        {
            // Picking a reserved slot ends the step for this frame; no other slot is tried, so on
            // such frames no avatar changes state.
            return;
        }

        avatar = mAvatars[ random_avatar_index ];
        if( mAvatars[ random_avatar_index ].mIsActive == false )
        {
            // A pending angry request makes the wait count as expired at once. An expired wait is
            // clamped to exactly zero because the enable test below compares for equality. For
            // example, 0.01 s minus a 0.0167 s frame leaves -0.0067 s, which is clamped to zero
            // and lets the slot enable.
            if( avatar.mTimeUntilActive <= TimeSpan.Zero || mNextAvatarShouldBeAngryGamer == true )
            {
                avatar.mTimeUntilActive = TimeSpan.Zero;
            }

            if( avatar.mTimeUntilActive == TimeSpan.Zero )
            {
                // EnableAvatar returns false both when no machine has room and when the idle
                // animation could not start. On false, the copy read before the call gets
                // Disable(), which draws a fresh wait, and that copy replaces the slot.
                bool can_avatar_be_enabled = EnableAvatar( random_avatar_index );
                if( can_avatar_be_enabled == false )
                {
                    avatar.Disable();
                    mAvatars[ random_avatar_index ] = avatar;
                }
            }
            else
            {
                mAvatars[ random_avatar_index ] = avatar;   // not ready to be enabled yet
            }
        }
        else // avatar is active
        {
            // A picked-up angry gamer is held in place here. Its stay timer still runs in the
            // first pass, but this step never disables or punishes it while it is carried.
            if( avatar.mAngryGamerPickedUp == false )
            {
                // Clamped and stored before the zero test, mirroring the inactive branch: a stay
                // of 0.004 s minus a 0.0167 s frame becomes exactly zero.
                if( avatar.mTimeUntilInactive < TimeSpan.Zero )
                {
                    avatar.mTimeUntilInactive = TimeSpan.Zero;
                }
                mAvatars[ random_avatar_index ] = avatar;

                if( avatar.mTimeUntilInactive == TimeSpan.Zero )
                {
                    bool disable_avatar = true;

                    //  special case for angry gamers.. they should 'punish' the user if they let one run around too long
                    if( avatar.mIsAngryGamer == true )
                    {
                        // With the simulation running, the angry gamer's machine takes damage and,
                        // unless it is already wobbling, wobbles counter-clockwise in a
                        // camera-based direction; the avatar is then disabled like any other.
                        // Without the simulation, it gets a new stay drawn from the same range
                        // used on enable and remains.
                        if( this.ArcadecraftGame.IsSimEngineEnabled() == true )
                        {
                            this.ArcadecraftGame.Force_HandleDamageToMachine( game_time, avatar.mMachineAttachedToIndex, ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID );

                            // wobble the machine
                            ArcadeMachineEntity machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex( avatar.mMachineAttachedToIndex );
                            if( machine != null )
                            {
                                if( machine.IsWobbleActive() == false )     // don't wobble again if machine is already wobbling
                                {
                                    Boolean is_clockwise = false; 
                                    Boolean allow_channel_switch = false; 

                                    machine.ApplyWobble( is_clockwise, MachineWobble.eWobbleDirections.WOBBLE_DIRECTION__BASED_ON_CAMERA, allow_channel_switch );
                                }
                            }
                        }
                        else // demo mode, reset the inactive timer so they stay on screen longer
                        {
                            avatar.mTimeUntilInactive = TimeSpan.FromSeconds(  RNG.GetRandomInt( MIN_SECONDS_BEFORE_BECOMING_INACTIVE, MAX_SECONDS_BEFORE_BECOMING_INACTIVE ) );
                            mAvatars[ random_avatar_index ] = avatar;
                            disable_avatar = false;
                        }
                    }

                    if( disable_avatar == true )
                    {
                        DisableAvatar( random_avatar_index );
                    }
                }
            }
        }
    }

    
    //####################################################################################################
    public bool EnableAvatar( int avatar_index )
    {
        // Attaches a slot to the machine chosen by the game's
        // FindArcadeMachineThatCanSupportAnAvatar. It returns true only if a machine was found and
        // the idle animation started. Whether the slot becomes an angry gamer is decided first. On
        // success it fills the struct (timers, bubble text or spawn sound, grid size for the
        // facing wall, position and rotation) and stores it. It then starts an idle, tells the
        // game which machine and facing are used, and builds the world matrix. If no machine is
        // found, the slot and list are left untouched.
        bool is_successfull = false;

        tAvatarInfo avatar = mAvatars[ avatar_index ];
        // Besides answering, this clears a pending angry request when no floor machine can take an
        // avatar.
        bool is_this_an_angry_gamer = IsValidTimeToSpawnAngryGamer( avatar_index );

        //  ask the ArcadeRoom if there is an available position for this avatar to attach
        Vector3 position = Vector3.Zero;
        float rotation = 0f;
        bool facing_wall_type_x = true;
        int height = INVALID_AVATAR_INDEX;
        int width = INVALID_AVATAR_INDEX;
        int height2 = INVALID_AVATAR_INDEX;
        int width2 = INVALID_AVATAR_INDEX;
        // Stays at INVALID_AVATAR_INDEX, so no starting machine is requested, unlike the
        // super-gamer path, which passes its requested machine. The second angry flag passed to
        // the search is always false here.
        int player_machine_index_to_start_with = INVALID_AVATAR_INDEX;
        bool is_angry_gamer_avatar = false;

        // The room returns the machine index, or INVALID_AVATAR_INDEX when no machine has a free
        // spot, together with the position, facing and grid sizes through the ref parameters.
        int machine_index = this.ArcadecraftGame.FindArcadeMachineThatCanSupportAnAvatar( player_machine_index_to_start_with, ref position, ref rotation, ref facing_wall_type_x, ref height, ref width,
                                                                    ref height2, ref width2, is_this_an_angry_gamer, is_angry_gamer_avatar );
        if( machine_index != INVALID_AVATAR_INDEX )
        {
            avatar.Enable();

            avatar.mIsAngryGamer = is_this_an_angry_gamer;
            avatar.mMachineAttachedToIndex = machine_index;
            // The stay time is set only here, once the machine is known; Enable() had left it at
            // zero.
            avatar.mTimeUntilInactive = TimeSpan.FromSeconds(  RNG.GetRandomInt( MIN_SECONDS_BEFORE_BECOMING_INACTIVE, MAX_SECONDS_BEFORE_BECOMING_INACTIVE ) );
            // Ordinary avatars show their bubble after the fixed
            // MIN_SECONDS_BEFORE_WORDBUBBLE_BECOMES_ACTIVE delay. Angry gamers get empty text and
            // play a 3D sound cue at their machine instead.
            avatar.mTimeUntilWordBubbleActive = TimeSpan.FromSeconds( MIN_SECONDS_BEFORE_WORDBUBBLE_BECOMES_ACTIVE );

            if( is_this_an_angry_gamer == true )
            {
                avatar.mWordBubbleText = "";
                ArcadeMachineEntity machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex( machine_index );
                if( machine != null )
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue( "AngryGamerSpawned", machine );
                }
            }
            else
            {
                // The color goes by ref straight into the local copy's field, so text and color
                // land in the same copy that is stored below.
                avatar.mWordBubbleText = mWordBubbles.GetWordBubbleText( avatar_index, machine_index, ref avatar.mWordBubbleTextColor );
            }


            // The room reports two grid-size pairs; the pair for the wall type the avatar faces is
            // kept.
            if( facing_wall_type_x == true )
            {
                avatar.mGridHeight = height;
                avatar.mGridWidth = width;
            }
            else
            {
                avatar.mGridHeight = height2;
                avatar.mGridWidth = width2;
            }

            avatar.mPosition = position;
            avatar.mRotation = rotation;
            // Stored before the calls below. SetAvatarPositionAndRotation reads this slot, edits
            // it and writes it back, so storing first keeps the enabled state, timers and scale
            // from being replaced by the older list entry.
            mAvatars[ avatar_index ] = avatar;

            // The return value rests on this call alone. The game is still notified, and the
            // matrix still set, when it returns false.
            is_successfull = mAvatarAnimator.PlayRandomIdle( avatar_index );

            this.ArcadecraftGame.EnableAvatar( machine_index, avatar_index, facing_wall_type_x );

            SetAvatarPositionAndRotation( avatar_index, position, rotation );


            // The request is cleared only after a machine was found. A request whose spawn found
            // no machine stays pending, unless IsValidTimeToSpawnAngryGamer dropped it.
            if( is_this_an_angry_gamer == true )
            {
                mNextAvatarShouldBeAngryGamer = false;
                mIndexOfNextAvatarShouldBeAngryGamer = INVALID_AVATAR_INDEX;
            }
        }

        return is_successfull;
    }


    //####################################################################################################
    public void DisableAvatar( int avatar_index )
    {
        // Reads the machine index before the struct's Disable clears it and stores the reset slot.
        // Then, if the avatar was attached, it tells the game to release that machine for this
        // avatar. Disable hides the scene object, so the slot must have one.
        tAvatarInfo avatar = mAvatars[ avatar_index ];

        int machine = avatar.mMachineAttachedToIndex;

        avatar.Disable();   // reset position, etc

        //  disable the avatar
        mAvatars[ avatar_index ] = avatar;

        //  disable the ArcadeMachine this avatar is adjacent (if its valid)
        if( machine != INVALID_AVATAR_INDEX )
        {
            this.ArcadecraftGame.DisableAvatar( machine, avatar_index );
        }
    }


    //####################################################################################################
    public void SetAvatarPositionAndRotation( int index, Vector3 position, float rotation )
    {
        // Stores the given position and rotation (degrees) unchanged, but builds the world matrix
        // with the rotation turned 180 degrees. A stored 90 turns the model by -90 degrees (-π/2
        // radians) about Y. The matrix applies scale, then Y rotation, then translation, in XNA's
        // row-vector order, using the slot's mScaleFactor.
        tAvatarInfo avatar = mAvatars[ index ];
        avatar.mPosition = position;
        avatar.mRotation = rotation;
        rotation -= 180.0f;         // rotate the avatar so they face machines
        mAvatars[ index ] = avatar;

        // A zero X rotation is the identity matrix, so roll ends up as the Y rotation alone.
        Matrix roll = Matrix.CreateRotationX( 0.0f );
        Matrix scale = Matrix.CreateScale( mAvatars[ index ].mScaleFactor );

        roll *= Matrix.CreateRotationY( MathHelper.ToRadians( rotation ) );
        Matrix translation = Matrix.CreateTranslation( position );
        // Assigning World through the indexer's copy reaches the real scene object because the
        // field holds a reference.
        mAvatars[ index ].mSunburnsAvatarObject.World = ( scale * roll * translation );
    }


    //####################################################################################################
    public int GetNextAvailableAvatarIndex()
    {
        // Returns the lowest-numbered inactive slot outside the signed-in, change-boy and
        // custom-named slots. It returns INVALID_AVATAR_INDEX when all such slots are active or
        // the list is empty.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( ii == mSignedInPlayerIndex || ii == mChangeBoyAvatarIndex || IsAvatarIndexUsingCustomAvatar( ii ) )
            {
                continue;
            }

            if( mAvatars[ ii ].mIsActive == false )
            {
                return ii;
            }
        }

        return INVALID_AVATAR_INDEX;
    }

    //####################################################################################################
    public bool PlayRandomIdle( int avatar_index )
    {
        // Passes through to the animator for callers outside this class; the result is the
        // animator's success flag.
        return mAvatarAnimator.PlayRandomIdle( avatar_index );
    }


    //####################################################################################################
    public tAvatarInfo GetAvatarInfo( int avatar_index )
    {
        // Returns a copy. Changing the returned struct does not change the stored slot, so updates
        // must go through this class's methods.
        return mAvatars[ avatar_index ];
    }


    //####################################################################################################
    public void SetUsersAvatarToDefaultPositionRotation()
    {
        // Puts the signed-in player's avatar back behind the counter with its default rotation. It
        // does nothing when there is no signed-in slot or the index lies beyond the list.
        if( mSignedInPlayerIndex != INVALID_AVATAR_INDEX && mSignedInPlayerIndex < mAvatars.Count )
        {
            Vector3 u_position = this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_POSITION;

            SetAvatarPositionAndRotation( mSignedInPlayerIndex, u_position, this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_ROTATION );
        }
    }

    //####################################################################################################
    public void ClearAvatarsWordBubble( int avatar_index )
    {
        // Clears only the text. The stored bubble delay and color stay and are reused by whatever
        // text is set on this slot next.
        tAvatarInfo avatar = mAvatars[ avatar_index ];
        avatar.mWordBubbleText = "";
        mAvatars[ avatar_index ] = avatar;
    }


    //####################################################################################################
    public void PressStartActivated()
    {
        // Loads all avatars as soon as press start is accepted, without the mAvatarsHaveBeenLoaded
        // check that Update makes.
        mAvatarLoader.LoadAllAvatars();
    }

    //####################################################################################################
    public void SellMachineConfirmed( int machine_index )
    {
        // Detaches and disables every avatar attached to the sold machine, releasing each through
        // DisableAvatar.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mMachineAttachedToIndex == machine_index )
            {
                DisableAvatar( ii );
            }
        }
    }

    
    //####################################################################################################
    public void MachineJustGotDamaged( int machine_index )
    {
        // disable all avatars attached to this machine so they will be re-attached next update
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            // The carried angry gamer is skipped so it stays picked up while its machine is
            // damaged; the carried index is read again for each slot.
            if( ii != this.ArcadecraftGame.GetAngryGamerIndexWereCarrying() )       // skip the angry gamer we're carrying
            {
                if( mAvatars[ ii ].mMachineAttachedToIndex == machine_index )
                {
                    DisableAvatar( ii );
                }
            }
        }
    }

    //####################################################################################################
    public void PickupMachine( int machine_index )
    {
        // Same detach as SellMachineConfirmed, for a machine the player picks up.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mMachineAttachedToIndex == machine_index )
            {
                DisableAvatar( ii );
            }
        }
    }


    //####################################################################################################
    public void EmptyCoinBox( int machine_index )
    {
        // Same detach for the machine whose coin box is emptied.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mMachineAttachedToIndex == machine_index )
            {
                DisableAvatar( ii );
            }
        }
    }

    //####################################################################################################
    public void UpdateAvatarsMachineIndexAfterMachineRemoval( int machine_index )
    {
        // Keeps attachments valid after the game's machine list shrinks and later machines move
        // down. Attachments above the removed index drop by one; those equal to it or below, and
        // INVALID_AVATAR_INDEX, stay. Removing machine 3 turns an attachment to 5 into 4 and
        // leaves 2 and 3 as they were.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mMachineAttachedToIndex > machine_index )
            {
                tAvatarInfo avatar = mAvatars[ ii ];
                avatar.mMachineAttachedToIndex--;
                mAvatars[ ii ] = avatar;
            }
        }
    }


    //####################################################################################################
    public void TriggerPowerFailure( GameTime game_time )
    {
        // Goes through the game's own DisableAllAvatars_ExceptForCustomAvatars, so any work the
        // game does around it also takes place.
        this.ArcadecraftGame.DisableAllAvatars_ExceptForCustomAvatars();    // super gamer and game-collector
    }


    //####################################################################################################
    public void SetWashroomBlockedMessage()
    {
        // Gives the signed-in player's avatar a red "HELP!" bubble that appears after 2 seconds.
        // The signed-in index is used without a range check, so it must point at an existing slot.
        tAvatarInfo avatar = mAvatars[ mSignedInPlayerIndex ];
        avatar.mWordBubbleText = "HELP!";
        avatar.mTimeUntilWordBubbleActive = TimeSpan.FromSeconds( 2.0f );
        avatar.mWordBubbleTextColor = Color.Red;
        mAvatars[ mSignedInPlayerIndex ] = avatar;
    }


    //####################################################################################################
    public void ClearWashroomBlockedMessage()
    {
        // Returns early with no list or no signed-in slot. Any exception from the indexing, such
        // as an out-of-range slot, is swallowed, so this call never throws.
        if( mAvatars == null || mSignedInPlayerIndex == INVALID_AVATAR_INDEX )
        {
            return;
        }


        try
        {

            tAvatarInfo avatar = mAvatars[ mSignedInPlayerIndex ];
            avatar.mWordBubbleText = "";
            mAvatars[ mSignedInPlayerIndex ] = avatar;
        }
        catch { };
    }


    //####################################################################################################
    private bool IsValidTimeToSpawnAngryGamer( int avatar_index )
    {
        //  if we've opted into the angry gamer mode and theirs no existing AngryGamer, and there's a slot to put him
        if( mNextAvatarShouldBeAngryGamer == true || this.ArcadecraftGame.IsDebugMenu_IsToggleAlwaysSpawningAngryGamer() == true )
        {
            // True only when a request is pending (or the debug option to always spawn is on), no
            // active angry gamer exists, some floor machine can take an avatar, and the machine
            // info display is off. When no machine can take one, the pending request is dropped,
            // so the forced slot stops being chosen every frame.
            if( IsThereAnAngryAvatarAlready() == false )
            {
                if( CanAnyMachineOnTheFloorAcceptAnAngryGamer() == true )
                {
                    if( this.ArcadecraftGame.IsMachineInfoEnabled() == false )      // don't allow the AngryGamer to spawn if we are looking at the bookkeeper numbers
                    {
                        return true;
                    }
                }
                else
                {
                    //  tried to spawn one before an arcade was installed.. so clear the trigger
                    mNextAvatarShouldBeAngryGamer = false;
                    mIndexOfNextAvatarShouldBeAngryGamer = INVALID_AVATAR_INDEX;
                }
            }
        }

        return false;
    }


    //####################################################################################################
    private bool CanAnyMachineOnTheFloorAcceptAnAngryGamer()
    {
        // Scans the room's machines and stops at the first that reports it can support an avatar.
        // It asks with the wall-type flag set to true and the second flag false. An empty room
        // gives false.
        bool is_facing_wall_type_x = true;

        bool not_relevant_ignore = false;

        for( int ii = 0; ii < this.ArcadecraftGame.mArcadeRoom.mArcadeMachines.Count; ii++ )
        {
            if( this.ArcadecraftGame.mArcadeRoom.mArcadeMachines[ ii ].CanMachineSupportAnAvatar( is_facing_wall_type_x, not_relevant_ignore ) == true )
            {
                return true;
            }
        }

        return false;
    }


    //####################################################################################################
    public void SetAvatarPositionAndRotation_ForFallingAvatar( int index, Vector3 position, float rotation )
    {
        //  don't rotate it.. since it's a person falling.. this means the rotation is different than general avatars
        Matrix translation = Matrix.CreateTranslation( position );

        // Builds the same scale, Y-rotation and translation matrix as
        // SetAvatarPositionAndRotation, but without the 180-degree turn. The matrix is set before
        // the slot is updated, and the stored rotation equals the one applied.
        Matrix roll = Matrix.CreateRotationX( 0.0f );
        Matrix scale = Matrix.CreateScale( mAvatars[ index ].mScaleFactor );

        roll *= Matrix.CreateRotationY( MathHelper.ToRadians( rotation ) );
        mAvatars[ index ].mSunburnsAvatarObject.World = ( scale * roll * translation );

        //  update the avatar's rotation and position too
        tAvatarInfo avatar = mAvatars[ index ];
        avatar.mPosition = position;
        avatar.mRotation = rotation;
        mAvatars[ index ] = avatar;
    }


    //####################################################################################################
    public void NextAvatarShouldBeAngryGamer( int angry_gamer_index )
    {
        // Only records the request. The slot becomes an angry gamer on a later
        // EnableDisableAvatars step, once it is inactive and IsValidTimeToSpawnAngryGamer agrees.
        mNextAvatarShouldBeAngryGamer = true;
        mIndexOfNextAvatarShouldBeAngryGamer = angry_gamer_index;
    }


    //####################################################################################################
    private bool IsThereAnAngryAvatarAlready()
    {
        // Only active slots count, so an angry gamer that has been disabled no longer blocks a new
        // spawn.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mIsActive == true && mAvatars[ ii ].mIsAngryGamer == true )
            {
                return true;
            }
        }

        return false;
    }


    //####################################################################################################
    public void SetAngryAvatarPickedUp( int avatar_index )
    {
        // For an active slot, marks it picked up, which holds it in EnableDisableAvatars. It shows
        // "WOAH!" at once by zeroing the bubble delay, stores the slot, and only then starts the
        // dangle animation. On an inactive slot it only asserts.
        if( mAvatars[ avatar_index ].mIsActive == true )
        {
            tAvatarInfo avatar = mAvatars[ avatar_index ];
            avatar.mAngryGamerPickedUp = true;
            avatar.mWordBubbleText = "WOAH!";
            avatar.mTimeUntilWordBubbleActive = TimeSpan.Zero;
            mAvatars[ avatar_index ] = avatar;

            //  start the dangling animation (user is then supposed to move it around the crate)
            bool result = mAvatarAnimator.PlayAnimation( avatar_index, AvatarAnimatorBase.AnimationType.AngryAvatar_Dangle );
        }
        else
            System.Diagnostics.Debug.Assert( false );
    }


    //####################################################################################################
    public void RotateAngryGamer( int avatar_index )
    {
        // Changes only the bubble text. An out-of-range index is rejected with a debug assert and
        // a return.
        if( avatar_index < 0 || avatar_index >= mAvatars.Count )
        {
            System.Diagnostics.Debug.Assert( false );
            return;
        }

        tAvatarInfo avatar = mAvatars[ avatar_index ];
        avatar.mWordBubbleText = "DIZZY!";
        mAvatars[ avatar_index ] = avatar;
    }


    //####################################################################################################
    public void DropAngryGamer( int avatar_index )
    {
        // "OUCH!" is set only while the slot is still active, so a gamer disabled in the meantime
        // stays silent.
        if( avatar_index < 0 || avatar_index >= mAvatars.Count )
        {
            System.Diagnostics.Debug.Assert( false );
            return;
        }

        tAvatarInfo avatar = mAvatars[ avatar_index ];
        if( avatar.mIsActive == true )
        {
            avatar.mWordBubbleText = "OUCH!";
            mAvatars[ avatar_index ] = avatar;
        }
    }


    //####################################################################################################
    public void DisableAngryGamerAvatar()
    {
        // Disables the first active angry gamer in slot order and stops, releasing its machine
        // through DisableAvatar.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mIsActive == true && mAvatars[ ii ].mIsAngryGamer == true )
            {
                DisableAvatar( ii );
                return;
            }
        }
    }


    //####################################################################################################
    public bool PlayAngryGamerFallAnimation()
    {
        // Plays the fall animation on the slot the game reports as carried. It returns false when
        // no valid slot is carried, otherwise the animator's result. While this type is current,
        // DrawAngryAvatarButton draws no pickup button.
        int angry_gamer_avatar = this.ArcadecraftGame.GetAngryGamerIndexWereCarrying();
        if( angry_gamer_avatar >= 0 && angry_gamer_avatar < mAvatars.Count )
        {
            return mAvatarAnimator.PlayAnimation( angry_gamer_avatar, AvatarAnimatorBase.AnimationType.AngryAvatar_Fall );
        }
        else
            return false;
    }


    //####################################################################################################
    public bool EnableSuperGamerAvatar( SuperGamer.eSuperGamerState state )
    {
        // Handles two super-gamer states. While requesting to play, the loader switches in the
        // model, the slot idles behind the counter and the signed-in avatar turns to face it; this
        // returns true. While playing, the room is asked for a spot starting at the requested
        // machine, and the avatar attaches only if the room returns that same machine. The result
        // is then the idle's success, and the game is told of the attachment only when the idle
        // started. Any other state, or no requested machine, asserts and returns false.
        bool is_valid = false;

        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mSuperGamerAvatarIndex;

        if( state == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY )
        {
            mAvatarLoader.EnableSuperGamerAvatar();     // body & clothing

            tAvatarInfo avatar = mAvatars[ custom_model_avatar_index ];
            avatar.Enable();

            avatar.mPosition = this.ArcadecraftGame.mEnvironmentManager.SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION;
            avatar.mRotation = this.ArcadecraftGame.mEnvironmentManager.SUPER_GAMER_AVATAR__BEHIND_COUNTER_ROTATION;

            mAvatars[ custom_model_avatar_index ] = avatar;

            mAvatarAnimator.PlayRandomIdle( custom_model_avatar_index );
            // Position and rotation are read back from the slot just stored. The super-gamer index
            // is used unchecked, so the role slot must be assigned.
            SetAvatarPositionAndRotation( custom_model_avatar_index, mAvatars[ custom_model_avatar_index ].mPosition, mAvatars[ custom_model_avatar_index ].mRotation );

            // Override the position and rotation for the current player avatar
            Vector3 u_position;
            u_position = this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_POSITION;
            // Uses mSignedInPlayerIndex without a check, so the signed-in slot has to exist before
            // this runs.
            SetAvatarPositionAndRotation( mSignedInPlayerIndex, u_position, this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN );

            is_valid = true;
        }
        else if( state == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING )
        {
            tAvatarInfo avatar = mAvatars[ custom_model_avatar_index ];


            //  ask the ArcadeRoom if there is an available position for this avatar to attach
            Vector3 position = Vector3.Zero;

            float rotation = 0f;
            bool facing_wall_type_x = true;
            int height = INVALID_AVATAR_INDEX;
            int width = INVALID_AVATAR_INDEX;
            int height2 = INVALID_AVATAR_INDEX;
            int width2 = INVALID_AVATAR_INDEX;
            int player_machine_index_to_start_with = INVALID_AVATAR_INDEX;
            bool is_angry_gamer_avatar = false;

            int super_gamer_machine_index = this.ArcadecraftGame.GetSuperGamersRequestedMachine();
            if( super_gamer_machine_index != INVALID_AVATAR_INDEX )
            {
                // Both angry-gamer flags are passed as false here.
                int machine_index = this.ArcadecraftGame.FindArcadeMachineThatCanSupportAnAvatar( super_gamer_machine_index, ref position, ref rotation, ref facing_wall_type_x, ref height, ref width,
                                                                ref height2, ref width2, is_angry_gamer_avatar, is_angry_gamer_avatar );
                // Any other result means the requested machine had no free spot. The slot is then
                // left as it was and false is returned.
                if( machine_index == super_gamer_machine_index )
                {
                    avatar.Enable();

                    avatar.mMachineAttachedToIndex = machine_index;
                    avatar.mPosition = position;
                    avatar.mRotation = rotation;

                    // The matrix and list entry are set from the local copy before it is stored.
                    // The store below writes the same position and rotation, with the enabled
                    // state, so the two agree.
                    SetAvatarPositionAndRotation( custom_model_avatar_index, avatar.mPosition, avatar.mRotation );

                    // The bubble appears after one second, with text and color chosen for this
                    // slot and machine.
                    avatar.mTimeUntilWordBubbleActive = TimeSpan.FromSeconds( 1.0f );
                    avatar.mWordBubbleText = mWordBubbles.GetWordBubbleText( custom_model_avatar_index, machine_index, ref avatar.mWordBubbleTextColor );

                    mAvatars[ custom_model_avatar_index ] = avatar;

                    is_valid = mAvatarAnimator.PlayRandomIdle( custom_model_avatar_index );
                    if( is_valid == true )
                    {
                        this.ArcadecraftGame.EnableAvatar( machine_index, custom_model_avatar_index, facing_wall_type_x );
                    }
                }
            }
            else
            {
                System.Diagnostics.Debug.Assert( false );
            }
        }
        else
            System.Diagnostics.Debug.Assert( false );

        return is_valid;
    }

    //####################################################################################################
    public void DisableSuperGamerAvatar()
    {
        // Acts only when the super-gamer slot is assigned and still holds the super gamer's model,
        // recognised by scene object name. It then disables the slot, releasing any attached
        // machine, and returns the signed-in avatar to its default counter pose.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mSuperGamerAvatarIndex;

        if( custom_model_avatar_index != INVALID_AVATAR_INDEX )
        {
            // The name test leaves a slot that no longer holds this model untouched.
            if( mAvatars[ custom_model_avatar_index ].mSunburnsAvatarObject.Name == "Bobby Danger" )
            {
                DisableAvatar( custom_model_avatar_index );

                //  set the user avatar back to the original position at the counter
                SetUsersAvatarToDefaultPositionRotation();
            }
        }
    }

    //####################################################################################################
    public int GetSuperGamerAvatarIndex()
    {
        // Returns the stored super-gamer index only when that slot carries the super gamer's model
        // name; otherwise it returns INVALID_AVATAR_INDEX.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mSuperGamerAvatarIndex;

        if( IsAvatarIndexUsingCustomAvatar_SuperGamer( custom_model_avatar_index ) == true )
        {
            return custom_model_avatar_index;
        }

        return INVALID_AVATAR_INDEX;
    }

    //####################################################################################################
    public bool EnableGameCollectorAvatar( GameCollector.eGameCollectorState state )
    {
        // Only the requesting-to-buy state does anything. As with the super gamer's request, the
        // loader switches in the model, the slot idles behind the counter and the signed-in avatar
        // turns to face it. Any other state returns false without an assert.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mGameCollectorAvatarIndex;
        bool is_valid = false;

        if( state == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY )
        {
            mAvatarLoader.EnableGameCollectorAvatar();

            tAvatarInfo avatar = mAvatars[ custom_model_avatar_index ];
            avatar.Enable();

            avatar.mPosition = this.ArcadecraftGame.mEnvironmentManager.GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION;
            avatar.mRotation = this.ArcadecraftGame.mEnvironmentManager.GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_ROTATION;
            mAvatars[ custom_model_avatar_index ] = avatar;

            mAvatarAnimator.PlayRandomIdle( custom_model_avatar_index );
            SetAvatarPositionAndRotation( custom_model_avatar_index, mAvatars[ custom_model_avatar_index ].mPosition, mAvatars[ custom_model_avatar_index ].mRotation );

            // Override the position and rotation for the current player avatar
            Vector3 u_position;
            u_position = this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_POSITION;
            SetAvatarPositionAndRotation( mSignedInPlayerIndex, u_position, this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN );

            is_valid = true;
        }


        return is_valid;
    }

    //####################################################################################################
    public void DisableGameCollectorAvatar()
    {
        // Same pattern as DisableSuperGamerAvatar: it disables only when the slot still holds the
        // game collector's model by name, then restores the signed-in avatar's counter pose.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mGameCollectorAvatarIndex;

        if( custom_model_avatar_index != INVALID_AVATAR_INDEX )
        {
            if( mAvatars[ custom_model_avatar_index ].mSunburnsAvatarObject.Name == "Alex Hoarder" )
            {
                DisableAvatar( custom_model_avatar_index );

                //  set the user avatar back to the original position at the counter
                SetUsersAvatarToDefaultPositionRotation();
            }
        }
    }

    //####################################################################################################
    public int GetGameCollectorAvatarIndex()
    {
        // Returns the stored game-collector index only when that slot carries the collector's
        // model name.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mGameCollectorAvatarIndex;

        if( IsAvatarIndexUsingCustomAvatar_GameCollector( custom_model_avatar_index ) == true )
        {
            return custom_model_avatar_index;
        }

        return INVALID_AVATAR_INDEX;
    }

    //####################################################################################################
    public bool EnableSalesmanAvatar( Salesman.eSalesmanState state )
    {
        // Only the requesting-to-sell state does anything, with the same model swap, counter
        // placement and facing change as the other visitors; any other state returns false.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mSalesmanAvatarIndex;
        bool is_valid = false;

        if( state == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL )
        {
            mAvatarLoader.EnableSalesmanAvatar();

            tAvatarInfo avatar = mAvatars[ custom_model_avatar_index ];
            avatar.Enable();


            avatar.mPosition = this.ArcadecraftGame.mEnvironmentManager.SALESMAN_AVATAR__BEHIND_COUNTER_POSITION;
            avatar.mRotation = this.ArcadecraftGame.mEnvironmentManager.SALESMAN_AVATAR__BEHIND_COUNTER_ROTATION;
            mAvatars[ custom_model_avatar_index ] = avatar;

            mAvatarAnimator.PlayRandomIdle( custom_model_avatar_index );
            SetAvatarPositionAndRotation( custom_model_avatar_index, mAvatars[ custom_model_avatar_index ].mPosition, mAvatars[ custom_model_avatar_index ].mRotation );

            // Override the position and rotation for the current player avatar
            Vector3 u_position;
            u_position = this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_POSITION;
            SetAvatarPositionAndRotation( mSignedInPlayerIndex, u_position, this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN );

            is_valid = true;
        }


        return is_valid;
    }

    //####################################################################################################
    public void DisableSalesmanAvatar()
    {
        // Disables the salesman slot only when it still holds the salesman's model by name, then
        // restores the signed-in avatar's counter pose.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mSalesmanAvatarIndex;

        if( custom_model_avatar_index != INVALID_AVATAR_INDEX )
        {
            if( mAvatars[ custom_model_avatar_index ].mSunburnsAvatarObject.Name == "Kenji Hase" )
            {
                DisableAvatar( custom_model_avatar_index );

                //  set the user avatar back to the original position at the counter
                SetUsersAvatarToDefaultPositionRotation();
            }
        }
    }

    //####################################################################################################
    public int GetSalesmanAvatarIndex()
    {
        // Returns the stored salesman index only when that slot carries the salesman's model name.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mSalesmanAvatarIndex;

        if( IsAvatarIndexUsingCustomAvatar_Salesman( custom_model_avatar_index ) == true )
        {
            return custom_model_avatar_index;
        }

        return INVALID_AVATAR_INDEX;
    }


    //####################################################################################################
    public void EnableBookKeeperAvatar()
    {
        // Unlike the other custom characters, the bookkeeper is placed near the front of the
        // building, and the signed-in avatar's pose is left alone. The index is used unchecked, so
        // the bookkeeper slot must be assigned.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mBookkeeperAvatarIndex;

        mAvatarLoader.EnableBookKeeperAvatar( );     // body & clothing

        //  next place the avatar near the front of the building
        tAvatarInfo avatar = mAvatars[ custom_model_avatar_index ];
        avatar.Enable();

        avatar.mPosition =  this.ArcadecraftGame.mEnvironmentManager.BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION;
        avatar.mRotation =  this.ArcadecraftGame.mEnvironmentManager.BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_ROTATION;
        mAvatars[ custom_model_avatar_index ] = avatar;

        mAvatarAnimator.PlayRandomIdle( custom_model_avatar_index );
        SetAvatarPositionAndRotation( custom_model_avatar_index, mAvatars[ custom_model_avatar_index ].mPosition, mAvatars[ custom_model_avatar_index ].mRotation );
    }

    //####################################################################################################
    public void DisableBookKeeperAvatar()
    {
        // Checks the index and the scene object before comparing the name, so it returns quietly
        // when no bookkeeper slot is loaded. Game_StartNew relies on this when called early.
        int custom_model_avatar_index = INVALID_AVATAR_INDEX;
        custom_model_avatar_index = mBookkeeperAvatarIndex;

        if( custom_model_avatar_index != INVALID_AVATAR_INDEX )
        {
            if( mAvatars[ custom_model_avatar_index ].mSunburnsAvatarObject != null )
            {
                if( mAvatars[ custom_model_avatar_index ].mSunburnsAvatarObject.Name == "Lisa" )
                {
                    DisableAvatar( custom_model_avatar_index );
                }
            }
        }
    }

    //####################################################################################################
    public void EnableChangeBoyAvatar()
    {
        // Enabling the change boy always means the behind-counter pose; the near-machine pose is
        // set separately.
        SetPositionAndRotationForChangeBoyAvatar_BehindCounter();
    }

    //####################################################################################################
    public void DisableChangeBoyAvatar()
    {
        // Resets the change-boy slot with the struct's Disable and stores it. Unlike
        // DisableAvatar, it releases no machine through the game. The index is used unchecked.
        tAvatarInfo avatar = mAvatars[ mChangeBoyAvatarIndex ];

        avatar.Disable();   // reset position, etc

        //  disable the avatar
        mAvatars[ mChangeBoyAvatarIndex ] = avatar;
    }

    //####################################################################################################
    public void SetPositionAndRotationForChangeBoyAvatar_BehindCounter()
    {
        // Enables the change boy at his counter pose and starts an idle; it returns quietly when
        // no change-boy slot is assigned.
        if( mChangeBoyAvatarIndex == INVALID_AVATAR_INDEX )
        {
            return;
        }

        tAvatarInfo avatar = mAvatars[mChangeBoyAvatarIndex];
        avatar.Enable();

        avatar.mPosition = this.ArcadecraftGame.mEnvironmentManager.CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION;
        avatar.mRotation = this.ArcadecraftGame.mEnvironmentManager.CHANGE_BOY_AVATAR_BEHIND_COUNTER_ROTATION;
        mAvatars[mChangeBoyAvatarIndex] = avatar;

        mAvatarAnimator.PlayRandomIdle(mChangeBoyAvatarIndex);
        SetAvatarPositionAndRotation(mChangeBoyAvatarIndex, mAvatars[mChangeBoyAvatarIndex].mPosition, mAvatars[mChangeBoyAvatarIndex].mRotation);
    }

    //####################################################################################################
    public void SetPositionAndRotationForChangeBoyAvatar_NearMachine( Vector3 position, float rotation )
    {
        if( mChangeBoyAvatarIndex == INVALID_AVATAR_INDEX )
        {
            return;
        }

        // Lowers the given position by MOVE_CHANGE_BOY_TO_THE_GROUND_HACK. At 0.0f the position
        // stays as passed in.
        position.Y -= MOVE_CHANGE_BOY_TO_THE_GROUND_HACK;

        tAvatarInfo avatar = mAvatars[mChangeBoyAvatarIndex];
        avatar.Enable();

        avatar.mPosition = position;
        avatar.mRotation = rotation;
        mAvatars[mChangeBoyAvatarIndex] = avatar;

        // The pose is set before the coin-box animation starts. No machine attachment is recorded
        // for the change boy.
        SetAvatarPositionAndRotation(mChangeBoyAvatarIndex, mAvatars[mChangeBoyAvatarIndex].mPosition, mAvatars[mChangeBoyAvatarIndex].mRotation);
        mAvatarAnimator.PlayAnimation(mChangeBoyAvatarIndex, AvatarAnimatorBase.AnimationType.EmptyCoinBox);
    }

    //####################################################################################################
    public bool IsAvatarIndexUsingCustomAvatar( int avatar_index )
    {
        // Classifies a slot by its scene object name: the custom-avatar placeholder name, or one
        // of the four names the bookkeeper, super-gamer, game-collector and salesman methods
        // check. This keeps those slots out of the random cycle, out of
        // GetNextAvailableAvatarIndex, and out of DisableAllAvatars_ExceptForCustomAvatars. The
        // name is read without a null test, so the slot needs a scene object.
        if( mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Placeholder for Custom Avatar" || 
            mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Lisa" ||
            mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Bobby Danger" ||
            mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Alex Hoarder" ||
            mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Kenji Hase" )
        {
            return true;
        }

        return false;
    }

    //####################################################################################################
    public bool IsAvatarIndexUsingCustomAvatar_SuperGamer( int avatar_index )
    {
        // Null-safe single-name check used by GetSuperGamerAvatarIndex; a slot without a scene
        // object gives false.
        if( mAvatars[ avatar_index ].mSunburnsAvatarObject != null )
        {
            if( mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Bobby Danger" )
            {
                return true;
            }
        }

        return false;
    }

    //####################################################################################################
    public bool IsAvatarIndexUsingCustomAvatar_GameCollector( int avatar_index )
    {
        // Null-safe single-name check used by GetGameCollectorAvatarIndex.
        if( mAvatars[ avatar_index ].mSunburnsAvatarObject != null )
        {
            if( mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Alex Hoarder" )
            {
                return true;
            }
        }

        return false;
    }

    //####################################################################################################
    public bool IsAvatarIndexUsingCustomAvatar_Salesman( int avatar_index )
    {
        // Null-safe single-name check used by GetSalesmanAvatarIndex.
        if( mAvatars[ avatar_index ].mSunburnsAvatarObject != null )
        {
            if( mAvatars[ avatar_index ].mSunburnsAvatarObject.Name == "Kenji Hase" )
            {
                return true;
            }
        }

        return false;
    }

    //####################################################################################################
    public void ReloadAfterEnviornmentChange()
    {
        // Unloads all avatars and resets the role indices. The list object is kept, only emptied,
        // unlike UnloadContent, which also sets it to null.
        UnloadAvatars();
    }

    //####################################################################################################
    public void DrawText( GraphicsDeviceManager graphics, SpriteBatch sprite_batch )
    {
        // Drawn only during play. It draws the word bubbles, then the angry-gamer pickup button,
        // then the debug names.
        if( this.ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME && this.ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME_YEAR_CHANGE )
        {
            return;
        }

        mWordBubbles.DrawText( sprite_batch );

        //  draw the button above an angry gamer avatar
        DrawAngryAvatarButton( sprite_batch );

        //  for debug only
        DEBUG_DrawAvatarNames( sprite_batch );
    }


    //####################################################################################################
    public void DrawAngryAvatarButton( SpriteBatch sprite_batch )
    {
        //  don't let the user draw-and-drop another angry gamer crate when carrying one
        if( this.ArcadecraftGame.GetAngryGamerIndexWereCarrying() != INVALID_AVATAR_INDEX )
        {
            return;
        }

        // Draws at most one pickup button, for the first active angry gamer in slot order. None is
        // drawn while a gamer is carried (checked above) or while that first gamer plays its fall
        // animation.
        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ ii ].mIsActive && mAvatars[ ii ].mIsAngryGamer )
            {
                if( mAvatars[ ii ].mCurrentAnimationType == AvatarAnimatorBase.AnimationType.AngryAvatar_Fall )
                {
                    return;
                }

                Vector3 position = mAvatars[ ii ].mPosition;
                position.Y += ANGRY_AVATAR_BUTTON_OFFSET_Y;

                Vector3 projected = this.ArcadecraftGame.GetViewPort().Project( position, this.ArcadecraftGame.msProjectionMatrix, this.ArcadecraftGame.msViewMatrix, Matrix.Identity );
                // A projected depth outside 0 to 1 means the point lies outside the near-to-far
                // range, for example behind the camera, so no button is drawn for this slot.
                if( projected.Z < 0f || projected.Z > 1f )
                {
                    continue;
                }

                int x = (int)projected.X;
                int y = (int)projected.Y;

                x -= ANGRY_AVATAR_BUTTON_OFFSET_X;
                Color color = Color.White;

                this.ArcadecraftGame.mFeaturesInterface.DrawButton( sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_PickupAngryGamer, x, y, color );
                return;

            }
        }        
    }



    //####################################################################################################
    public void DEBUG_DrawAvatarNames( SpriteBatch sprite_batch )
    {
        // Runs only with debug info shown. It writes each active avatar's scene object name 1.7
        // units above its position, centred by shifting left half the measured width. A name 80
        // pixels wide projected at x = 300 starts at x = 260.
        if( this.ArcadecraftGame.IsShowDebugInfo() == false )
        {
            return;
        }


        if( mAvatars == null )
        {
            return;
        }

        for( int ii = 0; ii < mAvatars.Count; ii++ )
        {
            if( mAvatars[ii].mIsActive )
            {
                Vector3 position = mAvatars[ ii ].mPosition;
                position.Y += DEBUG_TEXT_OFFSET_Y;

                Vector3 projected = this.ArcadecraftGame.GetViewPort().Project( position, this.ArcadecraftGame.msProjectionMatrix, this.ArcadecraftGame.msViewMatrix, Matrix.Identity );
                if( projected.Z < 0f || projected.Z > 1f )
                {
                    continue;
                }

                int x = (int)projected.X;
                int y = (int)projected.Y;

                SpriteFont fonty = this.ArcadecraftGame.mcFont_12;
                string text_to_draw = mAvatars[ii].mSunburnsAvatarObject.Name;
                Vector2 dest = new Vector2( x, y );
                Vector2 text_size = fonty.MeasureString( text_to_draw );
                dest.X -= (text_size.X / 2.0f);

                this.ArcadecraftGame.DrawStringWithShadow( sprite_batch, fonty, text_to_draw, dest, Color.White );
            }
        }
    }



    //####################################################################################################
    public void Game_StartNew( GameTime game_time )
    {
        // make sure the bookkeeper never gets left up if they quit
        DisableBookKeeperAvatar();

        //  disable all avatars but the currently signed-in user
        if( mAvatars != null )
        {
            // Resets for a new game. The bookkeeper is turned off, and every slot other than the
            // signed-in player's goes through the struct's Disable. That hides and detaches it
            // without telling the game about machines and draws a new wait even for already
            // inactive slots. The shared start/resume step follows.
            for( int ii = 0; ii < mAvatars.Count; ii++ )
            {
                //  skip signed-in player's avatar
                if( ii == mSignedInPlayerIndex )
                {
                    continue;
                }

                // force a full disable of the avatar
                tAvatarInfo avatar = mAvatars[ ii ];
                avatar.Disable();
                mAvatars[ ii ] = avatar;
            }
        }

        Game_StartNewOrResume( game_time );
    }  


    //####################################################################################################
    public void Game_Resume( GameTime game_time )
    {
        // Resuming keeps the other slots as they are and only runs the shared start/resume step.
        Game_StartNewOrResume( game_time );
    }


    //####################################################################################################
    public void Game_StartNewOrResume( GameTime game_time )
    {
        // Clears any pending angry-gamer request, then places the signed-in player's avatar behind
        // the counter, enabled and idling. Only a missing or empty list and INVALID_AVATAR_INDEX
        // are screened out, so a set index must lie within the list.
        mNextAvatarShouldBeAngryGamer = false;
        mIndexOfNextAvatarShouldBeAngryGamer = INVALID_AVATAR_INDEX;

        //  make the signed-in-player avatar appear (he's always there.. whether a player or not
        if( mAvatars != null && mAvatars.Count > 0 )
        {
            if( mSignedInPlayerIndex != INVALID_AVATAR_INDEX )
            {
                tAvatarInfo avatar = mAvatars[ mSignedInPlayerIndex ];
                avatar.Enable();

                Vector3 position = this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_POSITION;
                avatar.mPosition = position;
                avatar.mRotation = this.ArcadecraftGame.mEnvironmentManager.USERS_AVATAR__BEHIND_COUNTER_ROTATION;
                mAvatars[ mSignedInPlayerIndex ] = avatar;

                mAvatarAnimator.PlayRandomIdle( mSignedInPlayerIndex );


                SetAvatarPositionAndRotation( mSignedInPlayerIndex, mAvatars[ mSignedInPlayerIndex ].mPosition, mAvatars[ mSignedInPlayerIndex ].mRotation );
            }
        }
    }


    //####################################################################################################
    public void Game_End( GameTime game_time )
    {
        // Disables every active avatar except the signed-in player's, releasing their machines.
        DisableAllAvatars();

    }
}

}
