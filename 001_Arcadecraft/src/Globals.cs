#region File Description
//-----------------------------------------------------------------------------
// GLOBALS.cs
//
// A class for storing various constant values.
//
//-----------------------------------------------------------------------------
#endregion

using System;
using System.Linq;

namespace Arcadecraft
{
    /// <summary>
    /// Holds all tuning constants and display texts; being const, each value is compiled into the
    /// code that uses it, so changes take effect only after a rebuild.
    /// </summary>
    public class Globals
    {
        //
        //  Globals used programmatically
        //
        public const float EPSILON = 0.00001f;
        /// <summary>
        /// Key code that turns on the Xbox One feature in the unlock-code input; it is checked as a
        /// plain string.
        /// </summary>
        public const string XBOX_ONE_FEATURE__KEY_CODE = "XB1";

        //
        //  Different player star rating amounts for unlocking displays and other effects
        public const float ONE_STAR = 0.2f;
        /// <summary>
        /// A half and a quarter of ONE_STAR on the 0 to 1 rating scale, where five stars equal 1.0.
        /// </summary>
        public const float HALF_STAR = 0.1f;
        /// <summary>
        /// Quarter star, 0.05 on the 0 to 1 rating scale.
        /// </summary>
        public const float QUARTER_STAR = 0.05f;

        // Different camera FOV values for various scenes
        public const float CAMERA_FOV__MENUS = 35.0f;
        /// <summary>
        /// Field of view in degrees for each scene; smaller values zoom in more.
        /// </summary>
        public const float CAMERA_FOV__IN_GAME = 41.0f;
        /// <summary>
        /// Field of view for the machine info close-up.
        /// </summary>
        public const float CAMERA_FOV__MACHINE_INFO = 40.0f;
        /// <summary>
        /// Tighter view for the coin slot mini game.
        /// </summary>
        public const float CAMERA_FOV__COIN_SLOT_MINI_GAME = 30.0f;
        /// <summary>
        /// Tightest view, used for the hot square.
        /// </summary>
        public const float CAMERA_FOV__HOT_SQUARE = 25.0f;

        /// <summary>
        /// Speeds at which the camera blends to a new field of view; slower values give the
        /// close-up scenes a longer zoom.
        /// </summary>
        public const float FOV_TRANSITION_SPEED_DEFAULT = 5.0f;
        /// <summary>
        /// Slower blend for the coin slot close-up.
        /// </summary>
        public const float FOV_TRANSITION_SPEED_FOR_COIN_SLOT_MINI_GAME = 2.0f;
        /// <summary>
        /// Slowest blend, for the hot square.
        /// </summary>
        public const float FOV_TRANSITION_SPEED_FOR_HOT_SQUARE = 0.5f;

        /// <summary>
        /// Distance limit for in-game rendering, in world units.
        /// </summary>
        public const float VISIBLE_DISTANCE_FOR_INGAME = 20;

        /// <summary>
        /// Particle systems update at a fixed 30 times per second, no matter how fast frames are
        /// drawn.
        /// </summary>
        public const int miPARTICLE_SYSTEM_UPDATES_PER_SECOND = 30;

        // For title screen and other background assets
        public const float BUTTON_DISABLED_TRANSPARENCY = 96;

        // When a machine is being moved box, Moving box, or placing box
        public const int
            MACHINE_HEIGHT_OFF_GROUND_WHEN_BEING_EDITED     = 30;

        /// <summary>
        /// Rotation applied each update while a machine is being placed.
        /// </summary>
        public const float
            MACHINE_ROTATE_SPEED                            = 0.6f;

        #region SIMULATION CONSTANTS

        //
        //  Constants related to the simulation
        //
        public const int INCREASED_COOL_OFF_MULTIPLIER_DURING_1984_EVENT = 2;

        // Simulation Started - January 1st, 1980
        public const int SIM_STARTING_YEAR                  = 1980,
                         SIM_ENDING_YEAR__FINAL             = 1987,
                         SIM_ENDING_YEAR                    = SIM_ENDING_YEAR__FINAL,
                         SIM_ENDING_YEAR_TRIAL_MODE         = 1980;

        // Game is played at 10 hours per day
        public const int SIM_NUM_HOURS_PER_DAY              = 10;
        
        //      A Week is equal to 7 days
        //      A Month is equal to 30 days
        //      A Month is equal to 4 weeks
        //      A Year is equal to 52 weeks
        public const int SIM_NUM_DAYS_PER_WEEK              = 7,
                         SIM_NUM_DAYS_PER_MONTH             = 30,
                         SIM_NUM_WEEKS_IN_MONTH             = 4,
                         SIM_NUM_WEEKS_IN_YEAR              = 52;
        
        //      1 Month of Arcadecraft time  = 30 days * (5 seconds of a real day)           = 150 seconds of real time
        //      1 Day   of Arcadecraft time  =            (5 seconds of a real day)          = 5 seconds of real time
        //
        public const float SIM_NUM_SECONDS_PER_MONTH        = 150.0f;
        /// <summary>
        /// Must equal SIM_NUM_SECONDS_PER_MONTH / SIM_NUM_WEEKS_IN_MONTH (150 / 4 = 37.5), so a
        /// month is exactly four sim weeks; change the three together.
        /// </summary>
        public const float SIM_NUM_SECONDS_PER_WEEK         = 37.5f;
        /// <summary>
        /// Must equal SIM_NUM_SECONDS_PER_MONTH / SIM_NUM_DAYS_PER_MONTH (150 / 30 = 5). A week of
        /// 7 days runs 35 seconds, not 37.5, so days and weeks do not line up exactly.
        /// </summary>
        public const float SIM_NUM_SECONDS_PER_DAY          = 5.0f;

        // Time intervals for events like updating average weekly popularity, etc
        public const float SIM_SECONDS_DAYS_PER_EVENT_INTERVAL =  SIM_NUM_SECONDS_PER_WEEK;
        
        //      Winter  = December, January, February
        //      Spring  = March, April, May
        //      Summer  = June, July, August
        //      Fall    = September, October, November
        public const int SIM_MONTH_WINTER_START             = 12,
                         SIM_MONTH_WINTER_END               = 2,
        
                         SIM_MONTH_SPRING_START             = 3,
                         SIM_MONTH_SPRING_END               = 5,
        
                         SIM_MONTH_SUMMER_START             = 6,
                         SIM_MONTH_SUMMER_END               = 8,
        
                         SIM_MONTH_FALL_START               = 9,
                         SIM_MONTH_FALL_END                 = 11;

        #endregion

