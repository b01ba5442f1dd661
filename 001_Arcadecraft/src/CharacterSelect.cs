#region File Description
//-----------------------------------------------------------------------------
// This is the Player Character selection screen.
//			(arcadecraftgame.cs -> CharacterSelect.cs)
#endregion


#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion


namespace Arcadecraft
{
	// a class to be able to change the player character in the world.
	public class CharacterSelect : IAudioEmitter
	{
		#region Members

		#region Defines
			const int CLOSE_BUTTON_WIDGET = 12;

			const float HEADER_TEXT_X = 0.30f;
			const float HEADER_TEXT_Y = 0.267f;
			const float CLOSE_BOX_X = 0.92f;
			const float CLOSE_BOX_Y = 0.260f;

			const float BACKGROUND_TEXTURE_POS_X = 0.28f;
			const float BACKGROUND_TEXTURE_POS_Y = 0.25f;
		#endregion

		private ArcadecraftGame arcadecraft_game;

		private Vector3 position;
		private Vector3 forward;
		private Vector3 up;
		private Vector3 velocity;

		#endregion Members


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


		#region Initializers
		public void Initialize( ArcadecraftGame arcadecraft_game )
		{
			this.ArcadecraftGame = arcadecraft_game;

			this.Reset();

			return;
		}


		void SetVarsBasedOnResolution()
		{
			// Sizes come from the loaded textures, so this must run after both textures are
			// loaded. It runs again on every reload.
			mBackgroundTextureHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( mCharacterSelectTexture.Height );
			mBackgroundTextureWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( mCharacterSelectTexture.Width );

			mSelectorTextureHeight = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( mItemSelectorTexture.Height );
			mSelectorTextureWidth = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( mItemSelectorTexture.Width );

			return;
		}

		public void LoadContent()
		{
			LoadCreditsTexturesBasedOnResolution();

			return;
		}

		void LoadCreditsTexturesBasedOnResolution()
		{
			this.ArcadecraftGame.JustLoadObjectProperly( ref mCharacterSelectTexture, "Textures/MainMenu/CharacterSelect/CharacterSelect" );
			this.ArcadecraftGame.JustLoadObjectProperly( ref mItemSelectorTexture, "Textures/MainMenu/CharacterSelect/CharacterItemSelector" );

			this.SetVarsBasedOnResolution();

			return;
		}

		/// <summary>
		/// A resolution change reloads the textures and recomputes the scaled sizes. Without this,
		/// the old sizes would be drawn at the new screen size.
		/// </summary>
		public void VideoResolutionChanged()
		{
			this.LoadCreditsTexturesBasedOnResolution();
			
			return;
		}

		public void UnloadContent()
		{
			if( mCharacterSelectTexture != null )
			{
				mCharacterSelectTexture.Dispose();
				mCharacterSelectTexture = null;
			}

			return;
		}

		public void Reset()
		{
			// Reset always returns the highlight to the first character, index 0.
			mCurrentCharacterSelected = 0;

			return;
		}
		#endregion Initializers



		#region Processor
		public bool Update( GameTime game_time )
		{
			bool RetVal = this.ProcessInput( game_time );

			return RetVal;
		}


		public bool ProcessInput( GameTime game_time )
		{
			// Input is ignored during a fade to black, and the screen stays open.
			if( this.ArcadecraftGame.IsFadingToBlack() )
				return true;

			return this.ProcessInput_CharacterSelect( game_time );
		}


