/*
 * Keeps a month-by-month record of game revenue, expenses and short event texts, and shows it as a
 * summary screen you can page through by month. The record is a fixed grid of year, month and
 * event structs indexed by year minus 1980 and month offset from January. Initialize builds the
 * grid before Reset clears it. AppendEventToMonthlySummary and AddRevenueToSummary fill in the
 * sim's current month. Enable and Disable open and close the screen, pausing and resuming the
 * simulation and swapping GUI screens. While open, Update pages the viewed month and DrawText
 * renders it. Serialize writes or reads the grid through one binary stream.
 */
#region USING

using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

using Color = Microsoft.Xna.Framework.Color;
using Drawing = System.Drawing;


using EasyStorage;

using FirebaseEncryptionLib;

#endregion

namespace Arcadecraft
{
    public class SummaryManager
    {
        #region MEMBER VARIABLES

        /// <summary>
        /// Years the record covers from 1980; Init builds one more year entry than this, but
        /// Serialize writes only this many.
        /// </summary>
        private const int MAX_YEARS_SUPPORTED = 7;
        private const int MAX_MONTHS_SUPPORTED = 12;
        private const int MAX_EVENTS_PER_MONTH_SUPPORTED = 15;

        /// <summary>
        /// Grid of year entries, each holding 12 month entries, each holding 15 event slots; Init
        /// fills it and the rest of the class only indexes into it.
        /// </summary>
        private List<tYearInfo> mSummary = new List<tYearInfo>(MAX_YEARS_SUPPORTED);

        /// <summary>
        /// True while the summary screen is showing; Update and DrawText do nothing while it is
        /// false.
        /// </summary>
        public bool mSummaryScreenEnabled = false;

        Texture2D mSummaryScreeenBackgroundTexture = null;

        /// <summary>
        /// Set by Enable only when it paused a running simulation, so Disable restarts the
        /// simulation only in that case.
        /// </summary>
        bool mEnableSIMWhenExiting = false;

        /// <summary>
        /// Screen that was active before Enable, put back by Disable.
        /// </summary>
        GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

        /// <summary>
        /// Event lines for the viewed month, built by GetCurrentMonthlySummary only when the viewed
        /// month changes, not every frame.
        /// </summary>
        string mMonthly_SummaryText = "";

        /// <summary>
        /// Year and month being viewed; 1980 is the base year, so 1983 maps to year index 3.
        /// </summary>
        int mCurrentYear = 1980;
        SimEngine.eMonths mCurrentMonth = SimEngine.eMonths.MONTH_JANUARY;

        // This is the position of the entire Summary Screen Image
        int mSummaryBackground_PosX = 0;	
        int mSummaryBackground_PosY = 0;
        int mSummaryBackground_Width = 0;
        int mSummaryBackground_Height = 0;

        #endregion

        #region TYPES

        /// <summary>
        /// One year of the record; mMonths holds 12 month entries once Init has filled it.
        /// </summary>
        public struct tYearInfo
        {
            public List<tMonthInfo> mMonths;  // 12

            /// <summary>
            /// On a fresh struct this only creates an empty list, and Init then adds the months. On
            /// later calls it resets every existing month in place, so the list must already hold
            /// 12 entries.
            /// </summary>
            public void Init()
            {
                if (mMonths == null)
                {
                    mMonths = new List<tMonthInfo>(MAX_MONTHS_SUPPORTED);
                }
                else
                {
                    // The List indexer returns a copy of the struct, so each month is copied out,
                    // reset and written back.
                    for (int i = 0; i < MAX_MONTHS_SUPPORTED; i++)
                    {
                        tMonthInfo temp = mMonths[i];
                        temp.Init();
                        mMonths[i] = temp;
                    }
                }
            }
        };

        /// <summary>
        /// One month of the record: running totals plus up to 15 event texts, filled in order by
        /// mCurrentEventIndex.
        /// </summary>
        public struct tMonthInfo
        {
            public float mRevenue;
            public float mExpenses;
            /// <summary>
            /// Reset to zero by Init but not written or read by Serialize.
            /// </summary>
            public float mCurrencyAtTheEndOfTheMonth;
            /// <summary>
            /// Next free event slot, and so the count of events stored this month;
            /// AppendEventToMonthlySummary stops adding once it reaches 15.
            /// </summary>
            public int mCurrentEventIndex;
            public List<tEventInfo> mEvents; // 15