        #region FINANCES CONSTANTS
        /// <summary>
        /// Monthly earnings ceilings at a 25-cent price, one per difficulty; the mid and high price
        /// multipliers below scale them (for example 1500 × 2 = 3000 on medium at the mid price).
        /// </summary>
        public const float
            MAX_EARNINGS_PER_MONTH_AT_25_CENTS_AND_DIFFICULTY_SET_TO_EASY = 900,
            MAX_EARNINGS_PER_MONTH_AT_25_CENTS_AND_DIFFICULTY_SET_TO_MEDIUM = 1500,
            MAX_EARNINGS_PER_MONTH_AT_25_CENTS_AND_DIFFICULTY_SET_TO_HARD = 2000;

        /// <summary>
        /// The fraction 0.1 means a pop machine or jukebox earns one tenth of what the earnings
        /// formula gives.
        /// </summary>
        public const float
            ARCADE_POPULARITY_INCREASE_PER_MONTH_TO_INCREASE_EARNINGS_FOR_A_2P_MACHINE = 1.5f,
            EARNINGS_PERCENTAGE_FOR_POP_MACHINE_OR_JUKEBOX = 0.1f;
            
        // Other stuff
        public const int
            NUM_WEEKS_BEFORE_UPDATING_LAST_WEEKS_POPULARITY_TO_CURRENT = 1;

        #endregion 

        #region MACHINE CONSTANTS
        
        // Number of days a machine stays in its purchased state before switching to active
        public const int
            DEFAULT_NUM_DAYS_IN_STATE__PURCHASED                                    = 30;
        

        // Minimum popularity for machines to reduce those that share the same genre
        public const float
            MIN_POPULARITY_TO_REDUCE_FOR_DUPLICATE_MACHINES                         = 0.1f;


        // Multipliers that determine how much money a machine can earn per play at different prices
        public const float
            MACHINE_EARNINGS_MULTIPLIER_FOR_MID_PRICE_PER_PLAY                      = 2.0f,
            MACHINE_EARNINGS_MULTIPLIER_FOR_HIGH_PRICE_PER_PLAY                     = 4.0f;

        // Multiply popularity decrease when adjusting machine price per play
        //  because of how big 4 quarters would increase the player's wallets
        public const float 
            MACHINE_POPULARITY_DECREASE_MULTIPLIER_FOR_1_UNIT_PRICE_PER_PLAY_CHANGE = 3.0f,
            MACHINE_POPULARITY_DECREASE_MULTIPLIER_FOR_2_UNITS_PRICE_PER_PLAY_CHANGE= 6.0f;

        // Multiply popularity increase when adjusting machine price per play
        //  because of how low 1 quarter would decrease the player's wallets
        public const float 
            MACHINE_POPULARITY_INCREASE_MULTIPLIER_FOR_1_UNIT_PRICE_PER_PLAY_CHANGE = 2.0f,
            MACHINE_POPULARITY_INCREASE_MULTIPLIER_FOR_2_UNITS_PRICE_PER_PLAY_CHANGE= 4.0f;


        // How much a machine will lose popularity for setting the difficulty on the machine higher/lower
        public const float
            MACHINE_POPULARITY_WEIGHT_DECREASE_PER_MONTH_FOR_DURABILITY             = 0.10f,
            MACHINE_POPULARITY_DECREASE_FOR_INCREASED_DIFFICULTY                    = 0.1f,
            MACHINE_POPULARITY_INCREASE_FOR_DECREASED_DIFFICULTY                    = 0.1f;


        // How much extra popularity a machine gets based on how new it is
        public const float
            MACHINE_POPULARITY_INCREASE_FOR_EACH_SEQUEL                             = 0.10f;

        #endregion

        
        #region ARCADE CONSTANTS

        //
        //  Constants related to Arcade Location
        //

   
        public const float
            ARCADE__MIN_POPULARITY                                                  = 0.0f,
            ARCADE__MAX_POPULARITY                                                  = 1.0f,
            ARCADE__STARTING_POPULARITY                                             = 0.4f,

            ARCADE__GRAND_OPENING_POPULARITY_VALUE                                  = 0.4f,
            ARCADE__NUM_MONTHS_FOR_GRAND_OPENING_POPULARITY                         = 4.00f,
            ARCADE__NUM_SECONDS_FOR_GRAND_OPENING_POPULARITY                        = 600.00f,

            ARCADE__NEW_GAME_PLACED_INCREASED_POPULARITY                            = 0.10f,
            ARCADE__NEW_GAME_PLACED_INCREASED_POPULARITY__EXPIRES_IN_X_SECONDS      = 150,

            ARCADE__NEW_HOT_GAME_PLACED_INCREASED_POPULARITY                        = 0.10f,
            ARCADE__NEW_HOT_GAME_PLACED_INCREASED_POPULARITY__EXPIRES_IN_X_SECONDS  = 150;
        

        /// <summary>
        /// Summer bonus months are a sub-range of SIM_MONTH_SUMMER_START to SIM_MONTH_SUMMER_END (6
        /// to 8), so June gets no bonus.
        /// </summary>
        public const int
            ARCADE__POPULARITY_INCREASE_IN_THE_SUMMER__MONTH_START                  = 7,
            ARCADE__POPULARITY_INCREASE_IN_THE_SUMMER__MONTH_END                    = 8;
        /// <summary>
        /// Added to arcade popularity only during the bonus months above.
        /// </summary>
        public const float
            ARCADE__POPULARITY_INCREASE_IN_THE_SUMMER__AMOUNT                       = 0.10f;


        /// <summary>
        /// Temporary arcade boost while the super gamer plays.
        /// </summary>
        public const float
            ARCADE__POPULARITY_INCREASED_WHEN_SUPER_GAMER_IS_PLAYING                = 0.10f;

        /// <summary>
        /// Genre bonus per month; wall placement adds or removes a small amount per machine.
        /// </summary>
        public const float
            ARCADE__POPULARITY_INCREASE_PER_MONTH_FOR_EACH_GENRE                    = 0.085f,

            ARCADE__POPULARITY_INCREASE_FOR_MACHINE_WITH_BACK_AGAINST_A_WALL        = 0.01f,
            ARCADE__POPULARITY_DECREASE_FOR_MACHINE_WITH_BACK_NOT_AGAINST_A_WALL    = 0.01f;


        // How many broken machines do I need to have in a month to start dropping popularity?
        public const float
            ARCADE__POPULARITY_DECREASE_PER_MONTH_FOR_BROKEN_MACHINES               = 0.10f;
        /// <summary>
        /// Given as a whole number (20 meaning 20%), while the price and difficulty thresholds
        /// below are fractions (0.33); compare each with the matching scale.
        /// </summary>
        public const float
            ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_BROKEN_MACHINES_REQUIRED         = 20;

