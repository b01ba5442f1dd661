/*
 * Runs the in-game store browser, a two-level menu: the player picks a manufacturer, then a
 * machine from that manufacturer, views its flyer and details, and can start a purchase. Enable
 * rebuilds the manufacturer list from the game's store catalogue, pauses the sim and dims the
 * screen, and Disable restores both and frees the flyer content. Each frame, Update first loads
 * any flyer requested on the previous frame and then runs ProcessInput, which handles back,
 * wrapping up/down movement, and select or buy; DrawText renders whichever level is active. A
 * machine's indicator (new, sold, normal or hidden) is stored on its ArcadeMachineDefinition, and
 * Serialize saves and loads it by walking the manufacturer list in order. Initialize and then
 * LoadContent must run before the menu is enabled, because drawing reads the loaded textures and
 * the layout fields of the StoreManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using EasyStorage;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using System.Globalization;

namespace Arcadecraft
{
    /// <summary>
    /// Implements IAudioEmitter by exposing position, orientation and velocity vectors; the cue
    /// calls inside this class pass the game's audio camera object, not this instance.
    /// </summary>
    public class StoreMenu : IAudioEmitter
    {
        /// <summary>
        /// The two menu levels, stored in mStoreMenuState. Count equals the number of real states
        /// (2) and is never assigned as a state.
        /// </summary>
        public enum Actions : int
        {
            /// <summary>
            /// Top level: the list of manufacturer names, with the row cursor in
            /// mCurrentManufacturerLineSelected.
            /// </summary>
            STOREMENU_DISPLAY_MANUFACTURERS = 0,
            /// <summary>
            /// Second level: the machines of the selected manufacturer, with the flyer of the
            /// highlighted machine.
            /// </summary>
            STOREMENU_DISPLAY_MANUFACTURERS_GAMES,

            Count
        }

        /// <summary>
        /// One row of the manufacturer list. This is a struct, so reading mManufacturers[i] returns
        /// a copy; a changed field only sticks if the copy is assigned back with mManufacturers[i]
        /// = copy, as Enable and PopulateManufacturersList do. mMachineDefinitions is a reference,
        /// so adding to that list through a copy does change the shared list.
        /// </summary>
        private struct tManufacturerInfo
        {
            /// <summary>
            /// Taken from the machine's mFakeCompanyName. It is the grouping key, compared with
            /// string == (ordinal and case-sensitive), so names that differ only in case form
            /// separate rows.
            /// </summary>
            public string mManufacturerName;
            /// <summary>
            /// Recomputed in Enable. When false, the row is drawn as a lock icon with no name, and
            /// GetCurrentManufacturerSelected returns "LOCKED".
            /// </summary>
            public bool mDoesHaveMachinesForSale;
            /// <summary>
            /// Definitions in store-index order, at most MAX_GAMES_WITHIN_MANUFACTURERS of them. It
            /// can hold machines marked DONT_DISPLAY; every view and count skips those.
            /// </summary>
            public List<ArcadeMachineDefinition> mMachineDefinitions;
        }

        /// <summary>
        /// The machine whose flyer is shown and which Buy acts on. It is null when the cursor does
        /// not reach a displayable machine, for example in a manufacturer with nothing for sale.
        /// Each change here is paired with setting mLoadFlyerNextFrame.
        /// </summary>
        private ArcadeMachineDefinition mCurrentMachineSelected = null;
        /// <summary>
        /// Cached count of displayable machines, taken when the games list is entered. The up/down
        /// wrap uses this count, so it must be refreshed whenever the manufacturer changes.
        /// </summary>
        private int mNumDisplayedMachinesInCurrentManufacturer = 0;

        // The max number of manufacturers that can have games to be viewed by the store browser.
        private const int MAX_MANUFACTURERS = 17;

        //  The max number of games that can appear within a manufacturer to be viewed by the store browser.
        private const int MAX_GAMES_WITHIN_MANUFACTURERS = 15;

        /// <summary>
        /// Widget id of the close box. A fresh mouse click on it is handled like the back button.
        /// SetupGUI only disables ids 0..11, so this id is never disabled by the row logic.
        /// </summary>
        private const int CLOSE_BUTTON_WIDGET = 12;

        #region Constants for UI (XPos/YPos)
        /// <summary>
        /// Every layout value below is a fraction. It is multiplied by the screen or store-panel
        /// width or height and truncated to whole pixels. For example, on a 1280-pixel-wide screen
        /// FLYER_TEXTURE_POSITION_X of 0.565 puts the flyer at x = (int)723.2 = 723.
        /// </summary>
        private const float CLOSE_BOX_X = 0.517f;
        private const float CLOSE_BOX_Y = 0.166f;

        /// <summary>
        /// Left edge of the game titles, as a fraction of panel width. The manufacturer list
        /// instead uses StoreManager.TEXT_POSITION_X.
        /// </summary>
        private const float TEXT_POSITION_FOR_GAMES_X = 0.035f;
        /// <summary>
        /// X is a fraction of the full screen width. Y is a fraction of panel height, and each row
        /// adds TEXT_LINE_CARRIAGE to it.
        /// </summary>
        private const float NEW_MACHINE_INDICATOR_POSITION_X = 0.325f;
        private const float NEW_MACHINE_INDICATOR_POSITION_Y = 0.135f;

        /// <summary>
        /// Unlike their neighbours these are instance fields, but they are only read. X is a
        /// fraction of screen width; Y is a fraction of panel height plus one TEXT_LINE_CARRIAGE
        /// per manufacturer row.
        /// </summary>
        private float MANUFACTURER_HAS_NEW_MACHINE_INDICATOR_X = 0.46f;
        private float MANUFACTURER_HAS_NEW_MACHINE_INDICATOR_Y = 0.137f;

        /// <summary>
        /// Placement of the lock icon that replaces the name of a manufacturer with nothing for
        /// sale. The row offset is computed the same way as for the NEW badge.
        /// </summary>
        private float LOCKED_MANUFACTURER_X = 0.04f;
        private float LOCKED_MANUFACTURER_Y = 0.095f;

        /// <summary>
        /// The SOLD badge sits slightly left of the NEW badge (0.308 against 0.325 of screen
        /// width). Within one row the two are never drawn together.
        /// </summary>
        private const float SOLD_MACHINE_INDICATOR_POSITION_X = 0.308f;
        private const float SOLD_MACHINE_INDICATOR_POSITION_Y = 0.135f;

        /// <summary>
        /// Checkmark drawn on a row when a machine with the same title is already on the arcade
        /// floor.
        /// </summary>
        private const float OWN_MACHINE_POSITION_X = 0.37f;
        private const float OWN_MACHINE_POSITION_Y = 0.090f;

        /// <summary>
        /// Top-left corner of both the flyer background and the flyer image. X is a fraction of
        /// screen width; Y is a fraction of panel height, offset from the panel's top.
        /// </summary>
        private const float FLYER_TEXTURE_POSITION_X = 0.565f;
        private const float FLYER_TEXTURE_POSITION_Y = 0.107f;

        /// <summary>
        /// Position of the "Loading..." text, as fractions of the full screen, not of the panel.
        /// </summary>
        private const float FLYER_LOADING_POSITION_X = 0.59f;
        private const float FLYER_LOADING_POSITION_Y = 0.76f;

        /// <summary>
        /// The info X values are fractions of the flyer background's width and mark the right edge
        /// of each line, because each string's measured width is subtracted before drawing. The Y
        /// values are fractions of the background's height, added to the panel's top, and sit 0.05
        /// apart from 0.38 to 0.68.
        /// </summary>
        private const float FLYER_INFO_NUM_PLAYERS_X = 0.870f;
        private const float FLYER_INFO_NUM_PLAYERS_Y = 0.38f;

        private const float FLYER_INFO_DISPLAY_TYPE_X = 0.870f;
        private const float FLYER_INFO_DISPLAY_TYPE_Y = 0.43f;

        private const float FLYER_INFO_GENRE_X = 0.870f;
        private const float FLYER_INFO_GENRE_Y = 0.48f;

        private const float FLYER_INFO_CONTROL_TYPE_X = 0.870f;
        private const float FLYER_INFO_CONTROL_TYPE_Y = 0.53f;

        private const float FLYER_INFO_RELEASE_DATE_X = 0.870f;
        private const float FLYER_INFO_RELEASE_DATE_Y = 0.58f;

        private const float FLYER_INFO_SPACE_REQUIRED_X = 0.870f;
        private const float FLYER_INFO_SPACE_REQUIRED_Y = 0.63f;

        private const float FLYER_INFO_POWER_FEE_X = 0.870f;
        private const float FLYER_INFO_POWER_FEE_Y = 0.68f;

        private const float FLYER_INFO_ADDITIONAL_TEXT_POSITION_X = 0.870f;
        private const float FLYER_INFO_ADDITIONAL_TEXT_POSITION_Y = 0.75f;
        private const float FLYER_INFO_ADDITIONAL_TEXT_LINE_INCREMENTS = 0.05f;

        /// <summary>
        /// Added to flyer positions while the salesman is requesting to sell. Both are fractions of
        /// the screen; on a 720-pixel-high screen the Y offset is (int)(720 * -0.085) = -61, which
        /// moves the flyer up.
        /// </summary>
        private const float FLYER_OFFSET_FOR_SALESMAN_X = 0.005f;
        private const float FLYER_OFFSET_FOR_SALESMAN_Y = -0.085f;
        #endregion

        #region AudioEmitter Members.

        /// <summary>
        /// Back-reference set by Initialize. Almost every member reaches the game through it, so
        /// any call before Initialize dereferences null.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        private Vector3 position;
        private Vector3 forward;
        private Vector3 up;
        private Vector3 velocity;

        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }
        /// <summary>
        /// Up later used by AudioListener.
        /// </summary>
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }
        /// <summary>
        /// Velocity is used for Doppler effect on 3D sounds.
        /// </summary>
        public Vector3 Velocity
        {
            get { return velocity; }
            // The setter is protected and no member here assigns it, so Velocity stays at the zero
            // vector unless a derived class sets it.
            protected set { velocity = value; }
        }
        #endregion

        // The StoreMenu has it's own Content Manager so we
        // can load/unload content on the fly when we're still
        // playing the central game.
        private StoreManager mStoreManager = null;

        #region Load/Unload content managers
        /// <summary>
        /// A separate ContentManager rooted at "Content_Flyers". Flyer textures loaded through it
        /// can be released as a group by UnLoadContentManager_FLYERS without touching the game's
        /// main content. It is null whenever the menu is closed and no salesman flyer is loaded.
        /// </summary>
        public ContentManager mContent_Flyers = null;
        #endregion

        /// <summary>
        /// Gates both Update and DrawText. Only Enable sets it to true.
        /// </summary>
        private bool mStoreMenuEnabled;
        /// <summary>
        /// Public row cursor into mManufacturers. Many members index the list with it directly, so
        /// it must stay within 0..Count-1.
        /// </summary>
        public int mCurrentManufacturerLineSelected;
        /// <summary>
        /// Counts only displayable machines, not raw indices into mMachineDefinitions.
        /// GetCurrentMachineSelected maps it to the definition.
        /// </summary>
        public int mCurrentManufacturersGameLineSelected;

        /// <summary>
        /// Its scaled size becomes background_width and background_height, which position every
        /// flyer info line.
        /// </summary>
        private Texture2D mMachinesFlyerBackground = null;
        /// <summary>
        /// Belongs to mContent_Flyers; unloading that manager disposes it, and every unload path
        /// also sets this field to null.
        /// </summary>
        private Texture2D mSelectedMachinesFlyer = null;
        private Texture2D mNewMachineIndicatorTexture = null;
        private Texture2D mSoldMachineIndicatorTexture = null;
        /// <summary>
        /// This texture and the lock texture below are fetched from the game object instead of
        /// being loaded by name.
        /// </summary>
        private Texture2D mOwnMachineCheckmarkTexure = null;
        private Texture2D mManufacturerLockedTexture = null;

        /// <summary>
        /// Cache key for the last flyer load: "Textures/" plus the asset name, without any "_HD"
        /// suffix. An empty string means nothing is loaded, so the next request always loads.
        /// </summary>
        private string mLastLoadedFlyerPath = "";
        /// <summary>
        /// Set when the sim engine was running at Enable time, so that Disable restarts only what
        /// Enable paused.
        /// </summary>
        private bool mEnableSIMWhenExiting = false;
        /// <summary>
        /// Set when the screen was already dimmed before Enable, so that Disable leaves the dim in
        /// place instead of clearing it.
        /// </summary>
        private bool mEnableDimScreenWhenExiting = false;
        /// <summary>
        /// GUI screen active before the store opened. Disable restores it, and a back press at the
        /// top level leads there.
        /// </summary>
        private GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
        /// <summary>
        /// Only the two values of Actions are handled. Any other value makes drawing and input fall
        /// through to empty branches.
        /// </summary>
        private Actions mStoreMenuState = Actions.STOREMENU_DISPLAY_MANUFACTURERS;
        /// <summary>
        /// Null until PopulateManufacturersList builds it. That method leaves a non-null list
        /// untouched, so callers that need a fresh list set it to null first.
        /// </summary>
        private List<tManufacturerInfo> mManufacturers = null;

        /// <summary>
        /// Stores references only. No content is loaded here, so LoadContent must follow before
        /// anything is drawn.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, StoreManager store_manager)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mStoreManager = store_manager;
            mLoadFlyerNextFrame = false;
        }
        /// <summary>
        /// Loads the menu's textures; the same path is reused for resolution changes.
        /// </summary>
        public void LoadContent()
            {
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// Loads the three store textures by content path and takes the lock and checkmark textures
        /// from the game. It is called again on a resolution change so that cached references match
        /// the current texture set.
        /// </summary>
        public void LoadTexturesBasedOnResolution()
        {
            this.ArcadecraftGame.JustLoadObjectProperly(ref mMachinesFlyerBackground, "Textures/Store/StoreFlyerBlueBG");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mNewMachineIndicatorTexture, "Textures/Store/NewMachineIndicator");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mSoldMachineIndicatorTexture, "Textures/Store/SoldMachineIndicator");

            mManufacturerLockedTexture = this.ArcadecraftGame.GetLockedTexture();

            mOwnMachineCheckmarkTexure = this.ArcadecraftGame.GetCheckMarkTexture();
        }

        /// <summary>
        /// The flag is ignored: every resolution change reloads the full texture set.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            // Reload everything that uses new textures and has been cached (moreso of a problem with XBOX
            //  since the live video res only affects textures that are loaded which happen at start up, this fixes that)
            LoadTexturesBasedOnResolution();
        }


        /// <summary>
        /// Set whenever the selected machine changes. It defers the texture load to the next
        /// Update, so a frame drawn in between shows "Loading...". Holding a direction therefore
        /// never loads a flyer for each row passed.
        /// </summary>
        private bool mLoadFlyerNextFrame = false;

        /// <summary>
        /// Builds "Textures/" + mAssetName and returns early if that matches the last load. For a
        /// machine with asset name X on hi-def, the final path is "Textures/X_HD". A null selection
        /// just clears the cache key.
        /// </summary>
        private void LoadSelectedMachinesFlyer()
        {
            if (mCurrentMachineSelected == null)
            {
                mLastLoadedFlyerPath = "";
                return;
            }
            string str = "Textures/" + mCurrentMachineSelected.mAssetName;
            if (str == mLastLoadedFlyerPath)
            {
                return;
            }
            // The key is stored before the load. A missing asset is therefore not retried for the
            // same machine, and the failure is swallowed by the empty catch below.
            mLastLoadedFlyerPath = str;

            try
            {
                if (this.ArcadecraftGame.ShouldUseHiDefAssets())
                {
                    str = str + "_HD";
                }

                // ContentManager.Load caches by asset name, so returning to a flyer seen earlier
                // in the same session reuses the texture already loaded. If mContent_Flyers is
                // null, this throws and the exception is caught below.
                mSelectedMachinesFlyer = mContent_Flyers.Load<Texture2D>(str);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Walks every store index and loads each machine's flyer through mContent_Flyers. All of
        /// them stay cached in that manager until it is unloaded, while mSelectedMachinesFlyer ends
        /// up holding only the last successful load. Any load error leaves the field null for that
        /// machine and moves on.
        /// </summary>
        public void DEBUG_PreloadAllFlyers()
        {
            int num = this.ArcadecraftGame.GetNumArcadeMachinesAvailableInStore();
            for (int i = 0; i < num; i++)
            {
                ArcadeMachineDefinition machine_definition = this.ArcadecraftGame.GetArcadeMachine_FromStoreIndex(i);
                if (machine_definition != null)
                {
                    string str = "Textures/" + machine_definition.mAssetName;
                        try
                        {
                            mSelectedMachinesFlyer = null; 

                            if (mSelectedMachinesFlyer != null)
                            {
                                mSelectedMachinesFlyer = null;
                            }

                            // Same "_HD" suffix rule as LoadSelectedMachinesFlyer, so the names
                            // cached here match the ones the browser requests later.
                            if (this.ArcadecraftGame.ShouldUseHiDefAssets())
                            {
                                str = str + "_HD";
                            }

                            mSelectedMachinesFlyer = mContent_Flyers.Load<Texture2D>(str);
                        }
                        catch
                        {
                            mSelectedMachinesFlyer = null;
                        }
                }
            }
        }

        /// <summary>
        /// Disposes each texture this menu holds, then unloads the flyer ContentManager. The null
        /// checks allow this to run even if LoadContent never ran or the menu was never opened.
        /// </summary>
        public void UnloadContent()
        {
            if (mMachinesFlyerBackground != null)
            {
                mMachinesFlyerBackground.Dispose();
                mMachinesFlyerBackground = null;
            }

            if (mSelectedMachinesFlyer != null)
            {
                mSelectedMachinesFlyer.Dispose();
                mSelectedMachinesFlyer = null;
            }

            if (mNewMachineIndicatorTexture != null)
            {
                mNewMachineIndicatorTexture.Dispose();
                mNewMachineIndicatorTexture = null;
            }

            if (mSoldMachineIndicatorTexture != null)
            {
                mSoldMachineIndicatorTexture.Dispose();
                mSoldMachineIndicatorTexture = null;
            }

            if (mManufacturerLockedTexture != null)
            {
                mManufacturerLockedTexture.Dispose();
                mManufacturerLockedTexture = null;
            }

            if (mOwnMachineCheckmarkTexure != null)
            {
                mOwnMachineCheckmarkTexure.Dispose();
                mOwnMachineCheckmarkTexure = null;
            }
            // Unloads everything still cached in the flyer manager and resets the flyer cache key.
            UnLoadContentManager_FLYERS();
        }

        /// <summary>
        /// mCurrentManufacturersGameLineSelected is public, so Update compares it with this copy to
        /// catch cursor changes made outside ProcessInput and schedule the matching flyer.
        /// </summary>
        private int mCurrentManufacturersGameLineSelected_Previous = 0;

        /// <summary>
        /// Per frame, in this order: detect an outside cursor move, load any flyer requested
        /// earlier, then read input. A flyer requested by ProcessInput in this frame therefore
        /// loads in the next Update, after one draw with "Loading...".
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (mStoreMenuEnabled)
            {
                // First check to see if the user moved up or down
                //  so we can delay loading their image until after
                //  they're done scrolling.
                if (mCurrentManufacturersGameLineSelected_Previous != mCurrentManufacturersGameLineSelected)
                {
                    mCurrentManufacturersGameLineSelected_Previous = mCurrentManufacturersGameLineSelected;

                    // The comparison is by reference. It only triggers a reload when the cursor
                    // lands on a different definition object.
                    if (GetCurrentMachineSelected() != mCurrentMachineSelected)
                    {
                        mCurrentMachineSelected = GetCurrentMachineSelected();
                        mLoadFlyerNextFrame = true;
                    }
                }

                if (mLoadFlyerNextFrame)
                {
                    mLoadFlyerNextFrame = false;
                    LoadSelectedMachinesFlyer();
                }

                ProcessInput(game_time);
            }
        }

        /// <summary>
        /// Drops the manufacturer list so that Game_StartNewOrResume rebuilds it for the new game.
        /// Resuming keeps the existing list and the indicators its definitions carry.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            if (mManufacturers != null)
            {
                mManufacturers.Clear();
                mManufacturers = null;
            }

            Game_StartNewOrResume(game_time);

            // Game_StartNewOrResume does not touch this flag, so a load requested before the new
            // game starts is cancelled here.
            mLoadFlyerNextFrame = false;
        }

        /// <summary>
        /// Keeps mManufacturers if it already exists, because PopulateManufacturersList returns
        /// early on a non-null list.
        /// </summary>
        public void GameResume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /// <summary>
        /// Returns the menu to closed, top-level, nothing-selected, and clears the saved
        /// dim/sim/GUI state. The list is built only when it is still null.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time)
        {
            mStoreMenuEnabled = false;
            mCurrentManufacturerLineSelected = 0;
            mCurrentManufacturersGameLineSelected = 0;
            mCurrentManufacturersGameLineSelected_Previous = 0;

            mCurrentMachineSelected = null;
            mNumDisplayedMachinesInCurrentManufacturer = 0;
            mLastLoadedFlyerPath = "";

            mEnableSIMWhenExiting = false;
            mEnableDimScreenWhenExiting = false;
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

            mStoreMenuState = Actions.STOREMENU_DISPLAY_MANUFACTURERS;

            PopulateManufacturersList(ref mManufacturers);
        }

        /// <summary>
        /// Nothing to release: the list and textures persist until the next start or UnloadContent.
        /// </summary>
        public void Game_End()
        {
        }

        /// <summary>
        /// Opens the store. It records the dim and sim state, switches the GUI, rebuilds the
        /// manufacturer list, refreshes NEW and lock flags, clears the game's new-machine alert and
        /// creates the flyer content manager. Toggle resets the cursors afterwards.
        /// </summary>
        public void Enable()
        {
            // Dim the entire screen.

            mEnableDimScreenWhenExiting = false;
            // Records the pre-existing dim so that Disable can leave it on. Dimming is then
            // requested either way.
            if (this.ArcadecraftGame.IsDimScreenEnabled())
            {
                mEnableDimScreenWhenExiting = true;
            }
            this.ArcadecraftGame.EnableDimScreen();

            // Disable the SIM timer's forward progression the MasterArcadeRoom's logic			
            mStoreMenuEnabled = true;

            //--------------------------------------------------
            // Pause the SIM engine.
            //--------------------------------------------------
            mEnableSIMWhenExiting = false;
            // Pauses the sim only if it was running, and records that fact for Disable.
            if (this.ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;
                this.ArcadecraftGame.DisableSimEngine();
            }

            //--------------------------------------------------
            // Check to see if input is being represented via mouse.
            //--------------------------------------------------
            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            //--------------------------------------------------
            // Change the GUI to the manufacturers menu.
            //--------------------------------------------------
            mPreviousGUIScreen = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            // The previous screen must be read before SetupGUI replaces it. SetupGUI also reads
            // mManufacturers.Count, so the list has to exist at this point (Game_StartNewOrResume
            // builds it).
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MANUFACTURERS_MENU);

            //--------------------------------------------------
            // Populate the manufacturers list.
            //--------------------------------------------------
            ClearAnd_PopulateManufacturersList();
            MarkAllNewMachinesInStore();

            // Go through all the manufacturers and sort out their 'lock' state so they can mark themselves
            //  in the game browser.
            for (int i = 0; i < mManufacturers.Count; i++)
            {
                // Copy, modify, write back: tManufacturerInfo is a struct, so setting the field on
                // mManufacturers[i] directly would only change a temporary copy.
                tManufacturerInfo new_manuf = mManufacturers[i];
                new_manuf.mDoesHaveMachinesForSale = AreThereANYMachinesInThisManufacturersList(i);
                mManufacturers[i] = new_manuf;
            }
            // Opening the store counts as acknowledging new machines, so the game-wide alert is
            // turned off.
            this.ArcadecraftGame.SetNewMachineAlertState (false);

            // Created last. Flyers can only load once this manager exists, and the first load
            // happens on a later Update.
            LoadContentManager_FLYERS();
        }

        /// <summary>
        /// Creates the manager only when it is missing. Repeated calls from Enable and the salesman
        /// path share one instance.
        /// </summary>
        private void LoadContentManager_FLYERS()
        {
            if (mContent_Flyers == null)
            {
                mContent_Flyers = new ContentManager(this.ArcadecraftGame.Services);
                mContent_Flyers.RootDirectory = "Content_Flyers";
            }
        }
        /// <summary>
        /// Unload disposes every asset loaded through this manager. The flyer field and cache key
        /// are cleared so that nothing refers to the disposed texture or skips a needed reload.
        /// </summary>
        private void UnLoadContentManager_FLYERS()
        {

            if (mContent_Flyers != null)
            {
                mContent_Flyers.Unload();
                mContent_Flyers = null;
            }

            mSelectedMachinesFlyer = null;
            mLastLoadedFlyerPath = "";
        }

        /// <summary>
        /// Reverses Enable: un-dims unless the screen was already dimmed, resumes the sim if Enable
        /// paused it, hides the mouse, restores the previous GUI screen, then frees flyer memory
        /// and requests a collection.
        /// </summary>
        public void Disable()
        {
            mStoreMenuEnabled = false;

            if (!mEnableDimScreenWhenExiting)
            {
                // Only removes the dim that Enable added. A dim that existed before the store
                // opened stays on.
                this.ArcadecraftGame.DisableDimScreen();
            }

            //--------------------------------------------------
            // Restore the SIM engine's status.
            //--------------------------------------------------
            if (mEnableSIMWhenExiting)
            {
                // Restarts the sim only when Enable was the one that paused it.
                this.ArcadecraftGame.EnableSimEngine();
            }

            //--------------------------------------------------
            // Disable mouse from being visible.
            //--------------------------------------------------
            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();

            //--------------------------------------------------
            // Restore the GUI to the last GUI that was previous to enabling the store menu.
            //--------------------------------------------------
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);

            // Free the flyer image now.
            if (mSelectedMachinesFlyer != null)
            {
                // The flyer is disposed here and then the whole flyer manager is unloaded,
                // releasing every flyer the session loaded.
                mSelectedMachinesFlyer.Dispose();
                mSelectedMachinesFlyer = null;
            }
            mLastLoadedFlyerPath = "";

            UnLoadContentManager_FLYERS();

            // Clean up any extra memory used by loading image textures
            this.ArcadecraftGame.Request_GarbageCollection();
        }

        /// <summary>
        /// Switches the GUI screen, enables every widget, then disables the row widgets past the
        /// end of the list. Widget ids 0..11 are the rows, so with 5 manufacturers ids 5..11 are
        /// disabled; with 12 or more rows nothing is. The games screen counts only displayable
        /// machines of the current manufacturer.
        /// </summary>
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();

            // Disable the rest of the widgets based on how many manufacturers we have in the list.
            if (gui_screen == GUIManager.eGUIScreens.GUI_SCREEN__MANUFACTURERS_MENU)
            {
                for (int i = mManufacturers.Count; i <= 11; i++)
                {
                    this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(i, false);
                }
            }
            else if (gui_screen == GUIManager.eGUIScreens.GUI_SCREEN__MANUFACTURERS_GAMES)
            {
                // Reads mCurrentManufacturerLineSelected, so the cursor must already point at the
                // manufacturer being entered.
                int max_machines = GetNumDisplayedMachinesInCurrentManufacturer();
                for (int i = max_machines; i <= 11; i++)
                {
                    this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(i, false);
                }
            }
        }

        /// <summary>
        /// Forces a full rebuild by dropping the list first, because PopulateManufacturersList does
        /// nothing on a non-null list.
        /// </summary>
        public void ClearAnd_PopulateManufacturersList()
        {
            if (mManufacturers != null)
            {
                mManufacturers.Clear();
                mManufacturers = null;
            }

            PopulateManufacturersList(ref mManufacturers);
        }

        /// <summary>
        /// Groups the store catalogue into manufacturers in store-index order. The first machine
        /// seen for a company creates its row, unless that machine is locked and the debug reveal
        /// is off; later machines of a listed company are appended. Every machine reached also gets
        /// its indicator set: hidden if not valid to buy, otherwise normal unless already NEW or
        /// SOLD. Example: indices 0 (company A), 1 (B), 2 (A) give [A: 0, 2] and [B: 1].
        /// </summary>
        private void PopulateManufacturersList(ref List<tManufacturerInfo> manufacturers_list)
        {
            if (manufacturers_list != null)
            {
                // We have already created the manufacturers list. No need to repopulate it anew. Use the existing one.
                return;
            }

            // MAX_MANUFACTURERS only sets the initial capacity here. The actual limit on rows is
            // the Count check further down.
            manufacturers_list = new List<tManufacturerInfo>(MAX_MANUFACTURERS);

            int num_machines_available_in_store = this.ArcadecraftGame.GetNumArcadeMachinesAvailableInStore();
            for (int i = 0; i < num_machines_available_in_store; i++)
            {
                ArcadeMachineDefinition machine_definition = this.ArcadecraftGame.GetArcadeMachine_FromStoreIndex(i);
                if (machine_definition != null)
                {
                    bool bIsManufacturerAlreadyInList = false;
                    // Go through the list of existing manufacturers and add the games for the others.
                    // Go through the list and determine if this manufacturer already exists within our list
                    for (int j = 0; j < manufacturers_list.Count; j++)
                    {
                        // String == compares values, so machines join a row by exact company-name
                        // match.
                        if (machine_definition.mFakeCompanyName == manufacturers_list[j].mManufacturerName)
                        {
                            // Manufacturer already exists in list, now go check off this particular machine
                            //  to determine if we should have it listed in this manufacturers' list.
                            bIsManufacturerAlreadyInList = true;

                            // Keeps an existing NEW or SOLD mark, so a valid machine loses neither
                            // badge because of a rebuild.
                            if (IsMachineValidToBuy(machine_definition))
                            {
                                // Is this the first time we're viewing this machine
                                // Check off and mark this machine as NEW.
                                if ((machine_definition.GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW) &&
                                    (machine_definition.GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_SOLD))
                                {
                                    machine_definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_NORMALLY);
                                }
                            }
                            else
                            {
                                // Don't display the machine because it's been marked as not available for this month yet.
                                machine_definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY);
                            }

                            // A struct copy again: the Add goes to the shared list object, and the
                            // assignment back stores any newly created list.
                            tManufacturerInfo manufacturer_info = manufacturers_list[j];
                            // At 15 machines the company is full. Extra machines are dropped from
                            // the browser, but their indicator has already been set above.
                            if (manufacturer_info.mMachineDefinitions.Count < MAX_GAMES_WITHIN_MANUFACTURERS)
                            {
                                if (manufacturer_info.mMachineDefinitions == null)
                                {
                                    manufacturer_info.mMachineDefinitions = new List<ArcadeMachineDefinition>(MAX_GAMES_WITHIN_MANUFACTURERS);
                                }
                                manufacturer_info.mMachineDefinitions.Add(machine_definition);

                                manufacturers_list[j] = manufacturer_info;
                            }
                            else
                            {
                                // We've reached the limit for how many games we'll allow within a manufacturer list.
                            }

                            // A company name appears only once in the list, so the search stops at
                            // the first match.
                            break;
                        }
                    }

                    if (!bIsManufacturerAlreadyInList)
                    {
                        // Manufacturer doesn't exist in list, add this manufacturer AND this definition to the list.
                        if ((machine_definition.mMachineIsLocked) &&
                            (!this.ArcadecraftGame.IsDebugMenu_AllMachinesRevealed()))
                        {
                            // This machine remains locked, just continue through the list.
                            continue;
                        }
                        // Same indicator rule as for an existing row: invalid machines are hidden,
                        // valid ones are made normal unless they are NEW or SOLD.
                        if (IsMachineValidToBuy(machine_definition))
                        {
                            // Is this the first time we're viewing this machine
                            // Check off and mark this machine as NEW.
                            if ((machine_definition.GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW) &&
                                (machine_definition.GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_SOLD))
                                {
                                machine_definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_NORMALLY);
                            }
                        }
                        else
                        {
                            // Don't display the machine because it's been marked as not available for this month yet.
                            machine_definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY);
                        }

                        // With 17 companies listed, further companies are ignored. Their machines
                        // still had their indicators updated just above.
                        if (manufacturers_list.Count < MAX_MANUFACTURERS)
                        {
                            tManufacturerInfo manufacturer_info = new tManufacturerInfo();
                            manufacturer_info.mManufacturerName = machine_definition.mFakeCompanyName;
                            manufacturer_info.mMachineDefinitions = new List<ArcadeMachineDefinition>();
                            manufacturer_info.mMachineDefinitions.Add(machine_definition);
                            manufacturers_list.Add(manufacturer_info);
                        }
                        else
                        {
                            // We've reached the limit for how many manufacturers we'll allow in the list.
                        }
                    }
                }
            }

        }

        // It may be valid to show the machines in the store browser, but are we still allowed to buy them given other conditions such as
        //  being on the floor at the same time.
        private bool IsMachineValidToBuy(ArcadeMachineDefinition arcade_machine_definition)
        {
            // The debug reveal makes every machine buyable, which skips both the floor and the
            // date checks.
            if (this.ArcadecraftGame.IsDebugMenu_AllMachinesRevealed())
            {
                return true;
            }

            // Can there be more than *1* POP Machine or *1* JUKEBOX per arcade on the floor at any given time?
            if ((arcade_machine_definition.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE) ||
                (arcade_machine_definition.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX))
            {
                // A pop machine or jukebox whose title is already on the floor cannot be bought
                // again while it stays there.
                if (this.ArcadecraftGame.IsThereThisMachineOnTheFloor(arcade_machine_definition.mFakeGameTitle))
                {
                    return false;
                }
            }

            // Is this machine within a month of being released before it goes into the bargain bin? If
            //  it is no longer within a month of being released, don't display it in the store.
            int num_months_remaining_for_machine = this.ArcadecraftGame.GetLifeRemainingOnMachineInStore_InMonths(arcade_machine_definition.mReleaseYear, arcade_machine_definition.mReleaseMonth_Jostled, arcade_machine_definition.mDefaulLifeOfMachine);
            // A machine is current when its release year is earlier than the current year, or it
            // is the same year and its jostled release month is not later than the current month.
            // Example: with the game at year Y, month 6, a machine released in month 7 of Y is
            // still in the future and is rejected.
            bool is_it_not_a_future_machine = (arcade_machine_definition.mReleaseYear <= this.ArcadecraftGame.GetCurrentYear());
            if (is_it_not_a_future_machine)
            {
                if (arcade_machine_definition.mReleaseYear == this.ArcadecraftGame.GetCurrentYear())
                {
                    is_it_not_a_future_machine = (arcade_machine_definition.mReleaseMonth_Jostled <= this.ArcadecraftGame.GetCurrentMonth());
                }
            }
            // A released machine must also have more than 0 months of store life left; at exactly
            // 0 it is no longer sold.
            if (is_it_not_a_future_machine)
            {
                is_it_not_a_future_machine = (num_months_remaining_for_machine > 0);
            }

            return is_it_not_a_future_machine;
        }

        /// <summary>
        /// Maps the display row to a definition by counting only non-null, non-hidden entries.
        /// Example: [A hidden, B, C] with row 1 returns C. Returns null when the row is at or past
        /// the number displayed, such as row 0 of a manufacturer with nothing to show. Assumes the
        /// current manufacturer's mMachineDefinitions is non-null.
        /// </summary>
        private ArcadeMachineDefinition GetCurrentMachineSelected()
        {
            int num = 0;
            for (int i = 0; i < mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions.Count; i++)
            {
                ArcadeMachineDefinition arcadeMachineDefinition = mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i];
                if ((arcadeMachineDefinition != null) && 
                    (arcadeMachineDefinition.GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY))
                {
                    if (num == mCurrentManufacturersGameLineSelected)
                    {
                        return arcadeMachineDefinition;
                    }
                    num++;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same filter as GetCurrentMachineSelected, so the count and the row indices
        /// always agree. Returns 0 when the manufacturer has no list.
        /// </summary>
        private int GetNumDisplayedMachinesInCurrentManufacturer()
        {
            int num = 0;
            if (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions != null)
            {
                for (int i = 0; i < mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions.Count; i++)
                {
                    ArcadeMachineDefinition arcadeMachineDefinition = mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i];
                    if ((arcadeMachineDefinition != null) && 
                        (arcadeMachineDefinition.GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY))
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Opens or closes the store. Only closing plays the back cue. After opening, all cursors
        /// and the selection reset so the browser starts at the top of the manufacturer list.
        /// </summary>
        public void Toggle()
        {
            if (!mStoreMenuEnabled)
            {
                Enable();
            }
            else
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                Disable();
            }

            // Perform any additional logic that needs to be performed when enabling/disabling the store menu.
            if (mStoreMenuEnabled)
            {
                // Reset all our cursors so the user starts in manufacturer menu from top scrolled to the top.
                mCurrentManufacturerLineSelected = 0;
                mCurrentManufacturersGameLineSelected_Previous = 0;
                mCurrentManufacturersGameLineSelected = 0;
                mStoreMenuState = Actions.STOREMENU_DISPLAY_MANUFACTURERS;
                mCurrentMachineSelected = null;
                mNumDisplayedMachinesInCurrentManufacturer = 0;
            }
            else
            {
                // Store unit isn't enabled.
            }
        }

        public bool IsEnabled()
        {
            return mStoreMenuEnabled;
        }
        /// <summary>
        /// True only while the store is open and showing the manufacturer level; the check below is
        /// the same for the games level.
        /// </summary>
        public bool IsManufacturersListActive()
        {
            return mStoreMenuEnabled && (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS);
        }
        public bool IsManufacturersGamesActive()
        {
            return mStoreMenuEnabled && (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES);
        }
        /// <summary>
        /// Draws nothing while the menu is closed. Otherwise it draws the active level (the games
        /// level also draws the flyer) and always the close box. The caller must have an active
        /// SpriteBatch Begin.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (!mStoreMenuEnabled)
            {
                // do nothing.
                return;
            }

            // If we're in the manufacturers list, draw the list of manufacturers to choose a game from.
            if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS)
            {
                DisplayListOfManufacturers(sprite_batch);
            }
            // If we're viewing the games within a manufacturer, display the list of games for the current selected manufacturer.
            else if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES)
            {
                DisplayListOfManufacturersGames(sprite_batch);
            }
            else
            {
                // yeah we don't know what that state means. Don't draw the menu.
            }

            // Drawn for both levels, at the position that CLOSE_BUTTON_WIDGET clicks correspond
            // to.
            this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
        }

        /// <summary>
        /// Draws the selector and one row per manufacturer. Rows are spaced by TEXT_LINE_CARRIAGE
        /// as a fraction of panel height, so row n sits at TEXT_POSITION_Y + n * carriage. The
        /// selector uses SELECTOR_POSITION_Y in the same way; with values like 0.1 and 0.05, row
        /// 3's selector is at panel Y + 0.25 * panel height.
        /// </summary>
        public void DisplayListOfManufacturers(SpriteBatch sprite_batch)
        {
            SpriteFont sprite_font = this.ArcadecraftGame.mcFont_17;
            // The hi-def text path switches from the 17-point font to the 22-point font; the other
            // draw methods do the same.
            bool bPS3_Render = this.ArcadecraftGame.ShouldUseHiDefAssets_ForText();
            if (bPS3_Render)
            {
                sprite_font = this.ArcadecraftGame.mcFont_22;
            }

            Vector2 sprite_pos = Vector2.Zero;
            sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.SELECTOR_POSITION_X));

            // Calculate where the cursor should be placed and draw it.
            float y_pos = mStoreManager.SELECTOR_POSITION_Y + (mCurrentManufacturerLineSelected * mStoreManager.TEXT_LINE_CARRIAGE);
            sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * y_pos));
            mStoreManager.DrawFESelector(sprite_batch, (int)sprite_pos.X, (int)sprite_pos.Y);

            // Draw the list of manufacturers
            sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.TEXT_POSITION_X));
            sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * mStoreManager.TEXT_POSITION_Y));
            y_pos = 0;
            int num_displayed = 0;

            // Display the manufacturers in the list.
            for (int i = 0; i < mManufacturers.Count; i++)
            {
                // Display this manufacturers name.
                string display_msg = mManufacturers[i].mManufacturerName;
                Color color = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;
                color = Color.White;
                color = Color.White;
                color = Color.White;

                // For a manufacturer with nothing displayable, the name is not drawn at all; only
                // the lock icon is drawn, at this row's offset.
                if (!mManufacturers[i].mDoesHaveMachinesForSale)
                {
                    display_msg = "?";
                    // Manufacturer lock indicator.
                    int mosh_linguini_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mManufacturerLockedTexture.Height);
                    int mosh_linguini_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mManufacturerLockedTexture.Width);
                    int lock_position_x = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * LOCKED_MANUFACTURER_X));
                    int lock_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * (LOCKED_MANUFACTURER_Y + (mStoreManager.TEXT_LINE_CARRIAGE * num_displayed))));
                    sprite_batch.Draw(mManufacturerLockedTexture, 
                                      new Rectangle(lock_position_x, lock_position_y, mosh_linguini_width,mosh_linguini_height),
                                      null, Color.White);
                }
                else
                {
                    this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, display_msg, new Vector2(sprite_pos.X, sprite_pos.Y), color);
                }

                // Manufacturer NEW indicator.
                string unused = "";
                // The NEW badge is checked for every row, locked ones included, and the found name
                // is not needed here.
                if (AreThereNewMachinesInThisManufacturersList(i, ref unused))
                {
                    int mosh_linguini_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mNewMachineIndicatorTexture.Height);
                    int mosh_linguini_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mNewMachineIndicatorTexture.Width);
                    int indicator_position_x = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * MANUFACTURER_HAS_NEW_MACHINE_INDICATOR_X));
                    int indicator_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * (MANUFACTURER_HAS_NEW_MACHINE_INDICATOR_Y + (mStoreManager.TEXT_LINE_CARRIAGE * num_displayed))));
                    sprite_batch.Draw(mNewMachineIndicatorTexture,
                                      new Rectangle(indicator_position_x, indicator_position_y, mosh_linguini_width, mosh_linguini_height), 
                                      null, Color.White);
                }

                // Set ourselves up to display the next manufacturer.
                num_displayed++;
                // Each manufacturer takes exactly one row, so row indices match list indices and
                // the cursor value.
                y_pos = mStoreManager.TEXT_POSITION_Y + (num_displayed * mStoreManager.TEXT_LINE_CARRIAGE);
                sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * y_pos));
            }
        }

        /// <summary>
        /// Draws the selected manufacturer's machines, one row per displayable entry. Each row
        /// shows the title, a right-aligned current price, an owned checkmark, and a NEW or SOLD
        /// badge when the machine is not owned. Rows are numbered like GetCurrentMachineSelected,
        /// so the selector and the buy target line up. Shows "(No machines available)" when nothing
        /// is listed, then the flyer.
        /// </summary>
        public void DisplayListOfManufacturersGames(SpriteBatch sprite_batch)
        {
            SpriteFont sprite_font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                sprite_font = this.ArcadecraftGame.mcFont_22;
            }

            // Draw the list of games for the selected manufacturer.
            Vector2 sprite_pos = Vector2.Zero;
            sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * TEXT_POSITION_FOR_GAMES_X));
            sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * mStoreManager.TEXT_POSITION_Y));
            float y_pos = 0;
            int line_index = 0;
            int num_displayed = 0;
            string display_msg = "";

            // Draw Already owned indicator size information
            int ownership_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mNewMachineIndicatorTexture.Height);
            int ownership_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mNewMachineIndicatorTexture.Width);
            int sold_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSoldMachineIndicatorTexture.Height);
            int sold_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSoldMachineIndicatorTexture.Width);
            int checkmark_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mOwnMachineCheckmarkTexure.Height);
            int checkmark_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mOwnMachineCheckmarkTexure.Width);

            if (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions != null)
            {
                sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.SELECTOR_POSITION_X));

                // Calculate where the cursor should be placed and draw it.
                float y_pos_sel = mStoreManager.SELECTOR_POSITION_Y + (mCurrentManufacturersGameLineSelected * mStoreManager.TEXT_LINE_CARRIAGE);
                sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * y_pos_sel));
                mStoreManager.DrawFESelector(sprite_batch, (int)sprite_pos.X, (int)sprite_pos.Y);

                for (int i = 0; i < mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions.Count; i++)
                {
                    // Hidden machines take no row and do not advance line_index.
                    if (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i].GetMachineIndicator() == ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY)
                    {
                        continue;
                    }
                    num_displayed++;

                    // Do they already own this game? If so indicate that in the flyer
                    bool bUserOwnsThisGameAlready = this.ArcadecraftGame.IsThereThisMachineOnTheFloor(mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i].mFakeGameTitle);
                    if (bUserOwnsThisGameAlready)
                    {
                        // Position of the machine we own indicator
                        int position_x = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * OWN_MACHINE_POSITION_X));
                        int position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * (OWN_MACHINE_POSITION_Y + (mStoreManager.TEXT_LINE_CARRIAGE * line_index))));
                        sprite_batch.Draw(mOwnMachineCheckmarkTexure, new Rectangle(position_x, position_y, checkmark_width, checkmark_height), null, Color.White);
                    }

                    if (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i] != null)
                    {
                        Color color = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;
                        color = Color.White;

                        display_msg = mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i].mFakeGameTitle;

                        sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * TEXT_POSITION_FOR_GAMES_X));
                        y_pos = mStoreManager.TEXT_POSITION_Y + (line_index * mStoreManager.TEXT_LINE_CARRIAGE);
                        sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * y_pos));

                        this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, display_msg, sprite_pos, color);

                        // Show the current purchase price of the machine.
                        int store_index = this.ArcadecraftGame.GetArcadeMachineStoreIndex_FromGameTitle(mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i].mFakeGameTitle);
                        float game_cost = this.ArcadecraftGame.GetCurrentPurchasePrice(store_index);
                        display_msg = "$" + game_cost.ToString("0,0.00", CultureInfo.CurrentCulture);
                        this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref display_msg);

                        sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.TEXT_POSITION__FOR_COST_X));
                        Vector2 str_measurement = sprite_font.MeasureString(display_msg);
                        // Subtracting the measured width right-aligns the price so that it ends at
                        // TEXT_POSITION__FOR_COST_X.
                        sprite_pos.X -= str_measurement.X;

                        this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, display_msg, sprite_pos, color);

                        // Is this one of the new machines? If it is, display the new indicator.
                        if ((!bUserOwnsThisGameAlready) && (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i].GetMachineIndicator() == ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW))
                        {
                            int position_x = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * NEW_MACHINE_INDICATOR_POSITION_X));
                            int position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * (NEW_MACHINE_INDICATOR_POSITION_Y + (mStoreManager.TEXT_LINE_CARRIAGE * line_index))));
                            sprite_batch.Draw(mNewMachineIndicatorTexture, new Rectangle(position_x, position_y, ownership_width, ownership_height), null, Color.White);
                        }
                        // Is this one of the sold machines? If it is, display the sold indicator.
                        else if ((mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions[i].GetMachineIndicator() == ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_SOLD) &&
                            (!bUserOwnsThisGameAlready))
                        {
                            int position_x = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * SOLD_MACHINE_INDICATOR_POSITION_X));
                            int position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * (SOLD_MACHINE_INDICATOR_POSITION_Y + (mStoreManager.TEXT_LINE_CARRIAGE * line_index))));
                            sprite_batch.Draw(mSoldMachineIndicatorTexture, new Rectangle(position_x, position_y, sold_width, sold_height), null, Color.White);
                        }

                        // Set ourselves up to display the next machine.
                        line_index++;
                        y_pos = mStoreManager.TEXT_POSITION_Y + (line_index * mStoreManager.TEXT_LINE_CARRIAGE);
                        sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * y_pos));
                    }
                }
            }

            // num_displayed counts rows actually drawn; zero means every entry was hidden or the
            // list was null.
            if (num_displayed == 0)
            {
                // There were no games to display for this manufacturer.
                display_msg = "(No machines available)";
                sprite_pos.X = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * TEXT_POSITION_FOR_GAMES_X));
                y_pos = mStoreManager.TEXT_POSITION_Y + (line_index * mStoreManager.TEXT_LINE_CARRIAGE);
                sprite_pos.Y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * y_pos));

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, display_msg, sprite_pos, Color.White);
            }

            // Only drawn at the games level with a machine highlighted. The "Loading..." text is
            // handled inside.
            if (mCurrentMachineSelected != null)
            {
                if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES)
                {
                    DrawSelectedMachienesFlyer(sprite_batch);
                }
            }

        }

        /// <summary>
        /// Draws the background first, then either "Loading..." while a load is pending, or the
        /// flyer image followed by the machine details. Pop machines and jukeboxes get the short
        /// service-item panel. Each detail string is right-aligned at 0.87 of the background width
        /// and moved by the salesman offset when he is offering to sell. The salesman path also
        /// calls this.
        /// </summary>
        private void DrawSelectedMachienesFlyer(SpriteBatch sprite_batch)
        {
            int background_x_pos = 0;
            int background_y_pos = 0;
            int background_width = 0;
            int background_height = 0;

            // The background's position and size come back by reference and anchor everything
            // drawn afterwards.
            DrawFlyerBackground(sprite_batch, ref background_x_pos, ref background_y_pos, ref background_height, ref background_width);

            // While a load is pending, the previous flyer is not drawn, so the old machine's image
            // never shows under the new selection.
            if (mLoadFlyerNextFrame)
            {
                int loading_x_pos = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * FLYER_LOADING_POSITION_X));
                int loading_y_pos = (int)(0 + (this.ArcadecraftGame.gScreenSize_Height * FLYER_LOADING_POSITION_Y));
                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, this.ArcadecraftGame.mcFont_17, "Loading...", new Vector2(loading_x_pos, loading_y_pos), Color.White);
                return;
            }

            if ((mSelectedMachinesFlyer == null) || (mCurrentMachineSelected == null))
            {
                // If we have no flyer to display, there's nothing further to display.
                return;
            }



            // The flyer is drawn at the background's top-left, at its own scaled size.
            int image_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSelectedMachinesFlyer.Height);
            int image_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSelectedMachinesFlyer.Width);

            // Draw the flyer image
            if (!mSelectedMachinesFlyer.IsDisposed)
            {
                sprite_batch.Draw(mSelectedMachinesFlyer, new Rectangle(background_x_pos, background_y_pos, image_width, image_height), null, Color.White);
            }

            if ((mCurrentMachineSelected.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE) ||
                (mCurrentMachineSelected.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX))
            {
                DisplayInfoForServiceItems(sprite_batch, background_x_pos, background_width, background_height);
            }
            else
            {

                SpriteFont sprite_font = this.ArcadecraftGame.mcFont_17;
                if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
                {
                    sprite_font = this.ArcadecraftGame.mcFont_22;
                }

                // Draw the player type
                bool is_game_2_player = false;
                // Only cocktail and simultaneous stand-up cabinets are shown as two-player; every
                // other type reads "1 PLAYER".
                if ((mCurrentMachineSelected.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL) ||
                    (mCurrentMachineSelected.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS))
                {
                    is_game_2_player = true;
                }

                string player_type = "1 PLAYER";
                if (is_game_2_player)
                {
                    player_type = "2 PLAYERS";
                }

                int player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                int player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_NUM_PLAYERS_Y));
                Vector2 player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                Vector2 str_measurement = sprite_font.MeasureString(player_type);
                // Moving X left by the text width right-aligns each detail line at
                // FLYER_INFO_NUM_PLAYERS_X. Every detail line below reuses that X and only changes
                // its Y fraction.
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, player_type, player_type_position, Color.White);

                // Draw the display type
                string display_type = "INVALID";
                // The loop only accepts enum values 0..3 as indices into DisplayType_Str; any
                // other value keeps the initial text. The genre (0..11) and control (0..6) lookups
                // below work the same way.
                for (int i = 0; i < 4; i++)
                {
                    if ((int)mCurrentMachineSelected.mDisplayType == i)
                    {
                        display_type = ArcadeMachineDefinition.DisplayType_Str[i];
                        break;
                    }
                }

                player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_DISPLAY_TYPE_Y));
                player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                str_measurement = sprite_font.MeasureString(display_type);
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, display_type, player_type_position, Color.White);

                // Draw the genre
                string genre_str = "SHOOTER";
                for (int i = 0; i < 12; i++)
                {
                    if ((int)mCurrentMachineSelected.mGenre == i)
                    {
                        genre_str = ArcadeMachineDefinition.Genres_Str[i];
                        break;
                    }
                }

                player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_GENRE_Y));
                player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                str_measurement = sprite_font.MeasureString(genre_str);
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, genre_str, player_type_position, Color.White);

                // Draw the ControlType
                string control_type = "INALID";
                for (int i = 0; i < 7; i++)
                {
                    if ((int)mCurrentMachineSelected.mControlType == i)
                    {
                        control_type = ArcadeMachineDefinition.ControlType_Str[i];
                        break;
                    }
                }

                player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_CONTROL_TYPE_Y));
                player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                str_measurement = sprite_font.MeasureString(control_type);
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, control_type, player_type_position, Color.White);

                // Draw the release date
                string release_date = mCurrentMachineSelected.mReleaseYear.ToString(CultureInfo.CurrentCulture);
                this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref release_date);
                // Months are 1-based: month 3 of 1984 reads mSIM_Months[2] + "/1984". A month of 0
                // would index -1 and throw.
                release_date = SimEngine.mSIM_Months[mCurrentMachineSelected.mReleaseMonth_Jostled - 1] + "/" + release_date;

                player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_RELEASE_DATE_Y));
                player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                str_measurement = sprite_font.MeasureString(release_date);
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, release_date, player_type_position, Color.White);

                // Draw the space required.
                string space_required = "";
                // Cocktail and sit-down-with-chair cabinets show a fixed range. All others show
                // mGridSpaces, pluralised above 1: 1 gives "1 Space", 2 gives "2 Spaces".
                if (mCurrentMachineSelected.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
                {
                    space_required = "1-3 Spaces";
                }
                else if (mCurrentMachineSelected.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
                {
                    space_required = "1-2 Spaces";
                }
                else
                {
                    int num_spaces = mCurrentMachineSelected.mGridSpaces;
                    space_required = mCurrentMachineSelected.mGridSpaces + " Space";
                    if (num_spaces > 1)
                    {
                        space_required = space_required + "s";
                    }
                }

                player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_SPACE_REQUIRED_Y));
                player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                str_measurement = sprite_font.MeasureString(space_required);
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, space_required, player_type_position, Color.White);

                // Draw the monthly power fee
                string power_fee = "Power: $" + mCurrentMachineSelected.mMonthlyPowerFee.ToString("0,0.00", CultureInfo.CurrentCulture);
                this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref power_fee);

                player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
                player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_POWER_FEE_Y));
                player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                str_measurement = sprite_font.MeasureString(power_fee);
                player_type_position.X -= str_measurement.X;
                player_type_position.Y = player_type_position_y;
                if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                {
                    player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                    player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, power_fee, player_type_position, Color.White);

                // If there is any additional information included, draw it as well.
                try
                {
                    string additional_info = mCurrentMachineSelected.mFlyerInformation;

                    player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));

                    // Hardware machines can have multiple lines of \n within their additional text strins. Here we break these lines up into
                    //  multiple lines so we can measure each line and center them properly.
                    string[] tokens = additional_info.Split('\n');
                    for (int i = 0; i < tokens.GetLength(0); i++)
                    {
                        player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * (FLYER_INFO_ADDITIONAL_TEXT_POSITION_Y + (FLYER_INFO_ADDITIONAL_TEXT_LINE_INCREMENTS * i))));
                        player_type_position = new Vector2(player_type_position_x, player_type_position_y);
                        str_measurement = sprite_font.MeasureString(tokens[i]);
                        player_type_position.X -= str_measurement.X;
                        player_type_position.Y = player_type_position_y;
                        if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                        {
                            player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                            player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
                        }

                        this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, tokens[i], player_type_position, Color.White);
                    }
                }
                catch 
                {
                }
            }
        }

        /// <summary>
        /// Short flyer for pop machines and jukeboxes: a "SERVICE ITEM" label on the genre row, the
        /// required spaces, and the power fee. Each line uses the same right-aligned column as the
        /// full flyer.
        /// </summary>
        private void DisplayInfoForServiceItems(SpriteBatch sprite_batch, int background_x_pos, int background_width, int background_height)
        {
            SpriteFont sprite_font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                sprite_font = this.ArcadecraftGame.mcFont_22;
            }

            // Draw the display type
            string display_type = "SERVICE ITEM";

            int player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
            int player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_GENRE_Y));
            Vector2 player_type_position = new Vector2(player_type_position_x, player_type_position_y);
            Vector2 str_measurement = sprite_font.MeasureString(display_type);
            player_type_position.X -= str_measurement.X;
            player_type_position.Y = player_type_position_y;

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, display_type, player_type_position, Color.White);

            string space_required = "";
            // Same singular/plural rule as for regular machines, with no special cabinet cases.
            int num_spaces = mCurrentMachineSelected.mGridSpaces;
            space_required = mCurrentMachineSelected.mGridSpaces + " Space";
            if (num_spaces > 1)
            {
                space_required = space_required + "s";
            }

            player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
            player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_SPACE_REQUIRED_Y));
            player_type_position = new Vector2(player_type_position_x, player_type_position_y);
            str_measurement = sprite_font.MeasureString(space_required);
            player_type_position.X -= str_measurement.X;
            player_type_position.Y = player_type_position_y;

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, space_required, player_type_position, Color.White);

            // Draw the monthly power fee
            string power_fee = "Power: $" + mCurrentMachineSelected.mMonthlyPowerFee.ToString("0,0.00", CultureInfo.CurrentCulture);
            this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref power_fee);

            player_type_position_x = (int)(background_x_pos + (mStoreManager.mStoreMenuPanel_PosX + (background_width * FLYER_INFO_NUM_PLAYERS_X)));
            player_type_position_y = (int)(mStoreManager.mStoreMenuPanel_PosY + (background_height * FLYER_INFO_POWER_FEE_Y));
            player_type_position = new Vector2(player_type_position_x, player_type_position_y);
            str_measurement = sprite_font.MeasureString(power_fee);
            player_type_position.X -= str_measurement.X;
            player_type_position.Y = player_type_position_y;
            if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
            {
                player_type_position.X += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                player_type_position.Y += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
            }

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, power_fee, player_type_position, Color.White);
        }

        /// <summary>
        /// Draws the flyer background and returns its pixel rectangle through the ref parameters;
        /// note the order is height before width. Its position moves by the salesman offset while
        /// he is offering to sell, so everything placed from these values moves with it.
        /// </summary>
        public void DrawFlyerBackground(SpriteBatch sprite_batch, ref int background_x_pos, ref int background_y_pos, ref int background_height, ref int background_width)
        {
            float fade_factor = 255;

            // fade_factor of 255 gives an opaque white tint, so the texture is drawn with its own
            // colours.
            Color color = new Color(255, 255, 255, (int)((byte)fade_factor));

            // Flyer background
            background_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mMachinesFlyerBackground.Height);
            background_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mMachinesFlyerBackground.Width);

            background_x_pos = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * FLYER_TEXTURE_POSITION_X));
            background_y_pos = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * FLYER_TEXTURE_POSITION_Y));
            if (this.ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
            {
                background_x_pos += (int)(this.ArcadecraftGame.gScreenSize_Width * FLYER_OFFSET_FOR_SALESMAN_X);
                background_y_pos += (int)(this.ArcadecraftGame.gScreenSize_Height * FLYER_OFFSET_FOR_SALESMAN_Y);
            }

            sprite_batch.Draw(mMachinesFlyerBackground, new Rectangle(background_x_pos, background_y_pos, background_width, background_height), null, color);

        }

        /// <summary>
        /// Reads store input once per frame. It first returns early while the editor is attached or
        /// any dialog, pause menu, summary or debug view is up. Back or a close-box click is
        /// handled next; then at most one of down, up or select/buy runs. Down and up wrap around
        /// at the ends of the list.
        /// </summary>
        private void ProcessInput(GameTime game_time)
        {
            // Disable the ability for the user to buy machines until editor has completely exited
            if (this.ArcadecraftGame.mSceneInterface.Editor != null &&
                this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
                return;
            }

            // Is there any dialog window active at the moment? Is there any other state or screen that we might be in right now
            //  where the user is not allowed to use the menu or it has become irrelevant.
            //  if so, don't let the user fool with the menu until they've completed their action.
            if (this.ArcadecraftGame.IsPauseMenuEnabled() ||
                this.ArcadecraftGame.IsConfirmationDialogEnabled() ||
                this.ArcadecraftGame.IsMessageDialogEnabled() ||
                this.ArcadecraftGame.IsDebugMenuActive() ||
                this.ArcadecraftGame.IsSummaryScreenEnabled() ||
                this.ArcadecraftGame.IsArcadeRoomInfoEnabled() ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                this.ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return;
            }

            // Are we backing out of the menu?
            bool went_back = ((this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey)) ||
                              (this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton)) ||
                              (this.ArcadecraftGame.ButtonWasJustPressed(Buttons.Start)));
            // Requiring the initial mouse click means a held button on the close box is acted on
            // once, not on every frame.
            if (went_back ||                                             // Or we pressed the close box widget.
                ((this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET) && 
                    this.ArcadecraftGame.IsInitialMouseClick()))                       
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

                if (went_back)
                {
                    this.ArcadecraftGame.HideCursorDuringInput();
                }

                // Backing out of the top level closes the store through Toggle and then toggles
                // the pause menu, and no other input is processed this frame.
                if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS)
                {
                    this.ArcadecraftGame.ClearLastWidgetClicked();
                    Toggle();
                    if (went_back)
                    {
                        this.ArcadecraftGame.HideCursorDuringInput();
                    }
                    this.ArcadecraftGame.TogglePauseMenu();
                    return;
                }
                else if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES)
                {
                    // Backing out of the games level returns to the manufacturer list and resizes
                    // the widgets for it. The manufacturer cursor is kept.
                    mStoreMenuState = Actions.STOREMENU_DISPLAY_MANUFACTURERS;
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MANUFACTURERS_MENU);
                    this.ArcadecraftGame.ClearLastWidgetClicked();
                }
                else
                {
                    // yeah we don't know what that state means.
                }
            }

            if (!this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_DOWN())
            {
                // Scroll Down
                // Play audio cue for menu navigation.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                // If we're in the manufacturers list, move the cursor down.
                if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS)
                {
                    // Down wraps: with 5 manufacturers, row 4 goes to row 0.
                    if (mCurrentManufacturerLineSelected < (mManufacturers.Count - 1))
                    {
                        mCurrentManufacturerLineSelected++;
                    }
                    else
                    {
                        mCurrentManufacturerLineSelected = 0;
                    }
                }
                // If we're viewing the games within a manufacturer, scroll down within the manufacturers games. 
                else if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES)
                {
                    if (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions != null)
                    {
                        // Uses the cached count from entering the level. With 0 displayable
                        // machines the test 0 < -1 fails, so the cursor stays at 0.
                        if (mCurrentManufacturersGameLineSelected < (mNumDisplayedMachinesInCurrentManufacturer - 1))
                        {
                            mCurrentManufacturersGameLineSelected++;
                        }
                        else
                        {
                            mCurrentManufacturersGameLineSelected = 0;
                        }

                        // A move that lands on a different machine schedules its flyer for the
                        // next Update instead of loading it now.
                        if (GetCurrentMachineSelected() != mCurrentMachineSelected)
                        {
                            mCurrentMachineSelected = GetCurrentMachineSelected();
                            mLoadFlyerNextFrame = true;
                        }
                    }
                }
                else
                {
                    // yeah we don't know what that state means.
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (!this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_UP())
            {
                // Scroll Up
                // Play audio cue for menu navigation.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                // If we're in the manufacturers list, move the cursor up.
                if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS)
                {
                    if (mCurrentManufacturerLineSelected > 0)
                    {
                        mCurrentManufacturerLineSelected--;
                    }
                    else
                    {
                        // Up from the first row wraps to the last one.
                        mCurrentManufacturerLineSelected = (mManufacturers.Count - 1);
                    }
                }
                // If we're viewing the games within a manufacturer, scroll up within the manufacturers games. 
                else if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES)
                {
                    if (mManufacturers[mCurrentManufacturerLineSelected].mMachineDefinitions != null)
                    {
                        if (mCurrentManufacturersGameLineSelected > 0)
                        {
                            mCurrentManufacturersGameLineSelected--;
                        }
                        else
                        {
                            // With no displayable machines, Count - 1 is -1, so the cursor is
                            // clamped back to 0.
                            mCurrentManufacturersGameLineSelected = (mNumDisplayedMachinesInCurrentManufacturer - 1);
                            if (mCurrentManufacturersGameLineSelected < 0)
                            {
                                mCurrentManufacturersGameLineSelected = 0;
                            }
                        }

                        if (GetCurrentMachineSelected() != mCurrentMachineSelected)
                        {
                            mCurrentMachineSelected = GetCurrentMachineSelected();
                            mLoadFlyerNextFrame = true;
                        }
                    }
                }
                else
                {
                    // yeah we don't know what that state means.
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mKey) ||
                    this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mButton)      ||
                    ((this.ArcadecraftGame.GetLastWidgetClicked() != -1) && this.ArcadecraftGame.IsInitialMouseClick()))
            {
                // If (they hit the select key/button) OR (they clicked on the widget and it's their initial click)
                if (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) ||
                   this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A))
                {
                    this.ArcadecraftGame.HideCursorDuringInput();
                }
                // The keyboard and controller state is flushed before acting on the selection.
                this.ArcadecraftGame.FlushKeyboardAndController();

                // If we're in the manufacturers list, then advance into the manufacturers game list.
                if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS)
                {
                    // Entering a manufacturer caches its displayable count, starts at row 0, picks
                    // that machine and schedules its flyer. The cue tells whether there is
                    // anything to buy.
                    mStoreMenuState = Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES;
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MANUFACTURERS_GAMES);

                    mNumDisplayedMachinesInCurrentManufacturer = GetNumDisplayedMachinesInCurrentManufacturer();
                    mCurrentManufacturersGameLineSelected = 0;
                    mCurrentMachineSelected = GetCurrentMachineSelected();
                    mLoadFlyerNextFrame = true;

                    // If there are actually machines to select from, play the selected cue instead of invalid cue
                    if (mNumDisplayedMachinesInCurrentManufacturer > 0)
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    }
                    else
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());
                    }
                }
                // If we're viewing the games within a manufacturer, BUY!
                else if (mStoreMenuState == Actions.STOREMENU_DISPLAY_MANUFACTURERS_GAMES)
                {
                    // Play the audio cue when they are able to buy the unit.
                    // This is somewhat redundant but prevent the audio effect from going off intially when the menu comes up.
                    if (mCurrentMachineSelected != null)
                    {
                        // Play audio cue for menu navigation.
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                        // End of redundancy

                        if (mCurrentMachineSelected != null)
                        {
                            // Check and see if the user has enough money to buy this unit.
                            int height = -1;
                            int width = -1;
                            float rotation = 0;
                            float cost_of_machine_rounded = 0;
                            // Fills height, width, rotation and the rounded cost on success. A
                            // false return has already shown the reason, so nothing else happens
                            // this frame.
                            bool ret = DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(game_time, mCurrentMachineSelected, mCurrentMachineSelected.mCurrentPurchasePrice, ref height, ref width, ref rotation, ref cost_of_machine_rounded);
                            if (ret == false)
                            {
                                // User did not have enough money or space to buy this machine
                                return;
                            }

                            if (mCurrentMachineSelected != null)
                            {
                                // Find the unfiltered list index for the game we want to unlock.
                                int game_index = GetMachineInStoreIndex(mCurrentMachineSelected.mFakeGameTitle);
                                this.ArcadecraftGame.ConfirmMachineToBuy(mCurrentMachineSelected, game_index, height, width, rotation, cost_of_machine_rounded);
                            }
                        }
                    }
                    else
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());
                    }
                }
                else
                {
                    // yeah we don't know what that state means.
                }
            }
        }

        /// <summary>
        /// Checks money first, then storage-room space. A false return has already shown a message
        /// dialog (money failure also plays a cue). The cost is the current purchase price looked
        /// up by title. Example: with 900 in hand and a cost of 1000, it fails before any space
        /// search.
        /// </summary>
        public bool DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(GameTime game_time,
                                                                    ArcadeMachineDefinition machine_definition, 
                                                                    float purchase_price,
                                                                    ref int height,
                                                                    ref int width, 
                                                                    ref float rotation,
                                                                    ref float cost_of_machine_rounded)
        {
            // Check and see if the user has enough money to buy this unit.
            int game_index = this.ArcadecraftGame.GetArcadeMachineStoreIndex_FromGameTitle(machine_definition.mFakeGameTitle);
            cost_of_machine_rounded = this.ArcadecraftGame.GetCurrentPurchasePrice(game_index);

            if (this.ArcadecraftGame.GetCurrentCurrency() < cost_of_machine_rounded)
            {
                // You don't have enough money to buy this machine.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());
                this.ArcadecraftGame.EnableMessageDialog("You don't have enough money\nto buy this machine.", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);

                return false;
            }

            // Handle the case where we get the My Machine message and we are editting an item in the storage room
            //  when we get the message, drop it before we search for the space for it.
            this.ArcadecraftGame.DropMachineIfWereEditingItInTheStorageRoom(game_time);

            // Check and see if the user has enough space to buy this unit.
            int spaces_required = machine_definition.mGridSpaces;
            height = -1;
            width = -1;
            rotation = 0;
            // The machine being edited in the storage room has just been dropped, so its spot is
            // counted. On success height, width and rotation describe where the new machine fits;
            // they start from -1, -1 and 0.
            bool bDoesTheMachineFit = this.ArcadecraftGame.GetPositionAndRotationIfMachineCanFitInStorageRoom(ref height, ref width, ref rotation, spaces_required);
            if (!bDoesTheMachineFit)
            {
                // The user does not have enough space to add this machine
                this.ArcadecraftGame.EnableMessageDialog("You don't have enough space in your\nstorage room to hold this machine.\nMake some room and try again.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Linear scan of the full store catalogue by exact title, returning the first match or -1.
        /// The result is an index into the catalogue, not into a manufacturer's filtered list.
        /// </summary>
        private int GetMachineInStoreIndex(string machine_name)
        {
            for (int i = 0; i < this.ArcadecraftGame.GetNumArcadeMachinesAvailableInStore(); i++)
            {
                if (this.ArcadecraftGame.GetArcadeMachine_FromStoreIndex(i).mFakeGameTitle == machine_name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns "LOCKED" for a manufacturer with nothing displayable, matching the lock icon in
        /// the list.
        /// </summary>
        public string GetCurrentManufacturerSelected()
        {
            if (!mManufacturers[mCurrentManufacturerLineSelected].mDoesHaveMachinesForSale)
            {
                return "LOCKED";
            }
            return mManufacturers[mCurrentManufacturerLineSelected].mManufacturerName;
        }

        /// <summary>
        /// Marks newly available machines first, then returns true for the first manufacturer in
        /// list order that has a NEW machine, with its name in the ref string. The string is reset
        /// before each check, so it ends as "" when none is found, and stays untouched if the list
        /// is empty.
        /// </summary>
        public bool AreThereNewMachinesInTheStore(ref string manufacturer_name_with_new_game)
        {
            // Mark all the machines that are NEW at this point in the game.
            MarkAllNewMachinesInStore();

            for (int i = 0; i < mManufacturers.Count; i++)
            {
                manufacturer_name_with_new_game = "";
                if (AreThereNewMachinesInThisManufacturersList(i, ref manufacturer_name_with_new_game))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only turns hidden machines that are now valid to buy into NEW. Normal, NEW and SOLD
        /// machines are left as they are, and a machine that has become invalid keeps its mark;
        /// only PopulateManufacturersList hides machines.
        /// </summary>
        private void MarkAllNewMachinesInStore()
        {
            for (int i = 0; i < mManufacturers.Count; i++)
            {
                if (mManufacturers[i].mMachineDefinitions != null)
                {
                    for (int j = 0; j < mManufacturers[i].mMachineDefinitions.Count; j++)
                    {
                        ArcadeMachineDefinition machine_definition = mManufacturers[i].mMachineDefinitions[j];
                        if (machine_definition != null)
                        {
                            if (IsMachineValidToBuy(machine_definition))
                            {
                                // Is this the first time we're viewing this machine
                                // Check off and mark this machine as NEW.
                                if (machine_definition.GetMachineIndicator() == ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY)
                                {
                                    machine_definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Normally the New Indicator is cleared once they've viewed it in the store. But if we want to quickly clear the indicator when they hit the store
        //   browser, call this method.
        public void UnmarkAllNewMachinesInStore()
        {
            for (int i = 0; i < mManufacturers.Count; i++)
            {
                if (mManufacturers[i].mMachineDefinitions != null)
                {
                    for (int j = 0; j < mManufacturers[i].mMachineDefinitions.Count; j++)
                    {
                        ArcadeMachineDefinition machine_definition = mManufacturers[i].mMachineDefinitions[j];
                        if (machine_definition != null)
                        {
                            if (machine_definition.GetMachineIndicator() == ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW)
                            {
                                machine_definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_NORMALLY);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Returns true at the first NEW machine and writes the manufacturer's name into the ref
        /// string. When nothing is found, the string is left as it was.
        /// </summary>
        private bool AreThereNewMachinesInThisManufacturersList(int current_manufacturer_in_list, ref string manufacturer_name_with_new_game)
        {
            if (mManufacturers[current_manufacturer_in_list].mMachineDefinitions == null)
            {
                return false;
            }

            for (int i = 0; i < mManufacturers[current_manufacturer_in_list].mMachineDefinitions.Count; i++)
            {
                ArcadeMachineDefinition machine_definition = mManufacturers[current_manufacturer_in_list].mMachineDefinitions[i];
                if (machine_definition != null)
                {
                    if (mManufacturers[current_manufacturer_in_list].mMachineDefinitions[i].GetMachineIndicator() == ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW)
                    {
                        manufacturer_name_with_new_game = mManufacturers[current_manufacturer_in_list].mManufacturerName;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool DoesTheCurrentManufacturerHaveAnyAvailableMachines()
        {
            return (AreThereANYMachinesInThisManufacturersList(mCurrentManufacturerLineSelected));
        }

        /// <summary>
        /// True when at least one non-null machine is not hidden. Enable stores this result in
        /// mDoesHaveMachinesForSale.
        /// </summary>
        private bool AreThereANYMachinesInThisManufacturersList(int current_manufacturer_in_list)
        {
            if (mManufacturers[current_manufacturer_in_list].mMachineDefinitions == null)
            {
                return false;
            }

            for (int i = 0; i < mManufacturers[current_manufacturer_in_list].mMachineDefinitions.Count; i++)
            {
                ArcadeMachineDefinition machine_definition = mManufacturers[current_manufacturer_in_list].mMachineDefinitions[i];
                if (machine_definition != null)
                {
                    if (mManufacturers[current_manufacturer_in_list].mMachineDefinitions[i].GetMachineIndicator() != ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Loads a flyer for the salesman outside the browser. It creates the flyer manager,
        /// selects the given machine and loads immediately, without the one-frame delay. It shares
        /// the cache key, so repeated calls for the same machine do not reload.
        /// </summary>
        public void Salesman_LoadMachineFlyer(ArcadeMachineDefinition machine_definition)
        {
            LoadContentManager_FLYERS();

            mCurrentMachineSelected = machine_definition;
            // Resets the manufacturer row to 0, so a later store session starts from the first
            // manufacturer.
            mCurrentManufacturerLineSelected = 0;
            LoadSelectedMachinesFlyer();
        }

        public void Salesman_UnloadMachineFlyer()
        {
            // Unloads every flyer and clears the cache key, so the next browser or salesman
            // request loads fresh.
            UnLoadContentManager_FLYERS();
        }

        public void Salesman_DrawMachineFlyer(SpriteBatch sprite_batch)
        {
            // Uses the same layout as the browser; the salesman offset is applied inside while he
            // is offering to sell.
            DrawSelectedMachienesFlyer(sprite_batch);
        }

        /// <summary>
        /// Saves when writer is non-null, otherwise loads from reader. The block is the string
        /// "STORE_MENU" (length-prefixed by BinaryWriter), then two Int32s per non-null machine in
        /// list order: indicator, then jostled release month. Two machines give the string plus 16
        /// bytes. Loading walks the same order, so the list must be built the same way before it is
        /// read. Any exception returns false.
        /// </summary>
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            bool bSaveGame_Or_LoadGame_Success = false;
            string block_of_data_signifier_str = "STORE_MENU";
            try
            {
                if (writer != null)
                {
                    // SAVE GAME: Assuming we have a valid writer, then we want to write the equivalent read in the same order.
                    writer.Write(block_of_data_signifier_str);
                    for (int i = 0; i < mManufacturers.Count; i++)
                    {
                        if (mManufacturers[i].mMachineDefinitions != null)
                        {
                            for (int j = 0; j < mManufacturers[i].mMachineDefinitions.Count; j++)
                            {
                                ArcadeMachineDefinition machine_definition = mManufacturers[i].mMachineDefinitions[j];
                                if (machine_definition != null)
                                {
                                    // Stored as int so the indicator survives as a plain number;
                                    // the read side casts it back to the enum.
                                    writer.Write((int)machine_definition.GetMachineIndicator());
                                    writer.Write(machine_definition.mReleaseMonth_Jostled);
                                }
                            }
                        }
                    }
                    bSaveGame_Or_LoadGame_Success = true;
                }
                else
                {
                    // LOAD GAME:
                    string signifier_str = reader.ReadString();
                    // A different block name reads nothing more and returns false; the indicators
                    // keep their current values.
                    if (signifier_str == block_of_data_signifier_str)
                    {
                        for (int i = 0; i < mManufacturers.Count; i++)
                        {
                            if (mManufacturers[i].mMachineDefinitions != null)
                            {
                                for (int j = 0; j < mManufacturers[i].mMachineDefinitions.Count; j++)
                                {
                                    // Machines that count as new for this save version were not in
                                    // older saves, so no bytes are read for them and they keep
                                    // their current values.
                                    if (this.ArcadecraftGame.IsNewGameDuringUpgrade(version_number, mManufacturers[i].mMachineDefinitions[j].mFakeGameTitle))
                                    {
                                        continue;
                                    }

                                    ArcadeMachineDefinition machine_definition = mManufacturers[i].mMachineDefinitions[j];
                                    if (machine_definition != null)
                                    {
                                        machine_definition.SetMachineIndicator((ArcadeMachineDefinition.eMachineIndicatorTypes)reader.ReadInt32());
                                        machine_definition.mReleaseMonth_Jostled = reader.ReadInt32();
                                    }
                                }
                            }
                        }
                        bSaveGame_Or_LoadGame_Success = true;
                    }
                }
            }
            catch
            {
                bSaveGame_Or_LoadGame_Success = false;
            }
            return bSaveGame_Or_LoadGame_Success;
        }
    }
}
