/*
 * Drives a new arcade through the sim engine and the game's own update, dialog and debug methods,
 * then checks both the live game state and what reaches disk. Each test chains steps on a
 * GameDriver with Then, PressUntil and Wait and ends with Run. Values captured inside the lambdas
 * are read only after Run returns. Months advance through the debug month skip or through four
 * calls to the sim engine's Update with a 37.5-second Week. SaveState parses ArcadeGame.txt in the
 * order the game writes it, so the calendar, summary, money and coin-box checks read the file the
 * game itself produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;
using Chapters = Arcadecraft.ArcadecraftGame.eBookKeeperChapters;

namespace Arcadecraft.Tests
{
    // The arcade runs: the sim engine's calendar, its monthly costs and summary, the auto-save, the year
    // change and the end of the game, driven through the game's own update and debug methods.
    public class SimulationTests
    {
        /// <summary>
        /// Four of these passed to the sim engine's Update carry the calendar into the next month
        /// in the tests below (December to the year end, May to June), 150 seconds in all.
        /// </summary>
        private static readonly GameTime Week = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(37.5));

        // A new arcade named SIMTEST with one 1980 machine on the floor.
        private static GameDriver NewArcadeWithAMachine(GameDriver driver)
        {
            // The Then check fails early if the machine did not reach the floor, since later steps
            // index machine 0.
            return driver.EnterANewArcadeWithAStandUpMachine("SIMTEST")
                .Then(g => Assert.Equal(1, g.mArcadeRoom.GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom()));
        }

        private static bool Showing(ArcadecraftGame g, Chapters chapter)
        {
            // A chapter counts as shown when it is the open book keeper page or is still waiting
            // in the dialog queue, so the check holds whether it opened at once or was queued
            // behind another page.
            if (g.IsBookKeeperDialogEnabled() && g.GetCurrentBookKeeperEnum() == chapter) return true;
            return g.mBookkeeperDialog_Queue.Exists(q => q.mChapter == chapter);
        }

        [Fact]
        public void AMonthPassesWithRentPowerTheSummaryAndTheAutoSave()
        {
            GameDriver driver = GameDriver.Create();
            float before = 0, power = 0;
            NewArcadeWithAMachine(driver)
                .Then(g =>
                {
                    before = g.GetCurrentCurrency();
                    // The monthly machine cost is read before the month runs, so the summary line
                    // and the money check compare against the figure in force during January.
                    power = g.GetTotalCostOfMaintainingAllMachinesPerMonth();
                    Assert.True(power > 0);
                    // After the debug month skip the calendar must be at February and machine 0
                    // must have gained popularity from the simulated month.
                    GameDriver.RunWithTheDriverSittingOut(g, g.DEBUG_SimAheadOneMonth);
                    Assert.Equal(2, g.GetCurrentMonth());
                    Assert.True(g.GetArcadeMachine_FromArcadeRoomIndex(0).mArcadeMachinePopularity.mCurrentPopularity > 0);
                })
                .Run();

            // Nothing in this test saves explicitly, so finding February in the file shows that
            // the month end saved automatically.
            SaveState save = SaveState.Read(driver.SaveFile("ArcadeGame.txt"));
            Assert.Equal(1980, save.Year);
            Assert.Equal(2, save.Month);
            Assert.Equal(1, save.Day);
            // Summary[0][0] is the first year's January, the month just closed.
            List<string> january = save.Summary[0][0];
            Assert.Contains(january, s => s.StartsWith("Bought '"));
            Assert.Contains("Rent: $500.00", january);
            // The power cost is formatted with the summary's "0,0.00" pattern, so 1234.5 would
            // appear as "1,234.50".
            Assert.Contains("Power Costs: $" + power.ToString("0,0.00"), january);
            Assert.True(save.CoinBoxes[0] > 0, "customers paid into the coin box");
            // Money is the starting cash less $500 rent and the power cost, to two decimals; the
            // coin box takings checked above are not part of it.
            Assert.Equal(before - 500 - power, save.Money, 2);
        }

        // Each month's summary asks for the popularity info, which shows once a year: a second asking in
        // March opens neither its page nor the arcade's info.
        [Fact]
        public void ThePopularityInfoShownOnceThisYearLeavesTheArcadesInfoClosedWhenAskedAgain()
        {
            NewArcadeWithAMachine(GameDriver.Create())
                .Then(g =>
                {
                    g.SetCurrentMonth(3);
                    g.EnableBookKeeperDialog(Chapters.BOOKKEEPER_ARCADE_POPULARITY_INFO, GameDriver.OneFrame);
                    // Opening the popularity chapter also opens the arcade room info.
                    Assert.True(g.IsArcadeRoomInfoEnabled());
                })
                .PressUntil(Keys.Enter, g => !g.IsBookKeeperDialogEnabled(), 60)
                .Then(g =>
                {
                    // Paging through the chapter with Enter closes the arcade info along with it.
                    Assert.False(g.IsArcadeRoomInfoEnabled());
                    g.EnableBookKeeperDialog(Chapters.BOOKKEEPER_ARCADE_POPULARITY_INFO, GameDriver.OneFrame);
                    Assert.False(g.IsBookKeeperDialogEnabled());
                    Assert.False(g.IsArcadeRoomInfoEnabled());
                })
                .Run();
        }

        [Fact]
        public void TheYearChangesAfterDecemberThroughTheBookKeeperAndTheSlate()
        {
            GameDriver driver = GameDriver.Create();
            NewArcadeWithAMachine(driver)
                .Then(g =>
                {
                    g.SetCurrentMonth(12);
                    // Four weeks from December reach the year end, which shows the end-of-year
                    // message and stops the sim while the year is still 1980.
                    for (int week = 0; week < 4; week++) g.mSimEngine.Update(Week);
                    Assert.True(Showing(g, Chapters.BOOKKEEPER_CHAPTER__END_OF_YEAR_MESSAGE));
                    Assert.Equal(1980, g.GetCurrentYear());
                    Assert.False(g.IsSimEngineEnabled());
                });
            // The year does not change during the book keeper's pages; it moves to 1981 only on
            // the way from the year-change screen back to the game.
            driver.PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME_YEAR_CHANGE);
            driver.PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME && g.IsBookKeeperDialogEnabled())
                .Then(g =>
                {
                    Assert.Equal(1981, g.GetCurrentYear());
                    Assert.Equal(1, g.GetCurrentMonth());
                    Assert.True(Showing(g, Chapters.BOOKKEEPER_CHAPTER__START_OF_NEW_YEAR_MESSAGE));
                })
                .Run();

            // No step saves explicitly, so January 1981 in the file shows that the year change
            // saved the game.
            SaveState save = SaveState.Read(driver.SaveFile("ArcadeGame.txt"));
            Assert.Equal(1981, save.Year);
            Assert.Equal(1, save.Month);
        }

        [Fact]
        public void AfterDecember1987TheGameEndsSavesTheScoreUnlocksOrbitronAndRemovesTheSave()
        {
            GameDriver driver = GameDriver.Create();
            float money = 0;
            NewArcadeWithAMachine(driver)
                .Then(g =>
                {
                    g.SetCurrentYear(1987);
                    g.SetCurrentMonth(12);
                    // Saving first makes ArcadeGame.txt exist, so finding it gone at the end shows
                    // that ending the game removed it.
                    g.SaveGame(GameDriver.OneFrame);
                    money = g.GetCurrentCurrency();
                    // Four weeks past December 1987 end the game instead of changing the year: the
                    // calendar stays at 1987/12, the sim stops, and the last month's costs are
                    // still charged.
                    for (int week = 0; week < 4; week++) g.mSimEngine.Update(Week);
                    Assert.True(Showing(g, Chapters.BOOKKEEPER_CHAPTER__END_OF_GAME));
                    Assert.False(g.IsSimEngineEnabled());
                    Assert.Equal(1987, g.GetCurrentYear());
                    Assert.Equal(12, g.GetCurrentMonth());
                    Assert.True(g.GetCurrentCurrency() < money, "the last month's costs are paid");
                    Assert.True(g.GetArcadeMachineDefinition_FromGameTitle("Orbitron").mMachineIsLocked == false);
                })
                .Wait(1)
                .Then(g => Assert.True(File.Exists(driver.SaveFile("ArcadeGame.txt"))));
            // One frame after the end the save still exists; it is gone only after Enter has paged
            // back to the main menu.
            driver.PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_MAIN_MENU)
                .Wait(1)
                .Run();

            Assert.False(File.Exists(driver.SaveFile("ArcadeGame.txt")));
            // The scores file is decoded as UTF-8 text only to look for the arcade name, not
            // parsed.
            Assert.Contains("SIMTEST", Encoding.UTF8.GetString(File.ReadAllBytes(driver.SaveFile("Scores.txt"))));
            string[] options = File.ReadAllLines(driver.SaveFile("Options.txt"));
            Assert.Equal("42", options[8]);
            Assert.NotEqual("-1", options[9]);
        }

        [Fact]
        public void RentRevenuePopularityAndTheBookKeepersDatesFollowTheirRules()
        {
            GameDriver driver = GameDriver.Create();
            NewArcadeWithAMachine(driver)
                .Then(g =>
                {
                    // Rent: 500 a month, 750 from 1982; on day 1 the month just closed is charged.
                    g.SetCurrentYear(1981); g.SetCurrentMonth(3);
                    Assert.Equal(500f, g.GetCurrentLeaseAmount());
                    g.SetCurrentYear(1982); g.SetCurrentMonth(1);
                    Assert.Equal(750f, g.GetCurrentLeaseAmount());
                    // On 1 January 1982 the month just closed is December 1981, so the last
                    // month's lease is still 500; in February it is 750.
                    Assert.Equal(500f, g.GetLastMonthsLeaseAmount());
                    g.SetCurrentMonth(2);
                    Assert.Equal(750f, g.GetLastMonthsLeaseAmount());

                    // Popularity rises to the peak over 150 s, holds, then tails off; difficulty and price pull it down.
                    ArcadeMachineEntity m = g.GetArcadeMachine_FromArcadeRoomIndex(0);
                    ArcadeMachinePopularity p = m.mArcadeMachinePopularity;
                    GameTime still = new GameTime(TimeSpan.Zero, TimeSpan.Zero);
                    float peak = p.mCalculatedPeakPopularityAtPurchase;
                    Assert.True(peak > 0);
                    // Sets the state and an elapsed-seconds count, then runs one popularity update
                    // with zero elapsed game time. The timer and its previous-second record are
                    // set to agree, so every call starts from the same timer reading and the
                    // result depends on the state and the count alone.
                    Func<ArcadeMachinePopularity.ePopularityState, int, float> at = (state, elapsed) =>
                    {
                        p.mPopularityState = state;
                        p.mPopularityAdjustmentTimer = TimeSpan.FromSeconds(500);
                        p.mPopularityAdjustmentTimer_PreviousSecond = p.mPopularityAdjustmentTimer.Seconds;
                        p.mPopularityAdjustmentTimer_NumSecondsElapsed = elapsed;
                        p.CALCULATION_UpdatePopularity(still);
                        return p.mCurrentPopularity;
                    };
                    // The peaked value with nothing adjusted is the baseline that each later check
                    // subtracts from or divides.
                    float held = at(ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PEAKED, 0);
                    // Seventy-five seconds into the 150-second rise, the value sits half a peak
                    // below the held level.
                    Assert.Equal(held - peak / 2, at(ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PURCHASED, 75), 4);
                    // A quarter of the way through the tail-off, it is a quarter peak below.
                    Assert.Equal(held - peak / 4, at(ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__TAIL_OFF, (int)(p.mNumSecondsFor_PeakPopularityTailoffDuration / 4)), 4);
                    m.SetCurrentDifficulty(m.mDefaultDifficulty + 0.5f);
                    // Difficulty 0.5 above the default costs 0.1 popularity.
                    Assert.Equal(held - 0.1f, at(ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PEAKED, 0), 4);
                    m.SetCurrentDifficulty(m.mDefaultDifficulty);
                    Assert.Equal(0.25f, m.mDefaultPricePerPlay);
                    m.SetCurrentPricePerPlay(0.5f);
                    // Doubling the price from the default 0.25 to 0.50 leaves a third of the held
                    // level.
                    Assert.Equal(held / 3, at(ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__PEAKED, 0), 4);

                    // Revenue: per second 6/10/13.3 by difficulty, doubled at 0.50 a play, times room and machine popularity.
                    float rate = m.mDefaultDifficulty == 0f ? 6f : m.mDefaultDifficulty == 0.5f ? 10f : 13.333333f;
                    float coins = m.GetMoneyInCoinBox();
                    m.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
                    // The 0.50 price set above is still in force, so one second adds rate × 2 ×
                    // room popularity × machine popularity. For example, rate 10, room 0.5 and
                    // machine 0.8 give 8.
                    Assert.Equal(rate * 2 * g.GetArcadePopularity() * p.mCurrentPopularity, m.GetMoneyInCoinBox() - coins, 3);

                    // The book keeper speaks on the code's dates: the loan reminder in June 1981.
                    GameDriver.CloseDialogsAndRunTheSim(g);
                    g.SetCurrentYear(1981); g.SetCurrentMonth(5);
                    // The sim is re-enabled before each week because an opening book keeper page
                    // can stop it, as the year-end tests show.
                    for (int week = 0; week < 4; week++) { g.EnableSimEngine(); g.mSimEngine.Update(Week); }
                    Assert.Equal(6, g.GetCurrentMonth());
                    Assert.True(Showing(g, Chapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_6_MONTHS));
                })
                .Run();
        }

        // The save file's calendar, summary, money and coin boxes, read as SaveLoadManager writes them.
        private sealed class SaveState
        {
            public int Year, Month, Week, Day;
            public float Money;
            public List<List<List<string>>> Summary = new List<List<List<string>>>();
            public List<float> CoinBoxes = new List<float>();

            /// <summary>
            /// Reads the file front to back and asserts the version and section tags, so a layout
            /// change fails at the tag instead of producing misread numbers.
            /// </summary>
            public static SaveState Read(string path)
            {
                SaveState s = new SaveState();
                byte[] bytes = File.ReadAllBytes(path);
                using (BinaryReader r = new BinaryReader(new MemoryStream(bytes)))
                {
                    // The header fields before the version string are read and discarded; only
                    // their order matters here.
                    r.ReadInt32(); r.ReadInt32(); r.ReadString(); r.ReadInt32();
                    Assert.Equal("1.1", r.ReadString());
                    Assert.Equal("SIM_ENGINE", r.ReadString());
                    // Two doubles between the section tag and the calendar are skipped.
                    r.ReadDouble(); r.ReadDouble();
                    s.Year = r.ReadInt32(); s.Month = r.ReadInt32(); s.Week = r.ReadInt32(); s.Day = r.ReadInt32();
                    Assert.Equal("SUMMARY", r.ReadString());
                    // The summary always holds 7 years of 12 months, each made of an int, two
                    // floats and 15 strings.
                    for (int y = 0; y < 7; y++)
                    {
                        List<List<string>> months = new List<List<string>>();
                        for (int m = 0; m < 12; m++)
                        {
                            r.ReadInt32(); r.ReadSingle(); r.ReadSingle();
                            List<string> lines = new List<string>();
                            // Empty strings are dropped, so each month's list holds only its
                            // non-empty lines.
                            for (int e = 0; e < 15; e++) { string t = r.ReadString(); if (t != "") lines.Add(t); }
                            months.Add(lines);
                        }
                        s.Summary.Add(months);
                    }
                    Assert.Equal("CURRENCY", r.ReadString());
                    s.Money = r.ReadSingle();
                }
                // Coin boxes have no fixed offset. Each COIN_BOX tag is searched for, starting
                // from the previous hit, and the four bytes after it are read as a float, until
                // the search returns -1.
                for (int at = GameDriver.PositionAfterSaveTag(bytes, "COIN_BOX"); at != -1; at = GameDriver.PositionAfterSaveTag(bytes, "COIN_BOX", at))
                    s.CoinBoxes.Add(BitConverter.ToSingle(bytes, at));
                return s;
            }
        }
    }
}