        // How many expired machines do I need to have in a month to START DROPPING POPULARITY?
        public const float
            ARCADE__POPULARITY_DECREASE_PER_MONTH_FOR_EXPIRED_MACHINES              = 0.10f;
        /// <summary>
        /// Whole-number percentage like the broken-machine threshold (20 meaning 20%), not a 0 to 1
        /// fraction.
        /// </summary>
        public const float
            ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_EXPIRED_MACHINES_REQUIRED        = 20;

        // Amount of popularity to decrease for machines with price and/or difficulty set higher than their default value
        public const float 
            ARCADE__POPULARITY_DECREASE_PER_MONTH_FOR_MACHINES_PRICE_SET_HIGHER_THAN_THE_DEFAULT        = 0.10f,
            ARCADE__POPULARITY_DECREASE_PER_MONTH_FOR_MACHINES_DIFFICULTY_SET_HIGHER_THAN_THE_DEFAULT   = 0.10f;
        // Total percentage of machines at a price and/or difficulty set higher than their default value
        public const float 
            ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_MACHINES_PRICE_SET_HIGHER_THAN_THE_DEFAULT        = 0.33f,
            ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_MACHINES_DIFFICULTY_SET_HIGHER_THAN_THE_DEFAULT   = 0.33f;


        // Amount of popularity to increasef for machines with price and/or difficulty set lower than their default value
        public const float 
            ARCADE__POPULARITY_INCREASE_PER_MONTH_FOR_MACHINES_PRICE_SET_LOWER_THAN_THE_DEFAULT          = 0.10f,
            ARCADE__POPULARITY_INCREASE_PER_MONTH_FOR_MACHINES_DIFFICULTY_SET_LOWER_THAN_THE_DEFAULT     = 0.10f;
        // Total percentage of machines at a price and/or difficulty set lower than their default value
        public const float 
            ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_MACHINES_PRICE_SET_LOWER_THAN_THE_DEFAULT        = 0.33f,
            ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_MACHINES_DIFFICULTY_SET_LOWER_THAN_THE_DEFAULT   = 0.33f;




        #endregion

        #region DAMAGE SYSTEM CONSTANTS

        // Min weeks before we can check for damages
        //  This will be checked within each Arcade Week
        public const int
            DAMAGE_SYSTEM__MIN_MONTHS_BEFORE_CHECKING_FOR_DAMAGE        = NUM_WEEKS_BEFORE_UPDATING_LAST_WEEKS_POPULARITY_TO_CURRENT;

        // Threshold value to check for damaged individual parts
        public const float
            DAMAGE_SYSTEM__DURABILITY_THRESHOLD_BEFORE_CHECKING_IF_WERE_DAMAGED         = 0.75f;

        // Costs to repair these individual parts
        //
        //      MACHINE
        public const float
            DAMAGE_SYSTEM__REPAIR_COST_FOR_CONTROL_PANEL_1P                             = 100,
            DAMAGE_SYSTEM__REPAIR_COST_FOR_CONTROL_PANEL_2P                             = 175,
            DAMAGE_SYSTEM__REPAIR_COST_FOR_COIN_SLOT_JAMMED                             = 0,

            DAMAGE_SYSTEM__REPAIR_COST_FOR_POWER_SUPPLY                                 = 250,
            DAMAGE_SYSTEM__REPAIR_COST_FOR_MONITOR                                      = 400,
            DAMAGE_SYSTEM__REPAIR_COST_FOR_MOTHERBOARD                                  = 400;
        //
        //      POP MACHINE and JUKEBOX
        //
        public const float
            DAMAGE_SYSTEM__REPAIR_COST_FOR_OUT_OF_SODA                                  = 100;
        //
        //      BOTH
        //
        public const float
            DAMAGE_SYSTEM__REPAIR_COST_FOR_COIN_BOX_FULL                                = 0,
            DAMAGE_SYSTEM__REPAIR_COST_FOR_POWER_OUTAGE                                 = 0;



        // Weights that take into account chances of parts being damaged; this will be divided by DAMAGE_SYSTEM__CHANCE_MAX
        public const float 
            DAMAGE_SYSTEM__CONTROL_PANEL_CHANCE_WEIGHT                                  = 0.4f,
            DAMAGE_SYSTEM__COIN_SLOT_CHANCE_WEIGHT                                      = 0.2f,
            DAMAGE_SYSTEM__POWER_SUPPLY_CHANCE_WEIGHT                                   = 0.2f,
            DAMAGE_SYSTEM__MONITOR_CHANCE_WEIGHT                                        = 0.1f,
            DAMAGE_SYSTEM__MOTHER_BOARD_CHANCE_WEIGHT                                   = 0.1f;



        //
        //  DAMAGE SYSTEM  (2)
        //  normalize the following amounts to get a final coin box amount
        public const float
            DAMAGE_SYSTEM__TOTAL_AMOUNT_A_POP_MACHINE_CAN_EARN                          = 400,
            DAMAGE_SYSTEM__MAX_AMOUNT_FOR_A_FILLED_COIN_BOX                             = 500;

        #endregion

        #region POWER FAILURE CONSTANTS


        // Probability for determining if a power outage will occur or not;
        //  this will be checked every X amount of weeks.
        public const int
            POWER_FAILURE__HOW_MANY_WEEKS_TO_CHECK_FOR_FAILURE__MIN = 20,
            POWER_FAILURE__HOW_MANY_WEEKS_TO_CHECK_FOR_FAILURE__MAX = 28,
            POWER_FAILURE__HOW_MANY_MONTHS_TO_CHECK_AGAIN_IF_THERE_WASNT_A_FAILURE = 1;

        /// <summary>
        /// A 0 to 1 probability, rolled each time a check comes due within the MIN to MAX week
        /// window.
        /// </summary>
        public const float
            POWER_FAILURE__PERCENTAGE_CHANCE_OF_POWER_FAILURE = 0.40f;

        // How long until the player can place a machine after a power outage
        public const int
            POWER_FAILURE__NUMBER_OF_SECONDS_BEFORE_POWER_IS_RESTORED = 2;
        // After POWER_FAILURE__NUMBER_OF_SECONDS_BEFORE_POWER_IS_RESTORED, we can randomly flick the lights off and on
        //  for X amount of seconds;
        //  eg. light FX: (off for 1 second, on for 1 second, off for 1 second, then works).
        public const int
            POWER_FAILURE__NUMBER_OF_SECONDS_FOR_FLICKERING_LIGHTS = 1;

        #endregion

        #region SUPER GAMER CONSTANTS

        // How many weeks will The Super Gamer request to play a game?
        public const int
            SUPER_GAMER__MIN_WEEKS_FOR_REQUEST                              = 20,
            SUPER_GAMER__MAX_WEEKS_FOR_REQUEST                              = 24;

