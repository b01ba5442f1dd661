/*
 * Manages the purchasable wall colours for the arcade. Reset fills eight options, and item 0 is
 * owned for free. EnableCurrentCustomizeditem puts the chosen item's textures on both the
 * stock-room and atlas-interior wall scene objects. Disable and EnableCustomizedItem_WALLS_DEFAULT
 * put the default textures back. Every wall texture comes from one private ContentManager that is
 * unloaded and recreated on each swap, so only the pair just loaded is held. A confirmed purchase
 * starts a 900-second timer, and Update counts it down only while the simulation runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;

namespace Arcadecraft
{
    public class CustomizeArcade_Walls
    {
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        ArcadecraftGame arcadecraft_game;

        /// <summary>
        /// Dedicated content manager rooted at Content_Walls_1; it is null until
        /// LoadContentManager_WALLS runs and is set back to null by each unload.
        /// </summary>
        public ContentManager mContentManager_Walls;

        public int mNumItemsAvailable = 0;
        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Walls;

        /// <summary>
        /// After a swap this holds the atlas-interior texture, because the stock-room texture is
        /// loaded into the same field first and then replaced.
        /// </summary>
        Texture2D mWallsTexture = null;

        /// <summary>
        /// Time left on the post-purchase timer; zero means it is not running.
        /// </summary>
        public TimeSpan mPopularityIncreaseTimerFor_WallPurchase = TimeSpan.Zero;

        /// <summary>
        /// True only while a chosen item rather than the default is applied; Disable reads it to
        /// decide whether the defaults must be restored.
        /// </summary>
        public bool mHasBeenCustomized = false;

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            mContentManager_Walls = null;
            mWallsTexture = null;
            mHasBeenCustomized = false;

            mPopularityIncreaseTimerFor_WallPurchase = TimeSpan.Zero;
        }

        public void Reset()
        {
            mCustomizeOption_Walls.Init();
            mCustomizeOption_Walls.mMenuText = "WALLS";
            mCustomizeOption_Walls.mCost = 2000.0f;

            // Eight entries, so mItems must hold at least eight slots or the loop below throws.
            mNumItemsAvailable = 8;
            string[] strings = new string[] { "None", "Orange", "Blue", "Green", "Yellow", "White", "Red", "Purple" };
            for (int i = 0; i < mNumItemsAvailable; i++)
            {
                mCustomizeOption_Walls.mItems[i].mDetails = strings[i];

                if (i == 0)
                {
                    //this item doesn't need to be bought by the user
                    mCustomizeOption_Walls.mItems[0].mUserOwnsItem = true;
                }
            }
        }

        public void MenuEnabled()
        {
        }

        public void LoadContent()
        {
        }

        public void LoadTexturesBasedOnResolution(string texture_path)
        {
            LoadContentManager_WALLS();
        }

        public void UnloadContent()
        {
            UnloadContentManager_WALLS();
        }

        public void LoadContentManager_WALLS()
        {
            if (mContentManager_Walls == null)
            {
                // The root directory is set only when the manager is created; later loads resolve
                // paths such as Textures/StockRoom_Default_CM under it.
                mContentManager_Walls = new ContentManager(this.ArcadecraftGame.Services);
                mContentManager_Walls.RootDirectory = "Content_Walls_1";
            }
        }

        public void UnloadContentManager_WALLS()
        {
            if (mContentManager_Walls != null)
            {
                // Unload releases everything this manager loaded, both wall textures included, and
                // the manager is dropped so the next load builds a fresh one.
                mContentManager_Walls.Unload();
                mContentManager_Walls = null;
            }

            if (mWallsTexture != null)
            {
                mWallsTexture.Dispose();
                mWallsTexture = null;
            }
        }

        public void Update(GameTime game_time)
        {
            // The timer is frozen while the simulation is stopped, for example while the pause
            // menu is open.
            if (this.ArcadecraftGame.IsSimEngineEnabled() == false)
            {
                return; //don't run this logic anymore, the game isn't active...
            }

            if (mPopularityIncreaseTimerFor_WallPurchase > TimeSpan.Zero)
            {
                // Counts down by frame time and clamps at zero; e.g. 0.5 s left minus a 0.6 s
                // frame ends at zero, not at -0.1 s.
                mPopularityIncreaseTimerFor_WallPurchase -= game_time.ElapsedGameTime;
                if (mPopularityIncreaseTimerFor_WallPurchase <= TimeSpan.Zero)
                {
                    mPopularityIncreaseTimerFor_WallPurchase = TimeSpan.Zero;
                }
            }
        }

        public void EnableCustomizedItem_WALLS_DEFAULT()
        {
            //StockRoom
            UnloadContentManager_WALLS(); //get rid of content
            // Unloading first releases the textures currently applied, and the manager is
            // recreated before the defaults are loaded into it.
            LoadContentManager_WALLS();

            mWallsTexture = mContentManager_Walls.Load<Texture2D>("Textures/StockRoom_Default_CM"); //default item
            EnableWallsTexture(this.ArcadecraftGame.mEnvironmentManager.GetTheWallsObject_StockRoom(), mWallsTexture); //this method assumes that we've already got the right content loaded


            //AtlasInterior
            mWallsTexture = mContentManager_Walls.Load<Texture2D>("Textures/AtlasInterior_Default_CM"); //default item
            EnableWallsTexture(this.ArcadecraftGame.mEnvironmentManager.GetTheWallsObject_AtlasInterior(), mWallsTexture); //this method assumes that we've already got the right content loaded

            // The defaults are now applied, so Disable has nothing to undo.
            mHasBeenCustomized = false;
        }

        public bool EnableCurrentCustomizeditem(GameTime game_time, bool from_a_load_game)
        {
            // -1 means no item is chosen; nothing changes and false is returned.
            if (mCustomizeOption_Walls.mCurrentCustomizedItemChosen == -1)
            {
                return false;
            }

            if (mCustomizeOption_Walls.mItems[mCustomizeOption_Walls.mCurrentCustomizedItemChosen].mUserOwnsItem == true)
            {
                //StockRoom
                UnloadContentManager_WALLS(); //get rid of content
                LoadContentManager_WALLS();

                // The path is built from the item index; e.g. item 3 gives
                // Textures/StockRoom_3_CM, and item 0 gives Textures/StockRoom_0_CM rather than
                // the default texture.
                string customized_item_texture_path = "Textures/StockRoom_" + mCustomizeOption_Walls.mCurrentCustomizedItemChosen + "_CM";
                mWallsTexture = mContentManager_Walls.Load<Texture2D>(customized_item_texture_path);
                EnableWallsTexture(this.ArcadecraftGame.mEnvironmentManager.GetTheWallsObject_StockRoom(), mWallsTexture); //this method assumes that we've already got the right content loaded


                //AtlasInterior
                customized_item_texture_path = "Textures/AtlasInterior_" + mCustomizeOption_Walls.mCurrentCustomizedItemChosen + "_CM";
                mWallsTexture = mContentManager_Walls.Load<Texture2D>(customized_item_texture_path);
                EnableWallsTexture(this.ArcadecraftGame.mEnvironmentManager.GetTheWallsObject_AtlasInterior(), mWallsTexture); //this method assumes that we've already got the right content loaded

                mHasBeenCustomized = true;
                return true;
            }

            // An unowned item is not applied and leaves the loaded textures untouched.
            return false;
        }

        /// <summary>
        /// Sets the diffuse map on each mesh whose effect is a BaseMaterialEffect; meshes with
        /// other effects keep their texture, and a null object is ignored.
        /// </summary>
        void EnableWallsTexture(SceneObject walls_object, Texture2D walls_texture)
        {
            if (walls_object == null)
            {
                return;
            }

            for (int i = 0; i < walls_object.RenderableMeshes.Count; i++)
            {
                RenderableMesh renderable_mesh = walls_object.RenderableMeshes[i];
                if (renderable_mesh.Effect is BaseMaterialEffect)
                {
                    (renderable_mesh.Effect as BaseMaterialEffect).DiffuseMapTexture = walls_texture;
                }
            }
        }

        /// <summary>
        /// Each purchase restarts the timer at 900 s (15 minutes), even if it was still running.
        /// </summary>
        public void BuyCustomizedItemConfirmed()
        {
            //increase popularity of the arcade
            mPopularityIncreaseTimerFor_WallPurchase = TimeSpan.FromSeconds(900);
        }

        public void Disable()
        {
            // The choice is cleared before restoring, so a later EnableCurrentCustomizeditem
            // without a new choice returns false.
            mCustomizeOption_Walls.mCurrentCustomizedItemChosen = -1;
            if (mHasBeenCustomized == true)
            {
                EnableCustomizedItem_WALLS_DEFAULT(); //remove the texture we've enabled
            }
        }

        public bool DoesUserOwnAtLeastOneItem()
        {
            // Item 0 is skipped because Reset always marks it owned; counting it would make this
            // always true.
            for (int i = 0; i < mNumItemsAvailable; i++)
            {
                if (i == 0)
                {
                    continue; //we don't count this as the user owning this item because the user doesn't use this to customize
                }

                if (mCustomizeOption_Walls.mItems[i].mUserOwnsItem == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