            /// <summary>
            /// Zeroes the totals and the event counter. It either creates an empty event list or
            /// blanks all 15 existing event texts, which must already be present.
            /// </summary>
            public void Init()
            {
                mRevenue = 0.0f;
                mExpenses = 0.0f;
                mCurrencyAtTheEndOfTheMonth = 0.0f;
                mCurrentEventIndex = 0;

                if (mEvents == null)
                {
                    mEvents = new List<tEventInfo>(MAX_EVENTS_PER_MONTH_SUPPORTED);
                }
                else
                {
                    // Same copy, reset and write-back pattern as the month loop, because each
                    // event is a struct held in a list.
                    for (int i = 0; i < MAX_EVENTS_PER_MONTH_SUPPORTED; i++)
                    {
                        tEventInfo temp = mEvents[i];
                        temp.Init();
                        mEvents[i] = temp;
                    }
                }
            }
        };

        /// <summary>
        /// One line of monthly event text; an empty string marks an unused slot.
        /// </summary>
        public struct tEventInfo
        {
            public string mMonthInfo;

            public void Init()
            {
                mMonthInfo = "";
            }
        };

        // Screen Position
        const float TEXTURE_POSITION_X = 0.43f;
        const float TEXTURE_POSITION_Y = 0.16f;
        const float HEADER_POSITION_X = 0.03f;
        const float HEADER_POSITION_Y = 0.023f;
        const float SUMMARY_POSITION_X = 0.030f; // This is the monthly summary from all same events on a specific day.  NOTE: uses a for loop
        const float SUMMARY_POSITION_Y = 0.14f;
        const float MONTHLY_INFO_POSITION_X = 0.040f; // This is the monthly stats section.  EXPENSES, REVENUE
        const float MONTHLY_INFO_POSITION_Y = 0.78f;
        const float TOTAL_INFO_POSITION_X = 0.460f; // This is the total stats section.  EXPENSES, REVENUE
        const float TOTAL_INFO_POSITION_Y = 0.78f;
        const float DEBUG_LINE_START_POS_X = 0.44f; // left to right
        const float DEBUG_LINE_START_POS_Y = 0.79f; // top to bottom
        const float DEBUG_LINE_END_POS_X = 0.44f;   // left to right
        const float DEBUG_LINE_END_POS_Y = 0.90f;

        /// <summary>
        /// Widget ids compared against GetLastWidgetClicked in ProcessInput to detect the close box
        /// and the scroll arrows.
        /// </summary>
        const int CLOSE_BUTTON_WIDGET = 0;
        const int SCROLL_LEFT_WIDGET = 1;
        const int SCROLL_RIGHT_WIDGET = 2;

        /// <summary>
        /// Close box position, passed as fractions to DrawCloseBoxWidget.
        /// </summary>
        const float CLOSE_BOX_X = 0.925f;
        const float CLOSE_BOX_Y = 0.166f;

        ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }


        #endregion

        #region INITIALIZE

