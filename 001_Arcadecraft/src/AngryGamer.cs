/*
 * Runs the angry-gamer feature of the arcade room. A countdown periodically asks the game to make
 * the next avatar an angry gamer. Once the player picks one up, the class lifts and spins it at
 * the grid selector on each update until it is dropped. Dropping it on one of six exit-door grid
 * cells boots it out; dropping it anywhere else disables it and tries to respawn it as an angry
 * gamer on another machine. Initialize must run first, because the update and drop paths use the
 * game and room references it stores, and mAngryGamerWereCarrying_Index (-1 for none) gates both
 * spawning and dropping.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    public class AngryGamer
    {
        // angry gamer carry movement constants
        private const float ANGRY_GAMER_ROTATION_SPEED = 20.0f;
        /// <summary>
        /// These are per-update steps, not per-second rates, because elapsed time is never applied
        /// to them. The lift step of 25 exceeds the resting height of 1, so the carried gamer
        /// reaches full height on the first update after pickup.
        /// </summary>
        private const float ANGRY_GAMER_MOVE_UP_SPEED = 25.0f;
        private const float ANGRY_GAMER_DEFAULT_POSITION_Y = 1.0f;
        private const float ANGRY_GAMER_DEFAULT_ROTATION = 0.0f;

        public ArcadecraftGame ArcadecraftGame { set; get; }

        /// <summary>
        /// Room whose grid selector, state and machine list this class reads and changes.
        /// </summary>
        private ArcadeRoom mArcadeRoom = null;

        // this timer stores the total amount of time that needs to transpire before the angry gamer check can be done.
        private TimeSpan   mAngryGamerCheck_Timer   = TimeSpan.Zero;

        /// <summary>
        /// Avatar index of the gamer being carried, or -1 when none is carried; it is public and is
        /// reset through ClearAngryGamerIndexWereCarrying.
        /// </summary>
        public  int        mAngryGamerWereCarrying_Index = -1;

        /// <summary>
        /// Lift and spin animation state: PickupAngryAvatar starts the lift, RotateAngryGamer
        /// starts the spin, and Init and Game_StartNewOrResume clear both.
        /// </summary>
        private bool       mAngryGamer_IsMovingUp    = false;
        private float      mAngryGamer_PositionY     = 0.0f;
        private bool       mAngryGamer_IsRotating   = false;
        private float      mAngryGamer_Rotation     = 0.0f;

        /// <summary>
        /// Stores the game and room references and resets all state, which includes drawing the
        /// delay before the first spawn check.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;

            Init();
        }

        /// <summary>
        /// Shared reset used by Initialize, Disable and Game_StartNew: clears the carried index and
        /// animation state and draws a fresh random spawn delay.
        /// </summary>
        private void Init()
        {
            ClearAngryGamerIndexWereCarrying();

            mAngryGamer_PositionY    = 0.0f;
            mAngryGamer_Rotation     = 0.0f;
            mAngryGamer_IsMovingUp   = false;
            mAngryGamer_IsRotating = false;

            SetNextTimeToCheckForAngryGamer();
        }

        public void Disable()
        {
            Init();
        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            
        }

        /// <summary>
        /// The spawn countdown runs before the carry animation on every frame.
        /// </summary>
        public void Update(GameTime game_time)
        {
            Update_CheckForSpawningAngryGamer(game_time);
            Update_AngryGamer(game_time);
        }

        /// <summary>
        /// The countdown pauses while a gamer is carried, so after the drop it resumes from where
        /// it stopped. On expiry it passes -1 as the avatar index to NextAvatarShouldBeAngryGamer
        /// and then draws a new delay.
        /// </summary>
        public void Update_CheckForSpawningAngryGamer(GameTime game_time)
        {
            // do not check for angry gamer is one is scheduled to be booted
            if (mAngryGamerWereCarrying_Index != -1)
            {
                return;
            }

            // count time down to the next check
            mAngryGamerCheck_Timer -= game_time.ElapsedGameTime;
            if (mAngryGamerCheck_Timer <= TimeSpan.Zero)
            {
                mAngryGamerCheck_Timer = TimeSpan.Zero;
                int angry_gamer_index = -1;

                ArcadecraftGame.NextAvatarShouldBeAngryGamer(angry_gamer_index);
                SetNextTimeToCheckForAngryGamer();
            }
        }

        /// <summary>
        /// The delay is 37.5 seconds times the integer from RNG.GetRandomInt(6, 10); for example, a
        /// roll of 8 gives 300 seconds.
        /// </summary>
        public void SetNextTimeToCheckForAngryGamer()
        {
            // pick a random duration to check for another angry gamer
            int seconds_until_check = RNG.GetRandomInt(6, 10);
            mAngryGamerCheck_Timer = TimeSpan.FromSeconds(37.5f * seconds_until_check);
        }

        public void ClearAngryGamerIndexWereCarrying()
        {
            mAngryGamerWereCarrying_Index = -1;
        }

        /// <summary>
        /// Acts only while the room is in the tossing-out state. Each call rebuilds the position
        /// from the grid selector, so the carried gamer follows the selector, then adds the lift
        /// height and pushes position and angle to the avatar.
        /// </summary>
        private void Update_AngryGamer(GameTime game_time)
        {
            if (mArcadeRoom.mState ==  ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER)
            {
                Vector3 avatar_position = mArcadeRoom.GetGridSelectorsTranslation();

                // move up
                if (mAngryGamer_IsMovingUp)
                {
                    mAngryGamer_PositionY += ANGRY_GAMER_MOVE_UP_SPEED;
                    // The clamp holds the lift at the resting height of 1; with a step of 25 it
                    // triggers on the very first update.
                    if (mAngryGamer_PositionY >= ANGRY_GAMER_DEFAULT_POSITION_Y)
                    {
                        mAngryGamer_PositionY = ANGRY_GAMER_DEFAULT_POSITION_Y;
                        mAngryGamer_IsMovingUp = false;
                    }
                }
                avatar_position.Y += mAngryGamer_PositionY;

                // rotate counter-clockwise
                if (mAngryGamer_IsRotating)
                {
                    // Spin trace starting from 0: the first step gives -20, which wraps to 340,
                    // and later steps give 320, 300 and so on down to 20. At 20 the second branch
                    // ends the spin, snaps the angle back to 0 and tells the game to rotate the
                    // avatar.
                    mAngryGamer_Rotation -= ANGRY_GAMER_ROTATION_SPEED;

                    if (mAngryGamer_Rotation < 0)
                    {
                        mAngryGamer_Rotation = (360.0f + mAngryGamer_Rotation);
                    }
                    else if (mAngryGamer_Rotation == ANGRY_GAMER_ROTATION_SPEED)
                    {
                        mAngryGamer_IsRotating = false;
                        mAngryGamer_Rotation = ANGRY_GAMER_DEFAULT_ROTATION;

                        ArcadecraftGame.RotateAngryGamer(mAngryGamerWereCarrying_Index);
                    }
                }

                // manipulate the avatar directly

                ArcadecraftGame.SetAvatarPositionAndRotation(mAngryGamerWereCarrying_Index, avatar_position, mAngryGamer_Rotation);
            }
        }

        /// <summary>
        /// Does nothing unless a gamer is carried. Both branches end by clearing the carried index,
        /// returning the room to the watching state and hiding the kick-out indicator.
        /// </summary>
        public void DropAngryGamer(GameTime game_time)
        {
            if (IsValidTimeToDropAngryGamer())
            {
                // if at an exit door, boot the user and make sure they don't come back
                if (mArcadeRoom.GetCurrentGridHeightPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__HEIGHT && mArcadeRoom.GetCurrentGridWidthPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__WIDTH ||
                    mArcadeRoom.GetCurrentGridHeightPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__HEIGHT && mArcadeRoom.GetCurrentGridWidthPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__WIDTH ||
                    mArcadeRoom.GetCurrentGridHeightPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__HEIGHT && mArcadeRoom.GetCurrentGridWidthPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__WIDTH ||
                    mArcadeRoom.GetCurrentGridHeightPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT && mArcadeRoom.GetCurrentGridWidthPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH ||
                    mArcadeRoom.GetCurrentGridHeightPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__HEIGHT && mArcadeRoom.GetCurrentGridWidthPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__WIDTH ||
                    mArcadeRoom.GetCurrentGridHeightPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__HEIGHT && mArcadeRoom.GetCurrentGridWidthPosition() == ArcadecraftGame.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__WIDTH)
                {
                    // Reached when the current grid cell matches any of the six exit-door height
                    // and width pairs held by the environment manager.
                    ArcadecraftGame.mcAudioManager.Play3DCue("AngryGamerBootedOut", ArcadecraftGame.GetAudioCameraObject());
                    ArcadecraftGame.DropAngryGamer(mAngryGamerWereCarrying_Index);

                    // play the animation for the angry gamer fall onto the floor
                    // if the function tells you that the angry gamer has not been disabled immediately, do not disable it here

                    bool play_fall_animation = false;
                    // A true result leaves disabling to the fall animation. On false the avatar is
                    // disabled here and Disable resets this class, which also draws a new spawn
                    // delay.
                    play_fall_animation = ArcadecraftGame.PlayAngryGamerFallAnimation();

                    if (!play_fall_animation)
                    {
                        ArcadecraftGame.AvatarManager_DisableAvatar(mAngryGamerWereCarrying_Index);
                        Disable();
                    }
                }
                else
                {
                    // For any other cell the gamer is disabled where it is and offered to another
                    // machine; if no machine qualifies, it simply stays disabled.
                    ArcadecraftGame.AvatarManager_DisableAvatar(mAngryGamerWereCarrying_Index);
                    SpawnAngryGamerOnAnotherMachine(mAngryGamerWereCarrying_Index);
                }

                // Runs after both branches; after Disable the index is already -1, so clearing it
                // again changes nothing.
                ClearAngryGamerIndexWereCarrying();
                mArcadeRoom.mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
                ArcadecraftGame.mEnvironmentManager.HideTheKickOut();
            }
        }

        /// <summary>
        /// Only plays a cue at the grid selector and arms the spin; Update_AngryGamer carries out
        /// the turn over the following updates.
        /// </summary>
        public void RotateAngryGamer(GameTime game_time)
        {
            ArcadecraftGame.mcAudioManager.Play3DCue("MachineRotated", mArcadeRoom.mGridSelector);

            mAngryGamer_IsRotating = true;
        }


        /// <summary>
        /// Does no checking of its own and always returns true. IsValidTimeToPickupAngryGamer is
        /// the method that finds the machine and avatar indices passed in here.
        /// </summary>
        public bool PickupAngryAvatar(GameTime game_time, ref int machine_index, ref int angry_avatar_index)
        {
            bool valid_time_to_pick_up_angry_gamer = false;

            mAngryGamerWereCarrying_Index = angry_avatar_index;
            ArcadecraftGame.SetAngryAvatarPickedUp(mAngryGamerWereCarrying_Index);

            // turn off the angry gamer on the machine it's attached to
            AvatarManagerBase.tAvatarInfo avatar_info = ArcadecraftGame.GetAvatarInfo(mAngryGamerWereCarrying_Index);
            // The attached machine is looked up before mMachineAttachedToIndex is set to -1 below,
            // so the pickup cue plays at the machine the gamer was on.
            ArcadeMachineEntity arcade_machine = mArcadeRoom.mArcadeMachines[avatar_info.mMachineAttachedToIndex];
            ArcadecraftGame.mcAudioManager.Play3DCue("AngryGamerPickedUp", arcade_machine);

            mArcadeRoom.DisableAvatar(machine_index, angry_avatar_index);
            avatar_info.mMachineAttachedToIndex = -1;
            // Stores the updated info, now attached to no machine, back into the avatar manager's
            // list.
            ArcadecraftGame.mAvatarManager.mAvatars[mAngryGamerWereCarrying_Index] = avatar_info;

            // Starts the lift from floor height and switches the room into the tossing-out state
            // that Update_AngryGamer relies on.
            mAngryGamer_IsMovingUp  = true;
            mAngryGamer_PositionY        = 0.0f;
            mArcadeRoom.mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER;
            ArcadecraftGame.mEnvironmentManager.ShowTheKickOut();

            valid_time_to_pick_up_angry_gamer = true;

            return valid_time_to_pick_up_angry_gamer;
        }
        
        /// <summary>
        /// Looks for a machine that accepts a forced angry gamer, starting at a random index and
        /// wrapping around to the front. For example, with 5 machines and a start of 3, machines 3
        /// and 4 are checked, then 0, 1 and 2. The first match has its cool-off reset and the game
        /// is told to reuse this avatar index; with no match, or an index of -1, nothing happens.
        /// </summary>
        public void SpawnAngryGamerOnAnotherMachine(int angry_gamer_index)
        {
            if (angry_gamer_index != -1)
            {
                // find another machine that can support an angry gamer
                bool force_angry_gamer = true;
                bool force_spawn = false;
                int angry_gamer_machine_index = -1;
                int random_index = RNG.GetRandomInt(0, mArcadeRoom.mArcadeMachines.Count);
                for (int i = random_index; i < mArcadeRoom.mArcadeMachines.Count; i++)
                {
                    if (mArcadeRoom.mArcadeMachines[i].CanMachineSupportAnAvatar(force_angry_gamer, force_spawn) )
                    {
                        angry_gamer_machine_index = i;
                        break;
                    }
                }

                if (angry_gamer_machine_index == -1)
                {
                    for (int i = 0; i < random_index; i++)
                    {
                        if (mArcadeRoom.mArcadeMachines[i].CanMachineSupportAnAvatar(force_angry_gamer, force_spawn) )
                        {
                            angry_gamer_machine_index = i;
                            break;
                        }
                    }
                }

                if (angry_gamer_machine_index == -1)
                {
                    return;
                }

                mArcadeRoom.mArcadeMachines[angry_gamer_machine_index].ResetMachinesCoolOffPeriod();
                ArcadecraftGame.NextAvatarShouldBeAngryGamer(angry_gamer_index);
            }
        }

        /// <summary>
        /// True only when the selector is at rest and an active machine's player-one avatar is an
        /// angry gamer on the selector's current grid cell. The first match in machine order fills
        /// both ref arguments; only the player-one slot is examined.
        /// </summary>
        public bool IsValidTimeToPickupAngryGamer(ref int machine_index, ref int angry_avatar_index)
        {
            // cannot be moving into position
            if (mArcadeRoom.mGridSelector.IsSelectorMovingIntoPosition())
            {
                return false;
            }

            // make sure there's an angry avatar near a machine
            for (int arcade_index = 0; arcade_index < mArcadeRoom.mArcadeMachines.Count; arcade_index++)
            {
                int player_one_avatar = mArcadeRoom.mArcadeMachines[arcade_index].GetAvatarIndex_Player1();
                int player_two_avatar = mArcadeRoom.mArcadeMachines[arcade_index].GetAvatarIndex_Player2();

                if (mArcadeRoom.mArcadeMachines[arcade_index].IsActive())
                { 
                    if (player_one_avatar != -1)
                    {
                        bool get_player_one_avatar = true;
                        int avatar_index = mArcadeRoom.mArcadeMachines[arcade_index].GetAvatarIndex(get_player_one_avatar);
                        AvatarManagerBase.tAvatarInfo avatar_info = ArcadecraftGame.GetAvatarInfo(avatar_index);

                        if (avatar_info.mIsAngryGamer && 
                            avatar_info.mGridHeight == mArcadeRoom.mGridSelector.GetCurrentGridHeightPosition() && 
                            avatar_info.mGridWidth == mArcadeRoom.mGridSelector.GetCurrentGridWidthPosition())
                        {
                            machine_index = arcade_index;
                            angry_avatar_index = avatar_index;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Dropping is allowed exactly when a gamer is carried.
        /// </summary>
        private bool IsValidTimeToDropAngryGamer()
        {
            if (mAngryGamerWereCarrying_Index != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Init runs after the shared reset, so a new game replaces the resumed-game minimum delay
        /// with a fresh random one.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
            Init();
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /// <summary>
        /// Shared reset for new and resumed games. It clears carry and animation state and raises a
        /// loaded countdown below 37.5 seconds to 37.5, so no spawn check fires within the first
        /// 37.5 seconds of play.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time)
        {
            ClearAngryGamerIndexWereCarrying();

            mAngryGamer_PositionY = 0.0f;
            mAngryGamer_Rotation = 0.0f;
            mAngryGamer_IsMovingUp = false;
            mAngryGamer_IsRotating = false;

            if (mAngryGamerCheck_Timer < TimeSpan.FromSeconds(37.5))
            {
                mAngryGamerCheck_Timer = TimeSpan.FromSeconds(37.5);
            }

            ArcadecraftGame.mEnvironmentManager.HideTheKickOut();
        }

        public void Game_End(GameTime game_time)
        {
            
        }

        /// <summary>
        /// One method handles both directions. A non-null writer saves the "ANGRY_GAMER" tag
        /// followed by the countdown in seconds as a double; otherwise the reader must return the
        /// same tag before that double is read back. A tag mismatch or any exception returns false,
        /// and only the countdown is persisted.
        /// </summary>
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool serialize_success = false;

            string file_tag = "ANGRY_GAMER";

            try
            {
                if (writer != null)
                {
                    writer.Write(file_tag);

                    writer.Write(mAngryGamerCheck_Timer.TotalSeconds);
                    serialize_success = true;
                }
                else
                {
                    string file_tag_read = reader.ReadString();
                    if (file_tag_read == file_tag)
                    {
                        mAngryGamerCheck_Timer = TimeSpan.FromSeconds(reader.ReadDouble());
                        serialize_success = true;
                    }
                }
            }
            catch
            {
                serialize_success = false;
            }
            return serialize_success;
        }

    }
}
