/*
 * Runs a full-screen promotional screen that must stay up for a forced wait before it can be
 * dismissed. Toggle activates it, loads the texture on demand, arms a countdown of 5 seconds or 16
 * at the end of a trial, and stops all audio. Update counts that timer down using elapsed game
 * time. When the wait ends it shows the cursor and enters a waiting state, where a mouse press,
 * the continue key or button, or Start closes the screen with a selection cue. DrawText clears the
 * screen and draws the scaled image and features text, plus the continue prompt once the screen is
 * dismissable.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    public class NagScreen
    {
        /// <summary>
        /// Toggle reads both values as seconds.
        /// </summary>
        private const int NAG_SCREEN_MAX_TIME_BEFORE_EXIT_ALLOWED = 5;
        private const int NAG_SCREEN_MAX_TIME_BEFORE_EXIT_ALLOWED__TRIAL_ENDING = 16;

        private const float NAG_SCREEN_TEXT_X = 0.48f;
        private const float NAG_SCREEN_TEXT_Y = 0.045f;

        private ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }


        public enum Actions
        {
            NAGSCREEN_INACTIVE = 0,
            NAGSCREEN_ACTIVE,
            NAGSCREEN_ACTIVE_AND_WAITING_TO_CONTINUE,
            Count
        }

        /// <summary>
        /// Cycles from inactive to active (counting down) to waiting to continue (dismissable),
        /// then back to inactive.
        /// </summary>
        private Actions mState = Actions.NAGSCREEN_INACTIVE;
        /// <summary>
        /// Time left before the screen can be dismissed.
        /// </summary>
        private TimeSpan mNagScreenTimerBeforeExitAllowed;
        private Texture2D mNagScreen = null;


        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            Init();
        }


        public void Init()
        {
            mState = Actions.NAGSCREEN_INACTIVE;
            // Init arms the timer in minutes, but Toggle is the only way to reach the active state
            // and always rearms it in seconds first.
            mNagScreenTimerBeforeExitAllowed = TimeSpan.FromMinutes(NAG_SCREEN_MAX_TIME_BEFORE_EXIT_ALLOWED);
        }


        public void Update(GameTime game_time)
        {            
                // Runs every call in any state; it does nothing while the screen is inactive.
                UpdateNagScreen(game_time);

            if (mState == Actions.NAGSCREEN_ACTIVE_AND_WAITING_TO_CONTINUE)
            {
                // While the screen is dismissable, the game's loading screen transparency is also
                // advanced.
                this.ArcadecraftGame.UpdateLoadingScreenTransparency(game_time);
            }   
        }        
        

        public void LoadContent()
        {
            LoadNagScreenBasedOnResolution();
        }


        private void LoadNagScreenBasedOnResolution()
        {
            // The game's loader fills the field by reference.
            this.ArcadecraftGame.JustLoadObjectProperly(ref mNagScreen, @"Textures/NagScreen/NagScreen");
        }


        public void UnloadContent()
        {
            if (mNagScreen != null)
            {
                mNagScreen.Dispose();
                mNagScreen = null;
            }
        }


        public void Toggle(bool is_end_of_trial_mode)
        {
            // Both branches end in the active state, so toggling a screen already showing restarts
            // its countdown instead of hiding it. The texture is loaded only if it is null.
            if (mState == Actions.NAGSCREEN_INACTIVE)
            {
                mState = Actions.NAGSCREEN_ACTIVE;

                if (mNagScreen == null)
                {
                    LoadContent();
                }
            }
            else
            {
                mState = Actions.NAGSCREEN_ACTIVE;
            }

            // Always true here, so every Toggle rearms the timer and stops audio.
            if (mState == Actions.NAGSCREEN_ACTIVE)
            {
                if (is_end_of_trial_mode)
                {
                    mNagScreenTimerBeforeExitAllowed = TimeSpan.FromSeconds(NAG_SCREEN_MAX_TIME_BEFORE_EXIT_ALLOWED__TRIAL_ENDING);
                }
                else
                {
                    mNagScreenTimerBeforeExitAllowed = TimeSpan.FromSeconds(NAG_SCREEN_MAX_TIME_BEFORE_EXIT_ALLOWED);
                }

                this.ArcadecraftGame.mcAudioManager.StopAllAudio();
            }
            else
            {
            }
        }


        public bool IsEnabled()
        {
            return !(mState == Actions.NAGSCREEN_INACTIVE);
        }


        private void UpdateNagScreen(GameTime game_time)
        {
            if (mState == Actions.NAGSCREEN_ACTIVE)
            {
                // Each frame's elapsed game time is subtracted from the remaining wait.
                mNagScreenTimerBeforeExitAllowed -= game_time.ElapsedGameTime;

                // Seconds is the seconds component of the span. From 16 seconds it drops below 1
                // after just over 15 seconds have elapsed. A negative remainder also gives a value
                // below 1.
                if (mNagScreenTimerBeforeExitAllowed.Seconds < 1)
                {
                    mState = Actions.NAGSCREEN_ACTIVE_AND_WAITING_TO_CONTINUE;
                    this.ArcadecraftGame.mInputManager.ShowCursor();
                }
            }

            if (mState == Actions.NAGSCREEN_ACTIVE_AND_WAITING_TO_CONTINUE)
            {
                bool allow_exit = false;
                InputManager.tMouseInfo mouse_info = this.ArcadecraftGame.mInputManager.mMouseInfo;

                // The mouse flag comes from the input manager's current mouse info.
                if (mouse_info.mMouseLeftDown)
                {
                    allow_exit = true;
                }

                GamePadState pad_state = GamePad.GetState(this.ArcadecraftGame.GetPlayerIndex());

                // Start is accepted in addition to the mapped continue key and button, and those
                // checks use just-pressed state.
                if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mKey) ||
                    this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mButton) ||
                    this.ArcadecraftGame.ButtonWasJustPressed(Buttons.Start) ||
                    allow_exit)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    // Returning to inactive means Toggle must be called again to show the screen.
                    mState = Actions.NAGSCREEN_INACTIVE;
                }
            }
        }


        public void DrawText(SpriteBatch sprite_batch)
        {
            // Nothing is drawn until the texture has been loaded.
            if (mNagScreen == null) { return; }

            this.ArcadecraftGame.GraphicsDevice.Clear(this.ArcadecraftGame.msBACKGROUND_COLOR);

            int width = mNagScreen.Width;
            // Only widths strictly between 1280 and 1920 use the scaled width. For example, 1600
            // is scaled, while 1280 and 1920 use the texture's own width. Height always goes
            // through the resolution helper.
            if (this.ArcadecraftGame.gScreenSize_Width > 1280 && this.ArcadecraftGame.gScreenSize_Width < 1920)
            {
                width = this.ArcadecraftGame.ScaleWidthToFitWithinResolution_ForFullScreenTextures(mNagScreen.Width);
            }

            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mNagScreen.Height);
            sprite_batch.Draw(mNagScreen, new Rectangle(0, 0, width, height), Color.White);

            DrawNagScreenText(sprite_batch);

            if (mState == Actions.NAGSCREEN_ACTIVE_AND_WAITING_TO_CONTINUE)
            {
                // The continue prompt appears only after the wait has ended.
                this.ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue, 0.05f, Color.White);
            }
        }


        public void DrawNagScreenText(SpriteBatch sprite_batch)
        {
            SpriteFont font = this.ArcadecraftGame.mcFont_17;
            // At 1280x720 the text is positioned at (614, 32).
            int centerX = (int)(this.ArcadecraftGame.gScreenSize_Width * NAG_SCREEN_TEXT_X);
            int yPos = (int)(this.ArcadecraftGame.gScreenSize_Height * NAG_SCREEN_TEXT_Y);
            Vector2 pos = new Vector2(centerX, yPos);

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "FEATURES:\n\nManage your way through the\ndawn of the arcade revolution\nfrom 1980 to 1986!\n\nDiscover more than 100\narcade machines to buy and place!\n\nUse your earnings to\ncustomize your arcade!\n\nLook for free, future updates\nto the game!\n\nBuy Arcadecraft now at\nwww.studio.example", pos, Color.White);
        }


        /// <summary>
        /// The flag is not read; the texture is reloaded whatever its value.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadNagScreenBasedOnResolution();
        }
    }
}