        /// <summary>
        /// Stores the game object that every later call goes through, then builds the record, so it
        /// must run before any other member.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            Init();
        }

        /// <summary>
        /// Builds the whole grid: years 0 to MAX_YEARS_SUPPORTED inclusive, which is eight entries.
        /// Each holds 12 months with 15 blank events. It then calls Reset so every field starts
        /// from its default.
        /// </summary>
        public void Init()
        {
            int i;
            int j;
            int k;

            // The inclusive bound gives indices 0 to 7, which covers 1980 through 1987;
            // GetTotalRevenueUpToTheCurrentSimDate clamps to 1987 to stay inside it.
            for (i = 0; i <= MAX_YEARS_SUPPORTED; i++)
            {
                tYearInfo new_year_struct = new tYearInfo();
                new_year_struct.Init();

                for (j = 0; j < MAX_MONTHS_SUPPORTED; j++)
                {
                    tMonthInfo new_month_struct = new tMonthInfo();
                    new_month_struct.Init();

                    for (k = 0; k < MAX_EVENTS_PER_MONTH_SUPPORTED; k++)
                    {
                        tEventInfo new_event_struct = new tEventInfo();
                        new_event_struct.Init();
                        new_month_struct.mEvents.Add(new_event_struct);
                    }

                    new_year_struct.mMonths.Add(new_month_struct);
                }

                mSummary.Add(new_year_struct);
            }

            // At this point every list is full, so Reset's Init calls take the reset-in-place
            // branches and never index an empty list.
            Reset();
        }

        /// <summary>
        /// Clears all recorded totals and events, closes the screen state and moves the view back
        /// to January 1980. It expects Init to have built all eight year entries.
        /// </summary>
        public void Reset()
        {
            // Same inclusive bound as Init, so every year entry built there is cleared here.
            for (int i = 0; i <= MAX_YEARS_SUPPORTED; i++)
            {
                tYearInfo new_year_struct = mSummary[i];
                new_year_struct.Init();
                mSummary[i] = new_year_struct;
            }

            mSummaryScreenEnabled = false;
            mEnableSIMWhenExiting = false;
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

            mMonthly_SummaryText = "";

            mCurrentYear = 1980;
            mCurrentMonth = SimEngine.eMonths.MONTH_JANUARY;
        }

        #endregion

        #region LOAD CONTENT

        public void LoadContent()
        {
            // Textures

            LoadContentBasedOnResolution();
        }

        void LoadContentBasedOnResolution()
        {
            // Loads the one background texture; VideoResolutionChanged reloads it through the same
            // call.
            this.ArcadecraftGame.JustLoadObjectProperly(ref mSummaryScreeenBackgroundTexture, "Textures/MainMenu/DialogBoxes/" + "SummaryScreen");
        }

        /// <summary>
        /// The texture is reloaded whatever the flag says, because this method ignores it.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadContentBasedOnResolution();
        }

        /// <summary>
        /// Disposes the background texture and clears the reference.
        /// DrawSummaryScreenBackgroundTexture reads its size, so LoadContent must run again before
        /// the screen is drawn.
        /// </summary>
        public void UnloadContent()
        {
            // Textures
            if (mSummaryScreeenBackgroundTexture != null)
            {
                mSummaryScreeenBackgroundTexture.Dispose();
                mSummaryScreeenBackgroundTexture = null;
            }
        }

        #endregion

        #region UPDATE

        /// <summary>
        /// Input is read only while the screen is open, so closed summaries cost nothing per frame.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (mSummaryScreenEnabled)
            {
                ProcessInput(game_time);
            }
        }


        /// <summary>
        /// Handles close, next-month and previous-month requests, checked in that order so only one
        /// acts per frame. Each page move rebuilds the event text for the new month.
        /// </summary>
        void ProcessInput(GameTime game_time)
        {
            #region make sure we're not in the studio store first...because that grabs keyboard and button input before the game does

            if (this.ArcadecraftGame.mSceneInterface.Editor != null && // we have the editor enabled
                this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached == true) // we're editting the game, not playing
            {
                return;
            }

            #endregion

            if (this.ArcadecraftGame.IsConfirmationDialogEnabled() == true ||
                this.ArcadecraftGame.IsMessageDialogEnabled() == true ||
                this.ArcadecraftGame.IsDebugMenuActive() == true ||
                this.ArcadecraftGame.IsStoreMenuActive() == true ||
                this.ArcadecraftGame.IsCustomizeArcadeEnabled() == true ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() == true ||
                this.ArcadecraftGame.IsDebugMenu_FreeCam() == true) // If any of the menus are on top of this one, let them process user input
            {
                return;
            }

            // Because && binds tighter than ||, a click on the close widget counts only on the
            // first frame of the click; the key and button checks count without it.
            if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                this.ArcadecraftGame.ButtonWasJustPressed(Buttons.Start) ||
                this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET &&
                this.ArcadecraftGame.IsInitialMouseClick())
            {
                // Input is flushed before closing so the same press is not handled again by the
                // screen Disable returns to.
                this.ArcadecraftGame.FlushKeyboardAndController();
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

                Disable();
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_RIGHT() ||
                     this.ArcadecraftGame.GetLastWidgetClicked() == SCROLL_RIGHT_WIDGET &&
                     this.ArcadecraftGame.IsInitialMouseClick())
            {
                // Paging forward is allowed only while the viewed month is earlier than the sim's
                // current month. For example, viewing May 1982 with the sim in May 1982 does
                // nothing.
                if (mCurrentYear < this.ArcadecraftGame.GetCurrentYear() ||
                   (mCurrentYear == this.ArcadecraftGame.GetCurrentYear() && mCurrentMonth < (SimEngine.eMonths)this.ArcadecraftGame.GetCurrentMonth()) )
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                    // Moving past December wraps to January of the next year. If the ending year
                    // is already reached, the month is pinned back to December instead.
                    mCurrentMonth++;
                    if (mCurrentMonth > SimEngine.eMonths.MONTH_DECEMBER)
                    {
                        mCurrentMonth = SimEngine.eMonths.MONTH_JANUARY;

                        if (mCurrentYear < this.ArcadecraftGame.GetEndingYear_FIXED())
                        {
                            mCurrentYear++;
                        }
                        else
                        {
                            mCurrentMonth = SimEngine.eMonths.MONTH_DECEMBER;
                        }
                    }

                    GetCurrentMonthlySummary();
                }
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_LEFT() ||
                     this.ArcadecraftGame.GetLastWidgetClicked() == SCROLL_LEFT_WIDGET &&
                     this.ArcadecraftGame.IsInitialMouseClick())
            {
                // January 1980 is the first recorded month, so paging back from it does nothing
                // and plays no sound.
                if (mCurrentMonth == SimEngine.eMonths.MONTH_JANUARY && mCurrentYear == 1980)
                {
                }
                else
                {
                    // Moving before January wraps to December of the previous year; the 1980 check
                    // in the else branch keeps the view inside the grid.
                    mCurrentMonth--;
                    if (mCurrentMonth < SimEngine.eMonths.MONTH_JANUARY)
                    {
                        mCurrentMonth = SimEngine.eMonths.MONTH_DECEMBER;
                        if (mCurrentYear > 1980)
                        {
                            mCurrentYear--;
                        }
                        else
                        {
                            mCurrentMonth = SimEngine.eMonths.MONTH_JANUARY;
                        }
                    }

                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

                    GetCurrentMonthlySummary();
                }
            }
        }

        /// <summary>
        /// Empty hook.
        /// </summary>
        public void Game_End(GameTime game_time)
        {
        }

        #endregion

        #region ENABLE/DISABLE

        /// <summary>
        /// Opens or closes the screen with the matching sound cue, choosing by the current enabled
        /// flag.
        /// </summary>
        public void Toggle()
        {
            if (mSummaryScreenEnabled == false)
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                Enable();
            }
            else
            {
                this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

                Disable();
            }
        }

        /// <summary>
        /// Opens the screen. It pauses the simulation if it was running and remembers that it did.
        /// It shows the menu mouse, caches the current GUI screen and switches to the summary one.
        /// It then points the view at the sim's current month.
        /// </summary>
        public void Enable()
        {
            mSummaryScreenEnabled = true;
            mEnableSIMWhenExiting = false;

            if (this.ArcadecraftGame.IsSimEngineEnabled() == true)
            {
                mEnableSIMWhenExiting = true;   // We need to know whether we need to turn the simulation back on when we exit
                this.ArcadecraftGame.DisableSimEngine();
            }

            // Mouse stuff
            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // GUI
            mPreviousGUIScreen = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen(); // Cache the current screen so we can go back to it after leaving this screen
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__SUMMARY_MANAGER);

            // (Re)Set to this year and month...it can get changed by going forw/back in Month/years
            mCurrentYear = this.ArcadecraftGame.GetCurrentYear();
            mCurrentMonth = (SimEngine.eMonths)this.ArcadecraftGame.GetCurrentMonth();
            // The event text has to be rebuilt here because the viewed month has just been reset.
            GetCurrentMonthlySummary();
        }

        /// <summary>
        /// Closes the screen and undoes what Enable did. Calling it without a prior Enable restores
        /// whatever mPreviousGUIScreen holds, which after Reset is GUI_SCREEN__INVALID.
        /// </summary>
        public void Disable()
        {
            mSummaryScreenEnabled = false;

            // The simulation is restarted only if Enable was the one that paused it, so a
            // simulation already stopped by something else stays stopped.
            if (mEnableSIMWhenExiting)
            {
                this.ArcadecraftGame.EnableSimEngine();
            }

            // Mouse stuff
            this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();

            // GUI
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);
        }

        #endregion

        #region RENDER

        /// <summary>
        /// Draws the summary when it is open. The background is drawn first because that call fills
        /// the mSummaryBackground fields that DrawSummaryText uses to place every text block.
        /// </summary>
        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
            if (mSummaryScreenEnabled)
            {
                // The placement fields are zeroed and then recomputed every frame, so a resolution
                // change takes effect on the next draw.
                mSummaryBackground_PosX = 0;
                mSummaryBackground_PosY = 0;
                mSummaryBackground_Width = 0;
                mSummaryBackground_Height = 0;
                DrawSummaryScreenBackgroundTexture(sprite_batch, TEXTURE_POSITION_X, TEXTURE_POSITION_Y, ref mSummaryBackground_PosX, ref mSummaryBackground_PosY, ref mSummaryBackground_Width, ref mSummaryBackground_Height);
                DrawSummaryText(sprite_batch);

                // The close box is drawn last so it sits on top of the background.
                this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
            }
        }


        /// <summary>
        /// Switches the GUI manager to the given screen and turns on that screen's widgets,
        /// including the close and scroll widgets ProcessInput checks.
        /// </summary>
        void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);                         // Set the current GUI screen
            this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();                      // Enable the desired widgets on the selected GUI screen
        }

        /// <summary>
        /// Draws the background at full opacity. It returns its pixel rectangle through the ref
        /// parameters. Position is the given fraction of the screen size: with a 1280-pixel-wide
        /// screen and x_pos 0.43, screen_pos_x is (int)550.4, which is 550.
        /// </summary>
        public void DrawSummaryScreenBackgroundTexture(SpriteBatch sprite_batch, float x_pos, float y_pos, ref int screen_pos_x, ref int screen_pos_y, ref int width, ref int height)
        {
            float alpha_color = 255.0f;
            Color texture_color = new Color(255, 255, 255, (byte)alpha_color);

            // Size comes from the texture's own size scaled for the current resolution; this reads
            // the texture, so it must be loaded.
            height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSummaryScreeenBackgroundTexture.Height);
            width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSummaryScreeenBackgroundTexture.Width);

            screen_pos_x = (int)(0.0f + ((float)this.ArcadecraftGame.gScreenSize_Width * x_pos));
            screen_pos_y = (int)(0.0f + ((float)this.ArcadecraftGame.gScreenSize_Height * y_pos));

            sprite_batch.Draw(mSummaryScreeenBackgroundTexture, new Rectangle(screen_pos_x, screen_pos_y, width, height), null, texture_color);
        }

        /// <summary>
        /// Draws the header, the event list, this month's totals, the running totals and a yellow
        /// divider. Each is placed as a fraction of the background rectangle. With a background 800
        /// wide at x 100, the header sits at 100 + 800 × 0.03 = 124.
        /// </summary>
        public void DrawSummaryText(SpriteBatch sprite_batch)
        {
            string display_text = "";
            string temp = "";
            SpriteFont info_font;
            Vector2 position = Vector2.Zero;

            //-----------------------------------------------
            // Month and Year
            //-----------------------------------------------
            int cur_year_index = mCurrentYear - 1980;
            int cur_month_index = mCurrentMonth - SimEngine.eMonths.MONTH_JANUARY;
            // The index is the month's offset from January and is used to look up the month name.
            display_text = "<- ->   " + SimEngine.mSIM_Months[cur_month_index] + " " + mCurrentYear;

            // Position
            int pos_x = (int)(mSummaryBackground_PosX + (mSummaryBackground_Width * HEADER_POSITION_X));
            int pos_y = (int)(mSummaryBackground_PosY + (mSummaryBackground_Height * HEADER_POSITION_Y));
            position = new Vector2(pos_x, pos_y);
            info_font = this.ArcadecraftGame.mcFont_17;
            position = new Vector2(position.X, position.Y);
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, info_font, display_text, position, Color.Yellow);

            //-----------------------------------------------
            // Summary for this month
            //-----------------------------------------------
            // Position
            pos_x = (int)(mSummaryBackground_PosX + (mSummaryBackground_Width * SUMMARY_POSITION_X));
            pos_y = (int)(mSummaryBackground_PosY + (mSummaryBackground_Height * SUMMARY_POSITION_Y));
            position = new Vector2(pos_x, pos_y);
            info_font = this.ArcadecraftGame.mcFont_12;
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, info_font, mMonthly_SummaryText, position, Color.White);

            //-------------------------
            // MONTHLY STATS
            //-------------------------
            float rev_amount = _GetRevenueForCurrentViewedMonth();
            // The format "0,0.00" always puts at least two digits before the point, so 5 becomes
            // "05.00" and the leading zero is cut to give "5.00". A zero amount becomes "0.00",
            // while 1234.5 gives "1,234.50".
            temp = rev_amount.ToString("0,0.00", CultureInfo.CurrentCulture);
            // Negative amounts start with "-", so they keep their extra digit, as in "-05.00".
            if (temp.StartsWith("0"))
            {
                temp = temp.Remove(0, 1);
            }
            display_text = "STATS FOR THIS MONTH\n";
            display_text += "* Revenue: $" + temp + "\n";

            float expenses_amount = _GetExpensesForCurrentViewedMonth();
            temp = expenses_amount.ToString("0,0.00", CultureInfo.CurrentCulture);
            if (temp.StartsWith("0"))
            {
                temp = temp.Remove(0, 1);
            }
            display_text += "* Expenses: $" + temp;
            this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref display_text);


            // Position
            pos_x = (int)(mSummaryBackground_PosX + (mSummaryBackground_Width * MONTHLY_INFO_POSITION_X));
            pos_y = (int)(mSummaryBackground_PosY + (mSummaryBackground_Height * MONTHLY_INFO_POSITION_Y));
            position = new Vector2(pos_x, pos_y);
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, info_font, display_text, position, Color.Yellow);


            //-------------------------
            // TOTAL STATS
            //-------------------------
            float total_rev_amount = _GetTotalRevenueUpToMonthBeingViewed();
            // Totals are rounded to two places through decimal before formatting. The same
            // leading-zero trim then follows.
            decimal rounded_rev = (decimal)Math.Round((double)total_rev_amount, 2);
            temp = rounded_rev.ToString("0,0.00", CultureInfo.CurrentCulture);
            if (temp.StartsWith("0"))
            {
                temp = temp.Remove(0, 1);
            }
            display_text = "STATS UP TO THIS MONTH\n";
            display_text += "* Total Revenue: $" + temp + "\n";

            float total_expenses_amount = _GetTotalExpensesUpToMonthBeingViewed();
            decimal rounded_exp = (decimal)Math.Round((double)total_expenses_amount, 2);
            temp = rounded_exp.ToString("0,0.00", CultureInfo.CurrentCulture);
            if (temp.StartsWith("0"))
            {
                temp = temp.Remove(0, 1);
            }
            this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref temp);
            display_text += "* Total Expenses: $" + temp;
            this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref display_text);


            // Position
            pos_x = (int)(mSummaryBackground_PosX + (mSummaryBackground_Width * TOTAL_INFO_POSITION_X));
            // The running totals share the monthly block's vertical fraction so both blocks line
            // up on one row, with the divider between them.
            pos_y = (int)(mSummaryBackground_PosY + (mSummaryBackground_Height * MONTHLY_INFO_POSITION_Y));
            position = new Vector2(pos_x, pos_y);
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, info_font, display_text, position, Color.Yellow);

            //-------------------------
            // DEBUG LINE
            //-------------------------
            pos_x = (int)(mSummaryBackground_PosX + (mSummaryBackground_Width * DEBUG_LINE_START_POS_X));
            pos_y = (int)(mSummaryBackground_PosY + (mSummaryBackground_Height * DEBUG_LINE_START_POS_Y)); // top to bottom
            int pos2_x = (int)(mSummaryBackground_PosX + (mSummaryBackground_Width * DEBUG_LINE_END_POS_X));
            int pos2_y = (int)(mSummaryBackground_PosY + (mSummaryBackground_Height * DEBUG_LINE_END_POS_Y));
            Vector2 pos = new Vector2(pos_x, pos_y);
            Vector2 pos2 = new Vector2(pos2_x, pos2_y);
            // The divider is vertical because its start and end share the same x fraction of 0.44.
            DebugLines.DrawLine(sprite_batch, Color.Yellow, pos, pos2);
        }

        #endregion

        #region PRIVATE HELPERS

        /// <summary>
        /// Returns the viewed month's expenses only, read straight from the grid.
        /// </summary>
        float _GetExpensesForCurrentViewedMonth()
        {
            int year_index = mCurrentYear - 1980;
            int month_index = mCurrentMonth - SimEngine.eMonths.MONTH_JANUARY;
            float total_to_return = mSummary[year_index].mMonths[month_index].mExpenses;
            return total_to_return;
        }
        /// <summary>
        /// Adds up every month of every year before the viewed year, then January through the
        /// viewed month inclusive. Viewing March 1981 sums the 12 months of 1980 plus three months
        /// of 1981, 15 months in all.
        /// </summary>
        float _GetTotalExpensesUpToMonthBeingViewed()
        {
            float total_to_return = 0.0f;

            int cur_year_index = mCurrentYear - 1980;
            int cur_month_index = mCurrentMonth - SimEngine.eMonths.MONTH_JANUARY;

            // Add up the expenses up to the year...
            for (int i = 0; i < cur_year_index; i++)
            {
                // Add up the expenses of every month in that year
                for (int j = 0; j < MAX_MONTHS_SUPPORTED; j++)
                {
                    total_to_return += mSummary[i].mMonths[j].mExpenses;
                }
            }

            // Add up the expenses up to the viewed month in this current year
            for (int i = 0; i <= cur_month_index; i++)
            {
                // The <= makes the viewed month itself part of the total.
                total_to_return += mSummary[cur_year_index].mMonths[i].mExpenses;
            }

            return total_to_return;
        }

        /// <summary>
        /// Returns the viewed month's revenue only, read straight from the grid.
        /// </summary>
        float _GetRevenueForCurrentViewedMonth()
        {
            int year_index = mCurrentYear - 1980;
            int month_index = mCurrentMonth - SimEngine.eMonths.MONTH_JANUARY;
            float total_to_return = mSummary[year_index].mMonths[month_index].mRevenue;
            return total_to_return;
        }
        /// <summary>
        /// Same summing as the expense total but over revenue; viewing January 1980 returns just
        /// that one month.
        /// </summary>
        float _GetTotalRevenueUpToMonthBeingViewed()
        {
            float total_to_return = 0.0f;

            int cur_year_index = mCurrentYear - 1980;
            int cur_month_index = mCurrentMonth - SimEngine.eMonths.MONTH_JANUARY;

            // Add up the revenue up to the year...
            for (int i = 0; i < cur_year_index; i++)
            {
                // Add up the revenue of every month in that year
                for (int j = 0; j < MAX_MONTHS_SUPPORTED; j++)
                {
                    total_to_return += mSummary[i].mMonths[j].mRevenue;
                }
            }

            // Add up the revenue up to the viewed month in this current year
            for (int i = 0; i <= cur_month_index; i++)
            {
                total_to_return += mSummary[cur_year_index].mMonths[i].mRevenue;
            }

            return total_to_return;
        }

        /// <summary>
        /// Running revenue up to the sim's current month, whatever month the screen is showing. The
        /// helper reads the viewed-month fields, so they are swapped to the sim date and restored
        /// afterward.
        /// </summary>
        public float GetTotalRevenueUpToTheCurrentSimDate()
        {
            // Cache off current year/month we're displaying
            SimEngine.eMonths cached_month = mCurrentMonth;
            int cached_year = mCurrentYear;

            // Set to the current year/month the sim is on
            mCurrentMonth = (SimEngine.eMonths)this.ArcadecraftGame.GetCurrentMonth();
            mCurrentYear = this.ArcadecraftGame.GetCurrentYear();

            // Calculate the revenue
            if (mCurrentYear > 1987)
            {
                // Years after 1987 are clamped to 1987, the last entry Init builds, so the lookup
                // stays inside the grid.
                mCurrentYear = 1987;
            }
            float total_revenue = _GetTotalRevenueUpToMonthBeingViewed();

            // Reset years/months back to what we were originally viewing
            mCurrentMonth = cached_month;
            // Restoring keeps the open screen on the month the player was viewing.
            mCurrentYear = cached_year;

            return total_revenue;
        }


        /// <summary>
        /// Joins the viewed month's non-empty event texts, each as " * text" on its own line, into
        /// mMonthly_SummaryText. Empty slots are skipped wherever they fall.
        /// </summary>
        void GetCurrentMonthlySummary()
        {
            int cur_year_index = mCurrentYear - 1980;
            int cur_month_index = mCurrentMonth - SimEngine.eMonths.MONTH_JANUARY;
            string temp = "";
            int summary_events_total = 0;
            for (int i = 0; i < MAX_EVENTS_PER_MONTH_SUPPORTED; i++)
            {
                string summary = mSummary[cur_year_index].mMonths[cur_month_index].mEvents[i].mMonthInfo;
                if (summary != "")
                {
                    summary_events_total++;
                    temp += " * " + summary + "\n";
                }
            }
            mMonthly_SummaryText = temp;
        }


        #endregion

        #region PUBLIC HELPERS

        /// <summary>
        /// Stores an event text and adds its expense and revenue to the sim's current month, or to
        /// the month before when use_previous_month is set.
        /// </summary>
        public void AppendEventToMonthlySummary(bool use_previous_month, string text, float expense_amount, float revenue_amount)
        {
            int year = this.ArcadecraftGame.GetCurrentYear();
            int year_index = year - 1980;

            int month_index = this.ArcadecraftGame.GetCurrentMonth() - (int)SimEngine.eMonths.MONTH_JANUARY;
            if (use_previous_month)
            {
                // Stepping back from January wraps to December of the year before. January 1982
                // becomes year index 1, month index 11.
                month_index--;
                if (month_index < 0)
                {
                    month_index = 11;
                    year_index--;
                }
            }

            // The next free slot doubles as the count; once all 15 slots are used, the whole call
            // returns, so the text and both amounts are dropped.
            int event_index = mSummary[year_index].mMonths[month_index].mCurrentEventIndex;

            if (event_index >= MAX_EVENTS_PER_MONTH_SUPPORTED)
            {
                return;
            }

            tEventInfo tempInfo = new tEventInfo();
            tempInfo.mMonthInfo = text;

            // The event list is a reference shared by every copy of the month struct, so the slot
            // can be written directly. The month's own fields still need the copy and write-back
            // below.
            mSummary[year_index].mMonths[month_index].mEvents[event_index] = tempInfo;
            tMonthInfo temp2 = mSummary[year_index].mMonths[month_index];
            temp2.mCurrentEventIndex++;
            temp2.mExpenses += expense_amount;
            temp2.mRevenue += revenue_amount;
            mSummary[year_index].mMonths[month_index] = temp2;
        }

        public void NewMonthStarting(GameTime game_time)
        {
            // We can do whatever we want here...SimEngine has, and is suppose to be, disabled at this time
        }
        public void NewMonthEnding(GameTime game_time)
        {
            // We can do whatever we want here...SimEngine has, and is suppose to be, disabled at this time
        }

        /// <summary>
        /// Adds a positive amount to the sim's current month's revenue with no event text; zero and
        /// negative amounts are ignored.
        /// </summary>
        public void AddRevenueToSummary(float amount)
        {
            if (amount <= 0)
            {
                return;
            }

            int year = this.ArcadecraftGame.GetCurrentYear();
            int year_index = year - 1980;

            int month_index = this.ArcadecraftGame.GetCurrentMonth() - (int)SimEngine.eMonths.MONTH_JANUARY;

            // Copied out and written back because the List indexer returns a copy of the month
            // struct.
            tMonthInfo temp2 = mSummary[year_index].mMonths[month_index];
            temp2.mRevenue += amount;
            mSummary[year_index].mMonths[month_index] = temp2;
        }

        #endregion

        #region SERIALIZE

        /// <summary>
        /// Saves when writer is non-null, otherwise loads from reader. Returns true once the
        /// section finished without an exception, and false otherwise. On load it also returns
        /// false if the section tag does not match.
        /// </summary>
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            bool has_valid_data = false;
            bool has_no_data = false;

            // Tag written before the data and checked on load, so a stream positioned at the wrong
            // section is rejected.
            string SAVE_NODE_NAME = "SUMMARY";

            try
            {
                if (writer != null)   // SAVING
                {
                    writer.Write(SAVE_NODE_NAME);

                    // Only the first MAX_YEARS_SUPPORTED entries are written, so the eighth entry
                    // Init creates is not saved.
                    for (int i = 0; i < MAX_YEARS_SUPPORTED; i++)
                    {
                        for (int j = 0; j < MAX_MONTHS_SUPPORTED; j++)
                        {
                            // Each month is stored as the event counter (int32), revenue and
                            // expenses (single), then 15 strings. Load reads them back in exactly
                            // this order.
                            writer.Write(mSummary[i].mMonths[j].mCurrentEventIndex);
                            writer.Write(mSummary[i].mMonths[j].mRevenue);
                            writer.Write(mSummary[i].mMonths[j].mExpenses);
                            for (int k = 0; k < MAX_EVENTS_PER_MONTH_SUPPORTED; k++)
                            {
                                writer.Write(mSummary[i].mMonths[j].mEvents[k].mMonthInfo);

                                // has_no_data becomes true once any non-empty event text is seen;
                                // the return value does not depend on it.
                                if (has_no_data == false)
                                {
                                    if (mSummary[i].mMonths[j].mEvents[k].mMonthInfo != "")
                                    {
                                        has_no_data = true;
                                    }
                                }
                            }
                        }
                    }

                    has_valid_data = true;
                }
                else if (reader != null)    // LOADING
                {
                    string the_string = reader.ReadString();
                    // If the tag does not match, nothing more is read and the method returns
                    // false, leaving the grid as it was.
                    if (the_string.Equals(SAVE_NODE_NAME) == true)
                    {
                        // Saves made under the listed version strings are read as one year
                        // shorter, six years instead of seven.
                        int max_years_to_load = MAX_YEARS_SUPPORTED;
                        if (version_number.Equals("0.1") ||
                            version_number.Equals("0.3") ||
                            version_number.Equals("0.6") ||
                            version_number.Equals("0.7"))
                        {
                            max_years_to_load--;
                        }

                        for (int i = 0; i < max_years_to_load; i++)
                        {
                            for (int j = 0; j < MAX_MONTHS_SUPPORTED; j++)
                            {
                                // Each month is rebuilt from the stream. Its existing event list
                                // is reused before the 15 texts are read into it one by one.
                                tMonthInfo temp = new tMonthInfo();
                                temp.Init();
                                temp.mCurrentEventIndex = reader.ReadInt32();
                                temp.mRevenue = reader.ReadSingle();
                                temp.mExpenses = reader.ReadSingle();
                                temp.mEvents = mSummary[i].mMonths[j].mEvents;
                                mSummary[i].mMonths[j] = temp;

                                for (int k = 0; k < MAX_EVENTS_PER_MONTH_SUPPORTED; k++)
                                {
                                    tEventInfo temp2 = new tEventInfo();
                                    temp2.Init();
                                    temp2.mMonthInfo = reader.ReadString();
                                    mSummary[i].mMonths[j].mEvents[k] = temp2;

                                    if (has_no_data == false)
                                    {
                                        if (temp2.mMonthInfo != "")
                                        {
                                            has_no_data = true;
                                        }
                                    }
                                }
                            }
                        }

                        has_valid_data = true;
                    }
                }
            }
            catch (Exception)
            {
                // Any read or write failure, such as a truncated stream, ends the section and
                // reports false. A load that fails partway keeps the months already read.
                has_valid_data = false;
            }

            return has_valid_data;
        }

        #endregion
    }
}
