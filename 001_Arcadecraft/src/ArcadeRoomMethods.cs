#region File Description
//-----------------------------------------------------------------------------
/// ArcadeMachineMethods
/// 
/// @brief This portion of the code contains any functions and supporting functions dealing
/// with arcade machines.
//-----------------------------------------------------------------------------
#endregion

#region Using Directives
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion


namespace Arcadecraft
{
    public partial class ArcadeRoom : ObjectEntity
    {
        #region Methods
        /// <summary>
        /// Gathers the room's bookkeeping over its list of arcade machines: counts by type and
        /// state, age and remaining-life figures, picks for the visiting characters, and the
        /// pick-up and drop steps that move machines on the placement grid. Most queries walk
        /// mArcadeMachines by index and skip machines whose anchor cell is marked as a move in
        /// progress, so a machine being carried is usually not counted. Character and grid calls
        /// are thin pass-throughs to the owned objects (mSuperGamer, mGameCollector, mSalesman,
        /// mHomeVersion, mGridSelector). mCurrentMachineIndexAboveGridSelector is shared state:
        /// SelectAppropriateGridSelector sets it, and the pick-up and drop steps use it as the
        /// machine being moved. After any change in placement,
        /// UpdateAllMachinesPhysicallyPlayableAmount must run before checks that read a machine's
        /// playable amount.
        /// </summary>
        public void END_OF_MONTH_ConsiderResettingFlag_HasMachineBeenActiveAtLeastOnce()
        {
            // A null slot is skipped. Only machines whose flag is set but which are not in the
            // active state lose the flag, so an active machine keeps it into the next month.
            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (null != mArcadeMachines[j])
                {
                    if (true == mArcadeMachines[j].mHasMachineBeenActiveAtLeastOnce)
                    {
                        if (ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_ACTIVE != mArcadeMachines[j].mState)
                        {
                            mArcadeMachines[j].mHasMachineBeenActiveAtLeastOnce = false;
                        }
                    }
                }
            }
        }

        public int GetLifeRemainingOnMachine_InDays(ArcadeMachineEntity machine_entity)
        {
            // Each of the three phase lengths is divided by 5 and truncated, e.g. 1203 becomes
            // 240. The remaining values start at those full lengths and are cut down below by the
            // current popularity state.
            int num_seconds_for_peak_popularity = (int)(machine_entity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularity / 5.0f);
            int num_seconds_remaining_for_peak_popularity = num_seconds_for_peak_popularity;

            int num_seconds_for_peak_popularity_duration = (int)(machine_entity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityDuration / 5.0f);
            int num_seconds_remaining_for_peak_popularity_duration = num_seconds_for_peak_popularity_duration;

            int num_seconds_for_peak_popularity_tailoff_duration = (int)(machine_entity.mArcadeMachinePopularity.mNumSecondsFor_PeakPopularityTailoffDuration / 5.0f);
            int num_seconds_remaining_for_peak_popularity_tailoff_duration = num_seconds_for_peak_popularity_tailoff_duration;

            // Only the phase now running is reduced by the elapsed timer (also divided by 5).
            // Finished phases are zeroed and later phases stay at full length. Any state not named
            // here leaves all three at full length.
            if (machine_entity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PURCHASED)
            {
                int elapsed = machine_entity.mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed;
                int secs_passed = elapsed / 5;
                num_seconds_remaining_for_peak_popularity -= secs_passed;
            }
            else if (machine_entity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PEAKED)
            {
                // With peak reached, the rise phase counts as used up. Only the peak duration is
                // reduced by the timer, which this code reads as the time spent in the current
                // phase.
                num_seconds_remaining_for_peak_popularity = 0;

                int elapsed = machine_entity.mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed;
                int secs_passed = elapsed / 5;
                num_seconds_remaining_for_peak_popularity_duration -= secs_passed;
            }
            else if (machine_entity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__TAIL_OFF)
            {
                num_seconds_remaining_for_peak_popularity = 0;
                num_seconds_remaining_for_peak_popularity_duration = 0;

                int elapsed = machine_entity.mArcadeMachinePopularity.mPopularityAdjustmentTimer_NumSecondsElapsed;
                int secs_passed = elapsed / 5;
                num_seconds_remaining_for_peak_popularity_tailoff_duration -= secs_passed;
            }
            else if (machine_entity.mArcadeMachinePopularity.mPopularityState == ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__EXPIRED)
            {
                num_seconds_remaining_for_peak_popularity = 0;
                num_seconds_remaining_for_peak_popularity_duration = 0;
                num_seconds_remaining_for_peak_popularity_tailoff_duration = 0;
            }

            // Example: with lengths 600, 300 and 900, giving 120, 60 and 180, and a PEAKED machine
            // whose timer is 100, the rise is 0, the peak is 60 - 20 = 40 and the tail-off is 180,
            // so the method returns 220. A timer longer than its phase can push that term below
            // zero.
            int num_seconds_remaining = num_seconds_remaining_for_peak_popularity + 
                                        num_seconds_remaining_for_peak_popularity_duration + 
                                        num_seconds_remaining_for_peak_popularity_tailoff_duration;

            return num_seconds_remaining;
        }