        // When The Super Gamer is requesting to play a game, check to see if arcade has at least
        //  SUPER_GAMER__MIN_DAYS_FOR_REQUEST days before requesting.
        public const int
            SUPER_GAMER__MIN_DAYS_FOR_REQUEST_IF_WE_WERENT_ABLE_TO_THIS_TIME = 5;
        

        // How many months must the machine currently be in the arcade before fulfilling the request?
        public const int
            SUPER_GAMER__MIN_MONTHS_FOR_PLAYING_GAME = 1;


        // When fulfilling the request, play all games until we've found one that the Super Gamer
        //  can beat the leaderboard with.
        // Chance :
        //  What is the percentage chance the Super Gamer will beat your top score?
        public const float
            SUPER_GAMER__CHANCE_FOR_BEATING_HIGHEST_SCORE                   = 0.75f;

        // How much popularity to gain after Super Gamer beats your high score?
        public const float
            SUPER_GAMER__MACHINE_POPULARITY_INCREASE_FOR_BEATING_HIGHEST_SCORE                      = 0.20f,
            SUPER_GAMER__MACHINE_POPULARITY_INCREASE_FOR_BEATING_HIGHEST_SCORE__EXPIRES_IN_X_SECONDS     = 150;
        #endregion
        
        #region GAME COLLECTOR CONSTANTS
        

        // Number of years before releasing the Game Collector
        public const int
            GAME_COLLECTOR__MIN_YEAR_BEFORE_MAKING_ANY_REQUESTS = 1981;


        // How many weeks until GAME_COLLECTOR will after a machine?
        public const int
            GAME_COLLECTOR__MIN_WEEKS_FOR_REQUEST                           = 20,
            GAME_COLLECTOR__MAX_WEEKS_FOR_REQUEST                           = 28;

        // When the Game Collector is requesting to play a game, check to see if arcade has at least
        //  GAME_COLLECTOR__MIN_DAYS_FOR_REQUEST days before requesting.
        public const int
            GAME_COLLECTOR__MIN_DAYS_FOR_REQUEST_IF_WE_WERENT_ABLE_TO_THIS_TIME     = 7;

        #endregion


        #region SALESMAN

        // Number of years after MACHINE releases
        // So in the case of the Exemplar, we can sell it until 1986 (7 years)
        public const int
            SALESMAN__MAX_YEARS_TO_SELL = 7;

        // How many weeks until the Salesman can appear after releasing machine?
        public const int
            SALESMAN__MIN_WEEKS_FOR_REQUEST = 24,
            SALESMAN__MAX_WEEKS_FOR_REQUEST = 32;

        // When the Salesman is requesting to play a game, check to see if arcade has at least
        //  GAME_COLLECTOR__MIN_DAYS_FOR_REQUEST days before requesting.
        public const int
            SALESMAN__MIN_DAYS_FOR_REQUEST_IF_WE_WERENT_ABLE_TO_THIS_TIME = 1;

        #endregion


        #region BillBoards

        /// <summary>
        /// One featured machine per simulated year, seven in all to match
        /// SALESMAN__MAX_YEARS_TO_SELL; adding a year needs both lists extended.
        /// </summary>
        public const string
            SALESMAN__MACHINE_NAME_FOR_FIRST_YEAR   = "Exemplar",
            SALESMAN__MACHINE_NAME_FOR_SECOND_YEAR  = "Lunar Crescent",
            SALESMAN__MACHINE_NAME_FOR_THIRD_YEAR   = "Wing Glider",
            SALESMAN__MACHINE_NAME_FOR_FOURTH_YEAR  = "Roll Dodger",
            SALESMAN__MACHINE_NAME_FOR_FIFTH_YEAR   = "Mat Bomber",
            SALESMAN__MACHINE_NAME_FOR_SIXTH_YEAR   = "Planet Crescent",
            SALESMAN__MACHINE_NAME_FOR_SEVENTH_YEAR = "Cross Stellar";



        #endregion

        #region MACHINE SEQUEL HOME VERSION CONSTANTS


        // How many weeks will the system check if we want to make a 'Machine X Home Version' system because of Machine X sequel'?
        public const int
            HOME_VERSION__MIN_WEEKS_FOR_CHECK = 16,
            HOME_VERSION__MAX_WEEKS_FOR_CHECK = 20;

        // When we're checking if we need to make a 'Machine X Home Version' system because of Machine X sequel,
        //  check to see if arcade has at least
        //  HOME_VERSION__MIN_DAYS_FOR_REQUEST days before requesting.
        public const int
            HOME_VERSION__MIN_WEEKS_FOR_CHECK_IF_WE_WERENT_ABLE_TO_THIS_TIME = 4;

        // How many months old do Machines need to be before we can even start making a 'Machine X Home Version' system
        // because of Machine X sequel'?
        public const int
            HOME_VERSION__MIN_MONTHS_OLD_CHECK_FOR_MACHINES_REQUIRED = 7;

        // Minimum popularity to reduce on a machine because of its 'Machine X Home Version' system
        public const float
            HOME_VERSION__MIN_POPULARITY_TO_REDUCE_ON_HOME_VERSION = 0.2f;

        #endregion

        #region SIM EVENTS; THINGS THAT EFFECT THE GAME AT VARIOUS POINTS IN THE SIMULATION

        //
        //  This effects popularity levels on the arcade
        public const int
            SIM_EVENT__INDUSTRY_TAKING_A_HIT__YEAR                              = 1984,
            SIM_EVENT__INDUSTRY_NO_LONGER_TAKING_A_HIT__YEAR                    = 1986,
            SIM_EVENT__INDUSTRY_TAKING_A_HIT_YEAR__ARCADE_POPULARITY_DECREASE_DURATION = 2;

        /// <summary>
        /// Caps on arcade popularity during the two years of the industry slump, on the 0 to 1
        /// popularity scale; the cap rises from the first year to the second.
        /// </summary>
        public const float
            SIM_EVENT__INDUSTRY_TAKING_A_HIT__YEAR_1_POPULARITY_CAP             = 0.60f,
            SIM_EVENT__INDUSTRY_TAKING_A_HIT__YEAR_2_POPULARITY_CAP             = 0.80f;



        #endregion

        #region CLASSIC MACHINE CONSTANTS

        //
        //  This effects popularity levels on the arcade located on the given machine
        public const int
            CLASSIC_MACHINE__MIN_NUM_MONTHS_AFTER_LIFE_REQUIRED = 3;
        //
        //  This effects popularity levels on the arcade located on the given machine
        public const int
            CLASSIC_MACHINE__MIN_NUM_CLASSICS_REQUIRED_FOR_POPULARITY_INCREASE = 5;

