/*
 * Runs the audio options page of the main menu. The page has two volume sliders, one for music and
 * one for sound effects, and a checkbox that turns playing the user's own music on or off. The
 * page does not own its selection: it reads and moves mCurrentAudioOptionsMenuLineSelected on the
 * MainMenu passed to Initialize, and it keeps every setting through the game's user preference
 * getters and setters. Initialize must run before LoadContent, and LoadContent must run before
 * DrawText, because drawing reads the loaded textures' sizes. Each frame, Update handles input and
 * returns false when the page should close, while DrawText places every element at fixed fractions
 * of the screen size and dims the lines that are not selected.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
namespace Arcadecraft
{
    public class Audio_Options
    {
        /// <summary>
        /// Menu line indices, compared with the shared selection on MainMenu; up and down
        /// navigation moves that selection between 0 and mTotalNumLines_AudioOptionsMenu - 1.
        /// </summary>
        private const int AUDIO_OPTION__MUSIC = 0;
        private const int AUDIO_OPTION__EFFECTS = 1;
        private const int AUDIO_OPTION__PLAY_USERS_MUSIC = 2;
        /// <summary>
        /// Step added to or taken from a volume on each Update in which a slider input is active.
        /// The code keeps stepping only between 0 and 1, so a full sweep takes about 50 updates
        /// while the key is held.
        /// </summary>
        private const float VOLUME_INCREMENTS = 0.02f;
        /// <summary>
        /// Positions below are fractions of the screen width or height, multiplied by
        /// gScreenSize_Width or gScreenSize_Height in DrawText so the layout scales with
        /// resolution; each icon Y sits a little above its bar Y.
        /// </summary>
        private const float SLIDER_BAR_MUSIC_POS_X = 0.660f;
        private const float SLIDER_BAR_MUSIC_POS_Y = 0.493f;
        private const float SLIDER_BAR_MUSIC_ICON_POS_Y = 0.487f;
        private const float SLIDER_BAR_EFFECTS_POS_X = 0.660f;
        private const float SLIDER_BAR_EFFECTS_POS_Y = 0.544f;
        private const float SLIDER_BAR_EFFECTS_ICON_POS_Y = 0.538f;
        private const float CHECKMARK_BOX_POS_X = 0.912f;
        private const float CHECKMARK_BOX_POS_Y = 0.587f;
        private const float CHECKMARK_POS_X = 0.908f;
        private const float CHECKMARK_POS_Y = 0.565f;
        /// <summary>
        /// Alpha given to the colour of every line that is not selected; cast to a byte it gives
        /// 128 of 255.
        /// </summary>
        private const float TRANSPARNCY_FOR_UNSELECTED_ITEM = 128.0f;
        /// <summary>
        /// Screen width fractions that the slider icon is lerped between for volume 0 and volume 1.
        /// For example, volume 0.5 gives 0.680 + 0.5 * 0.206 = 0.783, which on a 1280 pixel wide
        /// screen puts the icon at x = 1002.
        /// </summary>
        private const float ICON_X_POS_FOR_MIN_VOLUME = 0.680f;
        private const float ICON_X_POS_FOR_MAX_VOLUME = 0.886f;
        private const float CLOSE_BOX_X = 0.915f;
        private const float CLOSE_BOX_Y = 0.405f;
        /// <summary>
        /// Widget id that, when GetLastWidgetClicked reports it, closes the page in the same way as
        /// the back input.
        /// </summary>
        private const int CLOSE_BUTTON_WIDGET = 7;


        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }        

        /// <summary>
        /// Menu whose mCurrentAudioOptionsMenuLineSelected and mTotalNumLines_AudioOptionsMenu this
        /// page reads and changes; Initialize sets it, and both DrawText and Update need it.
        /// </summary>
        MainMenu mMainMenu = null;
        /// <summary>
        /// Textures filled by LoadContent and released by UnloadContent; DrawText reads their
        /// sizes, so it must not run while any of them is null.
        /// </summary>
        Texture2D mCheckmarkBoxTexure = null;
        Texture2D mCheckmarkTexure = null;
        Texture2D mSliderBarTexture = null;
        Texture2D mSliderMusicTexture = null;
        Texture2D mSliderEffectsTexture = null;
        SpriteFont mFontToUse;
        
        /// <summary>
        /// Stores the game and the menu before calling Reset, because Reset reads the game to pick
        /// a font.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, MainMenu main_menu)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mMainMenu = main_menu;
            Reset();
        }
        public void Reset()
        {
            SetVarsBasedOnResolution();
        }
        /// <summary>
        /// Picks the larger font when the game reports high definition text assets, and the smaller
        /// one otherwise.
        /// </summary>
        private void SetVarsBasedOnResolution()
        {
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                mFontToUse = this.ArcadecraftGame.mcFont_22;
            }
            else
            {
                mFontToUse = this.ArcadecraftGame.mcFont_17;
            }
        }
        public void LoadContent()
        {
            LoadContentBasedOnResolution();
        }
        /// <summary>
        /// The checkmark textures come from the game, while the three slider textures are loaded by
        /// path through JustLoadObjectProperly, which writes into the fields passed by ref; the
        /// font is then refreshed for the current resolution.
        /// </summary>
        private void LoadContentBasedOnResolution()
        {
            mCheckmarkBoxTexure = this.ArcadecraftGame.GetCheckmarkBoxTexture();
            mCheckmarkTexure = this.ArcadecraftGame.GetCheckMarkTexture();

            this.ArcadecraftGame.JustLoadObjectProperly(ref mSliderBarTexture, "Textures/MainMenu/AudioOptions/SliderBar");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mSliderMusicTexture, "Textures/MainMenu/AudioOptions/SliderMusic");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mSliderEffectsTexture, "Textures/MainMenu/AudioOptions/SliderSound");
            SetVarsBasedOnResolution();
        }
        /// <summary>
        /// Reloads the textures and refreshes the font after a resolution change.
        /// </summary>
        public void VideoResolutionChanged()
        {
            LoadContentBasedOnResolution();
            SetVarsBasedOnResolution();
        }
        /// <summary>
        /// Disposes each texture that is loaded and clears its field, so a second call, or a call
        /// made before LoadContent, skips them.
        /// </summary>
        public void UnloadContent()
        {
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
            if (mSliderBarTexture != null)
            {
                mSliderBarTexture.Dispose();
                mSliderBarTexture = null;
            }
            if (mSliderMusicTexture != null)
            {
                mSliderMusicTexture.Dispose();
                mSliderMusicTexture = null;
            }
            if (mSliderEffectsTexture != null)
            {
                mSliderEffectsTexture.Dispose();
                mSliderEffectsTexture = null;
            }
        }
        /// <summary>
        /// Returns true to stay on this page and false to leave it; all of the work happens in
        /// ProcessInput.
        /// </summary>
        public bool Update(GameTime game_time)
        {
            bool lRetVal = ProcessInput(game_time);
            return lRetVal;
        }
        /// <summary>
        /// Draws the music slider, then the effects slider, then the checkbox, and finally the
        /// close widget. Each line starts from opaque white and gets the reduced alpha unless it is
        /// the selected line.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            Color lColor = Color.White;
            if (mMainMenu.mCurrentAudioOptionsMenuLineSelected != AUDIO_OPTION__MUSIC)
            {
                lColor.A = (byte)TRANSPARNCY_FOR_UNSELECTED_ITEM;
            }
            // Each size comes from the texture's own size scaled for the current resolution, and
            // each position comes from the layout fractions.
            int lSliderBarHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSliderBarTexture.Height);
            int lSliderBarWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSliderBarTexture.Width);
            int lSliderBarXposition = (int)(ArcadecraftGame.gScreenSize_Width * SLIDER_BAR_MUSIC_POS_X);
            int lSliderBarYposition = (int)(ArcadecraftGame.gScreenSize_Height * SLIDER_BAR_MUSIC_POS_Y);
            sprite_batch.Draw(mSliderBarTexture, new Rectangle(lSliderBarXposition, lSliderBarYposition, lSliderBarWidth, lSliderBarHeight), lColor);

            int lSliderMusicHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSliderMusicTexture.Height);
            int lSliderMusicWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSliderMusicTexture.Width);

            // Maps the stored volume, taken as 0 to 1, onto the icon's track along the bar.
            float lMusicVolume = this.ArcadecraftGame.GetUserPreferences_MusicVolume();
            lMusicVolume = MathHelper.Lerp(ICON_X_POS_FOR_MIN_VOLUME, ICON_X_POS_FOR_MAX_VOLUME, lMusicVolume);                //based on music   

            int lIconXposition = (int)(ArcadecraftGame.gScreenSize_Width * lMusicVolume);
            int lIconYposition = (int)(ArcadecraftGame.gScreenSize_Height * SLIDER_BAR_MUSIC_ICON_POS_Y);
            sprite_batch.Draw(mSliderMusicTexture, new Rectangle(lIconXposition, lIconYposition, lSliderMusicWidth, lSliderMusicHeight), lColor);

            lColor = Color.White;
            if (mMainMenu.mCurrentAudioOptionsMenuLineSelected != AUDIO_OPTION__EFFECTS)
            {
                lColor.A = (byte)TRANSPARNCY_FOR_UNSELECTED_ITEM;
            }
            // Same bar texture and scaling as the music line; only the Y position is lower.
            lSliderBarHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSliderBarTexture.Height);
            lSliderBarWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSliderBarTexture.Width);
            lSliderBarXposition = (int)(ArcadecraftGame.gScreenSize_Width * SLIDER_BAR_EFFECTS_POS_X);
            lSliderBarYposition = (int)(ArcadecraftGame.gScreenSize_Height * SLIDER_BAR_EFFECTS_POS_Y);
            sprite_batch.Draw(mSliderBarTexture, new Rectangle(lSliderBarXposition, lSliderBarYposition, lSliderBarWidth, lSliderBarHeight), lColor);

            // Reuses the music locals for the effects icon, which has its own texture and its own
            // volume.
            lSliderMusicHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSliderEffectsTexture.Height);
            lSliderMusicWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSliderEffectsTexture.Width);

            lMusicVolume = this.ArcadecraftGame.GetUserPreferences_EffectsVolume();
            lMusicVolume = MathHelper.Lerp(ICON_X_POS_FOR_MIN_VOLUME, ICON_X_POS_FOR_MAX_VOLUME, lMusicVolume);                //based on effects  

            lIconXposition = (int)(ArcadecraftGame.gScreenSize_Width * lMusicVolume);
            lIconYposition = (int)(ArcadecraftGame.gScreenSize_Height * SLIDER_BAR_EFFECTS_ICON_POS_Y);
            sprite_batch.Draw(mSliderEffectsTexture, new Rectangle(lIconXposition, lIconYposition, lSliderMusicWidth, lSliderMusicHeight), lColor);

            lColor = Color.White;
            if (mMainMenu.mCurrentAudioOptionsMenuLineSelected != AUDIO_OPTION__PLAY_USERS_MUSIC)
            {
                lColor.A = (byte)TRANSPARNCY_FOR_UNSELECTED_ITEM;
            }
            int lCheckmarkBoxHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCheckmarkBoxTexure.Height);
            int lCheckmarkBoxWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCheckmarkBoxTexure.Width);
            int lCheckmarkBoxXposition = (int)(ArcadecraftGame.gScreenSize_Width * CHECKMARK_BOX_POS_X);
            int lCheckmarkBoxYposition = (int)(ArcadecraftGame.gScreenSize_Height * CHECKMARK_BOX_POS_Y);
            sprite_batch.Draw(mCheckmarkBoxTexure, new Rectangle(lCheckmarkBoxXposition, lCheckmarkBoxYposition, lCheckmarkBoxWidth, lCheckmarkBoxHeight), lColor);
            // The checkmark is drawn over the box only while playing the user's music is on, and
            // it uses the same alpha as the box.
            if (this.ArcadecraftGame.GetUserPreferences_PlayUsersMusic())
            {
                int lCheckmarkHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCheckmarkTexure.Height);
                int lCheckmarkWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCheckmarkTexure.Width);
                int lCheckmarkXposition = (int)(ArcadecraftGame.gScreenSize_Width * CHECKMARK_POS_X);
                int lCheckmarkYposition = (int)(ArcadecraftGame.gScreenSize_Height * CHECKMARK_POS_Y);
                sprite_batch.Draw(mCheckmarkTexure, new Rectangle(lCheckmarkXposition, lCheckmarkYposition, lCheckmarkWidth, lCheckmarkHeight), lColor);
            }

            // The close widget is drawn by the main menu at the CLOSE_BOX_X and CLOSE_BOX_Y
            // fractions.
            this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
        }
        /// <summary>
        /// Checks the inputs as one else-if chain, so at most one action happens per call and
        /// earlier branches win. The order is back or close, then down, then up, then the slider
        /// changes, then confirm. For example, holding Left while pressing Down moves the selection
        /// and leaves the volume unchanged that frame.
        /// </summary>
        private bool ProcessInput(GameTime game_time)
        {
            // While an editor is attached, no input is read and the page stays open.
            if (ArcadecraftGame.mSceneInterface.Editor != null)
            {
                if (ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
                {
                    return true;
                }
            }
            bool lRetVal = true;                                                                    //means continue in overloading this menu
            float lConfirmationWidgetOption = 0;
            // Read here only for the left stick checks in the two navigation branches.
            GamePadState lGamePadState = GamePad.GetState(this.ArcadecraftGame.GetPlayerIndex());
            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey)
                || this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton)
                || this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET)
            {
                // Plays the back cue and returns at once, so nothing else is processed this frame.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                lRetVal = false;                                                                    //this means leave this menu
                return lRetVal;
            }
            else if (this.ArcadecraftGame.KeyWasJustPressed(Microsoft.Xna.Framework.Input.Keys.Down)
            || this.ArcadecraftGame.KeyWasJustPressed(Microsoft.Xna.Framework.Input.Keys.S)
            || this.ArcadecraftGame.ButtonWasJustPressed(Microsoft.Xna.Framework.Input.Buttons.DPadDown)
            || this.ArcadecraftGame.LeftStickWasJustPushedDown(lGamePadState))
            {
                // The navigation cue plays even when the selection is already on the last line and
                // cannot move.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                if (mMainMenu.mCurrentAudioOptionsMenuLineSelected < (mMainMenu.mTotalNumLines_AudioOptionsMenu - 1))               //then make sure we're not at the bottom of list
                {
                    mMainMenu.mCurrentAudioOptionsMenuLineSelected++;                                                                          //then move selection to next line in list (downward)
                }
                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (this.ArcadecraftGame.KeyWasJustPressed(Microsoft.Xna.Framework.Input.Keys.Up)
            || this.ArcadecraftGame.KeyWasJustPressed(Microsoft.Xna.Framework.Input.Keys.W)
            || this.ArcadecraftGame.ButtonWasJustPressed(Microsoft.Xna.Framework.Input.Buttons.DPadUp)
            || this.ArcadecraftGame.LeftStickWasJustPushedUp(lGamePadState))
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                if (mMainMenu.mCurrentAudioOptionsMenuLineSelected > 0)
                {
                    mMainMenu.mCurrentAudioOptionsMenuLineSelected--;                  //then move selection to previous line in list (upward)
                }
                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (mMainMenu.mCurrentAudioOptionsMenuLineSelected == AUDIO_OPTION__MUSIC
            && (ArcadecraftGame.KeyIsDown(Microsoft.Xna.Framework.Input.Keys.Left) || ArcadecraftGame.IsUsersInputRequest_AutoRepeat_LEFT()
            || this.ArcadecraftGame.GetLastWidgetClicked() == 3))
            {
                // The slider branches test KeyIsDown rather than a fresh press, so holding Left or
                // Right changes the volume by one step on every Update, not once per press. Widget
                // 3 also lowers the music volume. The volume is lowered only while it is above
                // zero, and the setter receives the stored value minus one step.
                lConfirmationWidgetOption = this.ArcadecraftGame.GetUserPreferences_MusicVolume();
                if (lConfirmationWidgetOption > 0.0f)
                {
                    lConfirmationWidgetOption -= VOLUME_INCREMENTS;
                    this.ArcadecraftGame.SetUserPreferences_MusicVolume(lConfirmationWidgetOption);
                }
            }
            else if (mMainMenu.mCurrentAudioOptionsMenuLineSelected == AUDIO_OPTION__EFFECTS
            && (ArcadecraftGame.KeyIsDown(Microsoft.Xna.Framework.Input.Keys.Left) || ArcadecraftGame.IsUsersInputRequest_AutoRepeat_LEFT() 
            || this.ArcadecraftGame.GetLastWidgetClicked() == 5))
            {
                // Same as the music branch, for the effects volume; widget 5 also lowers it.
                lConfirmationWidgetOption = this.ArcadecraftGame.GetUserPreferences_EffectsVolume();
                if (lConfirmationWidgetOption > 0.0f)
                {
                    lConfirmationWidgetOption -= VOLUME_INCREMENTS;
                    this.ArcadecraftGame.SetUserPreferences_EffectsVolume(lConfirmationWidgetOption);
                }
                // The effects cue starts only when it is not already playing, so holding the key
                // does not start a new cue every frame; the music slider plays no cue at all.
                if (!this.ArcadecraftGame.mcAudioManager.IsPlaying("OptionNavigation"))
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                }
            }
            else if (mMainMenu.mCurrentAudioOptionsMenuLineSelected == AUDIO_OPTION__MUSIC
            && (ArcadecraftGame.KeyIsDown(Microsoft.Xna.Framework.Input.Keys.Right) || ArcadecraftGame.IsUsersInputRequest_AutoRepeat_RIGHT()
            || this.ArcadecraftGame.GetLastWidgetClicked() == 4))
            {
                // Widget 4 also raises the music volume; it is raised only while below one.
                lConfirmationWidgetOption = this.ArcadecraftGame.GetUserPreferences_MusicVolume();
                if (lConfirmationWidgetOption < 1.0f)
                {
                    lConfirmationWidgetOption += VOLUME_INCREMENTS;
                    this.ArcadecraftGame.SetUserPreferences_MusicVolume(lConfirmationWidgetOption);
                }
            }
            else if (mMainMenu.mCurrentAudioOptionsMenuLineSelected == AUDIO_OPTION__EFFECTS
            && (ArcadecraftGame.KeyIsDown(Microsoft.Xna.Framework.Input.Keys.Right) || ArcadecraftGame.IsUsersInputRequest_AutoRepeat_RIGHT()
            || this.ArcadecraftGame.GetLastWidgetClicked() == 6))
            {
                // Widget 6 also raises the effects volume, with the same below-one check and the
                // same cue rule as when lowering.
                lConfirmationWidgetOption = this.ArcadecraftGame.GetUserPreferences_EffectsVolume();
                if (lConfirmationWidgetOption < 1.0f)
                {
                    lConfirmationWidgetOption += VOLUME_INCREMENTS;
                    this.ArcadecraftGame.SetUserPreferences_EffectsVolume(lConfirmationWidgetOption);
                }
                if (!this.ArcadecraftGame.mcAudioManager.IsPlaying("OptionNavigation"))
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                }
            }
            else if(this.ArcadecraftGame.KeyWasJustPressed(Microsoft.Xna.Framework.Input.Keys.Enter)
            || this.ArcadecraftGame.ButtonWasJustPressed(Microsoft.Xna.Framework.Input.Buttons.A)
            || (this.ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick()))
            {
                // Confirm comes from Enter, the A button, or the first frame of a mouse click on
                // any widget that no branch above handled. Only the checkbox line reacts, by
                // flipping the stored preference; confirming on a slider line does nothing.
                switch(mMainMenu.mCurrentAudioOptionsMenuLineSelected)
                {
                    case AUDIO_OPTION__PLAY_USERS_MUSIC:
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                        this.ArcadecraftGame.SetUserPreferences_PlayUsersMusic(!this.ArcadecraftGame.GetUserPreferences_PlayUsersMusic());
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
            lRetVal = true;                          //means continue in overloading/changing this game mode
            return lRetVal;
        }
    }
}
