using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using DPSF;
using DPSF.ParticleSystems;


using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using EasyStorage;

namespace Arcadecraft
{
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
    {
        //========================================================================
        // 
        //========================================================================
        
        #region Init_CESDK()
        private void Init_CESDK()
        {
            // Progress is written to the registry debug setting at each step, so the last value
            // shows how far startup got.
            REGISTRY_DEBUG_SetSetting("Init_CESDK() - BEGIN.  k_uAppIdInvalid = STEAM_APP_ID");

            // Initialize CE SDK.
            //
            REGISTRY_DEBUG_SetSetting("  CE_SDK.Initialize() - BEGIN");

            // The platform SDK must initialise before any of its User properties are read below.
            bool CE_SDK_Initialized = CE_SDK.Initialize();
            if (!CE_SDK_Initialized)
            {
              // This is logged before throwing, so the registry debug trail shows where startup
              // ended.
              REGISTRY_DEBUG_SetSetting("  CE_SDK.Initialize() - FAILED");
              // Startup stops here when the SDK cannot initialise, so nothing after this point
              // runs without a working platform session.
              throw new Exception("Steam must be running to play this game (SteamAPI_Init() failed).");
            }

            // Reaching this log entry means initialisation succeeded.
            REGISTRY_DEBUG_SetSetting("  CE_SDK.Initialize() - END");

            // Show Profile Data Through the SDK:
            System.Console.WriteLine("Signed in as: {0} {1} {2}", CE_SDK.User.PersonaName, 
                CE_SDK.User.LoggedOn, CE_SDK.User.SteamLevel, 
                CE_SDK.User.GetGameBadgeLevel(1, false));

            // End Initialization
            REGISTRY_DEBUG_SetSetting("Init_CESDK() - END");
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        
        #region CacheVarsBasedOnVideoResolution()
        public void CacheVarsBasedOnVideoResolution()
        {
            // Calculate the Letterboxing Aspect Ratio.
            mLETTERBOXING_AspectRatio = 16.0f / 9.0f;

            // Ratios of 1.70 and above, which covers 16:9 at about 1.78, are shown without bars.
            // So is the band from 1.60 up to but not including 1.65, which covers 16:10 at 1.6.
            // Anything else, such as 4:3 at about 1.33 or 5:4 at 1.25, is letterboxed.
            if ((GraphicsDevice.Viewport.AspectRatio >= 1.70) ||
                ((GraphicsDevice.Viewport.AspectRatio >= 1.60) &&
                 (GraphicsDevice.Viewport.AspectRatio < 1.65)))
            {
                // Only this flag and the transform are changed here; the transform is rebuilt
                // whether or not letterboxing is required.
                mLETTERBOXING_LetterboxingRequired = false;
            }
            else
            {
                mLETTERBOXING_LetterboxingRequired = true;
            }

            // Calculate Letterboxing Variables / Matrix.
            int LETTERBOXING_Height = (int)(gScreenSize_Width / mLETTERBOXING_AspectRatio + 0.5f);
            // This centers the 16:9 band vertically. On a 1280x1024 screen the band height is
            // (int)(1280 / 1.7778 + 0.5) = 720, so TranslateY = 512 - 360 = 152.
            int LETTERBOXING_TranslateY = (gScreenSize_Height / 2) - (LETTERBOXING_Height / 2);

            float Letterbox_Scale_X = 1.0f;
            // The Y scale is the viewport ratio divided by 16:9. On a 4:3 screen it is 1.333 /
            // 1.778 = 0.75, which squeezes full-height content into the band.
            float Letterbox_Scale_Y = GraphicsDevice.Viewport.AspectRatio / 
                                      mLETTERBOXING_AspectRatio;
            float Letterbox_Scale_Z = 1.0f;
            Vector3 Letterbox_Scale = new Vector3(Letterbox_Scale_X, Letterbox_Scale_Y, 
                                                  Letterbox_Scale_Z);

            float Letterbox_Translate_X = 0;
            float Letterbox_Translate_Y = LETTERBOXING_TranslateY;
            float Letterbox_Translate_Z = 0;
            Vector3 Letterbox_Translate = new Vector3(Letterbox_Translate_X, 
                            Letterbox_Translate_Y, Letterbox_Translate_Z);

            // Scale is applied before translation, so content is shrunk about the top edge and
            // then moved down. Reversing the order would scale the offset as well.
            mLETTERBOX_Transform = Matrix.CreateScale(Letterbox_Scale) * 
                                   Matrix.CreateTranslation(Letterbox_Translate);

            // This rectangle is the area inside the bars, using the same offset and height as the
            // matrix.
            Rectangle LETTERBOXING_TitleSafeArea = new Rectangle((int)Letterbox_Translate_X,
                                    LETTERBOXING_TranslateY, gScreenSize_Width,
                                    LETTERBOXING_Height);
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region PrepareDeviceSettings()
        private void PrepareDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            // PlatformContents leaves the back buffer's contents up to the platform after a
            // render-target switch, instead of forcing them to be discarded or preserved.
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = 
                                                RenderTargetUsage.PlatformContents;
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region SetDefaultSunburnPreferences()
        private void SetDefaultSunburnPreferences()
        {
            // These defaults are applied to the scene at once. The flag at the end records that
            // full shadow settings are in use again.
            mPreferences.EffectDetail = DetailPreference.Medium;
            mPreferences.PostProcessingDetail = DetailPreference.Medium;
            mPreferences.ShadowDetail = DetailPreference.Medium;
            // ShadowQuality is a float; the running-slowly preset sets it to 0.
            mPreferences.ShadowQuality = 1.0f;
            mPreferences.TextureSampling = SamplingPreference.Anisotropic;
            mPreferences.MaxAnisotropy = 4;
            
            // Preference changes have no effect until they are applied to the scene interface.
            mSceneInterface.ApplyPreferences(mPreferences);

            // The running-slowly path sets this flag to true, so the two presets can be switched
            // back and forth.
            mSunburnSettingsSetForRunningSlowly = false;
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region SetSunburnPreferencesBasedOnRunningSlowly()
        private void SetSunburnPreferencesBasedOnRunningSlowly()
        {
            // Only the shadow settings are lowered. Effect, post-processing and texture settings
            // stay as the last preset left them.
            mPreferences.ShadowDetail = DetailPreference.Off;
            mPreferences.ShadowQuality = 0.0f;
        
            // The changed preferences are re-applied so the shadow change takes effect on the
            // scene.
            mSceneInterface.ApplyPreferences(mPreferences);

            // This records that the low-shadow preset is active, so the default preset can restore
            // full shadows later.
            mSunburnSettingsSetForRunningSlowly = true;
        }
        #endregion
        
        //========================================================================
        // 
        //========================================================================
        #region Initialize()
        protected override void Initialize()
        {
            // Create / Initialize the debug lines.
            DebugLines.Init(GraphicsDevice);

            // The engine console is turned on here before anything else is set up.
            mSceneInterface.ShowConsole = true;

            // Set display text to show what it's Initializing/Loading.
            DisplayWhatsBeingLoaded("Initializing - BEGIN.");

            // Reset the volume to 100%.
            ResetAudioVolume();

            // Setup/Start the trial timer (to keep track of trail game time).
            mTrialModeTimer.Start();

            // Disable the debug menu (not visible).
            mDebugMenu.Disable();

            // If running in full screen mode disable accessibility keys (when not
            // debugging).
            if (mGraphics.IsFullScreen == true)
            {
                // Accessibility shortcut keys are turned off only in full screen. In windowed mode
                // they are left as they are.
                ToggleAccessibilityShortcutKeys(false);
            }





            // Initialize variables used for user input.
            mUserIsEnteringGameWithKeyboard = false;

            // The arcade name starts empty until the player enters one.
            mArcadeName = "";





            // No buy, sell or repair action is queued at startup.
            mBuyMachineInCue_Definition = null;
            mSellMachineInCue_Definition = null;
            mRepairMachineInCue_Definition = null;

            // Set the center of the room.
            mCenterOfRoomPosition = Vector3.Zero;
            // The grid offset is measured from the room center, so both start at zero together.
            mGridOffsetFromCenterOfRoomPosition = Vector3.Zero;

            // Reset the camera.
            CameraManager_Reset();
        
            // Clear the various camera lerp flags.
            mIsTransitioningToYearChangeSlate = false;
            // Neither camera transition is in progress after the reset.
            mIsTransitioningToMachineInfoHUD = false;

            // Set the background to black (in case we're entering the process
            // from a non-splash startup).
            GraphicsDevice.Clear(msBACKGROUND_COLOR);

            // Set the ticker tape to default messages.
            SetDefaultTickerTapeText();

            // Done Initializing.
            DisplayWhatsBeingLoaded("Initializing - DONE.");

            // Make sure our base initializes.
            DisplayWhatsBeingLoaded("base.Initialize - BEGIN.");
            // base.Initialize runs after all the fields above are set. In XNA it calls
            // LoadContent, which relies on this state.
            base.Initialize();
            DisplayWhatsBeingLoaded("base.Initialize - DONE.");
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region ResetAudioVolume()
        public void ResetAudioVolume()
        {
            // This resets music and effects volume to full. It also resets music, axis-invert and
            // vibration preferences, so calling it discards those user choices as well.
            mUserPreferences.mMusicVolume = 1.0f;
            mUserPreferences.mEffectsVolume = 1.0f;
            mUserPreferences.mPlayUsersMusic = false;
            mUserPreferences.mInvertXAxis = false;
            mUserPreferences.mControllerVibration = true;
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region IsSaveDeviceReady()

        public bool IsSaveDeviceReady()
        {
            return mSaveLoadManager.IsSaveDeviceReady();
        }

        #endregion

        //========================================================================
        // 
        //========================================================================
        #region GetSaveDevice()

        public IAsyncSaveDevice GetSaveDevice()
        {
            return mSaveLoadManager.GetSaveDevice();
        }
        #endregion
        
        //========================================================================
        // 
        //========================================================================
        #region LoadContent()
        protected override void LoadContent()
        {
            // Load the content repository created in the tool.
            mContentRepository = Content.Load<ContentRepository>(CONTENT_ROOT_DIRECTORY);





            // Create a world matrix.
            DisplayWhatsBeingLoaded("Create the World Matrix");
            // A 0.01 scale is shared by scene objects, menus, the room and the store machines.
            // Changing it rescales every model placed with msWorldMatrix.
            msWorldMatrix = Matrix.CreateScale(.01f);





            // Load the Scene (and its environment).
            DisplayWhatsBeingLoaded("Load Environment/Environment.");
            // A separate content manager is used so the scene environment can be unloaded right
            // after its values are read, without unloading the main Content manager.
            mContentManager_Scene = new ContentManager(this.Services);
            mContentManager_Scene.RootDirectory = "Content_Scene_1";
            mContentRepository_Scene = mContentManager_Scene.Load<ContentRepository>("Content_Scene_1");
            // The asset path climbs out of the root directory and back into it, so it resolves
            // against the repository's own base.
            mEnvironment = mContentRepository_Scene.Load<SceneEnvironment>("../Content_Scene_1/Environment/Environment");

            // Backup the visible distance.
            mVisibleDistance_Fixed = mEnvironment.VisibleDistance;

            // Create a variable Visible Distance.  It will toggle based on "running slowly" 
            // and show regular distance, or a much closer visibility to help increase
            // framerate.
            mVisibleDistance_Variable = mEnvironment.VisibleDistance;
            // The environment object is still referenced after this unload. Only its
            // VisibleDistance values were copied out above, so anything else read from
            // mEnvironment after this point is read from unloaded content.
            mContentManager_Scene.Unload();
            mContentManager_Scene = null;
            // The repository is cleared and disposed after its content manager is unloaded, and
            // both references are dropped.
            mContentRepository_Scene.Clear();
            mContentRepository_Scene.Dispose();
            mContentRepository_Scene = null;





            // A splash screen may not exist, for example on a startup that does not go through the
            // splash.
            if (mSplashScreen != null)
            {
                // Load the splash screen.
                DisplayWhatsBeingLoaded("Load the Splash Screen.");
                mSplashScreen.LoadContent();
            }

            // Make sure we have a Sprite Batch object.
            if (mcSpriteBatch == null)
            {
                // Create the Sprite Batch object.
                DisplayWhatsBeingLoaded("Create the Sprite Batch.");
                // The SpriteBatch is created only once. It is shared with the background loading
                // animation through mcSpriteBatch.
                mcSpriteBatch = new SpriteBatch(GraphicsDevice);
            }

            // Add in Post-Processing Variables
            DisplayWhatsBeingLoaded("AddPostProcessor( HighDynamicRangePostProcessor ).");
            // Each call adds another HDR post processor, so a second run of LoadContent adds a
            // second one.
            mSceneInterface.PostProcessManager.AddPostProcessor(new HighDynamicRangePostProcessor());
            









            // Apply the current user preferences to our scene.
            DisplayWhatsBeingLoaded("Scene Interface::ApplyPreferences().");
            // The preferences are applied again after the post processor is added, so
            // post-processing detail also covers the new processor.
            mSceneInterface.ApplyPreferences(mPreferences);









            // Solve the "problem" of having to visit certain screens to force
            // their loading.  Load them "in case" the user wants to visit them
            // and there's a chance we're most likely running in full screen!!
            // The reason:  You can ALT+TAB out of Full Screen View mode and it
            // messes up the graphics / device objects, so they need to be "re"loaded.
            LoadModelsToSolveFullScreenIssue();





            // Done loading content.
            REGISTRY_DEBUG_SetSetting("LoadContent() - END");
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region LoadModelsToSolveFullScreenIssue()
        private void LoadModelsToSolveFullScreenIssue()
        {
            // Explicitly load all delayed loaded models (so all used when in Full
            // Screen.
            LoadGridSelectorModels();
            // Each loader returns early if its objects already exist, apart from the shadow and
            // hot-square loaders, which load every time.
            LoadNameEntryModels();
            // Loading the shadow models only assigns the two fields and submits nothing to the
            // scene.
            LoadMachineShadowModels();
            // This loader has no already-loaded check, so each call creates and submits another
            // hot-square object.
            LoadHotSquareModel();
        }
        #endregion

        //========================================================================
        // 
        //========================================================================

        #region LoadGridSelectorModels()
        public void LoadGridSelectorModels()
        {
            // Make sure the Grid Selector ModelSN aren't already loaded...
            if ((mGridSelector_OneSquare != null) ||
                (mGridSelector_TwoSquares) != null || 
                (mGridSelector_ThreeSquares != null))
            {
                // A single non-null selector skips all three. If only some were created, the
                // missing ones stay null.
                return;
            }

            // Create the "Model" object.
            Model mdlModel = this.Content.Load<Model>("Models/GridSelector");
            
            // Cache the first mesh of the model.
            ModelMesh ModelMesh_Model = mdlModel.Meshes[0];





            // Setup the Grid Selector "One Square" variables and coordintate array.            
            mGridSelector_OneSquare = new SceneObject(ModelMesh_Model);
            
            // NOTE:  The world of the entity is ignored.  It uses the global world in the
            // camera!!
            mGridSelector_OneSquare.World = msWorldMatrix;
            
            // Update Type
            mGridSelector_OneSquare.UpdateType = UpdateType.UserCode;
            
            // Add It To Our Scene
            mSceneInterface.ObjectManager.Submit(mGridSelector_OneSquare);





            // Cache the second mesh of the model.
            ModelMesh_Model = mdlModel.Meshes[1];

            // Setup the Grid Selector "Two Squares" variables and coordintate array.            
            mGridSelector_TwoSquares = new SceneObject(ModelMesh_Model);

            // NOTE:  The world of the entity is ignored.  It uses the global world in the
            // camera!!
            mGridSelector_TwoSquares.World = msWorldMatrix;
            
            // Update Type
            mGridSelector_TwoSquares.UpdateType = UpdateType.UserCode;
            
            // Add It To Our Scene
            mSceneInterface.ObjectManager.Submit(mGridSelector_TwoSquares);





            // Cache the third mesh of the model.
            ModelMesh_Model = mdlModel.Meshes[2];
            
            // Setup the Grid Selector "Three Squares" variables and coordintate array.            
            mGridSelector_ThreeSquares = new SceneObject(ModelMesh_Model);
            
            // NOTE:  The world of the entity is ignored.  It uses the global world in the
            // camera!!
            mGridSelector_ThreeSquares.World = msWorldMatrix;
            
            // Update Type
            mGridSelector_ThreeSquares.UpdateType = UpdateType.UserCode;
            
            // Add It To Our Scene
            mSceneInterface.ObjectManager.Submit(mGridSelector_ThreeSquares);
        }
        #endregion
        
        //========================================================================
        // 
        //========================================================================
            #region LoadNameEntryModels()
        public void LoadNameEntryModels()
        {
            // Make sure they haven't already been loaded.
            if (mLetterSelecter != null)
            {
                // One existing selector is taken to mean that every letter slot was also created.
                return;
            }
            
            // Create the "Model" object.
            Model mdlModel = mContentRepository.Load<Model>("Models/LetterSet/LetterSelector");
            
            // Cache the only mesh of the model.
            ModelMesh ModelMesh_Model = mdlModel.Meshes[0];
            
            // Now tie that mesh to a new scene object.
            mLetterSelecter = new SceneObject(ModelMesh_Model);
            
            // NOTE:  The world of the entity is ignored.  It uses the global world in the
            // camera!!
            mLetterSelecter.World = msWorldMatrix;
            
            // Update Type
            mLetterSelecter.UpdateType = UpdateType.UserCode;
            
            // Add It To Our Scene
            mSceneInterface.ObjectManager.Submit(mLetterSelecter);
            



            // Only the local reference is cleared. The selector keeps the mesh it was given.
            mdlModel = null;





            // Create an object to hold the Letter Slots models.
            mLetterSlotsModel = mContentRepository.Load<Model>("Models/LetterSet/LetterSet");
            
            // Cache the only mesh of the model.
            ModelMesh_Model = mLetterSlotsModel.Meshes[0];
            
            // Create a scale matrix for the alt/inside parts.
            Matrix World_Scale = Matrix.CreateScale(.005f);
            
            // Loop thru' the letter slots to create them in our scene.
            for (int i = 0; i < 10; i++)
            {
                // Base/Bottom Part of Letter Slot....
                // 
                // Create new scene object.
                mLetterSlots_Outside[i] = new SceneObject(ModelMesh_Model);
                
                // NOTE:  The world of the entity is ignored.  It uses the global world in the
                // camera!!
                mLetterSlots_Outside[i].World = msWorldMatrix;
                
                // Update Type
                mLetterSlots_Outside[i].UpdateType = UpdateType.UserCode;
                
                // Add It To Our Scene
                mSceneInterface.ObjectManager.Submit(mLetterSlots_Outside[i]);





                // Alt/Inside Part of Letter Slot....
                //
                // Create new scene object.
                mLetterSlots_Inside[i] = new SceneObject(ModelMesh_Model);
                
                // NOTE:  The world of the entity is ignored.  It uses the global world in the
                // camera!!
                mLetterSlots_Inside[i].World = World_Scale;
                
                // Update Type
                mLetterSlots_Inside[i].UpdateType = UpdateType.UserCode;
                
                // Add It To Our Scene
                mSceneInterface.ObjectManager.Submit(mLetterSlots_Inside[i]);
            }





            // Finally, create the Scene object for the letter slot for "blowing the world up"
            ModelMesh_Model = mLetterSlotsModel.Meshes[0];
            
            // Now tie that mesh to a new scene object.
            mLetterSlotSceneObj = new SceneObject(ModelMesh_Model);
            
            // NOTE:  The world of the entity is ignored.  It uses the global world in the
            // camera!!
            mLetterSlotSceneObj.World = msWorldMatrix;
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region LoadMachineShadowModels()
        private void LoadMachineShadowModels()
        {
            // Load the Under and Cabinet Shadow Models
            mUnderShadowModels = mContentRepository.Load<Model>("Models/UnderShadow");
            // These are kept as Model objects, not scene objects, so nothing is submitted here.
            mCabinetShadowModels = mContentRepository.Load<Model>("Models/CabinetShadows");
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region LoadHotSquareModel()
        public void LoadHotSquareModel()
        {
            // Create an object to hold the Hot Square model.
            Model mdlModel = mContentRepository.Load<Model>("Models/HotSquare");
            
            // Cache the only mesh of the model.
            ModelMesh ModelMesh_Model = mdlModel.Meshes[0];
            
            // Now tie that mesh to a new scene object.
            mHotSquareSceneObj = new SceneObject(ModelMesh_Model);
            
            // NOTE:  The world of the entity is ignored.  It uses the global world in the
            // camera!!
            mHotSquareSceneObj.World = msWorldMatrix;
            
            // Update Type
            mHotSquareSceneObj.UpdateType = UpdateType.UserCode;
            
            // Add It To Our Scene
            mSceneInterface.ObjectManager.Submit(mHotSquareSceneObj);
        }
        #endregion
        
        //========================================================================
        // 
        //========================================================================
        #region AreGlobalAssetsLoaded()
        public bool AreGlobalAssetsLoaded()
        {
            // Simply return the mGlobalAssetsLoaded variable.
            return mGlobalAssetsLoaded;
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region AreInGameAssetsLoaded()
        public bool AreInGameAssetsLoaded()
        {
            // Simply return the mInGameAssetsLoaded variable.
            return mInGameAssetsLoaded;
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region LoadFonts()
        public void LoadFonts()
        {
            // All fonts come from the content repository, so LoadContent must have loaded
            // mContentRepository first.
            mcFont_12 = mContentRepository.Load<SpriteFont>("Fonts/font_12");
            mcFont_17 = mContentRepository.Load<SpriteFont>("Fonts/font_17");
            mcFont_18 = mContentRepository.Load<SpriteFont>("Fonts/font_18");
            mcFont_22 = mContentRepository.Load<SpriteFont>("Fonts/font_22");
            mcFont_28 = mContentRepository.Load<SpriteFont>("Fonts/font_28");
            mcFont_32 = mContentRepository.Load<SpriteFont>("Fonts/font_32");

            // Load the Oxygene 1 Fonts
            mcFont_Oxygene1_18 = mContentRepository.Load<SpriteFont>("Fonts/oxygene1_font_18");
        }
        #endregion
        
        //========================================================================
        // 
        //========================================================================
        #region DisplayWhatsBeingLoaded()
        public void DisplayWhatsBeingLoaded(String text)
        {
            // The text is kept for display on the loading screen and also written to the registry
            // debug setting.
            mWhatsBeingLoaded = text;
            // Every step that is displayed also appears in the registry trail.
            REGISTRY_DEBUG_SetSetting(text);
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region LoadGlobalAssets()

        public void LoadGlobalAssets(GameTime game_time)
        {
            // Make sure global assets aren't already loaded.
            if (mGlobalAssetsLoaded == true)
            {
                // Once the flag is set, repeat calls do nothing until UnloadGlobalAssets clears
                // it.
                return;
            }

            // Global Assets Loading.... 
            DisplayWhatsBeingLoaded("LoadGlobalAssets() - BEGIN.");





            // Create an audio camera based on our current camera.
            mAudioCameraObject = new AudioCameraObject();





            // Create the new Audio Manager object.
            DisplayWhatsBeingLoaded("Initialize the Audio Manager");
            // The manager is created, initialised and given one Update at once, so it is live
            // before any menu loads.
            mcAudioManager = new AudioManager(this);
            // A constructor never returns null, so this check always passes.
            if (mcAudioManager != null)
            {
                // Initialize takes the current game time, so this must run from within an Update
                // or Draw call that has one.
                mcAudioManager.Initialize(this, game_time);
            }
            // This call is outside the null check, so it runs whether or not the check passes.
            mcAudioManager.Update(game_time);





            // Create / Init the Particle Objects.
            if (mcParticleSystemManager != null)
            {
                // Create the new particle objects.
                DisplayWhatsBeingLoaded("Create Particles");

                // Create the new particle system...
                // 
                // First, create the shockwave particle system.
                if (mcShockwaveParticleSystem == null)
                {
                    // Each system is created only when it is null, so repeated loads do not add
                    // duplicates to the manager.
                    mcShockwaveParticleSystem = new ShockwaveParticleSystem(this);
                    // Draw order 110 puts shockwaves before explosions at 120.
                    mcShockwaveParticleSystem.DrawOrder = 110;
                    // Systems are registered with the manager so that its update rate below
                    // applies to them.
                    mcParticleSystemManager.AddParticleSystem(mcShockwaveParticleSystem);
                }

                // An explosion system left over from an earlier load is reused instead of being
                // replaced.
                if (mcExplosionParticleSystem == null)
                {
                    mcExplosionParticleSystem = new ExplosionParticleSystem(this);
                    // A higher draw order means explosions draw after shockwaves.
                    mcExplosionParticleSystem.DrawOrder = 120;
                    // Registering the system lets the manager update it and later destroy it.
                    mcParticleSystemManager.AddParticleSystem(mcExplosionParticleSystem);
                }
                
                // Update the particle systems 30 times per second.
                mcParticleSystemManager.UpdatesPerSecond = 30;
                // The manager's rate and every registered system's rate are set separately, so
                // systems added later also run at 30 per second.
                mcParticleSystemManager.SetUpdatesPerSecondForAllParticleSystems(30);
            }
            
            // Init the particle objects.
            DisplayWhatsBeingLoaded("Initialize Particles");
            // This runs outside the manager null check, so it runs whether or not a particle
            // manager exists.
            InitializeCurrentParticleSystem();





            // Create / Init / Load Global Variables
            //

            // Create/Load the Fade To Black effect.
            DisplayWhatsBeingLoaded("Create/Load the Fade to Black System");
            // The fade system is created only once, but its content is loaded on every call.
            if (mFadeToBlackSystem == null)
            {
                // Initialize runs only for a new instance.
                mFadeToBlackSystem = new FadeToBlackSystem();
                mFadeToBlackSystem.Initialize(this);
            }
            // Content is reloaded on every call, including for an instance kept from an earlier
            // load.
            mFadeToBlackSystem.LoadContent();





            // Create/Load the Sim Engine.
            DisplayWhatsBeingLoaded("Create/Load the SIM Engine");
            // A new engine replaces any earlier one each time global assets are loaded.
            mSimEngine = new SimEngine();
            // The engine is initialised with the game before its content is loaded.
            mSimEngine.Initialize(this);
            // Content loads after Initialize, the same order used by the menus below.
            mSimEngine.LoadContent();





            // Create/Init the Save/Load Manager.
            DisplayWhatsBeingLoaded("Create/Load the SaveLoad Manager");
            // The save manager is created once. Its LoadContent runs later, after the menus and
            // book keeper.
            if (mSaveLoadManager == null)
            {
                // The manager keeps its instance across global loads unless the unload step clears
                // it.
                mSaveLoadManager = new SaveLoadManager();
                // Initialize and LoadContent are split; LoadContent happens further down.
                mSaveLoadManager.Initialize(this);
            }





            // Create/Init the Video Mode Manager.
            DisplayWhatsBeingLoaded("Initialize the Video Manager");
            // The saved video mode is applied only when this manager is first created.
            if (mVideoModeManager == null)
            {
                // A new manager is created only when none exists.
                mVideoModeManager = new VideoModeManager();
                // The manager must be initialised before the saved resolution is applied.
                mVideoModeManager.Initialize(this);

                // Now set the video mode to the last saved video mode.
                if (ResetOnFreshBoot_mCurrentVideoModeIdx >= 0)
                {
                    // A negative index means no saved mode, and the current resolution is kept.
                    mVideoModeManager.VideoResolutionChanged(ResetOnFreshBoot_mCurrentVideoModeIdx);
                }
            }





            // Create/Load the Main Menu.
            DisplayWhatsBeingLoaded("Create/Load the Main Menu");
            // The main menu is recreated on each global load.
            mMainMenu = new MainMenu();
            // The menu uses the same world matrix and scene interface as the rest of the scene.
            mMainMenu.Initialize(this, mSceneInterface, msWorldMatrix);
            // Content loads after Initialize.
            mMainMenu.LoadContent();





            // Create/Load the Pause Menu.
            DisplayWhatsBeingLoaded("Create/Load the Pause Menu");
            // The pause menu is recreated on each global load.
            mPauseMenu = new PauseMenu();
            // It is initialised with the game only.
            mPauseMenu.Initialize(this);
            // Content loads after Initialize.
            mPauseMenu.LoadContent();





            // Create/Load the Employees Menu.
            DisplayWhatsBeingLoaded("Create/Load the Employees Menu");
            // The employees menu is recreated on each global load.
            mEmployeesMenu = new EmployeesMenu();
            // It is initialised with the game.
            mEmployeesMenu.Initialize(this);
            // Content loads after Initialize.
            mEmployeesMenu.LoadContent();





            // This holds the result of LoadAllArcadeMachines below.
            bool our_load_result = false;





            // Create/Load the Nag Screen.
            if (IsTrialMode())
            {
                // The nag screen exists only in trial mode. Unloading checks for null to match.
                DisplayWhatsBeingLoaded("Create/Load the Nag Screen");
                // Only created in trial mode.
                mNagScreen = new NagScreen();
                // No LoadContent is called for the nag screen here.
                mNagScreen.Initialize(this);
            }





            // Create/Load the Year Change.
            DisplayWhatsBeingLoaded("Create/Load the Year Change");
            // The year change slate is recreated on each global load.
            mYearChange = new YearChange();
            // It is initialised with the game.
            mYearChange.Initialize(this);
            // Content loads after Initialize.
            mYearChange.LoadContent();




            // Create/Load the Confirmation Dialog.
            DisplayWhatsBeingLoaded("Create/Load the Confirmation Dialog");
            // The confirmation dialog is recreated on each global load.
            mConfirmationDialog = new ConfirmationDialog();
            // It is initialised with the game.
            mConfirmationDialog.Initialize(this);
            // Content loads after Initialize.
            mConfirmationDialog.LoadContent();





            // Create/Load the Message Dialog.
            DisplayWhatsBeingLoaded("Create/Load the Message Dialog");
            // The message dialog is recreated on each global load.
            mMessageDialog = new MessageDialog();
            // It is initialised with the game.
            mMessageDialog.Initialize(this);
            // Content loads after Initialize.
            mMessageDialog.LoadContent();





            // Create/Load the Book Keeper.
            DisplayWhatsBeingLoaded("Create/Load the BookKeeper");
            // The book keeper is recreated on each global load.
            mBookKeeper = new BookKeeper();
            // It is initialised with the game.
            mBookKeeper.Initialize(this);
            // Content loads after Initialize.
            mBookKeeper.LoadContent();





            // Load the Debug Menu.
            DisplayWhatsBeingLoaded("Load the Debug Menu");
            // The debug menu is created elsewhere and must exist before this call.
            mDebugMenu.LoadContent();





            // Create/Load the Store Manager.
            // 
            // First, the save/load manager.
            DisplayWhatsBeingLoaded("Load the Save Load Manager");
            // The save manager's content loads before the store manager's.
            mSaveLoadManager.LoadContent();

            // Then the Store Manager.
            DisplayWhatsBeingLoaded("Load the Store Manager");
            // Store content must load before LoadAllArcadeMachines runs below.
            mStoreManager.LoadContent();





            // Create/Load the Achievement Manager.
            DisplayWhatsBeingLoaded("Load the Achievement Manager");
            // This manager is created elsewhere and must exist before this call.
            mAchievementManager.LoadContent();





            // Create/Load the Weather Manager.
            DisplayWhatsBeingLoaded("Load the Weather Manager");
            // This manager is created elsewhere and must exist before this call.
            mWeatherManager.LoadContent();





            // Create/Load the Currency Component.
            DisplayWhatsBeingLoaded("Load the Currency Component");
            // This component is created elsewhere and must exist before this call.
            mCurrencyComponent.LoadContent();





            // Create/Init the GUI Manager.
            DisplayWhatsBeingLoaded("Initialize the GUI Manager");
            // The GUI manager is created here but unloaded with the in-game assets.
            mGUIManager = new GUIManager();
            // No LoadContent is called for the GUI manager here.
            mGUIManager.Initialize(this);





            // Create/Load the Features Interface.
            DisplayWhatsBeingLoaded("Create/Load the Features Interface");
            // The features interface is created here, but its content loads in LoadInGameAssets.
            mFeaturesInterface = new FeaturesInterface();
            // Only Initialize runs here.
            mFeaturesInterface.Initialize(this);





            // Create/Load the Avatars/Animations last in the Global since it's so huge!!
            DisplayWhatsBeingLoaded("Create/Load the Avatars and Animations");
            // Avatars load last among the managers because of their size, and after the store
            // content.
            mAvatarManager.LoadContent_Global();





            // Now, cache all the arcade machine models based on the machines available
            // in the purchase pool.
            our_load_result = mStoreManager.LoadAllArcadeMachines(mSceneInterface, msWorldMatrix);





            // We Should Start the Load to the Press Start Screen due that it no longer
            // relies on the writable surface.
            DisplayWhatsBeingLoaded("Create/Load the Press Start Screen");
            // The press start screen loads after the machine models.
            mPressStartScreen = new PressStartScreen();
            // It is initialised with the game.
            mPressStartScreen.Initialize(this);
            // Content loads after Initialize.
            mPressStartScreen.LoadContent();





            // Create the Arcade Room.
            mArcadeRoom = new ArcadeRoom();





            // Create/Load the Arcade Room.
            DisplayWhatsBeingLoaded("Create/Load \"Arcade Room\"");
            // The room loads the scene model with the shared world matrix.
            mArcadeRoom.Initialize(this, mSceneInterface, "Models/scene", msWorldMatrix);





            // Create/Load the HUD.
            DisplayWhatsBeingLoaded("Initialize the HUD");
            // The HUD needs the arcade room, so it is created after the room. Its content loads
            // with the in-game assets.
            mHUD = new HUD();
            // Only Initialize runs here.
            mHUD.Initialize(this, mArcadeRoom);





            // Create/Load the Environment Manager.
            mEnvironmentManager = new EnvironmentManager();
            // The environment manager also needs the arcade room.
            mEnvironmentManager.Initialize(this, mArcadeRoom);





            // Global Assets Loaded.
            mGlobalAssetsLoaded = true;
            // The flag is set just before this, so a failure earlier in the method leaves it false
            // and allows a retry, which recreates the managers made without a null check.
            DisplayWhatsBeingLoaded("LoadGlobalAssets() - END.");
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region UnloadGlobalAssets()
        
        private void UnloadGlobalAssets()
        {
            // Make sure global assets are loaded to be able to unload.
            if (mGlobalAssetsLoaded == false)
            {
                // The method does nothing unless the global assets are loaded.
                return;
            }





            // Global Assets Unloading.... 
            // 
            DisplayWhatsBeingLoaded("UnloadGlobalAssets() - BEGIN.");





            // Unload the scene.
            mSceneInterface.Unload();
            // Core scene resources are released before the managers that used them.
            mSunBurnCoreSystem.Unload();
            // Each lighting system is unloaded only when it exists, then cleared.
            if (mLightingSystem_Directional != null)
            {
                // Its content is released before the reference is dropped.
                mLightingSystem_Directional.UnloadContent();
                // The reference is cleared so a later check sees it as gone.
                mLightingSystem_Directional = null;
            }

            // The ambient lighting system is unloaded only when it exists.
            if (mLightingSystem_Ambient != null)
            {
                // Its content is released before the reference is dropped.
                mLightingSystem_Ambient.UnloadContent();
                // The reference is cleared so a later check sees it as gone.
                mLightingSystem_Ambient = null;
            }
            
            // The point lighting system is unloaded only when it exists.
            if (mLightingSystem_Point != null)
            {
                // Its content is released before the reference is dropped.
                mLightingSystem_Point.UnloadContent();
                // The reference is cleared so a later check sees it as gone.
                mLightingSystem_Point = null;
            }





            // Clear the scene environment.
            mEnvironment = null;
            


            // Unload the environment manager.
            mEnvironmentManager.UnloadContent();
            // Clearing these fields means the next global load must recreate every manager here.
            // The avatar, store, achievement, weather, currency and debug-menu managers are not
            // recreated in LoadGlobalAssets.
            mEnvironmentManager = null;





            // Unload the Avatars/Animations.
            mAvatarManager.UnloadContent();
            // The avatar manager is not recreated by LoadGlobalAssets.
            mAvatarManager = null;





            // Unload the Arcade Room.
            mArcadeRoom.UnloadContent();
            // The arcade room is unloaded after the managers that were initialised with it.
            mArcadeRoom = null;





            // Unload the Pause Menu.
            mPauseMenu.UnloadContent();
            // The pause menu is recreated on the next global load.
            mPauseMenu = null;





            // Unload the Employees Menu.
            mEmployeesMenu.UnloadContent();
            // The employees menu is recreated on the next global load.
            mEmployeesMenu = null;
            



            // Unload the Nag Screen.
            if (mNagScreen != null)
            {
                // The nag screen exists only in trial mode, so it is checked for null first.
                mNagScreen.UnloadContent();
                // The reference is cleared after its content is released.
                mNagScreen = null;
            }





            // Unload the Year Change.
            mYearChange.UnloadContent();
            // The year change slate is recreated on the next global load.
            mYearChange = null;





            // Unload the Confirmation Dialog.
            mConfirmationDialog.UnloadContent();
            // The confirmation dialog is recreated on the next global load.
            mConfirmationDialog = null;





            // Unload the Message Dialog.
            mMessageDialog.UnloadContent();
            // The message dialog is recreated on the next global load.
            mMessageDialog = null;





            // Unload the Book Keeper.
            mBookKeeper.UnloadContent();
            // The book keeper is recreated on the next global load.
            mBookKeeper = null;





            // Unload the Press Start Screen.
            mPressStartScreen.UnloadContent();
            // The press start screen is recreated on the next global load.
            mPressStartScreen = null;





            // Unload the Main Menu.
            mMainMenu.UnloadContent();
            // The main menu is recreated on the next global load.
            mMainMenu = null;





            // Unload the Debug Menu.
            mDebugMenu.UnloadContent();
            // The debug menu is not recreated in LoadGlobalAssets.
            mDebugMenu = null;





            // Unload the Splash Screen.
            mSplashScreen.UnloadContent();
            // LoadContent guards the splash screen against null, but it is not guarded here.
            mSplashScreen = null;





            // Unload the Save/Load Manager.
            mSaveLoadManager.UnloadContent();
            // Once cleared, the save manager is recreated by the null check in LoadGlobalAssets.
            mSaveLoadManager = null;





            // Unload the Sim Engine.
            mSimEngine.UnloadContent();
            // The sim engine is recreated on the next global load.
            mSimEngine = null;





            // Unload the Fade to Black Screen.
            mFadeToBlackSystem.UnloadContent();
            // Once cleared, the fade system is recreated by the null check in LoadGlobalAssets.
            mFadeToBlackSystem = null;





            // Unload the audio
            mcAudioManager.Dispose(true);
            // The audio manager is recreated on the next global load.
            mcAudioManager = null;





            // Unload the Video Manager.
            mVideoModeManager = null;





            // Unload the Camera Manager.
            mCameraManager = null;





            // Unload the Input Manager.
            mInputManager = null;








            
            // Unload the Currency Component.
            mCurrencyComponent.UnloadContent();
            // The currency component is not recreated by LoadGlobalAssets.
            mCurrencyComponent = null;





            // Unload the Store Manager.
            mStoreManager.UnloadContent();
            // The store manager is not recreated by LoadGlobalAssets.
            mStoreManager = null;





            // Unload the Achievement Manager.
            mAchievementManager.UnloadContent();
            // The achievement manager is not recreated by LoadGlobalAssets.
            mAchievementManager = null;





            // Unload the Skybox Manager.
            mSkyboxManager.UnloadContent();
            // The skybox manager is unloaded here but not loaded in LoadGlobalAssets.
            mSkyboxManager = null;





            // Unload the Weather Manager.
            mWeatherManager.UnloadContent();
            // The weather manager is not recreated by LoadGlobalAssets.
            mWeatherManager = null;





            // Destroy the particle objects we created.
            if (mcShockwaveParticleSystem != null)
            {
                // The two system fields are not cleared after Destroy. The null checks in
                // LoadGlobalAssets will therefore skip recreating them.
                mcShockwaveParticleSystem.Destroy();
            }

            if (mcExplosionParticleSystem != null)
            {
                // The explosion system is destroyed before the manager removes all systems.
                mcExplosionParticleSystem.Destroy();
            }
            
            // The manager is cleared after this, so a later global load skips the whole particle
            // setup block.
            mcParticleSystemManager.DestroyAndRemoveAllParticleSystems();
            // With the manager null, LoadGlobalAssets skips particle creation.
            mcParticleSystemManager = null;





            // Done UnLoading.... 
            DisplayWhatsBeingLoaded("UnloadGlobalAssets() - END.");





            // Global Assets Unloaded.
            mGlobalAssetsLoaded = false;
        }
        #endregion
        
        
        //========================================================================
        // 
        //========================================================================
        #region LoadInGameAssets()
        public void LoadInGameAssets(GameTime game_time)
        {
            // Make sure assets aren't already loaded.
            if (mInGameAssetsLoaded == true)
            {
                // The method does nothing when the in-game assets are already loaded.
                return;
            }

            // In-Game Assets Loading.... 
            DisplayWhatsBeingLoaded("LoadInGameAssets() - BEGIN.");





            // Create/Load the HUD.
            DisplayWhatsBeingLoaded("Load the HUD");
            // The HUD was created in LoadGlobalAssets. After UnloadInGameAssets it is null, so the
            // global assets must be reloaded before this runs again.
            mHUD.LoadContent();





            // Create/Load the Features Interface.
            DisplayWhatsBeingLoaded("Load the Features Interface");
            // The features interface has the same dependency: it must have been created by a
            // global load.
            mFeaturesInterface.LoadContent();





            // Create/Load the Avatars.
            DisplayWhatsBeingLoaded("Load the Word Bubbles");
            // This loads the in-game avatar content on top of the global avatar content.
            mAvatarManager.LoadContent_InGame();





            // In-Game Assets Loaded.
            mInGameAssetsLoaded = true;
            DisplayWhatsBeingLoaded("LoadInGameAssets() - END.");
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region UnloadInGameAssets()

        private void UnloadInGameAssets()
        {
            // Make sure in-game assets are loaded to be able to unload.
            if (mInGameAssetsLoaded == false)
            {
                return;
            }





            // In-Game Assets Unloading.... 
            // 
            DisplayWhatsBeingLoaded("UnloadInGameAssets() - BEGIN.");





            // Unload the HUD.
            mHUD.UnloadContent();
            // The HUD and features interface are recreated only by LoadGlobalAssets, so in-game
            // assets cannot be reloaded on their own after this.
            mHUD = null;





            // Unload the GUI Manager.
            mGUIManager.UnloadContent();
            // The GUI manager was created with the global assets but is released here.
            mGUIManager = null;





            // Unload the Features Interface.
            mFeaturesInterface.UnloadContent();
            // The features interface is cleared, so a global load must recreate it.
            mFeaturesInterface = null;





            // In-Game Assets Unloaded.
            mInGameAssetsLoaded = false;





            // Done UnLoading.... 
            DisplayWhatsBeingLoaded("UnloadInGameAssets() - END.");
        }
        #endregion







        //========================================================================
        // 
        //========================================================================

        /// <summary>
        /// This should be done AFTER we are Initialized... to show the animation.
        /// </summary>
        #region SetupBackgroundLoadingThread()
        public void SetupBackgroundLoadingThread(GameTime game_time)
        {
            // Clear the screen with our background color while we are loading.
            GraphicsDevice.Clear(msBACKGROUND_COLOR);

            // Create the background thread.
            mLoadingScreen_BackgroundThread = new Thread(BackgroundWorkerThread);
            
            // Create the background thread exit event.
            mLoadingScreen_BackgroundThreadExit = new ManualResetEvent(false);
           
            // Set the graphics devices.
            mLoadingScreen_GraphicsDevice = this.GraphicsDevice;

            // Make sure we aren't null reference
            if (mLoadingScreen_BackgroundThread != null)
            {
                // Clear the Background Timer so it creates a new animation everty time
                // we start up.
                mBackgroundThread_AnimationTimer = TimeSpan.Zero;
                
                // Store the time we started loading.
                mLoadingScreen_LoadStartTime = game_time;
                
                // Begin processing the background thread.
                mLoadingScreen_BackgroundThread.Start();
            }
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region StopBackgroundLoadingThread()
        public void StopBackgroundLoadingThread()
        {
            // Make sure we aren't null reference
            if (mLoadingScreen_BackgroundThread != null)
            {
                // Flag the background thread for exit.
                mLoadingScreen_BackgroundThreadExit.Set();

                // Make sure the background thread exits.
                mLoadingScreen_BackgroundThread.Join();
            }
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region BackgroundWorkerThread()
        private void BackgroundWorkerThread()
        {
            // The first delta is measured from this timestamp, so the first frame's elapsed time
            // covers the initial wait and sleep.
            long last_time = Stopwatch.GetTimestamp();
            // WaitOne(33) both paces the loop and polls the exit event, so the loop ends within
            // one wait once StopBackgroundLoadingThread sets the event. Each frame therefore takes
            // about 33 ms plus BACKGROUND_THREAD_SLEEP_TIMER.
            while (!mLoadingScreen_BackgroundThreadExit.WaitOne(33))
            {
                Thread.Sleep(BACKGROUND_THREAD_SLEEP_TIMER);
                GameTime gametime = GetGameTime(ref last_time);
                DrawLoadAnimation(gametime);
            }
        }
        #endregion

        //========================================================================
        // 
        //========================================================================
        #region GetGameTime()

        private GameTime GetGameTime(ref long last_time)
        {
            // last_time is passed by ref so each call measures only the time since the previous
            // frame on the background thread.
            long now = Stopwatch.GetTimestamp();
            long nanodelta = now - last_time;
            last_time = now;

            // Stopwatch ticks are converted to TimeSpan ticks (100 ns) by scaling with
            // TicksPerSecond / Frequency; multiplying before dividing keeps precision. With a
            // 3,000,000 Hz stopwatch, a 99,000-tick gap gives 99,000 * 10,000,000 / 3,000,000 =
            // 330,000 TimeSpan ticks, or 33 ms.
            TimeSpan delta = TimeSpan.FromTicks((Int64)(nanodelta)
                * (Int64)TimeSpan.TicksPerSecond / (Int64)Stopwatch.Frequency);
            // Total time is the game time captured when loading started plus only this frame's
            // delta, not a running sum, so TotalGameTime does not grow across frames on this
            // thread.
            return new GameTime(
                mLoadingScreen_LoadStartTime.TotalGameTime + delta,
                delta
                );
        }
        #endregion
        
        //========================================================================
        // 
        //========================================================================

        #region DrawLoadAnimation()
        private void DrawLoadAnimation(GameTime game_time)
        {
            // The device can be disposed on the main thread, for example during a device reset,
            // while this thread is still running. Drawing is skipped in that case.
            if (mLoadingScreen_GraphicsDevice == null ||
                 mLoadingScreen_GraphicsDevice.IsDisposed )
            {
                return;
            }

            // Stop the background process from drawing/clearing/presenting when
            // the main thread is loading data.  It gets locked!
            try
            {
                // The main thread holds BackgroundThreadLoadingDataLock while it loads data, so
                // this draw and Present cannot run against the device at the same time. Code that
                // loads without taking the lock can race with this thread.
                lock (BackgroundThreadLoadingDataLock)
                {
                    // Drawing errors are swallowed so that one failed frame does not end the
                    // animation thread. Present is still attempted.
                    try
                    {
                        DoLoadingScreenAnimation(mGraphics, mcSpriteBatch, game_time);
                    }
                    catch
                    {
                    }

                    // Present is kept in its own try so that a failure here does not skip
                    // releasing the lock, and the loop carries on to the next frame.
                    try
                    {
                        mLoadingScreen_GraphicsDevice.Present();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // Any exception that escapes, for example from taking the lock, clears the device
                // reference. Every later frame then returns early at the null check above, so the
                // animation stops for good without stopping the thread.
                mLoadingScreen_GraphicsDevice = null;
            }
        }
        #endregion
    }
}
