/*
 * Manages the arcade's floor customization. Reset fills a nine-entry option list, and entry 0 is
 * owned from the start. EnableCurrentCustomizeditem swaps the floor's diffuse texture to the
 * chosen entry when it is owned, and Disable puts the default texture back on leaving the section
 * if a custom one was applied. Floor textures come from a dedicated ContentManager rooted at
 * Content_Floors_1, which is torn down and rebuilt before each texture change. Buying an item
 * starts a fifteen-minute countdown that Update only advances while the simulation engine runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    public class CustomizeArcade_Floors
    {
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Created on demand by LoadContentManager_FLOORS and set back to null on unload, so null
        /// means no floor assets are held.
        /// </summary>
        public ContentManager mContentManager_Floors;
        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Floors;

        /// <summary>
        /// Bounds each loop over mCustomizeOption_Floors.mItems. It stays 0 until Reset runs, so
        /// DoesUserOwnAtLeastOneItem returns false before then.
        /// </summary>
        public int mNumItemsAvailable = 0;

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            mContentManager_Floors = null;

            mFloorTexture = null;

            mHasBeenCustomized = false;

            mPopularityIncreaseTimerFor_FloorPurchase = TimeSpan.Zero;
        }

        public void Reset()
        {
            // Init runs first so the menu text, cost and item names below are written onto a
            // freshly initialized option record.
            mCustomizeOption_Floors.Init();

            mCustomizeOption_Floors.mMenuText = "FLOORS";
            mCustomizeOption_Floors.mCost = 2000.0f;

            mNumItemsAvailable = 9;

            string[] temp_strings = new string[9];
            temp_strings[0] = "None";
            temp_strings[1] = "Orange";
            temp_strings[2] = "Blue";
            temp_strings[3] = "Green";
            temp_strings[4] = "Yellow";
            temp_strings[5] = "White";
            temp_strings[6] = "Red";
            temp_strings[7] = "Steel";
            temp_strings[8] = "Black";
            // Names are copied by index, so item i shows temp_strings[i]. Only item 0 ("None") is
            // marked owned here.
            for (int i = 0; i < mNumItemsAvailable; i = i + 1)
            {
                mCustomizeOption_Floors.mItems[i].mDetails = temp_strings[i];

                if( i == 0)
                {
                    mCustomizeOption_Floors.mItems[0].mUserOwnsItem = true;
                }
            }
        }

        public void MenuEnabled()
        {
        }

        public void LoadContent()
        {
        }
        public void LoadTexturesBasedOnResolution( string texture_path)
        {
            LoadContentManager_FLOORS();
        }
        public void UnloadContent()
        {
            UnloadContentManager_FLOORS();
        }

        public void LoadContentManager_FLOORS()
        {
            // A manager that already exists is reused, so a second call changes nothing.
            if (mContentManager_Floors == null)
            {
                mContentManager_Floors = new ContentManager(this.ArcadecraftGame.Services);
                mContentManager_Floors.RootDirectory = "Content_Floors_1";
            }
        }

        public void UnloadContentManager_FLOORS()
        {
            if (mContentManager_Floors != null)
            {
                mContentManager_Floors.Unload();
                mContentManager_Floors = null;
            }

            if (mFloorTexture != null)
            {
                mFloorTexture.Dispose();
                mFloorTexture = null;
            }
        }

        public void Update(GameTime game_time)
        {
            // The countdown freezes while the simulation engine is off. Example: with 900 s left,
            // a 16 ms frame subtracts 16 ms. Once the timer reaches or passes zero it is clamped
            // to exactly zero, so it never stays negative.
            if ( this.ArcadecraftGame.IsSimEngineEnabled() )
            {
                if ( mPopularityIncreaseTimerFor_FloorPurchase > TimeSpan.Zero)
                {
                    mPopularityIncreaseTimerFor_FloorPurchase -= game_time.ElapsedGameTime;

                    if (mPopularityIncreaseTimerFor_FloorPurchase <= TimeSpan.Zero)
                    {
                        mPopularityIncreaseTimerFor_FloorPurchase = TimeSpan.Zero;
                    }
                }
            }
        }
        
        public void EnableCustomizedItem_FLOOR_DEFAULT()
        {
            // we gotta reload it so the asset manager will load the original texture
            // Unload Old Content
           	UnloadContentManager_FLOORS();
            // Load New Content
            LoadContentManager_FLOORS();

            // The manager was just rebuilt, so this load reads the default texture into a new
            // manager instead of reusing the custom asset the old one held.
            mFloorTexture = mContentManager_Floors.Load<Texture2D>("Textures/Floor_Default_CM");
            EnableFloorTexture( mFloorTexture);

            mHasBeenCustomized = false;
        }
        /// <summary>
        /// Applies the chosen item only when an index other than -1 is chosen and that item is
        /// owned. Otherwise nothing is unloaded or loaded and false is returned.
        /// </summary>
        public bool EnableCurrentCustomizeditem( GameTime game_time, bool from_a_load_game)
        {
          // Check if the user has this item, if he doesn't do nothing.
            if( mCustomizeOption_Floors.mCurrentCustomizedItemChosen != -1 &&
                mCustomizeOption_Floors.mItems[mCustomizeOption_Floors.mCurrentCustomizedItemChosen].mUserOwnsItem)
            {
              // Unload Old Content
                UnloadContentManager_FLOORS();

              // Load New Content
                LoadContentManager_FLOORS();

                // The asset name is built from the item index. For example, index 3 ("Green")
                // loads "Textures/Floor_3_CM".
                string texture_name = "Textures/Floor_" + mCustomizeOption_Floors.mCurrentCustomizedItemChosen + "_CM";
                mFloorTexture = mContentManager_Floors.Load<Texture2D>(texture_name);
                EnableFloorTexture( mFloorTexture);

                mHasBeenCustomized = true;

                return true;
            }

            return false;
        }
        private void EnableFloorTexture(Texture2D floor_texture)
        {
            // Returns without change when the environment has no floor object. Otherwise each mesh
            // whose effect is a BaseMaterialEffect gets the texture as its diffuse map, and meshes
            // with other effect types keep theirs.
            SceneObject floor_object = this.ArcadecraftGame.mEnvironmentManager.GetTheFloorObject();
            if( floor_object == null)
            {
                return;
            }
            RenderableMesh renderable;
            for (int i = 0; i < floor_object.RenderableMeshes.Count; i = i + 1)
            {
                renderable = floor_object.RenderableMeshes[i];

                if( renderable.Effect is BaseMaterialEffect)
                {
                    (renderable.Effect as BaseMaterialEffect).DiffuseMapTexture = floor_texture;
                }
            }
        }

        public void BuyCustomizedItemConfirmed()
        {
            // 15 × 60 = 900 seconds of game time. A countdown still running is restarted at 900 s,
            // not extended.
            mPopularityIncreaseTimerFor_FloorPurchase = TimeSpan.FromSeconds(15.0f * 60.0f);
        }


        public void Disable()
        {
          // we're exiting the Customize Floors section
            mCustomizeOption_Floors.mCurrentCustomizedItemChosen = -1;

            // The default is reloaded only when a custom texture was applied, so leaving without a
            // change causes no reload.
            if (mHasBeenCustomized)
            {
                EnableCustomizedItem_FLOOR_DEFAULT();
            }
        }
        
        public bool DoesUserOwnAtLeastOneItem()
        {
            for (int i = 0; i < mNumItemsAvailable; i = i + 1)
            {
                if( i != 0)  // This is becuase Item 0 represents 'None' and is always owned by the user
                {
                    if (mCustomizeOption_Floors.mItems[i].mUserOwnsItem == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private Texture2D mFloorTexture = null;
        public TimeSpan mPopularityIncreaseTimerFor_FloorPurchase = TimeSpan.Zero;

        /// <summary>
        /// Set true by EnableCurrentCustomizeditem and false by EnableCustomizedItem_FLOOR_DEFAULT.
        /// Disable reads it to decide whether to restore the default.
        /// </summary>
        public bool mHasBeenCustomized = false;
    }
}
