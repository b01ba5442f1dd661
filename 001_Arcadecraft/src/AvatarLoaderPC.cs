/*
 * Loads the fixed set of PC avatars into the shared avatar manager and records where the special
 * characters ended up in its list. Three parallel tables drive this: the eAvatarTypes enum gives
 * each avatar's position, and the two string arrays give the content file name and the display
 * name at that same position, so all three must keep the same order and length. LoadAllAvatars
 * loads every entry through the base LoadAvatar, then scans the list by display name to fill the
 * manager's bookkeeper, salesman, game collector, super gamer and change boy indices. The Enable
 * methods later switch one of those entries on by its stored index.
 */
using System;

#region XNA Using Statements
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Effects;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework.Graphics;


#endregion

namespace Arcadecraft
{
    public class AvatarLoaderPC : AvatarLoaderBase
    {
        /// <summary>
        /// Values 0 to 16 index both name arrays. NUM_PC_AVATARS is the count, 17, and is not
        /// itself an avatar.
        /// </summary>
        public enum eAvatarTypes
        {
            PC_AVATAR__BOOKKEPER = 0, // KEEP THIS AT 0, ORIGINALLY AVATAR_BOOKKEEPER, NOT SURE HOW SAFE IT IS TO CHANGE
            PC_AVATAR__SALESMAN,
            PC_AVATAR__GAME_COLLECTOR,
            PC_AVATAR__SUPER_GAMER,
            PC_AVATAR__CHANGE_BOY,

            PC_AVATAR__RANDOM_1,
            PC_AVATAR__RANDOM_2,
            PC_AVATAR__RANDOM_3,
            PC_AVATAR__RANDOM_4,
            PC_AVATAR__RANDOM_5,

            PC_AVATAR__RANDOM_6,
            PC_AVATAR__RANDOM_7,
            PC_AVATAR__RANDOM_8,
            PC_AVATAR__RANDOM_9,
            PC_AVATAR__RANDOM_10,

            PC_AVATAR__RANDOM_11,
            PC_AVATAR__RANDOM_12,

            NUM_PC_AVATARS
        }

        #region Constants

        /// <summary>
        /// Stored in a special-avatar index of the manager when no list entry carries the matching
        /// display name.
        /// </summary>
        public const int INVALID_PC_AVATAR_INDEX = -1;

        /// <summary>
        /// These are all the avatar names
        /// </summary>

        public static readonly string[] mPCAvatarDisplayNames =
            {
                // 360-Like Avatars
                //
                "Lisa",
                "Kenji Hase",
                "Alex Hoarder",
                "Bobby Danger",
                "Rick Pennywise",

               // 12 Random avatars
                //
                "Michael\nChange",
                "Roger\nPowers",
                "Tom\nMaverick",
                "Gavin\nDado",
                "Keith\nSwitch",

                "Steven\nQuarters",
                "Jessica\nBrand",
                "Mallora\nMarquee",
                "Kristy\nCode",
                "Susan\nButtons",

                "Anya\nPlayers",
                "Kalea\nRing",

            };

        /// <summary>
        /// LoadAvatar appends each file name to Models/PCAvatars/. Entry i here, entry i of
        /// mPCAvatarDisplayNames and enum value i all describe the same avatar; for example, index
        /// 1 is Salesman.
        /// </summary>
        public static readonly string[] mPCAvatarFileNames =
            {
                // 360-Like Avatars
                //
                "Lisa",
                "Salesman",
                "GameCollector",
                "SuperGamer",
                "ChangeBoy",

               // 12 Random avatars
                //
                "Random1",
                "Random2",
                "Random3",
                "Random4",
                "Random5",

                "Random6",
                "Random7",
                "Random8",
                "Random9",
                "Random10",

                "Random11",
                "Random12",
            };

        #endregion
        #region Methods

        /// <summary>
        /// Hides rather than overrides the base method, so a call made through an AvatarLoaderBase
        /// reference skips the Reset that follows.
        /// </summary>
        public new void Initialize( ArcadecraftGame arcadecraft_game, AvatarManagerBase avatar_manager )
        {
            base.Initialize( arcadecraft_game, avatar_manager );
            Reset();
        }

        /// <summary>
        /// Private and hiding the base Reset, it only forwards, so the state that gets reset is the
        /// base one.
        /// </summary>
        private new void Reset()
        {
            base.Reset();
        }
        
