using System;
using System.Collections.Generic;
using System.Linq;
//

// XNA Framework Namespaces

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
//

// DPSF Namespaces

using DPSF;
using DPSF.ParticleSystems;

namespace Arcadecraft
{
    /// <summary>
    /// Holds the simulation events and fires them when their preconditions are met.
    /// </summary>
    public class SimEventManager
    {
        //---------------
        //----VARIABLES
        //---------------
        #region General Variables
        // Declare a generic dynamic array to hold all of the sim events
        List<SimEvents.tEventInfo> mEvents = new List<SimEvents.tEventInfo>(11);
        private ArcadecraftGame arcadecraft_game;
        #endregion
        //
        //-------------------------------------
        //----PROPERTIES / INDEXERS / EVENTS
        //-------------------------------------
        #region Properties / Indexers / Events
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        #endregion
        //
        //----------------------
        //----PUBLIC METHODS
        //----------------------
        #region Public Methods
        public void Initialize(
            ArcadecraftGame arcadecraft_game
            )
        {
            this.ArcadecraftGame = arcadecraft_game;

            //
            // Set up the events
            Init();
        }
        public void Init()
        {
            //
            // Initialize our Array Of Events...
            //

            // Each event must have a generic area for containing pre-conditions so they can be checked
            for (int current_event_number = 0; current_event_number < 11; current_event_number++)
            {
                //
                // Always init the main portion of the struct first (as preconditions come later)
                //

                // The event is added to the master list
                SimEvents.tEventInfo new_event_info = new SimEvents.tEventInfo();

                //
                // Reset it
                //
                new_event_info.Init();

                //
                // Then create the pre-conditions (so they are all inited)
                //

                // Each event has 5 possible slots for preconditions (one for each kind so all could be used at once)
                for (int current_precondition_number = 0; current_precondition_number < 5; current_precondition_number++)
                {
                    SimPreconditions.tPreconditionInfo precondition_info = new SimPreconditions.tPreconditionInfo();
                    precondition_info.Init();
                    new_event_info.mPreconditions.Add(precondition_info);
                }

                // Add the new event info to the master list
                mEvents.Add(new_event_info);
            }

            //
            //
            //___Now Reset All Events To Their Initial State (Flags, Run Tuple Allocation, Globals Etc)___
            //

            // Initialize all of our individual event states
            Reset();
        }

        public void Reset() // Called once per - game start or game end game reset or new game reset
        {
            //
            // Initialize all of our individual event states
            //

            for (int current_event_number = 0; current_event_number < 11; current_event_number++)
            {
                // Reset event info
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];
                // tEventInfo is a struct, so Init runs on a copy; it has to be written back into
                // the list on the next line or the reset is lost.
                local_event_info.Init();
                mEvents[current_event_number] = local_event_info;
            }

