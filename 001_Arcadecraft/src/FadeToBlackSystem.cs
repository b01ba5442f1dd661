/*
 * Draws a full-screen overlay that fades in to opaque, fires one queued screen transition at full
 * opacity, then fades back out; it can also draw a fixed half-opaque dim layer. DoFadeToBlack
 * starts a fade and stores an integer code. Update then raises alpha by speed times elapsed
 * seconds. On the frame after alpha reaches 255, FadeToBlackComplete runs the transition chosen by
 * the code and starts the fade-out by itself. DrawText reads the same alpha each frame; the
 * textures it draws stay null until LoadContent runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    public class
    FadeToBlackSystem
    {
        /// <summary>
        /// Alpha range in bytes: 0 is invisible and 255 fully covers what is underneath.
        /// </summary>
        private const float FADE_TO_BLACK_MIN_TRANSPARENCY = 0.0f; //fully transparent
        private const float FADE_TO_BLACK_MAX_TRANSPARENCY = 255f; //fully opaque

        /// <summary>
        /// Textures are drawn from the top-left at 30 times their size, so they cover the screen
        /// only if texture size times 30 reaches the screen size.
        /// </summary>
        private const float BACKGROUND_SCALE = 30f;
        /// <summary>
        /// Alpha of the dim layer: 128 of 255, about half opaque.
        /// </summary>
        private const float DIM_SCREEN_TRANSPARENCY = 128f;


        /// <summary>
        /// The dim layer always uses this black texture, whichever texture the fade itself is set
        /// to.
        /// </summary>
        public Texture2D mFadeToBlackTexture = null;
        private Texture2D mFadeToWhiteTexture = null;
        private Texture2D mFadeTextureToUse = null;


        private float mFadeToBlackTransparency = FADE_TO_BLACK_MIN_TRANSPARENCY;

        /// <summary>
        /// Alpha units per second; at 350 a fade from 0 to 255 takes about 0.73 seconds.
        /// DoFadeToBlack replaces this value, and the fade back out reuses the last one set.
        /// </summary>
        private float mFadeToBlackSpeed = 350f;

        private bool mFadeToBlack = false;
        private bool mFadeFromBlack = false;

        /// <summary>
        /// Transition code run when the fade reaches full opacity. -1 means none, and any value
        /// outside the switch cases also runs nothing.
        /// </summary>
        private int mFadeToBlackReturnFunction = -1; //UNINITIALIZED!

        /// <summary>
        /// True from the completion of a fade-in until the fade-out actually lowers alpha.
        /// </summary>
        private bool mIsFullyBlack = false;

        private bool mIsDimScreenActive = false;


        private ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame
        ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public void
        Initialize( ArcadecraftGame arcadecraft_game )
        {
            this.ArcadecraftGame = arcadecraft_game;

            // Init resets the flags, alpha, dim layer and transition code, but not the speed or
            // the chosen texture.
            Init();
        }

        public void
        Init ()
        {
            mFadeToBlackTransparency = FADE_TO_BLACK_MIN_TRANSPARENCY;

            mFadeToBlack = false;
            mFadeFromBlack = false;

            mIsFullyBlack = false;

            mIsDimScreenActive = false;

            mFadeToBlackReturnFunction = -1; //UNINITIALIZED!
        }

        public void
        Update( GameTime game_time )
        {
            if( ( mFadeToBlack == false ) && ( mFadeFromBlack == false ) )
            {
                return; //do nothing
            }

            float elapsed_time = ( float )game_time.ElapsedGameTime.TotalSeconds;
            // Time-based step: at 350 per second and 1/60 second per frame, each step is about
            // 5.83.
            float calculated_speed = ( mFadeToBlackSpeed * elapsed_time);

            if( mFadeToBlack == true )
            {
                // Completion is checked before stepping. With the example step, alpha is clamped
                // to 255 on frame 44 (44 × 5.83 ≈ 256.7) and the transition fires on frame 45, so
                // one fully opaque frame can be drawn first.
                if( mFadeToBlackTransparency >= FADE_TO_BLACK_MAX_TRANSPARENCY )
                {
                    FadeToBlackComplete( game_time );
                }
                else if( ( mFadeToBlackTransparency + calculated_speed ) > FADE_TO_BLACK_MAX_TRANSPARENCY )
                {
                    mFadeToBlackTransparency = FADE_TO_BLACK_MAX_TRANSPARENCY;
                }
                else
                {
                    mFadeToBlackTransparency += calculated_speed;
                }
            }
            else if( mFadeFromBlack == true )
            {
                // Clamps at 0 and ends the fade-out in the same frame. mIsFullyBlack is cleared
                // only in the other branch, so a single step from 255 that passes 0 leaves it
                // true.
                if( ( mFadeToBlackTransparency - calculated_speed ) < FADE_TO_BLACK_MIN_TRANSPARENCY )
                {
                    mFadeToBlackTransparency = FADE_TO_BLACK_MIN_TRANSPARENCY;
                    mFadeFromBlack = !mFadeFromBlack;
                }
                else
                {
                    mIsFullyBlack = false;
                    mFadeToBlackTransparency -= calculated_speed;
                }
            }
        }

        public void
        SetFadeToBlackTextureToUse_Black ()
        {
            mFadeTextureToUse = mFadeToBlackTexture;
        }
        public void
        SetFadeToBlackTextureToUse_White ()
        {
            mFadeTextureToUse = mFadeToWhiteTexture;
        }

        private void
        FadeToBlackComplete( GameTime game_time )
        {
            // Set before the transition runs, so code called from the switch already sees the
            // screen as fully covered.
            mIsFullyBlack = true;

            // Runs at most one transition. Unmatched codes skip the switch, but the flags below
            // still flip.
            if( mFadeToBlackReturnFunction != -1 )
            {
                switch( mFadeToBlackReturnFunction )
                {
                    case 1:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromSplashScreenToPressStartScreen( game_time );
                            break;
                        }
                    case 2:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromPressStartScreenToMainMenu( game_time );
                            break;
                        }
                    case 3:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromMainMenuToPressStartScreen( game_time );
                            break;
                        }
                    case 4:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromMainMenuToLoadingScreen( game_time );
                            break;
                        }
                    case 5:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromLoadingScreenToBookKeeperTutorial( game_time );
                            break;
                        }
                    case 6:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromMainMenuToGame( game_time );
                            break;
                        }
                    case 8:
                        {
                            HandleShuttingDownBeforeExiting();
                            break;
                        }
                    case 7:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromGameToMainMenu( game_time );
                            break;
                        }
                    case 9:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionToggleToMachineInfoScreen( game_time );
                            break;
                        }
                    case 10:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromGameToNewYear( game_time );
                            break;
                        }
                    case 11:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromNewYearToGame( game_time );
                            break;
                        }
                    case 12:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromEnvironment1ToEnvironment2( game_time );
                            break;
                        }
                    case 13:
                        {
                            ArcadecraftGame.mGameTransitioners.TransitionFromEnvironment2ToEnvironment1( game_time );
                            break;
                        }
                };
            }

            // The flags are flipped by negation rather than assigned, so they act on whatever
            // values they hold after the transition returns; normally this turns the fade-in off
            // and the fade-out on, starting from alpha 255.
            mFadeToBlack = !mFadeToBlack;

            // Clearing the code means each later DoFadeToBlack must supply its own.
            mFadeToBlackReturnFunction = -1; //UNINITIALIZED!

            mFadeFromBlack = !mFadeFromBlack;
        }

        private void
        HandleShuttingDownBeforeExiting()
        {
            ArcadecraftGame.EXIT_GAME();
        }

        public void
        LoadContent()
        {
            // Both textures come from the game's content repository. The fade uses black until one
            // of the SetFadeToBlackTextureToUse methods switches it.
            mFadeToBlackTexture = ArcadecraftGame.mContentRepository.Load<Texture2D>( "Textures/FadeToBlack" );
            mFadeToWhiteTexture = ArcadecraftGame.mContentRepository.Load<Texture2D>( "Textures/FadeToWhite" );
            mFadeTextureToUse = mFadeToBlackTexture;
        }

        public void
        UnloadContent()
        {
            if( mFadeToBlackTexture != null )
            {
                mFadeToBlackTexture.Dispose();
                mFadeToBlackTexture = null;
            }
            if ( mFadeToWhiteTexture != null )
            {
                mFadeToWhiteTexture.Dispose();
                mFadeToWhiteTexture = null;
            }
            if( mFadeTextureToUse != null )
            {
                mFadeTextureToUse.Dispose();
                mFadeTextureToUse = null;
            }
        }

        public bool
        IsActive()
        {
            return( ( mFadeToBlack == true ) || ( mFadeFromBlack == true ) );
        }

        public bool
        IsFadingToBlack ()
        {
            return ( mFadeToBlack );
        }

        public bool
        IsFadingFromBlack()
        {
            return ( mFadeFromBlack );
        }

        public void
        DrawText( GraphicsDeviceManager graphics, SpriteBatch sprite_batch )
        {
            float screen_pos_x = 0f;
            float screen_pos_y = 0f;

            // The dim layer is drawn first, so an active fade is drawn over it.
            Color color = new Color( 255, 255, 255, ( int )( DIM_SCREEN_TRANSPARENCY ) );
            if( mIsDimScreenActive == true )
            {
                sprite_batch.Draw( mFadeToBlackTexture, new Vector2( ( float )screen_pos_x, ( float )screen_pos_y ), null, color, 0.0f, new Vector2( 0f, 0f ), BACKGROUND_SCALE, SpriteEffects.None, 0.0f );
            }

            // Without an active fade, only the dim layer is drawn, if it is enabled.
            if( IsActive() == false )
            {
                return;
            }

            color = new Color( 255, 255, 255, ( int )( mFadeToBlackTransparency ) );

            sprite_batch.Draw( mFadeTextureToUse, new Vector2( ( float )screen_pos_x, ( float )screen_pos_y ), null, color, 0.0f, new Vector2( 0f, 0f ), BACKGROUND_SCALE, SpriteEffects.None, 0.0f );
        }

        /// <summary>
        /// Restarts from alpha 0 even if a fade is under way, and cancels any fade-out in progress.
        /// The code is kept until completion.
        /// </summary>
        public void
        DoFadeToBlack ( float speed, int fade_to_black_return_function )
        {
            mFadeToBlack = true;
            mFadeFromBlack = false;

            mFadeToBlackReturnFunction = fade_to_black_return_function;

            mFadeToBlackTransparency = FADE_TO_BLACK_MIN_TRANSPARENCY;
            mFadeToBlackSpeed = speed;
        }

        public void
        DoFadeFromBlack()
        {
            // Jumps straight to full opacity and fades out at the current speed without any
            // transition; mIsFullyBlack is not changed here.
            mFadeToBlackTransparency = FADE_TO_BLACK_MAX_TRANSPARENCY;

            mFadeToBlack = false;
            mFadeFromBlack = true;
        }

        public bool
        IsFullyBlack ()
        {
            return( mIsFullyBlack );
        }

        public void
        EnableDimScreen()
        {
            // The dim layer stays on until DisableDimScreen or Init turns it off, and is drawn
            // even when no fade is active.
            mIsDimScreenActive = true;
        }
        public void
        DisableDimScreen()
        {
            mIsDimScreenActive = false;
        }
        public bool
        IsDimScreenEnabled()
        {
            return ( mIsDimScreenActive );
        }
    }
}
