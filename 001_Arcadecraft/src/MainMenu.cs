/*
 * Runs the title-screen front end: a press-start splash, a main menu panel, an options panel and a
 * set of sub-screens (audio, video, scoreboards, milestones, key codes, other games, credits,
 * character select, name entry), each owned by a child object created here. The owning game calls
 * Initialize once, then LoadContent, then Update and DrawText each frame; Initialize must come
 * first because most methods go through the stored game reference and the children it builds. Both
 * Update and DrawText switch on mState: input handlers move it forward, and when a child's Update
 * or ProcessInput returns false the matching case moves it back to the main or options panel. Menu
 * lines sit in fixed 12-slot string arrays whose null or empty slots are skipped when drawing, so
 * the highlighted row counts visible lines and the input handler maps it back to an array slot.
 * The bottom button prompts and the pulsing selector alpha are chosen from the same state.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using System.IO;
using EasyStorage;


namespace Arcadecraft
{
    /// <summary>
    /// Implements IAudioEmitter, so the menu can be passed where a 3D sound source is expected; the
    /// interface members below are plain backing-field properties whose values change only through
    /// their setters.
    /// </summary>
    public class MainMenu : IAudioEmitter 
    {
        #region ENUMS

        /// <summary>
        /// Names the lines a player can see; with twelve entries before it, Count is 12. Its order
        /// matches mMainMenuStrings only for slots 0 to 4 (resume through options): slot 5 of the
        /// array is CREDITS while value 5 here is the audio options entry, so the two cannot be
        /// cast into each other.
        /// </summary>
        public enum DisplayedMenuOptions
        {
            MENU_SUBMENU_RESUME_GAME = 0,
            MENU_SUBMENU_START_GAME,
            MENU_SUBMENU_HIGHSCORES,
            MENU_SUBMENU_MILESTONES,
            MENU_SUBMENU_OPTIONS,
            MENU_SUBMENU_AUDIO_OPTIONS,
            MENU_SUBMENU_VIDEO_OPTIONS,
            MENU_SUBMENU_ENTER_KEY_CODES,
            MENU_SUBMENU_CREDITS,
            MENU_SUBMENU_EXIT,
            MENU_SUBMENU_BUY_GAME,
            MENU_CHARACTER_SELECT,

            Count
        };

        /// <summary>
        /// Values held by mState. Update and DrawText each switch on it, and a value with no case
        /// in a switch does nothing there: MENU_SUBMENU_OPTIONS has no case in either, so if mState
        /// held it the menu would neither take input nor draw. With thirteen entries, Count is 13.
        /// </summary>
        public enum Actions
        {
            MENU_MAIN_PANEL = 0,
            MENU_OPTIONS_PANEL,
            MENU_SUBMENU_SCOREBOARDS,
            MENU_SUBMENU_MILESTONES,
            MENU_SUBMENU_OPTIONS,
            MENU_SUBMENU_AUDIO_OPTIONS,
            MENU_SUBMENU_VIDEO_OPTIONS,
            MENU_SUBMENU_ENTER_KEY_CODES,
            MENU_SUBMENU_OTHER_GAMES,
            MENU_SUBMENU_CREDITS,
            MENU_SUBMENU_BOOK_KEEPER_TUTORIAL,
            MENU_SUBMENU_NAME_ENTRY_DIALOG,
            MENU_CHARACTER_SELECT,

            Count
        };

        #endregion

        #region PUBLIC VARIABLES

        /// <summary>
        /// Current screen. Public, so the owning game can read and set it; every transition in this
        /// class writes it directly, and the screen change only takes effect together with the
        /// matching SetupGUI call.
        /// </summary>
        public Actions mState;
        /// <summary>
        /// Video options sub-screen. Created in Initialize and also asked in SetupGUI how many
        /// resolution widgets it can show at once.
        /// </summary>
        public VideoResolutions mVideoResolutions;
        /// <summary>
        /// Highlighted row counted over visible lines only, not a slot of mMainMenuStrings. When
        /// slot 0 (resume) is blank, row 0 means slot 1; ProcessInput_MainMenuPanel adds that 1
        /// back before deciding what was picked.
        /// </summary>
        public int mCurrentFullMenuLineSelected;
        /// <summary>
        /// Options panel highlight; kept by ResetToOptionsMenu and set to 0 only when the options
        /// panel is opened from the main menu.
        /// </summary>
        public int mCurrentOptionsMenuLineSelected;
        /// <summary>
        /// Row the audio selector is drawn on, at 0.05 of screen height per row. Set to 0 when the
        /// audio screen opens; public, so it can be moved from outside this class.
        /// </summary>
        public int mCurrentAudioOptionsMenuLineSelected;
        /// <summary>
        /// Recounted on every audio menu draw. Only null slots are skipped there, so with the three
        /// strings set in Initialize it ends at 3.
        /// </summary>
        public int mTotalNumLines_AudioOptionsMenu;
        /// <summary>
        /// Child screens exposed publicly; each is created in Initialize and handed the game
        /// reference before any other call reaches it.
        /// </summary>
        public NameEntryDialog mNameEntryDialog;
        public CharacterSelect mCharacterSelect;
        public TickerTape mTickerTape;
        
        #endregion
        #region PRIVATE VARIABLES

        private Color mColor_Selected = Color.White;

        /// <summary>
        /// Owner game; set once in Initialize through the property below and dereferenced without
        /// null checks by nearly every method.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;

        private Scoreboards mScoreboards;
        private Credits mCredits;
        private KeyCodes mKeyCodes;

		// App wide textures
        private Texture2D mArcadecraftLogo = null;
        /// <summary>
        /// This and the other texture fields in this block are loaded by
        /// LoadTexturesBasedOnResolution and disposed and set to null by UnloadContent. The draw
        /// methods read their Width and Height without a null check, so LoadContent must run before
        /// any draw.
        /// </summary>
        private Texture2D mFirebaseLogo = null;
        private Texture2D mMainMenuPanel = null;
        private Texture2D mSubMenuPanel = null;
        private Texture2D mSubMenuPanelBig = null;
        private Texture2D mFE_Selector_MenuPanels = null;
        private Texture2D mFE_Selector_AudioOptionPanel = null;
        private Texture2D mController1_Texture = null;
        private Texture2D mController2_Texture = null;
        private Texture2D mController3_Texture = null;
        private Texture2D mController4_Texture = null;
        private Texture2D mCheckmarkBoxTexure = null;
        private Texture2D mCheckmarkTexure = null;
        /// <summary>
        /// Public field, so code outside this class can reach the close-box texture directly as
        /// well as through DrawCloseBoxWidget.
        /// </summary>
        public Texture2D mCloseBoxTexure = null;
        private Texture2D mDemoTexture = null;

        // Settings. 
        private Texture2D mFE_Selector = null;
        /// <summary>
        /// Step for the selector alpha, scaled per frame by GetFrameBasedTimer. Its sign is flipped
        /// at each bound in UpdateFESelectorTransparency, so the field also records which way the
        /// pulse is heading.
        /// </summary>
        private float mFE_SELECTOR_TRANSPARENCY_SPEED = 8f;
        /// <summary>
        /// Alpha on a 0 to 255 scale for the pulsing selector and the press-start text.
        /// UpdateFESelectorTransparency keeps it within 60 to 180, so the byte casts in the draw
        /// methods never wrap.
        /// </summary>
        public float mFESelectorTransparency = MAX_FE_SELECTOR_TRANSPARENCY;

        /// <summary>
        /// Fixed slots: 0 resume, 1 new game, 2 highscores, 3 milestones, 4 options, 5 credits, 6
        /// exit, 7 buy; slots 8 to 11 stay null. Hiding a line means blanking its slot without
        /// shifting the others, which keeps the slot numbers tested in ProcessInput_MainMenuPanel
        /// stable.
        /// </summary>
        private string[] mMainMenuStrings;
        /// <summary>
        /// Rewritten by DrawFullMenu, so Down stops at the last line drawn in the previous frame.
        /// Before the first draw it is 0, and the test mCurrentFullMenuLineSelected &lt; 0 - 1
        /// blocks Down entirely.
        /// </summary>
        private int mTotalNumLines_FullMenu;		// Total number of menu lines in the full menu.

        /// <summary>
        /// Six option slots; slots 4 and 5 are toggles whose checkboxes are drawn at fixed
        /// positions in DrawOptionsMenu, so reordering them means moving those position constants
        /// as well.
        /// </summary>
        private string[] mOptionsMenuStrings;
        private int mTotalNumLines_OptionsMenu;

        /// <summary>
        /// Labels only; the audio values themselves are drawn by mAudio_Options after these labels.
        /// </summary>
        private string[] mAudioOptionsMenuStrings;

        /// <summary>
        /// Set by ResetToPressStartScreen and Game_End, and cleared on the next Update that runs
        /// while the game window is active.
        /// </summary>
        private bool mFirstTimeIn = true;
        /// <summary>
        /// Gate between the PRESS START splash and the live menu. While false, DrawFullMenu shows
        /// only the logo, DrawText shows the press-start line, and the main panel waits for any
        /// button or left click.
        /// </summary>
        private bool mInitialButtonPressedOnCleanMenu = false;

        private Audio_Options mAudio_Options = null;
        private OtherGames mOtherGames = null;

        // There are a few text lines that are dynamic, if the user doesn't have a current game.
        // These variables point to those specific strings.
        private int mBuyGameMenuOptionIndex = -1;
        /// <summary>
        /// Slot 7 (buy) and slot 3 (milestones) are the slots relabeled at run time besides slot 0.
        /// The milestones index is only assigned in Reset, so ResetToPressStartScreen must call
        /// Reset before writing through it.
        /// </summary>
        private int mMilestonesMenuOptionIndex = -1;

        // Font/Indicator Position Variables
        private int FE_SELECTOR_X_OFFSET = 45;

        /// <summary>
        /// True from choosing New Game while an arcade name exists until the next ResetToFullMenu
        /// or Resume choice; DrawFullMenu reads it alongside the arcade name.
        /// </summary>
        private bool mStartingNewGameOverAnotherGame = false;
        /// <summary>
        /// Returned by ResumeGameOptionSelected; set only by the Resume line and cleared by New
        /// Game and ResetToFullMenu.
        /// </summary>
        private bool mResumeGameOptionSelected = false;

        /// <summary>
        /// Raised when the invalid key code message opens. It stays true while that dialog is up,
        /// because ProcessInput_OptionsPanel returns on an open dialog before clearing it; while
        /// true, the main and options panels and the header text are not drawn.
        /// </summary>
        public bool mTheMessageBoxResultFromKeyCodeIsUp = false;

        #endregion
        #region VARIABLES AND STRINGS

        /// <summary>
        /// Spacing between main menu lines as a fraction of screen height, used both for text and
        /// for the selector. Reset chooses 0.043 when trial mode and an arcade name show Resume and
        /// Buy together (8 lines, 8 x 0.043 = 0.344) and 0.05 otherwise (7 lines, 7 x 0.05 = 0.35),
        /// so the menu spans about the same height.
        /// </summary>
        private float mTextLineCarriageAmount = TEXT_LINE_CARRIAGE__TRIAL_GAME;

        #endregion
        #region PRIVATE CONSTANTS

        /// <summary>
        /// Sizes all three string arrays and bounds every drawing loop; unused slots stay null and
        /// are skipped.
        /// </summary>
        private const int MAX_MENU_LINES = 12;		// Total number of menu lines.
        /// <summary>
        /// Makes the invert-axis explanation show at most once after each Initialize.
        /// </summary>
        private bool mInvertXAxisMessageDisplayed = false;
        /// <summary>
        /// Captured from IsTrialMode in Initialize.
        /// </summary>
        private bool mPreviousTrialModeState = true;

        /// <summary>
        /// Bounds of the selector pulse; 60 is also the fixed alpha for a selector whose panel is
        /// not the active one.
        /// </summary>
        private const float MIN_FE_SELECTOR_TRANSPARENCY = 60f;
        private const float MAX_FE_SELECTOR_TRANSPARENCY = 180f;

        /// <summary>
        /// Logo height as a fraction of screen height: ResetToPressStartScreen starts it at the
        /// splash height, and Update lowers it by 0.002 per active update until it reaches the main
        /// menu height.
        /// </summary>
        private float mArcadecraftLogoMoving_Y = 0.0f;
        private float mArcadecraftLogoMoving_Y_Increments = 0.002f;

        /// <summary>
        /// Labels written back when a slot is restored, so they must match what Initialize puts in
        /// the same slots.
        /// </summary>
        private const string BUY_GAME_STRING = "BUY GAME";
        private const string RESUME_GAME_STRING = "RESUME GAME";
        private const string MILESTONES_STRING = "MILESTONES";

        /// <summary>
        /// Widget id of the main menu close button, disabled in SetupGUI when there is no arcade
        /// name. ProcessInput_OptionsPanel tests the same value 6 as a literal for its back action.
        /// </summary>
        private const int CLOSE_BUTTON_WIDGET = 6;

        /// <summary>
        /// Press-start line height as a fraction of screen height: at 720 pixels it is drawn at y
        /// 648.
        /// </summary>
        private const float PRESS_START_MESSAGE_POS_Y = 0.9f;

        // Options positions.
        // MainMenu
        private const float FULL_MENU_TEXT_POSITION_X = 0.052f;
        /// <summary>
        /// Position constants are fractions of screen width (X) or height (Y), turned into pixels
        /// by multiplying with gScreenSize_Width or gScreenSize_Height and truncating to int: at
        /// 1280x720, an X of 0.052 gives 66 and a Y of 0.492 gives 354.
        /// </summary>
        private const float FULL_MENU_TEXT_POSITION_Y = 0.492f;
        private const float FULL_MENU_SELECTOR_POSITION_X = 0.043f;
        private const float FULL_MENU_SELECTOR_POSITION_Y = 0.487f;
        /// <summary>
        /// Line spacing for 7-line menus and for every options and audio row; the trial value below
        /// is used only for the 8-line main menu.
        /// </summary>
        private const float TEXT_LINE_CARRIAGE__FULL_GAME = 0.05f;
        private const float TEXT_LINE_CARRIAGE__TRIAL_GAME = 0.043f;
        /// <summary>
        /// Header position for the highscores sub-screen, drawn by DrawSubMenu_Scoreboards with the
        /// text of slot 2.
        /// </summary>
        private float SCOREBOARD_MENU_TEXT_HEADER_X = 0.3f;
        private float SCOREBOARD_MENU_TEXT_HEADER_Y = 0.267f;

        // OptionsMenu
        private const float OPTIONS_MENU_TEXT_HEADER_X = 0.3f;
        /// <summary>
        /// Options panel header, row and selector positions. The selector starts 0.005 above and
        /// 0.008 left of the first text row, so it frames the text.
        /// </summary>
        private const float OPTIONS_MENU_TEXT_HEADER_Y = 0.415f;
        private const float OPTIONS_MENU_TEXT_POSITION_X = 0.3f;
        private const float OPTIONS_MENU_TEXT_POSITION_Y = 0.492f;
        private const float OPTIONS_MENU_SELECTOR_POSITION_X = 0.292f;
        private const float OPTIONS_MENU_SELECTOR_POSITION_Y = 0.487f;
        /// <summary>
        /// The INVERT_Y_AXIS pairs place the box and tick for the invert-X-axis preference read in
        /// DrawOptionsMenu; each tick sits 0.004 left and 0.022 above its box (box y 0.685, tick y
        /// 0.663).
        /// </summary>
        private const float OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_BOX_POS_X = 0.485f;
        private const float OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_BOX_POS_Y = 0.685f;
        private const float OPTIONS_MENU_VIBRATION__CHECKMARK_BOX_POS_X = 0.485f;
        private const float OPTIONS_MENU_VIBRATION__CHECKMARK_BOX_POS_Y = 0.735f;
        private const float OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_POS_X = 0.481f;
        private const float OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_POS_Y = 0.663f;
        private const float OPTIONS_MENU_VIBRATION__CHECKMARK_POS_X = 0.481f;
        private const float OPTIONS_MENU_VIBRATION__CHECKMARK_POS_Y = 0.713f;

        /// <summary>
        /// Close box drawn at the top of the options panel by DrawOptionsMenu.
        /// </summary>
        private const float CLOSE_BOX_X = 0.485f;
        private const float CLOSE_BOX_Y = 0.405f;

        // AudioMenu
        private const float OPTIONS_TEXT_HEADER_X = 0.545f;
        /// <summary>
        /// Audio panel header, labels and selector, placed to the right of the options panel.
        /// </summary>
        private const float AUDIO_OPTIONS_TEXT_HEADER_Y = 0.415f;
        private const float AUDIO_OPTIONS_MENU_TEXT_POSITION_X = 0.547f;
        private const float AUDIO_OPTIONS_MENU_SELECTOR_POSITION_X = 0.54f;
        private const float AUDIO_OPTIONS_MENU_SELECTOR_POSITION_Y = 0.487f;

        // VideoMenu
        private Texture2D mSubMenu_VideoOptions_Texture = null;

        // Machines and headers
        private const float BETA_TEXT_X_POS = 0.037f;
        private const float BETA_TEXT_Y_POS = 0.29f;
        
        private const float CONTROLLER_HUD_X = 0.047f;
        private const float CONTROLLER_HUD_Y = 0.412f;

        private const float SIGNED_IN_USER_X = 0.077f;
        private const float SIGNED_IN_USER_SMALL_FONT_Y = 0.417f;
        private const float SIGNED_IN_USER_LARGE_FONT_Y = 0.415f;

        private const float MAIN_MENU_HEADER_TEXT_X = 0.052f;
        private const float MAIN_MENU_HEADER_TEXT_Y = 0.415f;

        private const float GAMERTAG_FIELD_SIZE = 290.0f;

        /// <summary>
        /// Logo corner drawn by DrawCompanyLogo on every full menu draw except character select.
        /// </summary>
        private const float COMPANY_LOGO_START_POSITION_X = 0.870f;
        private const float COMPANY_LOGO_START_POSITION_Y = 0.7f;

        #endregion
        #region PRIVATE MENU PANEL POSITIONS

        /// <summary>
        /// The three panels sit side by side at the same height: main at x 0, options at 0.28 and
        /// audio at 0.527 of screen width.
        /// </summary>
        private const float MAIN_MENU_PANEL_X = 0.0f;
        private const float MAIN_MENU_PANEL_Y = 0.396f;
        private const float OPTIONS_MENU_PANEL_X = 0.28f;
        private const float OPTIONS_MENU_PANEL_Y = 0.396f;
        private const float AUDIO_MENU_PANEL_X = 0.527f;
        private const float AUDIO_MENU_PANEL_Y = 0.396f;

        #endregion
        #region INTERFACE IAudioEmitter

        /// <summary>
        /// Owner game reference; every child gets the same object in Initialize.
        /// </summary>
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Returns the position of this object. If this object is moving
        /// dynamically, then the value returned corresponds to the current position
        /// of the object, as it moves from frame to frame.
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        private Vector3 position;

        /// <summary>
        /// Returns the value of this object's forward direction vector. Direction
        /// vectors in 3D space are expressed as points on the unit sphere, with
        /// lengths of 1.
        /// </summary>
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }
        private Vector3 forward;

        /// <summary>
        /// Returns the value of this object's upward direction vector. Direction
        /// vectors in 3D space are expressed as points on the unit sphere, with
        /// lengths of 1.
        /// </summary>
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }
        private Vector3 up;

        /// <summary>
        /// Gets the velocity of the object. State objects set the velocity of the
        /// object based on the change in position of the object from one frame to
        /// the next.
        /// </summary>    
        public Vector3 Velocity
        {
            get { return velocity; }
            protected set { velocity = value; }
        }
        private Vector3 velocity;

        #endregion
        #region INITIALIZATION

        /// <summary>
        /// Must run once before LoadContent. It stores the owner, builds the string tables and all
        /// child screens, and ends on the press-start screen. Order matters:
        /// SetVarsBasedOnResolution needs the game reference set first, and ResetToPressStartScreen
        /// needs the string arrays already allocated.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, Matrix worldmatrix)
        {
            this.ArcadecraftGame = arcadecraft_game;

            // Video resolutions are set up before anything else that depends on the screen size.
            mVideoResolutions = new VideoResolutions();
            mVideoResolutions.Initialize(this.ArcadecraftGame);

            SetVarsBasedOnResolution();

            // Initialize to trial mode.
            mPreviousTrialModeState = this.ArcadecraftGame.IsTrialMode();

            // Line counts start at zero and are filled only by the draw methods, so navigation
            // keys do nothing before the first frame is drawn.
            mTotalNumLines_FullMenu = 0;
            mMainMenuStrings = new string[MAX_MENU_LINES];

            int string_idx = 0;
            mMainMenuStrings[string_idx] = RESUME_GAME_STRING;
            string_idx++;
            mMainMenuStrings[string_idx] = "START NEW GAME";
            string_idx++;
            mMainMenuStrings[string_idx] = "HIGHSCORES";
            string_idx++;
            mMainMenuStrings[string_idx] = MILESTONES_STRING;
            string_idx++;
            mMainMenuStrings[string_idx] = "OPTIONS";
            string_idx++;
            mMainMenuStrings[string_idx] = "CREDITS";
            string_idx++;
            mMainMenuStrings[string_idx] = "EXIT";
            string_idx++;
            mMainMenuStrings[string_idx] = BUY_GAME_STRING;
            string_idx++;
            mBuyGameMenuOptionIndex = 7; // The sting that is displayed in this index is dynamically changed.

            // Make "BUY GAME" not display, if this game is already bought.
            if (!this.ArcadecraftGame.IsTrialMode())
            {
                mMainMenuStrings[mBuyGameMenuOptionIndex] = "";
            }

            // Options and audio tables follow the same pattern: fill from slot 0 and leave the
            // rest null, so the drawing loops stop showing lines after the last label.
            mTotalNumLines_OptionsMenu = 0;
            mOptionsMenuStrings = new string[MAX_MENU_LINES];
            string_idx = 0;
            mOptionsMenuStrings[string_idx] = "AUDIO OPTIONS";
            string_idx++;
            mOptionsMenuStrings[string_idx] = "VIDEO OPTIONS";
            string_idx++;
            mOptionsMenuStrings[string_idx] = "PROMO CODES";
            string_idx++;
            mOptionsMenuStrings[string_idx] = "OTHER GAMES";
            string_idx++;
            // Slots 4 and 5 are toggles; ProcessInput_OptionsPanel flips their preferences by slot
            // number, and DrawOptionsMenu draws their ticks.
            mOptionsMenuStrings[string_idx] = "INVERT X AXIS";
            string_idx++;
            mOptionsMenuStrings[string_idx] = "VIBRATION";
            string_idx++;

            mTotalNumLines_AudioOptionsMenu = 0;
            mAudioOptionsMenuStrings = new string[MAX_MENU_LINES];
            string_idx = 0;
            mAudioOptionsMenuStrings[string_idx] = "MUSIC";
            string_idx++;
            mAudioOptionsMenuStrings[string_idx] = "SOUND";
            string_idx++;
            mAudioOptionsMenuStrings[string_idx] = "JUKEBOX PLAYS YOUR MUSIC!";
            string_idx++;

            // The audio screen also receives this menu, unlike the other children, which get only
            // the game.
            mAudio_Options = new Audio_Options();
            mAudio_Options.Initialize(this.ArcadecraftGame, this);

            mTickerTape = new TickerTape();
            mTickerTape.Initialize(this.ArcadecraftGame);

            mOtherGames = new OtherGames();
            mOtherGames.Initialize(this.ArcadecraftGame);

            mKeyCodes = new KeyCodes();
            mKeyCodes.Initialize(this.ArcadecraftGame);

            mNameEntryDialog = new NameEntryDialog();
            // The name entry dialog is the only child given the scene interface, a model path and
            // the world matrix, which it needs for its letter models.
            mNameEntryDialog.Initialize(this.ArcadecraftGame, sceneinterface, "Models/LetterSet/LetterSet", worldmatrix);

            mScoreboards = new Scoreboards();
            mScoreboards.Initialize(this.ArcadecraftGame);

            mCredits = new Credits();
            mCredits.Initialize(this.ArcadecraftGame);

            mCharacterSelect = new CharacterSelect();
            mCharacterSelect.Initialize(this.ArcadecraftGame);

            // Both flags are cleared so a fresh Initialize starts with no key code message pending
            // and with the invert-axis explanation still to be shown.
            mTheMessageBoxResultFromKeyCodeIsUp = false;

            mInvertXAxisMessageDisplayed = false;

            // Reset runs inside this call and sets mMilestonesMenuOptionIndex to 3 before
            // that index is written. This avoids writing through the initial value of -1.
            ResetToPressStartScreen();
        }

        /// <summary>
        /// Resets the selector offset to its 45-pixel base, then adds the difference to the scaled
        /// value, which leaves it equal to the scaled value: if the game returns 60 for 45, the
        /// offset becomes 45 + (60 - 45) = 60. Starting from 45 on each call keeps repeated calls
        /// from Initialize and every texture reload from compounding.
        /// </summary>
        private void SetVarsBasedOnResolution()
        {
            // Main Menu
            FE_SELECTOR_X_OFFSET = 45;
            int calced_x = (int)this.ArcadecraftGame.CalculateVerticalScreenPositionBasedOnResolution(FE_SELECTOR_X_OFFSET);
            FE_SELECTOR_X_OFFSET += (calced_x - FE_SELECTOR_X_OFFSET);
        }

        #endregion
        #region RESETTING ROUTINES

        /// <summary>
        /// Returns to the splash: Reset first, then restore the two dynamic labels, reopen the
        /// first-press gate so PRESS START shows again, start the logo at its splash height, stop
        /// the weather and clear any HUD screen.
        /// </summary>
        public void ResetToPressStartScreen()
        {
            Reset();

            // Buy is restored even when the game is bought; the next Update blanks it again while
            // IsTrialMode is false.
            mMainMenuStrings[mBuyGameMenuOptionIndex] = BUY_GAME_STRING;
            mMainMenuStrings[mMilestonesMenuOptionIndex] = MILESTONES_STRING;

            this.ArcadecraftGame.SetSleepDurationTime_ForMenus();
            mFirstTimeIn = true;
            mInitialButtonPressedOnCleanMenu = false;

            // Update slides the logo down from here toward its main menu height.
            mArcadecraftLogoMoving_Y = this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__SPLASH_SCREEN_Y;

            this.ArcadecraftGame.DisableWeather();

            // Hide the InGameHUD GUI.
            if (this.ArcadecraftGame.mGUIManager != null)
            {
                this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(GUIManager.eGUIScreens.GUI_SCREEN__INVALID);
            }
        }

        /// <summary>
        /// Enters the main menu panel from anywhere: plays the menu music cue, runs Reset, restores
        /// game-side settings, shows or hides Resume, sets up the GUI and cursor, then shows any
        /// deferred messages. Callers that want a highlight other than row 0 must set
        /// mCurrentFullMenuLineSelected after this returns, since Reset sets it to 0.
        /// </summary>
        public void ResetToFullMenu()
        {
            this.ArcadecraftGame.mcAudioManager.Play3DCue("MUSIC_Insert Coin", this.ArcadecraftGame.GetAudioCameraObject());
                                                                          
            Reset();
            mState = MainMenu.Actions.MENU_MAIN_PANEL;
            // Asks the game to reset view distance and both volume settings, and to turn off
            // screen dimming and a running sim engine, so nothing from a game in progress leaks
            // into the menu.
            this.ArcadecraftGame.ResetVisibleDistance();
            this.ArcadecraftGame.ResetUserPreferences_MusicVolume();
            this.ArcadecraftGame.ResetUserPreferences_EffectsVolume();

            this.ArcadecraftGame.DisableDimScreen();
            
            if (this.ArcadecraftGame.IsSimEngineEnabled())
            {
                this.ArcadecraftGame.DisableSimEngine();
            }

            // Both choice flags are cleared so an earlier New Game or Resume choice does not carry
            // into this visit.
            mStartingNewGameOverAnotherGame = false;
            mResumeGameOptionSelected = false;

            this.ArcadecraftGame.SetSleepDurationTime_ForMenus();

            // Remove Continue option on the list, if there is no name.
            if (this.ArcadecraftGame.GetArcadeName() == "")
            {
                // Blanking slot 0 hides Resume and shifts every visible row up by one;
                // ProcessInput_MainMenuPanel adds 1 back, and the sub-screen return paths in
                // Update choose one row lower for the same reason.
                mMainMenuStrings[0] = "";
            }
            else
            {
                mMainMenuStrings[0] = RESUME_GAME_STRING;
            }

            // Weather runs behind the menu only when there is an arcade to show.
            if (this.ArcadecraftGame.GetArcadeName() != "")
            {
                this.ArcadecraftGame.EnableWeather();
            }

            // SetupGUI runs before the cursor is shown so the main menu widgets are already in
            // place.
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MAIN_MENU);
            this.ArcadecraftGame.mInputManager.ShowCursor();

            // Post any deferred messages to the user.
            if (this.ArcadecraftGame.mShowDeferredMessage_CantSupportSaveFile)
            {
                // Each flag is cleared before its dialog opens, so the message posts once, on the
                // first full-menu reset after it was raised.
                this.ArcadecraftGame.mShowDeferredMessage_CantSupportSaveFile = false;
                this.ArcadecraftGame.EnableMessageDialog("This version of Arcadecraft can't\nsupport your saved arcade file.\nThe version numbers don't match.", Arcadecraft.MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }

            if (this.ArcadecraftGame.mShowDeferredMessage_UpgradingSaveFile)
            {
                this.ArcadecraftGame.mShowDeferredMessage_UpgradingSaveFile = false;
                this.ArcadecraftGame.EnableMessageDialog("Version " + this.ArcadecraftGame.mShowDefferedMessage_UpgradingSaveFile_VersionNumber + " SAVE File Detected.\n\nUpgrading to 1.1.", Arcadecraft.MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }
            
            if (this.ArcadecraftGame.mShowDeferredMessage_UpgradingSaveFile)
            {
                this.ArcadecraftGame.mShowDeferredMessage_UpgradingSaveFile = false;
                this.ArcadecraftGame.EnableMessageDialog("Version " + this.ArcadecraftGame.mShowDefferedMessage_UpgradingSaveFile_VersionNumber + " SAVE File Detected.\n\nUpgrading to 1.1.", Arcadecraft.MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }

            // An empty string means no unlock message is pending; any other value is itself the
            // text shown, and it is cleared after the dialog is enabled.
            if (this.ArcadecraftGame.mShowDeferredMessage_MachineUnlocked != "")
            {
                this.ArcadecraftGame.EnableMessageDialog(this.ArcadecraftGame.mShowDeferredMessage_MachineUnlocked, Arcadecraft.MessageDialog.eMessageIcon.MESSAGE_ICON__STAR);
                this.ArcadecraftGame.mShowDeferredMessage_MachineUnlocked = "";
            }
        }

        /// <summary>
        /// Switches the GUI manager to a screen and enables all of its widgets, then disables the
        /// ones that don't apply. Every change of visible screen goes through here, since widget
        /// clicks read by the input handlers depend on which widgets are enabled.
        /// </summary>
        private void SetupGUI( GUIManager.eGUIScreens gui_screen )
        {
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();

            // Hide the close button, if the user doesn't have a save file.
            if (gui_screen == GUIManager.eGUIScreens.GUI_SCREEN__MAIN_MENU)
            {
                // Without an arcade name there is no game to close back into, so the close widget
                // (id 6) is turned off.
                if (this.ArcadecraftGame.GetArcadeName() == "")
                {
                    this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(CLOSE_BUTTON_WIDGET, false);
                }
            }
            else if (gui_screen == GUIManager.eGUIScreens.GUI_SCREEN__VIDEO_OPTIONS)
            {
                // Disables resolution widgets from the first unsupported id through the display
                // limit inclusive: with 3 supported resolutions and a limit of 5, widgets 3, 4 and
                // 5 are disabled and widgets 0 to 2 stay enabled.
                int num_resolutions = this.ArcadecraftGame.GetNumVideoResolutionsSupported();
                for (int i = num_resolutions; i <= mVideoResolutions.MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME; i++)
                {
                    this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(i, false);
                }
            }
        }

        /// <summary>
        /// Forwards to the ticker tape so its scrolling text restarts from its start position.
        /// </summary>
        public void Reset_TickerTapeTextPos()
        {
            mTickerTape.Reset_TickerTapeTextPos();
        }

        /// <summary>
        /// Unlike ResetToFullMenu, this keeps mCurrentOptionsMenuLineSelected, so coming back from
        /// a sub-screen leaves the highlight on the line that opened it.
        /// </summary>
        public void ResetToOptionsMenu()
        {
            mState = MainMenu.Actions.MENU_OPTIONS_PANEL;

            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__OPTIONS_MENU);
        }

        /// <summary>
        /// Shared reset for the press-start and full-menu paths: picks the line spacing, fixes the
        /// milestones slot, returns the highlight to row 0 with a fully opaque selector, resets the
        /// camera field of view and drops pending input.
        /// </summary>
        private void Reset()
        {
            // Trial mode with a name shows both Resume and Buy, 8 lines, so the tighter 0.043
            // spacing is used; every other case shows 7 lines at 0.05.
            if (this.ArcadecraftGame.IsTrialMode() && this.ArcadecraftGame.GetArcadeName() != "")
            {
                mTextLineCarriageAmount = TEXT_LINE_CARRIAGE__TRIAL_GAME;
            }
            else
            {
                mTextLineCarriageAmount = TEXT_LINE_CARRIAGE__FULL_GAME;
            }

            // Set Indicies for dynamic lines.
            mMilestonesMenuOptionIndex = 3;

            if (this.ArcadecraftGame.IsTrialMode())
            {
            }

            // Row 0 with alpha 180 restarts the pulse from its brightest point.
            mCurrentFullMenuLineSelected = 0;
            mFESelectorTransparency = MAX_FE_SELECTOR_TRANSPARENCY;

            this.ArcadecraftGame.ResetCameraFOV();

            // Pending keyboard and controller input is discarded so the press that led here is not
            // read again by the screen being entered.
            this.ArcadecraftGame.FlushKeyboardAndController();
        }

        #endregion
        #region TEXTURE LOADING AND RESOLUTION CHANGE

        /// <summary>
        /// Loads this class's textures, then each child's content; the children exist only after
        /// Initialize, so that call must come first.
        /// </summary>
        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();

            mAudio_Options.LoadContent();
            mScoreboards.LoadContent();
            mVideoResolutions.LoadContent();
            mCredits.LoadContent();
            mCharacterSelect.LoadContent();
            mKeyCodes.LoadContent();
            mTickerTape.LoadContent();
            mOtherGames.LoadContent();
        }

        /// <summary>
        /// Controller HUD textures come straight from the content repository; the rest go through
        /// JustLoadObjectProperly, which receives each field by ref and fills it in. The selector
        /// offset is recomputed at the end so it matches the current resolution.
        /// </summary>
        private void LoadTexturesBasedOnResolution()
        {
            mController1_Texture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Textures/MainMenu/Controller1HUD");
            mController2_Texture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Textures/MainMenu/Controller2HUD");
            mController3_Texture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Textures/MainMenu/Controller3HUD");
            mController4_Texture = this.ArcadecraftGame.mContentRepository.Load<Texture2D>("Textures/MainMenu/Controller4HUD");

            this.ArcadecraftGame.JustLoadObjectProperly(ref mCheckmarkBoxTexure, "Textures/MainMenu/AudioOptions/SliderCheckbox");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mCheckmarkTexure, "Textures/MainMenu/CheckMark");
            
            this.ArcadecraftGame.JustLoadObjectProperly(ref mCloseBoxTexure, "Textures/MainMenu/CloseBox");

            this.ArcadecraftGame.JustLoadObjectProperly(ref mArcadecraftLogo, "Textures/MainMenu/ArcadecraftLogo");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mFirebaseLogo, "Textures/MainMenu/FireBaseHUD");

            this.ArcadecraftGame.JustLoadObjectProperly(ref mMainMenuPanel, "Textures/MainMenu/TitleScreenMenu");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mSubMenuPanel, "Textures/MainMenu/TitleScreenSubMenu");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mSubMenuPanelBig, "Textures/MainMenu/TitleScreenSubMenuBIG");
            
            this.ArcadecraftGame.JustLoadObjectProperly(ref mFE_Selector, "Textures/MainMenu/MenuSelector");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mFE_Selector_MenuPanels, "Textures/MainMenu/TitleScreenSelector");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mFE_Selector_AudioOptionPanel, "Textures/MainMenu/AudioOptions/SelectorAudio");

            this.ArcadecraftGame.JustLoadObjectProperly(ref mDemoTexture, "Textures/MainMenu/Demo");

            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Reloads this class's textures, tells every child to adapt, then recomputes the top
        /// visible video mode last, after the video screen has reloaded.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadTexturesBasedOnResolution();

            mScoreboards.VideoResolutionChanged();
            mVideoResolutions.VideoResolutionChanged();
            mCharacterSelect.VideoResolutionChanged();
            mCredits.VideoResolutionChanged();
            mAudio_Options.VideoResolutionChanged();
            mNameEntryDialog.VideoResolutionChanged();
            mKeyCodes.VideoResolutionChanged();
            mTickerTape.VideoResolutionChanged();
            mOtherGames.VideoResolutionChanged();

            mVideoResolutions.SetTopMostVideoIdxToDisplay();
        }

        /// <summary>
        /// Each texture is disposed and set to null, so a second call finds null fields and skips
        /// them. Child screens unload after this class's own textures.
        /// </summary>
        public void UnloadContent()
        {
            if (mArcadecraftLogo != null)
            {
                mArcadecraftLogo.Dispose();
                mArcadecraftLogo = null;
            }

            if (mFirebaseLogo != null)
            {
                mFirebaseLogo.Dispose();
                mFirebaseLogo = null;
            }

            if (mMainMenuPanel != null)
            {
                mMainMenuPanel.Dispose();
                mMainMenuPanel = null;
            }

            if (mFE_Selector_MenuPanels != null)
            {
                mFE_Selector_MenuPanels.Dispose();
                mFE_Selector_MenuPanels = null;
            }

            if (mFE_Selector_AudioOptionPanel != null)
            {
                mFE_Selector_AudioOptionPanel.Dispose();
                mFE_Selector_AudioOptionPanel = null;
            }

            if (mDemoTexture != null)
            {
                mDemoTexture.Dispose();
                mDemoTexture = null;
            }

            if (mSubMenuPanel != null)
            {
                mSubMenuPanel.Dispose();
                mSubMenuPanel = null;
            }

            if (mSubMenuPanelBig != null)
            {
                mSubMenuPanelBig.Dispose();
                mSubMenuPanelBig = null;
            }

            if (mController1_Texture != null)
            {
                mController1_Texture.Dispose();
                mController1_Texture = null;
            }

            if (mController2_Texture != null)
            {
                mController2_Texture.Dispose();
                mController2_Texture = null;
            }

            if (mController3_Texture != null)
            {
                mController3_Texture.Dispose();
                mController3_Texture = null;
            }

            if (mController4_Texture != null)
            {
                mController4_Texture.Dispose();
                mController4_Texture = null;
            }

            if (mFE_Selector != null)
            {
                mFE_Selector.Dispose();
                mFE_Selector = null;
            }

            if (mCheckmarkBoxTexure != null)
            {
                mCheckmarkBoxTexure.Dispose();
                mCheckmarkBoxTexure = null;
            }

            if (mCheckmarkTexure != null)
            {
                mCheckmarkTexure.Dispose();
                mCheckmarkTexure = null;
            }

            if (mCloseBoxTexure != null)
            {
                mCloseBoxTexure.Dispose();
                mCloseBoxTexure = null;
            }

            mNameEntryDialog.UnloadContent();
            mKeyCodes.UnloadContent();
            mScoreboards.UnloadContent();
            mVideoResolutions.UnloadContent();
            mCredits.UnloadContent();
            mCharacterSelect.UnloadContent();
        }

        /// <summary>
        /// Pass-throughs that bracket an environment change for the name entry dialog; they are
        /// meant to be called as a pair, reset before and reload after.
        /// </summary>
        public void ResetBeforeEnviornmentChange()
        {
            mNameEntryDialog.ResetBeforeEnviornmentChange();
        }
        public void ReloadAfterEnviornmentChange()
        {
            mNameEntryDialog.ReloadAfterEnviornmentChange();
        }

        #endregion

        /// <summary>
        /// Per-frame menu logic. Nothing runs while the game window is inactive, so the logo slide,
        /// the Buy label check and every sub-screen freeze until focus returns.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (!this.ArcadecraftGame.IsActive)
            {
                return;
            }

            if (mFirstTimeIn)
            {
                mFirstTimeIn = false;
            }

            Update_HasGameJustBeenBought();

            // Checked every frame, so the Buy line disappears as soon as trial mode ends and stays
            // blank after ResetToPressStartScreen restores its label.
            if (!this.ArcadecraftGame.IsTrialMode())
            {
                mMainMenuStrings[mBuyGameMenuOptionIndex] = "";
            }

            // The logo drops 0.002 of screen height per active update and is clamped at the main
            // menu height: a gap of 0.1 between the splash and menu heights takes 50 updates.
            mArcadecraftLogoMoving_Y -= mArcadecraftLogoMoving_Y_Increments;
            if (mArcadecraftLogoMoving_Y <= this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y)
            {
                mArcadecraftLogoMoving_Y = this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y;
            }

            // Each sub-screen case follows one pattern: update the child, and when its Update or
            // ProcessInput returns false (the user left it), move back to the panel that opened
            // it.
            switch (mState)
            {
                case Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG:
                    {
                        mNameEntryDialog.Update(game_time);

                        // False means the dialog is finished, whether a name was accepted or entry
                        // was cancelled.
                        bool result = mNameEntryDialog.ProcessInput(game_time);
                        if (!result)
                        {
                            // A non-empty arcade name means a name was accepted; an empty one is
                            // treated as cancel.
                            if (this.ArcadecraftGame.GetArcadeName() != "")
                            {
                                bool print_book_keeper_intro = false;

                                this.ArcadecraftGame.Request_GarbageCollection();

                                // The tutorial state does nothing in Update, so the menu waits
                                // there until code outside this switch changes mState.
                                mState = MainMenu.Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL;
                                if (mNameEntryDialog.IsArcadeNameBad())
                                {
                                    // A rejected name clears the dialog before the book keeper
                                    // chapter for bad names opens.
                                    mNameEntryDialog.Reset();
                                    this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__BAD_ARCADE_NAME, game_time);
                                }
                                else {
                                    this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME, game_time);
                                }
                            }
                            else
                            {
                                // Cancel
                                ResetToOptionsMenu();
                            }

                            // The dialog is disabled on both the accepted and cancelled paths.
                            mNameEntryDialog.Disable();
                        }
                        break;
                    }

                case Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL: // Do nothing here.
                    {

                        break;
                    }

                case Actions.MENU_SUBMENU_AUDIO_OPTIONS:
                    {
                        mTickerTape.Update(game_time);

                        // Audio, video and other-games sub-screens return to the options panel,
                        // keeping its highlight.
                        bool result = mAudio_Options.Update(game_time);
                        if (!result)
                        {
                            ResetToOptionsMenu();
                        }

                        break;
                    }

                case Actions.MENU_SUBMENU_VIDEO_OPTIONS:
                    {
                        mTickerTape.Update(game_time);

                        bool result = mVideoResolutions.Update(game_time);
                        if (!result)
                        {
                            ResetToOptionsMenu();
                        }

                        break;
                    }

                case Actions.MENU_SUBMENU_SCOREBOARDS:
                    {
                        mTickerTape.Update(game_time);

                        bool result = mScoreboards.Update(game_time);
                        if (!result)
                        {
                            // Returning lands on HIGHSCORES: row 2 when Resume is shown, row 1
                            // when slot 0 is blank, and both map to slot 2.
                            ResetToFullMenu();
                            mCurrentFullMenuLineSelected = 2;
                            if (mMainMenuStrings[0] == "")
                            {
                                mCurrentFullMenuLineSelected = 1;
                            }
                        }

                        // Only the scoreboards screen passes input to the ticker tape.
                        mTickerTape.ProcessInput(game_time);

                        break;
                    }

                case Actions.MENU_SUBMENU_MILESTONES: //Update_Achievements
                    {
                        mTickerTape.Update(game_time);

                        // Milestones are run by the game itself; a false result returns to the
                        // menu with the highlight on slot 3 (row 3, or row 2 without Resume).
                        bool result = this.ArcadecraftGame.Update_Achievements(game_time);
                        if (!result)
                        {
                            ResetToFullMenu();
                            mCurrentFullMenuLineSelected = 3;
                            if (mMainMenuStrings[0] == "")
                            {
                                mCurrentFullMenuLineSelected = 2;
                            }
                        }

                        break;
                    }

                case Actions.MENU_SUBMENU_ENTER_KEY_CODES:
                    {
                        mKeyCodes.Update(game_time);

                        // Get the key code text, if it was entered.
                        string key_code_text = "";
                        // The entered text comes back through the ref argument; it stays empty
                        // when nothing was typed.
                        bool result = mKeyCodes.ProcessInput(game_time, ref key_code_text);
                        if (!result)
                        {
                            bool consumed = false;

                            // The key code screen is closed and the options panel restored before
                            // the message opens, so the message shows over the options panel.
                            ResetToOptionsMenu();
                            mKeyCodes.Disable();

                            // Any non-empty code that reaches here is reported as invalid, and the
                            // flag is raised so the panels and header stay hidden while the
                            // message is up.
                            if (!consumed && key_code_text != "")
                            {
                                mTheMessageBoxResultFromKeyCodeIsUp = true;
                                this.ArcadecraftGame.EnableMessageDialog("Invalid Key Code.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                            }
                        }
                        break;
                    }

                case Actions.MENU_SUBMENU_OTHER_GAMES:
                    {
                        mOtherGames.Update(game_time);

                        bool result = mOtherGames.ProcessInput(game_time);
                        if (!result)
                        {
                            ResetToOptionsMenu();
                        }

                        break;
                    }

                case Actions.MENU_SUBMENU_CREDITS:
                    {
                        mTickerTape.Update(game_time);

                        bool result = mCredits.Update(game_time);
                        if (!result)
                        {
                            // Credits return to slot 5: row 5 with Resume, row 4 without.
                            ResetToFullMenu();
                            mCurrentFullMenuLineSelected = 5;
                            if (mMainMenuStrings[0] == "")
                            {
                                mCurrentFullMenuLineSelected = 4;
                            }
                        }

                        break;
                    }

                case Actions.MENU_CHARACTER_SELECT:
                    {
                        mTickerTape.Update(game_time);

                        bool result = mCharacterSelect.Update(game_time);
                        if (!result)
                        {
                            // Leaving character select returns to New Game, slot 1: row 1 with
                            // Resume, row 0 without.
                            ResetToFullMenu();
                            mCurrentFullMenuLineSelected = 1;
                            if (mMainMenuStrings[0] == "")
                            {
                                mCurrentFullMenuLineSelected = 0;
                            }
                        }

                        break;
                    }

                case Actions.MENU_MAIN_PANEL:
                    {
                        // The ticker tape starts moving only after the first press clears the
                        // splash.
                        ProcessInput_MainMenuPanel(game_time);

                        if (mInitialButtonPressedOnCleanMenu)
                        {
                            mTickerTape.Update(game_time);
                        }

                        break;
                    }

                case Actions.MENU_OPTIONS_PANEL:
                    {
                        ProcessInput_OptionsPanel(game_time);

                        mTickerTape.Update(game_time);

                        break;
                    }
            }
        }

        /// <summary>
        /// Public; the owner must call it each frame for the pulse to move, since Update here does
        /// not. While any dialog, summary screen or room info is up, alpha is held at 60 and the
        /// step's sign is left alone. Otherwise the step is added and reversed at each bound: from
        /// 178, a step of 3 gives 181, which clamps to 180 and turns the step negative.
        /// </summary>
        public void UpdateFESelectorTransparency(GameTime game_time)
        {
            // Don't pulsate the highlight when the dialog is displayed.
            if (this.ArcadecraftGame.IsConfirmationDialogEnabled() ||
                this.ArcadecraftGame.IsMessageDialogEnabled() ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                this.ArcadecraftGame.IsSummaryScreenEnabled() ||
                this.ArcadecraftGame.IsArcadeRoomInfoEnabled())
            {
                mFESelectorTransparency = MIN_FE_SELECTOR_TRANSPARENCY;
            }
            else
            {
                float inc_amt = this.ArcadecraftGame.GetFrameBasedTimer(game_time, mFE_SELECTOR_TRANSPARENCY_SPEED);
                mFESelectorTransparency += inc_amt;

                if (mFESelectorTransparency > MAX_FE_SELECTOR_TRANSPARENCY)
                {
                    mFESelectorTransparency = MAX_FE_SELECTOR_TRANSPARENCY;
                    mFE_SELECTOR_TRANSPARENCY_SPEED *= -1;
                }
                else if (mFESelectorTransparency < MIN_FE_SELECTOR_TRANSPARENCY)
                {
                    mFESelectorTransparency = MIN_FE_SELECTOR_TRANSPARENCY;
                    mFE_SELECTOR_TRANSPARENCY_SPEED *= -1;
                }
            }
        }

        #region STATE ROUTINES

        /// <summary>
        /// Puts the menu on the main panel at row 0, then lets the name entry dialog and ticker
        /// tape start their new-game handling.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            // Clear current high score. Don't reset the scoreboards.
            mNameEntryDialog.Game_StartNew(game_time);
            mTickerTape.Game_StartNew(game_time);
        }

        /// <summary>
        /// Same as Game_StartNew, but the children get their resume handling instead.
        /// </summary>
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            mNameEntryDialog.Game_Resume(game_time);
            mTickerTape.Game_Resume(game_time);
        }

        /// <summary>
        /// Sets state and highlight only; it does not call SetupGUI, so the GUI screen is left as
        /// the caller set it.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time)
        {

            mState = MainMenu.Actions.MENU_MAIN_PANEL;

            mCurrentFullMenuLineSelected = 0;
        }

        /// <summary>
        /// Returns to the full menu at row 0, tells the children the game ended, and marks the next
        /// Update as the first one in.
        /// </summary>
        public void Game_End(GameTime game_time)
        {
            ResetToFullMenu();
            mCurrentFullMenuLineSelected = 0;

            mNameEntryDialog.Game_End(game_time);
            mTickerTape.Game_End();

            mFirstTimeIn = true;
        }

        #endregion
        #region PROCESSING INPUT

        /// <summary>
        /// Main panel input. It returns early while fading to black, in free-camera debug mode or
        /// while a dialog is open, so keys pressed then are not taken as menu choices.
        /// </summary>
        private void ProcessInput_MainMenuPanel(GameTime game_time)
        {
            if (this.ArcadecraftGame.IsFadingToBlack())
            {
                return;
            }

            if (this.ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return;
            }

            if (this.ArcadecraftGame.IsMessageDialogEnabled() ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                this.ArcadecraftGame.IsConfirmationDialogEnabled() ||
                this.mState == Actions.MENU_SUBMENU_VIDEO_OPTIONS)
            {
                return;
            }

            // The first press only opens the menu. Input is flushed afterward so the same press
            // cannot also move or select a line.
            if (!mInitialButtonPressedOnCleanMenu)
            {
                bool left_mouse_down = false;
                InputManager.tMouseInfo mouse_info = this.ArcadecraftGame.mInputManager.mMouseInfo;
                if (mouse_info.mMouseLeftDown)
                {
                    left_mouse_down = true;
                }

                if (this.ArcadecraftGame.IsUsersInputRequest_ANY_BUTTON() || left_mouse_down)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    mInitialButtonPressedOnCleanMenu = true;
                    this.ArcadecraftGame.FlushKeyboardAndController();
                }
                else 
                {
                }
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_DOWN())
            {
                // The highlight stops at the last visible line: with 7 lines drawn,
                // mTotalNumLines_FullMenu is 7 and Down stops at row 6.
                if (mCurrentFullMenuLineSelected < mTotalNumLines_FullMenu - 1)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                    mCurrentFullMenuLineSelected++;
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_UP())
            {
                if (mCurrentFullMenuLineSelected > 0)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                    mCurrentFullMenuLineSelected--;
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) || this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A) ||
                        (this.ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick()))
            {
                // This return comes before ClearLastWidgetClicked, so a widget click made while
                // sign-in is required stays recorded.
                if (this.ArcadecraftGame.IsSignInRequired())
                {
                    // Don't allow input in sign in mode.
                    return;
                }

                this.ArcadecraftGame.ClearLastWidgetClicked();

                // The cursor is hidden only for keyboard or controller selection, leaving it
                // visible after a mouse click.
                if (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) || this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A))
                {
                    this.ArcadecraftGame.HideCursorDuringInput();
                }

                int line_idx = mCurrentFullMenuLineSelected;

                // Turns a visible row back into a slot number: with Resume blank, row 0 becomes
                // slot 1 (new game) and row 6 becomes slot 7 (buy).
                if (this.mMainMenuStrings[0] == "")
                {
                    line_idx += 1;
                }

                // New Game
                if (line_idx == 1)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                    mResumeGameOptionSelected = false;

                    bool save_file_message_shown = false;

                    // With an existing arcade the game asks before deleting the save;
                    // StartNewGameAfterConfirmationPrompt is the public entry for continuing after
                    // that prompt. With no arcade, character select opens at once.
                    if (this.ArcadecraftGame.GetArcadeName() != "")
                    {
                        mStartingNewGameOverAnotherGame = true;
                        this.ArcadecraftGame.AskIfUserWantsToDeleteSavedGame_PROMPT();
                    }
                    else
                    {
                        mStartingNewGameOverAnotherGame = false;
                        StartNewGame(game_time);
                    }
                }
                // Resume Game
                else if (line_idx == 0)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                    mStartingNewGameOverAnotherGame = false;
                    mResumeGameOptionSelected = true;


                    // The game's transitioners take over from here; the menu state is left as it
                    // is.
                    this.ArcadecraftGame.mGameTransitioners.TransitionFromMainMenuToGame(game_time);
                }
                // Scoreboards
                else if (line_idx == 2)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    // The scoreboards and ticker tape are reset before the GUI changes, so the
                    // sub-screen opens on fresh data.
                    mState = Actions.MENU_SUBMENU_SCOREBOARDS;
                    mScoreboards.Reset();
                    mTickerTape.Reset();
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__HIGHSCORES);
                }
                // Milestones
                else if (line_idx == 3)
                {
                    // Scores are saved with saving not allowed and the pending-save flag cleared
                    // before the achievement screen is toggled on.
                    bool may_save_scores = false;
                    this.ArcadecraftGame.SaveScore(may_save_scores);
                    this.ArcadecraftGame.SetGameNeedsToSaveScores(false);

                    mState = Actions.MENU_SUBMENU_MILESTONES;
                    this.ArcadecraftGame.ToggleAchievementScreen();
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MILESTONES);
                }
                // Options
                else if (line_idx == 4)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    mState = Actions.MENU_OPTIONS_PANEL;
                    // Opening options always starts at row 0; the return skips the rest of this
                    // method.
                    mCurrentOptionsMenuLineSelected = 0;
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__OPTIONS_MENU);
                    return;
                }
                // Credits
                else if (line_idx == 5)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    mState = Actions.MENU_SUBMENU_CREDITS;
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CREIDTS);
                }
                // Quit
                else if (line_idx == 6)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    // Quitting goes through the game's confirmation prompt instead of exiting
                    // here.
                    this.ArcadecraftGame.AskIfUserWantsToQuitGame();
                }
                // Buy Game
                else if (line_idx == this.mBuyGameMenuOptionIndex)
                {
                    if (this.ArcadecraftGame.IsTrialMode())
                    {
                        // Override this option, if the user has an account and is signed in.
                        if (this.ArcadecraftGame.CanUserBuyGame())
                        {
                            line_idx = 0;
                            this.ArcadecraftGame.mSimulateGameHasBeenBoughtOnPC = true;
                        }
                        else
                        {
                            // Otherwise the Buy line is relabeled and nothing starts;
                            // ResetToPressStartScreen restores the original label.
                            this.mMainMenuStrings[mBuyGameMenuOptionIndex] = "SIGN INTO LIVE";
                            return;
                        }

                        this.ArcadecraftGame.InitiateSyncManagerToStart();
                    }
                }
            }
        }

        private void Update_HasGameJustBeenBought()
        {
        }

        /// <summary>
        /// Options panel input, with the same early returns as the main panel; Back or widget 6
        /// returns to the main panel and saves the options.
        /// </summary>
        private void ProcessInput_OptionsPanel(GameTime game_time)
        {
            if (this.ArcadecraftGame.IsFadingToBlack())
            {
                return;
            }

            if (this.ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return;
            }

            if (this.ArcadecraftGame.IsMessageDialogEnabled() ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                this.ArcadecraftGame.IsConfirmationDialogEnabled() ||
                mState == Actions.MENU_SUBMENU_VIDEO_OPTIONS)
            {
                return;
            }

            // Reached only once no dialog is open, so the key code message flag clears on the
            // first options update after that message closes.
            mTheMessageBoxResultFromKeyCodeIsUp = false;

            // Back is read from the features interface mapping for key and button; widget 6 is the
            // close widget and does not need an initial click.
            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                this.ArcadecraftGame.GetLastWidgetClicked() == 6)
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                mState = Actions.MENU_MAIN_PANEL;
                this.ArcadecraftGame.SaveGameOptions();
                SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MAIN_MENU);
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_DOWN())
            {
                if (mCurrentOptionsMenuLineSelected < mTotalNumLines_OptionsMenu - 1)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                    mCurrentOptionsMenuLineSelected++;
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_UP())
            {
                if (mCurrentOptionsMenuLineSelected > 0)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                    mCurrentOptionsMenuLineSelected--;
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) || this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A) || this.ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick())
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                int line_idx = mCurrentOptionsMenuLineSelected;

                // Audio Options
                if (line_idx == 0)
                {
                    mCurrentAudioOptionsMenuLineSelected = 0;
                    mState = Actions.MENU_SUBMENU_AUDIO_OPTIONS;
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__AUDIO_OPTIONS);
                }
                // Video Options
                else if (line_idx == 1)
                {
                    // The top visible video mode is computed before SetupGUI, which then disables
                    // the widgets beyond the supported count.
                    mState = Actions.MENU_SUBMENU_VIDEO_OPTIONS;
                    mVideoResolutions.SetTopMostVideoIdxToDisplay();
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__VIDEO_OPTIONS);
                }
                // Key Code
                else if (line_idx == 2)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    // The key code screen is enabled without a GUI screen change; Update returns
                    // to the options panel when it closes.
                    mState = Actions.MENU_SUBMENU_ENTER_KEY_CODES;
                    mKeyCodes.Enable();
                }
                // Other Games
                else if (line_idx == 3)
                {
                    mState = Actions.MENU_SUBMENU_OTHER_GAMES;
                    mOtherGames.Enable();
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__OTHER_GAMES);
                }
                // Invert X Axis
                else if (line_idx == 4)
                {
                    // The explanation shows only the first time the option is turned on after
                    // Initialize; the preference is flipped whether or not it showed.
                    if (!mInvertXAxisMessageDisplayed)
                    {
                        if (!this.ArcadecraftGame.GetUserPreferences_InvertXAxis())
                        {
                            mInvertXAxisMessageDisplayed = true;
                            this.ArcadecraftGame.EnableMessageDialog("When using a controller,\nthis option inverts the X Axis for the\nright stick (RS) which is used to\ncontrol the in-game camera.", Arcadecraft.MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                        }
                    }
                    this.ArcadecraftGame.SetUserPreferences_InvertXAxis(!this.ArcadecraftGame.GetUserPreferences_InvertXAxis());
                }
                // Vibration
                else if (line_idx == 5)
                {
                    // Flips the vibration preference; when it turns on, a short pulse (0.3 left,
                    // 0.2 right, for 0.2 seconds) confirms it.
                    this.ArcadecraftGame.SetUserPreferences_ControllerVibration(!this.ArcadecraftGame.GetUserPreferences_ControllerVibration());

                    if (this.ArcadecraftGame.GetUserPreferences_ControllerVibration())
                    {
                        float left_vibration = 0.3f;
                        float right_vibration = 0.2f;
                        float length_of_vibration_in_seconds = 0.2f;
                        this.ArcadecraftGame.SetGamePadVibration(left_vibration, right_vibration, length_of_vibration_in_seconds);
                    }
                }
            }
        }

        #endregion

        public void StartNewGameAfterConfirmationPrompt(GameTime game_time)
        {
            StartNewGame(game_time);
        }

        /// <summary>
        /// Opens character select with its GUI screen and a fresh character select state; leaving
        /// it without starting returns to the New Game row.
        /// </summary>
        private void StartNewGame(GameTime game_time)
        {
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CHARACTER_SELECT);
            mState = Actions.MENU_CHARACTER_SELECT;
            mCharacterSelect.Reset();
        }

        #region DRAWING ROUTINES

        /// <summary>
        /// Draws the current screen, then the bottom row. After the first press that row holds
        /// button prompts and the MAIN MENU header; before it, a pulsing PRESS START or PRESS ENTER
        /// line.
        /// </summary>
        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            switch (mState)
            {
                case Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG:
                    {
                        mNameEntryDialog.DrawText(graphics, sprite_batch);

                        break;
                    }

                case Actions.MENU_SUBMENU_AUDIO_OPTIONS:
                    {
                        // Audio options draw on top of both the full menu and the options panel,
                        // so all three panels show side by side.
                        DrawFullMenu(graphics, sprite_batch);
                        DrawOptionsMenu(graphics, sprite_batch);
                        DrawSubMenu_AudioOptions(graphics, sprite_batch);
                        break;
                    }

                case Actions.MENU_SUBMENU_VIDEO_OPTIONS:
                    {
                        // The video screen draws over the full menu without the options panel.
                        DrawFullMenu(graphics, sprite_batch);

                        mVideoResolutions.DrawText(sprite_batch);

                        break;
                    }

                case Actions.MENU_SUBMENU_SCOREBOARDS:
                    {
                        DrawFullMenu(graphics, sprite_batch);

                        DrawSubMenu_Scoreboards(sprite_batch);

                        break;
                    }

                case Actions.MENU_SUBMENU_MILESTONES:
                    {
                        DrawFullMenu(graphics, sprite_batch);
                        DrawSubMenu_Milestones(sprite_batch);

                        break;
                    }


                case Actions.MENU_SUBMENU_CREDITS:
                    {
                        DrawFullMenu(graphics, sprite_batch);
                        mCredits.DrawText(graphics, sprite_batch);
                        break;
                    }

                case Actions.MENU_CHARACTER_SELECT:
                    {
                        DrawFullMenu(graphics, sprite_batch);
                        mCharacterSelect.DrawText(sprite_batch);
                        break;
                    }

                case Actions.MENU_SUBMENU_ENTER_KEY_CODES:
                    {
                        // Key code entry shows only the logo behind the key code screen, at its
                        // main menu height.
                        DrawArcadecraftLogo(sprite_batch, this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y);
                        mKeyCodes.DrawText(graphics, sprite_batch);
                        break;
                    }

                case Actions.MENU_SUBMENU_OTHER_GAMES:
                    {
                        mOtherGames.DrawText(sprite_batch);
                        break;
                    }

                case Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL:
                    {

                        break;
                    }

                case Actions.MENU_MAIN_PANEL:
                    {
                        DrawFullMenu(graphics, sprite_batch);
                        break;
                    }

                case Actions.MENU_OPTIONS_PANEL:
                    {
                        DrawFullMenu(graphics, sprite_batch);
                        DrawOptionsMenu(graphics, sprite_batch);
                        break;
                    }
            }

            float draw_pos_x = 0.0f;
            float draw_pos_y = 0.0f;

            if (mInitialButtonPressedOnCleanMenu)
            {
                // The prompt row is 74 pixels above the screen bottom; each prompt then picks its
                // own horizontal slot through the features interface.
                draw_pos_x = 65.0f;
                draw_pos_y = this.ArcadecraftGame.gScreenSize_Height - 74;

                // No prompts are drawn while the book keeper dialog is up.
                if (!this.ArcadecraftGame.IsBookKeeperDialogEnabled())
                {
                    DrawButton_A_SELECT(sprite_batch, draw_pos_x, draw_pos_y);

                    // The other-games screen shows only the Select prompt.
                    if (mState != Actions.MENU_SUBMENU_OTHER_GAMES)
                    {
                        DrawButton_B_BACK(sprite_batch);

                        if (this.mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG)
                        {
                            DrawButton_UPDOWN_LETTERS(sprite_batch);
                        }
                        else if (this.mState == Actions.MENU_CHARACTER_SELECT)
                        {
                            DrawButton_LEFTRIGHT_NAVIGATE(sprite_batch);
                        }
                        else if (mState != Actions.MENU_SUBMENU_ENTER_KEY_CODES)
                        {
                            // Up/Down is hidden while a message dialog is open.
                            if (!this.ArcadecraftGame.IsMessageDialogEnabled())
                            {
                                DrawButton_UPDOWN_NAVIGATE(sprite_batch);
                            }
                            else
                            {
                            }
                        }
                    }

                    if (this.mState == Actions.MENU_SUBMENU_AUDIO_OPTIONS)
                    {
                        if (!this.ArcadecraftGame.IsMessageDialogEnabled())
                        {
                            DrawButton_LEFTRIGHT_NAVIGATE(sprite_batch);
                        }
                        else
                        {

                        }
                    }

                    if (mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG)
                    {
                        DrawButton_BACKSPACE(sprite_batch);
                    }

                }

                // The header shows everywhere except the screens that cover the menu, and not
                // while the key code message is up.
                if (mState != Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG &&
                    mState != Actions.MENU_SUBMENU_ENTER_KEY_CODES &&
                    mState != Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL &&
                    mState != Actions.MENU_SUBMENU_OTHER_GAMES &&
                    !this.mTheMessageBoxResultFromKeyCodeIsUp)
                {
                    DrawSelectedControllerHUD(graphics, sprite_batch, this.ArcadecraftGame.mcFont_22);

                    // The larger 22-point font replaces the 17-point one whenever the game asks
                    // for high-definition text assets.
                    SpriteFont font = this.ArcadecraftGame.mcFont_17;
                    if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
                    {
                        font = this.ArcadecraftGame.mcFont_22;
                    }

                    draw_pos_x = MAIN_MENU_HEADER_TEXT_X;
                    draw_pos_y = MAIN_MENU_HEADER_TEXT_Y;

                    string draw_string = "MAIN MENU"; 

                    int pos_x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * draw_pos_x));
                    int pos_y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));
                    this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, draw_string, new Vector2((float)pos_x, (float)pos_y), Color.White);
                }
                else if (this.mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG)
                {
                    // In name entry, the Done prompt takes the 0.58 slot.
                    float button_x_offset = 0.58f;
                    this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NameEntryDone, button_x_offset, Color.White);
                }
            }
            else
            {
                // The press-start line pulses with the same alpha as the selector.
                Color color = Color.White;
                color.A = (byte)mFESelectorTransparency;

                string press_start_message = "PRESS START";
                if (this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard)
                {
                    press_start_message = "PRESS ENTER";
                }

                draw_pos_y = this.ArcadecraftGame.gScreenSize_Height * PRESS_START_MESSAGE_POS_Y;

                // Centered by measuring the text: at 1280 pixels wide with a 200-pixel string, x =
                // 640 - 100 = 540.
                draw_pos_x = this.ArcadecraftGame.gScreenSize_Width / 2f;
                Vector2 text_width = this.ArcadecraftGame.mcFont_17.MeasureString(press_start_message);
                Vector2 position = new Vector2((float)draw_pos_x, (float)draw_pos_y);
                position.X = position.X - text_width.X / 2;

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, this.ArcadecraftGame.mcFont_17, press_start_message, position, color);
            }
        }

        /// <summary>
        /// Converts fractional screen coordinates to pixels and draws the close box at its
        /// resolution-scaled size.
        /// </summary>
        public void DrawCloseBoxWidget(SpriteBatch sprite_batch, float screen_x_pos, float screen_y_pos)
        {
            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCloseBoxTexure.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCloseBoxTexure.Width);

            int draw_pos_x = (int)(this.ArcadecraftGame.gScreenSize_Width * screen_x_pos);
            int draw_pos_y = (int)(this.ArcadecraftGame.gScreenSize_Height * screen_y_pos);
            sprite_batch.Draw(mCloseBoxTexure, new Rectangle(draw_pos_x, draw_pos_y, width, height), default(Rectangle?), Color.White);
        }

        public bool IsInitialButtonPressedOnCleanMenu()
        {
            return this.mInitialButtonPressedOnCleanMenu;
        }

        /// <summary>
        /// Draws the logo, then, once the menu is live, the main panel, selector, visible lines,
        /// ticker tape and company logo, and recounts the visible lines for navigation.
        /// </summary>
        private void DrawFullMenu(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            // Pins the logo to its main menu height, overriding the value Update slides, so the
            // full menu always draws the logo there.
            mArcadecraftLogoMoving_Y = this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y;

            if (mArcadecraftLogoMoving_Y > this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y)
            {
                DrawArcadecraftLogo(sprite_batch, mArcadecraftLogoMoving_Y);
            }
            else
            {
                DrawArcadecraftLogo(sprite_batch, this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y);
                mArcadecraftLogoMoving_Y = this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__MAIN_MENU_Y;
            }

            // Before the first press, with free camera on, or while the key code message is up,
            // only the logo is drawn.
            if (!mInitialButtonPressedOnCleanMenu)
            {
                return;
            }

            if (this.ArcadecraftGame.IsFreeCamActive())
            {
                return;
            }

            if (this.mTheMessageBoxResultFromKeyCodeIsUp)
            {
                return;
            }

            DrawMainMenuPanel(sprite_batch);

            int x = 0;
            int y = 0;
            float draw_pos_y = 0.0f;

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * FULL_MENU_SELECTOR_POSITION_X));

            // Selector height comes from the highlighted row: row 2 at 0.043 spacing gives 0.487 +
            // 0.086 = 0.573, or 412 pixels at 720 high.
            draw_pos_y = FULL_MENU_SELECTOR_POSITION_Y + (mCurrentFullMenuLineSelected * mTextLineCarriageAmount);
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));

            bool no_pulsing = false;

            // The selector pulses only while the main panel takes input; under a sub-screen it is
            // held at alpha 60.
            if ( this.mState != MainMenu.Actions.MENU_MAIN_PANEL)
            {
                no_pulsing = true;
            }
            DrawFESelector_MenuPanels(sprite_batch, x, y, no_pulsing);

            SpriteFont font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * FULL_MENU_TEXT_POSITION_X));
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * FULL_MENU_TEXT_POSITION_Y));
            draw_pos_y = 0.0f;

            // Counting restarts each draw; blank and null slots add no row, so rows stay packed
            // with no gaps.
            mTotalNumLines_FullMenu = 0;
            for (int i = 0; i < MAX_MENU_LINES; i++)
            {
                if (mMainMenuStrings[i] == null || mMainMenuStrings[i] == "")
                {
                    continue;
                }

                Color text_color = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;

                int line_idx = 0;
                if (this.ArcadecraftGame.GetArcadeName() == "" && !mStartingNewGameOverAnotherGame)
                {
                    line_idx = 1;
                }

                text_color = Color.White;

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, (string)mMainMenuStrings[i], new Vector2((float)x, (float)y), text_color);

                // The next row's pixel y is the height times 0.492 plus rows times spacing: after
                // one row at 0.05, 0.542 x 720 = 390.
                mTotalNumLines_FullMenu += 1;
                y = (int)(FULL_MENU_TEXT_POSITION_Y + (mTotalNumLines_FullMenu * mTextLineCarriageAmount));

                draw_pos_y = FULL_MENU_TEXT_POSITION_Y + (mTotalNumLines_FullMenu * mTextLineCarriageAmount);
                y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));
            }

            // Ticker Tape
            mTickerTape.DrawText(sprite_batch);

            DrawCompanyLogo(sprite_batch);
        }

        /// <summary>
        /// Draws the options panel, its selector, the OPTIONS header, its six lines, the two toggle
        /// boxes with their ticks, and the close box. Skipped with free camera on or while the key
        /// code message is up.
        /// </summary>
        private void DrawOptionsMenu(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (this.ArcadecraftGame.IsFreeCamActive())
            {
                return;
            }

            if (mTheMessageBoxResultFromKeyCodeIsUp)
            {
                return;
            }

            DrawOptionsMenuPanel(sprite_batch);

            int x = 0;
            int y = 0;
            float draw_pos_x = 0.0f;
            float draw_pos_y = 0.0f;

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * OPTIONS_MENU_SELECTOR_POSITION_X));
            // Options rows always use the 0.05 spacing: row 3 gives 0.487 + 0.15 = 0.637, or 458
            // pixels at 720 high.
            draw_pos_y = OPTIONS_MENU_SELECTOR_POSITION_Y + (mCurrentOptionsMenuLineSelected * TEXT_LINE_CARRIAGE__FULL_GAME);
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));


            bool no_pulsing = false;

            // The selector pulses only while the options panel takes input.
            if ( this.mState != MainMenu.Actions.MENU_OPTIONS_PANEL)
            {
                no_pulsing = true;
            }

            DrawFESelector_MenuPanels(sprite_batch, x, y, no_pulsing);

            SpriteFont font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            draw_pos_x = OPTIONS_MENU_TEXT_HEADER_X;
            draw_pos_y = OPTIONS_MENU_TEXT_HEADER_Y;

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * draw_pos_x));
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));
            // The header text is slot 4 of the main menu, so relabeling that slot also changes
            // this header.
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, mMainMenuStrings[4], new Vector2((float)x, (float)y), Color.White);

            draw_pos_y = 0.0f;
            mTotalNumLines_OptionsMenu = 0;

            draw_pos_x = OPTIONS_MENU_TEXT_POSITION_X;
            draw_pos_y = OPTIONS_MENU_TEXT_POSITION_Y;
            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * draw_pos_x));
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));

            for (int i = 0; i < MAX_MENU_LINES; i++)
            {
                if (mOptionsMenuStrings[i] == null || mOptionsMenuStrings[i] == "")
                {
                    continue;
                }

                Color text_color = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;

                int line_idx = 0;
                line_idx = 0;
                int row_idx = i - line_idx;
                if (row_idx < 0)
                {
                    row_idx = 0;
                }



                text_color = Color.White;

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, (string)mOptionsMenuStrings[i], new Vector2((float)x, (float)y), text_color);

                mTotalNumLines_OptionsMenu += 1;
                // Later rows are placed from FULL_MENU_TEXT_POSITION_Y, which has the same 0.492
                // value as OPTIONS_MENU_TEXT_POSITION_Y used for the first row, so the spacing
                // stays even.
                y = (int)(FULL_MENU_TEXT_POSITION_Y + (mTotalNumLines_OptionsMenu * TEXT_LINE_CARRIAGE__FULL_GAME));

                draw_pos_y = FULL_MENU_TEXT_POSITION_Y + (mTotalNumLines_OptionsMenu * TEXT_LINE_CARRIAGE__FULL_GAME);
                y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));
            }


            // One scaled size serves both boxes, since they share a texture.
            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCheckmarkBoxTexure.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCheckmarkBoxTexure.Width);

            draw_pos_x = OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_BOX_POS_X;
            draw_pos_y = OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_BOX_POS_Y;
            x = (int)(this.ArcadecraftGame.gScreenSize_Width * draw_pos_x);
            y = (int)(this.ArcadecraftGame.gScreenSize_Height * draw_pos_y);
            sprite_batch.Draw(mCheckmarkBoxTexure, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);

            draw_pos_x = OPTIONS_MENU_VIBRATION__CHECKMARK_BOX_POS_X;
            draw_pos_y = OPTIONS_MENU_VIBRATION__CHECKMARK_BOX_POS_Y;
            x = (int)(this.ArcadecraftGame.gScreenSize_Width * draw_pos_x);
            y = (int)(this.ArcadecraftGame.gScreenSize_Height * draw_pos_y);
            sprite_batch.Draw(mCheckmarkBoxTexure, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);


            height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCheckmarkTexure.Height);
            width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCheckmarkTexure.Width);

            // Ticks appear only for preferences that are on, read fresh from the game each frame.
            if (this.ArcadecraftGame.GetUserPreferences_InvertXAxis())
            {
                draw_pos_x = OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_POS_X;
                draw_pos_y = OPTIONS_MENU_INVERT_Y_AXIS__CHECKMARK_POS_Y;
                x = (int)(this.ArcadecraftGame.gScreenSize_Width * draw_pos_x);
                y = (int)(this.ArcadecraftGame.gScreenSize_Height * draw_pos_y);
                sprite_batch.Draw(mCheckmarkTexure, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);
            }

            if (this.ArcadecraftGame.GetUserPreferences_ControllerVibration())
            {
                draw_pos_x = OPTIONS_MENU_VIBRATION__CHECKMARK_POS_X;
                draw_pos_y = OPTIONS_MENU_VIBRATION__CHECKMARK_POS_Y;
                x = (int)(this.ArcadecraftGame.gScreenSize_Width * draw_pos_x);
                y = (int)(this.ArcadecraftGame.gScreenSize_Height * draw_pos_y);
                sprite_batch.Draw(mCheckmarkTexure, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);
            }

            DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
        }

        /// <summary>
        /// Scoreboard content, ticker debug text, then a header taken from slot 2 (HIGHSCORES).
        /// </summary>
        private void DrawSubMenu_Scoreboards(SpriteBatch sprite_batch)
        {
            this.mScoreboards.DrawText(sprite_batch);
            mTickerTape.DrawDebugText(sprite_batch);

            int x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * SCOREBOARD_MENU_TEXT_HEADER_X));
            int y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * SCOREBOARD_MENU_TEXT_HEADER_Y));

            SpriteFont font = this.ArcadecraftGame.mcFont_17;

            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, mMainMenuStrings[2], new Vector2((float)x, (float)y), Color.White);
        }

        private void DrawSubMenu_Milestones(SpriteBatch sprite_batch)
        {
            this.ArcadecraftGame.DrawText_Achievements(sprite_batch);
            mTickerTape.DrawDebugText(sprite_batch);
        }

        /// <summary>
        /// Returns false before Initialize has created the scoreboards; otherwise asks them about
        /// the given game mode list index.
        /// </summary>
        public bool IsUserInScoreboard( int listIndex_gameMode )
        {
            if (this.mScoreboards == null)
            {
                return false;
            }
            return mScoreboards.IsUserInScoreboard(listIndex_gameMode);
        }

        /// <summary>
        /// Draws the audio panel, its header, selector and labels, then lets mAudio_Options draw
        /// its own values over them.
        /// </summary>
        private void DrawSubMenu_AudioOptions(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            DrawAudioMenuPanel(sprite_batch);

            int x = 0;
            int y = 0;
            SpriteFont font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            float draw_pos_y = 0.0f;

            mTotalNumLines_AudioOptionsMenu = 0;

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * OPTIONS_TEXT_HEADER_X));
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * AUDIO_OPTIONS_TEXT_HEADER_Y));
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "AUDIO OPTIONS", new Vector2((float)x, (float)y), Color.White);

            x = 0;
            y = 0;
            draw_pos_y = 0.0f;

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * AUDIO_OPTIONS_MENU_SELECTOR_POSITION_X));
            draw_pos_y = AUDIO_OPTIONS_MENU_SELECTOR_POSITION_Y + (mCurrentAudioOptionsMenuLineSelected * TEXT_LINE_CARRIAGE__FULL_GAME);
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));

            bool no_pulsing = false;
            if ( this.mState != MainMenu.Actions.MENU_SUBMENU_AUDIO_OPTIONS)
            {
                no_pulsing = true;
            }

            DrawFESelector_AudioOptionPanel(sprite_batch, x, y, no_pulsing);

            draw_pos_y = 0.0f;
            mTotalNumLines_OptionsMenu = 0;

            x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * AUDIO_OPTIONS_MENU_TEXT_POSITION_X));
            y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * FULL_MENU_TEXT_POSITION_Y));

            // Only null slots are skipped here, unlike the other menus, so an empty string would
            // still take a row and count toward mTotalNumLines_AudioOptionsMenu.
            for (int i = 0; i < MAX_MENU_LINES; i++)
            {
                if (mAudioOptionsMenuStrings[i] == null)
                {
                    continue;
                }

                Color text_color = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;

                text_color = Color.White;

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, (string)mAudioOptionsMenuStrings[i], new Vector2((float)x, (float)y), text_color);

                mTotalNumLines_AudioOptionsMenu += 1;
                y = (int)(FULL_MENU_TEXT_POSITION_Y + (mTotalNumLines_AudioOptionsMenu * TEXT_LINE_CARRIAGE__FULL_GAME));

                draw_pos_y = FULL_MENU_TEXT_POSITION_Y + (mTotalNumLines_AudioOptionsMenu * TEXT_LINE_CARRIAGE__FULL_GAME);
                y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * draw_pos_y));
            }

            mAudio_Options.DrawText(sprite_batch);
        }

        /// <summary>
        /// Public selector draw at pixel coordinates, always using the current pulse alpha.
        /// </summary>
        public void DrawFESelector(SpriteBatch sprite_batch, int x_pos, int y_pos)
        {
            Color color = Color.White;
            color.A = (byte)mFESelectorTransparency;

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mFE_Selector.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mFE_Selector.Width);

            sprite_batch.Draw(mFE_Selector, new Rectangle(x_pos, y_pos, width, height), default(Rectangle?), color);
        }

        /// <summary>
        /// Pixel coordinates arrive as floats and are truncated; a selector not taking input draws
        /// at the fixed alpha 60.
        /// </summary>
        private void DrawFESelector_MenuPanels(SpriteBatch sprite_batch, float x_pos, float y_pos, bool no_pulsing)
        {
            Color color = Color.White;
            if (no_pulsing)
            {
                color.A = (byte)MIN_FE_SELECTOR_TRANSPARENCY;
            }
            else
            {
                color.A = (byte)mFESelectorTransparency;
            }

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(this.mFE_Selector_MenuPanels.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(this.mFE_Selector_MenuPanels.Width);

            sprite_batch.Draw(this.mFE_Selector_MenuPanels, new Rectangle((int)x_pos, (int)y_pos, width, height), default(Rectangle?), color);
        }

        /// <summary>
        /// Same as DrawFESelector_MenuPanels with the narrower audio selector texture.
        /// </summary>
        private void DrawFESelector_AudioOptionPanel(SpriteBatch sprite_batch, float x_pos, float y_pos, bool no_pulsing)
        {
            Color color = Color.White;
            if (no_pulsing)
            {
                color.A = (byte)MIN_FE_SELECTOR_TRANSPARENCY;
            }
            else
            {
                color.A = (byte)mFESelectorTransparency;
            }

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(this.mFE_Selector_AudioOptionPanel.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(this.mFE_Selector_AudioOptionPanel.Width);

            sprite_batch.Draw(this.mFE_Selector_AudioOptionPanel, new Rectangle((int)x_pos, (int)y_pos, width, height), default(Rectangle?), color);
        }

        /// <summary>
        /// The slot comes from the state, not from the arguments: 0.05 normally. It is grayed to
        /// alpha 96 on screens where Select does nothing (scoreboards, milestones, credits) and not
        /// drawn in name entry.
        /// </summary>
        public void DrawButton_A_SELECT(SpriteBatch sprite_batch, float start_X_pos, float start_Y_pos)
        {
            Color tint_color = Color.White;

            bool should_gray_out = false;

            if (
                this.mState == Actions.MENU_SUBMENU_SCOREBOARDS ||
                this.mState == Actions.MENU_SUBMENU_MILESTONES ||
                this.mState == Actions.MENU_SUBMENU_CREDITS
                )
            {
                should_gray_out = true;
            }

            if (this.mState == Actions.MENU_SUBMENU_SCOREBOARDS)
            {
                should_gray_out = true;
            }

            if (should_gray_out)
            {
                tint_color.A = 96;
            }

            if (this.mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG)
            {
                return;
            }

            if (mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG)
            {
                start_X_pos = 0.25f;
            }
            else
            {
                start_X_pos = 0.05f;
            }

            this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Select, start_X_pos, tint_color);
        }

        /// <summary>
        /// Hidden on the main panel, where there is nothing to go back to, and in name entry;
        /// grayed during the book keeper tutorial.
        /// </summary>
        public void DrawButton_B_BACK(SpriteBatch sprite_batch)
        {
            if (this.mState == Actions.MENU_MAIN_PANEL)
            {
                return;
            }

            Color tint_color = Color.White;

            bool should_gray_out = false;

            if (
                this.mState == Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL
            )
            {
                should_gray_out = true;
            }

            if (should_gray_out)
            {
                tint_color.A = 96;
            }

            if (this.mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG)
            {
                return;
            }


            float button_pos_x = 0.25f;

            this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, button_pos_x, tint_color);
        }

        /// <summary>
        /// Takes the 0.25 slot on the main panel, where Back is not drawn, and 0.39 elsewhere;
        /// grayed on screens without line navigation.
        /// </summary>
        public void DrawButton_UPDOWN_NAVIGATE(SpriteBatch sprite_batch)
        {
            Color tint_color = Color.White;

            bool should_gray_out = false;

            if (
                this.mState == Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL ||
                this.mState == Actions.MENU_SUBMENU_MILESTONES ||
                this.mState == Actions.MENU_SUBMENU_ENTER_KEY_CODES ||
                this.mState == Actions.MENU_SUBMENU_CREDITS
                )
            {
                should_gray_out = true;
            }

            if (should_gray_out)
            {
                tint_color.A = 96;
            }

            float button_pos_x = 0.39f;
            if (this.mState == Actions.MENU_MAIN_PANEL)
            {
                button_pos_x = 0.25f;
            }
            this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, button_pos_x, tint_color);
        }

        /// <summary>
        /// Placed at 0.05, the Select slot, which name entry leaves empty.
        /// </summary>
        public void DrawButton_UPDOWN_LETTERS(SpriteBatch sprite_batch)
        {
            Color tint_color = Color.White;

            bool should_gray_out = false;

            if (
                this.mState == Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL
            )
            {
                should_gray_out = true;
            }

            if (should_gray_out)
            {
                tint_color.A = 96;
            }

            float button_pos_x = TEXT_LINE_CARRIAGE__FULL_GAME;
            this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_CycleLetters, button_pos_x, tint_color);
        }

        /// <summary>
        /// Moves to 0.39 in character select, where Up/Down is not drawn, and uses 0.58 elsewhere.
        /// </summary>
        public void DrawButton_LEFTRIGHT_NAVIGATE(SpriteBatch sprite_batch)
        {
            Color tint_color = Color.White;

            bool should_gray_out = false;

            if (
                this.mState == Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL
            )
            {
                should_gray_out = true;
            }

            if (should_gray_out)
            {
                tint_color.A = 96;
            }

            float button_pos_x = 0.58f;
            if (this.mState == Actions.MENU_CHARACTER_SELECT)
            {
                button_pos_x = 0.39f;
            }
            this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateLeftRight, button_pos_x, tint_color);
        }

        /// <summary>
        /// Placed at 0.25, the Back slot, which name entry leaves empty.
        /// </summary>
        public void DrawButton_BACKSPACE(SpriteBatch sprite_batch)
        {
            Color tint_color = Color.White;
            bool should_gray_out = false;

            float button_pos_x = 0.25f;

            this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NameEntryBackspace, button_pos_x, tint_color);
        }

        private void DrawSelectedControllerHUD(GraphicsDeviceManager graphics, SpriteBatch sprite_batch, SpriteFont font)
        {
        }

        /// <summary>
        /// Centered horizontally at the given fraction of screen height, except in the game's main
        /// menu state, where it is drawn at the top-left corner.
        /// </summary>
        public void DrawArcadecraftLogo(SpriteBatch sprite_batch, float y_start_pos)
        {
            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mArcadecraftLogo.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mArcadecraftLogo.Width);

            int draw_pos_x = (int)(this.ArcadecraftGame.SCREEN_WIDTH_CENTER - (width / 2));
            int draw_pos_y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * y_start_pos));

            if (this.ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU)
            {
                draw_pos_x = 0;
                draw_pos_y = 0;
            }

            sprite_batch.Draw(mArcadecraftLogo, new Rectangle(draw_pos_x, draw_pos_y, width, height), default(Rectangle?), Color.White);
        }

        /// <summary>
        /// Drawn at its fixed corner on every screen except character select.
        /// </summary>
        private void DrawCompanyLogo(SpriteBatch sprite_batch)
        {
            if (this.mState != Actions.MENU_CHARACTER_SELECT)
            {
                int x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * COMPANY_LOGO_START_POSITION_X));
                int y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * COMPANY_LOGO_START_POSITION_Y));

                int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mFirebaseLogo.Height);
                int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mFirebaseLogo.Width);
                sprite_batch.Draw(mFirebaseLogo, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);
            }
        }

        /// <summary>
        /// The three panel draws scale their texture for the resolution and place it at fractional
        /// coordinates; the options panel uses the main panel's height constant.
        /// </summary>
        private void DrawMainMenuPanel(SpriteBatch sprite_batch)
        {
            int x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * MAIN_MENU_PANEL_X));
            int y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * MAIN_MENU_PANEL_Y));

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mMainMenuPanel.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mMainMenuPanel.Width);

            sprite_batch.Draw(mMainMenuPanel, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);
        }

        private void DrawOptionsMenuPanel(SpriteBatch sprite_batch)
        {
            int x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * OPTIONS_MENU_PANEL_X));
            int y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * MAIN_MENU_PANEL_Y));

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSubMenuPanel.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSubMenuPanel.Width);

            sprite_batch.Draw(mSubMenuPanel, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);
        }

        private void DrawAudioMenuPanel(SpriteBatch sprite_batch)
        {
            int x = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * AUDIO_MENU_PANEL_X));
            int y = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * AUDIO_MENU_PANEL_Y));

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSubMenuPanelBig.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSubMenuPanelBig.Width);

            sprite_batch.Draw(mSubMenuPanelBig, new Rectangle(x, y, width, height), default(Rectangle?), Color.White);
        }

        #endregion

        #region NAME ENTRY METHODS

        /// <summary>
        /// Enters name entry and enables the dialog; Update then drives it until ProcessInput
        /// returns false.
        /// </summary>
        public void EnableNameEntry()
        {
            mState = MainMenu.Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG;
            mNameEntryDialog.Enable();
        }

        /// <summary>
        /// Clears and closes the dialog, then returns to the options panel with its highlight kept.
        /// </summary>
        public void CancelNameEntry()
        {
            mNameEntryDialog.Reset();
            mNameEntryDialog.Disable();

            ResetToOptionsMenu();
        }

        public bool IsNameEntryState()
        {
            return (mState == Actions.MENU_SUBMENU_NAME_ENTRY_DIALOG);
        }

        public bool IsBookKeeperTutorialState()
        {
            return (mState == Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL);
        }

        /// <summary>
        /// Lets outside code park the menu in the tutorial state, where Update does nothing.
        /// </summary>
        public void SetBookKeeperTutorialState()
        {
            mState = MainMenu.Actions.MENU_SUBMENU_BOOK_KEEPER_TUTORIAL;
        }

        #endregion

        #region MISC ROUTINES

        public bool ResumeGameOptionSelected()
        {
            return mResumeGameOptionSelected;
        }

        /// <summary>
        /// Clears the name entry and removes all arcade machines from the game.
        /// </summary>
        public void SetMainMenuFreshFromASaveGame(GameTime game_time)
        {
            mNameEntryDialog.Reset();

            this.ArcadecraftGame.RemoveAllArcadeMachines();
        }

        /// <summary>
        /// Key code lookups forward to the key code screen.
        /// </summary>
        public string GetKeyCode_ForMachine(int machines_store_index)
        {
            return mKeyCodes.GetKeyCode_ForMachine(machines_store_index);
        }

        public string GetKeyCode_ForXboxOneUnlockFeature()
        {
            return mKeyCodes.GetKeyCode_ForXboxOneUnlockFeature();
        }

        public Scoreboards GetScoreboards()
        {
            return mScoreboards;
        }

        public Texture2D GetScoreboardTexture()
        {
            return mScoreboards.GetScoreboardTexture();
        }

        public Texture2D GetCheckmarkBoxTexture()
        {
            return mCheckmarkBoxTexure;
        }

        public Texture2D GetCheckMarkTexture()
        {
            return mCheckmarkTexure;
        }

        public void HideAllOutsideLetters()
        {
            mNameEntryDialog.HideAllOutsideLetters();
        }

        public void ShowAllOutsideLetters()
        {
            mNameEntryDialog.ShowAllOutsideLetters();
        }

        public void ForceLettersToMatchArcadeName()
        {
            mNameEntryDialog.ForceLettersToMatchArcadeName();
        }

        /// <summary>
        /// Reads or writes the MENU header, then hands the same reader or writer to the name entry
        /// dialog. The writer is used when it is not null, otherwise the reader, so saving and
        /// loading follow the same order. A failed write, a failed read or a header mismatch
        /// returns false before the dialog's data is touched.
        /// </summary>
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            // Write a write header.
            bool result = false;
            string header = "MENU";

            try
            {
                if (writer != null)
                {
                    writer.Write(header);
                    result = true;
                }
                else
                {
                    string str = reader.ReadString();
                    if (str == header)
                    {
                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }

            // The name entry dialog serializes only after the header succeeds, so its data always
            // follows the MENU marker.
            if (result)
            {
                result = mNameEntryDialog.Serialize(reader, writer, version_number);
            }

            if (result)
            {
            }

            return result;
        }

        #endregion


    }
}
