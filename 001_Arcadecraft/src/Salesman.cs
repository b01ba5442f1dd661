/*
 * Schedules and presents a salesman who offers one arcade machine. While idle (INVALID), Update
 * counts a timer down in game time. At zero, Enable checks that the game allows it, shows the
 * avatar, picks the machine from the current year, gives the bookkeeper its name and price, loads
 * a flyer and opens the offer dialog, leaving the state at REQUESTING_TO_SELL. Setting the state
 * back to INVALID goes through Disable, whose Init hides the avatar, unloads the flyer and
 * schedules the next offer. Intervals are counted in weeks of 37.5 seconds, and Serialize saves
 * and restores the state, the timer and the first-request flag.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    public class Salesman
    {
        /// <summary>
        /// INVALID doubles as the idle state: Update counts down toward the next offer only while
        /// the salesman is in it.
        /// </summary>
        public enum eSalesmanState
        {
            SALESMAN_TYPE__INVALID = 0,
            SALESMAN_TYPE__REQUESTING_TO_SELL,

            Count,
        }

        eSalesmanState mSalesmanState = eSalesmanState.SALESMAN_TYPE__INVALID;
        int mRequestedMachineStoreIndex = -1;
        ArcadeMachineDefinition mRequestedMachineDefinition = null;

        TimeSpan mSalesman_REQUEST_timer = TimeSpan.Zero;
        /// <summary>
        /// Stays true until an offer is actually shown. While it is true, scheduling ignores the
        /// current month and draws from 24 to 32 weeks.
        /// </summary>
        bool mFirstRequest = true;





        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            Init();

            mFirstRequest = true;
        }

        /// <summary>
        /// Returns to idle, forgets the machine, schedules the next check normally and has the game
        /// hide the avatar and unload the flyer. Initialize calls it, so ArcadecraftGame must be
        /// assigned before it runs.
        /// </summary>
        private void Init()
        {
            mSalesmanState = eSalesmanState.SALESMAN_TYPE__INVALID;

            mRequestedMachineStoreIndex = -1;

            bool check_next_sooner_than_normal = false;
            SetNextTimeToCheckForAGameToSellRequest(check_next_sooner_than_normal);

            mRequestedMachineDefinition = null;

            this.ArcadecraftGame.DisableSalesmanAvatar();

            this.ArcadecraftGame.Salesman_UnloadMachineFlyer();
        }

        public bool Enable(GameTime game_time)
        {
            // When the game reports an invalid time, the state is left unchanged and false is
            // returned. Update_CheckIfItsTimeForAGameToSellRequest then schedules a retry 5
            // seconds later.
            if (!this.ArcadecraftGame.IsValidTimeToEnableSalesman())
            {
                return false;
            }

            mSalesmanState = eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL;

            // Enable Salesman Avatar
            bool did_show = this.ArcadecraftGame.EnableSalesmanAvatar(mSalesmanState);

            // If the avatar could not be shown, the else branch puts the state back to INVALID and
            // false is returned, so the countdown resumes.
            if (did_show == true)
            {
                mFirstRequest = false;

                // First off.
                // Hide Machine Info
                if (this.ArcadecraftGame.IsMachineInfoEnabled()
                    || this.ArcadecraftGame.mIsTransitioningToMachineInfoHUD)
                {
                    this.ArcadecraftGame.ToggleMachineInfo(game_time);
                }


                string game_title = "";

                int year = this.ArcadecraftGame.GetCurrentYear();
                // Only the years 1980 through 1986 map to a title. Any other year leaves
                // game_title empty, and the definition lookup below decides whether the offer goes
                // ahead.
                if (year == 1980)               game_title = "Exemplar";
                else if (year == 1981)          game_title = "Lunar Crescent";
                else if (year == 1982)          game_title = "Wing Glider";
                else if (year == 1983)          game_title = "Roll Dodger";
                else if (year == 1984)          game_title = "Mat Bomber";
                else if (year == 1985)          game_title = "Planet Crescent";
                else if (year == 1986)          game_title = "Cross Stellar";




                this.ArcadecraftGame.Bookkeeper_SetCurrentMachineName(game_title);

                // The store index is kept even if the definition lookup fails. It returns to -1
                // when Disable runs Init.
                mRequestedMachineStoreIndex = this.ArcadecraftGame.GetArcadeMachineStoreIndex_FromGameTitle(game_title);

                mRequestedMachineDefinition = this.ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(game_title);
                if (mRequestedMachineDefinition == null)
                {
                    // Disable hides the avatar, resets the state to idle and schedules the next
                    // offer normally.
                    Disable();
                    return false;
                }


                float machine_purchase_price = mRequestedMachineDefinition.mDefaultPurchasePriceNEW;

                this.ArcadecraftGame.Bookkeeper_SetCurrentMachinePrice(machine_purchase_price);


                // Load the machine sales flyer
                this.ArcadecraftGame.Salesman_LoadMachineFlyer(mRequestedMachineDefinition);

                // Force Auto-Adcance Bookkeeper
                this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER, game_time);
            }
            else
            {
                mSalesmanState = eSalesmanState.SALESMAN_TYPE__INVALID;
            }

            return did_show;
        }

        public void Disable()
        {
            Init();
        }


        #region Set / Get

        /// <summary>
        /// Leaving an active offer for INVALID runs Disable, which clears the avatar and flyer and
        /// schedules the next offer. Any other change only stores the new state.
        /// </summary>
        public void SetSalesmanState(eSalesmanState state)
        {
            if (mSalesmanState == eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL
                && state == eSalesmanState.SALESMAN_TYPE__INVALID)
            {
                Disable();
            }
            else
                mSalesmanState = state;
        }

        public eSalesmanState GetSalesmanState()
        {
            return mSalesmanState;
        }

        public int GetSalesmanRequestedMachineStoreIndex()
        {
            return mRequestedMachineStoreIndex;
        }

        /// <summary>
        /// Returns the requested machine's default new purchase price. The definition is null while
        /// idle, so call this only during an offer.
        /// </summary>
        public float GetSalesmanRequestedMachineIndex()
        {
            return mRequestedMachineDefinition.mDefaultPurchasePriceNEW;
        }

        public ArcadeMachineDefinition GetSalesmanRequestedMachineDefinition()
        {
            return mRequestedMachineDefinition;
        }
        #endregion






        public void LoadContent() { }

        public void UnloadContent() { }


        public void DrawText(SpriteBatch sprite_batch)
        {
            // The flyer is drawn only while an offer is active.
            if (mSalesmanState == eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
            {
                this.ArcadecraftGame.Salesman_DrawMachineFlyer(sprite_batch);
            }
        }

        public void Update(GameTime game_time)
        {
            // A paused simulation freezes the schedule and any pending offer check.
            if (!this.ArcadecraftGame.IsSimEngineEnabled())
                return;

            if (mSalesmanState == eSalesmanState.SALESMAN_TYPE__INVALID)
            {
                Update_CheckIfItsTimeForAGameToSellRequest(game_time);
            }
        }

        private void Update_CheckIfItsTimeForAGameToSellRequest(GameTime game_time)
        {
            // The timer is counted down only while idle. After a successful Enable, the branch
            // below sets a new interval, which waits until the state returns to INVALID.
            mSalesman_REQUEST_timer -= game_time.ElapsedGameTime;
            if (mSalesman_REQUEST_timer <= TimeSpan.Zero)
            {
                mSalesman_REQUEST_timer = TimeSpan.Zero;


                bool enabled = Enable(game_time);
                // On failure the next check comes 5 seconds later, unless a later check was already
                // scheduled; otherwise the next offer is scheduled normally.
                if (!enabled && mSalesman_REQUEST_timer == TimeSpan.Zero)
                {
                    // Set the state back, so we aren't keeping the pinger on when we haven't enabled the salesman.
                    mSalesmanState = eSalesmanState.SALESMAN_TYPE__INVALID;

                    bool check_next_sooner_than_normal = true;
                    SetNextTimeToCheckForAGameToSellRequest(check_next_sooner_than_normal);
                }
                else
                {
                    bool check_next_sooner_than_normal = false;
                    SetNextTimeToCheckForAGameToSellRequest(check_next_sooner_than_normal);
                }
            }
        }

        /// <summary>
        /// When sooner is requested, the next check comes after 5 seconds. Otherwise the delay is
        /// 24 to 32 weeks, shifted by the months left in the year once the first offer has been
        /// shown. For example, in month 9 the offset is 3 months, which is 12 weeks, so the draw is
        /// between 36 and 44 weeks, or 1350 to 1650 seconds.
        /// </summary>
        public void SetNextTimeToCheckForAGameToSellRequest(bool check_next_for_request_sooner_than_normal)
        {
            if (check_next_for_request_sooner_than_normal)
            {
                // Every x seconds
                mSalesman_REQUEST_timer = TimeSpan.FromSeconds(5);
            }
            else
            {
                // The Salesman should sell a new game about once a year, but we want some fuzziness in the mix.
                int months_offset = 0;
                if (!mFirstRequest)
                {
                    int month = this.ArcadecraftGame.GetCurrentMonth();
                    months_offset = 12 - month;
                }

                // 4 weeks per month
                int week_offset = months_offset * 4;

                // In month 1 after the first offer, the bounds are 68 and 76. Any draw above 52
                // becomes 48 weeks, which is 1800 seconds.
                int week_request_marker = RNG.GetRandomInt(24 + week_offset, 32 + week_offset);

                // Cap the request past the end of the year
                if (week_request_marker > 52)
                {
                    week_request_marker = 48;
                }

                // At 37.5 seconds per week, 24 weeks is 900 seconds and 32 weeks is 1200 seconds.
                mSalesman_REQUEST_timer = TimeSpan.FromSeconds(week_request_marker * 37.5f);	// 37.5 seconds equals one Arcadecraft week
            }
        }


        // NOTE: Should be called from the game itself.
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            // The flag is set before Init so that the new game's first offer is scheduled with the
            // 24-to-32-week range, ignoring the month.
            mFirstRequest = true;

            Init();
        }

        // NOTE: Should be called from the game itself.
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            // An offer that was open when the game resumed is dropped rather than restored, and a
            // new offer is tried 5 seconds later.
            if (mSalesmanState == eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
            {
                mSalesmanState = eSalesmanState.SALESMAN_TYPE__INVALID;

                bool check_next_sooner_than_normal = true;
                SetNextTimeToCheckForAGameToSellRequest(check_next_sooner_than_normal);
            }
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        }

        // NOTE: Should be called from the game itself.
        public void Game_End()
        {
        }





        /// <summary>
        /// Writes when writer is non-null and reads otherwise, returning true on success. The
        /// record is the key "SALESMAN", the state as an int, two doubles of timer seconds and the
        /// first-request flag. Reading consumes them in the same order, and the later double sets
        /// the timer. A wrong key leaves the fields unchanged and returns false, and any exception
        /// also yields false.
        /// </summary>
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool stat = false;

            string serialize_key = "SALESMAN";

            try
            {
                // Writing
                if (writer != null)
                {
                    writer.Write(serialize_key);

                    // An active offer is saved as INVALID. This also changes the live state, so a
                    // loaded game goes back to waiting on the timer.
                    if (mSalesmanState == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
                    {
                        mSalesmanState = Salesman.eSalesmanState.SALESMAN_TYPE__INVALID;
                    }
                    writer.Write((int)mSalesmanState);

                    writer.Write(mSalesman_REQUEST_timer.TotalSeconds);

                    writer.Write(mSalesman_REQUEST_timer.TotalSeconds);

                    writer.Write(mFirstRequest);


                    stat = true;
                }
                // Reading
                else
                {
                    string check_serialize_key = reader.ReadString();
                    if (check_serialize_key == serialize_key)
                    {
                        mSalesmanState = (Salesman.eSalesmanState)reader.ReadInt32();
                        mSalesman_REQUEST_timer = TimeSpan.FromSeconds(reader.ReadDouble());
                        mSalesman_REQUEST_timer = TimeSpan.FromSeconds(reader.ReadDouble());
                        mFirstRequest = reader.ReadBoolean();


                        stat = true;
                    }
                }
            }
            catch
            { stat = false; }

            return stat;
        }
    }
}
