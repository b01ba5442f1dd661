/*
 * Manages the arcade's neon customization. Reset fills the option's seven color entries.
 * EnableCurrentCustomizeditem checks that the chosen entry is owned, rebuilds a dedicated content
 * manager, loads that color's texture and sets it as the diffuse map of every material-effect mesh
 * on the environment's neon object. Disable and EnableCustomizedItem_NEON_DEFAULT go back to the
 * environment manager's default neon. Initialize must run first, because most methods reach the
 * game through the ArcadecraftGame property. Buying starts a 900-second popularity timer, which
 * Update counts down only while the simulation runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;

namespace Arcadecraft
{
    public class CustomizeArcade_Neon
    {
        private const int ITEM_INDEX__NEON_BLUE = 1;

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mContentManager_Neon = null;
            mNeonTexture = null;
            mHasBeenCustomized = false;
            // Zero means no popularity timer is running, because Update only counts down positive
            // values.
            mPopularityIncreaseTimerFor_NeonPurchase = TimeSpan.Zero;
        }

        public void Reset()
        {
            mCustomizeOption_Neon.Init();

            mCustomizeOption_Neon.mMenuText = "NEON";
            mCustomizeOption_Neon.mCost = (float)4000;


            // Add items that are available.
            mNumItemsAvailable = 7;
            // Each position in this array is the item index, and that index is also the number in
            // the texture name. Index 0 is "None", so index 2 ("Blue") loads "Textures/Neon_2_CM".
            String[] details = new String[] { "None", 
                                              "Orange",
                                              "Blue",
                                              "Green",
                                              "Yellow",
                                              "White",
                                              "Red"
            };

            for (int i = 0; i < mNumItemsAvailable; ++i)
            {
                mCustomizeOption_Neon.mItems[i].mDetails = details[i];

                // The loop marks only index 0 as owned and sets no ownership for the colored
                // entries.
                if (i == 0)
                {
                    // the "none" neon is owned by default.
                    mCustomizeOption_Neon.mItems[0].mUserOwnsItem = true;
                }
            }
        }


        public void MenuEnabled()        {        }
        public void LoadContent()        {        }
        public void LoadTexturesBasedOnResolution(string texture_path)
        {
            LoadContentManager_NEON();
        }
        public void UnloadContent()
        {
            UnloadContentManager_NEON();
        }



        public void LoadContentManager_NEON()
        {
            // A manager is created only when none exists, so repeated calls keep a single manager
            // rooted at "Content_Neon_1".
            if (mContentManager_Neon == null)
            {
                mContentManager_Neon = new ContentManager(this.ArcadecraftGame.Services);
                mContentManager_Neon.RootDirectory = "Content_Neon_1";
            }
        }

        public void UnloadContentManager_NEON()
        {
            // Setting the field to null after Unload lets the next LoadContentManager_NEON build a
            // fresh manager. The texture is released and cleared as well, so nothing from the
            // previous color stays referenced.
            if (mContentManager_Neon != null)
            {
                mContentManager_Neon.Unload();
                mContentManager_Neon = null;
            }

            if (mNeonTexture != null)
            {
                mNeonTexture.Dispose();
                mNeonTexture = null;
            }
        }
        
        public void Update(GameTime game_time)
        {
            // The timer runs down only while the simulation runs, so a pause does not shorten it.
            // It is clamped at zero so that "greater than zero" stays the test for an active
            // timer.
            if (this.ArcadecraftGame.IsSimEngineEnabled())
            {
                // Popularity
                if (mPopularityIncreaseTimerFor_NeonPurchase > TimeSpan.Zero)
                {
                    mPopularityIncreaseTimerFor_NeonPurchase -= game_time.ElapsedGameTime;
                    if (mPopularityIncreaseTimerFor_NeonPurchase <= TimeSpan.Zero)
                    {
                        mPopularityIncreaseTimerFor_NeonPurchase = TimeSpan.Zero;
                    }
                }
            }
        }


        public void EnableCustomizedItem_NEON_DEFAULT()
        {
            this.ArcadecraftGame.mEnvironmentManager.DisableCustomizedItem_NEON();
            mHasBeenCustomized = false;
        }

        /// <summary>
        /// Returns false without touching content when no item is chosen (-1) or the chosen entry
        /// is not owned. Otherwise it swaps the neon texture, marks the arcade as customized and
        /// returns true.
        /// </summary>
        public bool EnableCurrentCustomizeditem(GameTime game_time, bool from_a_load_game)
        {
            // Verify has been bought
            if( (mCustomizeOption_Neon.mCurrentCustomizedItemChosen != -1) &&
                (mCustomizeOption_Neon.mItems[mCustomizeOption_Neon.mCurrentCustomizedItemChosen].mUserOwnsItem == true))
            {
                // When a new item is customized, unload and reset the content manager to clear any material effect shared content.
                // This prevents glitches from showing a customized item after another had been customized.
                UnloadContentManager_NEON();
                LoadContentManager_NEON();

                this.ArcadecraftGame.mEnvironmentManager.EnableCustomizedItem_NEON();
                // Load the new neon texture
                String neon_texture_name = "Textures/Neon_" + mCustomizeOption_Neon.mCurrentCustomizedItemChosen.ToString() + "_CM";
                // The chosen index builds the asset path under Content_Neon_1. For example, choice
                // 3 loads "Textures/Neon_3_CM".
                mNeonTexture = mContentManager_Neon.Load<Texture2D>(neon_texture_name);
                // Now enable it
                EnableNeonTexture(mNeonTexture);

                mHasBeenCustomized = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns without change if the environment has no neon object. Only meshes whose effect
        /// is a BaseMaterialEffect get the new diffuse map; other meshes keep theirs.
        /// </summary>
        private void EnableNeonTexture(Texture2D neon_texture)
        {
            SceneObject neon_obj = this.ArcadecraftGame.mEnvironmentManager.GetTheNeonObject();
            if (neon_obj == null)
            {
                return;
            }

            // swap out its texture
            int i = 0;
            int mesh_count = 0;

            mesh_count = neon_obj.RenderableMeshes.Count;
            for (i = 0; i < mesh_count; ++i)
            {
                RenderableMesh theMesh = neon_obj.RenderableMeshes[i];
                if ((theMesh.Effect is BaseMaterialEffect))
                {
                    (theMesh.Effect as BaseMaterialEffect).DiffuseMapTexture = neon_texture;
                }
            }
        }



        public void BuyCustomizedItemConfirmed()
        {
            // Sets 900 seconds of game time, which Update counts down only while the simulation is
            // enabled.
            mPopularityIncreaseTimerFor_NeonPurchase = TimeSpan.FromSeconds(900);
        }



        public void Disable()
        {
            // Clearing the choice to -1 makes EnableCurrentCustomizeditem return false until a new
            // item is chosen. The default neon is restored only if a customization had been
            // applied.
            mCustomizeOption_Neon.mCurrentCustomizedItemChosen = -1;

            if (mHasBeenCustomized)
            {
                EnableCustomizedItem_NEON_DEFAULT();
            }
        }

        /// <summary>
        /// Index 0 ("None") is skipped because Reset marks it owned, so this reports whether any
        /// colored neon is owned. With mNumItemsAvailable at 0 the loop never runs and the result
        /// is false.
        /// </summary>
        public bool DoesUserOwnAtLeastOneItem()
        {
            for (int i = 0; i < mNumItemsAvailable; ++i)
            {
                if (i != 0)
                {
                    if (mCustomizeOption_Neon.mItems[i].mUserOwnsItem)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public int mNumItemsAvailable = 0;
        Texture2D mNeonTexture = null;

        public TimeSpan mPopularityIncreaseTimerFor_NeonPurchase = TimeSpan.Zero;
        public bool mHasBeenCustomized = false;

        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Neon;
        public ContentManager mContentManager_Neon;
    }
}
