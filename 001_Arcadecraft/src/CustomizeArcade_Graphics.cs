/*
 * Manages the arcade's purchasable graphics skins. Reset fills a nine-entry option list with names
 * and a cost of 2000, and marks the default entry as owned. The enable methods swap the diffuse
 * texture on the environment's graphics scene object. Each texture swap first discards and
 * recreates a dedicated ContentManager rooted at Content_Graphics_1, so only the most recently
 * loaded skin stays in memory. mHasBeenCustomized records whether a bought skin is showing, and
 * Disable uses it to decide whether to restore the default. Buying a skin starts a countdown that
 * Update runs down only while the simulation engine is enabled.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using SynapseGaming.LightingSystem.Rendering;


namespace Arcadecraft
{
    public class CustomizeArcade_Graphics
    {
        /// <summary>
        /// Number of entries Reset fills into the option's item array. It stays 0 until Reset runs,
        /// so DoesUserOwnAtLeastOneItem returns false before then.
        /// </summary>
        public int mNumItemsAvailable = 0;

        Texture2D mGraphicsTexture = null;
        public ContentManager mContentManager_Graphics;

        /// <summary>
        /// Remaining popularity-boost time after a purchase, where zero means no boost.
        /// BuyCustomizedItemConfirmed sets it to 15 minutes and Update counts it down.
        /// </summary>
        public TimeSpan mPopularityIncreaseTimerFor_GraphicPurchase = TimeSpan.Zero;

        //--
        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Graphics;
        /// <summary>
        /// True while a bought skin, rather than the default texture, is applied; Disable reloads
        /// the default only when this is set.
        /// </summary>
        public bool mHasBeenCustomized = false;


        //-------------------------

        ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            ArcadecraftGame = arcadecraft_game;
            //---
            mContentManager_Graphics = null;
            mGraphicsTexture = null;
            mHasBeenCustomized = false;

            mPopularityIncreaseTimerFor_GraphicPurchase = TimeSpan.Zero;

        }

        public void Reset()
        {
            // Reinitializes the option before its name, cost and items are filled in.
            mCustomizeOption_Graphics.Init();
            mCustomizeOption_Graphics.mMenuText = "GRAPHICS";
            mCustomizeOption_Graphics.mCost = 2000f;

            //================

            mNumItemsAvailable = 9;
            string[] item_names = { "None",
                                    "Sport",
                                    "Penguin",
                                    "Alien",
                                    "Gorilla",
                                    "Shooter",
                                    "Cat vs Mouse",
                                    "Tech",
                                    "Groovy"
            };

            // Assumes mItems holds at least nine slots. Entry 0, "None", is the only one marked
            // owned here, so a fresh reset leaves just the default available.
            for (int count = 0; count < mNumItemsAvailable; count++)
            {
                mCustomizeOption_Graphics.mItems[count].mDetails = item_names[count];

                //--
                if (count == 0)
                {
                    mCustomizeOption_Graphics.mItems[0].mUserOwnsItem = true;
                }
            }
        }

        public void MenuEnabled()
        {
        }

        public void LoadContent()
        {
        }

        /// <summary>
        /// texture_path is not used; this only makes sure the content manager exists.
        /// </summary>
        public void LoadTexturesBasedOnResolution(string texture_path)
        {
            this.LoadContentManager_GRAPHICS();
        }

        public void UnloadContent()
        {
            this.UnloadContentManager_GRAPHICS();
        }

        //----------------
        public void LoadContentManager_GRAPHICS()
        {
            // Creates the manager only once; repeated calls reuse it until
            // UnloadContentManager_GRAPHICS clears it.
            if (mContentManager_Graphics == null)
            {
                mContentManager_Graphics = new ContentManager(ArcadecraftGame.Services);
                mContentManager_Graphics.RootDirectory = "Content_Graphics_1";
            }
        }

        public void UnloadContentManager_GRAPHICS()
        {
            if (mContentManager_Graphics != null)
            {
                // Unloading the manager releases the assets it loaded, and nulling it lets the
                // next load call build a fresh one.
                mContentManager_Graphics.Unload();
                mContentManager_Graphics = null;
            }

            if (mGraphicsTexture != null)
            {
                mGraphicsTexture.Dispose();
                mGraphicsTexture = null;
            }
        }

        public void Update(GameTime game_time)
        {
            if (ArcadecraftGame.IsSimEngineEnabled())
            {
                if (mPopularityIncreaseTimerFor_GraphicPurchase > TimeSpan.Zero)
                {
                    mPopularityIncreaseTimerFor_GraphicPurchase -= game_time.ElapsedGameTime;
                    if (mPopularityIncreaseTimerFor_GraphicPurchase <= TimeSpan.Zero)
                    {
                        mPopularityIncreaseTimerFor_GraphicPurchase = TimeSpan.Zero;
                    }
                }
            }
        }


        public void EnableCustomizedItem_GRAPHICS_DEFAULT()
        {
            // Unload then load gives a fresh content manager, so the previous skin's texture is
            // released before the default one is loaded.
            this.UnloadContentManager_GRAPHICS();
            this.LoadContentManager_GRAPHICS();

            mGraphicsTexture = mContentManager_Graphics.Load<Texture2D>("Textures/Graphics_Default_CM");
            EnableGraphicsTexture(mGraphicsTexture);

            //--
            mHasBeenCustomized = false;
        }

        public bool EnableCurrentCustomizeditem(GameTime game_time, bool from_a_load_game)
        {
            // -1 means no item is chosen. An unowned choice also falls through, and the false
            // result tells the caller nothing was applied.
            if (mCustomizeOption_Graphics.mCurrentCustomizedItemChosen != -1)
            {
                if (mCustomizeOption_Graphics.mItems[mCustomizeOption_Graphics.mCurrentCustomizedItemChosen].mUserOwnsItem == true)
                {
                    this.UnloadContentManager_GRAPHICS();
                    this.LoadContentManager_GRAPHICS();

                    // Texture names follow the item index, so choice 3 loads
                    // "Textures/Graphics_3_CM".
                    string texture_string = "Textures/Graphics_" + mCustomizeOption_Graphics.mCurrentCustomizedItemChosen.ToString() + "_CM";

                    mGraphicsTexture = mContentManager_Graphics.Load<Texture2D>(texture_string);
                    EnableGraphicsTexture(mGraphicsTexture);

                    //
                    mHasBeenCustomized = true;

                    //
                    return true;
                }
            }

            return false;
        }

        void EnableGraphicsTexture(Texture2D graphics_texture)
        {
            //--
            SceneObject graphics_obj = ArcadecraftGame.mEnvironmentManager.GetTheGraphicsObject();
            // With no graphics object in the scene, the texture is loaded but not applied.
            if (graphics_obj == null)
            {
                return;
            }

            //
            int mesh = 0;
            for (mesh = 0; mesh < graphics_obj.RenderableMeshes.Count; mesh++)
            {
                RenderableMesh rm = graphics_obj.RenderableMeshes[mesh];

                // Only meshes using a BaseMaterialEffect get the new diffuse map; other meshes
                // keep their current material.
                if (rm.Effect is SynapseGaming.LightingSystem.Effects.BaseMaterialEffect)
                {
                    (rm.Effect as SynapseGaming.LightingSystem.Effects.BaseMaterialEffect).DiffuseMapTexture = graphics_texture;
                }
            }
        }

        public void BuyCustomizedItemConfirmed()
        {
            // Get popularity boost!
            this.mPopularityIncreaseTimerFor_GraphicPurchase = TimeSpan.FromSeconds(900);
        }

        public void Disable()
        {
            mCustomizeOption_Graphics.mCurrentCustomizedItemChosen = -1;

            //--
            if (mHasBeenCustomized)
            {
                // Reverts to the default texture only when a bought skin was showing, which avoids
                // reloading the default needlessly.
                EnableCustomizedItem_GRAPHICS_DEFAULT();
            }
        }

        public bool DoesUserOwnAtLeastOneItem()
        {
            // Entry 0 is owned from Reset, so it is skipped; the result is true only if some paid
            // skin is owned.
            for (int count = 0; count < mNumItemsAvailable; count++)
            {
                // Skip the default!
                if (count == 0)
                {
                    continue;
                }

                if (mCustomizeOption_Graphics.mItems[count].mUserOwnsItem == true)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