        //
        //  How much popularity to increase by after acquiring 5 classical machines?
        public const float
            CLASSIC_MACHINE__ARCADE_ROOM_POPULARITY_INCREASE    = 0.10f,
            CLASSIC_MACHINE__MACHINE_POPULARITY_INCREASE        = 0.20f;



        #endregion

        #region AGAINST_WALLS CONSTANTS
        //
        //  How many machines must be placed down before dropping popularity because
        //  they're not against the walls?
        //
        public const int
            AGAINST_WALLS__NUM_MACHINES_BEFORE_SHOWING_MESSAGE = 5;
        #endregion

        #region RELEASES CONSTANTS
        #endregion

        #region MESSAGE CARD CONSTANTS

        //  Message with 1-button
        public const string MESSAGE_STRING__NotEnoughMoneyToBuyMachineMachine = "You don't have enough money\nto buy this machine.";
        /// <summary>
        /// Message texts use \n for line breaks; keep each line short enough to fit the message
        /// card.
        /// </summary>
        public const string MESSAGE_STRING__NotEnoughMoneyToBuyCustomItem = "You don't have enough money\nto buy this custom item.";
        /// <summary>
        /// Storage-full text, shown when a purchase cannot be placed in the storage room.
        /// </summary>
        public const string MESSAGE_STRING__NoStorageSpaceToBuy = "You don't have enough space in your\nstorage room to hold this machine.\nMake some room and try again.";
        /// <summary>
        /// Shown instead of the regular delivery text the first time a machine is bought.
        /// </summary>
        public const string MESSAGE_STRING__BoughtMachineInStorage_FirstTime = "Here is your storage room.  This is\nwhere you'll find your purchases.";
        /// <summary>
        /// Regular delivery text for later machine purchases.
        /// </summary>
        public const string MESSAGE_STRING__BoughtMachineInStorage = "Your new machine has been delivered\nand is sitting in your storage room!";
        /// <summary>
        /// Delivery text for the seasonal Christmas tree.
        /// </summary>
        public const string MESSAGE_STRING__BoughtChristmasTreeInStorage = "Your Christmas Tree has been\ndelivered and is sitting in your\nstorage room!";

        //  Alert Message
        public const string MESSAGE_STRING__SoldMachine = "Your machine has been sold!";
        /// <summary>
        /// Coin-slot jam repairs cost 0 and are cleared by this drop action rather than paid for.
        /// </summary>
        public const string MESSAGE_STRING__HowToUnjamAMachine = "To un-jam the coin slot, pick up\nyour machine and drop it repeatedly.";

        #endregion

        #region CUSTOMIZE CONSTANTS

        /// <summary>
        /// Prices for arcade customizations, in the same money units as machine prices and repair
        /// costs.
        /// </summary>
        public const float 
            CUSTOMIZE_ARCADE_COSTS__FLOOR                   = 2000,
            CUSTOMIZE_ARCADE_COSTS__WALLS                   = 2000,
            CUSTOMIZE_ARCADE_COSTS__PILLARS                 = 1000,
            CUSTOMIZE_ARCADE_COSTS__GRAPHICS                = 2000,
            CUSTOMIZE_ARCADE_COSTS__NEON                    = 4000,
            CUSTOMIZE_ARCADE_COSTS__POWER_UPGRADE_1         = 5000,
            CUSTOMIZE_ARCADE_COSTS__POWER_UPGRADE_2         = 10000,
            CUSTOMIZE_ARCADE_COSTS__SEASONAL                = 1000;

        /// <summary>
        /// 900 seconds is 6 months at 150 seconds per month, matching the month count; 225 seconds
        /// is one and a half months.
        /// </summary>
        public const float
            CUSTOMIZE_ARCADE__NUM_MONTHS_FOR_INCREASED_POPULARITY_ON_PURCHASE       = 6,
            CUSTOMIZE_ARCADE__NUM_SECONDS_FOR_INCREASED_POPULARITY_ON_PURCHASE      = 900,
            CUSTOMIZE_ARCADE__POPULARITY_INCREASE_ON_PURCHASES_EXCEPT_NEON_AND_PILLARS = 0.10f,
            CUSTOMIZE_ARCADE__POPULARITY_INCREASE_ON_NEON_PURCHASE                  = 0.20f,
            CUSTOMIZE_ARCADE__POPULARITY_INCREASE_ON_PILLAR_PURCHASE                = 0.05f, 
            CUSTOMIZE_ARCADE__NUM_SECONDS_THAT_SEASONAL_ITEMS_LAST                  = 225;
            // This is to get the increased popularity halfway through halloween
            public const int CUSTOMIZE_ARCADE__HALLOWEEN_START_MONTH            = 9,
                             CUSTOMIZE_ARCADE__HALLOWEEN_START_DAY              = 15,
                             CUSTOMIZE_ARCADE__HALLOWEEN_END_MONTH              = 10,
                             CUSTOMIZE_ARCADE__HALLOWEEN_END_DAY                = 30,
                             CUSTOMIZE_ARCADE__HALLOWEEN_MONTH_OF_POPULARITY    = 10;


            // This is to get the increased popularity halfway through christmas
            public const int CUSTOMIZE_ARCADE__CHRISTMAS_START_MONTH            = 11,
                             CUSTOMIZE_ARCADE__CHRISTMAS_START_DAY              = 15,
                             CUSTOMIZE_ARCADE__CHRISTMAS_END_MONTH              = 12,
                             CUSTOMIZE_ARCADE__CHRISTMAS_END_DAY_FOR_PURCHASE   = 30,
                             CUSTOMIZE_ARCADE__CHRISTMAS_END_DAY_FOR_MESSAGE    = 24,
                             CUSTOMIZE_ARCADE__CHRISTMAS_MONTH_OF_POPULARITY    = 12;



        #endregion

        #region STORE CONSTANTS
        /// <summary>
        /// Number of months a store release month may be shifted, in either direction according to
        /// the caller.
        /// </summary>
        public const int
              STORE__MAX_NUMBER_OF_MONTHS_TO_JOSTLE_RELEASE_MONTH = 3;

        #endregion


        #region EVENT STRINGS

        /// <summary>
        /// Line breaks are placed to fit the message card.
        /// </summary>
        public const string
              EVENT_STRING__SummaryUpdatedMessage = "Your Monthly Summary has been\nupdated.\n\nSee MONTHLY STATS for details.";
        #endregion

        #region STORAGE MESSAGES

        // Arcadecraft game file saved
        public const string EVENT_STRING__GameHasBeenSaved = "Your Arcade has been saved.";