		/// <summary>
		/// Returns true to keep this screen open and false to leave it. Free-cam and an attached
		/// editor return true before any input is read, so neither back nor navigation acts.
		/// </summary>
		bool ProcessInput_CharacterSelect( GameTime game_time )
		{
			bool RetVal = true;  // true means dont leave the course screen

			// if we are in freecam, then ignore the escape button
			if( this.ArcadecraftGame.IsDebugMenu_FreeCam() )
				return RetVal;

			if( this.ArcadecraftGame.mSceneInterface.Editor != null && this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached )
				return RetVal;


			GamePadState current_state = GamePad.GetState( this.ArcadecraftGame.GetPlayerIndex() );

			// Back is checked first and returns at once, so a click on the close widget (id 12)
			// never reaches the confirm branch below, which accepts any clicked widget other than
			// -1.
			if( this.ArcadecraftGame.KeyWasJustPressed( this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey )
			|| this.ArcadecraftGame.ButtonWasJustPressed( this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton )
			|| this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET )
			{ 
				this.ArcadecraftGame.mcAudioManager.Play3DCue( "BackSelection", this.ArcadecraftGame.GetAudioCameraObject() );
				RetVal = false;

				return RetVal;
			}

			//  user wants to move down
			if( !this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_DOWN() )
			{
				this.ArcadecraftGame.mcAudioManager.Play3DCue( "OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject() );

				// Down adds one row and wraps to the same column of the top row. With 12
				// characters and 6 per row, index 8 + 6 = 14, which wraps to 14 - 12 = 2.
				mCurrentCharacterSelected += MAX_CHARACTERS_PER_ROW;

				if( mCurrentCharacterSelected >= mNumCharactersAvailable )
				{
					mCurrentCharacterSelected -= mNumCharactersAvailable;

					if( mCurrentCharacterSelected < 0 )
						mCurrentCharacterSelected = MAX_CHARACTERS_PER_ROW + ( mCurrentCharacterSelected );
				}

			this.ArcadecraftGame.HideCursorDuringInput();
			}

			//  user wants to move up
			else if( !this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_UP() )
			{
				this.ArcadecraftGame.mcAudioManager.Play3DCue( "OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject() );

				// Up subtracts one row and wraps to the same column of the bottom row, so index 2
				// - 6 = -4 becomes 12 - 4 = 8.
				mCurrentCharacterSelected -= MAX_CHARACTERS_PER_ROW;

				if( mCurrentCharacterSelected < 0 )
				{
					mCurrentCharacterSelected = mNumCharactersAvailable + mCurrentCharacterSelected;

					if( mCurrentCharacterSelected >= mNumCharactersAvailable )
						mCurrentCharacterSelected -= 3;
				}

				this.ArcadecraftGame.HideCursorDuringInput();
			}



			//  user wants to move left
			if( !this.ArcadecraftGame.IsLeftStickInDeadZone() &&  this.ArcadecraftGame.IsUsersInputRequest_LEFT() )
			{
				this.ArcadecraftGame.mcAudioManager.Play3DCue( "OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject() );

				// Left and right step through the whole list rather than one row, so 0 goes left
				// to 11, and 5 goes right to 6 on the next row.
				mCurrentCharacterSelected--;

				if( mCurrentCharacterSelected < 0 )
					mCurrentCharacterSelected = mNumCharactersAvailable - 1;

			this.ArcadecraftGame.HideCursorDuringInput();
			}

			//  user wants to move right
			if( !this.ArcadecraftGame.IsLeftStickInDeadZone() && this.ArcadecraftGame.IsUsersInputRequest_RIGHT() )
			{
				this.ArcadecraftGame.mcAudioManager.Play3DCue( "OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject() );

				mCurrentCharacterSelected++;

				if( mCurrentCharacterSelected >= mNumCharactersAvailable )
					mCurrentCharacterSelected = 0;

				this.ArcadecraftGame.HideCursorDuringInput();
			}


			else if( this.ArcadecraftGame.KeyWasJustPressed( this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mKey )
		    || this.ArcadecraftGame.ButtonWasJustPressed( this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mButton )
			|| ( this.ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick() ) )
			{
				// Input is flushed before the question is raised, so the same press is not read
				// again by whatever handles the answer.
				this.ArcadecraftGame.FlushKeyboardAndController();

				// ask the user if they want to use this prof. less jank, we do not need to create profiles for the user then.
				this.ArcadecraftGame.AskIfUserWantsToUseSelectedCharacter();

				this.ArcadecraftGame.mcAudioManager.Play3DCue( "OptionSelection", this.ArcadecraftGame.GetAudioCameraObject() );
			}

			RetVal = true;

			return RetVal;
		}
		#endregion Processor



		#region Draw

		public void DrawText( SpriteBatch sprite_batch )
		{
			// draws the selector table with the page
			this.DrawCharacterSelectTexture( sprite_batch );

			// Header and background positions are fractions of the screen size, so the layout
			// keeps its place at any resolution.
			int start_x = ( int ) ( ( 0 ) + ( this.ArcadecraftGame.gScreenSize_Width  * HEADER_TEXT_X ) );
			int start_y = ( int ) ( ( 0 ) + ( this.ArcadecraftGame.gScreenSize_Height * HEADER_TEXT_Y ) );
			
			SpriteFont sf = this.ArcadecraftGame.mcFont_17;
			if( this.ArcadecraftGame.ShouldUseHiDefAssets_ForText() )
				sf = this.ArcadecraftGame.mcFont_22;

			this.ArcadecraftGame.DrawStringWithShadow( sprite_batch, sf, "SELECT YOUR CHARACTER",
												   new Vector2( ( float ) start_x, ( float ) start_y ), Color.White );

			// draw the item selector that contains each character highlighted by a texture.
			this.DrawItemSelector( sprite_batch );

			this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget( sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y );

			return;
		}


		public void DrawCharacterSelectTexture( SpriteBatch sprite_batch )
		{
			// set the background image to be drawn at the center of the screen
			float x_pos = this.ArcadecraftGame.gScreenSize_Width * BACKGROUND_TEXTURE_POS_X;
			float y_pos = this.ArcadecraftGame.gScreenSize_Height * BACKGROUND_TEXTURE_POS_Y;

			Color draw_color = Color.White;

			sprite_batch.Draw( mCharacterSelectTexture, new Rectangle( ( int ) x_pos, ( int ) y_pos, mBackgroundTextureWidth, mBackgroundTextureHeight ), null, draw_color );

			return;
		}



		// highlights the player character currently being chosen by the player
		public void DrawItemSelector( SpriteBatch sprite_batch )
		{
			float x_pos = 0;
			float y_pos = 0;

			int modifier = 0;

			int incrementer = -1;

			Vector2 vec = Vector2.Zero;

			float details_text_offset_y = DETAILS_OFFSET_Y;

			SpriteFont details_text_font = this.ArcadecraftGame.mcFont_12;
			if( this.ArcadecraftGame.ShouldUseHiDefAssets_ForText() )
			{
				details_text_font = this.ArcadecraftGame.mcFont_18;
				details_text_offset_y = 0;
			}

			// Columns come from incrementer and rows from modifier. Indices 0-5 fall on row 0 and
			// 6-11 on row 1; the reset at 12 would only apply with more characters. For index 7,
			// column 1 and row 1, the icon sits at x = 0.288 + 0.1145 = 0.4025 and y = 0.327 +
			// 0.238 = 0.565 of the screen. At 1280x720 that is about (515, 406).
			for( int index = 0; index < mNumCharactersAvailable; index++ )
			{
				// Since we calculate position at the top left corners of each rect, 
				// we also want to set up some variables for scaling the scooter icons later
				incrementer++;

				// moves us up/down screen. If the max characters per row is less than what the max there can be
				if( index == MAX_CHARACTERS_PER_ROW )
				{
					modifier++;
					incrementer = 0;
				}
				else if( index == ( MAX_CHARACTERS_PER_ROW + MAX_CHARACTERS_PER_ROW ) )
				{
					modifier++;
					incrementer = 0;
				}


				// now produce the x position for the item selector. Since we are adding 3 to our original count we must check 
				// if it is on the third or second row. Since the position is scaled to our resolution we time it by an original
				x_pos = ICON_X_START_POS + ( ( incrementer ) * ( ICON_SPACING_X ) );
				vec.X = ( int ) ( ( 0 ) + ( this.ArcadecraftGame.gScreenSize_Width  * x_pos ) );

				// do the same for the y position
				y_pos = ICON_Y_START_POS + ( modifier * ( ICON_SPACING_Y ) );
				vec.Y = ( int ) ( ( 0 ) + ( this.ArcadecraftGame.gScreenSize_Height * y_pos ) );

				// if this is the item selected
				if( mCurrentCharacterSelected == index )
				{
					float start_pos_x = vec.X;
					float start_pos_y = vec.Y;

					// offset it a bit so its actually over the reel box and not "behind" it
					start_pos_x = start_pos_x - SELECTOR_OFFSET_X;
					start_pos_y = start_pos_y - SELECTOR_OFFSET_Y;

					// draw the texture
					sprite_batch.Draw( mItemSelectorTexture, new Rectangle( ( int ) start_pos_x, ( int ) start_pos_y, mSelectorTextureWidth, mSelectorTextureHeight ), null, Color.White );
				}

				// now draw the character's name, we must offset the text so the name fits. it gets cut off a bit at times otherwise

				// offset the text for the specific item off the object we draw it from
				vec.X += ( ( mSelectorTextureWidth / 2f ) - DETAILS_OFFSET_X );

				// The name is placed below the selector box's height. The hi-def font sets
				// details_text_offset_y to 0, so the larger text is not pulled up by the 12-pixel
				// offset.
				vec.Y += ( mSelectorTextureHeight + ITEM_TEXT_OFFSET_Y - details_text_offset_y );

				string character_select_text = mCharacterNames[ index ];

				// we want to have the center of the string positioned where the vector was, so because XNA draws from the top. we must move it on the x axis
				// at different offsets.
				float y = vec.Y;

				vec = new Vector2( vec.X, vec.Y );
				Vector2 correction = details_text_font.MeasureString( character_select_text );
				// Subtracting half the measured size centres the string on vec. Y is then restored
				// from the saved value, so only the horizontal centring is kept.
				vec -= correction / 2;

				// adjust for trailing out the menu, we leave this in to have a nice effect so we can ignore the culling. if we unload the content we can keep it too
				vec.Y = y;

				this.ArcadecraftGame.DrawStringWithShadow( sprite_batch, details_text_font, character_select_text, vec, Color.White );
			}

			return;
		}

		#endregion Draw


		#region Resources

		#region Texture_Handles

		// the main background texture for the character selector screen
		Texture2D mCharacterSelectTexture = null;

		// the width and height for the background
		int mBackgroundTextureWidth = 0;
		int mBackgroundTextureHeight = 0;

		/// <summary>
		/// Navigation wrap and the drawing loop both rely on this count. The name table holds
		/// exactly 12 entries, so a larger value would index past its end.
		/// </summary>
		int mNumCharactersAvailable = 12;
		int MAX_CHARACTERS_PER_ROW = 6;

		// the selector picture used to show what you've highlighted with your reel
		Texture2D mItemSelectorTexture = null;

		// the width and height for the item selector box
		int mSelectorTextureWidth = 0;
		int mSelectorTextureHeight = 0;
		#endregion


		#region String_Data
		/// <summary>
		/// Entry i shows display name 5 + i, so the twelve grid slots map to display names 5
		/// through 16 in order. This order must match the order used when the chosen index is
		/// applied.
		/// </summary>
		static readonly string[] mCharacterNames = { AvatarLoaderPC.mPCAvatarDisplayNames[ 5 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 6 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 7 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 8 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 9 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 10 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 11 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 12 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 13 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 14 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 15 ],
			AvatarLoaderPC.mPCAvatarDisplayNames[ 16 ] };
		#endregion
		#endregion Resources



		#region Defines


        // set up the index for the actual character selected for the game 
		public int mCurrentCharacterSelected = 0;

		// scaled attributes for positions. these are all scaled by the resolution of the user's game window
		float ICON_X_START_POS = 0.288f;
		float ICON_Y_START_POS = 0.327f;
		float ICON_SPACING_X = 0.1145f;
		float ICON_SPACING_Y = 0.238f;
		float ITEM_TEXT_OFFSET_Y = 0;

		// the transparency for drawing the objects on screen
		float TRANS = 128;

		// offset for drawing the background selection box
		float SELECTOR_OFFSET_X = 6;
		float SELECTOR_OFFSET_Y = 7;

		float DETAILS_OFFSET_X = 6;
		float DETAILS_OFFSET_Y = 12;
		#endregion
	}
}
