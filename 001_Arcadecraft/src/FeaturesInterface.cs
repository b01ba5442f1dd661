/*
 * Holds one fixed description per on-screen input prompt. Each description pairs a gamepad button
 * and a keyboard key with the textures, message strings and label used to show them, and drawing
 * is handed to a ButtonsUI instance this object owns. Initialize must run first: it stores the
 * game, creates and loads ButtonsUI, then fills every feature struct. Until then mButtonsUI is
 * null, so the draw and content methods would throw. Callers pass one of the public feature
 * structs to DrawButton or DrawButtonInSlot, which forward it with a position to
 * ButtonsUI.DrawButton, and content reloads after a resolution change go through the same
 * ButtonsUI.LoadContent path.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;

using DPSF;

namespace Arcadecraft
{
    //***************************************************************
    // HOW TO ADD NEW BUTTON FEATURES:
    //
    // 2. Add in FeaturesInterface a public struct tFeaturesInterfaceInfo for the feature
    // 3. Add in FeaturesInterface a const string BUTTON_FEATURE_TEXT__BACK for the text if this is a feature with text
    // 4. Add in FeaturesInterface instance of the public struct tFeaturesInterfaceInfo feature 
    // mFeaturesInterface_Back
    // 5. Add in FeaturesInterface::Initialize() instantiation of the public struct tFeaturesInterfaceInfo feature
    // mFeaturesInterface_Back.mButton = Buttons.???;
    // mFeaturesInterface_Back.mKey = Keys.???;
    // mFeaturesInterface_Back.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_???;
    // mFeaturesInterface_Back.mControllerMessageString = "??? Button";
    // mFeaturesInterface_Back.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__???;
    // mFeaturesInterface_Back.mKeyString = "????";
    // mFeaturesInterface_Back.mKeyboardMessageString = "??? Key";
    // mFeaturesInterface_Back.mFeatureText = "????";
    //***************************************************************

    public class FeaturesInterface
    {
        //***************************************************************
        // CONSTS
        //***************************************************************
        public const string BUTTON_FEATURE_TEXT__NO_TEXT						= "";
        /// <summary>
        /// Label strings assigned to mFeatureText in Initialize. Several features reuse one
        /// constant, and some values repeat across constants, such as the two NAVIGATE entries and
        /// the two BACK entries.
        /// </summary>
        public const string BUTTON_FEATURE_TEXT__SELECT							= "SELECT";
        public const string BUTTON_FEATURE_TEXT__BACK							= "BACK";
        public const string BUTTON_FEATURE_TEXT__CONTINUE						= "CONTINUE";
        public const string BUTTON_FEATURE_TEXT__CYCLE_LETTERS					= "LETTERS";
        public const string BUTTON_FEATURE_TEXT__EMPTY_COINS					= "EMPTY";
        public const string BUTTON_FEATURE_TEXT__BUY							= "BUY";
        public const string BUTTON_FEATURE_TEXT__MAIN_MENU						= "MAIN MENU";
        public const string BUTTON_FEATURE_TEXT__MODIFY							= "MODIFY";
        public const string BUTTON_FEATURE_TEXT__NAVIGATE_UP_DOWN				= "NAVIGATE";
        public const string BUTTON_FEATURE_TEXT__NAVIGATE_LEFT_RIGHT			= "NAVIGATE";
        public const string BUTTON_FEATURE_TEXT__PICKUP_OBJECT					= "PICKUP";
        public const string BUTTON_FEATURE_TEXT__DROP_OBJECT					= "DROP";
        public const string BUTTON_FEATURE_TEXT__ROTATE_OBJECT					= "ROTATE";
        public const string BUTTON_FEATURE_TEXT__PICKUP_ANGRY_GAMER				= "PICKUP!";
        public const string BUTTON_FEATURE_TEXT__ENABLE_MACHINE_INFO			= "DETAILS";
        public const string BUTTON_FEATURE_TEXT__DISABLE_MACHINE_DETAILS		= "BACK";
        public const string BUTTON_FEATURE_TEXT__FILTER							= "FILTER";
        public const string BUTTON_FEATURE_TEXT__NAME_ENTRY_DONE				= "DONE";
        public const string BUTTON_FEATURE_TEXT__NAME_ENTRY_BACKSPACE			= "BACKSPACE";

        //***************************************************************
        // MEMBER VARIABLES
        //***************************************************************
        private ArcadecraftGame arcadecraft_game = null;
        /// <summary>
        /// Set by Initialize. DrawButtonInSlot reads gScreenSize_Width through it, so it must be
        /// non-null before any slot drawing.
        /// </summary>
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Created and loaded in Initialize and owned by this object. Every draw and content call
        /// delegates to it, so those calls fail while it is still null, before Initialize has run.
        /// </summary>
        private ButtonsUI mButtonsUI = null;

		//***************************************************************
		// FEATURES
		//***************************************************************
		public struct tFeaturesInterfaceInfo
        {
            /// <summary>
            /// Gamepad button and keyboard key for the prompt. For paired directions such as
            /// up/down, left/right or the two shoulders, only one member of the pair is stored
            /// here, while the texture enum shows both.
            /// </summary>
            public Buttons mButton;
            public Keys mKey;

            /// <summary>
            /// Selects which controller texture ButtonsUI draws, alongside a readable name of that
            /// control.
            /// </summary>
            public ButtonsUI.eButtons		mButtonTextureEnum;
            public string		            mControllerMessageString;

            /// <summary>
            /// Keyboard-side display data: a texture size choice, a short caption and a readable
            /// key name. Features in this class use SMALL, MEDIUM or LARGE.
            /// </summary>
            public ButtonsUI.eKeyTextureSize		mKeyTextureSize;
            public string		                    mKeyString;
            public string		                    mKeyboardMessageString;

            /// <summary>
            /// Label shown with the prompt, usually one of the BUTTON_FEATURE_TEXT__ constants;
            /// several features set it to BUTTON_FEATURE_TEXT__NO_TEXT.
            /// </summary>
            public string       mFeatureText;
        };

        /// <summary>
        /// One public struct per feature, filled in Initialize. Because these are fields rather
        /// than properties, Initialize can assign their members in place; a property would return a
        /// copy of the struct, and those member assignments would not compile. Passing one to a
        /// draw method also copies it, so the callee cannot change these fields.
        /// </summary>
        public tFeaturesInterfaceInfo mFeaturesInterface_Continue;
        public tFeaturesInterfaceInfo mFeaturesInterface_Continue_NoText;
        public tFeaturesInterfaceInfo mFeaturesInterface_Back;
        public tFeaturesInterfaceInfo mFeaturesInterface_EmptyCoins;
        public tFeaturesInterfaceInfo mFeaturesInterface_EnableMachineInfo;
        public tFeaturesInterfaceInfo mFeaturesInterface_DisableMachineInfo;
        public tFeaturesInterfaceInfo mFeaturesInterface_Select;
        public tFeaturesInterfaceInfo mFeaturesInterface_CycleLetters;
        public tFeaturesInterfaceInfo mFeaturesInterface_Buy;
        public tFeaturesInterfaceInfo mFeaturesInterface_MainMenu;
        public tFeaturesInterfaceInfo mFeaturesInterface_Modify;
        public tFeaturesInterfaceInfo mFeaturesInterface_NavigateUpDown;
        public tFeaturesInterfaceInfo mFeaturesInterface_NavigateLeftRight;
        public tFeaturesInterfaceInfo mFeaturesInterface_PickupObject;
        public tFeaturesInterfaceInfo mFeaturesInterface_DropObject;
        public tFeaturesInterfaceInfo mFeaturesInterface_RotateObject;
        public tFeaturesInterfaceInfo mFeaturesInterface_PickupAngryGamer;
        public tFeaturesInterfaceInfo mFeaturesInterface_FilterScoreboards;
        public tFeaturesInterfaceInfo mFeaturesInterface_NameEntryDone;
        public tFeaturesInterfaceInfo mFeaturesInterface_NameEntryBackspace;

        /// <summary>
        /// Camera prompts, all labelled with BUTTON_FEATURE_TEXT__NO_TEXT and bound to thumbstick
        /// directions and the I, J, K and L keys.
        /// </summary>
        public tFeaturesInterfaceInfo mFeaturesInterface_GameplayCamera_SelectNext;
        public tFeaturesInterfaceInfo mFeaturesInterface_GameplayCamera_SelectPrevious;
        public tFeaturesInterfaceInfo mFeaturesInterface_GameplayCamera_PanUp;
        public tFeaturesInterfaceInfo mFeaturesInterface_GameplayCamera_PanDown;

        //***************************************************************
        // MEMBER FUNCTIONS
        //***************************************************************
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            // Stored first because ButtonsUI.Initialize below receives the game through this
            // property.
            this.ArcadecraftGame = arcadecraft_game;

            // ButtonsUI is created, initialized with the game, then loaded, in this order, before
            // any feature can be drawn. A later call to this class's LoadContent calls
            // ButtonsUI.LoadContent again.
            mButtonsUI = new ButtonsUI();
            mButtonsUI.Initialize(this.ArcadecraftGame);
            mButtonsUI.LoadContent();

			// Continue, Select, Buy, PickupObject, DropObject and PickupAngryGamer all use the A
			// button, the Enter key, the A texture and the SMALL key texture; they differ only in
			// mFeatureText.
			mFeaturesInterface_Continue.mButton = Buttons.A;
			mFeaturesInterface_Continue.mKey = Keys.Enter;

			mFeaturesInterface_Continue.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_Continue.mControllerMessageString = "A Button";
			
			mFeaturesInterface_Continue.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_Continue.mKeyString = "";
			mFeaturesInterface_Continue.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_Continue.mFeatureText = BUTTON_FEATURE_TEXT__CONTINUE;




			// Same bindings and display fields as Continue, differing only in its label constant.
			mFeaturesInterface_Continue_NoText.mButton = Buttons.A;
			mFeaturesInterface_Continue_NoText.mKey = Keys.Enter;

			mFeaturesInterface_Continue_NoText.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_Continue_NoText.mControllerMessageString = "A Button";
			
			mFeaturesInterface_Continue_NoText.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_Continue_NoText.mKeyString = "";
			mFeaturesInterface_Continue_NoText.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_Continue_NoText.mFeatureText = BUTTON_FEATURE_TEXT__NO_TEXT;

			
			
			
			
			// B and Escape. The MEDIUM key texture with the ESC caption is shared with MainMenu,
			// which also binds Escape but pairs it with the Start button.
			mFeaturesInterface_Back.mButton = Buttons.B;
			mFeaturesInterface_Back.mKey = Keys.Escape;

			mFeaturesInterface_Back.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_B;
			mFeaturesInterface_Back.mControllerMessageString = "B Button";
			
			mFeaturesInterface_Back.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__MEDIUM;
			mFeaturesInterface_Back.mKeyString = "ESC";
			mFeaturesInterface_Back.mKeyboardMessageString = "ESCALPE Key";

			// A literal with the same value as BUTTON_FEATURE_TEXT__BACK, so editing that constant
			// does not change this label.
			mFeaturesInterface_Back.mFeatureText = "BACK";


			
			// The only feature here that uses the LARGE key texture; its caption is SPACE.
			mFeaturesInterface_EmptyCoins.mButton = Buttons.Y;
			mFeaturesInterface_EmptyCoins.mKey = Keys.Space;

			mFeaturesInterface_EmptyCoins.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_Y;
			mFeaturesInterface_EmptyCoins.mControllerMessageString = "Y Button";
			
			mFeaturesInterface_EmptyCoins.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__LARGE;
			mFeaturesInterface_EmptyCoins.mKeyString = "SPACE";
			mFeaturesInterface_EmptyCoins.mKeyboardMessageString = "SPACE Key";

			mFeaturesInterface_EmptyCoins.mFeatureText = BUTTON_FEATURE_TEXT__EMPTY_COINS;



			
			// EnableMachineInfo and DisableMachineInfo share X, Tab and every display field. The
			// same control therefore shows DETAILS or BACK depending on which of the two structs
			// the caller draws.
			mFeaturesInterface_EnableMachineInfo.mButton = Buttons.X;
			mFeaturesInterface_EnableMachineInfo.mKey = Keys.Tab;

			mFeaturesInterface_EnableMachineInfo.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_X;
			mFeaturesInterface_EnableMachineInfo.mControllerMessageString = "X Button";
			
			mFeaturesInterface_EnableMachineInfo.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__MEDIUM;
			mFeaturesInterface_EnableMachineInfo.mKeyString = "TAB";
			mFeaturesInterface_EnableMachineInfo.mKeyboardMessageString = "TAB Key";

			mFeaturesInterface_EnableMachineInfo.mFeatureText = BUTTON_FEATURE_TEXT__ENABLE_MACHINE_INFO;



			mFeaturesInterface_DisableMachineInfo.mButton = Buttons.X;
			mFeaturesInterface_DisableMachineInfo.mKey = Keys.Tab;

			mFeaturesInterface_DisableMachineInfo.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_X;
			mFeaturesInterface_DisableMachineInfo.mControllerMessageString = "X Button";
			
			mFeaturesInterface_DisableMachineInfo.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__MEDIUM;
			mFeaturesInterface_DisableMachineInfo.mKeyString = "TAB";
			mFeaturesInterface_DisableMachineInfo.mKeyboardMessageString = "TAB Key";

			// A literal equal to BUTTON_FEATURE_TEXT__DISABLE_MACHINE_DETAILS and
			// BUTTON_FEATURE_TEXT__BACK; this label does not follow later edits to either
			// constant.
			mFeaturesInterface_DisableMachineInfo.mFeatureText = "BACK";


			
			mFeaturesInterface_Select.mButton = Buttons.A;
			mFeaturesInterface_Select.mKey = Keys.Enter;

			mFeaturesInterface_Select.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_Select.mControllerMessageString = "A Button";
			
			mFeaturesInterface_Select.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_Select.mKeyString = "";
			mFeaturesInterface_Select.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_Select.mFeatureText = BUTTON_FEATURE_TEXT__SELECT;



			// CycleLetters and NavigateUpDown have identical bindings and textures and differ only
			// in label. Both store DPadUp and Up, even though their messages name both directions.
			mFeaturesInterface_CycleLetters.mButton = Buttons.DPadUp;
			mFeaturesInterface_CycleLetters.mKey = Keys.Up;

			mFeaturesInterface_CycleLetters.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_UpDown;
			mFeaturesInterface_CycleLetters.mControllerMessageString = "UP or DOWN Buttons";
			
			mFeaturesInterface_CycleLetters.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_CycleLetters.mKeyString = "";
			mFeaturesInterface_CycleLetters.mKeyboardMessageString = "UP or DOWN Keys";

			mFeaturesInterface_CycleLetters.mFeatureText = BUTTON_FEATURE_TEXT__CYCLE_LETTERS;




			mFeaturesInterface_Buy.mButton = Buttons.A;
			mFeaturesInterface_Buy.mKey = Keys.Enter;

			mFeaturesInterface_Buy.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_Buy.mControllerMessageString = "A Button";
			
			mFeaturesInterface_Buy.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_Buy.mKeyString = "";
			mFeaturesInterface_Buy.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_Buy.mFeatureText = BUTTON_FEATURE_TEXT__BUY;
			


			// Start and Escape. Escape is also Back's key, so on a keyboard both prompts name the
			// same key.
			mFeaturesInterface_MainMenu.mButton = Buttons.Start;
			mFeaturesInterface_MainMenu.mKey = Keys.Escape;

			mFeaturesInterface_MainMenu.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_Start;
			mFeaturesInterface_MainMenu.mControllerMessageString = "START Button";
			
			mFeaturesInterface_MainMenu.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__MEDIUM;
			mFeaturesInterface_MainMenu.mKeyString = "ESC";
			mFeaturesInterface_MainMenu.mKeyboardMessageString = "ESCAPE Key";

			mFeaturesInterface_MainMenu.mFeatureText = BUTTON_FEATURE_TEXT__MAIN_MENU;




			// Modify and NavigateLeftRight are identical apart from their label, and both store
			// only the left half of the left/right pair.
			mFeaturesInterface_Modify.mButton = Buttons.DPadLeft;
			mFeaturesInterface_Modify.mKey = Keys.Left;

			mFeaturesInterface_Modify.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_LeftRight;
			mFeaturesInterface_Modify.mControllerMessageString = "LEFT or RIGHT Buttons";
			
			mFeaturesInterface_Modify.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_Modify.mKeyString = "";
			mFeaturesInterface_Modify.mKeyboardMessageString = "LEFT or RIGHT Keys";

			mFeaturesInterface_Modify.mFeatureText = BUTTON_FEATURE_TEXT__MODIFY;




			mFeaturesInterface_NavigateUpDown.mButton = Buttons.DPadUp;
			mFeaturesInterface_NavigateUpDown.mKey = Keys.Up;

			mFeaturesInterface_NavigateUpDown.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_UpDown;
			mFeaturesInterface_NavigateUpDown.mControllerMessageString = "UP or DOWN Buttons";
			
			mFeaturesInterface_NavigateUpDown.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_NavigateUpDown.mKeyString = "";
			mFeaturesInterface_NavigateUpDown.mKeyboardMessageString = "UP or DOWN Keys";

			mFeaturesInterface_NavigateUpDown.mFeatureText = BUTTON_FEATURE_TEXT__NAVIGATE_UP_DOWN;



			mFeaturesInterface_NavigateLeftRight.mButton = Buttons.DPadLeft;
			mFeaturesInterface_NavigateLeftRight.mKey = Keys.Left;

			mFeaturesInterface_NavigateLeftRight.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_LeftRight;
			mFeaturesInterface_NavigateLeftRight.mControllerMessageString = "LEFT or RIGHT Buttons";
			
			mFeaturesInterface_NavigateLeftRight.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_NavigateLeftRight.mKeyString = "";
			mFeaturesInterface_NavigateLeftRight.mKeyboardMessageString = "LEFT or RIGHT Keys";

			mFeaturesInterface_NavigateLeftRight.mFeatureText = BUTTON_FEATURE_TEXT__NAVIGATE_LEFT_RIGHT;



			mFeaturesInterface_PickupObject.mButton = Buttons.A;
			mFeaturesInterface_PickupObject.mKey = Keys.Enter;

			mFeaturesInterface_PickupObject.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_PickupObject.mControllerMessageString = "A Button";
			
			mFeaturesInterface_PickupObject.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_PickupObject.mKeyString = "";
			mFeaturesInterface_PickupObject.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_PickupObject.mFeatureText = BUTTON_FEATURE_TEXT__PICKUP_OBJECT;




			mFeaturesInterface_DropObject.mButton = Buttons.A;
			mFeaturesInterface_DropObject.mKey = Keys.Enter;

			mFeaturesInterface_DropObject.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_DropObject.mControllerMessageString = "A Button";
			
			mFeaturesInterface_DropObject.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_DropObject.mKeyString = "";
			mFeaturesInterface_DropObject.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_DropObject.mFeatureText = BUTTON_FEATURE_TEXT__DROP_OBJECT;




			// Stores the left shoulder and the open-bracket key, while the LBRB texture shows both
			// shoulders; the caption and message name two letter keys.
			mFeaturesInterface_RotateObject.mButton = Buttons.LeftShoulder;
			mFeaturesInterface_RotateObject.mKey = Keys.OemOpenBrackets;

			mFeaturesInterface_RotateObject.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_LBRB;
			mFeaturesInterface_RotateObject.mControllerMessageString = "LEFT or RIGHT SOULDER Buttons";
			
			mFeaturesInterface_RotateObject.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_RotateObject.mKeyString = "Q  E";
			mFeaturesInterface_RotateObject.mKeyboardMessageString = "Q or E Keys";

			mFeaturesInterface_RotateObject.mFeatureText = BUTTON_FEATURE_TEXT__ROTATE_OBJECT;





			mFeaturesInterface_PickupAngryGamer.mButton = Buttons.A;
			mFeaturesInterface_PickupAngryGamer.mKey = Keys.Enter;

			mFeaturesInterface_PickupAngryGamer.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_A;
			mFeaturesInterface_PickupAngryGamer.mControllerMessageString = "A Button";
			
			mFeaturesInterface_PickupAngryGamer.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_PickupAngryGamer.mKeyString = "";
			mFeaturesInterface_PickupAngryGamer.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_PickupAngryGamer.mFeatureText = BUTTON_FEATURE_TEXT__PICKUP_ANGRY_GAMER;



			// Shares the X button with the machine-info features but binds the F key and shows F
			// as its caption.
			mFeaturesInterface_FilterScoreboards.mButton = Buttons.X;
			mFeaturesInterface_FilterScoreboards.mKey = Keys.F;

			mFeaturesInterface_FilterScoreboards.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_X;
			mFeaturesInterface_FilterScoreboards.mControllerMessageString = "X Button";
			
			mFeaturesInterface_FilterScoreboards.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_FilterScoreboards.mKeyString = "F";
			mFeaturesInterface_FilterScoreboards.mKeyboardMessageString = "F Key";

			mFeaturesInterface_FilterScoreboards.mFeatureText = BUTTON_FEATURE_TEXT__FILTER;




			// Start on the gamepad but Enter on the keyboard, so on a keyboard this shares its key
			// with the A-button features above.
			mFeaturesInterface_NameEntryDone.mButton = Buttons.Start;
			mFeaturesInterface_NameEntryDone.mKey = Keys.Enter;

			mFeaturesInterface_NameEntryDone.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_Start;
			mFeaturesInterface_NameEntryDone.mControllerMessageString = "START Button";
			
			mFeaturesInterface_NameEntryDone.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_NameEntryDone.mKeyString = "";
			mFeaturesInterface_NameEntryDone.mKeyboardMessageString = "ENTER Key";

			mFeaturesInterface_NameEntryDone.mFeatureText = BUTTON_FEATURE_TEXT__NAME_ENTRY_DONE;

			
			
			// Camera prompts reuse the LeftRight and UpDown direction textures. The drawn button
			// shows a pair, while mButton names a single thumbstick direction.
			mFeaturesInterface_GameplayCamera_SelectNext.mButton = Buttons.RightThumbstickRight;
			mFeaturesInterface_GameplayCamera_SelectNext.mKey = Keys.L;

			mFeaturesInterface_GameplayCamera_SelectNext.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_LeftRight;
			mFeaturesInterface_GameplayCamera_SelectNext.mControllerMessageString = "RIGHT Thumbstick RIGHT";
			
			mFeaturesInterface_GameplayCamera_SelectNext.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_GameplayCamera_SelectNext.mKeyString = "";
			mFeaturesInterface_GameplayCamera_SelectNext.mKeyboardMessageString = "L Key";

			mFeaturesInterface_GameplayCamera_SelectNext.mFeatureText = BUTTON_FEATURE_TEXT__NO_TEXT;



			mFeaturesInterface_GameplayCamera_SelectPrevious.mButton = Buttons.LeftThumbstickLeft;
			mFeaturesInterface_GameplayCamera_SelectPrevious.mKey = Keys.J;

			mFeaturesInterface_GameplayCamera_SelectPrevious.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_LeftRight;
			mFeaturesInterface_GameplayCamera_SelectPrevious.mControllerMessageString = "RIGHT Thumbstick LEFT";
			
			mFeaturesInterface_GameplayCamera_SelectPrevious.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_GameplayCamera_SelectPrevious.mKeyString = "";
			mFeaturesInterface_GameplayCamera_SelectPrevious.mKeyboardMessageString = "J Key";

			mFeaturesInterface_GameplayCamera_SelectPrevious.mFeatureText = BUTTON_FEATURE_TEXT__NO_TEXT;




			mFeaturesInterface_GameplayCamera_PanUp.mButton = Buttons.LeftThumbstickUp;
			mFeaturesInterface_GameplayCamera_PanUp.mKey = Keys.I;

			mFeaturesInterface_GameplayCamera_PanUp.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_UpDown;
			mFeaturesInterface_GameplayCamera_PanUp.mControllerMessageString = "RIGHT Thumbstick UP";
			
			mFeaturesInterface_GameplayCamera_PanUp.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_GameplayCamera_PanUp.mKeyString = "";
			mFeaturesInterface_GameplayCamera_PanUp.mKeyboardMessageString = "I Key";

			mFeaturesInterface_GameplayCamera_PanUp.mFeatureText = BUTTON_FEATURE_TEXT__NO_TEXT;




			mFeaturesInterface_GameplayCamera_PanDown.mButton = Buttons.LeftThumbstickDown;
			mFeaturesInterface_GameplayCamera_PanDown.mKey = Keys.K;

			mFeaturesInterface_GameplayCamera_PanDown.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_UpDown;
			mFeaturesInterface_GameplayCamera_PanDown.mControllerMessageString = "RIGHT Thumbstick DOWN";
			
			mFeaturesInterface_GameplayCamera_PanDown.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL;
			mFeaturesInterface_GameplayCamera_PanDown.mKeyString = "";
			mFeaturesInterface_GameplayCamera_PanDown.mKeyboardMessageString = "K Key";

			mFeaturesInterface_GameplayCamera_PanDown.mFeatureText = BUTTON_FEATURE_TEXT__NO_TEXT;




			// Reuses Back's gamepad button B but binds Keys.Back, which is the Backspace key in
			// XNA, rather than Escape.
			mFeaturesInterface_NameEntryBackspace.mButton = Buttons.B;
			mFeaturesInterface_NameEntryBackspace.mKey = Keys.Back;

			mFeaturesInterface_NameEntryBackspace.mButtonTextureEnum = ButtonsUI.eButtons.BUTTON_B;
			mFeaturesInterface_NameEntryBackspace.mControllerMessageString = "B Button";
			
			mFeaturesInterface_NameEntryBackspace.mKeyTextureSize = ButtonsUI.eKeyTextureSize.KEY_TEXTURE_SIZE__MEDIUM;
			mFeaturesInterface_NameEntryBackspace.mKeyString = "";
			mFeaturesInterface_NameEntryBackspace.mKeyboardMessageString = "BACKSPACE Key";

			mFeaturesInterface_NameEntryBackspace.mFeatureText = BUTTON_FEATURE_TEXT__NAME_ENTRY_BACKSPACE;
        }

        /// <summary>
        /// Delegates to LoadContentBasedOnResolution, so the first load and later resolution-change
        /// reloads share one path.
        /// </summary>
        public void LoadContent()
        {
            LoadContentBasedOnResolution();
        }

        /// <summary>
        /// Only ButtonsUI content is reloaded; this class loads nothing of its own.
        /// </summary>
        public void LoadContentBasedOnResolution()
        {
            mButtonsUI.LoadContent();
        }

        /// <summary>
        /// Reloads ButtonsUI content the same way whether or not hi and low resolution textures are
        /// being swapped.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadContentBasedOnResolution();
        }

        /// <summary>
        /// Release is delegated entirely to ButtonsUI. mButtonsUI stays set, so a later LoadContent
        /// call reloads into the same instance.
        /// </summary>
        public void UnloadContent()
        {
            mButtonsUI.UnloadContent();
        }

        /// <summary>
        /// Places a prompt horizontally by a fraction of the screen width, while ButtonsUI supplies
        /// a shared height, so prompts drawn through this method line up in one row.
        /// </summary>
        public void DrawButtonInSlot(SpriteBatch sprite_batch, tFeaturesInterfaceInfo feature, float slot, Color color)
        {
            // slot scales the full width from a left edge of 0, and the cast truncates. With a
            // width of 1280, slot 0.25 gives 320 and slot 0.33 gives 422 (422.4 truncated). Slot 1
            // gives the full width, and slots outside 0 to 1 give positions outside 0 to width.
            int x_pos = (int)(0 + ((((float)this.ArcadecraftGame.gScreenSize_Width) * (float)slot)));
            // The vertical position always comes from ButtonsUI's mUI_Elements_Y, so slots differ
            // only in x.
            int y_pos = mButtonsUI.mUI_Elements_Y;

            mButtonsUI.DrawButton(sprite_batch, feature, x_pos, y_pos, color);
        }

        /// <summary>
        /// Takes a caller-supplied pixel position, for prompts placed outside the shared slot row.
        /// </summary>
        public void DrawButton(SpriteBatch sprite_batch, tFeaturesInterfaceInfo feature, int x_pos, int y_pos, Color color)
        {
            mButtonsUI.DrawButton(sprite_batch, feature, x_pos, y_pos, color);
        }
    }
}
