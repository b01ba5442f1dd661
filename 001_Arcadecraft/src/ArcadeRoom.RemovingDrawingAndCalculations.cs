using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        #region Methods
        #region Arcade Machines
        private void MatchLifeOfMachineAndPeakPopularityFromThisMachine(int source_machine_index, int dest_machine_index)
        {
            // Copies the whole lifecycle state first. The block below then overwrites the
            // day-within-state fields and the timer to suit the source's elapsed seconds.
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityState = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mPopularityState;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mCurrentPopularity = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mCurrentPopularity;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mMinimumPeakPopularity = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mMinimumPeakPopularity;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer_PreviousSecond = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer_PreviousSecond;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED;
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF;

            // Match peak popularity info from source to dest.
            int num_seconds_elapsed = mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed;
            float seconds_remaining = 0.0f;
            float days_remaining = 0.0f;
            if (mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PURCHASED)
            {
                seconds_remaining = (mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity - num_seconds_elapsed);
                // 5 seconds of game time is one in-game day. Example: 23 seconds elapsed gives
                // 4.6, stored as day 4.
                days_remaining = num_seconds_elapsed / 5f;
                mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED = (int)days_remaining;
            }
            else if (mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PEAKED)
            {
                // PURCHASED state calculations.

                days_remaining = (int)(mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity / 5f);
                mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED = (int)days_remaining;

                // PEAKED state calculations.
                seconds_remaining = (mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration - num_seconds_elapsed);
                days_remaining = mArcadeMachines[source_machine_index].mPeakPopularityDuration - num_seconds_elapsed / 5f;
                // Example: a source duration of 10 days and 15 elapsed seconds gives 10 - 3 = 7,
                // truncated to 7, and then 10 - 7 = 3, which is the elapsed day.
                mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED = mArcadeMachines[source_machine_index].mPeakPopularityDuration - (int)days_remaining;
            }
            else if (mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__TAIL_OFF)
            {
                // PURCHASED state calculations.
                days_remaining = (int)(mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity / 5f);
                mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED = (int)days_remaining;

                // PEAKED state calculations.
                days_remaining = (int)(mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration / 5f);
                mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED = (int)days_remaining;

                // TAILOFF state calculations.
                seconds_remaining = (mArcadeMachines[source_machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityTailoffDuration - num_seconds_elapsed);
                days_remaining = mArcadeMachines[source_machine_index].mPeakPopularityTailoffDuration - num_seconds_elapsed / 5f;
                mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF = mArcadeMachines[source_machine_index].mPeakPopularityTailoffDuration - (int)days_remaining;
            }

            // If the state matches none of the three branches, seconds_remaining stays 0 and the
            // timer is set to zero.
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer = TimeSpan.FromSeconds(seconds_remaining);
            // TimeSpan.Seconds is only the 0 to 59 seconds part, not the total seconds.
            mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer_PreviousSecond = mArcadeMachines[dest_machine_index].mArcadeMachinePopularity.mPopularityAdjustmentTimer.Seconds;
        }
        
        /// <summary>
        /// Removes all arcade machines (on request only)
        /// </summary>
        public void RemoveAllArcadeMachines()
        {
            // Get rid of any avatars using arcade machines.
            ArcadecraftGame.DisableAllAvatars();

            if (mArcadeMachines != null)
            {
                // The scene graph is optimized once after the loop rather than once per machine,
                // which saves an Optimize call for each removed machine.
                bool optimize_scenegraph_after_removing_machine = false;
                int num_machines = mArcadeMachines.Count;
                for (int i = 0; i < num_machines; i++)
                {
                    // Always removes index 0: each call shifts the list down by one, so after
                    // Count calls the list is empty. Removing by i would skip every other machine
                    // and run past the end.
                    RemoveArcadeMachine(0, optimize_scenegraph_after_removing_machine);
                }

                // Runs even when the list was already empty, so an empty room still gets one
                // Optimize call.
                ArcadecraftGame.mSceneInterface.ObjectManager.Optimize();
            }
        }

        /// <summary>
        /// removes the arcade machine.
        /// </summary>
        /// <param name="machine_index">Machine_index.</param>
        /// <param name="optimize_scenegraph_after_removing_machine">If set to <c>true</c> the scenegraph is optimized afterwards.</param>
        public void RemoveArcadeMachine(int machine_index, bool optimize_scenegraph_after_removing_machine)
        {
            // -1 is the "no machine" value used for the selection index, so callers may pass it
            // straight through.
            if (machine_index == -1)
            {
                return;
            }

            bool dont_end_avatar_use_if_it_is_using_machine = true;
            ArcadecraftGame.ChangeBoy_ForceEndEmptyingCurrentMachine(dont_end_avatar_use_if_it_is_using_machine);
            
            // This doesn't really do anything since there are no vertical machines to worry about.
            // Okay, maybe a little bit. It will reset the sequel machine list.
            int first_grid_square_index = machine_index;
            this.ArcadecraftGame.ClearMachinesSequelingInfo(machine_index, first_grid_square_index);

            // Remove Hot Square Info for this machine, if it exists.
            mHotSquare.RemoveArcadeMachine(machine_index);

            // Remove Washroom Square Info for this machine, if it exists.
            mWashroomSquare.RemoveArcadeMachine(machine_index);

            // Update machine count.
            bool decrement_instead_of_increment = false;
            // Runs before the bounds check below, so machine_index must already be a valid index
            // here or the title lookup throws. Only -1 is filtered out above.
            IncrementOrDecrementAllDuplicateMachinesCount(machine_index, decrement_instead_of_increment);

            // Kill the two entities.
            if ((machine_index < 0) || (machine_index >= mArcadeMachines.Count))
            {
                return;
            }

            mArcadeMachines[machine_index].RemoveArcadeMachine();
            mArcadeMachines[machine_index].UnloadContent();

            // The ON and OFF models each have their own chairs. Chairs are only removed when their
            // model exists, so a chair without a model is left in the scene graph.
            SceneObject machine_scene_object = GetMachinesSceneObject_ON_Model(machine_index);
            if (machine_scene_object != null)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Remove(machine_scene_object);
                // References are cleared after removal so nothing later can re-add or draw the
                // detached objects through this machine.
                mArcadeMachines[machine_index].SceneObject = null;
                machine_scene_object = null;

                if (mArcadeMachines[machine_index].mChairLeft_ON != null)
                {
                    ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mChairLeft_ON);
                    mArcadeMachines[machine_index].mChairLeft_ON = null;
                }

                if (mArcadeMachines[machine_index].mChairRight_ON != null)
                {
                    ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mChairRight_ON);
                    mArcadeMachines[machine_index].mChairRight_ON = null;
                }
            }

            machine_scene_object = GetMachinesSceneObject_OFF_Model(machine_index);
            if (machine_scene_object != null)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].SceneObject_OFF);
                mArcadeMachines[machine_index].SceneObject_OFF = null;
                machine_scene_object = null;

                if (mArcadeMachines[machine_index].mChairLeft_OFF != null)
                {
                    ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mChairLeft_OFF);
                    mArcadeMachines[machine_index].mChairLeft_OFF = null;
                }

                if (mArcadeMachines[machine_index].mChairRight_OFF != null)
                {
                    ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mChairRight_OFF);
                    mArcadeMachines[machine_index].mChairRight_OFF = null;
                }
            }

            if (mArcadeMachines[machine_index].mUnderShadow != null)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mUnderShadow);
                mArcadeMachines[machine_index].mUnderShadow = null;
            }

            if (mArcadeMachines[machine_index].mShadowCaster_Machine != null)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mShadowCaster_Machine);
                mArcadeMachines[machine_index].mShadowCaster_Machine = null;
            }
            if (mArcadeMachines[machine_index].mShadowCaster_LeftChair != null)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mShadowCaster_LeftChair);
                mArcadeMachines[machine_index].mShadowCaster_LeftChair = null;
            }
            if (mArcadeMachines[machine_index].mShadowCaster_RightChair != null)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Remove(mArcadeMachines[machine_index].mShadowCaster_RightChair);
                mArcadeMachines[machine_index].mShadowCaster_RightChair = null;
            }
                       
            // Remove from list.
            mArcadeMachines[machine_index] = null;
            // The slot is nulled before RemoveAt only as a step of its own; RemoveAt then shifts
            // every later machine down one index, which is why the selection and stored machine
            // indices are fixed up below.
            mArcadeMachines.RemoveAt(machine_index);

            // The selection index must follow the shifted list: if it pointed at the removed
            // machine it becomes -1, and if it pointed past it, it drops by one.
            if (mCurrentMachineIndexAboveGridSelector == machine_index)
            {
                mCurrentMachineIndexAboveGridSelector = -1;
            }
            else if (mCurrentMachineIndexAboveGridSelector == -1)
            { // It is okay.
            }
            else
            {
                if (mCurrentMachineIndexAboveGridSelector > machine_index)
                {
                    mCurrentMachineIndexAboveGridSelector = mCurrentMachineIndexAboveGridSelector -1;
                    // A selection greater than machine_index is at least 1 before the decrement,
                    // so this branch only fires if machine_index was below -1.
                    if (mCurrentMachineIndexAboveGridSelector < 0)
                    {
                        mCurrentMachineIndexAboveGridSelector = -1;
                        if (mGridSelector.mState == GridSelector.Actions.GRIDSELECTOR_EDITING)
                        {
                            mGridSelector.mState = GridSelector.Actions.GRIDSELECTOR_ACTIVE;
                        }
                        if (mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
                        {
                            mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
                        }
                    }
                }
            }

            // Shift down the index of every machine that came after the removed one.
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                // Each machine keeps its own stored index, which has to match its list position.
                // Example: removing index 2 from five machines turns stored indices 3 and 4 into 2
                // and 3.
                if (mArcadeMachines[i].GetMachineIndex() > machine_index)
                {
                    mArcadeMachines[i].SetMachineIndex((mArcadeMachines[i].GetMachineIndex() - 1));
                }
            }

            // Avatars hold machine indices too. They must be shifted with the same rule, or they
            // would point at the wrong machine or past the end.
            ArcadecraftGame.UpdateAvatarsMachineIndexAfterMachineRemoval(machine_index);

            if (optimize_scenegraph_after_removing_machine)
            {
                ArcadecraftGame.mSceneInterface.ObjectManager.Optimize();
            }

            // Removing a machine drops its content and scene objects, so a collection is requested
            // here.
            ArcadecraftGame.Request_GarbageCollection();
        }            
        
        /// <summary>
        /// Increments the or decrements all duplicate machines count.
        /// </summary>
        /// <param name="machine_index">Machine_index.</param>
        /// <param name="do_increment">If set to <c>true</c> do_increment.</param>
        public void IncrementOrDecrementAllDuplicateMachinesCount(int machine_index, bool do_increment)
        {
            // Get visual machine to match the type.
            string fake_game_title = mArcadeMachines[machine_index].GetFakeGameTitle_FIXED();

            // Count it up/down. O(2n), darn.
            int duplicate_count = 0;
            // All machines with the same title share one count. The new value is worked out once,
            // from the first match, and then written to every match, the removed machine included.
            bool did_hit_first_machine = false;
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                if (fake_game_title == mArcadeMachines[i].GetFakeGameTitle_FIXED())
                {
                    if (!did_hit_first_machine)
                    {
                        did_hit_first_machine = true;
                        // Example: three copies on the floor each hold 3, and removing one writes
                        // 2 to all three matches.
                        duplicate_count = mArcadeMachines[i].GetNumDuplicateMachinesOnTheFloor();
                        if (do_increment)
                        {
                            duplicate_count = (duplicate_count + 1);
                        }
                        else
                        {
                            duplicate_count = (duplicate_count - 1);
                            if (duplicate_count < 0)
                            {
                                // Clamped at zero so a decrement on a count that is already zero
                                // cannot go negative.
                                duplicate_count = 0;
                            }
                        }
                    }
                    mArcadeMachines[i].SetNumDuplicateMachinesOnTheFloor(duplicate_count);
                }
            }
        }

        /// <summary>
        /// Removings the machine confirmed.
        /// The user has undergone the last verification step required to trash this machine.
        /// Do the killing here.
        /// </summary>
        /// <param name="machine_index">Machine_index.</param>
        public void RemovingMachineConfirmed(int machine_index)
        {
            // The ternary always takes its first branch, so this is just the equality test. It is
            // captured before removal because RemoveArcadeMachine resets or shifts the selection
            // index.
            bool is_being_edited = true ? (machine_index == mCurrentMachineIndexAboveGridSelector) : false;

            int grid_width = mArcadeMachines[machine_index].GetCurrentGridWidthPosition();
            int grid_height = mArcadeMachines[machine_index].GetCurrentGridHeightPosition();

            // Free up grid squares.
            bool clear_before_setting = false;
            // Passing false as clear_before_setting frees the squares this machine held, using its
            // current rotation and grid position. This must happen before the machine is removed,
            // while those values can still be read.
            mGridSelector.ToggleGridSpacesAsBeingOccupiedWithMachine(mArcadeMachines[machine_index].Get_mType(), clear_before_setting, mArcadeMachines[machine_index].GetRotation(), grid_height, grid_width);

            // If the entrance square is now empty, there is no longer a machine at the entrance.
            if (mGridSelector.GetGridSpaceType(ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_HEIGHT, ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_WIDTH) == GridSelector.eGridType.GRID_TYPE__EMPTY)
            {
                // Only the entrance square is checked. The flag is cleared when that square is
                // empty, and it is never set here.
                mThereIsAMachineAtTheEntrance = false;
            }

            // The machine's own confirm step runs before RemoveArcadeMachine unloads its content
            // and drops it from the list.
            mArcadeMachines[machine_index].RemovingMachineConfirmed();

            bool also_update_scenegraph = true;
            RemoveArcadeMachine(machine_index, also_update_scenegraph);
            // The selection is reset here even though RemoveArcadeMachine already set it to -1
            // when the indices matched; this also puts the grid selector and room back to
            // non-editing states.
            if (is_being_edited)
            {
                mCurrentMachineIndexAboveGridSelector = -1;
                if (mGridSelector.mState == GridSelector.Actions.GRIDSELECTOR_EDITING)
                {
                    mGridSelector.mState = GridSelector.Actions.GRIDSELECTOR_ACTIVE;
                }
                if (mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
                {
                    mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
                }
            }

            // Playable amounts and the floor count depend on the machine list, so they are
            // refreshed only after removal.
            UpdateAllMachinesPhysicallyPlayableAmount();

            ArcadecraftGame.UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom();

            // Update gridselector manager buttons (if need be)
            SelectAppropriateGridSelector();
        }
        /// <summary>
        /// Sets the delay before playing machines next ambient audio effect.
        /// </summary>
        /// <param name="machine_index">Machine_index.</param>
        /// <param name="num_seconds_before_playing_next_effect">Num_seconds_before_playing_next_effect.</param>
        public void SetDelayBeforePlayingMachinesNextAmbientAudioEffect(int machine_index, float num_seconds_before_playing_next_effect)
        {
            mArcadeMachines[machine_index].mMachineAmbientTimer = TimeSpan.FromSeconds(num_seconds_before_playing_next_effect);
        }
        /// <summary>
        /// Gets the delay before playing machines next ambient audio effect.
        /// </summary>
        /// <returns>The delay before playing machines next ambient audio effect.</returns>
        /// <param name="machine_index">Machine_index.</param>
        public TimeSpan GetDelayBeforePlayingMachinesNextAmbientAudioEffect(int machine_index)
        {
            return mArcadeMachines[machine_index].mMachineAmbientTimer;
        }
        /// <summary>
        /// Decrements the delay before playing machines next ambient audio effect.
        /// </summary>
        /// <returns>The delay before playing machines next ambient audio effect.</returns>
        /// <param name="game_time">Game time.</param>
        /// <param name="machine_index">Machine_index.</param>
        public TimeSpan DecrementDelayBeforePlayingMachinesNextAmbientAudioEffect(GameTime game_time, int machine_index)
        {
            // Can go below zero; callers compare the returned value.
            mArcadeMachines[machine_index].mMachineAmbientTimer -= game_time.ElapsedGameTime;
            return mArcadeMachines[machine_index].mMachineAmbientTimer;
        }
        /// <summary>
        /// DEBUG_s the grid selector_ add and pickup machine.
        /// </summary>
        /// <param name="game_time">Game time.</param>
        public void DEBUG_GridSelector_AddAndPickupMachine(GameTime game_time)
        {
            mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE;
            mGridSelector.DEBUG_AddArcadeMachine();
            mGridSelector.PickupMachine(game_time);

            // Free up grid squares.
            int width = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetCurrentGridWidthPosition();
            int height = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetCurrentGridHeightPosition();
            bool clear = false;

            // false frees the squares at the machine's old spot before it takes the selector's
            // rotation.
            mGridSelector.ToggleGridSpacesAsBeingOccupiedWithMachine(mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Get_mType(), clear, mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetRotation(), height, width);
            
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetRotation(mGridSelector.GetRotation());

            UpdateAllMachinesPhysicallyPlayableAmount();
        }        
         
        /// <summary>
        /// Tells us if we can stick another machine on the floor.
        /// </summary>
        /// <returns><c>true</c>, if machine was canned, <c>false</c> otherwise.</returns>
        public bool CanArcadeSupportAnotherMachine()
        {
            // Strictly less than, so the floor is full once the count equals the power limit.
            if (mNumMachinesOnFloor_ExcludingStorageRoom < mPower_MaxMachinesAllowedOnFloor)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds open spot in arcade for the new machine to be stuck in
        /// </summary>
        /// <returns>The next available arcade machine index.</returns>
        private int GetNextAvailableArcadeMachineIndex()
        {
            int next_index = -1;


            // New machines always go at the end of the list, so their index is Count.
            next_index = mArcadeMachines.Count;
            return next_index;
        }

        /// <summary>
        /// Gets the machines scene object_ ON model.
        /// </summary>
        /// <returns>The machines scene object.</returns>
        /// <param name="machine_index">Machine_index.</param>
        public SceneObject GetMachinesSceneObject_ON_Model(int machine_index)
        {
            if ((machine_index < 0) || (machine_index >= mArcadeMachines.Count))
            {
                return null;
            }
            return mArcadeMachines[machine_index].SceneObject;
        }
        /// <summary>
        /// Gets the machines scene object_ OF f_ model.
        /// </summary>
        /// <returns>The machines scene object.</returns>
        /// <param name="machine_index">Machine_index.</param>
        public SceneObject GetMachinesSceneObject_OFF_Model(int machine_index)
        {
            if ((machine_index < 0) || (machine_index >= mArcadeMachines.Count))
            {
                return null;
            }
            return mArcadeMachines[machine_index].SceneObject_OFF;
        }
        /// <summary>
        /// Gets the machines translation.
        /// </summary>
        /// <returns>The machines translation.</returns>
        /// <param name="machine_index">Machine_index.</param>
        public Vector3 GetMachinesTranslation(int machine_index)
        {
            if ((machine_index < 0) || (machine_index >= mArcadeMachines.Count))
            {
                return Vector3.Zero;
            }
            // Reads the first renderable mesh of the ON model. If that model has been cleared to
            // null, this throws.
            return mArcadeMachines[machine_index].SceneObject.RenderableMeshes[0].World.Translation;
        }
        /// <summary>
        /// Gets the machine's translation.
        /// </summary>
        /// <returns>The machines translation.</returns>
        /// <param name="machine_index">Machine_index.</param>
        public Vector3 GetMachinesPosition(int machine_index)
        {
            if ((machine_index < 0) || (machine_index >= mArcadeMachines.Count))
            {
                return Vector3.Zero;
            }
            return mArcadeMachines[machine_index].Position;
        }

        /// <summary>
        /// Sets the position height of the currently highlighted machine to the specified height.
        /// </summary>
        /// <param name="height">Height.</param>
        public void SetCurrentMachinesHeightPosition(int height)
        {
            // Needs a valid selection; -1 throws.
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentHeightPosition(height);
        }

        /// <summary>
        /// Sets the position with of the currently highlighted machine to the specified width
        /// </summary>
        /// <param name="width">Width.</param>
        public void SetCurrentMachinesWidthPosition(int width)
        {
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentWidthPosition(width);
        }

        public void SetMachinesHeightAndWidth(int machine_index, int height, int width)
        {
            // Unlike the other getters this only rejects -1, so other negative indices still
            // throw.
            if ((machine_index == -1) || (machine_index >= mArcadeMachines.Count))
            {
                return;
            }

            mArcadeMachines[machine_index].SetCurrentHeightPosition(height);
            mArcadeMachines[machine_index].SetCurrentWidthPosition(width);
        }

        /// <summary>
        /// Sets the current state_ ACTIVE
        /// </summary>
        public void SetCurrentMachineState_ACTIVE(int machine_index)
        {
            mArcadeMachines[machine_index].SetMachineState_ACTIVE();
        }
        /// <summary>
        /// Sets the current state_ INACTIVE
        /// </summary>
        public void SetCurrentMachineState_INACTIVE(int machine_index)
        {
            mArcadeMachines[machine_index].SetMachineState_INACTIVE();
        }

        /// <summary>
        /// Sets the current state_ BEIN g_ EDITED
        /// </summary>
        public void SetCurrentMachineState_BEING_EDITED()
        {
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetMachineState_BEING_EDITED();
        }

        /// <summary>
        /// Describes if a machine is being editted.
        /// </summary>
        /// <returns><c>true</c>, if machine being edited was ised, <c>false</c> otherwise.</returns>
        public bool IsMachineBeingEdited()
        {
            if (mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Helper Drawing
        /// <summary>
        /// Draws the 2D DEBUG text.
        /// </summary>
        /// <param name="sprite_batch">Sprite batch.</param>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (ArcadecraftGame.IsShowDebugInfo())
            {
                // Arcade Room Area.
                string debug_string = "";
                // The string is empty here, so this draw shows nothing at the room-info position.
                Vector2 pos = new Vector2(ArcadecraftGame.gScreenSize_Width - ARCADE_INFO_DEBUG_TEXT_X, ARCADE_INFO_DEBUG_TEXT_Y);
                SpriteFont font = ArcadecraftGame.mcFont_12;
                ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, debug_string, pos, Color.Yellow);

                // Machine Stuff.
                if (mCurrentMachineIndexAboveGridSelector != -1)
                {
                    // Temp printing out arcade machine popularity stuffs.
                    float machine_popularity = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetCurrentMachinePopularity();
                    debug_string += "\nPopularity (%): " + machine_popularity.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                    float prev_week_popularity = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetCurrentMachinePopularityFromLastWeek();
                    debug_string += "\nPopularity Last Week (%): " + prev_week_popularity.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                    debug_string += "\nDurability (%): " + mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetCurrentDurability().ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                    // Rounds to whole dollars, so the two decimal places always show zero.
                    int earnings_casted = (int)(mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetMoneyMadeSoFar() + 0.5f);
                    debug_string += "\nTotal Earnings: $" + earnings_casted.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                    // The helper's name says days while the label says months; the value is
                    // printed unchanged.
                    int expires_in_num_months = GetLifeRemainingOnMachine_InDays(mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);
                    if (expires_in_num_months > 0)
                    {
                        debug_string += "\nExpires in " + expires_in_num_months + " months";
                    }
                    else
                    {
                        debug_string += "\nExpired";
                    }
                    debug_string += "\nSequels: " + mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetNumSequelMachinesBesideUs() + ", Unique Group Code: " + mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetMachinesUniqueGroupCode();
                    int player1_avatar_num = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetAvatarIndex_Player1();
                    debug_string += "\nAvatar Attached (P1): " + player1_avatar_num;
                    debug_string += "\nAvatar Attached (P2): " + mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetAvatarIndex_Player2();
                    debug_string += "\n---------\nArcade Popularity Increases:";
                    if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mArcadeMachinePopularity.mGenericArcadePopularityIncrease.Count == 0)
                    {
                        debug_string += "\n<none>";
                    }
                    else
                    {
                        for (int x = 0; x < mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mArcadeMachinePopularity.mGenericArcadePopularityIncrease.Count; x++)
                        {
                            // The new instance is overwritten right away by the list entry.
                            ArcadeMachinePopularity.tGenericArcadePopularityIncrease generic_arcade_popularity_increase = new ArcadeMachinePopularity.tGenericArcadePopularityIncrease();
                            generic_arcade_popularity_increase = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mArcadeMachinePopularity.mGenericArcadePopularityIncrease[x];
                            if (generic_arcade_popularity_increase.mType == ArcadeMachinePopularity.eGenericArcadePopularityIncreaseType.GENERIC_ARCADE_POPULARITY_INCREASE__NEWLY_PLACED_MACHINE)
                            {
                                debug_string += "\n> 'Newly Placed Machine'";
                            }

                            debug_string += "\n  - Increase (%): " + generic_arcade_popularity_increase.mIncreasedPopularityAmount;
                            debug_string += "\n  - Expires (seconds): " + generic_arcade_popularity_increase.mExpiryDate.TotalSeconds.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                        }
                    }

                    // Ensure the debug string is readable despite Consolas fonts only supporting ASCII text.
                    ArcadecraftGame.RemoveUnsupportedCharsFromString(ref debug_string);

                    pos = new Vector2(ArcadecraftGame.gScreenSize_Width - MACHINE_INFO_DEBUG_TEXT_X, MACHINE_INFO_DEBUG_TEXT_Y);
                    font = ArcadecraftGame.mcFont_12;
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, debug_string, pos, Color.Yellow);
                }
                
                // Draw Gridselector box layout.
                mGridSelector.DEBUG_DrawVirtualGridLayout(sprite_batch);
            }
            
            // Arcade Manager Object.
            mSalesman.DrawText(sprite_batch);

            // This runs whether or not debug info is shown. The machine visualizer is used while a
            // machine is selected, and the room visualizer otherwise.
            if (mCurrentMachineIndexAboveGridSelector != -1)
            {
                // Arcade Machine Visualizer.
                mArcadeMachineVisualizer.DrawDebugText(sprite_batch);
            }
            else
            {
                // Arcade Room Visualizer.
                mArcadeRoomVisualizer.DrawDebugText(sprite_batch);
            }
        }
        
        /// <summary>
        /// Draws the arcade machine text.
        /// </summary>
        /// <param name="sprite_batch">Sprite batch.</param>
        public void DrawArcadeMachineText(SpriteBatch sprite_batch)
        {
            if (mArcadeMachines != null)
            {
                for (int i = 0; i < mArcadeMachines.Count; i++)
                {
                    mArcadeMachines[i].DrawText(sprite_batch);
                }
            }
        }
        /// <summary>
        /// Draws the arcade room info text.
        /// </summary>
        /// <param name="sprite_batch">Sprite batch.</param>
        public void DrawArcadeRoomInfoText(SpriteBatch sprite_batch)
        {
            mArcadeRoomInfo.DrawText(sprite_batch);
        }
        #endregion

        #region EOM_Calculation
        /// <summary>
        /// Sets the adjusted life of machine when buying.
        /// Because the machines peak status is calculated backwards to suit the amount of time they've existed,
        /// their life is also adjusted to suit that same amount of time.
        /// </summary>
        /// <returns>The remaining life of the machine, in days.</returns>
        /// <param name="machine_index">Machine_index.</param>
        private int CALCULATION_GetNewLifeOfMachineWhenBuying(int machine_index)
        {            
            // How long does the machine spend peaking? We need data like this. Divide by the amount of time it takes a day to pass by in game.
            // And.. remove the amount of days it would've spent in that state anyway already used up before we got it from its release date.
            int days_remaining = (int)(mArcadeMachines[machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity / 5f);
            days_remaining = (days_remaining - mArcadeMachines[machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED);
            days_remaining = (days_remaining + 1);

            int peaked_days_remaining = (int)(mArcadeMachines[machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration / 5f);
            peaked_days_remaining = (peaked_days_remaining - mArcadeMachines[machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED);
            peaked_days_remaining = (peaked_days_remaining + 1);

            int tail_off_days_remaining = (int)(mArcadeMachines[machine_index].mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityTailoffDuration / 5f);
            tail_off_days_remaining = (tail_off_days_remaining - mArcadeMachines[machine_index].mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF);
            tail_off_days_remaining = (tail_off_days_remaining + 1);
            
            // All three states are summed no matter which state the machine is in now, so earlier
            // states also add to the total through their stored day.
            int life_remaining = (days_remaining + peaked_days_remaining + tail_off_days_remaining);
            return life_remaining;
        }        
        /// <summary>
        /// Sets the adjusted peak popularity when buying.
        /// Because the peak popularity for a machine is determined from its release date,
        /// we must invent a number to suit the amount of time it has been alive and calculate from there.
        /// </summary>
        /// <returns>The adjusted peak popularity.</returns>
        /// <param name="machine_index">Machine_index.</param>
        private float CALCULATION_GetAdjustedPeakPopularityWhenBuying(int machine_index)
        {
            float max_peak_popularity = mArcadeMachines[machine_index].mMaximumPeakPopularity;
            float min_peak_popularity = mArcadeMachines[machine_index].mArcadeMachinePopularity.mMinimumPeakPopularity;
            ArcadeMachineDefinition arcade_machine_definition_ref = ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(mArcadeMachines[machine_index].GetFakeGameTitle_FIXED());
            int total_max_life_of_machine_in_months = arcade_machine_definition_ref.mDefaulLifeOfMachine;
            int current_month = mArcadeMachines[machine_index].GetMonthOfPurchase();
            // Years are counted from 1980, the start year the game uses.
            int current_year = (mArcadeMachines[machine_index].GetYearOfPurchase() - 1980);
            int release_year_in_days = (mArcadeMachines[machine_index].GetReleaseYear_FIXED() - 1980);
            // Counts months since release, which the code names days. Example: released March 1981
            // and bought in June 1982 gives 6 + (1*12 - 1) - 2 = 15.
            int days_living = current_month + (((current_year - release_year_in_days) * 12) - 1);
            days_living = (days_living - (mArcadeMachines[machine_index].GetReleaseMonth_FIXED() - 1));
            // Use the days spent living as a percentage to figure out the peak popularity.
            float value = (float)days_living / (float)total_max_life_of_machine_in_months;
            float result = MathHelper.Lerp(max_peak_popularity, min_peak_popularity, value);
            return result;
        }

        /// <summary>
        /// Adjusts how much money is owed this month (end of month calculation).
        /// </summary>
        /// <returns>The total cost due at the end of this month.</returns>
        public float CALCULATION_GetTotalCostDueAtTheEndOfThisMonth()
        {
            float total_cost = 0.0f;

            // Lease.
            total_cost = ArcadecraftGame.GetCurrentLeaseAmount();
            int current_month = ArcadecraftGame.GetCurrentMonth();
            int current_year = ArcadecraftGame.GetCurrentYear();
            // A fixed extra charge is added only in the last month of 1981.
            if ((current_month == 12) && (current_year == 1981))
            {
                total_cost = total_cost + 13500.00f;
            }

            // Existing Machines.
            total_cost = (total_cost + GetTotalCostOfMaintainingAllMachinesPerMonth());

            // Employee Fee Costs.
            total_cost = (total_cost + ArcadecraftGame.GetTotalCostOfAllEmployeeSalaryThisMonth());

            // Return the results.
            return total_cost;
        }
         
        /// <summary>
        /// Gets the current cost of maintaining all machines.
        /// </summary>
        /// <returns>The current cost of maintaining all machines.</returns>
        public float GetTotalCostOfMaintainingAllMachinesPerMonth()
        {
            return mTotalCostOfMaintainingAllMachinesPerMonth;
        }

        /// <summary>
        /// Calculates the total income due this month
        /// </summary>
        /// <returns>The current total earnings.</returns>
        public float CALCULATION_GetTotalEarningsForAllMachinesThisMonth()
        {
            float total_earnings = 0.0f;
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                if (mArcadeMachines[i] != null)
                {
                    // Each machine's monthly money is reset to zero as it is read, so this is not
                    // idempotent: a second call in the same month returns 0.
                    total_earnings += mArcadeMachines[i].GetMoneyMadeThisMonth();
                    mArcadeMachines[i].SetMoneyMadeThisMonth(0.0f);
                }
            }
            // Truncated toward zero to whole dollars, then widened back to float.
            return (int)(total_earnings);
        }
        /// <summary>
        /// Gets the total earnings expected to come from all currently existing earnings.
        /// </summary>
        /// <returns>The total earnings.</returns>
        public float CALCULATION_GetTotalEarningsForAllMachinesThisFrame()
        {
            float total_earnings = 0.0f;
            return total_earnings;
        }
        #endregion
        #region END_OF_MONTH_Calculation
        /// <summary>
        /// END OF MONTH CALCULATION: Calculates how much total fees are owned monthly for operating all machines.
        /// </summary>
        public void END_OF_MONTH_CALCULATION_SetTotalCostOfMaintainingAllMachinesPerMonth()
        {
            // The total is reset before summing, so with no machines or a null list the fee is 0.
            mTotalCostOfMaintainingAllMachinesPerMonth = 0.0f;
            if (mArcadeMachines != null)
            {
                for (int i = 0; i < mArcadeMachines.Count; i++)
                {
                    // Machines that have never been active pay no power fee.
                    if ((mArcadeMachines[i] != null) && (mArcadeMachines[i].mHasMachineBeenActiveAtLeastOnce) == true)
                    {
                        mTotalCostOfMaintainingAllMachinesPerMonth += mArcadeMachines[i].GetMonthlyPowerFee_FIXED();
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
