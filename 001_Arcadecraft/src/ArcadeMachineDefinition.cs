using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DPSF;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SkinnedModel;

namespace Arcadecraft
{
    // this is a tuning file for the game, requires a restart for values to update in game
    public class ArcadeMachineDefinition
    {
        /// <summary>
        /// Marks a machine that is not a sequel.
        /// </summary>
        public const int INVALID_SEQUEL_CODE				= -1;

        public const int MIN_GRID_SPACES					= 1;
        /// <summary>
        /// A machine takes 1 or 2 grid spaces.
        /// </summary>
        public const int MAX_GRID_SPACES					= 2;

        public const float MIN_POPULARITY               	= 0f;
        public const float MAX_POPULARITY               	= 1f;
        /// <summary>
        /// Popularity lies in 0..1; 0.05 means 5% of the maximum.
        /// </summary>
        public const float DEFAULT_MACHINE_POPULARITY		= 0.05f;

        public const float MIN_PRICE_PER_PLAY               = 0.25f;
        public const float MID_PRICE_PER_PLAY               = 0.50f;
        public const float MAX_PRICE_PER_PLAY               = 1.00f;

        public const float MIN_DIFFICULTY                   = 0f;
        public const float MID_DIFFICULTY                   = 0.5f;
        public const float MAX_DIFFICULTY                   = 1.00f;
        /// <summary>
        /// A step of 0.5 across 0..1 gives exactly three settings, matching LOW, MEDIUM and HIGH.
        /// </summary>
        public const float DIFFICULTY_INCREMENTS            = 0.5f;

        public const float MIN_DURABILITY                   = 0f;
        public const float MAX_DURABILITY                   = 1.00f;

        public const string DISPLAY_FOR_LOW                 = "LOW";
        public const string DISPLAY_FOR_MEDIUM              = "MEDIUM";
        public const string DISPLAY_FOR_HIGH                = "HIGH";

        /// <summary>
        /// Count ends each enum so its value equals the number of real entries.
        /// </summary>
        public enum Types
        {
            ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER            = 0,
            ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS,
            ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED,
            ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR,
            ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL,
            ARCADE_MACHINE_TYPE_POP_MACHINE,
            ARCADE_MACHINE_TYPE_JUKEBOX,
            ARCADE_MACHINE_TYPE_CHRISTMAS_TREE,
            ARCADE_MACHINE_TYPE_PINBALL_MACHINE,
            Count
        };

        /// <summary>
        /// Indexed by eDisplayType, so the order and "INVALID" at 0 must match that enum.
        /// </summary>
        public static string[] DisplayType_Str = new string[]
        {
            "INVALID",
            "RASTER",
            "VECTOR",
            "MECHANICAL"
        };

        public bool 								mMachineIsLocked					= false;        // used to inact a machine, after unlocking, disable this bool
        public bool									mMachineWasPreviouslyLocked			= false;        // use to examine the user's recent acquisiition of a machine

        public string								mUniqueStringForUnlocking			= "";			// unique string used for unlocking the machine

        public int 									mReleaseYear						= 0;            // used for LineColumnValues positions and for calling the correct ProcessSpriteImportedModelByName[x] function, for example, ProcessSpriteImportedModelByName1980()
        public int 									mReleaseMonth						= 0;            // to check if machine becomes released message should be displayed, machine year done automatically
        public int                                  mDefaulLifeOfMachine                = 0;            // when does machine become obsolete
        public string								mFakeGameTitle				        = "";           // provide fake name
        public int									mSequelCode						    = INVALID_SEQUEL_CODE; 	// if title is sequel, show tail off info for highest game
        public string								mFakeCompanyName			        = "";			// provide fake company name, might not be unique since more than 1 company may release
        public float								mDefaultPurchasePriceNEW			= 0f;           // standard purchase price for NEW machine
        public float								mDefaultPurchasePriceOLDEST  		= 0f;           // standard purchase price for OLDEST machine
        public float                                mCurrentPurchasePrice               = 0f;           // uses the old and new to calculate
        public float								mDefaultPricePerPlay				= 0f;           // dimes per play
        public float								mMaximumPeakPopularity				= 0f;           // how popular is this game
        public int									mPeakPopularityDuration				= 0;            // duration of peak
        public int									mPeakPopularityTailoffDuration		= 0;            // duration of tail off info
        public float								mDefaultDifficulty					= 0f;           // setting for difficulty of game
        public float								mMonthlyPowerFee					= 0f;           // how much power costs per month
        public float				                mPercentDamagePerMonth				= 0f;           // how much damage increases every month (0 -> 1), can never be repaired back to 100%
        public float								mRandomPercentOfBreakagePerMonth	= 0f;           // if breakage occurs -> how much will percentage of damage drop (might not be any breakage), repaired by paying hit
        public string								mAssetName					        = "";           // asset name, for example "ABASTEROIDS1979"
        public int 									mGridSpaces							= MIN_GRID_SPACES;              // usually 2 (1 if two-player game)
        public string								mFlyerInformation					= "";           // when a flyer is clicked on, what's the information about the machine

