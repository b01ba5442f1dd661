/*
 * Builds the game's list of usable screen modes, picks the four-part skybox cycle from game time,
 * and defines the data records for simulation events. VideoModeManager walks the default adapter's
 * display modes and keeps those between 1280x720 and 1920x1200 that pass its 16:9 test. It then
 * chooses a current index, falling back in steps, and writes registry settings when none exist.
 * SkyboxManager turns the game week and sim time into one of four skybox models, loads it into its
 * own ContentManager, and draws it with the camera translation removed. Both managers need
 * Initialize to store the ArcadecraftGame reference before any other call. SimEvents holds event
 * structs whose precondition lists are padded to a fixed count.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace Arcadecraft {
    /// <summary>
    /// Holds the accepted modes in a fixed array, with mNumVideoResolutionsSupported as the count
    /// of filled slots; every index handed out or accepted is checked against that count.
    /// </summary>
    public class VideoModeManager {
        /// <summary>
        /// The capacity check comes before filtering, so once 64 modes are stored every later mode
        /// is skipped, though the desktop-match check still runs for it.
        /// </summary>
        private const int MAX_VIDEO_MODES_SUPPORTED = 64;

        private int mNumVideoResolutionsSupported = 0;
        /// <summary>
        /// Stays -1 until Init finishes choosing a mode; it is public, so outside code can read or
        /// overwrite it without the range check in VideoResolutionChanged.
        /// </summary>
        public int  mCurrentVideoModeIdx = -1;
        /// <summary>
        /// Set to the stored count at the moment the desktop mode is seen, which is the index that
        /// mode gets if it passes the filter; if it is filtered out, the value points at the next
        /// mode stored.
        /// </summary>
        private int mInitialVideoModeIdxAtBoot = -1;
        DisplayMode[] mVideoModesSupported = new DisplayMode[MAX_VIDEO_MODES_SUPPORTED];

        ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame     ArcadecraftGame          { get { return arcadecraft_game; }     set { arcadecraft_game = value; } }


        public VideoModeManager() {
        }

        public bool Initialize(ArcadecraftGame _arcadecraft_game) {
            ArcadecraftGame = _arcadecraft_game;

            return Init();
        }
        
        /// <summary>
        /// Resets all three indices first, so calling Init again rebuilds the list from scratch. It
        /// returns false only when no adapter mode passes the filter, and the caller must then
        /// treat the manager as unusable.
        /// </summary>
        public bool Init() {
            mNumVideoResolutionsSupported = 0;
            mCurrentVideoModeIdx          = -1;
            mInitialVideoModeIdxAtBoot    = -1;
            
            DisplayMode displayMode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
            // Defaults to 0 and changes only when no registry video key exists and a stored mode
            // matches gScreenSize. Since mCurrentVideoModeIdx is still -1 during the loop, each
            // later mode with that size overwrites it, so the last match wins.
            int resolutionIdx_idealForCurrentMonitor = 0;
            foreach (DisplayMode elem in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes) {
                // Compares against the desktop mode before filtering, using the count as it stands
                // at this point, not the slot the mode ends up in.
                if (elem.AspectRatio == displayMode.AspectRatio &&
                    elem.Format      == displayMode.Format      &&
                    elem.Height      == displayMode.Height      &&
                    elem.Width       == displayMode.Width) {
                    mInitialVideoModeIdxAtBoot = mNumVideoResolutionsSupported;

                    ArcadecraftGame.REGISTRY_DEBUG_SetSetting("mInitialVideoModeIdxAtBoot = " + mInitialVideoModeIdxAtBoot);
                }

                // Stored modes are compacted, so list indices do not line up with the adapter's
                // enumeration order.
                if (mNumVideoResolutionsSupported < MAX_VIDEO_MODES_SUPPORTED) {
                    if (IsVideoModeFilteredOut(elem)) {

                    } else {
                        mVideoModesSupported[mNumVideoResolutionsSupported] = elem;

                        // if we don't have a settings  file
                        // the we should figure out the highest supportedVideoMode we can run at
                        // this will presumably be at the bottom of our list
                        if ((-1 == mCurrentVideoModeIdx) &&
                            (elem.Width  == ArcadecraftGame.gScreenSize_Width) &&
                            (elem.Height == ArcadecraftGame.gScreenSize_Height))                              {

                            if (!ArcadecraftGame.REGISTRY_DoesVideoKeyExist()) {
                                resolutionIdx_idealForCurrentMonitor = mNumVideoResolutionsSupported;
                            }

                        }
                                            
                        ++mNumVideoResolutionsSupported;
                    }
                }
            }

            if (0 == mNumVideoResolutionsSupported) {
                // The quoted minimum matches the lower bound in IsVideoModeFilteredOut; if that
                // bound changes, this text must change with it.
                MessageBox.Show("Couldn't find any supported video modes.\n\nArcadecraft requires a resolution of at least " + 1280 + " x " + 720 + ".",
                                "Arcadecraft",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                
                return false;
            }

            // Picks a mode in this order: first 16:9, then first 16:10, then the monitor-matching
            // index, then 0. With the current filter every stored mode is already 16:9, so the
            // first search returns 0 whenever the list is non-empty.
            mCurrentVideoModeIdx = FindFirstAcceptableVideoResolution();
            if (-1 == mCurrentVideoModeIdx) {
                // if our initial resolution is better than any found accepable list then use it
                mCurrentVideoModeIdx = resolutionIdx_idealForCurrentMonitor;
            }
            if (-1 == mCurrentVideoModeIdx) {
                // still lost, then use hard-coded lowest resolution w guaranteed support
                mCurrentVideoModeIdx = 0;
            }

            // Runs only after mCurrentVideoModeIdx is final, so the registry write sees the chosen
            // mode, and it never overwrites an existing key.
            if (!ArcadecraftGame.REGISTRY_DoesVideoKeyExist()) {
                ArcadecraftGame.REGISTRY_SetVideoModeSettings();
            }

            return true;
        }

        /// <summary>
        /// Scans in stored order and returns the first hit, so the result depends on the adapter's
        /// ordering; it returns -1 when nothing qualifies, including when the list is empty.
        /// </summary>
        private int FindFirstAcceptableVideoResolution() {
            int idxSearch = 0;       

            // first look for a 16x9
            for(idxSearch = 0; idxSearch < mNumVideoResolutionsSupported; ++idxSearch) {
                DisplayMode video_mode = GetVideoResolutionAtIdx(idxSearch);

                if (IsMode16x9(video_mode)) {
                    return idxSearch;
                }
            }

            // else look for a 16x10
            for(idxSearch = 0; idxSearch < mNumVideoResolutionsSupported; ++idxSearch) {
                DisplayMode video_mode = GetVideoResolutionAtIdx(idxSearch);
                
                if (IsMode16x10(video_mode)) {
                    return idxSearch;
                }
            }
            
            return -1; // didn't find anything acceptable
        }

        private bool IsMode16x9(DisplayMode video_mode) {
            // Uses integer division, so the width is truncated first: 1280/16*9 = 80*9 = 720
            // matches 1280x720, while 1366x768 gives 85*9 = 765 and fails.
            if (video_mode.Width/16*9 == video_mode.Height) {
                return true;
            }

            return false;
        }

        private bool IsMode16x10(DisplayMode video_mode) {
            // Same truncating test with 10: 1920/16*10 = 120*10 = 1200, so 1920x1200 counts as
            // 16:10.
            if (video_mode.Width/16*10 == video_mode.Height) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false before any mode is chosen (index -1) rather than falling back to slot 0 as
        /// GetVideoResolutionAtIdx would.
        /// </summary>
        public bool IsCurrentMode16x9() {
            int current_idx = GetCurrentVideoResolutionIdx();
            
            if (current_idx < 0) {
                return false;
            }

            DisplayMode video_mode = GetVideoResolutionAtIdx(current_idx);

            return IsMode16x9(video_mode);
        }

        /// <summary>
        /// Returns true to reject a mode. 1600x900 passes. 1920x1200 is within the size limits but
        /// fails the 16:9 test (120*9 = 1080 is not 1200), so the 1200 height bound never admits a
        /// 16:10 mode.
        /// </summary>
        private bool IsVideoModeFilteredOut(DisplayMode video_mode) {
            if (video_mode.Width < 1280 || video_mode.Height < 720)
            {
                return true;
            }

            if (video_mode.Width > 1920 || video_mode.Height > 1200)
            {
                return true;
            }

            if (!IsMode16x9(video_mode)) {
                return true;
            }        

            return false;
        }

        /// <summary>
        /// Recomputes the first acceptable index on each call; it does not return
        /// mInitialVideoModeIdxAtBoot.
        /// </summary>
        public int GetInitialVideoModeIdxAtBoot() {
            return FindFirstAcceptableVideoResolution();
        }
        
        public int GetNumVideoResolutionsSupported() {
            return mNumVideoResolutionsSupported;
        }

        public int GetCurrentVideoResolutionIdx() {
            return mCurrentVideoModeIdx;
        }

        /// <summary>
        /// An out-of-range index silently yields slot 0 instead of throwing, so callers cannot tell
        /// a bad index from a real request for the first mode.
        /// </summary>
        public DisplayMode GetVideoResolutionAtIdx(int idx) {
            if (idx >= 0 &&
                idx < mNumVideoResolutionsSupported) {

                return mVideoModesSupported[idx];
            } else {
                // code defensively
                return mVideoModesSupported[0];
            }
        }

        /// <summary>
        /// Indices outside the stored range are ignored, leaving the current mode unchanged; this
        /// only updates the index and does not touch the graphics device or the registry.
        /// </summary>
        public void VideoResolutionChanged(int new_resolution_idx) {
            if (new_resolution_idx >= 0 &&
                new_resolution_idx < mNumVideoResolutionsSupported) {
                    
                mCurrentVideoModeIdx = new_resolution_idx;
            }
        }

    }
    
    
    /// <summary>
    /// Owns a separate ContentManager, so the skybox model can be unloaded and replaced without
    /// touching the game's main content.
    /// </summary>
    public class SkyboxManager {
        private const int MAX_SKYBOX_FILES = 4;
        
        /// <summary>
        /// SKYBOX_INVALID takes 0, so Count is set to MAX_SKYBOX_FILES + 1 to cover the four real
        /// entries plus the invalid one.
        /// </summary>
        enum eSkyBoxes {
            SKYBOX_INVALID,
            
            SKYBOX_01,
            SKYBOX_02,
            SKYBOX_03,
            SKYBOX_04,
            
            Count        = MAX_SKYBOX_FILES + 1
        }

        Model                            mSkyBox      = null;
        /// <summary>
        /// Set once in Initialize; RenderSky uses it as the world transform for every skybox mesh.
        /// </summary>
        Matrix                           mSkyBoxWorld = Matrix.Identity;
        public Microsoft.Xna.Framework.Content.ContentManager mContent_Skybox    = null; 

        ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame     ArcadecraftGame          { get { return arcadecraft_game; }      set { arcadecraft_game = value; } }
        
        /// <summary>
        /// Length of each skybox's time window; together with the offset below, the full
        /// four-window cycle spans 150 seconds.
        /// </summary>
        const float NUM_SECONDS_PER_SKYBOX = 37.5f;
        /// <summary>
        /// Shifts the windows so skybox 1 covers times below 18.75 s and from 131.25 s on, with 2,
        /// 3 and 4 in the 37.5 s windows between.
        /// </summary>
        const float INITIAL_SKYBOX_SECONDS_OFFSET = 18.75f;
        /// <summary>
        /// Holds the number of the loaded skybox, 1 to 4, or -1 to force a reload on the next
        /// EnableSkyboxBasedOnCurrentTime.
        /// </summary>
        int mSkyboxToUse = -1;


        public SkyboxManager() {
        }

        public void Initialize(ArcadecraftGame _arcadecraft_game) {
            ArcadecraftGame        = _arcadecraft_game;

            mContent_Skybox = null;

            // XNA multiplies row vectors, so the translation applies first, then the X rotation,
            // then the Y rotation.
            mSkyBoxWorld =
                Matrix.CreateTranslation(new Vector3(0, 0, -5.0f)) *
                Matrix.CreateRotationX(-MathHelper.PiOver2) *
                Matrix.CreateRotationY(90.0f + 45.0f);

            mSkyboxToUse = -1; // -1 == invalid
        }

        public void Reset() {
        }

        public void LoadContent() {
        }
        
        public void UnloadContent() {
            UnloadContentManager_SKYBOX();
        }
        
        /// <summary>
        /// Creates the manager only when none exists, so repeated calls reuse one manager rooted at
        /// Content_Skybox.
        /// </summary>
        public void LoadContentManager_SKYBOX() {
            if (mContent_Skybox == null) {
                mContent_Skybox = new Microsoft.Xna.Framework.Content.ContentManager(ArcadecraftGame.Services);
                mContent_Skybox.RootDirectory = "Content_Skybox";
            }
        }
        
        /// <summary>
        /// Unloading the manager releases the model it loaded, so mSkyBox is cleared as well;
        /// RenderSky then draws nothing until a new model is loaded.
        /// </summary>
        public void UnloadContentManager_SKYBOX() {
            if (mContent_Skybox != null) {
                mContent_Skybox.Unload();
                mContent_Skybox = null;
            }
            mSkyBox = null;
        }


        /// <summary>
        /// Loads only when the computed skybox differs from the current one, so calling this every
        /// frame costs one comparison until a window boundary is crossed.
        /// </summary>
        public void EnableSkyboxBasedOnCurrentTime(GameTime game_time) {
            int skyBoxToUseThisWeek = GetSkyboxToUse();
            if (skyBoxToUseThisWeek == mSkyboxToUse) {
                // mSkyBox already set, so return
                return;
            }


            // switching skyboxes
            mSkyboxToUse = skyBoxToUseThisWeek;
            mSkyBox      = null;

            UnloadContentManager_SKYBOX(); // ok to call this even if there isn't a mContent_Skybox
       
            LoadContentManager_SKYBOX();
            // Builds a single-digit suffix, e.g. 3 becomes Models/skybox_03, which works for
            // values 1 to 4.
            string skybox_filename = "Models/skybox_0" + mSkyboxToUse;
            mSkyBox = mContent_Skybox.Load<Model>(skybox_filename); // precompiled, so no extension
        }

        private int GetSkyboxToUse() {
            // Week 1 becomes 0, so the first week adds no offset. For example, week 2 at 10 s of
            // sim time gives 1*37.5 + 10 = 47.5, which falls in [18.75, 56.25) and selects skybox
            // 2.
            int current_week            = ArcadecraftGame.GetCurrentWeek() - 1; // current_week is ONE-based

            float current_seconds_into_game = (current_week * NUM_SECONDS_PER_SKYBOX) + (float)ArcadecraftGame.GetCurrentSimTime().TotalSeconds;


            if (current_seconds_into_game >= INITIAL_SKYBOX_SECONDS_OFFSET && current_seconds_into_game < (INITIAL_SKYBOX_SECONDS_OFFSET + NUM_SECONDS_PER_SKYBOX*1)) {
                return 2;
            }
            else
            if (current_seconds_into_game >= (INITIAL_SKYBOX_SECONDS_OFFSET + NUM_SECONDS_PER_SKYBOX*1) && current_seconds_into_game < (INITIAL_SKYBOX_SECONDS_OFFSET + NUM_SECONDS_PER_SKYBOX*2)) {
                return 3;
            } 
            else
            if (current_seconds_into_game >= (INITIAL_SKYBOX_SECONDS_OFFSET + NUM_SECONDS_PER_SKYBOX*2) && current_seconds_into_game < (INITIAL_SKYBOX_SECONDS_OFFSET + NUM_SECONDS_PER_SKYBOX*3)) {
                return 4;
            } 
            else 
            if (current_seconds_into_game >= (INITIAL_SKYBOX_SECONDS_OFFSET + NUM_SECONDS_PER_SKYBOX*3) ||
                current_seconds_into_game <    INITIAL_SKYBOX_SECONDS_OFFSET) {
                return 1;
            } else {
                // The branch above already covers every value below the first window and every
                // value above the last, so this else is only a fallback.
                return 1; // code defensively
            }
        }


        /// <summary>
        /// Clears color and depth and draws the sky with depth testing off, then restores the
        /// default depth state so later scene drawing tests depth again. Returns without clearing
        /// when no model is loaded.
        /// </summary>
        public void RenderSky(ISceneState scenestate , GraphicsDeviceManager graphics) {
            if (mSkyBox == null) {
                // currently in minimal init state, so leave with this set
                return;
            }

            if (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() || ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars()) {
                // running with -debugUI so bring up a plain background
                ArcadecraftGame.GraphicsDevice.Clear(Color.Blue);
                return;
            }



            if (null == mSkyBox) {
                graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer | ClearOptions.Stencil, Color.Black, 1.0f, 0);
            }
            else {
                graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

                graphics.GraphicsDevice.BlendState        = BlendState.Opaque;
                graphics.GraphicsDevice.DepthStencilState = DepthStencilState.None;
                graphics.GraphicsDevice.RasterizerState   = RasterizerState.CullCounterClockwise;
                // Slot 0 is set to anisotropic clamp and slots 1 to 7 to point clamp, replacing
                // whatever sampler states the previous draw left behind.
                graphics.GraphicsDevice.SamplerStates[0]  = SamplerState.AnisotropicClamp;
                for (int i = 1; i < 8; i++) {
                    graphics.GraphicsDevice.SamplerStates[i] = SamplerState.PointClamp;
                }

                Matrix view = scenestate.View;
                // Zeroing the translation keeps the sky centered on the camera, so it turns with
                // the view but never moves closer.
                view.Translation = Vector3.Zero;

                foreach (ModelMesh mesh in mSkyBox.Meshes) {
                    foreach (Effect effect in mesh.Effects) {
                        // Only BasicEffect parameters are set here; meshes with other effects are
                        // still drawn by mesh.Draw with their existing settings.
                        if (!(effect is BasicEffect))
                            continue;
                        BasicEffect basic_effect = (effect as BasicEffect);

                        basic_effect.LightingEnabled = false;
                        basic_effect.DiffuseColor    = new Vector3(1, 1, 1);
                        basic_effect.View            = view;
                        basic_effect.World           = mSkyBoxWorld;
                        basic_effect.Projection      = scenestate.Projection;
                    }
                    mesh.Draw();
                }

                graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            }
        }

        
        public void Game_StartNew(GameTime game_time) {
            Game_StartNewOrResume(game_time);
        }
		
        public void Game_Resume  (GameTime game_time) {
            Game_StartNewOrResume(game_time);
        }
        
        /// <summary>
        /// Setting -1 makes the next EnableSkyboxBasedOnCurrentTime reload a skybox even when the
        /// computed number is unchanged.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time) {
            mSkyboxToUse = -1; // -1 == invalid
        }


    }

	public class SimEvents {
        /// <summary>
        /// Count is 12, so MAX_EVENTS is 11, the number of event types excluding
        /// EVENT_TYPE__INVALID.
        /// </summary>
        public const int MAX_EVENTS                             = (int)eEventTypes.Count - 1; // -1 to invert 0-based counting

        public struct tEventInfo {
            /// <summary>
            /// tEventInfo is a struct, so Init must be called on the stored variable itself;
            /// calling it on a copy resets only the copy. A copy of the struct also shares the same
            /// mPreconditions list object.
            /// </summary>
            public void Init() {
                mType = eEventTypes.EVENT_TYPE__INVALID;
                mIsValid     = false;
                mIsRecurring = false;

                mEventInfo_MESSAGE                      .Init();
                mEventInfo_RENT_DUE                     .Init();
                mEventInfo_MACHINE_PAYOFF               .Init();
                mEventInfo_MACHINE_MAINTENANCE_COSTS    .Init();
                mEventInfo_ADJUST_MACHINE_PURCHASE_PRICES.Init();
                mEventInfo_EMPLOYEE_SALARY_COSTS        .Init();

                mEventInfo__LOAN_COMING_DUE_6_MONTHS.Init();
                mEventInfo__LOAN_COMING_DUE_3_MONTHS.Init();
                mEventInfo__LOAN_COMING_DUE_1_MONTH .Init();
                mEventInfo__LOAN_COMING_DUE_NOW     .Init();

                if (null == mPreconditions) {
                    // The capacity argument adds no elements, so a new list starts empty and the
                    // padding rule is up to whoever fills it.
                    mPreconditions = new List<SimPreconditions.tPreconditionInfo>(MAX_EVENT_PRECONDITIONS);
                } else {
                    // Needs at least MAX_EVENT_PRECONDITIONS entries already present; a shorter
                    // list throws ArgumentOutOfRangeException. Each element is read, reset, and
                    // written back, so the reset reaches the list even if the element type is a
                    // value type.
                    for (int idx_reset = 0; idx_reset < MAX_EVENT_PRECONDITIONS; ++idx_reset) {
                        SimPreconditions.tPreconditionInfo event_resetting = mPreconditions[idx_reset];

                        event_resetting.Init();

                        mPreconditions[idx_reset] = event_resetting;
                    }
                }
            }
            
        	public  eEventTypes         mType;
            /// <summary>
            /// Checked to tell whether an event slot is in use, rather than relying on mType alone.
            /// </summary>
            public  bool                mIsValid; // +1,000 pts to Gryffindor for remembering to use this rather than 
                                                  // making sure that an event is initialized to mType==EVENT_TYPE_INVALID
    		public  bool                mIsRecurring; // e.g. RENT_DUE needs to recur every 4 weeks

            #region EVENTS_WINTHIN_EVENTS
                public  tEventInfo_MESSAGE                          mEventInfo_MESSAGE;
                public  tEventInfo_RENT_DUE                         mEventInfo_RENT_DUE;
                public  tEventInfo_MACHINE_PAYOFF                   mEventInfo_MACHINE_PAYOFF;
                public  tEventInfo_MACHINE_MAINTENANCE_COSTS        mEventInfo_MACHINE_MAINTENANCE_COSTS;
                public  tEventInfo_ADJUST_MACHINE_PURCHASE_PRICES   mEventInfo_ADJUST_MACHINE_PURCHASE_PRICES;
                public  tEventInfo_EMPLOYEE_SALARY_COSTS            mEventInfo_EMPLOYEE_SALARY_COSTS;

                public  tEventInfo__LOAN_COMING_DUE_6_MONTHS        mEventInfo__LOAN_COMING_DUE_6_MONTHS;
                public  tEventInfo__LOAN_COMING_DUE_3_MONTHS        mEventInfo__LOAN_COMING_DUE_3_MONTHS;
                public  tEventInfo__LOAN_COMING_DUE_1_MONTH         mEventInfo__LOAN_COMING_DUE_1_MONTH;
                public  tEventInfo__LOAN_COMING_DUE_NOW             mEventInfo__LOAN_COMING_DUE_NOW;
    		#endregion EVENTS_WINTHIN_EVENTS

			public  List<SimPreconditions.tPreconditionInfo>    mPreconditions;
	    };
        /// <summary>
        /// Init resets exactly this many list entries by index, so every list must hold at least
        /// five.
        /// </summary>
        public const  int MAX_EVENT_PRECONDITIONS               = 5; // must pad all tEventInfos in list to 5 preconditions
       
            

        #region EVENT_DEFS_BELOW
        /// <summary>
        /// The only event payload with data: the message text, reset to an empty string.
        /// </summary>
        public struct tEventInfo_MESSAGE {
            public  void Init() {
                mDialogMessage = "";
            }
        
            public  string      mDialogMessage;
        }
        /// <summary>
        /// This and the other payload structs below have no fields, and their Init methods do
        /// nothing; tEventInfo.Init still calls each one.
        /// </summary>
        public struct tEventInfo_RENT_DUE   
        {
            public  void Init() {
            }
        };

        public struct tEventInfo_MACHINE_PAYOFF
        {
            public  void Init() {
            }
        };

        public struct tEventInfo_MACHINE_MAINTENANCE_COSTS
        {
            public  void Init() {
            }
        };
        
        public struct tEventInfo_ADJUST_MACHINE_PURCHASE_PRICES
        {
            public  void Init() {
            }
        };

        public struct tEventInfo_EMPLOYEE_SALARY_COSTS
        {
            public  void Init() {
            }
        }; 

        public struct tEventInfo__LOAN_COMING_DUE_6_MONTHS
        {
            // no global time-stamps for "LOAN_COMING_DUE" because
            // the event handler can just calc the time by finding 
            // the current loan in the list via the preconditions

            public  void Init() {
            }
        }; 
        public struct tEventInfo__LOAN_COMING_DUE_3_MONTHS
        {
            public  void Init() {
            }
        }; 
        public struct tEventInfo__LOAN_COMING_DUE_1_MONTH
        {
            public  void Init() {
            }
        }; 
        public struct tEventInfo__LOAN_COMING_DUE_NOW
        {
            public  void Init() {
            }
        }; 
        #endregion EVENT_DEFS_ABOVE


        /// <summary>
        /// INVALID is 0, so a zero-initialized tEventInfo reads as invalid by type. Count must stay
        /// last, because MAX_EVENTS is derived from it; new types go just above it.
        /// </summary>
        public enum eEventTypes {
            EVENT_TYPE__INVALID = 0,

            EVENT_TYPE__SUMMARY_UPDATED_MESSAGE,
            EVENT_TYPE__RENT_DUE,
            EVENT_TYPE__NEW_MACHINES_AVAILABLE,
            EVENT_TYPE__MACHINE_MAINTENANCE_COSTS,
            EVENT_TYPE__ADJUST_MACHINE_PURCHASE_PRICES,
            EVENT_TYPE__EMPLOYEE_SALARY_COSTS,

            EVENT_TYPE__LOAN_COMING_DUE_6_MONTHS,
            EVENT_TYPE__LOAN_COMING_DUE_3_MONTHS,
            EVENT_TYPE__LOAN_COMING_DUE_1_MONTH,
            EVENT_TYPE__LOAN_COMING_DUE_NOW,

            EVENT_TYPE__INDUSTRY_TAKING_A_HIT_IN_1984,
            
            Count
        }
    }
}
