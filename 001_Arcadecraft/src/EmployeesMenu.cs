using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;

using Microsoft.Xna.Framework.Input;
using System.IO;

namespace Arcadecraft
{
    public class EmployeesMenu : IAudioEmitter
    {
        //-------------------------------------------------------
        // The access and set methods
        //-------------------------------------------------------
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        public Vector3 Velocity
        {
            get { return velocity; }
            protected set { velocity = value; }
        }


        //-------------------------------------------------------
        // Public Methods
        //-------------------------------------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            // Link in the main game
            this.ArcadecraftGame = arcadecraft_game;

            // Employees Menu
            mEmployeesOptionLocked = true;
            mEmployeesMenuEnabled = false;
            mCurrentEmployeesMenuLineSelected = 0;

            mTotalNumLinesForEmployeesMenu = 0;
            mEmployeesMenuStrings = new string[MAX_EMPLOYEES_MENU_LINES];
            for(int i = 0; i < MAX_EMPLOYEES_MENU_LINES; i++)
            {
                mEmployeesMenuStrings[i] = "";
            }

            mEmployeesMenuStrings[0] = "Rick Pennywise";

            // Change Boy
            mChangeBoy_IsHired = false;
            mChangeBoy_IncurSalaryThisMonth = false;
            mChangeBoy_YearHired = 0;

            // Setting these to false since they're Employees Menu-specific for when
            // exit the Employees Menu to know if we should restore these or not.
            mEnableSIMWhenExiting = false;
            mEnableDimScreenWhenExiting = false;

