/*
 * Runs the title screen that comes before an arcade loads. Each frame it pulses the alpha of an
 * insert-coin image between 70 and 255 and polls gamepads One to Four, the Enter key and the left
 * mouse button. Once input is accepted, it plays the "InsertCoin" cue, hides the prompt, and waits
 * for the cue to stop before switching to LOADING_GAME. From then on, Update hands control to the
 * game's transitioner and DrawText shows a loading line with the arcade name. Initialize must run
 * before any draw because it picks the font, and LoadContent must run before drawing PRESS_START
 * because that draw reads the texture size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
	class PressStartScreen : IAudioEmitter
	{
		/// <summary>
		/// Both Update and DrawText switch on this value, so logic and drawing always follow the
		/// same stage.
		/// </summary>
		public Actions mState;
		private ArcadecraftGame arcadecraft_game;

		private Microsoft.Xna.Framework.Vector3 position;
		private Microsoft.Xna.Framework.Vector3 forward;
		private Microsoft.Xna.Framework.Vector3 up;
		private Microsoft.Xna.Framework.Vector3 velocity;
		
		private Texture2D mInsertCoinTexture = null;
		
		private const float PRESS_START_MIN_TRANSPARENCY = 70;
		private const float PRESS_START_MAX_TRANSPARENCY = 255;
		/// <summary>
		/// This is not const because its sign flips at each bound, and that sign decides whether
		/// the alpha rises or falls.
		/// </summary>
		private float PRESS_START_TRANSPARENCY_SPEED = 8;
		private float mPressStartTransparency = 0;
		/// <summary>
		/// Set once input is accepted. While it is set, new input is ignored and the prompt is
		/// hidden until the cue stops.
		/// </summary>
		private bool mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame = false;
		private SpriteFont mFontToUse;
		
		/// <summary>
		/// Fraction of the screen height used as the top edge of both the prompt and the loading
		/// text.
		/// </summary>
		private float PRESS_START_POSITION_Y = 0.58f;
		
		//Begin Properties
		public enum Actions
		{
			PRESS_START,
			LOADING_GAME,
			
	        Count
		}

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
		//End Properties

		public void Initialize(ArcadecraftGame arcadecraft_game)
		{
			// The game reference is stored first because SetVarsBasedOnResolution reads its fonts.
			this.ArcadecraftGame = arcadecraft_game;
			
			SetVarsBasedOnResolution();
			ResetToPressStartScreen();
		}
		private void SetVarsBasedOnResolution()
		{
			if(this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
			{
				mFontToUse = this.ArcadecraftGame.mcFont_22;
			}
			else
			{
				mFontToUse = this.ArcadecraftGame.mcFont_17;
			}
		}
		/// <summary>
		/// The speed's sign is not reset here. If it is negative, the first update pushes the alpha
		/// below 70, where it is clamped and the sign flips, so the pulse corrects itself within
		/// one frame.
		/// </summary>
		public void ResetToPressStartScreen()
		{
			mState = Actions.PRESS_START;
			mPressStartTransparency = PRESS_START_MIN_TRANSPARENCY;
			mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame = false;
		}

		public void LoadContent()
		{
			LoadContentBasedOnResolution();
		}
		private void LoadContentBasedOnResolution()
		{
			this.ArcadecraftGame.JustLoadObjectProperly (ref mInsertCoinTexture, "Textures/InsertCoin");
		}
		public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
		{
			LoadContentBasedOnResolution();
			SetVarsBasedOnResolution();			
		}

		/// <summary>
		/// Nulling after Dispose makes a second call a no-op.
		/// </summary>
		public void UnloadContent()
		{
			if(mInsertCoinTexture != null)
			{
				mInsertCoinTexture.Dispose();
				mInsertCoinTexture = null;
			}
		}
		
		/// <summary>
		/// After the stage logic runs, a pending insert-coin wait is checked each frame. When the
		/// cue is no longer playing, the screen is cleared, the stage switches, and the first
		/// transition step runs in that same frame. Later frames reach the transitioner through the
		/// LOADING_GAME case.
		/// </summary>
		public void Update(GameTime game_time)
		{
			switch (mState)
			{		
			    case Actions.PRESS_START:
					UpdateTransparency(game_time);
			    	ProcessInput_PressStart(game_time);
			        break;
			    case Actions.LOADING_GAME:
					this.ArcadecraftGame.mGameTransitioners.TransitionFromPressStartScreenToLoadingGame(game_time);
			        break;
			}
			if(mState == Actions.PRESS_START && mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame)
			{
				if(this.ArcadecraftGame.mcAudioManager.IsPlaying("InsertCoin") == false)
				{
					mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame = false;
					mState = Actions.LOADING_GAME;
					this.ArcadecraftGame.GraphicsDevice.Clear(Color.Black);
					this.ArcadecraftGame.mGameTransitioners.TransitionFromPressStartScreenToLoadingGame(game_time);
				}
			}
		}
		private void UpdateTransparency(GameTime game_time)
		{
			// The pulse is frozen while a fade is active.
			if(this.ArcadecraftGame.IsFadeToBlackSystemActive())
			{
				return;
			}
			
			float frame_based_timer = this.ArcadecraftGame.GetFrameBasedTimer(game_time, PRESS_START_TRANSPARENCY_SPEED);
			mPressStartTransparency += frame_based_timer;
			
			// If the step is 8 and the alpha is 250, it reaches 258. It is then clamped to 255 and
			// the step becomes -8, so it falls from the next frame on.
			if(mPressStartTransparency > PRESS_START_MAX_TRANSPARENCY)
			{
				mPressStartTransparency = PRESS_START_MAX_TRANSPARENCY;
				PRESS_START_TRANSPARENCY_SPEED = -PRESS_START_TRANSPARENCY_SPEED;
			}
			else if(mPressStartTransparency < PRESS_START_MIN_TRANSPARENCY)
			{
				mPressStartTransparency = PRESS_START_MIN_TRANSPARENCY;
				PRESS_START_TRANSPARENCY_SPEED = -PRESS_START_TRANSPARENCY_SPEED;	
			}
		}
		
        private void ProcessInput_PressStart(GameTime game_time)
        {
			if(this.ArcadecraftGame.IsFadingToBlack() || this.ArcadecraftGame.IsDebugMenu_FreeCam())
			{
				return;
			}
			
			// Stops the cue from being replayed while the first one is still running.
			if(mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame == true)
			{
				return;
			}
			
			bool should_press_start = false;
			// The first pad holding A or Start wins. The break ensures only that pad's index is
			// passed to PressStartActivated.
			for (PlayerIndex ii = PlayerIndex.One; ii <= PlayerIndex.Four; ++ii ) {
	            if ((GamePad.GetState(ii).Buttons.A == ButtonState.Pressed) || (GamePad.GetState(ii).Buttons.Start == ButtonState.Pressed)) { // select
				    should_press_start = true;
				    this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
				    this.ArcadecraftGame.PressStartActivated(ii);
				    break;
	            }
			}
			bool mouse_just_left_clicked = false;
			InputManager.tMouseInfo mouse_info = this.ArcadecraftGame.mInputManager.mMouseInfo;
			// Any frame in which the left button is reported down counts as a click.
			if(mouse_info.mMouseLeftDown == true)
			{
				mouse_just_left_clicked = true;
			}
			// This path runs even after a gamepad press in the same frame. In that case
			// PressStartActivated is called again with PlayerIndex.One, and the keyboard flag ends
			// up true.
			if(this.ArcadecraftGame.KeyWasJustPressed(Keys.Enter) || mouse_just_left_clicked)
			{
			    should_press_start = true;
			    this.ArcadecraftGame.PressStartActivated(PlayerIndex.One);
				this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = true;
			}
			
			if(should_press_start)
			{
				this.ArcadecraftGame.mcAudioManager.Play3DCue("InsertCoin", this.ArcadecraftGame.GetAudioCameraObject());
				mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame = true;
			}
        }

		public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
		{
			switch (mState)
			{		
			    case Actions.PRESS_START:
			        DrawSubMenu_PressStart(graphics, sprite_batch);
			        break;
			    case Actions.LOADING_GAME:
			        DrawText_LoadingArcade(graphics, sprite_batch);
			        break;
			}			
		}
        private void DrawSubMenu_PressStart(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
			// The screen is cleared on every draw. During a fade, nothing else is drawn.
			this.ArcadecraftGame.GraphicsDevice.Clear(Color.Black);
			
			if(this.ArcadecraftGame.IsFadeToBlackSystemActive())
			{
				return;
			}
			
			this.ArcadecraftGame.DrawArcadecraftLogo(sprite_batch, this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__SPLASH_SCREEN_Y);

			if(mWaitUntilAudioIsCompleteBeforeMovingOnToLoadGame)
			{
				return;
			}
			
			Color transparency_color = Color.White;
			// The alpha is clamped to 70..255, so the cast to byte keeps its value.
			transparency_color.A = (byte)mPressStartTransparency;
			
			int draw_height  = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mInsertCoinTexture.Height);
			int draw_width   = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mInsertCoinTexture.Width);
			// The image is centred horizontally. For example, on a 1280-wide screen a 400-wide
			// image starts at x = 640 - 200 = 440.
			int draw_start_x = (int)(this.ArcadecraftGame.gScreenSize_Width/2 - draw_width/2); 
			// The top edge sits at 58% of the height, so on a 720-high screen it is at 720 * 0.58
			// = 417.6, truncated to 417.
			int draw_start_y = (int)(0 + this.ArcadecraftGame.gScreenSize_Height*PRESS_START_POSITION_Y); 			
			
			sprite_batch.Draw(mInsertCoinTexture, new Rectangle(draw_start_x, draw_start_y, draw_width, draw_height), transparency_color);
		}
		public void DrawText_LoadingArcade(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
		{
			this.ArcadecraftGame.GraphicsDevice.Clear(Color.Black);
			
			this.ArcadecraftGame.DrawArcadecraftLogo(sprite_batch, this.ArcadecraftGame.ARCADECRAFT_LOGO_START_POSITION__SPLASH_SCREEN_Y);
			
			string arcade_name = this.ArcadecraftGame.GetArcadeName();

			// With no arcade name, only the logo is shown.
			if(arcade_name == "")
			{
				return;
			}

			Color text_color = Color.White;
			string display_string = "Loading your '" + arcade_name + " Arcade'...";

			int start_x = (int)(this.ArcadecraftGame.gScreenSize_Width/2);
			int start_y = (int)(0 + this.ArcadecraftGame.gScreenSize_Height*PRESS_START_POSITION_Y); 

			// Any exception thrown while measuring or drawing is swallowed, so that frame shows
			// only the logo.
			try
			{
				Vector2 position_to_draw = new Vector2(start_x, start_y);
				Vector2 measure = mFontToUse.MeasureString(display_string);
				// Subtracting half the measured size centres the text. Y is then set back to
				// start_y, so only the horizontal position is centred.
				position_to_draw -= measure/2;
				position_to_draw.Y = start_y;

				this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse, display_string, position_to_draw, text_color);
			}
			catch
			{
				
			}
		}
	}
}
