/*
 * Loads the second arcade scene into a SunBurn scene and keeps direct handles to its named parts,
 * so other game code can show, hide or read them one at a time. Initialize must run first to store
 * the game and the EnvironmentManager. LoadEnvironment_2 then clears any earlier scene, loads the
 * Content_Scene_2 assets and routes each model mesh by name into a tracked SceneObject field, a
 * plain static submission or a letter-locator slot, and finishes by applying default visibility.
 * The Show and Hide methods change the Visibility of those fields and skip any that are null; the
 * per-wall neon pieces follow the state of the main neon object. Constants and public vectors
 * supply the room grid, camera shots, avatar placements and machine limits that other code reads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;


namespace Arcadecraft
{
    /// <summary>
    /// Holds the state of one loaded scene at a time. LoadEnvironment_2 sets the SceneObject fields
    /// and UnloadEnvironment_2 clears them, so every accessor may see null before a load or after
    /// an unload.
    /// </summary>
    public class Environment_2
    {
        /*--------CONSTS--------*/
        public const int MAX_NUM_UNITS_WIDTH    = 12;
        /// <summary>
        /// The grid is indexed [row, column], so this height of 13 is the first dimension of
        /// mArcadeRoomGridLayout and the width of 12 is the second. If either value changes, the
        /// array initializer must gain or lose rows or columns to match, or the declaration will
        /// not compile.
        /// </summary>
        public const int MAX_NUM_UNITS_HEIGHT   = 13;
        
        //used when default grid selector loaded in
        public const int DEFAULT_GRID_PLACEMENT_WIDTH  = 6;
        /// <summary>
        /// Uses the same [height, width] order as the grid, giving row 6 and column 6; in
        /// mArcadeRoomGridLayout that cell is EMPTY.
        /// </summary>
        public const int DEFAULT_GRID_PLACEMENT_HEIGHT = 6;



        //AVATAR ROTATIONS
        public const float USERS_AVATAR__BEHIND_COUNTER_ROTATION = 135.0f;
        /// <summary>
        /// Is 35 less than the plain behind-counter value of 135. The same constant is also the
        /// divisor for locator X values in AcquireLetterPosAndRot, so changing it moves the
        /// arcade-name letters as well as the avatar.
        /// </summary>
        public const float USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN = 100.0f;
        public const float BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_ROTATION = 165.0f;
        public const float CHANGE_BOY_AVATAR_BEHIND_COUNTER_ROTATION = 135.0f;
        /// <summary>
        /// The super gamer, game collector and salesman all use 315, which differs from the 135
        /// used by the user's and change boy's avatars by exactly 180.
        /// </summary>
        public const float SUPER_GAMER_AVATAR__BEHIND_COUNTER_ROTATION = 315.0f;
        public const float GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_ROTATION = 315.0f;
        public const float SALESMAN_AVATAR__BEHIND_COUNTER_ROTATION = 315.0f;



        /// <summary>
        /// Each wall view has two rectangles of LEFT, RIGHT, TOP and BOTTOM limits: a POSITION set
        /// and a VIEW set. In every set here LEFT is less than RIGHT and TOP is less than BOTTOM,
        /// so keep that order when editing any pair.
        /// </summary>
        public const float BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT   = 3.5f;
        public const float BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT  = 7.5f;
        public const float BOUNDARY_POSITION_FOR_FRONT_WALL__TOP    = 8f;
        public const float BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM = 14f;

        /// <summary>
        /// The front wall VIEW limits share LEFT and RIGHT with the POSITION limits above (3.5 to
        /// 7.5), but span TOP -2 to BOTTOM 9 instead of 8 to 14.
        /// </summary>
        public const float BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT   = 3.5f;
        public const float BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT  = 7.5f;
        public const float BOUNDARY_VIEW_FOR_FRONT_WALL__TOP    = -2.0f;
        public const float BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM = 9f;

        /// <summary>
        /// The right and left wall sets all share TOP 3.7 and BOTTOM 7.5, in both POSITION and
        /// VIEW, so only LEFT and RIGHT differ between them.
        /// </summary>
        public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT   = 7f;
        public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT  = 14.0f;
        public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP    = 3.7f;
        public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM = 7.5f;

        public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT   = 0.0f;
        public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT  = 9f;
        public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP    = 3.7f;
        public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM = 7.5f;

        public const float BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT   = -2.8f;
        public const float BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT  = 5f;
        public const float BOUNDARY_POSITION_FOR_LEFT_WALL__TOP    = 3.7f;
        public const float BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM = 7.5f;

        public const float BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT   = 2.0f;
        public const float BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT  = 11f;
        public const float BOUNDARY_VIEW_FOR_LEFT_WALL__TOP    = 3.7f;
        public const float BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM = 7.5f;

        /// <summary>
        /// For the front-and-right corner, the POSITION rectangle is a square from 8 to 11.5 on
        /// both axes. Both corner VIEW sets share TOP 3 and BOTTOM 7.5.
        /// </summary>
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT   = 8f;
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT  = 11.5f;
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP    = 8.0f;
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 11.5f;

        public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT   = 3f;
        public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT  = 8f;
        public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP    = 3.0f;
        public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 7.5f;

        /// <summary>
        /// The front-and-left POSITION rectangle is 4 wide (-1 to 3) and 4 tall (8 to 12).
        /// </summary>
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT   = -1.0f;
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT  = 3.0f;
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP    = 8.0f;
        public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 12.0f;

        public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT   = 3f;
        public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT  = 10f;
        public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP    = 3.0f;
        public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 7.5f;


        /// <summary>
        /// The machine caps rise by 10 per power level: 20 by default, 30 after the first upgrade
        /// and 40 after the second.
        /// </summary>
        public const int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_DEFAULT   = 20;
        public const int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_1 = 30;
        public const int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2 = 40;

        /// <summary>
        /// Equals the second-upgrade cap of 40, so it matches the highest power level; keep the two
        /// in step if either changes.
        /// </summary>
        public const int MAX_ARCADE_MACHINES_ON_FLOOR                  = 40;

        //special paths in 2D grid
        public const int WASHROOM_GRID_POSTION__HEIGHT = 2;
        /// <summary>
        /// Row 2, column 6 of mArcadeRoomGridLayout, which is an open (EMPTY) cell.
        /// </summary>
        public const int WASHROOM_GRID_POSTION__WIDTH  = 6;
        /// <summary>
        /// Uses [HEIGHT, WIDTH] order, giving row 10 and column 2. That cell is EMPTY, in a row
        /// whose first two columns are WALL.
        /// </summary>
        public const int ARCADE_ROOM_ENTRANCE__GRID_WIDTH  = 2;
        public const int ARCADE_ROOM_ENTRANCE__GRID_HEIGHT = 10;
        /// <summary>
        /// The six exit-door cells lie within rows 8 to 10 and columns 8 to 10. As with the other
        /// special cells, HEIGHT is the row index and WIDTH is the column index.
        /// </summary>
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__HEIGHT = 8;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__WIDTH  = 10;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__HEIGHT = 8;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__WIDTH  = 9;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__HEIGHT = 9;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__WIDTH  = 9;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT = 8;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH  = 8;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__HEIGHT = 9;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__WIDTH  = 8;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__HEIGHT = 10;
        public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__WIDTH  = 8;
        
        
        /// <summary>
        /// Backing field for the ArcadecraftGame property. Initialize sets it, and
        /// LoadEnvironment_2, the wall toggles and the letter calls reach the audio manager, scene
        /// interface and letter methods through it, so all of those need Initialize first.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        //for easier navigation to the ArcadecraftGame when called from anywhere elsoe in the code
        public ArcadecraftGame ArcadecraftGame {
            get {return arcadecraft_game;}
            set {arcadecraft_game = value;}
        }
        

        /// <summary>
        /// Vector3 is a struct and cannot be const, so these placements are public instance fields
        /// with starting values. Any code holding this object can overwrite them, and each
        /// Environment_2 instance has its own set.
        /// </summary>
        public Vector3    USERS_AVATAR__BEHIND_COUNTER_POSITION               = new Vector3(11.0f, 0.0f, 3.5f);
        public Vector3    BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION   = new Vector3(3.0f, 0.0f, 12.0f);
        public Vector3    CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION          = new Vector3(10.0f, 0.0f, 2.5f);
        /// <summary>
        /// The super gamer, game collector and salesman share position (9.5, 0, 4.5) as well as
        /// rotation 315, so all three are placed identically.
        /// </summary>
        public Vector3    SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION         = new Vector3(9.5f, 0.0f, 4.5f);
        public Vector3    GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION      = new Vector3(9.5f, 0.0f, 4.5f);
        public Vector3    SALESMAN_AVATAR__BEHIND_COUNTER_POSITION            = new Vector3(9.5f, 0.0f, 4.5f);


        /// <summary>
        /// Most camera shots here pair a position with a target. The wall-view positions further
        /// down have no target in this class.
        /// </summary>
        public Vector3           CAM_POS__MAIN_MENU                              = new Vector3(-10.071f, 0.816f, 23.379f);

        /// <summary>
        /// START and END keep X at -9.39 and Z at 22.671 and differ only in target Y, from 2 to
        /// 1.005. Going from START to END therefore lowers the look point by 0.995 without turning
        /// sideways.
        /// </summary>
        public Vector3           CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START       = new Vector3(-9.39f, 2f, 22.671f);
        public Vector3           CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END         = new Vector3(-9.39f, 1.005f, 22.671f);


        /// <summary>
        /// Target minus position is (4.301, 0.366, -6.256), so this shot looks mostly toward lower
        /// Z and higher X, tilted slightly upward.
        /// </summary>
        public Vector3           CAM_POS__BOOKKEEPER_TUTORIAL                    = new Vector3(-2.297f, 0.908f, 18.623f);
        public Vector3           CAM_TARGET__BOOKKEEPER_TUTORIAL                 = new Vector3(2.004f, 1.274f, 12.367f);
        // name entry and choice
        public Vector3           CAM_POS__NAME_ENTRY                             = new Vector3(-4.963f, 3.749f, 17.384f);
        /// <summary>
        /// Position and target differ only in Y (3.749 to 3.8), so the look direction points
        /// straight along +Y.
        /// </summary>
        public Vector3           CAM_TARGET__NAME_ENTRY                          = new Vector3(-4.963f, 3.8f, 17.384f);

        /// <summary>
        /// The super gamer, game collector and salesman request shots all use the same position
        /// (11.638, 1.429, 1.945) and target (10.930, 1.279, 2.635).
        /// </summary>
        public Vector3           CAM_POS__SUPER_GAMER_REQUEST                    = new Vector3(11.638f, 1.429f, 1.945f);
        public Vector3           CAM_TARGET__SUPER_GAMER_REQUEST                 = new Vector3(10.930f, 1.279f, 2.635f);

        public Vector3           CAM_POS__GAME_COLLECTOR_REQUEST                 = new Vector3(11.638f, 1.429f, 1.945f);
        public Vector3           CAM_TARGET__GAME_COLLECTOR_REQUEST              = new Vector3(10.930f, 1.279f, 2.635f);

        public Vector3           CAM_POS__SALESMAN_REQUEST                       = new Vector3(11.638f, 1.429f, 1.945f);
        public Vector3           CAM_TARGET__SALESMAN_REQUEST                    = new Vector3(10.930f, 1.279f, 2.635f);






        /// <summary>
        /// The target is about 1 unit lower in Z than the position (6.045 to 5.046), while X and Y
        /// barely change, so this shot looks toward lower Z.
        /// </summary>
        public Vector3           CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM             = new Vector3(3.383f, 1.655f, 6.045f);
        public Vector3           CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM          = new Vector3(3.408f, 1.642f, 5.046f);

        /// <summary>
        /// The three single-wall positions sit at height 6.808; the two corner positions use 6.278
        /// and 6.325 instead.
        /// </summary>
        public Vector3           CAM_POS__FRONT_WALL                             = new Vector3(5.5f, 6.808f, 13.103f);

        public Vector3           CAM_POS__RIGHT_WALL                             = new Vector3(12.879f, 6.808f, 5.732f);

        public Vector3           CAM_POS__LEFT_WALL                              = new Vector3(-0.804f, 6.808f, 5.732f);

        public Vector3           CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL           = new Vector3(11.5f,6.278f,11.5f);

        public Vector3           CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL            = new Vector3(0,6.325f,11f);


        /// <summary>
        /// A world-space point for the washroom word bubble, kept separately from the washroom
        /// grid-cell constants.
        /// </summary>
        public Vector3           WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE          = new Vector3(6.600f, 1.700f, 0.5f);


        // sun burn
        private SceneObject mTheCeiling          = null;
        /// <summary>
        /// These handles are filled through ref by SubmitSceneObject during LoadEnvironment_2, and
        /// only when the model contains a mesh with the exact matching name. Otherwise the field
        /// stays null, which is why every toggle checks for null.
        /// </summary>
        private SceneObject mTheFrontWall        = null;
        private SceneObject mTheLeftWall         = null;
        private SceneObject mTheRightWall        = null;
        private SceneObject mTheBuildingExterior = null;
        private SceneObject mTheOutside          = null;
        private SceneObject mTheVentDuct         = null;
        private SceneObject mTheScaffold         = null;
        private SceneObject mTheFrontGlass       = null;
        private SceneObject mThePowerPropAtlas   = null;
        private SceneObject mTheArcadeSign       = null;
        private SceneObject mTheFloor            = null;
        private SceneObject mThePillars          = null;
        
        // storage room
        private SceneObject mTheGraphics         = null;
        /// <summary>
        /// The stock room walls carry the emissive texture that the StorageRoom methods capture,
        /// clear and restore.
        /// </summary>
        private SceneObject mTheWalls_StockRoom  = null;

        // atlas
        private SceneObject mTheWalls_AtlasInterior = null;

        // neon
        private SceneObject mTheBuildingExterior_Neon = null;
        /// <summary>
        /// Per-wall neon pieces. The single-wall Show and Hide methods change these only while
        /// IsNeonEnabled reports the main neon object as visible.
        /// </summary>
        private SceneObject mTheFrontWall_Neon        = null;
        private SceneObject mTheRightWall_Neon        = null;
        private SceneObject mTheLeftWall_Neon         = null;
        private SceneObject mTheRearWall_Neon         = null;
        /// <summary>
        /// The main neon object is the only source of the neon on/off state read by IsNeonEnabled.
        /// The single-wall toggles leave it unchanged, so hiding a wall does not switch neon off.
        /// </summary>
        private SceneObject mTheNeon                  = null;

        //power boxes
        private SceneObject mThePowerBox_01 = null;
        /// <summary>
        /// SetDefaultObjectVisibilityOptions first sets both boxes to RenderAll and then hides them
        /// through DisableCustomizedItem_POWER_BOXES, so after every load they start hidden.
        /// </summary>
        private SceneObject mThePowerBox_02 = null;
        //pumpkin
        private SceneObject mThePumpkin     = null;
        //kickout
        private SceneObject mTheKickOut     = null;


        //map letter positions for outside and inside
        private tArcadeNameCharacterInfo[] mArcadeNameCharacterInfo_Outside = new tArcadeNameCharacterInfo[10];
        /// <summary>
        /// Ten letter slots each for outside and inside, filled at indices 0 to 9 from locator
        /// meshes named Position01 to Position10. A slot whose locator is absent from the model
        /// keeps default zero vectors.
        /// </summary>
        private tArcadeNameCharacterInfo[] mArcadeNameCharacterInfo_Inside  = new tArcadeNameCharacterInfo[10];

        /// <summary>
        /// Set by Initialize and used at almost every step of LoadEnvironment_2, which dereferences
        /// it from its first line onward.
        /// </summary>
        private EnvironmentManager mEnvironmentManager = null;

        /// <summary>
        /// Position and facing of one arcade-name letter, taken from a locator mesh's parent bone.
        /// </summary>
        private struct tArcadeNameCharacterInfo
        {
            /// <summary>
            /// The locator translation after AcquireLetterPosAndRot has scaled X and shifted Y.
            /// </summary>
            public Vector3 mCharPos;
            /// <summary>
            /// The Forward vector of the locator bone transform: a direction vector, not a set of
            /// angles.
            /// </summary>
            public Vector3 mCharRot;
        };



        

        // arcade map grid
        public static readonly GridSelector.eGridType[,] mArcadeRoomGridLayout = new GridSelector.eGridType[(int)MAX_NUM_UNITS_HEIGHT, (int)MAX_NUM_UNITS_WIDTH] 
        {   { GridSelector.eGridType.GRID_TYPE__MOVE_IN_PROGRESS, GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__STORAGE,  GridSelector.eGridType.GRID_TYPE__STORAGE,  GridSelector.eGridType.GRID_TYPE__STORAGE,      GridSelector.eGridType.GRID_TYPE__WALL,    GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL,    GridSelector.eGridType.GRID_TYPE__WALL, GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__STORAGE,  GridSelector.eGridType.GRID_TYPE__STORAGE,  GridSelector.eGridType.GRID_TYPE__STORAGE,      GridSelector.eGridType.GRID_TYPE__WALL,    GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL,    GridSelector.eGridType.GRID_TYPE__WALL, GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__WALL,    GridSelector.eGridType.GRID_TYPE__WALL, GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__WALL,    GridSelector.eGridType.GRID_TYPE__WALL, GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL },
            { GridSelector.eGridType.GRID_TYPE__EMPTY,                GridSelector.eGridType.GRID_TYPE__EMPTY,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__WALL, GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__WALL },
            { GridSelector.eGridType.GRID_TYPE__EMPTY,                GridSelector.eGridType.GRID_TYPE__EMPTY,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__EMPTY,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__EMPTY,                GridSelector.eGridType.GRID_TYPE__EMPTY,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__EMPTY,                GridSelector.eGridType.GRID_TYPE__EMPTY,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__WALL,   GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__EMPTY,                GridSelector.eGridType.GRID_TYPE__EMPTY,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,   GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,   GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,   GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY },
            { GridSelector.eGridType.GRID_TYPE__WALL,                GridSelector.eGridType.GRID_TYPE__WALL,        GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__EMPTY,          GridSelector.eGridType.GRID_TYPE__EMPTY,    GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__WALL,     GridSelector.eGridType.GRID_TYPE__EMPTY,   GridSelector.eGridType.GRID_TYPE__EMPTY, GridSelector.eGridType.GRID_TYPE__EMPTY,     GridSelector.eGridType.GRID_TYPE__WALL } 
        };


        //STORAGE ROOM EMMISIVE MAP
        Texture2D mStorageRoom_EmmisiveMapTexture = null;

		//-------------------------------
		//-------------------------------
		// CONSTRUCTORS / INITIALIZATION
		//-------------------------------
		//-------------------------------
    	public void Initialize (ArcadecraftGame arcadecraft_game, EnvironmentManager environment_manager)
    	{
            // Only stores references and loads nothing, so it can run before any content is ready;
            // it must run before LoadEnvironment_2.
            ArcadecraftGame     = arcadecraft_game;
            mEnvironmentManager = environment_manager;
    	}


        //--------------------------------------
        //--------------------------------------
        // load environment
        //--------------------------------------
	    //--------------------------------------
		public void LoadEnvironment_2 (ArcadecraftGame arcadecraft_game, GameTime game_time)
		{
            //need to do this first so the EnvironmentManager knows which scene we're dealing with!
            mEnvironmentManager.SetCurrentEnvironment(EnvironmentManager.eEnvironments.ENVIRONMENT_2);

            // kill all sounds that may be playing
            ArcadecraftGame.mcAudioManager.StopAllAudio();
            // Becomes true when a scene repository already exists from an earlier load. The reload
            // step at the end of this method runs only in that case.
            bool scene_change       = false;
            Model model             = null;
            // remove existing scene objects
            mEnvironmentManager.UnloadEnvironment_1();
            //if it is not the first time we have loaded SUnBurnScene set this to true
            if (arcadecraft_game.mContentRepository_Scene != null)
            {
                // Clears the previous scene's objects before new meshes are submitted. On the
                // first load there is no repository yet, so this is skipped.
                mEnvironmentManager.ClearScene();
                scene_change = true;
            }
            // create scene repository and load assets
            arcadecraft_game.mContentManager_Scene                = new ContentManager(arcadecraft_game.Services);
            // Each load creates a new ContentManager rooted at Content_Scene_2 and replaces the
            // one the game held; the repository is then loaded from it.
            arcadecraft_game.mContentManager_Scene.RootDirectory  = "Content_Scene_2";
            arcadecraft_game.mContentRepository_Scene             = arcadecraft_game.mContentManager_Scene.Load<ContentRepository>("Content_Scene_2");
            // Lights use the path prefix "../Content_Scene_2/", relative to the repository, which
            // is the same prefix the model path below uses.
            mEnvironmentManager.Load_EnvironmentSceneLights(arcadecraft_game.mContentRepository_Scene, "../Content_Scene_2/");
            // load main model and submit modelmeshes to scene
            // have to explicitly find the scene objects and store them in our class as value types
            // when submitted to the scene manager function each object is given a reference to a relative copy of this object
            // in the scene manager. means that we cant get proper references to those objects later from the scene manager.
            // this way we have the scene objects here if we want to control them individually later.
            model = arcadecraft_game.mContentRepository_Scene.Load<Model>("../Content_Scene_2/Models/scene_");
            // Each mesh is routed by an exact, case-sensitive name match. Tracked meshes go into
            // fields, a fixed set goes straight to the object manager, locators fill letter slots,
            // and anything else is submitted as RenderAllButShadow.
            for (int index = 0; index < model.Meshes.Count; ++index)
            {
                ModelMesh mesh = model.Meshes[index];

                // Null entries are skipped before any name comparison, so a null mesh is never
                // read.
                if (mesh == null)
                    continue;
                // Because this is one else-if chain, each mesh takes at most one branch. Adding a
                // new tracked mesh needs a field, a branch here, and usually lines in
                // UnloadEnvironment_2 and SetDefaultObjectVisibilityOptions.
                if (mesh.Name == "Ceiling")                 mEnvironmentManager.SubmitSceneObject(ref mTheCeiling, mesh);
                else if (mesh.Name == "FrontWall")          mEnvironmentManager.SubmitSceneObject(ref mTheFrontWall, mesh);
                else if (mesh.Name == "LeftWall")           mEnvironmentManager.SubmitSceneObject(ref mTheLeftWall, mesh);
                else if (mesh.Name == "RightWall")          mEnvironmentManager.SubmitSceneObject(ref mTheRightWall, mesh);
                else if (mesh.Name == "BuildingExterior")   mEnvironmentManager.SubmitSceneObject(ref mTheBuildingExterior, mesh);
                else if (mesh.Name == "Outside")            mEnvironmentManager.SubmitSceneObject(ref mTheOutside, mesh);
                else if (mesh.Name == "VentDuct")           mEnvironmentManager.SubmitSceneObject(ref mTheVentDuct, mesh);
                else if (mesh.Name == "Scaffold")           mEnvironmentManager.SubmitSceneObject(ref mTheScaffold, mesh);
                else if (mesh.Name == "Glass")              mEnvironmentManager.SubmitSceneObject(ref mTheFrontGlass, mesh);
                else if (mesh.Name == "PowerPropAtlas")     mEnvironmentManager.SubmitSceneObject(ref mThePowerPropAtlas, mesh);
                else if (mesh.Name == "ArcadeSign")         mEnvironmentManager.SubmitSceneObject(ref mTheArcadeSign, mesh);
                else if (mesh.Name == "Floor")              mEnvironmentManager.SubmitSceneObject(ref mTheFloor, mesh);
                else if (mesh.Name == "Pillar")             mEnvironmentManager.SubmitSceneObject(ref mThePillars, mesh);
                else if (mesh.Name == "Graphics")           mEnvironmentManager.SubmitSceneObject(ref mTheGraphics, mesh);
                else if (mesh.Name == "StockRoom")          mEnvironmentManager.SubmitSceneObject(ref mTheWalls_StockRoom, mesh);
                else if (mesh.Name == "AtlasInterior")      mEnvironmentManager.SubmitSceneObject(ref mTheWalls_AtlasInterior, mesh);
                else if (mesh.Name == "PowerBox01")         mEnvironmentManager.SubmitSceneObject(ref mThePowerBox_01, mesh);
                else if (mesh.Name == "PowerBox02")         mEnvironmentManager.SubmitSceneObject(ref mThePowerBox_02, mesh);
                else if (mesh.Name == "Pumpkin")            mEnvironmentManager.SubmitSceneObject(ref mThePumpkin, mesh);
                // neon
                else if (mesh.Name == "Neon_Exterior")      mEnvironmentManager.SubmitSceneObject(ref mTheBuildingExterior_Neon, mesh);
                else if (mesh.Name == "Neon_FrontWall")     mEnvironmentManager.SubmitSceneObject(ref mTheFrontWall_Neon, mesh);
                else if (mesh.Name == "Neon_RightWall")     mEnvironmentManager.SubmitSceneObject(ref mTheRightWall_Neon, mesh);
                else if (mesh.Name == "Neon_LeftWall")      mEnvironmentManager.SubmitSceneObject(ref mTheLeftWall_Neon, mesh);
                else if (mesh.Name == "Neon_RearWall")      mEnvironmentManager.SubmitSceneObject(ref mTheRearWall_Neon, mesh);
                else if (mesh.Name == "Neon")               mEnvironmentManager.SubmitSceneObject(ref mTheNeon, mesh);

                //scene objects that dont need proper references - left general
                else if (mesh.Name == "Road")               ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.RenderAll);
                else if (mesh.Name == "Roadlines")          ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.RenderAll);
                else if (mesh.Name == "Cap")                ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.RenderAll);
                else if (mesh.Name == "RearWall")           ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.RenderAll);
                else if (mesh.Name == "BuildingBase")       ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.RenderAll);

                else if (mesh.Name == "ShadowCaster")       ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.Shadow);
                else if (mesh.Name == "KickOut")            mEnvironmentManager.SubmitSceneObject(ref mTheKickOut, mesh);
                // insert locator meshes into the world map
                else if (mesh.Name == "OutsidePosition01")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 0);
                else if (mesh.Name == "OutsidePosition02")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 1);
                else if (mesh.Name == "OutsidePosition03")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 2);
                else if (mesh.Name == "OutsidePosition04")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 3);
                else if (mesh.Name == "OutsidePosition05")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 4);
                else if (mesh.Name == "OutsidePosition06")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 5);
                else if (mesh.Name == "OutsidePosition07")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 6);
                else if (mesh.Name == "OutsidePosition08")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 7);
                else if (mesh.Name == "OutsidePosition09")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 8);
                else if (mesh.Name == "OutsidePosition10")  AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 9);
                else if (mesh.Name == "InsidePosition01")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 0);
                else if (mesh.Name == "InsidePosition02")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 1);
                else if (mesh.Name == "InsidePosition03")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 2);
                else if (mesh.Name == "InsidePosition04")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 3);
                else if (mesh.Name == "InsidePosition05")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 4);
                else if (mesh.Name == "InsidePosition06")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 5);
                else if (mesh.Name == "InsidePosition07")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 6);
                else if (mesh.Name == "InsidePosition08")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 7);
                else if (mesh.Name == "InsidePosition09")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 8);
                else if (mesh.Name == "InsidePosition10")   AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 9);

                else // else submit it to the object manager
                {
                    // Meshes with no listed name are drawn but kept out of shadow casting. No
                    // handle is kept for them, so nothing in this class can toggle them later.
                    ArcadecraftGame.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, ArcadecraftGame.msWorldMatrix, ObjectVisibility.RenderAllButShadow);
                }
            }
            // load all in grid placement
            LoadGridModelsForFloor();
            // The defaults need the fields filled above, so they run after the mesh loop. They
            // leave neon, both power boxes and the kick-out hidden.
            SetDefaultObjectVisibilityOptions();
            // Only clears the local variable.
            model = null;
            // True only when an earlier scene was cleared in this call, so the first load skips
            // the reload.
            if (scene_change)
            {
                // Runs after the defaults are applied, so it sees the new scene objects already
                // submitted and set up.
                mEnvironmentManager.ReloadAfterEnviornmentChange();
            }
            //tells the game to turn off any models currently loaded in that would only show if the customization was installed
            ArcadecraftGame.DisableAllCustomizedItems();
            
            
            // Runs last, after the letter locator slots above have been filled from the model.
            ArcadecraftGame.ForceLettersToMatchArcadeName();
		}

		/// <summary>
		/// Clears the handles only; this method does not remove the scene objects themselves, and
		/// the letter slot arrays keep their last values. Afterwards the Show and Hide calls do
		/// nothing, the getters return null, and DEBUG_ToggleAllWallsInArcade would throw, since it
		/// reads Visibility without null checks.
		/// </summary>
		public void UnloadEnvironment_2 ()
		{
            // set all to null
            mTheCeiling         = null;      
            mTheFrontWall       = null;
            mTheLeftWall        = null;
            mTheRightWall       = null;
            mTheBuildingExterior= null;
            mTheOutside         = null;
            mTheVentDuct        = null;
            mTheScaffold        = null;
            mTheFrontGlass      = null;
            mThePowerPropAtlas  = null;
            mTheArcadeSign      = null;
            mTheFloor           = null;
            mThePillars         = null;
            mTheGraphics        = null; 
        	mTheWalls_StockRoom = null;
            mTheWalls_AtlasInterior = null;
            mThePowerBox_01 = null;
            mThePowerBox_02 = null;
            mThePumpkin     = null;
            mTheKickOut     = null;
            // neon
            mTheBuildingExterior_Neon = null;
            mTheFrontWall_Neon        = null;
            mTheRightWall_Neon        = null;
            mTheLeftWall_Neon         = null;
            mTheRearWall_Neon         = null;
            mTheNeon                  = null;
        }

        //--------------------------------------
        //--------------------------------------
        // load placement models
        //--------------------------------------
        //--------------------------------------
        private void LoadGridModelsForFloor ()
        {
        }




		/// <summary>
		/// Resets every tracked object to its starting state. Structural parts become RenderAll;
		/// outside, glass, atlas power prop, sign and pumpkin become RenderAllButShadow; the
		/// kick-out is hidden; the calls at the end hide all neon and both power boxes. The atlas
		/// interior is not changed here.
		/// </summary>
		public void SetDefaultObjectVisibilityOptions ()
		{
			// main menu scene
			if (mTheCeiling != null)                            mTheCeiling.Visibility              = ObjectVisibility.RenderAll;
			if (mTheFrontWall != null)                          mTheFrontWall.Visibility            = ObjectVisibility.RenderAll;
			if (mTheLeftWall != null)                           mTheLeftWall.Visibility             = ObjectVisibility.RenderAll;
			if (mTheRightWall != null)                          mTheRightWall.Visibility            = ObjectVisibility.RenderAll;

			if (mTheBuildingExterior != null)                   mTheBuildingExterior.Visibility     = ObjectVisibility.RenderAll;
			// Outside gets RenderAllButShadow, the same value ShowTheOutside sets.
			// DEBUG_ToggleAllWallsInArcade tests for this value, so its first call after a load
			// hides.
			if (mTheOutside != null)                            mTheOutside.Visibility              = ObjectVisibility.RenderAllButShadow;
			if (mTheVentDuct != null)                           mTheVentDuct.Visibility             = ObjectVisibility.RenderAll;
			if (mTheScaffold != null)                           mTheScaffold.Visibility             = ObjectVisibility.RenderAll;
			if (mTheFrontGlass != null)                         mTheFrontGlass.Visibility           = ObjectVisibility.RenderAllButShadow;
            if (mThePowerPropAtlas != null)                     mThePowerPropAtlas.Visibility       = ObjectVisibility.RenderAllButShadow;
			if (mTheArcadeSign != null)                         mTheArcadeSign.Visibility           = ObjectVisibility.RenderAllButShadow;
			if (mTheFloor != null)                              mTheFloor.Visibility                = ObjectVisibility.RenderAll;
			if (mThePillars != null)                            mThePillars.Visibility              = ObjectVisibility.RenderAll;
            if (mTheGraphics != null)                           mTheGraphics.Visibility             = ObjectVisibility.RenderAll;
            // DisableCustomizedItem_POWER_BOXES overrides this a few lines below, so both boxes
            // end as None.
            if (mThePowerBox_01 != null)                        mThePowerBox_01.Visibility          = ObjectVisibility.RenderAll;
            if (mThePowerBox_02 != null)                        mThePowerBox_02.Visibility          = ObjectVisibility.RenderAll;
            if (mThePumpkin != null)                            mThePumpkin.Visibility              = ObjectVisibility.RenderAllButShadow;
            // HideTheKickOut repeats the null check and sets None.
            if (mTheKickOut != null)                            HideTheKickOut();
            if (mTheWalls_StockRoom != null)                    mTheWalls_StockRoom.Visibility      = ObjectVisibility.RenderAll;
            // neon
            DisableCustomizedItem_NEON();
            DisableCustomizedItem_POWER_BOXES();
		}

        /// <summary>
        /// The locator's own mesh data is ignored; only its parent bone transform is used.
        /// char_index must be 0 to 9, or the array write throws IndexOutOfRangeException.
        /// </summary>
        private void AcquireLetterPosAndRot(ModelMesh mesh_object, ref tArcadeNameCharacterInfo[] array, int char_index)
        {
            Vector3     locator;
            locator               = mesh_object.ParentBone.Transform.Translation;
            // Divides X by the constant's value of 100 and leaves Z unchanged. For a translation
            // of (250, 200, 7), X becomes 2.5.
            locator.X             = locator.X / USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN;
            // Subtracts 189 from Y, so the same example Y of 200 becomes 11 and the stored
            // position is (2.5, 11, 7).
            locator.Y             = locator.Y - 189.0f;        
            array[char_index].mCharPos = locator;
            // Stores the bone's Forward vector as the facing direction.
            array[char_index].mCharRot = mesh_object.ParentBone.Transform.Forward;
        }

        /// <summary>
        /// No bounds check: an index outside 0 to 9 throws IndexOutOfRangeException, and a slot
        /// whose locator was absent returns the zero vector.
        /// </summary>
        public Vector3 GetArcadeNameCharacterPosition_Outside (int char_index)
        {
            return mArcadeNameCharacterInfo_Outside[char_index].mCharPos; 
        }
        /// <summary>
        /// Returns the stored Forward direction vector, not an angle.
        /// </summary>
        public Vector3 GetArcadeNameCharacterRotation_Outside (int char_index)
        { 
            return mArcadeNameCharacterInfo_Outside[char_index].mCharRot; 
        }
        /// <summary>
        /// The inside slots follow the same index rules as the outside ones.
        /// </summary>
        public Vector3 GetArcadeNameCharacterPosition_Inside (int char_index)
        { 
            return mArcadeNameCharacterInfo_Inside[char_index].mCharPos; 
        }
        public Vector3 GetArcadeNameCharacterRotation_Inside (int char_index)
        { 
            return mArcadeNameCharacterInfo_Inside[char_index].mCharRot; 
        }




        /// <summary>
        /// Hides when any listed object is RenderAllButShadow or the glass is RenderAll, and shows
        /// otherwise. After the defaults, Outside is RenderAllButShadow, so the first call hides;
        /// everything is then None, so the next call shows, which sets Outside back to
        /// RenderAllButShadow. The ceiling is toggled but not tested. All listed fields are read
        /// directly, so they must be loaded.
        /// </summary>
        public void DEBUG_ToggleAllWallsInArcade()
        {
            // The test below always replaces this starting value.
            bool do_hide = true;
            
            if (mTheFrontWall.Visibility  == ObjectVisibility.RenderAllButShadow || mTheLeftWall.Visibility == ObjectVisibility.RenderAllButShadow || 
                mTheRightWall.Visibility  == ObjectVisibility.RenderAllButShadow || mTheBuildingExterior.Visibility == ObjectVisibility.RenderAllButShadow ||
                mTheOutside.Visibility    == ObjectVisibility.RenderAllButShadow || mTheVentDuct.Visibility == ObjectVisibility.RenderAllButShadow ||  
                mTheScaffold.Visibility   == ObjectVisibility.RenderAllButShadow ||
                mTheFrontGlass.Visibility == ObjectVisibility.RenderAll)
            {
                do_hide = true;
            }
            else
            {
                do_hide = false;
            }
            if (do_hide == true)
            {
                HideTheCeiling();
                HideTheFrontWall();
                HideTheRightWall();
                HideTheLeftWall();
                HideTheBuildingExterior();
                HideTheOutside();
                HideTheVentDuct();
                HideTheScaffold();
                HideTheFrontGlass();
                // Outside letters are hidden along with the shell, so the interior view is not
                // blocked by them.
                ArcadecraftGame.HideAllOutsideLetters();
            }
            else
            {
                ShowTheCeiling();
                ShowTheFrontWall();
                ShowTheRightWall();
                ShowTheLeftWall();
                ShowTheBuildingExterior();
                ShowTheOutside();
                ShowTheVentDuct();
                ShowTheScaffold();
                ShowTheFrontGlass();
                ArcadecraftGame.ShowAllOutsideLetters();
            }
        }
        /// <summary>
        /// Shows the outer shell, the outside scenery and the outside letters for a free camera.
        /// The left and right walls stay as they are.
        /// </summary>
        public void FreeCamEnabled()
        {
            ShowTheCeiling();
            ShowTheFrontWall();
            ShowTheBuildingExterior();
            ShowTheOutside();
            ShowTheVentDuct();
            ShowTheScaffold();
            ShowTheFrontGlass();
            ArcadecraftGame.ShowAllOutsideLetters();
        }
        /// <summary>
        /// The reverse of FreeCamEnabled, except that the outside scenery stays visible. The left
        /// and right walls are again left untouched.
        /// </summary>
        public void FreeCamDisabled()
        {
            HideTheCeiling();
            HideTheFrontWall();
            HideTheBuildingExterior();
            HideTheVentDuct();
            HideTheScaffold();
            HideTheFrontGlass();
            ArcadecraftGame.HideAllOutsideLetters();
        }
        // prep emissive map for flashing
        public void StorageRoom_PrepForEmmisiveMap ()
        {
            // Must run before StorageRoom_DisableEmmisiveMap: Disable sets the texture to null,
            // and a Prep after that would capture null and leave Enable nothing to restore.
            if (mTheWalls_StockRoom == null)
            {
                return;
            }


            // Visits every mesh with a BaseMaterialEffect and overwrites the field each time. The
            // texture kept is therefore from the last such mesh, and is null if that mesh had
            // none.
            for (int i=0; i<mTheWalls_StockRoom.RenderableMeshes.Count; ++i)
            {
                RenderableMesh renderableMesh  = mTheWalls_StockRoom.RenderableMeshes[i];
                if (renderableMesh.Effect is BaseMaterialEffect)
                {
                    //get texture
                    mStorageRoom_EmmisiveMapTexture = (renderableMesh.Effect as BaseMaterialEffect).EmissiveMapTexture; 
                }
            }
        }

        public void StorageRoom_EnableEmmisiveMap ()
        {
            if (mTheWalls_StockRoom == null)
            {
                return;
            }
            // Changes only the first mesh with a BaseMaterialEffect, then returns. If nothing was
            // captured, that mesh is left as it is, but the loop still ends there.
            for (int i=0; i<mTheWalls_StockRoom.RenderableMeshes.Count; ++i)
            {
                RenderableMesh renderableMesh  = mTheWalls_StockRoom.RenderableMeshes[i];
                if (renderableMesh.Effect is BaseMaterialEffect)
                {
                    //restore texture
                    if (mStorageRoom_EmmisiveMapTexture != null)
                    {
                        (renderableMesh.Effect as BaseMaterialEffect).EmissiveMapTexture = mStorageRoom_EmmisiveMapTexture; 
                    }
                    return;
                }
            }
        }

        public void StorageRoom_DisableEmmisiveMap ()
        {
            if (mTheWalls_StockRoom == null)
            {
                return;
            }
            // Clears the emissive texture on the first BaseMaterialEffect mesh only, and leaves
            // the captured field alone, so StorageRoom_EnableEmmisiveMap can put it back.
            // Alternating Disable and Enable switches the texture off and on.
            for (int i=0; i<mTheWalls_StockRoom.RenderableMeshes.Count; ++i)
            {
                RenderableMesh renderableMesh  = mTheWalls_StockRoom.RenderableMeshes[i];
                if (renderableMesh.Effect is BaseMaterialEffect)
                {
                    //set to null
                    (renderableMesh.Effect as BaseMaterialEffect).EmissiveMapTexture = null;
                    return;
                }
            }
        }




        /// <summary>
        /// Hides the same set as FreeCamDisabled, but leaves the outside letters alone. The outside
        /// scenery and both side walls stay as they are.
        /// </summary>
        public void HideWallsOnGameStartOrResume ()
        {
            HideTheCeiling();
            HideTheFrontWall();
            HideTheBuildingExterior();
            HideTheVentDuct();
            HideTheScaffold();
            HideTheFrontGlass();
        }

        /// <summary>
        /// Shows every shell piece, including both side walls. The main neon object is set to
        /// RenderAll only if it is already something other than None, so disabled neon stays off.
        /// </summary>
        public void ShowAllWalls()
        {
            ShowTheCeiling();
            ShowTheFrontWall();
            ShowTheRightWall();
            ShowTheLeftWall();
            ShowTheBuildingExterior();
            ShowTheOutside();
            ShowTheVentDuct();
            ShowTheScaffold();
            ShowTheFrontGlass();
            if (IsNeonEnabled() == true)
            {
                mTheNeon.Visibility  = ObjectVisibility.RenderAll;
            }
            
            
        }
        // neon
        public void EnableCustomizedItem_NEON    ()
        {
            // Making mTheNeon visible is what turns IsNeonEnabled true, so later wall toggles move
            // each wall's neon along with that wall. Enabling shows every neon piece, even on
            // walls that are currently hidden.
            if (mTheBuildingExterior_Neon != null)  mTheBuildingExterior_Neon.Visibility = ObjectVisibility.RenderAll;
            if (mTheFrontWall_Neon != null)         mTheFrontWall_Neon.Visibility        = ObjectVisibility.RenderAll;
            if (mTheRightWall_Neon != null)         mTheRightWall_Neon.Visibility        = ObjectVisibility.RenderAll;
            if (mTheLeftWall_Neon != null)          mTheLeftWall_Neon.Visibility         = ObjectVisibility.RenderAll;
            if (mTheRearWall_Neon != null)          mTheRearWall_Neon.Visibility         = ObjectVisibility.RenderAll;
            if (mTheNeon != null)                   mTheNeon.Visibility                  = ObjectVisibility.RenderAll;
        }
        public void DisableCustomizedItem_NEON   ()
        {
            // Setting mTheNeon to None turns IsNeonEnabled false. After that the wall toggles stop
            // touching the per-wall neon, which stays hidden.
            if (mTheBuildingExterior_Neon != null)  mTheBuildingExterior_Neon.Visibility = ObjectVisibility.None;
            if (mTheFrontWall_Neon != null)         mTheFrontWall_Neon.Visibility        = ObjectVisibility.None;
            if (mTheRightWall_Neon != null)         mTheRightWall_Neon.Visibility        = ObjectVisibility.None;
            if (mTheLeftWall_Neon != null)          mTheLeftWall_Neon.Visibility         = ObjectVisibility.None;
            if (mTheRearWall_Neon != null)          mTheRearWall_Neon.Visibility         = ObjectVisibility.None;
            if (mTheNeon != null)                   mTheNeon.Visibility                  = ObjectVisibility.None;
        }
        public void DisableCustomizedItem_POWER_BOXES ()
        {
            // Hides both boxes together. They can be shown one at a time with ShowThePowerBox_01
            // and ShowThePowerBox_02.
            if (mThePowerBox_01 != null) mThePowerBox_01.Visibility  = ObjectVisibility.None;
            if (mThePowerBox_02 != null) mThePowerBox_02.Visibility  = ObjectVisibility.None;
        }
        public bool IsNeonEnabled    ()
        {
            // Neon counts as enabled for any visibility other than None. That includes a value
            // another caller sets through GetTheNeonObject.
            if (mTheNeon == null)                             return false;
            if (mTheNeon.Visibility == ObjectVisibility.None) return false;

            return true;
        }
        public SceneObject GetTheNeonObject()
        {
            // Returns the live object, so a caller that changes its Visibility also changes what
            // IsNeonEnabled reports.
            return mTheNeon;
        }


        // individual wall view (single wall showing only)
        public void ShowTheCeiling()
        {
            if (mTheCeiling != null)                    mTheCeiling.Visibility          = ObjectVisibility.RenderAll;
        }
        public void HideTheCeiling()
        {
            if (mTheCeiling != null)                    mTheCeiling.Visibility          = ObjectVisibility.None;
        }
        public void ShowTheFrontWall()
        {
            // The front wall's neon follows the wall only while neon is enabled; when neon is off,
            // that piece keeps its None state.
            if (mTheFrontWall != null)                  mTheFrontWall.Visibility        = ObjectVisibility.RenderAll;
            if (IsNeonEnabled() && mTheFrontWall_Neon != null)      mTheFrontWall_Neon.Visibility   = ObjectVisibility.RenderAll;
        }
        public void HideTheFrontWall()
        {
            // Does not touch mTheNeon, so neon stays enabled and a later ShowTheFrontWall brings
            // this wall's neon back.
            if (mTheFrontWall != null)                  mTheFrontWall.Visibility    = ObjectVisibility.None;
            if (IsNeonEnabled() && mTheFrontWall_Neon != null)      mTheFrontWall_Neon.Visibility   = ObjectVisibility.None;
        }
        public void ShowTheLeftWall()
        {
            if (mTheLeftWall != null)                  mTheLeftWall.Visibility          = ObjectVisibility.RenderAll;
            // Same coupling as the front wall: the left neon piece moves with the wall only while
            // mTheNeon is visible.
            if (IsNeonEnabled() && mTheLeftWall_Neon != null)      mTheLeftWall_Neon.Visibility     = ObjectVisibility.RenderAll;
        }
        public void HideTheLeftWall()
        {
            if (mTheLeftWall != null)                  mTheLeftWall.Visibility    = ObjectVisibility.None;
            if (IsNeonEnabled() && mTheLeftWall_Neon != null)      mTheLeftWall_Neon.Visibility = ObjectVisibility.None;
        }
        public void ShowTheRightWall()
        {
            if (mTheRightWall != null)                  mTheRightWall.Visibility          = ObjectVisibility.RenderAll;
            if (IsNeonEnabled() && mTheRightWall_Neon != null)      mTheRightWall_Neon.Visibility     = ObjectVisibility.RenderAll;
        }
        public void HideTheRightWall()
        {
            if (mTheRightWall != null)                  mTheRightWall.Visibility    = ObjectVisibility.None;
            if (IsNeonEnabled() && mTheRightWall_Neon != null)      mTheRightWall_Neon.Visibility = ObjectVisibility.None;
        }
        public void ShowTheBuildingExterior()
        {
            if (mTheBuildingExterior != null)                  mTheBuildingExterior.Visibility          = ObjectVisibility.RenderAll;
            // The exterior neon follows the exterior under the same IsNeonEnabled rule as the wall
            // neon pieces.
            if (IsNeonEnabled() && mTheBuildingExterior_Neon != null)      mTheBuildingExterior_Neon.Visibility     = ObjectVisibility.RenderAll;
        }
        public void HideTheBuildingExterior()
        {
            if (mTheBuildingExterior != null)                  mTheBuildingExterior.Visibility    = ObjectVisibility.None;
            if (IsNeonEnabled() && mTheBuildingExterior_Neon != null)      mTheBuildingExterior_Neon.Visibility = ObjectVisibility.None;
        }

        public void ShowTheOutside()
        {
            // Shows the outside as RenderAllButShadow rather than RenderAll, matching the default
            // and the value DEBUG_ToggleAllWallsInArcade tests for.
            if (mTheOutside != null)                    mTheOutside.Visibility          = ObjectVisibility.RenderAllButShadow;
        }
        public void HideTheOutside()
        {
            if (mTheOutside != null)                    mTheOutside.Visibility          = ObjectVisibility.None;
        }
        public void ShowTheVentDuct()
        {
            if (mTheVentDuct != null)                   mTheVentDuct.Visibility         = ObjectVisibility.RenderAll;
        }
        public void HideTheVentDuct()
        {
            if (mTheVentDuct != null)                   mTheVentDuct.Visibility         = ObjectVisibility.None;
        }
        public void ShowTheScaffold()
        {
            if (mTheScaffold != null)                   mTheScaffold.Visibility         = ObjectVisibility.RenderAll;
        }
        public void HideTheScaffold()
        {
            if (mTheScaffold != null)                   mTheScaffold.Visibility         = ObjectVisibility.None;
        }
        public void ShowTheFrontGlass()
        {
            // Shows the glass as RenderAll here, whereas the defaults give it RenderAllButShadow.
            if (mTheFrontGlass != null)                 mTheFrontGlass.Visibility       = ObjectVisibility.RenderAll;
        }
        public void HideTheFrontGlass()
        {
            if (mTheFrontGlass != null)                 mTheFrontGlass.Visibility       = ObjectVisibility.None;
        }

        public void ShowThePowerBox_01()
        {
            // Box 01 has both a show and a hide; both boxes are hidden together by
            // DisableCustomizedItem_POWER_BOXES.
            if (mThePowerBox_01 != null)               mThePowerBox_01.Visibility          = ObjectVisibility.RenderAll;
        }
        public void HideThePowerBox_01()
        {
            if (mThePowerBox_01 != null)               mThePowerBox_01.Visibility          = ObjectVisibility.None;
        }
        public void ShowThePowerBox_02()
        {
            if (mThePowerBox_02 != null)               mThePowerBox_02.Visibility          = ObjectVisibility.RenderAll;
        }
        public SceneObject GetThePowerBox_01 ()
        {
            // Returns the live object, or null when no PowerBox01 mesh was loaded.
            return mThePowerBox_01; 
        }
        public SceneObject GetThePowerBox_02 ()
        {
            return mThePowerBox_02; 
        }

        public void ShowThePumpkin()
        {
            if (mThePumpkin != null)                   mThePumpkin.Visibility          = ObjectVisibility.RenderAll;
        }
        public void HideThePumpkin()
        {
            if (mThePumpkin != null)                   mThePumpkin.Visibility          = ObjectVisibility.None;
        }
        public SceneObject GetThePumpkinObject ()
        {
            return mThePumpkin; 
        }

        public void ShowTheKickOut()
        {
            // Shows the kick-out as RenderAll; the defaults hide it again on every load.
            if (mTheKickOut != null)                   mTheKickOut.Visibility          = ObjectVisibility.RenderAll;
        }
        public void HideTheKickOut()
        {
            if (mTheKickOut != null)                   mTheKickOut.Visibility          = ObjectVisibility.None;
        }
        public SceneObject GetTheKickOutObject ()
        {
            return mTheKickOut; 
        }

        /// <summary>
        /// These getters return live references, so callers can change Visibility directly,
        /// bypassing the null checks and the neon coupling in the Show and Hide methods. All of
        /// them return null before a load and after UnloadEnvironment_2.
        /// </summary>
        public SceneObject GetThePowerPropAtlasObject ()
        {
            return mThePowerPropAtlas; 
        }
        public SceneObject GetTheArcadeSignObject ()
        {
            return mTheArcadeSign; 
        }
        public SceneObject GetTheFloorObject ()
        {
            return mTheFloor; 
        }
        public SceneObject GetTheCeilingObject ()
        {
            return mTheCeiling; 
        }
        public SceneObject GetThePillarObject ()
        {
            return mThePillars; 
        }
        public SceneObject GetTheGraphicsObject ()
        {
            return mTheGraphics; 
        }

        public SceneObject GetTheWallsObject_StockRoom ()
        {
            return mTheWalls_StockRoom; 
        }
        public SceneObject GetTheWallsObject_AtlasInterior ()
        {
            // The atlas interior can only be reached through this getter; no method in this class
            // changes its visibility.
            return mTheWalls_AtlasInterior; 
        }



    }// end of 'Environment_2' class
}// end of 'Arcadecraft' namespace