        // Error could not save game
        public const string EVENT_STRING__GameCouldNotBeSaved = "Your Game could not be saved.\n\nMake sure your storage device\nis connected.";

        // Feature in progress
        public const string EVENT__STRING_FeatureInProgress = "This feature is in progress...";

        // Saved Game incompatibility
        public const string EVENT_STRING__CantSupportSaveFile = "This version of Arcadecraft can't\nsupport your saved arcade file.\nThe version numbers don't match.";

        #endregion



        #region BOOK KEEPER


        /// <summary>
        /// Several character names appear twice, here and under EMPLOYEES; both copies must be
        /// edited together to stay consistent.
        /// </summary>
        public const string
            BOOK_KEEPER__NAME = "Lisa";

        // Subplot Characters
        public const string
            BOOK_KEEPER__SUPER_GAMER_FULLNAME = "Bobby Danger",
            BOOK_KEEPER__SUPER_GAMER_FIRSTNAME = "Bobby",

            BOOK_KEEPER__GAME_COLLECTOR_FULLNAME = "Alex Hoarder",
            BOOK_KEEPER__GAME_COLLECTOR_FIRSTNAME = "Alex",

            BOOK_KEEPER__SALESMAN_FULLNAME = "Kenji Hase",
            BOOK_KEEPER__SALESMAN_FIRSTNAME = "Kenji",
             
            BOOK_KEEPER__CHANGE_BOY_FULLNAME = "Rick Pennywise",
            BOOK_KEEPER__CHANGE_BOY_FIRSTNAME = "Rick";


        /// <summary>
        /// The total owed is derived here, 12000 + 1500 = 13500, so changing either part keeps the
        /// total in step.
        /// </summary>
        public const float
            BOOK_KEEPER__INITIAL_LOAN_AMOUNT                = 12000,
            BOOK_KEEPER__INTEREST_ON_LOAN_AMOUNT            = 1500,
            BOOK_KEEPER__INITIAL_LOAN_PLUS_INTEREST_AMOUNT  = BOOK_KEEPER__INITIAL_LOAN_AMOUNT + BOOK_KEEPER__INTEREST_ON_LOAN_AMOUNT;
        /// <summary>
        /// The loan and the first lease run for the same number of years, so both end together.
        /// </summary>
        public const int
            BOOK_KEEPER__LOAN_PERIOD_OF_TIME_IN_YEARS       = 2;


        // First lease starts at 0, so as soon as your loan expires, it'll expire as well.
        //  We're sleezy like that!
        //  == LEASE
        //  ==  $500 per month for 2 years
        //  ==  then $250 per month for infinity.
        public const float
             BOOK_KEEPER__INITIAL_LEASE_PER_MONTH            = 500f;
        /// <summary>
        /// Kept equal to BOOK_KEEPER__LOAN_PERIOD_OF_TIME_IN_YEARS so the first lease expires with
        /// the loan; changing one alone breaks that pairing.
        /// </summary>
        public const int
             BOOK_KEEPER__LEASE_PERIOD_OF_TIME_IN_YEARS      = 2;
        /// <summary>
        /// Per the lease note above, $250 per month applies after the first lease period, on top of
        /// or in place of the $500 initial rate depending on how the caller applies it.
        /// </summary>
        public const float
             BOOK_KEEPER__LEASE_INCREASE_PER_MONTH_AFTER_LEASE_PERIOD_EXPIRES = 250;



        /// <summary>
        /// Maximum length of the player-entered arcade name, in characters.
        /// </summary>
        public const int
            BOOK_KEEPER__MAX_LETTERS_FOR_ARCADE_NAME        = 10;



        /// <summary>
        /// When funds drop below this amount, the bookkeeper warns about low funds.
        /// </summary>
        public const float
            BOOK_KEEPER__MIN_AMOUNT_BEFORE_WARNING_ABOUT_GETTING_LOW_ON_FUNDS   = 500;



        #region DIALOG

        /// <summary>
        /// Speed of the bookkeeper's text display; larger values show text faster if the dialog
        /// scales by it.
        /// </summary>
        public const float
            BOOK_KEEPER_TEXT_DISPLAY_SPEED  = 10.0f;

        #endregion


        #endregion


        #region MACHINE INFO
        // Headers
        public const string MACHINE_INFO_STRING__HEADER1                    = "MACHINE INFO";
        /// <summary>
        /// Header and option labels are uppercase to match the machine info screen style.
        /// </summary>
        public const string MACHINE_INFO_STRING__HEADER2                    = "OPTIONS";

        // Details
        public const string MACHINE_INFO_STRING__GENRE                      = "GENRE";
        /// <summary>
        /// Labels for the detail rows on the machine info screen.
        /// </summary>
        public const string MACHINE_INFO_STRING__RELEASE_DATE               = "RELEASE DATE";
        /// <summary>
        /// BUY DATE and BUY PRICE labels for the purchase rows.
        /// </summary>
        public const string MACHINE_INFO_STRING__PURCHASE_DATE              = "BUY DATE";
        /// <summary>
        /// Purchase price as shown on the machine info screen.
        /// </summary>
        public const string MACHINE_INFO_STRING__PURCHASE_PRICE             = "BUY PRICE";
        

        /// <summary>
        /// Labels for money values; the amounts come from the machine's data.
        /// </summary>
        public const string MACHINE_INFO_STRING__PAYOFFS                    = "PAYOFFS";
        /// <summary>
        /// Label for the total repair cost of the machine's damaged parts.
        /// </summary>
        public const string MACHINE_INFO_STRING__REPAIR_COSTS               = "REPAIR COSTS";
        /// <summary>
        /// Label for the money that has not yet been emptied from the coin box.
        /// </summary>
        public const string MACHINE_INFO_STRING__COIN_BOX_AMOUNT            = "MONEY IN COIN BOX";

        /// <summary>
        /// Label for the machine's popularity value.
        /// </summary>
        public const string MACHINE_INFO_STRING__POPULARITY                 = "POPULARITY";

