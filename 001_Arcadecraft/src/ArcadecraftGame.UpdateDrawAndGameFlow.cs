// ArcadecraftGame.cs
// 07/02/2012

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using EasyStorage;

using System.IO.Compression;

using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Core;

using SkinnedModel;

using CommunityExpressNS;

#endregion



namespace Arcadecraft
{
    public partial class ArcadecraftGame : Game
    {
        #region Support Methods
        /// <summary>
        /// Draws one loading-screen frame. It opens the sprite batch, draws text for the current
        /// state and the watermark, then draws a line of random lowercase letters whose length
        /// cycles with time, and finally ends the batch. It also advances
        /// mBackgroundThread_AnimationTimer, so the animation continues across calls.
        /// </summary>
        public void DoLoadingScreenAnimation(GraphicsDeviceManager graphics, SpriteBatch sprite_batch, GameTime game_time)
        {
            if (mLETTERBOXING_LetterboxingRequired)
            {
                // When letterboxing is required, mLETTERBOX_Transform is passed as the batch
                // matrix, so everything drawn in this batch is placed inside the letterbox area.
                sprite_batch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.NonPremultiplied,
                    null,
                    null,
                    null,
                    null,
                    mLETTERBOX_Transform);
            }
            else
            {
                // Without letterboxing the batch uses the identity transform, and Immediate mode
                // draws each sprite as soon as it is submitted.
                sprite_batch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.NonPremultiplied);
            }

            // Only the splash state clears the screen. The press-start, game and main-menu states
            // draw their loading text over whatever is already on screen.
            if (mGameState == Actions.GAMESTATE_SPLASH_SCREEN)
            {
                base.GraphicsDevice.Clear(msBACKGROUND_COLOR);
                mSplashScreen.DrawText(graphics, sprite_batch);
            }
            else if (mGameState == Actions.GAMESTATE_PRESS_START_SCREEN || mGameState == Actions.GAMESTATE_GAME || mGameState == Actions.GAMESTATE_MAIN_MENU)
            {
                mPressStartScreen.DrawText_LoadingArcade(graphics, sprite_batch);
            }

            DrawWatermarkInfo();


            #region Randomized Letter Noise Animation
            mBackgroundThread_AnimationTimer += game_time.ElapsedGameTime;

            // The length grows by five letters per second and wraps at 32. For example, 3.0 s
            // gives 15 letters, and 7.0 s gives 35 % 32 = 3 letters, so the line never exceeds 31
            // characters.
            int number_of_letters = (int)(mBackgroundThread_AnimationTimer.TotalSeconds * 5) % 32;
            string the_random_letter_display_string = "";
            for (int i = 0; i < number_of_letters; i++)
            {
                int letter_position = RNG.GetRandomInt(97, 123); //97 = a
                // A new random string is built every frame, so the letters change on every call
                // even when the length stays the same.
                the_random_letter_display_string += (char)letter_position;
            }

            // The vertical position is the fraction LOADING_TEXT_POSITION_Y of the current screen
            // height. For example, a value of 0.8 on a 720-pixel screen gives y = 576.
            int text_line_y = (int)(0 + (gScreenSize_Height * LOADING_TEXT_POSITION_Y));
            Vector2 text_position = new Vector2(SCREEN_WIDTH_CENTER, text_line_y);

            Vector2 text_size = mcFont_Oxygene1_18.MeasureString(the_random_letter_display_string);
            // The string is shifted left by half its measured width to center it on
            // SCREEN_WIDTH_CENTER. The offset is recomputed every frame because the string's width
            // changes.
            text_position.X -= text_size.X / 2;

            DrawStringWithShadow(sprite_batch, mcFont_Oxygene1_18, the_random_letter_display_string, text_position, Color.White);
            #endregion


