/*
 * Shows the credits menu: a backdrop texture scaled to the current resolution, a header, two
 * columns of credits text, a right-aligned version string and key code, and a close box, all
 * placed as fractions of the screen size. Initialize must run first to supply the game object.
 * LoadContent then fetches the backdrop and computes its drawn size, and VideoResolutionChanged
 * repeats that step. Each frame Update returns true to keep the menu open and false once back
 * input or the close widget is used. The vector properties only satisfy the audio emitter
 * interface and are not read in this class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    public class Credits : IAudioEmitter
    {
        /// <summary>
        /// Set by Initialize; almost every other method dereferences it, so they throw if called
        /// before Initialize.
        /// </summary>
        private ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        /// <summary>
        /// Compared with the game's last clicked widget id; a match closes the menu the same way
        /// the back key or button does.
        /// </summary>
        private const int CLOSE_BUTTON_WIDGET = 0;


        /// <summary>
        /// Fractions of screen width and height; at 1280x720 the header lands at (384, 192).
        /// </summary>
        private const float CREDITS_MENU_TEXT_HEADER_X = 0.3f;
        private const float CREDITS_MENU_TEXT_HEADER_Y = 0.267f;
        private const float CREDITS_MENU_TEXT_Y = 0.355f;

        /// <summary>
        /// Right-edge anchor for the key code: DrawText shifts the text left by its measured width
        /// so it ends at 95.5% of the screen width.
        /// </summary>
        private const float XBOX_ONE_KEY_CODE_X = 0.955f;
        private const float XBOX_ONE_KEY_CODE_Y = 0.907f;
        
        // Menu close box.
        private const float CLOSE_BOX_X = 0.915f;
        private const float CLOSE_BOX_Y = 0.26f;

        // Positioning of full credits vbackground image.
        private const float CREDITS_TEXTURE_POS_X = 0.28f;
        private const float CREDITS_TEXTURE_POS_Y = 0.25f;

        // Texture2D member vars.
        private int mTextureWidth = 0;
        /// <summary>
        /// Drawn size of the backdrop. Both are 0 until LoadContent has run
        /// SetVarsBasedOnResolution.
        /// </summary>
        private int mTextureHeight = 0;
        /// <summary>
        /// Obtained from the game's GetScoreboardTexture rather than loaded by this class.
        /// </summary>
        private Texture2D mCreditsTexture = null;

        // Positioning of credits text.
        private float CREDITS_MENU_LEFT_TEXT_X = 0.33f;
        /// <summary>
        /// The left column starts at 33% and the right at 63% of the width. Both share
        /// CREDITS_MENU_TEXT_Y as their top.
        /// </summary>
        private float CREDITS_MENU_RIGHT_TEXT_X = 0.63f;

        // Positioning of version number text.
        private float CREDITS_VERSION_NUMBER_X = 0.9f;
        /// <summary>
        /// Right-edge anchor for the version string; it is right-aligned the same way as the key
        /// code.
        /// </summary>
        private float CREDITS_VERSION_NUMBER_Y = 0.273f;

        /// <summary>
        /// Emitter state exposed through the properties below for the audio emitter interface.
        /// </summary>
        private Vector3 position;
        private Vector3 forward;
        private Vector3 up;
        private Vector3 velocity;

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
            // Only this class or a subclass can change the velocity.
            protected set { velocity = value; }
        }

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
        }


        private void SetVarsBasedOnResolution()
        {
            // The game converts the texture's source pixel size into the size to draw at the
            // current resolution. Width and height go through separate helpers.
            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCreditsTexture.Height);
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCreditsTexture.Width);

            mTextureWidth = width;
            mTextureHeight = height;
        }


        public void LoadContent()
        {
            LoadCreditsTexturesBasedOnResolution();
        }


        /// <summary>
        /// Must run after Initialize because it dereferences the game. It refreshes both the
        /// texture and the drawn size together so the two stay in step.
        /// </summary>
        private void LoadCreditsTexturesBasedOnResolution()
        {        
            mCreditsTexture = this.ArcadecraftGame.GetScoreboardTexture();
            SetVarsBasedOnResolution();
        }


        /// <summary>
        /// Re-fetches the texture and recomputes its size so the drawn rectangle matches the new
        /// resolution.
        /// </summary>
        public void VideoResolutionChanged()
        {
            LoadCreditsTexturesBasedOnResolution();
        }


        public void UnloadContent()
        {
            // The null check and reset let a second UnloadContent call do nothing.
            if (mCreditsTexture != null)
            {
                mCreditsTexture.Dispose();
                mCreditsTexture = null;
            }
        }


        /// <summary>
        /// Nothing in this menu needs clearing between uses.
        /// </summary>
        public void Reset()
        {
        }

        
        public bool Update(GameTime game_time)
        {
            bool stay_on_this_menu = ProcessInput(game_time);

            return stay_on_this_menu;
        }


        public bool ProcessInput(GameTime game_time)
        {
            // While the screen fades to black, input is ignored and the menu reports that it stays
            // open, so it cannot close mid-transition.
            if (this.ArcadecraftGame.IsFadingToBlack())
            {
                return true;
            }

            bool stay_on_this_menu = ProcessInput_Credits(game_time);

            return stay_on_this_menu;
        }


        private bool ProcessInput_Credits(GameTime game_time)
        {
            bool stay_on_this_menu = true;

            // In the free-camera debug mode the menu ignores input and stays open.
            if (this.ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return stay_on_this_menu;   
            }

            GamePadState pad_state = GamePad.GetState(this.ArcadecraftGame.GetPlayerIndex());

            // Any of three triggers closes the menu. The key and button checks use just-pressed
            // state, so a held input acts once.
            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                (this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET))
            {
                // The back cue plays at the audio camera object before the menu reports it should
                // close.
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                stay_on_this_menu = false;
                return stay_on_this_menu;
            }

            stay_on_this_menu = true;

            return stay_on_this_menu;
        }


        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {          
            // The backdrop is drawn before any text so the text is layered above it.
            DrawCreditsTexture(sprite_batch);

            int xPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * CREDITS_MENU_TEXT_HEADER_X));
            int yPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * CREDITS_MENU_TEXT_HEADER_Y));

            // Header font is size 17, or 22 when hi-def text assets are in use. The body text
            // below uses 12, or 17 in the same case.
            SpriteFont font = this.ArcadecraftGame.mcFont_17;

            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_22;
            }

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "CREDITS", new Vector2(xPos, yPos), Color.White);

            font = this.ArcadecraftGame.mcFont_12;

            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = this.ArcadecraftGame.mcFont_17;
            }


            // Each column is one newline-separated string drawn in a single call. Headings are
            // flush left and entries are indented two spaces.
            string left_text = "BRIGHTFORGE STUDIOS LTD.\n" +
                               "  Alex Morgan\n" +
                               "  Jamie Patel\n" +
                               "\n" +
                               "SUNBURN ENGINE\n" +
                               "  Synapse Gaming\n" +
                               "\n" +
                               "ANIMATION\n" +
                               "  Chris Dalton\n" +
                               "\n" +
                               "PARTICLE SYSTEM\n" +
                               "  DPSF, Robin Hale\n" +
                               "\n" +
                               "STORAGE SYSTEM\n" +
                               "  Drew Carter";

            xPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * CREDITS_MENU_LEFT_TEXT_X));
            yPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * CREDITS_MENU_TEXT_Y));

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, left_text, new Vector2(xPos, yPos), Color.White);

            string right_text = "CHARACTERS\n" +
                                 "  Pat Kim\n" +
                                 "\n" +
                                 "MUSIC\n" +
                                 "  Massive 80\n" +
                                 "  Lee Ward: Base Metal Games\n" +
                                 "\n" +
                                 "SOUND EFFECTS\n" +
                                 "  Studio X Labs\n" +
                                 "\n" +
                                 "\n" +
                                 "\n" +
                                 "CONTACT INFO\n" +
                                 "  www.studio.example\n" +
                                 "  @studio_example";

            xPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * CREDITS_MENU_RIGHT_TEXT_X));
            yPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * CREDITS_MENU_TEXT_Y));

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, right_text, new Vector2(xPos, yPos), Color.White);

            // Built from the game's major and minor version constants, for example "v1.2" for
            // major 1 and minor 2.
            string version_number = "v" + ArcadecraftGame.ARCADECRAFT_MAJOR_VERSION + "." + ArcadecraftGame.ARCADECRAFT_MINOR_VERSION;
            Vector2 measured_string_size;
            // Fixed at true, so the version string and the key code are always right-aligned.
            bool right_align_text = true;

            xPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * CREDITS_VERSION_NUMBER_X));
            yPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * CREDITS_VERSION_NUMBER_Y));

            if (right_align_text)
            {
                measured_string_size = font.MeasureString(version_number);
                // At 1280 width the anchor is 1152; a 40-pixel-wide string is drawn from x=1112 so
                // that its right edge sits at 1152.
                xPos -= (int)measured_string_size.X;
            }

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, version_number, 
                                                      new Vector2(xPos, yPos), Color.White);

            // Draw xbox one key code.
            string xbox_one_key_code = this.ArcadecraftGame.GetKeyCode_ForXboxOneUnlockFeature();

            // The key code from the game is anchored near the bottom-right corner and
            // right-aligned like the version.
            xPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * XBOX_ONE_KEY_CODE_X));
            yPos = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * XBOX_ONE_KEY_CODE_Y));

            if (right_align_text)
            {
                measured_string_size = font.MeasureString(xbox_one_key_code);
                xPos -= (int)measured_string_size.X;
            }

            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, xbox_one_key_code,
                                                      new Vector2(xPos, yPos), Color.White);

            // The main menu's shared close-box helper draws the widget at the same fractional
            // coordinates used elsewhere.
            this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
        }


        public void DrawCreditsTexture(SpriteBatch sprite_batch)
        {
            float xPos = this.ArcadecraftGame.gScreenSize_Width * CREDITS_TEXTURE_POS_X;
            float yPos = this.ArcadecraftGame.gScreenSize_Height * CREDITS_TEXTURE_POS_Y;

            Color color = Color.White;

            // The texture is stretched into the resolution-scaled rectangle computed in
            // SetVarsBasedOnResolution. Before LoadContent runs, that rectangle has zero size.
            sprite_batch.Draw(mCreditsTexture, new Rectangle((int)xPos, (int)yPos, mTextureWidth, mTextureHeight), color);
        }
    }
}
