/*
 * Runs the in-game debug menu, which overlays pages of text options and turns keyboard or
 * controller input into debug actions on the game object passed to Initialize. Initialize builds
 * one page record per category, each holding a fixed array of option strings, and starts on the
 * main page; LoadContent must then fetch the background texture before DrawText can draw it. Each
 * frame, Update reads input through ProcessInput, but only while the menu is enabled. DrawText
 * paints the current page and recounts its lines, and the up and down wrapping in ProcessInput
 * relies on that count. Most selections flip one of the public flags or call into the game, then
 * call Toggle to close the menu and resume the audio paused on opening.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft{
    
    /// <summary>
    /// Holds all menu state: the enabled flag, eleven page records plus a working copy of the
    /// current page, the selector values shown beside some options, and public flags and camera
    /// values that other classes can read. Every option is addressed by its page type plus its line
    /// index in that page's string array. The constants below therefore serve both as array slots
    /// and as cursor values.
    /// </summary>
    class DebugMenu
    {
        // -----------------------------------------------------
        // PAGE TYPES
        // -----------------------------------------------------
        public enum eDebugPageTypes
        {
            /// <summary>
            /// Init gives a page record this value before Initialize assigns the real type;
            /// Initialize gives every page a real type.
            /// </summary>
            DEBUG_PAGE_TYPE__INVALID = 0,
            DEBUG_PAGE_TYPE__MAIN = 1,
            DEBUG_PAGE_TYPE__MISC = 2,
            DEBUG_PAGE_TYPE__AVATARS = 3,
            DEBUG_PAGE_TYPE__SIM = 4,
            DEBUG_PAGE_TYPE__STORE = 5,
            DEBUG_PAGE_TYPE__CAMERA = 6,
            DEBUG_PAGE_TYPE__ONLINE = 7,       
            DEBUG_PAGE_TYPE__PERFORMANCE = 8,
            DEBUG_PAGE_TYPE__ACHIEVEMENTS = 9,
            DEBUG_PAGE_TYPE__ENVIRONMENTS = 10,
            DEBUG_PAGE_TYPE__GUI = 11,

            /// <summary>
            /// Count equals the number of entries above, INVALID included: the values 0 through 11
            /// make twelve.
            /// </summary>
            Count = 12
        }

        /// <summary>
        /// This is a value type, so assigning one record to another copies the type, cursor and
        /// count, while both copies share the same string array. mCurrentDebugPage is such a copy
        /// of one of the page fields. Cursor moves made on the copy must therefore be written back
        /// to the page field by hand if they are to be kept when the page is left.
        /// </summary>
        private struct tDebugPageInfo
        {
            /// <summary>
            /// DrawText and ProcessInput compare against this to choose the title, the extra text
            /// on selector lines, and which actions a selection runs.
            /// </summary>
            public eDebugPageTypes mPageType;
            /// <summary>
            /// Indexed by this page's OPTION__ constants. DrawText skips slots that stay null and
            /// does not count them as lines.
            /// </summary>
            public string[] mStrings;
            /// <summary>
            /// Index of the highlighted line. Up and down in ProcessInput wrap it within 0 to
            /// mTotalLines - 1.
            /// </summary>
            public int mCurrentLine;
            /// <summary>
            /// Starts at zero. Each frame DrawText sets it, on the working copy only, to the number
            /// of non-null strings.
            /// </summary>
            public int mTotalLines;

            /// <summary>
            /// Resets the type, cursor and count but leaves mStrings untouched, so Initialize
            /// allocates the array after calling this.
            /// </summary>
            public void Init()
            {
                mPageType = eDebugPageTypes.DEBUG_PAGE_TYPE__INVALID;
                mCurrentLine = 0;
                mTotalLines = 0;
            }
        };

        // -----------------------------------------------------
        // DEBUG OPTIONS
        // -----------------------------------------------------
        const int OPTION__TOGGLE_DEBUG_TEXT = 0;
        /// <summary>
        /// Main page slots run 0 to 13, counting option 0 on the line above. Slot 3 is a visual
        /// divider that can still be highlighted; selecting it matches no branch in ProcessInput,
        /// so nothing happens. Slots 4 to 13 each switch to a sub page.
        /// </summary>
        const int OPTION__TOGGLE_SUNBURN_STATS = 1;
        const int OPTION__TOGGLE_FRAME_COUNTER = 2;
        const int OPTION__BLANK_LINE = 3;
        const int OPTION__MISC_PAGE = 4;
        const int OPTION__AVATARS_PAGE = 5;
        const int OPTION__SIM_PAGE = 6;
        const int OPTION__STORE_PAGE = 7;
        const int OPTION__CAMERA_PAGE = 8;
        const int OPTION__ONLINE_PAGE = 9;
        const int OPTION__PERFORMANCE_PAGE = 10;
        const int OPTION__ACHIEVEMENTS_PAGE = 11;
        const int OPTION__ENVIRONMENTS_PAGE = 12;
        const int OPTION__GUI_PAGE = 13;

        // MISC
        const int OPTION__TOGGLE_ALL_WALLS_IN_ARCADE = 0;
        /// <summary>
        /// MISC page slots 0 to 8, with option 0 on the line above. Each selection performs one
        /// action and then closes the menu.
        /// </summary>
        const int OPTION__TOGGLE_HUD = 1;
        const int OPTION__TOGGLE_USING_LIGHTS_TRAILER = 2;
        const int OPTION__HIDE_ALL_BUT_CURRENT_MACHINE = 3;
        const int OPTION__FILL_ARCADE_WITH_RANDOM_MACHINES = 4;
        const int OPTION__FILL_ARCADE_WITH_FIXED_MACHINES = 5;
        const int OPTION__UNLOCK_EMPLOYEES_MENU = 6;
        const int OPTION__TAKE_SCREEN_SHOT = 7;
        const int OPTION__PRELOAD_ALL_FLYERS = 8;

        // AVATARS
        const int OPTION__TOGGLE_LOADING_IN_FRIENDS_AVATARS = 0;
        /// <summary>
        /// AVATARS page slots 0 to 3, with option 0 on the line above.
        /// </summary>
        const int OPTION__HIDE_ALL_BUT_AVATARS = 1;
        const int OPTION__TOGGLE_ALWAYS_SPAWNING_ANGRY_GAMER = 2;
        const int OPTION__DISABLE_AVATARS = 3;

        // SIM
        const int OPTION__TOGGLE_SIM = 0;
        /// <summary>
        /// SIM page slots 0 to 18. Slots 7, 8 and 9 are selectors whose values change with left and
        /// right. ProcessInput tests those three by the literal numbers 7, 8 and 9, so renumbering
        /// these constants also means changing those literals.
        /// </summary>
        const int OPTION__TOGGLE_LIGHTING_SYSTEM = 1;
        const int OPTION__ADD_MONEY = 2;
        const int OPTION__SUBTRACT_MONEY = 3;
        const int OPTION__SIM_AHEAD_ONE_WEEK = 4;
        const int OPTION__SIM_AHEAD_ONE_MONTH = 5;
        const int OPTION__SIM_AHEAD_ONE_YEAR = 6;
        const int OPTION__SET_MONTH = 7;
        const int OPTION__SET_YEAR = 8;
        const int OPTION__DAMAGE_TYPE_SELECTOR = 9;
        const int OPTION__INCREASE_PAYOFFS = 10;
        const int OPTION__TRIGGER_POWER_FAILURE = 11;
        const int OPTION__TRIGGER_SUPER_GAMER = 12;
        const int OPTION__TRIGGER_GAME_COLLECTOR = 13;
        const int OPTION__TRIGGER_SALESMAN = 14;
        const int OPTION__TRIGGER_HOME_VERSION = 15;
        const int OPTION__TOGGLE_FORCE_ARCADE_TO_FIVE_STARS = 16;
        const int OPTION__TRIGGER_HOT_SQUARE = 17;
        const int OPTION__TOGGLE_MACHINES_NOT_BREAKING = 18;

        // STORE
        const int OPTION__ARCADE_MACHINE_SELECTOR = 0;
        /// <summary>
        /// STORE page: slot 0, on the line above, is a machine selector that ProcessInput checks as
        /// literal 0; slot 1 is a one-shot reveal.
        /// </summary>
        const int OPTION__REVEAL_ALL_MACHINES = 1;

        // CAMERA
        const int OPTION__TOGGLE_FREE_CAM = 0;
        /// <summary>
        /// CAMERA page: slot 1 is a selector over mCurrentDebugCamera that left and right change,
        /// even outside a game.
        /// </summary>
        const int OPTION__CURRENT_DEBUG_CAMERA = 1;
        const int OPTION__SET_AND_SAVE_CAMERA = 2;

        // ONLINE
        const int OPTION__ADD_RANDOM_SCORES = 0;
        /// <summary>
        /// ONLINE page slots 0 to 2; each calls one game routine and then closes the menu.
        /// </summary>
        const int OPTION__DELETE_SCORE_FILE = 1;
        const int OPTION__SEND_RANDOM_SCORES_OVER_TIME = 2;

        // PERFORMANCE
        const int OPTION__TOGGLE_SHADOWS = 0;
        /// <summary>
        /// PERFORMANCE page slots 0 to 2. Slot 1 flips the same mDebugOption_DisableAvatars flag as
        /// the Disable Avatars option on the AVATARS page.
        /// </summary>
        const int OPTION__PERFORMANCE_DISABLE_AVATARS = 1;
        const int OPTION__TOGGLE_WIRE_FRAME = 2;

        // ACHIEVEMENTS
        const int OPTION__RESET_ALL_ACHIEVEMENTS = 0;
        /// <summary>
        /// ACHIEVEMENTS page: slot 0 resets everything, and slots 1 to 6 each trigger the milestone
        /// with the same number.
        /// </summary>
        const int OPTION__TRIGGER_MILESTONE_1 = 1;
        const int OPTION__TRIGGER_MILESTONE_2 = 2;
        const int OPTION__TRIGGER_MILESTONE_3 = 3;
        const int OPTION__TRIGGER_MILESTONE_4 = 4;
        const int OPTION__TRIGGER_MILESTONE_5 = 5;
        const int OPTION__TRIGGER_MILESTONE_6 = 6;

        // ENVIRONMENTS
        const int OPTION__LOAD_ENVIRONMENT_1 = 0;
        /// <summary>
        /// ENVIRONMENTS page slots 0 to 2, with option 0 on the line above.
        /// </summary>
        const int OPTION__LOAD_ENVIRONMENT_2 = 1;
        const int OPTION__UNLOCK_NEW_LOCATION_OPTION = 2;

        // GUI PAGE
        const int OPTION__TOGGLE_GUI_EDITING = 0;
        /// <summary>
        /// GUI page slots 0 and 1, with option 0 on the line above.
        /// </summary>
        const int OPTION__SAVE_GUI_DATA = 1;

        /// <summary>
        /// This is the size of every page's string array and the loop bound in DrawText, so each
        /// page's largest OPTION__ index must stay below it. SIM, the longest page, uses 19 of the
        /// 25 slots.
        /// </summary>
        const int MAX_DEBUG_LINES_PER_PAGE = 25;
 

        // MESSAGES SHOWN ON SCREEN
        const int VERT_LINE_LEN = 25;
        const int START_Y_POS = 80;

        /// <summary>
        /// Alpha of the background tint, on a 0 to 255 scale.
        /// </summary>
        private const byte BACKGROUND_TRANSPARENCY = 220;

        /// <summary>
        /// Set by Initialize. Every call into the game goes through the ArcadecraftGame property
        /// that wraps this field, so Initialize must run before any other method here.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;

        // Enabled flag
        private bool mEnabled;

        // Debug Options
        public bool mDebugOption_ShowDebugInfo;
        /// <summary>
        /// Only Initialize and ProcessInput in this class write the public mDebugOption_ flags;
        /// they are public so other code can read them. ProcessInput flips most of them on
        /// selection. Two are exceptions: mDebugOption_AllMachinesRevealed is only ever set to
        /// true, and mDebugOption_FreeCam is also forced on or off by the hide options and the
        /// camera selector.
        /// </summary>
        public bool mDebugOption_ShowSunburnStats;
        public bool mDebugOption_FreeCam;
        public bool mDebugOption_AllMachinesRevealed;
        public bool mDebugOption_DisableLightingSystem;
        public bool mDebugOption_EnableUsing_Lights_Trailer;
        public bool mDebugOption_DisableAvatars;
        public bool mDebugOption_DisableHUD;
        public bool mDebugOption_ToggleAlwaysSpawningAngryGamer;
        public bool mDebugOption_HideAllButCurrentMachine;
        public bool mDebugOption_HideAllButAvatars;
        public bool mDebugOption_ToggleMachinesNotBreaking;
        public bool mDebugOption_ForceArcadeToFiveStars;
        public bool mDebugOption_ToggleLoadingInFriendsAvatars;
        public bool mDebugOption_EnableGUIEditor;

        // Debug Tex
        private Texture2D mFadeToBlackTexture = null;

        // Pages
        private tDebugPageInfo mDebugPage_MAIN;
        /// <summary>
        /// One record per page, filled once by Initialize. Afterwards only their mCurrentLine
        /// changes, through the write-back in ProcessInput.
        /// </summary>
        private tDebugPageInfo mDebugPage_MISC;
        private tDebugPageInfo mDebugPage_AVATARS;
        private tDebugPageInfo mDebugPage_SIM;
        private tDebugPageInfo mDebugPage_STORE;
        private tDebugPageInfo mDebugPage_CAMERA;
        private tDebugPageInfo mDebugPage_ONLINE;
        private tDebugPageInfo mDebugPage_PERFORMANCE;
        private tDebugPageInfo mDebugPage_ACHIEVEMENTS;
        private tDebugPageInfo mDebugPage_ENVIRONMENTS;
        private tDebugPageInfo mDebugPage_GUI;

        // Current Page
        private tDebugPageInfo mCurrentDebugPage;

        /// <summary>
        /// Zero-based store selector. Left and right keep it between 0 and one below
        /// GetNumArcadeMachinesAvailableInStore, and DrawText shows it plus one.
        /// </summary>
        private int mCurrentMachineSelected = 0;
        /// <summary>
        /// Damage selector, kept within 0 to 7. It is cast to
        /// ArcadeMachineDamageComponent.eDamageTypes when a machine is broken, and DrawText gives
        /// each value its own label.
        /// </summary>
        private int mCurrentDamageTypeSelected = 0;
        /// <summary>
        /// Month selector, 1 to 12. DrawText subtracts one to index SimEngine.mSIM_Months, so
        /// selector 1 shows the array's first entry.
        /// </summary>
        private int mCurrentMonthSelected = 1;
        /// <summary>
        /// Year selector, kept between 1980 and GetEndingYear_FIXED by left and right. Each time
        /// the menu opens during a game, Toggle reloads both month and year from the game.
        /// </summary>
        private int mCurrentYearSelected = 1980;

        /// <summary>
        /// 0 means no debug camera, and 1 to 5 pick one. Set And Save stores the current view into
        /// slot mCurrentDebugCamera - 1, so camera 1 uses slot 0.
        /// </summary>
        public int mCurrentDebugCamera = 0;
        /// <summary>
        /// Set true only when a non-zero camera is chosen on the CAMERA page. It is cleared when
        /// camera 0 is chosen or when either hide option is turned back off.
        /// </summary>
        public bool mUseDebugCamera = false;

        //#####################################################


        private float BACKGROUND_SCALE = 12.0f;

        //####################################################
        public ArcadecraftGame ArcadecraftGame
        {
            // Plain accessor for arcadecraft_game, which Initialize assigns.
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Builds all eleven pages and resets every flag and selector, so calling it again also
        /// turns every debug option back off. It leaves the menu disabled and on the main page.
        /// Loading the texture is a separate step in LoadContent.
        /// </summary>
        public void Initialize( ArcadecraftGame arcadecraft_game )
        {
            // Set game ptr
            this.ArcadecraftGame = arcadecraft_game;

            // We are starting disabled
            mEnabled = false;

            // Init
            mDebugPage_MAIN.Init();
            // Every page follows the same pattern: Init, set the type, allocate
            // MAX_DEBUG_LINES_PER_PAGE slots, then fill only the slots it uses from index 0 upward
            // with no gaps. DrawText counts lines by skipping nulls, while ProcessInput compares
            // the cursor to the raw slot index and wraps at the count. With a gap, a slot after it
            // could not be reached by the cursor.
            mDebugPage_MAIN.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN;
            mDebugPage_MAIN.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_MAIN.mStrings[OPTION__TOGGLE_DEBUG_TEXT] = "Toggle Debug Text";
            mDebugPage_MAIN.mStrings[OPTION__TOGGLE_SUNBURN_STATS] = "Toggle Sunburn Stats";
            mDebugPage_MAIN.mStrings[OPTION__TOGGLE_FRAME_COUNTER] = "Toggle Frame Counter";
            mDebugPage_MAIN.mStrings[OPTION__BLANK_LINE] = "-----------------------------------";      
            mDebugPage_MAIN.mStrings[OPTION__MISC_PAGE] = "> MISC";
            mDebugPage_MAIN.mStrings[OPTION__AVATARS_PAGE] = "> AVATARS";
            mDebugPage_MAIN.mStrings[OPTION__SIM_PAGE] = "> SIM";
            mDebugPage_MAIN.mStrings[OPTION__STORE_PAGE] = "> STORE";
            mDebugPage_MAIN.mStrings[OPTION__CAMERA_PAGE] = "> CAMERA"; 
            mDebugPage_MAIN.mStrings[OPTION__ONLINE_PAGE] = "> ONLINE";
            mDebugPage_MAIN.mStrings[OPTION__PERFORMANCE_PAGE] = "> PERFORMANCE";
            mDebugPage_MAIN.mStrings[OPTION__ACHIEVEMENTS_PAGE] = "> ACHIEVEMENTS";
            mDebugPage_MAIN.mStrings[OPTION__ENVIRONMENTS_PAGE] = "> ENVIRONMENTS";
            mDebugPage_MAIN.mStrings[OPTION__GUI_PAGE] = "> GUI";

            mDebugPage_MISC.Init();
            mDebugPage_MISC.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__MISC;
            mDebugPage_MISC.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_MISC.mStrings[OPTION__TOGGLE_ALL_WALLS_IN_ARCADE] = "Toggle All Walls In Arcade";
            mDebugPage_MISC.mStrings[OPTION__TOGGLE_HUD] = "Toggle HUD";
            mDebugPage_MISC.mStrings[OPTION__TOGGLE_USING_LIGHTS_TRAILER] = "Toggle Using 'Lights_Trailer'";
            mDebugPage_MISC.mStrings[OPTION__HIDE_ALL_BUT_CURRENT_MACHINE] = "Hide all but Current Machine";
            mDebugPage_MISC.mStrings[OPTION__FILL_ARCADE_WITH_RANDOM_MACHINES] = "Fill Arcade With Random Machines";
            mDebugPage_MISC.mStrings[OPTION__FILL_ARCADE_WITH_FIXED_MACHINES] = "Fill Arcade With Fixed Machines";
            mDebugPage_MISC.mStrings[OPTION__UNLOCK_EMPLOYEES_MENU] = "Unlock Employees Menu";
            mDebugPage_MISC.mStrings[OPTION__TAKE_SCREEN_SHOT] = "Take Screen Shot";
            mDebugPage_MISC.mStrings[OPTION__PRELOAD_ALL_FLYERS] = "Preload All Flyers";

            mDebugPage_AVATARS.Init();
            mDebugPage_AVATARS.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__AVATARS;
            mDebugPage_AVATARS.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_AVATARS.mStrings[OPTION__TOGGLE_LOADING_IN_FRIENDS_AVATARS] = "Toggle loading in Friends Avatars";
            mDebugPage_AVATARS.mStrings[OPTION__HIDE_ALL_BUT_AVATARS] = "Hide all but Avatars";
            mDebugPage_AVATARS.mStrings[OPTION__TOGGLE_ALWAYS_SPAWNING_ANGRY_GAMER] = "Toggle Always Spawning Angry Gamer";
            mDebugPage_AVATARS.mStrings[OPTION__DISABLE_AVATARS] = "Disable Avatars";

            mDebugPage_SIM.Init();
            mDebugPage_SIM.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__SIM;
            mDebugPage_SIM.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_SIM.mStrings[OPTION__TOGGLE_SIM] = "Toggle SIM ON/OFF";
            mDebugPage_SIM.mStrings[OPTION__TOGGLE_LIGHTING_SYSTEM] = "Toggle Lighting System ON/OFF";
            mDebugPage_SIM.mStrings[OPTION__ADD_MONEY] = "Add Money";
            mDebugPage_SIM.mStrings[OPTION__SUBTRACT_MONEY] = "Subtract Money";
            mDebugPage_SIM.mStrings[OPTION__SIM_AHEAD_ONE_WEEK] = "Ahead One Week";
            mDebugPage_SIM.mStrings[OPTION__SIM_AHEAD_ONE_MONTH] = "Ahead One Month";
            mDebugPage_SIM.mStrings[OPTION__SIM_AHEAD_ONE_YEAR] = "Ahead One Year";
            mDebugPage_SIM.mStrings[OPTION__SET_MONTH] = "Set Month: ";
            mDebugPage_SIM.mStrings[OPTION__SET_YEAR] = "Set Year: ";
            mDebugPage_SIM.mStrings[OPTION__DAMAGE_TYPE_SELECTOR] = "Break Selected Machine: ";
            mDebugPage_SIM.mStrings[OPTION__INCREASE_PAYOFFS] = "Increase Payoffs";
            mDebugPage_SIM.mStrings[OPTION__TRIGGER_POWER_FAILURE] = "Trigger Power Failure";
            mDebugPage_SIM.mStrings[OPTION__TRIGGER_SUPER_GAMER] = "Trigger Super Gamer";
            mDebugPage_SIM.mStrings[OPTION__TRIGGER_GAME_COLLECTOR] = "Trigger Game Collector";
            mDebugPage_SIM.mStrings[OPTION__TRIGGER_SALESMAN] = "Trigger Salesman";
            mDebugPage_SIM.mStrings[OPTION__TRIGGER_HOME_VERSION] = "Trigger Home Version";
            mDebugPage_SIM.mStrings[OPTION__TOGGLE_FORCE_ARCADE_TO_FIVE_STARS] = "Toggle Force Arcade to Five Stars";
            mDebugPage_SIM.mStrings[OPTION__TRIGGER_HOT_SQUARE] = "Trigger Hot Square";
            mDebugPage_SIM.mStrings[OPTION__TOGGLE_MACHINES_NOT_BREAKING] = "Toggle Machines Not Breaking";


            mDebugPage_STORE.Init();
            mDebugPage_STORE.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__STORE;
            mDebugPage_STORE.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_STORE.mStrings[OPTION__ARCADE_MACHINE_SELECTOR] = "Select Machine: ";
            mDebugPage_STORE.mStrings[OPTION__REVEAL_ALL_MACHINES] = "Reveal ALL Machines in Store";

            mDebugPage_CAMERA.Init();
            mDebugPage_CAMERA.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA;
            mDebugPage_CAMERA.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_CAMERA.mStrings[OPTION__TOGGLE_FREE_CAM] = "Toggle Free Cam";
            mDebugPage_CAMERA.mStrings[OPTION__CURRENT_DEBUG_CAMERA] = "Current Debug Camera: ";
            mDebugPage_CAMERA.mStrings[OPTION__SET_AND_SAVE_CAMERA] = "Set And Save Camera";

            mDebugPage_ONLINE.Init();
            mDebugPage_ONLINE.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__ONLINE;
            mDebugPage_ONLINE.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_ONLINE.mStrings[OPTION__ADD_RANDOM_SCORES] = "Add Random Scores";
            mDebugPage_ONLINE.mStrings[OPTION__DELETE_SCORE_FILE] = "Delete Score File";
            mDebugPage_ONLINE.mStrings[OPTION__SEND_RANDOM_SCORES_OVER_TIME] = "Send Random Scores Over Time";

            mDebugPage_PERFORMANCE.Init();
            mDebugPage_PERFORMANCE.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__PERFORMANCE;
            mDebugPage_PERFORMANCE.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_PERFORMANCE.mStrings[OPTION__TOGGLE_SHADOWS] = "Toggle Shadows";
            mDebugPage_PERFORMANCE.mStrings[OPTION__PERFORMANCE_DISABLE_AVATARS] = "Disable Avatars";
            mDebugPage_PERFORMANCE.mStrings[OPTION__TOGGLE_WIRE_FRAME] = "Toggle Wire Frame";       

            mDebugPage_ACHIEVEMENTS.Init();
            mDebugPage_ACHIEVEMENTS.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__ACHIEVEMENTS;
            mDebugPage_ACHIEVEMENTS.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__RESET_ALL_ACHIEVEMENTS] = "Reset All Milestones";
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__TRIGGER_MILESTONE_1] = "Trigger Milestone 1 (Hoarder)";
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__TRIGGER_MILESTONE_2] = "Trigger Milestone 2 (Grey Market)";
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__TRIGGER_MILESTONE_3] = "Trigger Milestone 3 (Pop Trilogy)";
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__TRIGGER_MILESTONE_4] = "Trigger Milestone 4 (Deck it Out)";
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__TRIGGER_MILESTONE_5] = "Trigger Milestone 5 (Golden Age)";
            mDebugPage_ACHIEVEMENTS.mStrings[OPTION__TRIGGER_MILESTONE_6] = "Trigger Milestone 6 (Points Spread)";

            mDebugPage_ENVIRONMENTS.Init();
            mDebugPage_ENVIRONMENTS.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__ENVIRONMENTS;
            mDebugPage_ENVIRONMENTS.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_ENVIRONMENTS.mStrings[OPTION__LOAD_ENVIRONMENT_1] = "Load Environment 1";
            mDebugPage_ENVIRONMENTS.mStrings[OPTION__LOAD_ENVIRONMENT_2] = "Load Environment 2";
            mDebugPage_ENVIRONMENTS.mStrings[OPTION__UNLOCK_NEW_LOCATION_OPTION] = "Unlock New Location Option";


            mDebugPage_GUI.Init();
            mDebugPage_GUI.mPageType = DebugMenu.eDebugPageTypes.DEBUG_PAGE_TYPE__GUI;
            mDebugPage_GUI.mStrings = new string[MAX_DEBUG_LINES_PER_PAGE];
            mDebugPage_GUI.mStrings[OPTION__TOGGLE_GUI_EDITING] = "Toggle GUI Editing";
            mDebugPage_GUI.mStrings[OPTION__SAVE_GUI_DATA] = "Save GUI Data";

            // Copies the main page record into the working copy. The string array is shared
            // between the two, while the cursor and count are copied.
            mCurrentDebugPage = mDebugPage_MAIN;

            // Init
            mDebugOption_ShowDebugInfo = false;
            // Every flag begins off, including the one on the line above.
            mDebugOption_ShowSunburnStats = false;
            mDebugOption_FreeCam = false;
            mDebugOption_AllMachinesRevealed = false;
            mDebugOption_DisableLightingSystem = false;
            mDebugOption_EnableUsing_Lights_Trailer = false;
            mDebugOption_DisableAvatars = false;
            mDebugOption_DisableHUD = false;
            mDebugOption_ToggleAlwaysSpawningAngryGamer = false;
            mDebugOption_HideAllButCurrentMachine = false;
            mDebugOption_HideAllButAvatars = false;
            mDebugOption_ToggleMachinesNotBreaking = false;
            mDebugOption_ForceArcadeToFiveStars = false;
            mDebugOption_ToggleLoadingInFriendsAvatars = false;
            mDebugOption_EnableGUIEditor = false;

            // Selectors start at the first store machine, damage type 0, month 1, year 1980, and
            // no debug camera.
            mCurrentMachineSelected = 0;
            mCurrentDamageTypeSelected = 0;
            mCurrentMonthSelected = 1;
            mCurrentYearSelected = 1980;

            mCurrentDebugCamera = 0;
            mUseDebugCamera = false;
        }


        /// <summary>
        /// Must run after Initialize, since it reaches the game through the property. DrawText
        /// draws this texture as the panel background.
        /// </summary>
        public void LoadContent()
        {
            mFadeToBlackTexture = ArcadecraftGame.GetFadeToBlackTexture();
        }

        public void UnloadContent()
        {
            // The null check and the reset to null mean a second call, or a call before
            // LoadContent, does nothing.
            if( null != mFadeToBlackTexture )
            {
                mFadeToBlackTexture.Dispose();
                mFadeToBlackTexture = null;
            }
        }


        /// <summary>
        /// Per-frame entry point. While the menu is closed it returns at once and no input is read.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (!mEnabled)
            {
                return;
            }

            UpdateDebugMenu(game_time);
        }

        /// <summary>
        /// Repeats the enabled check, so it also returns early when called directly. Its only work
        /// is ProcessInput.
        /// </summary>
        private void UpdateDebugMenu(GameTime game_time)
        {
            if (!mEnabled)
            {
                return;
            }

            //---------------------------
            ProcessInput(game_time);
            //---------------------------
        }


        //#############################################################################
        public void Enable()
        {
            // Sets the flag directly, without the audio pause or date snapshot that Toggle
            // performs on opening.
            mEnabled = true;
        }

        /// <summary>
        /// Clears the flag directly, without resuming audio as closing through Toggle does.
        /// </summary>
        public void Disable()
        {
            mEnabled = false;
        }

        /// <summary>
        /// Used both to open and to close the menu, and every path in ProcessInput that closes the
        /// menu goes through here. Outside GAMESTATE_GAME, only the flag flips.
        /// </summary>
        public void Toggle()
        {
            mEnabled = !mEnabled;

            // The audio and date side effects below happen only during a game, so opening the menu
            // from other states leaves audio alone.
            if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                // On opening, all audio except music is stopped and then everything is paused. The
                // month and year selectors are seeded from the game so that Set Month and Set Year
                // start at the current date.
                if (mEnabled)
                {
                    ArcadecraftGame.mcAudioManager.StopAllAudioExceptMusic();
                    ArcadecraftGame.mcAudioManager.PauseAllAudio();

                    mCurrentMonthSelected = ArcadecraftGame.GetCurrentMonth();
                    mCurrentYearSelected = ArcadecraftGame.GetCurrentYear();
                }
                else
                {
                    // On closing, the audio paused at opening is resumed.
                    ArcadecraftGame.mcAudioManager.ResumeAllAudio();
                }
            }
        }

        /// <summary>
        /// Lets other code check whether the menu is open.
        /// </summary>
        public bool IsEnabled()
        {
            return mEnabled;
        }

        /// <summary>
        /// Draws nothing while disabled. It expects sprite_batch to be between Begin and End, as
        /// SpriteBatch.Draw and DrawString require. Besides drawing, it recomputes mTotalLines on
        /// the working copy, which ProcessInput uses as its wrap bound, so cursor movement depends
        /// on this having run for the current page.
        /// </summary>
        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (!mEnabled)
            {
                return;
            }

            // The highlighted line is drawn yellow and every other line white.
            Color white_color = Color.White;
            Color yellow_color = Color.Yellow;

            // Draw Strings
            int x = (int)ArcadecraftGame.CalculateHorizontalScreenPositionBasedOnResolution(400.0f);
            // Lines start at a fixed y, while x is the resolution-scaled position for 400.
            int y = START_Y_POS;

            // The background starts 30 pixels left of the text column and at y 30, which puts it
            // above the title at y 45.
            float posX = x - 30.0f;
            float posY = 30.0f;
            // A white tint with alpha BACKGROUND_TRANSPARENCY, so the texture is drawn at 220 of
            // 255 opacity.
            Color color1 = new Color(255, 255, 255, BACKGROUND_TRANSPARENCY);
            // Drawn from a top-left origin and scaled by BACKGROUND_SCALE, so it covers twelve
            // times the texture's width and height.
            sprite_batch.Draw(mFadeToBlackTexture, new Vector2(posX, posY), null, color1, 0.0f, new Vector2(0, 0), BACKGROUND_SCALE /*scale*/, SpriteEffects.None, 0f);


            // Determine Title
            string s = "";
            // The title follows the page type. A type not listed here, such as INVALID, leaves s
            // empty and draws an empty title.
            if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
            {
                s = "------ MAIN ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MISC)
            {
                s = "------ MISC ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__AVATARS)
            {
                s = "------ AVATARS ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
            {
                s = "------ SIM ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE)
            {
                s = "------ STORE ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
            {
                s = "------ CAMERA ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ONLINE)
            {
                s = "------ ONLINE ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__PERFORMANCE)
            {
                s = "------ PERFORMANCE ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ACHIEVEMENTS)
            {
                s = "------ ACHIEVEMENTS ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ENVIRONMENTS)
            {
                s = "------ ENVIRONMENTS ------";
            }
            else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__GUI)
            {
                s = "------ GUI ------";
            }


            // The title goes 35 pixels above the first line, in the larger font, with a shadow.
            Vector2 sPos = new Vector2(x, y - 35 );
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_17, s, sPos, Color.White);
            


            //------------------------------
            // Determine Strings For Page
            //------------------------------
            mCurrentDebugPage.mTotalLines = 0;
            // Walks all 25 slots and skips nulls, so on a page filled without gaps the count
            // equals the used slots: 14 on MAIN and 19 on SIM.
            for (int index = 0; index < MAX_DEBUG_LINES_PER_PAGE; index++)
            {
                if (null == mCurrentDebugPage.mStrings[index])
                {
                    continue;
                }

                Color curr_color = white_color;

                // The highlight compares the raw slot index with the cursor. The two match only
                // because pages are filled from slot 0 without gaps.
                if (mCurrentDebugPage.mCurrentLine == index)
                {
                    curr_color = yellow_color;
                }

                // Set String
                s = mCurrentDebugPage.mStrings[index];
                          

                // Main page lines are drawn exactly as stored; only SIM, STORE and CAMERA append
                // live selector values.
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
                {

                }
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
                {
                    // The month label indexes the month table with the selector minus one, so
                    // selector 3 shows SimEngine.mSIM_Months[2].
                    if (OPTION__SET_MONTH == index)
                    {
                        // These SIM and STORE selectors show values only during GAMESTATE_GAME.
                        // ProcessInput likewise changes or applies them only then. Outside a game,
                        // the whole line is replaced by a notice.
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            s = mCurrentDebugPage.mStrings[index] + "< " + SimEngine.mSIM_Months[(int)mCurrentMonthSelected-1].ToString() + " >";
                        }
                        else
                        {
                            s = "< Can only change the month during a game. >";
                        }
                    }
                    else if (OPTION__SET_YEAR == index)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            s = mCurrentDebugPage.mStrings[index] + "< " + mCurrentYearSelected.ToString() + " >";
                        }
                        else
                        {
                            s = "< Can only change the year during a game. >";
                        }
                    }
                    else if (OPTION__DAMAGE_TYPE_SELECTOR == index)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            // The arrows show which ways the value can still move. Value 0 has no
                            // left arrow and value 7 has no right arrow, matching the 0 to 7 clamp
                            // in ProcessInput.
                            if (0 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "Control Panel >";
                            else if (1 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Coin Slot Jammed >";
                            else if (2 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Power Supply >";
                            else if (3 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Monitor >";
                            else if (4 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Mother Board >";
                            else if (5 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Out of Soda >";
                            else if (6 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Coin Box Full >";
                            else if (7 == mCurrentDamageTypeSelected)
                                s = mCurrentDebugPage.mStrings[index] + "< Power Outage";                            
                        }
                        else
                        {
                            // The notice replaces the label entirely, so the line keeps its slot
                            // but loses its prefix outside a game.
                            s = "< Can only break machines during a game. >";
                        }
                    }
                }
                else if( mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE )
                {
                    if (OPTION__ARCADE_MACHINE_SELECTOR == index)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            // Shows a one-based position over the store count. For example,
                            // selector 0 with 12 machines available reads "(1/12) " followed by
                            // the title from GetFakeGameTitle_InStore for index 0.
                            s = mCurrentDebugPage.mStrings[index] + "(" + (mCurrentMachineSelected + 1).ToString() + "/" + ArcadecraftGame.GetNumArcadeMachinesAvailableInStore() + ") " + ArcadecraftGame.GetFakeGameTitle_InStore(mCurrentMachineSelected);
                        }
                        else
                        {
                            s = "< Can only add machines during a game. >";
                        }
                    }
                }

                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
                {
                    if( OPTION__CURRENT_DEBUG_CAMERA == index )
                    {
                        if( 0 == mCurrentDebugCamera )
                        {
                            s = mCurrentDebugPage.mStrings[index] + "<none>";
                        }
                        else
                        {
                            s = mCurrentDebugPage.mStrings[index] + mCurrentDebugCamera;
                        }
                    }
                }


                // Draw Shadow
                sprite_batch.DrawString(ArcadecraftGame.mcFont_12, s, new Vector2(x + 1, y + 1), Color.Black);

                // Draw String
                sprite_batch.DrawString(ArcadecraftGame.mcFont_12, s, new Vector2(x, y), curr_color);          
                // Go to the next line
                mCurrentDebugPage.mTotalLines++;
                // The count and the y position advance only for drawn lines, so the lines on
                // screen stay evenly spaced.
                y += VERT_LINE_LEN;
            }
        }

        //#############################################################################
        // HANDLE INPUT
        //#############################################################################
        private void ProcessInput(GameTime game_time)
        {
            // Back returns from any sub page to the main page, and on the main page closes the
            // menu. This check stands apart from the else chain below, so after jumping back to
            // main the same frame can still handle a direction or a selection on the main page.
            if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton))
            {
                // Lists every sub page type. Any other type, the main page included, falls through
                // to the closing branch.
                if( eDebugPageTypes.DEBUG_PAGE_TYPE__MISC == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__AVATARS == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__SIM == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__STORE == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__ONLINE == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__PERFORMANCE == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__ACHIEVEMENTS == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__ENVIRONMENTS == mCurrentDebugPage.mPageType ||
                    eDebugPageTypes.DEBUG_PAGE_TYPE__GUI == mCurrentDebugPage.mPageType)
                {
                    // Return To Main Page
                    mCurrentDebugPage = mDebugPage_MAIN;                   
                }
                else
                {
                    // Turn off debug menu
                    Toggle();
                    // Once the menu is closed, returning skips the rest of this frame's input
                    // handling.
                    return;
                }             
            }

            // Handle Input
            if (ArcadecraftGame.IsUsersInputRequest_DOWN())
            {
                // Down moves the cursor and wraps from the last counted line back to 0. On the
                // 14-line main page, cursor 13 goes to 0.
                if (mCurrentDebugPage.mCurrentLine < (mCurrentDebugPage.mTotalLines - 1))
                {
                    mCurrentDebugPage.mCurrentLine++;
                }
                else
                {
                    mCurrentDebugPage.mCurrentLine = 0;
                }

                // Update page
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
                    mDebugPage_MAIN.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                // Writes the moved cursor back into the page field. The working copy is a value
                // copy, so without this the position is lost when the page is swapped out. Only
                // the page types tested here get the write-back; other pages reopen at whatever
                // cursor their field holds.
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MISC)
                    mDebugPage_MISC.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__AVATARS)
                    mDebugPage_AVATARS.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
                    mDebugPage_SIM.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE)
                    mDebugPage_STORE.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
                    mDebugPage_CAMERA.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ONLINE)
                    mDebugPage_ONLINE.mCurrentLine = mCurrentDebugPage.mCurrentLine;
            }
            else if (ArcadecraftGame.IsUsersInputRequest_UP())
            {

                // Up wraps from 0 to the last counted line. On SIM's 19 lines, cursor 0 goes to
                // 18.
                if (mCurrentDebugPage.mCurrentLine > 0)
                {
                    mCurrentDebugPage.mCurrentLine--;
                }
                else
                {
                    mCurrentDebugPage.mCurrentLine = mCurrentDebugPage.mTotalLines - 1;
                }

                // Update page
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
                    mDebugPage_MAIN.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                // The same write-back as for down, over the same page types.
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MISC)
                    mDebugPage_MISC.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__AVATARS)
                    mDebugPage_AVATARS.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
                    mDebugPage_SIM.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE)
                    mDebugPage_STORE.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
                    mDebugPage_CAMERA.mCurrentLine = mCurrentDebugPage.mCurrentLine;
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ONLINE)
                    mDebugPage_ONLINE.mCurrentLine = mCurrentDebugPage.mCurrentLine;

            }
            else if (ArcadecraftGame.IsUsersInputRequest_LEFT())
            {
                // ----------------------------------
                // VALUE CHANGES - ON MAIN PAGE
                // ----------------------------------
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
                {
                    // The main page has no value selectors, so left does nothing there.
                    return;
                }

                // ----------------------------------
                // VALUE CHANGES - ON SIM PAGE
                // ----------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
                {
                    // Literal 7 is OPTION__SET_MONTH. Decrementing stops at 1, so pressing left on
                    // month 1 leaves it at 1.
                    if (7 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentMonthSelected--;

                            if (mCurrentMonthSelected < 1)
                            {
                                mCurrentMonthSelected = 1;
                            }
                        }
                    }
                    // Literal 8 is OPTION__SET_YEAR. The lower bound 1980 is also the initial
                    // value.
                    if (8 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentYearSelected--;

                            if (mCurrentYearSelected < 1980)
                            {
                                mCurrentYearSelected = 1980;
                            }
                        }
                    }
                    else if (9 == mCurrentDebugPage.mCurrentLine)
                    {
                        // Literal 9 is OPTION__DAMAGE_TYPE_SELECTOR, with lower bound 0.
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentDamageTypeSelected--;

                            if (mCurrentDamageTypeSelected < 0)
                            {
                                mCurrentDamageTypeSelected = 0;
                            }
                        }
                    }
                }
                // ----------------------------------
                // VALUE CHANGES - ON STORE PAGE
                // ----------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE)
                {
                    // Literal 0 is OPTION__ARCADE_MACHINE_SELECTOR, with the first store machine
                    // as its lower bound.
                    if (0 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentMachineSelected--;

                            if (mCurrentMachineSelected < 0)
                            {
                                mCurrentMachineSelected = 0;
                            }
                        }
                    }

                }
                // ----------------------------------
                // VALUE CHANGES - ON CAMERA PAGE
                // ----------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
                {
                    // The camera selector does not depend on game state and stops at 0, which
                    // means no debug camera.
                    if (OPTION__CURRENT_DEBUG_CAMERA == mCurrentDebugPage.mCurrentLine)
                    {
                        mCurrentDebugCamera--;

                        if (mCurrentDebugCamera < 0)
                        {
                            mCurrentDebugCamera = 0;
                        }
                    }
                }
            }
            else if (ArcadecraftGame.IsUsersInputRequest_RIGHT())
            {
                // ----------------------------------
                // VALUE CHANGES - ON MAIN PAGE
                // ----------------------------------
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
                {
                    // The main page has no value selectors, so right does nothing there.
                    return;
                }
                // ----------------------------------
                // VALUE CHANGES - ON SIM PAGE
                // ----------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
                {
                    if (7 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentMonthSelected++;

                            // Increments, then undoes the step if it passed 12, so the month tops
                            // out at 12.
                            if (mCurrentMonthSelected > 12)
                            {
                                mCurrentMonthSelected--;
                            }
                        }
                    }
                    else if (8 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentYearSelected++;

                            // The upper bound comes from GetEndingYear_FIXED, read again on each
                            // press.
                            if (mCurrentYearSelected > ArcadecraftGame.GetEndingYear_FIXED())
                            {
                                mCurrentYearSelected--;
                            }
                        }
                    }
                    else if (9 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentDamageTypeSelected++;

                            // Eight damage types, 0 to 7, so an increment that reaches 8 is
                            // undone.
                            if (mCurrentDamageTypeSelected >= 8)
                            {
                                mCurrentDamageTypeSelected--;
                            }
                        }
                    }
                }
                // ----------------------------------
                // VALUE CHANGES - ON STORE PAGE
                // ----------------------------------
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE)
                {
                    if (0 == mCurrentDebugPage.mCurrentLine)
                    {
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            mCurrentMachineSelected++;

                            // The upper bound is one below the store count, read on each press.
                            // With no machines available, the increment from 0 to 1 is undone back
                            // to 0.
                            if (mCurrentMachineSelected >= ArcadecraftGame.GetNumArcadeMachinesAvailableInStore() )
                            {
                                mCurrentMachineSelected--;
                            }
                        }
                    }

                }
                // ----------------------------------
                // VALUE CHANGES - ON CAMERA PAGE
                // ----------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
                {
                    if (OPTION__CURRENT_DEBUG_CAMERA == mCurrentDebugPage.mCurrentLine)
                    {
                        mCurrentDebugCamera++;

                        // Five debug cameras, so a step past 5 is undone.
                        if (mCurrentDebugCamera > 5)
                        {
                            mCurrentDebugCamera--;
                        }
                    }
                }
            }
            else if (ArcadecraftGame.KeyWasJustPressed(Keys.Enter) || ArcadecraftGame.ButtonWasJustPressed(Microsoft.Xna.Framework.Input.Buttons.A))
            {
                //-----------------------------------
                // OPTION SELECTION - ON MAIN PAGE
                //-----------------------------------
                if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MAIN)
                {
                    // On the main page, the first three options toggle display settings and close
                    // the menu. The page options replace the working copy with a copy of that page
                    // record, including whatever cursor was last written back into it.
                    if (OPTION__TOGGLE_DEBUG_TEXT == mCurrentDebugPage.mCurrentLine)
                    {
                        // Flipped before the check below, so the check sees the new value.
                        mDebugOption_ShowDebugInfo = !mDebugOption_ShowDebugInfo;

                        // Clear debug text
                        if (!mDebugOption_ShowDebugInfo)
                        {
                            ArcadecraftGame.Request_GarbageCollection(); // Only garbage collect when we turn off the debug information because there is a stall when we garbage collect
                        }

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_SUNBURN_STATS == mCurrentDebugPage.mCurrentLine)
                    {
                        // Only the flag changes here; the stats display is left to code that reads
                        // it.
                        mDebugOption_ShowSunburnStats = !mDebugOption_ShowSunburnStats;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_FRAME_COUNTER == mCurrentDebugPage.mCurrentLine)
                    {
                        // Toggle Frame Counter
                        ArcadecraftGame.ToggleFrameRateCounter();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__MISC_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On MISC PAGE
                        mCurrentDebugPage = mDebugPage_MISC;
                    }
                    else if (OPTION__AVATARS_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On AVATARS PAGE
                        mCurrentDebugPage = mDebugPage_AVATARS;
                    }
                    else if (OPTION__SIM_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On SIM PAGE
                        mCurrentDebugPage = mDebugPage_SIM;
                    }
                    else if (OPTION__STORE_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On STORE PAGE
                        mCurrentDebugPage = mDebugPage_STORE;
                    }
                    else if (OPTION__CAMERA_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On CAMERA PAGE
                        mCurrentDebugPage = mDebugPage_CAMERA;
                    }
                    else if (OPTION__ONLINE_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On ONLINE PAGE
                        mCurrentDebugPage = mDebugPage_ONLINE;
                    }
                    else if (OPTION__PERFORMANCE_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On Performance PAGE
                        mCurrentDebugPage = mDebugPage_PERFORMANCE;
                    }
                    else if (OPTION__ACHIEVEMENTS_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On ACHIEVEMENTS PAGE
                        mCurrentDebugPage = mDebugPage_ACHIEVEMENTS;
                    }
                    else if (OPTION__ENVIRONMENTS_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On ENVIRONMENTS PAGE
                        mCurrentDebugPage = mDebugPage_ENVIRONMENTS;
                    }
                    else if (OPTION__GUI_PAGE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turn On GUI PAGE
                        mCurrentDebugPage = mDebugPage_GUI;
                    }

                }



                // ------------------------------------------
                // OPTION SELECTION - ON MISC PAGE
                // ------------------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__MISC)
                {
                    // On the MISC page, each option acts once and then closes the menu.
                    if (OPTION__TOGGLE_ALL_WALLS_IN_ARCADE == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_ToggleAllWallsInArcade();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_HUD == mCurrentDebugPage.mCurrentLine)
                    {
                        mDebugOption_DisableHUD = !mDebugOption_DisableHUD;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_USING_LIGHTS_TRAILER == mCurrentDebugPage.mCurrentLine)
                    {
                        mDebugOption_EnableUsing_Lights_Trailer = !mDebugOption_EnableUsing_Lights_Trailer;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__HIDE_ALL_BUT_CURRENT_MACHINE == mCurrentDebugPage.mCurrentLine)
                    {
                        // Turning this on also forces mDebugOption_FreeCam true before hiding the
                        // scene. Turning it off clears both the free cam and debug camera flags
                        // and restores every scene object.
                        mDebugOption_HideAllButCurrentMachine = !mDebugOption_HideAllButCurrentMachine;

                        if (mDebugOption_HideAllButCurrentMachine)
                        {
                            // Turn on the free camera, since this will change the camera around
                            mDebugOption_FreeCam = true;

                            ArcadecraftGame.DEBUG_HideAllSceneObjectsExceptTheSelectedMachine();
                        }
                        else
                        {
                            // Both camera flags are cleared so the view no longer follows either
                            // debug camera once the scene is shown again.
                            mDebugOption_FreeCam = false;
                            mUseDebugCamera = false;

                            ArcadecraftGame.DEBUG_ShowAllSceneObjects(game_time);
                        }

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__FILL_ARCADE_WITH_RANDOM_MACHINES == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_FillArcadeWithRandomMachines(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__FILL_ARCADE_WITH_FIXED_MACHINES == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_FillArcadeWithFixedMachines(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__UNLOCK_EMPLOYEES_MENU == mCurrentDebugPage.mCurrentLine)
                    {
                        // Pulses the HUD menu button and unlocks the option, the same pair of
                        // steps used by Unlock New Location Option.
                        ArcadecraftGame.SetPulseMenuHUDbutton(true);
                        ArcadecraftGame.UnlockEmployeesOption();
                        
                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TAKE_SCREEN_SHOT == mCurrentDebugPage.mCurrentLine)
                    {
                        // Only requests the screenshot; the menu closes in the same call.
                        ArcadecraftGame.RequestScreenShot();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__PRELOAD_ALL_FLYERS == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_PreloadAllFlyers();

                        // Disable Debug Menu
                        Toggle();
                    }

                }
                // ------------------------------------------
                // OPTION SELECTION - ON AVATARS PAGE
                // ------------------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__AVATARS)
                {
                    // On the AVATARS page, each option flips a flag or hides objects and then
                    // closes the menu.
                    if (OPTION__TOGGLE_LOADING_IN_FRIENDS_AVATARS == mCurrentDebugPage.mCurrentLine)
                    {
                        mDebugOption_ToggleLoadingInFriendsAvatars = !mDebugOption_ToggleLoadingInFriendsAvatars;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__HIDE_ALL_BUT_AVATARS == mCurrentDebugPage.mCurrentLine)
                    {
                        // Works the same way as the hide-all-but-machine option and uses the same
                        // camera flags. Turning either hide option off therefore clears the camera
                        // state for both.
                        mDebugOption_HideAllButAvatars = !mDebugOption_HideAllButAvatars;

                        if (mDebugOption_HideAllButAvatars)
                        {
                            // Turn on the free camera, since this will change the camera around
                            mDebugOption_FreeCam = true;

                            ArcadecraftGame.DEBUG_HideAllSceneObjectsExceptAvatars();
                        }
                        else
                        {
                            mDebugOption_FreeCam = false;
                            mUseDebugCamera = false;

                            ArcadecraftGame.DEBUG_ShowAllSceneObjects(game_time);
                        }

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_ALWAYS_SPAWNING_ANGRY_GAMER == mCurrentDebugPage.mCurrentLine)
                    {
                        mDebugOption_ToggleAlwaysSpawningAngryGamer = !mDebugOption_ToggleAlwaysSpawningAngryGamer;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__DISABLE_AVATARS == mCurrentDebugPage.mCurrentLine)
                    {
                        // DisableAllAvatars is called on every selection, whether the flag below
                        // ends up on or off.
                        ArcadecraftGame.DisableAllAvatars();

                        mDebugOption_DisableAvatars = !mDebugOption_DisableAvatars;

                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON SIM PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__SIM)
                {
                    // On the SIM page, Add Money, Subtract Money and Increase Payoffs leave the
                    // menu open so they can be repeated. A damage choice that is not applied also
                    // leaves it open. The three sim-ahead options close the menu before calling
                    // the advance.
                    if (OPTION__TOGGLE_SIM == mCurrentDebugPage.mCurrentLine)
                    {
                        // Toggle Sim On/Off
                        if (ArcadecraftGame.IsSimEngineEnabled())
                        {
                            ArcadecraftGame.DisableSimEngine();
                        }
                        else
                        {
                            ArcadecraftGame.EnableSimEngine();
                        }


                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_LIGHTING_SYSTEM == mCurrentDebugPage.mCurrentLine)
                    {
                        // Only the flag changes here; the lighting system is left to code that
                        // reads it.
                        mDebugOption_DisableLightingSystem = !mDebugOption_DisableLightingSystem;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__ADD_MONEY == mCurrentDebugPage.mCurrentLine)
                    {
                        // Each press adds 1000 and records it as revenue in the summary, so three
                        // presses add 3000.
                        float m = 1000f;
                        ArcadecraftGame.AddMoney(m);
                        ArcadecraftGame.AddRevenueToSummary(m);
                    }
                    else if (OPTION__SUBTRACT_MONEY == mCurrentDebugPage.mCurrentLine)
                    {
                        // Takes away 1000 per press and, unlike adding, records nothing in the
                        // summary.
                        float m = 1000f;
                        ArcadecraftGame.SubtractMoney(m);
                    }
                    else if (OPTION__SIM_AHEAD_ONE_WEEK == mCurrentDebugPage.mCurrentLine)
                    {
                        // Disable Debug Menu
                        Toggle();

                        // Sim Engine ahead one week
                        ArcadecraftGame.DEBUG_SimAheadOneWeek(game_time);
                    }
                    else if (OPTION__SIM_AHEAD_ONE_MONTH == mCurrentDebugPage.mCurrentLine)
                    {
                        // Disable Debug Menu
                        Toggle();

                        // SImEngine Ahead One Month
                        ArcadecraftGame.DEBUG_SimAheadOneMonth(game_time);
                    }
                    else if (OPTION__SIM_AHEAD_ONE_YEAR == mCurrentDebugPage.mCurrentLine)
                    {
                        // Disable Debug Menu
                        Toggle();

                        // SimEngine Ahead One Year
                        ArcadecraftGame.DEBUG_SimAheadOneYear(game_time);
                    }
                    else if (OPTION__SET_MONTH == mCurrentDebugPage.mCurrentLine)
                    {                       
                        // Set Month and Set Year both apply the month and the year together, then
                        // refresh the date string. Either line therefore commits both selectors.
                        ArcadecraftGame.SetCurrentMonth(mCurrentMonthSelected);
                        ArcadecraftGame.SetCurrentYear(mCurrentYearSelected);
                        ArcadecraftGame.SetCurrentDateAsString();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__SET_YEAR == mCurrentDebugPage.mCurrentLine)
                    {
                        // The same three steps as Set Month, with the year applied first.
                        ArcadecraftGame.SetCurrentYear(mCurrentYearSelected);
                        ArcadecraftGame.SetCurrentMonth(mCurrentMonthSelected);
                        ArcadecraftGame.SetCurrentDateAsString();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__DAMAGE_TYPE_SELECTOR == mCurrentDebugPage.mCurrentLine)
                    {
                        // -1 is the selector's no-machine value; in that case nothing happens and
                        // the menu stays open.
                        if (ArcadecraftGame.GetCurrentMachineSelectorIndex() == -1)
                        {
                            // no machine is currently selected, so we can't break it, so we just ignore this, 
                            // since we can't reliably break an empty floor space in the arcade
                        }
                        else
                        {
                            // Lookup the arcade machine
                            ArcadeMachineEntity curr_arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(ArcadecraftGame.GetCurrentMachineSelectorIndex());
                            // A null lookup or an inactive machine also does nothing and keeps the
                            // menu open.
                            if (null != curr_arcade_machine)
                            {
                                // Damage type 5 and pop machines must go together: type 5 on a
                                // non-pop machine, or any other type on a pop machine, is ignored.
                                // For example, type 3 on a pop machine does nothing and the menu
                                // stays open, while type 5 on a pop machine breaks it and closes
                                // the menu.
                                if (curr_arcade_machine.IsActive())
                                {
                                    // Constrain the selection if its a pop machine
                                    if ((5 == mCurrentDamageTypeSelected) && (curr_arcade_machine.mType != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE) ||
                                        (curr_arcade_machine.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE && mCurrentDamageTypeSelected != 5))
                                    {
                                        // This combination is not allowed, so we ignore it
                                    }
                                    else
                                    {
                                        // The selector value is cast directly to
                                        // ArcadeMachineDamageComponent.eDamageTypes, so the labels
                                        // in DrawText only match when they follow that enum's
                                        // order.
                                        ArcadecraftGame.Force_HandleDamageToMachine(game_time, ArcadecraftGame.GetCurrentMachineSelectorIndex(), (ArcadeMachineDamageComponent.eDamageTypes)mCurrentDamageTypeSelected);

                                        // Disable Debug Menu
                                        Toggle();
                                    }
                                }
                            }
                        }

                    }
                    else if (OPTION__INCREASE_PAYOFFS == mCurrentDebugPage.mCurrentLine)
                    {
                        // Lookup the arcade machine
                        ArcadeMachineEntity curr_arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(ArcadecraftGame.GetCurrentMachineSelectorIndex());
                        // Only a non-null machine from the lookup gets increased payoffs. The menu
                        // stays open.
                        if (null != curr_arcade_machine)
                        {
                            ArcadecraftGame.DEBUG_IncreasePayoffs(curr_arcade_machine);
                        }
                    }
                    else if (OPTION__TRIGGER_POWER_FAILURE == mCurrentDebugPage.mCurrentLine)
                    {
                        // The trigger options from here on each start one event through the game
                        // and close the menu.
                        ArcadecraftGame.DEBUG_TriggerPowerFailure(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_SUPER_GAMER == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerSuperGamer(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_GAME_COLLECTOR == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerGameCollector(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_SALESMAN == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerSalesman(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_HOME_VERSION == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerHomeVersion(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_FORCE_ARCADE_TO_FIVE_STARS == mCurrentDebugPage.mCurrentLine)
                    {
                        // Only the flag changes here; the star rating is left to code that reads
                        // it.
                        mDebugOption_ForceArcadeToFiveStars = !mDebugOption_ForceArcadeToFiveStars;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_HOT_SQUARE == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerHotSquare();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if ( OPTION__TOGGLE_MACHINES_NOT_BREAKING == mCurrentDebugPage.mCurrentLine )
                    {
                        // Only the flag changes here; breakdowns are left to code that reads it.
                        mDebugOption_ToggleMachinesNotBreaking = !mDebugOption_ToggleMachinesNotBreaking;

                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON STORE PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__STORE)
                {
                    if (OPTION__ARCADE_MACHINE_SELECTOR == mCurrentDebugPage.mCurrentLine)
                    {
                        // Buying works only during a game. Otherwise the selection does nothing
                        // and the menu stays open.
                        if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_GAME)
                        {
                            // Buys the selected store index, the same zero-based value DrawText
                            // shows plus one.
                            ArcadecraftGame.DEBUG_BuyArcadeMachine(game_time, mCurrentMachineSelected);

                            // Disable Debug Menu
                            Toggle();
                        }
                    }
                    else if (OPTION__REVEAL_ALL_MACHINES == mCurrentDebugPage.mCurrentLine)
                    {
                        // Only ever sets the flag true. Nothing in this class clears it again
                        // except Initialize.
                        mDebugOption_AllMachinesRevealed = true;

                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON CAMERA PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__CAMERA)
                {
                    if (OPTION__TOGGLE_FREE_CAM == mCurrentDebugPage.mCurrentLine)
                    {
                        // Unlike the hide options, which only set the flag, this path also tells
                        // the game through FreeCamEnabled and FreeCamDisabled.
                        mDebugOption_FreeCam = !mDebugOption_FreeCam;

                        if( mDebugOption_FreeCam )
                        {
                            ArcadecraftGame.FreeCamEnabled();
                        }
                        else
                        {
                            ArcadecraftGame.FreeCamDisabled();
                        }

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__CURRENT_DEBUG_CAMERA == mCurrentDebugPage.mCurrentLine)
                    {
                        // If we set ourselves to 0, we are not using a debug camera
                        if( 0 == mCurrentDebugCamera )
                        {
                            // Camera 0 turns the debug camera off and puts the game camera back on
                            // the selected position, not in first-person mode.
                            mUseDebugCamera = false;

                            // Restore the camera back to the selected position
                            bool first_person_mode = false;

                            ArcadecraftGame.SetGameCameraTo_Selected(game_time, first_person_mode);
                        }
                        else
                        {
                            // Only allow one camera to be on at a time
                            if( mDebugOption_FreeCam )
                            {
                                // Choosing camera 1 to 5 clears the free cam flag, so free cam and
                                // debug camera are not both on.
                                mDebugOption_FreeCam = false;
                            }

                            // Turn on debug camera mode
                            mUseDebugCamera = true;
                        }

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__SET_AND_SAVE_CAMERA == mCurrentDebugPage.mCurrentLine)
                    {
                        // Does nothing for camera 0. For camera 3, the current camera position and
                        // view target are stored in debug camera slot 2, then all debug cameras
                        // are saved.
                        if (0 != mCurrentDebugCamera)
                        {
                            // Get the position and target of the current camera
                            Microsoft.Xna.Framework.Vector3 position_ = ArcadecraftGame.GetCameraPosition();
                            Microsoft.Xna.Framework.Vector3 target = ArcadecraftGame.GetCameraViewTarget();

                            // Set the position of the debug camera to this value
                            ArcadecraftGame.SetDebugCamera(mCurrentDebugCamera - 1, position_, target);
                            ArcadecraftGame.SaveDebugCameras();

                            // Disable Debug Menu
                            Toggle();
                        }
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON ONLINE PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ONLINE)
                {
                    if (OPTION__ADD_RANDOM_SCORES == mCurrentDebugPage.mCurrentLine)
                    {
                        // Each online option calls a single game routine and closes the menu.
                        ArcadecraftGame.DEBUG_PopulateRandomScoreEntries();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__DELETE_SCORE_FILE == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_DeleteScoreFile();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__SEND_RANDOM_SCORES_OVER_TIME == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_SendRandomScoresOverTime();

                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON PERFORMANCE PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__PERFORMANCE)
                {
                    // The game keeps the shadow state; this class holds no flag for it.
                    if (OPTION__TOGGLE_SHADOWS == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.ToggleShadows();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__PERFORMANCE_DISABLE_AVATARS == mCurrentDebugPage.mCurrentLine)
                    {
                        // Flips the same flag, with the same call on every selection, as Disable
                        // Avatars on the AVATARS page.
                        ArcadecraftGame.DisableAllAvatars();

                        mDebugOption_DisableAvatars = !mDebugOption_DisableAvatars;

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TOGGLE_WIRE_FRAME == mCurrentDebugPage.mCurrentLine)
                    {
                        // Flips the render manager's fill mode: Solid becomes WireFrame, and any
                        // other mode becomes Solid.
                        SynapseGaming.LightingSystem.Rendering.BaseRenderManager renderManager = ArcadecraftGame.mSceneInterface.RenderManager as SynapseGaming.LightingSystem.Rendering.BaseRenderManager;
                        if (renderManager.RenderFillMode == FillMode.Solid)
                        {
                            renderManager.RenderFillMode = FillMode.WireFrame;
                        }
                        else
                        {
                            renderManager.RenderFillMode = FillMode.Solid;
                        }
                        
                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON ACHIEVEMENTS PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ACHIEVEMENTS)
                {
                    // Resets achievements in the game, then resets all stats through CE_SDK, then
                    // saves achievements.
                    if (OPTION__RESET_ALL_ACHIEVEMENTS == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.ResetAllAchievements();
                        ArcadecraftGame.CE_SDK.UserStats.ResetAllStats(true);
                        ArcadecraftGame.SaveAchievements();

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_MILESTONE_1 == mCurrentDebugPage.mCurrentLine)
                    {
                        // Each milestone option passes its matching achievement type to the game
                        // as an int.
                        ArcadecraftGame.DEBUG_TriggerAchievement((int)AchievementManager.eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_1);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_MILESTONE_2 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerAchievement((int)AchievementManager.eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_2);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_MILESTONE_3 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerAchievement((int)AchievementManager.eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_3);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_MILESTONE_4 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerAchievement((int)AchievementManager.eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_4);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_MILESTONE_5 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerAchievement((int)AchievementManager.eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_5);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__TRIGGER_MILESTONE_6 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.DEBUG_TriggerAchievement((int)AchievementManager.eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_6);

                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON ENVIRONMENTS PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__ENVIRONMENTS)
                {
                    // Each load option calls the transition that starts from the other
                    // environment.
                    if (OPTION__LOAD_ENVIRONMENT_1 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.TransitionFromEnvironment2ToEnvironment1(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__LOAD_ENVIRONMENT_2 == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.TransitionFromEnvironment1ToEnvironment2(game_time);

                        // Disable Debug Menu
                        Toggle();
                    }
                    else if (OPTION__UNLOCK_NEW_LOCATION_OPTION == mCurrentDebugPage.mCurrentLine)
                    {
                        ArcadecraftGame.SetPulseMenuHUDbutton(true);
                        // Clears the lock on the new location option after pulsing the HUD menu
                        // button.
                        ArcadecraftGame.mEnvironmentManager.SetNewLocationOptionLockState(false);

                        // Disable Debug Menu
                        Toggle();
                    }
                }
                // ------------------------------
                // OPTION SELECTION - ON GUI PAGE
                // ------------------------------
                else if (mCurrentDebugPage.mPageType == eDebugPageTypes.DEBUG_PAGE_TYPE__GUI)
                {
                    if (OPTION__TOGGLE_GUI_EDITING == mCurrentDebugPage.mCurrentLine)
                    {
                        // Only the flag changes here; GUI editing is left to code that reads it.
                        mDebugOption_EnableGUIEditor = !mDebugOption_EnableGUIEditor;

                        // Disable Debug Menu
                        Toggle();

                    }
                    else if (OPTION__SAVE_GUI_DATA == mCurrentDebugPage.mCurrentLine)
                    {                        
                        // Saves the GUI data through the GUI manager, then closes the menu.
                        ArcadecraftGame.mGUIManager.SaveGUIData();

                        // Disable Debug Menu
                        Toggle();
                    }
                }
            }           
        }
    }
}
