/*
 * Loads avatar models from content into the scene and records each one in a shared avatar
 * manager's list. Initialize must run first, because LoadAvatar reads the game's content
 * repository and scene interface as well as the manager it was given. Each avatar is submitted to
 * the scene disabled, and its position and rotation are stored on its info rather than applied;
 * other code enables it later. Reset puts the loading flags and state back to their starting
 * values.
 */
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
    public class AvatarLoaderBase
    {

        #region Members

        public AvatarManagerBase mAvatarManagerBase;

        #endregion

        #region Properties

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Stores the game and the manager. Both must be set before LoadAvatar runs, since it
        /// dereferences each of them.
        /// </summary>
        public void Initialize( ArcadecraftGame arcadecraft_game, AvatarManagerBase avatar_manager )
        {
            this.ArcadecraftGame = arcadecraft_game;
            mAvatarManagerBase = avatar_manager;
        }
        
        /// <summary>
        /// Returns the loader to its not-started state and sets mCurrentAvatarIndexLoading to -1,
        /// which is below any list index.
        /// </summary>
        public void Reset()
        {
            mAvatarsHaveBeenLoaded = false;
            mAvatarLoadingState = eAvatarLoadingState.AVATAR_LOADING_STATE__NOT_STARTED;
            mCurrentAvatarIndexLoading = -1;
        }

        public bool mAvatarsHaveBeenLoaded = false;

        public enum eAvatarLoadingState
        {
            AVATAR_LOADING_STATE__NOT_STARTED,
            AVATAR_LOADING_STATE__STARTED,
            AVATAR_LOADING_STATE__WAITING_FOR_LOAD,
            AVATAR_LOADING_STATE__DONE,
        }
        public eAvatarLoadingState mAvatarLoadingState = eAvatarLoadingState.AVATAR_LOADING_STATE__NOT_STARTED;
        
        /// <summary>
        /// This is so that we can print out the avatar we're currently loading upon load error, instead of always printing
        /// out "0" which is the first in the list
        /// </summary>
        /// 

        public int mCurrentAvatarIndexLoading;

        /// <summary>
        /// Returns true when the manager's list is non-empty after the Add, and false if any step
        /// throws. For example, a file name of Random3 loads the asset Models/PCAvatars/Random3.
        /// </summary>
        public bool LoadAvatar( int avatar_index, Vector3 avatar_position, float avatar_rotation,  string avatar_file_name, string avatar_name )
        {
            // This will be set to true once the avatar has been added
            bool error_happened = false;

            try
            {
                AvatarManagerBase.tAvatarInfo avatar_info = new AvatarManagerBase.tAvatarInfo();
                avatar_info.Init();

                string asset_path = "Models/PCAvatars/";
                Model model = this.ArcadecraftGame.mContentRepository.Load<Model>( asset_path + avatar_file_name );
                avatar_info.mSunburnsAvatarObject = new SceneObject( model );
                // Scale the model
                Matrix scale_matrix = Matrix.CreateScale( avatar_info.mScaleFactor );
                avatar_info.mSunburnsAvatarObject.UpdateType = UpdateType.Automatic;
               Vector3 origin = Vector3.Zero;
               avatar_info.mSunburnsAvatarObject.World = Matrix.CreateTranslation(origin);


               // LoadAllAvatars later matches on this display name to find the list index of each
               // special avatar.
               avatar_info.mSunburnsAvatarObject.Name = avatar_name;
               this.ArcadecraftGame.mSceneInterface.ObjectManager.Submit( avatar_info.mSunburnsAvatarObject );

               // Position and rotation are kept on the info and are not folded into World, which
               // stays at the origin.
               avatar_info.mPosition = avatar_position;
               avatar_info.mRotation = avatar_rotation;

               // Added disabled so the avatar stays hidden until something enables this list
               // entry.
               avatar_info.Disable();
               mAvatarManagerBase.mAvatars.Add( avatar_info );
               if( mAvatarManagerBase.mAvatars.Count == 0 )
                   error_happened = false;
               else
                   error_happened = true;
            }
            catch
            {
                error_happened = false;
            }

            return( error_happened );
        }
        #endregion
    }
}
