/*
 * Runs a single timed bonus tile on the arcade floor grid. Update drives a four-state machine:
 * while inactive, mHotSquareTimer counts down to the next spawn attempt, which picks a free random
 * cell, shows and positions the shared scene object, and opens a ten-second window for a machine
 * to be dropped there. While active, the same timer counts down to removal, and the tile flashes
 * near the end. DropMachine, PickupMachine and RemoveArcadeMachine move the state between waiting,
 * occupied and grace periods and keep the machine's mIsOverHotSquare flag in step. Serialize
 * writes or reads the state, cell, machine index and both timers in one fixed order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.IO;
using DPSF;
using DPSF.ParticleSystems;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    public class HotSquare : ObjectEntity
    {
        /// <summary>
        /// Flashing only happens while the remaining time is from 1 up to this many total seconds.
        /// </summary>
        private const int NUM_SECONDS_BEFORE_FLASHING = 3;

        enum eState
        {
            HOT_SQUARE__INACTIVE = 0,
            HOT_SQUARE__ACTIVE_WAITING_FOR_MACHINE = 1,
            HOT_SQUARE__ACTIVE_WITH_MACHINE = 2,
            HOT_SQUARE__ACTIVE_BUT_MACHINE_JUST_WENT_INACTIVE = 3,
        };
        /// <summary>
        /// INACTIVE counts down to a spawn attempt; the three active states all count down to
        /// removal and differ only in how DropMachine and PickupMachine treat the timer.
        /// </summary>
        private eState mState = eState.HOT_SQUARE__INACTIVE;
        /// <summary>
        /// Grid cell of the current or last placement; UpdatePosition turns it into world
        /// coordinates and DropMachine compares machines against it.
        /// </summary>
        private int mCurrentHotSquarePlacement_GridWidth = 0;
        private int mCurrentHotSquarePlacement_GridHeight = 0;
        private int mMachineIndexOnHotSquare = -1;     // -1 = not over a machine
        /// <summary>
        /// Shared countdown whose meaning depends on mState: time until the next spawn attempt
        /// while inactive, time until the tile is removed otherwise.
        /// </summary>
        public TimeSpan mHotSquareTimer = TimeSpan.Zero;
        /// <summary>
        /// Time left when the occupying machine was picked up, restored by DropMachine if a machine
        /// lands on the cell again during the grace period.
        /// </summary>
        private TimeSpan mHotSquareTimer_BeforeMachineWentInactive = TimeSpan.Zero;

        /// <summary>
        /// Milliseconds between visibility toggles while flashing; mHotSquareTimer_Flashing
        /// accumulates elapsed time against it and resets on each toggle.
        /// </summary>
        private float FLASHING_SPEED = 200;
        private TimeSpan mHotSquareTimer_Flashing = TimeSpan.Zero;

        public override void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface,
                                        string path, Matrix worldmatrix)
        {
            // The game reference must be set first, because ReloadAfterEnviornmentChange reads the
            // shared scene object from it and Disable then uses that object.
            ArcadecraftGame = arcadecraft_game;
            ReloadAfterEnviornmentChange();

            bool sooner_than_normal = false;
            // A normal wait is five times RNG.GetRandomInt(14, 28) seconds, so the first spawn
            // attempt is more than a minute into play.
            SetNextTimeToEnableHotSquare(sooner_than_normal);
        }

        public override void LoadContent(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface,
                                         Matrix worldmatrix)
        {
        }

        public override void UnloadContent()
        {

        }

        public void ResetBeforeEnviornmentChange()
        {
            // Drops the reference to the shared scene object while the environment is rebuilt;
            // ReloadAfterEnviornmentChange must run before Update, Enable or Disable use
            // SceneObject again.
            Model = null;
            SceneObject = null;
        }

        public void ReloadAfterEnviornmentChange()
        {
            SceneObject = ArcadecraftGame.mHotSquareSceneObj;
            // If missing, the model is loaded and SceneObject is taken again before Disable below
            // reads it.
            if (SceneObject == null)       // shouldn't happen..
            {
                ArcadecraftGame.LoadHotSquareModel();
                SceneObject = ArcadecraftGame.mHotSquareSceneObj;
            }

            // The placement is reset and Disable returns the tile to the hidden, inactive state,
            // but the spawn countdown is left as it was.
            mCurrentHotSquarePlacement_GridWidth = 0;
            mCurrentHotSquarePlacement_GridHeight = 0;

            Disable();
        }

        public override void SetDefaultObjectVisibilityOptions()
        {
            SceneObject.Visibility = ObjectVisibility.Rendered;
        }

        public override void Update(GameTime game_time)
        {
            switch (mState)
            {
                case eState.HOT_SQUARE__INACTIVE:
                    CheckIfItsTimeToEnableHotSquare(game_time);
                    break;
                case eState.HOT_SQUARE__ACTIVE_WAITING_FOR_MACHINE:
                    CheckIfItsTimeToDisableHotSquare(game_time);
                    break;
                case eState.HOT_SQUARE__ACTIVE_WITH_MACHINE:
                    CheckIfItsTimeToDisableHotSquare(game_time);
                    break;
                case eState.HOT_SQUARE__ACTIVE_BUT_MACHINE_JUST_WENT_INACTIVE:
                    CheckIfItsTimeToDisableHotSquare(game_time);
                    break;
            }
        }

        private void CheckIfItsTimeToEnableHotSquare(GameTime game_time)
        {
            // Nothing happens until the spawn countdown reaches zero; every branch below then
            // either spawns the tile or sets a fresh short countdown, so a blocked attempt is
            // retried soon.
            mHotSquareTimer -= game_time.ElapsedGameTime;
            if (mHotSquareTimer <= TimeSpan.Zero)
            {
                if (ArcadecraftGame.IsValidTimeToTriggerHotSquare())
                {
                    // find someplace for hot square..
                    if (FindValidGridPlacement())
                    {
                        // turn on hot square..
                        bool the_hot_square_can_be_spawned = false;
                        // The first spawn also steers the camera and opens a bookkeeper dialog to
                        // introduce the tile, so it is held back while machine info, a visitor
                        // request or the storage-room highlight is showing; once introduced, later
                        // spawns skip these checks.
                        if (!ArcadecraftGame.GetHasHighlightedTheHotSquare())
                        {
                            if (!ArcadecraftGame.IsMachineInfoEnabled() &&
                                ArcadecraftGame.GetSuperGamerState() != SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY &&
                                ArcadecraftGame.GetGameCollectorState() != GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY &&
                                ArcadecraftGame.GetSalesmanState() != Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL &&
                                !ArcadecraftGame.IsHighlightingTheStorageRoom())
                            {
                                the_hot_square_can_be_spawned = true;
                                ArcadecraftGame.SetCameraFOVToReach_HOT_SQUARE();
                                ArcadecraftGame.SetIsHighlightingTheHotSquare(true);
                                ArcadecraftGame.SetHasHighlightedTheHotSquare(true);
                                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_HOT_SQUARE_INFO,
                                                                       game_time);
                            }
                            else
                            {
                                the_hot_square_can_be_spawned = false;
                            }
                        }
                        else
                        {
                            the_hot_square_can_be_spawned = true;
                        }

                        if (the_hot_square_can_be_spawned)
                        {
                            // Spawning plays the cue at this entity, makes the tile visible, moves
                            // it onto the chosen cell and starts the waiting window; the flashing
                            // accumulator restarts from zero.
                            ArcadecraftGame.mcAudioManager.Play3DCue("HotSquareSpawned", this);
                            Enable();
                            UpdatePosition();
                            mState = eState.HOT_SQUARE__ACTIVE_WAITING_FOR_MACHINE;
                            mHotSquareTimer = TimeSpan.FromSeconds(10); // time to place a machine..
                            mHotSquareTimer_Flashing = TimeSpan.Zero;
                        }
                        else
                        {
                            // Blocked by an open prompt: retry after a short wait, e.g. a roll of
                            // 3 gives 15 seconds.
                            bool sooner_than_normal = true;
                            SetNextTimeToEnableHotSquare(sooner_than_normal);
                        }
                    }
                    else
                    {
                        // No free cell was found in 30 tries; retry after a short wait.
                        bool sooner_than_normal = true;
                        SetNextTimeToEnableHotSquare(sooner_than_normal);
                    }
                }
                else
                {
                    // The game reports that this is not a valid moment to trigger; retry after a
                    // short wait.
                    bool sooner_than_normal = true;
                    SetNextTimeToEnableHotSquare(sooner_than_normal);
                }
            }
        }

        private void CheckIfItsTimeToDisableHotSquare(GameTime game_time)
        {
            // The same countdown serves the waiting window, the occupied period and the grace
            // period after a pickup.
            mHotSquareTimer -= game_time.ElapsedGameTime;

            // start flashing the light object..
            if (mHotSquareTimer.Seconds >= 1 &&
                mHotSquareTimer.TotalSeconds <= NUM_SECONDS_BEFORE_FLASHING)
            {
                mHotSquareTimer_Flashing += game_time.ElapsedGameTime;
                // A toggle happens after more than 200 ms of accumulated time; the ending cue
                // plays each time the tile reappears, so it sounds repeatedly during the last
                // seconds.
                if (mHotSquareTimer_Flashing > TimeSpan.FromMilliseconds(FLASHING_SPEED))
                {
                    // time to flash..
                    mHotSquareTimer_Flashing = TimeSpan.Zero;

                    if (SceneObject.Visibility == ObjectVisibility.None)
                    {
                        ArcadecraftGame.mcAudioManager.Play3DCue("HotSquareEnding", this);
                        SetDefaultObjectVisibilityOptions();
                    }
                    else
                    {
                        SceneObject.Visibility = ObjectVisibility.None;
                    }
                }
            }
            else if(mHotSquareTimer.Seconds <= 1)
            {
                // Outside the flashing band the tile is forced visible whenever the Seconds
                // component is 0 or 1, as below one second, when negative, or at 60.5 s, so it
                // does not stay hidden after the last flash.
                SetDefaultObjectVisibilityOptions();
            }

            // On expiry Disable clears any machine's flag and hides the tile, and the next spawn
            // uses the normal, longer wait.
            if (mHotSquareTimer <= TimeSpan.Zero)
            {
                // time to get rid of the hot square..            
                Disable();

                bool sooner_than_normal = false;
                SetNextTimeToEnableHotSquare(sooner_than_normal);
            }
        }

        /// <summary>
        /// Sets only the countdown to the next spawn attempt: the rolled integer is multiplied by 5
        /// seconds, so a short roll of 4 gives 20 s and a normal roll of 20 gives 100 s.
        /// </summary>
        private void SetNextTimeToEnableHotSquare(bool sooner_than_normal)
        {
            int num_seconds_to_wait = 0;
            if (sooner_than_normal)
            {
                num_seconds_to_wait = RNG.GetRandomInt(2, 5);
            }
            else
            {
                num_seconds_to_wait = RNG.GetRandomInt(14, 28);
            }
            mHotSquareTimer = TimeSpan.FromSeconds(5f * num_seconds_to_wait);
        }

        private bool FindValidGridPlacement()
        {
            // Tries up to 30 random cells and returns false if none passes; the placement fields
            // keep the last cell drawn either way.
            int num_times_to_find_valid_spot = 30;
            for (int i = 0; i < num_times_to_find_valid_spot; i++)
            {
                // Each axis is drawn between 0 and its MAX_NUM_UNITS value minus one; whether the
                // top value can come up depends on RNG.GetRandomInt's bounds.
                mCurrentHotSquarePlacement_GridWidth = RNG.GetRandomInt(0, ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH - 1);
                mCurrentHotSquarePlacement_GridHeight = RNG.GetRandomInt(0, ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT - 1);
                if (mCurrentHotSquarePlacement_GridWidth == ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_WIDTH &&
                    mCurrentHotSquarePlacement_GridHeight == ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_HEIGHT)
                {
                    continue;       // don't want to put the hot square right at the entrance..
                }

                bool is_just_height = true;
                bool check_avatar_position = false;
                bool check_walls = true;
                // The availability check takes height before width, the reverse of the order the
                // fields are set in here.
                bool is_spot_available = ArcadecraftGame.IsVirtualGridPositionAvailable(mCurrentHotSquarePlacement_GridHeight,
                                                                                        mCurrentHotSquarePlacement_GridWidth,
                                                                                        is_just_height,
                                                                                        check_avatar_position, check_walls);
                if (is_spot_available)
                {
                    return true;
                }
            }
            return false;
        }

        public void DropMachine(GameTime game_time, ArcadeMachineEntity machine)
        {
            // Drops while the tile is hidden are ignored; in any active state, only a machine
            // landing exactly on the tile's cell counts.
            if (mState == eState.HOT_SQUARE__INACTIVE)
            {
                return;
            }

            if (machine.GetCurrentGridWidthPosition() == mCurrentHotSquarePlacement_GridWidth &&
                machine.GetCurrentGridHeightPosition() == mCurrentHotSquarePlacement_GridHeight)
            {
                ArcadecraftGame.mcAudioManager.Stop3DCue("MachinePlaceDownGeneric");
                ArcadecraftGame.mcAudioManager.Play3DCue("MachineDroppedPositiveSound", machine);

                // A drop during the grace period restores the time saved at pickup instead of
                // granting a fresh 150 seconds, so lifting and replacing a machine does not reset
                // the countdown; this check looks only at the cell, not at which machine was
                // lifted.
                if (mState == eState.HOT_SQUARE__ACTIVE_BUT_MACHINE_JUST_WENT_INACTIVE)
                {
                    mHotSquareTimer = mHotSquareTimer_BeforeMachineWentInactive;
                }
                else
                {
                    mHotSquareTimer = TimeSpan.FromSeconds(150);
                }
                mState = eState.HOT_SQUARE__ACTIVE_WITH_MACHINE;
                SetDefaultObjectVisibilityOptions();
                mMachineIndexOnHotSquare = machine.GetMachineIndex();

                // The popularity effect is shown only when the machine's coin-slot mini game is
                // not running and the machine is not the Christmas tree type; it appears 0.2 units
                // above the machine.
                if (!machine.IsCoinSlotMiniGameActive())
                {
                    if (machine.Get_mType() != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
                    {
                        Vector3 global_machine_position = ArcadecraftGame.GetMachinesPosition(mMachineIndexOnHotSquare);
                        global_machine_position.Y += 0.2f;
                        ArcadecraftGame.Do_PopularityIncreaseEffect(global_machine_position);
                    }
                }
                // PickupMachine and Disable are the paths that clear this flag again.
                machine.mIsOverHotSquare = true;
            }
        }

        public void PickupMachine(GameTime game_time, ArcadeMachineEntity machine)
        {
            if (mState == eState.HOT_SQUARE__INACTIVE)
            {
                return;
            }

            // Only the recorded machine matters. Picking it up starts a grace period of five
            // seconds, or of the remaining time if that is shorter: 100 s left becomes a 5 s grace
            // with 100 s saved, while 3 s left stays 3 s.
            if (machine.GetMachineIndex() == mMachineIndexOnHotSquare)
            {
                mState = eState.HOT_SQUARE__ACTIVE_BUT_MACHINE_JUST_WENT_INACTIVE;
                mMachineIndexOnHotSquare = -1;
                mHotSquareTimer_BeforeMachineWentInactive = mHotSquareTimer;
                mHotSquareTimer = TimeSpan.FromSeconds(5);
                mHotSquareTimer_Flashing = TimeSpan.Zero;
                if (mHotSquareTimer_BeforeMachineWentInactive.TotalSeconds < mHotSquareTimer.TotalSeconds)
                {
                    mHotSquareTimer = mHotSquareTimer_BeforeMachineWentInactive;
                }

                machine.mIsOverHotSquare = false;
            }
        }

        public void RemoveArcadeMachine(int machine_index)
        {
            if (mState == eState.HOT_SQUARE__INACTIVE)
            {
                return;
            }

            // Removing the occupying machine ends the tile at once and schedules the next spawn
            // with the normal wait; removing any other machine changes nothing.
            if (machine_index == mMachineIndexOnHotSquare)
            {
                Disable();

                bool sooner_than_normal = false;
                SetNextTimeToEnableHotSquare(sooner_than_normal);
            }
        }

        private void UpdatePosition()
        {
            // Cells map to world space at 100 units per cell plus half a grid unit, so cell (3, 4)
            // lands at X = 300 + GRID_UNIT_WIDTH_DIV_2 and Z = 400 + GRID_UNIT_HEIGHT_DIV_2; Y is
            // kept from the current Position.
            Vector3 new_position = Position;
            new_position.X = mCurrentHotSquarePlacement_GridWidth * 100;
            new_position.Z = mCurrentHotSquarePlacement_GridHeight * 100;
            new_position.X += GridSelector.GRID_UNIT_WIDTH_DIV_2;
            new_position.Z += GridSelector.GRID_UNIT_HEIGHT_DIV_2;
            Position = new_position;

            CalculateRotation();
            SceneObject.CalculateBounds();
        }

        private void CalculateRotation()
        {
            // The placement is carried by the first mesh's MeshToObject transform, not by a world
            // matrix on the object.
            RenderableMesh mesh = SceneObject.RenderableMeshes[0];
            Matrix translation = Matrix.CreateTranslation(Position);

            // have to factor in model's base rotation..
            Matrix base_rotation = Matrix.CreateRotationX(-1.57f);
            // -1.57 radians is about a quarter turn about X; in XNA's row-vector order,
            // multiplying rotation by translation turns the mesh in place and then moves it to
            // Position.
            Matrix total_matrix = base_rotation;

            mesh.MeshToObject = total_matrix * translation;
        }

        public override void Enable()
        {
            SetDefaultObjectVisibilityOptions();
        }

        public override void Disable()
        {
            // Disable is the one path back to INACTIVE. It releases the occupying machine's flag
            // if that machine still resolves, then resets the mesh transform to the origin and
            // hides the tile; SceneObject must be set.
            mState = eState.HOT_SQUARE__INACTIVE;
            if (mMachineIndexOnHotSquare != -1)
            {
                ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(mMachineIndexOnHotSquare);
                if (arcade_machine != null)
                {
                    arcade_machine.mIsOverHotSquare = false;
                }
                mMachineIndexOnHotSquare = -1;
            }

            Position = Vector3.Zero;            // can't just use identity, since it won't work after Resume (probably since loading resets the hot square?)
            RenderableMesh mesh = SceneObject.RenderableMeshes[0];
            Matrix translation = Matrix.CreateTranslation(Position);
            mesh.MeshToObject = translation;

            ObjectVisibility visibility = ObjectVisibility.None;
            SceneObject.Visibility = visibility;
        }

        public void DEBUG_TriggerHotSquare()
        {
            // Zeroes the spawn countdown so the next Update makes a spawn attempt; the usual
            // validity and placement checks still apply.
            mState = eState.HOT_SQUARE__INACTIVE;
            mHotSquareTimer = TimeSpan.Zero;
        }

        public void GetHotSquareWidthAndHeight(ref int width, ref int height)
        {
            width = mCurrentHotSquarePlacement_GridWidth;
            height = mCurrentHotSquarePlacement_GridHeight;
        }

        public override void Game_StartNew(GameTime game_time)
        {
            // Runs the shared start/resume hook first, then returns the tile to the hidden state
            // at cell 0, 0 with a normal-length countdown.
            Game_StartNewOrResume(game_time);

            Disable();
            mCurrentHotSquarePlacement_GridWidth = 0;
            mCurrentHotSquarePlacement_GridHeight = 0;

            bool sooner_than_normal = false;
            SetNextTimeToEnableHotSquare(sooner_than_normal);
        }

        public override void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        public override void Game_StartNewOrResume(GameTime game_time)
        {

        }

        public override void Game_End(GameTime game_time)
        {
        }
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            // Reads when writer is null and writes otherwise; both sides handle the tag and six
            // values in the same order, so a field added to one side must be added to the other.
            bool success = false;
            string state_name = "HOT_SQUARE";
            try
            {
                if (writer != null)
                {
                    writer.Write(state_name);
                    writer.Write((int)mState);
                    writer.Write(mCurrentHotSquarePlacement_GridWidth);
                    writer.Write(mCurrentHotSquarePlacement_GridHeight);
                    writer.Write(mMachineIndexOnHotSquare);
                    // Timers are stored as double seconds and rebuilt with TimeSpan.FromSeconds;
                    // the flashing accumulator is not stored.
                    writer.Write(mHotSquareTimer.TotalSeconds);
                    writer.Write(mHotSquareTimer_BeforeMachineWentInactive.TotalSeconds);
                    success = true;
                }
                else
                {
                    string type_name = reader.ReadString();
                    // On a tag mismatch nothing further is read and success stays false, with the
                    // tag string already consumed from the stream.
                    if (type_name == state_name)
                    {
                        mState = (eState)reader.ReadInt32();
                        mCurrentHotSquarePlacement_GridWidth = reader.ReadInt32();
                        mCurrentHotSquarePlacement_GridHeight = reader.ReadInt32();
                        mMachineIndexOnHotSquare = reader.ReadInt32();
                        mHotSquareTimer = TimeSpan.FromSeconds(reader.ReadDouble());
                        mHotSquareTimer_BeforeMachineWentInactive = TimeSpan.FromSeconds(reader.ReadDouble());

                        // A restored active tile is shown and moved to its saved cell; a restored
                        // inactive tile keeps whatever visibility it had.
                        if (mState != eState.HOT_SQUARE__INACTIVE)
                        {
                            Enable();
                            UpdatePosition();
                        }
                        
                        success = true;
                    }
                }
            }
            catch
            {
                // Any exception from reading or writing, such as a truncated stream, is reported
                // only through the false return.
                success = false;
            }
            return success;
        }
    }
}
