/*
 * Holds the high-score list and draws it as a paged, full-screen scoreboard in the main menu.
 * LoadContent loads the board texture and sizes it for the screen, and Initialize and Reset set
 * the filter and page count. Each frame, Update reads paging and back input, and DrawText draws
 * the board, the rows of the current page, and the optional online overlays. The score container
 * in mScores is built empty or read from a save stream, filled by AddScoreToList or the debug
 * fillers, and written back through SaveScores or through the game's SaveScore call when the board
 * closes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;

using System.IO;
using System.Globalization;

namespace Arcadecraft
{
	public class Scoreboards : IAudioEmitter
	{
		// Constants
		public const int MAX_SCOREBOARD_ENTRIES_COUNT_PER_GAME_MODE_VERSION_1_0 = 2000;	// a vestigial value, used for save files of version 1.0
		/// <summary>
		/// Capacity of the single game-mode list, passed to the container in CreateScores; it also
		/// drives the page count worked out in Reset.
		/// </summary>
		public const int MAX_SCOREBOARD_ENTRIES_COUNT_PER_GAME_MODE = 5000;
		/// <summary>
		/// Rows per page: fillPageFromFullList fills an array of this length, and the page maths in
		/// Reset and GetTotalNumPagesWithData divide by it.
		/// </summary>
		private const int MAX_SCORE_ENTRIES_IN_LARGE_VIEW = 13;		// if you update this, the height of the scoreboard png needs to be updated
		
		/// <summary>
		/// Lower and upper alpha bounds for the pulsing online message; DisplayOnlineSystemMessage
		/// bounces its alpha between them.
		/// </summary>
		private const float MIN_TRANSPARENCY = 75.0f;
		private const float MAX_TRANSPARENCY = 255.0f;
		
		/// <summary>
		/// Compared against GetLastWidgetClicked in ProcessInput_Scoreboards, so a click on the
		/// close box exits the board.
		/// </summary>
		private const int CLOSE_BUTTON_WIDGET = 1;	// we have to hard code this number because MainMenu::LoadContent is called after this class, so MainMenu's menu index counter hasn't be incremented enough to catch this
		
		//  PLACEMENT CONSTANTS
		
		// CLOSE BUTTON
		private const float CLOSE_BOX_X = 0.92f;
		/// <summary>
		/// Close box position as fractions of screen width and height, handed to DrawCloseBoxWidget
		/// in DrawText.
		/// </summary>
		private const float CLOSE_BOX_Y = 0.26f;
		
		// SCOREBOARD TEXT
		private const float SCOREBOARD_TEXT_POS_Y = 0.38f;
		
		/// <summary>
		/// Column X positions are fractions of the scaled texture width, added to the board's left
		/// edge in DrawScoreboards.
		/// </summary>
		private const float SCOREBOARD_PLACE_POS_X = 0.025f;
		private const float SCOREBOARD_GAMERTAG_POS_X = 0.1f;
		
		/// <summary>
		/// Arcade name and date share one column; DrawScoreboards draws only one of them per frame,
		/// depending on IsAllowedToShowArcadeNames.
		/// </summary>
		private const float SCOREBOARD_ARCADENAME_POS_X = 0.38f;
		private const float SCOREBOARD_DATE_POS_X = 0.38f;
		/// <summary>
		/// Right-aligned columns are drawn at this X minus the measured string width.
		/// </summary>
		private const float SCOREBOARD_CURRENCY_POS_X = 0.575f;		// right aligned
		private const float SCOREBOARD_REVENUE_POS_X = 0.965f;			// right aligned
		
		// FILTER INFO
		private const float SCOREBOARD_FILTER_TEXT_POS_X = 0.915f;
		private const float SCOREBOARD_FILTER_TEXT_POS_Y = 0.08f;
		
		// HEADER BAR
		private const float SCOREBOARD_HEADER_POS_Y = 0.337f;
		/// <summary>
		/// Header rule start, as fractions of texture width and height from the board's top-left
		/// corner; the length is in pixels.
		/// </summary>
		private const float SCOREBOARD_HEADER_DEBUG_LINE_X = 0.025f;
		private const float SCOREBOARD_HEADER_DEBUG_LINE_Y = 0.215f;
		private const int SCOREBOARD_HEADER_DEBUG_LINE_LEN = 833;
		
		// TRIAL CONSTANTS
		private const float LOCK_MESSAGE_X = 0.625f;
		/// <summary>
		/// Two-line locked message, centred on LOCK_MESSAGE_X at these fractions of screen height.
		/// </summary>
		private const float LOCK_MESSAGE_LINE1_Y = 0.50f;
		private const float LOCK_MESSAGE_LINE2_Y = 0.54f;
		
		/// <summary>
		/// The fade texture is stretched by this scale at a fixed pixel position, with alpha 220,
		/// behind the detailed online info.
		/// </summary>
		private const float BACKGROUND_SCALE = 15.0f;
		private const byte BACKGROUND_TRANSPARENCY = 220;
		private const int BACKGROUND_POS_X = 375;
		private const int BACKGROUND_POS_Y = 245;
		
		/// <summary>
		/// Fractions of the screen added to the pixel offsets 375 and 245 in the overlay methods;
		/// those offsets are written there as literals, not read from BACKGROUND_POS_X and
		/// BACKGROUND_POS_Y.
		/// </summary>
		private const float DEBUG_ONLINE_MESSAGE_POS_X = 0.02f;
		private const float DEBUG_ONLINE_MESSAGE_POS_Y = 0.02f;
		private const float ONLINE_MESSAGE_POS_X = 0.57f;
		private const float ONLINE_MESSAGE_POS_Y = 0.273f;
		
		private const float DEBUG_ONLINE_MESSAGE_DETAILS_POS_X = 0.02f;
		private const float DEBUG_ONLINE_MESSAGE_DETAILS_POS_Y = 0.27f;
		
		/// <summary>
		/// Vertical pixel step between rows: 22 normally, 32 for hi-def text, set in
		/// SetVarsBasedOnResolution.
		/// </summary>
		private int LINE_INTERVALS = 0;													// value is set based on resolution
		/// <summary>
		/// Page count for a full list, worked out in Reset.
		/// </summary>
		private int MAX_VIEWABLE_PAGES = 0;
		
		/// <summary>
		/// Zero-based page index; the paging methods wrap it, and ChangeFilter and
		/// ExitLargeScoreboards set it back to 0.
		/// </summary>
		private int mCurrentScoreboardPage = 0;
		private bool mAlreadyFilledInFriendsList = false;
		private TopScoreEntryPC[] mFriendsList = new TopScoreEntryPC[MAX_SCORE_ENTRIES_IN_LARGE_VIEW];
		
		/// <summary>
		/// Signed per-frame alpha step; it flips sign at each bound, and Reset does not restore it,
		/// so its direction carries over between openings.
		/// </summary>
		private float mONLINE_INFO_TRANSPARENCY_SPEED = 10.0f;
		private float mOnlineInfoTransparency = 0.0f;
		
		// Variables
		private ArcadecraftGame arcadecraft_game;
		/// <summary>
		/// Drawn size of the board texture in pixels, scaled for the current resolution, and the
		/// base for every column and header offset.
		/// </summary>
		private int mTextureWidth = 0;
		private int mTextureHeight = 0;
		
		// Assets
		private Texture2D mScoreboardTexture = null;
		private Texture2D mFadeToBlackTexture = null;
		
		// DATA
		public TopScoreListContainerPC mScores = null;
		
		// overridables
		private float SCOREBOARD_TEXTURE_POS_X = 0.28f;
		/// <summary>
		/// Board top-left as fractions of screen size; DrawScoreboardTexture and DrawScoreboards
		/// both read these, so the texture and its text move together.
		/// </summary>
		private float SCOREBOARD_TEXTURE_POS_Y = 0.25f;
		
		private float SCOREBOARD_FILTER_POS_X = 630.0f;
		private int SCOREBOARD_HEADER_DEBUG_LINE_LEN_HI_DEF = 1820;
		
		// get/set
		public ArcadecraftGame ArcadecraftGame
		{
			get { return arcadecraft_game; }
			set { arcadecraft_game = value; }
		}
		
		// DPSF
		Vector3 position;
		/// <summary>
		/// Backing fields for the IAudioEmitter properties; nothing in this class writes them, and
		/// the cues are played with the camera object instead.
		/// </summary>
		Vector3 forward;
		Vector3 up;
		Vector3 velocity;
		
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
		
		/// <summary>
		/// Current filter; the page count, the row fill and the highlight colour in DrawScoreboards
		/// all depend on it.
		/// </summary>
		private Scoreboards.FilterActions mFilterState = Scoreboards.FilterActions.SCOREBOARD_FILTER_EVERYONE;
		public enum FilterActions
		{
			SCOREBOARD_FILTER_EVERYONE = 0,
			SCOREBOARD_FILTER_FIND_ME,
			SCOREBOARD_FILTER_FRIENDS,
			
			/// <summary>
			/// Sentinel equal to the number of filter states, not a state of its own.
			/// </summary>
			Count											// the number of filter states
		};
		
		////////////////////////////////////
		/// HELPERS
		////////////////////////////////////
		
		public void Initialize(ArcadecraftGame arcadecraft_game)
		{
			// The game reference is set before Reset, which calls through it.
			this.ArcadecraftGame = arcadecraft_game;
			Reset();
		}
		
		/// <summary>
		/// Picks the row spacing and scales the texture size; it reads mScoreboardTexture, so it
		/// must run after the texture is loaded.
		/// </summary>
		private void SetVarsBasedOnResolution()
		{
			LINE_INTERVALS = 22;
			if( ArcadecraftGame.ShouldUseHiDefAssets_ForText() )
			{
				LINE_INTERVALS = 32;
			}
			
			// The texture's pixel size is passed through the game's resolution scaling, so column
			// fractions map to what is actually drawn.
			int txt_height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mScoreboardTexture.Height);
			int txt_width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mScoreboardTexture.Width);
			mTextureWidth		= txt_width;
			mTextureHeight	= txt_height;
		}
		
		/////////////////////////////////////
		/// I/O
		/////////////////////////////////////
		
		public void LoadContent()
		{
			LoadScoreboardsBasedOnResolution();
		}
		
		/// <summary>
		/// Loads the board texture, takes the shared fade texture, and then sizes everything; it is
		/// called on first load and again on every resolution change.
		/// </summary>
		private void LoadScoreboardsBasedOnResolution()
		{
			// master texture
			ArcadecraftGame.JustLoadObjectProperly(ref mScoreboardTexture,		"Textures/MainMenu/Scoreboards/TitleScreenHighScores");
			
			// side textures
			mFadeToBlackTexture = ArcadecraftGame.GetFadeToBlackTexture();
			
			// Has to come after the texture load above, since sizing reads its width and height.
			SetVarsBasedOnResolution();
		}
		
		public void VideoResolutionChanged()
		{
			LoadScoreboardsBasedOnResolution();
		}
		
		/// <summary>
		/// Disposes both textures and nulls them, so a second call does nothing.
		/// </summary>
		public void UnloadContent()
		{
			if( mScoreboardTexture != null )
			{
				mScoreboardTexture.Dispose();
				mScoreboardTexture = null;
			}
			
			if( mFadeToBlackTexture != null )
			{
				mFadeToBlackTexture.Dispose();
				mFadeToBlackTexture = null;
			}
		}
		
		/// <summary>
		/// Puts the board back to the everyone filter, resets the pulse alpha to 0, and recomputes
		/// MAX_VIEWABLE_PAGES.
		/// </summary>
		public void Reset()
		{
			// set up scores to read from the data bank
			mFilterState = Scoreboards.FilterActions.SCOREBOARD_FILTER_EVERYONE;
			mAlreadyFilledInFriendsList = false;
			
			mOnlineInfoTransparency = 0.0f;
		
			// Ceiling division: 5000 / 13 = 384.6, truncated to 384; the remainder 5000 % 13 = 8
			// is above 0, so one more page gives 385.
			MAX_VIEWABLE_PAGES = (int)( MAX_SCOREBOARD_ENTRIES_COUNT_PER_GAME_MODE/(float)MAX_SCORE_ENTRIES_IN_LARGE_VIEW );
			if( ( MAX_SCOREBOARD_ENTRIES_COUNT_PER_GAME_MODE%MAX_SCORE_ENTRIES_IN_LARGE_VIEW ) > 0 )
			{
				MAX_VIEWABLE_PAGES += 1;
			}
			
			// Turns on the permission that gates both the arcade-name column and the detailed
			// overlay.
			ArcadecraftGame.Set_IsPlayerAllowedToSeeDetailedOnlineInfo(true);
		}
		
		//////////////////////////////////////////////////
		///  UPDATE
		//////////////////////////////////////////////////
		
		public bool Update(GameTime game_time)
		{
			// Returns false only on the frame the board is closed, which tells the caller to stop
			// drawing the overlying menus.
			bool should_still_render_overlying_menus = ProcessInput(game_time);
			return should_still_render_overlying_menus;
		}
		
		////////////////////////////////////
		/// APIs
		////////////////////////////////////
		
		public void CreateScores()
		{
			// Reuses an existing container by removing mode 0's top entry once per entry counted
			// beforehand, which empties the list; otherwise it builds a new one-mode container
			// with room for 5000 entries.
			if( mScores != null )
			{
				// just clear all
				int mode_0_entry_count = mScores.getFullListSize(0);
				for(int i = 0; i < mode_0_entry_count; ++i)
				{
					mScores.removeTopEntry(0);
				}
			}
			else
			{
				int num_game_modes = 1;
				mScores = new TopScoreListContainerPC(	num_game_modes,
														MAX_SCOREBOARD_ENTRIES_COUNT_PER_GAME_MODE );
			}
		}
		
		/// <summary>
		/// Replaces the container with one read from a save stream; the version numbers let the
		/// container handle older formats.
		/// </summary>
		public void CreateScores(BinaryReader reader, int major_version, int minor_version)
		{
			mScores = new TopScoreListContainerPC(reader, major_version, minor_version);
		}
		
		/// <summary>
		/// Same emptying loop as in CreateScores, with no null check, so it needs mScores to exist.
		/// </summary>
		public void ClearScores()
		{
			int mode_0_entry_count = mScores.getFullListSize(0);
			for(int i = 0; i < mode_0_entry_count; ++i)
			{
				mScores.removeTopEntry(0);
			}
		}
		
		/// <summary>
		/// Writes the scores and then refreshes the filtered view, so the screen reflects what was
		/// saved.
		/// </summary>
		public void SaveScores(BinaryWriter writer)
		{
			mScores.save(writer);
			
			// update the screen with fresh lists
			RefreshLists();
		}
		
		public TopScoreListContainerPC GetScores()
		{
			return mScores;
		}
		
		/// <summary>
		/// Records the signed-in player's current run as a new entry in mode 0.
		/// </summary>
		public void AddScoreToList()
		{
			int game_mode_index = 0;
			
			string arcade_name = "";
			
			// make sure that best_revenue always goes in as money, and chances are that
			// it was rounded to the nearest fourth value already, but just make sure
			float current_revenue_as_currency = ArcadecraftGame.RoundToTheNearestQuarter(ArcadecraftGame.GetTotalRevenueUpToTheCurrentSimDate());
			// The same quarter-rounded revenue is stored as both best and current revenue.
			float best_revenue_as_currency = current_revenue_as_currency;
			TopScoreEntryPC new_top_score = new TopScoreEntryPC(	ArcadecraftGame.GetSignedInGamerTag(),
													ArcadecraftGame.GetArcadeName(),
													ArcadecraftGame.GetCurrentDateAsString(),
													best_revenue_as_currency,
													arcade_name,
													current_revenue_as_currency );
			mScores.addEntry(game_mode_index, new_top_score);
		}
		
		////////////////////////////////////
		/// TEST APIs
		////////////////////////////////////
		
		// random currency values must have a .00, .25, .50, or .75 to not break the game
		private float DEBUG_GetRandomCurrentRevenue()
		{
			// Values are drawn in units, not cents: the range gives whole numbers from about 1500
			// to 150000 before the fraction is added.
			float low_range =		1500;							// 15.00 dollars
			float high_range =		150000;							// 1500.00 dollars
			
			float random_val = RNG.GetRandomFloat( low_range, high_range );
			// The cast drops the fraction, and a quarter is added below; for example, 8421.7
			// becomes 8421, and a draw of 0.6 adds 0.50 to give 8421.5. Draws above 0.75 add
			// nothing.
			random_val = (int)random_val;								// just use integers
			float random_cents_val = RNG.GetRandomFloat(0.0f, 1.0f);
			if( random_cents_val <= 0.25f )
			{
				random_val += 0.25f;
			}
			else if( random_cents_val <= 0.50f	)
			{
				random_val += 0.50f;
			}
			else if( random_cents_val <= 0.75f	)
			{
				random_val += 0.75f;
			}
			return random_val;
		}
		
		/// <summary>
		/// Same quarter scheme as the current-revenue helper, over a range ten times higher; the
		/// two ranges overlap, so the caller may still need to swap the values.
		/// </summary>
		private float DEBUG_GetRandomBestRevenue()
		{
			float low_range =		15000;							// 150.00 dollars
			float high_range =		1500000;						// 15000.00 dollars
			
			float random_val = RNG.GetRandomFloat( low_range, high_range );
			random_val = (int)random_val;								// just use integers
			float random_cents_val = RNG.GetRandomFloat(0.0f, 1.0f);
			if( random_cents_val <= 0.25f )
			{
				random_val += 0.25f;
			}
			else if( random_cents_val <= 0.50f	)
			{
				random_val += 0.50f;
			}
			else if( random_cents_val <= 0.75f	)
			{
				random_val += 0.75f;
			}
			return random_val;
		}
		
		/// <summary>
		/// Builds text such as a month abbreviation, a day and a year from the random picks; the
		/// result is display text only.
		/// </summary>
		private string DEBUG_GetRandomDate()
		{
			string random_date = SimEngine.mSIM_Months_Abbrev[ RNG.GetRandomInt(0, 11) ];
			random_date += " " + RNG.GetRandomInt(1, 30);
			random_date += ", " + RNG.GetRandomInt(1980, 1987);
			return random_date;
		}
		
		/// <summary>
		/// Adds 5000 generated entries to mode 0 and then saves once.
		/// </summary>
		public void DEBUG_PopulateRandomScoreEntries()
		{
			int num_passes = 1;		// 3 * 5000 = 15000 is too slow. 1 * 5000= 5000 is ok.
			for(int n = 0; n < num_passes; ++n)
			{
				for(int i = 0; i < MAX_SCOREBOARD_ENTRIES_COUNT_PER_GAME_MODE; ++i )
				{
					DEBUG_AddOneScoreEntry(i);
				}
			}
			
			bool is_valid_score = true;
			ArcadecraftGame.SaveScore( is_valid_score );		// true means ignore online removal (always true for asynchronous algorithms
		}
		
		/// <summary>
		/// The number only labels the player as "Player N"; revenues and date are random.
		/// </summary>
		public void DEBUG_AddOneScoreEntry(int random_gamer_tag_number)
		{
			int game_mode_index = 0;
			string gamer_tag = "Player " + random_gamer_tag_number.ToString( System.Globalization.CultureInfo.InvariantCulture );
			
			// currency - random cents
			float current_revenue_as_currency = DEBUG_GetRandomCurrentRevenue();
			float best_revenue_as_currency = DEBUG_GetRandomBestRevenue();
			string date = DEBUG_GetRandomDate();
			
			// Swaps the two values when needed, so that current revenue never exceeds best
			// revenue; for example, 90000.25 and 40000.5 are swapped.
			if( current_revenue_as_currency > best_revenue_as_currency )
			{
				float swap = current_revenue_as_currency;
				current_revenue_as_currency = best_revenue_as_currency;
				best_revenue_as_currency = swap;
			}
			
			string arcade_name = "";
			TopScoreEntryPC new_top_score = new TopScoreEntryPC(	gamer_tag,
													ArcadecraftGame.GetArcadeName(),
													date,
													best_revenue_as_currency,
													arcade_name,
													current_revenue_as_currency );
			mScores.addEntry(game_mode_index, new_top_score);
		}
		
		public void DEBUG_ShowGameInvite()
		{
		}
		
		/// <summary>
		/// Removes the top entry of lists 0, 1 and 2 and then saves.
		/// </summary>
		private void DEBUG_RemoveTopEntry()
		{
			mScores.removeTopEntry(0);
			mScores.removeTopEntry(1);
			mScores.removeTopEntry(2);
			
			bool is_valid_score = true;
			ArcadecraftGame.SaveScore( is_valid_score );		// true means ignore online removal (always true for asynchronous algorithms
		}
		
		///////////////////////////////////////
		/// SCOREBOARDS STUFF
		//////////////////////////////////////
		
		// num pages is based on the number of filtered entries we have
		private int GetTotalNumPagesWithData(int listIndex_gameMode)
		{
			int actual_size = MAX_VIEWABLE_PAGES;
			
			// The friends filter reports zero entries; the other filters use the full mode list
			// size.
			if( mFilterState == Scoreboards.FilterActions.SCOREBOARD_FILTER_FRIENDS )
			{
				actual_size = 0;
			}
			else
			{
				actual_size = mScores.getFullListSize(listIndex_gameMode);
			}
			
			// Ceiling division: 27 entries give 27 / 13 = 2 pages, and 27 % 13 = 1 adds a third,
			// so pages 0 to 2.
			int totalPages = (int)(actual_size/(float)MAX_SCORE_ENTRIES_IN_LARGE_VIEW);
			if( (int)(actual_size % MAX_SCORE_ENTRIES_IN_LARGE_VIEW) > 0 )
			{
				totalPages += 1;
			}
			
			return totalPages;
		}
		
		/// <summary>
		/// Moves forward one page, wrapping from the last page to 0; for example, with 3 pages,
		/// page 2 goes to 0. Does nothing while the board is locked.
		/// </summary>
		private void ShowNextPage(int listIndex_gameMode)
		{
			if( IsScoreboardLocked() )
			{
				return;
			}
			
			mCurrentScoreboardPage += 1;
			// The limit is recomputed on each press, so it follows the current filter and list
			// size.
			if( mCurrentScoreboardPage > (GetTotalNumPagesWithData(listIndex_gameMode) - 1) )
			{
				mCurrentScoreboardPage = 0;
			}
			
			// always, even if we are on the same page
			ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
		}
		
		/// <summary>
		/// Moves back one page; from page 0 it wraps to the last page, so with 3 pages it goes to
		/// page 2.
		/// </summary>
		private void ShowPreviousPage(int listIndex_gameMode)
		{
			if( IsScoreboardLocked() )
			{
				return;
			}
			
			mCurrentScoreboardPage -= 1;
			if( mCurrentScoreboardPage < 0 )
			{
				mCurrentScoreboardPage = (GetTotalNumPagesWithData(listIndex_gameMode) - 1);
			}
			
			// always, even if we the page wasn't signed back
			ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
		}
		
		/// <summary>
		/// Cycles EVERYONE, FIND_ME, FRIENDS, then back to EVERYONE, and returns to page 0 so the
		/// index fits the new list.
		/// </summary>
		private void ChangeFilter(int listIndex_gameMode)
		{
			if( IsScoreboardLocked() )
			{
				return;
			}
			
			ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
			
			if( mFilterState == Scoreboards.FilterActions.SCOREBOARD_FILTER_EVERYONE )
			{
				mFilterState = Scoreboards.FilterActions.SCOREBOARD_FILTER_FIND_ME;
			}
			else if( mFilterState == Scoreboards.FilterActions.SCOREBOARD_FILTER_FIND_ME )
			{
				mFilterState = Scoreboards.FilterActions.SCOREBOARD_FILTER_FRIENDS;
			}
			else	// SCOREBOARD_FILTER_FRIENDS
			{
				mFilterState = Scoreboards.FilterActions.SCOREBOARD_FILTER_EVERYONE;
			}
			
			// maintain correct page
			mCurrentScoreboardPage = 0;
			
			// Only FIND_ME rebuilds a filtered list when entered.
			if( mFilterState == Scoreboards.FilterActions.SCOREBOARD_FILTER_FIND_ME )
			{
				UpdateFilteredList_FINDME( listIndex_gameMode );
			}
		}
		
		/// <summary>
		/// Closes the board: plays the back cue, clears page and filter, and, when scores exist,
		/// requests a collection, saves, and then clears the game's needs-save flag.
		/// </summary>
		private void ExitLargeScoreboards()
		{
			ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());
			
			mCurrentScoreboardPage = 0;
			mFilterState = Scoreboards.FilterActions.SCOREBOARD_FILTER_EVERYONE;
			
			if( mScores != null )
			{
				// clean up as best you can
				ArcadecraftGame.Request_GarbageCollection();
				
				bool is_valid_score = true;
				ArcadecraftGame.SaveScore( is_valid_score );		// true means ignore online removal (always true for asynchronous algorithms
																	
				// Cleared after SaveScore, so the flag is only dropped once the save call has been
				// made.
				ArcadecraftGame.SetGameNeedsToSaveScores(false);	// just saved
			}
		}
		
		/// <summary>
		/// Acts only under FIND_ME, with list index 0, which is the single mode in use.
		/// </summary>
		private void RefreshLists()
		{
			// save requested, so make sure the current list is updated since scores changed
			int list_index = -1;
			if( mFilterState == Scoreboards.FilterActions.SCOREBOARD_FILTER_FIND_ME )
			{
				list_index = 0;
			}
			
			if( list_index != -1 )
			{
				UpdateFilteredList_FINDME( list_index );
			}
		}
		
		private void UpdateFilteredList_FINDME(int listIndex_gameMode)
		{
			// do not use this function anymore, call mScores.getFullListSize(int listIndexGameMode) instead
		}
		
		//////////////////////////////////////////////////
		///  PROCESSING
		//////////////////////////////////////////////////
		
		private bool ProcessInput(GameTime game_time)
		{
			// During a fade to black, input is ignored and the menus keep drawing.
			if( ArcadecraftGame.IsFadingToBlack() )
			{
				return true;
			}
			
			bool ret = ProcessInput_Scoreboards(game_time);
			return ret;
		}
		
		/// <summary>
		/// Handles one frame of input: back or close exits, Down/S/D-pad/stick moves to the next
		/// page, Up/W does the reverse, and the filter binding is read but changes nothing.
		/// </summary>
		private bool ProcessInput_Scoreboards(GameTime game_time)
		{
			bool should_still_render_overlying_menus = true;
			
			// In free-camera debug mode the board takes no input.
			if( ArcadecraftGame.IsDebugMenu_FreeCam() )
			{
				return should_still_render_overlying_menus;
			}
			
			// Only game mode 0 exists, so every page operation uses list 0.
			int listIndex_gameMode = 0;
			
			// input for xbox
			GamePadState gamePadState = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());
			
			// widgets
			if(		ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey)
				||	ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton)
				||	ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET )
			{
				ExitLargeScoreboards();
				should_still_render_overlying_menus = false;
				return should_still_render_overlying_menus;
			}
			
			// The else-if chain allows one page move per frame, and Down wins when both directions
			// fire together.
			if( ArcadecraftGame.KeyWasJustPressed(Keys.Down) || ArcadecraftGame.KeyWasJustPressed(Keys.S) || ArcadecraftGame.ButtonWasJustPressed(Buttons.DPadDown) || ArcadecraftGame.LeftStickWasJustPushedDown(gamePadState) )
			{
				ShowNextPage(listIndex_gameMode);
			}
			else if( ArcadecraftGame.KeyWasJustPressed(Keys.Up) || ArcadecraftGame.KeyWasJustPressed(Keys.W) || ArcadecraftGame.ButtonWasJustPressed(Buttons.DPadUp) || ArcadecraftGame.LeftStickWasJustPushedUp(gamePadState) )
			{
				ShowPreviousPage(listIndex_gameMode);
			}
			else if(	ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_FilterScoreboards.mKey)
					||	ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_FilterScoreboards.mButton) )
			{
				// don't allow players to cycle between filters - kind of pointless with friends available
			}
			
			should_still_render_overlying_menus = true;
			return should_still_render_overlying_menus;
		}
		
		//////////////////////////////////////////////////
		///  DRAWING and shadow drawing
		//////////////////////////////////////////////////
		
		public void DrawText(SpriteBatch sprite_batch)
		{
			SpriteFont font = ArcadecraftGame.mcFont_12;
			if( ArcadecraftGame.ShouldUseHiDefAssets_ForText() )
			{
				font = ArcadecraftGame.mcFont_17;
			}
			
			// Draw order sets layering: board texture first, then rows or the locked message, then
			// the overlays, then the close box on top.
			DrawScoreboardTexture(sprite_batch);
			
			int listIndex_gameMode = 0;
			
			// The board is locked when there is no score container or the game is in trial mode,
			// and the locked message replaces the rows.
			if( IsScoreboardLocked() == false )
			{
				DrawScoreboards(sprite_batch, font, listIndex_gameMode);
			}
			else
			{
				DisplayLockedOutMessage(sprite_batch);
			}
			
			DisplaySignedInInfo_InMenus(sprite_batch);
			DisplayOnlineSystemMessage(sprite_batch);
			
			ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
		}
		
		// general
		private bool IsScoreboardLocked()
		{
			// Used to block paging and filter changes and to swap rows for the lock message.
			if( (mScores == null) || ArcadecraftGame.IsTrialMode() )
			{
				return true;
			}
			return false;
		}
		
		// DRAW
		public void DrawScoreboardTexture(SpriteBatch sprite_batch)
		{
			// board
			float x = ArcadecraftGame.gScreenSize_Width * SCOREBOARD_TEXTURE_POS_X;
			float y = ArcadecraftGame.gScreenSize_Height * SCOREBOARD_TEXTURE_POS_Y;
			// The texture is stretched to the resolution-scaled size computed in
			// SetVarsBasedOnResolution.
			Color color = Color.White;
			sprite_batch.Draw(mScoreboardTexture, new Rectangle((int)x, (int)y, mTextureWidth, mTextureHeight), null, color);
		}
		
		/// <summary>
		/// True only while the permission flag is set and Left Shift or the left trigger (past
		/// half) is held, so arcade names replace dates only while held.
		/// </summary>
		private bool IsAllowedToShowArcadeNames()
		{
			// privacy setting prevents this (Xbox 360)
			if( Arcadecraft.ArcadecraftGame.Get_IsPlayerAllowedToSeeDetailedOnlineInfo() == false )
			{
				return false;
			}
			
			GamePadState gamePadState = GamePad.GetState( ArcadecraftGame.GetPlayerIndex() );
			if(		ArcadecraftGame.KeyIsDown(Keys.LeftShift)
				||	(gamePadState.Triggers.Left > 0.5f) )
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Draws the header and up to 13 rows for the current page, and does nothing when no
		/// container exists.
		/// </summary>
		public void DrawScoreboards(SpriteBatch sprite_batch, SpriteFont font, int listIndex_gameMode)
		{
			if( mScores != null )
			{
				////////////////////////////////////
				/// BOARD TEXT - START
				////////////////////////////////////
				
				int numEntriesPerPage = MAX_SCORE_ENTRIES_IN_LARGE_VIEW;	// and must adjust the height of the .png if switched
				
				float current_rank = 0.0f;
				string gamertag = "";
				
				// Fresh array each frame; under the friends filter it is never filled, so every
				// slot stays null and no rows are drawn.
				TopScoreEntryPC[] pageToShow = new TopScoreEntryPC[numEntriesPerPage];
				Vector2 rank_pos = new Vector2();
				string out_string = "";
				Vector2 string_length = new Vector2();
				
				int original_current_scoreboard_page = mCurrentScoreboardPage;
				
				float board_start_pos_x = ( ArcadecraftGame.gScreenSize_Width * SCOREBOARD_TEXTURE_POS_X );
				float board_start_pos_y = ( ArcadecraftGame.gScreenSize_Height * SCOREBOARD_TEXTURE_POS_Y );
				
				bool allow_arcade_names = IsAllowedToShowArcadeNames();
				
				if( mFilterState != Scoreboards.FilterActions.SCOREBOARD_FILTER_FRIENDS )
				{
					// Copies the current page's entries from the full list into the array; slots
					// past the end of the list stay null and are skipped below.
					mScores.fillPageFromFullList(listIndex_gameMode, original_current_scoreboard_page, pageToShow);
					
					mAlreadyFilledInFriendsList = false;
				}
				
				// Each column is the board's left edge plus a fraction of texture width; for
				// example, with a board X of 358.4 and a texture width of 1000, the name column is
				// at 358.4 + 100, cast to 458.
				int header_col_rank_x			= (int) (board_start_pos_x + mTextureWidth * SCOREBOARD_PLACE_POS_X);
				int header_col_gamertag_x		= (int) (board_start_pos_x + mTextureWidth * SCOREBOARD_GAMERTAG_POS_X);
				int header_col_arcadename_x		= (int) (board_start_pos_x + mTextureWidth * SCOREBOARD_ARCADENAME_POS_X);
				int header_col_date_x			= (int) (board_start_pos_x + mTextureWidth * SCOREBOARD_DATE_POS_X);
				int header_col_currency_x		= (int) (board_start_pos_x + mTextureWidth * SCOREBOARD_CURRENCY_POS_X);
				int header_col_revenue_x		= (int) (board_start_pos_x + mTextureWidth * SCOREBOARD_REVENUE_POS_X);
				
				// header
				Color color = Color.White;
				float curr_entry_pos_y = ( ArcadecraftGame.gScreenSize_Height * SCOREBOARD_HEADER_POS_Y );
				// Headers always use the 17-point font, while rows use the font chosen in
				// DrawText.
				SpriteFont header_font = ArcadecraftGame.mcFont_17;
				out_string = "NAME";
				rank_pos = new Vector2( header_col_gamertag_x, curr_entry_pos_y );
				ArcadecraftGame.DrawStringWithShadow(sprite_batch, header_font, out_string, rank_pos, color );
				
				if( allow_arcade_names )	// c pad hack to show arcade name instead of date
				{
					out_string = "ARCADE";
					rank_pos = new Vector2( header_col_arcadename_x, curr_entry_pos_y );
					ArcadecraftGame.DrawStringWithShadow(sprite_batch, header_font, out_string, rank_pos, color );
				}
				else
				{
					out_string = "CURRENT GAME";
					rank_pos = new Vector2( header_col_date_x, curr_entry_pos_y );
					ArcadecraftGame.DrawStringWithShadow(sprite_batch, header_font, out_string, rank_pos, color );
				}
				
				out_string = "BEST $";
				rank_pos = new Vector2( header_col_revenue_x, curr_entry_pos_y );
				// Right alignment: subtracting the measured size moves the text left by its width,
				// and the next line restores Y, which the subtraction also shifted.
				string_length = header_font.MeasureString(out_string);
				rank_pos -= string_length;
				rank_pos.Y = curr_entry_pos_y;
				ArcadecraftGame.DrawStringWithShadow(sprite_batch, header_font, out_string, rank_pos, color );
				
				//-----------
				// debug line
				//-----------
				
				float board_start_pos_x2 = ( ArcadecraftGame.gScreenSize_Width * SCOREBOARD_TEXTURE_POS_X );
				float board_start_pos_y2 = ( ArcadecraftGame.gScreenSize_Height * SCOREBOARD_TEXTURE_POS_Y );
				
				// The rule starts at a fraction of the texture size from the board corner.
				float line_start_pos_x = (board_start_pos_x2 + mTextureWidth * SCOREBOARD_HEADER_DEBUG_LINE_X);
				float line_start_pos_y = (board_start_pos_y2 + mTextureHeight * SCOREBOARD_HEADER_DEBUG_LINE_Y);
				Vector2 line_start = new Vector2( (int)line_start_pos_x, (int)line_start_pos_y );
				Vector2 line_end = line_start;
				// In hi-def the rule's end X is set to a fixed coordinate of 1820; otherwise it is
				// the start X plus 833 pixels.
				if( ArcadecraftGame.ShouldUseHiDefAssets() )
				{
					line_end.X = SCOREBOARD_HEADER_DEBUG_LINE_LEN_HI_DEF;
				}
				else
				{
					line_end.X += SCOREBOARD_HEADER_DEBUG_LINE_LEN;
				}
				
				DebugLines.DrawLine( sprite_batch, Color.White, line_start, line_end );
				
				//-----------
				// entries
				//-----------
				curr_entry_pos_y = ( ArcadecraftGame.gScreenSize_Height * 0.38f );
				
				// Rows start at 0.38 of screen height, written as a literal; SCOREBOARD_TEXT_POS_Y
				// is not read. Once an entry with the gamertag TickerTapeTag is met, this flag
				// stays set for the rest of the page.
				bool signal_tickertapetag = false;
				for(int i = 0; i < numEntriesPerPage; ++i)
				{
					// Null slots take no row and do not advance Y.
					if( pageToShow[i] != null )
					{
						current_rank = pageToShow[i].BestRevenue;
						gamertag = pageToShow[i].Gamertag;
						
						// That entry is not drawn and takes no row.
						if( gamertag == "TickerTapeTag" )
						{
							signal_tickertapetag = true;
							continue;
						}
						
						color = Color.White;
						// The signed-in player's row turns yellow only under FIND_ME; in other
						// filters it stays white.
						if( gamertag == ArcadecraftGame.GetSignedInGamerTag() )
						{
							if( mFilterState == Scoreboards.FilterActions.SCOREBOARD_FILTER_FIND_ME )
							{
								color = Color.Yellow;
							}
						}
						
						rank_pos = new Vector2( header_col_rank_x, curr_entry_pos_y );
						// The rank stored on the entry is shown; after a skipped tag entry it is
						// lowered by 1, so the visible numbers stay continuous.
						int rank = pageToShow[i].RankAtLastPageFill;
						if( signal_tickertapetag == true )
						{
							rank -= 1;
						}
						out_string = rank.ToString( System.Globalization.CultureInfo.CurrentCulture );
						ArcadecraftGame.RemoveUnsupportedCharsFromString( ref out_string );
						// DrawString throws on characters the SpriteFont lacks, so each field
						// falls back to "???" rather than failing the whole frame.
						try
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, out_string, rank_pos, color );
						}
						catch
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "???", rank_pos, color );
						}

						rank_pos = new Vector2( header_col_gamertag_x, curr_entry_pos_y );
						try
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, gamertag, rank_pos, color );
						}
						catch
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "???", rank_pos, color );
						}

						if( allow_arcade_names )
						{
							out_string = pageToShow[i].ArcadeName;
							rank_pos = new Vector2( header_col_arcadename_x, curr_entry_pos_y );
							try
							{
								ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, out_string, rank_pos, color );
							}
							catch
							{
								ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "???", rank_pos, color );
							}
						}
						else
						{
							out_string = pageToShow[i].SimDate;
							rank_pos = new Vector2( header_col_date_x, curr_entry_pos_y );
							try
							{
								ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, out_string, rank_pos, color );
							}
							catch
							{
								ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "???", rank_pos, color );
							}
						}

						float current_currency = pageToShow[i].CurrentRevenue;
						// Rounds to cents and formats with group separators and at least two
						// integer digits; 5.25 gives "05.25", then the leading zero is removed to
						// give "5.25", while 1234.5 gives "1,234.50".
						out_string = ((decimal)Math.Round(current_currency, 2)).ToString( "0,0.00", CultureInfo.CurrentCulture );
						if( out_string.StartsWith( "0" ) )
						{
							out_string = out_string.Remove( 0, 1 );
						}
						ArcadecraftGame.RemoveUnsupportedCharsFromString( ref out_string );
						out_string = "$" + out_string;
						rank_pos = new Vector2( header_col_currency_x, curr_entry_pos_y );
						try
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, out_string, rank_pos, color );
						}
						catch
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "???", rank_pos, color );
						}

						// Best revenue gets the same rounding and zero-trimming, and is then
						// right-aligned against the revenue column.
						decimal round_to_cents = (decimal)Math.Round(current_rank, 2);
						rank_pos = new Vector2( header_col_revenue_x, curr_entry_pos_y );
						out_string = round_to_cents.ToString( "0,0.00", CultureInfo.CurrentCulture );
						if( out_string.StartsWith( "0" ) )
						{
							out_string = out_string.Remove( 0, 1 );
						}
						ArcadecraftGame.RemoveUnsupportedCharsFromString( ref out_string );
						out_string = "$" + out_string;
						string_length = font.MeasureString(out_string);
						rank_pos -= string_length;
						rank_pos.Y = curr_entry_pos_y;
						try
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, out_string, rank_pos, color );
						}
						catch
						{
							ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, "???", rank_pos, color );
						}
						
						// Only drawn rows advance the line position.
						curr_entry_pos_y += LINE_INTERVALS;
					}
				}
				////////////////////////////////////
				/// BOARD TEXT - END
				////////////////////////////////////
			}
		}
		
		/// <summary>
		/// Returns dim gray while the board is locked and white otherwise.
		/// </summary>
		private Color GetTextColor()
		{
			Color color = Color.White;
			if( IsScoreboardLocked() )
			{
				color = Color.DimGray;
			}
			return color;
		}
		
		/// <summary>
		/// Chooses the wording by trial mode; any other lock, such as a missing container, gets the
		/// sign-in wording.
		/// </summary>
		private void DisplayLockedOutMessage(SpriteBatch sprite_batch)
		{
			string out_string = "";
			string out_string2 = "";
			if( ArcadecraftGame.IsTrialMode() )
			{
				out_string = "BUY THE GAME AND SIGN INTO XBOX";
				out_string2 = "LIVE GOLD TO VIEW THE HIGHSCORES.";
			}
			else
			{
				out_string = "SIGN IN WITH XBOX LIVE GOLD";
				out_string2 = "TO VIEW THE HIGHSCORES.";
			}

			int x = (int)( ArcadecraftGame.gScreenSize_Width * LOCK_MESSAGE_X );
			int y = (int)( ArcadecraftGame.gScreenSize_Height * LOCK_MESSAGE_LINE1_Y );
			Vector2 position = new Vector2(x, y);
			Vector2 half_of_string_len = ArcadecraftGame.mcFont_17.MeasureString(out_string);
			// Subtracting half the measured width centres each line on LOCK_MESSAGE_X.
			position.X -= half_of_string_len.X/2;
			ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_17, out_string, position, Color.White);

			x = (int)( ArcadecraftGame.gScreenSize_Width * LOCK_MESSAGE_X );
			y = (int)( ArcadecraftGame.gScreenSize_Height * LOCK_MESSAGE_LINE2_Y );
			position = new Vector2(x, y);
			half_of_string_len = ArcadecraftGame.mcFont_17.MeasureString(out_string2);
			position.X -= half_of_string_len.X/2;
			ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_17, out_string2, position, Color.White);
		}
		
		/// <summary>
		/// Draws the fade texture at a fixed pixel position, scaled up and partly transparent, as a
		/// backdrop for the detailed info.
		/// </summary>
		private void DrawBackground(SpriteBatch sprite_batch)
		{
			Color bg_color = new Color( 255, 255, 255, BACKGROUND_TRANSPARENCY );
			
			sprite_batch.Draw(mFadeToBlackTexture,
				new Vector2(BACKGROUND_POS_X, BACKGROUND_POS_Y),
				null,
				bg_color,
				0,
				new Vector2(0, 0),
				BACKGROUND_SCALE,
				SpriteEffects.None,
				0);
		}
		
		/// <summary>
		/// While Right Shift or the right trigger (past half) is held and the permission flag is
		/// set, draws a backdrop with server version, sync state, server name and the detailed
		/// online message.
		/// </summary>
		private void DisplaySignedInInfo_InMenus(SpriteBatch sprite_batch)
		{
			if( Arcadecraft.ArcadecraftGame.Get_IsPlayerAllowedToSeeDetailedOnlineInfo() == false )
			{
				return;
			}
			
			GamePadState gamePadState = GamePad.GetState( ArcadecraftGame.GetPlayerIndex() );
			if(		ArcadecraftGame.KeyIsDown(Keys.RightShift)
				||	(gamePadState.Triggers.Right > 0.5f) )
			{
				DrawBackground( sprite_batch );
				
				// The literal offsets match BACKGROUND_POS_X and BACKGROUND_POS_Y, placing the
				// text on the backdrop; lines are 20 pixels apart.
				int posx = (int)( 375 + ArcadecraftGame.gScreenSize_Width * DEBUG_ONLINE_MESSAGE_POS_X );
				int posy = (int)( 245 + ArcadecraftGame.gScreenSize_Height * DEBUG_ONLINE_MESSAGE_POS_Y );
				
				//version
				string str = "Server Version: 1.0";
				Vector2 position = new Vector2( posx, posy );
				posy += 20;
				Color color = Color.White;
				ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, str, position, color );
				
				//sync manager
				str = ArcadecraftGame.IsSyncManagerEnabled() ? "Enabled" : "Disabled";
				str = "Sync Manager: " + str;
				position = new Vector2( posx, posy );
				posy += 20;
				ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, str, position, color );
				
				//server name
				string server_name = ArcadecraftGame.GetServerName();
				str = "Connected To: " + server_name;
				position = new Vector2( posx, posy );
				// The server line is drawn red when ENCRYPTION_HasFileBeenTamperedWith returns
				// true.
				if( ArcadecraftGame.ENCRYPTION_HasFileBeenTamperedWith() )
				{
					color = Color.Red;
				}
				ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, str, position, color );
				
				//
				// this is in the quad below the server list
				//
				DisplayOnlineSystemMessage_Detailed( sprite_batch );
			}
		}
		
		/// <summary>
		/// Draws the online message with a pulsing alpha, but only while the sync manager is
		/// enabled; the pulse state advances only on frames that reach it.
		/// </summary>
		private void DisplayOnlineSystemMessage(SpriteBatch sprite_batch)
		{
			// BANDWIDTH TEST
			if( ArcadecraftGame.IsSyncManagerEnabled() == false )
			{
				return;
			}
			
			string out_string = ArcadecraftGame.GetOnlineSystemMessage();
			
			// Alpha goes up or down by 10 per frame and flips direction at the bounds; from
			// Reset's 0, the first frame gives 10, which is clamped to 75 and flips the step to
			// -10; the next gives 65, which is clamped to 75 and flips it back, and the alpha then
			// climbs to 255.
			mOnlineInfoTransparency += mONLINE_INFO_TRANSPARENCY_SPEED;
			if( mOnlineInfoTransparency > MAX_TRANSPARENCY )
			{
				mOnlineInfoTransparency = MAX_TRANSPARENCY;
				mONLINE_INFO_TRANSPARENCY_SPEED = -mONLINE_INFO_TRANSPARENCY_SPEED;
			}
			else if( mOnlineInfoTransparency < MIN_TRANSPARENCY )
			{
				mOnlineInfoTransparency = MIN_TRANSPARENCY;
				mONLINE_INFO_TRANSPARENCY_SPEED = -mONLINE_INFO_TRANSPARENCY_SPEED;
			}
			
			Color color = Color.White;
			// Only the alpha byte changes; RGB stays white.
			color.A = (byte)mOnlineInfoTransparency;
			
			int x = (int)( ArcadecraftGame.gScreenSize_Width * ONLINE_MESSAGE_POS_X );
			int y = (int)( ArcadecraftGame.gScreenSize_Height * ONLINE_MESSAGE_POS_Y );
			Vector2 position = new Vector2(x, y);
			
			ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, out_string, position, color);
		}
		
		/// <summary>
		/// Draws the detailed message and bytes-per-second below the server info, and skips both
		/// when sync is off or the message is empty.
		/// </summary>
		private void DisplayOnlineSystemMessage_Detailed(SpriteBatch sprite_batch)
		{
			// BANDWIDTH TEST
			if( ArcadecraftGame.IsSyncManagerEnabled() == false )
			{
				return;
			}
			
			string out_string = ArcadecraftGame.GetOnlineSystemMessage_Detailed();
			if( out_string == "" )
			{
				return;	// just don't send this string
			}
			
			// Shares the overlay's 375/245 offsets, with a lower Y fraction so it sits beneath the
			// three info lines.
			int posx = (int)( 375 + ArcadecraftGame.gScreenSize_Width * DEBUG_ONLINE_MESSAGE_POS_X );
			int posy = (int)( 245 + ArcadecraftGame.gScreenSize_Height * DEBUG_ONLINE_MESSAGE_DETAILS_POS_Y );
			
			Vector2 position = new Vector2( posx, posy );
			ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, out_string, position, Color.White);
			
			// The bandwidth line is drawn 20 pixels below the detailed message.
			position.Y += 20;
			
			// BYTES PER SECOND
			out_string = "BytesPerSecondSent: " + ( ArcadecraftGame.GetBytesPerSecondSent() ).ToString(System.Globalization.CultureInfo.CurrentCulture);
			ArcadecraftGame.RemoveUnsupportedCharsFromString( ref out_string );
			ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, out_string, position, Color.White);
		}
		
		//
		// returns true if the given user is in the correct scoreboard in the list.
		// else returns false.
		//
		public bool IsUserInScoreboard(int listIndex_gameMode)
		{
			if( listIndex_gameMode < 0 || 	// mode selection index
				listIndex_gameMode > 2 )	// mode selection index
			{
				return false;
			}
			
			// Also false with no container, before looking up the signed-in gamertag.
			if( mScores == null )
			{
				return false;
			}
			
			return mScores.containsEntryForGamertag(listIndex_gameMode, ArcadecraftGame.GetSignedInGamerTag() );
		}
		
		/// <summary>
		/// Returns the loaded texture, or null after UnloadContent.
		/// </summary>
		public Texture2D GetScoreboardTexture()
		{
			return mScoreboardTexture;
		}
	}
}
