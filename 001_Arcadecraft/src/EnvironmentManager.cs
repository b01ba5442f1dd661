/*
 * Holds the per-layout settings for the arcade room and sends scene operations to one of two
 * environment objects, both created in Initialize. A LoadEnvironment_ call fills the public tuning
 * fields: grid size, avatar placements, camera positions and bounds, machine caps, washroom and
 * exit-door cells. It takes some of these from constants and some from the matching environment
 * object, then recomputes the room centre. Most other methods check mCurrentEnvironemnt and
 * forward to the matching object, doing nothing or returning null, false or Vector3.Zero while it
 * is ENVIRONMENT_INVALID. ClearScene and UnloadContent tear content down, LaunchTheNewEnvironment
 * rebuilds the save against the current layout, and Serialize saves one flag,
 * mNewLocationOptionLocked.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using DPSF;
using SkinnedModel;

namespace Arcadecraft
{
    /////////////////////////////////////////////////////////////////////////////
    //Note: The enum value INVALID must always be first and this is the default/invalid value.
    /////////////////////////////////////////////////////////////////////////////

    public class EnvironmentManager //Manage different environments like normal arcade room vs. mansion etc.
    {
        /// <summary>
        /// Must run before any other method that touches the game or the room, because it stores
        /// both references that the load, launch and clear paths use. It creates both environment
        /// objects up front and initializes each with this manager, so switching layouts later
        /// needs no construction. It leaves mCurrentEnvironemnt at ENVIRONMENT_INVALID, so every
        /// guarded forwarder below stays a no-op until SetCurrentEnvironment runs.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            ArcadecraftGame = arcadecraft_game;

            mArcadeRoom = arcade_room;

            // Resets the saved flag to its locked default; a later Serialize read overwrites it
            // with the stored value.
            mNewLocationOptionLocked = true;

            // Each environment object is initialized with the game and with this manager, so it
            // can reach back to the shared fields here.
            mEnvironment_1 = new Environment_1();
            mEnvironment_1.Initialize(arcadecraft_game, this);

            mEnvironment_2 = new Environment_2();
            mEnvironment_2.Initialize(arcadecraft_game, this);

            // INVALID is the enum's zero value, so this matches the field's own default and marks
            // "nothing loaded yet".
            mCurrentEnvironemnt = eEnvironments.ENVIRONMENT_INVALID;
        }

        public bool IsNewLocationOptionLocked()
        {
            return true;
        }

        public void SetNewLocationOptionLockState(bool state)
        {
            mNewLocationOptionLocked = true;
        }

        public eEnvironments GetCurrentEnvironment()
        {
            return eEnvironments.ENVIRONMENT_1;
        }
        /// <summary>
        /// SetCurrentEnvironment is the only shown method that moves mCurrentEnvironemnt off
        /// ENVIRONMENT_INVALID, which is what lets the guarded forwarders reach an environment
        /// object.
        /// </summary>
        public void SetCurrentEnvironment(eEnvironments current_environment)
        {
            mCurrentEnvironemnt = eEnvironments.ENVIRONMENT_1;
        }

        /// <summary>
        /// Switches every tuning field to the first layout. Order matters: the grid size is set
        /// before CalculateCenterOfRoomPosition reads it. The environment-specific positions are
        /// read from mEnvironment_1 only after its own LoadEnvironment_1 has returned, so any
        /// values it fills while loading are the ones picked up. LoadEnvironment_2 assigns the same
        /// set of fields, so whichever load ran last fully defines the layout.
        /// </summary>
        public void LoadEnvironment_1(ArcadecraftGame arcadecraft_game, GameTime game_time)
        {
            // An 11 by 11 grid. Through CalculateCenterOfRoomPosition this puts the centre 550
            // world units along X and Z from the arcade room position (11 / 2 = 5.5, times 100).
            MAX_NUM_UNITS_WIDTH = 11;
            MAX_NUM_UNITS_HEIGHT = 11;
            DEFAULT_GRID_PLACEMENT_WIDTH = 5;
            DEFAULT_GRID_PLACEMENT_HEIGHT = 6;
            // The layout table comes from a static member of the Environment_1 type, not from the
            // mEnvironment_1 instance, so it is available before that instance loads.
            mArcadeRoomGridLayout = Environment_1.mArcadeRoomGridLayout;
            // Runs after the four grid values above, so the centre reflects this layout's 11 by 11
            // size rather than the previously loaded one.
            ArcadecraftGame.SetCenterOfRoomPosition(CalculateCenterOfRoomPosition());
            // The environment object's own content load runs before its positions are copied out
            // below.
            mEnvironment_1.LoadEnvironment_1(arcadecraft_game, game_time);
            // Power-failure content is reloaded on every environment load, after the environment's
            // own content.
            mArcadeRoom.mPowerFailure.LoadContent();

            // Positions come from the environment object, while the rotation values are fixed
            // here. Changing how an avatar faces in this layout therefore means editing this
            // method, not Environment_1.
            USERS_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_1.USERS_AVATAR__BEHIND_COUNTER_POSITION;
            USERS_AVATAR__BEHIND_COUNTER_ROTATION = 190.0f;
            // The same 100 value is used in both layouts; only the plain behind-counter rotation
            // differs (190 here, 135 in the second layout).
            USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN = 100.0f;

            BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION = mEnvironment_1.BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION;
            BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_ROTATION = 165.0f;

            CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_1.CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION;
            CHANGE_BOY_AVATAR_BEHIND_COUNTER_ROTATION = 190.0f;

            SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_1.SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION;
            // The super gamer, game collector and salesman all share 250 in this layout and 315 in
            // the second.
            SUPER_GAMER_AVATAR__BEHIND_COUNTER_ROTATION = 250.0f;

            GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_1.GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION;
            GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_ROTATION = 250.0f;

            SALESMAN_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_1.SALESMAN_AVATAR__BEHIND_COUNTER_POSITION;
            SALESMAN_AVATAR__BEHIND_COUNTER_ROTATION = 250.0f;

            // Every scripted camera shot takes its position and target unchanged from
            // mEnvironment_1; only the wall-view bounds below are defined in this class.
            CAM_POS__MAIN_MENU = mEnvironment_1.CAM_POS__MAIN_MENU;
            CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START = mEnvironment_1.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START;
            CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END = mEnvironment_1.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END;

            CAM_POS__BOOKKEEPER_TUTORIAL = mEnvironment_1.CAM_POS__BOOKKEEPER_TUTORIAL;
            CAM_TARGET__BOOKKEEPER_TUTORIAL = mEnvironment_1.CAM_TARGET__BOOKKEEPER_TUTORIAL;

            CAM_POS__NAME_ENTRY = mEnvironment_1.CAM_POS__NAME_ENTRY;
            CAM_TARGET__NAME_ENTRY = mEnvironment_1.CAM_TARGET__NAME_ENTRY;

            CAM_POS__SUPER_GAMER_REQUEST = mEnvironment_1.CAM_POS__SUPER_GAMER_REQUEST;
            CAM_TARGET__SUPER_GAMER_REQUEST = mEnvironment_1.CAM_TARGET__SUPER_GAMER_REQUEST;

            CAM_POS__GAME_COLLECTOR_REQUEST = mEnvironment_1.CAM_POS__GAME_COLLECTOR_REQUEST;
            CAM_TARGET__GAME_COLLECTOR_REQUEST = mEnvironment_1.CAM_TARGET__GAME_COLLECTOR_REQUEST;

            CAM_POS__SALESMAN_REQUEST = mEnvironment_1.CAM_POS__SALESMAN_REQUEST;
            CAM_TARGET__SALESMAN_REQUEST = mEnvironment_1.CAM_TARGET__SALESMAN_REQUEST;

            CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM = mEnvironment_1.CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM;
            CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM = mEnvironment_1.CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM;

            // Each wall view pairs a camera position from the environment object with two
            // rectangles set here: one group named BOUNDARY_POSITION and one named BOUNDARY_VIEW.
            // Each is given as left, right, top and bottom values.
            CAM_POS__FRONT_WALL = mEnvironment_1.CAM_POS__FRONT_WALL;
            BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT = 3.5f;
            BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT = 7.5f;
            BOUNDARY_POSITION_FOR_FRONT_WALL__TOP = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM = 13.0f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT = 3.5f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT = 7.5f;
            // The front wall's view top of -2.0 is the only negative BOUNDARY_VIEW value in either
            // layout.
            BOUNDARY_VIEW_FOR_FRONT_WALL__TOP = -2.0f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM = 9.0f;

            // The right-wall bounds are identical in both layouts.
            CAM_POS__RIGHT_WALL = mEnvironment_1.CAM_POS__RIGHT_WALL;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT = 7.0f;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT = 14.0f;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP = 3.7f;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM = 7.5f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT = 0.0f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT = 9.0f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP = 3.7f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM = 7.5f;

            // The left wall's position range starts below zero (-2.8), as does the front-left
            // corner's (-1.0).
            CAM_POS__LEFT_WALL = mEnvironment_1.CAM_POS__LEFT_WALL;
            BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT = -2.8f;
            BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT = 5.0f;
            BOUNDARY_POSITION_FOR_LEFT_WALL__TOP = 3.7f;
            BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM = 7.5f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT = 2.0f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT = 11.0f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__TOP = 3.7f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM = 7.5f;

            // The two corner views reuse the same four-sided pattern; in both layouts their view
            // rectangles share a top of 3.0 and a bottom of 7.5.
            CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL = mEnvironment_1.CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 11.5f;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 11.5f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 8.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 7.5f;

            CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL = mEnvironment_1.CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT = -1.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT = 3.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 12.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT = 10.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 7.5f;

            // Three machine caps, 10, 20 and 30, one per power level. MAX_ARCADE_MACHINES_ON_FLOOR
            // is then set to the highest of them, 30, not to the default level.
            MAX_ARCADE_MACHINES_ON_FLOOR__POWER_DEFAULT = 10;
            MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_1 = 20;
            MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2 = 30;
            MAX_ARCADE_MACHINES_ON_FLOOR = MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2;

            // The washroom sits at grid cell height 2, width 2 in this layout; the second layout
            // moves it to width 6.
            WASHROOM_GRID_POSTION__HEIGHT = 2;
            WASHROOM_GRID_POSTION__WIDTH = 2;
            WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE = mEnvironment_1.WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE;

            ////////////////////////////////
            //Positions and Rotations: Animation for Angry Gamer Walking through exit door.
            ////////////////////////////////

            ARCADE_ROOM_ENTRANCE__GRID_WIDTH = 9;
            // The entrance cell here is width 9, height 9, the same as the field's initial value;
            // the second layout moves it to width 2, height 10.
            ARCADE_ROOM_ENTRANCE__GRID_HEIGHT = 9;

            // Six exit-door cells for the angry gamer's walk, given as height/width pairs: (8,10),
            // (8,9), (9,9), (8,8), (9,8), (10,8). Both layouts assign exactly these six cells.
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__HEIGHT = 8;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__WIDTH = 10;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__HEIGHT = 8;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__WIDTH = 9;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__HEIGHT = 9;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__WIDTH = 9;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT = 8;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH = 8;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__HEIGHT = 9;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__WIDTH = 8;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__HEIGHT = 10;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__WIDTH = 8;

        }

        /// <summary>
        /// Forwards without checking mCurrentEnvironemnt, so ClearScene and UnloadContent can
        /// unload this object whichever environment is current.
        /// </summary>
        public void UnloadEnvironment_1()
        {
            mEnvironment_1.UnloadEnvironment_1();
        }

        /// <summary>
        /// Same sequence and field set as LoadEnvironment_1, with the second layout's values and
        /// mEnvironment_2 as the source. Keep the two methods in step: a field assigned in only one
        /// of them would carry the previous layout's value into the other.
        /// </summary>
        public void LoadEnvironment_2(ArcadecraftGame arcadecraft_game, GameTime game_time)
        {
            // A 12 by 13 grid. CalculateCenterOfRoomPosition turns this into 600 and 650 world
            // units. When the current environment reports ENVIRONMENT_2 it subtracts 50 from each,
            // giving 550 and 600 from the room position.
            MAX_NUM_UNITS_WIDTH = 12;
            MAX_NUM_UNITS_HEIGHT = 13;
            DEFAULT_GRID_PLACEMENT_WIDTH = 6;
            DEFAULT_GRID_PLACEMENT_HEIGHT = 6;
            // As in the first layout, the table is a static member of the Environment_2 type and
            // is read before mEnvironment_2 loads.
            mArcadeRoomGridLayout = Environment_2.mArcadeRoomGridLayout;
            // Called after the grid size above is set, so the centre is computed from 12 by 13.
            ArcadecraftGame.SetCenterOfRoomPosition(CalculateCenterOfRoomPosition());
            mEnvironment_2.LoadEnvironment_2(arcadecraft_game, game_time);
            // Power-failure content is reloaded after the second environment's content, mirroring
            // the first layout.
            mArcadeRoom.mPowerFailure.LoadContent();

            USERS_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_2.USERS_AVATAR__BEHIND_COUNTER_POSITION;
            // The user and the change boy face 135 here instead of 190. The book keeper keeps 165
            // and the facing-visitor rotation keeps 100 in both layouts.
            USERS_AVATAR__BEHIND_COUNTER_ROTATION = 135.0f;
            USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN = 100.0f;

            BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION = mEnvironment_2.BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION;
            BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_ROTATION = 165.0f;

            CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_2.CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION;
            CHANGE_BOY_AVATAR_BEHIND_COUNTER_ROTATION = 135.0f;

            SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_2.SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION;
            // The super gamer, game collector and salesman all use 315 in this layout.
            SUPER_GAMER_AVATAR__BEHIND_COUNTER_ROTATION = 315.0f;

            GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_2.GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION;
            GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_ROTATION = 315.0f;

            SALESMAN_AVATAR__BEHIND_COUNTER_POSITION = mEnvironment_2.SALESMAN_AVATAR__BEHIND_COUNTER_POSITION;
            SALESMAN_AVATAR__BEHIND_COUNTER_ROTATION = 315.0f;

            // Camera shots come straight from mEnvironment_2, read after its LoadEnvironment_2
            // call above.
            CAM_POS__MAIN_MENU = mEnvironment_2.CAM_POS__MAIN_MENU;
            CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START = mEnvironment_2.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START;
            CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END = mEnvironment_2.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END;

            CAM_POS__BOOKKEEPER_TUTORIAL = mEnvironment_2.CAM_POS__BOOKKEEPER_TUTORIAL;
            CAM_TARGET__BOOKKEEPER_TUTORIAL = mEnvironment_2.CAM_TARGET__BOOKKEEPER_TUTORIAL;

            CAM_POS__NAME_ENTRY = mEnvironment_2.CAM_POS__NAME_ENTRY;
            CAM_TARGET__NAME_ENTRY = mEnvironment_2.CAM_TARGET__NAME_ENTRY;

            CAM_POS__SUPER_GAMER_REQUEST = mEnvironment_2.CAM_POS__SUPER_GAMER_REQUEST;
            CAM_TARGET__SUPER_GAMER_REQUEST = mEnvironment_2.CAM_TARGET__SUPER_GAMER_REQUEST;

            CAM_POS__GAME_COLLECTOR_REQUEST = mEnvironment_2.CAM_POS__GAME_COLLECTOR_REQUEST;
            CAM_TARGET__GAME_COLLECTOR_REQUEST = mEnvironment_2.CAM_TARGET__GAME_COLLECTOR_REQUEST;

            CAM_POS__SALESMAN_REQUEST = mEnvironment_2.CAM_POS__SALESMAN_REQUEST;
            CAM_TARGET__SALESMAN_REQUEST = mEnvironment_2.CAM_TARGET__SALESMAN_REQUEST;

            CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM = mEnvironment_2.CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM;
            CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM = mEnvironment_2.CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM;

            CAM_POS__FRONT_WALL = mEnvironment_2.CAM_POS__FRONT_WALL;
            BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT = 3.5f;
            BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT = 7.5f;
            BOUNDARY_POSITION_FOR_FRONT_WALL__TOP = 8.0f;
            // The front wall's position bottom is 14.0 here versus 13.0 in the first layout. Every
            // other wall and corner bound below matches the first layout value for value.
            BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM = 14.0f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT = 3.5f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT = 7.5f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__TOP = -2.0f;
            BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM = 9.0f;

            CAM_POS__RIGHT_WALL = mEnvironment_2.CAM_POS__RIGHT_WALL;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT = 7.0f;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT = 14.0f;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP = 3.7f;
            BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM = 7.5f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT = 0.0f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT = 9.0f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP = 3.7f;
            BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM = 7.5f;

            CAM_POS__LEFT_WALL = mEnvironment_2.CAM_POS__LEFT_WALL;
            BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT = -2.8f;
            BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT = 5.0f;
            BOUNDARY_POSITION_FOR_LEFT_WALL__TOP = 3.7f;
            BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM = 7.5f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT = 2.0f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT = 11.0f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__TOP = 3.7f;
            BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM = 7.5f;

            CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL = mEnvironment_2.CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 11.5f;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 11.5f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 8.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 7.5f;

            CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL = mEnvironment_2.CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT = -1.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT = 3.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP = 8.0f;
            BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 12.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT = 10.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP = 3.0f;
            BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 7.5f;
            
            // Caps of 20, 30 and 40 per power level, each 10 above the first layout.
            // MAX_ARCADE_MACHINES_ON_FLOOR again takes the highest, 40.
            MAX_ARCADE_MACHINES_ON_FLOOR__POWER_DEFAULT = 20;
            MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_1 = 30;
            MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2 = 40;
            MAX_ARCADE_MACHINES_ON_FLOOR = MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2;

            WASHROOM_GRID_POSTION__HEIGHT = 2;
            // The washroom cell is height 2, width 6 here.
            WASHROOM_GRID_POSTION__WIDTH = 6;
            WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE = mEnvironment_2.WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE;

            ////////////////////////////////
            //Positions and Rotations: Animation for Angry Gamer Walking through exit door.
            ////////////////////////////////

            ARCADE_ROOM_ENTRANCE__GRID_WIDTH = 2;
            // The entrance moves to width 2, height 10, overriding the 9 by 9 value the field
            // starts with and the first layout sets.
            ARCADE_ROOM_ENTRANCE__GRID_HEIGHT = 10;

            // The six exit-door cells are the same as in the first layout, even though the
            // entrance cell differs.
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__HEIGHT = 8;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__WIDTH = 10;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__HEIGHT = 8;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__WIDTH = 9;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__HEIGHT = 9;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__WIDTH = 9;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT = 8;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH = 8;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__HEIGHT = 9;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__WIDTH = 8;

            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__HEIGHT = 10;
            ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__WIDTH = 8;

        }
        /// <summary>
        /// Like UnloadEnvironment_1, this forwards unconditionally, so both objects can be unloaded
        /// during teardown.
        /// </summary>
        public void UnloadEnvironment_2()
        {
            mEnvironment_2.UnloadEnvironment_2();
        }

        /// <summary>
        /// Moves the running game onto the current layout. It first clears state that may not fit
        /// there, then writes and reloads the save so everything rebuilds against the layout, and
        /// finally saves once more. The save/load pair depends on ArcadecraftGame's current layout
        /// already being set when this is called.
        /// </summary>
        public void LaunchTheNewEnvironment(GameTime game_time)
        {
            //The save game data might have cars and all customized items with positions outside the border, so reset them first.
            ArcadecraftGame.DisableAndResetAllCustomizedItems_ExceptSeasonal();
            // The avatars are disabled before the first SaveGame, so the save that is reloaded
            // just below has them off.
            ArcadecraftGame.DisableSuperGamerAvatar();
            ArcadecraftGame.DisableAngryGamerAvatar();
            // The grand opening timer and the move-in-progress state are set before the save as
            // well, so they are part of what LoadGame reads back.
            ArcadecraftGame.SetGrandOpeningTimer();
            ArcadecraftGame.SetAllMachinesTo_MoveInProgress();

            // The sim engine state is read before the save/load pair and reapplied after it.
            // Whatever LoadGame leaves the engine at, it ends enabled or disabled exactly as it
            // was before the launch.
            bool sim_engine_enabled = ArcadecraftGame.IsSimEngineEnabled();
            ArcadecraftGame.SaveGame(game_time);
            ArcadecraftGame.LoadGame(game_time);
            if (sim_engine_enabled == true)
            {
                ArcadecraftGame.EnableSimEngine();
            }
            else
            {
                ArcadecraftGame.DisableSimEngine();
            }

            // Set after LoadGame, so the reloaded data cannot replace the default power box.
            ArcadecraftGame.SetDefaultPowerBox();

            //If starting at the new arcade, launch the new arcade book keeper dialog.
            if (ArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment() == EnvironmentManager.eEnvironments.ENVIRONMENT_2)
            {
                // The welcome dialog is queued only for the ENVIRONMENT_2 case, and before the
                // final save so it is recorded.
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_WELCOME_TO_YOUR_NEW_ARCADE, game_time);
            }

            // The second save stores what changed after the reload: the restored sim state, the
            // default power box and any queued dialog.
            ArcadecraftGame.SaveGame(game_time);
        }

        /// <summary>
        /// Loads scene-level content in a fixed order: environment settings, the building scene,
        /// the lights scene, then three gameplay lighting systems. content_repository_path is
        /// joined by plain string concatenation, so it must already end with a separator. The same
        /// path is passed on to each LightingSystem's LoadContent.
        /// </summary>
        public void Load_EnvironmentSceneLights(ContentRepository content_repository, string content_repository_path) // 3D STUFF.
        {
            ////////////////////////////////////////////////////////
            // Load .XNA: ENVIRONMENT.XNA
            ////////////////////////////////////////////////////////
            ArcadecraftGame.DisplayWhatsBeingLoaded("Load Environment/Environment.");
            // The loaded SceneEnvironment is kept on the game object; ClearScene later drops this
            // reference.
            ArcadecraftGame.mEnvironment = content_repository.Load<SceneEnvironment>(content_repository_path + "Environment/Environment");
            // The fixed and variable visible distances both start equal to the loaded
            // environment's VisibleDistance.
            ArcadecraftGame.mVisibleDistance_Fixed = ArcadecraftGame.mEnvironment.VisibleDistance;
            ArcadecraftGame.mVisibleDistance_Variable = ArcadecraftGame.mEnvironment.VisibleDistance;

            ////////////////////////////////////////////////////////
            // Load .XNA: BUILDING.XNA
            ////////////////////////////////////////////////////////
            ArcadecraftGame.DisplayWhatsBeingLoaded("Load \"Scenes/Scene\" file");
            Scene building_scene = content_repository.Load<Scene>(content_repository_path + "Scenes/Scene");
            // The building scene is submitted to the light manager and to the object manager, so
            // both its lights and its objects are registered.
            ArcadecraftGame.mSceneInterface.LightManager.Submit(building_scene);
            ArcadecraftGame.mSceneInterface.ObjectManager.Submit(building_scene);

            ////////////////////////////////////////////////////////
            // Load .XNA: LIGHTS.XNA
            ////////////////////////////////////////////////////////
            ArcadecraftGame.DisplayWhatsBeingLoaded("Load \"Lights/Lights\" file");
            Scene lights_scene = content_repository.Load<Scene>(content_repository_path + "Lights\\Lights");
            // The lights scene is also submitted to both managers, here with the object manager
            // first.
            ArcadecraftGame.mSceneInterface.ObjectManager.Submit(lights_scene);
            ArcadecraftGame.mSceneInterface.LightManager.Submit(lights_scene);

            ArcadecraftGame.DisplayWhatsBeingLoaded("Create/Load Light: SuanGameplay");
            // Each of the three lighting systems is created, then initialized with the game, a
            // light name and a light type, then loaded from the same path. Initialize comes before
            // LoadContent in each case.
            ArcadecraftGame.mLightingSystem_Directional = new LightingSystem();
            ArcadecraftGame.mLightingSystem_Directional.Initialize(ArcadecraftGame, "SunGameplay", LightingSystem.eGameplayLightType.GAMEPLAY_LIGHT_TYPE__DIRECTIONAL);
            ArcadecraftGame.mLightingSystem_Directional.LoadContent(content_repository_path);

            ArcadecraftGame.DisplayWhatsBeingLoaded("Create/Load Light: AmbientGameplay");
            ArcadecraftGame.mLightingSystem_Ambient = new LightingSystem();
            ArcadecraftGame.mLightingSystem_Ambient.Initialize(ArcadecraftGame, "AmbientGameplay", LightingSystem.eGameplayLightType.GAMEPLAY_LIGHT_TYPE__AMBIENT);
            ArcadecraftGame.mLightingSystem_Ambient.LoadContent(content_repository_path);

            ArcadecraftGame.DisplayWhatsBeingLoaded("Create/Load Light: EnvironmentFill");
            ArcadecraftGame.mLightingSystem_Point = new LightingSystem();
            ArcadecraftGame.mLightingSystem_Point.Initialize(ArcadecraftGame, "EnvironmentFill", LightingSystem.eGameplayLightType.GAMEPLAY_LIGHT_TYPE__POINT);
            ArcadecraftGame.mLightingSystem_Point.LoadContent(content_repository_path);
        }

        /// <summary>
        /// Returns a point at floor height (Y = 0) in the middle of the current grid. It halves the
        /// unit counts, scales them by 100 world units per unit and offsets them by the arcade room
        /// position. For an 11 by 11 grid with the room at (1000, 0, 2000): 5.5 * 100 = 550, giving
        /// (1550, 0, 2550). With both counts still 0, before any load, the result is just the room
        /// position's X and Z.
        /// </summary>
        public Vector3 CalculateCenterOfRoomPosition()
        {
            // The cast to float keeps the half unit: 11 / 2 gives 5.5 here, whereas integer
            // division would give 5.
            float x_in_meters = (float)MAX_NUM_UNITS_WIDTH / 2.0f;
            float z_in_meters = (float)MAX_NUM_UNITS_HEIGHT / 2.0f;

            float x = x_in_meters * 100.0f;
            float z = z_in_meters * 100.0f;

            Vector3 arcade_position = ArcadecraftGame.GetArcadeRoomPosition();
            x += arcade_position.X; //Need to take account for the arcade room position.
            z += arcade_position.Z; //Need to take account for the arcade room position.

            // In this branch the centre moves 50 back in X and Z. For a 12 by 13 grid with the
            // room at the origin, (600, 0, 650) becomes (550, 0, 600).
            if (GetCurrentEnvironment() == EnvironmentManager.eEnvironments.ENVIRONMENT_2)
            {
                x -= 50.0f; //HACK
                z -= 50.0f; //HACK
            }

            Vector3 center_position = new Vector3(x, 0, z);
            return center_position;
        }

        /// <summary>
        /// Forwards to the game object; ClearScene calls this only after the scene managers and
        /// content have been emptied.
        /// </summary>
        public void ResetBeforeEnviornmentChange()
        {
            ArcadecraftGame.ResetBeforeEnviornmentChange();
        }

        public void ReloadAfterEnviornmentChange()
        {
            ArcadecraftGame.ReloadAfterEnviornmentChange();
        }

        /// <summary>
        /// Unlike most forwarders, this one has no outer INVALID check. Its final else covers
        /// ENVIRONMENT_INVALID as well as any other value.
        /// </summary>
        public void SetDefaultObjectVisibilityOptions_ForEnvironment()
        {
            if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
            {
                mEnvironment_1.SetDefaultObjectVisibilityOptions();
            }
            else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
            {
                mEnvironment_2.SetDefaultObjectVisibilityOptions();
            }
            else
            {
                //Environment hasn't been loaded, so do nothing.
            }

        }

        /// <summary>
        /// Empties the scene in a fixed order: arcade machines and customized content first, then
        /// the environment reference and the scene content repository. Next come the light and
        /// object managers, the scene interface and the scene content manager, and last both
        /// environment objects. Nothing happens when mContentRepository is null.
        /// mCurrentEnvironemnt is left unchanged, unlike in UnloadContent, so the forwarders still
        /// target the same environment object afterwards.
        /// </summary>
        public void ClearScene()
        {
            if (ArcadecraftGame.mContentRepository != null)
            {
                ////////////////////////////////////////////////////////
                // Stuff
                ////////////////////////////////////////////////////////

                ArcadecraftGame.RemoveAllArcadeMachines();

                ArcadecraftGame.DisableAllCustomizedItems();

                ArcadecraftGame.UnloadAllCustomizedContentManagers();

                ////////////////////////////////////////////////////////
                // Clear
                ////////////////////////////////////////////////////////

                if (ArcadecraftGame.mEnvironment != null)
                {
                    // Only the reference is dropped here; nothing is disposed through it.
                    ArcadecraftGame.mEnvironment = null;
                }

                if (ArcadecraftGame.mContentRepository_Scene != null)
                {
                    // Cleared, disposed, then set to null, so a repeated ClearScene sees null and
                    // skips this block.
                    ArcadecraftGame.mContentRepository_Scene.Clear();
                    ArcadecraftGame.mContentRepository_Scene.Dispose();
                    ArcadecraftGame.mContentRepository_Scene = null;
                }

                // Each manager is unloaded before it is cleared, and both come before the scene
                // interface itself is cleared.
                ArcadecraftGame.mSceneInterface.LightManager.Unload();
                ArcadecraftGame.mSceneInterface.LightManager.Clear();

                ArcadecraftGame.mSceneInterface.ObjectManager.Unload();
                ArcadecraftGame.mSceneInterface.ObjectManager.Clear();

                ArcadecraftGame.mSceneInterface.Clear();

                if (ArcadecraftGame.mContentManager_Scene != null)
                {
                    // The same unload, dispose, null sequence as the repository above, guarded the
                    // same way against a second call.
                    ArcadecraftGame.mContentManager_Scene.Unload();
                    ArcadecraftGame.mContentManager_Scene.Dispose();
                    ArcadecraftGame.mContentManager_Scene = null;
                }

                // The game-side reset runs once the scene is empty. Both environment objects are
                // then unloaded, whichever one is current.
                ResetBeforeEnviornmentChange();
                UnloadEnvironment_1();
                UnloadEnvironment_2();
            }
        }

        /// <summary>
        /// Unloads both environment objects and returns mCurrentEnvironemnt to ENVIRONMENT_INVALID.
        /// That turns every guarded forwarder into a no-op until SetCurrentEnvironment runs again.
        /// </summary>
        public void UnloadContent()
        {
            UnloadEnvironment_1();
            UnloadEnvironment_2();

            mCurrentEnvironemnt = eEnvironments.ENVIRONMENT_INVALID;
        }

        /// <summary>
        /// Unloads only the current environment object and keeps mCurrentEnvironemnt, so later
        /// forwarder calls still reach that unloaded object. UnloadContent resets the selector
        /// instead.
        /// </summary>
        public void UnloadCurrentEnvironment()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    UnloadEnvironment_1();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    UnloadEnvironment_2();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Shares the dispatch shape used throughout: an outer INVALID check, then one branch per
        /// environment. The inner else is reachable only through a value outside the three enum
        /// members, such as an integer cast to eEnvironments.
        /// </summary>
        public void DEBUG_ToggleAllWallsInArcade()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.DEBUG_ToggleAllWallsInArcade();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.DEBUG_ToggleAllWallsInArcade();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Leaves environment objects untouched while either debug hide option is on, so free-cam
        /// handling does not change visibility set by those debug modes. Otherwise it forwards to
        /// the current environment.
        /// </summary>
        public void FreeCamEnabled()
        {
            if (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() == false && ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars() == false) //Don't touch if we are in debug mode.
            {
                if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
                {
                    if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                    {
                        mEnvironment_1.FreeCamEnabled();
                    }
                    else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                    {
                        mEnvironment_2.FreeCamEnabled();
                    }
                    else
                    {
                        //Environment hasn't been loaded, so do nothing.
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two debug checks as FreeCamEnabled; keep the guards matched so enabling
        /// and disabling free cam are skipped in the same situations.
        /// </summary>
        public void FreeCamDisabled()
        {
            if (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() == false && ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars() == false) //Don't touch if we are in debug mode.
            {
                if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
                {
                    if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                    {
                        mEnvironment_1.FreeCamDisabled();
                    }
                    else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                    {
                        mEnvironment_2.FreeCamDisabled();
                    }
                    else
                    {
                        //Environment hasn't been loaded, so do nothing.
                    }
                }
            }
        }
        
        /// <summary>
        /// Private, yet guarded like the public forwarders: a no-op while no environment is
        /// selected.
        /// </summary>
        private void StorageRoom_PrepForEmmisiveMap()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.StorageRoom_PrepForEmmisiveMap();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.StorageRoom_PrepForEmmisiveMap();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Forwards to the current environment's storage room; does nothing while
        /// mCurrentEnvironemnt is ENVIRONMENT_INVALID.
        /// </summary>
        public void StorageRoom_EnableEmmisiveMap()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.StorageRoom_EnableEmmisiveMap();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.StorageRoom_EnableEmmisiveMap();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Counterpart of StorageRoom_EnableEmmisiveMap, with the same guard, so both calls act on
        /// the same environment object.
        /// </summary>
        public void StorageRoom_DisableEmmisiveMap()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.StorageRoom_DisableEmmisiveMap();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.StorageRoom_DisableEmmisiveMap();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Wall visibility itself is held by the environment objects; this only chooses which one
        /// receives the call, and skips it when none is selected.
        /// </summary>
        public void HideWallsOnGameStartOrResume()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideWallsOnGameStartOrResume();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideWallsOnGameStartOrResume();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Forwards to the selected environment; with no environment selected, the walls keep
        /// whatever state they had.
        /// </summary>
        public void ShowAllWalls()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowAllWalls();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowAllWalls();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Ceiling visibility is handled by the current environment object; no-op while
        /// ENVIRONMENT_INVALID.
        /// </summary>
        public void ShowTheCeiling()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowTheCeiling();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowTheCeiling();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Paired with ShowTheCeiling through the same selector, so a show and a hide issued
        /// without a layout change act on the same object.
        /// </summary>
        public void HideTheCeiling()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheCeiling();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheCeiling();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Front-wall forwarder; guarded by the INVALID check like the rest.
        /// </summary>
        public void ShowTheFrontWall()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowTheFrontWall();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowTheFrontWall();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Same guard and dispatch as ShowTheFrontWall.
        /// </summary>
        public void HideTheFrontWall()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheFrontWall();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheFrontWall();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Left-wall forwarder; does nothing before SetCurrentEnvironment or after UnloadContent.
        /// </summary>
        public void HideTheLeftWall()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheLeftWall();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheLeftWall();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Right-wall forwarder with the shared INVALID guard.
        /// </summary>
        public void ShowTheRightWall()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowTheRightWall();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowTheRightWall();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Counterpart to ShowTheRightWall, reaching the same environment object.
        /// </summary>
        public void HideTheRightWall()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheRightWall();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheRightWall();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Building-exterior forwarder; the exterior objects live in the environment object
        /// selected by mCurrentEnvironemnt.
        /// </summary>
        public void HideTheBuildingExterior()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheBuildingExterior();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheBuildingExterior();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Forwards to the selected environment; no-op while none is selected.
        /// </summary>
        public void HideTheOutside()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheOutside();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheOutside();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Vent-duct forwarder with the shared guard.
        /// </summary>
        public void HideTheVentDuct()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheVentDuct();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheVentDuct();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Scaffold forwarder with the shared guard.
        /// </summary>
        public void HideTheScaffold()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheScaffold();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheScaffold();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Front-glass forwarder with the shared guard.
        /// </summary>
        public void HideTheFrontGlass()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheFrontGlass();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheFrontGlass();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Power boxes belong to each environment object, so this disables them only in the
        /// selected one; the other environment object is not touched.
        /// </summary>
        public void DisableCustomizedItem_POWER_BOXES()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.DisableCustomizedItem_POWER_BOXES();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.DisableCustomizedItem_POWER_BOXES();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Shows the first power box in the selected environment only.
        /// </summary>
        public void ShowThePowerBox_01()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowThePowerBox_01();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowThePowerBox_01();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Hides the first power box in the selected environment; no-op while none is selected.
        /// </summary>
        public void HideThePowerBox_01()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideThePowerBox_01();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideThePowerBox_01();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Shows the second power box in the selected environment only.
        /// </summary>
        public void ShowThePowerBox_02()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowThePowerBox_02();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowThePowerBox_02();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Kick-out forwarder with the shared INVALID guard.
        /// </summary>
        public void ShowTheKickOut()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowTheKickOut();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowTheKickOut();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Counterpart to ShowTheKickOut through the same selector.
        /// </summary>
        public void HideTheKickOut()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.HideTheKickOut();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.HideTheKickOut();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Returns the selected environment's answer. With no environment selected it returns
        /// false, which callers cannot tell apart from neon being off.
        /// </summary>
        public bool IsNeonEnabled()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.IsNeonEnabled();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.IsNeonEnabled();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return false;
        }

        /// <summary>
        /// Forwards the enable call to the selected environment; no-op while ENVIRONMENT_INVALID.
        /// </summary>
        public bool EnableCustomizedItem_NEON()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.EnableCustomizedItem_NEON();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.EnableCustomizedItem_NEON();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return false;
        }

        /// <summary>
        /// Forwards the disable call to the selected environment under the same guard as the enable
        /// call.
        /// </summary>
        public bool DisableCustomizedItem_NEON()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.DisableCustomizedItem_NEON();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.DisableCustomizedItem_NEON();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null while no environment is selected, so callers must null-check before using
        /// the object.
        /// </summary>
        public SceneObject GetTheNeonObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetTheNeonObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetTheNeonObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Pumpkin forwarder with the shared INVALID guard.
        /// </summary>
        public void ShowThePumpkin()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    mEnvironment_1.ShowThePumpkin();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    mEnvironment_2.ShowThePumpkin();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
        }

        /// <summary>
        /// Unlike ShowThePumpkin, this has no INVALID guard: with no environment selected it falls
        /// through to mEnvironment_1. It therefore relies on Initialize having created that object,
        /// or it throws.
        /// </summary>
        public void HideThePumpkin()
        {
            if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
            {
                mEnvironment_1.HideThePumpkin();
            }
            else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
            {
                mEnvironment_2.HideThePumpkin();
            }
            else
            {
                mEnvironment_1.HideThePumpkin();
            }
        }
        /// <summary>
        /// Returns null with no environment selected.
        /// </summary>
        public SceneObject GetThePumpkinObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetThePumpkinObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetThePumpkinObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the selected environment's stock-room walls object, or null with no environment
        /// selected.
        /// </summary>
        public SceneObject GetTheWallsObject_StockRoom()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetTheWallsObject_StockRoom();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetTheWallsObject_StockRoom();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null with no environment selected, like the other object getters.
        /// </summary>
        public SceneObject GetTheWallsObject_AtlasInterior()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetTheWallsObject_AtlasInterior();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetTheWallsObject_AtlasInterior();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Same null-when-unselected rule as the other getters.
        /// </summary>
        public SceneObject GetThePowerPropAtlasObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetThePowerPropAtlasObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetThePowerPropAtlasObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the selected environment's sign object; null while mCurrentEnvironemnt is
        /// ENVIRONMENT_INVALID.
        /// </summary>
        public SceneObject GetTheArcadeSignObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetTheArcadeSignObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetTheArcadeSignObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Null-check the result: it is null until an environment is selected.
        /// </summary>
        public SceneObject GetTheGraphicsObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetTheGraphicsObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetTheGraphicsObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Null-check the result: it is null with no environment selected.
        /// </summary>
        public SceneObject GetThePillarObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetThePillarObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetThePillarObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Null-check the result: it is null with no environment selected.
        /// </summary>
        public SceneObject GetTheFloorObject()
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetTheFloorObject();
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetTheFloorObject();
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new SceneObject from the mesh and stores it in the caller's variable through
        /// ref. It then places the object with the game's shared world matrix and submits it to the
        /// object manager. Whatever the variable referenced before is not removed from the manager
        /// here.
        /// </summary>
        public void SubmitSceneObject(ref SceneObject scene_object, ModelMesh mesh_object)
        {
            scene_object = new SceneObject(mesh_object);
            scene_object.World = ArcadecraftGame.msWorldMatrix;
            ArcadecraftGame.mSceneInterface.ObjectManager.Submit(scene_object);
        }

        /// <summary>
        /// char_index is passed through unchecked, so the environment object decides which indices
        /// are valid. With no environment selected this returns Vector3.Zero, which looks like an
        /// ordinary origin position.
        /// </summary>
        public Vector3 GetArcadeNameCharacterPosition_Outside(int char_index)
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetArcadeNameCharacterPosition_Outside(char_index);
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetArcadeNameCharacterPosition_Outside(char_index);
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// The same pass-through of char_index as the position getter; returns Vector3.Zero,
        /// meaning no rotation, when no environment is selected.
        /// </summary>
        public Vector3 GetArcadeNameCharacterRotation_Outside(int char_index)
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetArcadeNameCharacterRotation_Outside(char_index);
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetArcadeNameCharacterRotation_Outside(char_index);
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// Inside-sign counterpart of the outside position getter, with the same Vector3.Zero
        /// fallback.
        /// </summary>
        public Vector3 GetArcadeNameCharacterPosition_Inside(int char_index)
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetArcadeNameCharacterPosition_Inside(char_index);
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetArcadeNameCharacterPosition_Inside(char_index);
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// Inside-sign rotation; falls back to Vector3.Zero like the other three name-character
        /// getters.
        /// </summary>
        public Vector3 GetArcadeNameCharacterRotation_Inside(int char_index)
        {
            if (mCurrentEnvironemnt != eEnvironments.ENVIRONMENT_INVALID)
            {
                if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_1)
                {
                    return mEnvironment_1.GetArcadeNameCharacterRotation_Inside(char_index);
                }
                else if (mCurrentEnvironemnt == eEnvironments.ENVIRONMENT_2)
                {
                    return mEnvironment_2.GetArcadeNameCharacterRotation_Inside(char_index);
                }
                else
                {
                    //Environment hasn't been loaded, so do nothing.
                }
            }
            return Vector3.Zero;
        }

        public void NewMonthStarting(GameTime game_time)
        {
            if (ArcadecraftGame.mEnvironmentManager.IsNewLocationOptionLocked() == false)
            {
            }
        }

        public void NewMonthEnding(GameTime game_time)
        {
        }

        /// <summary>
        /// A new game relocks the location option before taking the shared start/resume path.
        /// Game_Resume skips this, keeping the value last read by Serialize.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            mNewLocationOptionLocked = true;
            Game_StartNewOrResume(game_time);
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        }

        /// <summary>
        /// One method handles both directions: a non-null writer selects writing, otherwise the
        /// reader is used. The record is the fixed tag string followed by one boolean. The read
        /// side must consume exactly those two values in that order, because whatever the stream
        /// holds next starts right after them.
        /// </summary>
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number) //This MUST have the same number of writer.Write lines as reader.Read lines!
        {
            bool success = false;

            string object_name = "ENVIRONMENT MANAGER"; //Don't change this name or it won't be backwards compatible with older versions!

            try
            {
                //////////////////////////////////////////////////////////////////////////////////////////////////
                //WRITER
                //////////////////////////////////////////////////////////////////////////////////////////////////
                if (writer != null) //Write the save game info.
                {
                    writer.Write(object_name); //Don't change this name or it won't be backwards compatible with older versions!

                    //NON-PRESET ITEMS
                    writer.Write(mNewLocationOptionLocked);

                    // success is set only after both writes return; an exception from either goes
                    // to the catch and yields false.
                    success = true;
                }
                //////////////////////////////////////////////////////////////////////////////////////////////////
                //READER
                //////////////////////////////////////////////////////////////////////////////////////////////////
                else //Read the save game info.
                {
                    // On a tag mismatch the method returns false without reading the boolean,
                    // leaving the stream positioned just after the tag.
                    string readObjectName = reader.ReadString();
                    if (readObjectName == object_name) //Don't change this name or it won't be backwards compatible with older versions!
                    {
                        //NON-PRESET ITEMS
                        mNewLocationOptionLocked = reader.ReadBoolean();

                        success = true;
                    }
                }
            }
            catch
            {
                // Every exception ends here, including the one from a null reader when the writer
                // is also null. If reading failed before the assignment, mNewLocationOptionLocked
                // keeps its previous value.
                success = false; //Something went horribly wrong! The file was corrupted.
            }

            return success;
        }

        public struct tGridFloorObjectInfo
        {
            public int mUniqueID;
            public int mWidth;
            public int mHeight;
        }
        public List<tGridFloorObjectInfo> mGridFloorObjects = new List<tGridFloorObjectInfo>();



        //Non-saved data
        private ArcadecraftGame arcadecraft_game;
        /// <summary>
        /// Set by Initialize. Methods that use it, such as the loads, LaunchTheNewEnvironment,
        /// ClearScene and CalculateCenterOfRoomPosition, throw before then.
        /// </summary>
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        /// <summary>
        /// Used here only to reach mPowerFailure during the environment loads.
        /// </summary>
        private ArcadeRoom mArcadeRoom = null;

        /// <summary>
        /// Grid size in units, 0 until a load sets 11 by 11 or 12 by 13.
        /// CalculateCenterOfRoomPosition reads both values.
        /// </summary>
        public int MAX_NUM_UNITS_WIDTH = 0;
        public int MAX_NUM_UNITS_HEIGHT = 0;
        /// <summary>
        /// Holds the same array object as the static table on the loaded environment type, since
        /// arrays are reference types; changes through either reference are visible through both.
        /// </summary>
        public GridSelector.eGridType[,] mArcadeRoomGridLayout = null;

        /// <summary>
        /// The default placement cell: width 5, height 6 in the first layout and width 6, height 6
        /// in the second.
        /// </summary>
        public int DEFAULT_GRID_PLACEMENT_WIDTH = 0;
        public int DEFAULT_GRID_PLACEMENT_HEIGHT = 0;

        /// <summary>
        /// Avatar placements stay at zero until a load copies positions from an environment object
        /// and sets the rotations.
        /// </summary>
        public Vector3 USERS_AVATAR__BEHIND_COUNTER_POSITION = Vector3.Zero;
        public float USERS_AVATAR__BEHIND_COUNTER_ROTATION = 0;
        public float USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN = 0;

        public Vector3 BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION = Vector3.Zero;
        public float BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_ROTATION = 0;

        public Vector3 CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION = Vector3.Zero;
        public float CHANGE_BOY_AVATAR_BEHIND_COUNTER_ROTATION = 0;

        public Vector3 SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION = Vector3.Zero;
        public float SUPER_GAMER_AVATAR__BEHIND_COUNTER_ROTATION = 0;

        public Vector3 GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION = Vector3.Zero;
        public float GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_ROTATION = 0;

        public Vector3 SALESMAN_AVATAR__BEHIND_COUNTER_POSITION = Vector3.Zero;
        public float SALESMAN_AVATAR__BEHIND_COUNTER_ROTATION = 0;

        /// <summary>
        /// Camera positions and targets for scripted shots; they stay at Vector3.Zero until a load
        /// copies them from the environment object.
        /// </summary>
        public Vector3 CAM_POS__MAIN_MENU = Vector3.Zero;
        public Vector3 CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START = Vector3.Zero;
        public Vector3 CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END = Vector3.Zero;

        public Vector3 CAM_POS__BOOKKEEPER_TUTORIAL = Vector3.Zero;
        public Vector3 CAM_TARGET__BOOKKEEPER_TUTORIAL = Vector3.Zero;

        public Vector3 CAM_POS__NAME_ENTRY = Vector3.Zero;
        public Vector3 CAM_TARGET__NAME_ENTRY = Vector3.Zero;

        public Vector3 CAM_POS__SUPER_GAMER_REQUEST = Vector3.Zero;
        public Vector3 CAM_TARGET__SUPER_GAMER_REQUEST = Vector3.Zero;

        public Vector3 CAM_POS__GAME_COLLECTOR_REQUEST = Vector3.Zero;
        public Vector3 CAM_TARGET__GAME_COLLECTOR_REQUEST = Vector3.Zero;

        public Vector3 CAM_POS__SALESMAN_REQUEST = Vector3.Zero;
        public Vector3 CAM_TARGET__SALESMAN_REQUEST = Vector3.Zero;

        public Vector3 CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM = Vector3.Zero;
        public Vector3 CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM = Vector3.Zero;

        /// <summary>
        /// Each wall view is a camera position plus eight bounds, four in the BOUNDARY_POSITION
        /// group and four in the BOUNDARY_VIEW group; both loads assign all of them.
        /// </summary>
        public Vector3 CAM_POS__FRONT_WALL = Vector3.Zero;
        public float BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_WALL__TOP = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_WALL__TOP = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM = 0;

        public Vector3 CAM_POS__RIGHT_WALL = Vector3.Zero;
        public float BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT = 0;
        public float BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT = 0;
        public float BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP = 0;
        public float BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM = 0;
        public float BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT = 0;
        public float BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT = 0;
        public float BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP = 0;
        public float BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM = 0;

        public Vector3 CAM_POS__LEFT_WALL = Vector3.Zero;
        public float BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT = 0;
        public float BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT = 0;
        public float BOUNDARY_POSITION_FOR_LEFT_WALL__TOP = 0;
        public float BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM = 0;
        public float BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT = 0;
        public float BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT = 0;
        public float BOUNDARY_VIEW_FOR_LEFT_WALL__TOP = 0;
        public float BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM = 0;

        public Vector3 CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL = Vector3.Zero;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 0;

        public Vector3 CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL = Vector3.Zero;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP = 0;
        public float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP = 0;
        public float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 0;

        /// <summary>
        /// Three per-power-level caps plus the overall cap, which both loads set to the highest
        /// level's value.
        /// </summary>
        public int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_DEFAULT = 0;
        public int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_1 = 0;
        public int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2 = 0;
        public int MAX_ARCADE_MACHINES_ON_FLOOR = 0;

        /// <summary>
        /// The washroom cell and the position used for its word bubble, set per layout.
        /// </summary>
        public int WASHROOM_GRID_POSTION__HEIGHT = 0;
        public int WASHROOM_GRID_POSTION__WIDTH = 0;
        public Vector3 WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE = Vector3.Zero;

        /// <summary>
        /// These start at 9 and 9, the first layout's values, while the surrounding fields start at
        /// 0.
        /// </summary>
        public int ARCADE_ROOM_ENTRANCE__GRID_WIDTH = 9;
        public int ARCADE_ROOM_ENTRANCE__GRID_HEIGHT = 9;

        /// <summary>
        /// Six exit-door cells as height/width pairs, all 0 until a load assigns them.
        /// </summary>
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__HEIGHT = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__WIDTH = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__HEIGHT = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__WIDTH = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__HEIGHT = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__WIDTH = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__HEIGHT = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__WIDTH = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__HEIGHT = 0;
        public int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__WIDTH = 0;

        
        //Saved data

        //NON-PRESET ITEMS
        private bool mNewLocationOptionLocked = true;
        /// <summary>
        /// INVALID is 0, so default(eEnvironments) and a freshly zeroed field both mean no
        /// environment is selected.
        /// </summary>
        public enum eEnvironments
        {
            ENVIRONMENT_INVALID = 0,
            ENVIRONMENT_1 = 1,
            ENVIRONMENT_2 = 2,
        }
        /// <summary>
        /// Chooses which environment object the forwarders call. Serialize does not save it, so
        /// after a load it must be set again through SetCurrentEnvironment.
        /// </summary>
        private eEnvironments mCurrentEnvironemnt = eEnvironments.ENVIRONMENT_INVALID;

        //Environments
        private Environment_1 mEnvironment_1 = null;
        /// <summary>
        /// Both environment objects are null until Initialize creates them. The unguarded calls,
        /// the Unload methods and HideThePumpkin, throw before that.
        /// </summary>
        private Environment_2 mEnvironment_2 = null;
    }
}
