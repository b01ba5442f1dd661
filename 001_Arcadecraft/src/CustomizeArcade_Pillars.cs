/*
 * Manages the pillar colour option of the arcade customize menu. Reset builds the eight-entry item
 * list with the first entry owned, and the enable methods swap the diffuse texture on every
 * material mesh of the environment's pillar object. Textures come from a private content manager
 * rooted at Content_Pillars_1, which is torn down and rebuilt on each texture swap, so only one
 * pillar texture is held at a time. mHasBeenCustomized records whether a chosen texture is on the
 * pillars, and Disable uses it to decide whether to restore the default. A purchase starts a
 * 900-second countdown that Update runs down only while the sim engine is enabled.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using DPSF;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using SkinnedModel;
using EasyStorage;
using FirebaseEncryptionLib;

namespace Arcadecraft
{
    public class CustomizeArcade_Pillars
    {
        /// <summary>
        /// Number of entries in the item list that Reset fills and DoesUserOwnAtLeastOneItem scans;
        /// it stays zero until Reset runs.
        /// </summary>
        public int mNumItemsAvailable = 0;

        ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        public ContentManager mContentManager_Pillars = null;

        Texture2D mPillarTexture = null;
        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Pillars;
        /// <summary>
        /// Set by BuyCustomizedItemConfirmed and counted down to zero in Update; zero means no
        /// popularity timer is running.
        /// </summary>
        public TimeSpan mPopularityIncreaseTimerFor_PillarPurchase = TimeSpan.Zero;

        /// <summary>
        /// True while a chosen pillar texture is applied; restoring the default clears it, and
        /// Disable reloads the default only when it is set.
        /// </summary>
        public bool mHasBeenCustomized = false;

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mContentManager_Pillars = null;
            mPillarTexture = null;
            mHasBeenCustomized = false;

            mPopularityIncreaseTimerFor_PillarPurchase = TimeSpan.Zero;
        }

        public void Reset()
        {
            // Init runs first so the menu text, cost and owned flags below are written onto a
            // cleared option.
            mCustomizeOption_Pillars.Init();

            mCustomizeOption_Pillars.mMenuText = "PILLARS";
            mCustomizeOption_Pillars.mCost = 1000f;

            mNumItemsAvailable = 8;

            // The position in this list is the item number, and that number becomes the texture
            // name in EnableCurrentCustomizeditem, e.g. index 2 ("Blue") loads
            // Textures/Pillar_2_CM.
            string[] pillar_details_list = { "None", "Orange", "Blue", "Green", "Yellow", "White", "Red", "Purple" };

            for (int i = 0; i < mNumItemsAvailable; ++i)
            {
                mCustomizeOption_Pillars.mItems[i].mDetails = pillar_details_list[i];

                if (i == 0)
                {
                    mCustomizeOption_Pillars.mItems[0].mUserOwnsItem = true; // the pillars that we start out with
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
        /// Only makes sure the content manager exists; the textures themselves are loaded later by
        /// the enable methods.
        /// </summary>
        public void LoadTexturesBasedOnResolution(String texture_path)
        {
            LoadContentManager_PILLARS();
        }

        public void UnloadContent()
        {
            UnloadContentManager_PILLARS();
        }

        public void LoadContentManager_PILLARS()
        {
            if( mContentManager_Pillars == null )
            {
                // The manager is built on the game's services so it can reach the graphics device;
                // the null check keeps repeated calls from replacing a live manager.
                mContentManager_Pillars = new ContentManager(ArcadecraftGame.Services);
                mContentManager_Pillars.RootDirectory = "Content_Pillars_1";
            }
        }

        public void UnloadContentManager_PILLARS()
        {
            if (mContentManager_Pillars != null)
            {
                // Unloading releases everything this manager loaded; the field is nulled so the
                // next load call builds a fresh manager.
                mContentManager_Pillars.Unload();
                mContentManager_Pillars = null;
            }

            if (mPillarTexture != null)
            {
                mPillarTexture.Dispose();
                mPillarTexture = null;
            }
        }

        public void Update(GameTime game_time)
        {
            if (!ArcadecraftGame.IsSimEngineEnabled())
            {
            }
            else
            {
                // The countdown runs only while the sim engine is enabled, so time spent with it
                // disabled does not use up the popularity timer.
                if (mPopularityIncreaseTimerFor_PillarPurchase > TimeSpan.Zero)
                {
                    mPopularityIncreaseTimerFor_PillarPurchase -= game_time.ElapsedGameTime;
                    if (mPopularityIncreaseTimerFor_PillarPurchase <= TimeSpan.Zero)
                    {
                        // Clamped so an overshoot on the last frame leaves exactly zero instead of
                        // a negative span.
                        mPopularityIncreaseTimerFor_PillarPurchase = TimeSpan.Zero;
                    }
                }
            }
        }

        public void EnableCustomizedItem_PILLAR_DEFAULT()
        {
            // setting the _Pillar_DEFAULT_CM 
            UnloadContentManager_PILLARS();
            // Unloading and then reloading drops the texture applied before, so the default goes
            // into a fresh manager.
            LoadContentManager_PILLARS();

            mPillarTexture = mContentManager_Pillars.Load<Texture2D>("Textures/Pillar_Default_CM");
            EnablePillarTexture(mPillarTexture);

            // Must come after EnablePillarTexture, which sets the flag to true, because the
            // default texture does not count as a customization.
            mHasBeenCustomized = false;
        }

        public bool EnableCurrentCustomizeditem(GameTime game_time, bool from_a_load_game)
        {
            // only replace the default pillar textures if the user HAS selected a new pillar which he owns
            if (mCustomizeOption_Pillars.mCurrentCustomizedItemChosen != -1 && mCustomizeOption_Pillars.mItems[mCustomizeOption_Pillars.mCurrentCustomizedItemChosen].mUserOwnsItem)
            {
                // Reached only when an item is chosen (not -1) and owned; otherwise the pillars
                // are left untouched and false is returned. The old texture is released before the
                // chosen one is loaded.
                UnloadContentManager_PILLARS();
                LoadContentManager_PILLARS();

                // example, "Pillar_" + "1" + "_CM" is pillar 1 
                String pillar_file = "Textures/Pillar_" + mCustomizeOption_Pillars.mCurrentCustomizedItemChosen + "_CM";
                mPillarTexture = mContentManager_Pillars.Load<Texture2D>(pillar_file);
                EnablePillarTexture(mPillarTexture);

                return true;
            }
            return false;
        }

        void EnablePillarTexture(Texture2D pillar_texture)
        {
            // With no pillar object in the environment the method returns early, and
            // mHasBeenCustomized keeps its old value.
            SceneObject pillar_object = ArcadecraftGame.mEnvironmentManager.GetThePillarObject();
            if (pillar_object == null)
            {
                return;
            }

            for (int i = 0; i < pillar_object.RenderableMeshes.Count; i++)
            {
                RenderableMesh rm = pillar_object.RenderableMeshes[i];
                // Meshes whose effect is not a BaseMaterialEffect keep their current texture.
                if (rm.Effect is BaseMaterialEffect)
                {
                    (rm.Effect as BaseMaterialEffect).DiffuseMapTexture = pillar_texture;
                }
            }

            mHasBeenCustomized = true;
        }

        public void BuyCustomizedItemConfirmed()
        {
            // 900 seconds is 15 minutes of game time, counted down in Update.
            mPopularityIncreaseTimerFor_PillarPurchase = TimeSpan.FromSeconds(900);
        }

        public void Disable()
        {
            // Clearing the choice first means a later EnableCurrentCustomizeditem call does
            // nothing until a new item is picked.
            mCustomizeOption_Pillars.mCurrentCustomizedItemChosen = -1;

            if (mHasBeenCustomized)
            {
                EnableCustomizedItem_PILLAR_DEFAULT();
            }
        }

        // def dont default the first item
        public bool DoesUserOwnAtLeastOneItem()
        {
            // Index 0 is the "None" entry that Reset always marks owned, so skipping it means only
            // bought pillars count; with mNumItemsAvailable at 0 or 1 the result is false.
            for (int i = 0; i < mNumItemsAvailable; i++)
            {
                if (i != 0)
                {
                    if (mCustomizeOption_Pillars.mItems[i].mUserOwnsItem)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
