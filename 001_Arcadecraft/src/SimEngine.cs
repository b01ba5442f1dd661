/*
 * Runs the in-game calendar. While it is enabled, each Update adds real elapsed seconds to a day
 * timer and a week timer: one day passes per 5 seconds and one week per 37.5 seconds, so a 30-day,
 * 4-week month lasts 150 seconds. Week changes go through HandleDateChange, which notifies the
 * event manager and starts a new month on the game when the day is 1. Month and year rollovers
 * call back into the game for month ending, year end and end of game. The summary manager is
 * updated and drawn whether or not the calendar runs. Serialize stores the timers and the date,
 * then the summary, in one stream.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    public class
    SimEngine
    {
        public enum Actions
        {
            SIM_ENGINE_STATE_INACTIVE = 0,
            SIM_ENGINE_STATE_ACTIVE,

            Count,
        };


        /// <summary>
        /// Only the inactive and active values are ever assigned here.
        /// </summary>
        private Actions mState = Actions.SIM_ENGINE_STATE_INACTIVE;

        private SimEventManager mSimEventManager = null;
        private SummaryManager mSummaryManager = null;


        private ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Must run before LoadContent and Update. It creates both managers, leaves the calendar
        /// stopped, and sets the date to January 1, 1980, week 1, with both timers at zero.
        /// </summary>
        public void
        Initialize( ArcadecraftGame arcadecraft_game )
        {
            this.ArcadecraftGame = arcadecraft_game;


            mSimEventManager = new SimEventManager();
            mSimEventManager.Initialize( this.ArcadecraftGame );

            mSummaryManager = new SummaryManager();
            mSummaryManager.Initialize( this.ArcadecraftGame );


            mState = Actions.SIM_ENGINE_STATE_INACTIVE;
            SetDefaultDate();

            mDoSanityChecksForSimBeingEnabledDisabled = false;
        }

        public void
        SetDefaultDate()
        {
            mSIM_CurrentDay = 1;
            mSIM_CurrentYear = 1980;
            mSIM_CurrentMonth = 1;
            mSIM_CurrentWeek = 1;
            mSIM_Timer = TimeSpan.Zero;
            mDAY_Timer = TimeSpan.Zero;
        }

        public void
        LoadContent()
        {
            mSimEventManager.LoadContent();
            mSummaryManager.LoadContent();
        }

        public void
        VideoResolutionChanged ( bool is_swapping_hi_low_res_textures )
        {
            mSimEventManager.VideoResolutionChanged ( is_swapping_hi_low_res_textures );
            mSummaryManager.VideoResolutionChanged ( is_swapping_hi_low_res_textures );
        }

        /// <summary>
        /// Afterwards both managers are null, so LoadContent, Update, DrawText and the pass-through
        /// calls need Initialize again.
        /// </summary>
        public void
        UnloadContent()
        {
            mSimEventManager.UnloadContent();
            mSimEventManager = null;

            mSummaryManager.UnloadContent();
            mSummaryManager = null;
        }


        /// <summary>
        /// These hold -1 until SetDefaultDate runs from Initialize; after that, days run 1–30,
        /// weeks 1–4 and months 1–12.
        /// </summary>
        private int mSIM_CurrentDay = -1;
        private int mSIM_CurrentYear = -1;
        private int mSIM_CurrentMonth = -1;
        private int mSIM_CurrentWeek = -1;

        /// <summary>
        /// mSIM_Timer counts seconds within the current week, and mDAY_Timer counts seconds within
        /// the current day.
        /// </summary>
        private TimeSpan mSIM_Timer = new TimeSpan();
        private TimeSpan mDAY_Timer = new TimeSpan();

        /// <summary>
        /// Cached display text such as "MAR 7, 1982", rebuilt only by SetCurrentDateAsString.
        /// </summary>
        private string mDateAsString = "";
        private int mPreviousDay = -1;

        private bool mDoSanityChecksForSimBeingEnabledDisabled = false;
        public void
        Update( GameTime game_time )
        {
            // The summary manager is updated even while the calendar is stopped.
            mSummaryManager.Update( game_time );


            if( mState == Actions.SIM_ENGINE_STATE_INACTIVE )
            {
                ; //do nothing
            }
            else
            {
                UpdateSimEngine( game_time );
            }
        }

        public void
        UpdateSimEngine( GameTime game_time )
        {
            float elapsed_seconds = ( float )game_time.ElapsedGameTime.TotalSeconds;

            // Both timers take the same elapsed time. The day timer keeps its overshoot, but
            // HandleDateChange zeroes the week timer, so weeks slip slightly later than days.
            mSIM_Timer += TimeSpan.FromSeconds( elapsed_seconds );
            mDAY_Timer += TimeSpan.FromSeconds( elapsed_seconds );


            // At most one day passes per call, even if a long frame pushes the timer to 10 seconds
            // or more. The leftover is kept, so 5.02 seconds becomes 0.02.
            if( mDAY_Timer.TotalSeconds >= 5.0 ) //DAY!!!
            {
                mSIM_CurrentDay++;

                // Past day 30 the day wraps to 1 without rebuilding the text; the month-end branch
                // below or the next day tick rebuilds it.
                if( mSIM_CurrentDay > 30 )
                {
                    mSIM_CurrentDay = 1;
                }
                else
                {
                    SetCurrentDateAsString();
                }

                mDAY_Timer = TimeSpan.FromSeconds(mDAY_Timer.TotalSeconds - 5.0);
            }


            // 37.5 seconds per week: four weeks make 150 seconds, matching 30 days of 5 seconds.
            if( mSIM_Timer.TotalSeconds >= 37.5 ) //WEEK!!!
            {
                mSIM_CurrentWeek++;

                // A fifth week means the month has ended. The game is told first; then the day,
                // week and day timer reset and the month advances.
                if( mSIM_CurrentWeek > 4 )
                {
                    this.ArcadecraftGame.NewMonthEnding( game_time );

                    mSIM_CurrentDay = 1;
                    mSIM_CurrentWeek = 1;
                    mDAY_Timer = TimeSpan.Zero;
                    mSIM_CurrentMonth++;


                    // For a December rollover, month 1 of the next year is computed first, so the
                    // new year can be compared with the game's ending year.
                    if( mSIM_CurrentMonth > 12 )
                    {
                        mSIM_CurrentMonth = 1;
                        mSIM_CurrentYear++;

                        // Past the ending year, the game handles the end of the game. The method
                        // returns without rebuilding the date or calling HandleDateChange, so the
                        // week timer is not reset.
                        if( mSIM_CurrentYear > this.ArcadecraftGame.GetEndingYear_FIXED() )
                        {
                            this.ArcadecraftGame.Handle_END_OF_GAME( game_time );
                            return; //return before calling SetCurrentDateAsString();!!!
                        }
                        else
                        {
                            // Otherwise the date is set back to December 30 of the year just
                            // finished; for example, 1981 goes back to 1980 and the text reads
                            // "DEC 30, 1980". The end-of-year dialog then opens, and returning
                            // skips HandleDateChange for this week.
                            mSIM_CurrentDay = 30;
                            mSIM_CurrentMonth = 12;
                            mSIM_CurrentYear--;
                            SetCurrentDateAsString();

                            //after we SetCurrentDateAsString() so it doesn't get reset to 0:00:00!
                            mSIM_Timer = TimeSpan.Zero;

                            this.ArcadecraftGame.EnableBookKeeperDialog( ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_YEAR_MESSAGE, game_time );
                            return;
                        }
                    }
                    else
                    {
                        SetCurrentDateAsString();
                    }
                }

                // Reached for every other week change, including an ordinary month end.
                HandleDateChange( game_time );
            }
        }
        public void
        HandleDateChange( GameTime game_time )
        {
            // Zeroes the week timer and drops any overshoot.
            mSIM_Timer = TimeSpan.Zero;

            // The event manager is told only while the calendar runs. From UpdateSimEngine this
            // always holds, but the method is public.
            if( mState != Actions.SIM_ENGINE_STATE_INACTIVE )
            {
                mSimEventManager.DateChanged( game_time );
            }

            // Keeps the year within the game's ending year: a later year is set back by one to
            // December, and the calendar is stopped.
            if( mSIM_CurrentYear > this.ArcadecraftGame.GetEndingYear_FIXED() )
            {
                mSIM_CurrentYear--;
                mSIM_CurrentMonth = 12;
                mState = Actions.SIM_ENGINE_STATE_INACTIVE;
            }

            // Day 1 here follows a month end, or a day wrap in the same call. The game is asked to
            // save once machine editing ends, and then the new month starts.
            if( mSIM_CurrentDay == 1 )
            {
                this.ArcadecraftGame.SetSaveGameWhenNoLongerEditingMachine( game_time );


                this.ArcadecraftGame.NewMonthStarting( game_time );
            }
        }


        public void
        QuitToMainMenu(GameTime game_time)
        {
            mDoSanityChecksForSimBeingEnabledDisabled = false;
            DisableSimEngine();
        }
        public void
        Game_StartNew(GameTime game_time)
        {
            // Resets the date to January 1, 1980 and clears both managers. The date text is built
            // before the calendar is enabled, so the first frame already shows a valid date.
            SetDefaultDate();
            mSIM_Timer = TimeSpan.Zero;
            mDAY_Timer = TimeSpan.Zero;

            mSimEventManager.Reset();
            mSummaryManager.Reset();

            mPreviousDay = -1;

            Game_StartNewOrResume(game_time);

            EnableSimEngine();
        }
        public void
        Game_Resume(GameTime game_time)
        {
            // Does not enable the calendar; it only rebuilds the date text, which Serialize leaves
            // stale after loading a date.
            Game_StartNewOrResume(game_time);
        }
        public void
        Game_StartNewOrResume(GameTime game_time)
        {
            SetCurrentDateAsString();

            mDoSanityChecksForSimBeingEnabledDisabled = true;
        }

        public void
        Game_End(GameTime game_time)
        {
            // The calendar is stopped before the managers are told the game has ended.
            DisableSimEngine();

            mSimEventManager.Game_End(game_time);
            mSummaryManager.Game_End(game_time);
        }


        public void
        EnableSimEngine()
        {
            mState = Actions.SIM_ENGINE_STATE_ACTIVE;
        }
        public void
        DisableSimEngine()
        {
            mState = Actions.SIM_ENGINE_STATE_INACTIVE;
        }
        public bool
        IsSimEngineEnabled()
        {
            return ((mState == Actions.SIM_ENGINE_STATE_ACTIVE) ? (true) : (false));
        }


        public void
        DrawText( GraphicsDeviceManager graphics, SpriteBatch sprite_batch )
        {
            mSummaryManager.DrawText( graphics, sprite_batch );
        }

        public enum eMonths
        {
            MONTH_JANUARY = 1,
            MONTH_FEBRUARY,
            MONTH_MARCH,
            MONTH_APRIL,
            MONTH_MAY,
            MONTH_JUNE,
            MONTH_JULY,
            MONTH_AUGUST,
            MONTH_SEPTEMBER,
            MONTH_OCTOBER,
            MONTH_NOVEMBER,
            MONTH_DECEMBER,
            /// <summary>
            /// Alias for December, so it equals 12.
            /// </summary>
            SIM_NUM_MONTHS_IN_YEAR = MONTH_DECEMBER //12
        };
        /// <summary>
        /// Indexed by month minus 1, like the abbreviated names below.
        /// </summary>
        public static readonly string [] mSIM_Months = new string []
        {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December",
        };
        public static readonly string [] mSIM_Months_Abbrev = new string []
        {
            "JAN",
            "FEB",
            "MAR",
            "APR",
            "MAY",
            "JUNE",
            "JULY",
            "AUG",
            "SEPT",
            "OCT",
            "NOV",
            "DEC",
        };

        public int
        GetStartingYear_FIXED()
        {
            // The same base year as SetDefaultDate and the lower bound in SetCurrentYear.
            return 1980;
        }
        public int
        GetEndingYear_FIXED()
        {
            return ( this.ArcadecraftGame.GetEndingYear_FIXED() );
        }

        public TimeSpan
        GetCurrentSimTime()
        {
            return mSIM_Timer;
        }
        public void
        SetCurrentYear( int year )
        {
            // Out-of-range values are silently ignored and the old year is kept; the month and day
            // setters behave the same way.
            if( ( year >= 1980 )
            &&  ( year <= this.ArcadecraftGame.GetEndingYear_FIXED() ) )
            {
                mSIM_CurrentYear = year;
            }
            else
            {
                ; //only set valid dates!
            }
        }
        public int
        GetCurrentYear()
        {
            return mSIM_CurrentYear;
        }
        public void
        SetCurrentMonth( int month )
        {
            if( ( month >= 1 )
            &&  ( month <= 12 ) )
            {
                mSIM_CurrentMonth = month;
            }
            else
            {
                ; //only set valid months!
            }
        }
        public int
        GetCurrentMonth()
        {
            return mSIM_CurrentMonth;
        }
        public int
        GetCurrentWeek()
        {
            return mSIM_CurrentWeek;
        }
        public void
        SetCurrentDay( int day )
        {
            if( ( day >= 1 )
            &&  ( day <= 30 ) )
            {
                mSIM_CurrentDay = day;
            }
            else
            {
                ; //only set valid days!
            }
        }
        public int
        GetCurrentDay()
        {
            return mSIM_CurrentDay;
        }
        public void
        SetCurrentSimTime_Seconds( float seconds )
        {
            // Sets only the week timer; the day timer is untouched.
            mSIM_Timer = TimeSpan.FromSeconds( (double)seconds );
        }

        public string
        GetCurrentDateAsString()
        {
            return mDateAsString;
        }
        public void
        SetCurrentDateAsString()
        {
            // The month must be 1–12 or the array index fails. Month 3, day 7, year 1982 gives
            // "MAR 7, 1982", with the numbers formatted in the current culture.
            mDateAsString = ( SimEngine.mSIM_Months_Abbrev[(mSIM_CurrentMonth-1)] + " "
                + mSIM_CurrentDay.ToString( System.Globalization.CultureInfo.CurrentCulture ) + ", "
                + mSIM_CurrentYear.ToString( System.Globalization.CultureInfo.CurrentCulture ) );

            // The game rewrites the string in place through ref, so the cached text holds the
            // cleaned result.
            this.ArcadecraftGame.RemoveUnsupportedCharsFromString( ref mDateAsString );
        }


        public void
        ToggleSummaryScreen()
        {
            mSummaryManager.Toggle();
        }
        public bool
        IsSummaryScreenEnabled()
        {
            // Reads the manager's public field directly.
            return ( mSummaryManager.mSummaryScreenEnabled );
        }

        public void
        AppendEventToMonthlySummary( bool use_previous_month, string text, float expense_amount, float revenue_amount )
        {
            mSummaryManager.AppendEventToMonthlySummary( use_previous_month, text, expense_amount, revenue_amount );
        }

        public void
        NewMonthStarting( GameTime game_time )
        {
            mSummaryManager.NewMonthStarting( game_time );
        }
        public void
        NewMonthEnding( GameTime game_time )
        {
            mSummaryManager.NewMonthEnding( game_time );
        }
        public void
        AddRevenueToSummary( float amount )
        {
            mSummaryManager.AddRevenueToSummary( amount );
        }
        public void
        DrawSummaryScreenBackgroundTexture( SpriteBatch sprite_batch, float x_pos, float y_pos, ref int screen_pos_x, ref int screen_pos_y, ref int width, ref int height )
        {
            mSummaryManager.DrawSummaryScreenBackgroundTexture( sprite_batch, x_pos, y_pos, ref screen_pos_x, ref screen_pos_y, ref width, ref height );
        }
        public float
        GetTotalRevenueUpToTheCurrentSimDate()
        {
            return mSummaryManager.GetTotalRevenueUpToTheCurrentSimDate();
        }


        public bool
        Serialize( BinaryReader reader, BinaryWriter writer, string version_number )
        {
            bool handled = false;

            // After the tag come the week and day timers as double seconds, then year, month, week
            // and day as 32-bit integers; reading must follow this order.
            string text = "SIM_ENGINE";
            try
            {
                if( writer != null )
                {
                    writer.Write( text );
                    writer.Write( mSIM_Timer.TotalSeconds );
                    writer.Write( mDAY_Timer.TotalSeconds );
                    writer.Write( this.GetCurrentYear() );
                    writer.Write( this.GetCurrentMonth() );
                    writer.Write( this.GetCurrentWeek() );
                    writer.Write( this.GetCurrentDay() );

                    handled = true;
                }
                else
                {
                    string sig = "";
                    sig = reader.ReadString();
                    // A wrong tag leaves the date and timers unchanged and returns false, with the
                    // tag string already consumed.
                    if( sig == text )
                    {
                        mSIM_Timer = TimeSpan.FromSeconds( Convert.ToDouble( reader.ReadDouble() ) );
                        mDAY_Timer = TimeSpan.FromSeconds( Convert.ToDouble( reader.ReadDouble() ) );
                        // Loaded values are not range-checked, and the date text is not rebuilt
                        // here.
                        mSIM_CurrentYear = Convert.ToInt32( reader.ReadInt32() );
                        mSIM_CurrentMonth = Convert.ToInt32( reader.ReadInt32() );
                        mSIM_CurrentWeek = Convert.ToInt32( reader.ReadInt32() );
                        mSIM_CurrentDay = Convert.ToInt32( reader.ReadInt32() );

                        handled = true;
                    }
                }
            }
            catch( Exception )
            {
                // Any stream error, including a null reader when no writer is given, yields false.
                handled = false;
            }

            //Serialize the summary last because of old implementations that don't save the summary manager stuff!
            if( handled == true )
            {
                // The summary's data follows directly in the same stream. It is read or written
                // only when this part succeeded, and its result becomes the overall result.
                handled = mSummaryManager.Serialize( reader, writer, version_number );
            }

            return ( handled );
        }
    }
}
