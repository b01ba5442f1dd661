/*
 * Shows a full-screen slate image for the current game year with a continue prompt below it, and
 * reports when the player dismisses it. Enable loads the slate through its own content manager and
 * clears the current GUI screen. After that, ProcessInput returns true while the screen should
 * stay up and false once continue is pressed, and DrawText paints the slate and the prompt.
 * Disable disposes the slate and unloads the manager. Initialize must run first, because every
 * other method reaches the game through the reference it stores. The position, orientation and
 * velocity properties are the members IAudioEmitter requires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Arcadecraft
{
    internal class YearChange : IAudioEmitter
    {
        ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        /// <summary>
        /// Bounds for mCurrentTransparency, on the 0 to 255 alpha scale.
        /// </summary>
        private const float MIN_TRANSPARENCY = 60f;
        private const float MAX_TRANSPARENCY = 255f;

        /// <summary>
        /// The prompt is drawn at this fraction of the screen height, shifted left of centre by the
        /// pixel offset below.
        /// </summary>
        const float CONTINUE_MESSAGE_POS_Y = 0.8f;
        const float CONTINUE_MESSAGE_POS_X_OFFSET_FOR_BUTTON = 100;

        public ContentManager mContent_YearlySlates = null;
        Texture2D mYearChangeSlate = null;
        /// <summary>
        /// Speed passed to GetFrameBasedTimer; its result becomes the per-update step of the
        /// transparency pulse.
        /// </summary>
        float mTRANSPARENCY_SPEED = 8f;
        float mCurrentTransparency = MAX_TRANSPARENCY;
        /// <summary>
        /// Starts at zero, so the first update only clamps at MAX_TRANSPARENCY and sets a downward
        /// step.
        /// </summary>
        float mCurrentTransparencyDirection = 0f;

        private Vector3 position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        private Vector3 forward;
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        private Vector3 up;
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        private Vector3 velocity;
        public Vector3 Velocity
        {
            get { return velocity; }
            protected set { velocity = value; }
        }

        /// <summary>
        /// Only the game reference and the content manager are reset here; the slate is released by
        /// Disable or UnloadContent.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mContent_YearlySlates = null;
        }

        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        void LoadTexturesBasedOnResolution()
        {
            // mYearChangeSlate is loaded in Enable
        }

        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// Disposes the slate but keeps the content manager, unlike Disable, which releases both.
        /// </summary>
        public void UnloadContent()
        {
            if (mYearChangeSlate != null)
            {
                mYearChangeSlate.Dispose();
                mYearChangeSlate = null;
            }
        }

        public void Enable()
        {
            LoadCurrentYearsSlate();
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(GUIManager.eGUIScreens.GUI_SCREEN__INVALID); // so the player doesnt accidently open the menus
        }

        public void Disable()
        {
            if (mYearChangeSlate != null)
            {
                mYearChangeSlate.Dispose();
                mYearChangeSlate = null;
            }

            if (mContent_YearlySlates != null)
            {
                // Unloading releases every slate this manager loaded, including earlier years'
                // slates that were only dropped from the field.
                mContent_YearlySlates.Unload();
                mContent_YearlySlates = null;
            }
        }

        void LoadCurrentYearsSlate()
        {
            // if this is the first time loading the first year (1980), load the content
            if (mContent_YearlySlates == null)
            {
                mContent_YearlySlates = new ContentManager(ArcadecraftGame.Services);
                mContent_YearlySlates.RootDirectory = "Content_YearlySlates";
            }

            // The path is built from the year: 1985 gives Textures/1985, or Textures/1985_HD when
            // hi-def assets are in use.
            int game_year = ArcadecraftGame.GetCurrentYear();
            string path = "Textures/" + game_year;

            if (mYearChangeSlate != null)
            {
                // since its in the content manager, just setting to null is fine, it will be hanlded when the content manager is unloaded
                mYearChangeSlate = null;
            }

            if (ArcadecraftGame.ShouldUseHiDefAssets())
            {
                path += "_HD";
            }

            // A missing or failing asset leaves the slate null instead of throwing; DrawText then
            // skips the slate and the black clear and draws only the prompt.
            try 
            {
                mYearChangeSlate = mContent_YearlySlates.Load<Texture2D>(path);
            } 
            catch
            { 
                mYearChangeSlate = null;
            }
        }

        public void Update(GameTime game_time)
        {
            UpdateTransparency(game_time); // needs to be called even if popup is disabled so it can change position in beginning of update call
        }

        public void UpdateTransparency(GameTime game_time)
        {
            // The previous update's step is applied before the new step is computed, so the value
            // can pass a bound by up to one step before it is clamped.
            mCurrentTransparency += mCurrentTransparencyDirection;

            float dir = ArcadecraftGame.GetFrameBasedTimer(game_time, mTRANSPARENCY_SPEED);

            // At either bound the value is clamped and the step's sign flips, so it pulses between
            // 60 and 255; the step's size is refreshed only at a bound.
            if (mCurrentTransparency <= MIN_TRANSPARENCY)
            {
                mCurrentTransparency = MIN_TRANSPARENCY;
                mCurrentTransparencyDirection = dir;
            }
            else if (mCurrentTransparency >= MAX_TRANSPARENCY)
            {
                mCurrentTransparency = MAX_TRANSPARENCY;
                mCurrentTransparencyDirection = -dir;
            }
        }

        // false means no longer active
        public bool ProcessInput(GameTime game_time)
        {
            // stay active while the fade to black system is active
            if (ArcadecraftGame.IsFadeToBlackSystemActive())
            {
                return true;
            }

            GamePadState current_gpad = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());
            bool press_a_button_pressed_with_left_mouse_click = false;

            InputManager.tMouseInfo mi = ArcadecraftGame.mInputManager.mMouseInfo;
            // Only the first frame of a left click counts, in line with the just-pressed checks
            // used for the key and the button.
            if (mi.mMouseLeftDown)
            {
                if (ArcadecraftGame.IsInitialMouseClick())
                {
                    press_a_button_pressed_with_left_mouse_click = true;
                }
            }

            // Any one of the continue key, the continue button or a fresh click ends the screen,
            // after the selection cue is played.
            if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mKey) ||
                ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mButton) ||
                press_a_button_pressed_with_left_mouse_click)
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                return false;
            }

            return true; // still active
        }

        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (mYearChangeSlate != null)
            {
                // The screen is cleared to black only when there is a slate to draw over it.
                ArcadecraftGame.GraphicsDevice.Clear(Color.Black);

                int year = ArcadecraftGame.GetCurrentYear();
                int year_index = year - 1980 - 1;

                // The slate is scaled to the current resolution and then centred: a slate scaled
                // to 800x600, centred on (640,360), has its top-left corner at (240,60).
                int height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mYearChangeSlate.Height);
                int width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mYearChangeSlate.Width);

                int y = ArcadecraftGame.SCREEN_HEIGHT_CENTER - height / 2;
                int x = ArcadecraftGame.SCREEN_WIDTH_CENTER - width / 2;

                Color color = Color.White;

                sprite_batch.Draw(mYearChangeSlate, new Microsoft.Xna.Framework.Rectangle(x, y, width, height), null, color);
            }
            // dont show if assets arent loaded
            if (ArcadecraftGame.AreInGameAssetsLoaded())
            {
                Show_PressAToContinueTexture(sprite_batch);
            }
        }

        public void Show_PressAToContinueTexture(SpriteBatch sprite_batch)
        {
            Color mFEOptionsTransparencyColor = Color.White;

            // transp duration is increased in FE game so the adjustments dont continuously occur
            mFEOptionsTransparencyColor.A = (byte)ArcadecraftGame.Get_mFESelectorTransparency();

            // On a 1280x720 screen the prompt goes at y 576 (80% of the height) and x 540 (100
            // pixels left of the horizontal centre).
            float y = ArcadecraftGame.gScreenSize_Height * CONTINUE_MESSAGE_POS_Y;
            float x = ArcadecraftGame.gScreenSize_Width / 2f;

            x -= CONTINUE_MESSAGE_POS_X_OFFSET_FOR_BUTTON;

            // The continue binding's button is drawn at the computed spot, with its alpha taken
            // from the game's shared selector transparency.
            ArcadecraftGame.mFeaturesInterface.DrawButton(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue, (int)x, (int)y, mFEOptionsTransparencyColor);
        }
    }
}
