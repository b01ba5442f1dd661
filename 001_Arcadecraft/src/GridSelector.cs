/*
 * Drives the cursor that picks cells on the arcade room's floor grid, and maintains the per-cell
 * occupancy codes that machines and chairs write into that grid. The grid is the game's
 * mEnvironmentManager.mArcadeRoomGridLayout array, indexed [height, width]. This class reads and
 * rewrites it in place, while the three selector meshes (one, two and three squares) live on the
 * game object and are only shown, hidden, colored and transformed here. Each Update slides the
 * selector's world position toward the chosen cell, eases the displayed spin toward the target
 * angle and rebuilds the mesh transforms. Callers can ask CanSelectorMove* or the rotation checks
 * whether a footprint's cells are free, and ToggleGridSpacesAsBeingOccupiedWithMachine adds or
 * removes a machine and its chairs by stepping each cell's code up or down.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    /// <summary>
    /// Most state lives outside this object: the grid array and the three selector SceneObjects
    /// belong to the game object stored by Initialize, so every method here that touches them needs
    /// that reference to be set first.
    /// </summary>
    public class GridSelector : ObjectEntity
    {
        /// <summary>
        /// Written only by Game_StartNewOrResume and DropMachine (ACTIVE) and by PickupMachine
        /// (EDITING); no code shown here reads it back.
        /// </summary>
        public enum Actions
        {
            GRIDSELECTOR_ACTIVE,
            GRIDSELECTOR_EDITING,
            Count
        };

        /// <summary>
        /// Loaded in LoadContent and handed to SetGridSelectorColor as diffuse maps; each stays
        /// null until LoadContent runs and again after UnloadContent.
        /// </summary>
        Texture2D mBlueTexture;
        Texture2D mRedTexture;
        Texture2D mGreenTexture;

        /// <summary>
        /// Public so other systems can see whether a machine is picked up; it does not change any
        /// logic inside this class.
        /// </summary>
        public Actions mState;

        /// <summary>
        /// World units per grid cell on X (width) and Z (height); cell index 3 maps to world 300
        /// before the half-cell offset added in UpdatePosition.
        /// </summary>
        public const int GRID_UNIT_WIDTH = 100;
        public const int GRID_UNIT_HEIGHT = 100;

        /// <summary>
        /// Half a cell (50), added to X and Z so the selector sits in the middle of a cell rather
        /// than on its corner; static fields initialised from the constants above.
        /// </summary>
        static public int GRID_UNIT_WIDTH_DIV_2 = GRID_UNIT_WIDTH / 2;
        static public int GRID_UNIT_HEIGHT_DIV_2 = GRID_UNIT_HEIGHT / 2;

        /// <summary>
        /// Only the game object is used; the scene interface, path and matrix arguments are
        /// ignored. Calling ReloadAfterEnviornmentChange here loads the selector models if none
        /// exist yet and leaves all three hidden.
        /// </summary>
        public override void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, string path, Matrix worldmatrix)
        {
            ArcadecraftGame = arcadecraft_game;
            ReloadAfterEnviornmentChange();
        }

        /// <summary>
        /// Records which of the three selector meshes is current. INVALID means none has been
        /// picked yet; the color and translation methods treat INVALID the same as three squares
        /// because it falls to their final else branch.
        /// </summary>
        private enum eActiveGridSelector
        {
            ACTIVE_GRID_SELECTOR__INVALID = 0,
            ACTIVE_GRID_SELECTOR__ONE_SQUARE,
            ACTIVE_GRID_SELECTOR__TWO_SQUARES,
            ACTIVE_GRID_SELECTOR__THREE_SQUARES,
        };

        /// <summary>
        /// The numeric order matters: floor states sit strictly between MACHINE_ON_FLOOR_START (2)
        /// and MACHINE_ON_FLOOR_END (12), storage states strictly between MACHINE_IN_STORAGE_START
        /// (13) and MACHINE_IN_STORAGE_END (24), and several methods test membership with &gt; and
        /// &lt; on those markers. STORAGE (14) itself falls inside the storage range, so a bare
        /// storage cell counts as storage.
        /// </summary>
        public enum eGridType
        {
            GRID_TYPE__EMPTY = 0,
            GRID_TYPE__WALL,
            GRID_TYPE__MACHINE_ON_FLOOR_START,
            GRID_TYPE__MACHINE,
            GRID_TYPE__MACHINES_1_CHAIR,
            GRID_TYPE__MACHINES_2_CHAIRS,
            GRID_TYPE__MACHINES_3_CHAIRS,
            GRID_TYPE__MACHINES_4_CHAIRS,
            GRID_TYPE__MACHINE_OVER_1_CHAIR,
            GRID_TYPE__MACHINE_OVER_2_CHAIRS,
            GRID_TYPE__MACHINE_OVER_3_CHAIRS,
            GRID_TYPE__MACHINE_OVER_4_CHAIRS,
            GRID_TYPE__MACHINE_ON_FLOOR_END,
            GRID_TYPE__MACHINE_IN_STORAGE_START,
            GRID_TYPE__STORAGE,
            GRID_TYPE__MACHINE_IN_STORAGE,
            GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE,
            GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE,
            GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE,
            GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE,
            GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR,
            GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS,
            GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS,
            GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS,
            GRID_TYPE__MACHINE_IN_STORAGE_END,
            GRID_TYPE__MOVE_IN_PROGRESS,
            count
        };

        /// <summary>
        /// Starts as INVALID so the first SetGridSelector_* call always takes effect instead of
        /// returning early.
        /// </summary>
        private eActiveGridSelector mCurrentActiveGridSelector = eActiveGridSelector.ACTIVE_GRID_SELECTOR__INVALID;

        /// <summary>
        /// Target facing in degrees. RotateSelector_* keeps it at 0, 90, 180 or 270, and the
        /// footprint and rotation checks compare it with == against exactly those values.
        /// </summary>
        public float mCurrentRotation = 0.0f;
        /// <summary>
        /// The angle actually drawn for the two- and three-square meshes; CalculateRotation moves
        /// it toward mCurrentRotation a little each frame.
        /// </summary>
        public float mCurrentSpin = 0.0f;
        /// <summary>
        /// Chooses which way CalculateRotation eases mCurrentSpin; set by the last RotateSelector_*
        /// call and cleared in SetupGridSelector.
        /// </summary>
        private bool mIsSpinningClockwise = false;

        //Height & Width placements are in gird units!
        //Multiply count of grid units for desired placements!
        public int mCurrentGridSelectorPlacement_Width = 0;
        public int mCurrentGridSelectorPlacement_Height = 0;

        /// <summary>
        /// Unlike the cell indices above, these are world units (index times 100). They trail the
        /// target index during a slide and equal index * unit size once the selector has arrived.
        /// </summary>
        public int mMovingGridSelectorPlacement_Width = 0;
        public int mMovingGridSelectorPlacement_Height = 0;
        /// <summary>
        /// World units moved per UpdatePosition call; a slide of one 100-unit cell takes 10 calls.
        /// </summary>
        private int SELECTOR_MOVE_SPEED = 10;

        /// <summary>
        /// TEXT_POSITION_X/Y are fractions of screen size for where the debug grid starts;
        /// TEXT_NEXT_CHAR and TEXT_LINE_CARRIAGE are the pixel spacing between columns and rows.
        /// CalculateRotation also uses TEXT_POSITION_Y (0.6) as its spin rate.
        /// </summary>
        const float TEXT_POSITION_X = (0.45f);
        const float TEXT_POSITION_Y = (0.6f);
        const float TEXT_NEXT_CHAR = 60.0f;
        const float TEXT_LINE_CARRIAGE = 20.0f;

        /// <summary>
        /// Fractions of screen width and height for the single debug info line drawn above the
        /// grid.
        /// </summary>
        const float GRID_HEIGHT_WIDTH_INFO_X = 0.445f;
        const float GRID_HEIGHT_WIDTH_INFO_Y = 0.57f;

        /// <summary>
        /// Marks all three selector objects as rendered. ReloadAfterEnviornmentChange follows this
        /// with Disable, which hides them again, so the net visibility comes from whichever call
        /// runs last.
        /// </summary>
        public override void SetDefaultObjectVisibilityOptions()
        {
            SetDefaultObjectVisibilityOptions_OneSquare();
            SetDefaultObjectVisibilityOptions_TwoSquares();
            SetDefaultObjectVisibilityOptions_ThreeSquares();
        }

        private void SetDefaultObjectVisibilityOptions_OneSquare()
        {
            this.ArcadecraftGame.mGridSelector_OneSquare.Visibility = ObjectVisibility.Rendered;
        }

        private void SetDefaultObjectVisibilityOptions_TwoSquares()
        {
            this.ArcadecraftGame.mGridSelector_TwoSquares.Visibility = ObjectVisibility.Rendered;
        }

        private void SetDefaultObjectVisibilityOptions_ThreeSquares()
        {
            this.ArcadecraftGame.mGridSelector_ThreeSquares.Visibility = ObjectVisibility.Rendered;
        }

        public override void LoadContent(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, Matrix worldmatrix)
        {
            // Create the textures
            mBlueTexture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Models/GridSelectorBlue_CM");
            mRedTexture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Models/GridSelectorRed_CM");
            mGreenTexture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Models/GridSelectorGreen_CM");
        }

        public override void UnloadContent()
        {
            // Unload the textures
            if (mBlueTexture != null)
            {
                mBlueTexture.Dispose();
                mBlueTexture = null;
            }

            if (mRedTexture != null)
            {
                mRedTexture.Dispose();
                mRedTexture = null;
            }

            if (mGreenTexture != null)
            {
                mGreenTexture.Dispose();
                mGreenTexture = null;
            }
        }

        /// <summary>
        /// Drops every reference to the selector models so the next ReloadAfterEnviornmentChange
        /// sees all three as null and loads them again.
        /// </summary>
        public void ResetBeforeEnviornmentChange()
        {
            Model = null;
            SceneObject = null;
            this.ArcadecraftGame.mGridSelector_OneSquare = null;
            this.ArcadecraftGame.mGridSelector_TwoSquares = null;
            this.ArcadecraftGame.mGridSelector_ThreeSquares = null;
        }

        /// <summary>
        /// Loads models only when all three references are null, then returns to the INVALID
        /// selector and hides everything. Any non-null reference skips the load, so a partial set
        /// is kept as is.
        /// </summary>
        public void ReloadAfterEnviornmentChange()
        {
            // So, after a saved room is returned to, only [ Environment, Room, and GridSelector ] is called, (Machines, Memorabilia, Staff, Scene Info) are not called since the game is saved and not started - new!

            if (this.ArcadecraftGame.mGridSelector_OneSquare == null &&
                this.ArcadecraftGame.mGridSelector_TwoSquares == null &&
                this.ArcadecraftGame.mGridSelector_ThreeSquares == null)
            {
                // Expected to fill the three game-side selector references; everything after this
                // line dereferences them.
                this.ArcadecraftGame.LoadGridSelectorModels();
                Model = null;
                SceneObject = null;
            }

            // Resetting to INVALID lets the next SetGridSelector_* call run fully instead of
            // returning early because it believes it is already active.
            mCurrentActiveGridSelector = eActiveGridSelector.ACTIVE_GRID_SELECTOR__INVALID;
            SetDefaultObjectVisibilityOptions();
            Disable();
        }

        /// <summary>
        /// Applies the blue texture to whichever mesh is active. The final else also covers
        /// INVALID, so before a selector is chosen the three-square mesh is the one recolored; the
        /// Red and Green variants below follow the same branching.
        /// </summary>
        public void SetGridSelector_Blue()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__ONE_SQUARE)
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_OneSquare, mBlueTexture);
            }
            else if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_TwoSquares, mBlueTexture);
            }
            else
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_ThreeSquares, mBlueTexture);
            }
        }

        public void SetGridSelector_Red()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__ONE_SQUARE)
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_OneSquare, mRedTexture);
            }
            else if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_TwoSquares, mRedTexture);
            }
            else
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_ThreeSquares, mRedTexture);
            }
        }

        public void SetGridSelector_Green()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__ONE_SQUARE)
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_OneSquare, mGreenTexture);
            }
            else if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_TwoSquares, mGreenTexture);
            }
            else
            {
                SetGridSelectorColor(this.ArcadecraftGame.mGridSelector_ThreeSquares, mGreenTexture);
            }
        }

        /// <summary>
        /// Only the first renderable mesh is touched, and only when its effect is a
        /// BaseMaterialEffect; any other effect type leaves the mesh unchanged without an error. A
        /// null texture here (before LoadContent) would simply be assigned.
        /// </summary>
        void SetGridSelectorColor(SceneObject grid_object, Texture2D texture)
        {
            // Get the renderable mesh
            RenderableMesh mesh = grid_object.RenderableMeshes[0];

            // Is this the right kind of effect?
            if (mesh.Effect is BaseMaterialEffect)
            {
                // Cast and set the texture
                (mesh.Effect as BaseMaterialEffect).DiffuseMapTexture = texture;
            }
        }

        /// <summary>
        /// Early return when already active avoids re-showing the mesh. Otherwise it shows the
        /// one-square mesh and hides the other two, and each hide also moves Position to zero,
        /// which UpdatePosition later overwrites.
        /// </summary>
        public void SetGridSelector_OneSquare()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__ONE_SQUARE)
            {
                return;
            }

            // The selector is recorded before the meshes change so color calls made right after
            // (as in SetupGridSelector) target the right mesh.
            mCurrentActiveGridSelector = eActiveGridSelector.ACTIVE_GRID_SELECTOR__ONE_SQUARE;
            SetDefaultObjectVisibilityOptions_OneSquare();
            DisableGridSelector_TwoSquares();
            DisableGridSelector_ThreeSquares();
        }

        public void SetGridSelector_TwoSquares()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                return;
            }

            mCurrentActiveGridSelector = eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES;
            SetDefaultObjectVisibilityOptions_TwoSquares();
            DisableGridSelector_OneSquare();
            DisableGridSelector_ThreeSquares();
        }

        public void SetGridSelector_ThreeSquares()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__THREE_SQUARES)
            {
                return;
            }

            mCurrentActiveGridSelector = eActiveGridSelector.ACTIVE_GRID_SELECTOR__THREE_SQUARES;
            SetDefaultObjectVisibilityOptions_ThreeSquares();
            DisableGridSelector_OneSquare();
            DisableGridSelector_TwoSquares();
        }

        /// <summary>
        /// Stores the angle with no range or step check; the footprint logic only handles 0, 90,
        /// 180 and 270, so other values make the two-square checks test fewer cells.
        /// </summary>
        public void SetRotation(float machine_rot)
        {
            mCurrentRotation = machine_rot;
        }

        public float GetRotation()
        {
            return mCurrentRotation;
        }

        /// <summary>
        /// Setting spin equal to rotation skips the eased turn in CalculateRotation; setting it
        /// apart makes the next frames animate toward the rotation.
        /// </summary>
        public void SetSpin(float machine_spin)
        {
            mCurrentSpin = machine_spin;
        }

        public float GetSpin()
        {
            return mCurrentSpin;
        }

        /// <summary>
        /// Resets the selector, then clears every placed item from the grid while keeping walls,
        /// empty cells and the storage area. Floor machine and chair codes (3 to 11) become EMPTY
        /// and storage codes (14 to 23) become STORAGE; other codes, such as MOVE_IN_PROGRESS, are
        /// left untouched.
        /// </summary>
        public override void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
            for (int height = 0; height < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT; ++height)
            {
                for (int width = 0; width < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH; ++width)
                {
                    // Empty and wall cells are skipped up front since neither range below contains
                    // them.
                    if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] != eGridType.GRID_TYPE__EMPTY &&
                        this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] != eGridType.GRID_TYPE__WALL)
                    {
                        // Strict comparisons keep the range markers themselves out. For example,
                        // MACHINE_OVER_2_CHAIRS (9) lies between 2 and 12 and is cleared to EMPTY,
                        // while MACHINES_3_CHAIRS_IN_STORAGE (18) lies between 13 and 24 and
                        // returns to STORAGE.
                        if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] > eGridType.GRID_TYPE__MACHINE_ON_FLOOR_START &&
                            this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] < eGridType.GRID_TYPE__MACHINE_ON_FLOOR_END)
                        {
                            this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__EMPTY;
                        }
                        else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] > eGridType.GRID_TYPE__MACHINE_IN_STORAGE_START &&
                                 this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] < eGridType.GRID_TYPE__MACHINE_IN_STORAGE_END)
                        {
                            this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__STORAGE;
                        }
                    }
                }
            }
        }

        public override void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /// <summary>
        /// Shared by new and resumed games; only the grid clearing in Game_StartNew differs between
        /// them.
        /// </summary>
        public override void Game_StartNewOrResume(GameTime game_time)
        {
            mState = Actions.GRIDSELECTOR_ACTIVE;
            // Must be INVALID before SetupGridSelector, or SetGridSelector_OneSquare could return
            // early and leave the one-square mesh hidden after a previous Disable.
            mCurrentActiveGridSelector = eActiveGridSelector.ACTIVE_GRID_SELECTOR__INVALID;

            SetupGridSelector(game_time);
        }

        /// <summary>
        /// Hides all three meshes; the grid array is not touched.
        /// </summary>
        public override void Game_End(GameTime game_time)
        {
            Disable();
        }

        /// <summary>
        /// Runs every frame; the slide, the spin and the mesh transforms are all advanced inside
        /// UpdatePosition.
        /// </summary>
        public override void Update(GameTime game_time)
        {
            // Update the position of the GridSelector
            UpdatePosition(game_time);
        }

        /// <summary>
        /// Order matters: the one-square selector is made active before the blue texture is
        /// applied, because the color call picks its mesh from the active selector.
        /// </summary>
        private void SetupGridSelector(GameTime game_time)
        {
            SetGridSelector_OneSquare();
            SetGridSelector_Blue();

            // This is a bit dumb at this point. However, even though the arcade is smaller than the
            // number of mMaxNumWidthUnits and mMaxNumHeightUnits, those should still be used for max index purposes
            mCurrentGridSelectorPlacement_Width = this.ArcadecraftGame.mEnvironmentManager.DEFAULT_GRID_PLACEMENT_WIDTH;
            mCurrentGridSelectorPlacement_Height = this.ArcadecraftGame.mEnvironmentManager.DEFAULT_GRID_PLACEMENT_HEIGHT;
            // Setting the trailing world position equal to the target means the selector appears
            // at the default cell at once instead of sliding there from wherever it was.
            mMovingGridSelectorPlacement_Width = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
            mMovingGridSelectorPlacement_Height = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;
            // Called before rotation and spin are zeroed below, so this frame's mesh transforms
            // still use the old spin; the next Update applies zero.
            UpdatePosition(game_time);

            mCurrentRotation = 0.0f;
            mCurrentSpin = 0.0f;
            mIsSpinningClockwise = false;
        }

        /// <summary>
        /// Eases the trailing world position toward the target cell by SELECTOR_MOVE_SPEED per call
        /// on each axis, writes Position, rebuilds mesh transforms and bounds, and updates audio.
        /// Example: target width 3 (300) with moving width 250 adds 10 on each call, reaching 300
        /// on the fifth call, then the half-cell offset puts X at 350.
        /// </summary>
        private void UpdatePosition(GameTime game_time)
        {
            // Calculate the positioning of the Grid Selector
            Vector3 new_position = Position;
            // Default position is the target cell; the blocks below replace an axis with the
            // trailing value only while that axis is still sliding.
            new_position.X = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
            new_position.Z = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;

            // Becomes true only on the call where an axis arrives and is clamped, not on calls
            // where nothing moved.
            bool new_animation_position_snap = false;
            // Moving toward a smaller index: step down, and clamp on overshoot so the trailing
            // value never passes the target (for example 205 minus 10 gives 195, which is clamped
            // to 200).
            if (mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT < mMovingGridSelectorPlacement_Height)
            {
                mMovingGridSelectorPlacement_Height -= SELECTOR_MOVE_SPEED;
                if (mMovingGridSelectorPlacement_Height <= mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT)
                {
                    new_animation_position_snap = true;
                    mMovingGridSelectorPlacement_Height = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;
                }

                new_position.Z = mMovingGridSelectorPlacement_Height;
            }

            // The mirror case toward a larger index; at most one of the two height blocks moves on
            // a call, since each compares against the same target.
            if (mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT > mMovingGridSelectorPlacement_Height)
            {
                mMovingGridSelectorPlacement_Height += SELECTOR_MOVE_SPEED;

                if (mMovingGridSelectorPlacement_Height >= mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT)
                {
                    new_animation_position_snap = true;
                    mMovingGridSelectorPlacement_Height = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;
                }

                new_position.Z = mMovingGridSelectorPlacement_Height;
            }

            // Width is eased independently of height, so a diagonal change moves both axes on the
            // same calls.
            if (mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH < mMovingGridSelectorPlacement_Width)
            {
                mMovingGridSelectorPlacement_Width -= SELECTOR_MOVE_SPEED;

                if (mMovingGridSelectorPlacement_Width <= mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH)
                {
                    new_animation_position_snap = true;
                    mMovingGridSelectorPlacement_Width = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
                }

                new_position.X = mMovingGridSelectorPlacement_Width;
            }

            if (mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH > mMovingGridSelectorPlacement_Width)
            {
                mMovingGridSelectorPlacement_Width += SELECTOR_MOVE_SPEED;

                if (mMovingGridSelectorPlacement_Width >= mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH)
                {
                    new_animation_position_snap = true;
                    mMovingGridSelectorPlacement_Width = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
                }

                new_position.X = mMovingGridSelectorPlacement_Width;
            }


            // Offset the position a half size unit on both X & Z (since middle of environment is N/A, and each grid space counts back/to 0,0) - but don't have the viewer see that ~hidden~ position
            new_position.X += GRID_UNIT_WIDTH_DIV_2;
            new_position.Z += GRID_UNIT_HEIGHT_DIV_2;

            // Position has to be set before CalculateRotation, which builds every mesh translation
            // from it.
            Position = new_position;
            // Bounds are recalculated after this call so they reflect the transforms it has just
            // written.
            CalculateRotation(game_time);
            this.ArcadecraftGame.mGridSelector_OneSquare.CalculateBounds();
            this.ArcadecraftGame.mGridSelector_TwoSquares.CalculateBounds();
            this.ArcadecraftGame.mGridSelector_ThreeSquares.CalculateBounds();

            UpdateAudio();

            // Only a slide that finishes on this call triggers the cursor sync;
            // SnapSelectorIntoFinalMovePosition makes the values equal beforehand, so a snap does
            // not set this flag.
            if (new_animation_position_snap)
            {
                // For now, if this is a machine in edit mode, put the cursor where the machine is!
                if (this.ArcadecraftGame.IsMachineBeingEdited())
                {
                    this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetCursorToMachinePosition();
                }
            }
        }

        /// <summary>
        /// True while either trailing world coordinate still differs from target index times unit
        /// size; used by the Move* methods to decide whether to restart the slide.
        /// </summary>
        public bool IsSelectorMovingIntoPosition()
        {
            return (mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT != mMovingGridSelectorPlacement_Height ||
                    mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH != mMovingGridSelectorPlacement_Width);
        }

        /// <summary>
        /// Jumps the trailing values to the target and applies them at once, so the selector stops
        /// sliding in a single call.
        /// </summary>
        public void SnapSelectorIntoFinalMovePosition(GameTime game_time)
        {
            mMovingGridSelectorPlacement_Height = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;
            mMovingGridSelectorPlacement_Width = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
            UpdatePosition(game_time);
        }
        
        private void CalculatePosition()
        {

        }

        /// <summary>
        /// Eases the displayed spin toward the target rotation at TEXT_POSITION_Y (0.6) degrees per
        /// millisecond, about 9.6 degrees on a 16 ms frame, then rebuilds all three mesh transforms
        /// from Position. Only the two- and three-square meshes get the Y spin; the one-square mesh
        /// only gets the X tilt.
        /// </summary>
        private void CalculateRotation(GameTime game_time)
        {
            // Set the rotaion speed for a clockwise animation
            if (mIsSpinningClockwise)
            {
                // Normal clockwise case: spin is above the target, so it counts down and is
                // clamped to the target on overshoot.
                if (mCurrentSpin > mCurrentRotation)
                {
                    mCurrentSpin -= game_time.ElapsedGameTime.Milliseconds * TEXT_POSITION_Y;

                    if (mCurrentSpin < mCurrentRotation)
                        mCurrentSpin = mCurrentRotation;
                }
                else
                {
                    // Wrap case: turning clockwise from 0 to 270 leaves spin below the target.
                    // Spin keeps decreasing through negative angles, and once it passes -90 (the
                    // same facing as 270) it jumps to 270, so the turn looks like a single quarter
                    // turn.
                    if (mCurrentRotation != mCurrentSpin && mCurrentRotation == 270)
                    {
                        mCurrentSpin -= game_time.ElapsedGameTime.Milliseconds * TEXT_POSITION_Y;

                        if (mCurrentSpin < -90)
                            mCurrentSpin = mCurrentRotation;
                    }
                    else
                    {
                        // Don't know about you, but I don't like that visual weirdness...
                        mCurrentSpin = mCurrentRotation;
                    }
                }  
            }
            else
            {
                // Counter-clockwise mirror: spin counts up and is clamped at the target.
                if (mCurrentSpin < mCurrentRotation)
                {
                    mCurrentSpin += game_time.ElapsedGameTime.Milliseconds * TEXT_POSITION_Y;

                    if (mCurrentSpin > mCurrentRotation)
                        mCurrentSpin = mCurrentRotation;
                }
                else
                {
                    // Wrap case for 270 to 0: spin climbs past 360 (the same facing as 0) and then
                    // jumps to 0.
                    if (mCurrentRotation != mCurrentSpin && mCurrentRotation == 0)
                    {
                        mCurrentSpin += game_time.ElapsedGameTime.Milliseconds * TEXT_POSITION_Y;

                        if (mCurrentSpin > 360)
                            mCurrentSpin = mCurrentRotation;
                    }
                    else
                    {
                        // Don't know about you, but I don't like that visual weirdness...
                        mCurrentSpin = mCurrentRotation;
                    }
                }
            }
            
            // Apply rotation animation around y axis
            RenderableMesh mesh = this.ArcadecraftGame.mGridSelector_OneSquare.RenderableMeshes[0];
            // Matrix order is rotation first, then translation, so each mesh turns about its own
            // origin before being moved to the selector's position.
            Matrix newWorldTranslation = Matrix.CreateTranslation(Position);
            Matrix matrix = Matrix.CreateRotationX(-1.57f);
            mesh.MeshToObject = matrix * newWorldTranslation;

            // Spin is in degrees and converted to radians here; the X tilt of -1.57 is already in
            // radians.
            mesh = this.ArcadecraftGame.mGridSelector_TwoSquares.RenderableMeshes[0];
            newWorldTranslation = Matrix.CreateTranslation(Position);
            matrix = Matrix.CreateRotationX(-1.57f);
            matrix *= Matrix.CreateRotationY(MathHelper.ToRadians(mCurrentSpin));
            mesh.MeshToObject = matrix * newWorldTranslation;

            mesh = this.ArcadecraftGame.mGridSelector_ThreeSquares.RenderableMeshes[0];
            newWorldTranslation = Matrix.CreateTranslation(Position);
            matrix = Matrix.CreateRotationX(-1.57f);
            matrix *= Matrix.CreateRotationY(MathHelper.ToRadians(mCurrentSpin));
            mesh.MeshToObject = matrix * newWorldTranslation;
        }

        public override void Enable()
        {

        }

        /// <summary>
        /// Hides all three meshes and resets their transforms to the origin; each helper also sets
        /// the shared Position to zero.
        /// </summary>
        public override void Disable()
        {
            DisableGridSelector_OneSquare();
            DisableGridSelector_TwoSquares();
            DisableGridSelector_ThreeSquares();
        }

        private void DisableGridSelector_OneSquare()
        {
            // Position is this entity's own position, shared by all three meshes, so hiding any
            // one selector also moves the others' reference point until the next UpdatePosition.
            Position = Vector3.Zero;
            RenderableMesh mesh = this.ArcadecraftGame.mGridSelector_OneSquare.RenderableMeshes[0];
            Matrix newWorldTranslation = Matrix.CreateTranslation(Position);
            mesh.MeshToObject = newWorldTranslation;
            this.ArcadecraftGame.mGridSelector_OneSquare.Visibility = ObjectVisibility.None;
        }

        private void DisableGridSelector_TwoSquares()
        {
            Position = Vector3.Zero;
            RenderableMesh mesh = this.ArcadecraftGame.mGridSelector_TwoSquares.RenderableMeshes[0];
            Matrix newWorldTranslation = Matrix.CreateTranslation(Position);
            mesh.MeshToObject = newWorldTranslation;
            this.ArcadecraftGame.mGridSelector_TwoSquares.Visibility = ObjectVisibility.None;
        }

        private void DisableGridSelector_ThreeSquares()
        {
            Position = Vector3.Zero;
            RenderableMesh mesh = this.ArcadecraftGame.mGridSelector_ThreeSquares.RenderableMeshes[0];
            Matrix newWorldTranslation = Matrix.CreateTranslation(Position);
            mesh.MeshToObject = newWorldTranslation;
            this.ArcadecraftGame.mGridSelector_ThreeSquares.Visibility = ObjectVisibility.None;
        }

        /// <summary>
        /// Zeroes target and displayed angle together, so no spin animation plays.
        /// </summary>
        public void DEBUG_AddArcadeMachine()
        {
            mCurrentRotation = 0.0f;
            mCurrentSpin = 0.0f;
        }

        /// <summary>
        /// Snapping first makes sure the picked-up item starts from the exact target cell rather
        /// than from a mid-slide position.
        /// </summary>
        public void PickupMachine(GameTime game_time)
        {
            mState = Actions.GRIDSELECTOR_EDITING;
            // Update the selector position
            SnapSelectorIntoFinalMovePosition(game_time);
        }

        /// <summary>
        /// Same snap as PickupMachine, returning the state to ACTIVE.
        /// </summary>
        public void DropMachine(GameTime game_time)
        {
            mState = Actions.GRIDSELECTOR_ACTIVE;
            SnapSelectorIntoFinalMovePosition(game_time);
        }

        /// <summary>
        /// Changes only the target index, with no range check here; CanSelectorMoveUp is the check
        /// this class offers for the cell above. Update then slides the mesh there.
        /// </summary>
        public void MoveGridSelectorUp()
        {
            // When the selector is at rest, the trailing value is synced to the current cell
            // before the index changes so the slide starts from there; during a slide it is kept,
            // so a second key press continues from mid-slide.
            if (! IsSelectorMovingIntoPosition())
            {
                mMovingGridSelectorPlacement_Height = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;
            }
            
            mCurrentGridSelectorPlacement_Height--;
        }

        public void MoveGridSelectorDown()
        {
            if (!IsSelectorMovingIntoPosition())
            {
                mMovingGridSelectorPlacement_Height = mCurrentGridSelectorPlacement_Height * GRID_UNIT_HEIGHT;
            }
            
            mCurrentGridSelectorPlacement_Height++;
        }

        public void MoveGridSelectorLeft()
        {
            if (!IsSelectorMovingIntoPosition())
            {
                mMovingGridSelectorPlacement_Width = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
            }

            mCurrentGridSelectorPlacement_Width--;
        }

        public void MoveGridSelectorRight()
        {
            if (!IsSelectorMovingIntoPosition())
            {
                mMovingGridSelectorPlacement_Width = mCurrentGridSelectorPlacement_Width * GRID_UNIT_WIDTH;
            }

            mCurrentGridSelectorPlacement_Width++;
        }

        /// <summary>
        /// Returns whether a cell may be entered. Out-of-range indices, walls and MOVE_IN_PROGRESS
        /// are always refused; the flags then add machine cells, a lone single-chair cell, and bare
        /// storage to the refusals.
        /// </summary>
        public bool IsVirtualGridPositionAvailable(int height, int width, bool check_for_machines_as_well, bool include_storage_room, bool include_single_chair)
        {
            // Before indexing into the grid array, make sure this is a valid position!
            if (width < 0 || height < 0 ||
                width >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH ||
                height >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT)
            {
                // The range check comes first because every later test indexes the array.
                return false;
            }

            // Walls are refused whatever the flags say.
            if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__WALL)
            {
                return false;
            }

            // Cells marked MOVE_IN_PROGRESS are refused whatever the flags say.
            if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MOVE_IN_PROGRESS)
            {
                return false;
            }


            // Refuses any code that includes a machine, on the floor or in storage, plus chair
            // cells holding two or more chairs. MACHINES_1_CHAIR is not in this list; it is
            // covered by include_single_chair below.
            if (check_for_machines_as_well)
            {
                // Don't check just one bit, check any machines AS WELL!
                if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_4_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_2_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_3_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_4_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_2_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_3_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_4_CHAIRS ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE ||
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE)
                {
                    return false;
                }
            }

            // With include_single_chair false (as in all four CanSelectorMove* methods), a cell
            // holding one chair counts as free.
            if (include_single_chair)
            {
                // If asked, check for a single machines chair, and then make sure that returns unavailable as well.
                if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_1_CHAIR)
                {
                    return false;
                }
            }

            // Only bare STORAGE is refused here; storage cells holding items pass this test and
            // are caught, if at all, by the machine check above.
            if (!include_storage_room)
            {
                if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__STORAGE)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the cells that would be newly covered after moving one row up. For one square
        /// that is only the cell above. For two squares the footprint depends on rotation: 0 also
        /// covers the row below, 90 the column to the right, 180 the row above, and 270 the column
        /// to the left. For example, at 180 it checks (h-1,w) and (h-2,w). Any grid_spaces value
        /// other than 1 or 2 passes with no cell checked.
        /// </summary>
        public bool CanSelectorMoveUp(int grid_spaces, bool check_for_machines_as_well)
        {
            bool include_storage_room = true;
            bool include_single_chair = false;
            bool is_movement_valid = true;

            int height = mCurrentGridSelectorPlacement_Height;
            int width = mCurrentGridSelectorPlacement_Width;
            
            // At rotation 0 the second square is below the anchor, so after moving up, the only
            // newly covered cell is directly above.
            if (grid_spaces == 1 ||
                (grid_spaces == 2 && mCurrentRotation == 0))
            {
                height--;
                is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
            }

            if (is_movement_valid)
            {
                // Each later block re-reads the anchor, because height and width may have been
                // changed by an earlier block.
                if (grid_spaces == 2 && mCurrentRotation == 180.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height--;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        height--;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                // At 90 the footprint is (h,w) and (h,w+1), so moving up covers (h-1,w) and
                // (h-1,w+1).
                if (grid_spaces == 2 && mCurrentRotation == 90.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height--;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        width++;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                // At 270 the footprint extends to w-1, so moving up covers (h-1,w) and (h-1,w-1).
                if (grid_spaces == 2 && mCurrentRotation == 270.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height--;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        width--;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }
            
            return is_movement_valid;
        }

        /// <summary>
        /// Mirror of CanSelectorMoveUp for one row down. At rotation 0 the second square is below
        /// the anchor, so both h+1 and h+2 are tested; at 180 it is above, so only h+1 is newly
        /// covered.
        /// </summary>
        public bool CanSelectorMoveDown(int grid_spaces, bool check_for_machines_as_well)
        {
            bool include_storage_room = true;
            bool include_single_chair = false;
            bool is_movement_valid = true;

            int height = mCurrentGridSelectorPlacement_Height;
            int width = mCurrentGridSelectorPlacement_Width;

            // For rotation 0 this first test of h+1 is repeated by the next block, which also
            // tests h+2; both must pass.
            if (grid_spaces == 1 ||
                (grid_spaces == 2 && mCurrentRotation == 0))
            {
                height++;
                is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
            }
            
            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 0)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        height++;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                // At 180 the second square at h-1 moves onto the anchor's old cell, so only h+1
                // needs checking.
                if (grid_spaces == 2 && mCurrentRotation == 180.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                }
            }

            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 90.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        width++;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 270.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    height++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        width--;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            return is_movement_valid;
        }

        /// <summary>
        /// Column version of the same rule: at 90 the second square is to the right, so only w-1 is
        /// new; at 270 it is to the left, so w-1 and w-2 are checked; at 0 and 180 both cells of
        /// the vertical pair shift left, so (h,w-1) plus (h+1,w-1) or (h-1,w-1) are checked.
        /// </summary>
        public bool CanSelectorMoveLeft(int grid_spaces, bool check_for_machines_as_well)
        {
            bool include_storage_room = true;
            bool include_single_chair = false;
            bool is_movement_valid = true;

            int height = mCurrentGridSelectorPlacement_Height;
            int width = mCurrentGridSelectorPlacement_Width;

            // Starts with the single cell to the left, which is also all that a 90-degree
            // two-square footprint needs.
            if (grid_spaces == 1 ||
                (grid_spaces == 2 && mCurrentRotation == 90.0f))
            {
                width--;
                is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
            }
            
            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 270.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    width--;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        width--;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 0)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    width--;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        height++;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 180.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    width--;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        height--;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            return is_movement_valid;
        }

        /// <summary>
        /// Mirror of CanSelectorMoveLeft: at 270 only w+1 is new, at 90 both w+1 and w+2, and at 0
        /// or 180 the shifted vertical pair (h,w+1) with (h+1,w+1) or (h-1,w+1).
        /// </summary>
        public bool CanSelectorMoveRight(int grid_spaces, bool check_for_machines_as_well)
        {
            bool include_storage_room = true;
            bool include_single_chair = false;
            bool is_movement_valid = true;

            int height = mCurrentGridSelectorPlacement_Height;
            int width = mCurrentGridSelectorPlacement_Width;

            if (grid_spaces == 1 ||
                (grid_spaces == 2 && mCurrentRotation == 270.0f))
            {
                width++;
                is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
            }
            
            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 90.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    width++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        width++;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 0)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    width++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        height++;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            if (is_movement_valid)
            {
                if (grid_spaces == 2 && mCurrentRotation == 180.0f)
                {
                    height = mCurrentGridSelectorPlacement_Height;
                    width = mCurrentGridSelectorPlacement_Width;

                    width++;
                    is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    if (is_movement_valid)
                    {
                        height--;
                        is_movement_valid = IsVirtualGridPositionAvailable(height, width, check_for_machines_as_well, include_storage_room, include_single_chair);
                    }
                }
            }

            return is_movement_valid;
        }

        /// <summary>
        /// True for codes 14 to 23, which covers bare STORAGE too, so an empty storage cell also
        /// returns true. There is no range check, so out-of-range indices throw.
        /// </summary>
        public bool IsMachineInStorageRoom(int height, int width)
        {
            return (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] > eGridType.GRID_TYPE__MACHINE_IN_STORAGE_START &&
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] < eGridType.GRID_TYPE__MACHINE_IN_STORAGE_END);
        }

        /// <summary>
        /// These single-cell queries index the array directly, so callers must pass in-range
        /// indices.
        /// </summary>
        public bool IsGridSpaceTypeEmpty(int height, int width)
        {
            return (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__EMPTY);
        }

        public bool DoesGridSpaceTypeContainWall(int height, int width)
        {
            return (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__WALL);
        }

        /// <summary>
        /// Uses the same 14 to 23 range test as IsMachineInStorageRoom, so the two always agree.
        /// </summary>
        public bool DoesGridSpaceTypeStorageRoom(int height, int width)
        {
            return (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] > eGridType.GRID_TYPE__MACHINE_IN_STORAGE_START &&
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] < eGridType.GRID_TYPE__MACHINE_IN_STORAGE_END);
        }

        public int GetCurrentGridHeightPosition()
        {
            return mCurrentGridSelectorPlacement_Height;
        }

        public int GetCurrentGridWidthPosition()
        {
            return mCurrentGridSelectorPlacement_Width;
        }

        /// <summary>
        /// Writes the code as given, bypassing the step-up and step-down rules used by the toggle
        /// helpers.
        /// </summary>
        public  void SetGridSpaceType(int height, int width, eGridType type)
        {
            this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = type;
        }

        public eGridType GetGridSpaceType(int height, int width)
        {
            return this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width];
        }

        /// <summary>
        /// Adds (mark_spot true) or removes a machine footprint. The anchor cell always changes as
        /// a machine. Enclosed sit-downs, single-player machines with a chair and pinball also
        /// change the next cell in the facing direction (0: h+1, 90: w+1, 180: h-1, 270: w-1), and
        /// that cell is treated as a chair for the chair type. The cocktail type instead puts
        /// chairs on both sides. For example, a cocktail at (4,5) with rotation 0 marks (4,5) as
        /// machine and steps (3,5) and (5,5) up one chair.
        /// </summary>
        public void ToggleGridSpacesAsBeingOccupiedWithMachine(ArcadeMachineDefinition.Types machine_type, bool mark_spot, float machine_rotation, int height, int width)
        {
            // All machines use the center position & occupy at least 1 grid space
            // Set legacy default value
            bool is_cocktail_machines_chair = false;
            // The anchor always takes the machine path, even for chair-carrying types, so its code
            // becomes MACHINE or MACHINE_OVER_n_CHAIRS.
            _ToggleGridSpacesHelper(machine_type, mark_spot, height, width, is_cocktail_machines_chair);

            // If the machine occupies more grid spaces, go and change those grid spaces as well, but only on a rotation of 0/90/180/270 which are the only
            // valid orientations
            if (machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED ||
                machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR ||
                machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE)
            {
                // For the chair type, the second cell uses the chair counters, so repeated
                // placements stack (one chair to two chairs, and so on) instead of overwriting.
                is_cocktail_machines_chair = ((machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR) ? true : false);
                // Only exact quarter angles are handled; any other value adds or removes just the
                // anchor cell.
                if (machine_rotation == 0.0f)
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height + 1, width, is_cocktail_machines_chair);
                }
                else if (machine_rotation == 90.0f)
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height, width + 1, is_cocktail_machines_chair);
                }
                else if (machine_rotation == 180.0f)
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height - 1, width, is_cocktail_machines_chair);
                }
                else if (machine_rotation == 270.0f)
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height, width - 1, is_cocktail_machines_chair);
                }
                else
                {
                    // Oh no - cannot get here!

                }
            }
            else if (machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
            {
                // The pair of chairs goes along the height axis at 0 or 180 and along the width
                // axis at 90 or 270.
                is_cocktail_machines_chair = true;
                if (machine_rotation == 0.0f ||
                    machine_rotation == 180.0f)
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height - 1, width, is_cocktail_machines_chair);
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height + 1, width, is_cocktail_machines_chair);
                }
                else
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height, width - 1, is_cocktail_machines_chair);
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height, width + 1, is_cocktail_machines_chair);
                }
            }
            else if (machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
            {
                is_cocktail_machines_chair = true;
                if (machine_rotation == 0.0f ||
                    machine_rotation == 180.0f)
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height - 1, width, is_cocktail_machines_chair);
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height + 1, width, is_cocktail_machines_chair);
                }
                else
                {
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height, width - 1, is_cocktail_machines_chair);
                    _ToggleGridSpacesHelper(machine_type, mark_spot, height, width + 1, is_cocktail_machines_chair);
                }
            }
        }

        /// <summary>
        /// Places a machine on a floor cell, keeping any chair count: EMPTY becomes MACHINE and
        /// MACHINES_n_CHAIRS becomes MACHINE_OVER_n_CHAIRS. Any other code, including a cell that
        /// already has a machine, is left unchanged.
        /// </summary>
        private void PlaceMachineOnFloor(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__EMPTY)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MOVE_IN_PROGRESS)
            {
                // A move-in-progress cell keeps that marker rather than becoming a machine.
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MOVE_IN_PROGRESS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_4_CHAIRS;
            }
            else
            {

            }
        }

        /// <summary>
        /// Storage counterpart of PlaceMachineOnFloor: bare STORAGE becomes MACHINE_IN_STORAGE and
        /// storage chair counts become the matching MACHINE_IN_STORAGE_OVER_n_CHAIRS; other codes
        /// are left unchanged.
        /// </summary>
        private void PlaceMachineInStorageRoom(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS;
            }
            else
            {

            }
        }

        /// <summary>
        /// Adds one chair to a floor cell. Chair counts step 1 to 4 with or without a machine on
        /// top (MACHINES_2_CHAIRS becomes MACHINES_3_CHAIRS, MACHINE becomes MACHINE_OVER_1_CHAIR).
        /// At four chairs, or for codes not listed, such as MACHINE_OVER_4_CHAIRS, the cell is left
        /// unchanged.
        /// </summary>
        private void PlaceChairOnFloor(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__EMPTY)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MOVE_IN_PROGRESS)
            {
                // A move-in-progress cell becomes a one-chair cell, the same as an empty one.
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_4_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS)
            {
                // Error on this placement
                return;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE)
            {
                // A chair under an existing machine is tracked by moving to the OVER_n_CHAIRS
                // codes, so removing the machine later can restore the chair count.
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_4_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS)
            {
                // Error on this placement
                return;
            }
        }

        /// <summary>
        /// Storage counterpart of PlaceChairOnFloor with the same one-step increments; four chairs,
        /// with or without a machine, stay unchanged.
        /// </summary>
        private void PlaceChairInStorageRoom(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE)
            {
                // Error on this placement
                return;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS)
            {
                // Error on this placement
                return;
            }
        }

        /// <summary>
        /// Inverse of PlaceMachineOnFloor: the machine is taken off and any chairs it stood over
        /// remain (MACHINE_OVER_2_CHAIRS becomes MACHINES_2_CHAIRS). Codes without a machine are
        /// left unchanged.
        /// </summary>
        private void RemoveMachineOnFloor(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__MACHINE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__EMPTY;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_4_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_4_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__EMPTY)
            {
                // Error on this placement
                return;
            }
        }

        /// <summary>
        /// Inverse of PlaceMachineInStorageRoom; a cell that is already bare STORAGE is simply
        /// rewritten as STORAGE.
        /// </summary>
        private void RemoveMachineFromStorageRoom(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE ||
                grid_type == eGridType.GRID_TYPE__STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE;
            }
            else
            {

            }
        }

        /// <summary>
        /// Removes one chair from a floor cell, stepping the count down. The last chair leaves
        /// EMPTY or, under a machine, plain MACHINE. Codes without a chair are left unchanged.
        /// </summary>
        private void RemoveChairOnFloor(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__MACHINES_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__EMPTY;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_3_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_OVER_4_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS;
            }
            else
            {

            }
        }

        /// <summary>
        /// Storage counterpart of RemoveChairOnFloor; the last chair returns the cell to STORAGE or
        /// MACHINE_IN_STORAGE.
        /// </summary>
        private void RemoveChairFromStorageRoom(eGridType grid_type, int height, int width)
        {
            if (grid_type == eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS;
            }
            else if (grid_type == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS)
            {
                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] = eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS;
            }
            else
            {

            }
        }

        /// <summary>
        /// Routes one cell to the matching place or remove method. Out-of-range indices and walls
        /// are ignored without error, so footprints that overhang the grid edge change only their
        /// in-range cells.
        /// </summary>
        private void _ToggleGridSpacesHelper(ArcadeMachineDefinition.Types machine_type, bool mark_spot, int height, int width, bool is_cocktail_machines_chair)
        {
            // Before indexing into the grid array, make sure this is a valid position!
            if (height < 0 || height >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT ||
                width < 0 || width >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH)
            {
                return;
            }

            // The state is read once and passed down, so each helper chooses its step from this
            // snapshot and then writes the new code.
            eGridType current_grid_state = this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width];
            if (current_grid_state == eGridType.GRID_TYPE__WALL)
            {
                // Don't muck around with walls
                return;
            }

            // Is this an add or removal?
            if (mark_spot == true)
            {
                // Storage codes (14 to 23) use the storage helpers and everything else uses the
                // floor helpers; EMPTY and MOVE_IN_PROGRESS therefore take the floor path.
                if ((current_grid_state > eGridType.GRID_TYPE__MACHINE_IN_STORAGE_START &&
                     current_grid_state < eGridType.GRID_TYPE__MACHINE_IN_STORAGE_END))
                {
                    // This occurs when the machine is in the storage area
                    if (is_cocktail_machines_chair == false)
                    {
                        PlaceMachineInStorageRoom(current_grid_state, height, width);
                    }
                    else
                    {
                        PlaceChairInStorageRoom(current_grid_state, height, width);
                    }
                }
                else
                {
                    if (is_cocktail_machines_chair == false)
                    {
                        PlaceMachineOnFloor(current_grid_state, height, width);
                    }
                    else
                    {
                        PlaceChairOnFloor(current_grid_state, height, width);
                    }   
                }
            }
            else
            {
                if ((current_grid_state > eGridType.GRID_TYPE__MACHINE_IN_STORAGE_START &&
                     current_grid_state < eGridType.GRID_TYPE__MACHINE_IN_STORAGE_END))
                {
                    if (is_cocktail_machines_chair == false)
                    {
                        RemoveMachineFromStorageRoom(current_grid_state, height, width);
                    }
                    else
                    {
                        RemoveChairFromStorageRoom(current_grid_state, height, width);
                    }
                }
                else
                {
                    if (is_cocktail_machines_chair == false)
                    {
                        RemoveMachineOnFloor(current_grid_state, height, width);
                    }
                    else
                    {
                        RemoveChairOnFloor(current_grid_state, height, width);
                    } 
                }
            }
        }

        /// <summary>
        /// Refuses the turn if the second square would land on a blocked cell. Otherwise it
        /// subtracts 90 and wraps, so 0 becomes -90 and then 270, and it records a clockwise spin
        /// for CalculateRotation to animate.
        /// </summary>
        public void RotateSelector_Clockwise(GameTime game_time)
        {
            bool is_valid_rotation = WouldMachineRotationBeValid_Clockwise();
            if (!is_valid_rotation)
            {
                return;
            }

            // The wrap keeps the angle in 0 to 270, which is what every == comparison elsewhere
            // expects.
            mCurrentRotation -= 90;
            if (mCurrentRotation < 0)
            {
                mCurrentRotation = 360 + mCurrentRotation;
            }

            mIsSpinningClockwise = true;
        }

        /// <summary>
        /// Only the two-square selector is tested; any other selector always may rotate. The cell
        /// tested is where the second square will sit after the clockwise turn: from 0 (going to
        /// 270) it is w-1, from 90 (going to 0) h+1, from 180 (going to 90) w+1, and from 270
        /// (going to 180) h-1. That cell must be EMPTY or bare STORAGE, which is stricter than
        /// IsVirtualGridPositionAvailable.
        /// </summary>
        private bool WouldMachineRotationBeValid_Clockwise()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                int height = mCurrentGridSelectorPlacement_Height;
                int width = mCurrentGridSelectorPlacement_Width;
                // The final else also catches any angle that is not 0, 90 or 180, treating it as
                // 270.
                if (mCurrentRotation == 0)
                {
                    width--;
                }
                else if (mCurrentRotation == 90.0f)
                {
                    height++;
                }
                else if (mCurrentRotation == 180.0f)
                {
                    width++;
                }
                else
                {
                    height--;
                }

                // Make sure this index is valid!
                if (height < 0 || height >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT ||
                    width < 0 || width >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH)
                {
                    return false;
                }

                // There is a valid space - good! Is it empty?
                if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] != eGridType.GRID_TYPE__EMPTY &&
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] != eGridType.GRID_TYPE__STORAGE)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds 90 and wraps at 360 to 0, then records a counter-clockwise spin, but only if the
        /// target cell passes the check.
        /// </summary>
        public void RotateSelector_CounterClockwise(GameTime game_time)
        {
            bool is_valid_rotation = WouldMachineRotationBeValid_CounterClockwise();
            if (!is_valid_rotation)
            {
                return;
            }

            // Stepping up from 270 reaches 360 and resets to 0, so the value stays within the same
            // four angles.
            mCurrentRotation += 90;
            if (mCurrentRotation >= 360)
            {
                mCurrentRotation = 0;
            }

            mIsSpinningClockwise = false;
        }

        /// <summary>
        /// Counter-clockwise mirror: from 0 (going to 90) it checks w+1, from 90 (going to 180)
        /// h-1, from 180 (going to 270) w-1, and otherwise (going to 0) h+1, with the same EMPTY or
        /// STORAGE rule.
        /// </summary>
        private bool WouldMachineRotationBeValid_CounterClockwise()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                int height = mCurrentGridSelectorPlacement_Height;
                int width = mCurrentGridSelectorPlacement_Width;
                if (mCurrentRotation == 0)
                {
                    width++;
                }
                else if (mCurrentRotation == 90.0f)
                {
                    height--;
                }
                else if (mCurrentRotation == 180.0f)
                {
                    width--;
                }
                else
                {
                    height++;
                }

                // Make sure this index is valid!
                if (height < 0 || height >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT ||
                    width < 0 || width >= this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH)
                {
                    return false;
                }

                // There is a valid space - good! Is it empty?
                if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] != eGridType.GRID_TYPE__EMPTY &&
                    this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] != eGridType.GRID_TYPE__STORAGE)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans row by row for a bare STORAGE cell that fits the item. On success it writes the
        /// anchor to height and width, and for two spaces also writes rotation (90 when the cell to
        /// the right is storage, otherwise 0 when the cell below is). For example, if the only
        /// storage cells are (2,3) and (2,4), a two-space item returns (2,3) with rotation 90.
        /// One-space items leave rotation unchanged.
        /// </summary>
        public bool GetPositionAndRotationIfMachineCanFitInStorageRoom(ref int height, ref int width, ref float rotation, int grid_spaces_required)
        {
            // Start by looking for a grid space with storage space:
            // for a 1x1 space, chose the 1st one, but if its a 1x2, make sure the next space is also storage space

            // Check each height index
            bool is_valid_position_found = false;
            // The outer break runs at the top of the next row iteration, once the inner loop has
            // found a position.
            for (int height_index = 0; height_index < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT; ++height_index)
            {
                if (is_valid_position_found)
                {
                    break;
                }

                for (int width_index = 0; width_index < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH; ++width_index)
                {
                    // The loop indices are passed by ref, so this jumps them to the next storage
                    // cell; the loop then continues from there. If no storage remains, the method
                    // returns false at once.
                    if (GetFirstAvailableStoragePosition(ref height_index, ref width_index) == true)
                    {
                        if (grid_spaces_required == 1)
                        {
                            // 1x1 machine - perfect fit!
                            height = height_index;
                            width = width_index;
                            is_valid_position_found = true;
                            break;
                        }
                        else if (grid_spaces_required == 2)
                        {
                            // 1x2 fit - need to make sure another grid space is available to the left or below
                            if (width_index + 1 < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH &&
                                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height_index, width_index + 1] == eGridType.GRID_TYPE__STORAGE)
                            {
                                // Rotation 90 matches the footprint used elsewhere, where 90 puts
                                // the second square at w+1.
                                rotation = 90;
                                height = height_index;
                                width = width_index;
                                is_valid_position_found = true;
                                break;
                            }
                            else if (height_index + 1 < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT &&
                                     this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height_index + 1, width_index] == eGridType.GRID_TYPE__STORAGE)
                            {
                                // Rotation 0 puts the second square at h+1. When neither neighbour
                                // is storage, the inner loop advances past this cell and the
                                // search goes on.
                                rotation = 0;
                                height = height_index;
                                width = width_index;
                                is_valid_position_found = true;
                                break;
                            }
                        }
                        else
                        {

                        }
                    }
                    else
                    {
                        // No storage space left
                        return false;
                    }
                }
            }
            return is_valid_position_found;
        }

        /// <summary>
        /// Searches from the given cell onward and writes back the coordinates of the first STORAGE
        /// cell. The start width applies only to the first row; later rows are scanned from 0. Only bare
        /// STORAGE counts; cells already holding stored items are skipped.
        /// </summary>
        public bool GetFirstAvailableStoragePosition(ref int starting_here_height, ref int starting_here_width)
        {
            // Check for a storage space from the indices provided to the end
            for (int height_index = starting_here_height; height_index < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT; ++height_index)
            {
                // For example, a start of (1,4) scans row 1 from column 4, then rows 2 onward from
                // column 0.
                for (int width_index = (height_index == starting_here_height ? starting_here_width : 0); width_index < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH; ++width_index)
                {
                    if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height_index, width_index] == eGridType.GRID_TYPE__STORAGE)
                    {
                        // This grid space index is valid!
                        starting_here_height = height_index;
                        starting_here_width = width_index;
                        return true;
                    }
                }
            }

            // No storage space was found
            return false;
        }

        /// <summary>
        /// Reads the world translation from the active mesh's World matrix, as the engine computes
        /// it; INVALID falls through to the three-square mesh.
        /// </summary>
        public Vector3 GetGridSelectorsTranslation()
        {
            if (mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__ONE_SQUARE)
            {
                return this.ArcadecraftGame.mGridSelector_OneSquare.RenderableMeshes[0].World.Translation;
            }
            else if(mCurrentActiveGridSelector == eActiveGridSelector.ACTIVE_GRID_SELECTOR__TWO_SQUARES)
            {
                return this.ArcadecraftGame.mGridSelector_TwoSquares.RenderableMeshes[0].World.Translation;
            }
            return this.ArcadecraftGame.mGridSelector_ThreeSquares.RenderableMeshes[0].World.Translation;
        }

        /// <summary>
        /// Works in grid indices, not world units: X and Z are the selector's cell minus the
        /// room-center position, plus half a cell, and Y is always zero because the center's own Y
        /// is used. For example, center (5, y, 4) and cell width 3, height 7 give (-1.5, 0, 3.5).
        /// </summary>
        public Vector3 GetGridOffsetFromCenterOfRoomPosition()
        {
            Vector3 center_of_room_position = this.ArcadecraftGame.GetCenterOfRoomPosition();
            Vector3 gridLayoutPosition = new Vector3(mCurrentGridSelectorPlacement_Width, center_of_room_position.Y, mCurrentGridSelectorPlacement_Height);
            Vector3 gridOffsetFromCenter = gridLayoutPosition - center_of_room_position;
            // Offest a half gridUnit on x-axis & z-axis so it's centered where you expect it (0,0)(0,1)(1,0)(1,1) - etc
            gridOffsetFromCenter.X += 0.5f;
            gridOffsetFromCenter.Z += 0.5f;
            return gridOffsetFromCenter;
        }

        /// <summary>
        /// Both sizes come from compile-time constants, so they are the same for every room.
        /// </summary>
        public int GetGridUnitSize_WIDTH()
        {
            return GRID_UNIT_WIDTH;
        }

        public int GetGridUnitSize_HEIGHT()
        {
            return GRID_UNIT_HEIGHT;
        }

        /// <summary>
        /// The grid bounds come from the environment manager, not from this class.
        /// </summary>
        public int GetMaxNumGridUnits_WIDTH()
        {
            return this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH;
        }

        public int GetMaxNumGridUnits_HEIGHT()
        {
            return this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT;
        }

        /// <summary>
        /// Draws a text dump of the grid: one info line, then one short label per cell, red for
        /// occupied codes, white otherwise, and green for the selector's current cell. Codes not
        /// listed, including FLOOR and STORAGE range markers, draw an empty string.
        /// </summary>
        public void DEBUG_DrawVirtualGridLayout(SpriteBatch sprite_batch)
        {
            SpriteFont font = this.ArcadecraftGame.mcFont_12;

            string gridText = "Height: " + this.ArcadecraftGame.GetCurrentGridHeightPosition();
            gridText += ", Grid Width: " + this.ArcadecraftGame.GetCurrentGridWidthPosition();
            gridText += ", Index: " + this.ArcadecraftGame.GetCurrentMachineSelectorIndex();
            gridText += ", Rot: " + this.ArcadecraftGame.DEBUG_GetRotationOfMachineWereEditing();

            // Screen-fraction placement; on a 1280 by 720 screen this line starts near (569, 410).
            int pos_x = (int)(0 + this.ArcadecraftGame.gScreenSize_Width * GRID_HEIGHT_WIDTH_INFO_X);
            int pos_y = (int)(0 + this.ArcadecraftGame.gScreenSize_Height * GRID_HEIGHT_WIDTH_INFO_Y);
            Vector2 pos = new Vector2(pos_x, pos_y);
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, gridText, pos, Color.Yellow);
            
            // On a 1280 by 720 screen the grid starts at (576, 432).
            pos_x = (int)(0 + this.ArcadecraftGame.gScreenSize_Width * TEXT_POSITION_X);
            pos_y = (int)(0 + this.ArcadecraftGame.gScreenSize_Height * TEXT_POSITION_Y);
            for (int height = 0; height < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_HEIGHT; ++height)
            {
                // Rows are 20 pixels apart, so row 2 is drawn at y = 432 + 40 = 472 on that
                // screen.
                float line_number = pos_y + (height * TEXT_LINE_CARRIAGE);

                for (int width = 0; width < this.ArcadecraftGame.mEnvironmentManager.MAX_NUM_UNITS_WIDTH; ++width)
                {
                    // Columns are 60 pixels apart, so column 3 is centred at x = 576 + 180 = 756.
                    float position_offset = pos_x + (width * TEXT_NEXT_CHAR);
                    gridText = "";
                    Color color = Color.White;
                    // MOVE_IN_PROGRESS is tested first and drawn as an asterisk, so the later
                    // branch for the same code is never reached.
                    if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MOVE_IN_PROGRESS)
                    {
                        gridText = "*";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__EMPTY)
                    {
                        gridText = "E";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__STORAGE)
                    {
                        gridText = "S";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE)
                    {
                        color = Color.Red;
                        gridText = "S:M";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__WALL)
                    {
                        gridText = "W";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE)
                    {
                        color = Color.Red;
                        gridText = "M";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_1_CHAIR)
                    {
                        color = Color.Red;
                        gridText = "1C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_2_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "2C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_3_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "3C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_4_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "4C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_1_CHAIR_IN_STORAGE)
                    {
                        color = Color.Red;
                        gridText = "S:1C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_2_CHAIRS_IN_STORAGE)
                    {
                        color = Color.Red;
                        gridText = "S:2C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_3_CHAIRS_IN_STORAGE)
                    {
                        color = Color.Red;
                        gridText = "S:3C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINES_4_CHAIRS_IN_STORAGE)
                    {
                        color = Color.Red;
                        gridText = "S:4C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_1_CHAIR)
                    {
                        color = Color.Red;
                        gridText = "M:1C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_2_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "M:2C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_3_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "M:3C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_OVER_4_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "M:4C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_1_CHAIR)
                    {
                        color = Color.Red;
                        gridText = "S:M:1C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_2_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "S:M:2C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_3_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "S:M:3C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MACHINE_IN_STORAGE_OVER_4_CHAIRS)
                    {
                        color = Color.Red;
                        gridText = "S:M:4C";
                    }
                    else if (this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[height, width] == eGridType.GRID_TYPE__MOVE_IN_PROGRESS)
                    {

                    }

                    // Runs after the type test so the selector's cell is always green, whatever
                    // its contents.
                    if (mCurrentGridSelectorPlacement_Height == height &&
                        mCurrentGridSelectorPlacement_Width == width)
                    {
                        color = Color.Green;
                    }

                    pos = new Vector2(position_offset, line_number);

                    // Modify for the middle
                    Vector2 dimensions = font.MeasureString(gridText);
                    // Subtracting half the measured size centres the label horizontally on its
                    // column; Y is then reset to the row line so only X is adjusted.
                    pos -= dimensions / 2.0f;
                    pos.Y = line_number;

                    // Draw the string
                    this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, gridText, pos, color);
                }

            }
        }
    }
}
