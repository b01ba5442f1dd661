/*
 * Shows a two-choice confirmation box (NO, then YES) over the game and sends the player's answer
 * to the game action that asked for it. A caller opens it through one of the _PROMPT methods,
 * which passes a request code to Enable. Enable dims the screen, pauses the simulation if it was
 * running, switches the GUI to the dialog screen and remembers the previous screen. While the box
 * is open, Update reads input each frame and pulses the selector's alpha, and DrawText draws the
 * box, the selector and the option lines, counting the lines it draws. Confirming calls the
 * matching _YES or _NO handler, and each handler goes through Disable, which restores the saved
 * dim, simulation, mouse and GUI state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    /// <summary>
    /// Example of the dialog box used in Assassins Creed
    /// </summary>
    public class ConfirmationDialog : IAudioEmitter
    {
        #region Constants
        /// <summary>
        /// Size of the option array built in Initialize. Enable fills slot 0 with NO and slot 1
        /// with YES, and both the draw loop and the option count stop at this bound.
        /// </summary>
        private const int MAX_CONFIRMATION_DIALOG_LINES = 2;

        /// <summary>
        /// Request codes passed to Enable and stored in mConfirmationDialogOptionRequest.
        /// ProcessInput switches on the stored code to pick the _YES or _NO handler. NONE has no
        /// case there, so confirming while it is stored runs no handler and leaves the dialog open.
        /// </summary>
        private const int CONFIRMATION_DIALOG_OPTION__NONE = 0;
        private const int CONFIRMATION_DIALOG_OPTION__EXIT_TO_MAIN_MENU = 1;
        private const int CONFIRMATION_DIALOG_OPTION__EXIT_GAME = 2;
        private const int CONFIRMATION_DIALOG_OPTION__BUY_MACHINE_CONFIRMATION = 3;
        private const int CONFIRMATION_DIALOG_OPTION__SELL_CONFIRMATION = 4;
        private const int CONFIRMATION_DIALOG_OPTION__REPAIR_CONFIRMATION = 5;
        private const int CONFIRMATION_DIALOG_OPTION__DELETE_SAVED_GAME_CONFIRMATION = 7;
        private const int CONFIRMATION_DIALOG_OPTION__BUY_CUSTOMIZED_ITEM_CONFIRMATION = 8;
        private const int CONFIRMATION_DIALOG_OPTION__HIRE_CHANGE_BOY_CONFIRMATION = 9;
        private const int CONFIRMATION_DIALOG_OPTION__FIRE_CHANGE_BOY_CONFIRMATION = 10;
        private const int CONFIRMATION_DIALOG_OPTION__MOVE_TO_NEW_LOCATION_CONFIRMATION = 11;
        private const int CONFIRMATION_DIALOG_OPTION__CHARACTER_SELECTION_CONFIRMATION = 12;


        /// <summary>
        /// Alpha bounds, on the 0 to 255 byte scale, between which the selector pulses.
        /// UpdateFEDialogSelectorTransparency clamps to them and reverses direction at each end.
        /// </summary>
        private const float MIN_FE_DIALOG_SELECTOR_TRANSPARENCY = 60f;
        private const float MAX_FE_DIALOG_SELECTOR_TRANSPARENCY = 180f;

        /// <summary>
        /// Layout fractions. TEXTURE_POSITION_Y and HEADER_POSITION_Y scale the screen height. The
        /// other TEXT, SELECTOR and HEADER values and TEXT_LINE_CARRIAGE scale the background's
        /// drawn width or height, measured from its top-left corner.
        /// </summary>
        private const float TEXTURE_POSITION_Y = 0.4f;
        private const float TEXT_POSITION_X = 0.05f;
        private const float TEXT_POSITION_Y = 0.265f;
        private float HEADER_POSITION_Y = 0.407f;
        private const float HEADER_POSITION_X = 0.05f;
        private const float SELECTOR_POSITION_X = 0.03f;
        private const float SELECTOR_POSITION_Y = 0.245f;
        /// <summary>
        /// Vertical step between option lines as a fraction of the dialog height. The text lines
        /// and the selector both use it, so the selector keeps a fixed offset from the line it
        /// marks.
        /// </summary>
        private const float TEXT_LINE_CARRIAGE = 0.13f;
        #endregion


        #region Variables
        /// <summary>
        /// Game object that supplies the input, audio, GUI, screen-size and drawing helpers.
        /// Initialize sets it, and every other method depends on it.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        /// <summary>
        /// Position, Forward, Up and Velocity back the emitter properties required by
        /// IAudioEmitter. No method here changes them apart from the accessors.
        /// </summary>
        private Vector3 position;
        private Vector3 forward;
        private Vector3 up;
        private Vector3 velocity;

        /// <summary>
        /// Request code from the last Enable. It stays set after Disable and is replaced only by
        /// the next Enable.
        /// </summary>
        private int mConfirmationDialogOptionRequest = 0;



        /// <summary>
        /// True between Enable and Disable. Update and DrawText do nothing while it is false.
        /// </summary>
        private bool mConfirmationDialogEnabled;
        private Texture2D mConfirmationDialogBackground = null;



        /// <summary>
        /// Option labels indexed by line: 0 is NO and 1 is YES once Enable has run. The draw loop
        /// skips empty or null entries and does not count them.
        /// </summary>
        private string[] mConfirmationDialogBoxStrings;
        /// <summary>
        /// Index of the highlighted line. In ProcessInput, 0 selects NO and 1 selects YES. Enable
        /// resets it to 0, so the default answer is NO.
        /// </summary>
        public int mCurrentConfirmationDialogLineSelected;
        /// <summary>
        /// Number of non-empty lines counted by the last DrawConfirmationDialogInfo call.
        /// ProcessInput uses it as the wrap bound, so it stays 0 until the dialog has been drawn
        /// once after Initialize.
        /// </summary>
        private int mTotalNumLinesForConfirmationDialog;

        /// <summary>
        /// Records whether the simulation was running when Enable paused it, so Disable restarts it
        /// only in that case.
        /// </summary>
        private bool mEnableSIMWhenExiting = false;
        /// <summary>
        /// Records whether the dim screen was already on before Enable. Disable turns dimming off
        /// only when it was not.
        /// </summary>
        private bool mEnableDimScreenWhenExiting = false;
        /// <summary>
        /// GUI screen that was current when Enable ran. Disable switches back to it.
        /// </summary>
        private GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;



        private Texture2D mFE_DialogSelector = null;
        /// <summary>
        /// Alpha change rate passed to GetFrameBasedTimer. Its sign flips at each bound, so it also
        /// holds the fade direction.
        /// </summary>
        private float mFE_DIALOG_SELECTOR_TRANSPARENCY_SPEED = 8;

        /// <summary>
        /// Current selector alpha. It starts at the maximum so the selector is fully visible when
        /// the dialog opens.
        /// </summary>
        private float mFEDialogSelectorTransparency = MAX_FE_DIALOG_SELECTOR_TRANSPARENCY;
        #endregion


        #region Accessors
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
        #endregion



        // call this method instead of a typical constructor, so that we can load content at the beginning
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            // This method must run before Enable or any drawing, because it sets the game
            // reference and creates the option array those methods index into.
            this.ArcadecraftGame = arcadecraft_game;

            mConfirmationDialogEnabled = false;
            mCurrentConfirmationDialogLineSelected = 0;
            mTotalNumLinesForConfirmationDialog = 0;

            mConfirmationDialogOptionRequest = CONFIRMATION_DIALOG_OPTION__NONE;

            mEnableSIMWhenExiting = false;
            mEnableDimScreenWhenExiting = false;
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

            // setup the user option arrays for the dialog
            mConfirmationDialogBoxStrings = new string[MAX_CONFIRMATION_DIALOG_LINES];
            // Each slot starts empty, so drawing before any Enable shows no option lines.
            for (int i = 0; i < MAX_CONFIRMATION_DIALOG_LINES; i++)
            {
                mConfirmationDialogBoxStrings[i] = "";
            }
        }

        /// <summary>
        /// Loads both textures. DrawConfirmationDialogInfo reads their sizes, so this must run
        /// before the dialog is drawn.
        /// </summary>
        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        public void LoadTexturesBasedOnResolution()
        {
            // button backgrounds
            this.ArcadecraftGame.JustLoadObjectProperly(ref mConfirmationDialogBackground, "Textures/MainMenu/DialogBoxes/ConfirmationDialog");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mFE_DialogSelector, "Textures/MainMenu/DialogBoxes/DialogSelector");
        }

        /// <summary>
        /// Reloads both textures after a resolution change so the drawn sizes follow the new
        /// resolution.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            // since we unloaded the content, need to reload textures based on new resulution
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// Disposes and nulls each loaded texture. The null checks let it run more than once, and
        /// LoadContent or VideoResolutionChanged must reload the textures before the next draw.
        /// </summary>
        public void UnloadContent()
        {
            if (mConfirmationDialogBackground != null)
            {
                mConfirmationDialogBackground.Dispose();
                mConfirmationDialogBackground = null;
            }
            if (mFE_DialogSelector != null)
            {
                mFE_DialogSelector.Dispose();
                mFE_DialogSelector = null;
            }
        }

        /// <summary>
        /// Per-frame entry point. While the dialog is closed it neither reads input nor advances
        /// the selector fade.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (mConfirmationDialogEnabled)
            {
                // Input is handled before the fade step. If that input closes the dialog, the fade
                // still advances once in this frame.
                UpdateDialogBox(game_time);

                // update this here so it can fade even when pausing/moving
                UpdateFEDialogSelectorTransparency(game_time);
            }
        }



        /// <summary>
        /// Moves the alpha by a frame-scaled step, clamps it at either bound and reverses direction
        /// there. For example, if the alpha is 176 and the step comes out as +8, the value becomes
        /// 184 and is clamped to 180. The step then becomes -8, so later frames fade down toward
        /// 60.
        /// </summary>
        public void UpdateFEDialogSelectorTransparency(GameTime game_time)
        {
            mFEDialogSelectorTransparency += this.ArcadecraftGame.GetFrameBasedTimer(game_time, mFE_DIALOG_SELECTOR_TRANSPARENCY_SPEED);

            if (mFEDialogSelectorTransparency > MAX_FE_DIALOG_SELECTOR_TRANSPARENCY)
            {
                mFEDialogSelectorTransparency = MAX_FE_DIALOG_SELECTOR_TRANSPARENCY;
                mFE_DIALOG_SELECTOR_TRANSPARENCY_SPEED = -mFE_DIALOG_SELECTOR_TRANSPARENCY_SPEED;
            }
            else if (mFEDialogSelectorTransparency < MIN_FE_DIALOG_SELECTOR_TRANSPARENCY)
            {
                mFEDialogSelectorTransparency = MIN_FE_DIALOG_SELECTOR_TRANSPARENCY;
                mFE_DIALOG_SELECTOR_TRANSPARENCY_SPEED = -mFE_DIALOG_SELECTOR_TRANSPARENCY_SPEED;
            }
        }




        #region Confirmation Dialog Box
        /// <summary>
        /// Only input handling happens here; Update advances the fade.
        /// </summary>
        private void UpdateDialogBox(GameTime game_time)
        {
            ProcessInput(game_time);
        }

        /// <summary>
        /// Opens the dialog for request_type. It saves the dim-screen, simulation and GUI-screen
        /// state it changes so that Disable can restore it.
        /// </summary>
        public void Enable(int request_type)
        {
            // record the states in case we modified them during camera movements
            mEnableDimScreenWhenExiting = false;
            if (this.ArcadecraftGame.IsDimScreenEnabled())
            {
                mEnableDimScreenWhenExiting = true;
            }
            // Dimming is switched on whether or not it was already on. The flag recorded above
            // decides whether Disable turns it off again.
            this.ArcadecraftGame.EnableDimScreen();


            // The simulation is stopped only if it was running. The flag records this so Disable
            // does not start a simulation that was off.
            mEnableSIMWhenExiting = false;
            if (this.ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;
                this.ArcadecraftGame.DisableSimEngine();
            }


            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();


            // The current screen must be read before SetupGUI replaces it; otherwise Disable would
            // return to the dialog screen itself.
            mPreviousGUIScreen = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CONFIRMATION_DIALOG);

            mConfirmationDialogEnabled = true;
            mConfirmationDialogOptionRequest = request_type;
            // Each opening starts on NO, so an immediate confirm declines.
            mCurrentConfirmationDialogLineSelected = 0;

            // set the FE selector back to the max so we can see it
            mFEDialogSelectorTransparency = MAX_FE_DIALOG_SELECTOR_TRANSPARENCY;

            // update this last, after everything is reset
            mConfirmationDialogBoxStrings[0] = "NO";
            mConfirmationDialogBoxStrings[1] = "YES";
        }

        /// <summary>
        /// Closes the dialog and undoes Enable. Dimming is turned off only if it was off before,
        /// the simulation restarts only if Enable stopped it, and the GUI returns to the saved
        /// screen.
        /// </summary>
        public void Disable()
        {
            mConfirmationDialogEnabled = false;

            // restore previous states that may have been changed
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
            // Flushing input last keeps the key or button that closed the dialog from being read
            // again by the restored screen.
            this.ArcadecraftGame.FlushKeyboardAndController();
        }

        /// <summary>
        /// Switches the GUI manager to gui_screen and enables every widget on it.
        /// </summary>
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            // set the manager/tab screen we are using and enable all widgets
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }

        public bool IsEnabled()
        {
            return mConfirmationDialogEnabled;
        }

        /// <summary>
        /// Draw entry point. It draws nothing while the dialog is closed.
        /// </summary>
        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (mConfirmationDialogEnabled)
            {
                DrawConfirmationDialogInfo(graphics, sprite_batch);
            }
        }

        /// <summary>
        /// Draws the background, the header, the selector and the option lines, and recounts
        /// mTotalNumLinesForConfirmationDialog along the way. The background is centred
        /// horizontally with its top at 40% of the screen height. Both textures must be loaded
        /// first.
        /// </summary>
        public void DrawConfirmationDialogInfo(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            float opacity_modifier = 255f;
            // An opacity of 255 draws the background fully opaque.
            Color alpha_color_fe = new Color((int)255, (int)255, (int)255, (int)((byte)opacity_modifier));


            // calculate the image position based on where we want it on the screen
            int height_image = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mConfirmationDialogBackground.Height);
            int width_image = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mConfirmationDialogBackground.Width);
            // Example: with a 720-pixel screen height, the box top is 720 * 0.4 = 288, and its
            // left edge is the screen centre minus half the scaled width.
            int x_pos = this.ArcadecraftGame.SCREEN_WIDTH_CENTER - (int)((float)width_image / 2);
            int y_pos = (int)((0) + this.ArcadecraftGame.gScreenSize_Height * TEXTURE_POSITION_Y);


            // draw the background image
            sprite_batch.Draw(mConfirmationDialogBackground,
                new Rectangle(x_pos, y_pos, width_image, height_image),
                null,
                alpha_color_fe);


            SpriteFont zeFEFont_17 = this.ArcadecraftGame.mcFont_17;
            // The option font switches to the 22 size when hi-def text assets are in use. The
            // header always uses the 22 font.
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                zeFEFont_17 = this.ArcadecraftGame.mcFont_22;
            }



            int zeHeaderPosX = (int)(x_pos + width_image * HEADER_POSITION_X);
            // The header height comes from the screen height, not the box top. At 720 pixels it
            // lands at (int)(720 * 0.407) = 293, a few pixels below the 288 box top.
            int zeHeaderPosY = (int)(0f + this.ArcadecraftGame.gScreenSize_Height * HEADER_POSITION_Y);
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, this.ArcadecraftGame.mcFont_22, "CONFIRM", new Vector2(zeHeaderPosX, zeHeaderPosY), Color.White);



            zeHeaderPosX = (int)(x_pos + width_image * SELECTOR_POSITION_X);
            // The selector offset is 0.245 + selected * 0.13 of the box height. That gives 0.245
            // for NO and 0.375 for YES, each 0.02 above the text line it marks.
            float temp = SELECTOR_POSITION_Y + mCurrentConfirmationDialogLineSelected * TEXT_LINE_CARRIAGE;
            zeHeaderPosY = (int)(0f + y_pos + height_image * temp);
            DrawFEDialogSelector(sprite_batch, zeHeaderPosX, zeHeaderPosY);



            zeHeaderPosX = (int)(x_pos + width_image * TEXT_POSITION_X);
            zeHeaderPosY = (int)(0f + y_pos + height_image * TEXT_POSITION_Y);


            // The count is rebuilt on every draw, and each next line's position is derived from
            // it, so skipped empty entries leave no gap. With NO and YES set, the lines sit at
            // 0.265 and 0.395 of the box height and the count ends at 2.
            mTotalNumLinesForConfirmationDialog = 0;
            for (int i = 0; i < MAX_CONFIRMATION_DIALOG_LINES; i++)
            {
                if ((mConfirmationDialogBoxStrings[i] == null) || (mConfirmationDialogBoxStrings[i] == "")) {
                }
                else
                {
                    Color zeColor_Setting = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;
                    zeColor_Setting = Color.White;

                    this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, zeFEFont_17, mConfirmationDialogBoxStrings[i],
                        new Vector2(zeHeaderPosX, zeHeaderPosY), zeColor_Setting);


                    mTotalNumLinesForConfirmationDialog++;
                    temp = TEXT_POSITION_Y + mTotalNumLinesForConfirmationDialog * TEXT_LINE_CARRIAGE;
                    zeHeaderPosY = (int)(0f + y_pos + height_image * temp);
                }
            }
        }

        /// <summary>
        /// Draws the selector texture at the given point, scaled for resolution. Its alpha is the
        /// current pulse value cut to a byte, between 60 and 180.
        /// </summary>
        public void DrawFEDialogSelector(SpriteBatch sprite_batch, float x_pos, float y_pos)
        {
            // always draw bottom right on the same place
            Color alpha_color_fe_selector = Color.White;
            alpha_color_fe_selector.A = (byte)mFEDialogSelectorTransparency;

            // draw the selector here
            int height_selector = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mFE_DialogSelector.Height);
            int width_selector = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mFE_DialogSelector.Width);

            sprite_batch.Draw(mFE_DialogSelector, new Rectangle((int)x_pos, (int)y_pos, width_selector, height_selector),
                null,
                alpha_color_fe_selector);
        }

        /// <summary>
        /// Reads one frame of input. It does nothing during a fade to black, closes on back or
        /// Start, moves the selection on up or down, and runs the chosen handler on confirm.
        /// </summary>
        private void ProcessInput(GameTime game_time)
        {
            if (this.ArcadecraftGame.IsFadingToBlack())
            {
                return;
            }

            // The back key, the back button and Start close the dialog through Disable alone. No
            // _NO handler runs on this path, so none of their cancel calls are made.
            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey)
                || this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton)
                || this.ArcadecraftGame.ButtonWasJustPressed(Buttons.Start))
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                Disable();

            }
            else
            {
                // Down advances the selection and wraps from the last counted line to 0; with two
                // lines, 1 goes back to 0. Up and down are only acted on when
                // IsLeftStickInDeadZone returns false.
                if (
                    (!this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_DOWN())
                    )
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                    if (mCurrentConfirmationDialogLineSelected < (mTotalNumLinesForConfirmationDialog - 1))
                    {
                        mCurrentConfirmationDialogLineSelected++;
                    }
                    else
                    {
                        mCurrentConfirmationDialogLineSelected = 0;
                    }

                    this.ArcadecraftGame.HideCursorDuringInput();
                }
                else if (
                    (!this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_UP())
                    )
                {
                    // Up steps back and wraps from 0 to the last counted line, which is 1 when two
                    // lines are drawn.
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                    if (mCurrentConfirmationDialogLineSelected > 0)
                    {
                        mCurrentConfirmationDialogLineSelected--;
                    }
                    else
                    {
                        mCurrentConfirmationDialogLineSelected = mTotalNumLinesForConfirmationDialog - 1;
                    }

                    this.ArcadecraftGame.HideCursorDuringInput();
                }

                // Confirm comes from Enter, the A button, or a first mouse click while a widget is
                // recorded as last clicked. Because && binds tighter than ||, the widget check and
                // the click test form one condition.
                if (this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter)
                    || this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A)
                    || (this.ArcadecraftGame.GetLastWidgetClicked() != -1) && this.ArcadecraftGame.IsInitialMouseClick())
                {
                    // Input is flushed before the handler runs, so the same press cannot confirm
                    // again or reach the screen the handler opens.
                    this.ArcadecraftGame.FlushKeyboardAndController();

                    // Index 0 is NO. Each case calls that request's _NO handler, and some of those
                    // report a cancel to the game before closing.
                    if (mCurrentConfirmationDialogLineSelected == 0)
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

                        switch (mConfirmationDialogOptionRequest)
                        {
                            case CONFIRMATION_DIALOG_OPTION__EXIT_TO_MAIN_MENU:
                                {
                                    AskIfUserWantsToQuitToMainMenu_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__EXIT_GAME:
                                {
                                    AskIfUserWantsToQuitGame_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__BUY_MACHINE_CONFIRMATION:
                                {
                                    AskIfUserWantsToBuyThisMachine_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__HIRE_CHANGE_BOY_CONFIRMATION:
                                {
                                    AskIfUserWantsToHireChangeBoy_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__FIRE_CHANGE_BOY_CONFIRMATION:
                                {
                                    AskIfUserWantsToFireChangeBoy_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__SELL_CONFIRMATION:
                                {
                                    AskIfUserWantsToSellThisMachine_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__REPAIR_CONFIRMATION:
                                {
                                    AskIfUserWantsToRepairThisMachine_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__DELETE_SAVED_GAME_CONFIRMATION:
                                {
                                    AskIfUserWantsToDeleteSavedGame_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__BUY_CUSTOMIZED_ITEM_CONFIRMATION:
                                {
                                    AskIfUserWantsToBuyCustomizedItem_PROMPT_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__MOVE_TO_NEW_LOCATION_CONFIRMATION:
                                {
                                    AskIfUserWantsToMoveToNewLocation_PROMPT_NO();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__CHARACTER_SELECTION_CONFIRMATION:
                                {
                                    AskIfUserWantsToUseSelectedCharacter_PROMPT_NO();
                                }
                                break;
                        }
                    }
                    else if (mCurrentConfirmationDialogLineSelected == 1)
                    {
                        // Index 1 is YES. Each case passes game_time to the matching _YES handler,
                        // except game exit, which takes no arguments.
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                        switch (mConfirmationDialogOptionRequest)
                        {
                            case CONFIRMATION_DIALOG_OPTION__EXIT_TO_MAIN_MENU:
                                {
                                    AskIfUserWantsToQuitToMainMenu_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__EXIT_GAME:
                                {
                                    AskIfUserWantsToQuitGame_YES();
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__BUY_MACHINE_CONFIRMATION:
                                {
                                    AskIfUserWantsToBuyThisMachine_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__HIRE_CHANGE_BOY_CONFIRMATION:
                                {
                                    AskIfUserWantsToHireChangeBoy_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__FIRE_CHANGE_BOY_CONFIRMATION:
                                {
                                    AskIfUserWantsToFireChangeBoy_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__SELL_CONFIRMATION:
                                {
                                    AskIfUserWantsToSellThisMachine_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__REPAIR_CONFIRMATION:
                                {
                                    AskIfUserWantsToRepairThisMachine_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__DELETE_SAVED_GAME_CONFIRMATION:
                                {
                                    AskIfUserWantsToDeleteSavedGame_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__BUY_CUSTOMIZED_ITEM_CONFIRMATION:
                                {
                                    AskIfUserWantsToBuyCustomizedItem_PROMPT_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__MOVE_TO_NEW_LOCATION_CONFIRMATION:
                                {
                                    AskIfUserWantsToMoveToNewLocation_PROMPT_YES(game_time);
                                }
                                break;
                            case CONFIRMATION_DIALOG_OPTION__CHARACTER_SELECTION_CONFIRMATION:
                                {
                                    AskIfUserWantsToUseSelectedCharacter_PROMPT_YES(game_time);
                                }
                                break;
                        }
                    }
                }
            }
        }

        // Prompt for quit confirmation
        public void AskIfUserWantsToQuitGame_PROMPT()
        {
            // Each _PROMPT method only calls Enable with its own request code; the matching _YES
            // and _NO methods run later from ProcessInput.
            Enable(CONFIRMATION_DIALOG_OPTION__EXIT_GAME);
        }

        // User chose yes to confirm the quit option
        public void AskIfUserWantsToQuitGame_YES()
        {
            Disable();

            // The dialog state is restored before the game is told to exit.
            this.ArcadecraftGame.EXIT_GAME();
        }

        // User chose no
        public void AskIfUserWantsToQuitGame_NO()
        {
            // Declining only closes the dialog; the game is not notified.
            Disable();
        }

        // Prompt for delete saved game confirmation
        public void AskIfUserWantsToDeleteSavedGame_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__DELETE_SAVED_GAME_CONFIRMATION);
        }

        // User chose yes to confirm deleting the saved game
        public void AskIfUserWantsToDeleteSavedGame_YES(GameTime game_time)
        {
            Disable();

            // Closing first restores the previous GUI screen, and then the game starts a new game.
            this.ArcadecraftGame.StartNewGameAfterConfirmationPrompt(game_time);
        }

        // User chose no
        public void AskIfUserWantsToDeleteSavedGame_NO()
        {
            Disable();
        }




        // Prompt for quit to main menu confirmation
        public void AskIfUserWantsToQuitToMainMenu_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__EXIT_TO_MAIN_MENU);
        }

        // User chose yes to confirm the quit option
        public void AskIfUserWantsToQuitToMainMenu_YES(GameTime game_time)
        {
            // The game is flagged as exiting and saved before the dialog closes and the pause menu
            // is toggled. Only after that does the quit to the main menu start.
            this.ArcadecraftGame.mbIsExitingToMainMenu = true;
            this.ArcadecraftGame.SaveGame(game_time);

            Disable();

            this.ArcadecraftGame.TogglePauseMenu();
            this.ArcadecraftGame.QuitToMainMenu(game_time);
        }

        // User chose no
        public void AskIfUserWantsToQuitToMainMenu_NO()
        {
            Disable();
        }





        // Prompt for buy arcade machine confirmation
        public void AskIfUserWantsToBuyThisMachine_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__BUY_MACHINE_CONFIRMATION);
        }

        // User chose yes to confirm buying the machine
        public void AskIfUserWantsToBuyThisMachine_YES(GameTime game_time)
        {
            Disable();

            // The store menu is toggled, and the purchase is deferred to the next frame through
            // mBuyMachineOnNextFrame rather than made here.
            this.ArcadecraftGame.ToggleStoreMenu();

            this.ArcadecraftGame.mBuyMachineOnNextFrame = true;
        }

        // User chose no
        public void AskIfUserWantsToBuyThisMachine_NO()
        {
            // The game is told the purchase was cancelled before the dialog closes and restores
            // its saved state.
            this.ArcadecraftGame.BuyMachineCanceled();

            Disable();
        }



        // Prompt for hire change boy confirmation
        public void AskIfUserWantsToHireChangeBoy_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__HIRE_CHANGE_BOY_CONFIRMATION);
        }

        // User chose yes to confirm hiring
        public void AskIfUserWantsToHireChangeBoy_YES(GameTime game_time)
        {
            Disable();

            // Hiring and firing both toggle the employees menu before reporting the confirmed
            // choice to the game.
            this.ArcadecraftGame.ToggleEmployeesMenu(game_time);
            this.ArcadecraftGame.HireChangeBoyConfirmed(game_time);
        }

        // User chose no
        public void AskIfUserWantsToHireChangeBoy_NO()
        {
            Disable();
        }

        // Prompt for fire change boy confirmation
        public void AskIfUserWantsToFireChangeBoy_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__FIRE_CHANGE_BOY_CONFIRMATION);
        }

        // User chose yes to confirm firing
        public void AskIfUserWantsToFireChangeBoy_YES(GameTime game_time)
        {
            Disable();

            this.ArcadecraftGame.ToggleEmployeesMenu(game_time);
            this.ArcadecraftGame.FireChangeBoyConfirmed(game_time);
        }

        // User chose no
        public void AskIfUserWantsToFireChangeBoy_NO()
        {
            Disable();
        }

        // Prompt for sell machine confirmation
        public void AskIfUserWantsToSellThisMachine_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__SELL_CONFIRMATION);
        }

        // User chose yes to confirm selling the machine
        public void AskIfUserWantsToSellThisMachine_YES(GameTime game_time)
        {
            Disable();

            // The sale runs after Disable has restored the previous screen and simulation state.
            this.ArcadecraftGame.SellMachineConfirmed(game_time);
        }

        // User chose no
        public void AskIfUserWantsToSellThisMachine_NO()
        {
            // The cancel is reported before Disable, in the same order as the buy and repair NO
            // handlers.
            this.ArcadecraftGame.SellMachineCanceled();

            Disable();
        }



        // Prompt for repair machine confirmation
        public void AskIfUserWantsToRepairThisMachine_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__REPAIR_CONFIRMATION);
        }

        // User chose yes to confirm repairing the machine
        public void AskIfUserWantsToRepairThisMachine_YES(GameTime game_time)
        {
            Disable();

            // The machine to repair is read from the game's mRepairMachineInCue_Definition and
            // mRepairMachineInCue_Index at confirm time, not captured when the prompt opened.
            this.ArcadecraftGame.RepairMachineConfirmed(game_time,
                this.ArcadecraftGame.mRepairMachineInCue_Definition, this.ArcadecraftGame.mRepairMachineInCue_Index);
        }

        // User chose no
        public void AskIfUserWantsToRepairThisMachine_NO()
        {
            this.ArcadecraftGame.RepairMachineCanceled();

            Disable();
        }
        #endregion



        //  Prompt to buy customized item
        public void AskIfUserWantsToBuyCustomizedItem_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__BUY_CUSTOMIZED_ITEM_CONFIRMATION);
        }

        // User chose yes to the buy custom item
        public void AskIfUserWantsToBuyCustomizedItem_PROMPT_YES(GameTime game_time)
        {
            Disable();

            // The dialog closes before the purchase is handed to the game.
            this.ArcadecraftGame.BuyCustomizedItemConfirmed(game_time);
        }

        // User chose no
        public void AskIfUserWantsToBuyCustomizedItem_PROMPT_NO()
        {
            this.ArcadecraftGame.MovingToNewLocationCanceled();

            Disable();
        }


        //  Prompt to move to a new location
        public void AskIfUserWantsToMoveToNewLocation_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__MOVE_TO_NEW_LOCATION_CONFIRMATION);
        }

        // User chose yes to move to the new location
        public void AskIfUserWantsToMoveToNewLocation_PROMPT_YES(GameTime game_time)
        {
            Disable();

            // The move runs after Disable has restored the previous GUI screen.
            this.ArcadecraftGame.MovingToNewLocationConfirmed(game_time);
        }

        // User chose no
        public void AskIfUserWantsToMoveToNewLocation_PROMPT_NO()
        {
            // Declining the move reports the cancel to the game before closing.
            this.ArcadecraftGame.MovingToNewLocationCanceled();

            Disable();
        }





        //  Prompt for selecting character 
        public void AskIfUserWantsToUseSelectedCharacter_PROMPT()
        {
            Enable(CONFIRMATION_DIALOG_OPTION__CHARACTER_SELECTION_CONFIRMATION);
        }

        // User chose yes to use selected character
        public void AskIfUserWantsToUseSelectedCharacter_PROMPT_YES(GameTime game_time)
        {
            Disable();

            // The chosen character is applied after the dialog has closed.
            this.ArcadecraftGame.UseSelectedCharacterConfirmed(game_time);
        }

        // User chose no
        public void AskIfUserWantsToUseSelectedCharacter_PROMPT_NO()
        {
            // Declining only closes the dialog; the game is not notified.
            Disable();
        }
    }
}
