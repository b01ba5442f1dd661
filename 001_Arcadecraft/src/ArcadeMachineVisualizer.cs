/*
 * Draws a debug overlay that plots one arcade machine's popularity over time and lists the factors
 * that adjust it. ProcessInput runs from Update. It shows the overlay while a trigger or shift key
 * is held with a machine selected, captures that machine with its release, expiry and purchase
 * dates, and hides the overlay again on release. Update also sums the popularity adjustments each
 * frame. DrawDebugText then paints a translucent background, a month grid with popularity ticks,
 * the machine's curves, a text panel and a marker for the current simulated day. A scroll offset
 * in months, shared by the plotting methods, slides the curves and labels left while the grid
 * relabels its months.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using DPSF;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    /// <summary>
    /// Keeps the selected machine and its dates between frames. Initialize must run before
    /// LoadContent and Update, because both use the game reference it stores, and DrawDebugText
    /// relies on the font and texture those calls set.
    /// </summary>
    public class ArcadeMachineVisualizer
    {
        //PUBLIC MEMBERS
        public bool mEnabled                          = false;

        //PRIVATE MEMBERS
        private ArcadeMachineEntity mArcadeMachineEntity     = null;
        /// <summary>
        /// Texture supplied by the game in LoadContent, stretched by BACKGROUND_SCALE to darken the
        /// screen behind the graph; UnloadContent disposes it.
        /// </summary>
        private Texture2D mFadeToBlackTexture = null;

        /// <summary>
        /// Both text columns of the details panel start 70 pixels below the time axis, at y 460
        /// given SIM_LINE_POS_Y of 390: the left column at x 150 and the earnings column at x 750.
        /// </summary>
        private const int DETAILS_LEFT_SIDE_X               = 150;
        private const int DETAILS_RIGHT_SIDE_X              = 750;
        private const int DETAILS_OFFSET_Y                  = 70;
        /// <summary>
        /// A 20 by 10 pixel swatch in the adjusted-popularity colour is drawn here, built from ten
        /// one-pixel lines in DrawMachineDetails.
        /// </summary>
        private const int POPULARITY_LEGEND_X               = 125;
        private const int POPULARITY_LEGEND_Y               = 485;
        private const int POPULARITY_LEGEND_WIDTH           = 20;

        /// <summary>
        /// Each factor row puts its label at x 200 and right-aligns its value so the value ends at
        /// x 680; rows step down 20 pixels, from 530 to 670.
        /// </summary>
        private const int DETAILS__SEQUELS_X                    = 200;
        private const int DETAILS__SEQUELS_POPULARITY_X         = 680;
        private const int DETAILS__SEQUELS_Y                    = 530;

        private const int DETAILS__SUPER_GAMER_X                = 200;
        private const int DETAILS__SUPER_GAMER_POPULARITY_X     = 680;
        private const int DETAILS__SUPER_GAMER_Y                = 550;

        private const int DETAILS__DIFFICULTY_X                 = 200;
        private const int DETAILS__DIFFICULTY_POPULARITY_X      = 680;
        private const int DETAILS__DIFFICULTY_Y                 = 570;

        private const int DETAILS__PRICE_PER_PLAY_X             = 200;
        private const int DETAILS__PRICE_PER_PLAY_POPULARITY_X  = 680;
        private const int DETAILS__PRICE_PER_PLAY_Y             = 590;

        private const int DETAILS__HOME_VERSION_X               = 200;
        private const int DETAILS__HOME_VERSION_POPULARITY_X    = 680;
        private const int DETAILS__HOME_VERSION_Y               = 610;

        private const int DETAILS__DUPLICATE_MACHINES_X             = 200;
        private const int DETAILS__DUPLICATE_MACHINES_POPULARITY_X  = 680;
        private const int DETAILS__DUPLICATE_MACHINES_Y             = 630;

        private const int DETAILS__OVER_HOT_SQUARE_X            = 200;
        private const int DETAILS__OVER_HOT_SQUARE_POPULARITY_X = 680;
        private const int DETAILS__OVER_HOT_SQUARE_Y            = 650;

        private const int DETAILS__CLASSIC_X                    = 200;
        private const int DETAILS__CLASSIC_POPULARITY_X         = 680;
        private const int DETAILS__CLASSIC_Y                    = 670;

        /// <summary>
        /// The total row sits 30 pixels below the last factor row, leaving room for the separator
        /// line at y 695.
        /// </summary>
        private const int DETAILS__TOTAL_ADJUSTMENTS_X          = 200;
        private const int DETAILS__TOTAL_ADJUSTMENTS_POPULARITY_X = 680;
        private const int DETAILS__TOTAL_ADJUSTMENTS_Y          = 700;

        /// <summary>
        /// The separator spans x 200 to 680, matching the start of the label column and the right
        /// edge of the value column.
        /// </summary>
        private const int DETAILS__SEPARATOR_LINE_X             = 200;
        private const int DETAILS__SEPARATOR_LINE_Y             = 695;
        private const int DETAILS__SEPARATOR_LINE_WIDTH         = 480;

        /// <summary>
        /// Upper bound for mCurrentScrollMonthOffset; at 40 pixels per month the curves can slide
        /// at most 2400 pixels left.
        /// </summary>
        private int MAX_SCROLL_INCREMENTS                       = 60;
        /// <summary>
        /// The background texture is scaled 20 times and tinted with alpha 220 out of 255, so the
        /// scene behind shows through faintly.
        /// </summary>
        private float BACKGROUND_SCALE                          = 20.0f;
        private byte BACKGROUND_TRANSPARENCY                    = 220;
        private int BACKGROUND_POS_X                            = 0;
        private int BACKGROUND_POS_Y                            = 20;
        /// <summary>
        /// Right limit of the time axis; the month grid stops adding ticks once the next one would
        /// pass x 1960.
        /// </summary>
        private int BACKGROUND_WIDTH                            = 2000;
        /// <summary>
        /// Origin of the graph: the time axis runs along y 390 from x 25, and popularity is plotted
        /// upward, toward smaller y.
        /// </summary>
        private int SIM_LINE_POS_X                              = 25;
        private int SIM_LINE_POS_Y                              = 390;
        /// <summary>
        /// The current-time marker rises 291 plus 3 pixels above the axis, and the text rows above
        /// the graph are offset from y 390 - 291 = 99.
        /// </summary>
        private int SIM_LINE_SIZE                               = 291;
        /// <summary>
        /// One month spans 40 pixels horizontally; Initialize divides this by 30 to get the pixels
        /// per day.
        /// </summary>
        private int MONTH_INCREMENTS                            = 40;
        /// <summary>
        /// Month grid lines rise 290 pixels from just above the axis, so their tops are at y 100.
        /// </summary>
        private int MONTH_LINE_SIZE                             = 290;
        /// <summary>
        /// Each 0.1 of popularity is 28 pixels, so a popularity p is drawn at y = 390 - p * 10 *
        /// 28. For example, 1.0 sits 280 pixels above the axis, at y 110.
        /// </summary>
        private int POPULARITY_TICKS_INCREMENTS                 = 28;
        /// <summary>
        /// These are vertical gaps above y 99: 50 for the time text and 30 for the state start-day
        /// labels. STATE_INFO_HASH_LINE_SIZE is used as a 10-pixel mark length, as the count of
        /// popularity ticks and legend rows, and as the seconds threshold for zero padding.
        /// </summary>
        private const int SIM_CURRENT_TIME_OFFSET               = 50;
        private const int STATE_INFO_OFFSET                     = 30;
        private const int STATE_INFO_HASH_LINE_SIZE             = 10;

        /// <summary>
        /// Indexed by a 0-based month. DrawMachineLines tests for the "JAN" entry and replaces it
        /// with a short year label, so it must stay distinct from the one-letter entries.
        /// </summary>
        public static readonly string[] SIM_MONTH_STRINGS = { "JAN", "F", "M", "A", "M", "J", "J", "A", "S", "O", "N", "D"};

        /// <summary>
        /// Number of months the plot is scrolled forward in time, kept between 0 and
        /// MAX_SCROLL_INCREMENTS and reset to 0 each time the overlay is enabled.
        /// </summary>
        private int mCurrentScrollMonthOffset                   = 0;
        /// <summary>
        /// Simulated month and year, refreshed in every Update and used by DrawSimLine to place the
        /// current-time marker relative to the release date.
        /// </summary>
        private int mCurrentSimMonth                            = 0;
        private int mCurrentSimYear                             = 0;
        /// <summary>
        /// The release month is 1-based; DrawMachineLines subtracts 1 to index SIM_MONTH_STRINGS.
        /// Together with the release year it anchors the left end of the graph.
        /// </summary>
        private int mReleaseDate_Month                          = 0;
        private int mReleaseDate_Year                           = 0;
        /// <summary>
        /// Expiry is kept as a total lifetime in months plus a split into a leftover month and a
        /// year offset from the release year. For example, 30 months gives month 6 and the release
        /// year plus 2.
        /// </summary>
        private int mExpiryDate_TotalMonths                     = 0;
        private int mExpiryDate_Month                           = 0;
        private int mExpiryDate_Year                            = 0;
        /// <summary>
        /// Purchase month, year and day place the start of the purchased-state curve along the time
        /// axis.
        /// </summary>
        private int mPurchaseDate_Month                         = 0;
        private int mPurchaseDate_Year                          = 0;
        private int mPurchaseDate_Day                           = 0;
        /// <summary>
        /// Drawing colours: the grid is grey, the axis and current-time marker are red, the release
        /// and expiry lines are green, the base curve is orange and the adjusted curve is yellow.
        /// </summary>
        private Color COLOR_FOR_BACKGROUND_GRID                 = Color.DarkGray;
        private Color COLOR_FOR_BACKGROUND_SIM_INFO             = Color.Red;
        private Color COLOR_FOR_MACHINE_RELEASE_AND_EXPIRY_DATE = Color.Green;
        private Color COLOR_FOR_MACHINE_DETAILS                 = Color.Orange;
        private Color COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY = Color.Yellow;

        /// <summary>
        /// Factor rows are white when neutral, green when they raise popularity and red when they
        /// lower it. Dark grey always overrides these for an inactive machine.
        /// </summary>
        private Color DETAILS__COLOR_NO_CHANGE                  = Color.White;
        private Color DETAILS__COLOR_INCREASED_POPULARITY       = Color.Green;
        private Color DETAILS__COLOR_DECREASED_POPULARITY       = Color.Red;

        /// <summary>
        /// The current-day label sits 70 pixels above y 99, 20 pixels above the time label.
        /// </summary>
        private int SIM_CURRENT_DAY_OFFSET                      = 70;
        /// <summary>
        /// Net adjustment recomputed in Update from the popularity object; it lifts the yellow
        /// curve and fills the Total Adjustments row.
        /// </summary>
        private float mTotalAjustedPopularityIncrease           = 0.0f;
        /// <summary>
        /// Pixels per simulated day, set in Initialize to 40 / 30 = 1.333; a 15-day span is
        /// therefore (int)20 pixels wide.
        /// </summary>
        private float mOneDayPixelIncrement                     = 0.0f;

        private ArcadecraftGame arcadecraft_game;
        /// <summary>
        /// Taken from mcFont_12 in Initialize; every MeasureString and DrawString call in this
        /// class uses it.
        /// </summary>
        private SpriteFont mFontToUse                           = null;    //the font we want to use when drawing text

        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        //will be called when game first starts
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            // Stored first because LoadContent and every later call reach the game through this
            // property.
            ArcadecraftGame = arcadecraft_game;
            // The float cast keeps the fraction; integer division would give 1 pixel per day
            // instead of 1.333.
            mOneDayPixelIncrement = (float)MONTH_INCREMENTS/30.0f;
            mFontToUse = this.ArcadecraftGame.mcFont_12;
        }

        public void Update(GameTime game_time)
        {
            // Unless the signed-in gamer tag is exactly "debug_tester", Update exits before input
            // handling. In that case the overlay can never be enabled and DrawDebugText stays
            // blank.
            if (this.ArcadecraftGame.GetSignedInGamerTag() != "debug_tester")
            {
                return;
            }

            //keep track of input
            ProcessInput(game_time);

            // Input is handled first, so a machine selected this frame already has its month, year
            // and adjustment total ready when it is drawn.
            mCurrentSimMonth = this.ArcadecraftGame.GetCurrentMonth();
            mCurrentSimYear = this.ArcadecraftGame.GetCurrentYear();

            // Guarded because the entity is null whenever the overlay is hidden.
            if (mArcadeMachineEntity != null)
            {
                // The sum has seven terms. Super gamer, sequels, hot square, difficulty and price
                // per play are added; home version and duplicate machines are subtracted, matching
                // the minus sign the details panel puts before those two values. For example, 0.1
                // + 0 + 0.05 - 0.02 + 0 - 0.1 - 0 gives 0.03.
                mTotalAjustedPopularityIncrease = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityIncreaseFor_SuperGamer +
                                                   mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityIncreaseFor_Sequels +
                                                   mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_HotSquare +
                                                   mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_Difficulty +
                                                   mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_PricePerPlay -
                                                   mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_HomeVersion -
                                                   mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_DuplcateMachines;
            }
        }

        //will be called when game first starts
        public void LoadContent()
        {
            // Called after Initialize; the texture is kept until UnloadContent.
            mFadeToBlackTexture = this.ArcadecraftGame.GetFadeToBlackTexture();
        }

        /// <summary>
        /// Nothing is rebuilt here; the layout uses only fixed pixel values held in the fields.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
        }

        public void UnloadContent()
        {
            // The null check lets this run when LoadContent never did, or after an earlier unload
            // already cleared the field.
            if (mFadeToBlackTexture != null)
            {
                mFadeToBlackTexture.Dispose();
                mFadeToBlackTexture = null;
            }
        }

        /// <summary>
        /// Shows the overlay while a trigger or shift key is held with a machine under the
        /// selector, hides it on release, and moves the month scroll. Update calls it once per
        /// frame.
        /// </summary>
        public void ProcessInput(GameTime game_time)
        {
            // While the scene editor is attached, input is ignored entirely and the overlay keeps
            // whatever state it had.
            if (this.ArcadecraftGame.mSceneInterface.Editor != null)
            {
                if (this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached == true)
                {
                    return;
                }
            }

            //don't draw if there's another menu over us, confirmation dialog
            if (this.ArcadecraftGame.IsPauseMenuEnabled() == true ||
                this.ArcadecraftGame.IsEmployeesMenuEnabled() == true ||
                this.ArcadecraftGame.IsConfirmationDialogEnabled() == true ||                
                this.ArcadecraftGame.IsMessageDialogEnabled() == true ||
                this.ArcadecraftGame.IsStoreMenuActive() == true ||
                this.ArcadecraftGame.IsCustomizeArcadeEnabled() == true ||
                this.ArcadecraftGame.IsDebugMenuActive() == true ||
                this.ArcadecraftGame.IsSummaryScreenEnabled() == true ||
                this.ArcadecraftGame.IsArcadeRoomInfoEnabled() == true ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() == true ||
                this.ArcadecraftGame.IsDebugMenu_FreeCam() == true)
            {
                // While any of these overlays is open, the enabled state, captured machine and
                // scroll are all frozen. A visible overlay stays enabled, since DrawDebugText does
                // not check these flags.
                return;
            }

            //Get current gamepad state
            GamePadState current_game_pad_state = GamePad.GetState(this.ArcadecraftGame.GetPlayerIndex());

            // Starts false and is set only in the two release cases below.
            bool is_trying_to_hide_menu = false;
            // Either trigger on the player's gamepad, or either shift key, counts as holding.
            bool is_holding_down_required_buttons = 
                current_game_pad_state.IsButtonDown(Buttons.LeftTrigger) ||
                current_game_pad_state.IsButtonDown(Buttons.RightTrigger) ||
                this.ArcadecraftGame.KeyIsDown(Keys.LeftShift) ||
                this.ArcadecraftGame.KeyIsDown(Keys.RightShift);

            // A machine is captured only while the overlay is disabled. The captured machine
            // therefore stays the same for the whole time the buttons are held.
            if (mEnabled == false)                                                                                                       //we're not enabled
            {
                if (is_holding_down_required_buttons == true)
                {                    
                    // -1 means no machine is selected; holding the buttons then leaves the overlay
                    // off and captures nothing.
                    int idx = this.ArcadecraftGame.GetCurrentMachineSelectorIndex();

                    if (idx != -1)
                    {
                        mEnabled = true;
                        mArcadeMachineEntity = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(idx);
                        // The release month and year anchor the graph: the tick at x 65 is the
                        // release month, and every other date is measured from it.
                        mReleaseDate_Month = mArcadeMachineEntity.GetReleaseMonth_FIXED();
                        mReleaseDate_Year = mArcadeMachineEntity.GetReleaseYear_FIXED();
                        // A freshly selected machine always starts unscrolled.
                        mCurrentScrollMonthOffset = 0;

                        // The lifetime in months comes from the machine's definition, looked up by
                        // the title the entity returns.
                        ArcadeMachineDefinition amd = ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(mArcadeMachineEntity.GetFakeGameTitle_FIXED());
                        mExpiryDate_TotalMonths = amd.mDefaulLifeOfMachine;
                        // Splits the lifetime into whole years and leftover months. For example,
                        // 30 months gives tmp 2, month 30 - 24 = 6 and year release + 2.
                        int tmp = mExpiryDate_TotalMonths / 12;
                        mExpiryDate_Month = mExpiryDate_TotalMonths - (tmp * 12);
                        mExpiryDate_Year = mReleaseDate_Year + tmp;

                        // Purchase date is read once here and used only to place the start of the
                        // curves.
                        mPurchaseDate_Month = mArcadeMachineEntity.GetMonthOfPurchase();
                        mPurchaseDate_Year = mArcadeMachineEntity.GetYearOfPurchase();
                        mPurchaseDate_Day = mArcadeMachineEntity.GetDayOfPurchase();
                    }
                }
                else
                {
                    // Not holding while disabled also takes the hide path, which only keeps the
                    // fields cleared.
                    is_trying_to_hide_menu = true;
                }
            }
            else                                                                                                                         //enabled
            {
                // Once the overlay is shown, letting go of every hold button hides it on the same
                // frame.
                if (is_holding_down_required_buttons == false)
                {                 
                    is_trying_to_hide_menu = true;                                                                                   
                }
            }

            // Hiding drops the entity reference; the dates and scroll offset stay until the next
            // enable overwrites them.
            if (is_trying_to_hide_menu == true)
            {
                mEnabled = false;
                mArcadeMachineEntity = null;
            }

            //scroll left AND right
            if (this.ArcadecraftGame.IsUsersInputRequest_LEFT() == true)
            {
                // Scrolling runs whether or not the overlay is visible, after the show and hide
                // logic, and LEFT wins when both directions report true. Each call moves one
                // month, kept within 0 to MAX_SCROLL_INCREMENTS (60).
                if (mCurrentScrollMonthOffset > 0)
                {
                    --mCurrentScrollMonthOffset;
                }
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_RIGHT() == true)
            {
                if (mCurrentScrollMonthOffset < MAX_SCROLL_INCREMENTS)
                {
                    ++mCurrentScrollMonthOffset;
                }
            }
        }

        /// <summary>
        /// Entry point for drawing; it draws nothing unless the overlay is enabled with a captured
        /// machine. The SpriteBatch must already have begun, since no method here calls Begin or
        /// End.
        /// </summary>
        public void DrawDebugText(SpriteBatch sprite_batch)
        {
            //return if we're not enabled
            if (mEnabled == false)
            {
                return;
            }

            if (mArcadeMachineEntity == null)
            {
                return;
            }

            // The background goes first so the grid, curves and text are drawn over it.
            DrawBackground(sprite_batch);
            DrawMachineLines(sprite_batch);
            DrawMachineDetails(sprite_batch);

            //returns the end of the line so we know where to draw the text, if we want
            float line_end_x = DrawSimLine(sprite_batch);
            // DrawSimLine must run before this, because the horizontal popularity line ends at the
            // x of the current-time marker it returns.
            DrawCurrentPopularityHashLine(sprite_batch, line_end_x);
        }

        //Draws background
        private void DrawBackground(SpriteBatch sprite_batch)
        {
            // A white tint keeps the texture's own colour while alpha 220 sets its opacity.
            Color color_to_use = new Color(255, 255, 255, BACKGROUND_TRANSPARENCY);
            // Drawn unscrolled at (0, 20) and scaled 20 times about its top-left corner.
            sprite_batch.Draw(mFadeToBlackTexture, new Vector2((float) BACKGROUND_POS_X, (float) BACKGROUND_POS_Y), null, color_to_use, 0.0f, new Vector2(0, 0), BACKGROUND_SCALE, SpriteEffects.None, 0.0f);
        }

        //Draws lines all over the place that will be useful
        private void DrawMachineLines(SpriteBatch sprite_batch)
        {
            // The time axis goes through DrawDebugLine, so scrolling shifts it too: both ends move
            // left by 40 pixels per scrolled month.
            Vector2 line_start  = new Vector2(SIM_LINE_POS_X, SIM_LINE_POS_Y);
            Vector2 line_end    = new Vector2(BACKGROUND_WIDTH, SIM_LINE_POS_Y);
            DrawDebugLine(sprite_batch, COLOR_FOR_BACKGROUND_SIM_INFO, line_start, line_end);

            // The grid itself is never shifted; scrolling instead starts the labels at a later
            // month. The first tick, at x 65, shows the 0-based release month plus the offset.
            int start_x         = SIM_LINE_POS_X + MONTH_INCREMENTS;
            int start_y         = SIM_LINE_POS_Y;
            int start_month     = mReleaseDate_Month - 1 + mCurrentScrollMonthOffset;
            int start_year      = mReleaseDate_Year;

            //Add 1 to start_year if start_month is equal to or above 1
            //(For example, mFightingGameMonth = December, which is index 11
            if (start_month > 0)
            {
                // start_year always holds the year the next JAN tick will print. Starting on
                // January of the release year needs no change, but starting on any later month
                // puts the next January in the following year. For example, an unscrolled March
                // 1985 release gives start_month 2 and start_year 1986.
                ++start_year;
            }

            // Scrolls past December fold back into 0 to 11, adding a year per fold unless the fold
            // lands on January, whose year is printed at that tick. March with offset 12 gives 14,
            // then month 2 with year 1987. March with offset 10 gives 12, then month 0 with year
            // 1986.
            while (start_month > 11)
            {
                start_month -= 12;

                //Add 1 to start_year if start_month is equal to or above 1
                //(For example, mFightingGameMonth = December, which is index 11
                if (start_month > 0)
                {
                    ++start_year;
                }
            }

            string     month_string     = "";
            Vector2    month_dimensions = Vector2.Zero;
            int         month_count     = 0;
            // Draws one grid line and label per month, 40 pixels apart, until the next tick would
            // pass x 1960. Starting from x 65 that makes 48 ticks, at x 65 through 1945.
            while (true)
            {
                // Grid lines start one pixel above the axis and rise 290 pixels.
                line_start          = new Vector2(start_x, start_y-1);
                line_end            = new Vector2(start_x, start_y - MONTH_LINE_SIZE);

                DebugLines.DrawLine(sprite_batch, COLOR_FOR_BACKGROUND_GRID, line_start, line_end);

                ++month_count;

                //get new month string
                month_string = SIM_MONTH_STRINGS[start_month];

                // did_increase_year delays the year step until after the release and expiry
                // checks, so both checks compare against the year this January belongs to.
                bool did_increase_year = false;
                if (month_string == "JAN")
                {
                    // The year label drops the first two characters of the year and adds a leading
                    // apostrophe, so a year of 1986 gives '86.
                    month_string = start_year.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    ArcadecraftGame.RemoveUnsupportedCharsFromString(ref month_string);
                    month_string = month_string.Remove(0, 2);
                    month_string = "'" + month_string;
                    did_increase_year = true;
                }

                int         temp_y          = (int) line_start.Y + 5;
                // The label is centred on the tick by moving it left by half its measured width.
                // Its top is at y 389, so the text hangs just below the axis.
                month_dimensions            = mFontToUse.MeasureString(month_string);
                line_start.X                = line_start.X - month_dimensions.X / 2;
                sprite_batch.DrawString(mFontToUse, month_string, line_start, Color.White);

                // Reset because the month label moved line_start.X.
                line_start          = new Vector2(start_x, start_y-1);
                bool is_releae_or_expiry_string = false;
                // Compares the tick's 0-based month and running year with the release month
                // (converted to 0-based) and year, then with the leftover expiry month and year.
                if (start_month == (mReleaseDate_Month - 1) && start_year == mReleaseDate_Year)
                {
                    month_string = " REL." + "\n" + "DATE";
                    is_releae_or_expiry_string = true;
                }
                else if (start_month == mExpiryDate_Month && start_year == mExpiryDate_Year)
                {
                    month_string = " EXP." + "\n" + "DATE";
                    is_releae_or_expiry_string = true;
                }

                if (is_releae_or_expiry_string == true)
                {
                    // These two-line labels sit 25 pixels below the axis, under the month label,
                    // centred by half their measured width; the y from the subtraction is then
                    // replaced.
                    temp_y = (int)line_start.Y + 25;
                    month_dimensions = mFontToUse.MeasureString(month_string);
                    line_start -= month_dimensions * 0.5f;
                    line_start.Y = temp_y;

                    sprite_batch.DrawString(mFontToUse, month_string, line_start, Color.White);
                }

                // After a January tick, the running year advances for the next January twelve
                // ticks later.
                if (did_increase_year == true)
                {
                    ++start_year;
                }

                // Wraps December back to January without touching the year; the year changes only
                // at the January tick above.
                ++start_month;
                if (start_month >= 12)                                                                                                    //max of 12 months
                {
                    start_month = 0;
                }

                start_x += MONTH_INCREMENTS;
                if (start_x > (BACKGROUND_WIDTH - MONTH_INCREMENTS))
                {
                    break;
                }
            }

            //draw the popularity lines
            start_x             = SIM_LINE_POS_X + MONTH_INCREMENTS;
            // Ten ticks, from 0.1 to 1.0, spaced 28 pixels apart upward. Each is a 10-pixel mark
            // ending at x 64, with its value right-aligned 7 pixels before the mark. These are
            // drawn directly, so they do not scroll.
            start_y             = SIM_LINE_POS_Y - POPULARITY_TICKS_INCREMENTS;
            float popularity_ticks = 0.1f;
            for (int i = 0; i < STATE_INFO_HASH_LINE_SIZE; ++i)
            {
                line_start = new Vector2(start_x - STATE_INFO_HASH_LINE_SIZE, start_y);
                line_end = new Vector2(start_x - 1, start_y);

                DebugLines.DrawLine(sprite_batch, COLOR_FOR_BACKGROUND_GRID, line_start, line_end);
                // One decimal place hides the small float drift that builds up from adding 0.1f
                // ten times.
                month_string = popularity_ticks.ToString("0.0", System.Globalization.CultureInfo.CurrentCulture);
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref month_string);

                popularity_ticks += 0.1f;

                line_start.X -= 5;
                month_dimensions = mFontToUse.MeasureString(month_string);
                line_start.X = line_start.X - month_dimensions.X - 2;
                line_start.Y = start_y - STATE_INFO_HASH_LINE_SIZE;
                sprite_batch.DrawString(mFontToUse, month_string, line_start, Color.White);

                start_y -= POPULARITY_TICKS_INCREMENTS;
            }

            //draw a line from the ORIGIN (SIM_START) to the RELEASE DATE (actually draw the peaked state because that is what the release date is)
            start_x                 = SIM_LINE_POS_X + MONTH_INCREMENTS;
            // The release line is a vertical green line at x 65 from the axis up to
            // mMaximumPeakPopularity; for example, 0.8 gives 0.8 * 10 * 28 = 224 pixels, ending at
            // y 166. A second copy one pixel to the right thickens it.
            start_y                 = SIM_LINE_POS_Y;
            line_start              = new Vector2(start_x, start_y);
            start_x                 = SIM_LINE_POS_X + MONTH_INCREMENTS;
            start_y                 = SIM_LINE_POS_Y - (int)(mArcadeMachineEntity.mMaximumPeakPopularity * 10.0f * POPULARITY_TICKS_INCREMENTS);
            line_end                = new Vector2(start_x, start_y);
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_RELEASE_AND_EXPIRY_DATE, line_start, line_end);

            line_start.X += 1.0f;
            line_end.X += 1.0f;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_RELEASE_AND_EXPIRY_DATE, line_start, line_end);


            //draw a line at the END of the EXPIRY DATE (i.e.,one month after the expiry date)          
            int temp_start_x        = SIM_LINE_POS_X + ((mExpiryDate_TotalMonths + 1) * MONTH_INCREMENTS);
            // The expiry line sits one month past the lifetime, at x = 25 + (months + 1) * 40; for
            // example, 30 months gives x 1265. Its height also uses mMaximumPeakPopularity, and it
            // is thickened one pixel to the left.
            start_x                 = temp_start_x;
            start_y                 = SIM_LINE_POS_Y;
            line_start              = new Vector2(start_x, start_y);
            start_y                 = start_y - (int)(mArcadeMachineEntity.mMaximumPeakPopularity * 10.0f * POPULARITY_TICKS_INCREMENTS);
            line_end                = new Vector2(start_x, start_y);
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_RELEASE_AND_EXPIRY_DATE, line_start, line_end);

            line_start.X -= 1.0f;
            line_end.X -= 1.0f;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_RELEASE_AND_EXPIRY_DATE, line_start, line_end);

            //draw the MIN PEAK POPULARITY
            start_x                 = SIM_LINE_POS_X + MONTH_INCREMENTS;
            // A line from the top of the release line to the expiry x, ending at the height for
            // mMinimumPeakPopularity.
            start_y                 = SIM_LINE_POS_Y - (int)(mArcadeMachineEntity.mMaximumPeakPopularity * 10.0f * POPULARITY_TICKS_INCREMENTS);
            line_start              = new Vector2(start_x, start_y);
            start_x                 = temp_start_x;
            start_y                 = SIM_LINE_POS_Y - (int)(mArcadeMachineEntity.mArcadeMachinePopularity.mMinimumPeakPopularity * 10.0f) * POPULARITY_TICKS_INCREMENTS;
            line_end                = new Vector2(start_x, start_y);
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_RELEASE_AND_EXPIRY_DATE, line_start, line_end);

            // The minimum value is printed 5 pixels right of and 10 pixels above the line's end.
            // Text is drawn directly, so the scroll shift is applied by hand to match
            // DrawDebugLine.
            month_string = mArcadeMachineEntity.mArcadeMachinePopularity.mMinimumPeakPopularity.ToString(System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref month_string);

            line_end.X += 5.0f;
            line_end.Y -= 10.0f;

            if (mCurrentScrollMonthOffset > 0)
            {
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }

            sprite_batch.DrawString(mFontToUse, month_string, line_end, Color.White);


            //peaked popularity at end of purchase (starting popularity)
            start_x                 = SIM_LINE_POS_X + (mPurchaseDate_Month * MONTH_INCREMENTS) + 
                                        ((mPurchaseDate_Year - mReleaseDate_Year) * 12 * MONTH_INCREMENTS) + 
                                        (int)(mOneDayPixelIncrement * (float)mPurchaseDate_Day);
            // The purchase x is measured from the release month: 25 + purchase month * 40 + years
            // since release * 480 + day * 1.333, less (release month - 1) * 40. For example, a
            // March release bought in May a year later on day 15 gives 25 + 200 + 480 + 20 - 80 =
            // 645.
            if (mReleaseDate_Month > 1)
            {
                start_x -= ((mReleaseDate_Month - 1) * MONTH_INCREMENTS);
            }

            start_y                 = SIM_LINE_POS_Y;
            line_start              = new Vector2(start_x, start_y);

            // Converts the purchased state's length from seconds to days by dividing by 5, then
            // subtracts the days already spent, counted from 1. For example, 100 seconds is 20
            // days; on day 5, four days have passed, 16 remain, and the line runs (int)(16 *
            // 1.333) = 21 pixels right.
            int temp_seconds        = (int)(mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity/5.0f);
            int ellapsed_days       = mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED;
            if (ellapsed_days > 0)
            {
                --ellapsed_days;
            }
            int remaining_days      = temp_seconds - ellapsed_days;
            start_x                 = start_x + (int)((float)remaining_days * mOneDayPixelIncrement);
            // The height defaults to the peak computed at purchase.
            float current_popularity = mArcadeMachineEntity.mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase;

            //find out if we are German Suplexing into PEAKED state
            temp_seconds            = (int)(mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration / 5.0f);
            // When the day within PEAKED equals that state's full length in days, the height
            // instead falls linearly from the purchase peak toward 0, by TAILOFF day over tailoff
            // length in days. For example, day 4 of 10 with a 0.8 peak gives Lerp(0.8, 0, 0.4) =
            // 0.48.
            if (temp_seconds == mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED)
            {
                float start_value   = mArcadeMachineEntity.mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase;
                float end_value     = 0.0f;
                float max_value     = (float)mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF;
                temp_seconds        = (int)(mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityTailoffDuration / 5.0f);
                float current_value = (float)max_value / (float)temp_seconds;
                current_popularity  = MathHelper.Lerp(start_value, end_value, current_value);
            }

            // The orange base line rises from the purchase point on the axis to this height;
            // temp_line_end keeps its top as the start of the peaked segment.
            start_y = SIM_LINE_POS_Y - (int)(current_popularity * 10.0f * POPULARITY_TICKS_INCREMENTS);
            line_end = new Vector2(start_x, start_y);
            Vector2 temp_line_end   = line_end;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS, line_start, line_end);

            //machine details with adjusted popularity
            float current_adjusted_popularity = current_popularity + mTotalAjustedPopularityIncrease;
            // The yellow adjusted line adds the total from Update and is clamped to 0 through 1,
            // so it stays within the tick range; 0.9 + 0.3 draws at 1.0.
            current_adjusted_popularity = MathHelper.Clamp(current_adjusted_popularity, 0.0f, 1.0f);
            start_y = SIM_LINE_POS_Y - (int)(current_adjusted_popularity * 10.0f * POPULARITY_TICKS_INCREMENTS);
            line_end = new Vector2(start_x, start_y);
            Vector2 temp_line_end_adjusted = line_end;            
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, line_start, line_end);

            // Drawn twice, one pixel apart, so the adjusted line is thicker than the base line.
            line_start.X += 1.0f;
            line_end.X += 1.0f;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, line_start, line_end);

            // Only the segment for the machine's current popularity state gets a bracket and day
            // labels at the top of the graph.
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PURCHASED)
            {
                DrawText_TheStartAndEndDaysForState_PURCHASED(sprite_batch, line_start, line_end);
            }

            //end of peaked
            line_start              = temp_line_end;            
            // In the peaked segment, the days left in PEAKED (full length minus days already
            // passed, counted from 1) extend both lines horizontally at their current heights,
            // starting from the end x of the purchased segment.
            temp_seconds            = (int)(mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration / 5.0f);
            ellapsed_days           = mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED;
            if (ellapsed_days > 0)
            {
                --ellapsed_days;
            }
            remaining_days          = temp_seconds - ellapsed_days;
            start_x                 = start_x + (int)((float)remaining_days * mOneDayPixelIncrement);
            start_y                 = (int)temp_line_end.Y;
            line_end = new Vector2(start_x, start_y);
            temp_line_end           = line_end;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS, line_start, line_end);

            //end of peaked
            line_start              = temp_line_end_adjusted;
            // The yellow peaked line reuses the same end x but keeps the adjusted height, and is
            // doubled one pixel lower.
            start_y                 = (int)temp_line_end_adjusted.Y;
            line_end = new Vector2(start_x, start_y);
            temp_line_end_adjusted  = line_end;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, line_start, line_end);

            line_start.Y += 1.0f;
            line_end.Y += 1.0f;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, line_start, line_end);

            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PEAKED)
            {
                DrawText_TheStartAndEndDaysForState_PEAKED(sprite_batch, line_start, line_end);
            }

            //end of tailoff
            line_start              = temp_line_end;
            // In the tailoff segment, x advances from the end of the orange peaked line by
            // mPeakPopularityTailoffDuration less the day within TAILOFF, times pixels per day,
            // and y returns to the axis, so the curve slopes down to zero.
            start_x                 = (int)temp_line_end.X + (int)((float)(mArcadeMachineEntity.mPeakPopularityTailoffDuration - mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF) * mOneDayPixelIncrement);
            start_y                 = SIM_LINE_POS_Y;
            line_end = new Vector2(start_x, start_y);
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS, line_start, line_end);

            //end of tailoff
            line_start              = temp_line_end_adjusted;
            // The yellow tailoff starts from the adjusted peaked end but uses the orange line's
            // end x, so both curves meet the axis at the same point.
            start_x                 = (int)temp_line_end.X + (int)((float)(mArcadeMachineEntity.mPeakPopularityTailoffDuration - mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF) * mOneDayPixelIncrement);
            start_y                 = SIM_LINE_POS_Y;
            line_end = new Vector2(start_x, start_y);
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, line_start, line_end);

            // The second pass moves the start one pixel left and the end one pixel up to thicken
            // the slope.
            line_start.X -= 1.0f;
            line_end.Y -= 1.0f;
            DrawDebugLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, line_start, line_end);

            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__TAIL_OFF)
            {
                DrawText_TheStartAndEndDaysForState_TAILOFF(sprite_batch, line_start, line_end);
            }
        }

        //Draws summary of the popularity of the selected machine
        private void DrawMachineDetails(SpriteBatch sprite_batch)
        {
            // The left text block holds the status, days to expiry, current and last week's
            // popularity, and the peak at purchase, drawn from (150, 460).
            Vector2 details_position    = new Vector2(DETAILS_LEFT_SIDE_X, SIM_LINE_POS_Y + DETAILS_OFFSET_Y);
            string details_text         = "";
            Vector2 text_dimensions     = Vector2.Zero;
            Color color_to_use          = DETAILS__COLOR_NO_CHANGE;

            // Expired takes precedence over the active flag, and an expired machine gets no
            // countdown appended.
            if (mArcadeMachineEntity.mHasExpired == true)
            {
                details_text = "MACHINE HAS EXPIRED.";
            }
            else if (mArcadeMachineEntity.IsActive() == true)
            {
                details_text = "Machine is ACTIVE.  ";
            }
            else
            {
                details_text = "Machine is INACTIVE.  ";
            }

            if (mArcadeMachineEntity.mHasExpired == false)
            {
                // Days left come from the game; a value of zero or less is reported as "Expired."
                // even while mHasExpired is still false.
                int days_until_expiry = this.ArcadecraftGame.GetLifeRemainingOnMachine_InDays(mArcadeMachineEntity);
                if (days_until_expiry > 0)
                {
                    details_text += "Expires in " + days_until_expiry + " days.";
                }
                else
                {
                    details_text += "Expired.";
                }
            }

            // Both values use two decimals in the current culture;
            // RemoveUnsupportedCharsFromString is applied once the whole block is built.
            float current_popularity = mArcadeMachineEntity.GetCurrentMachinePopularity();
            float current_popularity_from_last_week = mArcadeMachineEntity.GetCurrentMachinePopularityFromLastWeek();
            details_text += "\n" + "Popularity: " + current_popularity.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) + " (Last Week: " + current_popularity_from_last_week.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) + ")";

            //draw the colored lines so the player knows which is which
            Vector2 legend_line_start     = Vector2.Zero;
            Vector2 legend_line_end       = Vector2.Zero;
            // The legend is ten stacked one-pixel lines, their count taken from
            // STATE_INFO_HASH_LINE_SIZE, forming a 20 by 10 yellow block at (125, 485).
            for (int i = 0; i < STATE_INFO_HASH_LINE_SIZE; ++i)
            {
                legend_line_start = new Vector2(POPULARITY_LEGEND_X, POPULARITY_LEGEND_Y + i);
                legend_line_end = legend_line_start;
                legend_line_end.X += POPULARITY_LEGEND_WIDTH;
                DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, legend_line_start, legend_line_end);
            }

            //append some details 
            details_text += "\n" + "Peak Popularity at Purchase: " + mArcadeMachineEntity.mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);

            // The block is white, or dark grey for an inactive machine. In every row below, the
            // grey test comes last so inactivity always wins.
            color_to_use = Color.White;
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);



            // These three counts drive both the row labels and the row colours below.
            int total_sequels           = mArcadeMachineEntity.GetNumSequelMachinesBesideUs();
            bool is_home_version_avail  = mArcadeMachineEntity.GetHomeVersionAvailable();
            int total_duplicates        = mArcadeMachineEntity.GetNumDuplicateMachinesOnTheFloor();


            //SEQUELS
            details_text            = "Sequels (" + total_sequels + ")";
            // Every row follows one pattern. It picks a colour from the factor's sign, greys it
            // out if the machine is inactive, and draws the label at x 200. It then right-aligns
            // the value so its right edge is at x 680, by subtracting the value's measured width.
            color_to_use            = DETAILS__COLOR_NO_CHANGE;
            if (total_sequels > 0)
            {
                color_to_use        = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }
            details_position        = new Vector2(DETAILS__SEQUELS_X, DETAILS__SEQUELS_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);

            details_position        = new Vector2(DETAILS__SEQUELS_POPULARITY_X, DETAILS__SEQUELS_Y);
            details_text            = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityIncreaseFor_Sequels.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            // A plus sign is added when there is at least one sequel; a negative value would
            // already carry its own minus from ToString.
            if (total_sequels > 0)
            {
                details_text = "+" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions         = mFontToUse.MeasureString(details_text);
            details_position.X      = details_position.X - text_dimensions.X;
            details_position.Y      = DETAILS__SEQUELS_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //SUPER GAMER HI SCORE
            details_text = "SuperGamer HiScore Set";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            // Any non-zero super gamer bonus counts as a high score having been set.
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityIncreaseFor_SuperGamer == 0.0f)
            {
                details_text += " (None)";
            }
            else
            {
                details_text += " (Yes)";
                color_to_use = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }
            details_position = new Vector2(DETAILS__SUPER_GAMER_X, DETAILS__SUPER_GAMER_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__SUPER_GAMER_POPULARITY_X, DETAILS__SUPER_GAMER_Y);
            details_text = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityIncreaseFor_SuperGamer.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityIncreaseFor_SuperGamer > 0.0f)
            {
                details_text = "+" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            details_position.Y = DETAILS__SUPER_GAMER_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //DIFFICULTY
            details_text = "Difficulty";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            // A positive difficulty adjustment is labelled "(Decreased)" and coloured green, a
            // negative one "(Increased)" in red; exactly zero means no change.
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_Difficulty > 0.0f)
            {
                details_text += " (Decreased)";
                color_to_use = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            else if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_Difficulty < 0.0f)
            {
                details_text += " (Increased)";
                color_to_use = DETAILS__COLOR_DECREASED_POPULARITY;
            }
            else
            {
                details_text += " (No Change)";
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__DIFFICULTY_X, DETAILS__DIFFICULTY_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__DIFFICULTY_POPULARITY_X, DETAILS__DIFFICULTY_Y);
            details_text = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_Difficulty.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_Difficulty > 0.0f)
            {
                details_text = "+" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            details_position.Y = DETAILS__DIFFICULTY_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //PRICE PER PLAY
            details_text = "Price Per Play";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            // Same sign rule as difficulty: a positive adjustment reads "(Decreased)" in green and
            // a negative one "(Increased)" in red.
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_PricePerPlay > 0.0f)
            {
                details_text += " (Decreased)";
                color_to_use = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            else if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_PricePerPlay < 0.0f)
            {
                details_text += " (Increased)";
                color_to_use = DETAILS__COLOR_DECREASED_POPULARITY;
            }
            else
            {
                details_text += " (No Change)";
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__PRICE_PER_PLAY_X, DETAILS__PRICE_PER_PLAY_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__PRICE_PER_PLAY_POPULARITY_X, DETAILS__PRICE_PER_PLAY_Y);
            details_text = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_PricePerPlay.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            if (mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_PricePerPlay > 0.0f)
            {
                details_text = "+" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            details_position.Y = DETAILS__PRICE_PER_PLAY_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //HOME VERSION
            details_text = "Home Version";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            // An available home version turns the row red, and its value gets a minus prefix
            // because Update subtracts this term.
            if (is_home_version_avail == true)
            {
                details_text += " (Yes)";
                color_to_use = DETAILS__COLOR_DECREASED_POPULARITY;
            }
            else
            {
                details_text += " (No)";
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__HOME_VERSION_X, DETAILS__HOME_VERSION_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__HOME_VERSION_POPULARITY_X, DETAILS__HOME_VERSION_Y);
            details_text = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_HomeVersion.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            if (is_home_version_avail == true)
            {
                details_text = "-" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            details_position.Y = DETAILS__HOME_VERSION_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //DUPLICATE MACHINES
            details_text = "Duplicate Machines (" + total_duplicates + ")";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            // Any duplicate on the floor turns the row red, and the value gets a minus prefix to
            // match its subtraction in Update.
            if (total_duplicates > 0)
            {
                color_to_use = DETAILS__COLOR_DECREASED_POPULARITY;
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__DUPLICATE_MACHINES_X, DETAILS__DUPLICATE_MACHINES_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__DUPLICATE_MACHINES_POPULARITY_X, DETAILS__DUPLICATE_MACHINES_Y);
            details_text = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_DuplcateMachines.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            if (total_duplicates > 0)
            {
                details_text = "-" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            details_position.Y = DETAILS__DUPLICATE_MACHINES_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //OVER HOT SQUARE
            bool is_over_hot_square = mArcadeMachineEntity.mIsOverHotSquare;
            details_text = "Over Hot Square";
            // The remaining hot square time is appended as hours:minutes:seconds with no zero
            // padding, so 1 minute 5 seconds shows as 0:1:5.
            if (is_over_hot_square == true)
            {
                TimeSpan hot_square_timer = this.ArcadecraftGame.GetHotSquareTimer();
                details_text += "( Expires in: " + hot_square_timer.Hours + ":" + hot_square_timer.Minutes + ":" + hot_square_timer.Seconds + ")";
            }
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            if (is_over_hot_square == true)
            {
                color_to_use = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__OVER_HOT_SQUARE_X, DETAILS__OVER_HOT_SQUARE_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__OVER_HOT_SQUARE_POPULARITY_X, DETAILS__OVER_HOT_SQUARE_Y);
            // When the machine is not over a hot square, the value is the fixed text "0.00" rather
            // than the stored adjustment.
            details_text = "0.00";
            if (is_over_hot_square == true)
            {
                details_text = "+" + mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_HotSquare.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //CLASSIC
            bool is_classic = mArcadeMachineEntity.IsClassic();
            // Same pattern as the hot square row: green with the stored classic adjustment when
            // the machine is classic, otherwise "0.00".
            details_text = "Classic";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            if (is_classic == true)
            {
                color_to_use = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__CLASSIC_X, DETAILS__CLASSIC_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__CLASSIC_POPULARITY_X, DETAILS__CLASSIC_Y);
            details_text = "0.00";
            if (is_classic == true)
            {
                details_text = "+" + mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentFor_Classic.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //TOTAL ADJUSTMENTS
            legend_line_start       = new Vector2(DETAILS__SEPARATOR_LINE_X, DETAILS__SEPARATOR_LINE_Y);
            // The separator underlines the factor rows just above the total.
            legend_line_end         = legend_line_start;
            legend_line_end.X       += DETAILS__SEPARATOR_LINE_WIDTH;                
            DebugLines.DrawLine(sprite_batch, Color.White, legend_line_start, legend_line_end);


            details_text = "Total Adjustments";
            color_to_use = DETAILS__COLOR_NO_CHANGE;
            // The total row's colour follows the sign of the sum from Update: green above zero,
            // red below.
            if (mTotalAjustedPopularityIncrease > 0.0f)
            {
                color_to_use = DETAILS__COLOR_INCREASED_POPULARITY;
            }
            else if (mTotalAjustedPopularityIncrease < 0.0f)
            {
                color_to_use = DETAILS__COLOR_DECREASED_POPULARITY;
            }
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }

            details_position = new Vector2(DETAILS__TOTAL_ADJUSTMENTS_X, DETAILS__TOTAL_ADJUSTMENTS_Y);
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);


            details_position = new Vector2(DETAILS__TOTAL_ADJUSTMENTS_POPULARITY_X, DETAILS__TOTAL_ADJUSTMENTS_Y);
            details_text = mTotalAjustedPopularityIncrease.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            // A plus sign is added only for a positive total.
            if (mTotalAjustedPopularityIncrease > 0)
            {
                details_text = "+" + details_text;
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);
            text_dimensions = mFontToUse.MeasureString(details_text);
            details_position.X = details_position.X - text_dimensions.X;
            details_position.Y = DETAILS__TOTAL_ADJUSTMENTS_Y;
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);




            //TOTAL EARNINGS PER MONTH
            float base_earnings             = 0.0f;
            // The earnings block spells out a breakdown as text only: base by difficulty, price
            // multiplier, machine and arcade popularity, and a two-player factor. The final figure
            // is mEarningsPerSecond times 150, truncated to an int, so it always prints with .00.
            string base_earnings_string     = "";
            string difficulty_string        = "";
            // Difficulty is matched by exact float equality: 0 is Minimum with base 900, 0.5 is
            // Medium with 1500, and any other value is Hard with 2000.
            if (mArcadeMachineEntity.GetCurrentDifficulty() == 0.0f)
            {
                difficulty_string   = "Minimum";
                base_earnings       = 900.0f;
            }
            else if (mArcadeMachineEntity.GetCurrentDifficulty() == 0.5f)
            {
                difficulty_string   = "Medium";
                base_earnings       = 1500.0f;
            }
            else
            {
                difficulty_string   = "Hard";
                base_earnings       = 2000.0f;
            }

            // Pop machines and jukeboxes show a tenth of the base; for example, 900 becomes 90.
            if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE ||
                mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
            {
                base_earnings *= 0.1f;
            }
            base_earnings_string = base_earnings.ToString(System.Globalization.CultureInfo.CurrentCulture);

            int earnings_per_month          = (int)(mArcadeMachineEntity.mEarningsPerSecond * 150.0f);
            string price_per_play_string    = "";
            // Price per play is also matched exactly. 0.25 adds no multiplier text, 0.5 appends "
            // X 2", and any other value shows as 1 dollar with " X 4".
            if (mArcadeMachineEntity.GetCurrentPricePerPlay() == 0.25f)
            {
                price_per_play_string = "25 cents";
            }
            else if (mArcadeMachineEntity.GetCurrentPricePerPlay() == 0.5f)
            {
                price_per_play_string = "50 cents";
                base_earnings_string = base_earnings_string + " X " + 2.0f;
            }
            else
            {
                price_per_play_string = "1 dollar";
                base_earnings_string = base_earnings_string + " X " + 4.0f;
            }

            string two_player_string = "";
            // Machines that can host two avatars at once get a 1.5 multiplier note, formatted in
            // the current culture.
            if (mArcadeMachineEntity.CanMachineSupportTwoAvatars_Simultaneously() == true)
            {
                two_player_string = " (X " + 1.5f.ToString(System.Globalization.CultureInfo.CurrentCulture) + " for 2P Machine)";
            }

            details_text = "\n" + "Earnings Per Month:" + "\n" + "  " + price_per_play_string + " per play" + "\n" + "  @ " + difficulty_string + " difficulty (Base $" + base_earnings_string + ")" +
                           "\n" + "  X " + mArcadeMachineEntity.GetCurrentMachinePopularity().ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) + " Machine Popularity" +
                           "\n" + "  X " + this.ArcadecraftGame.GetArcadePopularity().ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) + " Arcade Popularity" + two_player_string +
                           "\n" + "  = $" + earnings_per_month.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref details_text);

            // The right column sits at (750, 460) and follows the same grey rule for inactive
            // machines.
            details_position = new Vector2(DETAILS_RIGHT_SIDE_X, SIM_LINE_POS_Y + DETAILS_OFFSET_Y);
            color_to_use = Color.White;
            if (mArcadeMachineEntity.IsActive() == false)
            {
                color_to_use = Color.DarkGray;
            }
            sprite_batch.DrawString(mFontToUse, details_text, details_position, color_to_use);
        }


        /// <summary>
        /// Draws the red current-time marker and its labels, and returns the marker's x after the
        /// scroll shift for DrawCurrentPopularityHashLine.
        /// </summary>
        private float DrawSimLine(SpriteBatch sprite_batch)
        {
            // Counts whole months from the release month to the current month, plus one because
            // the release month's tick is at x 65 (25 + 40). For example, from a March 1985
            // release to May 1986 gives 5 - 3 + 12 = 14, so x = 25 + 15 * 40 = 625.
            int sim_start_x                                 = mCurrentSimMonth - mReleaseDate_Month + ((mCurrentSimYear - mReleaseDate_Year) * 12);
            float start_x                                   = SIM_LINE_POS_X + ((sim_start_x + 1) * MONTH_INCREMENTS);


            //seconds to pixels
            System.TimeSpan current_sim_time                = this.ArcadecraftGame.GetCurrentSimTime();
            int current_sim_week                            = this.ArcadecraftGame.GetCurrentWeek();
            // Day within the month: week * 7 - 6 is the first day of the current week, plus the
            // elapsed sim seconds divided by 5. For example, week 2 at 12 seconds gives 8 + 2 = 10
            // days, or 13.3 extra pixels.
            int total_game_days_time                        = ((current_sim_week * 7) - 6);
            total_game_days_time                            = total_game_days_time + (int)((double)current_sim_time.TotalSeconds/5.0);                      //get current time into DAY format
            float additional_game_days_in_pixel_format      = (mOneDayPixelIncrement * total_game_days_time);
            start_x                                         = start_x + additional_game_days_in_pixel_format;


            //draw the line
            float start_y                                   = SIM_LINE_POS_Y;
            Vector2 line_start                              = new Vector2(start_x, start_y);
            // The marker runs from the axis up to y 96, four pixels above the tops of the grid
            // lines at y 100.
            float end_y                                     = SIM_LINE_POS_Y - SIM_LINE_SIZE - 3;
            Vector2 line_end                                = new Vector2(start_x, end_y);
            DrawDebugLine(sprite_batch, COLOR_FOR_BACKGROUND_SIM_INFO, line_start, line_end);

            //draw the current time into this state
            DrawText_TheCurrentTimeIntoTheCurrentState(sprite_batch, line_end);

            //return the end of the line so we know where to draw the rest of the string, if we want
            return DrawText_TheCurrentDayIntoTheCurrentState(sprite_batch, line_end);
        }

        //Draws the current day of the peak/tailoff/up time within the machine popularity state
        //
        //IMPORTANT: returns the end of the line so we know where to draw the text, if we want
        private float DrawText_TheCurrentDayIntoTheCurrentState(SpriteBatch sprite_batch, Vector2 line_end)
        {
            // line_end arrives unshifted, because DrawDebugLine shifts only its own copy, so
            // scrolling is applied here before the x is used or returned.
            if (mCurrentScrollMonthOffset > 0)
            {
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }

            // The returned x carries the shift even for an expired machine, so the popularity line
            // still ends at the marker.
            if (mArcadeMachineEntity.mHasExpired == true)                                                                                       //don't draw anything because it is expired
            {
                return line_end.X;
            }


            // The label row is at y 29, 70 pixels above y 99, and the label is centred on the
            // marker.
            int y               = SIM_LINE_POS_Y - SIM_LINE_SIZE - SIM_CURRENT_DAY_OFFSET;
            Vector2 position    = new Vector2(line_end.X, y);



            // Elapsed seconds in the current popularity state are integer-divided by 5 into days;
            // for example, 23 seconds shows as Day 4.
            int total_ticks     = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed;
            int total_seconds   = total_ticks / 5;
            string day_string   = "Day " + total_seconds.ToString(System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);

            Vector2 string_dimensions       = mFontToUse.MeasureString(day_string);
            position.X                      = position.X - (string_dimensions.X/2.0f);
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);


            return line_end.X;
        }

        //Draws the current time of the peak/tailoff/up time within the machine popularity state
        private void DrawText_TheCurrentTimeIntoTheCurrentState(SpriteBatch sprite_batch, Vector2 line_end)
        {
            // Expired machines get no time label. The scroll is applied only after this check
            // because nothing is returned.
            if (mArcadeMachineEntity.mHasExpired == true)                                                                                       //don't draw anything because it is expired
            {
                return;
            }

            if (mCurrentScrollMonthOffset > 0)
            {
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }

            // The time row sits at y 49, between the day label at y 29 and the top of the graph,
            // and is centred on the marker.
            int y = SIM_LINE_POS_Y - SIM_LINE_SIZE - SIM_CURRENT_TIME_OFFSET;
            Vector2 position = new Vector2(line_end.X, y);


            // Minutes and seconds of the popularity timer; seconds below 10, the value of
            // STATE_INFO_HASH_LINE_SIZE, get a leading zero, so the label shows 3:07 rather than
            // 3:7.
            int ticks_minute                = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentTimer.Minutes;
            int ticks_seconds               = mArcadeMachineEntity.mArcadeMachinePopularity.mPopularityAdjustmentTimer.Seconds;
            string seconds                  = ticks_seconds.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (ticks_seconds < STATE_INFO_HASH_LINE_SIZE)
            {
                seconds                     = "0" + seconds;
            }
            string time_string              = "(" + ticks_minute + ":" + seconds + ")";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref time_string);
            Vector2 string_dimensions       = mFontToUse.MeasureString(time_string);
            position.X                      = position.X - (string_dimensions.X/2.0f);
            sprite_batch.DrawString(mFontToUse, time_string, position, Color.White);
        }


        //Draws the start of the peak/tailoff/up time within the machine popularity state
        private void DrawText_TheStartAndEndDaysForState_PURCHASED(SpriteBatch sprite_batch, Vector2 line_start, Vector2 line_end)
        {
            // Called only while the machine is in PURCHASED, with the ends of the yellow purchased
            // line. Both ends arrive unshifted from DrawMachineLines and get the scroll shift
            // here.
            if (mCurrentScrollMonthOffset > 0)
            {
                line_start.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }


            // Marks the segment at the top of the graph with 10-pixel ticks rising from y 99 at
            // each end, joined by a horizontal line at y 94.
            int x       = (int)line_start.X;
            int y       = SIM_LINE_POS_Y - SIM_LINE_SIZE;
            Vector2 hash_line_start = new Vector2(x, y);
            Vector2 hash_line_end   = new Vector2(x, y - STATE_INFO_HASH_LINE_SIZE);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);

            x           = (int)line_end.X;
            hash_line_start = new Vector2(x, y);
            hash_line_end   = new Vector2(x, y - STATE_INFO_HASH_LINE_SIZE);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);

            x           = (int)line_start.X;
            y           = SIM_LINE_POS_Y - SIM_LINE_SIZE - 5;
            hash_line_start = new Vector2(x, y);
            x           = (int)line_end.X;
            hash_line_end   = new Vector2(x, y);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);



            // The start-day label at y 69 is right-aligned so it ends at the segment start; day 0
            // is shown as 1.
            y               = SIM_LINE_POS_Y - SIM_LINE_SIZE - STATE_INFO_OFFSET;
            Vector2 position= line_start;
            position.Y      = y;
            int days        = mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_PURCHASED;
            if (days == 0)
            {
                days        = days + 1;
            }
            string day_string = days.ToString(System.Globalization.CultureInfo.CurrentCulture);            
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);
            Vector2 string_dimensions       = mFontToUse.MeasureString(day_string);
            position.X                      = position.X - string_dimensions.X;
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);



            // The state's full length in days is printed left-aligned from the segment end.
            position.X      = line_end.X;
            days            = (int)((float)mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity / 5.0f);
            day_string      = days.ToString(System.Globalization.CultureInfo.CurrentCulture) + " days";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);
        }

        //Draws the start of the peak/tailoff/up time within the machine popularity state
        private void DrawText_TheStartAndEndDaysForState_PEAKED(SpriteBatch sprite_batch, Vector2 line_start, Vector2 line_end)
        {
            // Same bracket and label layout as the purchased state, using the yellow peaked
            // segment and PEAKED's day and length.
            if (mCurrentScrollMonthOffset > 0)
            {
                line_start.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }


            int x       = (int)line_start.X;
            int y       = SIM_LINE_POS_Y - SIM_LINE_SIZE;
            Vector2 hash_line_start = new Vector2(x, y);
            Vector2 hash_line_end   = new Vector2(x, y - STATE_INFO_HASH_LINE_SIZE);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);

            x           = (int)line_end.X;
            hash_line_start = new Vector2(x, y);
            hash_line_end   = new Vector2(x, y - STATE_INFO_HASH_LINE_SIZE);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);


            x           = (int)line_start.X;
            y           = SIM_LINE_POS_Y - SIM_LINE_SIZE - 5;
            hash_line_start = new Vector2(x, y);
            x           = (int)line_end.X;
            hash_line_end   = new Vector2(x, y);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);


            y               = SIM_LINE_POS_Y - SIM_LINE_SIZE - STATE_INFO_OFFSET;
            Vector2 position= line_start;
            position.Y      = y;
            // Day 0 is shown as 1, as for the purchased state.
            int days        = mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_PEAKED;
            if (days == 0)
            {
                days = days + 1;
            }
            string day_string = days.ToString(System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);
            Vector2 string_dimensions       = mFontToUse.MeasureString(day_string);
            position.X                      = position.X - string_dimensions.X;
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);



            position.X      = line_end.X;
            days            = (int)((float)mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration / 5.0f);
            day_string      = days.ToString(System.Globalization.CultureInfo.CurrentCulture) + " days";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);
        }

        //Draws the start of the peak/tailoff/up time within the machine popularity state
        private void DrawText_TheStartAndEndDaysForState_TAILOFF(SpriteBatch sprite_batch, Vector2 line_start, Vector2 line_end)
        {
            // Same layout for the tailoff segment, except that the day is printed as stored, so
            // day 0 shows as 0.
            if (mCurrentScrollMonthOffset > 0)
            {
                line_start.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }


            int x       = (int)line_start.X;
            int y       = SIM_LINE_POS_Y - SIM_LINE_SIZE;
            Vector2 hash_line_start = new Vector2(x, y);
            Vector2 hash_line_end   = new Vector2(x, y - STATE_INFO_HASH_LINE_SIZE);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);

            x           = (int)line_end.X;
            hash_line_start = new Vector2(x, y);
            hash_line_end   = new Vector2(x, y - STATE_INFO_HASH_LINE_SIZE);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);

            x           = (int)line_start.X;
            y           = SIM_LINE_POS_Y - SIM_LINE_SIZE - 5;
            hash_line_start = new Vector2(x, y);
            x           = (int)line_end.X;
            hash_line_end   = new Vector2(x, y);
            DebugLines.DrawLine(sprite_batch, COLOR_FOR_MACHINE_DETAILS_WITH_ADJUSTED_POPULARITY, hash_line_start, hash_line_end);


            y               = SIM_LINE_POS_Y - SIM_LINE_SIZE - STATE_INFO_OFFSET;
            Vector2 position= line_start;
            position.Y      = y;
            int days        = mArcadeMachineEntity.mArcadeMachinePopularity.mDayPurchasedWithinState_TAILOFF;
            string day_string = days.ToString(System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);
            Vector2 string_dimensions = mFontToUse.MeasureString(day_string);
            position.X                      = position.X - string_dimensions.X;
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);



            position.X      = line_end.X;
            // The tailoff length is converted from seconds to days by dividing by 5, as for the
            // other states.
            days            = (int)((float)mArcadeMachineEntity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityTailoffDuration / 5.0f);
            day_string      = days.ToString(System.Globalization.CultureInfo.CurrentCulture) + " days";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref day_string);
            sprite_batch.DrawString(mFontToUse, day_string, position, Color.White);
        }

        /// <summary>
        /// Draws a horizontal red line at the current popularity's height, from x 55 just left of
        /// the tick column to the marker x returned by DrawSimLine. Its start is not
        /// scroll-shifted; for example, popularity 0.5 draws at y 390 - 140 = 250.
        /// </summary>
        void DrawCurrentPopularityHashLine(SpriteBatch sprite_batch, float line_end_x)
        {
            float current_popularity                    = mArcadeMachineEntity.GetCurrentMachinePopularity();
            current_popularity                          = current_popularity * 10.0f;
            current_popularity                          = current_popularity * POPULARITY_TICKS_INCREMENTS;

            int x                                       = SIM_LINE_POS_X + MONTH_INCREMENTS;
            // The height is truncated to whole pixels.
            int y                                       = SIM_LINE_POS_Y - (int)current_popularity;
            Vector2 line_start                          = new Vector2(x - STATE_INFO_HASH_LINE_SIZE, y);

            Vector2 line_end                            = new Vector2(line_end_x, y);

            DebugLines.DrawLine(sprite_batch, COLOR_FOR_BACKGROUND_SIM_INFO, line_start, line_end);
        }

        /// <summary>
        /// Every curve and axis line passes through here, so they all shift left together by 40
        /// pixels per scrolled month; an offset of 3 moves them 120 pixels. The vectors are passed
        /// by value, so the caller's points are unchanged.
        /// </summary>
        private void DrawDebugLine(SpriteBatch sprite_batch, Color color, Vector2 line_start, Vector2 line_end)
        {
            if (mCurrentScrollMonthOffset > 0)
            {
                line_start.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
                line_end.X -= mCurrentScrollMonthOffset * MONTH_INCREMENTS;
            }

            DebugLines.DrawLine(sprite_batch, color, line_start, line_end);
        }
    }
}
