/*
 * Turns keyboard, gamepad and mouse input into actions in the arcade room for one frame: emptying
 * coin boxes, showing machine info, moving the grid selector, picking up, dropping and rotating
 * machines, handling angry gamers and switching or panning the gameplay camera. ProcessInput is
 * the entry point and picks one path by checking, in order, the editor, the debug hide-all view,
 * the room info screen, blocking menus, fades and the room state. The shared state is
 * mCurrentMachineIndexAboveGridSelector (-1 when no machine is under the selector), mState and the
 * selector timers. PickupMachine puts the room into the editing state, which is the state where
 * later frames drop and rotate the held machine. The mouse helper is polled once at the start of
 * the frame, before any of its IsMouse queries are read.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        /// <summary>
        /// Runs once per frame and returns early on most paths, so at most one family of actions
        /// happens per call. While an editor is attached, nothing here handles input. The debug
        /// hide-all view comes next and takes precedence over the room info screen and normal play.
        /// </summary>
        public void ProcessInput(GameTime game_time)
        {
            if (ArcadecraftGame.mSceneInterface.Editor != null && ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
            }
            else if (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine())
            {
                ProcessInput_DEBUG_IsHideAllButCurrentMachine(game_time);
            }
            else if (ArcadecraftGame.IsArcadeRoomInfoEnabled())
            {
                // The condition reduces to "pause menu enabled, or no bookkeeper popularity
                // message/reminder showing". So the room info screen only stops taking input when
                // the pause menu is off and that message is being displayed.
                if (ArcadecraftGame.IsPauseMenuEnabled() || (!ArcadecraftGame.IsPauseMenuEnabled() && !ArcadecraftGame.IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER()))
                {
                    mArcadeRoomInfo.ProcessInput(game_time);
                }
            }
            else
            {
                // Any open menu, dialog, store, summary, achievements screen, free-cam debug mode
                // or machine visualizer takes all input. The room then does nothing this frame,
                // and the grid selector does not move either.
                if (ArcadecraftGame.IsPauseMenuEnabled() || ArcadecraftGame.IsEmployeesMenuEnabled()
                    || ArcadecraftGame.IsConfirmationDialogEnabled() || ArcadecraftGame.IsMessageDialogEnabled()
                    || ArcadecraftGame.IsStoreMenuActive() || ArcadecraftGame.IsCustomizeArcadeEnabled()
                    || ArcadecraftGame.IsDebugMenuActive() || ArcadecraftGame.IsSummaryScreenEnabled() || ArcadecraftGame.IsBookKeeperDialogEnabled()
                    || ArcadecraftGame.IsDebugMenu_FreeCam() || IsArcadeMachineVisualizerEnabled() || ArcadecraftGame.IsAchievementsEnabled())
                {
                    return;
                }
                else if (ArcadecraftGame.IsFadingToBlack())
                {
                    return;
                }
                else if (mState == Actions.ARCADE_ROOM_STATE_NOT_IN_ARCADE)
                {
                    return;
                }

                // The mouse helper has to process this frame's mouse state before any of its
                // IsMouse... queries are read below. Those queries are read from it at several
                // points in the rest of the method.
                bool mouse_is_down_for_emptying_machine = false;

                mArcadeRoomMouseInput.ProcessInput_Mouse(game_time);
                mouse_is_down_for_emptying_machine = mArcadeRoomMouseInput.IsMouseDownForEmptyingMachine();

                // Emptying only applies when a machine sits under the selector. It fires on a
                // fresh press of the empty key or button. It also fires when the key or button is
                // still held while that machine is already emptying, so holding the key keeps an
                // emptying action going. A mouse hold counts as well.
                if (mCurrentMachineIndexAboveGridSelector != -1)
                {


                    //! Empty the machine
                    if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mKey)
                        || ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mButton)
                        || (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsEmptyingCoinBox() && (ArcadecraftGame.KeyIsDown(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mKey) || ArcadecraftGame.ButtonIsDown(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mButton))) 
                            || mouse_is_down_for_emptying_machine)
                    {
                        // false marks this as the player emptying the box, as opposed to the
                        // change boy.
                        bool is_change_boy = false;

                        // On success, any change boy emptying this machine is force-stopped first,
                        // so the player takes over the box. The method then returns, which skips
                        // the info toggle, selector movement and camera input for this frame.
                        if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsValidTimeToEmptyCoinBox(is_change_boy))
                        {
                            bool force_end_emptying = true;
                            ArcadecraftGame.ChangeBoy_ForceEndEmptyingThisMachineThisMachine(mCurrentMachineIndexAboveGridSelector, force_end_emptying);
                            // Records whether this emptying was started by the mouse, so the coin
                            // box can tell a mouse-driven emptying apart from a key or button one.
                            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mCoinBox.mIsEmptyingWithMouse = mouse_is_down_for_emptying_machine;
                            ArcadecraftGame.EmptyCoinBox(mCurrentMachineIndexAboveGridSelector, is_change_boy);
                            return;
                        }
                        else
                        {
                            // A failed attempt only plays the "not available" cue when a super
                            // gamer is attached. Other refusals stay silent.
                            if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].DoesMachineHaveSuperGamerAttached())
                            {
                                ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
                            }
                        }
                    }
                }

                // A mouse double-click is one of the triggers for the info overlay, alongside the
                // keys and buttons in the condition below.
                bool is_mouse_double_click_for_showing_machine_info = false;
                is_mouse_double_click_for_showing_machine_info = mArcadeRoomMouseInput.IsMouseDoubleClickingForMachineInfo();
                //! Show the machine info/overlay
                if (((mCurrentMachineIndexAboveGridSelector != -1) && (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EnableMachineInfo.mKey) || ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EnableMachineInfo.mButton))) || (ArcadecraftGame.IsMachineInfoEnabled() && ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DisableMachineInfo.mKey)) || (ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DisableMachineInfo.mButton)) || (ArcadecraftGame.IsMachineInfoEnabled() && ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey)) || (ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton)) || is_mouse_double_click_for_showing_machine_info)
                {
                    ToggleMachineInfo(game_time);
                }
                else
                {
                    // While machine info is on screen, and no toggle input arrived this frame, the
                    // selector, object actions and camera controls are all frozen.
                    if (ArcadecraftGame.IsMachineInfoEnabled())
                    {
                        return;
                    }

                    // The selector moves before the state-specific actions below are read. In the
                    // editing state, a move has already repositioned the held machine by the time
                    // a drop is checked.
                    GridSelector_ProcessInput(game_time);

                    bool mouse_is_up_for_dropping_object = false;
                    bool mouse_is_down_for_rotating_object = false;

                    mouse_is_up_for_dropping_object = mArcadeRoomMouseInput.IsMouseupForDroppingObject();
                    mouse_is_down_for_rotating_object = mArcadeRoomMouseInput.IsMouseDownForRotatingObject();

                    if (mState == Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
                    {
                        // The drop fires on a fresh key or button press, or when the mouse is
                        // released. The machine's own validator is told whether the mouse release
                        // caused it.
                        if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DropObject.mKey) || ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DropObject.mButton) || mouse_is_up_for_dropping_object)
                        {
                            if (IsValidTimeToDropMachine(mouse_is_up_for_dropping_object))
                            {
                                DropMachine(game_time);
                            }
                        }
                        else if (ArcadecraftGame.KeyWasJustPressed(Keys.E) || ArcadecraftGame.KeyWasJustPressed(Keys.Q) || ArcadecraftGame.ButtonWasJustPressed(Buttons.RightShoulder) || ArcadecraftGame.ButtonWasJustPressed(Buttons.LeftShoulder) || mouse_is_down_for_rotating_object)
                        {
                            if (IsValidTimeToRotateMachine())
                            {
                                ArcadecraftGame.mcAudioManager.Play3DCue("MachineRotated", mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);
                                if (ArcadecraftGame.ButtonWasJustPressed(Buttons.RightShoulder) || ArcadecraftGame.KeyWasJustPressed(Keys.E) || mouse_is_down_for_rotating_object)
                                {
                                    mGridSelector.RotateSelector_Clockwise(game_time);
                                }
                                else if (ArcadecraftGame.ButtonWasJustPressed(Buttons.LeftShoulder) || ArcadecraftGame.KeyWasJustPressed(Keys.Q))
                                {
                                    mGridSelector.RotateSelector_CounterClockwise(game_time);
                                }
                                // Rotation changes the machine's footprint on the grid.
                                // Playability of every machine is recomputed, and the selector
                                // variant is chosen again to match.
                                UpdateAllMachinesPhysicallyPlayableAmount();
                                SelectAppropriateGridSelector();
                            }
                        }
                    }
                    else if (mState == Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER)
                    {

                        // The angry gamer uses the same drop triggers as a machine. Once the gamer
                        // is dropped, the mouse helper is told as well.
                        if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DropObject.mKey) || ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DropObject.mButton) || mouse_is_up_for_dropping_object)
                        {
                            mAngryGamer.DropAngryGamer(game_time);
                            mArcadeRoomMouseInput.DropAngryGamer();
                        }
                        else if (ArcadecraftGame.ButtonWasJustPressed(Buttons.LeftShoulder) || ArcadecraftGame.KeyWasJustPressed(Keys.E) || mouse_is_down_for_rotating_object)
                        {
                            mAngryGamer.RotateAngryGamer(game_time);
                        }
                    }
                    else if (mState == Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE)
                    {
                        // is_valid_input records that a machine pickup was asked for.
                        // is_valid_operation records that it succeeded. The angry-gamer flag
                        // records a successful gamer pickup. Together they decide whether the
                        // refusal cue plays.
                        bool is_valid_input = false;
                        bool is_valid_operation = false;
                        bool is_valid_operation_to_pickup_angry_gamer = false;
                        bool mouse_is_down_for_picking_up_object = false;

                        mouse_is_down_for_picking_up_object = mArcadeRoomMouseInput.IsMouseDownForPickingUpObject();
                        // Picking up a machine takes priority. The angry gamer pickup key is only
                        // checked when no machine was picked up this frame.
                        if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_PickupObject.mKey) || ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_PickupObject.mButton) || mouse_is_down_for_picking_up_object)
                        {
                            is_valid_input = true;
                            if (IsValidTimeToPickupMachine())
                            {
                                is_valid_operation = true;
                                PickupMachine(game_time, mCurrentMachineIndexAboveGridSelector);
                                // The mouse helper is told whether the pickup came from the mouse,
                                // so it can track the held machine for the later drop on mouse-up.
                                mArcadeRoomMouseInput.PickupMachine(mouse_is_down_for_picking_up_object);
                            }
                        }
                        if (!is_valid_operation)
                        {
                            if ((ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_PickupAngryGamer.mKey) || ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_PickupAngryGamer.mButton)))
                            {
                                is_valid_operation_to_pickup_angry_gamer = PickupAngryAvatar(game_time);
                            }
                        }

                        // The cue plays only when a machine pickup was requested and nothing was
                        // picked up. A failed angry gamer pickup on its own stays silent. For
                        // example, pressing pickup over an empty square with no angry gamer nearby
                        // gives the cue. Pressing only the angry gamer key there does not.
                        if (is_valid_input && !is_valid_operation && !is_valid_operation_to_pickup_angry_gamer)
                        {
                            ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
                        }
                    }

                    // Camera switching and panning run in every room state, but not while the free
                    // cam is active.
                    if (!ArcadecraftGame.IsFreeCamActive())
                    {
                        GamePadState gp_state = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());
                     
                        // With invert X off, a right-stick flick to the right selects the next
                        // camera. With it on, a flick to the left does, and the previous-camera
                        // branch below mirrors this. Next and previous are exclusive in one frame.
                        if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_GameplayCamera_SelectNext.mKey) || (ArcadecraftGame.RightStickWasJustPushedRight(gp_state) && !ArcadecraftGame.GetUserPreferences_InvertXAxis()) || ( ArcadecraftGame.RightStickWasJustPushedLeft(gp_state) && ArcadecraftGame.GetUserPreferences_InvertXAxis()))
                        {
                            ArcadecraftGame.SelectNextGameCamera(game_time);
                            ArcadecraftGame.FlushKeyboardAndController();
                        }
                        else if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_GameplayCamera_SelectPrevious.mKey) || (ArcadecraftGame.RightStickWasJustPushedLeft(gp_state) && !ArcadecraftGame.GetUserPreferences_InvertXAxis()) || (ArcadecraftGame.RightStickWasJustPushedRight(gp_state) && ArcadecraftGame.GetUserPreferences_InvertXAxis()))
                        {
                            ArcadecraftGame.SelectPreviousGameCamera(game_time);
                            ArcadecraftGame.FlushKeyboardAndController();
                        }

                        // Panning is checked separately from camera selection, so a switch and a
                        // pan can both happen in the same frame. The stick form uses IsPushed
                        // rather than WasJustPushed, so holding the stick pans on every frame that
                        // reaches this code.
                        if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_GameplayCamera_PanUp.mKey) || ArcadecraftGame.RightStickIsPushedUp(gp_state))
                        {
                            ArcadecraftGame.PanGameplayCameraUp(game_time);
                            ArcadecraftGame.FlushKeyboardAndController();
                        }
                        else if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_GameplayCamera_PanDown.mKey) || ArcadecraftGame.RightStickIsPushedDown(gp_state))
                        {
                            ArcadecraftGame.PanGameplayCameraDown(game_time);
                            ArcadecraftGame.FlushKeyboardAndController();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays a back or select cue depending on whether info is showing now, then hands the
        /// actual show or hide to the screen transitioner. When the checks refuse, only the "not
        /// available" cue plays.
        /// </summary>
        public void ToggleMachineInfo(GameTime game_time)
        {
            if (IsValidTimeToShowMachineInfo())
            {
                if (ArcadecraftGame.IsMachineInfoEnabled())
                {
                    ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());
                }
                else
                {
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                }

                ArcadecraftGame.mGameTransitioners.TransitionToggleToMachineInfoScreen(game_time);
            }
            else
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
            }
        }

        /// <summary>
        /// The validator fills avatar_index and machine_index through ref, and the same variables
        /// are then passed to the pickup itself. Both start at -1, and false comes back when
        /// validation fails.
        /// </summary>
        public bool PickupAngryAvatar(GameTime game_time)
        {
            bool is_valid_operation = false;

            int avatar_index = -1;
            int machine_index = -1;

            if (mAngryGamer.IsValidTimeToPickupAngryGamer(ref avatar_index, ref machine_index))
            {
                is_valid_operation = mAngryGamer.PickupAngryAvatar(game_time, ref avatar_index, ref machine_index);
            }

            return is_valid_operation;
        }

        //we want to be able to see 1 type of machine at a time to fix a bunch of bugs

        private void ProcessInput_DEBUG_IsHideAllButCurrentMachine(GameTime game_time)
        {
            // The debug menu, while open, takes the arrow and d-pad input for itself.
            if (ArcadecraftGame.IsDebugMenuActive())
            {
                return;
            }


            bool store_index_changed = false;

            if ((ArcadecraftGame.KeyWasJustPressed(Keys.Left) || ArcadecraftGame.ButtonWasJustPressed(Buttons.DPadLeft)) && (mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex > 0))
            {
                mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex--;
                store_index_changed = true;
            }
            else if ((ArcadecraftGame.KeyWasJustPressed(Keys.Right) || ArcadecraftGame.ButtonWasJustPressed(Buttons.DPadRight)) && (mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex < ArcadecraftGame.GetNumArcadeMachinesAvailableInStore()))
            {
                mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex++;
                store_index_changed = true;
            }


            if (store_index_changed)
            {
                // The previous machine's grid spaces are released before it is removed. The grid
                // call uses the same 6, 6 arguments that AddArcadeMachine receives below.
                if (mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex != -1)
                {
                    bool is_add_still_valid = false;
                    mGridSelector.ToggleGridSpacesAsBeingOccupiedWithMachine(mArcadeMachines[mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex].Get_mType(), is_add_still_valid, mArcadeMachines[mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex].GetRotation(), 6, 6);
                    bool arcade_machine_is_being_edited_OR_is_in_coset_and_walkway = true;
                    RemoveArcadeMachine(mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex, arcade_machine_is_being_edited_OR_is_in_coset_and_walkway);
                    mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex = -1;
                }


                bool machine_added_to_room = false;
                // Any exception while looking up or adding the store machine is caught. The debug
                // view then just shows nothing new for that index instead of aborting the frame.
                try
                {
                    //what NEW machine should we see this time
                    ArcadeMachineDefinition arcade_machine = ArcadecraftGame.GetArcadeMachine_FromStoreIndex(mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex);

                    if (arcade_machine != null)
                    {
                        // AddArcadeMachine returns the new room index, or -1. That value is kept
                        // so the next index change can remove this machine. The machine is then
                        // set active so it shows in its running state.
                        mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex = ArcadecraftGame.AddArcadeMachine(arcade_machine, mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex, arcade_machine.mCurrentPurchasePrice, 6, 6, 0.0f);
                        if (mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex != -1)
                        {
                            ArcadeMachineEntity arcade_machine_entity = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex);
                            if (arcade_machine_entity != null)
                            {
                                arcade_machine_entity.SetMachineState_ACTIVE();
                            }
                        }
                        machine_added_to_room = true;
                    }

                }
                catch
                {
                    machine_added_to_room = false;
                }
            }



        }


        /// <summary>
        /// Forwards to the angry gamer controller, which moves the given angry avatar to another
        /// machine.
        /// </summary>
        public void SpawnAngryGamerOnAnotherMachine(int angry_gamer_index)
        {
            mAngryGamer.SpawnAngryGamerOnAnotherMachine(angry_gamer_index);
        }


        //--------------
        //  Validators
        //--------------
        private bool IsValidTimeToPickupMachine()
        {
            if (mCurrentMachineIndexAboveGridSelector != -1)
            {
                if (!mArcadeMachines[mCurrentMachineIndexAboveGridSelector].DoesMachineHaveSuperGamerAttached())
                {
                    if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsValidTimeToPickupMachine())
                    {                
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Indexes the machine list directly, so the caller must have a machine selected.
        /// ProcessInput only calls this in the editing state, with the held machine under the
        /// selector.
        /// </summary>
        private bool IsValidTimeToDropMachine(bool mouse_is_up_for_dropping_object)
        {
            if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsValidTimeToDropMachine(mouse_is_up_for_dropping_object))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A new rotation is allowed only once the selector's spin equals its rotation. While the
        /// two differ, rotate input is ignored with no cue.
        /// </summary>
        private bool IsValidTimeToRotateMachine()
        {
            if (mGridSelector.GetSpin() == mGridSelector.GetRotation())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false with no machine selected, with a super gamer attached, or for a Christmas
        /// tree. It also returns false while the machine wobbles, unless the change boy is emptying
        /// it. For example, a wobbling machine that the change boy is not emptying gives false, and
        /// the same machine while he empties it gives true.
        /// </summary>
        private bool IsValidTimeToShowMachineInfo()
        {
            bool boy_is_emptying = ArcadecraftGame.ChangeBoy_IsEmptyingThisMachine(mCurrentMachineIndexAboveGridSelector);

            if (mCurrentMachineIndexAboveGridSelector != -1)
            {
                if (      mArcadeMachines[mCurrentMachineIndexAboveGridSelector].DoesMachineHaveSuperGamerAttached() 
                    || (!mArcadeMachines[mCurrentMachineIndexAboveGridSelector].DoesMachineHaveSuperGamerAttached() 
                        && mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE))
                {
                    return false;
                }
                else if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsWobbleActive() && (!mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsWobbleActive() || !boy_is_emptying))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Public form of the coin box check, which treats -1, meaning no machine, as not valid.
        /// </summary>
        public bool IsValidTimeToEmptyCoinBox(int machine_index, bool is_change_boy)
        {
            if (machine_index != -1)
            {
                return mArcadeMachines[machine_index].IsValidTimeToEmptyCoinBox(is_change_boy);
            }
            else
            {
                return false;
            }
        }

        //------------------
        //  Grid interface
        //------------------

        public void GridSelector_ProcessInput(GameTime game_time)
        {
            mGridSelectorMovementTimer -= game_time.ElapsedGameTime;
            if (mGridSelectorMovementTimer > TimeSpan.Zero)
            {
                return;
            }

            // The wireframe shows while a machine or an angry gamer is being carried.
            bool show_wireframe = (mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE || mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER);
            bool has_selector_moved = false;
            int num_grid_spaces_to_move = 1;

            // The selector moves by the selected machine's footprint size rather than by one
            // square. A machine reporting 2 spaces makes each step jump two grid squares.
            if (mCurrentMachineIndexAboveGridSelector != -1)
            {
                num_grid_spaces_to_move = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetNumGridSpacesWeOccupy();
            }


            GamePadState gp_state = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());
            bool move_grid_selector = true;
            // The repeat flag is set by HandleSelectorMoved after a step and cleared when the
            // stick or the keys are let go. A fresh press can therefore step as soon as the
            // movement timer has expired, while a held one waits for the repeat timer.
            if (mStartAutoRepeatTimer)
            {
                move_grid_selector = false;
                mGridMovementAllowedTimer += game_time.ElapsedGameTime;
                if (mGridMovementAllowedTimer > TimeSpan.FromMilliseconds(GRID_MOVEMENT_ALLOWED_REPEAT_TIMER))
                {
                    mGridMovementAllowedTimer = TimeSpan.Zero;
                    move_grid_selector = true;
                }
            }

            bool move_up_straight = false;
            bool move_right_straight = false;
            bool move_down_straight = false;
            bool move_left_straight = false;
            bool move_up_right_diagonal = false;
            bool move_down_right_diagonal = false;
            bool move_down_left_diagonal = false;
            bool move_up_left_diagonal = false;
            bool using_isometric_controls = (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL || ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL);
            if (gp_state.IsConnected)
            {
                // The stick counts once either axis reaches 0.5, and its use marks the player as
                // no longer using the keyboard.
                if (Math.Abs(gp_state.ThumbSticks.Left.X) >= 0.5f || Math.Abs(gp_state.ThumbSticks.Left.Y) >= 0.5f)
                {
                    ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
                    
                    double degrees_from_left_stick = ArcadecraftGame.GetDegreesFromLeftStickController(gp_state);
                    // Each of the eight compass directions accepts an arc of plus or minus padding
                    // degrees. With the padding at 22.5 the eight arcs meet at their edges.
                    // Isometric cameras use 45 and then drop the diagonals. For example, with a
                    // stick at 60 degrees, a straight-on camera picks up-right (22.5 to 67.5). An
                    // isometric camera picks right (45 to 135).
                    float degree_padding = 45;
                    if (!using_isometric_controls)
                    {
                        degree_padding /= 2;
                    }

                    move_up_straight = (degrees_from_left_stick >= (360-degree_padding) || degrees_from_left_stick <= (0+degree_padding));
                    move_up_right_diagonal = (degrees_from_left_stick >= (45-degree_padding) && degrees_from_left_stick <= (45+degree_padding));
                    move_right_straight = (degrees_from_left_stick >= (90-degree_padding) && degrees_from_left_stick <= (90+degree_padding));
                    move_down_right_diagonal = (degrees_from_left_stick >= (135-degree_padding) && degrees_from_left_stick <= (135+degree_padding));
                    move_down_straight = (degrees_from_left_stick >= (180-degree_padding) && degrees_from_left_stick <= (180+degree_padding));
                    move_down_left_diagonal = (degrees_from_left_stick >= (225-degree_padding) && degrees_from_left_stick <= (225+degree_padding));
                    move_left_straight = (degrees_from_left_stick >= (270-degree_padding) && degrees_from_left_stick <= (270+degree_padding));
                    move_up_left_diagonal = (degrees_from_left_stick >= (315-degree_padding) && degrees_from_left_stick <= (315+degree_padding));
                    // On the two corner cameras the grid is already drawn diagonally, so only the
                    // four straight moves are kept. An angle exactly on a shared edge, such as 45,
                    // sets two flags, and the else-if chain below takes the first one.
                    if (using_isometric_controls)
                    {
                        move_up_right_diagonal = false;
                        move_down_right_diagonal= false;
                        move_down_left_diagonal = false;
                        move_up_left_diagonal = false;
                    }
                }
                else
                {
                    mStartAutoRepeatTimer = false;
                }
            }
                            
            // Keyboard and d-pad requests are read only when the stick is below the threshold on
            // both axes. At that point every direction flag is still false, so = and |= give the
            // same result here.
            if (Math.Abs(gp_state.ThumbSticks.Left.X) < 0.5f && Math.Abs(gp_state.ThumbSticks.Left.Y) < 0.5f)
            {
                if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__FRONT_WALL)
                {
                    move_up_straight = ArcadecraftGame.IsUsersInputRequest_UP();
                    move_right_straight |= ArcadecraftGame.IsUsersInputRequest_RIGHT();
                    move_down_straight |= ArcadecraftGame.IsUsersInputRequest_DOWN();
                    move_left_straight |= ArcadecraftGame.IsUsersInputRequest_LEFT();
                }
                else if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL)
                {
                    move_up_straight = ArcadecraftGame.IsUsersInputRequest_UP();
                    move_right_straight |= ArcadecraftGame.IsUsersInputRequest_RIGHT();
                    move_down_straight |= ArcadecraftGame.IsUsersInputRequest_DOWN();
                    move_left_straight |= ArcadecraftGame.IsUsersInputRequest_LEFT();
                }// ArcadecraftGame.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL)
                else if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__RIGHT_WALL)
                {
                    move_up_straight = ArcadecraftGame.IsUsersInputRequest_RIGHT();
                    move_right_straight |= ArcadecraftGame.IsUsersInputRequest_DOWN();
                    move_down_straight |= ArcadecraftGame.IsUsersInputRequest_LEFT();
                    move_left_straight |= ArcadecraftGame.IsUsersInputRequest_UP();
                }// ArcadecraftGame.GAME_CAMERA__RIGHT_WALL)
                else if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL)
                {
                    move_up_straight = ArcadecraftGame.IsUsersInputRequest_UP();
                    move_right_straight |= ArcadecraftGame.IsUsersInputRequest_RIGHT();
                    move_down_straight |= ArcadecraftGame.IsUsersInputRequest_DOWN();
                    move_left_straight |= ArcadecraftGame.IsUsersInputRequest_LEFT();
                }
                else if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__LEFT_WALL)
                {
                    move_up_straight = ArcadecraftGame.IsUsersInputRequest_LEFT();
                    move_right_straight |= ArcadecraftGame.IsUsersInputRequest_UP();
                    move_down_straight |= ArcadecraftGame.IsUsersInputRequest_RIGHT();
                    move_left_straight |= ArcadecraftGame.IsUsersInputRequest_DOWN();
                }// ArcadecraftGame.GAME_CAMERA__LEFT_WALL)

                // With no direction held, the repeat wait ends, so the next press moves at once.
                if (!move_up_straight && !move_right_straight && !move_down_straight && !move_left_straight)
                {
                    mStartAutoRepeatTimer = false;
                }
            }


            // Only one direction is applied per step, in this priority order. A diagonal calls two
            // moves, and it counts as moved if either of the two succeeded.
            if (move_up_straight && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorUp(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_right_straight && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorRight(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_down_straight && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorDown(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_left_straight && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorLeft(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_up_right_diagonal && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorUp(num_grid_spaces_to_move, show_wireframe);
                has_selector_moved |= MoveGridSelectorRight(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_down_right_diagonal && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorDown(num_grid_spaces_to_move, show_wireframe);
                has_selector_moved |= MoveGridSelectorRight(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_down_left_diagonal && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorDown(num_grid_spaces_to_move, show_wireframe);
                has_selector_moved |= MoveGridSelectorLeft(num_grid_spaces_to_move, show_wireframe);
            }
            else if (move_up_left_diagonal && move_grid_selector)
            {
                has_selector_moved |= MoveGridSelectorUp(num_grid_spaces_to_move, show_wireframe);
                has_selector_moved |= MoveGridSelectorLeft(num_grid_spaces_to_move, show_wireframe);
            }

            // The cursor is hidden only when the selector actually moved, so a blocked move at a
            // grid edge leaves the cursor and timers untouched.
            if (has_selector_moved)
            {
                ArcadecraftGame.HideCursorDuringInput();
                HandleSelectorMoved();
            }
        }

        /// <summary>
        /// Also called from outside this method, for example by mouse-driven movement. It starts
        /// the minimum delay, makes a held machine follow the selector, updates the room offset and
        /// arms the auto-repeat wait.
        /// </summary>
        public void HandleSelectorMoved()
        {
            ArcadecraftGame.mcAudioManager.Play3DCue("GridSelector", mGridSelector);
            mGridSelectorMovementTimer = TimeSpan.FromMilliseconds(MIN_DELAY_BEFORE_MOVING_GRID_SELECTOR);

            // In the editing state the held machine takes the selector's new height and width
            // position. Playability is then recomputed because the machine now blocks or frees
            // different squares.
            if (mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
            {
                if (mCurrentMachineIndexAboveGridSelector != -1)
                {
                    mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentHeightPosition(mGridSelector.GetCurrentGridHeightPosition());
                    mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentWidthPosition(mGridSelector.GetCurrentGridWidthPosition());
                }
                UpdateAllMachinesPhysicallyPlayableAmount();
            }
         
            SelectAppropriateGridSelector();
            ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(mGridSelector.GetGridOffsetFromCenterOfRoomPosition());
            mStartAutoRepeatTimer = true;
            mGridMovementAllowedTimer = TimeSpan.Zero;
        }

        private void AddTotalEarningsThisFrame()
        {
        }

        /// <summary>
        /// Scans every machine and stops at the first one in storage. It uses each machine's own
        /// index rather than its list position. An empty list gives false.
        /// </summary>
        public bool AreThereAnyMachinesInTheStorageRoom()
        {
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                if (IsMachineInStorageRoom(mArcadeMachines[i].GetMachineIndex()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If player one's avatar on the given machine is an angry gamer, that gamer is sent to
        /// another machine. Nothing happens when the index or the avatar index is -1.
        /// </summary>
        public void SeeIfItsTimeTo_SpawnAngryGamerOnAnotherMachine(int machine_index)
        {
            if (machine_index != -1)
            {
                int avatar_index = mArcadeMachines[machine_index].GetAvatarIndex_Player1();
                if (avatar_index != -1)
                {
                    if (ArcadecraftGame.GetAvatarInfo(avatar_index).mIsAngryGamer)
                    {
                        SpawnAngryGamerOnAnotherMachine(avatar_index);                          
                    }
                }
            }
        }

        /// <summary>
        /// Capacity is checked only for a machine coming out of storage, and a refusal opens the
        /// bookkeeper chapter about not being able to add machines. Otherwise any angry gamer is
        /// moved off the machine and change-boy emptying is force-stopped. The pickup then reaches
        /// the machine, the selector, the hot square, the washroom square and the game, in that
        /// order, and the room enters the editing state.
        /// </summary>
        private void PickupMachine(GameTime game_time, int machine_index)
        {
            if (machine_index != -1)
            {
                //only check if can add another machine if this is a new machine from the store
                if (IsMachineInStorageRoom(machine_index))
                {
                    if (!CanArcadeSupportAnotherMachine())
                    {
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
                        ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__CANT_ADD_MORE_MACHINES, game_time);
                        return;
                    }
                }

                SeeIfItsTimeTo_SpawnAngryGamerOnAnotherMachine(mCurrentMachineIndexAboveGridSelector);


                bool force_end_emptying = true;
                ArcadecraftGame.ChangeBoy_ForceEndEmptyingThisMachineThisMachine(mCurrentMachineIndexAboveGridSelector, force_end_emptying);
                // The jukebox flag is worked out before the machine's own PickupMachine runs. It
                // is only true for a jukebox that was already placed in the room, not one taken
                // from storage.
                bool is_jukebox = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX && !IsMachineInStorageRoom(mCurrentMachineIndexAboveGridSelector);
                mArcadeMachines[mCurrentMachineIndexAboveGridSelector].PickupMachine(game_time);
                GridSelector_PickupMachine(game_time);
                mHotSquare.PickupMachine(game_time, mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);
                mWashroomSquare.PickupMachine(game_time, mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);
                ArcadecraftGame.PickupMachine(machine_index, is_jukebox);
                mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE;
            }
        }
    }
}