        public int GetLifeRemainingOnMachineInStore_InMonths(int release_year, int release_month, int default_life_of_machine)
        {
            // Counts whole months from the release year and month to the current game date.
            // Example: released in month 11 and now month 2 of the next year gives 12 + (2 - 11) =
            // 3 months passed.
            int years_passed = ArcadecraftGame.GetCurrentYear() - release_year;
            int months_passed = years_passed * 12;

            months_passed += ArcadecraftGame.GetCurrentMonth() - release_month;

            // A release date later than today is treated as zero months passed, so the machine
            // gets its full default life.
            if (months_passed < 0)
            {
                months_passed = 0;
            }

            // Continuing the example with a default life of 24, the result is 24 - 3 = 21. Once
            // the life has run out the value is clamped to 0 and never goes negative.
            int num_months_remaining = default_life_of_machine - months_passed;

            if (num_months_remaining < 0)
            {
                num_months_remaining = 0;
            }

            return num_months_remaining;
        }

        public int GetNumberOfActiveJukeboxesOnTheFloor()
        {
            int num_jukeboxes = 0;

            // Unlike GetNumberOfJukeboxesOnTheFloor(true), this loop does not skip machines whose
            // move is in progress.
            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (mArcadeMachines[j].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                {
                    if (mArcadeMachines[j].IsActive())
                    {
                        num_jukeboxes++;
                    }
                }
            }

            return num_jukeboxes;
        }

        public int GetNumberOfMachinesOnTheFloor()
        {
            // This is the raw list size, so it includes machines in the storage room and machines
            // being moved.
            return mArcadeMachines.Count;
        }

        public void UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom()
        {
            // Recomputes the cached figure that GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom
            // returns. A machine counts only if it is outside storage and not being moved.
            int num_machines = 0;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (false == IsMachineInStorageRoom(j) && false == IsMachineISetTo_MoveInProgress(j))
                {
                    num_machines++;
                }
            }

