/*
 * Shows a screen with a centred image and a block of shadowed text, and leaves it when a back or
 * continue key or button is pressed or a new widget click arrives. Enable loads the image through
 * its own ContentManager and picks an HD variant when the game asks for hi-def assets. Disable and
 * UnloadContent dispose the texture, and Disable also unloads that content manager. DrawText reads
 * the texture's size, so Enable must run before any draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Core;

namespace Arcadecraft
{
    /// <summary>
    /// Fulfils IAudioEmitter through plain stored vectors for position, forward, up and velocity.
    /// </summary>
    class OtherGames : IAudioEmitter
    {
        Texture2D mOrbitronTexture = null;
        /// <summary>
        /// The transparency bounces between 60 and 255.
        /// </summary>
        const float MIN_TRANSPARENCY = 60.0f;
        const float MAX_TRANSPARENCY = 255.0f;
        float mTRANSPARENCY_SPEED = 8.0f;
        float mCurrentTransparency = MAX_TRANSPARENCY;
        /// <summary>
        /// The direction starts at 0, so the first update leaves the value at 255, hits the upper
        /// bound and sets a negative step; later updates move it down.
        /// </summary>
        float mCurrentTransparencyDirection = 0.0f;

        /// <summary>
        /// These are fractions of the screen size: at 1280x720 the text starts at x = 627 and y =
        /// 216.
        /// </summary>
        float OTHER_GAMES_TEXT_X = 0.49f;
        float OTHER_GAMES_TEXT_Y = 0.3f;

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        private Vector3 position; public Vector3 Position { get { return position; } set { position = value; } }
        private Vector3 forward; public Vector3 Forward { get { return forward; } set { forward = value; } }
        private Vector3 up; public Vector3 Up { get { return up; } set { up = value; } }
        private Vector3 velocity; public Vector3 Velocity { get { return velocity; } protected set { velocity = value; } }

        public ContentManager mContent_SplashScreen;

        public OtherGames() { }

        /// <summary>
        /// Clearing the content manager makes the first Enable create a new one.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            mContent_SplashScreen = null;
        }

        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// This body is empty, so LoadContent and VideoResolutionChanged load nothing; the texture
        /// only loads in Enable.
        /// </summary>
        void LoadTexturesBasedOnResolution()
        {
        }

        public void VideoResolutionChanged()
        {
            LoadTexturesBasedOnResolution();
        }

        public void UnloadContent()
        {
            if (mOrbitronTexture != null)
            {
                mOrbitronTexture.Dispose();
                mOrbitronTexture = null;
            }
        }

        public void Enable()
        {
            LoadOrbitronTexture();
        }

        /// <summary>
        /// Releasing the content manager here means the next Enable builds a new one and reloads
        /// the texture.
        /// </summary>
        public void Disable()
        {
            if (mOrbitronTexture != null)
            {
                mOrbitronTexture.Dispose();
                mOrbitronTexture = null;
            }

            if (mContent_SplashScreen != null)
            {
                mContent_SplashScreen.Unload();
                mContent_SplashScreen = null;
            }
        }

        void LoadOrbitronTexture()
        {
            if (mContent_SplashScreen == null)
            {
                // The content manager is created once and reused until Disable clears it.
                mContent_SplashScreen = new ContentManager(ArcadecraftGame.Services);
                mContent_SplashScreen.RootDirectory = "Content_SplashScreen";
            }

            string texture_to_use = "Textures/Orbitron";

            if (mOrbitronTexture != null) {
                mOrbitronTexture = null;
            }

            // With hi-def assets enabled, "Textures/Orbitron" becomes "Textures/Orbitron_HD".
            if (ArcadecraftGame.ShouldUseHiDefAssets())
            {
                texture_to_use = texture_to_use + "_HD";
            }

            mOrbitronTexture = mContent_SplashScreen.Load<Texture2D>(texture_to_use);
        }

        public void Update(GameTime game_time)
        {
            UpdateTransparency(game_time);
        }

        public void UpdateTransparency(GameTime game_time)
        {
            mCurrentTransparency += mCurrentTransparencyDirection;
            // The step size comes from the frame-based timer at speed 8; only its sign is set by
            // the bounds below.
            float next_transparency = ArcadecraftGame.GetFrameBasedTimer(game_time, mTRANSPARENCY_SPEED);

            // At either bound the value is clamped and the direction reversed, so it never leaves
            // 60..255.
            if (mCurrentTransparency <= MIN_TRANSPARENCY)
            {
                mCurrentTransparency = MIN_TRANSPARENCY;
                mCurrentTransparencyDirection = next_transparency;
            }
            else if (mCurrentTransparency >= MAX_TRANSPARENCY)
            {
                mCurrentTransparency = MAX_TRANSPARENCY;
                mCurrentTransparencyDirection = -next_transparency;
            }
        }

        public bool ProcessInput(GameTime game_time)
        {
            bool keep_game_in_this_state = true;

            // While a fade to black is active, input is ignored and the screen stays.
            if (ArcadecraftGame.IsFadeToBlackSystemActive())
            {
                return keep_game_in_this_state;
            }

            GamePadState gp_state = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());

            // Back or continue via key or button, or the first frame of a mouse click with a
            // widget recorded as clicked, closes the screen.
            if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mKey) ||
                ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue.mButton) ||
                (ArcadecraftGame.GetLastWidgetClicked() != -1 &&
                ArcadecraftGame.IsInitialMouseClick()))
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());
                // Disable runs before returning false, so the texture and its content manager are
                // freed as the screen is left.
                Disable();
                keep_game_in_this_state = false;
                return keep_game_in_this_state;
            }

            keep_game_in_this_state = true;
            return keep_game_in_this_state;
        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            // The texture is scaled for the current resolution and then centred; for example, a
            // scaled width of 400 on a centre of 640 puts x at 440.
            int orbitron_height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mOrbitronTexture.Height);
            int orbitron_width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mOrbitronTexture.Width);
            int x = ArcadecraftGame.SCREEN_WIDTH_CENTER - orbitron_width / 2;
            int y = ArcadecraftGame.SCREEN_HEIGHT_CENTER - orbitron_height / 2;

            Color alpha_color = Color.White;

            sprite_batch.Draw(mOrbitronTexture, new Rectangle(x, y, orbitron_width, orbitron_height), null, alpha_color);

            DrawOtherGamesText(sprite_batch);
        }

        public void DrawOtherGamesText(SpriteBatch sprite_batch)
        {
            // The larger font is used when hi-def text is requested, and the smaller one
            // otherwise.
            SpriteFont font = ArcadecraftGame.mcFont_12;
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText()) {
                font = ArcadecraftGame.mcFont_17;
            }

            int font_x_pos = (int)(ArcadecraftGame.gScreenSize_Width * OTHER_GAMES_TEXT_X);
            int font_y_pos = (int)(ArcadecraftGame.gScreenSize_Height * OTHER_GAMES_TEXT_Y);
            Vector2 font_position = new Vector2(font_x_pos, font_y_pos);

            // Line breaks are embedded in the string itself, so the block is drawn as one call,
            // with a shadow, at the computed position.
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "Full realtime\n3D graphics!\n\n3 game modes!\n\nDream Build Play\n2011 finalist!\n\nGet to the end of\nArcadecraft to\nunlock the cabinet!\n\nBuy Orbitron Revolution\nonline from:\nhttp://games.example/", font_position, Color.White);
        }
    }//end class OtherGames
}
