/*
 * Runs the arcade floor during play. It builds and tears down the room's helpers, pooled sign
 * models and repair icons, resets them for a new or resumed game, and drives them every frame.
 * Initialize creates the helpers before calling LoadContent, which needs the sequel grouping to
 * exist already. Update does nothing while mState is ARCADE_ROOM_STATE_NOT_IN_ARCADE, the state
 * that Initialize and Game_End set and SetArcadeRoomStateReady leaves. Each frame Update takes one
 * of two paths depending on whether the sim engine is on, and copies the grid selector's spin onto
 * the machine under it. Negative money stops the sim until funds recover, and calendar checks
 * raise seasonal and yearly bookkeeper dialogs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Effects;

namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        /// <summary>
        /// Sentinel for "no machine under the grid selector". It is stored in
        /// mCurrentMachineIndexAboveGridSelector and checked before that value is used to index
        /// mArcadeMachines.
        /// </summary>
        public const int INVALID_GRID_SELECTOR_INDEX = -1;
        /// <summary>
        /// Size of the pooled dollar-sign scene objects that LoadDollarSignAndClassicModels
        /// creates. Each one starts hidden.
        /// </summary>
        private const int MAX_DOLLAR_SIGN_MODELS = 4;
        private const int MAX_CLASSIC_SIGN_MODELS = 4;
        private const int BLUE_SCREEN_GRID_HEIGHT = 6;
        private const int BLUE_SCREEN_GRID_WIDTH = 6;
        private const float DUST_OFFSET_Y = -0.1f;
        private const int DUST_SIZE = 2;
        private const float CLOSER_TO_MACHINE_STANDING_DISTANCE = 0.33f;

        private const float CLOSER_TO_POPMACHINE_STANDING_DISTANCE = -0.1f;
        /// <summary>
        /// Subtracts a literal 0.33 rather than a named constant, so this evaluates to 0.0f. If the
        /// machine distance becomes 0.5 this becomes 0.17, not 0.
        /// </summary>
        private const float CLOSER_TO_JUKEBOX_STANDING_DISTANCE = CLOSER_TO_MACHINE_STANDING_DISTANCE - 0.33f;
        private const float CLOSER_TO_MACHINE_SITTING_WHEEL_DISTANCE = 0.18f;
        private const float CLOSER_TO_MACHINE_SITTING_JOYSTICK_DISTANCE = 1.0f;

        private const float FURTHER_FROM_PINBALL_MACHINE = 0.07f;
        private const float TWO_PLAYER_STANDUP_DISTANCE_APART = 0.25f;

        public const int MAX_STARS = 5;

        private const int MOVE_IN_PROGRESS_GRID_HEIGHT_POSITION = 0;
        private const int MOVE_IN_PROGRESS_GRID_WIDTH_POSITION = 0;

        private const int MAX_SECONDS_BEFORE_CHECKING_TO_MOVE_MACHINES_FROM_MOVE_IN_PROGRESS_TO_STORAGE_ROOM = 5;

        /// <summary>
        /// Public and read elsewhere. Update, IsArcadeRoomStateReady and the out-of-range check in
        /// Update all branch on it.
        /// </summary>
        public Actions mState;
        /// <summary>
        /// Created with an initial capacity of 40 in Game_StartNew and set to null in
        /// UnloadContent. Positions in this list are what mCurrentMachineIndexAboveGridSelector and
        /// PlayMusicFromJukeBox receive, so removing an entry shifts the indices after it.
        /// </summary>
        public List<ArcadeMachineEntity> mArcadeMachines;
        /// <summary>
        /// One flag per store machine, indexed by store index rather than by position in
        /// mArcadeMachines. Game_StartNew sizes it to the store count and clears every entry.
        /// </summary>
        private bool[] mArcadeMachinesPlacedForTheFirstTime;
        public PowerFailure mPowerFailure;
        

        #region -------->>> SPECIAL PLACES ON THE FLOOR
        private SuperGamer mSuperGamer;
        private GameCollector mGameCollector;
        private Salesman mSalesman;
        private HomeVersion mHomeVersion;
        #endregion

        #region -------->>> CHANGE BOY
        private ChangeBoy mChangeBoy;
        #endregion

        /// <summary>
        /// Order matters here: every helper is created and initialized before LoadContent runs,
        /// because LoadContent calls mSequelGrouping.ParseSequelGroupingChecks.
        /// </summary>
        public override void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, string path,
            Matrix worldmatrix)
        {
            ArcadecraftGame = arcadecraft_game;

            mArcadeRoomPopularity = new ArcadeRoomPopularity();
            mArcadeRoomPopularity.Initialize(arcadecraft_game, this);

            mArcadeRoomInfo = new ArcadeRoomInfo();
            mArcadeRoomInfo.Initialize(arcadecraft_game, this);

            mArcadeRoomMouseInput = new ArcadeRoomMouseInput();
            mArcadeRoomMouseInput.Initialize(arcadecraft_game, this);

            mSequelGrouping = new SequelGrouping();
            mSequelGrouping.Initialize(arcadecraft_game, this);

            mSuperGamer = new SuperGamer();
            mSuperGamer.Initialize(arcadecraft_game);

            mGameCollector = new GameCollector();
            mGameCollector.Initialize(arcadecraft_game);

            mSalesman = new Salesman();
            mSalesman.Initialize(arcadecraft_game);

            mHomeVersion = new HomeVersion();
            mHomeVersion.Initialize(arcadecraft_game);

            mPowerFailure = new PowerFailure();
            mPowerFailure.Initialize(arcadecraft_game, this);

            mAngryGamer = new AngryGamer();
            mAngryGamer.Initialize(arcadecraft_game, this);

            mChangeBoy = new ChangeBoy();
            mChangeBoy.Initialize(arcadecraft_game, this);

            mCurrentDollarSignModelIndex = 0;
            mCurrentClassicSignModelIndex = 0;

            // Keeps Update inert until the room is made ready.
            mState = Actions.ARCADE_ROOM_STATE_NOT_IN_ARCADE;

            // worldmatrix changes for an existing arcade machine - but this worldmatrix will get applied initially for the arcade room
            LoadContent(arcadecraft_game, sceneinterface, worldmatrix);

            // mGridSelector is only constructed inside LoadContent above, so this call has to come
            // after it.
            mGridSelector.LoadContent(arcadecraft_game, sceneinterface, worldmatrix);

            mArcadeRoomInfo.LoadContent();

            ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(Vector3.Zero);

            // -1 means no sequel check is queued for the next frame.
            mDoSequelCheckNextFrame_WithThisMachineIndex = -1;
            mNextUniqueSequelGroupCode = 0;
            mHasHighlightedTheStorageRoom = false;
            mIsHighlightingTheStorageRoom = false;
            mHasHighlightedTheHotSquare = false;
            mIsHighlightingTheHotSquare = false;
            mSaveGameWhenNoLongerEditingMachine = false;
            mTotalCostOfMaintainingAllMachinesPerMonth = 0.0f;
        }

        /// <summary>
        /// Moves the room out of ARCADE_ROOM_STATE_NOT_IN_ARCADE, so the next Update call starts
        /// driving the floor.
        /// </summary>
        public void SetArcadeRoomStateReady()
        {
            mState = Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
        }

        /// <summary>
        /// True for every state except ARCADE_ROOM_STATE_NOT_IN_ARCADE, editing included.
        /// </summary>
        public bool IsArcadeRoomStateReady()
        {
            return mState != Actions.ARCADE_ROOM_STATE_NOT_IN_ARCADE;
        }

        public override void SetDefaultObjectVisibilityOptions()
        {
            // The flags are combined with bitwise OR, so the scene object is rendered and casts
            // shadows while being marked immaterial.
            SceneObject.Visibility = ObjectVisibility.Immaterial | ObjectVisibility.Rendered | ObjectVisibility.Shadowed;

            ArcadecraftGame.mEnvironmentManager.SetDefaultObjectVisibilityOptions_ForEnvironment();
        }

        /// <summary>
        /// Builds the room's own child objects: the grid selector, the hot square, the washroom
        /// square and both visualizers. It then loads the sign pools, the repair icon textures and
        /// the content of the special floor visitors.
        /// </summary>
        public override void LoadContent(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, Matrix worldmatrix)
        {
            mGridSelector = new GridSelector();
            mGridSelector.Initialize(ArcadecraftGame, sceneinterface, "Models/GridSelector", worldmatrix);

            mHotSquare = new HotSquare();
            mHotSquare.Initialize(ArcadecraftGame, sceneinterface, "Models/HotSquare", worldmatrix);
            mHotSquare.LoadContent(arcadecraft_game, sceneinterface, worldmatrix);

            mWashroomSquare = new WashroomSquare();
            mWashroomSquare.Initialize(ArcadecraftGame, this);

            mArcadeRoomVisualizer = new ArcadeRoomVisualizer();
            mArcadeRoomVisualizer.Initialize(arcadecraft_game, this);
            mArcadeRoomVisualizer.LoadContent();

            mArcadeMachineVisualizer = new ArcadeMachineVisualizer();
            mArcadeMachineVisualizer.Initialize(arcadecraft_game);
            mArcadeMachineVisualizer.LoadContent();

            // mSequelGrouping is set up in Initialize, so LoadContent cannot run before Initialize
            // has created it.
            bool sequels_verified = mSequelGrouping.ParseSequelGroupingChecks();

            LoadDollarSignAndClassicModels();

            #region -------->>> REMINDER QUESTS

            //Reminder Quest - Basic
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_CONTROL_PANEL, "Textures/RepairIcons/JoystickRepair");
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_COIN_SLOT_JAMMED, "Textures/RepairIcons/CoinSlotRepair");
            
            //Reminder Quest - Medium
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_POWER_SUPPLY, "Textures/RepairIcons/PowerRepair");
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_MONITOR, "Textures/RepairIcons/MonitorRepair");
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_MOTHERBOARD, "Textures/RepairIcons/MotherBoardRepair");
            
            //Reminder Quest - Advanced
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_OUT_OF_SODA, "Textures/RepairIcons/PopMachineRepair");

            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_COIN_BOX_FULL, "Textures/RepairIcons/FullMoney");
            ArcadecraftGame.JustLoadObjectProperly(ref mRepairIcon_POWER_OUTAGE, "Textures/RepairIcons/BlackoutRepair");
            
            #endregion

            mSuperGamer.LoadContent();
            mGameCollector.LoadContent();
            mSalesman.LoadContent();
            mHomeVersion.LoadContent();

            // After loading, the room entity keeps no model or scene object of its own.
            Model = null;
            SceneObject = null;
        }

        /// <summary>
        /// Starts from empty lists, because each loop indexes with ii right after Add. With
        /// leftover entries, [ii] would point at an older object instead of the new one. The same
        /// content path is loaded on every pass, and each pass wraps mesh 0 in a fresh SceneObject.
        /// That object is submitted with automatic updates and then hidden with
        /// ObjectVisibility.None, so four copies of each sign wait unseen until shown.
        /// </summary>
        private void LoadDollarSignAndClassicModels()
        {
            for (int ii = 0; ii < MAX_DOLLAR_SIGN_MODELS; ii++)
            {
                Model model = ArcadecraftGame.mContentRepository.Load<Model>("Models/DollarSign");
                ModelMesh mesh = model.Meshes[0];
                SceneObject scene_object = new SceneObject(mesh);
                mDollarSignModels.Add(scene_object);

                mDollarSignModels[ii].World = ArcadecraftGame.msWorldMatrix;
                mDollarSignModels[ii].UpdateType = UpdateType.Automatic;
                ArcadecraftGame.mSceneInterface.ObjectManager.Submit(mDollarSignModels[ii]);

                mDollarSignModels[ii].Visibility = ObjectVisibility.None;
            }

            for (int ii = 0; ii < MAX_CLASSIC_SIGN_MODELS; ii++)
            {
                Model model = ArcadecraftGame.mContentRepository.Load<Model>("Models/ClassicSign");
                ModelMesh mesh = model.Meshes[0];
                SceneObject scene_object = new SceneObject(mesh);
                mClassicSignModels.Add(scene_object);

                mClassicSignModels[ii].World = ArcadecraftGame.msWorldMatrix;
                mClassicSignModels[ii].UpdateType = UpdateType.Automatic;
                ArcadecraftGame.mSceneInterface.ObjectManager.Submit(mClassicSignModels[ii]);

                mClassicSignModels[ii].Visibility = ObjectVisibility.None;
            }
        }

        /// <summary>
        /// Releases children in a fixed order. Guarded members are unloaded and set to null. Each
        /// machine is unloaded before the list is cleared and dropped, and every repair texture is
        /// disposed before its reference is cleared.
        /// </summary>
        public override void UnloadContent()
        {
            if (mGridSelector != null)
            {
                mGridSelector.UnloadContent();
                mGridSelector = null;
            }

            if (mHotSquare != null)
            {
                mHotSquare.UnloadContent();
                mHotSquare = null;
            }

            if (mWashroomSquare != null)
            {
                mWashroomSquare = null;
            }

            if (mArcadeRoomVisualizer != null)
            {
                mArcadeRoomVisualizer.UnloadContent();
                mArcadeRoomVisualizer = null;
            }

            if (mArcadeMachineVisualizer != null)
            {
                mArcadeMachineVisualizer.UnloadContent();
                mArcadeMachineVisualizer = null;
            }

            // Clears the shared shadow model collections held on the game object as part of
            // leaving the room.
            ArcadecraftGame.mUnderShadowModels = null;
            ArcadecraftGame.mCabinetShadowModels = null;
            
            if (mArcadeMachines != null)
            {
                for (int ii = 0; ii < mArcadeMachines.Count; ii++)
                {
                    mArcadeMachines[ii].UnloadContent();
                }
                mArcadeMachines.Clear();
                mArcadeMachines = null;
            }

            // These loops set each slot to null but leave the list count unchanged.
            for (int ii = 0; ii < mDollarSignModels.Count; ii++)
            {
                mDollarSignModels[ii] = null;
            }

            for (int ii = 0; ii < mClassicSignModels.Count; ii++)
            {
                mClassicSignModels[ii] = null;
            }

            #region -------->>> REMINDER QUESTS

            if (mRepairIcon_CONTROL_PANEL != null)
            {
                mRepairIcon_CONTROL_PANEL.Dispose();
                mRepairIcon_CONTROL_PANEL = null;
            }
            if (mRepairIcon_COIN_SLOT_JAMMED != null)
            {
                mRepairIcon_COIN_SLOT_JAMMED.Dispose();
                mRepairIcon_COIN_SLOT_JAMMED = null;
            }
            if (mRepairIcon_POWER_SUPPLY != null)
            {
                mRepairIcon_POWER_SUPPLY.Dispose();
                mRepairIcon_POWER_SUPPLY = null;
            }
            if (mRepairIcon_MONITOR != null)
            {
                mRepairIcon_MONITOR.Dispose();
                mRepairIcon_MONITOR = null;
            }
            if (mRepairIcon_MOTHERBOARD != null)
            {
                mRepairIcon_MOTHERBOARD.Dispose();
                mRepairIcon_MOTHERBOARD = null;
            }
            if (mRepairIcon_OUT_OF_SODA != null)
            {
                mRepairIcon_OUT_OF_SODA.Dispose();
                mRepairIcon_OUT_OF_SODA = null;
            }
            if (mRepairIcon_COIN_BOX_FULL != null)
            {
                mRepairIcon_COIN_BOX_FULL.Dispose();
                mRepairIcon_COIN_BOX_FULL = null;
            }
            if (mRepairIcon_POWER_OUTAGE != null)
            {
                mRepairIcon_POWER_OUTAGE.Dispose();
                mRepairIcon_POWER_OUTAGE = null;
            }

            #endregion

            mSequelGrouping = null;

            // Unlike the members above, these calls have no null check and rely on LoadContent
            // having created each object.
            mSuperGamer.UnloadContent();
            mSuperGamer = null;

            mGameCollector.UnloadContent();
            mGameCollector = null;

            mSalesman.UnloadContent();
            mSalesman = null;

            mHomeVersion.UnloadContent();
            mHomeVersion = null;

            mPowerFailure.UnloadContent();
            mPowerFailure = null;
        }

        /// <summary>
        /// Pairs with ReloadAfterEnviornmentChange. Both sign lists are emptied by removing the
        /// front entry until the count is zero, which gives LoadDollarSignAndClassicModels the
        /// empty lists it relies on when the reload builds them again.
        /// </summary>
        public void ResetBeforeEnviornmentChange()
        {
            while (mDollarSignModels.Count > 0)
            {
                mDollarSignModels.RemoveAt(0);
            }

            while (mClassicSignModels.Count > 0)
            {
                mClassicSignModels.RemoveAt(0);
            }

            mGridSelector.ResetBeforeEnviornmentChange();
            mHotSquare.ResetBeforeEnviornmentChange();
        }

        /// <summary>
        /// Rebuilds the four hidden copies of each sign, then lets the grid selector and hot square
        /// restore themselves.
        /// </summary>
        public void ReloadAfterEnviornmentChange()
        {
            LoadDollarSignAndClassicModels();

            mGridSelector.ReloadAfterEnviornmentChange();
            mHotSquare.ReloadAfterEnviornmentChange();
        }

        public override void Enable()
        {
        }

        public override void Disable()
        {
        }

        /// <summary>
        /// Called once per new month. Only month 7 raises a dialog: the summer chapter.
        /// </summary>
        public void NewMonthStarting(GameTime game_time)
        {
            int month = ArcadecraftGame.GetCurrentMonth();

            if (month == 7)
            {
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ITS_SUMMER_TIME, game_time);
            }

        }

        public void NewMonthEnding(GameTime game_time)
        {            
        }

        /// <summary>
        /// The new machine list is created before Game_StartNewOrResume runs, and the per-game
        /// flags are reset after it. Because of that order, values set here win over anything that
        /// call does.
        /// </summary>
        public override void Game_StartNew(GameTime game_time)
        {
            if (mArcadeMachines != null)
            {
                mArcadeMachines.Clear();
                mArcadeMachines = null;
            }

            // 40 is only the starting capacity; the list grows past it as machines are added.
            mArcadeMachines = new List<ArcadeMachineEntity>(40);

            Game_StartNewOrResume(game_time);

            int num_arcade_machines_available = ArcadecraftGame.GetNumArcadeMachinesAvailableInStore();

            // Its length is fixed by the store count at the moment a new game starts.
            mArcadeMachinesPlacedForTheFirstTime = new bool[num_arcade_machines_available];

            for (int ii = 0; ii < num_arcade_machines_available; ii++)
            {
                mArcadeMachinesPlacedForTheFirstTime[ii] = false;

                ArcadeMachineDefinition arcade_machine_def = ArcadecraftGame.GetArcadeMachine_FromStoreIndex(ii);

                if (arcade_machine_def != null)
                {
                    // Every store definition that exists is set to show no machine indicator. Null
                    // definitions are skipped.
                    arcade_machine_def.SetMachineIndicator(ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY);
                }
            }

            mSimDisabledBecauseUserHasNegativeFunds = false;
            mThereIsAMachineAtTheEntrance = false;
            mNextUniqueSequelGroupCode = 0;
            mHasHighlightedTheStorageRoom = false;
            mIsHighlightingTheStorageRoom = false;
            mHasHighlightedTheHotSquare = false;
            mIsHighlightingTheHotSquare = false;
            mSaveGameWhenNoLongerEditingMachine = false;
            mTotalCostOfMaintainingAllMachinesPerMonth = 0.0f;
            mNextUniqueMachineIdentifier = 0;
            SetDefaultPowerBox();
            // -1 marks that no machine index is on the washroom square, matching the other index
            // sentinels in this class.
            mMachineIndexOnWashroomSquare = -1;
            mMessageDisplayedFor_GenresAreImportant = false;
            mMessageDisplayedFor_HiringHelp = false;
            mNumMachinesOnFloor_ExcludingStorageRoom = 0;

            mGridSelector.Game_StartNew(game_time);
            mHotSquare.Game_StartNew(game_time);
            mWashroomSquare.Game_StartNew(game_time);

            mArcadeRoomPopularity.Game_StartNew(game_time);

            mSuperGamer.Game_StartNew(game_time);
            mGameCollector.Game_StartNew(game_time);
            mSalesman.Game_StartNew(game_time);
            mAngryGamer.Game_StartNew(game_time);
            mHomeVersion.Game_StartNew(game_time);
            mPowerFailure.Game_StartNew(game_time);
            mChangeBoy.Game_StartNew(game_time);

            mArcadeRoomMouseInput.Game_StartNew(game_time);

            // Runs last, after the grid selector and every helper have been reset for the new
            // game.
            SelectAppropriateGridSelector();
        }

        /// <summary>
        /// Game_StartNewOrResume runs first, so the selector index and timers are reset before the
        /// machines resume.
        /// </summary>
        public override void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            for (int ii = 0; ii < mArcadeMachines.Count; ii++)
            {
                mArcadeMachines[ii].Game_Resume(game_time);

                if (mArcadeMachines[ii].IsActive())
                {
                    // Only active jukeboxes restart their music. The argument is the jukebox's
                    // position in mArcadeMachines, not its store index.
                    if (mArcadeMachines[ii].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                    {
                        ArcadecraftGame.PlayMusicFromJukeBox(ii);
                    }
                }
            }

            if (mSimDisabledBecauseUserHasNegativeFunds)
            {
                ArcadecraftGame.DisableSimEngine();
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__USER_HAS_NEGATIVE_FUNDS, game_time);
            }
            else
            {
                ArcadecraftGame.EnableSimEngine();
            }

            // The storage room's emissive map is turned on only when at least one machine sits in
            // the storage room.
            if (AreThereAnyMachinesInTheStorageRoom())
            {
                ArcadecraftGame.mEnvironmentManager.StorageRoom_EnableEmmisiveMap();
            }

            mGridSelector.Game_Resume(game_time);
            mHotSquare.Game_Resume(game_time);
            mWashroomSquare.Game_Resume(game_time);

            mArcadeRoomPopularity.Game_Resume(game_time);

            mSuperGamer.Game_Resume(game_time);
            mGameCollector.Game_Resume(game_time);
            mSalesman.Game_Resume(game_time);
            mAngryGamer.Game_Resume(game_time);
            mHomeVersion.Game_Resume(game_time);
            mPowerFailure.Game_Resume(game_time);
            mChangeBoy.Game_Resume(game_time);

            mArcadeRoomMouseInput.Game_Resume(game_time);

            SelectAppropriateGridSelector();

            // Update copies the selector's spin onto the machine under it every frame. Seeding
            // both the selector's rotation and its spin from the machine keeps the machine from
            // snapping to a stale selector angle on the first frame.
            if (mCurrentMachineIndexAboveGridSelector != INVALID_GRID_SELECTOR_INDEX)
            {
                float spin = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetRotation();
                mGridSelector.SetRotation(spin);
                mGridSelector.SetSpin(spin);
            }
        }

        /// <summary>
        /// Shared reset for both entry paths. It clears the selector index, the grid movement
        /// timer, the highlight flags, any queued sequel check and both seasonal flags. Because the
        /// seasonal flags are cleared here, a resumed game can show the fall or Christmas dialog
        /// again in the same year.
        /// </summary>
        public override void Game_StartNewOrResume(GameTime game_time)
        {
            mCurrentMachineIndexAboveGridSelector = INVALID_GRID_SELECTOR_INDEX;
            mGridMovementAllowedTimer = TimeSpan.Zero;
            ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(Vector3.Zero);
            mIsHighlightingTheStorageRoom = false;
            mIsHighlightingTheHotSquare = false;
            mDoSequelCheckNextFrame_WithThisMachineIndex = -1;
            mSeasonalMessageDisplayedForThisYear_FALL = false;
            mSeasonalMessageDisplayedForThisYear_CHRISTMAS = false;

            // Clears the negative-funds latch, so HandleNegativeFunds re-evaluates the current
            // balance from scratch on the next frame.
            mSimDisabledBecauseUserHasNegativeFunds = false;

            ArcadecraftGame.CenterMouse();
        }

        /// <summary>
        /// The change boy is forced to stop emptying before anything else is torn down. The helpers
        /// then end, walls reappear, the 3D ambience cue stops, and the state returns to
        /// not-in-arcade, which turns Update into a no-op.
        /// </summary>
        public override void Game_End(GameTime game_time)
        {
            bool force_change_boy_to_stop_emptying = true;
            ArcadecraftGame.ChangeBoy_ForceEndEmptyingCurrentMachine(force_change_boy_to_stop_emptying);

            mGridSelector.Game_End(game_time);
            mHotSquare.Game_End(game_time);
            mWashroomSquare.Game_End(game_time);
            mPowerFailure.Game_End(game_time);
            ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(Vector3.Zero);
            mCurrentMachineIndexAboveGridSelector = INVALID_GRID_SELECTOR_INDEX;

            ArcadecraftGame.mEnvironmentManager.ShowAllWalls();

            ArcadecraftGame.mcAudioManager.Stop3DCue("ArcadeAmbience");

            //after this line we are out of the arcade, no more 3d sounds
            mCurrentMachineIndexAboveGridSelector = INVALID_GRID_SELECTOR_INDEX;

            mState = Actions.ARCADE_ROOM_STATE_NOT_IN_ARCADE;
        }

        public void HideWallsOnGameStartOrResume()
        {
            ArcadecraftGame.mEnvironmentManager.HideWallsOnGameStartOrResume();
        }

        /// <summary>
        /// Branches on IsSimEngineEnabled. With the sim off, only machines, the grid selector,
        /// negative-funds handling, the change boy, any queued sequel check and a visualizer are
        /// updated. With the sim on, visitors, popularity, the hot square, earnings, seasonal
        /// messages and storage moves are updated as well.
        /// </summary>
        public override void Update(GameTime game_time)
        {
            if (mState == Actions.ARCADE_ROOM_STATE_NOT_IN_ARCADE)
            {
            }
            else
            {
                if (mCurrentMachineIndexAboveGridSelector != INVALID_GRID_SELECTOR_INDEX)
                {
                    //CURRENTLY THIS CAN HAPPEN IF WE REMOVE THE MACHINE THE GRID SELECTOR IS HOVERING OVER, PROBABLY FIND A BETTER WAY TO HANDLE THIS THOUGH!
                    if (mCurrentMachineIndexAboveGridSelector < 0 || mCurrentMachineIndexAboveGridSelector >= mArcadeMachines.Count)
                    {
                        // Dropping the index also backs the selector out of editing and the room
                        // out of editing-a-machine, so neither waits on a machine that is no
                        // longer in the list.
                        mCurrentMachineIndexAboveGridSelector = INVALID_GRID_SELECTOR_INDEX;
                        if (mGridSelector.mState == GridSelector.Actions.GRIDSELECTOR_EDITING)
                        {
                            mGridSelector.mState = GridSelector.Actions.GRIDSELECTOR_ACTIVE;
                        }

                        if (mState == Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
                        {
                            mState = Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
                        }
                    }
                }

                if (!ArcadecraftGame.IsSimEngineEnabled())
                {
                    for (int ii = 0; ii < mArcadeMachines.Count; ii++)
                    {
                        mArcadeMachines[ii].Update(game_time);
                    }

                    if (mCurrentMachineIndexAboveGridSelector != INVALID_GRID_SELECTOR_INDEX)
                    {
                        // The grid selector owns the rotation. Its spin is pushed onto the machine
                        // under it each frame, and a null entry at that index clears the selection
                        // instead.
                        float spin = mGridSelector.GetSpin();
                        
                        if (mArcadeMachines[mCurrentMachineIndexAboveGridSelector] != null)
                        {
                            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetRotation(spin);
                        }
                        else
                        {
                            mCurrentMachineIndexAboveGridSelector = INVALID_GRID_SELECTOR_INDEX;
                        }
                    }

                    HandleNegativeFunds(game_time);
                    mGridSelector.Update(game_time);
                    mChangeBoy.Update(game_time);

                    // A queued sequel check runs once, one frame after it was requested, and is
                    // then reset to -1 even if it threw.
                    if (mDoSequelCheckNextFrame_WithThisMachineIndex != -1)
                    {
                        try
                        {
                            DoSequelCheck(mDoSequelCheckNextFrame_WithThisMachineIndex, game_time);
                        }
                        catch //happens rarely when we move a selected machine as fast as we can up into the air and back into the floor and let go
                        {
                        }
                        mDoSequelCheckNextFrame_WithThisMachineIndex = -1;
                    }

                    // Shows the machine visualizer while a machine is selected and the room
                    // visualizer otherwise, never both in the same frame.
                    if (mCurrentMachineIndexAboveGridSelector != INVALID_GRID_SELECTOR_INDEX)
                    {
                        mArcadeMachineVisualizer.Update(game_time);
                    }
                    else
                    {
                        mArcadeRoomVisualizer.Update(game_time);
                    }
                }
                else
                {
                    // Unlike the sim-off path, this call has no try/catch around it.
                    if (mDoSequelCheckNextFrame_WithThisMachineIndex != -1)
                    {
                        DoSequelCheck(mDoSequelCheckNextFrame_WithThisMachineIndex, game_time);
                        mDoSequelCheckNextFrame_WithThisMachineIndex = -1;
                    }

                    HandleNegativeFunds(game_time);
                    mSuperGamer.Update(game_time);
                    mGameCollector.Update(game_time);
                    mSalesman.Update(game_time);
                    mHomeVersion.Update(game_time);
                    mPowerFailure.Update(game_time);
                    mChangeBoy.Update(game_time);

                    if (mCurrentMachineIndexAboveGridSelector != INVALID_GRID_SELECTOR_INDEX)
                    {
                        float spin = mGridSelector.GetSpin();
                        // Indexes mArcadeMachines directly, relying on the range check at the top
                        // of Update to have cleared an out-of-range index.
                        mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetRotation(spin);
                    }

                    mGridSelector.Update(game_time);
                    mHotSquare.Update(game_time);
                    mAngryGamer.Update(game_time);

                    mArcadeRoomPopularity.CALCULATION_UpdateArcadePopularity(game_time);

                    for (int ii = 0; ii < mArcadeMachines.Count; ii++)
                    {
                        mArcadeMachines[ii].Update(game_time);
                    }

                    // Runs after every machine's Update for this frame.
                    AddTotalEarningsThisFrame();

                    if (mCurrentMachineIndexAboveGridSelector != INVALID_GRID_SELECTOR_INDEX)
                    {
                        mArcadeMachineVisualizer.Update(game_time);
                    }
                    else
                    {
                        mArcadeRoomVisualizer.Update(game_time);
                    }

                    DisplaySeasonalMessage(game_time);
                    
                    // Runs last in the frame, after all the per-frame updates above.
                    UpdateMachinesFrom_MovingInProgress_To_StorageRoom(game_time);
                }
            }
        }

        /// <summary>
        /// Each flag is set as soon as its window is entered, whether or not the dialog is shown,
        /// so each window is checked once until the flags are cleared. The fall test needs both
        /// month 9–10 and day 15–30. For example, month 9 day 20 passes, while month 10 day 5 fails
        /// the day test.
        /// </summary>
        private void DisplaySeasonalMessage(GameTime game_time)
        {
            int month = ArcadecraftGame.GetCurrentMonth();
            int day = ArcadecraftGame.GetCurrentDay();

            if ((mSeasonalMessageDisplayedForThisYear_FALL == false)
            &&  (month >= 9 && day >= 15 && month <= 10 && day <= 30))
            {
                mSeasonalMessageDisplayedForThisYear_FALL = true;

                // The fall dialog is skipped when the pumpkin object is already visible, meaning
                // its visibility is anything other than None.
                if (ArcadecraftGame.mEnvironmentManager.GetThePumpkinObject().Visibility == ObjectVisibility.None)
                {
                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__ENTERING_FALL_SEASON, game_time);
                }
            }

            // Same pattern for the Christmas window: month 11 or 12 with day 15 to 24. Month 12
            // day 25 falls outside it.
            if ((mSeasonalMessageDisplayedForThisYear_CHRISTMAS == false)
            &&  (month >= 11 && day >= 15 && month <= 12 && day <= 24))
            {
                mSeasonalMessageDisplayedForThisYear_CHRISTMAS = true;

                bool exists = DoesTheChristmasTreeExistOnTheFloor();
                if (exists == false)
                {
                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__ENTERING_CHRISTMAS_SEASON, game_time);
                }
            }
        }

        /// <summary>
        /// The final-year dialog takes precedence; the other yearly dialog can fire only when this
        /// is not the final year's first day.
        /// </summary>
        public void NewYearStarting(GameTime game_time)
        {
            //Reset seasonal flags at the start of each year
            mSeasonalMessageDisplayedForThisYear_FALL = false;
            mSeasonalMessageDisplayedForThisYear_CHRISTMAS = false;

            if (IsTheBeginningOfTheFinalYear())
            {
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_TECHNICALLY_OVER, game_time);
            }
            else if (ArcadecraftGame.GetCurrentYear() == 1986 && ArcadecraftGame.GetCurrentMonth() == 1 && ArcadecraftGame.GetCurrentDay() == 1)
            {
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__1984_INDUSTRY_NO_LONGER_TAKING_A_HIT, game_time);
            }
        }

        /// <summary>
        /// True on month 1 day 1 of any year, the final one included.
        /// </summary>
        public bool IsTheBeginningOfTheYear_AnyYear()
        {
            if (ArcadecraftGame.GetCurrentMonth() == 1 && ArcadecraftGame.GetCurrentDay() == 1)
            {
                return true;
            }
            return false;
        }

        public bool IsTheBeginningOfTheFinalYear()
        {
            //note, 1987 is the last year, 7 years from 1981
            if (ArcadecraftGame.GetCurrentYear() == 1987 && ArcadecraftGame.GetCurrentMonth() == 1 && ArcadecraftGame.GetCurrentDay() == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same day test as IsTheBeginningOfTheYear_AnyYear, except that the first day of the
        /// final year returns false.
        /// </summary>
        public bool IsTheBeginningOfTheYear_ButNotTheFinalYear()
        {
            if (IsTheBeginningOfTheFinalYear()) //never return true on the final year!!!
            {
                return false;
            }

            if (ArcadecraftGame.GetCurrentMonth() == 1 && ArcadecraftGame.GetCurrentDay() == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses mSimDisabledBecauseUserHasNegativeFunds as a latch, so each crossing acts once, not
        /// every frame. At a balance of -5 the first frame stops the sim and raises a dialog, and
        /// later negative frames do nothing. A balance of exactly 0 counts as recovered, because
        /// the test is strictly less than zero.
        /// </summary>
        private void HandleNegativeFunds(GameTime game_time)
        {
            if (ArcadecraftGame.GetCurrentCurrency() < 0.0f)
            {
                if (mSimDisabledBecauseUserHasNegativeFunds == false)
                {
                    ArcadecraftGame.DisableSimEngine();
                    mSimDisabledBecauseUserHasNegativeFunds = true;

                    // The super gamer and all non-custom avatars are disabled, and all audio
                    // except music is stopped, while the sim is halted.
                    ArcadecraftGame.DisableSuperGamerAvatar();
                    ArcadecraftGame.DisableAllAvatars_ExceptForCustomAvatars();

                    ArcadecraftGame.mcAudioManager.StopAllAudioExceptMusic();

                    mHotSquare.Disable();

                    // Picks between two outcomes. If the hole cannot be escaped, the score is
                    // added, saved and marked as no longer pending, then the game-over dialog
                    // appears. Otherwise the recoverable negative-funds dialog is shown.
                    if (AreWeInAHoleWeCantGetOutOf(game_time))
                    {
                        ArcadecraftGame.AddScoreToList();
                        bool lose_score_if_not_good_enough = true;
                        ArcadecraftGame.SaveScore(lose_score_if_not_good_enough);
                        // Cleared right after SaveScore so the same score is not saved a second
                        // time.
                        ArcadecraftGame.SetGameNeedsToSaveScores(false);
                        ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_CANT_GET_OUT_OF_THE_HOLE, game_time);
                    }
                    else
                    {
                        ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__USER_HAS_NEGATIVE_FUNDS, game_time);
                    }
                }
            }
            else
            {
                // Recovery only undoes the sim stop and announces positive funds. The hot square,
                // avatars and audio stopped above are not restored here.
                if (mSimDisabledBecauseUserHasNegativeFunds == true)
                {
                    mSimDisabledBecauseUserHasNegativeFunds = false;

                    ArcadecraftGame.EnableSimEngine();

                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__USERS_FUNDS_ARE_POSITIVE_AGAIN, game_time);
                }
            }
        }
    }
}
