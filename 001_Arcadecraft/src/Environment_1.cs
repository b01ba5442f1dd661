/*
 * Builds and controls the first arcade environment. It loads the scene content package and its
 * model, then sorts the model's meshes by name. Each mesh becomes a toggleable scene object, fixed
 * scenery, or an anchor point for a letter of the arcade name, and an invisible clickable box is
 * laid over each usable floor cell. After loading, the rest of the class switches the stored
 * objects between rendered and hidden states for game start, free camera, debugging and
 * purchasable decorations, and hands them to callers that move or edit them. Initialize must run
 * first to supply the environment manager, and LoadEnvironment_1 must run before the show, hide
 * and emissive-map methods have objects to act on. The shared state is the set of SceneObject
 * fields, the two ten-slot letter arrays and the saved storage-room emissive texture; loading
 * fills them and UnloadEnvironment_1 clears the object references.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{    
    /// <summary>
    /// The scene object references and letter arrays are private and change only through the load,
    /// unload and visibility methods below. The camera, avatar and boundary values are plain public
    /// fields and constants that other game code reads.
    /// </summary>
    public class Environment_1
    {
        ////////////////////////////////////////////////////////////////
        // Scene_1 specific properties

            private ArcadecraftGame arcadecraft_game;   //Used so any time this file needs anything from the ArcadecraftGame, it can easily access it
            /// <summary>
            /// Set by Initialize. LoadEnvironment_1 calls through it on its first line, so running
            /// the loader before Initialize throws a NullReferenceException there.
            /// </summary>
            private EnvironmentManager mEnvironmentManager = null;
            

            // For each scene we load, these need refreshed
            private SceneObject mTheCeiling = null;
            /// <summary>
            /// Each of these fields stays null until LoadEnvironment_1 meets a mesh with the
            /// matching name. A model without that mesh leaves the field null, which is why every
            /// show and hide method below checks for null before touching it.
            /// </summary>
            private SceneObject mTheFrontWall = null;
            private SceneObject mTheLeftWall = null;
            private SceneObject mTheRightWall = null;
            private SceneObject mTheBuildingExterior = null;
            private SceneObject mTheOutside = null;
            private SceneObject mTheVentDuct = null;
            private SceneObject mTheScaffold = null;
            private SceneObject mTheFrontGlass = null;
            private SceneObject mThePowerPropAtlas = null;
            private SceneObject mTheArcadeSign = null;
            private SceneObject mTheFloor = null;
            private SceneObject mThePillars = null;
            private SceneObject mTheGraphics = null;
            private SceneObject mTheWalls_StockRoom = null;
            private SceneObject mTheWalls_AtlasInterior = null;
            /// <summary>
            /// These five overlays plus mTheNeon make up the neon decoration. mTheNeon's own
            /// visibility is the on/off flag that IsNeonEnabled reads, and each wall's show and
            /// hide methods move the matching overlay along with the wall while that flag is on.
            /// </summary>
            private SceneObject mTheBuildingExterior_Neon = null;
            private SceneObject mTheFrontWall_Neon = null;
            private SceneObject mTheRightWall_Neon = null;
            private SceneObject mTheLeftWall_Neon = null;
            private SceneObject mTheRearWall_Neon = null;
            private SceneObject mTheNeon = null;
            /// <summary>
            /// Both boxes start hidden on every load through DisableCustomizedItem_POWER_BOXES. The
            /// show methods and getters further down bring them back or hand them out one at a
            /// time.
            /// </summary>
            private SceneObject mThePowerBox_01 = null;
            private SceneObject mThePowerBox_02 = null;
            private SceneObject mThePumpkin = null;
            private SceneObject mTheKickOut = null;

            /// <summary>
            /// Ten anchor slots for the letters of the arcade name on the outside sign.
            /// AcquireLetterPosAndRot fills them from the meshes OutsidePosition01 to
            /// OutsidePosition10 into indices 0 to 9. A slot whose mesh is absent keeps the struct
            /// default: a zero position and a zero forward vector.
            /// </summary>
            private tArcadeNameCharacterInfo[] mArcadeNameCharacterInfo_Outside = new tArcadeNameCharacterInfo[10];
            /// <summary>
            /// Same layout for the letters placed inside the building, filled from InsidePosition01
            /// to InsidePosition10.
            /// </summary>
            private tArcadeNameCharacterInfo[] mArcadeNameCharacterInfo_Inside = new tArcadeNameCharacterInfo[10];

            //Grid layout of the arcade room (11 x 11 units)
            public static readonly GridSelector.eGridType[,] mArcadeRoomGridLayout;

            /// <summary>
            /// Runs once before the class is first used and builds the layout table. The readonly
            /// field cannot be reassigned afterwards, but its cells remain writable through the
            /// array reference.
            /// </summary>
            static Environment_1()
            {
                // Single-letter aliases let each line of the table below read as one row of the
                // grid: R is an empty usable cell, W a wall, S storage and M a move in progress.
                const GridSelector.eGridType R = GridSelector.eGridType.GRID_TYPE__EMPTY;
                const GridSelector.eGridType W = GridSelector.eGridType.GRID_TYPE__WALL;
                const GridSelector.eGridType S = GridSelector.eGridType.GRID_TYPE__STORAGE;
                const GridSelector.eGridType M = GridSelector.eGridType.GRID_TYPE__MOVE_IN_PROGRESS;

                // Eleven rows of eleven entries, matching MAX_NUM_UNITS_HEIGHT and
                // MAX_NUM_UNITS_WIDTH. Reading the first index as the row, cell [0,0] is M, and
                // cells [0,8] to [1,9] form a two by two storage block. The top three rows are
                // mostly wall; for example row 2 opens only at columns 1, 2 and 7 to 10.
                mArcadeRoomGridLayout = new GridSelector.eGridType[,]
                {
                    { M, W, W, W, W, W, W, W, S, S, W },
                    { W, W, W, W, W, W, W, W, S, S, W },
                    { W, R, R, W, W, W, W, R, R, R, R },
                    { R, R, R, W, W, W, W, R, R, R, R },
                    { R, R, R, R, R, R, R, R, R, R, R },
                    { R, R, R, R, R, R, R, R, R, R, W },
                    { R, R, R, R, R, R, R, R, R, R, R },
                    { R, R, R, W, R, R, R, R, R, R, R },
                    { R, R, R, R, R, R, R, R, R, R, R },
                    { R, R, R, R, R, R, R, R, R, R, W },
                    { W, R, R, R, W, R, R, R, R, W, W }
                };
            }

            /// <summary>
            /// Initialize assigns through this property. The rest of the class reads the game
            /// either through it or through the backing field, and both give the same reference.
            /// </summary>
            public ArcadecraftGame ArcadecraftGame
            {
                get { return arcadecraft_game; }
                set { arcadecraft_game = value; }
            }
            #region Boundary and Position Constants

            ///////////////////////// Boundary and Position Constants /////////////////////////


                ////Avatar_User Related Constants
                public Vector3 USERS_AVATAR__BEHIND_COUNTER_POSITION = new Vector3(5.5f, 0f, 2.5f);
                /// <summary>
                /// The user standing behind the counter uses 190. The user turns to 100 when facing
                /// one of the three visiting characters, who are themselves set to 250.
                /// </summary>
                public const float USERS_AVATAR__BEHIND_COUNTER_ROTATION = 190f;
                public const float USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN = 100f;
                public Vector3 BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_POSITION = new Vector3(2f, 0f, 12f);
                public const float BOOK_KEEPER_AVATAR__BY_FRONT_OF_BUILDING_ROTATION = 165f;
                public Vector3 CHANGE_BOY_AVATAR__BEHIND_COUNTER_POSITION = new Vector3(3.5f, 0f, 2.5f);
                public const float CHANGE_BOY_AVATAR_BEHIND_COUNTER_ROTATION = 190f;
                /// <summary>
                /// The super gamer, game collector and salesman share the same counter spot (4.5,
                /// 0, 2.5) and the same rotation, so each of them is placed on exactly the same
                /// point.
                /// </summary>
                public Vector3 SUPER_GAMER_AVATAR__BEHIND_COUNTER_POSITION = new Vector3(4.5f, 0f, 2.5f);
                public const float SUPER_GAMER_AVATAR__BEHIND_COUNTER_ROTATION = 250f;
                public Vector3 GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_POSITION = new Vector3(4.5f, 0f, 2.5f);
                public const float GAME_COLLECTOR_AVATAR__BEHIND_COUNTER_ROTATION = 250f;
                public Vector3 SALESMAN_AVATAR__BEHIND_COUNTER_POSITION = new Vector3(4.5f, 0f, 2.5f);
                public const float SALESMAN_AVATAR__BEHIND_COUNTER_ROTATION = 250f;

                
                ////Camera Related Constants
                public Vector3 CAM_POS__MAIN_MENU = new Vector3(17.5333f, 0.469f, 22.618f);
                /// <summary>
                /// The two first-time main-menu targets differ only in height, 25 down to 4.7, with
                /// the same X of 3.5 and Z of 5.5. This gives a start and an end target on one
                /// vertical line from the same camera position.
                /// </summary>
                public Vector3 CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START = new Vector3(3.5f, 25f, 5.5f);
                public Vector3 CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END = new Vector3(3.5f, 4.7f, 5.5f);

                /// <summary>
                /// The bookkeeper tutorial and name entry share the same camera position and differ
                /// only in the point the camera looks at.
                /// </summary>
                public Vector3 CAM_POS__BOOKKEEPER_TUTORIAL = new Vector3(-2.297f, 0.908f, 18.623f);
                public Vector3 CAM_TARGET__BOOKKEEPER_TUTORIAL = new Vector3(2.004f, 1.274f, 12.367f);

                public Vector3 CAM_POS__NAME_ENTRY = new Vector3(-2.297f, 0.908f, 18.623f);
                public Vector3 CAM_TARGET__NAME_ENTRY = new Vector3(4f, 5.3f, 11.228f);

                
                /// <summary>
                /// All three visitor request views use identical position and target pairs, so
                /// changing one without the others makes them diverge.
                /// </summary>
                public Vector3 CAM_POS__SUPER_GAMER_REQUEST = new Vector3(6.184f, 1.04f, 3.548f);
                public Vector3 CAM_TARGET__SUPER_GAMER_REQUEST = new Vector3(4.013f, 0.95f, 1.993f);

                public Vector3 CAM_POS__GAME_COLLECTOR_REQUEST = new Vector3(6.184f, 1.04f, 3.548f);
                public Vector3 CAM_TARGET__GAME_COLLECTOR_REQUEST = new Vector3(4.013f, 0.95f, 1.993f);

                public Vector3 CAM_POS__SALESMAN_REQUEST = new Vector3(6.184f, 1.04f, 3.548f);
                public Vector3 CAM_TARGET__SALESMAN_REQUEST = new Vector3(4.013f, 0.95f, 1.993f);

                public Vector3 CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM = new Vector3(10.139f, 1.486f, 5.167f);
                public Vector3 CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM = new Vector3(8.012f, 1.337f, 2.088f);
    
    
                /// <summary>
                /// The front, right and left wall views share a camera height of 6.808. The two
                /// corner views sit slightly lower, at 6.278 and 6.325.
                /// </summary>
                public Vector3 CAM_POS__FRONT_WALL = new Vector3(5.5f, 6.808f, 12.103f);
                public Vector3 CAM_POS__RIGHT_WALL = new Vector3(12.879f, 6.808f, 5.732f);
                public Vector3 CAM_POS__LEFT_WALL = new Vector3(-0.804f, 6.808f, 5.732f);
                public Vector3 CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL = new Vector3(11.5f, 6.278f, 11.5f);
                public Vector3 CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL = new Vector3(0f, 6.325f, 11f);


                ////Arcade General Model Constants
                public Vector3 WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE = new Vector3(2.6f, 1.7f, 0.5f);

                /// <summary>
                /// Dimensions of the floor grid. LoadGridModelsForFloor loops over exactly these
                /// bounds when it reads the environment manager's layout, so the layout it reads
                /// must be at least this size in both indices or the lookups go out of range.
                /// </summary>
                public const int MAX_NUM_UNITS_WIDTH = 11;
                public const int MAX_NUM_UNITS_HEIGHT = 11;

                public const int DEFAULT_GRID_PLACEMENT_WIDTH = 5;
                public const int DEFAULT_GRID_PLACEMENT_HEIGHT = 6;

                
                ////Arcade Outside Model Constants
                //Boundaries for the game when walls are invisible - (i.e. the user is controlling the avatar outside and the walls are not visible)
                public const float BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT = 3.5f;
                public const float BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT = 7.5f;
                public const float BOUNDARY_POSITION_FOR_FRONT_WALL__TOP = 8f;     //we do not use top, for the user cannot get to it. The grid region however must be accurate
                public const float BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM = 13f;

                //Boundaries (view) for the game when walls are invisible - (i.e. the user is controlling the avatar outside and the walls are not visible)
                //(this is used when over areas bleeding over the edge of the grid)
                public const float BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT = 3.5f;
                /// <summary>
                /// For the front wall, the position and view rectangles share the 3.5 to 7.5
                /// left-right range. They differ only in top and bottom: 8 to 13 for position
                /// against -2 to 9 for view.
                /// </summary>
                public const float BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT = 7.5f;
                public const float BOUNDARY_VIEW_FOR_FRONT_WALL__TOP = -2f;     //we do not use top, for the user cannot get to it. The grid region however must be accurate
                public const float BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM = 9f;                

                //Right wall
                public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT = 7f;
                public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT = 14f;
                public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP = 3.7f;
                public const float BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM = 7.5f;

                /// <summary>
                /// For the right wall, the view range across (0 to 9) overlaps the position range
                /// (7 to 14) only between 7 and 9. Top and bottom match at 3.7 and 7.5.
                /// </summary>
                public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT = 0f;
                public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT = 9f;
                public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP = 3.7f;
                public const float BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM = 7.5f;

                //Left wall
                public const float BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT = -2.8f;
                public const float BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT = 5f;
                public const float BOUNDARY_POSITION_FOR_LEFT_WALL__TOP = 3.7f;
                public const float BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM = 7.5f;

                /// <summary>
                /// The left wall mirrors this arrangement: positions run from -2.8 to 5 while the
                /// view runs from 2 to 11.
                /// </summary>
                public const float BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT = 2f;
                public const float BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT = 11f;
                public const float BOUNDARY_VIEW_FOR_LEFT_WALL__TOP = 3.7f;
                public const float BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM = 7.5f;

                //Between the front and right wall
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT = 8f;
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 11.5f;
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP = 8f;
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 11.5f;

                /// <summary>
                /// Both corner views use 3 and 7.5 for top and bottom. Across, the front-right
                /// corner views 3 to 8 and the front-left corner views 3 to 10.
                /// </summary>
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT = 3f;
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT = 8f;
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP = 3f;
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM = 7.5f;

                //Between the front and left wall
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT = -1f;
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT = 3f;
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP = 8f;
                public const float BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 12f;

                public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT = 3f;
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT = 10f;
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP = 3f;
                public const float BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM = 7.5f;
                #endregion

                #region Arcade Incremental Machine Positions and Constants      
                
                ////Arcade Incremental Machine Position and Constants (for front wall menus)
                public const int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_DEFAULT = 10;
                /// <summary>
                /// Machine caps step up by ten per power upgrade: 10 by default, 20 after the first
                /// upgrade, 30 after the second. MAX_ARCADE_MACHINES_ON_FLOOR equals the last step.
                /// </summary>
                public const int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_1 = 20;
                public const int MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2 = 30;
                public const int MAX_ARCADE_MACHINES_ON_FLOOR = 30;

                ////Grid Positions
                public const int WASHROOM_GRID_POSTION__HEIGHT = 2;
                /// <summary>
                /// Read as [height, width] against the layout table in this file, cell [2,2] is R,
                /// an empty cell.
                /// </summary>
                public const int WASHROOM_GRID_POSTION__WIDTH = 2;

                /// <summary>
                /// The entrance cell [9,9] is also R in this file's layout table.
                /// </summary>
                public const int ARCADE_ROOM_ENTRANCE__GRID_WIDTH = 9;
                public const int ARCADE_ROOM_ENTRANCE__GRID_HEIGHT = 9;

                /// <summary>
                /// Six exit cells cluster in rows 8 to 10 and columns 8 to 10. Position 3 is the
                /// same cell as the entrance at [9,9]. Each of them is R in this file's layout
                /// table when read as [height, width].
                /// </summary>
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__HEIGHT = 8;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_1__WIDTH = 10;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__HEIGHT = 8;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_2__WIDTH = 9;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__HEIGHT = 9;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_3__WIDTH = 9;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT = 8;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH = 8;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__HEIGHT = 9;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_5__WIDTH = 8;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__HEIGHT = 10;
                public const int ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_6__WIDTH = 8;
        #endregion

    #region When New Scene is Added
        //Each time a new scene is added, we must provide the following
        
            public void Initialize(ArcadecraftGame arcadecraft_game, EnvironmentManager environment_manager)
            {
                // Only stores the two references and loads nothing. LoadEnvironment_1 must follow
                // before any show, hide or getter method has a real object to work with.
                ArcadecraftGame = arcadecraft_game;
                mEnvironmentManager = environment_manager;
            }

            /// <summary>
            /// Rebuilds the whole environment each time it is called, in this order. It clears any
            /// previous scene and creates a fresh content manager rooted at Content_Scene_1. It
            /// loads the repository, the lights and the scene model, then routes each mesh by name.
            /// Next it sets up the floor grid, the default visibility and the storage-room emissive
            /// state. Finally it restores earlier game objects and resyncs the customisations and
            /// the name letters.
            /// </summary>
            public void LoadEnvironment_1(ArcadecraftGame arcadecraft_game, GameTime game_time)
            {
                
                //Set the environment 
                mEnvironmentManager.SetCurrentEnvironment(EnvironmentManager.eEnvironments.ENVIRONMENT_1);


                
                    //Unload the environment (if we are switching environments)
                    bool restore_game_scene_objects = false;
                    mEnvironmentManager.UnloadEnvironment_2();  //It will only do so if it needs too



                    Model theModel = null;
                    

                    //If there already was a scene objects, we must reproduce it since we will clear them before we load it
                    if (arcadecraft_game.mContentRepository_Scene != null)
                    {
                        // A non-null repository means an environment was loaded before. Clearing
                        // first and remembering that in restore_game_scene_objects lets
                        // ReloadAfterEnviornmentChange put the game's objects back once the new
                        // meshes are in. On the very first load the repository is null, so nothing
                        // is cleared and nothing is restored.
                        mEnvironmentManager.ClearScene();
                        restore_game_scene_objects = true;
                    }

                    //Load the scene object (walls, floor, ceiling, etc.)
                    arcadecraft_game.mContentManager_Scene = new ContentManager(arcadecraft_game.Services);     //Intializes the content manager
                    arcadecraft_game.mContentManager_Scene.RootDirectory = "Content_Scene_1";     //Sets the root directory to the Content Folder
                    // A new repository replaces any earlier one. The lights and the scene model
                    // are then loaded through that repository using paths that start with
                    // ../Content_Scene_1/.
                    arcadecraft_game.mContentRepository_Scene = arcadecraft_game.mContentManager_Scene.Load<ContentRepository>("Content_Scene_1");
                    mEnvironmentManager.Load_EnvironmentSceneLights(arcadecraft_game.mContentRepository_Scene, "../Content_Scene_1/");     //Loads in the scene lights
                    theModel = arcadecraft_game.mContentRepository_Scene.Load<Model>("../Content_Scene_1/Models/scene");    //Load in the scene model
                    

                    //Go throw each mesh, storing off the walls, the ceiling, the floor, etc. so that they can be toggled later
                    for (int modelCount = 0;  modelCount < theModel.Meshes.Count; modelCount++)
                    {
                        // Each mesh is matched against the names below by exact, case-sensitive
                        // string comparison. The first matching branch wins, and any name not
                        // listed falls through to the final else.
                        ModelMesh mesh = theModel.Meshes[modelCount];

                        #region Load All Meshes 
                            // Null entries are skipped without being submitted anywhere.
                            if (mesh != null)
                            {
                                // Named meshes go one of three ways. Toggleable pieces are passed
                                // to SubmitSceneObject together with their field by ref. Fixed
                                // scenery such as Road, Cap or RearWall goes straight to the
                                // object manager with no field kept, so this class cannot toggle
                                // it later; ShadowCaster goes the same way but with CastShadows
                                // visibility only. The Outside and Inside position meshes are
                                // never submitted; only their bone transforms are read.
                                if (mesh.Name == "Ceiling")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheCeiling, mesh);
                                else if (mesh.Name == "FrontWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheFrontWall, mesh);
                                else if (mesh.Name == "LeftWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheLeftWall, mesh);
                                else if (mesh.Name == "RightWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheRightWall, mesh);
                                else if (mesh.Name == "BuildingExterior")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheBuildingExterior, mesh);
                                else if (mesh.Name == "Outside")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheOutside, mesh);
                                else if (mesh.Name == "VentDuct")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheVentDuct, mesh);
                                else if (mesh.Name == "Scaffold")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheScaffold, mesh);
                                else if (mesh.Name == "Glass")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheFrontGlass, mesh);
                                else if (mesh.Name == "PowerPropAtlas")
                                    mEnvironmentManager.SubmitSceneObject(ref mThePowerPropAtlas, mesh);
                                else if (mesh.Name == "ArcadeSign")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheArcadeSign, mesh);
                                else if (mesh.Name == "Floor")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheFloor, mesh);
                                else if (mesh.Name == "Pillar")
                                    mEnvironmentManager.SubmitSceneObject(ref mThePillars, mesh);
                                else if (mesh.Name == "Graphics")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheGraphics, mesh);
                                else if (mesh.Name == "StockRoom")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheWalls_StockRoom, mesh);
                                else if (mesh.Name == "AtlasInterior")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheWalls_AtlasInterior, mesh);
                                else if (mesh.Name == "PowerBox01")
                                    mEnvironmentManager.SubmitSceneObject(ref mThePowerBox_01, mesh);
                                else if (mesh.Name == "PowerBox02")
                                    mEnvironmentManager.SubmitSceneObject(ref mThePowerBox_02, mesh);
                                else if (mesh.Name == "Pumpkin")
                                    mEnvironmentManager.SubmitSceneObject(ref mThePumpkin, mesh);
                                else if (mesh.Name == "Neon_Exterior")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheBuildingExterior_Neon, mesh);
                                else if (mesh.Name == "Neon_FrontWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheFrontWall_Neon, mesh);
                                else if (mesh.Name == "Neon_RightWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheRightWall_Neon, mesh);
                                else if (mesh.Name == "Neon_LeftWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheLeftWall_Neon, mesh);
                                else if (mesh.Name == "Neon_RearWall")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheRearWall_Neon, mesh);
                                else if (mesh.Name == "Neon")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheNeon, mesh);
                                else if (mesh.Name == "Road")
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.RenderedAndCastShadows);
                                else if (mesh.Name == "Roadlines")
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.RenderedAndCastShadows);
                                else if (mesh.Name == "Cap")
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.RenderedAndCastShadows);
                                else if (mesh.Name == "RearWall")
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.RenderedAndCastShadows);
                                else if (mesh.Name == "BuildingBase")
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.RenderedAndCastShadows);
                                else if (mesh.Name == "ShadowCaster")
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.CastShadows);
                                else if (mesh.Name == "KickOut")
                                    mEnvironmentManager.SubmitSceneObject(ref mTheKickOut, mesh);
                                //Outside Letters Position (positions for the Arcade Name)
                                else if (mesh.Name == "OutsidePosition01")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 0);
                                else if (mesh.Name == "OutsidePosition02")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 1);
                                else if (mesh.Name == "OutsidePosition03")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 2);
                                else if (mesh.Name == "OutsidePosition04")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 3);
                                else if (mesh.Name == "OutsidePosition05")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 4);
                                else if (mesh.Name == "OutsidePosition06")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 5);
                                else if (mesh.Name == "OutsidePosition07")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 6);
                                else if (mesh.Name == "OutsidePosition08")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 7);
                                else if (mesh.Name == "OutsidePosition09")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 8);
                                else if (mesh.Name == "OutsidePosition10")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Outside, 9);
                                //Inside Letters Position (positions for the Arcade Name)
                                else if (mesh.Name == "InsidePosition01")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 0);
                                else if (mesh.Name == "InsidePosition02")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 1);
                                else if (mesh.Name == "InsidePosition03")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 2);
                                else if (mesh.Name == "InsidePosition04")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 3);
                                else if (mesh.Name == "InsidePosition05")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 4);
                                else if (mesh.Name == "InsidePosition06")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 5);
                                else if (mesh.Name == "InsidePosition07")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 6);
                                else if (mesh.Name == "InsidePosition08")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 7);
                                else if (mesh.Name == "InsidePosition09")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 8);
                                else if (mesh.Name == "InsidePosition10")
                                    AcquireLetterPosAndRot(mesh, ref mArcadeNameCharacterInfo_Inside, 9);
                                //All other meshes are submitted as static scene objects
                                else
                                {
                                    // Any mesh not named above is still submitted with the shared
                                    // world matrix, but as RenderedLightingOnly rather than
                                    // RenderedAndCastShadows, and no reference to it is kept.
                                    arcadecraft_game.mSceneInterface.ObjectManager.SubmitStaticSceneObject(mesh, arcadecraft_game.msWorldMatrix, ObjectVisibility.RenderedLightingOnly);
                                }

                            }
                            #endregion

                    }

                    // Builds the clickable floor boxes from the game's main repository, not from
                    // the scene repository loaded above.
                    LoadGridModelsForFloor();                    
                    // Resets every stored piece to its starting state. This also hides the neon,
                    // both power boxes and the kick-out piece, even if they were on before the
                    // reload.
                    SetDefaultObjectVisibilityOptions();

                    // Prep must run before Disable. Prep captures the texture that Disable then
                    // sets to null, and without that capture StorageRoom_EnableEmmisiveMap would
                    // have nothing to put back.
                    StorageRoom_PrepForEmmisiveMap();   //Prepairs the Storage Room so the Emissive Map can be toggled on/off
                    StorageRoom_DisableEmmisiveMap();   //Disables the Emissive Map on the Storage Room at start time

                    theModel = null;

                    // Adds the ability to reload scene objects
                    if (restore_game_scene_objects)
                    {
                        // Runs after the grid and the defaults are in place and before
                        // DisableAllCustomizedItems and ForceLettersToMatchArcadeName, so those
                        // two final calls act on the restored state.
                        mEnvironmentManager.ReloadAfterEnviornmentChange();
                    }

                    
                ////////////////////////////////////
                //Custom Arcade Scene's Specific Items
                ////////////////////////////////////
                
                    //Custom Store Items
                       arcadecraft_game.DisableAllCustomizedItems();

                    // Organizes the arcade name letters to be seen
                       arcadecraft_game.ForceLettersToMatchArcadeName();
                
            } //end LoadScene_01 function
       #endregion


            //Releases each mesh of this scene
            public void UnloadEnvironment_1()
            {
                 // Only clears this class's references. It does not remove anything from the scene
                 // interface, release the content manager, or reset the letter arrays and the
                 // saved emissive texture. Afterwards every null-checked show and hide method does
                 // nothing, and IsNeonEnabled returns false.
                 mTheCeiling = null;  
                 mTheFrontWall = null; 
                 mTheLeftWall  = null;
                 mTheRightWall = null;
                 mTheBuildingExterior = null;
                 mTheOutside = null;
                 mTheVentDuct = null;
                 mTheScaffold = null;
                 mTheFrontGlass = null;
                 mThePowerPropAtlas = null;
                 mTheArcadeSign = null;
                 mTheFloor = null;
                 mThePillars = null;
                 mTheGraphics = null;
                 mTheWalls_StockRoom = null;
                 mTheWalls_AtlasInterior = null;
                 mThePowerBox_01 = null;
                 mThePowerBox_02 = null;
                 mThePumpkin = null;
                 mTheKickOut = null;
                 mTheBuildingExterior_Neon = null;
                 mTheFrontWall_Neon = null;
                 mTheRightWall_Neon = null;
                 mTheLeftWall_Neon = null;
                 mTheRearWall_Neon = null;
                 mTheNeon = null;
            }


            //Loads each of the items required for the Grid Floor
            private void LoadGridModelsForFloor()
            {
                //Creates clickable 'boxes' that cover the player area of the grid for the floor


                    // Reset the grid float data
                    this.ArcadecraftGame.mEnvironmentManager.mGridFloorObjects.Clear();
                    

                    // Uses only the first mesh of the click-box model; every floor box below is a
                    // new SceneObject built from that one mesh. The manager's mGridFloorObjects
                    // list is cleared just before this, so reloading the environment does not pile
                    // up old entries.
                    Model theModel = this.ArcadecraftGame.mContentRepository.Load<Model>("Models/ClickBox");
                        ModelMesh mesh = theModel.Meshes[0];


                    //Adds all added the items to the Grid Floor with their width and index
                    //This grid layout defines the boundaries

                    int iHeight = MAX_NUM_UNITS_HEIGHT;
                    int iWidth = MAX_NUM_UNITS_WIDTH;
                    // h and w both run from 0 to 10. Each cell is looked up in the environment
                    // manager's layout as [h, w], so h is the first index.
                    for (int h = 0; h < iHeight ; h++)
                    {
                        for (int w = 0; w < iWidth; w++)
                        {
                            //For the Grid Locations
                            if(this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[h, w] == GridSelector.eGridType.GRID_TYPE__EMPTY ||
                                this.ArcadecraftGame.mEnvironmentManager.mArcadeRoomGridLayout[h, w] == GridSelector.eGridType.GRID_TYPE__STORAGE //Adding here allows the Storage items to be placed on top of this object
                                )
                            {

                                // Only empty and storage cells get a box. Wall and
                                // move-in-progress cells get none, so nothing can be clicked
                                // there.
                                SceneObject cubeSceneObject = new SceneObject(mesh);
                                    // The name gives the column first and the row second; the cell
                                    // at w=3, h=7 becomes Grid_3_7.
                                    cubeSceneObject.Name = "Grid_" + w + "_" + h;
                                cubeSceneObject.World = this.ArcadecraftGame.msWorldMatrix;
                

                                // Visibility None keeps the boxes out of the rendered image while
                                // they still exist as submitted scene objects.
                                cubeSceneObject.Visibility = ObjectVisibility.None;
                                this.ArcadecraftGame.mSceneInterface.ObjectManager.Submit(cubeSceneObject);
                        

                                // Each entry pairs the box's UniqueId with its column and row,
                                // recording which cell a given box belongs to.
                                EnvironmentManager.tGridFloorObjectInfo info;
                                    info.mUniqueID = cubeSceneObject.UniqueId;
                                    info.mWidth = w;
                                    info.mHeight = h;
                                    
                                    this.ArcadecraftGame.mEnvironmentManager.mGridFloorObjects.Add(info);

                                   //Resets the Box orientation and location (for each box)
                                        int iPosX = ((w*100) + (GridSelector.GRID_UNIT_WIDTH_DIV_2));  //Acquires the center point of the unit
                                        // Cells are 100 units apart, so a box's centre is the cell
                                        // origin plus the half-unit constants. For w=3, h=7 the
                                        // box sits at X = 300 + GRID_UNIT_WIDTH_DIV_2 and Z = 700
                                        // + GRID_UNIT_HEIGHT_DIV_2. The grid height maps to world
                                        // Z because Y is up.
                                        int iPosY = ((h*100) + (GridSelector.GRID_UNIT_HEIGHT_DIV_2));   //Acquires the center point of the unit
                                       Vector3 translatePoint = new Vector3(iPosX,0.0f,iPosY); //X, Y, Z  - Y is up
                                    

                                       // The placement is written into the mesh-to-object
                                       // transform rather than World, so every box keeps
                                       // msWorldMatrix. CalculateBounds is called afterwards so
                                       // the bounds match the moved mesh. A rotation of zero is
                                       // the identity, which leaves the translation as the only
                                       // effect.
                                       RenderableMesh obj = cubeSceneObject.RenderableMeshes[0];    //Notice, this must be first index (as zero)
                                       Matrix transMatrix = Matrix.CreateTranslation(translatePoint);
                                       Matrix yRotMatrix  = Matrix.CreateRotationX(0.0f);
                                            obj.MeshToObject = yRotMatrix * transMatrix;
                                            cubeSceneObject.CalculateBounds();

                            }

                        }
                    }  //End of the second "Grid" for loop         
            }









        #region ObjectVisibility Setter Functions

            /// <summary>
            /// Structural pieces are rendered with shadows. Outside, FrontGlass, PowerPropAtlas,
            /// ArcadeSign and Pumpkin render with lighting only. The neon pieces, both power boxes
            /// and the kick-out piece end up hidden. Every line checks for null, so pieces missing
            /// from the model are skipped.
            /// </summary>
            public void SetDefaultObjectVisibilityOptions()
            {
                //DEFAULTS

                if(mTheCeiling != null)
                    mTheCeiling.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheFrontWall != null)
                    mTheFrontWall.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheLeftWall != null)
                    mTheLeftWall.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheRightWall != null)
                    mTheRightWall.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheBuildingExterior != null)
                    mTheBuildingExterior.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheOutside != null)
                    mTheOutside.Visibility = ObjectVisibility.RenderedLightingOnly;

                if(mTheVentDuct != null)
                    mTheVentDuct.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheScaffold != null)
                    mTheScaffold.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheFrontGlass != null)
                    mTheFrontGlass.Visibility = ObjectVisibility.RenderedLightingOnly;

                if(mThePowerPropAtlas != null)
                    mThePowerPropAtlas.Visibility = ObjectVisibility.RenderedLightingOnly;

                if(mTheArcadeSign != null)
                    mTheArcadeSign.Visibility = ObjectVisibility.RenderedLightingOnly;

                if(mTheFloor != null)
                    mTheFloor.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mThePillars != null)
                    mThePillars.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mTheGraphics != null)
                    mTheGraphics.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mThePowerBox_01 != null)
                    mThePowerBox_01.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mThePowerBox_02 != null)
                    mThePowerBox_02.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if(mThePumpkin != null)
                    mThePumpkin.Visibility = ObjectVisibility.RenderedLightingOnly;
                
                if(mTheKickOut != null)
                    HideTheKickOut();

                if(mTheWalls_StockRoom != null)
                    mTheWalls_StockRoom.Visibility = ObjectVisibility.RenderedAndCastShadows;


                //Custom Store Items (disabled by default)
                    DisableCustomizedItem_NEON();
                    DisableCustomizedItem_POWER_BOXES();
                //END of Custom Store Items
            }

            //Buffers the actual X, Y position to the correct position
            private void AcquireLetterPosAndRot(ModelMesh mesh_object, ref tArcadeNameCharacterInfo[] array, int char_index)
            {
                //Translates the model
                Vector3 translatePoint;

                //Transform scale point  **
                translatePoint = mesh_object.ParentBone.Transform.Translation;
                    // Reads only the translation and the forward vector of the mesh's parent bone.
                    // X is divided by
                    // USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN,
                    // whose value is 100. Y is lowered by 189, and Z is left unchanged. For a bone
                    // at (550, 200, 30) the stored position is (5.5, 11, 30).
                    translatePoint.X = translatePoint.X / USERS_AVATAR__BEHIND_COUNTER_ROTATION_FACING_SUPERGAMER_OR_GAMECOLLECTOR_OR_SALESMAN;      //Divide by 100 as the models are 100 times too much from our scale and transform them
                    translatePoint.Y = translatePoint.Y - 189f;

                //Apply the scaled and transformed translatePoints to the array
                    array[char_index].mCharPos = translatePoint;
                    // The rotation slot holds the bone's forward direction vector rather than
                    // angles, so the rotation getters return a direction.
                    array[char_index].mCharRot = mesh_object.ParentBone.Transform.Forward;
            }



            /// <summary>
            /// These four getters return the anchors captured during loading for slots 0 to 9. Any
            /// other index throws IndexOutOfRangeException, and a slot whose mesh was absent
            /// returns Vector3.Zero.
            /// </summary>
            public Vector3 GetArcadeNameCharacterPosition_Outside(int char_index)
            {
                return mArcadeNameCharacterInfo_Outside[char_index].mCharPos;
            }
            public Vector3 GetArcadeNameCharacterRotation_Outside(int char_index)
            {
                return mArcadeNameCharacterInfo_Outside[char_index].mCharRot;
            }

            public Vector3 GetArcadeNameCharacterPosition_Inside(int char_index)
            {
                return mArcadeNameCharacterInfo_Inside[char_index].mCharPos;
            }
            public Vector3 GetArcadeNameCharacterRotation_Inside(int char_index)
            {
                return mArcadeNameCharacterInfo_Inside[char_index].mCharRot;
            }




            // Used for DEBUG purposes
            public void DEBUG_ToggleAllWallsInArcade()
            {
                //All walls are toggled together

                bool removeWalls =  (mTheFrontWall.Visibility     == ObjectVisibility.RenderedLightingOnly ||
                                                    mTheLeftWall.Visibility      == ObjectVisibility.RenderedLightingOnly ||
                                                    mTheRightWall.Visibility     == ObjectVisibility.RenderedLightingOnly ||
                                                    mTheBuildingExterior.Visibility== ObjectVisibility.RenderedLightingOnly || 
                                                    mTheOutside.Visibility == ObjectVisibility.RenderedLightingOnly || 
                                                    mTheVentDuct.Visibility == ObjectVisibility.RenderedLightingOnly || 
                                                    mTheScaffold.Visibility == ObjectVisibility.RenderedLightingOnly)
                                                    || mTheFrontGlass.Visibility == ObjectVisibility.RenderedAndCastShadows;


                // removeWalls is true if any listed piece renders with lighting only, or if the
                // glass renders with shadows. After loading, Outside is RenderedLightingOnly, so
                // the first call hides everything. Hidden pieces are None, so the next call shows
                // them, and ShowTheOutside sets Outside back to RenderedLightingOnly, so
                // successive calls alternate. Every object tested is read without a null check, so
                // all of them must have been loaded.
                if(removeWalls == true)
                {
                    // Remove all walls
                    HideTheCeiling();
                    HideTheFrontWall();
                    HideTheRightWall();
                    HideTheLeftWall();
                    HideTheBuildingExterior();
                    HideTheOutside();
                    HideTheVentDuct();
                    HideTheScaffold();
                    HideTheFrontGlass();

                    // The outside name letters follow the same hidden or shown state, through the
                    // game object.
                    ArcadecraftGame.HideAllOutsideLetters();
                }
                else
                {
                    //Turn all walls on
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
            /// Shows the ceiling, front wall, exterior, outside ground, vent, scaffold and glass,
            /// plus the outside letters; the side walls are not touched. FreeCamDisabled hides the
            /// same set except the outside ground, so Outside stays visible after free camera ends.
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

            //////////////////////////////////////////////////////////

            private Texture2D mStorageRoom_EmmisiveMapTexture = null;

            /// <summary>
            /// Walks every renderable mesh of the stock-room walls and keeps the emissive texture
            /// of the last mesh whose effect is a BaseMaterialEffect. If no mesh matches, the saved
            /// texture stays as it was.
            /// </summary>
            public void StorageRoom_PrepForEmmisiveMap()
            {
                //Grabs the emmissive map so we can toggle it on/off
                for (int i = 0; i < this.mTheWalls_StockRoom.RenderableMeshes.Count; i++)
                {
                    RenderableMesh curMesh = this.mTheWalls_StockRoom.RenderableMeshes[i];

                    if (curMesh.Effect is BaseMaterialEffect)
                    {
                        mStorageRoom_EmmisiveMapTexture = ((BaseMaterialEffect)curMesh.Effect).EmissiveMapTexture;
                    }
                }
            }

            public void StorageRoom_EnableEmmisiveMap()
            {
                // Puts the saved texture back on the first BaseMaterialEffect mesh only and then
                // stops. If nothing was saved, the effect is left unchanged.
                for (int i = 0; i < this.mTheWalls_StockRoom.RenderableMeshes.Count; i++)
                {
                    RenderableMesh curMesh = this.mTheWalls_StockRoom.RenderableMeshes[i];
                    if (curMesh.Effect is BaseMaterialEffect)
                    {
                        if (mStorageRoom_EmmisiveMapTexture != null)
                        {
                            ((BaseMaterialEffect)curMesh.Effect).EmissiveMapTexture = mStorageRoom_EmmisiveMapTexture;
                        }

                        break;
                    }
                }
            }
            public void StorageRoom_DisableEmmisiveMap()
            {
                // Returns early when the stock room was never loaded. Otherwise it clears the
                // emissive texture on the first BaseMaterialEffect mesh and stops, and that mesh
                // has no emissive map until Enable puts the saved one back.
                if (this.mTheWalls_StockRoom == null)
                    return;

                for (int i = 0; i < this.mTheWalls_StockRoom.RenderableMeshes.Count; i++)
                {
                    RenderableMesh curMesh = this.mTheWalls_StockRoom.RenderableMeshes[i];
                    if (curMesh.Effect is BaseMaterialEffect)
                    {
                        ((BaseMaterialEffect)curMesh.Effect).EmissiveMapTexture = null;
                        break;
                    }
                }

            }

    #endregion


    #region GameState Specific Walls Functions

            /// <summary>
            /// Hides the same six pieces as FreeCamDisabled but leaves the outside letters alone.
            /// The side walls and the outside ground keep their current state.
            /// </summary>
            public void HideWallsOnGameStartOrResume()
            {
                HideTheCeiling();
                HideTheFrontWall();
                HideTheBuildingExterior();
                HideTheVentDuct();
                HideTheScaffold();
                HideTheFrontGlass();
            }

            public void ShowAllWalls()
            {
                // Unlike FreeCamEnabled, this also shows both side walls. Each wall method brings
                // its neon overlay back while neon is on.
                ShowTheCeiling();
                ShowTheFrontWall();
                ShowTheRightWall();
                ShowTheLeftWall();
                ShowTheBuildingExterior();
                ShowTheOutside();
                ShowTheVentDuct();
                ShowTheScaffold();
                ShowTheFrontGlass();


                // Reapplies RenderedAndCastShadows to mTheNeon when neon counts as on. Because
                // IsNeonEnabled tests mTheNeon's own visibility, a hidden mTheNeon never passes
                // this test and is not re-shown here.
                if (IsNeonEnabled())
                    mTheNeon.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

    #endregion

    #region Custom Store Items


            /// <summary>
            /// Making mTheNeon visible is what makes IsNeonEnabled true, and from then on each
            /// wall's show and hide also moves its neon overlay. The overlays are made visible even
            /// for walls that are currently hidden.
            /// </summary>
            public void EnableCustomizedItem_NEON()
            {
                if (mTheBuildingExterior_Neon != null)
                    mTheBuildingExterior_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (mTheFrontWall_Neon != null)
                    mTheFrontWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (mTheRightWall_Neon != null)
                    mTheRightWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (mTheLeftWall_Neon != null)
                    mTheLeftWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (mTheRearWall_Neon != null)
                    mTheRearWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (mTheNeon != null)
                    mTheNeon.Visibility = ObjectVisibility.RenderedAndCastShadows;

            }

            public void DisableCustomizedItem_NEON()
            {
                // Hiding mTheNeon turns IsNeonEnabled false. After that the wall methods leave the
                // overlays alone, so the overlays stay hidden even when their walls are shown.
                if (mTheBuildingExterior_Neon != null)
                    mTheBuildingExterior_Neon.Visibility = ObjectVisibility.None;

                if (mTheFrontWall_Neon != null)
                    mTheFrontWall_Neon.Visibility = ObjectVisibility.None;

                if (mTheRightWall_Neon != null)
                    mTheRightWall_Neon.Visibility = ObjectVisibility.None;

                if (mTheLeftWall_Neon != null)
                    mTheLeftWall_Neon.Visibility = ObjectVisibility.None;

                if (mTheRearWall_Neon != null)
                    mTheRearWall_Neon.Visibility = ObjectVisibility.None;

                if (mTheNeon != null)
                    mTheNeon.Visibility = ObjectVisibility.None;
            }

            public void DisableCustomizedItem_POWER_BOXES()
            {
                // Called from SetDefaultObjectVisibilityOptions, so both boxes start hidden on
                // every load. ShowThePowerBox_01 and ShowThePowerBox_02 re-show them one at a
                // time.
                if (mThePowerBox_01 != null)
                {
                    mThePowerBox_01.Visibility = ObjectVisibility.None;
                }
                if (mThePowerBox_02 != null)
                {
                    mThePowerBox_02.Visibility = ObjectVisibility.None;
                }

            }

            public bool IsNeonEnabled()
            {
                // Neon counts as on whenever mTheNeon exists and is in any state other than None,
                // including lighting-only.
                if ((mTheNeon != null) && (mTheNeon.Visibility != ObjectVisibility.None))
                    return true;
                else
                    return false;
            }

            public SceneObject GetTheNeonObject()
            {
                // Returns null before loading and after UnloadEnvironment_1.
                return mTheNeon;
            }

    #endregion



        #region Setter / Getter Functions

            //////////////////////////////////////////////////////////
            //Getter/Setter Functions
            //////////////////////////////////////////////////////////

            //GetTheXObject functions are used when objects need to be moved/etc. in the object itself

    ////////// Ceiling //////////
            public void ShowTheCeiling()
            {
                if(this.mTheCeiling != null)
                    this.mTheCeiling.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheCeiling()
            {
                if(this.mTheCeiling != null)
                    this.mTheCeiling.Visibility = ObjectVisibility.None;
            }

    ////////// FrontWall //////////
            public void ShowTheFrontWall()
            {
                if(this.mTheFrontWall != null)
                    this.mTheFrontWall.Visibility = ObjectVisibility.RenderedAndCastShadows;

                // The overlay follows the wall only while neon is on. With neon off, the overlay
                // keeps whatever state DisableCustomizedItem_NEON left it in.
                if (IsNeonEnabled() && (this.mTheFrontWall_Neon != null) )
                    this.mTheFrontWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheFrontWall()
            {
                if(this.mTheFrontWall != null)
                    this.mTheFrontWall.Visibility = ObjectVisibility.None;

                // Hiding the overlay does not touch mTheNeon, so IsNeonEnabled stays true and a
                // later ShowTheFrontWall brings the overlay back.
                if (IsNeonEnabled() && (this.mTheFrontWall_Neon != null))
                    this.mTheFrontWall_Neon.Visibility = ObjectVisibility.None;
            }

            
    ////////// LeftWall //////////
            public void ShowTheLeftWall()
            {
                if(this.mTheLeftWall != null)
                    this.mTheLeftWall.Visibility = ObjectVisibility.RenderedAndCastShadows;

                // The left and right walls, and the exterior below, follow the same overlay rule
                // as the front wall.
                if (IsNeonEnabled() && (this.mTheLeftWall_Neon != null))
                    this.mTheLeftWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheLeftWall()
            {
                if(this.mTheLeftWall != null)
                    this.mTheLeftWall.Visibility = ObjectVisibility.None;

                if (IsNeonEnabled() && (this.mTheLeftWall_Neon != null))
                    this.mTheLeftWall_Neon.Visibility = ObjectVisibility.None;
            }

                    ////////// RightWall //////////
            public void ShowTheRightWall()
            {
                if(this.mTheRightWall != null)
                    this.mTheRightWall.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (IsNeonEnabled() && (this.mTheRightWall_Neon != null))
                    this.mTheRightWall_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheRightWall()
            {
                if(this.mTheRightWall != null)
                    this.mTheRightWall.Visibility = ObjectVisibility.None;

                if (IsNeonEnabled() && (this.mTheRightWall_Neon != null))
                    this.mTheRightWall_Neon.Visibility = ObjectVisibility.None;
            }


    ////////// BuildingExterior ////////// (the building exterior)
            public void ShowTheBuildingExterior()
            {
                if(mTheBuildingExterior != null)
                    mTheBuildingExterior.Visibility = ObjectVisibility.RenderedAndCastShadows;

                if (IsNeonEnabled() && (this.mTheBuildingExterior_Neon != null))
                    this.mTheBuildingExterior_Neon.Visibility = ObjectVisibility.RenderedAndCastShadows;

            }

            public void HideTheBuildingExterior()
            {
                if(mTheBuildingExterior != null)
                    mTheBuildingExterior.Visibility = ObjectVisibility.None;

                if (IsNeonEnabled() && (this.mTheBuildingExterior_Neon != null))
                    this.mTheBuildingExterior_Neon.Visibility = ObjectVisibility.None;
            }



    ////////// Outside ////////// (the actual outside, the walkable area)
            public void ShowTheOutside()
            {
                // The ground is shown with lighting only, the same as its load default, not with
                // shadows like the walls.
                if(this.mTheOutside != null)
                    this.mTheOutside.Visibility = ObjectVisibility.RenderedLightingOnly;
            }

            public void HideTheOutside()
            {
                if(this.mTheOutside != null)
                    this.mTheOutside.Visibility = ObjectVisibility.None;
            }

    ////////// VentDuct ////////// (the building exterior detail)
            public void ShowTheVentDuct()
            {
                if(mTheVentDuct != null)
                    mTheVentDuct.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheVentDuct()
            {
                if(mTheVentDuct != null)
                    mTheVentDuct.Visibility = ObjectVisibility.None;
            }


    ////////// Scaffold ////////// (the front of the building)
            public void ShowTheScaffold()
            {
                if(mTheScaffold != null)
                    mTheScaffold.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheScaffold()
            {
                if(mTheScaffold != null)
                    mTheScaffold.Visibility = ObjectVisibility.None;
            }




    ////////// FrontGlass //////////
            public void ShowTheFrontGlass()
            {
                // Glass is shown with shadows here, while SetDefaultObjectVisibilityOptions gives
                // it lighting only. DEBUG_ToggleAllWallsInArcade's test relies on this difference.
                if(mTheFrontGlass != null)
                    mTheFrontGlass.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheFrontGlass()
            {
                if(mTheFrontGlass != null)
                    mTheFrontGlass.Visibility = ObjectVisibility.None;
            }


    ////////// PowerBoxes //////////
            public void ShowThePowerBox_01()
            {
                if(mThePowerBox_01 != null)
                    mThePowerBox_01.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideThePowerBox_01()
            {
                if(mThePowerBox_01 != null)
                    mThePowerBox_01.Visibility = ObjectVisibility.None;
            }

            public void ShowThePowerBox_02()
            {
                if(mThePowerBox_02 != null)
                    mThePowerBox_02.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            /// <summary>
            /// These getters return the same object references this class toggles. A caller that
            /// changes an object's visibility changes the state that IsNeonEnabled and the
            /// show/hide checks see.
            /// </summary>
            public SceneObject GetThePowerBox_01()
            {
                return mThePowerBox_01;
            }

            public SceneObject GetThePowerBox_02()
            {
                return mThePowerBox_02;
            }


    ////////// Pumpkin //////////
            public void ShowThePumpkin()
            {
                // Show uses shadows while the load default is lighting only, so the pumpkin
                // renders differently after it has been shown once.
                if(mThePumpkin != null)
                    mThePumpkin.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideThePumpkin()
            {
                if(mThePumpkin != null)
                    mThePumpkin.Visibility = ObjectVisibility.None;
            }

            public SceneObject GetThePumpkinObject()
            {
                return mThePumpkin;
            }



    ////////// KickOut //////////
            public void ShowTheKickOut()
            {
                if(mTheKickOut != null)
                    mTheKickOut.Visibility = ObjectVisibility.RenderedAndCastShadows;
            }

            public void HideTheKickOut()
            {
                if(mTheKickOut != null)
                    mTheKickOut.Visibility = ObjectVisibility.None;
            }

            public SceneObject GetTheKickOutObject()
            {
                return mTheKickOut;
            }

    ////////// PowerPropAtlas //////////
            public SceneObject GetThePowerPropAtlasObject()
            {
                return mThePowerPropAtlas;
            }


    ////////// ArcadeSign //////////
            public SceneObject GetTheArcadeSignObject()
            {
                return mTheArcadeSign;
            }


    ////////// Floor //////////
            public SceneObject GetTheFloorObject()
            {
                return mTheFloor;
            }

    ////////// Ceiling //////////
            public SceneObject GetTheCeilingObject()
            {
                return mTheCeiling;
            }

    ////////// Pillar //////////
        public SceneObject GetThePillarObject()
        {
            return mThePillars;
        }


    ////////// Graphics //////////
        public SceneObject GetTheGraphicsObject()
        {
            return mTheGraphics;
    }

    ////////// Walls_StockRoom //////////
        public SceneObject GetTheWallsObject_StockRoom()
        {
            // This is the same object that the three storage-room emissive-map methods modify.
            return mTheWalls_StockRoom;
        }

    ////////// Walls_AtlasInterior //////////
        public SceneObject GetTheWallsObject_AtlasInterior()
        {
            return mTheWalls_AtlasInterior;
        }



    #endregion            

        /// <summary>
        /// A value type, so AcquireLetterPosAndRot writes each array slot in place through its
        /// index, and reading an element out copies both vectors.
        /// </summary>
        private struct tArcadeNameCharacterInfo
        {
            /// <summary>
            /// Anchor position after AcquireLetterPosAndRot's X division and Y offset.
            /// </summary>
            public Vector3 mCharPos;
            public Vector3 mCharRot;
        }

    }//end Environment_1 class

}
