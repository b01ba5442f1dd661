/*
 * Shows a modal message box with an icon, one block of text and a Continue button. Enable saves
 * what it changes: the current GUI screen, whether the screen was already dimmed and whether the
 * simulation engine was running. It then pauses the simulation, switches to the message-box screen
 * and counts the text's lines to place it vertically, and Disable restores the saved states.
 * Update reaches ProcessInput only while the dialog is enabled, and there a 300 ms guard ignores
 * input right after opening. DrawText draws nothing while the dialog is disabled, and the textures
 * must be loaded through LoadContent before the first draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    public class MessageDialog : IAudioEmitter
    {
        /// <summary>
        /// These are fractions of the background's scaled width or height, not pixels. The Y value
        /// is picked by line count: three lines share the two-line value, and more than five lines
        /// use the five-line value.
        /// </summary>
        private const float                         TEXT_POSITION_X = 0.055f;
        private const float                         TEXT_POSITION_FOR_1_LINE_Y = 0.40f;
        private const float                         TEXT_POSITION_FOR_2_LINES_Y = 0.35f;
        private const float                         TEXT_POSITION_FOR_3_LINES_Y = 0.35f;
        private const float                         TEXT_POSITION_FOR_4_LINES_Y = 0.32f;
        private const float                         TEXT_POSITION_FOR_5_LINES_Y = 0.30f;

        /// <summary>
        /// Fractions of the background size, measured from its top-left corner, that place the
        /// Continue button.
        /// </summary>
        private const float                         MESSAGE_DIALOG__CONTINUE_BUTTON_POSITION_X = 0.89f;
        private const float                         MESSAGE_DIALOG__CONTINUE_BUTTON_POSITION_Y = 0.62f;

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        private Vector3     position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        private Vector3     forward;
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        private Vector3     up;
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        private Vector3     velocity;
        public Vector3 Velocity
        {
            get { return velocity; }
            protected set { velocity = value; }
        }

        /// <summary>
        /// Gates both Update and DrawText. It is true from Enable until Disable.
        /// </summary>
        private bool mMessageDialogEnabled;

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            mMessageDialogEnabled = false;
            mCurrentMessageText = "";
            mEnableSIMWhenExiting = false;
            mEnableDimScreenWhenExiting = false;

            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

            mProcessInputTimer = TimeSpan.Zero;

            mMessageIcon = null;
            mNumLinesInText = 0;

            mTextPositionStartY = TEXT_POSITION_FOR_1_LINE_Y;
        }

        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }
        public void LoadTexturesBasedOnResolution()
        {
            // Called again by VideoResolutionChanged, so the background and all three icons are
            // reloaded whenever the resolution changes.
            this.ArcadecraftGame.JustLoadObjectProperly( ref mMessageDialogBackground,   "Textures/MainMenu/DialogBoxes/MessageDialog");

            this.ArcadecraftGame.JustLoadObjectProperly( ref mIcon_Dollar,            "Textures/MainMenu/DialogBoxes/IconDollar");
            this.ArcadecraftGame.JustLoadObjectProperly( ref mIcon_Exclamation,       "Textures/MainMenu/DialogBoxes/IconExclamation");
            this.ArcadecraftGame.JustLoadObjectProperly( ref mIcon_Star,              "Textures/MainMenu/DialogBoxes/IconStar");
        }
        public void VideoResolutionChanged( bool is_swapping_hi_low_res_textures)
        {
            LoadTexturesBasedOnResolution();
        }
        public void UnloadContent()
        {
            // Each texture is disposed and nulled on its own, so a second call finds only nulls
            // and does nothing.
            if (mMessageDialogBackground != null)
            {
                mMessageDialogBackground.Dispose();
                mMessageDialogBackground = null;
            }

            if (mIcon_Dollar != null)
            {
                mIcon_Dollar.Dispose();
                mIcon_Dollar = null;
            }
            if (mIcon_Exclamation != null)
            {
                mIcon_Exclamation.Dispose();
                mIcon_Exclamation = null;
            }
            if (mIcon_Star != null)
            {
                mIcon_Star.Dispose();
                mIcon_Star = null;
            }
        }
        public void Update(GameTime game_time)
        {
            if( mMessageDialogEnabled)
            {
                UpdateDialogBox( game_time);
            }
        }
        private void UpdateDialogBox(GameTime game_time)
        {
            ProcessInput(game_time);
        }

        public void Enable(string message_text, eMessageIcon message_icon)
        {
            // When the scene editor is attached, the call returns before anything happens, not
            // even the sound.
            if ( this.ArcadecraftGame.mSceneInterface.Editor != null && this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
                return;
            }

            this.ArcadecraftGame.mcAudioManager.Play3DCue( "SystemMessageDialogEnabled", this.ArcadecraftGame.GetAudioCameraObject());

      // DIM SCREEN
            mEnableDimScreenWhenExiting = false;
            // Remembers whether dimming was already on. Disable then leaves it on in that case
            // instead of switching it off.
            if ( this.ArcadecraftGame.IsDimScreenEnabled())
            {
                mEnableDimScreenWhenExiting = true;
            }

            // This exact storage-room text is the only message that skips dimming. The match is on
            // the whole string, so any change to the wording makes it dim again.
            if (message_text == "Here is your storage room.  This is\nwhere you'll find your purchases.")
            {
            }
            else
            {
                this.ArcadecraftGame.EnableDimScreen();
            }

      // SIM ENGINE
            mEnableSIMWhenExiting = false;
            // The simulation is paused while the dialog is open. Disable resumes it only if it was
            // running at this point.
            if ( this.ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;
                this.ArcadecraftGame.DisableSimEngine();
            }

            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // Read before SetupGUI switches screens. Otherwise the message-box screen itself would
            // be saved and later restored.
            mPreviousGUIScreen = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            SetupGUI( GUIManager.eGUIScreens.GUI_SCREEN__MESSAGE_BOX);

            mMessageDialogEnabled = true;
            mCurrentMessageText = message_text;

            // Any value other than DOLLAR or EXCLAMATION, STAR included, picks the star icon.
            if (message_icon == eMessageIcon.MESSAGE_ICON__DOLLAR)
            {
                mMessageIcon = mIcon_Dollar;
            }
            else if( message_icon == eMessageIcon.MESSAGE_ICON__EXCLAMATION)
            {
                mMessageIcon = mIcon_Exclamation;
            }
            else
            {
                mMessageIcon = mIcon_Star;
            }

            // Lines are counted as newlines plus one, and each search restarts one past the
            // newline it found. Example: "A\nB\n\nC" holds three newlines, which gives 4 lines and
            // a start at 0.32 of the dialog height. An empty text counts as 1 line.
            mNumLinesInText = 1;
            for (int current_index = 0; (current_index = message_text.IndexOf('\n', current_index)) != -1; current_index++)
            {
                mNumLinesInText = mNumLinesInText + 1;
            }
            
            if (mNumLinesInText == 1)
                mTextPositionStartY = TEXT_POSITION_FOR_1_LINE_Y; 
            else if (mNumLinesInText == 2)
                mTextPositionStartY = TEXT_POSITION_FOR_2_LINES_Y;
            else if (mNumLinesInText == 3)
                mTextPositionStartY = TEXT_POSITION_FOR_3_LINES_Y;
            else if (mNumLinesInText == 4)
                mTextPositionStartY = TEXT_POSITION_FOR_4_LINES_Y;
            else if (mNumLinesInText == 5)
                mTextPositionStartY = TEXT_POSITION_FOR_5_LINES_Y;
            else
            {
                mTextPositionStartY = TEXT_POSITION_FOR_5_LINES_Y;
            }

            // Starts the 300 ms window in which ProcessInput ignores all input, so nothing pressed
            // during that time can close the dialog.
            mProcessInputTimer = TimeSpan.FromMilliseconds(PROCESS_INPUT_TIME_BLOCKAGE);
        }
        public void Disable()
        {
            mMessageDialogEnabled = false;

            // Dimming is switched off only when Enable found it off. If it was on before the
            // dialog opened, it stays on.
            if (mEnableDimScreenWhenExiting == false)
            {
                this.ArcadecraftGame.DisableDimScreen();
            }

            if (mEnableSIMWhenExiting)
            {
                this.ArcadecraftGame.EnableSimEngine();
            }

            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();
            // Returns to the screen saved in Enable.
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen( mPreviousGUIScreen);

            // Runs last, after the screen switch, so the restored screen starts from flushed
            // keyboard and controller state.
            this.ArcadecraftGame.FlushKeyboardAndController();
        }
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen( gui_screen);
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }

        public bool IsEnabled()
        {
            return mMessageDialogEnabled;
        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            if (mMessageDialogEnabled)
            {
                DrawMessageDialogInfo( sprite_batch);
            }
        }
        public void DrawMessageDialogInfo(SpriteBatch sprite_batch)
        {
            // Opaque white leaves each texture in its own colors.
            float SELECTOR_ALPHA = 255;
            Color color_highlights = new Color((byte)255, (byte)255, (byte)255, (byte)SELECTOR_ALPHA);

      // Draw the message dialog's main texture
            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mMessageDialogBackground.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mMessageDialogBackground.Width);
            // Centers the scaled background on screen. Its top-left corner anchors the icon, text
            // and button. Example: an 800×400 background with one line puts the text at pos_x +
            // 44, pos_y + 160 and the button at pos_x + 712, pos_y + 248.
            int pos_x = this.ArcadecraftGame.SCREEN_WIDTH_CENTER - width/2;
            int pos_y = this.ArcadecraftGame.SCREEN_HEIGHT_CENTER - height/2;

            sprite_batch.Draw(mMessageDialogBackground, new Rectangle(pos_x, pos_y, width, height), color_highlights);

      // Draw the lil' icon
            int icon_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( mMessageIcon.Height);
            int icon_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mMessageIcon.Width);

            // The icon sits on the background's top-left corner and is scaled by the same
            // resolution rules.
            sprite_batch.Draw(mMessageIcon, new Rectangle(pos_x, pos_y, icon_width, icon_height), color_highlights);

      // Send text out projected at the right location.
            SpriteFont text_font = this.ArcadecraftGame.mcFont_12;
            // mcFont_17 replaces mcFont_12 when hi-def text assets are in use.
            if( this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                text_font = this.ArcadecraftGame.mcFont_17;
            }

            int text_pos_x = (int)(pos_x + (float)width * TEXT_POSITION_X); 
            int text_pos_y = (int)(pos_y + (float)height * mTextPositionStartY);

            // Any exception from drawing the string is caught and ignored, so the button below is
            // still drawn.
            try 
            {
                this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, text_font,
                    mCurrentMessageText,
                    new Vector2( (float) text_pos_x, (float) text_pos_y),
                    Microsoft.Xna.Framework.Color.White);
            }
            catch
            {
            }

      // Draw the OK button
            int button_pos_x = (int)(pos_x + (float)width * MESSAGE_DIALOG__CONTINUE_BUTTON_POSITION_X);
            int button_pos_y = (int)(pos_y + (float)height * MESSAGE_DIALOG__CONTINUE_BUTTON_POSITION_Y);
            
            this.ArcadecraftGame.mFeaturesInterface.DrawButton( sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue_NoText, button_pos_x, button_pos_y, Color.White);
        }
        
        private void ProcessInput(GameTime game_time)
        {
            // While the screen fades to black, input is ignored and the guard timer does not
            // advance.
            if (this.ArcadecraftGame.IsFadingToBlack())
            {
                return;
            }

            // Counts down the guard set by Enable. While it stays above zero the frame's input is
            // ignored; after that it is pinned at zero.
            mProcessInputTimer = mProcessInputTimer - game_time.ElapsedGameTime;
			if(mProcessInputTimer > TimeSpan.Zero)
            {
				return;
            }
            mProcessInputTimer = TimeSpan.Zero;

            // The dialog closes on Continue or Back from keyboard or controller. It also closes on
            // an initial mouse click while the game reports a widget clicked.
            if( this.ArcadecraftGame.KeyWasJustPressed(  this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mKey ) ||
                this.ArcadecraftGame.ButtonWasJustPressed( this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mButton ) ||
                this.ArcadecraftGame.KeyWasJustPressed(  this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey ) ||
                this.ArcadecraftGame.ButtonWasJustPressed( this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton ) ||
                (this.ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick() ) )
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue( "BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

                // Closing goes through the game object, not through Disable directly.
                this.ArcadecraftGame.DisableMessageDialog( game_time);

                // If the storage room was being highlighted, the highlight ends and the camera is
                // set back with the middle option off.
                if ( this.ArcadecraftGame.IsHighlightingTheStorageRoom())
                {
                    this.ArcadecraftGame.SetIsHighlightingTheStorageRoom( false);
                    bool is_middle_selected = false;
                    this.ArcadecraftGame.SetGameCameraTo_Selected( game_time, is_middle_selected);
                }

                // Matched by exact text: closing this monthly-summary message opens the bookkeeper
                // at the arcade-popularity chapter.
                if( mCurrentMessageText == "Your Monthly Summary has been\nupdated.\n\nSee MONTHLY STATS for details.")
                {
                  // Monthly Summary Message!
                    this.ArcadecraftGame.EnableBookKeeperDialog(Arcadecraft.ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO, game_time);
                }
            }
        }

        public string GetCurrentMessage()
        {
            return mCurrentMessageText;
        }

        public Texture2D GetmMessageDialogTexture()
        {
            return mMessageDialogBackground;
        }


        /// <summary>
        /// Kept after Disable, so GetCurrentMessage still returns the last message shown.
        /// </summary>
        private string mCurrentMessageText = "";
      // MAIN TEXTURES
        private Texture2D mMessageDialogBackground = null; 
        private Texture2D mMessageIcon = null;             // This is a texture pointer that points to one of the next 3 textures
        private Texture2D mIcon_Dollar = null;
        private Texture2D mIcon_Exclamation = null;
        private Texture2D mIcon_Star = null;

      // EXITING BEHAVIORS
        private bool mEnableSIMWhenExiting = false;
        /// <summary>
        /// Both exiting flags are captured in Enable and read in Disable, so the dim screen and
        /// simulation end up as they were before the dialog opened.
        /// </summary>
        private bool mEnableDimScreenWhenExiting = false;
        

      // STACK OF WHERE WE CAME FROM
        private GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

			// Used to block input for a short time
        private float PROCESS_INPUT_TIME_BLOCKAGE = 300f; // in MILLISECONDS! milliseconds!
        /// <summary>
        /// Counts down from PROCESS_INPUT_TIME_BLOCKAGE during each Update while the dialog is
        /// enabled.
        /// </summary>
        private TimeSpan mProcessInputTimer = TimeSpan.Zero;
        /// <summary>
        /// Line count found by Enable, from 1 upward. It is used only to pick mTextPositionStartY.
        /// </summary>
        private int mNumLinesInText = 0;
        /// <summary>
        /// Fraction of the background height where the text starts. It is 0.40 after Initialize.
        /// </summary>
        private float mTextPositionStartY = 0.0f;


        /// <summary>
        /// Selects which of the three icons Enable shows.
        /// </summary>
        public enum eMessageIcon
        {
            MESSAGE_ICON__DOLLAR,
            MESSAGE_ICON__EXCLAMATION,
            MESSAGE_ICON__STAR
        };
    }
}