        public enum												eControlType
        {
            ARCADE_MACHINE_CONTROL_TYPE_INVALID             = 0,
            ARCADE_MACHINE_CONTROL_TYPE_JOYSTICK,
            ARCADE_MACHINE_CONTROL_TYPE_ROLLER,
            ARCADE_MACHINE_CONTROL_TYPE_WHEEL,
            ARCADE_MACHINE_CONTROL_TYPE_PADDLE,
            ARCADE_MACHINE_CONTROL_TYPE_LIGHT_GUN,
            ARCADE_MACHINE_CONTROL_TYPE_PINBALL_MACHINE,
            Count
        };

        /// <summary>
        /// Indexed by eControlType; the pinball control is shown as "FLIPPERS".
        /// </summary>
        public static string[] ControlType_Str = new string[]
        {
            "INVALID",
            "JOYSTICK",
            "ROLLER",
            "WHEEL",
            "PADDLE",
            "LIGHT GUN",
            "FLIPPERS"
        };

        public enum                                             eDisplayType
        {
            DISPLAY_TYPE__INVALID                           = 0,
            DISPLAY_TYPE__RASTER,
            DISPLAY_TYPE__VECTOR,
            DISPLAY_TYPE__MECHANICAL,
            Count
        };

        public enum                                             eGenres
        {
            ARCADE_MACHINE_GENRE_SHOOTER                    = 0,
            ARCADE_MACHINE_GENRE_ACTION,
            ARCADE_MACHINE_GENRE_SPORTS,
            ARCADE_MACHINE_GENRE_MAZE,
            ARCADE_MACHINE_GENRE_RACING,
            ARCADE_MACHINE_GENRE_PLATFORMER,
            ARCADE_MACHINE_GENRE_FIGHTER,
            ARCADE_MACHINE_GENRE_PUZZLE,
            ARCADE_MACHINE_GENRE_JUKEBOX,
            ARCADE_MACHINE_GENRE_POPMACHINE,
            ARCADE_MACHINE_GENRE_CHRISTMAS_TREE,
            ARCADE_MACHINE_GENRE_PINBALL_MACHINE,
            Count,
            // No machine has these genres: the loops over the genres that skip them skip nothing.
            GENRES_STRATEGY,
            MusicAndRhythm
        };

        /// <summary>
        /// Indexed by eGenres, with no invalid entry, so the two must stay the same length and
        /// order.
        /// </summary>
        public static string[] Genres_Str = new string[]
        {
            "SHOOTER",
            "ACTION",
            "SPORTS",
            "MAZE",
            "RACING",
            "PLATFORMER",
            "FIGHTER",
            "PUZZLE",
            "JUKEBOX",
            "POPMACHINE",
            "CHRISTMAS_TREE",
            "PINBALL MACHINE"
        };

        public string				    mFlyerAssetName			            = "";

        /// <summary>
        /// Count here means no type has been set yet.
        /// </summary>
        public Types 					mType							    = Types.Count;         // type of game

        public enum						eMachineIndicatorTypes
        {
            MACHINE_INDICATOR_TYPE__DONT_DISPLAY    = 0,
            MACHINE_INDICATOR_TYPE__DISPLAY_NORMALLY,
            MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW,
            MACHINE_INDICATOR_TYPE__DISPLAY_AS_SOLD
        };

        public eMachineIndicatorTypes mMachineIndicator = eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DONT_DISPLAY;
        public void SetMachineIndicator(eMachineIndicatorTypes state)
        {
            mMachineIndicator = state;
        }

        public eMachineIndicatorTypes GetMachineIndicator()
        {
            return mMachineIndicator;
        }

        public eControlType mControlType            = eControlType.ARCADE_MACHINE_CONTROL_TYPE_INVALID; // type of control for game

        /// <summary>
        /// Unlike control type, display defaults to RASTER, not INVALID.
        /// </summary>
        public eDisplayType mDisplayType            = eDisplayType.DISPLAY_TYPE__RASTER; // type of display for game

        public eGenres mGenre                       = eGenres.ARCADE_MACHINE_GENRE_SHOOTER; // genere of game

        public int 	mReleaseMonth_Jostled			= 0; // used to randomize machines within a game in the CREATED machine list
    };

}