        // Options
        public const string MACHINE_INFO_STRING__REPAIR                     = "REPAIR ";
        /// <summary>
        /// Status labels shown in place of a normal option when the machine needs attention.
        /// </summary>
        public const string MACHINE_INFO_STRING__COIN_SLOT_JAMMED           = "COIN SLOT JAMMED!";
        /// <summary>
        /// Pop machine counterpart of the coin-slot jam label; refilling soda costs
        /// DAMAGE_SYSTEM__REPAIR_COST_FOR_OUT_OF_SODA.
        /// </summary>
        public const string MACHINE_INFO_STRING__POP_MACHINE_OUT_OF_SODA    = "OUT OF SODA!";
        /// <summary>
        /// Separate labels for arcade machines and pop machines.
        /// </summary>
        public const string MACHINE_INFO_STRING__SET_PRICE_PER_PLAY         = "SET PRICE PER PLAY";
        /// <summary>
        /// Price option for pop machines; arcade machines use SET PRICE PER PLAY.
        /// </summary>
        public const string MACHINE_INFO_STRING__SET_PRICE_PER_SODA         = "SET PRICE PER SODA";
        /// <summary>
        /// Difficulty changes shift popularity through the MACHINE_POPULARITY_*_DIFFICULTY values.
        /// </summary>
        public const string MACHINE_INFO_STRING__SET_DIFFICULTY             = "SET DIFFICULTY";
        /// <summary>
        /// Sell option label; success shows MESSAGE_STRING__SoldMachine.
        /// </summary>
        public const string MACHINE_INFO_STRING__SELL                       = "SELL";

        /// <summary>
        /// Shown for a machine past its useful life.
        /// </summary>
        public const string MACHINE_INFO_STRING__EXPIRED = "EXPIRED";


        /// <summary>
        /// Shown when the player cannot pay the repair cost.
        /// </summary>
        public const string MACHINE_INFO_STRING__NOT_ENOUGH_MONEY_FOR_REPAIR = "You don't have enough money\nto do this.";


        #endregion


        #region TICKER TAPE



        /// <summary>
        /// Default ticker text picked by mode: full game, content update, trial, or silver account.
        /// </summary>
        public const string 
            TICKER_TAPE__DEFAULT_MESSAGE = "Welcome to Arcadecraft!",
            TICKER_TAPE__DEFAULT_CONTENT_UPDATE_MESSAGE = "Welcome to Content Update 3",
            TICKER_TAPE__DEFAULT_MESSAGE_TRIAL_MODE = "Welcome to the trial version of Arcadecraft!  Purchase this game to unlock all the features!",
            TICKER_TAPE__DEFAULT_MESSAGE_SILVER_ACCOUNT = "Welcome to Arcadecraft!  Upgrade to Xbox Live Gold to access online scores and more!";


        #endregion


        #region UNLOCKING MACHINES


        /// <summary>
        /// Length of the per-machine unlock code, in characters; longer input counts as invalid.
        /// </summary>
        public const int
            KEY_CODES__MAX_CHARACTERS_FOR_UNIQUE_MACHINE_CODE               = 3;

        // Strings for displays
        public const string
            KEY_CODES__PROMPT_FOR_UNLOCKING_MACHINE                         = "Enter a code to unlock a machine.",
            KEY_CODES__INVALID_KEY_CODE                                     = "Invalid Key Code.",
            KEY_CODES__GAMERTAG_CHANGED                                     = "Because your gamertag has changed,\nthe machines you have unlocked have\nbeen removed from your arcade.\nYou will have to unlock them again.";


        #endregion


        #region AVATARS (ANGRY GAMER, JOE, TIM, JACK)


        #region ANGRY GAMER


        // These is the weight for choosing an Avatar when checking if one exists
        //  The weights divided together to get a roll for spawning The Angry Gamer
        public const float
            AVATARS__PERCENTAGE_CHANCE_OF_SPAWNNING_ANGRY_GAMER                    = 0.10f;
        // When checking if we have to spawn The Angry Gamer, do it randomly within MIN & MAX weeks
        public const int
            AVATARS__HOW_MANY_WEEKS_TO_CHECK_FOR_ANGRY_GAMER__MIN = 6,
            AVATARS__HOW_MANY_WEEKS_TO_CHECK_FOR_ANGRY_GAMER__MAX = 10;

        #endregion

        #region JOE

        #endregion

        #region JACK
        #endregion

        #region TIM
        #endregion

        /// <summary>
        /// Display name used when a custom avatar has no name of its own.
        /// </summary>
        public const string
            AVATARS__PLACEHOLDER_FOR_CUSTOM = "Placeholder for Custom Avatar";

        #endregion

        #region COIN BOX EMPTYING

        /// <summary>
        /// The change boy's minimum is tied to the player's, so changing the user minimum also
        /// changes his.
        /// </summary>
        public const float
            COIN_BOX_EMPTYING__MIN_AMOUNT_BY_USER       = 5.0f,
            COIN_BOX_EMPTYING__MIN_AMOUNT_BY_CHANGE_BOY = COIN_BOX_EMPTYING__MIN_AMOUNT_BY_USER;


        #endregion

        #region SPEECH BUBBLES

        /// <summary>
        /// Speech bubble texts for the angry gamer's reactions and a blocked washroom.
        /// </summary>
        public const string
            WORD_BUBBLES__PICKING_UP_ANGRY_GAMER    = "WOAH!",
            WORD_BUBBLES__ROTATING_UP_ANGRY_GAMER   = "DIZZY!",
            WORD_BUBBLES__DROP_ANGRY_GAMER          = "OUCH!",

            WORD_BUBBLES__WASHROOM_BLOCKED          = "HELP!";

        #endregion

        #region HOT SQUARE

        // How many times do we check for a valid empty square to use for the Hot Machine square?
        public const int
            MAX_TRIES_TO_FIND_VALID_HOT_SQUARE = 30;


        // Default values when we create a HotSquare for the first time
        public const int
            HOT_SQUARE__MIN_DAYS_BEFORE_ENABLING = 14,
            HOT_SQUARE__MAX_DAYS_BEFORE_ENABLING = 28;
        /// <summary>
        /// Shorter delay used in place of the 14 to 28 day default when the hot square should come
        /// back sooner.
        /// </summary>
        public const int
            HOT_SQUARE__MIN_DAYS_BEFORE_ENABLING_SOONER_THAN_NORMAL = 2,
            HOT_SQUARE__MAX_DAYS_BEFORE_ENABLING_SOONER_THAN_NORMAL = 5;

        /// <summary>
        /// Days before a hot square turns off, depending on whether a machine is absent, has gone
        /// inactive, or the square has simply run its course.
        /// </summary>
        public const int 
            HOT_SQUARE__NUM_DAYS_BEFORE_DISABLING_WHEN_NO_MACHINE_IS_PLACED     = 2,
            HOT_SQUARE__NUM_DAYS_BEFORE_DISABLING_WHEN_MACHINE_GOES_INACTIVE    = 1,
            HOT_SQUARE__NUM_DAYS_BEFORE_DISABLING                               = 30;


        /// <summary>
        /// Popularity values here share the 0 to 1 scale of ARCADE__MIN_POPULARITY to
        /// ARCADE__MAX_POPULARITY.
        /// </summary>
        public const float
            HOT_SQUARE__MACHINE_POPULARITY_INCREASE = 0.20f;