            // This End closes whichever of the two Begin calls above was used.
            sprite_batch.End();
        }
        #endregion


        /// <summary>
        /// Initializes whichever of the shockwave and explosion particle systems exist, using the
        /// device, content manager and shared sprite batch. It then turns off their automatic
        /// memory management. A null system is skipped.
        /// </summary>
        public void InitializeCurrentParticleSystem()
        {
            if (mcShockwaveParticleSystem != null)
            {
                mcShockwaveParticleSystem.AutoInitialize(this.GraphicsDevice, this.Content, mcSpriteBatch);
                mcShockwaveParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = DPSF.AutoMemoryManagerModes.Disabled;
            }
            if (mcExplosionParticleSystem != null)
            {
                mcExplosionParticleSystem.AutoInitialize(this.GraphicsDevice, this.Content, mcSpriteBatch);
                mcExplosionParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = DPSF.AutoMemoryManagerModes.Disabled;
            }
        }

        /// <summary>
        /// Runs when content is unloaded. If the game is not exiting, the current resolution index
        /// is saved and written to the registry first. The scene and all global and in-game assets
        /// are then released, and the game is reset and sent back to the splash state.
        /// </summary>
        protected override void UnloadContent()
        {
            if (mGameIsExiting == false)
            {
                // The resolution index is captured before anything is unloaded, while
                // mVideoModeManager still reports the active mode.
                ResetOnFreshBoot_mCurrentVideoModeIdx = mVideoModeManager.GetCurrentVideoResolutionIdx();

                REGISTRY_SetVideoModeSettings();
            }


            mEnvironmentManager.ClearScene();



            UnloadGlobalAssets();
            UnloadInGameAssets();


            // After this line, any code that draws with mcSpriteBatch needs a new batch to be
            // created first.
            mcSpriteBatch = null;






            if (mGameIsExiting == false)
            {
                REGISTRY_DEBUG_SetSetting("ResetOnFreshBoot() - BEGIN");
                ResetOnFreshBoot(); // Only call after UnloadInGameAssets() is called
                REGISTRY_DEBUG_SetSetting("ResetOnFreshBoot() - END");

                REGISTRY_DEBUG_SetSetting("Returning back to the SplashScreen");
                // A non-exiting unload always ends in the splash state, so the following Update
                // and Draw calls take their splash-screen branches.
                SetGameState(Actions.GAMESTATE_SPLASH_SCREEN);
            }
        }

        /// <summary>
        /// The current state is kept as mPreviousGameState before it is overwritten. The
        /// year-change branch in Update reads that value, so two calls in a row lose the state from
        /// before the first call.
        /// </summary>
        public void SetGameState(Actions new_gamestate)
        {
            mPreviousGameState = mGameState;
            mGameState = new_gamestate;
        }
        public Actions GetGameState()
        {
            return mGameState;
        }
        
        /// <summary>
        /// Runs once per frame. In order, it records the time, stops early while suspended, counts
        /// stats, runs the one-time resolution cache, and applies any pending resolution change. It
        /// then runs callbacks and collection, handles input, and lets modal layers (debug menu,
        /// confirmation dialog, nag screen) claim the frame. Otherwise it updates the camera,
        /// projection and shared systems, then ends in exactly one game-state branch.
        /// </summary>
        protected override void Update(GameTime game_time)
        {
            #region Misc
            // mLastGameTime is set before any early return, so other code that reads it always
            // sees the current frame's time.
            mLastGameTime = game_time;



            // While suspended, only base.Update runs, so registered components keep ticking but
            // none of the game systems below advance.
            if (SuspendGameRequested() == true)
            {
                base.Update(game_time);
                return;
            }
            #endregion

            #region Per Second & Per Frame Stats
            mCurrentUpdateFrame++;
            mUpdatesPerFrame++;
            mMillisecondsPerFrame += game_time.ElapsedGameTime.Milliseconds;
            #endregion

            // This is a one-shot flag: the cache runs on the first non-suspended frame after the
            // flag is set, and the flag is cleared first.
            if (mCacheVarsBasedOnVideoResolution_OnceOnFreshBoot == true)
            {
                mCacheVarsBasedOnVideoResolution_OnceOnFreshBoot = false;
                CacheVarsBasedOnVideoResolution();
            }

            #region Change Video Resolution
            // A value of -1 means no change is pending. Any other value is a video-mode index that
            // is applied now, and the rest of this frame's update is skipped.
            if (ChangeVideoSettingsNextFrame != -1)
            {
                // Low-definition setups take the simple update path. A screenshot is always
                // requested along with the change.
                bool doSimpleUpdate = (!ShouldUseHiDefAssets());
                bool doTakeScreenShot = true;

                VideoResolutionChanged(ChangeVideoSettingsNextFrame, doSimpleUpdate, doTakeScreenShot);
                // Resetting to -1 stops the same change from being applied again on the next
                // frame.
                ChangeVideoSettingsNextFrame = -1; //Reset for future use

                REGISTRY_SetVideoModeSettings();

                base.Update(game_time);
                return;
            }
            #endregion


            #region Community Express
            // Make sure this (CE_SDK.RunCallbacks();) is called every frame
            CE_SDK.RunCallbacks();
            #endregion











            // Collection happens at the start of the frame, before input and the game systems run.
            if (mDoGarbageCollectionNextFrame)
            {
                Do_GarbageCollection();
            }




            // ProcessInput runs before mInputManager.Update, so room input sees the input
            // manager's state from before its own update this frame.
            ProcessInput(game_time);

            mInputManager.Update(game_time);






            #region Special Cases - Transition from game to main menu (Always fired down done regardless)
            // While exiting to the main menu, only the transition runs. This return also skips
            // base.Update, unlike the other early returns.
            if (mbIsExitingToMainMenu)
            {
                mGameTransitioners.TransitionFromGameToMainMenu(game_time);
                return;
            }
            #endregion
            #region Single Frame Message Updater
            // The saving message stays visible until two whole seconds of game time have
            // accumulated. The timer is then zeroed so the next save starts a fresh count.
            if (mDEBUG_ShowSavingMessage == true)
            {
                mDEBUG_ShowSavingMessage_Timer += game_time.ElapsedGameTime;
                if (mDEBUG_ShowSavingMessage_Timer.Seconds >= 2)
                {
                    mDEBUG_ShowSavingMessage = false;
                    mDEBUG_ShowSavingMessage_Timer = TimeSpan.Zero;
                }
            }
            #endregion












            // Audio and the main-menu selector fade only update once global assets are loaded,
            // because both depend on loaded content.
            if (mGlobalAssetsLoaded)
            {
                UpdateAudio(game_time);
            }


            if (mGlobalAssetsLoaded)
            {
                UpdateFESelectorTransparency_MainMenu(game_time);
            }












            // Debug Menu
            if (mDebugMenu != null && mDebugMenu.IsEnabled())
            {
                // While the debug menu is open, only the debug menu updates and the rest of the
                // game is frozen.
                mDebugMenu.Update(game_time);
                base.Update(game_time);
                return;
            }














            #region Confirmation Dialog
            // The confirmation dialog takes priority over every other dialog. Apart from the
            // dialog, only the fade, the audio manager and the GUI advance.
            if (IsConfirmationDialogEnabled())
            {
                mConfirmationDialog.Update(game_time);
                mFadeToBlackSystem.Update(game_time);
                mcAudioManager.Update(game_time);
                mGUIManager.Update(game_time);

                base.Update(game_time);
                return;
            }
            #endregion
            #region Message Dialog
            // The message dialog, bookkeeper, employees menu and pause menu are exclusive, so only
            // the first enabled one updates. Unlike the confirmation dialog, these do not return,
            // so the camera, particles and the state branch below still run.
            if (IsMessageDialogEnabled())
            {
                mMessageDialog.Update(game_time);
            }
            #endregion
            #region BookKeeper Menu
            else if (IsBookKeeperDialogEnabled())
            {
                mBookKeeper.Update(game_time);
            }
            #endregion
            #region Employees Menu
            else if (IsEmployeesMenuEnabled())
            {
                mEmployeesMenu.Update(game_time);
            }
            #endregion
            #region Pause Menu
            else if (IsPauseMenuEnabled())
            {
                mPauseMenu.Update(game_time);
            }
            #endregion
            #region Nag Screen
            else if (IsNagScreenActive())
            {
                // The nag screen returns even when mNagScreen is null, and in that case
                // base.Update is not called.
                if (mNagScreen != null)
                {
                    mNagScreen.Update(game_time);
                    base.Update(game_time);
                }

                return;
            }
            #endregion



            #region Editor / Free Cam
            // While an editor is attached, the camera manager is not updated and msViewMatrix
            // keeps its last value. ProcessInput also does nothing in this case.
            if (mSceneInterface.Editor != null && mSceneInterface.Editor.EditorAttached == true)
            {
                // Do nothing - let the Editor do it's thing
            }
            #endregion
            #region Camera Manager
            else
            {
                mCameraManager.Update(game_time);
                msViewMatrix = mCameraManager.GetCameraViewMatrix();
            }
            #endregion


            #region Garbage Collection - Overtimes Interaction Checker
            if (gUSE_EVDETIXS_STUFF)
            {
                Viewport the_adapter = GetViewPort();
            }
            #endregion

            // With letterboxing, the fixed letterbox ratio replaces the viewport's ratio, so the
            // projection matches the letterboxed area rather than the full back buffer.
            float aspect_ratio = base.GraphicsDevice.Viewport.AspectRatio;
            if (mLETTERBOXING_LetterboxingRequired)
            {
                aspect_ratio = mLETTERBOXING_AspectRatio;
            }


            #region Get Camera FOV
            float camera_fov = GetCameraFOV(game_time);
            #endregion

            // The field of view is given in degrees and converted to radians. The near plane is
            // 0.1 and the far plane is mVisibleDistance_Variable. This matrix and msViewMatrix are
            // read later by UpdateParticles and Draw.
            msProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(camera_fov), aspect_ratio, 0.1f, mVisibleDistance_Variable);

            



            if (mGlobalAssetsLoaded)
            {
                mFadeToBlackSystem.Update(game_time);
            }


            if (mGlobalAssetsLoaded)
            {
                // Particles update after the camera and projection matrices are refreshed, so they
                // receive this frame's matrices.
                UpdateParticles(game_time);
            }


            #region Save/Load Assets
            if (mGlobalAssetsLoaded)
            {
                mSaveLoadManager.Update(game_time);
            }
            #endregion



            #region _Avatar Manager
            // The avatar manager and scene interface update in every game state that reaches this
            // point.
            mAvatarManager.Update(game_time);
            #endregion
            #region _Scene Interface
            mSceneInterface.Update(game_time);
            #endregion
            #region __GUI Manager
            if (mGlobalAssetsLoaded)
            {
                mGUIManager.Update(game_time);
            }
            #endregion

            #region InGame General - Splash, Menus, Year Change
            #region __Splash Screen
            // Each state branch below ends with base.Update and returns. The splash screen itself
            // only updates once the splash game component reports that its display is complete.
            if (mGameState == Actions.GAMESTATE_SPLASH_SCREEN)
            {
                if (SplashScreenGameComponent.DisplayComplete == true)
                {
                    mSplashScreen.Update(game_time);
                }

                base.Update(game_time);
                return;
            }
            #endregion
            #region __Press Start Screen
            else if (mGameState == Actions.GAMESTATE_PRESS_START_SCREEN)
            {
                mPressStartScreen.Update(game_time);
                mFadeToBlackSystem.Update(game_time);

                base.Update(game_time);
                return;
            }
            #endregion
            #region __Main Menu
            else if (mGameState == Actions.GAMESTATE_MAIN_MENU)
            {
                mMainMenu.Update(game_time);

                base.Update(game_time);
                return;
            }
            #endregion
            #region __Year Change
            else if (mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE)
            {
                mYearChange.Update(game_time);
                // When ProcessInput reports false, the year-change screen is left. Arriving from
                // the main menu goes to the bookkeeper tutorial with its avatar enabled; arriving
                // from anywhere else returns to the game. mLastGameTime is this frame's game_time,
                // which was stored at the top of Update.
                bool click_through_detected = mYearChange.ProcessInput(game_time);
                if (click_through_detected == false)
                {
                    if (mPreviousGameState == Actions.GAMESTATE_MAIN_MENU)
                    {
                        EnableBookKeeperAvatar();
                        mGameTransitioners.TransitionFromLoadingScreenToBookKeeperTutorial(game_time);
                    }
                    else
                    {
                        mGameTransitioners.TransitionFromNewYearToGame(mLastGameTime);
                    }
                }

                base.Update(game_time);
                return;
            }
            #endregion
            #endregion


            #region Reset GameState
            else
            {
                // This branch covers GAMESTATE_GAME and any state not matched above. mFirstTimeIn
                // makes the loading message appear only once.
                if (mGameTransitioners.mFirstTimeIn == true)
                {
                    mGameTransitioners.mFirstTimeIn = false;
                    DisplayWhatsBeingLoaded("Main Game...");
                }



                // A machine purchase is completed here, on a frame after mBuyMachineOnNextFrame is
                // set, rather than at the moment it was requested.
                if (mBuyMachineOnNextFrame == true)
                {
                    BuyMachineConfirmed(game_time);
                }



                #region __Room
                if (mGlobalAssetsLoaded)
                {
                    mArcadeRoom.Update(game_time);
                }
                #endregion
                #region __Hud
                mHUD.Update(game_time);
                #endregion










                #region __Currency Manager
                mCurrencyComponent.Update(game_time);
                #endregion

                #region __Store Manager
                mStoreManager.Update(game_time);
                #endregion








                #region __Weather Manager
                mWeatherManager.Update(game_time);
                #endregion



                #region __Sim Engine
                mSimEngine.Update(game_time);
                #endregion
                #region __Achievements
                Update_Achievements(game_time);
                #endregion






                // The directional, ambient and point lighting systems update last, after the sim
                // engine and weather for this frame.
                mLightingSystem_Directional.Update(game_time);
                mLightingSystem_Ambient.Update(game_time);
                mLightingSystem_Point.Update(game_time);




                base.Update(game_time);
                return;
            }
            #endregion
        }

        /// <summary>
        /// Returns true only while the window is inactive, and suspends the game on the first
        /// inactive frame. When the window is active again, the game resumes only if all six menus
        /// and dialogs exist and none is enabled. Otherwise it stays suspended, but the method
        /// still returns false, so Update continues.
        /// </summary>
        private bool SuspendGameRequested()
        {
            if (this.IsActive == false)
            {
                if (IsGameSuspended() == false)
                {
                    SuspendGame(true);
                }
                return true;
            }
            
            else if (this.IsActive == true)
            {
                if (IsGameSuspended() == true)
                {
                    if (mPauseMenu != null && IsPauseMenuEnabled() == false &&
                        mEmployeesMenu != null && IsEmployeesMenuEnabled() == false &&
                        mConfirmationDialog != null && IsConfirmationDialogEnabled() == false &&
                        mMessageDialog != null && IsMessageDialogEnabled() == false &&
                        mBookKeeper != null && IsBookKeeperDialogEnabled() == false &&
                        mDebugMenu != null && mDebugMenu.IsEnabled() == false)
                    {
                        SuspendGame(false);
                        // Resetting the elapsed time keeps the time spent inactive from arriving
                        // as one large step on the next frame.
                        this.ResetElapsedTime();
                    }
                }
            }
            return false;
        }





        #region User Preferences //Sets/Gets User Volume Controls
        /// <summary>
        /// Clamps the volume to the range 0..1 (for example, 1.4 becomes 1 and -0.2 becomes 0),
        /// stores it in the preferences, and applies it to the music category.
        /// </summary>
        public void SetUserPreferences_MusicVolume(float volume)
        {
            if (volume < 0) volume = 0;
            if (volume > 1) volume = 1f;

            mUserPreferences.mMusicVolume = volume;
            mcAudioManager.SetVolume(mcAudioManager.mCategory_Music, volume);
        }
        public float GetUserPreferences_MusicVolume()
        {
            return mUserPreferences.mMusicVolume;
        }
        /// <summary>
        /// Reapplies the stored music volume to the audio manager. Game_StartNewOrResume uses this
        /// to restore the user's music level.
        /// </summary>
        public void ResetUserPreferences_MusicVolume()
        {
            float volume = mUserPreferences.mMusicVolume;
            SetUserPreferences_MusicVolume(volume);
        }

        /// <summary>
        /// One effects value drives both the default and ambient-loop categories, clamped the same
        /// way as the music volume.
        /// </summary>
        public void SetUserPreferences_EffectsVolume(float volume)
        {
            if (volume < 0) volume = 0;
            if (volume > 1) volume = 1f;

            mUserPreferences.mEffectsVolume = volume;
            mcAudioManager.SetVolume(mcAudioManager.mCategory_Default, volume);
            mcAudioManager.SetVolume(mcAudioManager.mCategory_AmbientLoops, volume);
        }
        public float GetUserPreferences_EffectsVolume()
        {
            return mUserPreferences.mEffectsVolume;
        }
        public void ResetUserPreferences_EffectsVolume()
        {
            float volume = mUserPreferences.mEffectsVolume;
            SetUserPreferences_EffectsVolume(volume);
        }

        /// <summary>
        /// This flag and the ones below are only stored in mUserPreferences; none of this code
        /// applies them.
        /// </summary>
        public void SetUserPreferences_PlayUsersMusic(bool state)
        {
            mUserPreferences.mPlayUsersMusic = state;
        }
        public bool GetUserPreferences_PlayUsersMusic()
        {
            return mUserPreferences.mPlayUsersMusic;
        }

        public void SetUserPreferences_InvertXAxis(bool state)
        {
            mUserPreferences.mInvertXAxis = state;
        }
        public bool GetUserPreferences_InvertXAxis()
        {
            return mUserPreferences.mInvertXAxis;
        }

        public void SetUserPreferences_ControllerVibration(bool state)
        {
            mUserPreferences.mControllerVibration = state;
        }
        public bool GetUserPreferences_ControllerVibration()
        {
            return mUserPreferences.mControllerVibration;
        }
        #endregion










        #region Main Update Functions
        /// <summary>
        /// Gives every particle system the camera position, an identity world matrix and the
        /// current view and projection matrices, then advances them all by the elapsed seconds as a
        /// float.
        /// </summary>
        private void UpdateParticles(GameTime game_time)
        {
            if (mcParticleSystemManager == null)
            {
                return;
            }

            mcParticleSystemManager.SetCameraPositionForAllParticleSystems(GetCameraPosition());
            Matrix world_matrix = Matrix.Identity;
            mcParticleSystemManager.SetWorldViewProjectionMatricesForAllParticleSystems(world_matrix, msViewMatrix, msProjectionMatrix);


            mcParticleSystemManager.UpdateAllParticleSystems((float)game_time.ElapsedGameTime.TotalSeconds);
        }


        /// <summary>
        /// Places the audio listener at the camera, facing the camera's forward direction with
        /// world-up, then updates the audio manager. mAudioCameraObject is also handed out by
        /// GetAudioCameraObject.
        /// </summary>
        private void UpdateAudio(GameTime game_time)
        {

            if (mcAudioManager == null)
            {
                return;
            }

            mAudioCameraObject.Position = GetCameraPosition();
            mAudioCameraObject.Forward = mCameraManager.GetCameraViewMatrix().Forward;
            mAudioCameraObject.Up = Vector3.Up;
            // A view position of exactly zero gets a zero forward vector, overriding the direction
            // taken from the view matrix.
            if (mCameraManager.mViewPosition == Vector3.Zero) //Cutscenes
            {
                mAudioCameraObject.Forward = Vector3.Zero;
            }






            // AudioEmitters/Listeners Are Updated Via Properties
            mcAudioManager.Listener.Position = mAudioCameraObject.Position;
            // The listener is copied from mAudioCameraObject after the cutscene check, so it gets
            // the possibly zeroed forward vector.
            mcAudioManager.Listener.Forward = mAudioCameraObject.Forward;
            mcAudioManager.Listener.Up = mAudioCameraObject.Up;

            // Update the Audio System
            mcAudioManager.Update(game_time);

        }
        #endregion















        /// <summary>
        /// Before the splash component finishes, only base.Draw runs; while mSplashScreen is still
        /// showing, only the 2D text is drawn. After that, each frame renders the SunBurn 3D scene
        /// (skybox, scene, particles), then optional stats, the 2D layer, the FPS counter and any
        /// pending screenshot.
        /// </summary>
        protected override void Draw(GameTime game_time)
        {
            #region SplashScreen Before & During

            if (SplashScreenGameComponent.DisplayComplete == false)
            {
                base.Draw(game_time);
                return;
            }

            if (mSplashScreen.DisplayComplete() == false)
            {
                DrawText(mGraphics);

                base.Draw(game_time);
                return;
            }
            #endregion

            #region Per Second & Per Frame Stats
            mCurrentDrawFrame++;
            mDrawsPerFrame++;
            #endregion

            #region Draw a Frame










            #region Draw 3D Scene - SunBurn

            // Set 3D information
            mSceneState.BeginFrameRendering(msViewMatrix, msProjectionMatrix, game_time, mEnvironment, mFrameBuffers, true);

            // Render 3D Scene
            mSceneInterface.BeginFrameRendering(mSceneState);




            {
                mSkyboxManager.RenderSky(mSceneState, mGraphics);

                // Sampler slot 0 is set to PointClamp after the skybox and before the main scene
                // render.
                mGraphics.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
                mSceneInterface.RenderManager.Render();
            }


            #region Particles
            if (mcParticleSystemManager != null)
            {
                // Particles are drawn inside the scene's begin and end calls, so they use the same
                // frame state as the 3D scene.
                mcParticleSystemManager.DrawAllParticleSystems();
            }
            #endregion

            // All 3D Stuff Gets Drawn Now
            mSceneInterface.EndFrameRendering();
            mSceneState.EndFrameRendering();
            #endregion







            #region SunBurn Stats
            if (mDebugMenu.mDebugOption_ShowSunburnStats == true)
            {
                SystemConsole.Render(SystemStatisticCategory.All, true, false, new Vector2(FRAMES_PER_SECOND, 120), Vector2.One, Color.White, game_time);
            }
            #endregion





            #region Draw Sprites, GUI (Tips, HUD, Menus ETC)
            // The 2D text and GUI are drawn after the 3D scene so they appear on top of it.
            DrawText(mGraphics);
            #endregion




            #region FPS Counter
            if (mForceFrameRateCounterOn == true)
            {
                SystemConsole.Render(SystemStatisticCategory.Totals | SystemStatisticCategory.Timing, true, false, new Vector2(30, 20), new Vector2(1, 1), Color.White, game_time);
            }
            #endregion






            if (mTakeScreenShotNextFrame == true)
            {
                // The screenshot is taken after every layer has been drawn, so it captures the
                // complete frame.
                TakeScreenShot();
            }




            #endregion





            base.Draw(game_time);
        }

        /// <summary>
        /// Compares GC.GetTotalMemory(false) with the last snapshot. If memory grew, the growth in
        /// KB is divided by BACKGROUND_THREAD_SLEEP_TIMER, or by _updatesPerSecond when that
        /// constant is not positive. For example, growth of 2,048,000 bytes is 2000 KB, and with a
        /// divisor of 4 the result is 500. When memory shrinks, the previous average is kept.
        /// </summary>
        public void GarbageCollectionStatsUpdate()
        {
            long current_amount_in_bytes = System.GC.GetTotalMemory(false);
            if (current_amount_in_bytes > _garbageAmountAtLastFPSUpdate)
            {
                float garbage_created_in_kb = (current_amount_in_bytes - _garbageAmountAtLastFPSUpdate) / 1024f;
                int seconds_this_garbage_was_collected = BACKGROUND_THREAD_SLEEP_TIMER; 
                seconds_this_garbage_was_collected = (seconds_this_garbage_was_collected > 0) ? seconds_this_garbage_was_collected : _updatesPerSecond;
                _garbageAverageCreatedPerUpdateInKB = garbage_created_in_kb / seconds_this_garbage_was_collected;
            }
            // The snapshot and the update counter are reset on every call, whether memory grew or
            // not.
            _garbageAmountAtLastFPSUpdate = current_amount_in_bytes;
            _updatesPerSecond = 0;
        }

        #region Input Handler
        /// <summary>
        /// Nothing is processed while an editor is attached. Positional room input is only handled
        /// in GAMESTATE_GAME.
        /// </summary>
        private void ProcessInput(GameTime game_time)
        {
            if (mSceneInterface.Editor != null && mSceneInterface.Editor.EditorAttached == true)
            {
                return;
            }


            #region InputManager
            mInputManager.ProcessInput(game_time);
            #endregion

            #region ArcadeRoom Positional Input Control
            if (mArcadeRoom != null && mGameState == Actions.GAMESTATE_GAME)
            {
                mArcadeRoom.ProcessInput(game_time);
            }
            #endregion
        }
        #endregion

        #region Game Reset State
        public void SignPlayerOut()
        {
            SetServerName("");
            ResetAudioVolume();
        }
        /// <summary>
        /// Returns the game to the press-start screen. It ends the game only if one is running,
        /// then switches state, stops audio, clears names and messages, restores the default date,
        /// resets the camera and front-end screens, and unloads the avatars.
        /// </summary>
        public void ResetToPressStartScreen(GameTime game_time)
        {
            DisplayWhatsBeingLoaded("Game::ResetToPressStartScreen()");




            if (mGameState == Actions.GAMESTATE_GAME)
            {
                Game_End(game_time);
            }






            // SetGameState records the old state as previous, so that value is still available
            // after this reset.
            SetGameState(Actions.GAMESTATE_PRESS_START_SCREEN);
            mcAudioManager.StopAllAudio();
            mScoresAlreadyLoadedAtPressStartScreen = false;


            SetServerName("");

            mSaveLoadManager.SetStorageDeviceDisconnectedState(false); //When done at the Pressed Start Screen, the user could switch storage devices
            SetOnlineSystemMessage("");
            SetOnlineSystemMessage_Detailed("");

            SetArcadeName("");




            mSimEngine.SetDefaultDate();


            DisableAllCustomizedItems();

            mCameraManager.ResetToPressStartScreen();
            mPressStartScreen.ResetToPressStartScreen();
            mMainMenu.ResetToPressStartScreen();



            mAvatarManager.UnloadAvatars();
        }


        /// <summary>
        /// Loads the save. On success, the machines' playable amounts are recalculated; on failure,
        /// the default date and the name-entry sim time are used. The lights and skybox are updated
        /// only after that date choice.
        /// </summary>
        public void LoadGameAndAvatarsAfterUserPressesStart(GameTime game_time)
        {
            REGISTRY_DEBUG_SetSetting("LoadGameAndAvatarsAfterUserPressesStart() - BEGIN");

            bool loading_successfull = false;
            if (LoadGame(game_time) == true)
            {
                loading_successfull = true;
                mArcadeRoom.UpdateAllMachinesPhysicallyPlayableAmount();
            }
            if (loading_successfull == false)
            {
                SimEngine_SetDefaultDate();



                SetSimTime_ForNameEntryScreen();
            }






            mLightingSystem_Directional.Update(game_time);
            mLightingSystem_Ambient.Update(game_time);
            mLightingSystem_Point.Update(game_time);






            // The skybox is chosen from the current time, which was just set either by the loaded
            // save or by the default date.
            mSkyboxManager.EnableSkyboxBasedOnCurrentTime(game_time);



            #region Sign In Check
            if (mGlobalAssetsLoaded && IsSignInRequired())
            {
            }
            #endregion


            // Avatars are notified last, after loading, lighting and the skybox are done.
            mAvatarManager.PressStartActivated();

            REGISTRY_DEBUG_SetSetting("LoadGameAndAvatarsAfterUserPressesStart() - END");
        }

        /// <summary>
        /// The sim engine handles its own exit to the main menu before it is disabled.
        /// </summary>
        public void QuitToMainMenu(GameTime game_time)
        {
            mSimEngine.QuitToMainMenu(game_time);
            DisableSimEngine();
        }


        /// <summary>
        /// Starts a new game: runs the shared reset, sets every subsystem to its new-game defaults,
        /// then requests a garbage collection.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            #region Reset Call
            Game_StartNewOrResume(game_time);
            #endregion




            #region Game Unplayed Special Functions
            SetAllGameValuesToDefault(game_time);
            #endregion





            Request_GarbageCollection();
        }
        /// <summary>
        /// Resumes a saved game: runs the shared reset, then calls Game_Resume on each subsystem in
        /// a fixed order, then requests a garbage collection. This list includes the audio manager
        /// but not the pause menu.
        /// </summary>
        public void Game_Resume(GameTime game_time)
        {
            #region Reset Call
            Game_StartNewOrResume(game_time);
            #endregion




            #region Game Resume Special Functions
            mMainMenu.Game_Resume(game_time);
            mArcadeRoom.Game_Resume(game_time);
            mSimEngine.Game_Resume(game_time);
            mCurrencyComponent.Game_Resume(game_time);
            mStoreManager.Game_Resume(game_time);
            mAchievementManager.Game_Resume(game_time);
            mEnvironmentManager.Game_Resume(game_time);
            mSkyboxManager.Game_Resume(game_time);
            mAvatarManager.Game_Resume(game_time);
            mHUD.Game_Resume(game_time);
            mBookKeeper.Game_Resume(game_time);
            mCameraManager.Game_Resume(game_time);
            mEmployeesMenu.Game_Resume(game_time);
            mcAudioManager.Game_Resume(game_time);
            #endregion





            Request_GarbageCollection();
        }
        /// <summary>
        /// Shared by new and resumed games. It clears any queued buy, sell or repair machine, turns
        /// off the free camera, sets the visible distance to 20, and reapplies the stored music
        /// volume.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time)
        {
            mBuyMachineInCue_Definition = null;
            mSellMachineInCue_Definition = null;
            mRepairMachineInCue_Definition = null;






            mDebugMenu.mDebugOption_FreeCam = false;





            SetVisibleDisance(20f);
            ResetUserPreferences_MusicVolume();
        }

        /// <summary>
        /// Ends a running game: turns off the free camera, calls Game_End on nine subsystems, then
        /// requests a garbage collection. ResetToPressStartScreen only calls this while the state
        /// is GAMESTATE_GAME.
        /// </summary>
        public void Game_End(GameTime game_time)
        {
            mDebugMenu.mDebugOption_FreeCam = false;






            #region Game End Special Functions
            mcAudioManager.Game_End(game_time);
            mCameraManager.Game_End(game_time);
            mMainMenu.Game_End(game_time);
            mAvatarManager.Game_End(game_time);
            mArcadeRoom.Game_End(game_time);
            mSimEngine.Game_End(game_time);
            mCurrencyComponent.Game_End(game_time);
            mBookKeeper.Game_End(game_time);
            mAchievementManager.Game_End(game_time);
            #endregion
            Request_GarbageCollection();
        }



        /// <summary>
        /// Calls Game_StartNew on fourteen subsystems, with the sim engine first. Game_StartNew
        /// calls this after the shared reset.
        /// </summary>
        public void SetAllGameValuesToDefault(GameTime game_time)
        {
            #region Game Played Special Functions
            mSimEngine.Game_StartNew(game_time);
            mMainMenu.Game_StartNew(game_time);
            mArcadeRoom.Game_StartNew(game_time);
            mCurrencyComponent.Game_StartNew(game_time);
            mStoreManager.Game_StartNew(game_time);
            mAchievementManager.Game_StartNew(game_time);
            mEnvironmentManager.Game_StartNew(game_time);
            mSkyboxManager.Game_StartNew(game_time);
            mAvatarManager.Game_StartNew(game_time);
            mHUD.Game_StartNew(game_time);
            mBookKeeper.Game_StartNew(game_time);
            mCameraManager.Game_StartNew(game_time);
            mEmployeesMenu.Game_StartNew(game_time);
            mPauseMenu.Game_StartNew(game_time);
            #endregion
        }
        #endregion

        // Debug
        public bool IsShowDebugInfo()
        {
            return mDebugMenu.mDebugOption_ShowDebugInfo;
        }

        public IAudioEmitter GetAudioCameraObject()
        {
            return mAudioCameraObject;
        }





        public ObjectEntity GetArcadeWorld()
        {
            return mArcadeRoom;
        }

        /// <summary>
        /// Replaces the caller's texture reference with a freshly loaded texture. Clearing the
        /// reference first only drops it. With HD assets the path gets a suffix, so "Textures/Logo"
        /// loads "Textures/Logo_HD".
        /// </summary>
        public void JustLoadObjectProperly(ref Texture2D file_object, string file_path)
        {
            if (file_object != null)
            {
                file_object = null;
            }

            if (ShouldUseHiDefAssets())
            {
                file_path += "_HD";
            }

            file_object = mContentRepository.Load<Texture2D>(file_path);
        }
        /// <summary>
        /// Resizes a loaded texture for the current resolution. It computes the target size with
        /// the HD or low-res helpers, creates a render target using the back-buffer format,
        /// multisample count and usage plus 24-bit depth, stretches the texture into it, and hands
        /// the render target back as the texture. It needs a non-null file_object and an existing
        /// mcSpriteBatch.
        /// </summary>
        public void JustScaleLoadedObjectProperly(ref Texture2D file_object)
        {
            // Calculate the proper resized width and height
            int width = 0;
            int height = 0;
            if (ShouldUseHiDefAssets())
            {
                width = CalculateWidthBasedOnResolution_ForHighResTextures(file_object.Width);
                height = CalculateHeightBasedOnResolution_ForHighResTextures(file_object.Height);
            }
            else
            {
                width = CalculateWidthBasedOnResolution_ForLowResTextures(file_object.Width);
                height = CalculateHeightBasedOnResolution_ForLowResTextures(file_object.Height);
            }




            PresentationParameters pp = base.GraphicsDevice.PresentationParameters;
            RenderTarget2D renderTarget = new RenderTarget2D(
                GraphicsDevice,
                width,
                height,
                false,
                pp.BackBufferFormat,
                DepthFormat.Depth24,
                pp.MultiSampleCount,
                pp.RenderTargetUsage);

            Rectangle renderRect = new Rectangle(0, 0, width, height);

            GraphicsDevice.SetRenderTarget(renderTarget);

            // Render the texture to the render target at the specified resolution.
            mcSpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            mcSpriteBatch.Draw(file_object, renderRect, Color.White);
            mcSpriteBatch.End();

            // Rendering is switched back to the back buffer before the render target is used as a
            // texture.
            GraphicsDevice.SetRenderTarget(null);

            // Set the XNATexture2D to the newly created render target
            file_object = renderTarget;
        }
    }
}