            // Don't know the current screen yet
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
        }

        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        public void LoadTexturesBasedOnResolution()
        {
            this.ArcadecraftGame.JustLoadObjectProperly(ref mChangeBoyImage, "Textures/Store/Employees/PC/ChangeBoy");
        }
        
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadTexturesBasedOnResolution();                   
        }

        public void UnloadContent()
        {
            if(mChangeBoyImage != null)
            {
                mChangeBoyImage.Dispose();
                mChangeBoyImage = null;
            }
        }

        public void Update(GameTime game_time)
        {
            if (mEmployeesMenuEnabled)
            {
                UpdateEmployeesMenu(game_time);
            }
        }

        private void UpdateEmployeesMenu(GameTime game_time)
        {
            ProcessInput(game_time);
        }

        // Opens up the EmployeesMenu
        public void Enable()
        {
            // Enable the dim screen if not enabled yet
            mEnableDimScreenWhenExiting = false;
            if(this.ArcadecraftGame.IsDimScreenEnabled())
            {
                mEnableDimScreenWhenExiting = true;
            }
            this.ArcadecraftGame.EnableDimScreen();

            mEnableSIMWhenExiting = false;
            if (this.ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;
                this.ArcadecraftGame.DisableSimEngine();
            }

            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // Must be read before SetupGUI switches screens, otherwise the menu's own screen would
            // be stored and Disable would return to it.
            mPreviousGUIScreen = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__EMPLOYEES_MENU);

            mEmployeesMenuEnabled = true;

            mCurrentEmployeesMenuLineSelected = 0;
        }

        // Closes down the EmployeesMenu
        public void Disable()
        {
            mEmployeesMenuEnabled = false;
            
            // Dim screen is turned off only if this menu was the one that turned it on.
            if (!mEnableDimScreenWhenExiting)
            {
                this.ArcadecraftGame.DisableDimScreen();
            }

            if (mEnableSIMWhenExiting)
            {
                this.ArcadecraftGame.EnableSimEngine();
            }

            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);
        }

        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }

        // Toggles the EmployeesMenu on/off based on what the current status is
        public void Toggle()
        {
            if (mEmployeesMenuEnabled == false)
            {
                Enable();
            }
            else
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                Disable();
            }

            if (mEmployeesMenuEnabled == true)
            {
                // Highlight the first entry since it's default
                mCurrentEmployeesMenuLineSelected = 0;
            }
        }

        public bool IsEnabled()
        {
            return mEmployeesMenuEnabled;
        }

        //For handling the input from the user.
        private void ProcessInput(GameTime game_time)
        {
            // Handle all the input we need for the Employees Menu
            if (((this.ArcadecraftGame.IsFadingToBlack() == true) ||
                 (this.ArcadecraftGame.IsConfirmationDialogEnabled())) ||
                (this.ArcadecraftGame.IsBookKeeperDialogEnabled()) ||
                (this.ArcadecraftGame.IsSummaryScreenEnabled()) ||
                (this.ArcadecraftGame.IsArcadeRoomInfoEnabled()))
            {
                // Can't handle input if either of the fade-to-black, confirmation dialog, bookkeeper, summary screen, or arcade room info is enabled
                return;
            }

            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                this.ArcadecraftGame.KeyWasJustPressed(Keys.Escape) ||
                this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET)
            {
                // Toggle sees the menu as open here, so it plays the back cue and runs Disable
                // before the pause menu opens.
                Toggle();

                // Goto the PauseMenu
                this.ArcadecraftGame.TogglePauseMenu();
            }
            else if ((this.ArcadecraftGame.IsLeftStickInDeadZone() == false) && (this.ArcadecraftGame.IsUsersInputRequest_DOWN()))
            {
                // Play the "select other" cue
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                // Go down an entry
                if (mCurrentEmployeesMenuLineSelected < (mTotalNumLinesForEmployeesMenu - 1))
                {
                    mCurrentEmployeesMenuLineSelected += 1;
                }
                else
                {
                    mCurrentEmployeesMenuLineSelected = 0;
                }

                this.ArcadecraftGame.HideCursorDuringInput(); // if the mouse cursor was visible, hide it
            }
            else if ((this.ArcadecraftGame.IsLeftStickInDeadZone() == false) && (this.ArcadecraftGame.IsUsersInputRequest_UP()))
            {
                // Play the "select other" cue
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                // Go up an entry
                if (mCurrentEmployeesMenuLineSelected > 0)
                {
                    mCurrentEmployeesMenuLineSelected -= 1;
                }
                else
                {
                    mCurrentEmployeesMenuLineSelected = mTotalNumLinesForEmployeesMenu - 1;
                }

                this.ArcadecraftGame.HideCursorDuringInput(); // if the mouse cursor was visible, hide it
            }
            else if(this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) ||
                    this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A) ||
                    ((this.ArcadecraftGame.GetLastWidgetClicked() != -1) && (this.ArcadecraftGame.IsInitialMouseClick())))
            {
                // Flushed so that the same Enter or A press is not read again by the confirmation
                // dialog that opens next.
                this.ArcadecraftGame.FlushKeyboardAndController();
                
                // Only line 0 does anything, since MAX_EMPLOYEES_MENU_LINES is 1.
                if (mCurrentEmployeesMenuLineSelected == 0)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                    if (!mChangeBoy_IsHired)
                    {
                        this.ArcadecraftGame.AskIfUserWantsToHireChangeBoy();
                    }
                    else
                    {
                        this.ArcadecraftGame.AskIfUserWantsToFireChangeBoy();
                    }
                }
            }            
        }

        public void HireChangeBoyConfirmed(GameTime game_time)
        {
            mChangeBoy_IsHired = true;

            // Record the current year hired so we can calculate the increase in salary every year
            mChangeBoy_YearHired = this.ArcadecraftGame.GetCurrentYear();

            // Only incur salary this month if we hired him this month
            mChangeBoy_IncurSalaryThisMonth = true;

            // Signal the Bookkeeper that we have just hired Rick Pennywise
            this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHANGE_BOY_HIRED, game_time);
        }

        public void FireChangeBoyConfirmed(GameTime game_time)
        {
            mChangeBoy_IsHired = false;

            // Signal the Bookkeeper that we have just fired Rick Pennywise
            this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHANGE_BOY_FIRED, game_time);
        }

        public bool IsChangeBoyEmployeeEnabled()
        {
            return mChangeBoy_IsHired;
        }

        public float GetTotalCostOfAllEmployeeSalaryThisMonth()
        {
            float salary_cost_this_month = 0.0f;

            // The salary is charged only while this flag is set. Firing clears the hired flag but
            // leaves this flag and the hire year alone; NewMonthStarting clears both once it sees
            // no one is hired.
            if (mChangeBoy_IncurSalaryThisMonth == true)
            {
                salary_cost_this_month = 800.0f;

                // Get how many years going on for Rick to get the 50 base+salary increase
                // increase per year worked
                int year_now = this.ArcadecraftGame.GetCurrentYear();
                // Worked example: hired in year 3 and read in year 5 gives 2 years, so the month
                // costs 800 + 2 * 50 = 900. The years come from whole year numbers only, so the
                // raise lands on the first month of each new year, not on the hiring anniversary.
                int years_spent_on_the_job = (year_now - mChangeBoy_YearHired);

                salary_cost_this_month += (years_spent_on_the_job * 50.0f);
            }

            return salary_cost_this_month;
        }

        public bool IsEmployeesOptionLocked()
        {
            return mEmployeesOptionLocked;
        }

        public void UnlockEmployeesOption()
        {
            mEmployeesOptionLocked = false;
        }

        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (mEmployeesMenuEnabled)
            {
                DrawEmployeesMenuInfo(graphics, sprite_batch);

                this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
            }
        }

        public void DrawEmployeesMenuInfo(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            // Text variables
            Color text_color = Color.White;

            int pos_x = (int)(0.0f + ((float)this.ArcadecraftGame.gScreenSize_Width * TEXTURE_POSITION_X));
            int pos_y = (int)(0.0f + ((float)this.ArcadecraftGame.gScreenSize_Height * TEXTURE_POSITION_Y));

            int panel_pos_width = 0;
            int panel_pos_height = 0;
            this.ArcadecraftGame.GetStoreMenuPanelDimensions(ref panel_pos_width, ref panel_pos_height);

            // Draw Emp Panel
            this.ArcadecraftGame.DisplayStoreMenuPanelBackground(sprite_batch);

            ////////////////////////////////////////////
            // Left

            // Decide on the font type first so we can center things better on it
            SpriteFont font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            // Calculate the header position so it's centered
            int temp_pos_x = (int)((float)pos_x + ((float)panel_pos_width * HEADER_POSITION_X));
            int temp_pos_y = (int)((float)pos_y + ((float)panel_pos_height * HEADER_POSITION_Y));
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "EMPLOYEES",
                                                      new Vector2((float)temp_pos_x, (float)temp_pos_y), text_color);

            // Remember to offset first line of text to make way for the "EMPLOYEES" at the top
            // and also for the FE selector spaces that are displayed first

            // Selector
            temp_pos_x = (int)(((float)pos_x) + ((float)panel_pos_width * SELECTOR_POSITION_X));
            // The selector row comes from the selected line index times the line spacing. For
            // example, line 0 sits at 0.126 of the panel height, and line 1 would sit at 0.126 +
            // 0.075 = 0.201.
            float pos_y_selector = (SELECTOR_POSITION_Y + (((float)mCurrentEmployeesMenuLineSelected) * TEXT_LINE_CARRIAGE));
            temp_pos_y = (int)(((float)pos_y) + ((float)panel_pos_height * pos_y_selector));
            this.ArcadecraftGame.DrawFESelector_StoreManager(sprite_batch, temp_pos_x, temp_pos_y);

            // Display text - This text will not be centered vertically as we always render all
            // options whether it's available or not to buy so this will remain static at all times.
            // The color will change with each option though.
            temp_pos_y = (int)((float)pos_y + ((float)panel_pos_height * TEXT_POSITION_Y));

            float pos_y_factor = 0.0f;
            // Reset on every draw and incremented once per non-empty line. ProcessInput uses this
            // count for wrap-around, so navigation depends on the menu having been drawn at least
            // once.
            mTotalNumLinesForEmployeesMenu = 0;

            // Text position
            Vector2 text_size = Vector2.Zero; // Used to calc the width/height of the text rendered
            Vector2 text_pos = Vector2.Zero; // Used to render the position of teh text rendered

            // Price
            string price_string = "";

            // For each line of text we read in...
            for (int i = 0; i < MAX_EMPLOYEES_MENU_LINES; i++)
            {
                // Update the text x-position for each line in the Employees Menu since it'll change if it's centered text
                // or if it's off to the edge of the panel
                temp_pos_x = (int)(((float)pos_x) + ((float)panel_pos_width * TEXT_POSITION_X));

                // If there's no valid text on this line, move onto the next one
                if ((mEmployeesMenuStrings[i] == null) || (mEmployeesMenuStrings[i] == ""))
                {
                    continue;
                }

                // Reset color to default white since if we drew some greyed-out text,
                // we want to make sure that we reset it back to normal color after
                // which we actually know is available for us to draw it in normal
                // color. Trying to remember to reset it after the "else" when we know
                // we're actually about to draw the text green or red would be error
                // prone and would mean we'd have to remember to do it after any "else"
                // which is also, don't want to remember to do that.
                text_color = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;
                text_color = Color.White;

                price_string = mEmployeesMenuStrings[i];
                if (mChangeBoy_IsHired)
                {
                    price_string = "FIRE " + price_string;
                }
                                
                text_pos = new Vector2((float)temp_pos_x, (float)temp_pos_y);
                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, price_string, text_pos, text_color);

                if (!mChangeBoy_IsHired)
                {
                    // The new employee cost
                    float employee_cost = 800.0f;

                    // Build the price string for this employee
                    price_string = "$" + employee_cost.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);
                    // Run after formatting because the current culture can bring in group or
                    // currency characters the font may not have.
                    this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref price_string);

                    // Right-align text to edge (note, have to account for the FE selector always being rendered as well)
                    text_pos.X = (int)(temp_pos_x + (((float)panel_pos_width) * TEXT_POSITION__FOR_COST_X));
                    text_size = font.MeasureString(price_string);
                    text_pos.X -= text_size.X;

                    this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, price_string, text_pos, text_color);
                }

                // Update Y-position so we draw the next entry in the Employees Menu empty panel 
                // below the current one
                mTotalNumLinesForEmployeesMenu += 1;
                pos_y_factor = (TEXT_POSITION_Y + (((float)mTotalNumLinesForEmployeesMenu) * TEXT_LINE_CARRIAGE));
                temp_pos_y = (int)(((float)pos_y) + ((float)panel_pos_height * pos_y_factor));
            }

            ////////////////////////////////////////////
            // Right

            // Draw Flyer background panel
            int flyer_pos_x = 0;
            int flyer_pos_y = 0;
            int flyer_width = 0;
            int flyer_height = 0;
            this.ArcadecraftGame.DrawFlyerBackground(sprite_batch, ref flyer_pos_x, ref flyer_pos_y, ref flyer_width, ref flyer_height);

            ////////////////////////////////////////////
            // Employee Description

            // Draw Employee image first

            // Position: Center with a right leaning
            pos_x = (int)(0.0f + ((float)this.ArcadecraftGame.gScreenSize_Width * EMPLOYEE_IMAGE_INFO_X));
            pos_y = (int)(0.0f + ((float)this.ArcadecraftGame.gScreenSize_Height * EMPLOYEE_IMAGE_INFO_Y));

            // Size
            panel_pos_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mChangeBoyImage.Height);
            panel_pos_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mChangeBoyImage.Width);
                        
            // Draw the employee image
            sprite_batch.Draw(mChangeBoyImage, new Rectangle(pos_x, pos_y, panel_pos_width, panel_pos_height), null, text_color);

            // Employee Text
            temp_pos_x = (int)(flyer_pos_x + ((int)((float)flyer_height * EMPLOYEE_TEXT_INFO_X)));
            temp_pos_y = (int)(flyer_pos_y + ((int)((float)flyer_width * EMPLOYEE_TEXT_INFO_Y)));

            // Decide on the font type first so we can center things better on it
            font = this.ArcadecraftGame.mcFont_12;            

            price_string = "Rick Pennywise" + "\n" +
                           "AGE: " + 18.0f + "\n" +
                           "EXPERIENCE: " + 2.0f + " years" + "\n" +
                           "SALARY: $" + 800.0f + "/month" + "\n" +
                           "\n\n" +
                           "\"When your arcade\nmachines start\ngetting full of\nchange, I will help\nempty them!\"";

            text_pos = new Vector2((float)temp_pos_x, (float)temp_pos_y);
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, price_string, text_pos, Color.White);
        }


        //-------------------------------------------------------
        // Methods needed to save/load the EmployeesMenu
        //-------------------------------------------------------
        private const string mcDataName_EmployeesMenu = "EMPLOYEES";
        
        public void Game_StartNew(GameTime game_time)
        {
            mChangeBoy_IsHired = false;

            mChangeBoy_IncurSalaryThisMonth = false;
            mChangeBoy_YearHired = 0;

            mEmployeesOptionLocked = true;

            Game_StartNewOrResume(game_time);
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /// <summary>
        /// Shared by new and resumed games. On resume, the hired flag comes from loaded data, so
        /// the avatar is rebuilt only for a hired employee.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time)
        {
            // Create Rick the Change Boy, but only if Rick has been hired
            if(mChangeBoy_IsHired)
            {
                this.ArcadecraftGame.EnableChangeBoyAvatar(game_time);
            }
        }

        public void NewMonthEnding(GameTime game_time)
        {

        }

        public void NewMonthStarting(GameTime game_time)
        {
            // Reset the variables for the employees hired during this-then-previous month
            if (mChangeBoy_IsHired == false)
            {
                mChangeBoy_IncurSalaryThisMonth = false;
                mChangeBoy_YearHired = 0;
            }
        }

        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool data_processing_successful = false;
            // The tag is written ahead of the fields, and on load it must match before any field
            // is read. A mismatch leaves every field untouched and returns false, so the caller
            // can tell the stream is out of step.
            string data_name = mcDataName_EmployeesMenu;     // Always save/load this for error-checking alignment with the other saved fields

            try
            {
                // A non-null writer means save; otherwise the reader is used, so one of the two
                // must be non-null. The read order must match the write order exactly: tag string,
                // three bools, then one Int32.
                if (writer != null) // Write/Save
                {
                    writer.Write(data_name);
                    
                    // Both the field order and the field types are part of the save format.
                    writer.Write(mEmployeesOptionLocked);
                    writer.Write(mChangeBoy_IsHired);
                    writer.Write(mChangeBoy_IncurSalaryThisMonth);
                    writer.Write(mChangeBoy_YearHired);

                    data_processing_successful = true;
                }
                else // Read/Load
                {
                    string string_just_read = reader.ReadString();

                    if (string_just_read == data_name)
                    {
                        mEmployeesOptionLocked = reader.ReadBoolean();
                        mChangeBoy_IsHired = reader.ReadBoolean();
                        mChangeBoy_IncurSalaryThisMonth = reader.ReadBoolean();
                        mChangeBoy_YearHired = reader.ReadInt32();

                        data_processing_successful = true;
                    }
                }
            }
            catch
            {
                data_processing_successful = false;
            }

            return data_processing_successful;
        }

        // Layout constants
        private const int MAX_EMPLOYEES_MENU_LINES = 1;
        private const float CLOSE_BOX_X = 0.517f;
        private const float CLOSE_BOX_Y = 0.166f;
        private const float TEXTURE_POSITION_X = 0.029f;
        private const float TEXTURE_POSITION_Y = 0.161f;
        private const float HEADER_POSITION_X = 0.034f;
        private const float HEADER_POSITION_Y = 0.02f;
        private const float TEXT_POSITION_X = 0.034f;
        private const float TEXT_POSITION_Y = 0.134f;
        private const float SELECTOR_POSITION_X = 0.0157f;
        private const float SELECTOR_POSITION_Y = 0.126f;
        private const float TEXT_LINE_CARRIAGE = 0.075f;
        public const float TEXT_POSITION__FOR_COST_X = 0.92f;
        private const float EMPLOYEE_TEXT_INFO_X = 0.42f;
        private const float EMPLOYEE_TEXT_INFO_Y = 0.15f;
        private const float EMPLOYEE_IMAGE_INFO_X = 0.56f;
        private const float EMPLOYEE_IMAGE_INFO_Y = 0.23f;
        private const int CLOSE_BUTTON_WIDGET = 1;

        // Game link and audio emitter data
        private ArcadecraftGame arcadecraft_game;
        private Vector3 position;
        private Vector3 forward;
        private Vector3 up;
        private Vector3 velocity;

        // EmployeesMenu state
        private bool mEmployeesMenuEnabled;
        private string[] mEmployeesMenuStrings;
        public int mCurrentEmployeesMenuLineSelected;
        private int mTotalNumLinesForEmployeesMenu;
        private bool mEmployeesOptionLocked = true;

        // Change Boy
        private Texture2D mChangeBoyImage = null;
        private bool mChangeBoy_IsHired = false;
        private bool mChangeBoy_IncurSalaryThisMonth = false;
        private int mChangeBoy_YearHired = 0;

        // Used to restore to the proper state since the Employees Menu may have been created
        // within a context where we didn't expect it to reset the state to normal when the
        // menu closes.
        private bool mEnableSIMWhenExiting = false;
        private bool mEnableDimScreenWhenExiting = false;
        private GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
    };
};