        /// <summary>
        /// Washroom blockage lowers the whole arcade's popularity, not a single machine's.
        /// </summary>
        public const float
            WASHROOM_SQUARE__ARCADE_POPULARITY_DECREASE = 0.20f;

        #endregion


        #region EMPLOYEES

        #region CHANGE BOY


        public const int
            EMPLOYEES__NUMBER_OF_MACHINES_IN_ARCADE_BEFORE_UNLOCKING = 12;

        // Some personal information from Change Boy
        public const string
            EMPLOYEES__CHANGE_BOY_FULL_NAME = "Rick Pennywise",
            EMPLOYEES__CHANGE_BOY_FIRST_NAME = "Rick";

        /// <summary>
        /// Stored as float so the salary arithmetic needs no casts; age and experience are whole
        /// numbers in practice.
        /// </summary>
        public const float
            EMPLOYEES__CHANGE_BOY_AGE                   = 18,
            EMPLOYEES__CHANGE_BOY_YEARS_EXPERIENCE      = 2,
            EMPLOYEES__CHANGE_BOY_STARTING_SALARY       = 800,
            EMPLOYEES__CHANGE_BOY_YEARLY_RAISE          = 50;



        #region CHANGING

        /// <summary>
        /// Delay between machines the change boy empties, in real seconds.
        /// </summary>
        public const int
            
            // NUMBER OF SECONDS BEFORE CHANGE BOY CAN EMPTY THE NEXT MACHINE
            CHANGE_BOY__NUM_SECONDS_BEFORE_EMPTYING_MACHINE = 3;


            // Minimum coin box amounts before the change boy empties a machine
        public const float CHANGE_BOY__MIN_AMOUNT_IN_COIN_BOX_BEFORE_EMPTYING_NORMALLY = 250,

                           CHANGE_BOY__MIN_AMOUNT_IN_COIN_BOX_BEFORE_EMPTYING_WHEN_IN_THE_RED = 50,

                           CHANGE_BOY__MIN_AMOUNT_IN_COIN_BOX_BEFORE_EMPTYING_WHEN_IN_THE_HOLE = 0.25f;
        
        #endregion


        #endregion


        #region WORKER 2



        #endregion



        #region WORKER 3



        #endregion


        #endregion // EMPLOYEES




        #region ACHIEVEMENT MODE

        // TEXTS FOR ACHIVEMENT MESSAGES
        public const string
            ACHIEVEMENT_MODE_SCREEN_HEADER          = "MILESTONES",
            ACHIEVEMENT_MODE_UNLOCKED_HEADER        = "MILESTONE UNLOCKED!",
            ACHIEVEMENT_MODE_LOCKED_LINE_1          = "BUY THE GAME TO ACCESS",
            ACHIEVEMENT_MODE_LOCKED_LINE_2          = "ALL THE MILESTONES";

        // ACHIEVEMENT HEADERS AND DETAILS
            public const string
                    ACHIEVEMENT_1_HEADER = "Hoarder",
                    ACHIEVEMENT_1_STEAM_HEADER = "HOARDER",

                    ACHIEVEMENT_1_DETAILS = "Fill arcade with\n30 machines";

            /// <summary>
            /// Each *_STEAM_HEADER is an uppercase identifier with underscores for spaces; it must
            /// match the achievement name registered with the platform.
            /// </summary>
            public const string
                    ACHIEVEMENT_2_HEADER = "Grey Market",
                    ACHIEVEMENT_2_STEAM_HEADER = "GREY_MARKET",

                    ACHIEVEMENT_2_DETAILS = "Buy all\nimport machines";

            /// <summary>
            /// "Sequel 3 machines" matches ACHIEVEMENT_3__NUM_SEQUEL_MACHINES_REQUIRED.
            /// </summary>
            public const string
                    ACHIEVEMENT_3_HEADER = "Pop Trilogy",
                    ACHIEVEMENT_3_STEAM_HEADER = "POP_TRILOGY",

                    ACHIEVEMENT_3_DETAILS = "Sequel 3 machines\ntogether";

            /// <summary>
            /// Needs one purchase of each CUSTOMIZE_ARCADE_COSTS item.
            /// </summary>
            public const string
                    ACHIEVEMENT_4_HEADER = "Deck it Out",
                    ACHIEVEMENT_4_STEAM_HEADER = "DECK_IT_OUT",

                    ACHIEVEMENT_4_DETAILS = "Buy one of each\ncustomizable items";

            /// <summary>
            /// Details end with "year " so the caller can append ACHIEVEMENT_5__YEAR_REQUIRED; the
            /// trailing space is required.
            /// </summary>
            public const string
                    ACHIEVEMENT_5_HEADER = "Golden Age",
                    ACHIEVEMENT_5_STEAM_HEADER = "GOLDEN_AGE",

                    ACHIEVEMENT_5_DETAILS = "Get to the\nyear ";

            /// <summary>
            /// The "6" in the details text must match ACHIEVEMENT_6__MAX_POINTS_MACHINES.
            /// </summary>
            public const string
                    ACHIEVEMENT_6_HEADER = "Points Spread",
                    ACHIEVEMENT_6_STEAM_HEADER = "POINTS_SPREAD",

                    ACHIEVEMENT_6_DETAILS = "Own all 6 machines\nfrom Points";


        /// <summary>
        /// Time in real seconds that an unlocked-milestone card stays on screen.
        /// </summary>
        public const int//4 seconds
                ACHIEVEMENT_MAX_SECONDS_TO_DISPLAY_ACHIEVEMENT = 4;
        // Number of Machines required to unlock Achievement
        public const int
                ACHIEVEMENT_1__NUM_MACHINES_REQUIRED = 30;

        // Number of Sequel Machines required
        public const int
                    ACHIEVEMENT_3__NUM_SEQUEL_MACHINES_REQUIRED = 3;

        // Year Required for Machine Unlock
        public const int
                ACHIEVEMENT_5__YEAR_REQUIRED = 1987;

        // Point Spread Machine Unlock
        //  Number of Machines Required
        public const int
                ACHIEVEMENT_6__MAX_POINTS_MACHINES = 6;

        #endregion

        #region ENVIRONMENT MANAGER
        /// <summary>
        /// Counted in sim months after the loan is repaid, that is, 150 seconds per month.
        /// </summary>
        public const int ENVIRONMENT_MANAGER__NUM_MONTHS_AFTER_LOAN_PAID_OFF_BEFORE_UNLOCKING_NEW_LOCATION_OPTION = 1;
        /// <summary>
        /// One-time cost of moving, far above any customization price.
        /// </summary>
        public const float ENVIRONMENT_MANAGER__COST_FOR_MOVING_TO_NEW_LOCATION = 100000;

        #endregion
    }
}
