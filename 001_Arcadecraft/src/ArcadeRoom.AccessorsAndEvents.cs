/*
 * Extends ArcadeRoom with queries and commands over its mArcadeMachines list, mostly index-based
 * wrappers that bounds-check and pass the call on to the ArcadeMachineEntity at that slot,
 * returning a neutral value (0, "", null, -1 or false) when the index is out of range. Two grid
 * calculations, the back-to-a-wall test and the search for player standing squares, turn a machine
 * rotation of 0, 90, 180 or 270 into a step along the grid height or width and ask
 * mGridSelector.IsVirtualGridPositionAvailable whether that square is free. mState and
 * mCurrentMachineIndexAboveGridSelector decide whether a machine's live position and rotation are
 * read from the grid selector or from the machine itself. The remaining methods pass calls on to
 * room components (hot square, power failure, change boy, angry gamer, visualizers, popularity) or
 * to ArcadecraftGame for saving, currency, expiry and damage, and they keep the room's power-box
 * machine cap and monthly maintenance total.
 */
using System;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DPSF;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using System.Windows;
 

using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;




using Microsoft.Xna.Framework.Input;


namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        /// <summary>
        /// Sets the machine's mHasBackToAWall to one of the eBackToTheWall values. The checks run
        /// in a fixed order and the first one that matches decides the result: being edited, then
        /// sitting in the storage room, then being a type other than the two stand-up kinds, and
        /// only after those the grid test on the square behind the machine. The caller must pass a
        /// valid index, because the list is indexed with no range check.
        /// </summary>
        private void UpdateMachinesBackToAWallCheck(int machne_index)
        {
            
            // Editing comes first, so a machine carried over the storage room still reports
            // BEING_EDITED and not IN_STORAGE_ROOM.
            if (this.mArcadeMachines[machne_index].IsBeingEdited() == true)
            {
                this.mArcadeMachines[machne_index].mHasBackToAWall = eBackToTheWall.BACK_TO_A_WALL__BEING_EDITED;
                return;
            }

            if (IsMachineInStorageRoom(machne_index) == true)
            {
                this.mArcadeMachines[machne_index].mHasBackToAWall = eBackToTheWall.BACK_TO_A_WALL__IN_STORAGE_ROOM;
                return;
            }

            // Only the 1-player stand-up and the 2-player simultaneous stand-up get the grid test.
            // Every other type, including cocktail, pinball and sit-down machines, is marked
            // unsupported.
            if ((this.mArcadeMachines[machne_index].Get_mType() != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER)
                &&
                (this.mArcadeMachines[machne_index].Get_mType() != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS))
            {
                this.mArcadeMachines[machne_index].mHasBackToAWall = eBackToTheWall.BACK_TO_A_WALL__UNSUPPORTED_MACHINE;
                return;
            }
            
            //this is the machine we want to check "Back To A Wall" for. (start it off in its original location)
            
            bool someone_is_behind_us = true; //we're presuming someone's behind us.

            // The machine's stored grid position is the starting point. These copies are shifted
            // one square toward the back according to the rotation.
            int current_arcade_machine_encompassing_height = this.mArcadeMachines[machne_index].GetCurrentGridHeightPosition();
            int current_arcade_machine_encompassing_width = this.mArcadeMachines[machne_index].GetCurrentGridWidthPosition();
            float arcade_machine_rotation = this.mArcadeMachines[machne_index].GetRotation();
            //check if the squares behind the machine would fit the size of the machine or not


            bool check_maximum_width = true;
            // All three flags are true here, so the availability test is stricter than the one
            // used for the standing squares in GetAvatarPositionInFrontOfMachine, where the
            // storage-room and full-square flags are false.
            bool check_unoccupied_square_is_in_storage_room = true;
            bool should_perform_full_square_check_only = true;

            // "Behind" is the opposite of the front used in GetAvatarPositionInFrontOfMachine. At
            // rotation 0 the front is height + 1, so the back is height - 1. Example: a machine at
            // height 5, width 3 facing 0 checks square (4, 3).
            if (arcade_machine_rotation == 0)
            {
                current_arcade_machine_encompassing_height--;
                
                // A free square behind the machine means nothing backs it, so the flag is cleared.
                // An occupied square, or one the grid selector rejects (for example off the grid),
                // leaves the machine counted as having its back to a wall.
                if (this.mGridSelector.IsVirtualGridPositionAvailable(current_arcade_machine_encompassing_height,
                                                                 current_arcade_machine_encompassing_width,
                                                                 check_maximum_width,
                                                                 check_unoccupied_square_is_in_storage_room,
                                                                 should_perform_full_square_check_only) == true)
                {
                    someone_is_behind_us = false;
                }
            }            
            else if (arcade_machine_rotation == 90)
            {
                // At rotation 90 the back is one step down in width. Example: (5, 3) checks (5,
                // 2).
                current_arcade_machine_encompassing_width--;
                if (this.mGridSelector.IsVirtualGridPositionAvailable(current_arcade_machine_encompassing_height,
                                                                 current_arcade_machine_encompassing_width,
                                                                 check_maximum_width,
                                                                 check_unoccupied_square_is_in_storage_room,
                                                                 should_perform_full_square_check_only) == true)
                {
                    someone_is_behind_us = false;
                }
            }
            else if (arcade_machine_rotation == 180)
            {
                // At rotation 180 the back is one step up in height. Example: (5, 3) checks (6,
                // 3).
                current_arcade_machine_encompassing_height++;
                if (this.mGridSelector.IsVirtualGridPositionAvailable(current_arcade_machine_encompassing_height,
                                                                 current_arcade_machine_encompassing_width,
                                                                 check_maximum_width,
                                                                 check_unoccupied_square_is_in_storage_room,
                                                                 should_perform_full_square_check_only) == true)
                {
                    someone_is_behind_us = false;
                }
            }
            else if (arcade_machine_rotation == 270)
            {
                // At rotation 270 the back is one step up in width. Example: (5, 3) checks (5, 4).
                current_arcade_machine_encompassing_width++;
                if (this.mGridSelector.IsVirtualGridPositionAvailable(current_arcade_machine_encompassing_height,
                                                                 current_arcade_machine_encompassing_width,
                                                                 check_maximum_width,
                                                                 check_unoccupied_square_is_in_storage_room,
                                                                 should_perform_full_square_check_only) == true)
                {
                    someone_is_behind_us = false;
                }
            }
            else
            {
            }


            // A rotation other than the four right angles skips every test, so
            // someone_is_behind_us keeps its initial true and the machine is reported as having
            // its back to a wall.
            if (someone_is_behind_us == true)
            {
                this.mArcadeMachines[machne_index].mHasBackToAWall = eBackToTheWall.BACK_TO_A_WALL__HAS_BACK_TO_A_WALL;
            }
            else
            {
                this.mArcadeMachines[machne_index].mHasBackToAWall = eBackToTheWall.BACK_TO_A_WALL__DOESNT_HAVE_ITS_BACK_TO_A_WALL;
            }

        }
        
      


        /// <summary>
        /// Passes the call to the room's popularity component, which holds the current value.
        /// </summary>
        public float GetArcadePopularity()
        {
            return mArcadeRoomPopularity.GetCurrentArcadePopularity();
        }

        /// <summary>
        /// Returns null instead of throwing when the index is negative or past the end of the list.
        /// Callers such as AreWeInAHoleWeCantGetOutOf therefore have to null-check the result.
        /// </summary>
        public ArcadeMachineEntity GetArcadeMachine_FromArcadeRoomIndex(int index)
        {
            if ((index >= 0) && (index < this.mArcadeMachines.Count))
            {
                return this.mArcadeMachines[index];
            }
            return null;
        }
        
        /// <summary>
        /// Linear scan that returns the lowest index whose title equals machine_name using C#'s
        /// ordinal, case-sensitive string ==, or -1 when no machine has that title. When duplicates
        /// exist, later copies are never returned.
        /// </summary>
        public int GetArcadeMachineIndex_FromGameTitle(string machine_name)
        {
            for(int i = 0; i < this.mArcadeMachines.Count; i++)
            {
                if (this.mArcadeMachines[i].GetFakeGameTitle_FIXED() == machine_name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Reports the grid selector's cursor position, not the position of any machine.
        /// </summary>
        public int GetCurrentGridHeightPosition()
        {
            return mGridSelector.GetCurrentGridHeightPosition();
        }

        public int GetCurrentGridWidthPosition()
        {
            return mGridSelector.GetCurrentGridWidthPosition();
        }

        /// <summary>
        /// Returns -1 as a sentinel when the room is not in the editing state or the slot of the
        /// machine under the grid selector is null. Otherwise it returns that machine's own stored
        /// rotation, which during editing can differ from the grid selector's rotation read in
        /// GetAvatarPositionInFrontOfMachine.
        /// </summary>
        public float DEBUG_GetRotationOfMachineWereEditing()
        {
            float current_rotation = -1f;

            // mCurrentMachineIndexAboveGridSelector is used as a list index without a range check,
            // so it must be valid whenever the state is EDITING_ARCADE_MACHINE.
            if (this.mState == Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
            {
                if (this.mArcadeMachines[mCurrentMachineIndexAboveGridSelector] != null)
                {
                    current_rotation = this.mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetRotation();
                }
            }

            return current_rotation;
        }
        
        /// <summary>
        /// Out-of-range indices give an empty title. Title comparisons elsewhere in this class,
        /// such as IsThereThisMachineOnTheFloor, use the same getter.
        /// </summary>
        public string GetFakeGameTitle_FIXED(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return "";
            }
            return this.mArcadeMachines[machine_index].GetFakeGameTitle_FIXED();
        }

        /// <summary>
        /// Returns 0 as the year for an out-of-range index.
        /// </summary>
        public int GetReleaseYear_FIXED(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0;
            }

            return this.mArcadeMachines[machine_index].GetReleaseYear_FIXED();
        }
        
        /// <summary>
        /// Out-of-range indices are ignored silently. The date string is passed on unchanged, with
        /// no format check in this class.
        /// </summary>
        public void SetPurchaseDateAsString(int machine_index, string purchase_date)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetPurchaseDateAsString(purchase_date);
        }

        public string GetPurchaseDateAsString(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return "";
            }

            return this.mArcadeMachines[machine_index].GetPurchaseDateAsString();
        }

        /// <summary>
        /// This and the following money getters return 0 for an out-of-range index, which callers
        /// cannot tell apart from a machine that really holds 0.
        /// </summary>
        public float GetCostOfPurchase(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetCostOfPurchase();
        }

        public float GetMoneyMadeSoFar(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetMoneyMadeSoFar();
        }

        public float GetRepairCostsToDate(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetRepairCostsToDate();
        }

        public float GetMoneyInCoinBox(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetMoneyInCoinBox();
        }

        /// <summary>
        /// Both an out-of-range index and a negative amount make this a no-op, so the coin box can
        /// only be set to 0 or more. For example, -5 is dropped and 0 empties the box.
        /// </summary>
        public void SetMoneyInCoinBox(int machine_index, float amount)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            // Unlike the other setters in this class, this one validates the value as well as the
            // index.
            if (amount < 0.0f)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetMoneyInCoinBox(amount);
        }

        public float GetMaximumMachinePopularity_FIXED(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetMaximumMachinePopularity_FIXED();
        }

        /// <summary>
        /// The popularity value is passed on without clamping here.
        /// GetNumStarsToDrawBasedOnPopularity clamps to 1.0 only when it draws stars.
        /// </summary>
        public void SetCurrentMachinePopularity(int machine_index, float popularity)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetCurrentMachinePopularity(popularity);
        }

        public float GetCurrentMachinePopularity(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetCurrentMachinePopularity();
        }

        public float GetDefaultDifficulty_FIXED(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetDefaultDifficulty_FIXED();
        }


        /// <summary>
        /// Difficulty is passed on unchanged; any range check belongs to the machine entity.
        /// </summary>
        public void SetCurrentDifficulty(int machine_index, float difficulty)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetCurrentDifficulty(difficulty);
        }

        public float GetCurrentDifficulty(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetCurrentDifficulty();
        }
                
        public float GetDefaultPricePerPlay_FIXED(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetDefaultPricePerPlay_FIXED();
        }

        
        /// <summary>
        /// Price per play is passed on unchanged, with only the index guarded.
        /// </summary>
        public void SetCurrentPricePerPlay(int machine_index, float price_per_play)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetCurrentPricePerPlay(price_per_play);
        }

        public float GetCurrentPricePerPlay(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetCurrentPricePerPlay();
        }

        public float GetCurrentDurability(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }

            return this.mArcadeMachines[machine_index].GetCurrentDurability();
        }

        public void SetCurrentDurability(int machine_index, float durability)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetCurrentDurability(durability);
        }
        
        /// <summary>
        /// Records the damage type on the machine. TriggerPowerFailure applies damage through
        /// ArcadecraftGame.Force_HandleDamageToMachine instead of calling this method.
        /// </summary>
        public void SetCurrentDamageType(int machine_index, ArcadeMachineDamageComponent.eDamageTypes damage_type)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].SetCurrentDamageType(damage_type);
        }

        /// <summary>
        /// Clears the machine's money-since-repair counter; out-of-range indices are ignored.
        /// </summary>
        public void ResetMoneyMadeSinceLastRepair(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].ResetMoneyMadeSinceLastRepair();
        }


        /// <summary>
        /// Finds the grid squares where players stand to use a machine and returns how many of them
        /// are usable: 0, 0.5 or 1. Both 2-player sit-down seats are each worth 0.5. The ref
        /// parameters come back as those squares, or -1 for a square that is not in use or is
        /// blocked. The early exits for an out-of-range index and for the Christmas tree return
        /// before any ref parameter is written, so callers then see whatever values they passed in.
        /// </summary>
        private float GetAvatarPositionInFrontOfMachine(int machine_index, ref int player1_height, ref int player1_width, ref int player2_height, ref int player2_width)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return 0f;
            }
            //Basic Check Vars
            ArcadeMachineDefinition.Types arcadeMachine_type;
            
            //Full Square Check Vars
            int num_height_grid_squares_we_occupy;
            // Unlike the back-to-a-wall check, a standing square is not rejected for being in the
            // storage room, and the full-square-only test is switched off.
            bool check_maximum_width = true;
            bool check_unoccupied_square_is_in_storage_room = false;
            bool should_perform_full_square_check_only = false;

            float total_chance_for_success;


            // The Christmas tree needs no player, so it always counts as fully usable.
            if (this.mArcadeMachines[machine_index].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
            {
                return 1f;
            }

            //While editing this machine, the Grid Selector holds its current rotation
            float current_machine_angle = this.mArcadeMachines[machine_index].GetRotation();
            // While this machine is the one being edited, the grid selector's rotation is used
            // instead of the machine's stored one, so the result follows the machine as it is
            // turned before it is dropped.
            if (this.mState == Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE && this.mCurrentMachineIndexAboveGridSelector == machine_index)
            {
                current_machine_angle = this.mGridSelector.GetRotation();
            }

            

            arcadeMachine_type = this.mArcadeMachines[machine_index].Get_mType();
            
            // The number of grid squares the machine occupies picks the branch below. Every type
            // that occupies exactly one square, except the cocktail and the chair, takes the first
            // branch.
            num_height_grid_squares_we_occupy = mArcadeMachines[machine_index].GetNumGridSpacesWeOccupy();
            
            total_chance_for_success = 0f;
            // Player 2 defaults to -1. Only the stand-up 2-player simultaneous and cocktail
            // branches overwrite it.
            player2_height = -1;
            player2_width = -1;

            // Player 1 starts on the machine's own square and is stepped toward the front below.
            // Types that reach the final else keep this position and return 0.
            player1_height = this.mArcadeMachines[machine_index].GetCurrentGridHeightPosition();
            player1_width = this.mArcadeMachines[machine_index].GetCurrentGridWidthPosition();

            //Condition Check - GridSelector machines
            if (this.mState == Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE && this.mCurrentMachineIndexAboveGridSelector == machine_index)
            {
                player1_height = this.mGridSelector.GetCurrentGridHeightPosition();
                player1_width = this.mGridSelector.GetCurrentGridWidthPosition();
            }
                

            // One-square machines use a single step in front. If that square is blocked, the
            // result stays 0 but player 1 keeps the blocked square's coordinates instead of -1. An
            // angle other than the four right angles leaves both the position and the result
            // unchanged.
            if (num_height_grid_squares_we_occupy == 1 &&
                arcadeMachine_type != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL &&
                arcadeMachine_type != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
            {
                
                if (current_machine_angle == 0)
                {
                    // At rotation 0 the front is height + 1. Example: a machine at (5, 3) puts
                    // player 1 on (6, 3).
                    player1_height++;
                    

                    // The result is 1 only when the square in front is available to the grid
                    // selector.
                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                }
                else if (current_machine_angle == 90)
                {
                    player1_width++;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }

                }
                else if (current_machine_angle == 180)
                {
                    player1_height--;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                }
                else if (current_machine_angle == 270)
                {
                    player1_width--;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                }

                //IF we're: 0, 90, 180, or 270 AND we're a Stand-Up 2-Player Simultaneous THEN
                //Update player2's position values
                if (arcadeMachine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS)
                {
                    // Both players of a simultaneous stand-up share the single front square. This
                    // copy happens whether or not that square was free.
                    player2_width = player1_width;
                    player2_height = player1_height;
                }
            }
            else if (arcadeMachine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED)
            {
                //ALWAYS
                total_chance_for_success = 1f;
                // This branch is reached only by an enclosed sit-down machine that occupies some
                // number of squares other than one, because a one-square enclosed machine is taken
                // by the first branch. Player 1 is still moved one square to the front, but
                // without any availability test.
                if (current_machine_angle == 0)
                {
                    player1_height++;   //account for player's height
                }
                else if (current_machine_angle == 90)
                {
                    player1_width++;    //account for player's width
                }
                else if (current_machine_angle == 180)
                {
                    player1_height--;   //account for player's height
                }
                else if (current_machine_angle == 270)
                {
                    player1_width--;    //account for player's width
                }
            }
            else if (arcadeMachine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE)
            {
                // Pinball stands the player two squares out along the facing direction, with no
                // check of the square in between. Example: at rotation 0 a machine at (5, 3) tests
                // (7, 3). A blocked square gives 0 and player 1 at (-1, -1).
                total_chance_for_success = 0f;
                
                if (current_machine_angle == 0)
                {
                    player1_height += 2;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        // -1 in both coordinates tells the caller there is no player 1 standing
                        // square.
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
                else if (current_machine_angle == 90)
                {
                    player1_width += 2;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
                else if (current_machine_angle == 180)
                {
                    player1_height -= 2;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
                else if (current_machine_angle == 270)
                {
                    player1_width -= 2;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
            }
            else if (arcadeMachine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
            {
                // The chair machine tests one square in front, like the one-square types, but a
                // blocked square resets player 1 to (-1, -1) instead of keeping the coordinates.
                total_chance_for_success = 0f;
                
                if (current_machine_angle == 0)
                {
                    player1_height += 1;
                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
                else if (current_machine_angle == 90)
                {
                    player1_width += 1;
                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
                else if (current_machine_angle == 180)
                {
                    player1_height -= 1;
                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
                else if (current_machine_angle == 270)
                {
                    player1_width -= 1;
                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = 1f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }
                }
            }
            else if (arcadeMachine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
            {
                // The cocktail table has seats on opposite sides. Each free seat adds 0.5, so the
                // result is 0, 0.5 or 1. Example: a table at (4, 6) facing 0 tests (5, 6) for
                // player 1 and (3, 6) for player 2. If only (3, 6) is free, the method returns 0.5
                // with player 1 at (-1, -1).
                total_chance_for_success = 0f;

                // Player 2 starts from the same machine square as player 1 and then steps the
                // opposite way. At rotation 0 that is height - 1.
                player2_height = player1_height;
                player2_width = player1_width;

                
                if (current_machine_angle == 0)
                {
                    player1_height++;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        // The first seat sets 0.5 and the second adds with +=. The order matters
                        // because this assignment would overwrite any share already added.
                        total_chance_for_success = .5f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }

                    //Now for Player2
                    player2_height--;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player2_height,
                                                                          player2_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        // Player 2's share is added on top of player 1's, so both seats free gives
                        // 1.
                        total_chance_for_success += .5f;
                    }
                    else
                    {
                        player2_height = -1;
                        player2_width = -1;
                    }
                }
                else if (current_machine_angle == 180)
                {
                    // At rotation 180 player 1 moves to height - 1 and player 2 to height + 1, the
                    // mirror image of rotation 0.
                    total_chance_for_success = 0f;
                    player1_height--;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = .5f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }

                    //Now for Player2
                    player2_height++;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player2_height,
                                                                          player2_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success += .5f;
                    }
                    else
                    {
                        player2_height = -1;
                        player2_width = -1;
                    }
                }
                else if (current_machine_angle == 270)
                {
                    total_chance_for_success = 0f;
                    player1_width--;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = .5f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }

                    //Now for Player2
                    player2_width++;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player2_height,
                                                                          player2_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success += .5f;
                    }
                    else
                    {
                        player2_height = -1;
                        player2_width = -1;
                    }
                }
                else if (current_machine_angle == 90)
                {
                    total_chance_for_success = 0f;
                    player1_width++;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player1_height,
                                                                          player1_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success = .5f;
                    }
                    else
                    {
                        player1_height = -1;
                        player1_width = -1;
                    }

                    //Now for Player2
                    player2_width--;

                    if (this.mGridSelector.IsVirtualGridPositionAvailable(player2_height,
                                                                          player2_width,
                                                                          check_maximum_width,
                                                                          check_unoccupied_square_is_in_storage_room,
                                                                          should_perform_full_square_check_only) == true)
                    {
                        total_chance_for_success += .5f;
                    }
                    else
                    {
                        player2_height = -1;
                        player2_width = -1;
                    }
                }

            }
            else
            {
                //handheld gaming and electro-machanical games don't need players
            }

            // Machine types that match no branch (the final else) return 0, with player 1 on the
            // machine square and player 2 at -1.
            return total_chance_for_success;
        }

        /// <summary>
        /// Passes the debug trigger on to the hot-square component.
        /// </summary>
        public void DEBUG_TriggerHotSquare()
        {
            this.mHotSquare.DEBUG_TriggerHotSquare();
        }

        /// <summary>
        /// The hot-square component fills both ref arguments.
        /// </summary>
        public void GetHotSquareWidthAndHeight(ref int width, ref int height)
        {
            this.mHotSquare.GetHotSquareWidthAndHeight(ref width, ref height);
        }
        
        /// <summary>
        /// Saves only when no machine is being carried; mSaveGameWhenNoLongerEditingMachine is set
        /// on the way out.
        /// </summary>
        public void SetSaveGameWhenNoLongerEditingMachine(GameTime game_time)
        {
            // Outside the editing state the game is saved at once through
            // ArcadecraftGame.SaveGame.
            if (this.mState != Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
            {
                ArcadecraftGame.SaveGame(game_time);
                mSaveGameWhenNoLongerEditingMachine = false;
            }
            
            mSaveGameWhenNoLongerEditingMachine = true;
        }



        /// <summary>
        /// Returns true as soon as one machine of the requested genre is both active and not
        /// expired, and false if the list is empty or no machine qualifies. Storage-room machines
        /// are not excluded here, so only IsActive and the expiry test decide.
        /// </summary>
        public bool IsThereAValidGenreOnTheFloor(ArcadeMachineDefinition.eGenres genre)
        {
            bool is_there = false;

            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                if (mArcadeMachines[i].GetGenre() == genre)
                {

                    bool machine_is_activated_and_not_expired = mArcadeMachines[i].IsActive();
                    // Expiry is decided by the game object, not the machine. The expiry call runs
                    // for every machine of the genre, because it is made before the two results
                    // are combined.
                    bool machine_is_expired = this.ArcadecraftGame.HasMachineOnFloorExpired(mArcadeMachines[i]);

                    // The non-short-circuit & gives the same result as && here, since both values
                    // are already computed. Example: active but expired gives true & false, which
                    // is false, and the scan moves on.
                    is_there = machine_is_activated_and_not_expired & !machine_is_expired;
                    if (is_there == true)
                        return is_there;
                }
            }

            return is_there;
        }


        /// <summary>
        /// Every machine outside the storage room takes power-outage damage through the game's
        /// forced damage handler, and only after that is the room-wide power failure started.
        /// Machines in storage are left undamaged.
        /// </summary>
        public void TriggerPowerFailure(GameTime game_time)
        {
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                // Storage is decided by the room's IsMachineInStorageRoom for each index.
                if (IsMachineInStorageRoom(i) == true)
                    continue;
                ArcadecraftGame.Force_HandleDamageToMachine(game_time, i, ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE);
            }
            // This runs after the loop, so all machines on the floor are already damaged when the
            // power failure component starts.
            mPowerFailure.TriggerPowerFailure(game_time);
        }

        /// <summary>
        /// Returns the lowest index, other than machine_index itself, whose title matches, or -1 if
        /// the machine is unique. Example: titles [A, B, A] give 0 for index 2 and -1 for index 1.
        /// machine_index must point at a non-null entry, since it is read without a guard.
        /// </summary>
        public int FindFirstDuplicateMachineIndex(int machine_index)
        {
            // The title to match comes from the mFakeGameTitle field, while the other entries are
            // compared through GetFakeGameTitle_FIXED.
            string fake_game_title = this.mArcadeMachines[machine_index].mFakeGameTitle;

            //Find another machine with the same name
            for (int i = 0; i < this.mArcadeMachines.Count; i++)
            {
                if (i != machine_index)
                {
                    if (this.mArcadeMachines[i] != null)
                    {
                        if (this.mArcadeMachines[i].GetFakeGameTitle_FIXED() == fake_game_title)
                        {
                            return i;
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// True only when an earlier machine in the list has the same title, that is, when this
        /// machine is a second or later copy. Example: for titles [A, B, A], index 0 gives false
        /// and index 2 gives true. A unique machine matches itself first, so it gives false.
        /// </summary>
        public bool IsThisTheNextDuplicateMachine(int machine_index)
        {
            string fake_game_title = this.mArcadeMachines[machine_index].mFakeGameTitle;
            int first_dupe_index = -1;
            for (int i = 0; i < this.mArcadeMachines.Count; i++)
            {
                if (this.mArcadeMachines[i] != null)
                {
                    if (this.mArcadeMachines[i].GetFakeGameTitle_FIXED() == fake_game_title)
                    {
                        first_dupe_index = i;
                        break;
                    }
                }
            }

            // -1 here means no entry matched the title at all, which also returns false.
            if (first_dupe_index != -1)
            {
                if (machine_index > first_dupe_index)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Null-safe on both the list and its entries. It looks at every entry regardless of
        /// location, so a machine in the storage room also counts as on the floor.
        /// </summary>
        public bool IsThereThisMachineOnTheFloor(string machine_name)
        {
            if (this.mArcadeMachines != null)
            {
                for (int i = 0; i < this.mArcadeMachines.Count; i++)
                {
                    if (this.mArcadeMachines[i] != null)
                    {
                        if (this.mArcadeMachines[i].GetFakeGameTitle_FIXED() == machine_name)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Records the repair cost on the machine. The first time a machine turns active, its
        /// monthly power fee is added to the room's monthly maintenance total.
        /// </summary>
        public void MachineJustGotRepaired(int machine_index, float repair_cost)
        {
            this.mArcadeMachines[machine_index].MachineJustGotRepaired(repair_cost);

            if (this.mArcadeMachines[machine_index].IsActive())
            {
                // mHasMachineBeenActiveAtLeastOnce makes the fee a one-time addition per machine.
                // Example: with a fee of 20 and a total of 100, the first repair that activates
                // the machine raises the total to 120, and later repairs leave it at 120.
                if (!this.mArcadeMachines[machine_index].mHasMachineBeenActiveAtLeastOnce)
                {
                    this.mArcadeMachines[machine_index].mHasMachineBeenActiveAtLeastOnce = true;

                    // Only repairs that leave the machine active reach this line; a repair after
                    // which the machine is still inactive adds nothing.
                    mTotalCostOfMaintainingAllMachinesPerMonth += this.mArcadeMachines[machine_index].GetMonthlyPowerFee_FIXED();
                }
            }

        }

        /// <summary>
        /// Removes machines whose mUniqueStringForUnlocking is non-empty, that is, machines tied to
        /// an unlock string. When any were removed, the scene's object manager is re-optimized once
        /// at the end, and the return value says whether anything was removed.
        /// </summary>
        public bool HandleTheUsersGamertagChanging(GameTime game_time)
        {
            bool changed_gamertag = false;
            bool is_game_boy = false;
            for (int i = 0; i < this.mArcadeMachines.Count; i++)
            {
                // The empty string marks an ordinary machine, which is kept.
                if (this.mArcadeMachines[i].mUniqueStringForUnlocking != "")
                {
                    RemoveArcadeMachine(i, is_game_boy);
                    changed_gamertag = true;
                }
            }

            if (changed_gamertag == true)
            {
                // Optimize runs once after all removals instead of once per removed machine.
                ArcadecraftGame.mSceneInterface.ObjectManager.Optimize();
            }

            return changed_gamertag;
        }



        public void TurnOffAllLights()
        {
            mPowerFailure.TurnOffAllLights();
        }


        /// <summary>
        /// Always passes true for the prior-save flag, so the power failure component treats this
        /// call as restoring lights from a loaded game.
        /// </summary>
        public void TurnOnAllLights(GameTime game_time)
        {
            bool turning_on_lights_from_a_prior_save_game = true;

            mPowerFailure.TurnOnAllLights(game_time, turning_on_lights_from_a_prior_save_game);
        }

        /// <summary>
        /// Returns the index held by the angry-gamer component for the gamer being carried.
        /// </summary>
        public int GetAngryGamerIndexWereCarrying()
        {
            return this.mAngryGamer.mAngryGamerWereCarrying_Index;
        }

        public void ClearAngryGamerIndexWereCarrying()
        {
            this.mAngryGamer.ClearAngryGamerIndexWereCarrying();
        }


        public bool DoesMachineHaveAngryGamerAttached(int machine_index)
        {
            return this.mArcadeMachines[machine_index].DoesMachineHaveAngryGamerAttached();
        }

        
        public TimeSpan GetSuperGamer_PLAYING_Timer()
        {
            return this.mSuperGamer.GetSuperGamer_PLAYING_Timer();
        }

        public bool IsArcadeRoomVisualizerEnabled()
        {
            return this.mArcadeRoomVisualizer.mEnabled;
        }

        public bool IsArcadeMachineVisualizerEnabled()
        {
            return this.mArcadeMachineVisualizer.mEnabled;
        }

        public TimeSpan GetHotSquareTimer()
        {
            return this.mHotSquare.mHotSquareTimer;
        }

        public int GetMaxMachinesAllowedOnFloor()
        {
            return this.mPower_MaxMachinesAllowedOnFloor;
        }

        /// <summary>
        /// True while the current cap is below the second power upgrade's limit held by the
        /// environment manager. Once the cap reaches that limit, no further upgrade is offered.
        /// </summary>
        public bool CanWeUpgradeToAnotherPowerBox()
        {

            return this.mPower_MaxMachinesAllowedOnFloor < ArcadecraftGame.mEnvironmentManager.MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2;
        }

        /// <summary>
        /// The argument is stored directly as the machine cap, so callers pass a machine count and
        /// not an upgrade level. CanWeUpgradeToAnotherPowerBox compares this value with the
        /// environment manager's limits.
        /// </summary>
        public void Customize_UpgradeArcadesPowerBox(int power_upgrade)
        {
            mPower_MaxMachinesAllowedOnFloor = power_upgrade;
        }

        /// <summary>
        /// Stores which machine index sits on the washroom square; this class does no range check
        /// on the value.
        /// </summary>
        public void SetMachineIndexOnWashroomSquare(int machine_index)
        {
            this.mMachineIndexOnWashroomSquare = machine_index;
        }

        public int GetMachineIndexOnWashroomSquare()
        {
            return this.mMachineIndexOnWashroomSquare;
        }


        /// <summary>
        /// True when the player's currency is negative and cannot be brought back to zero or above
        /// even by adding every machine's coin box money and current sell price. A zero or positive
        /// balance returns false at once.
        /// </summary>
        private bool AreWeInAHoleWeCantGetOutOf(GameTime game_time)
        {
            // The first currency read only decides the early exit; the value used in the sum is
            // read again below.
            if (ArcadecraftGame.GetCurrentCurrency() >= 0) //positive
            {
                return false;
            }

            //negative
            float total_money_we_have = 0f;
            // Christmas trees are skipped, so neither their coin box nor their sell price counts
            // as recoverable money.
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                //Skip Christmas Tree
                if (mArcadeMachines[i].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
                    continue;

                // Coin box money is read from this room's list, while the sell price comes from
                // the entity looked up through ArcadecraftGame using the same index.
                total_money_we_have += mArcadeMachines[i].GetMoneyInCoinBox();
                ArcadeMachineEntity machine_entity = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(i);

                

                if (machine_entity != null)
                {
                    // Example: currency -500, coin boxes 100 and sell prices 300 give -500 + 400 =
                    // -100, which is below 0, so the room is in a hole. With sell prices of 450
                    // the sum is +50 and the method returns false.
                    total_money_we_have += ArcadecraftGame.CALCULATION_GetCurrentSellPrice(machine_entity);
                }
                else
                {
                    //Since the machine's necessary during credit check we should never get here.
                }
            }

            // The test is a strict < 0, so landing exactly on 0 counts as getting out of the hole.
            float current_user_currency = ArcadecraftGame.GetCurrentCurrency();
            
            //see if we have enough to get out of the hole
            if (current_user_currency + total_money_we_have < 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An index of -1 (the not-found value from GetArcadeMachineIndex_FromGameTitle) or one
        /// past the end returns without effect; otherwise the machine moves its coin box money into
        /// the player's currency.
        /// </summary>
        public void MoveAllMoneyFromCoinBoxToCurrency(int machine_index)
        {
            if ((machine_index == -1) || machine_index >= this.mArcadeMachines.Count)
            {
                return;
            }

            this.mArcadeMachines[machine_index].MoveAllMoneyFromCoinBoxToCurrency();
        }

        
        /// <summary>
        /// Starts the change-boy avatar, passing the frame's game time.
        /// </summary>
        public void EnableChangeBoyAvatar(GameTime game_time)
        {
            mChangeBoy.Enable(game_time);
        }

        /// <summary>
        /// Stops the change boy first and then ends the machine's coin box emptying, with the flag
        /// choosing whether the wobble animation is skipped. machine_index is used without a range
        /// check.
        /// </summary>
        public void ChangeBoy_ForceEndEmptyingThisMachineThisMachine(int machine_index, bool force_end_without_wobble_animation)
        {
            mChangeBoy.ChangeBoy_EndEmptying();
            mArcadeMachines[machine_index].EmptyingCoinBox_End(force_end_without_wobble_animation);
        }

        public bool ChangeBoy_IsEmptying()
        {
            return this.mChangeBoy.ChangeBoy_IsEmptying();
        }

        public int ChangeBoy_GetMachineIndexBeingEmptied()
        {
            return this.mChangeBoy.ChangeBoy_GetMachineIndexBeingEmptied();
        }

        /// <summary>
        /// True if any machine reports that its coin box is being emptied; an empty list gives
        /// false.
        /// </summary>
        public bool IsUserEmptyingCoinBox()
        {
            for (int i = 0; i < this.mArcadeMachines.Count; i++)
            {
                if (this.mArcadeMachines[i].IsEmptyingCoinBox() == true)
                {
                    return true;
                }
            }
            return false;
        }

        public void DEBUG_IncreasePayoffs(ArcadeMachineEntity machine)
        {
            machine.DEBUG_IncreasePayoffs();
        }
             
        public void ToggleArcadeRoomInfo()
        {
            this.mArcadeRoomInfo.Toggle();
        }
        
        //(Called by ArcadeRoomInfo.Draw3D)
        public bool IsArcadeRoomInfoEnabled()
        {
            return this.mArcadeRoomInfo.mArcadeRoomInfoEnabled;
        }


        #region "Particle System"


        /// <summary>
        /// Turns a popularity value into a count of gold stars out of five plus the fraction of a
        /// partially drawn star. Values above 1.0 are clamped to 1.0, so at most 5 stars are drawn.
        /// Example: 0.9 gives 4.5 stars with a partial 0.5, and 1.4 is clamped to 1.0, giving 5
        /// stars with a partial 0.
        /// </summary>
        public void GetNumStarsToDrawBasedOnPopularity(float popularity, ref float stars_to_draw, ref float draw_partial_star_as_well) 
        {
            if (popularity > 1.0f)
            {
                popularity = 1.0f;
            }

            // stars_to_draw keeps its fractional part. The partial value is that fraction alone,
            // found by subtracting the truncated integer.
            bool round_up_to_nearest_half_star = false; //if we're .1f gold star, we aren't drawing a half star.

            //example: 10 * .35 = 3.5 ..... (total stars) / 2 = 1.75, the number of gold stars we want
            stars_to_draw = popularity * 10f / 2f; 

            //example: 1.75 - 1 = .75f -> 3 half stars...... could clamp it down here
            draw_partial_star_as_well = (float)(stars_to_draw - (int)stars_to_draw); 
        }
        #endregion



        /// <summary>
        /// Round-robin over dollar-sign models. The index is advanced before use and wraps from 3
        /// back to 0, so successive calls cycle through slots 0 to 3 and mDollarSignModels must
        /// hold at least four entries. Example: after index 3 has been handed out, the next call
        /// returns slot 0.
        /// </summary>
        public SceneObject GetNextAvailableDollarSignModel()
        {
            mCurrentDollarSignModelIndex++;
            if (mCurrentDollarSignModelIndex >= 4) //make sure we do not go past the end
            {
                mCurrentDollarSignModelIndex = 0;
            }
            return mDollarSignModels[mCurrentDollarSignModelIndex];
        }

        /// <summary>
        /// Same round-robin as the dollar-sign models, over mClassicSignModels slots 0 to 3.
        /// </summary>
        public SceneObject GetNextAvailableClassicSignModel()
        {
            mCurrentClassicSignModelIndex++;
            if (mCurrentClassicSignModelIndex >= 4) //make sure we do not go past the end
            {
                mCurrentClassicSignModelIndex = 0;
            }
            return mClassicSignModels[mCurrentClassicSignModelIndex];
        }

        /// <summary>
        /// Scans every entry for the Christmas tree type, including entries in the storage room.
        /// </summary>
        public bool DoesTheChristmasTreeExistOnTheFloor()
        {
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                if (mArcadeMachines[i].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any machine reports an active coin-slot mini-game.
        /// </summary>
        public bool IsThereACoinSlotMiniGameInProgress()
        {
            for (int i = 0; i < mArcadeMachines.Count; i++)
            {
                if (mArcadeMachines[i].IsCoinSlotMiniGameActive() == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Out-of-range indices are ignored; otherwise the machine is flagged as unavailable to the
        /// game collector.
        /// </summary>
        public void MarkMachineAsNoLongerBeingAvailableForGameCollector(int machine_index)
        {
            if ((machine_index < 0) || machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            mArcadeMachines[machine_index].SetMachineAvailableForGameCollector(false);
        }

        /// <summary>
        /// Only while a machine is being carried: if the grid selector's cursor is over a
        /// storage-room square, the machine is dropped there through DropMachine.
        /// </summary>
        public void DropMachineIfWereEditingItInTheStorageRoom(GameTime game_time)
        {
            if (this.mState == Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
            {
                // These read the grid selector's cursor through this class's wrappers, not the
                // carried machine's stored position.
                int current_grid_width_position = GetCurrentGridWidthPosition();
                int current_grid_height_position = GetCurrentGridHeightPosition();

                //Storage Room Check
                if (DoesGridSpaceTypeStorageRoom(current_grid_height_position, current_grid_width_position))
                {
                    DropMachine(game_time);
                }
            }
        }

        /// <summary>
        /// Decides whether the hot square may fire now. It is blocked while the machine info HUD is
        /// shown or opening, unless the hot square has already been highlighted, and it is always
        /// blocked when the room has no machines.
        /// </summary>
        public bool IsValidTimeToTriggerHotSquare()
        {
            // Only the machine info HUD blocks it; other HUD states fall through to the machine
            // count check.
            if (this.ArcadecraftGame.IsMachineInfoEnabled() ||
                this.ArcadecraftGame.mIsTransitioningToMachineInfoHUD) //ONLY block it for the machine info
            {
                if (this.ArcadecraftGame.GetHasHighlightedTheHotSquare() == false)
                {
                    return false;
                }
            }

            


            // A null or empty machine list blocks the hot square even when the HUD check passed.
            if (this.mArcadeMachines == null || this.mArcadeMachines.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Out-of-range indices count as not classic.
        /// </summary>
        public bool IsClassic(int machine_index)
        {
            if (machine_index >= 0 && machine_index < this.mArcadeMachines.Count)
            {
                return this.mArcadeMachines[machine_index].IsClassic();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Passes the call on to the popularity component, which keeps the grand-opening timer.
        /// </summary>
        public void SetGrandOpeningTimer()
        {
            this.mArcadeRoomPopularity.SetGrandOpeningTimer();
        }
        
       
        /// <summary>
        /// Resets the machine cap to the environment manager's default power-box limit, undoing any
        /// value set by Customize_UpgradeArcadesPowerBox.
        /// </summary>
        public void SetDefaultPowerBox()
        {
            this.mPower_MaxMachinesAllowedOnFloor = ArcadecraftGame.mEnvironmentManager.MAX_ARCADE_MACHINES_ON_FLOOR__POWER_DEFAULT;
        }


        /// <summary>
        /// Deactivates every machine and moves it to grid position (0, 0). Grid square (0, 0) is
        /// marked as move-in-progress on each pass, and an empty list leaves the grid unchanged.
        /// </summary>
        public void SetAllMachinesTo_MoveInProgress()
        {
            for (int i = 0; i < this.mArcadeMachines.Count; i++)
            {
                this.mArcadeMachines[i].SetMachineState_INACTIVE();
                // All machines end up sharing (0, 0), so their previous grid positions are not
                // kept by this method.
                this.mArcadeMachines[i].SetCurrentHeightPosition(0);
                this.mArcadeMachines[i].SetCurrentWidthPosition(0);
                this.mGridSelector.SetGridSpaceType(0, 0, GridSelector.eGridType.GRID_TYPE__MOVE_IN_PROGRESS);
            }
        }
    }
}
