using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CommunityExpressNS;
using Microsoft.Win32;
using DPSF;
using DPSF.ParticleSystems;
using FirebaseEncryptionLib;

namespace Arcadecraft
{
	/// <summary>
	/// This is the main type for your game.
	/// </summary>
	public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
	{
		//---------------------------------------------------------------------
		// Constants:
		//---------------------------------------------------------------------
		public const int MIN_SCREEN_SIZE_WIDTH = 1280;
		public const int MIN_SCREEN_SIZE_HEIGHT = 720;
		public const int MAX_SCREEN_SIZE_WIDTH = 1920;
		public const int MAX_SCREEN_SIZE_HEIGHT = 1080;
		/// <summary>
		/// The default size is the smallest supported size, 1280x720, so a fresh start never asks
		/// for more than the minimum.
		/// </summary>
		public const int DEFAULT_SCREEN_SIZE_HORIZONTAL = MIN_SCREEN_SIZE_WIDTH;
		public const int DEFAULT_SCREEN_SIZE_VERTICAL = MIN_SCREEN_SIZE_HEIGHT;
		/// <summary>
		/// Kept as a compile-time constant, so any branch that tests it is fixed when the code is
		/// built and cannot change while the game runs.
		/// </summary>
		public const bool SUPPORT_60_FPS = true;	//	true: 60fps is possible here, but this code requires a wee more protecting to exploit that extra performance.

		//	This is the 60fps target. 
		//		NOTE: If you adjust this, then be sure to account for ALL values which get processed per frame (ie: "200f * gDeltaTime" may need to be "200f * gUpdatesPerFrame * gDeltaTime".
		public const float FRAMES_PER_SECOND = 60f;		//	Yes..."float" is weird.  Just make sure this value is more than 45, and everything should work alright.
		/// <summary>
		/// Volumes are kept inside MIN_VOLUME to MAX_VOLUME, that is 0 to 1, where 1 is full
		/// volume.
		/// </summary>
		public const float MIN_VOLUME = 0f;
		public const float MAX_VOLUME = 1f;				//	Keep this at 1 always (unless you're testing)
		/// <summary>
		/// 8 minutes is 480 seconds of play before the trial ends.
		/// </summary>
		private const int TRIAL_TIME_MINUTES = 8;		// How long to let the player play in the trial version before ending the trial (minutes)
		/// <summary>
		/// The nag screen comes up this many seconds before the trial ends. With the 8 minute trial
		/// that is at 7:45. Setting it to 0 turns the nag screen off.
		/// </summary>
		public const int NUM_SECONDS_BEFORE_TRIAL_ENDS_TO_BRING_UP_NAG_SCREEN = 15;		//	Set to 0 to disable

		// Fade to black
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_SPLASH_SCREEN_TO_PRESS_START_SCREEN	=	1;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_PRESS_START_SCREEN_TO_MAIN_MENU		=	2;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_MAIN_MENU_TO_PRESS_START_SCREEN		=	3;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_MAIN_MENU_TO_LOADING_SCREEN			=	4;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_LOADING_SCREEN_TO_BOOKKEEPER_TUTORIAL =	5;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_MAIN_MENU_TO_GAME					=	6;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_GAME_TO_MAIN_MENU					=	7;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_EXIT_GAME							= 8;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_MACHINE_INFO_SCREEN					=	9;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_GAME_TO_NEW_YEAR						=	10;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_NEW_YEAR_TO_GAME						=	11;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_ENVIRONMENT_1_TO_ENVIRONMENT_2		=	12;
		public const int FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_ENVIRONMENT_2_TO_ENVIRONMENT_1		=	13;
		/// <summary>
		/// Fade speeds in the units the fade system works in, where a larger value gives a quicker
		/// fade. SUPER_FAST (1100) is eleven times SLOW (100).
		/// </summary>
		public const float FADE_TO_BLACK_SPEED__SLOW			=	100f;
		public const float	FADE_TO_BLACK_SPEED__MEDIUM			=	350f;
		public const float FADE_TO_BLACK_SPEED__FAST			=	800f;
		public const float FADE_TO_BLACK_SPEED__SUPER_FAST		=	1100f;
		/// <summary>
		/// NORMAL is MEDIUM (350), so changing MEDIUM also changes every fade that uses NORMAL.
		/// </summary>
		public const float FADE_TO_BLACK_SPEED__NORMAL			=	FADE_TO_BLACK_SPEED__MEDIUM;
		/// <summary>
		/// This is pi/180. For example, 90 degrees times 0.0174532925 gives about 1.5708 radians.
		/// </summary>
		public const float DEGREE_TO_RADIAN						=	0.0174532925f;		//	Multiply by this constant to convert from Degrees to Radians (ie: 'rad	=	Deg * DEGREE_TO_RADIAN')
		/// <summary>
		/// This is 180/pi. For example, 1.5708 radians times 57.2957795 gives about 90 degrees.
		/// </summary>
		public const float RADIAN_TO_DEGREE						=	57.2957795f;		//	Multiply by this constant to convert from Radians to Degrees (ie: 'deg	=	rad * RADIAN_TO_DEGREE')
		public const float PARTICLE_EFFECT_SCALE_AMOUNT	= 100f;
		public const int MAX_AUDIO_CUES_PLAYED_AT_ONCE = 15;
		public const int ARCADECRAFT_MAJOR_VERSION = 1;    //  Major Version is iterated for a full release
		public const int ARCADECRAFT_MINOR_VERSION = 1;    //  Minor Version is iterated for Content Updates
        public const string ARCADECRAFT_SAVE_GAME_VERSION = "1.1";
		public const int ARCADECRAFT_SERVER_MAJOR_VERSION = 1;
		public const int ARCADECRAFT_SERVER_MINOR_VERSION = 0;

		//	Multi-Threaded Loading stuff
		private const int BACKGROUND_THREAD_PROCESSOR_AFFINITY = 5;		//	binary 0101 = thread 0 & 2
		/// <summary>
		/// Milliseconds the loading thread sleeps between its updates, so it leaves time for the
		/// other threads.
		/// </summary>
		private const int BACKGROUND_THREAD_SLEEP_TIMER = 60;	//	time to sleep inbetween thread updates (helps prevent one thread from hogging all the performance)

		//	String Replacing Constants
		private const float LOADING_TEXT_POSITION_Y = 0.88f;

		// Misc
		private const string DEBUG_INFO_FILE_PATH = "debug_info.txt";
		private const string TICKER_TAPE_KILL_SWITCH = "toasted";

		//	This specifies when the first time "SendRandomScoresOverTime" fires off was
		private const int SEND_RANDOM_SCORES_MIN_TIME = 5;
		private const int SEND_RANDOM_SCORES_MAX_TIME = 10;
		private const int mDEBUG_NUM_SECONDS_TO_SHOW_SAVING_MESSAGE = 2;

		//	Debug Camera stuff
		public const int MAX_DEBUG_CAMERAS	=	5;
		public const int INVALID_DEBUG_CAMERA	=	0;

		//	Version Control
		public const int	MAX_UNIQUE_ARCADE_MACHINE_DEFINITIONS__VERSION_1_0	=	79;
		/// <summary>
		/// The full count of unique machine definitions. Any table sized or checked against this
		/// needs updating when machines are added.
		/// </summary>
		public const int MAX_UNIQUE_ARCADE_MACHINE_DEFINITIONS = 105;

		//	Sticky Keys stuff
		private const uint SPI_GETSTICKYKEYS = 0x003A;
		private const uint SPI_SETSTICKYKEYS = 0x003B;
		private const uint SKF_STICKYKEYSON = 0x00000001;
		private const uint SKF_CONFIRMHOTKEY = 0x00000008;
		private const uint SKF_HOTKEYACTIVE = 0x00000004;

		//	Message Boxes
		private const int MAX_MESSAGE_BOXES_IN_QUEUE = 5;

		//	AUDIO CONSTANTS
		public const string AUDIO_STRING__SND_OptionNavigation	=	"OptionNavigation";
		public const string AUDIO_STRING__SND_OptionSelection = "OptionSelection";
		public const string AUDIO_STRING__SND_OptionNotAvailable = "OptionNotAvailable";
		public const string AUDIO_STRING__SND_BackSelection = "BackSelection";
		public const string AUDIO_STRING__SND_ArcadeAmbience = "ArcadeAmbience";
		public const string AUDIO_STRING__SND_InsertCoin = "InsertCoin";
		public const string AUDIO_STRING__SND_GridSelector	=	"GridSelector";
		/// <summary>
		/// Repairing a machine plays the same cue as placing one down, "MachinePlaceDownGeneric",
		/// so both sounds change together.
		/// </summary>
		public const string AUDIO_STRING__SND_MachineRepaired = "MachinePlaceDownGeneric";
		public const string AUDIO_STRING__SND_AvatarEnabled = "AvatarEnabled";
		public const string AUDIO_STRING__SND_AvatarDisabled = "AvatarDisabled";
		public const string AUDIO_STRING__SND_MachineBreaks = "MachineBreaks";
		public const string AUDIO_STRING__SND_MachineCoinBoxFull = "MachineCoinBoxFull";
		public const string AUDIO_STRING__SND_Coins_Dropping = "CoinsDropping";
		public const string AUDIO_STRING__SND_CoinSlot_Repaired = "CoinSlotRepaired";
		public const string AUDIO_STRING__SND_PowerDown = "PowerDown";
		public const string AUDIO_STRING__SND_PowerRestored = "PowerRestored";
		public const string AUDIO_STRING__SND_CoinBoxEmptying = "CoinBoxEmptying";
		public const string AUDIO_STRING__SND_CashRegister = "CashRegister";
		public const string AUDIO_STRING__SND_HotSquareSpawned = "HotSquareSpawned";
		public const string AUDIO_STRING__SND_HotSquareEnding = "HotSquareEnding";
		public const string AUDIO_STRING__MilestoneAchieved = "MilestoneAchieved";
		public const string AUDIO_STRING__MachineDelivered = "MachineDelivered";
		public const string AUDIO_STRING__SND_SelectingNoMachine = "SelectingNoMachine";
		public const string AUDIO_STRING__SND_AngryGamerPickedUp = "AngryGamerPickedUp";
		public const string AUDIO_STRING__SND_AngryGamerBootedOut = "AngryGamerBootedOut";
		public const string AUDIO_STRING__SND_AngryGamerPoundMachine = "AngryGamerPoundMachine";
		public const string AUDIO_STRING__SND_AngryGamerSpawned = "AngryGamerSpawned";
		public const string AUDIO_STRING__SND_BookkeeperMessageDialogEnabled = "BookkeeperMessageDialogEnabled";
		public const string AUDIO_STRING__SND_GridSelectorValidMachine = "GridSelectorValidMachine";
		public const string AUDIO_STRING__SND_MachinePaysItselfOff = "MachinePaysItselfOff";
		public const string AUDIO_STRING__SND_Pause = "Pause";
		public const string AUDIO_STRING__SND_SystemMessageDialogEnabled = "SystemMessageDialogEnabled";
		public const string AUDIO_STRING__SND_RecordScratchJukeBox = "RecordScratchJukeBox";
		public const string AUDIO_STRING__SND_PopMachineDispensing = "PopMachineDispensing";
		public const string AUDIO_STRING__SND_MachinePickedUp = "MachinePickedUp";
		public const string AUDIO_STRING__SND_MachinePlaceDownGeneric = "MachinePlaceDownGeneric";
		public const string AUDIO_STRING__SND_MachineDroppedPositiveSound = "MachineDroppedPositiveSound";
		/// <summary>
		/// The constant's name and the cue name differ here: the cue is "MachineRotated".
		/// </summary>
		public const string AUDIO_STRING__SND_RotateMachine = "MachineRotated";

		/// <summary>
		/// Each genre has five ambient cues, numbered 1 to 5. The cue name is "AmbientGenre_"
		/// followed by the genre and the number.
		/// </summary>
		public const string AUDIO_STRING__SND_GENRE_Action_1 = "AmbientGenre_Action1";
		public const string AUDIO_STRING__SND_GENRE_Action_2 = "AmbientGenre_Action2";
		public const string AUDIO_STRING__SND_GENRE_Action_3 = "AmbientGenre_Action3";
		public const string AUDIO_STRING__SND_GENRE_Action_4 = "AmbientGenre_Action4";
		public const string AUDIO_STRING__SND_GENRE_Action_5 = "AmbientGenre_Action5";
		
		public const string AUDIO_STRING__SND_GENRE_Maze_1 = "AmbientGenre_Maze1";
		public const string AUDIO_STRING__SND_GENRE_Maze_2 = "AmbientGenre_Maze2";
		public const string AUDIO_STRING__SND_GENRE_Maze_3 = "AmbientGenre_Maze3";
		public const string AUDIO_STRING__SND_GENRE_Maze_4 = "AmbientGenre_Maze4";
		public const string AUDIO_STRING__SND_GENRE_Maze_5 = "AmbientGenre_Maze5";
		
		public const string AUDIO_STRING__SND_GENRE_Platformer_1 ="AmbientGenre_Platformer1";
		public const string AUDIO_STRING__SND_GENRE_Platformer_2 = "AmbientGenre_Platformer2";
		public const string AUDIO_STRING__SND_GENRE_Platformer_3 = "AmbientGenre_Platformer3";
		public const string AUDIO_STRING__SND_GENRE_Platformer_4 = "AmbientGenre_Platformer4";
		public const string AUDIO_STRING__SND_GENRE_Platformer_5 = "AmbientGenre_Platformer5";
		
		public const string AUDIO_STRING__SND_GENRE_Racing_1 = "AmbientGenre_Racing1";
		public const string AUDIO_STRING__SND_GENRE_Racing_2 = "AmbientGenre_Racing2";
		public const string AUDIO_STRING__SND_GENRE_Racing_3 = "AmbientGenre_Racing3";
		public const string AUDIO_STRING__SND_GENRE_Racing_4 = "AmbientGenre_Racing4";
		public const string AUDIO_STRING__SND_GENRE_Racing_5 = "AmbientGenre_Racing5";
		
		public const string AUDIO_STRING__SND_GENRE_Shooter_1 = "AmbientGenre_Shooter1";
		public const string AUDIO_STRING__SND_GENRE_Shooter_2 = "AmbientGenre_Shooter2";
		public const string AUDIO_STRING__SND_GENRE_Shooter_3 = "AmbientGenre_Shooter3";
		public const string AUDIO_STRING__SND_GENRE_Shooter_4 = "AmbientGenre_Shooter4";
		public const string AUDIO_STRING__SND_GENRE_Shooter_5 = "AmbientGenre_Shooter5";
		
		public const string AUDIO_STRING__SND_GENRE_Sports_1 = "AmbientGenre_Sports1";
		public const string AUDIO_STRING__SND_GENRE_Sports_2 = "AmbientGenre_Sports2";
		public const string AUDIO_STRING__SND_GENRE_Sports_3 = "AmbientGenre_Sports3";
		public const string AUDIO_STRING__SND_GENRE_Sports_4 = "AmbientGenre_Sports4";
		public const string AUDIO_STRING__SND_GENRE_Sports_5 = "AmbientGenre_Sports5";
		
		public const string AUDIO_STRING__SND_GENRE_Fighter_1 = "AmbientGenre_Fighter1";
		public const string AUDIO_STRING__SND_GENRE_Fighter_2 = "AmbientGenre_Fighter2";
		public const string AUDIO_STRING__SND_GENRE_Fighter_3 = "AmbientGenre_Fighter3";
		public const string AUDIO_STRING__SND_GENRE_Fighter_4 = "AmbientGenre_Fighter4";
		public const string AUDIO_STRING__SND_GENRE_Fighter_5 = "AmbientGenre_Fighter5";
		
		public const string AUDIO_STRING__SND_GENRE_Puzzle_1 = "AmbientGenre_Puzzle1";
		public const string AUDIO_STRING__SND_GENRE_Puzzle_2 = "AmbientGenre_Puzzle2";
		public const string AUDIO_STRING__SND_GENRE_Puzzle_3 = "AmbientGenre_Puzzle3";
		public const string AUDIO_STRING__SND_GENRE_Puzzle_4 = "AmbientGenre_Puzzle4";
		public const string AUDIO_STRING__SND_GENRE_Puzzle_5 = "AmbientGenre_Puzzle5";

		public const string AUDIO_STRING__SND_GENRE_Pinball_1 = "AmbientGenre_Pinball1";
		public const string AUDIO_STRING__SND_GENRE_Pinball_2 = "AmbientGenre_Pinball2";
		public const string AUDIO_STRING__SND_GENRE_Pinball_3 = "AmbientGenre_Pinball3";
		public const string AUDIO_STRING__SND_GENRE_Pinball_4 = "AmbientGenre_Pinball4";
		public const string AUDIO_STRING__SND_GENRE_Pinball_5 = "AmbientGenre_Pinball5";
		
		//	Music Strings
		public const string AUDIO_STRING__MAIN_MENU_MUSIC = AUDIO_STRING__MUSIC_TRACK_01_FILENAME;			// The 'Start' / 'Main Menu (and Game Loop) music is "Insert Coin"
		/// <summary>
		/// A music file name is this prefix joined with the track's display name. For example,
		/// "MUSIC_" + "Binary War" gives "MUSIC_Binary War". Renaming a display name therefore also
		/// renames the file the game looks for.
		/// </summary>
		public const string AUDIO_STRING__MUSIC_HEADER = "MUSIC_";		//	All music files have this at the start of the file name
		public const string AUDIO_STRING__MUSIC_TRACK_01_DISPLAY_NAME = "Insert Coin";
		public const string AUDIO_STRING__MUSIC_TRACK_01_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_01_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_02_DISPLAY_NAME = "Binary War";
		public const string AUDIO_STRING__MUSIC_TRACK_02_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_02_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_03_DISPLAY_NAME = "Final Boss";
		public const string AUDIO_STRING__MUSIC_TRACK_03_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_03_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_04_DISPLAY_NAME = "Fistful of Quarters";
		public const string AUDIO_STRING__MUSIC_TRACK_04_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_04_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_05_DISPLAY_NAME = "High Score";
		public const string AUDIO_STRING__MUSIC_TRACK_05_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_05_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_06_DISPLAY_NAME = "Power Up";
		public const string AUDIO_STRING__MUSIC_TRACK_06_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_06_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_07_DISPLAY_NAME = "Metal Hail";
		public const string AUDIO_STRING__MUSIC_TRACK_07_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_07_DISPLAY_NAME;
		public const string AUDIO_STRING__MUSIC_TRACK_08_DISPLAY_NAME = "Cat to the Rescue";
		public const string AUDIO_STRING__MUSIC_TRACK_08_FILENAME = AUDIO_STRING__MUSIC_HEADER + AUDIO_STRING__MUSIC_TRACK_08_DISPLAY_NAME;

		public const string PROJECT_TITLE = "Arcadecraft";
		public const string CONTENT_ROOT_DIRECTORY = "Content";				//	Global Library Assets (ie: fonts, textures directory, etc)
		/// <summary>
		/// Unlike the other content roots, these two start with "../" and so resolve one level up
		/// from the content root.
		/// </summary>
		public const string CONTENT_ROOT_DIRECTORY_FOR_SCENE_1 = "../Content_Scene_1/";
		public const string CONTENT_ROOT_DIRECTORY_FOR_SCENE_2 = "../Content_Scene_2/";

		public const string CONTENT_ROOT_DIRECTORY_FOR_SPLASHSCREEN = "Content_SplashScreen";
		public const string CONTENT_ROOT_DIRECTORY_FOR_SKYBOX = "Content_Skybox";		//	Skyboxes from inside the game which the player can choose between
		public const string CONTENT_ROOT_DIRECTORY_FOR_FLYERS = "Content_Flyers";

		public const string CONTENT_ROOT_DIRECTORY_FOR_FLOORS = "Content_Floors_1";
		public const string CONTENT_ROOT_DIRECTORY_FOR_WALLS = "Content_Walls_1";
		public const string CONTENT_ROOT_DIRECTORY_FOR_GRAPHICS = "Content_Graphics_1";

		public const string CONTENT_ROOT_DIRECTORY_FOR_PILLARS = "Content_Pillars_1";
		public const string CONTENT_ROOT_DIRECTORY_FOR_NEON= "Content_Neon_1";

		public const string CONTENT_ROOT_DIRECTORY_FOR_YEARLY_SLATES = "Content_YearlySlates";	//	Year Change Control Boards

		public const string ORBITRON_SERVER_NAME = "OrbitronServer";
		public const string ARCADECRAFT_SERVER_NAME = "AC_Server";
		
		//	UserPreferences
		private const string USER_PREFERENCES_FILE = "UserPreferences.xml";
		
		// Save / Load Controls
		public const string INVALID_SAVE_FILE_IDENTIFIER = "! INVALID VERSION NUMBER !";
		
		// Common System Strings:
		public const string SYSTEM_ERROR__UNABLE_TO_BUY_ARCADE_MACHINE = "Sorry, you are unable to buy\narcade machines right now.";
		public const string SYSTEM_ERROR__UNABLE_TO_BUY_CUSTOMIZED_ITEMS = "Sorry, you are unable to buy\ncustomized items right now.";
		
		public const string TICKER_TAPE_GAMERTAG = "TickerTapeTag";
		
		//about text
		public const string INVERT_X_AXIS_MESSAGE = "When using a controller,\nthis option inverts the X Axis for the\nright stick (RS) which is used to\ncontrol the in-game camera.";
		
		//	Tooltip messages
		public const string	EMPLOYEES_OPTION_LOCKED_MESSAGE	=	"You can't hire employees right now.\nTry again after you've added\nmore machines.";
		public const string	NEW_LOCATION_OPTION_LOCKED_MESSAGE	=	"You can't move to a new location yet.\n\nThis option will be available\nin a future content update.";
		
		public const string CHRISTMAS_TREE_STRING			=	"Christmas Tree";
		public const string DELIVERING_YOUR_MACHINE_STRING	=	"Delivering your machine...";
		public const string DELIVERING_YOUR_CHRISTMAS_TREE_STRING	=	"Delivering your Christmas Tree...";
		
		
		//-------------------------------
		// REGISTRY STUFF
		//-------------------------------
		private const string REGISTRY_key_path = "Software\\Placeholder Studio\\Arcadecraft";
		private const string REGISTRY_key_value_VideoIdx = "VideoIdx";
		private const string REGISTRY_key_value_Fullscreen = "Fullscreen";
		
		private const string REGISTRY_DEBUG_key_path = "Software\\Placeholder Studio\\Arcadecraft";
		private const string REGISTRY_DEBUG_key_value = "Debug Info";
		

		//---------------------------------------------------------------------
		// Vars / Objects:
		//---------------------------------------------------------------------
		
		//-------------------------------
		// Sunburn Related Vars/Objects
		//-------------------------------
		private SunBurnCoreSystem            mSunBurnCoreSystem;
		public  ContentRepository            mContentRepository;
		private FrameBuffers                 mFrameBuffers;
		public  SceneInterface               mSceneInterface;
		private SceneState                   mSceneState;
		public SceneEnvironment				mEnvironment;		// This is accessed from the environment manager
		private SystemPreferences			mPreferences;		
		private SplashScreenGameComponent	mSplashScreenGameComponent;
		public ContentManager				mContentManager_Scene;
		public ContentRepository            mContentRepository_Scene;
		
		
		//-------------------------------
		// Misc
		//-------------------------------
		public CommunityExpress CE_SDK = null;
		
		//-------------------------------
		// Render Target Size
		//-------------------------------
		public int gScreenSize_Width;
		public int gScreenSize_Height;
		public int SCREEN_WIDTH_CENTER;
		public int SCREEN_HEIGHT_CENTER;
		
		//--------------------
		// Component Managers
		//--------------------
		private CameraManager			mCameraManager;
		public InputManager				mInputManager;
		public AvatarManagerPC			mAvatarManager;
		public StoreManager				mStoreManager;
		public AchievementManager		mAchievementManager;
		public EnvironmentManager		mEnvironmentManager;
		public SkyboxManager			mSkyboxManager;
		private WeatherManager			mWeatherManager;
		private CurrencyComponent		mCurrencyComponent;
		public GameTransitioners		mGameTransitioners;
		
		public GameTime mLastGameTime;
		public Vector3 ARCADE_ROOM_WORLD_DEFAULT_POSITION = new Vector3(0, 40, 0);
		private Vector3 mCenterOfRoomPosition;
		private Vector3 mGridOffsetFromCenterOfRoomPosition;
		
		//-------------------------------
		// LOADING SCREEN STUFF
		//-------------------------------
		private Thread			  mLoadingScreen_BackgroundThread;
		private EventWaitHandle   mLoadingScreen_BackgroundThreadExit;
		
		private GameTime			mLoadingScreen_LoadStartTime;
		private GraphicsDevice		mLoadingScreen_GraphicsDevice;
		
		//-------------------------------
		// Other Member Vars
		//-------------------------------
		private bool mDoGarbageCollectionNextFrame;		//	This is where we do all the game garbage collection.
		
		/// <summary>
		/// When true, this makes the trial behave as if the game had been bought.
		/// </summary>
		public bool mSimulateGameHasBeenBoughtOnPC;		//	This will allow us to see what the game is like after we've bought it on a retail content disk.
		
		//-------------------------------
		// User Preferences
		//-------------------------------
		public tUserPreferences mUserPreferences;
		

		//-------------------------------
		
		public int mCurrentUpdateFrame;
		/// <summary>
		/// Updates run per drawn frame. Per-frame amounts scaled by delta time need this factor too
		/// whenever it is above 1.
		/// </summary>
		private int mUpdatesPerFrame;
		private int mMillisecondsPerFrame;
		private int mCurrentDrawFrame;
		private int mDrawsPerFrame;
        public Color MENU_TEXT_UNLSELECTED_COLOR = Color.White;
		
		//----
		private Stopwatch mTrialModeTimer;
		private string mArcadeName;
		private bool mScoresAlreadyLoadedAtPressStartScreen;
		
		public bool mGameIsExiting;
		
		//-------------------------------
		// Slot Machine Sliding Logo stuff
		//-------------------------------
		
		// Slot Machine Logo Sliding 
		public float ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y		 = 0;	
		public float ARCADECRAFT_LOGO_START_POSITION__SPLASH_SCREEN_Y	 = 0;
       
   		public ParticleSystemManager		mcParticleSystemManager;

        private ShockwaveParticleSystem						mcShockwaveParticleSystem;
        private ExplosionParticleSystem						mcExplosionParticleSystem;
        

        private float SHOCKWAVE_DURATION = 5.0f;

        private bool mbClearScreenEveryFrame;
		
        // Options
        public Color msBACKGROUND_COLOR;

        // This follows the visible distance of the current environment when transitioning between environments.
        public float mVisibleDistance_Fixed;

        // This holds the visible distance to use for when we zoom the fog in and out between 250 and XXXX values.
        public float mVisibleDistance_Variable;

        // Camera Matrices
        public Matrix msViewMatrix;
        public Matrix msProjectionMatrix;
        public Matrix msWorldMatrix;

		
		/// <summary>
		/// Holds the state before the last change, so the game can go back after pause or dialog
		/// screens.
		/// </summary>
		private ArcadecraftGame.Actions mGameState;
		private ArcadecraftGame.Actions mPreviousGameState;
		public bool mbIsExitingToMainMenu;
		
		private bool mGlobalAssetsLoaded;
		private bool mInGameAssetsLoaded;
		
		public GraphicsDeviceManager mGraphics;
		public SpriteBatch			 mcSpriteBatch;
		
		public AudioManager mcAudioManager;
		
		private bool mGameIsPausedBecauseOfControllerDisconnect;		//	When the default controller is disconnected, bring up the pause screen
		private PlayerIndex mPlayerIndex;		//	This is here because when we pause the game, we need to know if the player unplugged the controller, and to bring up the pause menu
		
		//	Sound
		private AudioCameraObject mAudioCameraObject;
		
		//	Main Gameplay Scene Object
		public  ArcadeRoom	mArcadeRoom;
		
		//	Video Stuff!
		public  VideoModeManager	mVideoModeManager;
		/// <summary>
		/// Any other value is read as a video option index to switch to on the next frame.
		/// ResetOnFreshBoot puts it back to -1.
		/// </summary>
		public int					ChangeVideoSettingsNextFrame;		// -1 = default, not changing; 0 = minimum video option, this is full res first_video_mode; 65535 = maximum video option, this is full res last_video_mode
		
		//	Save/Load Stuff
		public SaveLoadManager		mSaveLoadManager;
		
		//	Misc
		private FadeToBlackSystem	mFadeToBlackSystem;		
		public SimEngine mSimEngine;
		
		
		// Lighting
		public  LightingSystem mLightingSystem_Directional;
		public 	LightingSystem mLightingSystem_Ambient;
		public 	LightingSystem mLightingSystem_Point;
		
		//	GUI
		public	HUD					mHUD;									//	Elements like "Your Location" "Coin Box" etc
		public 	GUIManager			mGUIManager;							//	Calls the update and render functions of every GUI System
        public  FeaturesInterface   mFeaturesInterface;                     //  This holds the features menu in the app bar
		private	PressStartScreen	mPressStartScreen;		// We save off the tile and position of the press start screen words.
		public 	MainMenu			mMainMenu;
		private	DebugMenu			mDebugMenu;
		public  PauseMenu			mPauseMenu;
        public EmployeesMenu mEmployeesMenu;
        public  ConfirmationDialog  mConfirmationDialog;            //  This is the "YesNo" dialog box.
		private MessageDialog		mMessageDialog;							//	This is the simple, "confirmable dialog box.  Currently used with "GlobalSystemMessageDialog", "GlobalBookkeeperDialog" and the tutorial.
		public 	BookKeeper			mBookKeeper;		// Ya can't get character development without at least one BookKeeper, n'est-ce-pas?
		private	SplashScreen		mSplashScreen;
		private	NagScreen			mNagScreen;
		private YearChange			mYearChange;

		//  User Options
		private bool mSaveRequired;
		
		/// <summary>
		/// Set when a value that the game cannot change itself is found changed.
		/// </summary>
		private bool	mFileHasBeenTamperedWith;	//	This is done when the player uses cheat engine or a similar memory modification tool to change a value that can't actually be changed on the PC.
		
		public SpriteFont 				mcFont_12;
		public SpriteFont 				mcFont_17;
		public SpriteFont 				mcFont_18;
		public SpriteFont 				mcFont_22;
		public SpriteFont 				mcFont_28;
		public SpriteFont 				mcFont_32;	// 	This is the Segoe UI Main Menu font.
		
		public SpriteFont				mcFont_Oxygene1_18;
		
		/// <summary>
		/// Stays true until the user preferences have been loaded for the first time, so the volume
		/// is not applied during boot.
		/// </summary>
		public bool mInitialLoadingOfGameOptionsRequired;			//	Need to know when the loading of the user preferences are first required, to avoid setting the volume when the game boots
		
		public bool mUserIsEnteringGameWithKeyboard;
		
		bool mIsRunningSlowly;
		bool mForceFrameRateCounterOn;
		
		
		public bool mIsTransitioningToYearChangeSlate;
		public bool mIsTransitioningToMachineInfoHUD;
		
		
		bool gUSE_EVDETIXS_STUFF;
		private int ResetOnFreshBoot_mCurrentVideoModeIdx;

		
		// LETTERBOXING STUFF
		public bool mLETTERBOXING_LetterboxingRequired;
		private float mLETTERBOXING_AspectRatio;
		private Matrix mLETTERBOX_Transform;
		
		// hRESOLUTION-BASED OBJECTS:
		// At the current Video Resolution, these are the models which are needed to make everything work.
		public SynapseGaming.LightingSystem.Rendering.SceneObject mGridSelector_OneSquare;
		public SynapseGaming.LightingSystem.Rendering.SceneObject mGridSelector_TwoSquares;
		public SynapseGaming.LightingSystem.Rendering.SceneObject mGridSelector_ThreeSquares;
		public SynapseGaming.LightingSystem.Rendering.SceneObject mLetterSelecter;
		
		/// <summary>
		/// One scene object per letter slot on the alphabet wall, and the Inside array does the
		/// same for the pillar. Both are built for the current video resolution.
		/// </summary>
		public SynapseGaming.LightingSystem.Rendering.SceneObject[] mLetterSlots_Outside;		//	alphabet wall
		public SynapseGaming.LightingSystem.Rendering.SceneObject[] mLetterSlots_Inside;		//	alphabet pillar
		public Model mLetterSlotsModel;
		public SynapseGaming.LightingSystem.Rendering.SceneObject mLetterSlotSceneObj;
		
		// Models for the Shadows:
		public Model mUnderShadowModels;
		public Model mCabinetShadowModels;
		
		// Hot Square Flat Color Model:
		public SceneObject mHotSquareSceneObj;
		
		
		//	For the details of what is being loaded this frame.
		public string mWhatsBeingLoaded;
		
		//	Background Threads
		object BackgroundThreadLoadingDataLock = new object();
		
		//	Animating objects in the background of the CONTENT LOADING SCREEN (which shows while the game loads its content files)
		private TimeSpan mBackgroundThread_AnimationTimer;
		
		//	Signifies that we've already set the Sunburn Settings we want for when we're running slowly so it doesn't slow the game down more by repeatedly setting them.
		public bool mSunburnSettingsSetForRunningSlowly;
		
		//	For Performance - Cache certain vars from the user's preferred setting
		private bool mCacheVarsBasedOnVideoResolution_OnceOnFreshBoot;		//	Set at the end of ResetOnFreshBoot()
		
		/// <summary>
		/// Garbage amount taken at the last FPS update. The next update subtracts it to work out
		/// the garbage created per update, in KB.
		/// </summary>
		private long _garbageAmountAtLastFPSUpdate;

		public float _garbageAverageCreatedPerUpdateInKB;		//	This is the average amount of garbage created per Update() call, in KB/Update.
		
		private int _updatesPerSecond;
		
		public bool mShowDeferredMessage_CantSupportSaveFile;
		public bool mShowDeferredMessage_UpgradingSaveFile;
		public string mShowDefferedMessage_UpgradingSaveFile_VersionNumber;
		
		public string mShowDeferredMessage_MachineUnlocked;		//	This is a proper string name because I wanted to be able to vary the name of the shown machine - "Arcade Machine 81" takes too long.
		
		public SaveLoadManager.eLoadGameResults mLastLoadOptionResults;
		
		//	DEBUG_CONSOLE_PRINT stuff
		int gConsolePrint_XPos;
		int gConsolePrint_YPos;
		string gConsolePrint_String;
		
		
		//	Registry Info
		object mRegistryValueFor_Fullscreen;		//	This is a "0" or a "1"
		
		// Debug File Write
		private bool mAllowWritingToDebugFile;
		
		// Game Suspension stuff
		private bool mGameSuspended;
		
		/// <summary>
		/// The fraction of the remaining gap to the grid offset that is closed each update. At
		/// 0.05, about 5% of the gap is covered per frame.
		/// </summary>
		private float GRID_OFFSET_DAMPENING = 0.05f;
		
		//	Screenshot stuff
		private bool mTakeScreenShotNextFrame;
		private int mScreenShotCounter;
		
		public bool mUserBoughtGame;		//	This is just for debug purposes.  Set this to true if you bought the game on PC.
		
		
		// Machine Sales (what's shown on the Ticker Tape)
		public float MIN_TICKER_TAPE_TEXT_REVENUE = 0.1f;		//	Only show things in the ticker tape which are at least 0.1 or greater.
		
		//	DEBUG ONLY:
		bool mDEBUG_SendRandomScoresOverTime;		//	This is the auto-send random scores every few seconds.
		TimeSpan mDEBUG_SendRandomScoresOverTime_Timer;
		int mDEBUG_SendRandomScoresOverTime_NumSeconds;
		
		bool mDEBUG_ShowSavingMessage;
		TimeSpan mDEBUG_ShowSavingMessage_Timer;
		float mDEBUG_SHOW_SAVING_MESSAGE_X;
		float mDEBUG_SHOW_SAVING_MESSAGE_Y;


		// Bookkeeper messages
		public List<tBookkeeperDialog_Queue> mBookkeeperDialog_Queue;

		/// <summary>
		/// Holds a purchase waiting to be carried out. It is acted on when mBuyMachineOnNextFrame
		/// is set, so every field here must be filled in before that flag is raised.
		/// </summary>
		private ArcadeMachineDefinition mBuyMachineInCue_Definition;
		private int mBuyMachineInCue_InStoreIndex;
		private int mBuyMachineInCue_GridHeight;
		private int mBuyMachineInCue_GridWidth;
		private float mBuyMachineInCue_Rotation;
		private float mBuyMachineInCue_Cost;
		public bool mBuyMachineOnNextFrame;
		
		//	Simulator Sell Directives
		//
		//	What machines are we Selling.
		//
		//	we limit how fast the user can buy and sell machines with a state-based machine, so that the first time the game state is "MenuSelect",
		//	we read the value of what type of machine we're using - but we must use this struct so we don't stomp on data in the next update call.
		private ArcadeMachineDefinition mSellMachineInCue_Definition;
		private int mSellMachineInCue_Index;
		private float mSellMachineInCue_SellPrice;
		
		// Repairing a machine
		public ArcadeMachineDefinition mRepairMachineInCue_Definition;
		public int mRepairMachineInCue_Index;
		public float mRepairMachineInCue_RepairCost;
		
		private string mBuyCustomizedItem_Name;
		private float mBuyCustomizedItem_Cost;
		
		
		//
		// Sticky Key Struct and Import for Windows (this is for Debug Windows Errors Only)
		//
		[DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
		static extern bool SystemParametersInfo(uint action, uint param, ref SKEY vparam, uint init);

		[DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
		static extern bool SystemParametersInfo(uint action, uint param, ref FILTERKEY vparam, uint init);

		/// <summary>
		/// Sequential layout keeps the fields in the order Win32 expects. cbSize must hold the
		/// struct's byte size, which is 8 for this struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct SKEY
		{
			public uint cbSize;
			public uint dwFlags;
		}


		/// Filter key structure
		[StructLayout(LayoutKind.Sequential)]
		struct FILTERKEY
		{
			public uint cbSize;
			public uint dwFlags;
			public uint iWaitMSec;
			public uint iDelayMSec;
			public uint iRepeatMSec;
			public uint iBounceMSec;
		}

		/// <summary>
		/// Save the current sticky key settings.
		/// </summary>
		static SKEY StartupStickyKeys = new SKEY();

		// Messagebox Dialog System
		public List<tMessageBox_Queue> mMessageBox_Queue;
		
		
		
		
		
		
		/// <summary>
		/// Sets up the graphics device (1280x720 or the saved video mode, full screen unless forceWindowedMode), the
		/// content root, the SunBurn objects and Steam, then the managers (ResetOnFreshBoot reads
		/// CE_SDK, so Steam comes first), and the fields the game only ever reads.
		/// </summary>
		public ArcadecraftGame( bool forceWindowedMode )
		{
			Window.Title = PROJECT_TITLE;
			
			mGraphics = new GraphicsDeviceManager( this );
			mGraphics.PreparingDeviceSettings += PrepareDeviceSettings;
			mGraphics.PreferredBackBufferWidth = DEFAULT_SCREEN_SIZE_HORIZONTAL;
			mGraphics.PreferredBackBufferHeight = DEFAULT_SCREEN_SIZE_VERTICAL;
			mGraphics.IsFullScreen = !forceWindowedMode;
			gScreenSize_Width = DEFAULT_SCREEN_SIZE_HORIZONTAL;
			gScreenSize_Height = DEFAULT_SCREEN_SIZE_VERTICAL;
			SCREEN_WIDTH_CENTER = gScreenSize_Width / 2;
			SCREEN_HEIGHT_CENTER = gScreenSize_Height / 2;
			
			Content.RootDirectory = CONTENT_ROOT_DIRECTORY;
			
			mSunBurnCoreSystem = new SunBurnCoreSystem( Services, Content );
			mSceneInterface = new SceneInterface( mGraphics );
			mSceneState = new SceneState();
			mFrameBuffers = new FrameBuffers( mGraphics, DetailPreference.High, DetailPreference.Medium );
			mPreferences = new SystemPreferences();
			mSplashScreenGameComponent = new SplashScreenGameComponent( this );
			Components.Add( mSplashScreenGameComponent );
			
			mTrialModeTimer = new Stopwatch();
			mLetterSlots_Outside = new SceneObject[ 10 ];
			mLetterSlots_Inside = new SceneObject[ 10 ];
			mMessageBox_Queue = new List<tMessageBox_Queue>();
			mBookkeeperDialog_Queue = new List<tBookkeeperDialog_Queue>();
			msBACKGROUND_COLOR = Color.Black;
			gConsolePrint_String = "";
			mShowDeferredMessage_MachineUnlocked = "";
			
			CE_SDK = CommunityExpress.Instance;
			Init_CESDK();
			
			// The saved video mode is chosen before the device exists (LoadGlobalAssets keeps this
			// manager, as it is no longer null).
			mVideoModeManager = new VideoModeManager();
			mVideoModeManager.Initialize( this );
			REGISTRY_GetVideoModeSettings();
			
			ResetOnFreshBoot();
		}
		
		/// <summary>
		/// Builds the managers and screens in a fixed order, each constructed then handed this game
		/// through Initialize(this). Camera and input come first, the debug menu and splash screen
		/// last. A manager that reads another during its own Initialize needs that one to sit
		/// higher in this list, so keep the order when adding or moving entries. Each call replaces
		/// the previous instance outright, so running this twice drops every earlier manager and
		/// the state it held.
		/// </summary>
		void ResetOnFreshBoot()
		{
			// The begin and end markers bracket the whole start-up in the debug registry value. If
			// a manager throws partway through, only the BEGIN marker is written, which shows that
			// start-up did not finish.
			REGISTRY_DEBUG_SetSetting("ResetOnFreshBoot() - BEGIN");
			
			// Clears any pending video mode change before the managers start, so the first frames
			// keep the current mode. The field's own comment gives the meaning of -1, 0 and 65535.
			ChangeVideoSettingsNextFrame	=	-1;		//	-1 = default, not changing; 0 = minimum video option, this is full res first_video_mode; 65535 = maximum video option, this is full res last_video_mode
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Init Camera Manager
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mCameraManager                = new CameraManager();
			mCameraManager.Initialize(this);
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Init Input Manager
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mInputManager                 = new InputManager();
			mInputManager.Initialize(this);
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Avatar Component
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mAvatarManager				= new AvatarManagerPC();
			mAvatarManager.Initialize(this);
			
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Store Manager Component
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mStoreManager				= new StoreManager();
			mStoreManager.Initialize(this);
			
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			//	Achievement Manager
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mAchievementManager			=	new AchievementManager();
			mAchievementManager.Initialize(this);

			
			// -----------------------------------------------------------------
			//	Skybox Manager
			// -----------------------------------------------------------------
			mSkyboxManager				=	new SkyboxManager();
			mSkyboxManager.Initialize(this);
			
			// -----------------------------------------------------------------
			//	Weather Manager
			// -----------------------------------------------------------------
			mWeatherManager				=	new WeatherManager();
			mWeatherManager.Initialize(this);
			

			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Currency Component
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mCurrencyComponent			= new CurrencyComponent();
			mCurrencyComponent.Initialize(this);

			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Init Transitioners Component
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mGameTransitioners			= new GameTransitioners();
			mGameTransitioners.Initialize(this);
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Init Debug Menu
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mDebugMenu                    = new DebugMenu();
			mDebugMenu.Initialize(this);
			
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			// Init SplashScreen
			// -----------------------------------------------------------------
			// -----------------------------------------------------------------
			mSplashScreen                 = new SplashScreen();
			mSplashScreen.Initialize(this);
			
			// Misc
			mSaveRequired                 = false;
			
			// Unlike the managers above, the particle system manager takes no Initialize(this)
			// call here. It is only constructed, so any setup it needs happens elsewhere before it
			// is used.
			mcParticleSystemManager = new ParticleSystemManager();
			
			REGISTRY_DEBUG_SetSetting("ResetOnFreshBoot() - END");
		}
		
		
	}
}