            mNumMachinesOnFloor_ExcludingStorageRoom = num_machines;
        }

        public int GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom()
        {
            // Returns the value cached by UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom.
            // It is only as current as the last call to that method.
            return mNumMachinesOnFloor_ExcludingStorageRoom;
        }

        public int GetNumberOfMachinesOnTheFloor(bool only_active_machines, bool include_popmachine_and_jukebox, bool include_christmas_tree)
        {
            int num_machines = 0;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                // A machine being carried is never counted, whatever the flags say.
                if (true == IsMachineISetTo_MoveInProgress(j))
                {
                    continue;
                }

                // When only_active_machines is false every machine passes this test. When it is
                // true, only machines reporting IsActive pass.
                if (false == only_active_machines ||
                    (true == only_active_machines && true == mArcadeMachines[j].IsActive()))
                {
                    // Christmas trees are checked first and are counted only through
                    // include_christmas_tree, never through include_popmachine_and_jukebox.
                    if (ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE == mArcadeMachines[j].Get_mType())
                    {
                        if (true == include_christmas_tree)
                        {
                            num_machines++;
                        }
                    }
                    else
                    if (true == include_popmachine_and_jukebox)
                    {
                        num_machines++;
                    }
                    else
                    {
                        // With include_popmachine_and_jukebox false, pop machines and jukeboxes
                        // are left out and every other type is counted. Example: two cabinets, one
                        // jukebox and one tree with flags (false, false, true) gives 3.
                        if (ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE != mArcadeMachines[j].Get_mType() &&
                            ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX != mArcadeMachines[j].Get_mType())
                        {
                            num_machines++;
                        }
                    }
                }
            }

            return num_machines;
        }

        public int GetNumberOfPopMachinesOnTheFloor(bool only_active_machines)
        {
            int num_machines = 0;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (true == IsMachineISetTo_MoveInProgress(j))
                {
                    continue;
                }

                // Same activity filter as GetNumberOfMachinesOnTheFloor, but only pop machines are
                // counted.
                if (false == only_active_machines ||
                    (true == only_active_machines && true == mArcadeMachines[j].IsActive()))
                {
                    if (ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE == mArcadeMachines[j].Get_mType())
                    {
                        num_machines++;
                    }
                }
            }

            return num_machines;
        }

        public int GetNumberOfJukeboxesOnTheFloor(bool only_active_machines)
        {
            int num_machines = 0;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (true == IsMachineISetTo_MoveInProgress(j))
                {
                    continue;
                }

                // Same activity filter as GetNumberOfMachinesOnTheFloor, but only jukeboxes are
                // counted.
                if (false == only_active_machines ||
                    (true == only_active_machines && true == mArcadeMachines[j].IsActive()))
                {
                    if (ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX == mArcadeMachines[j].Get_mType())
                    {
                        num_machines++;
                    }
                }
            }

            return num_machines;
        }

        public int GetNumMachinesPurchasedFromSalseman()
        {
            int num_machines = 0;

            // Every machine in the list is checked, including those in storage or being moved. Two
            // machines with the same listed title count twice.
            for (int j = 0; j < mArcadeMachines.Count; j++)    
            {
                string game_title = mArcadeMachines[j].GetFakeGameTitle_FIXED();
                
                // A machine counts when its title matches one of these seven fixed names exactly,
                // with the same case.
                if (game_title == "Exemplar" ||
                    game_title == "Lunar Crescent" ||
                    game_title == "Wing Glider" ||
                    game_title == "Roll Dodger" ||
                    game_title == "Mat Bomber" ||
                    game_title == "Planet Crescent" ||
                    game_title == "Cross Stellar")
                {
                    num_machines++;
                }
            }

            return num_machines;
        }

        public bool DoesUserOwnAllMachinesFrom_Points()
        {
            int num_points_machines = 0;

            // Every machine whose company name is exactly "Points" is counted, wherever it sits.
            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (mArcadeMachines[j].mFakeCompanyName == "Points")
                {
                    num_points_machines++;
                }
            }

            bool own_all_points_machines = false;

            // The result is true only when the count is exactly 6. Five machines or seven machines
            // both give false.
            if (num_points_machines == 6)
            {
                own_all_points_machines = true;
            }

            return own_all_points_machines;
        }

        public int GetActiveMachineWithTheHighestPopularityOnTheFloor()
        {
            // Both start at -1. The method returns -1 when no active arcade machine is found, and
            // a machine with a popularity of -1 or below can never be picked.
            int highest_index = -1;
            float highest_popularity = -1;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (true == IsMachineISetTo_MoveInProgress(j))
                {
                    continue;
                }

                if (mArcadeMachines[j].IsActive())
                {
                    if (ArcadecraftGame.IsMachineAnArcadeMachine(mArcadeMachines[j]))
                    {
                        // The comparison is strict, so when two machines tie, the one with the
                        // lower index wins.
                        if (mArcadeMachines[j].GetCurrentMachinePopularity() > highest_popularity)
                        {
                            highest_popularity = mArcadeMachines[j].GetCurrentMachinePopularity();
                            highest_index = j;
                        }
                    }
                }
            }

            return highest_index;
        }

        public int GameCollector_PickTheOldestAvailableMachinesOnTheFloor()
        {
            // Holds the ranking of picked indices. Every slot starts at -1 so that the helper's
            // already-used check matches no real index.
            int[] oldest_machines = new int[mArcadeMachines.Count];
            
            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                oldest_machines[j] = -1;
            }

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                // Each pass asks the helper for the oldest machine not yet in the array, so slot 0
                // holds the oldest, slot 1 the next oldest, and so on. Once no candidates remain
                // the helper returns -1, which leaves the slot at its starting value.
                oldest_machines[j] = _GetTheOldestAvailableMachineOnTheFloor(ref oldest_machines);
            }

            // With no machines on the floor the array is empty, and -1 is returned.
            int index_to_use = (oldest_machines.Length > 0) ? oldest_machines[0] : -1;
            // Only the oldest pick is returned. The rest of the ranking is built but then thrown
            // away.
            return index_to_use;
        }
        private int _GetTheOldestAvailableMachineOnTheFloor(ref int[] oldest_machines)
        {
            // The -1 sentinel in number_months_old lets the first candidate be accepted whatever
            // its age. After that, a candidate replaces the current pick only if it is strictly
            // older, so the lower index wins a tie.
            int oldest_machine = -1;
            int number_months_old = -1;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                // A machine is a candidate only if it is not being moved, is an arcade machine,
                // has no Super Gamer attached and is marked available for the collector.
                if (true == IsMachineISetTo_MoveInProgress(j))
                {
                    continue;
                }

                if (ArcadecraftGame.IsMachineAnArcadeMachine(mArcadeMachines[j]))
                {
                    if (false == mArcadeMachines[j].DoesMachineHaveSuperGamerAttached() && true == mArcadeMachines[j].GetMachineAvailableForGameCollector())
                    {
                        bool index_already_used = false;

                        // Scans the ranking built so far, so an index already handed out on an
                        // earlier pass is not picked again.
                        for (int c = 0; c < mArcadeMachines.Count; c++)
                        {
                            if (oldest_machines[c] == j)
                            {
                                index_already_used = true;
                                break;
                            }
                        }

                        if (false == index_already_used)
                        {
                            string fake_game_title = ArcadecraftGame.GetFakeGameTitle_FIXED(j);
                            ArcadeMachineDefinition arcade_machine_definition = ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(fake_game_title);

                            // Age is measured from the machine's release date, not from its
                            // purchase date.
                            int num_months = HowOldInMonthsIsMachinesReleaseDateFromToday(j);
            
                            if (number_months_old == -1 || num_months > number_months_old)
                            {
                                number_months_old = num_months;
                                oldest_machine = j;
                            }
                        }
                    }
                }
            }

            return oldest_machine;
        }

        /// <summary>
        /// PickTheOldestMachineOnTheFloorThatsAttLeastThisMonthOld
        /// 
        /// @brief This function searches through your machines to find the one that's some months old.
        /// 
        /// </summary>
        public int PickOneOfTheMachinesOnTheFloorThatsAttLeastThisMonthOld(int min_months_old)
        {
            // Collects the qualifying indices in list order, starting at slot 0.
            int[] oldest_machines = new int[mArcadeMachines.Count];

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                oldest_machines[j] = -1;
            }

            int num_possible_machines = 0;

            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                if (true == IsMachineISetTo_MoveInProgress(j))
                {
                    continue;
                }

                if (ArcadecraftGame.IsMachineAnArcadeMachine(mArcadeMachines[j]))
                {
                    if (false == mArcadeMachines[j].GetHomeVersionAvailable())
                    {
                        // Unlike the collector's search, age here is counted from the purchase
                        // date. A machine must also be an arcade machine, not being moved, and
                        // have no home version available.
                        int num_months = HowOldInMonthsIsMachinesPurchaseDateFromToday(j);

                        if (num_months >= min_months_old)
                        {
                            oldest_machines[num_possible_machines] = j;
                            num_possible_machines++;
                        }
                    }
                }
            }

            // With no machine at least min_months_old months old, the method returns -1.
            if (num_possible_machines == 0)
            {
                return -1;
            }

            // The first qualifying index in list order is returned, which is the lowest index and
            // not necessarily the oldest machine.
            return oldest_machines[0];
        }

        public int HowOldInMonthsIsMachinesReleaseDateFromToday(int machine_index)
        {
            int month = mArcadeMachines[machine_index].GetReleaseMonth_FIXED();
            int year = mArcadeMachines[machine_index].GetReleaseYear_FIXED();

            int current_month = ArcadecraftGame.GetCurrentMonth();
            int current_year = ArcadecraftGame.GetCurrentYear();

            int number_years_old = current_year - year;
            int number_months_old = 0;

            // When the release month is later in the year than today's month, a full year has not
            // yet passed, so one year is taken back and the months are counted across the year
            // end. Example: released in month 10 and now month 3 two years later gives 1 * 12 +
            // (12 - 10) + 3 = 17.
            if (month > current_month)
            {
                number_years_old--;
                number_months_old = (12 - month) + current_month;
            }
            else
            {
                number_months_old = current_month - month;
            }
            
            // A release date later than today gives a negative result, because this method does
            // not clamp.
            return (number_years_old * 12) + number_months_old;
        }
        private int HowOldInMonthsIsMachinesPurchaseDateFromToday(int machine_index)
        {
            int month = mArcadeMachines[machine_index].GetMonthOfPurchase();
            int year = mArcadeMachines[machine_index].GetYearOfPurchase();

            int current_month = ArcadecraftGame.GetCurrentMonth();
            int current_year = ArcadecraftGame.GetCurrentYear();

            int number_years_old = current_year - year;
            int number_months_old = 0;

            // Uses the same year-wrap arithmetic as the release-date version, applied to the
            // purchase month and year. Example: bought in month 5 and now month 5 of the same year
            // gives 0.
            if (month > current_month)
            {
                number_years_old--;
                number_months_old = (12 - month) + current_month;
            }
            else
            {
                number_months_old = current_month - month;
            }
            
            return (number_years_old * 12) + number_months_old;
        }

        public void SetMachinesUniqueGroupCode(int machine_index, int code)
        {
            mArcadeMachines[machine_index].SetMachinesUniqueGroupCode(code);
        }
        public int GetMachinesUniqueGroupCode(int machine_index)
        {
            return mArcadeMachines[machine_index].GetMachinesUniqueGroupCode();
        }
        public void ClearMachinesSequelingInfo(int machine_index, int machine_index_to_ignore)
        {
            // The group tracker is cleared first and then the machine's own record.
            // machine_index_to_ignore is passed only to the tracker.
            mSequelGrouping.ClearMachinesSequelingInfo(machine_index, machine_index_to_ignore);
            mArcadeMachines[machine_index].ClearMachinesSequelingInfo();
        }
        public int GetNextUniqueSequelGroupCode()
        {
            // The counter is raised before it is returned, so the first code handed out is one
            // more than the counter's starting value, and no two calls return the same code.
            mNextUniqueSequelGroupCode++;
            return mNextUniqueSequelGroupCode;
        }


        public int GetNextUniqueMachineIdentifier()
        {
            // This works like the sequel group counter: it increments first, then returns, so
            // every call gets a new value.
            mNextUniqueMachineIdentifier++;
            return mNextUniqueMachineIdentifier;
        }


        public void Force_HandleDamageToMachine(GameTime game_time, int machine_index, ArcadeMachineDamageComponent.eDamageTypes damage_type)
        {
            // The machine decides whether breaking it is allowed right now. If not, the forced
            // damage is dropped without any notice.
            if (false == mArcadeMachines[machine_index].IsValidTimeToBreakMachine())
            {
                return;
            }

            mArcadeMachines[machine_index].HandleDamageToMachine(game_time, damage_type);
        }


        public void EnableSequelCheckNextFrame(int machine_index)
        {
            // The index is stored only when it points at a real, non-null machine. Otherwise the
            // check for the next frame is not set and any earlier request stays in place.
            if (-1 == machine_index ||
                machine_index >= mArcadeMachines.Count ||
                null == mArcadeMachines[machine_index])
            {
                return;
            }

            mDoSequelCheckNextFrame_WithThisMachineIndex = machine_index;
        }

        public void ResetMachinesCoolOffPeriod(int machine_index)
        {
            mArcadeMachines[machine_index].ResetMachinesCoolOffPeriod();
        }


        /// <summary>
        /// These functions are for starting up and interacting with the Super Gamer.
        /// </summary>
        public void DEBUG_TriggerSuperGamer(GameTime game_time)
        {
            // Enable reports whether the Super Gamer logic accepted the request. On refusal a
            // debug dialog is shown.
            bool enabled = mSuperGamer.Enable(game_time);

            if (false == enabled)
            {
                // The Super Gamer logic doesn't allow the Super Gamer to be Enabled right now.
                ArcadecraftGame.EnableMessageDialog("DEBUG MESSAGE.\nThe game logic doesn't allow this\nright now.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }

            // The flag passed is the inverse of the Enable result, so it is true only when the
            // trigger was refused.
            bool set_next_time_to_check_for_high_score_request = !enabled;
            mSuperGamer.SetNextTimeToCheckForAHighScoreRequest(set_next_time_to_check_for_high_score_request);
        }
        public bool DoesMachineHaveSuperGamerAttached(int machine_index)
        {
            return mArcadeMachines[machine_index].DoesMachineHaveSuperGamerAttached();
        }
        public void SetMachinesSuperGamerPopularityTimer(int machine_index)
        {
            // Out-of-range indices are ignored here. A -1 can arrive when no machine is selected.
            if (-1 == machine_index ||
                machine_index >= mArcadeMachines.Count)
            {
                return;
            }

            mArcadeMachines[machine_index].SetMachinesSuperGamerPopularityTimer();
        }
        public void SetSuperGamerState(SuperGamer.eSuperGamerState state)
        {
            mSuperGamer.SetSuperGamerState(state);
        }
        public SuperGamer.eSuperGamerState GetSuperGamerState()
        {
            return mSuperGamer.GetSuperGamerState();
        }
        public int GetSuperGamersRequestedMachineIndex()
        {
            return mSuperGamer.GetSuperGamersRequestedMachineIndex();
        }
        public void DisableSuperGamerAvatar()
        {
            mSuperGamer.Disable();
        }
        public void DisableAngryGamerAvatar()
        {
            mAngryGamer.Disable();
        }


        /// <summary>
        /// These functions are for starting up and interacting with the Game Collector.
        /// </summary>
        public void DEBUG_TriggerGameCollector(GameTime game_time)
        {
            // Follows the same pattern as the Super Gamer trigger. When the collector refuses, a
            // dialog is shown and true is passed to the check-timer call.
            bool enabled = mGameCollector.Enable(game_time);

            if (false == enabled)
            {
                // The GC logic doesn't allow the GC to be Enabled right now.
                ArcadecraftGame.EnableMessageDialog("DEBUG MESSAGE.\nThe game logic doesn't allow this\nright now.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }

            bool set_next_time_to_check_for_a_game_to_buy_request = !enabled;
            mGameCollector.SetNextTimeToCheckForAGameToBuyRequest(set_next_time_to_check_for_a_game_to_buy_request);
        }
        public void SetGameCollectorState(GameCollector.eGameCollectorState state)
        {
            mGameCollector.SetGameCollectorState(state);
        }
        public GameCollector.eGameCollectorState GetGameCollectorState()
        {
            return mGameCollector.GetGameCollectorState();
        }
        public float GetGameCollectorRequestedOffer()
        {
            return mGameCollector.GetGameCollectorRequestedOffer();
        }
        public int GetGameCollectorRequestedMachineIndex()
        {
            return mGameCollector.GetGameCollectorRequestedMachineIndex();
        }
        public ArcadeMachineDefinition GetGameCollectorRequestedMachineDefinition()
        {
            return mGameCollector.GetGameCollectorRequestedMachineDefinition();
        }


        /// <summary>
        /// These functions are for starting up and interacting with the salesman.
        /// </summary>
        public void DEBUG_TriggerSalesman(GameTime game_time)
        {
            // On refusal, the game-wide salesman state is also reset to INVALID before the check
            // timer is set.
            bool enabled = mSalesman.Enable(game_time);

            if (false == enabled)
            {
                // The Salesman logic doesn't allow the Salesman to be Enabled right now.
                ArcadecraftGame.EnableMessageDialog("DEBUG MESSAGE.\nThe game logic doesn't allow this\nright now.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                ArcadecraftGame.SetSalesmanState(Salesman.eSalesmanState.SALESMAN_TYPE__INVALID, game_time);
            }

            bool set_next_time_to_check_for_a_game_to_sell_request = !enabled;
            mSalesman.SetNextTimeToCheckForAGameToSellRequest(set_next_time_to_check_for_a_game_to_sell_request);
        }
        public void SetSalesmanState(Salesman.eSalesmanState state)
        {
            mSalesman.SetSalesmanState(state);
        }
        public Salesman.eSalesmanState GetSalesmanState()
        {
            return mSalesman.GetSalesmanState();
        }
        public int GetSalesmanRequestedMachineStoreIndex()
        {
            return mSalesman.GetSalesmanRequestedMachineStoreIndex();
        }
        /// <summary>
        /// The value is passed through from the salesman as a float, even though it is named as an
        /// index.
        /// </summary>
        public float GetSalesmanRequestedMachineIndex()
        {
            return mSalesman.GetSalesmanRequestedMachineIndex();
        }
        public ArcadeMachineDefinition GetSalesmanRequestedMachineDefinition()
        {
            return mSalesman.GetSalesmanRequestedMachineDefinition();
        }


        public void DEBUG_TriggerHomeVersion(GameTime game_time)
        {
            // Unlike the other debug triggers, a refusal here only shows the dialog. No next-check
            // timer is set.
            bool enabled = mHomeVersion.Enable(game_time);

            if (false == enabled)
            {
                // The HomeVersion logic doesn't allow the HomeVersion to be Enabled right now.
                ArcadecraftGame.EnableMessageDialog("DEBUG MESSAGE.\nThe game logic doesn't allow this\nright now.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
            }
        }
        public void SetHomeVersionAvailable(int machine_index, bool state)
        {
            mArcadeMachines[machine_index].SetHomeVersionAvailable(state);
        }


        /// <summary>
        /// GridSelector accessors.
        /// </summary>
        public int GetGridUnitSize_WIDTH()
        {
            return mGridSelector.GetGridUnitSize_WIDTH();
        }
        public int GetGridUnitSize_HEIGHT()
        {
            return mGridSelector.GetGridUnitSize_HEIGHT();
        }

        public int GetMaxNumGridUnits_WIDTH()
        {
            return mGridSelector.GetMaxNumGridUnits_WIDTH();
        }
        public int GetMaxNumGridUnits_HEIGHT()
        {
            return mGridSelector.GetMaxNumGridUnits_HEIGHT();
        }
        public bool IsVirtualGridPositionAvailable(int player1_height, int player1_width, bool check_for_machines_as_well, bool include_storage_room, bool include_single_chair)
        {
            return mGridSelector.IsVirtualGridPositionAvailable(player1_height, player1_width, check_for_machines_as_well, include_storage_room, include_single_chair);
        }

        public bool MoveGridSelectorUp(int grid_spaces, bool check_for_machines_as_well)
        {
            // The movement check uses grid_spaces and the machine flag, but the move itself takes
            // no distance. It returns true only when the selector actually moved.
            if (mGridSelector.CanSelectorMoveUp(grid_spaces, check_for_machines_as_well))
            {
                mGridSelector.MoveGridSelectorUp();
                return true;
            }

            return false;
        }
        public bool MoveGridSelectorDown(int grid_spaces, bool check_for_machines_as_well)
        {
            if (mGridSelector.CanSelectorMoveDown(grid_spaces, check_for_machines_as_well))
            {
                mGridSelector.MoveGridSelectorDown();
                return true;
            }

            return false;
        }
        public bool MoveGridSelectorLeft(int grid_spaces, bool check_for_machines_as_well)
        {
            if (mGridSelector.CanSelectorMoveLeft(grid_spaces, check_for_machines_as_well))
            {
                mGridSelector.MoveGridSelectorLeft();
                return true;
            }

            return false;
        }
        public bool MoveGridSelectorRight(int grid_spaces, bool check_for_machines_as_well)
        {
            if (mGridSelector.CanSelectorMoveRight(grid_spaces, check_for_machines_as_well))
            {
                mGridSelector.MoveGridSelectorRight();
                return true;
            }

            return false;
        }
        public Vector3 GetGridSelectorsTranslation()
        {
            return mGridSelector.GetGridSelectorsTranslation();
        }

        public bool GetPositionAndRotationIfMachineCanFitInStorageRoom(ref int height, ref int width, ref float rotation, int grid_spaces_required)
        {
            // The ref arguments carry the result. Read them only when this returns true.
            return mGridSelector.GetPositionAndRotationIfMachineCanFitInStorageRoom(ref height, ref width, ref rotation, grid_spaces_required);
        }

        private void GridSelector_PickupMachine(GameTime game_time)
        {
            // The selector takes the pick-up first. Then the machine copies the selector's
            // rotation and cell, so both agree on where the machine came from.
            mGridSelector.PickupMachine(game_time);

            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetRotation(mGridSelector.GetRotation());
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentHeightPosition(mGridSelector.GetCurrentGridHeightPosition());
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentWidthPosition(mGridSelector.GetCurrentGridWidthPosition());

            // Passing false releases the cells that the machine's type and rotation cover at that
            // anchor. This must use the rotation just copied from the selector so the same cells
            // are freed that were once marked.
            bool make_grid_space_free = false;
            mGridSelector.ToggleGridSpacesAsBeingOccupiedWithMachine(mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Get_mType(),
                                                                     make_grid_space_free, 
                                                                     mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetRotation(),
                                                                     mGridSelector.GetCurrentGridHeightPosition(), 
                                                                     mGridSelector.GetCurrentGridWidthPosition());

            // Lifting a machine can only clear the entrance-blocked flag. The flag is cleared only
            // if the entrance cell is now empty.
            if (GridSelector.eGridType.GRID_TYPE__EMPTY == mGridSelector.GetGridSpaceType(ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_HEIGHT, ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_WIDTH))
            {
                mThereIsAMachineAtTheEntrance = false;
            }

            // Freed cells can open play spots in front of nearby machines, so every machine's
            // playable amount is recomputed.
            UpdateAllMachinesPhysicallyPlayableAmount();
        }
        private void GridSelector_DropMachine(GameTime game_time)
        {
            mGridSelector.DropMachine(game_time);

            bool machine_in_storage = IsMachineInStorageRoom(mCurrentMachineIndexAboveGridSelector);
            // A machine dropped into storage, or one with any damage type other than INVALID,
            // stays inactive. Any other drop switches it on.
            bool machine_damaged = IsMachineDamaged(mCurrentMachineIndexAboveGridSelector);

            if (machine_in_storage || machine_damaged)
            {
                mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetMachineState_INACTIVE();
            }
            else
            {
                mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetMachineState_ACTIVE();
            }

            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentHeightPosition(mGridSelector.GetCurrentGridHeightPosition());
            mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetCurrentWidthPosition(mGridSelector.GetCurrentGridWidthPosition());

            // The cells are marked occupied only after the machine's position is updated, so the
            // footprint is laid at the new anchor with the machine's current rotation.
            bool make_grid_space_occupied = true;
            mGridSelector.ToggleGridSpacesAsBeingOccupiedWithMachine(mArcadeMachines[mCurrentMachineIndexAboveGridSelector].Get_mType(),
                                                                     make_grid_space_occupied, 
                                                                     mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetRotation(),
                                                                     mGridSelector.GetCurrentGridHeightPosition(), 
                                                                     mGridSelector.GetCurrentGridWidthPosition());

            // A machine dropped on the entrance cell stops play: avatars other than custom ones
            // are removed, all audio except music stops, and the book keeper dialog opens. The
            // flag is cleared again when a later pick-up empties that cell.
            if (false == (GridSelector.eGridType.GRID_TYPE__EMPTY == mGridSelector.GetGridSpaceType(ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_HEIGHT, ArcadecraftGame.mEnvironmentManager.ARCADE_ROOM_ENTRANCE__GRID_WIDTH)))
            {
                // Disable all avatars in the game.
                ArcadecraftGame.DisableAllAvatars_ExceptForCustomAvatars();
                ArcadecraftGame.mcAudioManager.StopAllAudioExceptMusic();

                // Book keeper yelling.
                mThereIsAMachineAtTheEntrance = true;
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_MACHINE_BLOCKING_THE_ENTRANCE, game_time);
            }

            // This recompute must come before the loop below, because that loop reads each
            // machine's playable amount.
            UpdateAllMachinesPhysicallyPlayableAmount();

            // If this machine was on_site or near on_site_ then _its_ avatar should be disabled now.
            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                SeeIfMachinesAvatarShouldNowBeDisabled(j);
            }
        }

        public bool IsMachineInStorageRoom(int machine_index)
        {
            int height = mArcadeMachines[machine_index].GetCurrentGridHeightPosition();
            int width = mArcadeMachines[machine_index].GetCurrentGridWidthPosition();

            // The check uses the machine's stored anchor cell, so it reflects where the machine
            // was last placed.
            return mGridSelector.IsMachineInStorageRoom(height, width);
        }
        public bool IsMachineISetTo_MoveInProgress(int machine_index)
        {
            int height = mArcadeMachines[machine_index].GetCurrentGridHeightPosition();
            int width = mArcadeMachines[machine_index].GetCurrentGridWidthPosition();

            // A machine counts as being moved when the grid cell at its stored anchor is marked
            // MOVE_IN_PROGRESS.
            return GridSelector.eGridType.GRID_TYPE__MOVE_IN_PROGRESS == mGridSelector.GetGridSpaceType(height, width);
        }
        private bool IsMachineDamaged(int machine_index)
        {
            return ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID != mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetCurrentDamageType();
        }

        public bool IsGridSpaceTypeEmpty(int height, int width)
        {
            return mGridSelector.IsGridSpaceTypeEmpty(height, width); 
        }
        public bool DoesGridSpaceTypeContainWall(int height, int width)
        {
            return mGridSelector.DoesGridSpaceTypeContainWall(height, width); 
        }
        public bool DoesGridSpaceTypeStorageRoom(int height, int width)
        {
            return mGridSelector.DoesGridSpaceTypeStorageRoom(height, width); 
        }

        public bool IsGridSelectorUnderAMachine()
        {
            // The value -1 means no machine. Any other value, even one out of range, counts as
            // being under a machine.
            if (-1 != mCurrentMachineIndexAboveGridSelector)
            {
                return true;
            }

            return false;
        }
        public void SetCurrentMachineSelectorIndex(int index)
        {
            mCurrentMachineIndexAboveGridSelector = index;
        }
        public int GetCurrentMachineSelectorIndex()
        {
            return mCurrentMachineIndexAboveGridSelector;
        }


        public Vector3 GetCurrentGridSelectorPosition()
        {
            return mGridSelector.Position;
        }

        public void SelectAppropriateGridSelector()
        {
            // While a machine is being edited the current index is kept. Otherwise it is searched
            // again, and only a machine whose anchor cell equals the selector's cell matches,
            // taking the first such index.
            if (mState != Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE)
            {
                mCurrentMachineIndexAboveGridSelector = -1;

                for (int j = 0; j < mArcadeMachines.Count; j++)
                {
                    if (mGridSelector.GetCurrentGridHeightPosition() == mArcadeMachines[j].GetCurrentGridHeightPosition() &&
                        mGridSelector.GetCurrentGridWidthPosition() == mArcadeMachines[j].GetCurrentGridWidthPosition())
                    {
                        mCurrentMachineIndexAboveGridSelector = j;
                        break;
                    }
                }
            }

            // Bug test code. This shouldn't ever make it past this test unless a bug exists.
            if (-1 != mCurrentMachineIndexAboveGridSelector)
            {
                // An index outside the list is reset to -1. The selector and room are also moved
                // out of their editing states so that no later step uses the stale index.
                if (mCurrentMachineIndexAboveGridSelector < 0 || mCurrentMachineIndexAboveGridSelector >= mArcadeMachines.Count)
                {
                    mCurrentMachineIndexAboveGridSelector = -1;

                    if (GridSelector.Actions.GRIDSELECTOR_EDITING == mGridSelector.mState)
                    {
                        mGridSelector.mState = GridSelector.Actions.GRIDSELECTOR_ACTIVE;
                    }
                    if (Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE == mState)
                    {
                        mState = Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE;
                    }
                }
            }

            // The selector counts as being in storage when its cell is either empty storage or
            // storage holding a machine.
            bool grid_selector_is_in_storage_room = (GridSelector.eGridType.GRID_TYPE__STORAGE == mGridSelector.GetGridSpaceType(GetCurrentGridHeightPosition(), GetCurrentGridWidthPosition()) || 
                                                     GridSelector.eGridType.GRID_TYPE__MACHINE_IN_STORAGE == mGridSelector.GetGridSpaceType(GetCurrentGridHeightPosition(), GetCurrentGridWidthPosition()));

            // Did we happen to find a machine?
            if (-1 != mCurrentMachineIndexAboveGridSelector)
            {
                // A machine in storage turns the selector red. Its playable amount is forced to 0
                // right away.
                if (grid_selector_is_in_storage_room)
                {
                    mGridSelector.SetGridSelector_Red();

                    bool zero_out_the_amount_instantly = true;
                    bool narrow_field_of_view = true;
                    mArcadeMachines[mCurrentMachineIndexAboveGridSelector].SetThePhysicallyPlayableAmount(0.0f, zero_out_the_amount_instantly, narrow_field_of_view);
                }
                else
                {
                    // A machine outside storage with no playable amount is shown red. Any non-zero
                    // amount is shown green.
                    if (0 == mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetThePhysicallyPlayableAmount())
                    {
                        mGridSelector.SetGridSelector_Red();
                    }
                    else
                    {
                        if (Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE != mState)
                        {
                            // The confirming cue plays only outside edit mode and only if it is
                            // not already playing, so resting on a machine does not restart the
                            // sound every call.
                            if (false == ArcadecraftGame.mcAudioManager.IsPlaying("GridSelectorValidMachine"))
                            {
                                ArcadecraftGame.mcAudioManager.Play3DCue("GridSelectorValidMachine", mGridSelector);
                            }
                        }

                        mGridSelector.SetGridSelector_Green();
                    }
                }

                int num_grid_spaces_the_machine_occupies = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetNumGridSpacesWeOccupy();
                // The selector's outline follows the machine's footprint. A count of 3 or 2 picks
                // that size, and any other count falls back to one square.
                if (3 == num_grid_spaces_the_machine_occupies)
                {
                    mGridSelector.SetGridSelector_ThreeSquares();
                }
                else
                if (2 == num_grid_spaces_the_machine_occupies)
                {
                    mGridSelector.SetGridSelector_TwoSquares();
                }
                else
                {
                    mGridSelector.SetGridSelector_OneSquare();
                }

                // The selector takes the machine's rotation only while the room is simply watching
                // the simulation, not while editing.
                if (Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE == mState)
                {
                    float new_rotation = mArcadeMachines[mCurrentMachineIndexAboveGridSelector].GetRotation();
                    
                    mGridSelector.SetRotation(new_rotation);
                    mGridSelector.SetSpin(new_rotation);
                }
            }
            else // Selecting an empty grid space
            {
                // An empty cell always gets the one-square outline. It is red inside storage and
                // blue elsewhere.
                mGridSelector.SetGridSelector_OneSquare();

                if (grid_selector_is_in_storage_room)
                {
                    mGridSelector.SetGridSelector_Red();
                }
                else
                {
                    mGridSelector.SetGridSelector_Blue();
                }
            }
        }

        public void UpdateAllMachinesPhysicallyPlayableAmount()
        {
            for (int j = 0; j < mArcadeMachines.Count; j++)
            {
                // Machines in storage are skipped here and keep their current playable amount.
                if (false == IsMachineInStorageRoom(j))
                {
                    int height = -1;
                    int width = -1;

                    int height_2 = -1;
                    int width_2 = -1;

                    // The returned float becomes the machine's playable amount. The four
                    // coordinates start at -1, and each pair that comes back fully filled marks a
                    // front spot that was found.
                    float valid_spot = GetAvatarPositionInFrontOfMachine(j, ref height, ref width, ref height_2, ref width_2);

                    bool grid_space_1_empty = (height != -1 && width != -1);
                    bool grid_space_2_empty = (height_2 != -1 && width_2 != -1);

                    mArcadeMachines[j].SetThePhysicallyPlayableAmount(valid_spot, grid_space_1_empty, grid_space_2_empty);
                }

                // The back-to-wall check runs for every machine, including those in storage.
                UpdateMachinesBackToAWallCheck(j);
            }
        }
        public void SeeIfMachinesAvatarShouldNowBeDisabled(int machne_index)
        {
            // Any playable amount other than exactly 1.0 counts as blocked, even a partial one.
            if (false == (mArcadeMachines[machne_index].GetThePhysicallyPlayableAmount() == 1.0f))
            {
                // If this machine was on_site or near_on_site_ then _its_ avatar should be disabled now.
                if (ArcadecraftGame.DoesMachineHaveSuperGamerAttached(machne_index))
                {
                    ArcadecraftGame.DisableSuperGamerAvatar();
                }
                else
                if (ArcadecraftGame.DoesMachineHaveAngryGamerAttached(machne_index))
                {
                    ArcadecraftGame.DisableAngryGamerAvatar();
                }

                // Every other avatar tied to this machine is then disabled as well.
                ArcadecraftGame.DisableAllAvatarsOnThisMachine(machne_index);
            }
        }
        #endregion
    }
}
