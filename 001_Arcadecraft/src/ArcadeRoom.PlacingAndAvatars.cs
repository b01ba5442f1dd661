using System;
using System.Linq;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;

using SynapseGaming.LightingSystem.Effects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Arcadecraft;
using EasyStorage;

using DPSF;
using DPSF.ParticleSystems;
using Microsoft.Xna.Framework.Audio;
using FirebaseEncryptionLib;

namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        /// <summary>
        /// Drops the carried machine onto the grid at the selector and runs every follow-up: the
        /// particle burst, the running monthly cost, the storage-room lighting, tutorial hints,
        /// first-placement popularity and a pending save.
        /// </summary>
        public void DropMachine(GameTime game_time)
        {
            // -1 means no machine is being carried, so there is nothing to drop.
            if (mCurrentMachineIndexAboveGridSelector == -1)
            {
                return;
            }

            mArcadeRoomMouseInput.DropMachine();

            //Only displays the "would you like to sell this puppy?" when trying to sell a jukebox (because it's not useful and takes up space), not making any money.
            bool display_sell_machine_option_on_drop = 
                (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX) && 
                !IsMachineInStorageRoom(mCurrentMachineIndexAboveGridSelector) &&
                !IsMachineDamaged(mCurrentMachineIndexAboveGridSelector);

            //Set the machine to whatever rotation we want upon dropping it to the floor, which is either 0, 90, 180, or 270:
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetRotation(mGridSelector.GetRotation());

            // The jukebox sell check above is evaluated before this grid drop runs, so it uses the
            // machine's state from before the drop.
            GridSelector_DropMachine(game_time);

            //We don't want the "StorageRoom" machines to contribute to the amount maintained, 
            //and we don't want the "christmastree" machines, because we don't pay to maintain them.
            this.ArcadecraftGame.UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom();

            Vector3 position_for_particle_system = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Position;
            // Machine positions are stored at 100 units per grid cell and the effect works in cell
            // units. For example, a position of (350, 0, 250) becomes (3.5, 0, 2.5), then Y drops
            // by 0.1.
            position_for_particle_system = position_for_particle_system/100.0f;
            position_for_particle_system.Y = position_for_particle_system.Y + -0.1f;
            this.ArcadecraftGame.DoExplosionEffect(position_for_particle_system, 2);

            //Let the machine know it's just been dropped.
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].DropMachine(game_time);

            // Bought machines start inactive in the storage room. Only an active machine adds to
            // the monthly running cost.
            if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsActive())
            {
                //For our "rampup" mode, we track how much the machine will cost to keep around.
                //Purchased machines start off in our collection as inactive, and only
                //become active when we drop them and they are in the game room.

                //Now we need to keep track of for our running tally for the cost of all machines, per month:
                if (!mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mHasMachineBeenActiveAtLeastOnce)
                {
                    // The flag makes sure each machine's power fee is added to the monthly total
                    // only once, however many times it is picked up and dropped again.
                    mArcadeMachines[mCurrentMachineIndexAboveGridSelector].mHasMachineBeenActiveAtLeastOnce = true;
                    mTotalCostOfMaintainingAllMachinesPerMonth = mTotalCostOfMaintainingAllMachinesPerMonth + mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetMonthlyPowerFee_FIXED();
                }
            }

            // Both squares are told about every drop, storage room included, and get the machine
            // after its rotation and grid drop have been applied.
            mHotSquare.DropMachine(game_time, mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);
            mWashroomSquare.DropMachine(game_time, mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);

            this.ArcadecraftGame.DropMachine(display_sell_machine_option_on_drop, mCurrentMachineIndexAboveGridSelector, mArcadeMachines[mCurrentMachineIndexAboveGridSelector]);
            // Editing ends here, so everything below runs in the watching state.
            mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
            // Read after the grid drop, so this reflects where the machine now sits, not where it
            // was picked up.
            bool machine_in_storage_room = IsMachineInStorageRoom(mCurrentMachineIndexAboveGridSelector);

            // While the coin-slot mini game is active, the sequel check, the storage-room lighting
            // and the five-machine hint are all skipped.
            if (!mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsCoinSlotMiniGameActive())
            {
                //Whenever we drop a machine, we want to see if we're dropping a machine next to another one, which
                //means that we'll want to update its sequel count.  And we want to update all other machines sequel count as well.
                mDoSequelCheckNextFrame_WithThisMachineIndex = mCurrentMachineIndexAboveGridSelector;

                //the storage room subroutine,
                if (machine_in_storage_room)
                {
                    // The storage room's emissive map stays on while at least one machine is in
                    // there. It is turned off only when a drop leaves the room empty.
                    this.ArcadecraftGame.mEnvironmentManager.StorageRoom_EnableEmmisiveMap();
                }
                else
                {
                    if (AreThereAnyMachinesInTheStorageRoom() == false)
                    {
                        this.ArcadecraftGame.mEnvironmentManager.StorageRoom_DisableEmmisiveMap();
                    }
                }

                if (!machine_in_storage_room)
                {
                    //Once there are five machines on the floor, suggest placing machines against the walls:
                    bool temp_store_whether_machine_is_in_storage_room = false;
                    bool temp_store_whether_machine_is_a_christmas_tree = false;
                    bool temp_store_whether_machine_is_a_dupliate_of_another = false;
                    // The check is for exactly 5, so the wall-placement hint fires on the drop
                    // that brings the floor count to five, and again whenever the count comes back
                    // to five.
                    int number_of_machines = this.GetNumberOfMachinesOnTheFloor(temp_store_whether_machine_is_in_storage_room, temp_store_whether_machine_is_a_christmas_tree, temp_store_whether_machine_is_a_dupliate_of_another);
                    if (number_of_machines == 5)
                    {
                        this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_PLACE_MACHINES_AGAINST_WALLS, game_time);
                    }
                }
            }

            //-------------------------------
            //Bookkeeper tooltip if we notice a new machine has just arrived
            //-------------------------------
            if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].IsActive())
            {
                //Initialize this new machine's popularity, based on whether we haven't dropped this machine before:
                int machine_in_store_index = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetMachineInStoreIndex();
                // The first-placement boost is tracked per store entry, not per machine. A second
                // copy of the same store machine gets no boost, and neither do non-arcade
                // machines.
                if (!mArcadeMachinesPlacedForTheFirstTime[machine_in_store_index] && this.ArcadecraftGame.IsMachineAnArcadeMachine(mArcadeMachines[mCurrentMachineIndexAboveGridSelector]))
                {
                    // Set before the boost, so the 0.10 boost over 150 seconds is applied only
                    // once per store entry.
                    mArcadeMachinesPlacedForTheFirstTime[machine_in_store_index] = true;

                    mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Add_GenericArcadePopularityIncrease(
                        ArcadeMachinePopularity.eGenericArcadePopularityIncreaseType.GENERIC_ARCADE_POPULARITY_INCREASE__NEWLY_PLACED_MACHINE,
                        0.10f, //y_delta
                        TimeSpan.FromSeconds(150.0d));
                    
                    //Bookkeeper tooltip if we notice a new machine has just arrived, which will affect our arcade popularity
                    bool display_message_about_hot_machine = false;
                    // This is always false, so only the generic new-machine chapter is shown.
                    if (display_message_about_hot_machine == true)
                    {
                        this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__NEW_HOT_MACHINE_INCREASES_ARCADE_POPULARITY, game_time);
                    }
                    else
                    {
                        this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__NEW_MACHINE_INCREASES_ARCADE_POPULARITY, game_time);
                    }
                }
            }
            //-------------------------------

            if (mSaveGameWhenNoLongerEditingMachine)
            {
                // The flag is cleared before saving, so the save runs once per pending request.
                mSaveGameWhenNoLongerEditingMachine = false;

                //Save the game at this point...
                this.ArcadecraftGame.SaveGame(game_time);
            }
        }

        /// <summary>
        /// Spawns an angry gamer via the machine under the grid selector. The machine_index
        /// argument is not read.
        /// </summary>
        public void EmptyCoinBox(int machine_index)
        {
            //Makes an angry gamer spawn at the nearest machine, to protest the lack of money in the machine
            SeeIfItsTimeTo_SpawnAngryGamerOnAnotherMachine(mCurrentMachineIndexAboveGridSelector);
        }

        /// <summary>
        /// Updates sequel counts for all machines after a drop. When the dropped machine sits
        /// beside sequels, it plays the positive sound and the popularity effect.
        /// </summary>
        private void DoSequelCheck(int machine_index, GameTime game_time)
        {
            // Out-of-range or null indices are ignored without any effect.
            if (machine_index == -1 || machine_index >= mArcadeMachines.Count || mArcadeMachines[machine_index] == null)
            {
            }
            else
            {
                //Going to put in a quick check against a temporary value of -1, which currently breaks my logic: 
                if (mCurrentMachineIndexAboveGridSelector < 0 || mCurrentMachineIndexAboveGridSelector >= mArcadeMachines.Count)
                {
                    return;
                }

                // Only arcade machines take part in sequel grouping.
                if (this.ArcadecraftGame.IsMachineAnArcadeMachine(mArcadeMachines[mCurrentMachineIndexAboveGridSelector]) == false)
                {
                    return;
                }

                int unused = -1; //in this case, this var is used to show we want to reorder the groupings, which would be DECREMENT_COUNT

                /// the Arcade stats and popularity routine, that accounts for the amount of changes within our machines against the collection, we know that our count has changed due to the drop
                this.mSequelGrouping.UpdateAllMachinesSequelCount(machine_index, unused);

                //Check if this machine has any adjacent machines, and increase stats if so
                if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetNumSequelMachinesBesideUs() > 0)
                {
                    //Bookkeeper tooltip if we notice new sequel strikes gold!
                    this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SEQUENCING_INCREASES_MACHINES_POPULARITY, game_time);

                    //And the effect:
                    ArcadeMachineEntity machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
                    if (machine != null)
                    {
                        // The generic place-down cue is stopped so that the positive cue replaces
                        // it, rather than both playing.
                        this.ArcadecraftGame.mcAudioManager.Stop3DCue("MachinePlaceDownGeneric");
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("MachineDroppedPositiveSound", machine);
                       
                        Vector3 position_for_particle_system = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Position;
                        // Unlike DropMachine, this position is not divided by 100 before it goes
                        // to the effect.
                        position_for_particle_system.Y = position_for_particle_system.Y + 0.2f;
                        this.ArcadecraftGame.Do_PopularityIncreaseEffect(position_for_particle_system);
                        this.ArcadecraftGame.MachineSequled(machine);
                    }
                }
            }
        }
        
        private void ArcadeMachine_DropMachine(int machine_index, GameTime game_time)
        {
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].DropMachine(game_time);
        }

        /// <summary>
        /// The first purchase points out the storage room instead of showing a delivery message,
        /// and it skips the genre and hiring hints.
        /// </summary>
        public void BuyMachineConfirmed(GameTime game_time, int new_machine_index)
        {
            //Have we recently highlighted the storage room?  This will help us with our tutorial process.
            if (!mHasHighlightedTheStorageRoom)
            {
                mHasHighlightedTheStorageRoom = true;
                mIsHighlightingTheStorageRoom = true;

                // Updated once here so that the new machine is current while the storage room is
                // highlighted.
                mArcadeMachines[new_machine_index].Update(game_time);

                this.ArcadecraftGame.EnableMessageDialog("Here is your storage room.  This is\nwhere you'll find your purchases.", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
            }
            else
            {
                if (mArcadeMachines[new_machine_index].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
                {
                    this.ArcadecraftGame.EnableMessageDialog("Your Christmas Tree has been\ndelivered and is sitting in your\nstorage room!", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
                }
                else
                {
                    this.ArcadecraftGame.EnableMessageDialog("Your new machine has been delivered\nand is sitting in your storage room!", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
                }

                DisplayMessageThatGenresAreImportant(game_time, new_machine_index);
                DisplayMessageForHiringHelp(game_time);
            }
        }

        /// <summary>
        /// Shows the genres hint once, on buying a game whose genre differs from any other owned
        /// game. Jukeboxes, pop machines and Christmas trees are ignored on both sides.
        /// </summary>
        private void DisplayMessageThatGenresAreImportant(GameTime game_time, int new_machine_index)
        {
            //Only go through with this if we haven't gone through it before, and if we're not purchasing in the guide/tutorial
            if (!mMessageDisplayedFor_GenresAreImportant && this.mArcadeMachines.Count > 1)
            {
                ArcadeMachineDefinition.eGenres new_machine_genre = mArcadeMachines[new_machine_index].GetGenre();

                if ((new_machine_genre != ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_JUKEBOX) && 
                    (new_machine_genre != ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_POPMACHINE) &&
                    (new_machine_genre != ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_CHRISTMAS_TREE))
                {

                    for (int i = 0; i < this.mArcadeMachines.Count; ++i)
                    {
                        if (i == new_machine_index)
                        {
                            //Do nothing
                        }
                        else
                        {
                            ArcadeMachineDefinition.eGenres i_genre = mArcadeMachines[i].GetGenre();
                            if ((i_genre != ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_JUKEBOX) && 
                                (i_genre != ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_POPMACHINE) &&
                                (i_genre != ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_CHRISTMAS_TREE))
                            {
                                if (new_machine_genre != i_genre)
                                {
                                    this.mMessageDisplayedFor_GenresAreImportant = true;
                                    this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GENRES_ARE_IMPORTANT, game_time);
                                    // The flag and the dialog fire on the first mismatch only, and
                                    // break stops further dialogs.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Once 12 or more machines are counted on the floor, unlocks the employees option and
        /// shows its hint, once only.
        /// </summary>
        private void DisplayMessageForHiringHelp(GameTime game_time)
        {
            //Only go through with this if we haven't gone through it before, and if we're not purchasing in the guide/tutorial

            if (!mMessageDisplayedFor_HiringHelp)
            {
                bool temp_store_whether_machine_is_in_storage_room = false;
                // This passes true for the Christmas-tree argument, unlike the five-machine check
                // in DropMachine, so the two counts can differ.
                bool temp_store_whether_machine_is_a_christmas_tree = true;
                bool temp_store_whether_machine_is_a_dupliate_of_another = false;
                int number_of_machines = this.GetNumberOfMachinesOnTheFloor(temp_store_whether_machine_is_in_storage_room, temp_store_whether_machine_is_a_christmas_tree, temp_store_whether_machine_is_a_dupliate_of_another);

                if (number_of_machines >= 12)
                {
                    this.mMessageDisplayedFor_HiringHelp = true;
                    //Show the HUD option for hiring an employee
                    this.ArcadecraftGame.UnlockEmployeesOption();
                    //Display the bookkeeper tooltip
                    this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUGGEST_HIRING_AN_EMPLOYEE, game_time);
                    //Pulse the Employees HUD option
                    this.ArcadecraftGame.SetPulseMenuHUDbutton(true);
                }
            }
        }
        public void HireChangeBoyConfirmed(GameTime game_time)
        {
            // Hiring marks the hint as done, so the suggestion is never shown after someone is
            // already hired.
            this.mMessageDisplayedFor_HiringHelp = true;
        }

        public void FireChangeBoyConfirmed(GameTime game_time)
        {
            mChangeBoy.FireChangeBoyConfirmed(game_time);
        }

        //Returns the index of a machine with a free avatar slot, or -1 when none was found.
        //The result also outputs the position and rotation of the avatar
        public int FindArcadeMachineThatCanSupportAnAvatar(int preferred_machine_index, ref Vector3 avatar_position, ref float avatar_rotation,
            ref bool is_player_1, ref int player1_grid_height, ref int player1_grid_width, ref int player2_grid_height, ref int player2_grid_width, bool is_angry_gamer, bool is_change_boy)
        {
            // Returns -1 with the ref outputs untouched when there are no machines.
            if (mArcadeMachines == null || mArcadeMachines.Count == 0)
            {
                return -1;
            }

            //The return value of our machine index we found to be valid
            int valid_arcade_machine_index = -1;

            //It's important we generate a random index here, because if we always start from 
            //zero for each LateUpdate for each avatar, we'll skew the randomness of our avatar spawns
            //to our first few machines!
            int machine_index = 0;
            if (preferred_machine_index != -1)
            {
                machine_index = preferred_machine_index;
            }
            else
            {
                // The scan runs from this start index to the end of the list and does not wrap
                // around. Machines before the start index are never tried on this call.
                machine_index = RNG.GetRandomInt(0, mArcadeMachines.Count - 1);
            }

            // The loop stops at the first machine that supports this kind of avatar and has slots
            // free, even if no slot gets assigned there. In that case the machine goes into
            // cool-off and -1 is returned.
            for (int i = machine_index; i < mArcadeMachines.Count; ++i)
            {
                //Check if this machine is a machine type that we can put avatars on
                if (mArcadeMachines[i].CanMachineSupportAnAvatar(is_angry_gamer, is_change_boy))
                {
                    //Check if this machine has avatar slots free:
                    float avatar_slots_free = GetAvatarPositionInFrontOfMachine(i, ref player1_grid_height, ref player1_grid_width, ref player2_grid_height, ref player2_grid_width);

                    // The outputs are reset for each candidate, so a machine skipped by continue
                    // leaves them zeroed.
                    avatar_position = Vector3.Zero;
                    avatar_rotation = 0.0f;

                    // 0 means no free slot in front of this machine. The search moves on to the
                    // next index.
                    if (avatar_slots_free == 0.0f)
                    {
                        //Our zero-case here isn't that terrible:
                        continue;
                    }
                    else if (CanMachineSupportTwoAvatars(i) == false)
                    {
                        valid_arcade_machine_index = i;
                        is_player_1 = true;

                        //Now, calculate out the avatar position relative to the position of the machine
                        avatar_position = _CalculateAvatarPositionAndRotationToMachine_Helper(valid_arcade_machine_index, player1_grid_height, player1_grid_width, is_player_1, ref avatar_position, ref avatar_rotation);
                        break;
                    }
                    else if (avatar_slots_free == 1.0f)
                    {
                        if (mArcadeMachines[i].mAvatarIndex_Player1 == -1)
                        {
                            valid_arcade_machine_index = i;
                            is_player_1 = true;

                            avatar_position = _CalculateAvatarPositionAndRotationToMachine_Helper(valid_arcade_machine_index, player1_grid_height, player1_grid_width, is_player_1, ref avatar_position, ref avatar_rotation);
                        }
                        else
                        {
                            if (mArcadeMachines[i].mAvatarIndex_Player2 == -1)
                            {
                                valid_arcade_machine_index = i;
                                is_player_1 = false;

                                avatar_position = _CalculateAvatarPositionAndRotationToMachine_Helper(valid_arcade_machine_index, player2_grid_height, player2_grid_width, is_player_1, ref avatar_position, ref avatar_rotation);
                            }
                            else
                            {
                                mArcadeMachines[i].SetCoolOffPeriod();
                            }
                        }
                    }
                    else if (avatar_slots_free == 0.5f)
                    {
                        if (player1_grid_width != -1 && player1_grid_height != -1 && mArcadeMachines[i].mAvatarIndex_Player1 == -1)
                        {
                            valid_arcade_machine_index = i;
                            is_player_1 = true;

                            avatar_position = _CalculateAvatarPositionAndRotationToMachine_Helper(valid_arcade_machine_index, player1_grid_height, player1_grid_width, is_player_1, ref avatar_position, ref avatar_rotation);
                        }
                        else if (player2_grid_width != -1 && player2_grid_height != -1 && mArcadeMachines[i].mAvatarIndex_Player2 == -1)
                        {
                            valid_arcade_machine_index = i;
                            is_player_1 = false;

                            avatar_position = _CalculateAvatarPositionAndRotationToMachine_Helper(valid_arcade_machine_index, player2_grid_height, player2_grid_width, is_player_1, ref avatar_position, ref avatar_rotation);
                        }
                        else
                        {
                            mArcadeMachines[i].SetCoolOffPeriod();
                        }
                    }
                    else
                    {
                        //Can't happen
                    }

                    break;
                }
            }

            return valid_arcade_machine_index;
        }

        /// <summary>
        /// Turns a grid cell into an avatar position and facing. The position is in grid units: the
        /// cell centre, nudged along the avatar-to-machine vector by a per-type fraction.
        /// </summary>
        private Vector3 _CalculateAvatarPositionAndRotationToMachine_Helper(int machine_index, int height, int width, bool is_player_1, ref Vector3 avatar_position, ref float avatar_rotation)
        {
            ArcadeMachineEntity machine = mArcadeMachines[machine_index];
            bool this_machine_has_two_chairs = machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL;
            bool this_machine_has_two_sets_of_controls_and_two_joysticks = machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS;

            // The +0.5 gives the cell centre. For example, cell (width 3, height 2) gives X 3.5
            // and Z 2.5.
            avatar_position.X = width + 0.5f;
            avatar_position.Y = 0.0f;
            avatar_position.Z = height + 0.5f;

            float machine_rot = mArcadeMachines[machine_index].GetRotation();

            float player1_rot_offset = this.player1_rot_offset;
            // Only the cocktail table gives player 2 its own rotation offset. Other two-player
            // machines face both players the same way.
            if (this_machine_has_two_chairs && (is_player_1 == false))
            {
                player1_rot_offset = this.player2_rot_offset;
            }

            // Two-player stand-ups shift the two players in opposite directions along the
            // machine's side axis. Any rotation other than 0, 90 or 180 is handled as 270.
            if (this_machine_has_two_sets_of_controls_and_two_joysticks)
            {
                if (is_player_1)
                {
                    if (machine_rot == 0.0f)            avatar_position.X = avatar_position.X + TWO_PLAYER_STANDUP_DISTANCE_APART;
                    else if (machine_rot == 90.0f)      avatar_position.Z = avatar_position.Z - TWO_PLAYER_STANDUP_DISTANCE_APART;
                    else if (machine_rot == 180.0f)     avatar_position.X = avatar_position.X - TWO_PLAYER_STANDUP_DISTANCE_APART;
                    else                                avatar_position.Z = avatar_position.Z + TWO_PLAYER_STANDUP_DISTANCE_APART;
                }
                else
                {
                    if (machine_rot == 0.0f)            avatar_position.X = avatar_position.X - TWO_PLAYER_STANDUP_DISTANCE_APART;
                    else if (machine_rot == 90.0f)      avatar_position.Z = avatar_position.Z + TWO_PLAYER_STANDUP_DISTANCE_APART;
                    else if (machine_rot == 180.0f)     avatar_position.X = avatar_position.X + TWO_PLAYER_STANDUP_DISTANCE_APART;
                    else                                avatar_position.Z = avatar_position.Z - TWO_PLAYER_STANDUP_DISTANCE_APART;
                }
            }


            avatar_rotation = machine_rot - player1_rot_offset;

            Vector3 delta = mArcadeMachines[machine_index].Position;
            // Machine positions are in hundredths of a cell, so dividing by 100 puts delta in the
            // same grid units as avatar_position.
            delta /= 100;
            delta = delta - avatar_position;
            if (IsMachineAPopMachine(machine_index))
            {
                // A negative fraction moves the avatar away from the pop machine instead of toward
                // it.
                avatar_position = avatar_position + -0.1f * delta;
            }
            else if (IsMachineASitDown(machine_index))
            {
                if (GetMachineControllerType(machine_index) == ArcadeMachineDefinition.eControlType.ARCADE_MACHINE_CONTROL_TYPE_WHEEL)
                {
                    avatar_position = avatar_position + (CLOSER_TO_MACHINE_SITTING_WHEEL_DISTANCE) * delta;
                }
                else
                {
                    // A factor of 1.0 puts the seated avatar at the machine's own position.
                    avatar_position = avatar_position + 1.0f * delta;
                }
            }
            else if (IsMachineAPinballMachine(machine_index))
            {
                avatar_position = avatar_position + FURTHER_FROM_PINBALL_MACHINE * delta;
            }
            else if (IsMachineAJukeBox(machine_index))
            {
                // A factor of zero leaves the avatar at the cell centre in front of the jukebox.
                avatar_position = avatar_position + 0.0f * delta;
            }
            else
            {
                avatar_position = avatar_position + (CLOSER_TO_MACHINE_STANDING_DISTANCE) * delta; //Makes sure we're close enough to the standard machines
            }

            return avatar_position;
        }

        public bool IsMachineASitDown(int machine_index)
        {
            return ( mArcadeMachines[machine_index].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED ||
                     mArcadeMachines[machine_index].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR ||
                     mArcadeMachines[machine_index].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL);
        }   
        public bool IsMachineAPopMachine(int machine_index)
        {
            return ( mArcadeMachines[machine_index].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE );
        }
        public bool IsMachineAJukeBox(int machine_index)
        {
            return (mArcadeMachines[machine_index].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX);
        }


        public bool IsMachineAPinballMachine(int machine_index)
        {
            return ( mArcadeMachines[machine_index].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE );
        }

        public ArcadeMachineDefinition.eControlType GetMachineControllerType(int machine_index)
        {
            return this.mArcadeMachines[machine_index].mControlType;
        }

        public bool CanMachineSupportTwoAvatars(int machine_index)
        {
            return this.mArcadeMachines[machine_index].CanMachineSupportTwoAvatars();
        }

        public bool CanMachineSupportTwoAvatars_Simultaneously(int machine_index)
        {
            return this.mArcadeMachines[machine_index].CanMachineSupportTwoAvatars_Simultaneously();
        }

        public void EnableAvatar(int machine_index, int avatar_index, bool is_player_1)
        {
            mArcadeMachines[machine_index].EnableAvatar(avatar_index, is_player_1);
        }

        public void DisableAvatar(int machine_index, int avatar_index)
        {
            mArcadeMachines[machine_index].DisableAvatar(avatar_index);
        }

        public bool DEBUG_IsThereSpaceInOurArrayToAddMachine()
        {
            if (!CanArcadeSupportAnotherMachine())
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Builds a machine from its definition, prices and dates it, sets its popularity,
        /// duplicate count and life, and places it in the storage room. Returns -1 when no slot is
        /// free.
        /// </summary>
        public int AddArcadeMachine(ArcadeMachineDefinition arcade_machine_definition, int machine_in_store_index, float cost_of_purchase, int height, int width, float rotation, SceneInterface sceneinterface, Matrix worldmatrix)
        {
            //Add the new machine
            int next_available_index = GetNextAvailableArcadeMachineIndex();
            
            // For bad input: we want to make sure we're not going to attempt to add a machine if there is not enough space
            // This is ok, since the Store checks to see if this is possible - and does so directly in real-time.
            if (next_available_index != -1) 
            {
                // The machine is only appended to the list, so next_available_index must equal the
                // list's count before Add for the indexed calls below to reach it.
                ArcadeMachineEntity new_machine = new ArcadeMachineEntity();

                //Store the values from the unique machine into the new one:
                new_machine.mMachineIsLocked = arcade_machine_definition.mMachineIsLocked;
                new_machine.mUniqueStringForUnlocking = arcade_machine_definition.mUniqueStringForUnlocking;

                new_machine.mReleaseYear = arcade_machine_definition.mReleaseYear;
                // The month is taken from the jostled field, not the raw release month.
                new_machine.mReleaseMonth = arcade_machine_definition.mReleaseMonth_Jostled;
                new_machine.mFakeGameTitle = arcade_machine_definition.mFakeGameTitle;
                new_machine.mSequelCode = arcade_machine_definition.mSequelCode;
                new_machine.mGenre = arcade_machine_definition.mGenre;
                new_machine.mControlType = arcade_machine_definition.mControlType;
                new_machine.mDisplayType = arcade_machine_definition.mDisplayType;
                new_machine.mFakeCompanyName = arcade_machine_definition.mFakeCompanyName;
                new_machine.mDefaultPricePerPlay = arcade_machine_definition.mDefaultPricePerPlay;
                new_machine.mMaximumPeakPopularity = arcade_machine_definition.mMaximumPeakPopularity;
                new_machine.mPeakPopularityDuration = arcade_machine_definition.mPeakPopularityDuration;
                new_machine.mPeakPopularityTailoffDuration = arcade_machine_definition.mPeakPopularityTailoffDuration;
                new_machine.mDefaultDifficulty = arcade_machine_definition.mDefaultDifficulty;
                new_machine.mMonthlyPowerFee = arcade_machine_definition.mMonthlyPowerFee;
                new_machine.mPercentDamagePerMonth = arcade_machine_definition.mPercentDamagePerMonth;
                new_machine.mRandomPercentOfBreakagePerMonth = arcade_machine_definition.mRandomPercentOfBreakagePerMonth;
                new_machine.mType = arcade_machine_definition.mType;
                new_machine.mGridSpaces = arcade_machine_definition.mGridSpaces;
                new_machine.mFlyerInformation = arcade_machine_definition.mFlyerInformation;
                new_machine.Initialize(this.ArcadecraftGame, sceneinterface, arcade_machine_definition.mAssetName, worldmatrix);

                mArcadeMachines.Add(new_machine);

                mArcadeMachines[next_available_index].SetPurchaseDateAsString(this.ArcadecraftGame.GetCurrentDateAsString());
                mArcadeMachines[next_available_index].SetYearOfPurchase(this.ArcadecraftGame.GetCurrentYear());
                mArcadeMachines[next_available_index].SetMonthOfPurchase(this.ArcadecraftGame.GetCurrentMonth());
                mArcadeMachines[next_available_index].SetDayOfPurchase(this.ArcadecraftGame.GetCurrentDay());

                mArcadeMachines[next_available_index].SetCostOfPurchase(cost_of_purchase);

                mArcadeMachines[next_available_index].SetCurrentMachinePopularity(0.05f);
                mArcadeMachines[next_available_index].SetCurrentDifficulty(new_machine.mDefaultDifficulty);
                mArcadeMachines[next_available_index].SetCurrentPricePerPlay(new_machine.mDefaultPricePerPlay);
                // These later calls override the definition defaults set just above. A new machine
                // starts at difficulty 0.5 and 0.25 per play.
                mArcadeMachines[next_available_index].SetCurrentDifficulty(0.5f);
                mArcadeMachines[next_available_index].SetCurrentPricePerPlay(0.25f);


                //Setting values that are influenced by addition machines
                //Checking to see if this is a duplicate machine
                int first_duplicate_machine_index = FindFirstDuplicateMachineIndex(next_available_index);
                // A fresh peak is calculated when there is no live duplicate. An expired duplicate
                // counts as no duplicate for the peak, but it still gets its duplicate count
                // incremented.
                if (first_duplicate_machine_index == -1 || (first_duplicate_machine_index != -1 && mArcadeMachines[first_duplicate_machine_index].mHasExpired == true))
                {
                    //Set the peak popularity
                    float peak_popularity = CALCULATION_GetAdjustedPeakPopularityWhenBuying(next_available_index);
                    mArcadeMachines[next_available_index].SetCalculatedPeakPopularity(peak_popularity);

                    //And increment all of the duplicate machines after this one have the mDuplicateMachineCount:
                    if (first_duplicate_machine_index != -1)
                    {
                        bool increment_this_machines_duplicate_machine_count_value = true;
                        IncrementOrDecrementAllDuplicateMachinesCount(next_available_index, increment_this_machines_duplicate_machine_count_value);
                    }
                }
                else
                {
                    // A duplicate whose popularity state is still invalid has no peak to copy. The
                    // new machine then keeps no calculated peak and no incremented count.
                    if (mArcadeMachines[first_duplicate_machine_index].mArcadeMachinePopularity.mPopularityState != ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__INVALID)
                    {
                        //Increment all previous values
                        bool increment_this_machines_duplicate_machine_count_value = true;
                        IncrementOrDecrementAllDuplicateMachinesCount(next_available_index, increment_this_machines_duplicate_machine_count_value);

                        //And set this machines peak popularity to what the previous machines has.
                        MatchLifeOfMachineAndPeakPopularityFromThisMachine(first_duplicate_machine_index, next_available_index);
                    }
                    else
                    {
                        //We can't match this machines peak popularity to one that hasn't been calculated yet.
                    }
                }


                //Set the life of machines
                int life_of_machine_in_days = this.CALCULATION_GetNewLifeOfMachineWhenBuying(next_available_index);
                mArcadeMachines[next_available_index].SetLifeOfMachine_InDays(life_of_machine_in_days);


                //Updating back pointers can be done whenever, since they don't effect our calculations
                mArcadeMachines[next_available_index].SetMachineInStoreIndex(machine_in_store_index);
                mArcadeMachines[next_available_index].SetMachineIndex(next_available_index);


                // Each machine gets a new identifier, separate from its list index, which can
                // change.
                int identifier = GetNextUniqueMachineIdentifier();
                mArcadeMachines[next_available_index].SetUniqueMachineIdentifier(identifier);

                mArcadeMachines[next_available_index].Enable();

                // Every new machine starts inactive in the storage room, which also marks its grid
                // cells as occupied.
                MoveMachineToStorageRoom(next_available_index, height, width, rotation);
                this.ArcadecraftGame.UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom();
            }
            else
            {
                //Shouldn't happen
            }

            return next_available_index;
        }

        /// <summary>
        /// Puts the machine inactive in the storage room at the given cell and marks its grid
        /// spaces as taken. Out-of-range indices are ignored.
        /// </summary>
        private void MoveMachineToStorageRoom(int machine_index, int height, int width, float rotation)
        {
            if (machine_index < 0 || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            mArcadeMachines[machine_index].SetMachineState_INACTIVE();

            //As in every other time I drop machines, this function doesn't need to worry about "DropMachine()", 
            //since all it's doing is initializing the state when we add a new machine.
            mArcadeMachines[machine_index].mHasBackToAWall = eBackToTheWall.BACK_TO_A_WALL__IN_STORAGE_ROOM;
            // Cleared so that the machine's power fee is added again on its next drop onto the
            // floor.
            mArcadeMachines[machine_index].mHasMachineBeenActiveAtLeastOnce = false;

            mArcadeMachines[machine_index].SetCurrentHeightPosition(height);
            mArcadeMachines[machine_index].SetCurrentWidthPosition(width);

            Vector3 position = Vector3.Zero;
            position.X = width * 100;
            // Cells are 100 units apart, plus half a cell to centre the machine. For example,
            // width 3 and height 2 give (300, 0, 200) plus the half-unit offsets.
            position.Z = height * 100;

            //Since random machines are on the grid, we want them to be in the middle depending on 
            //the number of grid spaces in our machine.
            position.X = position.X + (GridSelector.GRID_UNIT_WIDTH_DIV_2);
            position.Z = position.Z + (GridSelector.GRID_UNIT_HEIGHT_DIV_2);

            mArcadeMachines[machine_index].SetPosition(position);
            mArcadeMachines[machine_index].SetRotation(rotation);

            //And set the grid spaces as filled:
            bool is_occupied = true;
            // The occupied spaces depend on the machine type and rotation, so the rotation must
            // match the one set on the machine.
            mGridSelector.ToggleGridSpacesAsBeingOccupiedWithMachine(
                    mArcadeMachines[machine_index].Get_mType(), is_occupied, rotation, height, width);
        }
    }
}
