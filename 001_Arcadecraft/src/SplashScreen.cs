/*
 * Runs the startup splash: it shows a company logo with a "LOADING..." line, then loads all game
 * assets and hands over to the press-start screen. Initialize resets the flags, and LoadContent
 * creates a separate content manager, loads the logo and the fonts, then places the logo and text.
 * Each frame, DrawText draws the logo and raises a flag; the following Update sees it and performs
 * one blocking load of global and in-game assets. Once both sets report loaded, or Enter is
 * pressed after the minimum time, ExitSplashScreen starts the transition once and sets the
 * completion flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Arcadecraft
{
    class SplashScreen
    {
        //start displaying splash screen text
        private const float SPLASH_SCREEN_MIN_TIME = 0.0f;

        //start allowing the user to toggle through the splash screens
        private const float SPLASH_SCREEN_MAX_TIME = 1.0f;

        //"Load the game assets now, dammit."
        private bool mLoadGameAssetsNextFrame = false;

        //already started loading the game assets
        private bool mLoadingGameAssets = false;

        //have finished the splash screens
        private bool mDisplayComplete = false;

        //vars for displaying the company logo, "Loading..."
        public Texture2D mCompanyLogoTexture = null;

        //vars for "Loading Asset..."
        private TimeSpan mSplashScreenTimer = TimeSpan.Zero;
        /// <summary>
        /// Set once the timer passes SPLASH_SCREEN_MIN_TIME; ProcessInput ignores Enter until then.
        /// </summary>
        private bool mAllowUserToButtonThrough = false;
        private bool mFirstTimeIn = true;

        //vars for screen position/height/width
        private int mCompanyLogoTexture_Height = 0;
        /// <summary>
        /// Unlike the height, the logo width is kept at the texture's unscaled width.
        /// </summary>
        private int mCompanyLogoTexture_Width = 0;
        private int mCompanyLogoTexture_X = 0;
        private int mCompanyLogoTexture_Y = 0;
        private Vector2 mLoadingText_ScreenPos = Vector2.Zero;
        /// <summary>
        /// Fraction of screen height for the "LOADING..." line; a height of 720 puts it at 597.6.
        /// </summary>
        private float PRESS_START_LOADING_MESSAGE_Y = 0.83f;
        private float WHATS_LOADING_MESSAGE_Y = 0.92f;


        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        private ArcadecraftGame arcadecraft_game;


        /// <summary>
        /// Clears the load and completion flags and the timer, so a fresh Initialize lets the load
        /// and transition run again.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            mContent_SplashScreen = null;
            mLoadGameAssetsNextFrame = false;
            mLoadingGameAssets = false;
            mDisplayComplete = false;
            mSplashScreenTimer = TimeSpan.Zero;
            mAllowUserToButtonThrough = false;
        }


        public ContentManager mContent_SplashScreen;

        public void LoadContent()
        {
            //load splashscreen content
            LoadContentManager_SPLASHSCREEN();
            
            //load splash screen logo pic
            string dir = "Textures/CompanyLogo";
            // Hi-def mode loads "Textures/CompanyLogo_HD" instead of the plain name.
            if (ArcadecraftGame.ShouldUseHiDefAssets())
            {
                dir += "_HD";
            }
            mCompanyLogoTexture = mContent_SplashScreen.Load<Texture2D>(dir);
            
            //load the fonts
            ArcadecraftGame.DisplayWhatsBeingLoaded("Load the Fonts.");
            // Fonts must be loaded before SetVarsBasedOnResolution, because it measures the
            // loading text with mcFont_17.
            ArcadecraftGame.LoadFonts();

            SetVarsBasedOnResolution();
        }
        private void SetVarsBasedOnResolution()
        {
            //set company logo pic pos
            mCompanyLogoTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCompanyLogoTexture.Height);
            mCompanyLogoTexture_Width = mCompanyLogoTexture.Width;
            // Centres the logo on screen: a centre of 640 and a width of 400 give X = 440, and Y
            // is derived the same way from the scaled height.
            mCompanyLogoTexture_X = ArcadecraftGame.SCREEN_WIDTH_CENTER - mCompanyLogoTexture_Width / 2;
            mCompanyLogoTexture_Y = ArcadecraftGame.SCREEN_HEIGHT_CENTER - mCompanyLogoTexture_Height / 2;

            //set the pos for the pres start text
            float text_screen_x = ArcadecraftGame.gScreenSize_Width / 2f;
            float text_screen_y = ArcadecraftGame.gScreenSize_Height * PRESS_START_LOADING_MESSAGE_Y;
            // Measures the text so it can be centred: on a 1280-wide screen with text 120 wide, X
            // = 640 - 60 = 580.
            Vector2 loading_m = ArcadecraftGame.mcFont_17.MeasureString(mLoadingText);
            mLoadingText_ScreenPos = new Vector2(text_screen_x, text_screen_y);
            mLoadingText_ScreenPos.X -= loading_m.X / 2;
        }
        public void UnloadContent()
        {
            UnLoadContentManager_SPLASHSCREEN();
        }
        /// <summary>
        /// Creates the manager only when absent, rooted at "Content_SplashScreen", so repeated
        /// calls reuse one instance.
        /// </summary>
        public void LoadContentManager_SPLASHSCREEN()
        {
            if (mContent_SplashScreen == null)
            {
                mContent_SplashScreen = new ContentManager(ArcadecraftGame.Services);
                mContent_SplashScreen.RootDirectory = "Content_SplashScreen";
            }
        }

        /// <summary>
        /// Null checks on both the manager and the logo let this run more than once, and both
        /// references are cleared afterwards.
        /// </summary>
        public void UnLoadContentManager_SPLASHSCREEN()
        {
            if (mContent_SplashScreen != null)
            {
                mContent_SplashScreen.Unload();
                mContent_SplashScreen = null;
            }
            if (mCompanyLogoTexture != null)
            {
                mCompanyLogoTexture.Dispose();
                mCompanyLogoTexture = null;
            }
        }


        const string mLoadingText = "LOADING...";
        

        public void Update(GameTime game_time)
        {
            if (mFirstTimeIn)
            {
                mFirstTimeIn = false;
            }
            
            //update splash screens
            UpdateSplashScreen(game_time);
        }

        void UpdateSplashScreen(GameTime game_time)
        {
            //load the user assets
            if (mLoadGameAssetsNextFrame && !mLoadingGameAssets && !ArcadecraftGame.AreGlobalAssetsLoaded() && !ArcadecraftGame.AreInGameAssetsLoaded())
            {
                mLoadGameAssetsNextFrame = false;
                mLoadingGameAssets = true;

                // The global and in-game loads run between setting up and stopping the background
                // loading thread, then the game's elapsed time is reset.
                ArcadecraftGame.SetupBackgroundLoadingThread(game_time);
                ArcadecraftGame.LoadGlobalAssets(game_time);
                ArcadecraftGame.LoadInGameAssets(game_time);
                ArcadecraftGame.StopBackgroundLoadingThread();

                ArcadecraftGame.ResetElapsedTime();
            }

            //increment splash screen time happily
            mSplashScreenTimer += game_time.ElapsedGameTime;

            //allow user input/allow app change
            if (mSplashScreenTimer > TimeSpan.FromSeconds(SPLASH_SCREEN_MIN_TIME))
            {
                mAllowUserToButtonThrough = true;
                //if splash screens are done, the assets are done loading, we might as well ExitSplashScreen therr
                if (ArcadecraftGame.AreGlobalAssetsLoaded() && ArcadecraftGame.AreInGameAssetsLoaded())
                {
                    ExitSplashScreen(game_time);
                }
            }

            // Input is checked every frame after the timer update, so Enter can leave the splash
            // as soon as the flag allows, even if loading has not finished.
            ProcessInput(game_time);
        }
        void ProcessInput(GameTime game_time)
        {
            //if NOT ALLOWED, GET OUT
            if (!mAllowUserToButtonThrough)
            {
                return;
            }

            //press Enter to go to the next screen
            if (ArcadecraftGame.KeyWasJustPressed(Keys.Enter))
            {
                ExitSplashScreen(game_time);
                return;
            }
        }

        public void DrawCompanyFullscreenLogo(SpriteBatch sprite_batch)
        {
            if (mCompanyLogoTexture != null)
            {
                sprite_batch.Draw(mCompanyLogoTexture, new Rectangle(mCompanyLogoTexture_X, mCompanyLogoTexture_Y, mCompanyLogoTexture_Width, mCompanyLogoTexture_Height), null, Color.White);
                ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_17, mLoadingText, mLoadingText_ScreenPos, Color.White);
            }
        }
        /// <summary>
        /// Every draw while loading has not started raises the load flag; the next
        /// UpdateSplashScreen call acts on it and sets mLoadingGameAssets, which stops this from
        /// raising it again.
        /// </summary>
        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            DrawCompanyFullscreenLogo(sprite_batch);

            //start loading the game assets once the logo has been drawn
            if (!mLoadingGameAssets)
            {
                mLoadGameAssetsNextFrame = true;
            }
        }


        
        /// <summary>
        /// Polled by the caller; it becomes true only inside ExitSplashScreen.
        /// </summary>
        public bool DisplayComplete()
        {
            return mDisplayComplete;
        }
        private void ExitSplashScreen(GameTime game_time)
        {
            // While a fade is active the exit is ignored. The loaded-assets check in
            // UpdateSplashScreen calls it again each frame, so it retries once the fade ends.
            if (ArcadecraftGame.IsFadeToBlackSystemActive())
            {
                return;
            }

            // The completion flag ensures the transition to the press-start screen is started only
            // once, even if both the asset check and Enter fire.
            if (!mDisplayComplete)
            {
                mDisplayComplete = true;
                ArcadecraftGame.mGameTransitioners.TransitionFromSplashScreenToPressStartScreen(game_time);
            }
        }
    }
}
