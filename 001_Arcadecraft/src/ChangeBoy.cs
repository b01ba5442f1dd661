using System;
using System.Linq;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    /// <summary>
    /// Drives the hired attendant through INACTIVE, WAITING, FIND_MACHINE_TO_EMPTY and EMPTYING;
    /// the avatar code reports the end of an emptying through ChangeBoy_EndEmptying.
    /// </summary>
    public class ChangeBoy
    {
        //  --------------------------------------------------------------------
        //      VARIABLES
        //  --------------------------------------------------------------------

        //  Required references to other objects
        //
        private ArcadeRoom mArcadeRoom = null;
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        //  Tracking ChangeBoy-related items
        //
        private eChangeBoyState mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__INACTIVE;
        /// <summary>
        /// -1 means no machine is being emptied; it is set only on entering EMPTYING and reset to
        /// -1 when emptying ends.
        /// </summary>
        private int mEmptyingMachineIndex = -1;
        private TimeSpan mEmptyCoinsRequestTimer = TimeSpan.Zero;

        private float player1_rot_offset = 0.0f;
        /// <summary>
        /// Degrees. Only the player 1 offset is read when the avatar rotation is computed.
        /// </summary>
        private float player2_rot_offset = 180.0f;

        //  Enumerations
        //
        public enum eChangeBoyState : int
        {
            CHANGE_BOY_TYPE__INACTIVE = 0,
            CHANGE_BOY_TYPE__WAITING = 1,
            CHANGE_BOY_TYPE__FIND_MACHINE_TO_EMPTY = 2,
            CHANGE_BOY_TYPE__EMPTYING = 3,

            /// <summary>
            /// Count is not a state; it only gives the number of values before it.
            /// </summary>
            Count
        };

        //  --------------------------------------------------------------------
        //      INITIALIZE
        //  --------------------------------------------------------------------

        //  Pass by reference the needed object
        //
        public void Initialize( ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room )
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;
            // Always starts inactive; Enable must be called before Update does anything.
            Init();
        }

        //  Default Initialization - resetting the system
        //
        private void Init()
        {
            mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__INACTIVE;
            mEmptyingMachineIndex = -1;
            mEmptyCoinsRequestTimer = TimeSpan.Zero;
        }

        //  Calling this activates ChangeBoy
        //
        public void Enable( GameTime game_time )
        {
            mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__WAITING;
            // The first search happens 3 seconds of unpaused simulation after enabling.
            SetNextTimeToEmptyMachine();
        }

        //  Called when we return from the Change Boy Confirmed menu
        //
        public void FireChangeBoyConfirmed( GameTime game_time )
        {
            // Goes straight to INACTIVE, so no further machines are emptied until Enable is called
            // again.
            mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__INACTIVE;
        }

        //  new coins will appear after a set time. repeating.. 
        //
        private void SetNextTimeToEmptyMachine()
        {
            // Fixed 3 second delay, used after enabling, after a failed search and after each
            // emptying.
            mEmptyCoinsRequestTimer = TimeSpan.FromSeconds( 3 );
        }

        //  Shutting down everything
        //
        public void Disable()
        {
            Init();
        }

        //  Main update
        //
        public void Update( GameTime game_time )
        {
            // No timers count down while the simulation is off, so a pause does not eat into the 3
            // seconds.
            if ( !ArcadecraftGame.IsSimEngineEnabled() )
            {
                return;
            }

            //  Waiting to do something
            //
            if ( mChangeBoyState == eChangeBoyState.CHANGE_BOY_TYPE__INACTIVE )
            {
                return;
            }

            //  Timer is counting down - when it reaches zero, we move on to the next state
            //
            if ( mChangeBoyState == eChangeBoyState.CHANGE_BOY_TYPE__WAITING )
            {
                //  Waiting for a machine to request a coin box emptying
                //
                Update_CheckIfItsTimeToEmptyMachine( game_time );
            }
            else if ( mChangeBoyState == eChangeBoyState.CHANGE_BOY_TYPE__FIND_MACHINE_TO_EMPTY )
            {
                //  Now that the timer has fired, we need to try to find a valid machine
                //
                FindMachine( game_time );
            }
            else if ( mChangeBoyState == eChangeBoyState.CHANGE_BOY_TYPE__EMPTYING )
            {
                //  Change boy has arrived at the machine. Let it finish emptying
            }
        }

        //  Waiting until a certain amount of time has passed
        //
        private void Update_CheckIfItsTimeToEmptyMachine( GameTime game_time )
        {
            //  If we are not allowed to empty machines, ditch this to save CPU
            //
            if ( !ArcadecraftGame.IsEmptyingMachinesStillAllowed() )
            {
                // The timer is frozen, not reset, while emptying is disallowed, so it resumes
                // where it stopped.
                return;
            }
            // ElapsedGameTime can carry the timer below zero in one frame; the clamp below stores
            // zero instead of a negative value.
            mEmptyCoinsRequestTimer -= game_time.ElapsedGameTime;

            if ( mEmptyCoinsRequestTimer <= TimeSpan.Zero )
            {
                mEmptyCoinsRequestTimer = TimeSpan.Zero;

                //  Go to the next step to find something out
                //
                mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__FIND_MACHINE_TO_EMPTY;
            }
        }

        //  Finding an arcade machine.  Takes into account already being available at the machine, etc.
        //
        private void FindMachine( GameTime game_time )
        {
            // Always true as written, so the early return below never runs.
            bool is_a_valid_time_for_change_boy = IsValidTimeForChangeBoyToEmptyMachine();
            if ( !is_a_valid_time_for_change_boy )
            {
                //  Reset the timer and wait for next request to empty a machine
                //
                SetNextTimeToEmptyMachine();
                return;
            }

            Vector3 out_avatar_position = Vector3.Zero;
            float out_avatar_rotation = 0;
            bool is_player_1 = true;
            int player1_grid_height = -1;
            int player1_grid_width = -1;
            int player2_grid_height = -1;
            int player2_grid_width = -1;

            // Passed through to CanMachineSupportAnAvatar as a normal (not angry) avatar.
            bool is_angry_gamer = false;

            // Picks the first machine whose damage type is a full coin box as the search start;
            // with none, the search starts at index 0.
            int preferred_machine_index = -1;
            for ( int m = 0 ; m < mArcadeRoom.mArcadeMachines.Count ; m++ )
            {
                if ( mArcadeRoom.mArcadeMachines[ m ].GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL )
                {
                    preferred_machine_index = m;
                    break;
                }
            }

            int machine_index = FindArcadeMachineThatCanSupportChangeBoy( 
                                    preferred_machine_index, 
                                    ref out_avatar_position,
                                    ref out_avatar_rotation, 
                                    ref is_player_1, 
                                    ref player1_grid_height, 
                                    ref player1_grid_width, 
                                    ref player2_grid_height, 
                                    ref player2_grid_width,
                                    is_angry_gamer );

            // On success the avatar is placed and the coin box emptied in the same frame; the
            // state stays EMPTYING until the avatar code ends it.
            if ( machine_index != -1 )
            {
                //  If we found a machine to empty out, start the process
                //
                mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__EMPTYING;

                //  Index value of the emptying machine
                //
                mEmptyingMachineIndex = machine_index;

                //  Move the avatar into position
                //
                    ArcadecraftGame.SetPositionAndRotationForChangeBoyAvatar_NearMachine( out_avatar_position, out_avatar_rotation );
                    bool Empty_Till_Full = true;
                    ArcadecraftGame.EmptyCoinBox( machine_index, Empty_Till_Full );
            }
            else
            {
                //  Didn't find a machine, reset and try again in a few seconds
                //
                SetNextTimeToEmptyMachine();
                // Back to WAITING so the next attempt happens 3 seconds later rather than every
                // frame.
                mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__WAITING;
            }
        }

        //  Change boy may empty machines at any time
        //
        private bool IsValidTimeForChangeBoyToEmptyMachine()
        {
            bool is_valid = true;

            return is_valid;
        }

        //  Gathering the info we need to move the avatar into position to empty a machine
        //
        private int FindArcadeMachineThatCanSupportChangeBoy( int preferred_machine_index, ref Vector3 avatar_position, ref float avatar_rotation,
                                ref bool is_player_1, ref int player1_grid_height, ref int player1_grid_width, 
                                ref int player2_grid_height, ref int player2_grid_width, bool is_angry_gamer )
        {
            if ( mArcadeRoom.mArcadeMachines == null )
            {
                // A null list yields no machine; an empty list also returns -1 because the loop
                // never runs.
                return -1;
            }

            //  Index we are returning
            //
            int found_machine_index = -1;

            //  If we passed in a machine to start out with, choose that.
            //  Otherwise, choose 0 - actually first item in our list
            //
            int machine_index = 0;            
            if ( preferred_machine_index != -1 )
            {
                machine_index = preferred_machine_index;
            }
            else
            {
                machine_index = 0;
            }

            bool is_test_always_true = true;
       
            //  Looping and searching through all the machines until we find one that is valid
            //  Start with the first machine we were passed in
            //
            int check_machine_index = machine_index;
            for ( int i = 0 ; i < mArcadeRoom.mArcadeMachines.Count ; i++ )
            {
                //  A machine is valid when it is a good time to empty its coin box,
                //      it can support an avatar, and there is room in front of it
                //

                if ( mArcadeRoom.mArcadeMachines[ check_machine_index ].IsValidTimeToEmptyCoinBox( is_test_always_true ) )
                {
                    if( mArcadeRoom.mArcadeMachines[ check_machine_index ].CanMachineSupportAnAvatar( is_angry_gamer, is_test_always_true ) )
                    {
                        // Fills the player 1 grid cell that the avatar would stand on; a result of
                        // 0 means that cell is not usable.
                        float position_in_front_of_machine = GetChangeBoyPositionInFrontOfMachine( check_machine_index, ref player1_grid_height, ref player1_grid_width, ref player2_grid_height, ref player2_grid_width );
                        avatar_position = Vector3.Zero;
                        avatar_rotation = 0.0f;


                        if ( position_in_front_of_machine > 0 )
                        {
                            found_machine_index = check_machine_index;
                            avatar_position = _CalculateChangeBoyPositionAndRotationToMachine_Helper( found_machine_index, player1_grid_height, player1_grid_width, ref avatar_position, ref avatar_rotation );

                            break;
                        }
                    }
                }

                //  Move on to the next machine
                //
                check_machine_index++;
                // Wraps past the end of the list so machines before the preferred index are still
                // tried.
                if ( !( check_machine_index < mArcadeRoom.mArcadeMachines.Count ) )
                {
                    check_machine_index = 0;
                }
            }

            //  Return the machine index, or not (-1)
            //
            return found_machine_index;
        }


        //  Places the Changeboy in front of the arcade machine
        //
        private Vector3 _CalculateChangeBoyPositionAndRotationToMachine_Helper( int machine_index, int height, int width, ref Vector3 avatar_position, ref float avatar_rotation )
        {
            ArcadeMachineEntity found_machine = mArcadeRoom.mArcadeMachines[ machine_index ];

            avatar_position.X = width + 0.5f;
            avatar_position.Y = 0;
            avatar_position.Z = height + 0.5f;

            float iso_position_rotation = found_machine.GetRotation();
            float player_rot_offset = player1_rot_offset;


            //  Special case - cocktail tables require an extra rotation
            //
            if ( found_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL )
            {
                // The cocktail offset is added to player 1's 0 degrees, so a cocktail table at 90
                // degrees gives an avatar rotation of 0.
                player_rot_offset += 90.0f;
            }

            // Rotation stays in degrees and is not wrapped, so values can be negative, e.g. 0 - 90
            // = -90 for a cocktail table at 0 degrees.
            avatar_rotation = iso_position_rotation - player_rot_offset;

            return avatar_position;
        }


        //  This is going to be some ginormous logic to satisfy all possible angles, sizes, and shapes of an arcade machine
        //  Coming back is the grid position for player 1, since he's behind the machine
        //  For 2 players, player 1 for this is the back player - so the other character is in front
        //
        private float GetChangeBoyPositionInFrontOfMachine( int machine_index, 
                                ref int player1_height, ref int player1_width, ref int player2_height, ref int player2_width )
        {
            // An index equal to Count passes this check.
            if ( machine_index < 0 || machine_index > mArcadeRoom.mArcadeMachines.Count )
            {
                return 0.0f;
            }

            //  Christmas trees cannot be opened by normal avatars
            //
            if ( mArcadeRoom.mArcadeMachines[ machine_index ].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE )
            {
                // Returns 1 without setting the grid outputs, so the caller keeps the cell values
                // from its last check.
                return 1.0f;
            }

            //  Properties of the arcade machine we are movin Avatar to
            //
            bool player1_walk_animation = true;
            bool is_player1 = false;
            bool is_test_always_true = true;
            // While the selected machine is being moved in edit mode, the grid selector's rotation
            // and cell replace the machine's stored values.
            float machine_rotation = mArcadeRoom.mArcadeMachines[ machine_index ].GetRotation();

            //  Special case..  
            //
            if ( mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE && mArcadeRoom.mCurrentMachineIndexAboveGridSelector == machine_index )
            {
                //  We are replacing the size and rotation of the machine we are moving around
                //
                machine_rotation = mArcadeRoom.mGridSelector.GetRotation();
            }

            
            //  Properties of the machine we are moving around
            //
            ArcadeMachineDefinition.Types machine_type = mArcadeRoom.mArcadeMachines[ machine_index ].Get_mType();
            int num_spaces = mArcadeRoom.mArcadeMachines[ machine_index ].GetNumGridSpacesWeOccupy();
        
            //  The space in front of an arcade machine is free
            //
            float position_in_front_of_machine = 0f;
            
            //  Player 1 and 2's grid positions 
            //

            player2_height = -1;
            // Player 2 is reported as -1 unless the branch below sets it.
            player2_width = -1;

            
            player1_height = mArcadeRoom.mArcadeMachines[ machine_index ].GetCurrentGridHeightPosition();
            player1_width = mArcadeRoom.mArcadeMachines[ machine_index ].GetCurrentGridWidthPosition();

            //  Special case..
            //  
            if ( mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE && mArcadeRoom.mCurrentMachineIndexAboveGridSelector == machine_index )
            {
                //  We are replacing the size and rotation of the machine we are 
                //
                player1_height = mArcadeRoom.mGridSelector.GetCurrentGridHeightPosition();
                player1_width = mArcadeRoom.mGridSelector.GetCurrentGridWidthPosition();
            }



            // Single-cell upright cabinets: the avatar stands one cell in the facing direction, so
            // at 0 degrees a machine at height 5 gives height 6.
            if ( num_spaces == 1 && ( machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER               ||
                                      machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE                    ||
                                      machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX ) &&
                                      machine_type != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL )
            {
                //  We check up to this point to make sure the space is available (we do not want to move through an arcade room border, or through an arcade machine,
                //      but we also don't want to move through a floor selection that hasn't actually been placed)
                //
                position_in_front_of_machine = 0f;
                if ( machine_rotation == 0.0f )
                {
                    player1_height++;

                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }                    
                }

                else if ( machine_rotation == 90.0f )
                {
                    player1_width++;

                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 180.0f )
                {
                    player1_height--;

                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 270.0f )
                {
                    player1_width--;

                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                //  Hit this case for standup two player and for other machines that more than one person could possibly stand beside
                //
                if ( machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS )
                {
                    player2_width = player1_width;
                    player2_height = player1_height;
                }
            }

            
            //  2 player, one availible spot - tables
            //
            else if( num_spaces == 1 && machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL 
                    && machine_type != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR )
            {
                position_in_front_of_machine = 0f;
                
                if ( machine_rotation == 0.0f )
                {
                    player1_width--;

                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 90.0f )
                {
                    player1_height++;
                   
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 180.0f )
                {
                    player1_width++;
                   
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 270.0f )
                {
                    player1_height--;
                   
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }
            }

            //  2 player, one available spot, Enclosed
            //
            else if ( machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED )
            {
                  // Enclosed sit-downs are always reported usable and the cell is not checked for
                  // availability.
                  position_in_front_of_machine = 1.0f;

                    //  Moving the invisible avatar icon one space in the appropriate direction
                    //
                    if ( machine_rotation == 0.0f )
                    {
                        player1_height++;
                    }
                    else if ( machine_rotation == 90.0f )
                    {
                        player1_width++;
                    }
                    else if ( machine_rotation == 180.0f )
                    {
                        player1_height--;
                    }
                    else if ( machine_rotation == 270.0f )
                    {
                        player1_width--;
                    }
            }


            //  Pinball machines required more space - arms come down
            //
            else if ( machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE )
            {
                position_in_front_of_machine = 0f;
                
                if ( machine_rotation == 0.0f )
                {
                    // Pinball tables need two cells of clearance, but only the far cell is
                    // checked.
                    player1_height += 2;
                    
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 90.0f )
                {
                    player1_width += 2;
                    
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 180.0f )
                {
                    player1_height -= 2;
                   
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }

                else if ( machine_rotation == 270.0f )
                {
                    player1_width -= 2;
                   
                    if ( mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable( player1_height, player1_width, player1_walk_animation, is_player1, is_test_always_true ) )
                    {
                        position_in_front_of_machine = 1f;
                    }
                }
            }

            //  Otherwise we cannot walk in front of this machine
            //
            return position_in_front_of_machine;
        }


        //  When the avatar is done, it calls these functions to let us know it's over
        //
        public bool ChangeBoy_IsEmptying()
        {
            // Polled by the avatar code together with the two methods below.
            return ( mChangeBoyState == eChangeBoyState.CHANGE_BOY_TYPE__EMPTYING );
        }
        public int ChangeBoy_GetMachineIndexBeingEmptied()
        {
            return mEmptyingMachineIndex;
        }
        public void ChangeBoy_EndEmptying()
        {
            mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__WAITING;
            mEmptyingMachineIndex = -1;
            // Restarts the 3 second wait before the next machine is looked for.
            SetNextTimeToEmptyMachine();
        }

        //  --------------------------------------------------------------------
        //          SAVE AND LOAD
        //  --------------------------------------------------------------------

        public void Game_StartNew( GameTime game_time )
        {
            Game_StartNewOrResume( game_time );
        }

        public void Game_Resume( GameTime game_time )
        {
            Game_StartNewOrResume( game_time );
        }

        /// <summary>
        /// The state always comes back INACTIVE here; a later Serialize read or Enable sets it
        /// again.
        /// </summary>
        public void Game_StartNewOrResume( GameTime game_time )
        {
            //  Default start
            //
            Init();
            SetNextTimeToEmptyMachine();
        }

        public void Game_End()
        {
        }

        /// <summary>
        /// Reads when writer is null, writes otherwise. Layout: the tag string, the state as Int32,
        /// then the machine index as Int32. Returns false on a tag mismatch or any exception.
        /// </summary>
        public bool Serialize( System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number )
        {
            bool success = false;
            string changeboy_string = "CHANGE_BOY";

            try
            {
                //  Write out the data
                //
                if ( writer != null )
                {
                    writer.Write( changeboy_string );

                    //  Handle the one-time only state
                    //
                    if ( mChangeBoyState == eChangeBoyState.CHANGE_BOY_TYPE__FIND_MACHINE_TO_EMPTY )
                    {
                        // FIND_MACHINE_TO_EMPTY is never saved; the live state is changed to
                        // WAITING before writing, so a load resumes with a wait.
                        mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__WAITING;
                    }

                    writer.Write( (int) mChangeBoyState );
                    writer.Write( mEmptyingMachineIndex );

                    success = true;
                }

                //  Else read in the data
                else
                {
                    string check_changeboy_string = reader.ReadString();

                    if ( check_changeboy_string == changeboy_string )
                    {
                        // The stored int is cast without range checking.
                        mChangeBoyState = (ChangeBoy.eChangeBoyState)reader.ReadInt32();
                        mEmptyingMachineIndex = reader.ReadInt32();

                        //  Here is a chance to disable the changeboy if the employee is no longer enabled
                        //
                        if ( mChangeBoyState != eChangeBoyState.CHANGE_BOY_TYPE__INACTIVE && !ArcadecraftGame.IsChangeBoyEmployeeEnabled() )
                        {
                            mChangeBoyState = eChangeBoyState.CHANGE_BOY_TYPE__INACTIVE;
                        }
                        success = true;
                    }

                }

            }
            catch
            {
                success = false;
            }

            return success;
        }
    }
}