        /// <summary>
        /// Skips loading when the manager already holds exactly NUM_PC_AVATARS entries and marks
        /// loading done. Otherwise it loads all 17 and derives the special indices. The done flag
        /// and state are set only on the already-loaded path.
        /// </summary>
        public void LoadAllAvatars()
        {
            // This can happen when we go to signin, then back, then back into signin.
            if( mAvatarManagerBase.mAvatars.Count == (int) eAvatarTypes.NUM_PC_AVATARS )
            {
                mAvatarLoadingState = eAvatarLoadingState.AVATAR_LOADING_STATE__DONE;
                mAvatarsHaveBeenLoaded = true;
            }
            else
            {
                Vector3 avatar_position = Vector3.Zero;
                float avatar_rotation = 0.0f;
                // Loads in enum order with every avatar at the origin and zero rotation. The
                // signed-in player's avatar is placed afterwards by
                // SetUsersAvatarToDefaultPositionRotation.
                for( int i = 0; i < (int) eAvatarTypes.NUM_PC_AVATARS; i++ )
                {
                    LoadAvatar( i, avatar_position, avatar_rotation,  mPCAvatarFileNames[i], mPCAvatarDisplayNames[i] );
                }

                // Initialize our indices off invalid, the normal way
                mAvatarManagerBase.mBookkeeperAvatarIndex = INVALID_PC_AVATAR_INDEX;
                // Finds the first entry named as the bookkeeper by display name rather than
                // assuming a list position. The scan reads entries 0 to 16, so the list must hold
                // at least NUM_PC_AVATARS entries.
                for( int i = 0; i < (int) eAvatarTypes.NUM_PC_AVATARS; i++ )
                {
                    if( this.mAvatarManagerBase.mAvatars[i].mSunburnsAvatarObject.Name == mPCAvatarDisplayNames[(int) eAvatarTypes.PC_AVATAR__BOOKKEPER] )
                    {
                        mAvatarManagerBase.mBookkeeperAvatarIndex = i;
                        break;
                    }
                }

                // Initialize our indices off invalid, the normal way
                mAvatarManagerBase.mSalesmanAvatarIndex = INVALID_PC_AVATAR_INDEX;
                // Same first-match scan for the salesman. The next three repeat it for the game
                // collector, super gamer and change boy, and each index stays at
                // INVALID_PC_AVATAR_INDEX if no name matches.
                for( int i = 0; i < (int) eAvatarTypes.NUM_PC_AVATARS; i++ )
                {
                    if( this.mAvatarManagerBase.mAvatars[i].mSunburnsAvatarObject.Name == mPCAvatarDisplayNames[ (int) eAvatarTypes.PC_AVATAR__SALESMAN ] )
                    {
                        mAvatarManagerBase.mSalesmanAvatarIndex = i;
                        break;
                    }
                }

                // Initialize our indices off invalid, the normal way
                mAvatarManagerBase.mGameCollectorAvatarIndex = INVALID_PC_AVATAR_INDEX;
                for( int i = 0; i < (int) eAvatarTypes.NUM_PC_AVATARS; i++ )
                {
                    if( this.mAvatarManagerBase.mAvatars[i].mSunburnsAvatarObject.Name == mPCAvatarDisplayNames[ (int) eAvatarTypes.PC_AVATAR__GAME_COLLECTOR ] )
                    {
                        mAvatarManagerBase.mGameCollectorAvatarIndex = i;
                        break;
                    }
                }

                // Initialize our indices off invalid, the normal way
                mAvatarManagerBase.mSuperGamerAvatarIndex = INVALID_PC_AVATAR_INDEX;
                for( int i = 0; i < (int) eAvatarTypes.NUM_PC_AVATARS; i++ )
                {
                    if( this.mAvatarManagerBase.mAvatars[i].mSunburnsAvatarObject.Name == mPCAvatarDisplayNames[ (int) eAvatarTypes.PC_AVATAR__SUPER_GAMER ] )
                    {
                        mAvatarManagerBase.mSuperGamerAvatarIndex = i;
                        break;
                    }
                }

                // Initialize our indices off invalid, the normal way
                mAvatarManagerBase.mChangeBoyAvatarIndex = INVALID_PC_AVATAR_INDEX;
                for( int i = 0; i < (int) eAvatarTypes.NUM_PC_AVATARS; i++ )
                {
                    if( this.mAvatarManagerBase.mAvatars[i].mSunburnsAvatarObject.Name == mPCAvatarDisplayNames[ (int) eAvatarTypes.PC_AVATAR__CHANGE_BOY ] )
                    {
                        mAvatarManagerBase.mChangeBoyAvatarIndex = i;
                        break;
                    }
                }

                // Only once we have an arcade name do we enable the signed-in player's avatar
                if( this.ArcadecraftGame.GetArcadeName() != "" )
                {
                    // The entry is read out, enabled and written back to its slot, which keeps the
                    // change even if list entries are copies. mSignedInPlayerIndex must already
                    // name a valid list entry.
                    AvatarManagerBase.tAvatarInfo avatar = mAvatarManagerBase.mAvatars[ mAvatarManagerBase.mSignedInPlayerIndex ];
                    avatar.Enable();
                    mAvatarManagerBase.mAvatars[ mAvatarManagerBase.mSignedInPlayerIndex ] = avatar;
                    mAvatarManagerBase.SetUsersAvatarToDefaultPositionRotation();
                    mAvatarManagerBase.PlayRandomIdle( mAvatarManagerBase.mSignedInPlayerIndex );
                }
            }
        }

        /// <summary>
        /// Each Enable method goes through the game's mAvatarManager using the index LoadAllAvatars
        /// found, so LoadAllAvatars must run first. An INVALID_PC_AVATAR_INDEX value is passed on
        /// unchanged.
        /// </summary>
        public void EnableBookKeeperAvatar()
        {
            this.ArcadecraftGame.mAvatarManager.EnableCustomAvatar( mAvatarManagerBase.mBookkeeperAvatarIndex );
        }

        public void EnableSuperGamerAvatar()
        {
            this.ArcadecraftGame.mAvatarManager.EnableCustomAvatar( mAvatarManagerBase.mSuperGamerAvatarIndex );
        }

        public void EnableGameCollectorAvatar()
        {
            this.ArcadecraftGame.mAvatarManager.EnableCustomAvatar( mAvatarManagerBase.mGameCollectorAvatarIndex );
        }
        
        public void EnableSalesmanAvatar()
        {
            this.ArcadecraftGame.mAvatarManager.EnableCustomAvatar( mAvatarManagerBase.mSalesmanAvatarIndex );
        }
#endregion
    }
}