            //
            // Now Fill It Up With Events...
            //
            PopulateEvents();
        }
        public void LoadContent()
        {
        }
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
        }
        public void UnloadContent()
        {
        }
        public void Update(GameTime game_time)
        {
        }

        /// <summary>
        /// Runs once each time the game date changes. Each valid event fires when its preconditions
        /// match the current date, and several events can fire on the same date in list order.
        /// </summary>
        public void DateChanged(GameTime game_time)
        {
            //
            // Update ALL events in the list
            for (int current_event_number = 0; current_event_number < 11; current_event_number++)
            {
                // Obtain a copy of the event pack (which houses all of the event data in one place)
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                //
                // Is this event valid / alive right now (valid means it hasn't "happened" yet in game time...)
                //
                if (local_event_info.mIsValid)
                {
                    //
                    // Determine if this event has all of its preconditions met...
                    //

                    bool all_preconditions_met = true;
                    for (int current_precondition = 0; current_precondition < 5; current_precondition++)
                    {
                        // Every one of the five slots is checked. Slots that PopulateEvents never
                        // sets keep the type given by their Init, and the check returns true for
                        // any type other than DATE or WEEK, so those slots do not block the event.
                        if ((Precondition_CheckIfItHasBeenMet(local_event_info.mPreconditions[current_precondition])) == false)
                        {
                            // One failed slot is enough to skip the event for this date; the
                            // remaining slots are not checked.
                            all_preconditions_met = false;
                            break;
                        }
                    }

                    //
                    // If the preconditions are met - do the logic for the event...
                    //
                    if (all_preconditions_met)
                    {
                        //
                        // Game logic for this sim event...
                        Event_AllPreconditionsMet_DoLogicForIt(ref local_event_info, game_time);

                        // IF THIS EVENT HAD ALL PRECONDITIONS MET - RE-SAVE THE EVENT INFO BACK INTO THE GLOBAL LIST
                        mEvents[current_event_number] = local_event_info;
                    }
                }
            }
        }

        public void Game_End(GameTime game_time) // Called once per game play session (TARP level loss OR business ownership loss)
        {
        }
        #endregion
        //
        //
        //---------------------
        //----PRIVATE METHODS
        //---------------------
        #region Private Methods
        private void PopulateEvents()
        {
            // The order of the blocks below fixes each event's slot index, and there are exactly
            // 11 blocks to match the 11 slots made in Init. Adding a block without raising the
            // count in Init, Reset and DateChanged would index past the end of the list.
            int current_event_number = 0;
            // Only slot 0 is filled for every event; slots 1 to 4 keep their reset state.
            int current_precondition = 0;

            // Update Monthly Summary
            {
                // Every block copies the struct out, edits it, and stores it back at the end;
                // editing the copy alone would have no effect.
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__SUMMARY_UPDATED_MESSAGE;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = true;

                // The message to display
                local_event_info.mEventInfo_MESSAGE.mDialogMessage = "Your Monthly Summary has been\nupdated.\n\nSee MONTHLY STATS for details.";

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];

                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK;
                // A WEEK precondition compares only the week number, so this event fires in week 1
                // of every month of every year.
                local_precondition_info.mPreconditionInfo_WEEK.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                // The precondition was stored back into the event's list first. This stores the
                // event itself back into the master list.
                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Rent Due!
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__RENT_DUE;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = true;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];

                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK;
                local_precondition_info.mPreconditionInfo_WEEK.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // New Machines
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__NEW_MACHINES_AVAILABLE;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = true;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];

                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK;
                local_precondition_info.mPreconditionInfo_WEEK.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Machine Maintenance Costs
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__MACHINE_MAINTENANCE_COSTS;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = true;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];

                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK;
                local_precondition_info.mPreconditionInfo_WEEK.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Adjust Machine Purchase Prices
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__ADJUST_MACHINE_PURCHASE_PRICES;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = true;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];

                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK;
                local_precondition_info.mPreconditionInfo_WEEK.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Employee Salary Costs
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];

                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__EMPLOYEE_SALARY_COSTS;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = true;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];

                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK;
                local_precondition_info.mPreconditionInfo_WEEK.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Loan coming due in 6 months
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];
                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_6_MONTHS;

                local_event_info.mIsValid = true;
                // Not recurring, so once it fires mIsValid becomes false and it stays dead until
                // the next Reset.
                local_event_info.mIsRecurring = false;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];
                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__DATE;
                // A DATE precondition needs year, month and week all to match exactly. A date that
                // is skipped or already past never fires the event.
                local_precondition_info.mPreconditionInfo_DATE.mYear = 1981;
                local_precondition_info.mPreconditionInfo_DATE.mMonth = 6;
                local_precondition_info.mPreconditionInfo_DATE.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Loan coming due in 3 months
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];
                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_3_MONTHS;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = false;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];
                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__DATE;
                local_precondition_info.mPreconditionInfo_DATE.mYear = 1981;
                local_precondition_info.mPreconditionInfo_DATE.mMonth = 9;
                local_precondition_info.mPreconditionInfo_DATE.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Loan coming due in 1 month
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];
                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_1_MONTH;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = false;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];
                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__DATE;
                local_precondition_info.mPreconditionInfo_DATE.mYear = 1981;
                local_precondition_info.mPreconditionInfo_DATE.mMonth = 11;
                local_precondition_info.mPreconditionInfo_DATE.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Loan coming due NOW
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];
                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_NOW;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = false;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];
                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__DATE;
                // The three reminders before this point come at 1981 month 6, month 9 and month
                // 11, and all three lead up to this payoff date.
                local_precondition_info.mPreconditionInfo_DATE.mYear = 1982;
                local_precondition_info.mPreconditionInfo_DATE.mMonth = 1;
                local_precondition_info.mPreconditionInfo_DATE.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }

            // Industry taking a hit year event
            {
                SimEvents.tEventInfo local_event_info = mEvents[current_event_number];
                local_event_info.mType = SimEvents.eEventTypes.EVENT_TYPE__INDUSTRY_TAKING_A_HIT_IN_1984;

                local_event_info.mIsValid = true;
                local_event_info.mIsRecurring = false;

                current_precondition = 0;

                // Precondition 1
                SimPreconditions.tPreconditionInfo local_precondition_info = local_event_info.mPreconditions[current_precondition];
                local_precondition_info.mType = SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__DATE;
                // Like the loan events, this fires only once, in week 1 of January 1984.
                local_precondition_info.mPreconditionInfo_DATE.mYear = 1984;
                local_precondition_info.mPreconditionInfo_DATE.mMonth = 1;
                local_precondition_info.mPreconditionInfo_DATE.mWeek = 1;
                local_event_info.mPreconditions[current_precondition] = local_precondition_info;
                current_precondition++;

                mEvents[current_event_number] = local_event_info;
                current_event_number++;
            }
        }

        /// <summary>
        /// Returns true for any type other than DATE or WEEK, so an unset or unknown precondition
        /// never blocks an event.
        /// </summary>
        private bool Precondition_CheckIfItHasBeenMet(SimPreconditions.tPreconditionInfo current_precondition)
        {
            // Default: Assume it has been met
            bool has_been_met = true;

            //
            // Determine if the pre-condition has been met...
            //
            // DATE BASED PRECONDITION
            if (current_precondition.mType == SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__DATE)
            {
                // Default: Has not met
                has_been_met = false;

                // Extract params for comparison
                int current_year = ArcadecraftGame.GetCurrentYear();
                // A DATE match needs the year, month and week to equal the current ones all at
                // once.
                int current_month = ArcadecraftGame.GetCurrentMonth();
                int current_week = ArcadecraftGame.GetCurrentWeek();

                // Compare
                if ((current_precondition.mPreconditionInfo_DATE.mYear == current_year) &&
                    (current_precondition.mPreconditionInfo_DATE.mMonth == current_month) &&
                    (current_precondition.mPreconditionInfo_DATE.mWeek == current_week))
                {
                    has_been_met = true;
                }
                else
                {
                    has_been_met = false;
                }
            }
            // WEEK Calandar PRECONDITION
            if (current_precondition.mType == SimPreconditions.ePreconditionTypes.PRECONDITION_TYPE__WEEK)
            {
                // Default: Has not met
                has_been_met = false;

                // Extract params for comparison
                int current_week = ArcadecraftGame.GetCurrentWeek();

                // Compare
                if (current_precondition.mPreconditionInfo_WEEK.mWeek == current_week)
                {
                    has_been_met = true;
                }
                else
                {
                    has_been_met = false;
                }
            }

            return has_been_met;
        }

        /// <summary>
        /// Runs the handler for the event's type and changes current_event through ref. Setting
        /// mIsValid from mIsRecurring keeps recurring events alive and turns one-shot events off.
        /// </summary>
        private void Event_AllPreconditionsMet_DoLogicForIt(ref SimEvents.tEventInfo current_event, GameTime game_time)
        {
            // Default: Event not tested
            bool event_tested = false;
            //

            // Update Monthly Summary
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__SUMMARY_UPDATED_MESSAGE)
            {
                // Is it the beginning of the year that "any" year
                //  (we don't make the user flip back to MonthlyStats and look at a Summary that should have updated anyway...
                if ((ArcadecraftGame.GetCurrentMonth() == 1) && (ArcadecraftGame.GetCurrentDay() == 1))
                {
                    // Do nothing - I think we haven't even parsed the january stats into the arrays yet
                    //  (but I may be wrong)
                }
                else if ((ArcadecraftGame.GetCurrentYear() == 1980) && (ArcadecraftGame.GetCurrentMonth() == 2) && (ArcadecraftGame.GetCurrentDay() == 1))
                {
                    // Enable the initial monthly summary bookkeeper before updating and showing the user the summary - pointing out whats what
                    this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUGGEST_THE_STATS_SCREEN, game_time);
                    // On the first day of February 1980 these three chapters replace the usual
                    // summary message.
                    this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_HOW_PASSAGE_OF_TIME_WORKS, game_time);
                    this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO, game_time);
                }
                else
                {
                    // Show message
                    this.ArcadecraftGame.EnableMessageDialog(current_event.mEventInfo_MESSAGE.mDialogMessage, MessageDialog.eMessageIcon.MESSAGE_ICON__STAR);
                }

                // Recurring events stay valid; a one-shot event would be turned off here.
                current_event.mIsValid = current_event.mIsRecurring;
                event_tested = true;
            }

            // Rent Due
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__RENT_DUE)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Get our math inputs...
                float amount = 0;

                // On day 1 last month's lease is charged; on any other day the current lease is
                // charged.
                if (this.ArcadecraftGame.GetCurrentDay() == 1)
                {
                    amount = this.ArcadecraftGame.GetLastMonthsLeaseAmount();
                }
                else
                {
                    amount = this.ArcadecraftGame.GetCurrentLeaseAmount();
                }

                // Immediately subtract the money - as this is snapshot in time a recurring loan event?
                this.ArcadecraftGame.SubtractMoney(amount);

                // Update Monthly Summary Details
                bool use_previous_month = true;
                // Costs are entered with no revenue.
                float revenue_amount = 0.0f;
                //
                // Convert it to a string
                string money_amount_str = amount.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);

                // remove certain characters like '.' that are not supported (display as empty squares) in our warning/dialog bandwidth
                this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref money_amount_str);

                // money_amount_str
                this.ArcadecraftGame.AppendEventToMonthlySummary(use_previous_month, ("Rent: $" + money_amount_str), amount, revenue_amount);
                //
                //

                event_tested = true;
            }

            // New Machines
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__NEW_MACHINES_AVAILABLE)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Unmark all machines in the store - so we know later if there has been new ones...
                this.ArcadecraftGame.UnmarkAllNewMachinesInStore();

                // 2018 / 2024 - only show this message if there are new machines available
                string machine_name_temp = "";
                // The store is unmarked first, so this check finds only machines that show up
                // after that point.
                bool is_there_new_machines = this.ArcadecraftGame.AreThereNewMachinesInTheStore(ref machine_name_temp);
                if (is_there_new_machines)
                {
                    // 2018 / 2024 - Perhaps this will help identify if a "New Machine" is a result of the user actually buying and card playing (i.e. PLAY-UNLOCK a new game)
                    this.ArcadecraftGame.Bookkeeper_SetCurrentMachineName(machine_name_temp);

                    // Enable the new machines bookkeeper
                    this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__NEW_GAMES_AVAILABLE_IN_STORE, game_time);

                    // Alert the user on the menu - that there are new machines in the store
                    this.ArcadecraftGame.SetNewMachineAlertState(true);
                }

                // If this is the beginning of the year, remind the user about arcade popularity...
                if (this.ArcadecraftGame.IsTheBeginningOfTheYear_AnyYear())
                {
                    // Enable the chapter
                    this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO_REMINDER, game_time);
                }

                event_tested = true;
            }

            // Machine Maintenance Costs
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__MACHINE_MAINTENANCE_COSTS)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Get our math inputs...
                float amount = this.ArcadecraftGame.GetTotalCostOfMaintainingAllMachinesPerMonth();

                // Nothing is charged and nothing is logged when the cost is zero or less. The two
                // END_OF_MONTH resets also run only in that charged case.
                if (amount > 0)
                {
                    // Immediately subtract the money - as this is snapshot in time a recurring loan event?
                    this.ArcadecraftGame.SubtractMoney(amount);

                    // 2018
                    //  - Now - since we are doing this on a specific day of the month - we need to consider resetting this state
                    //   as this is the logic point that handles charging money for YOU
                    //
                    // So we will look for it being marked as false - and only reset it after we know we charged the player money...
                    this.ArcadecraftGame.END_OF_MONTH_ConsiderResettingFlag_HasMachineBeenActiveAtLeastOnce();
                    //
                    // Also - because I am in repair - this is like "borrowing money" - its the money that you currently owe (effectively)
                    //  so now we reset it after subtracting it from current money...
                    this.ArcadecraftGame.END_OF_MONTH_CALCULATION_SetTotalCostOfMaintainingAllMachinesPerMonth();

                    // Update Monthly Summary Details
                    bool use_previous_month = true;
                    float revenue_amount = 0.0f;
                    //
                    // Convert it to a string
                    string money_amount_str = amount.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);

                    // remove certain characters like '.' that are not supported (display as empty squares) in our warning/dialog bandwidth
                    this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref money_amount_str);

                    // money_amount_str
                    this.ArcadecraftGame.AppendEventToMonthlySummary(use_previous_month, ("Power Costs: $" + money_amount_str), amount, revenue_amount);
                    //
                    //
                }

                event_tested = true;
            }

            // Adjust Machine Purchase Prices
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__ADJUST_MACHINE_PURCHASE_PRICES)
            {
                // This runs in week 1 of every month.
                current_event.mIsValid = current_event.mIsRecurring;

                // Get our math inputs...
                this.ArcadecraftGame.AdjustAllMachinesPurchaseCost();

                event_tested = true;
            }

            // Employee Salary Costs
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__EMPLOYEE_SALARY_COSTS)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Get our math inputs...
                float amount = this.ArcadecraftGame.GetTotalCostOfAllEmployeeSalaryThisMonth();

                // Nothing is charged or logged when the total salary is zero or less.
                if (amount > 0)
                {
                    // Immediately subtract the money - as this is snapshot in time a recurring loan event?
                    this.ArcadecraftGame.SubtractMoney(amount);

                    // Update Monthly Summary Details
                    bool use_previous_month = true;
                    float revenue_amount = 0.0f;
                    //
                    // Convert it to a string
                    string money_amount_str = amount.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);

                    // remove certain characters like '.' that are not supported (display as empty squares) in our warning/dialog bandwidth
                    this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref money_amount_str);

                    // money_amount_str
                    this.ArcadecraftGame.AppendEventToMonthlySummary(use_previous_month, ("Employee Salary: $" + money_amount_str), amount, revenue_amount);
                    //
                    //
                }

                event_tested = true;
            }

            // Loan coming due 6 months
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_6_MONTHS)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Display the appropriate chapter dialog...
                this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_6_MONTHS, game_time);

                event_tested = true;
            }

            // Loan coming due 3 months
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_3_MONTHS)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Display the appropriate chapter dialog...
                this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_3_MONTHS, game_time);

                event_tested = true;
            }

            // Loan coming due 1 months
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_1_MONTH)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Display the appropriate chapter dialog...
                this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_1_MONTH, game_time);

                event_tested = true;
            }

            // Loan COMING DUE NOW
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__LOAN_COMING_DUE_NOW)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                // Get our math inputs...
                float amount = 13500;

                // Immediately subtract the money - as this is snapshot in time a recurring loan event?
                this.ArcadecraftGame.SubtractMoney(amount);

                // Update Monthly Summary Details
                bool use_previous_month = true;
                // The loan payoff is a fixed amount and does not depend on any game state.
                float revenue_amount = 0.0f;
                //
                // Convert it to a string
                string money_amount_str = amount.ToString("0,0.00", System.Globalization.CultureInfo.CurrentCulture);

                // remove certain characters like '.' that are not supported (display as empty squares) in our warning/dialog bandwidth
                this.ArcadecraftGame.RemoveUnsupportedCharsFromString(ref money_amount_str);

                // money_amount_str
                this.ArcadecraftGame.AppendEventToMonthlySummary(use_previous_month, ("Loan of " + money_amount_str + " Paid off!"), amount, revenue_amount);
                //
                //

                // Display the appropriate chapter dialog...
                this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_PAID_OFF, game_time);

                event_tested = true;
            }

            // Industry taking a hit in 1984
            if (current_event.mType == SimEvents.eEventTypes.EVENT_TYPE__INDUSTRY_TAKING_A_HIT_IN_1984)
            {
                current_event.mIsValid = current_event.mIsRecurring;

                //
                // Display the appropriate chapter dialog...
                this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__1984_INDUSTRY_TAKING_A_HIT_YEAR, game_time);
                event_tested = true;
            }
        }
        #endregion
    }
}
