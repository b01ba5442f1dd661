/*
 * Saves and restores the arcade room's state through one Serialize method that works in both
 * directions: a non-null writer means save, otherwise the reader is used to load. The room's own
 * fields are written in a fixed order, followed by each placed machine's own Serialize block and
 * then a chain of helper objects, so loading must consume exactly the same sequence. The partial
 * class also declares the room's shared fields and enums, a timer-driven step that moves machines
 * waiting at grid origin into the storage room, and a table that maps an older store ordering to
 * machine titles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using DPSF;

namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        public ArcadeRoomPopularity mArcadeRoomPopularity = null;
        public ArcadeRoomInfo mArcadeRoomInfo = null;
        public ArcadeRoomMouseInput mArcadeRoomMouseInput = null;
        public GridSelector mGridSelector = null;
        private HotSquare mHotSquare = null;
        private WashroomSquare mWashroomSquare = null;
        private ArcadeRoomVisualizer mArcadeRoomVisualizer = null;
        private ArcadeMachineVisualizer mArcadeMachineVisualizer = null;
        /// <summary>
        /// Starts at -1 and is written and read back as a 32-bit integer by Serialize, so the
        /// washroom assignment survives a save.
        /// </summary>
        private int mMachineIndexOnWashroomSquare = -1;
        /// <summary>
        /// Starts at -1, the same starting value used for the other machine-index fields here.
        /// </summary>
        public int mCurrentMachineIndexAboveGridSelector = -1;
        /// <summary>
        /// Persisted as an Int32 in Serialize between the hot-square flag and the maintenance cost.
        /// </summary>
        public int mPower_MaxMachinesAllowedOnFloor = 0;
        private TimeSpan mGridMovementAllowedTimer = TimeSpan.Zero;
        private float GRID_MOVEMENT_ALLOWED_REPEAT_TIMER = 180.0f;
        public SequelGrouping mSequelGrouping = null;
        public bool mSimDisabledBecauseUserHasNegativeFunds = false;
        public bool mThereIsAMachineAtTheEntrance = false;
        private bool mHasHighlightedTheStorageRoom = false;
        public bool mIsHighlightingTheStorageRoom = false;
        public bool mHasHighlightedTheHotSquare = false;
        public bool mIsHighlightingTheHotSquare = false;
        private int mNextUniqueMachineIdentifier = 0;
        private int mNumMachinesOnFloor_ExcludingStorageRoom = 0;
        private bool mSaveGameWhenNoLongerEditingMachine = false;
        /// <summary>
        /// Persisted with writer.Write(float) and read with ReadSingle, so it round-trips at single
        /// precision.
        /// </summary>
        private float mTotalCostOfMaintainingAllMachinesPerMonth = 0.0f;
        /// <summary>
        /// Created with capacity 4; the list grows if more sign models are added.
        /// </summary>
        public List<SceneObject> mDollarSignModels = new List<SceneObject>(4);
        private int mCurrentDollarSignModelIndex = 0;
        public List<SceneObject> mClassicSignModels = new List<SceneObject>(4);
        private int mCurrentClassicSignModelIndex = 0;
        /// <summary>
        /// Starts at -1, like the other index fields of this class.
        /// </summary>
        private int mDoSequelCheckNextFrame_WithThisMachineIndex = -1;
        /// <summary>
        /// Saved and restored so that sequel group codes continue from where the saved game stopped
        /// instead of restarting at 0.
        /// </summary>
        private int mNextUniqueSequelGroupCode = 0;
        public Texture2D mRepairIcon_CONTROL_PANEL = null;
        public Texture2D mRepairIcon_COIN_SLOT_JAMMED = null;
        public Texture2D mRepairIcon_POWER_SUPPLY = null;
        public Texture2D mRepairIcon_MONITOR = null;
        public Texture2D mRepairIcon_MOTHERBOARD = null;
        public Texture2D mRepairIcon_OUT_OF_SODA = null;
        public Texture2D mRepairIcon_COIN_BOX_FULL = null;
        public Texture2D mRepairIcon_POWER_OUTAGE = null;
        public AngryGamer mAngryGamer = null;
        private bool mSeasonalMessageDisplayedForThisYear_FALL = false;
        private bool mSeasonalMessageDisplayedForThisYear_CHRISTMAS = false;
        private int mDebugMenu_IsHideAllButCurrentMachine_CurrentStoreIndex = -1;
        private int mDebugMenu_IsHideAllButCurrentMachine_LastAddedMachineIndex = -1;
        private TimeSpan mGridSelectorMovementTimer = TimeSpan.Zero;
        private float MIN_DELAY_BEFORE_MOVING_GRID_SELECTOR = 30.0f;
        private bool mStartAutoRepeatTimer = false;
        private bool mMessageDisplayedFor_GenresAreImportant = false;
        private bool mMessageDisplayedFor_HiringHelp = false;
        private float player1_rot_offset = 0.0f;
        private float player2_rot_offset = 180.0f;
        private float ARCADE_INFO_DEBUG_TEXT_X = 740.0f;
        private float ARCADE_INFO_DEBUG_TEXT_Y = 30.0f;
        private float MACHINE_INFO_DEBUG_TEXT_X = 400.0f;
        private float MACHINE_INFO_DEBUG_TEXT_Y = 150.0f;
        /// <summary>
        /// Countdown for UpdateMachinesFrom_MovingInProgress_To_StorageRoom; starting at zero makes
        /// the first call run a check at once.
        /// </summary>
        private TimeSpan mMoveMachinesFrom_MovingInProgress_To_StorageRoom = TimeSpan.Zero;

        public ArcadeRoom() { }

        /// <summary>
        /// Count sits after the four states, so it equals the number of states (4) and can size or
        /// bound them.
        /// </summary>
        public enum Actions
        {
            ARCADE_ROOM_STATE_NOT_IN_ARCADE = 0,
            ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE,
            ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE,
            ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER,

            Count,
        }

        /// <summary>
        /// INVALID is 0, so a default-initialised value of this enum reads as invalid.
        /// </summary>
        public enum eBackToTheWall
        {
            BACK_TO_A_WALL__INVALID = 0,
            BACK_TO_A_WALL__IN_STORAGE_ROOM,
            BACK_TO_A_WALL__BEING_EDITED,
            BACK_TO_A_WALL__UNSUPPORTED_MACHINE,
            BACK_TO_A_WALL__HAS_BACK_TO_A_WALL,
            BACK_TO_A_WALL__DOESNT_HAVE_ITS_BACK_TO_A_WALL,
        }

        /// <summary>
        /// Each call subtracts the frame's elapsed time; once the countdown reaches zero or below
        /// it is set back to five seconds and one machine at most is delivered. At about 16 ms per
        /// frame a scan happens roughly every 313 frames.
        /// </summary>
        void UpdateMachinesFrom_MovingInProgress_To_StorageRoom(GameTime game_time)
        {
            /*
             * Let's update in 5 second intervals.
             */
            mMoveMachinesFrom_MovingInProgress_To_StorageRoom -= game_time.ElapsedGameTime;
            // Zero or negative counts as expired, so an overshoot from a long frame still triggers
            // the scan.
            if (mMoveMachinesFrom_MovingInProgress_To_StorageRoom <= TimeSpan.Zero)
            {
                //NOTE: This is called to reset the timer, not for a time "decrease".
                mMoveMachinesFrom_MovingInProgress_To_StorageRoom = TimeSpan.FromSeconds(5);

                /*
                 * Let's figure out if we need to move a machine from "Machines in Progress" to Storage Room.
                 */
                for (int index = 0; index < mArcadeMachines.Count; index++)
                {
                    ArcadeMachineEntity am = mArcadeMachines[index];
                    // Only a machine at grid height 0 and grid width 0 is a candidate for
                    // delivery; every other machine is skipped.
                    if (am.GetCurrentGridHeightPosition() == 0 && am.GetCurrentGridWidthPosition() == 0)
                    {
                        // The machine's footprint in grid spaces is what decides whether a
                        // storage-room spot is large enough.
                        int machine_height_grid = am.GetNumGridSpacesWeOccupy();

                        int new_place_x = 0;
                        int new_place_z = 0;
                        float new_rot = 0;

                        // The spot and rotation come back through the ref arguments and are used
                        // only when the call returns true.
                        bool can_fit_in_storage_room =
                            ArcadecraftGame.GetPositionAndRotationIfMachineCanFitInStorageRoom(ref new_place_x, ref new_place_z, ref new_rot, machine_height_grid);

                        if (can_fit_in_storage_room)
                        {
                            //Play the cue to show the machine was delivered.
                            ArcadecraftGame.mcAudioManager.Play3DCue("MachineDelivered", ArcadecraftGame.GetAudioCameraObject());

                            //Let's move the machine.
                            MoveMachineToStorageRoom(index, new_place_x, new_place_z, new_rot);

                            //Now let's show the pulse around the storage room.
                            ArcadecraftGame.mEnvironmentManager.StorageRoom_EnableEmmisiveMap();

                            /*
                             * Break out of the loop after the first success.
                             * This will allow us to test this function in 5 seconds for another machine
                             * if this machine couldn't fit for whatever reason.
                             */
                            break;
                        }
                    }
                }//end for (int index = 0; index < mArcadeMachines.Count; index++)
            }
        }

        /// <summary>
        /// Maps an index from the older store ordering to a machine title; any index outside 0..78
        /// gives an empty string.
        /// </summary>
        private string GetMachineNameFromStoreIndex_ForVersion_1_0(int version_1_0_store_index)
        {
            /*
             * Version 1.0 list, which was in a different order than in V2.14.9(because id's weren't used to save games).
             */
            const int NUM_DEFINITIONS = 79;
            // Holds 79 titles, matching NUM_DEFINITIONS; the bounds check uses the constant and
            // not definitions.Length, so both must change together and the order must stay as is.
            string[] definitions = {
                   "Secret Oasis"
                   ,"Amethyst Cavern"
                   ,"Fast Food Fury"
                   ,"Creepers"
                   ,"Volt Storm"
                   ,"Battle Siege"
                   ,"Crawlers"
                   ,"ICBM Wars"
                   ,"Lunar Module"
                   ,"Space Rocks"
                   ,"Mecha Jet Converted"
                   ,"Rotor Fire"
                   ,"Double Fault"
                   ,"Mecha Jet"
                   ,"Escalator Panic"
                   ,"Safari Danger"
                   ,"Mountain Moguls"
                   ,"Triq"
                   ,"Wild Blimp"
                   ,"Trident"
                   ,"Alien Landing"
                   ,"Rescue Helo"
                   ,"WingSpan"
                   ,"Norway"
                   ,"Ballpark Run"
                   ,"Taxiom Plus"
                   ,"Iceberg Pals"
                   ,"Taxiom"
                   ,"Fuel Injection"
                   ,"Angry Star"
                   ,"Katana Blade"
                   ,"Fair Grounds"
                   ,"Qualify Lap"
                   ,"Lead Bullets"
                   ,"Realm of Dungeons"
                   ,"Air Pilot"
                   ,"Hydra's Keep"
                   ,"Xsizar DX"
                   ,"Cheese Police"
                   ,"Xsizar"
                   ,"Hero Phantom"
                   ,"Pumper"
                   ,"Solar Insects"
                   ,"Lady Phantom"
                   ,"Space Insects"
                   ,"Phantom"
                   ,"Streetbike Tour"
                   ,"Knight Birds"
                   ,"Evil Void"
                   ,"Cybroids 1999"
                   ,"Protectian 2"
                   ,"Protectian"
                   ,"Siberian Escape"
                   ,"Flowing Fists"
                   ,"Parthenon Quest"
                   ,"Polar Diver"
                   ,"Three Point Line"
                   ,"Toccata"
                   ,"Pentathlon Gold"
                   ,"Future Ace"
                   ,"Paint Trace"
                   ,"Ultra Dragon Fly"
                   ,"Gecko Run"
                   ,"Cont. Twins DX"
                   ,"Gorilla2"
                   ,"Cont. Twins"
                   ,"Muscles"
                   ,"Son Of Gorilla"
                   ,"Gorilla"
                   ,"Orbitron"
                   ,"Roll Dodger"
                   ,"Wing Glider"
                   ,"Planet Crescent"
                   ,"Lunar Crescent"
                   ,"Mat Bomber"
                   ,"Exemplar"
                   ,"Pop Machine"
                   ,"Juke Box"
                   ,"Christmas Tree"
                   };

            // For example, 78 returns the last entry, while 79 or -1 returns "".
            if (version_1_0_store_index < 0 || version_1_0_store_index >= NUM_DEFINITIONS)
            {
                return "";
            }
            else
            {
                return definitions[version_1_0_store_index];
            }
        }




        /// <summary>
        /// A non-null writer selects saving and the reader is then ignored. Returns true only when
        /// the room block, every machine block and every helper in the chain succeed. Exceptions in
        /// the room block become false; the machine and helper calls after the try are not wrapped
        /// here.
        /// </summary>
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            bool successfully_serialized_data = false;

            // Written first on save and checked first on load. A tag mismatch leaves the result
            // false, so the machine loop and helper chain below do nothing.
            const string UNIQUE_TAG = "ARCADE_ROOM";
            // These are declared outside the try because the machine loop after it reuses i and
            // num_machines.
            int i = 0;
            int size = 0;
            int num_machines = 0;

            try
            {
                if (writer != null)
                {
                    writer.Write(UNIQUE_TAG);

                    #region This must happen after ArcadecraftGame.LoadPurchasedMachinesDefinitionsFromDisk();
                    // The count is written ahead of the flags so the loader knows how many
                    // booleans follow.
                    size = ArcadecraftGame.GetNumArcadeMachinesAvailableInStore();
                    writer.Write(size);

                    for (i = 0; i < size; i++)
                    {
                        // One boolean per store machine, in store-index order.
                        writer.Write(mArcadeMachinesPlacedForTheFirstTime[i]);
                    }
                    #endregion

                    // The machine count is written here and reused below to drive the per-machine
                    // Serialize calls in the same order.
                    num_machines = mArcadeMachines.Count;
                    writer.Write(num_machines);

                    for (i = 0; i < num_machines; i++)
                    {
                        // Each machine record is a title string, grid height, grid width (both
                        // Int32) and rotation (float); the machine is identified by its title and
                        // not by an index.
                        writer.Write(mArcadeMachines[i].GetFakeGameTitle_FIXED());

                        writer.Write(mArcadeMachines[i].GetCurrentGridHeightPosition());
                        writer.Write(mArcadeMachines[i].GetCurrentGridWidthPosition());
                        writer.Write(mArcadeMachines[i].GetRotation());
                    }

                    // The order of these room fields must match the read sequence in the else
                    // branch exactly, because the stream has no per-field tags.
                    writer.Write(mSimDisabledBecauseUserHasNegativeFunds);
                    writer.Write(mThereIsAMachineAtTheEntrance);

                    writer.Write(mNextUniqueSequelGroupCode);
                    writer.Write(mHasHighlightedTheStorageRoom);
                    writer.Write(mHasHighlightedTheHotSquare);

                    writer.Write(mPower_MaxMachinesAllowedOnFloor);

                    writer.Write(mTotalCostOfMaintainingAllMachinesPerMonth);

                    writer.Write(mMachineIndexOnWashroomSquare);

                    writer.Write(mMessageDisplayedFor_GenresAreImportant);
                    writer.Write(mMessageDisplayedFor_HiringHelp);

                    // The signed-in player index is stored with the room and restored at the end
                    // of the room block.
                    writer.Write(ArcadecraftGame.mAvatarManager.mSignedInPlayerIndex); 

                    successfully_serialized_data = true;

                }//end if (writer != null)
                else
                {
                    // Loading starts here; the tag must come first, as it was written first.
                    string tag = reader.ReadString();
                    // Any other tag skips the whole room block and leaves the result false without
                    // raising an exception.
                    if (tag == UNIQUE_TAG)
                    {
                        #region ** DE-SERIALIZE THE DATA **
                        //Before we start adding machines,
                        //we must add these numbers in because the definition constructor uses them when being created.
                        size = reader.ReadInt32();
                        for (i = 0; i < size; i++)
                        {
                            mArcadeMachinesPlacedForTheFirstTime[i] = reader.ReadBoolean();
                        }
                        #endregion

                        num_machines = reader.ReadInt32();

                        for (i = 0; i < num_machines; i++)
                        {
                            string title = "";
                            int store_index = -1;

                            // The title is turned back into a store index by name; -1 means no
                            // store machine has that title.
                            title = reader.ReadString();
                            store_index = ArcadecraftGame.GetArcadeMachineStoreIndex_FromGameTitle(title);

                            // The position and rotation are read even for unknown titles, which
                            // keeps the stream aligned with the next record.
                            int grid_height = reader.ReadInt32();
                            int grid_width = reader.ReadInt32();
                            float rotation = reader.ReadSingle();

                            // Records whose title is not found are skipped, and no machine is
                            // added for them.
                            if (store_index != -1)
                            {
                                ArcadeMachineDefinition ad = ArcadecraftGame.GetArcadeMachine_FromStoreIndex(store_index);
                                if (ad != null)
                                {
                                    // Rebuilds the machine at its saved grid position and
                                    // rotation, priced at the definition's current purchase price.
                                    int index = AddArcadeMachine(ad, store_index, ad.mCurrentPurchasePrice, grid_height, grid_width, rotation,
                                        ArcadecraftGame.mSceneInterface, ArcadecraftGame.msWorldMatrix);
                                }
                            }
                        }//end for (i = 0; i < num_machines; i++)

                        #region This must happen after we've added a machine because we increment these variables in AddArcadeMachine().
                        // Read in the same order as written: two flags, the sequel group code, two
                        // highlight flags, power, cost, washroom index, two message flags and then
                        // the player index.
                        mSimDisabledBecauseUserHasNegativeFunds = reader.ReadBoolean();
                        mThereIsAMachineAtTheEntrance = reader.ReadBoolean();
                        mNextUniqueSequelGroupCode = reader.ReadInt32();
                        mHasHighlightedTheStorageRoom = reader.ReadBoolean();
                        mHasHighlightedTheHotSquare = reader.ReadBoolean();
                        mPower_MaxMachinesAllowedOnFloor = reader.ReadInt32();
                        mTotalCostOfMaintainingAllMachinesPerMonth = reader.ReadSingle();
                        mMachineIndexOnWashroomSquare = reader.ReadInt32();

                        mMessageDisplayedFor_GenresAreImportant = reader.ReadBoolean();
                        mMessageDisplayedFor_HiringHelp = reader.ReadBoolean();

                        ArcadecraftGame.mAvatarManager.mSignedInPlayerIndex = reader.ReadInt32();
                        #endregion

                        // After loading, the storage-room emissive pulse is switched on if any
                        // machine is waiting there.
                        if (AreThereAnyMachinesInTheStorageRoom())
                        {
                            ArcadecraftGame.mEnvironmentManager.StorageRoom_EnableEmmisiveMap();
                        }

                        successfully_serialized_data = true;

                    }
                }
            }
            catch
            {
                successfully_serialized_data = false;
            }


            // Each machine's own block follows the whole room block in the stream, in the same
            // order. Once one machine fails the flag stays false and the remaining machines are
            // not called.
            for (i = 0; i < num_machines; i++)
            {
                if (successfully_serialized_data)
                {
                    successfully_serialized_data = mArcadeMachines[i].Serialize(reader, writer, version_number);
                }
            }

            // The helper order is fixed and must be the same for save and load. For example, if
            // popularity fails, none of the later helpers are read and false is returned.
            if (successfully_serialized_data)
            {
                successfully_serialized_data = mArcadeRoomPopularity.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mSuperGamer.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mGameCollector.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mSalesman.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mHomeVersion.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mPowerFailure.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mAngryGamer.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mHotSquare.Serialize(reader, writer, version_number);
                if (successfully_serialized_data) successfully_serialized_data = mChangeBoy.Serialize(reader, writer, version_number);
            }

            return successfully_serialized_data;
        }

    }//end public partial class ArcadeRoom : ObjectEntity
}
