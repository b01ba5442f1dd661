/*
 * Routes gameplay requests from the rest of the game to member managers: particle effects,
 * bookkeeper and message dialogs, the camera, the store, debug-menu flags, and buying, selling and
 * repairing arcade machines. Bookkeeper chapters that arrive while another dialog or a year change
 * is on screen wait in mBookkeeperDialog_Queue. DisableBookKeeperDialog then shows the next queued
 * chapter, or a queued message box if no chapter is waiting. Machine deals take two steps: a
 * Confirm... method stores the pending deal in the mBuyMachineInCue_, mSellMachineInCue_ or
 * mRepairMachineInCue_ fields and asks the user. The matching ...Confirmed method later reads
 * those fields to move money and log a monthly summary line, and ...Canceled drops the pending
 * definition.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using EasyStorage;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;
using DPSF;
using DPSF.ParticleSystems;
using FirebaseEncryptionLib;

namespace Arcadecraft
{
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
    {
        #region NON_FIELD_INTERACTION
        /// <summary>
        /// Plays a one-shot shockwave burst at a world position to mark a popularity gain. If the
        /// shockwave system is missing or not yet initialized, it returns without drawing anything.
        /// </summary>
        public void Do_PopularityIncreaseEffect(Vector3 effect_pos)
        {
            if ((mcShockwaveParticleSystem == null) || (mcShockwaveParticleSystem.IsInitialized == false))
                return;

            // Scales the world position down before it is given to the emitter, so (300, 0, 500)
            // becomes (3, 0, 5). DoExplosionEffect passes its position through unchanged.
            effect_pos /= 100.0f; //divisible by 100, because that is appropriate for the particle effects

            // Every axis flag is set on each call so that only the Y-axis ring is enabled.
            // Otherwise a flag left over from an earlier setup of the shared system could add
            // other rings.
            mcShockwaveParticleSystem.ShockwaveTransparency = 1.0f;
            mcShockwaveParticleSystem.ShockwaveDuration = 2.0f;
            mcShockwaveParticleSystem.ShockwaveSize = 50;
            mcShockwaveParticleSystem.ShockwaveZAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveYZNegativeAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveYZAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveYAxisEnabled = true;
            mcShockwaveParticleSystem.ShockwaveXZNegativeAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveXZAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveXYNegativeAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveXYAxisEnabled = false;
            mcShockwaveParticleSystem.ShockwaveXAxisEnabled = false;
            mcShockwaveParticleSystem.Emitter.PositionData.Position = effect_pos;

            // Explode is called last, so the burst uses the transparency, duration, size, axes and
            // position set above.
            mcShockwaveParticleSystem.Explode();
        }


        /// <summary>
        /// Plays a slate-blue shockwave with only the X-axis ring enabled, at 0.9 transparency. It
        /// lasts SHOCKWAVE_DURATION and its size comes from particle_size. It does nothing when the
        /// explosion system is missing or uninitialized.
        /// </summary>
        public void DoExplosionEffect(Vector3 pos, int particle_size)
        {
            if ((mcExplosionParticleSystem == null) || (mcExplosionParticleSystem.IsInitialized == false))
                return;


            Color color = Color.SlateBlue;
            mcExplosionParticleSystem.ShockwaveZAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveYZNegativeAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveYZAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveYAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveXZNegativeAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveXZAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveXYNegativeAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveXYAxisEnabled = false;
            mcExplosionParticleSystem.ShockwaveXAxisEnabled = true;
            mcExplosionParticleSystem.ShockwaveTransparency = 0.9f;
            mcExplosionParticleSystem.ShockwaveColor = color;
            mcExplosionParticleSystem.ShockwaveDuration = SHOCKWAVE_DURATION;
            mcExplosionParticleSystem.ShockwaveSize = particle_size;
            // Gives the particle system the camera position as it is at the moment of the call,
            // before the burst is emitted.
            mcExplosionParticleSystem.mCameraPos = GetCameraPosition();
            mcExplosionParticleSystem.Emitter.PositionData.Position = pos;
            mcExplosionParticleSystem.Explode();
        }
        #endregion

        #region BOOKKEEPER_LOGIC
        /// <summary>
        /// Shows a bookkeeper chapter at once, unless a bookkeeper dialog or message dialog is
        /// already up, or the game is in or moving to the year-change slate. In those cases the
        /// chapter is queued instead of being shown.
        /// </summary>
        public void EnableBookKeeperDialog(eBookKeeperChapters chapter, GameTime game_time)
        {
            if (IsBookKeeperDialogEnabled() || IsMessageDialogEnabled() || mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE || mIsTransitioningToYearChangeSlate)
            {
                //store the chapter that needs to pop up into a queue
                tBookkeeperDialog_Queue queue_element = new tBookkeeperDialog_Queue();
                queue_element.mChapter = chapter;
                // The machine name and price are captured now, so a queued chapter later shows the
                // machine that was current when it was queued.
                // EnableTheNextBookKeeperDialogInQueue writes them back before showing it.
                queue_element.mMachineName = mBookKeeper.Bookkeeper_GetCurrentMachineName();
                queue_element.mMachinePrice = mBookKeeper.Bookkeeper_GetCurrentMachinePrice();

                // A request equal to one already queued is not added again. A request for the
                // chapter the bookkeeper currently holds is dropped, so the same chapter does not
                // pop up twice in a row.
                if (mBookkeeperDialog_Queue.Contains(queue_element) == false)
                {
                    if (chapter != mBookKeeper.GetCurrentChapter())
                    {
                        mBookkeeperDialog_Queue.Add(queue_element);
                    }
                }
            }
            else
            {
                // Taken only when nothing is blocking, so the chapter opens immediately.
                mBookKeeper.Enable(chapter, game_time);
            }
        }

        /// <summary>
        /// Closes the bookkeeper, then shows at most one waiting item. Queued bookkeeper chapters
        /// come before queued message boxes, so message boxes appear only once the chapter queue is
        /// empty.
        /// </summary>
        public void DisableBookKeeperDialog(GameTime game_time)
        {
            mBookKeeper.Disable();

            if (mBookkeeperDialog_Queue.Count > 0)
            {
                //if we have dialogs waiting, display the next one
                EnableTheNextBookKeeperDialogInQueue(game_time);
            }
            else
            {
                //if there aren't any other bookkeeper dialogs waiting, you could have some message dialogs waiting
                if (mMessageBox_Queue.Count > 0)
                {
                    EnableTheNextMessageBoxWaitingInQueue(game_time);
                }
            }
        }

        /// <summary>
        /// Takes the oldest queued chapter (index 0) and restores the machine name and price saved
        /// with it, then sends it through EnableBookKeeperDialog. If a blocking condition still
        /// holds at that point, the chapter goes back to the end of the queue.
        /// </summary>
        public void EnableTheNextBookKeeperDialogInQueue(GameTime game_time)
        {
            if (mBookkeeperDialog_Queue.Count > 0)
            {
                tBookkeeperDialog_Queue queue_element = new tBookkeeperDialog_Queue();
                queue_element = mBookkeeperDialog_Queue[0];
                eBookKeeperChapters chapter = queue_element.mChapter;
                mBookKeeper.Bookkeeper_SetCurrentMachineName(queue_element.mMachineName);
                mBookKeeper.Bookkeeper_SetCurrentMachinePrice(queue_element.mMachinePrice);
                // Remove deletes the first element equal to the one just read, which is the entry
                // at index 0.
                mBookkeeperDialog_Queue.Remove(queue_element);

                // For the super gamer chapter, the queued machine name is replaced with the title
                // of the machine the super gamer asked for. This only happens when that index is
                // within [0, number of machines on the floor). With 5 machines, index 2 uses
                // machine 2's title, while -1 or 5 keeps the queued name.
                if (chapter == eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION)
                {
                    //if the super gamer has requested a machine, make sure he is playing that machine when bookkeeper pops up to tell the player about him.
                    int arcade_machine_requested_by_super_gamer = GetSuperGamersRequestedMachine();
                    if (arcade_machine_requested_by_super_gamer >= 0 && arcade_machine_requested_by_super_gamer < GetNumberOfMachinesOnTheFloor())
                    {
                        string machine_name = GetArcadeMachine_FromArcadeRoomIndex(arcade_machine_requested_by_super_gamer).GetFakeGameTitle_FIXED();
                        if (machine_name != mBookKeeper.Bookkeeper_GetCurrentMachineName())
                        {
                            mBookKeeper.Bookkeeper_SetCurrentMachineName(machine_name);
                        }
                    }
                }

                // Goes back through EnableBookKeeperDialog rather than mBookKeeper.Enable, so the
                // blocking checks are applied again.
                EnableBookKeeperDialog(chapter, game_time);
            }
        }

        /// <summary>
        /// Shows the oldest queued message box, one per call, and removes it from the queue before
        /// showing it.
        /// </summary>
        public void EnableTheNextMessageBoxWaitingInQueue(GameTime game_time)
        {
            if (mMessageBox_Queue.Count > 0)
            {
                tMessageBox_Queue queue_element = new tMessageBox_Queue();
                queue_element = mMessageBox_Queue[0];
                mMessageBox_Queue.Remove(queue_element);
                EnableMessageDialog(queue_element.mMessageString, queue_element.mMessageIcon);
            }
        }

        /// <summary>
        /// The setters and getters below forward to mBookKeeper, so other classes can set the
        /// machine name and price that the next bookkeeper chapter shows.
        /// </summary>
        public void Bookkeeper_SetCurrentMachineName(string machine_name)
        {
            mBookKeeper.Bookkeeper_SetCurrentMachineName(machine_name);
        }

        public void Bookkeeper_SetCurrentMachinePrice(float price)
        {
            mBookKeeper.Bookkeeper_SetCurrentMachinePrice(price);
        }

    
        public eBookKeeperChapters GetCurrentBookKeeperEnum()
        {
            return mBookKeeper.GetCurrentBookKeeperEnum();
        }

        /// <summary>
        /// Reports whether the bookkeeper is currently showing its arcade-popularity info or
        /// reminder message.
        /// </summary>
        public bool IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER()
        {
            return mBookKeeper.IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER();
        }
        #endregion

        #region MAIN_MENU
        /// <summary>
        /// Name entry on the main menu is opened and cancelled through mMainMenu.
        /// </summary>
        public void EnableNameEntry()
        {
            mMainMenu.EnableNameEntry();
        }

        public void CancelNameEntry()
        {
            mMainMenu.CancelNameEntry();
        }
        #endregion

        #region CAMERA_MANAGER
        /// <summary>
        /// The camera calls below forward to mCameraManager, except where they read or write its
        /// fields directly.
        /// </summary>
        public void CameraManager_Reset()
        {
            mCameraManager.Reset();
        }

        public void SetGameCameraTo_Selected(GameTime game_time, bool pan_up_down_only)
        {
            mCameraManager.SetGameCameraTo_Selected(game_time, pan_up_down_only);
        }

        /// <summary>
        /// Only debug-camera slots 0 through 4 are written. Any other index leaves every camera
        /// unchanged and writes an error line plus a failing assert, which has effect only in debug
        /// builds.
        /// </summary>
        public void SetDebugCamera(int index, Vector3 position, Vector3 target)
        {
            if ((index >= 0) && (index < 5))
            {
                mCameraManager.mDebugCameras[index].mViewPosition = position;
                mCameraManager.mDebugCameras[index].mViewTarget = target;
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("ERROR::Debug camera includes an invalid index at: " + index);
                System.Diagnostics.Debug.Assert(false, "ERROR::Debug camera includes an invalid index at: " + index);
            }
        }

        /// <summary>
        /// Uses the same 0-based slot numbering as SetDebugCamera and returns the slot's position
        /// and target through the ref arguments.
        /// </summary>
        public void GetDebugCamera(int index, ref Vector3 position, ref Vector3 target)
        {
            position = mCameraManager.mDebugCameras[index].mViewPosition;
            target = mCameraManager.mDebugCameras[index].mViewTarget;
        }


        public bool ShouldUseDebugCamera()
        {
            return mDebugMenu.mUseDebugCamera;
        }

        /// <summary>
        /// The debug menu numbers its cameras from 1, and 0 means none is selected. Menu value 0
        /// returns zero vectors, and menu value 3 reads mDebugCameras[2].
        /// </summary>
        public void GetCurrentDebugCamera(ref Vector3 position, ref Vector3 target)
        {
            int debug_cam = mDebugMenu.mCurrentDebugCamera;
            if (debug_cam == 0)
            {
                position = Vector3.Zero;
                target = Vector3.Zero;
            }
            else
            {
                position = mCameraManager.mDebugCameras[debug_cam - 1].mViewPosition;
                target = mCameraManager.mDebugCameras[debug_cam - 1].mViewTarget;
            }
        }

        public CameraManager.eGameCameras GetCurrentGameCamera()
        {
            return mCameraManager.GetCurrentGameCamera();
        }

        /// <summary>
        /// The free-camera flag is read straight from the debug menu, not from the camera manager.
        /// </summary>
        public bool IsFreeCamActive()
        {
            return mDebugMenu.mDebugOption_FreeCam;
        }

        /// <summary>
        /// Writes the position directly and sets mIsTransitioningToPosition to false, so the
        /// manager no longer marks a move to a position as under way.
        /// </summary>
        public void SetCameraPosition(Vector3 cam_pos)
        {
            mCameraManager.mViewPosition = cam_pos;

        mCameraManager.mIsTransitioningToPosition = false;
        }

        /// <summary>
        /// The three getters below return the manager's current view fields as they are at the
        /// moment of the call.
        /// </summary>
        public Vector3 GetCameraPosition()
        {
            return mCameraManager.mViewPosition;
        }

        public Vector3 GetCameraViewTarget()
        {
            return mCameraManager.mViewTarget;
        }

        public Vector3 GetCameraViewRotation()
        {
            return mCameraManager.mViewRotation;
        }
        
        public void SetCameraViewTarget(Vector3 cam_target)
        {
            mCameraManager.SetCameraViewTarget(cam_target);
        }

        public void SetCameraFOV(float fov)
        {
            mCameraManager.SetCameraFOV(fov);
        }

        /// <summary>
        /// Sets a target field of view and the speed at which it is approached. The presets below
        /// use 40 at speed 5 for machine view, 41 at the caller's speed in game, 35 at 5 for menus,
        /// and 25 at 0.5 for the hot square, the slowest preset.
        /// </summary>
        public void SetCameraFOVToReach(float fov, float fov_speed)
        {
            mCameraManager.SetCameraFOVToReach(fov, fov_speed);
        }

        public void SetCameraFOVToReach_MACHINE_VIEW()
        {
            mCameraManager.SetCameraFOVToReach(40.0f, 5.0f);
        }

        public void SetCameraFOVToReach_IN_GAME(float fov_speed)
        {
            mCameraManager.SetCameraFOVToReach(41.0f, fov_speed);
        }


        public void SetCameraFOVToReach_MENUS()
        {
            mCameraManager.SetCameraFOVToReach(35.0f, 5.0f);
        }

        public void SetCameraFOVToReach_HOT_SQUARE()
        {
            mCameraManager.SetCameraFOVToReach(25.0f, 0.5f);
        }

        /// <summary>
        /// Has no access modifier, so it is private to this class.
        /// </summary>
        float GetCameraFOV(GameTime game_time)
        {
            return mCameraManager.GetCameraFOV(game_time);
        }


        public void ResetCameraFOV()
        {
            mCameraManager.ResetCameraFOV();
        }

        /// <summary>
        /// Steps through the game cameras forwards or backwards, and pans the gameplay camera up or
        /// down, all through the camera manager.
        /// </summary>
        public void SelectNextGameCamera(GameTime game_time)
        {
            mCameraManager.SelectNextGameCamera(game_time);
        }

        public void SelectPreviousGameCamera(GameTime game_time)
        {
            mCameraManager.SelectPreviousGameCamera(game_time);
        }

        public void PanGameplayCameraUp(GameTime game_time)
        {
            mCameraManager.PanGameplayCameraUp(game_time);
        }

        public void PanGameplayCameraDown(GameTime game_time)
        {
            mCameraManager.PanGameplayCameraDown(game_time);
        }
        

      //====UPGRADE VERSIONS===
        public bool IsNewGameDuringUpgrade(string save_file_version_number, string game_title)
        {
            // True only when the save's version string exactly matches one of the eight listed
            // versions and the game title is one of the two listed. "0.5" with "Fast Eight" gives
            // true, while "1.1" or "1.0.0" gives false for any title.
            if ((save_file_version_number == "0.1") || (save_file_version_number == "0.2") || (save_file_version_number == "0.3") || (save_file_version_number == "0.4") || (save_file_version_number == "0.5") || (save_file_version_number == "0.6") || (save_file_version_number == "0.7") || (save_file_version_number == "1.0"))
            {
                if ((game_title == "Quarterback Sack") || (game_title == "Fast Eight"))
                {
                    return true;
                }


            }
            return false;
        }
        #endregion

#region STORE_MANAGER
             /// <summary>
             /// The store methods below forward to mStoreManager.
             /// </summary>
             public void JostleReleaseMonthsForAllMachines()
        {
            mStoreManager.JostleReleaseMonthsForAllMachines();
        }

             public bool EnableCustomizedItem_NEON_IfOwned(GameTime game_time, bool from_a_load_game)
        {
            return mStoreManager.EnableCustomizedItem_NEON_IfOwned(game_time, from_a_load_game);
        }

             public void DisableCustomizeMenu(GameTime game_time)
        {
            mStoreManager.DisableCustomizeMenu(game_time);
        }

             /// <summary>
             /// The ref arguments return the flyer background's position and size to the caller.
             /// </summary>
             public void DrawFlyerBackground(SpriteBatch sprite_batch, ref int background_x_pos, ref int background_y_pos, ref int background_height, ref int background_width)
        {
            mStoreManager.DrawFlyerBackground(sprite_batch, ref background_x_pos, ref background_y_pos, ref background_height, ref background_width);
        }

            /// <summary>
            /// Checks money and storage space for a purchase and returns the grid height, width,
            /// rotation and machine cost through the ref arguments. These are the same kinds of
            /// values ConfirmMachineToBuy takes.
            /// </summary>
            public bool DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(GameTime game_time, ArcadeMachineDefinition machine_definition, float purchase_price, ref int height, ref int width, ref float rotation, ref float cost_of_machine)
        {
            return mStoreManager.DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(game_time, machine_definition, purchase_price, ref height, ref width, ref rotation, ref cost_of_machine);
        }

             public float GetCurrentPurchasePrice(int store_definition_index)
        {
            return mStoreManager.GetCurrentPurchasePrice(store_definition_index);
        }

             public void UnmarkAllNewMachinesInStore()
        {
            mStoreManager.UnmarkAllNewMachinesInStore();
        }

             /// <summary>
             /// Each customization category (floors, graphics, neon, pillars and walls) has a
             /// popularity-increase timer. The Is... methods report whether that timer is enabled,
             /// and the Get... methods below return its TimeSpan.
             /// </summary>
             public bool IsPopularityIncreaseTimerEnabledFor_Floors()
        {
            return mStoreManager.IsPopularityIncreaseTimerEnabledFor_Floors();
        }

             public bool IsPopularityIncreaseTimerEnabledFor_Graphics()
        {
            return mStoreManager.IsPopularityIncreaseTimerEnabledFor_Graphics();
        }

             public bool IsPopularityIncreaseTimerEnabledFor_Neon()
        {
            return mStoreManager.IsPopularityIncreaseTimerEnabledFor_Neon();
        }

             public bool IsPopularityIncreaseTimerEnabledFor_Pillars()
        {
            return mStoreManager.IsPopularityIncreaseTimerEnabledFor_Pillars();
        }

             public bool IsPopularityIncreaseTimerEnabledFor_Walls()
        {
            return mStoreManager.IsPopularityIncreaseTimerEnabledFor_Walls();
        }

             public TimeSpan GetPopularityIncreaseTimerFor_Floors()
        {
            return mStoreManager.GetPopularityIncreaseTimerFor_Floors();
        }

             public TimeSpan GetPopularityIncreaseTimerFor_Graphics()
        {
            return mStoreManager.GetPopularityIncreaseTimerFor_Graphics();
        }

             public TimeSpan GetPopularityIncreaseTimerFor_Neon()
        {
            return mStoreManager.GetPopularityIncreaseTimerFor_Neon();
        }

             public TimeSpan GetPopularityIncreaseTimerFor_Pillars()
        {
            return mStoreManager.GetPopularityIncreaseTimerFor_Pillars();
        }

             public TimeSpan GetPopularityIncreaseTimerFor_Walls()
        {
            return mStoreManager.GetPopularityIncreaseTimerFor_Walls();
        }

             /// <summary>
             /// Skipped when no valid environment is loaded.
             /// DisableAndResetAllCustomizedItems_ExceptSeasonal and EnableAllCustomizedItemsOwned
             /// have no such check.
             /// </summary>
             public void DisableAllCustomizedItems()
        {
            if (mEnvironmentManager.GetCurrentEnvironment() == EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID)
                return;

            mStoreManager.DisableAllCustomizedItems();
        }

             public void DisableAndResetAllCustomizedItems_ExceptSeasonal()
        {
            mStoreManager.DisableAndResetAllCustomizedItems_ExceptSeasonal();
        }

             /// <summary>
             /// Also skipped when the current environment is ENVIRONMENT_INVALID.
             /// </summary>
             public void UnloadAllCustomizedContentManagers()
        {
            if (mEnvironmentManager.GetCurrentEnvironment() == EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID)
                return;

            mStoreManager.UnloadAllCustomizedContentManagers();
        }

             public void EnableAllCustomizedItemsOwned(GameTime game_time, bool from_a_load_game)
        {
            mStoreManager.EnableAllCustomizedItemsOwned(game_time, from_a_load_game);
        }

        #endregion

#region DEBUG_MENU
     /// <summary>
     /// The debug queries below read flags straight from mDebugMenu.
     /// </summary>
     public bool IsDebugMenu_AllMachinesRevealed()
        {
            return mDebugMenu.mDebugOption_AllMachinesRevealed;
        }

     public bool IsDebugMenu_IsLightingSystemDisabled()
     {
         return mDebugMenu.mDebugOption_DisableLightingSystem;
     }

     public bool IsDebugMenu_IsUsing_Lights_Trailer()
     {
         return mDebugMenu.mDebugOption_EnableUsing_Lights_Trailer;
     }

     public bool IsDebugMenu_IsAvatarsDisabled()
     {
         return mDebugMenu.mDebugOption_DisableAvatars;
     }

     public bool IsDebugMenu_IsHUDDisabled()
     {
         return mDebugMenu.mDebugOption_DisableHUD;
     }

     /// <summary>
     /// Unlike its neighbours, this reads the environment manager and not a debug-menu flag.
     /// </summary>
     public bool IsNeonEnabled()
     {
         return mEnvironmentManager.IsNeonEnabled();
     }

     public bool IsDebugMenu_IsToggleAlwaysSpawningAngryGamer()
        {
            return mDebugMenu.mDebugOption_ToggleAlwaysSpawningAngryGamer;
        }

     public bool IsDebugMenu_IsHideAllButCurrentMachine()
        {
            return mDebugMenu.mDebugOption_HideAllButCurrentMachine;
        }

     public bool IsDebugMenu_IsHideAllButAvatars()
        {
            return mDebugMenu.mDebugOption_HideAllButAvatars;
        }

     public bool IsDebugMenu_IsToggleMachinesNotBreaking()
        {
            return mDebugMenu.mDebugOption_ToggleMachinesNotBreaking;
        }

     public bool IsDebugMenu_IsForceArcadeToFiveStars()
        {
            return mDebugMenu.mDebugOption_ForceArcadeToFiveStars;
        }

     public bool IsDebugMenu_IsToggleLoadingInFriendsAvatars()
        {
            return mDebugMenu.mDebugOption_ToggleLoadingInFriendsAvatars;
        }

     public bool IsDebugMenu_IsEnableGUIEditor()
        {
            return mDebugMenu.mDebugOption_EnableGUIEditor;
        }

     /// <summary>
     /// The only setter in this group: it turns the GUI editor option on or off.
     /// </summary>
     public void SetDebugMenu_IsEnableGUIEditor(bool state)
        {
            mDebugMenu.mDebugOption_EnableGUIEditor = state;
        }
        #endregion

#region ARCADE_MACHINES
     /// <summary>
     /// Re-prices every machine through the store manager.
     /// </summary>
     public void AdjustAllMachinesPurchaseCost()
        {
            mStoreManager.AdjustAllMachinesPurchaseCost();
        }

     public float CALCULATION_GetAdjustedPurchaseCostForMachine(ArcadeMachineDefinition machine_definition)
        {
                return mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(machine_definition);
        }

     /// <summary>
     /// The sell price is half the machine's current store price, minus its current repair cost,
     /// with a floor of 100. A store price of 1,000 with motherboard damage (400) gives 500 - 400 =
     /// 100. A store price of 600 with the same damage gives -100, so 100 is returned. A null
     /// machine returns 0.
     /// </summary>
     public float CALCULATION_GetCurrentSellPrice(ArcadeMachineEntity machine)
        {
            if (machine != null)
            {
                // The store price is looked up by the machine's title, so the sell price follows
                // current store pricing rather than the amount paid.
                int store_index = GetArcadeMachineStoreIndex_FromGameTitle(machine.mFakeGameTitle);
                float sell_price = (float)GetCurrentPurchasePrice(store_index);
                sell_price /= 2.0f; //the machine is half of it's original value

                //subtract the repair cost!
                if (machine.GetCurrentDamageType() != ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID)
                {

                    // The machine's own index is passed as the arcade-room index that
                    // CALCULATION_GetCurrentRepairCost expects. The result is cast to int before
                    // it is subtracted, so any fraction is dropped.
                    float repair_cost = CALCULATION_GetCurrentRepairCost(machine.GetMachineIndex());
                    sell_price -= (int)repair_cost;
                }

                // A result of exactly 0 is also raised to the minimum of 100.
                if (sell_price <= 0.0f)
                {
                    //This is a bandage fix - make it a fixed min price so that there is always some cost associated with a machine
                    sell_price = 100;
                }

                return (float)sell_price;
            }

            return 0;
        }

     /// <summary>
     /// Looks up the repair cost for the machine's current damage type. Power supply costs 250, and
     /// motherboard or monitor cost 400. Control panel costs 175 on a machine that supports two
     /// avatars and 100 otherwise, and out of soda costs 100. A jammed coin slot, a full coin box,
     /// a power outage, no damage and any unlisted type all cost 0.
     /// </summary>
     public float CALCULATION_GetCurrentRepairCost(int machine_index)
        {
            float repair_cost = 0.0f;

            ArcadeMachineEntity machine = this.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (machine != null)
            {
                ArcadeMachineDamageComponent.eDamageTypes current_damage_type = machine.GetCurrentDamageType();

                if (current_damage_type != ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID)
                {
                    switch (current_damage_type)
                    {
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__POWER_SUPPLY:
                            repair_cost = 250.0f;
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__MOTHERBOARD:
                            repair_cost = 400.0f;
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__CONTROL_PANEL:
                            if (CanMachineSupportTwoAvatars(machine_index) == true)
                            {
                                repair_cost = 175.0f;
                            }
                            else
                            {
                                repair_cost = 100.0f;
                            }
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED:
                            repair_cost = 0.0f;
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__MONITOR:
                            repair_cost = 400.0f;
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__OUT_OF_SODA:
                            repair_cost = 100.0f;
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL:
                            repair_cost = 0.0f;
                            break;
                        case ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE:
                            //These have a fixed cost because you don't open up the machine. You do something specific. Unlike other breakdowns
                            repair_cost = 0.0f;
                            break;

                        default:
                            break;
                    }
                }
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("ERROR::CALCULATION_GetCurrentRepairCost::Invalid Machine Index");
                // A machine index with no machine behind it reports an error and still returns 0.
                System.Diagnostics.Debug.Assert(false, "ERROR::CALCULATION_GetCurrentRepairCost::Invalid Machine Index");
            }

            return repair_cost;
        }
        #endregion

        #region ARCADE_MACHINES_BUYING
        /// <summary>
        /// Stores the pending purchase in the mBuyMachineInCue_ fields and asks the user to
        /// confirm. The fields stay set until BuyMachineConfirmed or BuyMachineCanceled uses them.
        /// </summary>
        public void ConfirmMachineToBuy(ArcadeMachineDefinition arcade_machine_definition, int machine_in_store_index, int height, int width, float rotation, float cost)
        {
            mBuyMachineInCue_Definition = arcade_machine_definition;
            mBuyMachineInCue_InStoreIndex = machine_in_store_index;
            mBuyMachineInCue_GridHeight = height;
            mBuyMachineInCue_GridWidth = width;
            mBuyMachineInCue_Rotation = rotation;
            mBuyMachineInCue_Cost = cost;
            AskIfUserWantsToBuyThisMachine();
        }

        /// <summary>
        /// Clears mBuyMachineOnNextFrame first, then returns without doing anything if no purchase
        /// is pending.
        /// </summary>
        public void BuyMachineConfirmed(GameTime game_time)
        {
            mBuyMachineOnNextFrame = false;
            if(mBuyMachineInCue_Definition == null)
            {
                return;
            }

            int new_machine_index = -1;
            // If AddArcadeMachine throws, an error message is shown, the game is saved and garbage
            // collection is requested. The index is then set to -1, so no money is taken and
            // nothing further happens.
            try
            {
                //buy the machine
                new_machine_index = this.AddArcadeMachine(mBuyMachineInCue_Definition, mBuyMachineInCue_InStoreIndex, mBuyMachineInCue_Cost, mBuyMachineInCue_GridHeight, mBuyMachineInCue_GridWidth, mBuyMachineInCue_Rotation);
                mcAudioManager.Play3DCue(AUDIO_STRING__MachineDelivered, GetAudioCameraObject());
                mEnvironmentManager.StorageRoom_EnableEmmisiveMap(); //No animation, because we hadn't seen the door open and what not
            }
            catch (Exception)
            {
                EnableMessageDialog(SYSTEM_ERROR__UNABLE_TO_BUY_ARCADE_MACHINE, MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                SaveGame(game_time);
                new_machine_index = -1;

                Request_GarbageCollection();
            }

            if (new_machine_index == -1)
            {
                return;
            }

            // Money is taken only after the machine was added. The arcade room and achievement
            // manager are then told about the new index.
            SubtractMoney(mBuyMachineInCue_Cost);

            mArcadeRoom.BuyMachineConfirmed(game_time, new_machine_index);

            mAchievementManager.BuyMachineConfirmed();

            bool use_previous_month = false;
            string message;
            float income_earned;

            // A Christmas tree purchase is not written to the monthly summary, while every other
            // title is.
            if (mBuyMachineInCue_Definition.mFakeGameTitle != CHRISTMAS_TREE_STRING)
            {
                use_previous_month = false;
                // Builds the summary line with the current culture's separators. In an en-US
                // culture, "Fast Eight" at 1500 gives "Bought 'Fast Eight' for $1,500.00". The
                // cost goes in the expense column and 0 in the income column.
                message = "Bought '" + mBuyMachineInCue_Definition.mFakeGameTitle + "' for $" + mBuyMachineInCue_Cost.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);
                RemoveUnsupportedCharsFromString(ref message);

                income_earned = 0.0f;
                AppendEventToMonthlySummary(use_previous_month, message, mBuyMachineInCue_Cost, income_earned);
            }

            //Check if we should warn the user
            if (GetCurrentCurrency() < 500.0f)
            {
                // Shows or queues the low-funds reminder when the balance after the purchase is
                // below 500.
                EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__GETTING_LOW_ON_FUNDS_REMINDER_FOR_RENT, game_time);
            }

            bool ignore_avatarless_machines = false;
            bool is_on_the_floor = true;
            bool ignore_new_machines = true;
            // Counts machines on the floor, including machines without avatars and leaving out
            // machines marked new.
            int machine_count = GetNumberOfMachinesOnTheFloor(ignore_avatarless_machines, is_on_the_floor, ignore_new_machines);


            
            // Resets the purchased definition's indicator to normal display.
            mBuyMachineInCue_Definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_NORMALLY);
            
            // The power-limit chapter is triggered only when the count exactly equals the room's
            // maximum and another power box upgrade is still available.
            if (machine_count == mArcadeRoom.GetMaxMachinesAllowedOnFloor())
            {
                //no more power box
                if (CanWeUpgradeToAnotherPowerBox() == true)
                {
                    EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_AT_THE_LIMIT, game_time);
                }
            }
            
        }

        /// <summary>
        /// Clears only the definition. BuyMachineConfirmed then returns early, so the other cue
        /// fields are not used.
        /// </summary>
        public void BuyMachineCanceled()
        {
            mBuyMachineInCue_Definition = null;
        }
        #endregion

        #region ARCADE_MACHINES_SELLING
        /// <summary>
        /// Stores the pending sale and asks the user to confirm.
        /// </summary>
        public void ConfirmMachineToSell(ArcadeMachineDefinition arcade_machine_definition, int machine_index, float sell_price)
        {
            mSellMachineInCue_Definition = arcade_machine_definition;
            mSellMachineInCue_Index = machine_index;
            mSellMachineInCue_SellPrice = sell_price;
            AskIfUserWantsToSellThisMachine();
        }

        /// <summary>
        /// Needs both a pending definition and a machine index other than -1. The HUD, avatar
        /// manager and audio manager are all told about the index before RemovingMachineConfirmed
        /// takes the machine away.
        /// </summary>
        public void SellMachineConfirmed(GameTime game_time)
        {
            if (mSellMachineInCue_Definition == null || mSellMachineInCue_Index == -1)
            {
                return;
            }

            mHUD.SellMachineConfirmed();

            // Switches away from the machine info screen first if it is open.
            if (IsMachineInfoEnabled())
            {
                mGameTransitioners.TransitionToggleToMachineInfoScreen(game_time);
            }

            //sell the machine
            AddMoney_WithEffect(mSellMachineInCue_SellPrice);

            mAvatarManager.SellMachineConfirmed(mSellMachineInCue_Index);

            mcAudioManager.SellMachineConfirmed(mSellMachineInCue_Index);

            mSellMachineInCue_Definition.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_SOLD);
            RemovingMachineConfirmed(mSellMachineInCue_Index);
            // Setting the index back to -1 makes a repeated call return early. The definition is
            // left set so the summary line below can still read its title.
            mSellMachineInCue_Index = -1;

            EnableSimEngine();
            mGameTransitioners.mDisplay_MessageHasBeenSolved_Message = true;

            bool use_previous_month = false;
            string message = "Sold '" + mSellMachineInCue_Definition.mFakeGameTitle + "' for $" + mSellMachineInCue_SellPrice.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);
            RemoveUnsupportedCharsFromString(ref message);
            float purchase_price = 0.0f;
            // A sale is logged with 0 as the purchase price and the sale price as income, e.g.
            // "Sold 'Fast Eight' for $750.00" in an en-US culture.
            AppendEventToMonthlySummary(use_previous_month, message, purchase_price, mSellMachineInCue_SellPrice);
        }

        /// <summary>
        /// Drops the pending definition and restarts the simulation engine. The stored index is not
        /// reset here.
        /// </summary>
        public void SellMachineCanceled()
        {
            mSellMachineInCue_Definition = null;
            EnableSimEngine();
        }
        #endregion

        #region ARCADE_MACHINES_REPAIRING
        /// <summary>
        /// Stores the pending repair and asks the user to confirm.
        /// </summary>
        public void ConfirmMachineToRepair(ArcadeMachineDefinition arcade_machine_definition, int machine_index, float cost_to_repair)
        {
            mRepairMachineInCue_Definition = arcade_machine_definition;
            mRepairMachineInCue_Index = machine_index;
            mRepairMachineInCue_RepairCost = cost_to_repair;
            AskIfUserWantsToRepairThisMachine();
        }

        /// <summary>
        /// Uses the definition and index passed in, but takes the cost from
        /// mRepairMachineInCue_RepairCost as set by ConfirmMachineToRepair. A null definition or an
        /// index of -1 returns without charging anything.
        /// </summary>
        public void RepairMachineConfirmed(GameTime game_time, ArcadeMachineDefinition machine_definition, int machine_index)
        {
            if (machine_definition == null || machine_index == -1)
            {
                return;
            }

            SubtractMoney(mRepairMachineInCue_RepairCost);
            // The arcade room is told about every repair, including zero-cost ones such as a full
            // coin box.
            mArcadeRoom.MachineJustGotRepaired(machine_index, mRepairMachineInCue_RepairCost);

            // Only repairs that cost something are written to the monthly summary.
            if (mRepairMachineInCue_RepairCost > 0.0f)
            {
                bool use_previous_month = false;
                string message = "Repaired '" + machine_definition.mFakeGameTitle + "' for $" + mRepairMachineInCue_RepairCost.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);
                RemoveUnsupportedCharsFromString(ref message);
                float income_earned = 0.0f;
                AppendEventToMonthlySummary(use_previous_month, message, mRepairMachineInCue_RepairCost, income_earned);
            }
            
            EnableSimEngine(); //re-enable simulation engine

        }

        /// <summary>
        /// Clears the pending definition and cost and restarts the simulation engine. The stored
        /// index is left as it was.
        /// </summary>
        public void RepairMachineCanceled()
        {
            //toss this out because the user didn't buy it
            mRepairMachineInCue_Definition = null;
            mRepairMachineInCue_RepairCost = 0.0f;
            EnableSimEngine(); //re-enable simulation engine
        }
        #endregion

        #region ARCADE_MACHINES_MISC
        /// <summary>
        /// Moving costs 100,000. A balance of exactly 100,000 is enough to be asked for
        /// confirmation, while anything less shows a message with the cost formatted as
        /// "100,000.00" in an en-US culture.
        /// </summary>
        public void ConfirmMovingToNewLocation()
        {
            if (GetCurrentCurrency() < 100000.0f)
            {
                string cost = 100000.0f.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);
                RemoveUnsupportedCharsFromString(ref cost);
                string displayed_string = "Sorry, you don't have enough money\nto move to the new location.\n\nThe move costs $" + cost + ".";
                EnableMessageDialog(displayed_string, MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }
            else
            {
                AskIfUserWantsToMoveToNewLocation();
            }
        }

        /// <summary>
        /// Takes the 100,000 without checking the balance again, relying on
        /// ConfirmMovingToNewLocation having checked it. It then closes the pause menu and starts
        /// the move from the first environment to the second.
        /// </summary>
        public void MovingToNewLocationConfirmed(GameTime game_time)
        {
            SubtractMoney(100000.0f);
            TogglePauseMenu();
            TransitionFromEnvironment1ToEnvironment2(game_time);
        }

        public void MovingToNewLocationCanceled()
        {
            //nothing to do here
        }
        #endregion

        #region CHARACTER_SELECT_SCREEN
        /// <summary>
        /// Asks the user to confirm the character chosen on the character-select screen.
        /// </summary>
        public void ConfirmUseSelectedCharacter()
        {
            AskIfUserWantsToUseSelectedCharacter();
        }
        
        public void UseSelectedCharacterConfirmed(GameTime game_time)
        {
            // The signed-in player index is 5 plus the selected character's enum value, so value 2
            // gives 7. The GUI screen is then cleared before the move to the loading screen.
            mAvatarManager.mSignedInPlayerIndex = 5 + (int)mMainMenu.mCharacterSelect.mCurrentCharacterSelected;
            mGUIManager.SetCurrentGUIScreen(GUIManager.eGUIScreens.GUI_SCREEN__INVALID);
            mGameTransitioners.TransitionFromMainMenuToLoadingScreen(game_time);
        }

        public void UseSelectedCharacterCanceled()
        {
            //nothing to do here
        }
        #endregion

        #region STORE_CUSTOMIZING
        /// <summary>
        /// Stores the name and cost of the customized item and asks the user to confirm buying it.
        /// </summary>
        public void ConfirmCustomizedItemToBuy(string name, float cost)
        {
            mBuyCustomizedItem_Name = name;
            mBuyCustomizedItem_Cost = cost;
            AskIfUserWantsToBuyCustomizedItem();
        }
        #endregion
    }
}
