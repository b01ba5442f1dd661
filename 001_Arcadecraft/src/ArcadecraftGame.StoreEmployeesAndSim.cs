using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;  // For ToString(0,0.00)   CultureInfo.CurrentCulture


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#region Synapse Gaming - SunBurn Library includes
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
#endregion

using Microsoft.Xna.Framework.Media;

using DPSF;

namespace Arcadecraft
{
#if WIN7_TRIAL_VERSION
    /// <summary>
    /// This is the main type for your trial game
    /// </summary>
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
#else
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
#endif // End of ifdef: #if WIN7_TRIAL_VERSION
    {
        public void BuyCustomizedItemConfirmed(GameTime game_time)
        {
            if (mStoreManager.BuyCustomizedItemConfirmed(game_time))
            {
                // Subtract the users money
                DisableCustomizeMenu(game_time);
                SubtractMoney(mBuyCustomizedItem_Cost);


                // Enable the bookkeeper chapter
                if (mStoreManager.GetCurrentCustomizeOption() == CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
                {
                    EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_BOX_UPGRADED, game_time);
                }
                else
                {
                    EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__INITIAL_CUSTOMIZE_PURCHASE, game_time);
                }


                // Add this event to the summary screen
                bool use_previous_month = false;
                string description = "Bought '" + mBuyCustomizedItem_Name + "' for $" + mBuyCustomizedItem_Cost.ToString("0,0.00", CultureInfo.CurrentCulture);
                RemoveUnsupportedCharsFromString(ref description);
                float expense_amount = mBuyCustomizedItem_Cost;
                float revenue_amount = 0.0F;
                AppendEventToMonthlySummary(use_previous_month, description, expense_amount, revenue_amount);


                if (GetCurrentCurrency() < 500F)
                {
                    EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__GETTING_LOW_ON_FUNDS_REMINDER_FOR_RENT, game_time);
                }


                mAchievementManager.BuyCustomizedItemConfirmed();
            }
        }

        public void BuyCustomizedItemCanceled()
        {

        }


        public bool DoesUserOwnAtLeastOneOfEachCustomizedItem()
        {
            return mStoreManager.DoesUserOwnAtLeastOneOfEachCustomizedItem();
        }


        // Change Boy

        public void HireChangeBoyConfirmed(GameTime game_time)
        {
            mEmployeesMenu.HireChangeBoyConfirmed(game_time);
            mArcadeRoom.HireChangeBoyConfirmed(game_time);
            EnableChangeBoyAvatar(game_time);
        }

        public void FireChangeBoyConfirmed(GameTime game_time)
        {
            mEmployeesMenu.FireChangeBoyConfirmed(game_time);
            mArcadeRoom.FireChangeBoyConfirmed(game_time);
            DisableChangeBoyAvatar(game_time);
        }

        public void EnableChangeBoyAvatar(GameTime game_time)
        {
            mArcadeRoom.EnableChangeBoyAvatar(game_time);
            mAvatarManager.EnableChangeBoyAvatar();
        }

        public void DisableChangeBoyAvatar(GameTime game_time)
        {
            mAvatarManager.DisableChangeBoyAvatar();
        }

        public bool IsChangeBoyEmployeeEnabled()
        {
            return mEmployeesMenu.IsChangeBoyEmployeeEnabled();
        }

        public void ChangeBoy_ForceEndEmptyingCurrentMachine(bool force_end_without_wobble_animation)
        {
            int current_machine_index = mArcadeRoom.ChangeBoy_GetMachineIndexBeingEmptied();

            // We are not currently emptying any machines
            if (current_machine_index == -1)
            {
                return;
            }

            ChangeBoy_ForceEndEmptyingThisMachineThisMachine(current_machine_index, force_end_without_wobble_animation);
        }

        public void ChangeBoy_ForceEndEmptyingThisMachineThisMachine(int machine_index, bool force_end_without_wobble_animation)
        {
            // This machine is not setup to be emptied
            if (!ChangeBoy_IsEmptyingThisMachine(machine_index))
            {
                return;
            }

            mArcadeRoom.ChangeBoy_ForceEndEmptyingThisMachineThisMachine(machine_index, force_end_without_wobble_animation);

            // Reset position and rotation for the behind counter animation
              mAvatarManager.SetPositionAndRotationForChangeBoyAvatar_BehindCounter();
        }

        public bool ChangeBoy_IsEmptying()
        {
            return mArcadeRoom.ChangeBoy_IsEmptying();
        }

        public bool ChangeBoy_IsEmptyingThisMachine(int machine_index)
        {
            return machine_index == mArcadeRoom.ChangeBoy_GetMachineIndexBeingEmptied();
        }

        public bool IsHighlightingTheStorageRoom()
        {
            if (mArcadeRoom == null)
            {
                return false;
            }

            return mArcadeRoom.mIsHighlightingTheStorageRoom;
        }

        public void SetIsHighlightingTheStorageRoom(bool state)
        {
            mArcadeRoom.mIsHighlightingTheStorageRoom = state;
        }

        public bool IsHighlightingTheHotSquare()
        {
            if (mArcadeRoom == null)
            {
                return false;
            }

            return mArcadeRoom.mIsHighlightingTheHotSquare;
        }

        public void SetIsHighlightingTheHotSquare(bool state)
        {
            mArcadeRoom.mIsHighlightingTheHotSquare = state;
        }

        public bool GetIsHighlightingTheHotSquare()
        {
            return mArcadeRoom.mIsHighlightingTheHotSquare;
        }

        public void SetHasHighlightedTheHotSquare(bool state)
        {
            mArcadeRoom.mHasHighlightedTheHotSquare = state;
        }

        public bool GetHasHighlightedTheHotSquare()
        {
            return mArcadeRoom.mHasHighlightedTheHotSquare;
        }

        public ArcadeMachineDefinition GetArcadeMachine_FromStoreIndex(int machine_index)
        {
            return mStoreManager.GetArcadeMachine_FromStoreIndex(machine_index);
        }

        public ArcadeMachineDefinition GetArcadeMachineDefinition_FromGameTitle(string game_title)
        {
            return mStoreManager.GetArcadeMachineDefinition_FromGameTitle(game_title);
        }

        public int GetArcadeMachineStoreIndex_FromGameTitle(string game_title)
        {
            return mStoreManager.GetArcadeMachineStoreIndex_FromGameTitle(game_title);
        }

        public void ToggleStoreMenu()
        {
            mStoreManager.ToggleStoreMenu();
        }

        public bool IsStoreMenuActive()
        {
            // This gets called before Environment Manager loads
            if (!mGlobalAssetsLoaded)
            {
                return false;
            }

            return mStoreManager.IsStoreMenuEnabled();
        }

        public bool IsManufacturersListActive()
        {
            // This gets called before Environment Manager loads
            if (!mGlobalAssetsLoaded)
            {
                return false;
            }

            return mStoreManager.IsManufacturersListActive();
        }

        public bool IsManufacturersGamesActive()
        {
            // This gets called before Environment Manager loads
            if (!mGlobalAssetsLoaded)
            {
                return false;
            }
            return mStoreManager.IsManufacturersGamesActive();
        }

        public void ToggleCustomizeArcade(GameTime game_time)
        {
            mStoreManager.ToggleCustomizeArcade(game_time);
        }

        public bool IsCustomizeArcadeEnabled()
        {
            // This gets called before Environment Manager loads
            if (!mGlobalAssetsLoaded)
            {
                return false;
            }

            return mStoreManager.IsCustomizeArcadeEnabled();
        }

        public bool IsCustomizeArcadeMenuSelectionActive()
        {
            // This gets called before Environment Manager loads
            if (!mGlobalAssetsLoaded)
            {
                return false;
            }

            return mStoreManager.IsCustomizeArcadeMenuSelectionActive();
        }

        public bool IsCustomizeArcadeItemSelectionActive()
        {
            // This gets called before Environment Manager loads
            if (!mGlobalAssetsLoaded)
            {
                return false;
            }

            return mStoreManager.IsCustomizeArcadeItemSelectionActive();
        }

        public bool DoesTheCurrentManufacturerHaveAnyAvailableMachines()
        {
            return mStoreManager.DoesTheCurrentManufacturerHaveAnyAvailableMachines();
        }

        public int GetNumArcadeMachinesAvailableInStore()
        {
            return mStoreManager.GetNumArcadeMachinesAvailableInStore();
        }

        public string GetFakeGameTitle_InStore(int index)
        {
            return mStoreManager.GetFakeGameTitle_InStore(index);
        }

        public string GetUniqueStringForUnlocking_InStore(int index)
        {
            return mStoreManager.GetUniqueStringForUnlocking_InStore(index);
        }

        public void SetCurrentCurrency(float amount)
        {
            mCurrencyComponent.SetCurrentCurrency(amount);
        }

        public float GetCurrentCurrency()
        {
            return mCurrencyComponent.GetCurrentCurrency();
        }

        public string GetCurrentCurrency_AsString()
        {
            return mHUD.mPreviousCurrencyAmount_String;
        }

        /*
            CurrencyComponent.cs
        */
        public void AddMoney(float amount)
        {
            mCurrencyComponent.AddMoney(amount);
        }

        public void AddMoney_WithEffect(float amount)
        {
            mCurrencyComponent.AddMoney_WithEffect(amount);
        }

        public void SubtractMoney(float amount)
        {
            mCurrencyComponent.SubtractMoney(amount);
        }

        public float RoundToTheNearestQuarter(float amount)
        {
            bool is_amount_negative = false;

            // User has a negative amount
            if (amount < 0)
            {
                is_amount_negative = true;
            }

            #region More Complex

            int amount_int = (int)amount;
            float remaining_value = amount - amount_int;

            if (is_amount_negative)
            {
                amount_int = 0 - amount_int;
                remaining_value = -remaining_value;
            }

            if (remaining_value > (.875f))
            {
                amount = (amount_int + 1);
            }
            else if (remaining_value > (.625f))
            {
                amount = amount_int + .750F;
            }
            else if (remaining_value > (.375f))
            {
                amount = amount_int + .500F;
            }
            else if (remaining_value > (.125f))
            {
                amount = amount_int + .250F;
            }
            else
            {
                amount = amount_int;
            }

            if (is_amount_negative)
            {
                amount = -amount;
            }

            #endregion

            // Return the amount
            return amount;
        }

        // The function is misleading, it is actually called if we are supposed to
        // add money by the second to the user's account
        public bool Is1984Event()
        {
            bool add_money_by_the_second = false;

            int year = GetCurrentYear();
            if (year >= 1984 && year < 1986)
            {
                add_money_by_the_second = true;
            }

            return add_money_by_the_second;
        }

        public float GetTotalRevenueUpToTheCurrentSimDate()
        {
            return mSimEngine.GetTotalRevenueUpToTheCurrentSimDate();
        }

        public void AddRevenueToSummary(float amount)
        {
            mSimEngine.AddRevenueToSummary(amount);
        }

        public void NewMonthStarting(GameTime game_time)
        {
            mSimEngine.NewMonthStarting(game_time);
            mEmployeesMenu.NewMonthStarting(game_time);
            mHUD.NewMonthStarting(game_time);
            mArcadeRoom.NewMonthStarting(game_time);
            mEnvironmentManager.NewMonthStarting(game_time);
        }

        public void NewMonthEnding(GameTime game_time)
        {
            mSimEngine.NewMonthEnding(game_time);
            mEmployeesMenu.NewMonthEnding(game_time);
            mArcadeRoom.NewMonthEnding(game_time);
            mEnvironmentManager.NewMonthEnding(game_time);
        }

        public void NewYearStarting(GameTime game_time)
        {
            mArcadeRoom.NewYearStarting(game_time);
            mAchievementManager.NewYearStarting(game_time);
        }

        public void NewYearEnding(GameTime game_time)
        {
        }

        public void Handle_END_OF_GAME(GameTime game_time)
        {
            // Stop the Sim Engine
            DisableSimEngine();
            mArcadeRoom.mState = ArcadeRoom.Actions.ARCADE_ROOM_STATE_NOT_IN_ARCADE;
            mArcadeRoom.SetCurrentMachineSelectorIndex(-1);


            // Set to the last month
            SetCurrentMonth(FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_ENVIRONMENT_1_TO_ENVIRONMENT_2);
            if (IsTrialMode())
            {
                SetCurrentYear(1980);
            }
            else
            {
                SetCurrentYear(1987);
            }

            /*
               Subtract the Rent one month beyond the arcade games actual life span
            */
            float amount_to_be_subtracted = CALCULATION_GetTotalCostDueAtTheEndOfThisMonth();
            SubtractMoney(amount_to_be_subtracted);


            // Save the Score
            AddScoreToList();
            bool show_message = true;
            SaveScore(show_message);
            SetGameNeedsToSaveScores(false);


            if(IsTrialMode())
            {
                EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_TRIAL_GAME, game_time);
            }
            else
            {
                // Trigger the bookkeper, letting them know the game has ended
                EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_GAME, game_time);
            }


            // Unlock the super secret final machine
            if (GetCurrentYear() == 1987)
            {
                UnlockMachine(game_time);
            }
        }

        #region SimEngine Functions

        public void SimEngine_SetDefaultDate()
        {
            mSimEngine.SetDefaultDate();
        }

        public void SimEngine_HandleDateChange(GameTime game_time)
        {
            mSimEngine.HandleDateChange(game_time);
        }

        public void TriggerPowerFailure(GameTime game_time)
        {
            mArcadeRoom.TriggerPowerFailure(game_time);
            mcAudioManager.TriggerPowerFailure(game_time);
            mAvatarManager.TriggerPowerFailure(game_time);

            // Enable the bookkeeper chapter
            EnableBookKeeperDialog(eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_FAILURE, game_time);
        }


        public float GetCurrentLeaseAmount()
        {
            float rent_amount = 500F;

            if (GetCurrentYear() >= 1982)
            {
                  rent_amount += 250F;
            }

            return rent_amount;
        }

        public float GetLastMonthsLeaseAmount()
        {
            int month_year = GetCurrentYear();
            if (GetCurrentMonth() == 1)
            {
                month_year -= 1;
            }

            // Lease  - $500 every month first year
            // Lease  - $750 every month second year
            float rent_amount = 500F;
            if (month_year >= 1982)  // += 250F every month cost of rent and restocking increase as the arcade becomes bigger and more popular
            {
                rent_amount += 250F;
            }

            return rent_amount;
        }

        #endregion

        public bool AreThereNewMachinesInTheStore(ref string manufacturer_name_with_new_game)
        {
            return mStoreManager.AreThereNewMachinesInTheStore(ref manufacturer_name_with_new_game);
        }

        public void DEBUG_SimAheadOneWeek(GameTime game_time)
        {
            bool sim_engine_is_enabled = IsSimEngineEnabled();

            for (int i = 0; i < 2250; i++)
            {
                Update(game_time);
                EnableSimEngine();
            }

            if (!sim_engine_is_enabled)
            {
                DisableSimEngine();
            }
        }

        public void DEBUG_SimAheadOneMonth(GameTime game_time)
        {
            bool sim_engine_is_enabled = IsSimEngineEnabled();

            int num_weeks_in_month = 4;
            for (int i = 0; i < num_weeks_in_month; i++)
            {
                DEBUG_SimAheadOneWeek(game_time);
                EnableSimEngine();
            }

            if (!sim_engine_is_enabled)
            {
                DisableSimEngine();
            }
        }

        public void DEBUG_SimAheadOneYear(GameTime game_time)
        {
            bool sim_engine_is_enabled = IsSimEngineEnabled();

            int num_months_in_year = FADE_TO_BLACK_RETURN_FUNCTION_TRANSITION_FROM_ENVIRONMENT_1_TO_ENVIRONMENT_2;
            for (int i = 0; i < num_months_in_year; i++)
            {
                DEBUG_SimAheadOneMonth(game_time);
                EnableSimEngine();
            }

            if (!sim_engine_is_enabled)
            {
                DisableSimEngine();
            }
        }

        public void DEBUG_TriggerHotSquare()
        {
            mArcadeRoom.DEBUG_TriggerHotSquare();
        }

        #region Summary Screen

        public void AppendEventToMonthlySummary(bool use_previous_month, string text, float expense_amount, float revenue_amount)
        {
            mSimEngine.AppendEventToMonthlySummary(use_previous_month, text, expense_amount, revenue_amount);
        }

        public void ToggleSummaryScreen()
        {
            mSimEngine.ToggleSummaryScreen();
        }

        public bool IsSummaryScreenEnabled()
        {
            return mSimEngine.IsSummaryScreenEnabled();
        }

        public void ToggleArcadeRoomInfo()
        {
            mArcadeRoom.ToggleArcadeRoomInfo();
        }

        public bool IsArcadeRoomInfoEnabled()
        {
            return mArcadeRoom.IsArcadeRoomInfoEnabled();
        }

        public void DrawSummaryScreenBackgroundTexture(SpriteBatch sprite_batch, float x_pos, float y_pos, ref int screen_pos_x, ref int screen_pos_y, ref int width, ref int height)
        {
            mSimEngine.DrawSummaryScreenBackgroundTexture(sprite_batch, x_pos, y_pos, ref screen_pos_x, ref screen_pos_y, ref width, ref height);
        }

        #endregion


        public void EnableSimEngine()
        {
            // IF false, then the user needs to add a machine before 
            // money starts to be charged/collected
            if (mArcadeRoom.mSimDisabledBecauseUserHasNegativeFunds)
            {
                return;
            }

            mSimEngine.EnableSimEngine();
        }

        public void DisableSimEngine()
        {
            mSimEngine.DisableSimEngine();
        }

        public bool IsSimEngineEnabled()
        {
            return mSimEngine.IsSimEngineEnabled();
        }

        public int GetStartingYear_FIXED()
        {
            return mSimEngine.GetStartingYear_FIXED();
        }

        public int GetEndingYear_FIXED()
        {
            if (IsTrialMode() == false)
            {
                return 1987;
            }
            else
            {
                return 1980;
            }
        }

        /*
            Returns the amount of time from the actual start of the sim engine time
            This is used in PopMachine for tracking the sine wave
        */
        public TimeSpan GetCurrentSimTime()
        {
            return mSimEngine.GetCurrentSimTime();
        }

        public void SetCurrentYear(int year)
        {
            mSimEngine.SetCurrentYear(year);
        }

        public int GetCurrentYear()
        {
            return mSimEngine.GetCurrentYear();
        }

        public void SetCurrentMonth(int month)
        {
            mSimEngine.SetCurrentMonth(month);
        }

        public int GetCurrentMonth()
        {
            return mSimEngine.GetCurrentMonth();
        }

        public int GetCurrentWeek()
        {
            return mSimEngine.GetCurrentWeek();
        }

        public void SetCurrentDay(int day)
        {
            mSimEngine.SetCurrentDay(day);
        }

        public int GetCurrentDay()
        {
            return mSimEngine.GetCurrentDay();
        }

        public void SetCurrentDateAsString()
        {
            mSimEngine.SetCurrentDateAsString();
        }

        public string GetCurrentDateAsString()
        {
            return mSimEngine.GetCurrentDateAsString();
        }

        public void ResetBeforeEnviornmentChange()
        {
            mArcadeRoom.ResetBeforeEnviornmentChange();
            mMainMenu.ResetBeforeEnviornmentChange();
        }

        public void ReloadAfterEnviornmentChange()
        {
            #region Reload the Machines **

            mArcadeRoom.ReloadAfterEnviornmentChange();
            mMainMenu.ReloadAfterEnviornmentChange();

            #endregion
            

            // This really speeds up the machine equping and un-equping time
            Do_GarbageCollection();
            mSceneInterface.ObjectManager.Optimize();
        }

        public Microsoft.Xna.Framework.Graphics.Model GetUnderShadowModels()
        {
            return mUnderShadowModels;
        }

        public Microsoft.Xna.Framework.Graphics.Model GetCabinetShadowModels()
        {
            return mCabinetShadowModels;
        }

        public void SetGrandOpeningTimer()
        {
            mArcadeRoom.SetGrandOpeningTimer();
        }

        public void SetDefaultPowerBox()
        {
            mArcadeRoom.SetDefaultPowerBox();
        }

        public void SetAllMachinesTo_MoveInProgress()
        {
            mArcadeRoom.SetAllMachinesTo_MoveInProgress();
        }

        // Achievement Manager
        public void MachineSequled(ArcadeMachineEntity machine)
        {
            mAchievementManager.MachineSequled(machine);
        }

        public Texture2D GetRepairIcon_mRepairIcon_CONTROL_PANEL()
        {
            return mArcadeRoom.mRepairIcon_CONTROL_PANEL;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_COIN_SLOT_JAMMED()
        {
            return mArcadeRoom.mRepairIcon_COIN_SLOT_JAMMED;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_POWER_SUPPLY()
        {
            return mArcadeRoom.mRepairIcon_POWER_SUPPLY;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_MONITOR()
        {
            return mArcadeRoom.mRepairIcon_MONITOR;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_MOTHERBOARD()
        {
            return mArcadeRoom.mRepairIcon_MOTHERBOARD;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_OUT_OF_SODA()
        {
            return mArcadeRoom.mRepairIcon_OUT_OF_SODA;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_COIN_BOX_FULL()
        {
            return mArcadeRoom.mRepairIcon_COIN_BOX_FULL;
        }

        public Texture2D GetRepairIcon_mRepairIcon_mRepairIcon_POWER_OUTAGE()
        {
            return mArcadeRoom.mRepairIcon_POWER_OUTAGE;
        }


        public bool IsEmptyingMachinesStillAllowed()
        {
            if (IsPauseMenuEnabled() || IsBookKeeperDialogEnabled() || IsMessageDialogEnabled())
            {
                return false;
            }

            return true;
        }

        public bool IsClassic(int machine_index)
        {
            return mArcadeRoom.IsClassic(machine_index);
        }

        public int GetNumMachinesPurchasedFromSalseman()
        {
            return mArcadeRoom.GetNumMachinesPurchasedFromSalseman();
        }

        public bool DoesUserOwnAllMachinesFrom_Points()
        {
            return mArcadeRoom.DoesUserOwnAllMachinesFrom_Points();
        }

        public bool IsValidTimeToTriggerHotSquare()
        {
            return mArcadeRoom.IsValidTimeToTriggerHotSquare();
        }


        public void DropMachineIfWereEditingItInTheStorageRoom(GameTime game_time)
        {
            mArcadeRoom.DropMachineIfWereEditingItInTheStorageRoom(game_time);
        }

        public bool IsThereACoinSlotMiniGameInProgress()
        {
            return mArcadeRoom.IsThereACoinSlotMiniGameInProgress();
        }

        public bool DoesTheChristmasTreeExistOnTheFloor()
        {
            return mArcadeRoom.DoesTheChristmasTreeExistOnTheFloor();
        }


        /*
            Accounts for when a user toggles between customized/non-customized power source and the scenes lights change
            Same as mEnviornmentManager.HandleSpecialLighting_CallsReloadFromFileIfEnteringOrExitingSpecialRooms(game_time);
        */
        public void UpdateAllMachinesPhysicallyPlayableAmount()
        {
            mArcadeRoom.UpdateAllMachinesPhysicallyPlayableAmount();
        }

        public SceneObject GetNextAvailableDollarSignModel()
        {
            return mArcadeRoom.GetNextAvailableDollarSignModel();
        }

        public SceneObject GetNextAvailableClassicSignModel()
        {
            return mArcadeRoom.GetNextAvailableClassicSignModel();
        }


        /*
            Gets the number of stars to draw, full, half, etc... Usefull for calculating the UI and Avatar UI
        */
        public void GetNumStarsToDrawBasedOnPopularity(float popularity, ref float stars_to_draw, ref float draw_partial_star_as_well)
        {
            mArcadeRoom.GetNumStarsToDrawBasedOnPopularity(popularity, ref stars_to_draw, ref draw_partial_star_as_well);
        }

        public void MoveAllMoneyFromCoinBoxToCurrency(int machine_index)
        {
            mArcadeRoom.MoveAllMoneyFromCoinBoxToCurrency(machine_index);
        }

        public bool IsUserEmptyingCoinBox()
        {
            return mArcadeRoom.IsUserEmptyingCoinBox();
        }


        #region Avatar Function Wrappers

        public bool IsValidTimeToEnableDisableAvatars()
        {
            // If user is out of money, then only clean up should be down
            if (mArcadeRoom.mSimDisabledBecauseUserHasNegativeFunds
                || mArcadeRoom.mThereIsAMachineAtTheEntrance)
            {
                return false;
            }

            return true;
        }

        public bool IsValidTimeToPlayMachineAudio()
        {
            if (mArcadeRoom.mSimDisabledBecauseUserHasNegativeFunds
                || IsThereAMachineAtTheEntrance())
            {
                return false;
            }

            return true;
        }

        public bool IsThereAMachineAtTheEntrance()
        {
            return mArcadeRoom.mThereIsAMachineAtTheEntrance;
        }

        #endregion

        public void SetArcadeRoomStateReady()
        {
            mArcadeRoom.SetArcadeRoomStateReady();
        }

        public bool IsArcadeRoomStateReady()
        {
            return mArcadeRoom.IsArcadeRoomStateReady();
        }

        public bool IsTheBeginningOfTheYear_AnyYear()
        {
            return mArcadeRoom.IsTheBeginningOfTheYear_AnyYear();
        }

        public bool IsTheBeginningOfTheFinalYear()
        {
            return mArcadeRoom.IsTheBeginningOfTheFinalYear();
        }

        public bool IsTheBeginningOfTheYear_ButNotTheFinalYear()
        {
            return mArcadeRoom.IsTheBeginningOfTheYear_ButNotTheFinalYear();
        }



        public void GetHotSquareWidthAndHeight(ref int width, ref int height)
        {
            mArcadeRoom.GetHotSquareWidthAndHeight(ref width, ref height);
        }


        public void RemovingMachineConfirmed(int machine_index)
        {
            mArcadeRoom.RemovingMachineConfirmed(machine_index);
        }

        public int HowOldInMonthsIsMachinesReleaseDateFromToday(int machine_index)
        {
            return mArcadeRoom.HowOldInMonthsIsMachinesReleaseDateFromToday(machine_index);
        }

        public void DEBUG_IncreasePayoffs(ArcadeMachineEntity machine)
        {
            mArcadeRoom.DEBUG_IncreasePayoffs(machine);
        }

        public bool IsMachineAnArcadeMachine(ArcadeMachineEntity machine)
        {
            if (machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE ||
                machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX ||
                machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
            {
                return false;
            }

            return true;
        }

        public void SetDelayBeforePlayingMachinesNextAmbientAudioEffect(int machine_index, float num_seconds_before_playing_next_effect)
        {
            mArcadeRoom.SetDelayBeforePlayingMachinesNextAmbientAudioEffect(machine_index, num_seconds_before_playing_next_effect);
        }

        public TimeSpan GetDelayBeforePlayingMachinesNextAmbientAudioEffect(int machine_index)
        {
            return mArcadeRoom.GetDelayBeforePlayingMachinesNextAmbientAudioEffect(machine_index);
        }

        public TimeSpan DecrementDelayBeforePlayingMachinesNextAmbientAudioEffect(GameTime game_time, int machine_index)
        {
            return mArcadeRoom.DecrementDelayBeforePlayingMachinesNextAmbientAudioEffect(game_time, machine_index);
        }

        public int GetMaxMachinesAllowedOnFloor()
        {
            return mArcadeRoom.GetMaxMachinesAllowedOnFloor();
        }

        public void SetMachineIndexOnWashroomSquare(int machine_index)
        {
            mArcadeRoom.SetMachineIndexOnWashroomSquare(machine_index);
        }

        public int GetMachineIndexOnWashroomSquare()
        {
            return mArcadeRoom.GetMachineIndexOnWashroomSquare();
        }
        public float CALCULATION_GetTotalCostDueAtTheEndOfThisMonth()
        {
            return mArcadeRoom.CALCULATION_GetTotalCostDueAtTheEndOfThisMonth();
        }

        public void END_OF_MONTH_CALCULATION_SetTotalCostOfMaintainingAllMachinesPerMonth()
        {
            mArcadeRoom.END_OF_MONTH_CALCULATION_SetTotalCostOfMaintainingAllMachinesPerMonth();
        }

        public void END_OF_MONTH_ConsiderResettingFlag_HasMachineBeenActiveAtLeastOnce()
        {
            mArcadeRoom.END_OF_MONTH_ConsiderResettingFlag_HasMachineBeenActiveAtLeastOnce();
        }

        public bool CanWeUpgradeToAnotherPowerBox()
        {
            return mArcadeRoom.CanWeUpgradeToAnotherPowerBox();
        }

        public bool CanArcadeSupportAnotherMachine()
        {
            return mArcadeRoom.CanArcadeSupportAnotherMachine();
        }

        public void Customize_UpgradeArcadesPowerBox(int power_upgrade)
        {
            mArcadeRoom.Customize_UpgradeArcadesPowerBox(power_upgrade);
        }

        public TimeSpan GetHotSquareTimer()
        {
            return mArcadeRoom.GetHotSquareTimer();
        }

        public bool IsVirtualGridPositionAvailable(int player1_height, int player1_width, bool check_for_machines_as_well, bool include_storage_room, bool include_single_chair)
        {
            return mArcadeRoom.IsVirtualGridPositionAvailable(player1_height, player1_width, check_for_machines_as_well, include_storage_room, include_single_chair);
        }

        public void IncrementOrDecrementAllDuplicateMachinesCount(int machine_index, bool do_increment)
        {
            mArcadeRoom.IncrementOrDecrementAllDuplicateMachinesCount(machine_index, do_increment);
        }

        public void ArcadeRoom_HideWallsOnGameStartOrResume()
        {
            mArcadeRoom.HideWallsOnGameStartOrResume();
        }

        public int GetGridUnitSize_WIDTH()
        {
            return mArcadeRoom.GetGridUnitSize_WIDTH();
        }

        public int GetGridUnitSize_HEIGHT()
        {
            return mArcadeRoom.GetGridUnitSize_HEIGHT();
        }

        public int GetMaxNumGridUnits_WIDTH()
        {
            return mArcadeRoom.GetMaxNumGridUnits_WIDTH();
        }

        public int GetMaxNumGridUnits_HEIGHT()
        {
            return mArcadeRoom.GetMaxNumGridUnits_HEIGHT();
        }

        public int FindFirstDuplicateMachineIndex(int machine_index)
        {
            return mArcadeRoom.FindFirstDuplicateMachineIndex(machine_index);
        }

        public bool IsThisTheNextDuplicateMachine(int machine_index)
        {
            return mArcadeRoom.IsThisTheNextDuplicateMachine(machine_index);
        }

        public bool IsThereThisMachineOnTheFloor(string machine_name)
        {
            return mArcadeRoom.IsThereThisMachineOnTheFloor(machine_name);
        }

        public bool IsValidTimeToEmptyCoinBox(int machine_index, bool is_change_boy)
        {
            return mArcadeRoom.IsValidTimeToEmptyCoinBox(machine_index, is_change_boy);
        }

        public void DEBUG_HideAllSceneObjectsExceptTheSelectedMachine()
        {
            ArcadeMachineEntity selected_machine = null;
            int current_machine_selector_index = GetCurrentMachineSelectorIndex();
            if (current_machine_selector_index != -1)
            {
                selected_machine = GetArcadeMachine_FromArcadeRoomIndex(current_machine_selector_index);
            }

            List<SceneEntity> entities = new List<SceneEntity>();
            mSceneInterface.ObjectManager.FindFast(entities);

            foreach (SceneEntity entity in entities)
            {
                SceneObject item = (SceneObject)entity;
                bool is_selected = (selected_machine != null && selected_machine.SceneObject.UniqueId == item.UniqueId);
                if (!is_selected)
                {
                    item.Visibility = ObjectVisibility.None;
                }
            }

            mArcadeRoom.TurnOffAllLights();
        }

        public void DEBUG_HideAllSceneObjectsExceptAvatars()
        {
            List<SceneEntity> entities = new List<SceneEntity>();
            mSceneInterface.ObjectManager.FindFast(entities);

            foreach (SceneEntity entity in entities)
            {
                SceneObject item = (SceneObject)entity;
                item.Visibility = ObjectVisibility.None;
            }

            mArcadeRoom.TurnOffAllLights();
        }
    }
}
