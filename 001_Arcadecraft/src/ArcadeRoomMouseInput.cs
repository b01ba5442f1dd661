using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SynLight = SynapseGaming.LightingSystem;
using SynGP = SynapseGaming.LightingSystem.Rendering;

#pragma warning disable 0108 // Allow '--' to hide inherited member.

namespace Arcadecraft
{
    public class ArcadeRoomMouseInput
    {
        private ArcadecraftGame arcadecraft_game;

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
		public void Initialize( ArcadecraftGame arcadecraft_game, ArcadeRoom arcde_room )
		{
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcde_room;
        }

		// --------------------
		// NOTE: Be sure to copy over to the other clone file 
		// --------------------
		public void ProcessInput_Mouse( GameTime game_time )
		{
            // -----
            // Block all the mouse input if the Machine Info is enabled
            // because it gets in the way
            // -----
		    if( ArcadecraftGame.IsMachineInfoEnabled() )
		    {
		        return;
		    }

		    InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
			if( mouse_info.mMouseLeftDown || mouse_info.mMouseRightDown )
		    {
				// A zero timer means this is the first frame of the press, so selection runs once
				// per press. Every later frame of the same hold goes to dragging instead.
				if( mouse_info.mMouseLeftDownTimer == TimeSpan.Zero )
				{
                    // -----
                    // Let an Angry Gamer be selected (hard to select with a small 
                    // bounding BoundingBox)
                    // -----
                    bool avatar_was_selected = 
                        HandleMouseDownForSelectingAngryGamer( game_time, mouse_info );
                    // Selection is tried in a fixed order: angry gamer, then machine, then floor
                    // tile. The first hit stops the rest, so an avatar standing in front of a
                    // machine wins the click.
                    if( !avatar_was_selected )
                    {
                        // -----
                        // Let an Arcade Machine to be selected
                        // -----
                        bool machine_was_selected = HandleMouseDownForSelectingMachine( mouse_info );

                        // -----
                        // Try to let a Grid Element on the floor to be selected
                        // -----
						if( !machine_was_selected )
						{
							// Only the left button can select a floor tile. A right click that
							// hits nothing only clears the right-button machine selection inside
							// HandleMouseDownForSelectingMachine.
							if( mouse_info.mMouseLeftDown )
							{
									// -----
									// Let a Grid Element on the floor to become selected
									// -----
									bool grid_element_was_selected =
										HandleMouseDownForSelectingGridElementOnFloor( 
											game_time, mouse_info );
							}
						}
                    }
				}
				else
				{
					// This runs on every held frame after the first. It does nothing unless an
					// object has been picked up with the mouse.
					HandleMouseDownForDraggingMachine( mouse_info );
				}
		    }
		}

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
		private bool HandleMouseDownForSelectingAngryGamer( GameTime game_time, InputManager.tMouseInfo mouse_info )
		{
			bool avatar_was_selected = false;

			// Only a left press can pick an angry gamer. The loop below checks a fixed 17 slots,
			// so mAvatars must hold at least 17 entries.
			if( mouse_info.mMouseLeftDown )
			{
				// -----
				// Create and perform intersection test on the Strip Object itself
				// and then grab which Machine it was closest to
				// -----

				// --
				// Create a ray
				// --
				Ray ray_from_mouse_pos = new Ray( mouse_info.mNearWorldPoint, mouse_info.mDirection );

				// -----
				// Run the test
				// -----
				for( int avatar_index = 0; avatar_index < 17; avatar_index++ )
				{
					// -----
					// Test for active Angry Gamers
					// -----
					if( ArcadecraftGame.mAvatarManager.mAvatars[avatar_index].mIsActive == true )
					{
						SynapseGaming.LightingSystem.Rendering.SceneObject avatar_scene_object = 
							ArcadecraftGame.mAvatarManager.mAvatars[avatar_index].mSunburnsAvatarObject;

						// An active avatar may still have no SunBurn scene object. It is skipped
						// rather than hit-tested.
						if( avatar_scene_object != null )
						{
							BoundingBox avatar_scene_object_bb = avatar_scene_object.WorldBoundingBox;
							float? ray_intersect_distance = ray_from_mouse_pos.Intersects( avatar_scene_object_bb );
							if( ray_intersect_distance != null )
							{
								// -----
								// Positive, we clicked on the scene object, so return
								// all the details back....
								// -----
								int angry_avatar_index = -1;
								int angry_avatar_attached_to_machine_index = -1;

								// -----
								// Get avatar info
								// -----
								if( ArcadecraftGame.mAvatarManager.mAvatars[avatar_index].mIsAngryGamer == true )
								{
									// This is set as soon as an angry gamer is hit, even if it is
									// attached to no machine. In that case the caller skips
									// machine and floor selection while nothing is picked up.
									avatar_was_selected = true;

									angry_avatar_index = avatar_index;
									angry_avatar_attached_to_machine_index = 
										ArcadecraftGame.mAvatarManager.mAvatars[avatar_index].mMachineAttachedToIndex;

									// Only a gamer attached to a machine can be picked up and
									// moves the selector. An unattached one neither picks up nor
									// breaks, so later avatars are still tested.
									if( angry_avatar_attached_to_machine_index != -1 )
									{
										// -----
										// Have the avatar move over to your machine
										// -----
										bool angry_avatar_was_picked_up = mArcadeRoom.mAngryGamer.PickupAngryAvatar( game_time,
											ref angry_avatar_attached_to_machine_index, ref angry_avatar_index );
										// A pickup can be refused, but the selector is still moved
										// in front of the machine below. Only the carried flag and
										// the hidden cursor depend on the result.
										if( angry_avatar_was_picked_up == true )
										{
											// -----
											// Once the angry avatar is completely there, then we 
											// can actually show the GridSelector....
											// -----
											mObjectPickedUpWithMouse = true;

											// -----
											// Hide the cursor since we did pick something up....
											// -----
											ArcadecraftGame.mInputManager.HideCursor();
										}

										// -----
										// Just highlight the spot shown
										// -----
										int machine_width_pos = 
											mArcadeRoom.mArcadeMachines[ angry_avatar_attached_to_machine_index ].GetCurrentGridWidthPosition();
										int machine_height_pos =
											mArcadeRoom.mArcadeMachines[ angry_avatar_attached_to_machine_index ].GetCurrentGridHeightPosition();

										// -----
										// Make the GridSelector spot to point out the little bit in front 
										// of the machine
										// -----
										float machine_rotation = mArcadeRoom.mArcadeMachines[ angry_avatar_attached_to_machine_index ].GetRotation();
										// Rotation is compared exactly against 0, 90, 180 and 270.
										// Any other value leaves the spot on the machine's own
										// cell. Example: a machine at cell (4,7) with rotation 0
										// highlights (4,8); with rotation 270 it highlights (3,7).
										if( machine_rotation == 0.0f )
										{
											machine_height_pos++;
										}
										else if( machine_rotation == 90.0f )
										{
											machine_width_pos++;
										}
										else if( machine_rotation == 180.0f )
										{
											machine_height_pos--;
										}
										else if( machine_rotation == 270.0f )
										{
											machine_width_pos--;
										}

                                        // -----
                                        // NOTE: This all needs to be the same as the Arcade Machine stuff
                                        // -----
                                        mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Width = machine_width_pos;
                                        mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Height = machine_height_pos;
                                        // The moving placement is in hundredths of a cell, the
                                        // same scale as machine positions. Cell 8 becomes 800, so
                                        // the selector starts exactly on the cell and does not
                                        // animate in.
                                        mArcadeRoom.mGridSelector.mMovingGridSelectorPlacement_Width = (machine_width_pos) * 100;
                                        mArcadeRoom.mGridSelector.mMovingGridSelectorPlacement_Height = (machine_height_pos) * 100;

										// -----
										// Add this to the current selectors path -
										// we want the offset from the non-moving to the path of 
										// the one that is moving
										// -----
                                        ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(
                                            ArcadecraftGame.mArcadeRoom.mGridSelector.GetGridOffsetFromCenterOfRoomPosition());

										// The search stops at the first attached angry gamer hit
										// by the ray. That is the lowest index, not the one
										// nearest the camera.
										break;
									}
								}

							}	// Intersection detected
						}	// scene_object is not null
					}	// mIsActive == true
				}	// For loop over the avatars
			}

			// True means an angry gamer was hit. It does not mean one was picked up.
			return avatar_was_selected;
		}

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        private bool HandleMouseDownForSelectingGridElementOnFloor( GameTime game_time,
            InputManager.tMouseInfo mouse_info )
        {
            bool grid_element_was_selected = false;

            // --
            // Create a ray
            // --
            Ray ray_from_mouse_pos = new Ray( mouse_info.mNearWorldPoint, mouse_info.mDirection );

            // -----
            // Run the test
            // -----
            for( int grid_floor_obj_index = 0;
                grid_floor_obj_index < ArcadecraftGame.mEnvironmentManager.mGridFloorObjects.Count;
                grid_floor_obj_index++ )
            {
                // The unique ID finds the scene object, but the HUD is given the list index, not
                // the ID.
                int unique_id = ArcadecraftGame.mEnvironmentManager.mGridFloorObjects[grid_floor_obj_index].mUniqueID;

                SynapseGaming.LightingSystem.Rendering.SceneObject scene_object = null;

                // -----
                // Get the Dynamic SceneObject, and if successful, look for a collision
                // on it....
                // -----
                ArcadecraftGame.mSceneInterface.ObjectManager.Find<SynapseGaming.LightingSystem.Rendering.SceneObject>(
                    unique_id, ref scene_object );
                // Floor objects that the object manager cannot find are skipped.
                if( scene_object != null )
                {
                    BoundingBox scene_object_bb = scene_object.WorldBoundingBox;
                    float? ray_intersect_distance = ray_from_mouse_pos.Intersects( scene_object_bb );
                    if( ray_intersect_distance != null )
                    {
                        // The first floor object whose box the ray crosses wins, by list order
                        // rather than distance.
                        ArcadecraftGame.mHUD.mMoveGridSelectorToSelectedSpot = grid_floor_obj_index;
                        break;
                    }
                }
            }

            // This method always returns false. The caller does not use the result.
            return grid_element_was_selected;
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        private bool HandleMouseDownForSelectingMachine( InputManager.tMouseInfo mouse_info )
        {
            bool machine_was_selected = false;

            // -----
            // Make collision list
            // -----
            int[] machine_intersection_list = new int[ mArcadeRoom.mArcadeMachines.Count ];
            // The count starts at -1, so it is the index of the last filled slot. Two hits leave
            // it at 1, and the scan below runs to count + 1.
            int num_machines_colliding_with_click = -1;
            for( int machine_index = 0; machine_index < mArcadeRoom.mArcadeMachines.Count; machine_index++ )
            {
                // Unused slots keep -1. Only slots up to the count are read.
                machine_intersection_list[ machine_index ] = -1;
            }

            // --
            // Create a ray
            // --
            Ray ray_from_mouse_pos = new Ray( mouse_info.mNearWorldPoint, mouse_info.mDirection );

            // -----
            // Run the test
            // -----
            for( int machine_index = 0; machine_index < mArcadeRoom.mArcadeMachines.Count; machine_index++ )
            {
                // Every machine in the room must have a scene object, or this line throws.
                BoundingBox machine_bb = mArcadeRoom.mArcadeMachines[machine_index].SceneObject.WorldBoundingBox;
                float? ray_intersect_distance = ray_from_mouse_pos.Intersects( machine_bb );
                if( ray_intersect_distance != null )
                {
                    num_machines_colliding_with_click++;
                    machine_intersection_list[num_machines_colliding_with_click] = machine_index;
                }
            }

            if( num_machines_colliding_with_click > -1 )
            {
                // -----
                // Determine which machine was closest to the camera
                // -----
                machine_was_selected = true;

                // -----
                // Decide which Machine was picked the probable one that we care about
                // -----
                int machine_index_closest_to_camera = -1;
                // Distance is measured from the ray's near point, not the camera position. Machine
                // positions are divided by 100 to bring them into the same world units.
                Vector3 camera_position = ArcadecraftGame.mInputManager.mMouseInfo.mNearWorldPoint;
                for( int machine_index = 0; machine_index < (num_machines_colliding_with_click + 1); machine_index++ )
                {
                    // -----
                    // Find out which machine was picked
                    // -----
                    Vector3 machine_position = mArcadeRoom.mArcadeMachines[machine_intersection_list[machine_index]].Position;
                    machine_position /= 100.0f;

                    float distance_from_machine = (camera_position - machine_position).Length();

                    if( machine_index_closest_to_camera == -1 )
                    {
                        // Until the remap below, this holds a slot in the hit list, not a machine
                        // index.
                        machine_index_closest_to_camera = machine_index;
                    }
                    else
                    {
                        machine_position = mArcadeRoom.mArcadeMachines[machine_intersection_list[machine_index_closest_to_camera]].Position;
                        machine_position /= 100.0f;
                        // A strict less-than keeps the earlier hit on equal distances.
                        if( distance_from_machine < (camera_position - machine_position).Length() )
                        {
                            machine_index_closest_to_camera = machine_index;
                        }
                    }
                }

                // This maps the winning hit slot back to an index into mArcadeMachines.
                machine_index_closest_to_camera = machine_intersection_list[machine_index_closest_to_camera];

                // -----
                // Move GridSelector to highlight the Machine that was picked....
                // -----
                if( mouse_info.mMouseLeftDown )
                {
                    int machine_width_pos = mArcadeRoom.mArcadeMachines[machine_index_closest_to_camera].GetCurrentGridWidthPosition();
                    int machine_height_pos = mArcadeRoom.mArcadeMachines[machine_index_closest_to_camera].GetCurrentGridHeightPosition();
                    mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Width = machine_width_pos;
                    mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Height = machine_height_pos;
                    mArcadeRoom.mGridSelector.mMovingGridSelectorPlacement_Width = (machine_width_pos) * 100;
                    mArcadeRoom.mGridSelector.mMovingGridSelectorPlacement_Height = (machine_height_pos) * 100;

                    // Only a left press moves the selector onto the machine. A right press only
                    // records the selection.
                    mArcadeRoom.HandleSelectorMoved();
                }

                // -----
                // Save out which arcade machine we have currently picked
                // -----
                if( mouse_info.mMouseLeftDown )
                {
                    // What is saved is the machine's own index. It is later compared with
                    // mCurrentMachineIndexAboveGridSelector, so it must stay in that numbering.
                    mLastMachineSelectedWithLeftMouse =
                        mArcadeRoom.mArcadeMachines[machine_index_closest_to_camera].GetMachineIndex();
                }
                else if( mouse_info.mMouseRightDown )
                {
                    mLastMachineSelectedWithRightMouse =
                        mArcadeRoom.mArcadeMachines[machine_index_closest_to_camera].GetMachineIndex();
                }
            }
            else
            {
                // -----
                // Clicked on empty space
                // -----
				if( mouse_info.mMouseLeftDown )
                {
                    // A click on empty space clears only the pressed button's selection. When both
                    // buttons are down, only the left one is cleared.
                    mLastMachineSelectedWithLeftMouse = -1;
                }
                else if( mouse_info.mMouseRightDown )
                {
                    mLastMachineSelectedWithRightMouse = -1;
                }
            }

            return machine_was_selected;
        }

		// --------------------
		// NOTE: Be sure to copy over to the other clone file 
		// --------------------
		private void HandleMouseDownForDraggingMachine( InputManager.tMouseInfo mouse_info )
		{
			// -----
			// If we picked up the object and the grid selector isn't already moving 
			// around place-to-place
			// -----
			if( mObjectPickedUpWithMouse == true &&
				mArcadeRoom.mGridSelector.IsSelectorMovingIntoPosition() == false )
			{
				// Dragging is ignored while the selector is still gliding into a cell, so each
				// move finishes before the next one.
				bool move_object_with_mouse_drag = false;

				bool drag_mouse_left = false;
				bool drag_mouse_right = false;
				bool drag_mouse_up = false;
				bool drag_mouse_down = false;
				bool drag_mouse_left_and_up = false;
				bool drag_mouse_right_and_up = false;
				bool drag_mouse_left_and_down = false;
				bool drag_mouse_right_and_down = false;

				// ---
				// Determine how much space the Machine we are picking occupies 
				// in terms of grid spaces
				// ---
				int num_grid_spaces_we_are_occupying = 1;
				// With no machine above the selector, a footprint of one cell is assumed.
				if( mArcadeRoom.mCurrentMachineIndexAboveGridSelector != -1 )
				{
					num_grid_spaces_we_are_occupying = mArcadeRoom.mArcadeMachines[mArcadeRoom.mCurrentMachineIndexAboveGridSelector].GetNumGridSpacesWeOccupy();
				}

				// In these two states the selector itself travels with the drag. Otherwise the
				// Move calls are told not to move it.
				bool move_gridselector_with_mouse_drag =
					mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE || 
					mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER;

				// -----
				// Get the delta moved
				// -----
				System.Drawing.Point drag_delta = ArcadecraftGame.mInputManager.GetCursorDraggingPositionDelta();
				// Screen drag axes are mapped to grid directions per camera. A delta must exceed
				// MOUSE_DRAGGING_DELTA pixels, so a 25 px move does nothing and 26 px counts.
				// Cameras not listed produce no drag at all.
				if( ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__FRONT_WALL )
				{
					drag_mouse_left |= drag_delta.Y < -MOUSE_DRAGGING_DELTA;
					drag_mouse_right |= drag_delta.X > MOUSE_DRAGGING_DELTA;
					drag_mouse_up |= drag_delta.Y > MOUSE_DRAGGING_DELTA;
					drag_mouse_down |= drag_delta.X < -MOUSE_DRAGGING_DELTA;
				}
				else if( ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL )
				{
					drag_mouse_left |= drag_delta.Y < -MOUSE_DRAGGING_DELTA;
					drag_mouse_right |= drag_delta.X > MOUSE_DRAGGING_DELTA;
					drag_mouse_up |= drag_delta.Y > MOUSE_DRAGGING_DELTA;
					drag_mouse_down |= drag_delta.X < -MOUSE_DRAGGING_DELTA;
				}
				else if( ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__RIGHT_WALL )
				{
					drag_mouse_left |= drag_delta.X > MOUSE_DRAGGING_DELTA;
					drag_mouse_right |= drag_delta.Y > MOUSE_DRAGGING_DELTA;
					drag_mouse_up |= drag_delta.X < -MOUSE_DRAGGING_DELTA;
					drag_mouse_down |= drag_delta.Y < -MOUSE_DRAGGING_DELTA;
				}
				else if( ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL )
				{
					drag_mouse_left |= drag_delta.Y < -MOUSE_DRAGGING_DELTA;
					drag_mouse_right |= drag_delta.X > MOUSE_DRAGGING_DELTA;
					drag_mouse_up |= drag_delta.Y > MOUSE_DRAGGING_DELTA;
					drag_mouse_down |= drag_delta.X < -MOUSE_DRAGGING_DELTA;
				}
				else if( ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__LEFT_WALL )
				{
					drag_mouse_left |= drag_delta.X < -MOUSE_DRAGGING_DELTA;
					drag_mouse_right |= drag_delta.Y < -MOUSE_DRAGGING_DELTA;
					drag_mouse_up |= drag_delta.X > MOUSE_DRAGGING_DELTA;
					drag_mouse_down |= drag_delta.Y > MOUSE_DRAGGING_DELTA;
				}

				// The combined flags are tested first in the chain below. Any pair of set
				// directions takes one of these branches before a single direction is tried.
				drag_mouse_left_and_up = drag_mouse_left && drag_mouse_right;
				drag_mouse_right_and_up = drag_mouse_up && drag_mouse_right;
				drag_mouse_left_and_down = drag_mouse_up && drag_mouse_down;
				drag_mouse_right_and_down = drag_mouse_left && drag_mouse_down;

				// -----
				// Move the Machine on the grid since we are picking it up with the Mouse
				// -----
				if( drag_mouse_left_and_up == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorUp( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorRight( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_right_and_up == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorDown( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorRight( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_left_and_down == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorDown( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorLeft( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_right_and_down == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorUp( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorLeft( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_left == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorUp( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_right == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorRight( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_up == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorDown( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}
				else if( drag_mouse_down == true )
				{
					move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorLeft( num_grid_spaces_we_are_occupying,
						move_gridselector_with_mouse_drag );
				}

				if( move_object_with_mouse_drag == true )
				{
					// -----
					// Remember where the mouse started from.... 
					// (for delta calcs that will happen next "cycle" of the mouse input
					// -----
					ArcadecraftGame.mInputManager.SetCursorDraggingPosition( System.Windows.Forms.Cursor.Position );

					// This runs only when at least one Move call reported success.
					mArcadeRoom.HandleSelectorMoved();
				}
				else
				{
					// -----
					// We will want to contain the machine to the selector space
					// If we are trying to move the machine via Drag/Drop in which
					// we aren't moving the gridselector itself
					// -----
					if( drag_mouse_left == true ||
					    drag_mouse_right == true ||
					    drag_mouse_up == true ||
						drag_mouse_down == true )
					{
						// If a drag passed the threshold but the move was refused, the cursor is
						// put back over the carried item. This keeps the cursor from drifting away
						// from the object.
						SetCursorToMachinePosition();
					}
				}
			}
		}

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        private void HandleMouseUpForEdgeOfScreenMovement()
        {
            // A hidden cursor means a drag is in progress. That drag already handles screen-edge
            // movement, so this method does nothing then.
            if( ArcadecraftGame.mInputManager.IsCursorHidden() == true )
            {
                // -----
                // The edge of the screen stuff is already being taken care of
                // by the Drag/Drop
                // -----
                return;
            }

            if( mArcadeRoom.mGridSelector.IsSelectorMovingIntoPosition() == false )
            {
                // -----
                // Test to see if we flew off the screen as the mouse up 
                // passed through the edge of the screen, if so, move the machine 
                // around accordingly
                // -----
                bool move_object_with_mouse_drag = false;

                // ---
                // Determine how much space the Machine we are picking occupies 
                // in terms of grid spaces
                // ---
                int num_grid_spaces_we_are_occupying = 1;
                if( mArcadeRoom.mCurrentMachineIndexAboveGridSelector != -1 )
                {
                    num_grid_spaces_we_are_occupying = mArcadeRoom.mArcadeMachines[mArcadeRoom.mCurrentMachineIndexAboveGridSelector].GetNumGridSpacesWeOccupy();
                }

                bool move_gridselector_with_mouse_drag =
                    mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE ||
                    mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER;

                // -----
                // Get the delta moved....
                // -----
                System.Drawing.Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPosition();
                int lower_x_corner = 0;
                int lower_y_corner = 0;
                // The far edges trigger 5 px inside the screen. For a 1280×720 screen they trigger
                // from x ≥ 1275 and y ≥ 715. The near edges trigger only at 0 or less.
                int upper_x_corner = ArcadecraftGame.gScreenSize_Width - 5;
                int upper_y_corner = ArcadecraftGame.gScreenSize_Height - 5;

                // -----
                // Move the Machine on the grid since we are picking it up with the Mouse
                // -----
                if( cursor_pos.X <= lower_x_corner && cursor_pos.Y <= lower_y_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorLeft( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorUp( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.Y <= lower_y_corner && cursor_pos.X >= upper_x_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorUp( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorRight( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.X >= upper_x_corner && cursor_pos.Y >= upper_y_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorRight( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorDown( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.Y >= upper_y_corner && cursor_pos.X <= lower_x_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorDown( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorLeft( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.X <= lower_x_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorLeft( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.Y <= lower_y_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorUp( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.X >= upper_x_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorRight( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }
                else if( cursor_pos.Y >= upper_y_corner )
                {
                    move_object_with_mouse_drag |= mArcadeRoom.MoveGridSelectorDown( num_grid_spaces_we_are_occupying,
                        move_gridselector_with_mouse_drag );
                }

                if( move_object_with_mouse_drag == true )
                {
                    mArcadeRoom.HandleSelectorMoved();
                }
            }
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public bool IsMouseDownForEmptyingMachine()
        {
            bool mouse_down_to_empty = false;

            // -----
            // If we are singly-clicking a machine with the mouse, then 
            // empty it out
            // -----
            InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
            // A right press on the same machine that is under the selector, with nothing carried,
            // asks for the machine to be emptied.
            if( mouse_info.mMouseRightDown == true &&
                mObjectPickedUpWithMouse == false &&
                mLastMachineSelectedWithRightMouse == mArcadeRoom.mCurrentMachineIndexAboveGridSelector )
            {
                mouse_down_to_empty = true;
            }

            return mouse_down_to_empty;
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public bool IsMouseDoubleClickingForMachineInfo()
        {
            bool mouse_down_for_machine_info = false;

            InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
            // A double click opens machine info only for the machine that the last left click
            // selected and that is still under the selector.
            if( mouse_info.mMouseDoubleClick == true &&
                ArcadecraftGame.IsMachineInfoEnabled() == false &&
                mArcadeRoom.mCurrentMachineIndexAboveGridSelector != -1 &&
                mLastMachineSelectedWithLeftMouse == mArcadeRoom.mCurrentMachineIndexAboveGridSelector )
            {
                mouse_down_for_machine_info = true;
            }

            return mouse_down_for_machine_info;
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public bool IsMouseDownForPickingUpObject()
        {
            bool mouse_down_to_pickup_object = false;

            InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
            // The left button must be held longer than
            // MIN_MOUSE_DOWN_TIME_REQUIRED_TO_PICKUP_MACHINE ms (200) on a selected machine. A
            // shorter press stays a plain click.
            if( mArcadeRoom.mCurrentMachineIndexAboveGridSelector != -1 &&
                mLastMachineSelectedWithLeftMouse != -1 &&
                mouse_info.mMouseLeftDown == true &&
                mouse_info.mMouseLeftDownTimer.TotalMilliseconds > MIN_MOUSE_DOWN_TIME_REQUIRED_TO_PICKUP_MACHINE )
            {
                mouse_down_to_pickup_object = true;
            }

            return mouse_down_to_pickup_object;
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public bool IsMouseupForDroppingObject()
        {
            bool mouse_up_to_drop_object = false;

            InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
            if( mouse_info.mMouseLeftDown == false &&
                mObjectPickedUpWithMouse == true )
            {
                // The flag is cleared here, so this reports a drop only once per release. A second
                // call returns false.
                mObjectPickedUpWithMouse = false;

                mouse_up_to_drop_object = true;
            }

            return mouse_up_to_drop_object;
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public bool IsMouseDownForRotatingObject()
        {
            bool mouse_down_for_object_rotation = false;

            InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
            // While something is carried, the right button rotates it instead of emptying a
            // machine.
            if( mouse_info.mMouseRightDown == true &&
                mObjectPickedUpWithMouse == true )
            {
                mouse_down_for_object_rotation = true;
            }

            return mouse_down_for_object_rotation;
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void DropAngryGamer()
        {
			ArcadecraftGame.mInputManager.ShowCursor();
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void PickupMachine( bool mouse_down_for_pickup )
        {
            // The cursor is hidden even when the pickup was not triggered by the mouse. In that
            // case the carried flag stays as it was.
            if( mouse_down_for_pickup == true )
            {
                mObjectPickedUpWithMouse = true;
            }

            ArcadecraftGame.mInputManager.HideCursor();
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void DropMachine()
        {
			ArcadecraftGame.mInputManager.ShowCursor();
            // While the pause menu is up, the cursor is shown but not moved onto the machine.
            if( ArcadecraftGame.IsPauseMenuEnabled() == false )
            {
                SetCursorToMachinePosition();
            }
        }
        
        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
		public void SetCursorToMachinePosition()
		{
            Vector3 machine_center_pos = Vector3.Zero;

            // -----
            // Special case if we are holding an Angry Gamer, then 
            // set the cursor to there and NOT to an arcade machine position
            // -----
            if( ArcadecraftGame.GetAngryGamerIndexWereCarrying() != -1 )
            {
                // The avatar position is used as-is. Machine positions below are divided by 100
                // first.
                machine_center_pos =
                    ArcadecraftGame.GetAvatarInfo( ArcadecraftGame.GetAngryGamerIndexWereCarrying() ).mPosition;
            }
            else
            {
                // -----
                // Set the cursor to be where the machine is
                // -----
                if( mArcadeRoom.mCurrentMachineIndexAboveGridSelector == -1 )
                {
                    // With nothing carried and no machine under the selector, the cursor is left
                    // where it is.
                    return;
                }
                machine_center_pos = mArcadeRoom.mArcadeMachines[mArcadeRoom.mCurrentMachineIndexAboveGridSelector].Position;
                machine_center_pos /= 100.0f;
                // The height is fixed at 1 world unit, so the cursor aims a little above the
                // machine's base instead of at its stored height.
                machine_center_pos.Y = 1.0f;
            }

            Vector3 screen_pos_of_machine_position =
                    ArcadecraftGame.GetViewPort().Project( machine_center_pos, ArcadecraftGame.msProjectionMatrix,
                                   ArcadecraftGame.msViewMatrix, Matrix.Identity);

            // -----
            // Is point out of the projection frustum?
            // -----
            if( screen_pos_of_machine_position.Z < 0 || screen_pos_of_machine_position.Z > 1 )
            {
            }
            else
            {
                System.Drawing.Point cursor_pos = new System.Drawing.Point(
                    (int)screen_pos_of_machine_position.X,
                    (int)screen_pos_of_machine_position.Y );

                // Project gives viewport pixels. Adding the window's desktop location, its left
                // border and the title bar height turns them into screen coordinates for the OS
                // cursor.
                cursor_pos.X += ArcadecraftGame.mInputManager.mWindowForm.DesktopLocation.X;
                cursor_pos.Y += ArcadecraftGame.mInputManager.mWindowForm.DesktopLocation.Y;

                cursor_pos.X += (ArcadecraftGame.mInputManager.mWindowForm.Width - ArcadecraftGame.mInputManager.mWindowForm.ClientSize.Width) / 2;
                cursor_pos.Y += ArcadecraftGame.mInputManager.mTitleBarHeight;

                ArcadecraftGame.mInputManager.SetCursorPosition( cursor_pos );

                // -----
                // Remember where the mouse started from.... 
                // (for delta calcs that will happen next "cycle" of the mouse input
                // -----
                ArcadecraftGame.mInputManager.SetCursorDraggingPosition( System.Windows.Forms.Cursor.Position );
            }
		}

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void SetMouseVisibility_MenuEnable()
        {
            // The flag is inverted: if the cursor will reappear on its next move anyway, it is not
            // forced visible when the menu closes.
            if( ArcadecraftGame.mGUIManager.mMouseHiddenDuringInput.mShowCursorTheNextTimeItMoves == true )
            {
                mShowCursorWhenExiting = false;
            }
            else
            {
                mShowCursorWhenExiting = true;
            }
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void SetMouseVisibility_MenuDisable()
        {
            // Restores the visibility recorded by SetMouseVisibility_MenuEnable. This must be
            // called after it.
            if( mShowCursorWhenExiting == false )
            {
                ArcadecraftGame.mInputManager.HideCursor();
            }
            else
            {
                ArcadecraftGame.mInputManager.ShowCursor();
            }
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void Game_StartNew(GameTime game_time )
        {
            Game_StartNewOrResume( game_time );
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void Game_Resume(GameTime game_time )
        {
            Game_StartNewOrResume( game_time );
        }

        // --------------------
        // NOTE: Be sure to copy over to the other clone file 
        // --------------------
        public void Game_StartNewOrResume(GameTime game_time )
        {
            // -----
            // Make sure to restore flags, etc.
            // -----
            mObjectPickedUpWithMouse = false;
            // An empty point resets the dragging origin so that no drag delta from an earlier
            // session carries over.
            ArcadecraftGame.mInputManager.SetCursorDraggingPosition( System.Drawing.Point.Empty );
            mLastMachineSelectedWithLeftMouse = -1;
            mLastMachineSelectedWithRightMouse = -1;

            // The cursor is always shown on a new or resumed game, even if something was being
            // carried.
            ArcadecraftGame.mInputManager.ShowCursor();
        
        }
        
        // --------------------
        // Private Member Variables
        // --------------------
        private ArcadeRoom mArcadeRoom = null;
        private int mLastMachineSelectedWithLeftMouse = -1;
        private int mLastMachineSelectedWithRightMouse = -1;
		private bool mObjectPickedUpWithMouse = false;

        // ------------------------
        // (Public)Member Variables
        // ------------------------
        public bool mShowCursorWhenExiting = true;

        // ------
        // Private variables
        // ------
        private const float MIN_MOUSE_DOWN_TIME_REQUIRED_TO_PICKUP_MACHINE = 200.0f;
		/// <summary>
		/// The dragging threshold is in screen pixels and is compared against each axis separately.
		/// </summary>
		private const int MOUSE_DRAGGING_DELTA = 25;
    }
}
