/*
 * Drives the in-game pause menu. Enable dims the screen, stops the simulation, switches the GUI to
 * the pause screen and records what it changed, so that Disable can undo exactly that. Update
 * handles input only while the menu is open, and DrawText draws the panel, header, selector and
 * option lines at positions given as fractions of the screen or panel size. DrawPauseMenuInfo
 * recounts the visible lines on every frame, and ProcessInput uses that count to wrap the
 * selector. Choosing an option either closes the menu and opens another screen, or raises an
 * overlay on top that blocks pause-menu input until it is dismissed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using DPSF;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using Buttons = Microsoft.Xna.Framework.Input.Buttons;
using Button = Microsoft.Xna.Framework.Input.Buttons;
using KeyboardState = Microsoft.Xna.Framework.Input.KeyboardState;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using MouseState = Microsoft.Xna.Framework.Input.MouseState;
using Vector3 = Microsoft.Xna.Framework.Vector3;

namespace Arcadecraft
{
    public class PauseMenu : IAudioEmitter
    {
        /// <summary>
        /// Capacity of mPauseMenuStrings; empty slots are skipped when drawing and are not counted
        /// as lines.
        /// </summary>
        const int MAX_PAUSE_MENU_LINES = 9;
        const string PAUSE_MENU_TEXT__EMPLOYEES = "EMPLOYEES";
        const string PAUSE_MENU_TEXT__NEW_LOCATION = "NEW LOCATION!";

        /// <summary>
        /// Close-box position as fractions of screen size, passed to DrawCloseBoxWidget.
        /// </summary>
        const float CLOSE_BOX_X = 0.384f;
        const float CLOSE_BOX_Y = 0.166f;

        /// <summary>
        /// Panel origin as fractions of screen width and height; e.g. 0.029 of a 1280-wide screen
        /// puts the panel at x 37.
        /// </summary>
        const float TEXTURE_POSITION_X = 0.029f;
        const float TEXTURE_POSITION_Y = 0.161f;

        /// <summary>
        /// Header, text and selector offsets are fractions of the drawn panel's width and height,
        /// measured from the panel's top-left corner.
        /// </summary>
        const float HEADER_POSITION_X = 0.034f;
        const float HEADER_POSITION_Y = 0.020f;

        const float TEXT_POSITION_X = 0.034f;
        const float TEXT_POSITION_Y = 0.134f;

        const float SELECTOR_POSITION_X = 0.0157f;
        const float SELECTOR_POSITION_Y = 0.126f;

        /// <summary>
        /// Vertical step between option rows, as a fraction of panel height.
        /// </summary>
        const float TEXT_LINE_CARRIAGE = 0.075f;

        /// <summary>
        /// The lock icon's X is a fraction of screen width, and its Y is a fraction of panel height
        /// below the panel's top.
        /// </summary>
        const float LOCKED_EMPLOYEES_X = 0.380f;
        const float LOCKED_EMPLOYEES_Y = 0.240f;
        const float LOCKED_NEW_LOCATION_X = 0.380f;
        const float LOCKED_NEW_LOCATION_Y = 0.540f;

        /// <summary>
        /// Widget id of the close box; clicking it closes the menu just as the Back input does.
        /// </summary>
        const int CLOSE_BUTTON_WIDGET = 8;

        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        public Vector3 Position { get { return position; } set { position = value; } }
        public Vector3 Forward { get { return forward; } set { forward = value; } }
        public Vector3 Up { get { return up; } set { up = value; } }
        public Vector3 Velocity { get { return velocity; } protected set { velocity = value; } }

        Texture2D mPauseMenuBackground = null;

        ArcadecraftGame arcadecraft_game;
        Vector3 position, forward, up, velocity;

        bool mPauseMenuEnabled;
        string[] mPauseMenuStrings;
        /// <summary>
        /// Index of the highlighted visible line. It equals the slot index in mPauseMenuStrings
        /// because options 0–7 are contiguous, and while the line count is nonzero ProcessInput
        /// keeps it between 0 and count - 1.
        /// </summary>
        public int mCurrentPauseMenuLineSelected;
        /// <summary>
        /// Recounted on every draw, so it stays 0 until the menu has been drawn once.
        /// </summary>
        int mTotalNumLinesForPauseMenu;

        /// <summary>
        /// These record whether the simulation was running and whether the screen was already
        /// dimmed when the menu opened, so Disable restores only what Enable changed.
        /// </summary>
        bool mEnableSIMWhenExiting = false;
        bool mEnableDimScreenWhenExiting = false;
        GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

        /// <summary>
        /// Set by each Enable and cleared after a successful save. A repeat SAVE GAME choice during
        /// the same opening therefore shows the saved message without calling SaveGame again.
        /// </summary>
        bool mAllowedToSaveGame = false;

        Texture2D mLockedTexture = null;

        /// <summary>
        /// Disable sets each flag once its option is unlocked. While the flag is unset, the
        /// EMPLOYEES line can be drawn orange to mark a newly unlocked option, and Game_StartNew
        /// clears both flags.
        /// </summary>
        bool mHasHighlight_EmployeesMenuUnlocked = false;
        bool mHasHighlight_NewLocationUnlocked = false;

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            mPauseMenuEnabled = false;
            mCurrentPauseMenuLineSelected = 0;
            mTotalNumLinesForPauseMenu = 0;
            // Nine slots hold eight options; slot 8 stays empty and is skipped when drawing.
            mPauseMenuStrings = new string[MAX_PAUSE_MENU_LINES];
            for (int i = 0;i < MAX_PAUSE_MENU_LINES;i++)
            {
                mPauseMenuStrings[i] = "";
            }
            // This order must match the index checks in ProcessInput, which act on the selected
            // line number.
            mPauseMenuStrings[0] = "PURCHASE MACHINES";
            mPauseMenuStrings[1] = "CUSTOMIZE YOUR ARCADE";
            mPauseMenuStrings[2] = "EMPLOYEES";
            mPauseMenuStrings[3] = "SHOW MONTHLY STATS";
            mPauseMenuStrings[4] = "SHOW ARCADE POPULARITY";
            mPauseMenuStrings[5] = "MILESTONES";
            mPauseMenuStrings[6] = "SAVE GAME";
            mPauseMenuStrings[7] = "EXIT ARCADE";

            mEnableSIMWhenExiting = false;
            mEnableDimScreenWhenExiting = false;
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
        }

        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        public void LoadTexturesBasedOnResolution()
        {
            this.ArcadecraftGame.JustLoadObjectProperly(ref mPauseMenuBackground, "Textures/HUD/PauseMenuPanel");

            this.ArcadecraftGame.JustLoadObjectProperly(ref mLockedTexture, "Textures/ItemLocked");
        }

        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            // Both textures are reloaded whatever the flag says.
            LoadTexturesBasedOnResolution();
        }

        public void UnloadContent()
        {
            if (mPauseMenuBackground != null)
            {
                mPauseMenuBackground.Dispose();
                mPauseMenuBackground = null;
            }

            if(mLockedTexture != null)
            {
                mLockedTexture.Dispose();
                mLockedTexture = null;
            }
        }

        public Texture2D GetLockedTexture() { return mLockedTexture; }

        public void Update(GameTime game_time)
        {
            // Input is processed only while the menu is open; DrawText checks the same flag.
            if (mPauseMenuEnabled)
            {
                UpdatePauseMenu(game_time);
            }
        }

        void UpdatePauseMenu(GameTime game_time)
        {
            ProcessInput(game_time);
        }

        public void Enable()
        {
            mEnableDimScreenWhenExiting = false;
            // If the screen was already dimmed before the menu opened, Disable must leave it
            // dimmed.
            if (this.ArcadecraftGame.IsDimScreenEnabled())
            {
                mEnableDimScreenWhenExiting = true;
            }
            this.ArcadecraftGame.EnableDimScreen();

            mEnableSIMWhenExiting = false;
            // The simulation is stopped only if it was running, and that is recorded so Disable
            // restarts it. A menu opened over a stopped simulation leaves it stopped on exit.
            if (this.ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;
                this.ArcadecraftGame.DisableSimEngine();
            }

            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // The current GUI screen is captured before switching, so Disable can return to it.
            mPreviousGUIScreen = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__PAUSE_MENU);

            mPauseMenuEnabled = true;
            // Each opening starts on the first line and allows saving again.
            mCurrentPauseMenuLineSelected = 0;

            mAllowedToSaveGame = true;

            this.ArcadecraftGame.SetPulseMenuHUDbutton(false);
        }

        public void Disable()
        {
            mPauseMenuEnabled = false;

            // Undim only if Enable did the dimming.
            if (mEnableDimScreenWhenExiting == false)
            {
                this.ArcadecraftGame.DisableDimScreen();
            }

            if (mEnableSIMWhenExiting)
            {
                this.ArcadecraftGame.EnableSimEngine();
            }

            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();
            // Restores the screen captured in Enable.
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);

            // Once the options are unlocked, their highlight is dropped after the first close of
            // the menu.
            if (this.ArcadecraftGame.IsEmployeesOptionLocked() == false)
            {
                mHasHighlight_EmployeesMenuUnlocked = true;
            }

            if (this.ArcadecraftGame.mEnvironmentManager.IsNewLocationOptionLocked() == false)
            {
                mHasHighlight_NewLocationUnlocked = true;
            }
        }

        void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }

        public void Toggle()
        {
            if (!mPauseMenuEnabled)
            {
                Enable();
            }
            else
            {
                // Closing through Toggle plays the back cue, including when an option closes the
                // menu before opening another screen.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                Disable();
            }

            if (mPauseMenuEnabled)
            {
                mCurrentPauseMenuLineSelected = 0;
            }
            else
            {
            }
        }

        public bool IsEnabled()
        {
            return mPauseMenuEnabled;
        }

        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (mPauseMenuEnabled)
            {
                DrawPauseMenuInfo(graphics, sprite_batch);
                this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);                
            }
        }

        public void DrawPauseMenuInfo(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            Color color = Color.White;
            // Panel size is scaled from the texture's pixel size for the current resolution, and
            // all text offsets below are fractions of this scaled size.
            int texture_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mPauseMenuBackground.Height);
            int texture_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mPauseMenuBackground.Width);
            int texture_x = (int)(((float)0.0f) + (((float)this.ArcadecraftGame.gScreenSize_Width) * TEXTURE_POSITION_X));
            // E.g. a 720-high screen gives y = (int)(720 × 0.161) = 115.
            int texture_y = (int)(((float)0.0f) + (((float)this.ArcadecraftGame.gScreenSize_Height) * TEXTURE_POSITION_Y));

            sprite_batch.Draw(mPauseMenuBackground, new Rectangle(texture_x, texture_y, texture_width, texture_height), null, color);

            SpriteFont font = this.ArcadecraftGame.mcFont_17;
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            //The header belonging to the pause menu
            float text_x = (int)(texture_x + (texture_width * HEADER_POSITION_X));
            float text_y = (int)(texture_y + (texture_height * HEADER_POSITION_Y));
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "MENU", new Vector2(text_x, text_y), color); ;

            //Let's draw our selector
            text_x = texture_x + (int)(texture_width * SELECTOR_POSITION_X);
            text_y = SELECTOR_POSITION_Y + (mCurrentPauseMenuLineSelected * TEXT_LINE_CARRIAGE);
            text_y = texture_y + (int)(texture_height * text_y);
            this.ArcadecraftGame.DrawFESelector_MainMenu(sprite_batch, (int)text_x, (int)text_y);

            //Now, lets draw the rest of the options
            text_x = (int)(texture_x + (texture_width * TEXT_POSITION_X));
            text_y = (int)(texture_y + (texture_height * TEXT_POSITION_Y));
            float pos_y = 0.0f;
            // The count restarts on every frame, so ProcessInput wraps over the lines actually
            // drawn.
            mTotalNumLinesForPauseMenu = 0;
            for (int i = 0;i < MAX_PAUSE_MENU_LINES;i++)
            {
                // Null and empty slots are skipped without moving down a row, so the visible lines
                // stay evenly spaced.
                if (mPauseMenuStrings[i] == null)
                {
                    continue;
                }
                if (mPauseMenuStrings[i] == "")
                {
                    continue;
                }

                color = Color.White;

                // EMPLOYEES is drawn orange only while it is unlocked, its highlight flag is still
                // unset, and IsChangeBoyEmployeeEnabled returns false.
                if (mPauseMenuStrings[i] == PAUSE_MENU_TEXT__EMPLOYEES)
                {
                    if (this.ArcadecraftGame.IsEmployeesOptionLocked() == false)
                    {
                        if (mHasHighlight_EmployeesMenuUnlocked == false)
                        {
                            if (this.ArcadecraftGame.IsChangeBoyEmployeeEnabled() == false)
                            {
                                color = Color.Orange;
                            }
                        }
                    }
                }

                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, mPauseMenuStrings[i], new Vector2(text_x, text_y), color);
                mTotalNumLinesForPauseMenu++;
                // The next row comes from the count so far; e.g. after 3 lines, 0.134 + 3 × 0.075
                // = 0.359 of panel height.
                pos_y = TEXT_POSITION_Y + (mTotalNumLinesForPauseMenu * TEXT_LINE_CARRIAGE);
                text_y = (int)(texture_y + (texture_height * pos_y));
            }

            // While EMPLOYEES is locked, a lock icon is drawn over the panel; its x follows screen
            // width and its y follows panel height.
            if(this.ArcadecraftGame.IsEmployeesOptionLocked() == true)
            {
                int locked_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mLockedTexture.Height);
                int locked_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mLockedTexture.Width);
                int locked_x = (int)(((float)0.0f) + (((float)this.ArcadecraftGame.gScreenSize_Width) * LOCKED_EMPLOYEES_X));
                int locked_y = (int)(texture_y + (texture_height * LOCKED_EMPLOYEES_Y));

                sprite_batch.Draw(mLockedTexture, new Rectangle(locked_x, locked_y, locked_width, locked_height), null, Color.White);
            }
        }

        void ProcessInput(GameTime game_time)
        {
            // Any overlay raised from this menu, such as dialogs, the summary screen or the
            // popularity info, takes input first; the pause menu ignores input until it closes.
            if(this.ArcadecraftGame.IsFadingToBlack() == true)
            {
                return;
            }
            if (this.ArcadecraftGame.IsConfirmationDialogEnabled() == true)
            {
                return;
            }
            if (this.ArcadecraftGame.IsBookKeeperDialogEnabled() == true)
            {
                return;
            }
            if(this.ArcadecraftGame.IsSummaryScreenEnabled() == true)
            {
                return;
            }
            if (this.ArcadecraftGame.IsArcadeRoomInfoEnabled() == true)
            {
                return;
            }

            // The features-interface Back key or button, the gamepad Back button, or a click on
            // the close box each close the menu.
            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                this.ArcadecraftGame.ButtonWasJustPressed(Buttons.Back) ||
                this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET)
            {
                Toggle();
            }
            else if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_DOWN() == true)
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                if (mCurrentPauseMenuLineSelected < (mTotalNumLinesForPauseMenu - 1))
                {
                    mCurrentPauseMenuLineSelected++;
                }
                else
                {
                    mCurrentPauseMenuLineSelected = 0;
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_UP() == true)
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                // Moving up from the first line wraps to the last counted line.
                if (mCurrentPauseMenuLineSelected > 0)
                {
                    mCurrentPauseMenuLineSelected--;
                }
                else
                {
                    mCurrentPauseMenuLineSelected = mTotalNumLinesForPauseMenu - 1;
                }

                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) ||
                     this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A) ||
                     (this.ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick() == true))
            {
                bool keyboard_controller_pressed = (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) || this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A));

                if (keyboard_controller_pressed == true)
                {
                        this.ArcadecraftGame.HideCursorDuringInput();
                }


                // Keyboard and controller input is flushed before dispatch, so the confirming
                // press is cleared before another screen opens.
                this.ArcadecraftGame.FlushKeyboardAndController();

                // Options 0, 1, 2 and 5 close the pause menu before opening their screen, so the
                // simulation and GUI state are restored first. Options 3, 4, 6 and 7 keep it open
                // and raise an overlay or dialog on top.
                if (mCurrentPauseMenuLineSelected == 0) //store menu
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject()); 
                    Toggle();
                    
                    if (keyboard_controller_pressed == true)
                    {
                        this.ArcadecraftGame.HideCursorDuringInput();
                    }

                    this.ArcadecraftGame.ToggleStoreMenu();
                }
                if (mCurrentPauseMenuLineSelected == 1) //customize menu
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject()); 
                    Toggle();

                    if (keyboard_controller_pressed == true)
                    {
                        this.ArcadecraftGame.HideCursorDuringInput();
                    }

                    this.ArcadecraftGame.ToggleCustomizeArcade(game_time);
                }
                if (mCurrentPauseMenuLineSelected == 2) //employees menu
                {
                    // A locked EMPLOYEES option keeps the menu open and explains why with a
                    // dialog.
                    if (this.ArcadecraftGame.IsEmployeesOptionLocked() == false)
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                        Toggle();
                        this.ArcadecraftGame.ToggleEmployeesMenu(game_time);
                    }
                    else
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());
                        this.ArcadecraftGame.EnableMessageDialog("You can't hire employees right now.\nTry again after you've added\nmore machines.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                    }
                }
                if (mCurrentPauseMenuLineSelected == 3) //show monthly stats
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    this.ArcadecraftGame.ToggleSummaryScreen();
                }
                if (mCurrentPauseMenuLineSelected == 4) //show arcade popularity
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    this.ArcadecraftGame.ToggleArcadeRoomInfo();
                }
                if (mCurrentPauseMenuLineSelected == 5) //milestones
                {
                    Toggle();
                    this.ArcadecraftGame.ToggleAchievementScreen();
                }
                if (mCurrentPauseMenuLineSelected == 6) //save game
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                    bool success = true;
                    // A disconnected storage device skips saving and shows the failure message.
                    if (this.ArcadecraftGame.IsStorageDeviceDisconnected() == true)
                    {
                        success = false;
                    }
                    else
                    {
                        if (mAllowedToSaveGame == true)
                        {
                            success = this.ArcadecraftGame.SaveGame(game_time);
                            // If the cursor is visible when saving, the arcade room is told to
                            // show it again when exiting.
                            if (this.ArcadecraftGame.mInputManager.mMouseCursorIsHidden == false)
                            {
                                this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.mShowCursorWhenExiting = true;
                            }
                        }
                    }

                    if (success == true)
                    {
                        mAllowedToSaveGame = false;
                        this.ArcadecraftGame.EnableMessageDialog("Your Arcade has been saved.", MessageDialog.eMessageIcon.MESSAGE_ICON__STAR);
                    }
                    else
                    {
                        this.ArcadecraftGame.EnableMessageDialog("Your Game could not be saved.\n\nMake sure your storage device\nis connected.", MessageDialog.eMessageIcon.MESSAGE_ICON__STAR);
                    }
                }
                else if (mCurrentPauseMenuLineSelected == 7)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject()); //exit arcade
                    this.ArcadecraftGame.AskIfUserWantsToQuitToMainMenu();
                }
            }
        }

        /// <summary>
        /// Clears the unlock-highlight flags so that, in a new game, EMPLOYEES can be highlighted
        /// again once it unlocks.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            mHasHighlight_EmployeesMenuUnlocked = false;
            mHasHighlight_NewLocationUnlocked = false;
        }
    }
}
