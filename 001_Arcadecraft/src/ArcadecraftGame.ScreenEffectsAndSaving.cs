/*
 * Draws the per-frame text layer, runs screen fades and dimming, sets frame-rate and
 * garbage-collection behaviour, scales positions and sizes to the screen resolution, and drives
 * saving and loading. DrawText opens one immediate-mode sprite batch, optionally with the
 * letterbox transform, and lets each screen, menu and manager draw its text in call order, so
 * later calls appear on top. Saving and loading go through mSaveLoadManager. Serialize handles
 * both directions: it reads when no writer is given and writes otherwise, walking one fixed,
 * ordered list of components. Most other members pass calls straight through to the owning menus,
 * managers and the fade system.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework.Net;
using System.IO;
using EasyStorage;

using SkinnedModel;

namespace Arcadecraft
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws all text for one frame inside a single Begin/End pair. Because the batch uses
        /// SpriteSortMode.Immediate, each DrawText call is drawn as it is made, so the order of
        /// calls below is the stacking order on screen.
        /// </summary>
        private void DrawText(GraphicsDeviceManager graphics)
        {
            if (mLETTERBOXING_LetterboxingRequired)
            {
                // With letterboxing on, every string in this pass goes through
                // mLETTERBOX_Transform, so text stays aligned with the letterboxed image instead
                // of the raw back buffer.
                mcSpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, null, null, null, null, mLETTERBOX_Transform);
            }
            else
            {
                mcSpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            }

            #region Nag Screen Logic
            // While the nag screen is active, everything down to the delivering message is skipped
            // and only the nag screen's text is drawn. The debug menu, saving message, watermark
            // and console after the region are drawn in both cases.
            if (IsNagScreenActive() == false)
            {
            #endregion Nag Screen Logic

            mCameraManager.DrawText(mGraphics, mcSpriteBatch);

            // Only one of these full-screen states draws its text. Every other state, including
            // gameplay, falls through to the avatar and room text in the final branch.
            if (mGameState == Actions.GAMESTATE_PRESS_START_SCREEN)
            {
                mPressStartScreen.DrawText(mGraphics, mcSpriteBatch);
            }
            else if (mGameState == Actions.GAMESTATE_SPLASH_SCREEN)
            {
                mSplashScreen.DrawText(mGraphics, mcSpriteBatch);
            }
            else if (mGameState == Actions.GAMESTATE_MAIN_MENU)
            {
                mMainMenu.DrawText(mGraphics, mcSpriteBatch);
            }
            else if (mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE)
            {
                mYearChange.DrawText(mGraphics, mcSpriteBatch);
            }
            else
            {
                // Either debug hide option suppresses the avatar, currency, room and audio text,
                // so the remaining item can be inspected on its own.
                if (IsDebugMenu_IsHideAllButCurrentMachine() == false &&
                    IsDebugMenu_IsHideAllButAvatars() == false)
                {
                    mAvatarManager.DrawText(mGraphics, mcSpriteBatch);

                    // Machine labels and the HUD are drawn only during active gameplay, not in the
                    // other states that reach this branch.
                    if (mGameState == Actions.GAMESTATE_GAME)
                    {
                        mArcadeRoom.DrawArcadeMachineText(mcSpriteBatch);
                        mHUD.DrawText(mcSpriteBatch);
                    }

                    mCurrencyComponent.DrawText(mcSpriteBatch);

                    mArcadeRoom.DrawText(mcSpriteBatch);

                    mcAudioManager.DrawText(mcSpriteBatch);
                }
            }

            // Overlays that use globally loaded assets are skipped until mGlobalAssetsLoaded is
            // true. This keeps them from touching menus that do not exist yet during startup.
            if (mGlobalAssetsLoaded == true)
            {
                // Arcade Menu
                mFadeToBlackSystem.DrawText(mGraphics, mcSpriteBatch);
                if (mGameState == Actions.GAMESTATE_GAME)
                {
                    mSimEngine.DrawText(mGraphics, mcSpriteBatch);

                    DrawText_Achievements(mcSpriteBatch);

                    mPauseMenu.DrawText(mGraphics, mcSpriteBatch);
                    mStoreManager.DrawText(mcSpriteBatch);

                    mEmployeesMenu.DrawText(mGraphics, mcSpriteBatch);

                    mArcadeRoom.DrawArcadeRoomInfoText(mcSpriteBatch);

                    // While the screen is dimmed and one of the listed menus is open, the HUD UI
                    // elements are drawn again after the menus, on top of the dim layer.
                    if (IsDimScreenEnabled())
                    {
                        if (IsDebugMenu_IsHideAllButCurrentMachine() == false &&
                            IsDebugMenu_IsHideAllButAvatars() == false)
                        {
                            if ((IsSummaryScreenEnabled()) ||
                                (IsArcadeRoomInfoEnabled()) ||
                                (IsManufacturersListActive()) ||
                                (IsManufacturersGamesActive()) ||
                                (IsPauseMenuEnabled()) ||
                                (IsAchievementsEnabled()) ||
                                (IsEmployeesMenuEnabled()) ||
                                (IsCustomizeArcadeMenuSelectionActive()) ||

                                (IsCustomizeArcadeItemSelectionActive()))
                            {
                                mHUD.DrawUIElements(mcSpriteBatch);
                            }
                        }
                    }
                }

                mConfirmationDialog.DrawText(mGraphics, mcSpriteBatch);
                mMessageDialog.DrawText(mcSpriteBatch);

                if (IsDebugMenu_IsHideAllButCurrentMachine() == false &&
                    IsDebugMenu_IsHideAllButAvatars() == false)
                {
                    mBookKeeper.DrawText(mcSpriteBatch);
                }

                mGUIManager.DrawText(mcSpriteBatch);
            }

            // If we have bought one, display it
            if (mBuyMachineOnNextFrame)
            {
                // The message shows while a purchase is queued for the next frame. A queued item
                // whose mFakeGameTitle matches CHRISTMAS_TREE_STRING gets its own wording.
                string delivering_text = DELIVERING_YOUR_MACHINE_STRING;
                if (mBuyMachineInCue_Definition.mFakeGameTitle == CHRISTMAS_TREE_STRING)
                {
                    delivering_text = DELIVERING_YOUR_CHRISTMAS_TREE_STRING;
                }
                int y_pos = SCREEN_HEIGHT_CENTER;
                SpriteFont font = mcFont_28;
                Vector2 vec_pos = new Vector2(SCREEN_WIDTH_CENTER, y_pos);
                Vector2 size = font.MeasureString(delivering_text);
                // Centres the text horizontally by moving it left by half its measured width. For
                // example, a centre of 640 and a string 300 wide put X at 490. The top edge sits
                // at the vertical centre, so the text is not centred vertically.
                vec_pos.X = vec_pos.X - (size.X / 2);
                DrawStringWithShadow(mcSpriteBatch,
                                    font,
                                    delivering_text,
                                    vec_pos,
                                    Color.Red);
            }

            #region Nag Screen Logic
            }
            else
            {
                if (mNagScreen != null)
                {
                    mNagScreen.DrawText(mcSpriteBatch);
                }
            }
            #endregion Nag Screen Logic

            mDebugMenu.DrawText(mGraphics, mcSpriteBatch);

            #region Debug
            if (mDEBUG_ShowSavingMessage)
            {
                // The position is a fraction of the current screen size, cut to whole pixels. A
                // fraction of 0.5 on a 1280-wide screen gives x = 640.
                float x = 0 + ((int)((gScreenSize_Width * mDEBUG_SHOW_SAVING_MESSAGE_X)));
                float y = 0 + ((int)((gScreenSize_Height * mDEBUG_SHOW_SAVING_MESSAGE_Y)));
                mcSpriteBatch.DrawString(mcFont_12, "Saving...", new Vector2(x, y), Color.Yellow);
            }
            #endregion Debug

            DrawWatermarkInfo();

            // Draw console
            mcSpriteBatch.DrawString(mcFont_12, gConsolePrint_String, new Vector2(gConsolePrint_XPos, gConsolePrint_YPos), Color.Yellow);

            // Flushes the batch. It must run before mcSpriteBatch can be begun again for the next
            // frame.
            mcSpriteBatch.End();
        }

        /// <summary>
        /// Prints frame timing counters and then resets several of them to zero. Each value shown
        /// is therefore the count gathered since the previous call. The method calls DrawString
        /// without Begin, so the caller must already have begun mcSpriteBatch.
        /// </summary>
        private void DrawDebugTextToFindSluggishness()
        {
            float x = 30;
            float y = 400;

            string debug_text = "";
            if (mIsRunningSlowly)
            {
                debug_text = "IsRunningSlowly = true";
            }
            else
            {
                debug_text = "IsRunningSlowly = false";
            }
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);
            y += 18;

            debug_text = "Update Frame: " + mCurrentUpdateFrame;
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);
            y += 18;

            debug_text = "Updates Per Frame: " + mUpdatesPerFrame;
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);
            // Cleared right after printing, so the next call shows only the updates counted since
            // this one.
            mUpdatesPerFrame = 0;
            y += 18;

            debug_text = "Milliseconds Per Frame: " + mMillisecondsPerFrame;
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);
            mMillisecondsPerFrame = 0;
            y += 18;

            debug_text = "Draw Frame: " + mCurrentDrawFrame;
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);
            y += 18;

            debug_text = "Draws Per Frame: " + mDrawsPerFrame;
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);
            y += 18;

            // Shows which of two render presets is active, based on
            // mSunburnSettingsSetForRunningSlowly.
            if (mSunburnSettingsSetForRunningSlowly == false)
            {
                debug_text = "Sunburn Preferences: Default";
            }
            else
            {
                debug_text = "Sunburn Preferences: Shadows Disabled";
            }
            mcSpriteBatch.DrawString(mcFont_12, debug_text, new Vector2(x, y), Color.Yellow);

            mDrawsPerFrame = 0;
        }

        /// <summary>
        /// Both setters read the distance back from mEnvironment, so mVisibleDistance_Variable
        /// always ends up equal to the value the environment actually holds.
        /// </summary>
        public void ResetVisibleDistance()
        {
            mEnvironment.VisibleDistance = mVisibleDistance_Fixed;
            mVisibleDistance_Variable = mEnvironment.VisibleDistance;
        }
        public void SetVisibleDisance(float distance)
        {
            mEnvironment.VisibleDistance = distance;
            mVisibleDistance_Variable = mEnvironment.VisibleDistance;
        }

        /// <summary>
        /// The test is inclusive: a point exactly dist away from the segment counts as touching it.
        /// </summary>
        public bool LineIntersectPoint(Vector3 A, Vector3 B,
                                      Vector3 p, float dist)
        {
            float distance = DistanceLineSegmentToPoint(A, B, p);
            if (distance <= dist)
            {
                return true;
            }
            return false;
        }

        private float DistanceLineSegmentToPoint(Vector3 A, Vector3 B,
                                                Vector3 p)
        {
            // The edge is normalised so that f below is a signed length along the segment,
            // measured from A.
            Vector3 edge = B - A;
            edge.Normalize();
            // Equal to Dot(p - A, edge): the projection of p onto the segment's line, measured
            // from A.
            float f = Vector3.Dot(p, edge) - Vector3.Dot(A, edge);
            Vector3 Q;
            // Clamps the closest point to the segment. For example, with A=(0,0,0), B=(10,0,0) and
            // p=(12,3,0), f is 12, which is past the length 10, so Q becomes B and the result is
            // sqrt(4+9), about 3.61.
            if (f < 0.0f) Q = A;
            else if (f > Vector3.Distance(A, B)) Q = B;
            else Q = A + f * edge;
            float dist = Vector3.Distance(Q, p);
            return dist;
        }

        #region Debug Menu

        public bool IsDebugMenuActive()
        {
            return mDebugMenu.IsEnabled();
        }
        public bool IsDebugMenu_FreeCam()
        {
            return mDebugMenu.mDebugOption_FreeCam;
        }
        public void FreeCamEnabled()
        {
            mEnvironmentManager.FreeCamEnabled();
        }
        public void FreeCamDisabled()
        {
            mEnvironmentManager.FreeCamDisabled();
        }



        /// <summary>
        /// A fixed time step plus vsync makes Update run at a steady rate tied to the display
        /// refresh.
        /// </summary>
        public void LockFrameRate()
        {
            IsFixedTimeStep = true;
            mGraphics.SynchronizeWithVerticalRetrace = true;
            // One tick is 100 nanoseconds, so 166667 ticks is 16.6667 ms, one sixtieth of a
            // second.
            TargetElapsedTime = TimeSpan.FromTicks(166667L); //60FPS
        }
        public void UnlockFrameRate()
        {
            // Update and Draw then run as fast as possible. TargetElapsedTime is left as it was,
            // but it has no effect while IsFixedTimeStep is false.
            IsFixedTimeStep = false;
            mGraphics.SynchronizeWithVerticalRetrace = false;
        }

        #endregion Debug Menu

        /// <summary>
        /// Scales a per-frame timer value by the real elapsed milliseconds. The combined factor is
        /// 0.0625 / 2, which is 1/32.
        /// </summary>
        public float GetFrameBasedTimer(GameTime game_time, float timer)
        {
            // Sprites are updated in update, so their framerate is orthagonal to rendering.
            // Therefore, sprite animations must use timers scaled to game time.
            float time = (float)(timer * game_time.ElapsedGameTime.TotalMilliseconds * 0.0625);

            // Worked example: timer 1 at a 16.67 ms frame gives 16.67 * 0.0625 ≈ 1.04, which
            // halves to about 0.52.
            return time / 2;
        }

        public void DrawFESelector_MainMenu(SpriteBatch sprite_batch, int x_pos, int y_pos)
        {
            mMainMenu.DrawFESelector(sprite_batch, x_pos, y_pos);
        }
        public void UpdateFESelectorTransparency_MainMenu(GameTime game_time)
        {
            mMainMenu.UpdateFESelectorTransparency(game_time);
        }
        public void DrawFESelector_StoreManager(SpriteBatch sprite_batch, int x_pos, int y_pos)
        {
            mStoreManager.DrawFESelector(sprite_batch, x_pos, y_pos);
        }
        public void UpdateFESelectorTransparency_StoreManager(GameTime game_time)
        {
            mStoreManager.UpdateFESelectorTransparency(game_time);
        }
        public void UpdateLoadingScreenTransparency(GameTime game_time)
        {
            mYearChange.UpdateTransparency(game_time);
        }

        public Texture2D GetCheckmarkBoxTexture()
        {
            return mMainMenu.GetCheckmarkBoxTexture();
        }
        public Texture2D GetCheckMarkTexture()
        {
            return mMainMenu.GetCheckMarkTexture();
        }

        public void GuideIsUp_PauseGame(GameTime game_time)
        {
        }
        public void ControllerDisconnected_PauseGame(GameTime game_time)
        {
        }

        /// <summary>
        /// Only sets a flag. The collection itself runs later, in Do_GarbageCollection, which
        /// clears that flag.
        /// </summary>
        public void Request_GarbageCollection()
        {
            mDoGarbageCollectionNextFrame = true;
        }
        private void Do_GarbageCollection()
        {
            mDoGarbageCollectionNextFrame = false;
            // Collecting, waiting for finalizers and collecting again also reclaims objects that
            // were only released when their finalizers ran.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // GetTotalMemory(false) reads the heap size without forcing another collection. For
            // example, 2048000 bytes is reported as "2000.0" KB, formatted for the current
            // culture.
            DisplayWhatsBeingLoaded("GC KB Allocated: " + (GC.GetTotalMemory(false) / 1024.0f).ToString("0.0", System.Globalization.CultureInfo.CurrentCulture));
        }

        // Fade To Black
        public void DoFadeToBlack(float speed, int fade_to_black_return_function)
        {
            // The texture must be chosen before the fade starts. Fade-to-white reuses the same
            // black-fade routine and differs only in the texture it selects.
            SetFadeToBlackTextureToUse_Black();
            mFadeToBlackSystem.DoFadeToBlack(speed, fade_to_black_return_function);
        }
        public void DoFadeToWhite(float speed, int fade_to_black_return_function)
        {
            SetFadeToBlackTextureToUse_White();
            mFadeToBlackSystem.DoFadeToBlack(speed, fade_to_black_return_function);
        }
        public void DoFadeFromBlack()
        {
            mFadeToBlackSystem.DoFadeFromBlack();
        }
        public bool IsFadeToBlackSystemActive()
        {
            // Returns false before the global assets load, unlike the other fade queries here,
            // which forward to mFadeToBlackSystem without this check.
            if (mGlobalAssetsLoaded == false)
                return false;

            return mFadeToBlackSystem.IsActive();
        }
        public bool IsFadingToBlack()
        {
            return mFadeToBlackSystem.IsFadingToBlack();
        }
        public bool IsFadingFromBlack()
        {
            return mFadeToBlackSystem.IsFadingFromBlack();
        }
        public bool IsFadeToBlackFullyBlack()
        {
            return mFadeToBlackSystem.IsFullyBlack();
        }
        private void SetFadeToBlackTextureToUse_Black()
        {
            mFadeToBlackSystem.SetFadeToBlackTextureToUse_Black();
        }
        private void SetFadeToBlackTextureToUse_White()
        {
            mFadeToBlackSystem.SetFadeToBlackTextureToUse_White();
        }

        public void EnableDimScreen()
        {
            mFadeToBlackSystem.EnableDimScreen();
        }
        public void DisableDimScreen()
        {
            mFadeToBlackSystem.DisableDimScreen();
        }
        public bool IsDimScreenEnabled()
        {
            return mFadeToBlackSystem.IsDimScreenEnabled();
        }

        public void DoCameraShake(float magnitude, float duration)
        {
            mCameraManager.DoCameraShake(magnitude, duration);
        }

        // Player Index
        public void SetPlayerIndex(PlayerIndex index)
        {
            mPlayerIndex = index;
        }
        public PlayerIndex GetPlayerIndex()
        {
            return mPlayerIndex;
        }

        /// <summary>
        /// Remembers which controller pressed start and initialises storage. Options are not loaded
        /// here; mInitialLoadingOfGameOptionsRequired only marks that they still need to be loaded.
        /// </summary>
        public void PressStartActivated(PlayerIndex index)
        {
            SetPlayerIndex(index);
            mSaveLoadManager.InitializeEasyStorage();

            mInitialLoadingOfGameOptionsRequired = true;
        }

        #region Sync Manager

        public void InitiateSyncManagerToStart()
        {
        }
        public void StopSyncManager()
        {
        }
        public bool IsSyncManagerEnabled()
        {
            return false;
        }
        public bool IsSyncManagerStopping()
        {
            return false;
        }

        public void PauseSyncManager(bool state)
        {
        }
        public bool IsSyncManagerPaused()
        {
            return true;
        }

        public void SetSleepDurationTime_ForMenus()
        {
        }
        public void SetSleepDurationTime_ForGame()
        {
        }

        public int GetBytesPerSecondSent()
        {
            return 0; 
        }
        public string GetSignedInGamerTag()
        {
                return("Player");
        }
        public bool IsUserSignedInToLive()
        {
                return false;
        }

        public bool CanUserBuyGame()
        {
            return (true);
        }

        #endregion Sync Manager

        #region Save / Load, Serialization

        public void SetSaveGameWhenNoLongerEditingMachine(GameTime game_time)
        {
            mArcadeRoom.SetSaveGameWhenNoLongerEditingMachine(game_time);
        }
        /// <summary>
        /// Save function, not to be called outside of ArcadecraftGame
        /// </summary>
        /// <param name="game_time"></param>
        /// <returns></returns>
        public bool SaveGame(GameTime game_time)
        {
            // Ensure nothing dies while saving
            if (mGameState == Actions.GAMESTATE_GAME)
            {
                // A machine held in edit mode is put down first, so the room is not saved in the
                // middle of an edit.
                if (mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
                {
                    mArcadeRoom.DropMachine(game_time);
                }
            }

            // Save scores if needed
            AddScoreToList();
            // The score save is forced, and the pending-scores flag is then cleared, so scores are
            // not written a second time later.
            bool force_save = true;
            SaveScore(force_save);
            SetGameNeedsToSaveScores(false);

            // Save
            bool save_okay = mSaveLoadManager.SaveGame(game_time);
            // The result is whatever mSaveLoadManager.SaveGame reports; the score save above does
            // not affect it.
            return save_okay;
        }

        /// <summary>
        /// Loads the saved game, not the options.  This function includes reading and writing to disk.  Do not
        ///     call this outside of the game thread.
        /// </summary>
        /// <param name="game_time"></param>
        /// <returns></returns>
        public bool LoadGame(GameTime game_time)
        {
            // Begin and end markers go to the registry debug setting, so a load that never reaches
            // the end can be spotted.
            REGISTRY_DEBUG_SetSetting("LoadGame() - BEGIN");
            bool load_successful = false;

            // read the saved file that was made and determine it's version number.
            // if it's a valid version number, read the zip info
            // else display a message that says this saved game won't work
            string version_number = mSaveLoadManager.DoesSaveGameExist();
            // DoesSaveGameExist returns INVALID_SAVE_FILE_IDENTIFIER for an unusable save and an
            // empty string for no save. Both leave load_successful false and lead to the fallback
            // load below; only the invalid case shows a message.
            if (version_number == INVALID_SAVE_FILE_IDENTIFIER)
            {
                load_successful = false;
                EnableMessageDialog("This version of Arcadecraft can't\nsupport your saved arcade file.\nThe version numbers don't match.",
                                         MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }
            else if (version_number != "")
            {
                // The non-empty string returned by DoesSaveGameExist is used as the arcade name.
                SetArcadeName(version_number);

                // We want to load the resources in the background
                SetupBackgroundLoadingThread(game_time);

                EnvironmentManager.eEnvironments environment = mSaveLoadManager.LoadGamesCurrentEnviornment(game_time);
                environment = EnvironmentManager.eEnvironments.ENVIRONMENT_1;

                if (environment == EnvironmentManager.eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironmentManager.LoadEnvironment_1(this, game_time);
                }
                else if (environment == EnvironmentManager.eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironmentManager.LoadEnvironment_2(this, game_time);
                }
                else
                {
                    mEnvironmentManager.LoadEnvironment_1(this, game_time);
                }

                // All game values are reset and store items cleared before the file is read, so
                // loaded data is applied to a clean state instead of being mixed with the previous
                // session.
                SetAllGameValuesToDefault(game_time);

                // Reset store items
                mSimEngine.QuitToMainMenu(game_time);

                // Read in the file
                load_successful = mSaveLoadManager.LoadGame(game_time);

                // The background loading thread is stopped only after the environment load and the
                // file read, so it covers both.
                StopBackgroundLoadingThread();
            }
            // In case the load game didn't work
            if (load_successful == false)
            {
                // When there is no usable save or the read fails, a fresh first environment is
                // loaded under its own background-thread setup.
                SetupBackgroundLoadingThread(game_time);
                mEnvironmentManager.LoadEnvironment_1(this, game_time);
                StopBackgroundLoadingThread();
            }
            // Achievements and the avatar reset run on every path, whether the load succeeded or
            // not.
            LoadAchievements();

            // Ensure the avatar is standing in the valid spot
            SetUsersAvatarToDefaultPositionRotation();

            REGISTRY_DEBUG_SetSetting("LoadGame() - END.  success = " + load_successful);

            return load_successful;
        }

        public void ForceLettersToMatchArcadeName()
        {
            mMainMenu.ForceLettersToMatchArcadeName();
        }


        public bool DoesSaveGameExist()
        {
            string version_number = mSaveLoadManager.DoesSaveGameExist();
            // The empty string, which means no save was found, and the invalid identifier both
            // return false.
            return (version_number != INVALID_SAVE_FILE_IDENTIFIER && version_number != "");
        }

        /// <summary>
        /// Reads when writer is null and writes otherwise. Each component must consume fields in
        /// exactly the order they were written, so the order of the calls below must stay the same
        /// for both directions. Each step runs only if every earlier one succeeded.
        /// </summary>
        public void Serialize(GameTime game_time, BinaryReader reader, BinaryWriter writer)
        {
            // Check the version number of the game
            bool good_version = false;
            string version_number = "";
            // When writing, version_number stays empty, so the components below receive an empty
            // string rather than the version that was written.
            good_version = Serialize_GetVersionNumber(reader, writer, ref version_number);
            AppendRegistryInfoToDebugInfoFile("Save file version number: " + version_number);

            if (good_version) good_version = mSimEngine.Serialize(reader, writer, version_number);
            if (good_version) good_version = mCurrencyComponent.Serialize(reader, writer, version_number);
            if (good_version) good_version = mHUD.Serialize(reader, writer, version_number);
            if (good_version) good_version = mMainMenu.Serialize(reader, writer, version_number);
            if (good_version) good_version = mStoreManager.Serialize(game_time, reader, writer, version_number);
            if (good_version) good_version = mBookKeeper.Serialize(reader, writer, version_number);
            if (good_version) good_version = mEmployeesMenu.Serialize(reader, writer, version_number);
            if (good_version) good_version = mArcadeRoom.Serialize(reader, writer, version_number);
            if (good_version) good_version = mEnvironmentManager.Serialize(reader, writer, version_number);

            // On any failure, the arcade name is cleared, the main menu is reset and customised
            // items are disabled. The explanatory message is deferred through
            // mShowDeferredMessage_CantSupportSaveFile instead of being shown here.
            if (good_version == false)
            {
                // A visual message to pop up and tell the user why this save file won't make any sense
                SetArcadeName("");
                MainMenu_SetMainMenuFreshFromASaveGame(game_time);
                DisableAllCustomizedItems();
                mShowDeferredMessage_CantSupportSaveFile = true;
            }
            else if (writer != null)
            {
                // This is for error checking, it is not required, but
                // is used to validate that serialization is saving and loading 100%
                writer.Write("fin.");
            }
        }

        /// <summary>
        /// Writes ARCADECRAFT_SAVE_GAME_VERSION or reads the stored version string, depending on
        /// whether a writer is present. Any exception, such as reading past the end of the stream,
        /// is caught and returns false.
        /// </summary>
        private bool Serialize_GetVersionNumber(BinaryReader reader,
                                                BinaryWriter writer,
                                                ref string version_number)
        {
            bool success = false;

            try
            {
                if (writer != null)
                {
                    // WRITING
                    writer.Write(ARCADECRAFT_SAVE_GAME_VERSION);
                    success = true;
                }
                else
                {
                    // READING
                    version_number = reader.ReadString();                    
                    success = true;                    
                }

            }
            catch
            {
                // Also reached when both reader and writer are null, because the read then throws.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Locks every store machine that has a non-empty key code, removes such machines from the
        /// room floor, and then saves the options.
        /// </summary>
        public void HandleTheUsersGamertagChanging(GameTime game_time)
        {
            // before i even save, determine if the user has changed their gamertag.  if they have, then i need to
            // lock all machines, that were purchased on the train, so that this user
            // has to buy all machines again.
            for (int i = 0; i < GetNumArcadeMachinesAvailableInStore(); i = i + 1)
            {
                // Store indices run from 0 up to, but not including,
                // GetNumArcadeMachinesAvailableInStore(), which is evaluated again on each pass.
                string code = GetKeyCode_ForMachine(i);

                // Train has the key code of ""
                if (code != "")
                {
                    // Get the machine itself
                    ArcadeMachineDefinition definition = GetArcadeMachine_FromStoreIndex(i);

                    // Make sure the train machine is locked
                    definition.mMachineIsLocked = true;
                    // Clearing mMachineWasPreviouslyLocked marks the machine as plainly locked
                    // rather than previously unlocked.
                    definition.mMachineWasPreviouslyLocked = false;
                }
            }

            // Now make sure any machines on the floor that were purchased from the train are removed
            bool removed_machines = mArcadeRoom.HandleTheUsersGamertagChanging(game_time);

            // Save the game
            // HACK: Fake it like the user bought the game
            SaveGameOptions();
            // Overwrites the last options-load result with success after the options are saved.
            mLastLoadOptionResults = SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__SUCCESS;

            if (removed_machines)
            {
                // The full game is saved only when machines were actually removed, after the
                // manufacturers list is rebuilt. A gamertag change that removes nothing saves only
                // the options.
                mStoreManager.ClearAnd_PopulateManufacturersList();

                // Build the store with all current state sensitive codes
                SaveGame(game_time);

                EnableMessageDialog("Because your gamertag has changed,\nthe machines you have unlocked have\nbeen removed from your arcade.\nYou will have to unlock them again.",
                                         MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }
        }

        public bool DeleteGame()
        {
            bool success = mSaveLoadManager.DeleteGame();
            return success;
        }

        #endregion Save / Load, Serialization

        #region Options Save / Load
        public void SaveGameOptions()
        {
            mSaveLoadManager.SaveGameOptions();
        }
        public SaveLoadManager.eLoadGameResults LoadGameOptions()
        {
            return mSaveLoadManager.LoadGameOptions();
        }

        #endregion Options Save / Load

        #region Achievements

        public void SaveAchievements()
        {
            mSaveLoadManager.SaveAchievements();
        }
        public bool LoadAchievements()
        {
            return mSaveLoadManager.LoadAchievements();
        }

        #endregion Achievements

        #region Debug Options

        public void SaveDebugCameras()
        {
            mSaveLoadManager.SaveDebugCameras();
        }
        public bool LoadDebugCameras()
        {
            bool success = mSaveLoadManager.LoadDebugCameras();
            return success;
        }

        #endregion Debug Options

        #region Content Loading

        /// <summary>
        /// Loads the startup data in order: debug cameras, GUI content, then game options, storing
        /// the options result in mLastLoadOptionResults.
        /// </summary>
        public void LoadAllData()
        {
            DisplayWhatsBeingLoaded("LoadAllData()");
            LoadDebugCameras();
            mGUIManager.LoadContent();
            mLastLoadOptionResults = LoadGameOptions();

            // This was already loaded, don't want to overwrite
            if (mScoresAlreadyLoadedAtPressStartScreen == false)
            {
                // Scores may already have been loaded at the press-start screen. The flag stops a
                // second load from replacing those in-memory scores.
                LoadScores();
                mScoresAlreadyLoadedAtPressStartScreen = true;
            }
        }
        #endregion Content Loading

        #region Misc


        /// <summary>
        /// When gUSE_EVDETIXS_STUFF is set, this fits a viewport of aspect
        /// mLETTERBOXING_AspectRatio inside the back buffer, centres it and assigns it to the
        /// device. Otherwise it returns the device viewport unchanged.
        /// </summary>
        public Viewport GetViewPort()
        {
            // Specify a viewport, as setting the animation effects resets it.
            if (gUSE_EVDETIXS_STUFF)
            {
                Viewport viewport_test = new Viewport();

                    //Calculate the letter box based on the game's aspect ratio
                    int width = mGraphics.PreferredBackBufferWidth;
                    // The height is derived from the full width and rounded to the nearest pixel.
                    // For example, 1920 at an aspect of 16/9 gives 1080.5, which becomes 1080.
                    int height = (int)(width / mLETTERBOXING_AspectRatio + 0.5f);

                    //If the letter box is too wide for the screen, use width instead and calculate height from it.
                    if (height > mGraphics.PreferredBackBufferHeight)
                    {
                        // When the buffer is too short, the height is fixed to the buffer and the
                        // width is derived instead. For example, 1920x1000 at 16/9 gives a width
                        // of 1778.
                        height = mGraphics.PreferredBackBufferHeight;
                        width = (int)(height * mLETTERBOXING_AspectRatio + 0.5f);
                    }

                    //Create a viewport that is large enough.
                    viewport_test.X = mGraphics.PreferredBackBufferWidth / 2 - width / 2;
                    // Centring splits the spare space evenly. For example, 1920x1200 with a
                    // 1080-high view gives Y = 600 - 540 = 60 and X = 0.
                    viewport_test.Y = mGraphics.PreferredBackBufferHeight / 2 - height / 2;
                    viewport_test.Width = width;
                    viewport_test.Height = height;
                    viewport_test.MinDepth = 0;
                    viewport_test.MaxDepth = 1;

                    // The specified viewport region will be stretched to fill the entire screen evenly maintaining the correct aspect ratio.
                    //Use this viewport for all drawing.
                    mGraphics.GraphicsDevice.Viewport = viewport_test;
            }

            // The returned viewport is the one the device now holds, which may be the one just
            // assigned.
            return (mGraphics.GraphicsDevice.Viewport);
        }
        /// <summary>
        /// Resets the viewport to cover the whole back buffer.
        /// </summary>
        private void SetViewPort()
        {
            // Specify a viewport, as setting the animation effects resets it.
            Viewport viewpoint = new Viewport(0, 0,
                                               mGraphics.PreferredBackBufferWidth,
                                               mGraphics.PreferredBackBufferHeight);
            mGraphics.GraphicsDevice.Viewport = viewpoint;
        }

        public bool IsSaveLoadManagerBusy()
        {
            // Returns false while the manager has not been created yet, so the check can be made
            // at any time.
            if (mSaveLoadManager == null)
            {
                return false;
            }
            return mSaveLoadManager.IsBusy();
        }

        protected override void OnExiting(object sender, EventArgs args)
        {
            base.OnExiting(sender, args);

            // Accessibility shortcut keys are turned back on when the game shuts down.
            ToggleAccessibilityShortcutKeys(true);
        }

        public void EXIT_GAME()
        {
            // The exiting flag is set first, on every call, so other code can see the exit is
            // pending while the fade runs.
            mGameIsExiting = true;

            // Exit runs only on a call made when the screen is already fully black. Otherwise the
            // call starts a fade (speed 350, return function 8) and returns without exiting.
            if (IsFadeToBlackFullyBlack() == false)
            {
                DoFadeToBlack(350, 8);
            }
            else
            {
                ToggleAccessibilityShortcutKeys(true);

                this.Exit();
            }
        }

        // Scaling Helpers
        public float CalculateHorizontalScreenPositionBasedOnResolution(float orig_pos)
        {
            // Maps a position laid out for 1280 width onto the current width. For example, 640 at
            // a width of 1920 becomes 960. Without hi-def assets the position is returned as is.
            if (ShouldUseHiDefAssets())
            {
                float ratio = (orig_pos / 1280.0f);
                orig_pos = ratio * gScreenSize_Width;
            }
            return (orig_pos);
        }
        public float CalculateVerticalScreenPositionBasedOnResolution(float orig_pos)
        {
            // Positions are scaled only above 720 lines. For example, 360 at a height of 1080
            // gives 540 plus 0.5, which is 540.5; the 0.5 is added but not truncated here.
            if (gScreenSize_Height > 720)
            {
                float ratio = (orig_pos / 720.0f);
                orig_pos = ratio * gScreenSize_Height;
                orig_pos += 0.5f;
            }
            return (orig_pos);
        }
        public int CalculateWidthBasedOnResolution_ForLowResTextures(int orig_width)
        {
            // Low-res textures grow only above a width of 1280. For example, 100 at a width of
            // 1920 becomes 150, truncated toward zero.
            if (gScreenSize_Width > 1280)
            {
                float ratio = gScreenSize_Width / 1280.0f;
                orig_width = (int)((float)orig_width * ratio);
            }
            return (orig_width);
        }
        public int CalculateHeightBasedOnResolution_ForLowResTextures(int orig_height)
        {
            if (gScreenSize_Height > 720)
            {
                // For example, a height of 100 at 1080 lines becomes 150.
                float ratio = gScreenSize_Height / 720.0f;
                orig_height = (int)((float)orig_height * ratio);
            }
            return (orig_height);
        }

        // Max screen size (atm) is 1920 x 1080
        // When we go lower than that, some of the hi definition assets don't look so great
        //      / don't match the UI layout that good
        public int CalculateWidthBasedOnResolution_ForHighResTextures(int orig_width)
        {   
            // Scales against a 1920 layout only when the width is strictly between 1280 and
            // MAX_SCREEN_SIZE_WIDTH. For example, 300 at a width of 1600 becomes 250; widths at or
            // outside those bounds return the input unchanged.
            if ((gScreenSize_Width > 1280) &&
                (gScreenSize_Width < MAX_SCREEN_SIZE_WIDTH))
            {
                float ratio = gScreenSize_Width / 1920.0f;
                orig_width = (int)(orig_width * ratio);
            }
            return (orig_width);
        }
        public int CalculateHeightBasedOnResolution_ForHighResTextures(int orig_height)
        {
            if (ShouldUseHiDefAssets())
            {
                // Above the maximum height, the size is shrunk by MAX_SCREEN_SIZE_HEIGHT / height.
                // Heights of 720 or below, or exactly at the maximum, return the input unchanged.
                if (gScreenSize_Height > MAX_SCREEN_SIZE_HEIGHT)
                {
                    float ratio = (((float)(MAX_SCREEN_SIZE_HEIGHT)) / gScreenSize_Height);
                    orig_height = (int)(orig_height * ratio);
                }
                else if (
                    (gScreenSize_Height > 720) &&
                    (gScreenSize_Height < MAX_SCREEN_SIZE_HEIGHT))
                {
                    float ratio = (orig_height / 1080.0f);          // Assumption, the orig pos is based on the 1080 high resolution
                    // For example, 540 at a height of 900 gives a ratio of 0.5 and a result of
                    // 450.
                    orig_height = (int)(gScreenSize_Height * ratio);
                }
            }
            return (orig_height);
        }
        // Tries to scale up orig_width to screen_width
        // If the resolution is higher than the original texture, it will try to scale the texture up.'
        public int ScaleWidthToFitWithinResolution_ForFullScreenTextures(int orig_width)
        {
            // Both branches scale by the ratio of screen width to texture width, so the result is
            // about the screen width, give or take one pixel from float truncation. For example,
            // 1280 on a 1920 screen becomes 1920.
            if (orig_width < gScreenSize_Width)
            {
                float ratio = ((float)gScreenSize_Width) / ((float)orig_width);
                orig_width = (int)(orig_width * ratio);
            }
            else if (orig_width > gScreenSize_Width)
            {
                float ratio = ((float)orig_width) / ((float)gScreenSize_Width);
                orig_width = (int)(orig_width / ratio);
            }
            return (orig_width);
        }

        public void ConsolePrint(string text)
        {
            // Each new line pushes the draw position down 20 pixels.
            gConsolePrint_String = gConsolePrint_String + "\n" + text;
            gConsolePrint_YPos = gConsolePrint_YPos + 20;

            // Once the position passes 600, it steps back 20 and the text is replaced by just the
            // newest line, so the console holds one line from then on.
            if (gConsolePrint_YPos > 600)
            {
                gConsolePrint_YPos = gConsolePrint_YPos - 20;
                gConsolePrint_String = (text);
            }
        }

        public int GetNumVideoResolutionsSupported()
        {
            return (mVideoModeManager.GetNumVideoResolutionsSupported());
        }
        public int GetCurrentVideoResolutionIdx()
        {
            return (mVideoModeManager.GetCurrentVideoResolutionIdx());
        }
        public DisplayMode GetVideoResolutionAtIdx(int idx)
        {
            return (mVideoModeManager.GetVideoResolutionAtIdx( idx ));
        }
        public DisplayMode GetCurrentVideoMode()
        {
            // Looks up the mode at the current resolution index, as combined from the two calls
            // above.
            return (mVideoModeManager.GetVideoResolutionAtIdx(mVideoModeManager.GetCurrentVideoResolutionIdx()));
        }
        
        #endregion Misc
    }
}
