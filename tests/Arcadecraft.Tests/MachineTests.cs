/*
 * Drives the running game through GameDriver. Each test sets state directly on ArcadecraftGame or
 * a machine entity, presses or holds keys, waits for the UI or simulation to reach a state and
 * asserts. Steps added with Then, Press, Wait and WaitFor build up on the same driver, as the
 * discarded return values show, and Run carries them out. Checks on the save come after Run and
 * rely on a SaveGame call inside the chain. The helpers build the starting arcade, close the
 * bookkeeper warning that a broken machine raises, hold keys, and read the SUMMARY and CURRENCY
 * sections in their stored order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Damage = Arcadecraft.ArcadeMachineDamageComponent.eDamageTypes;

namespace Arcadecraft.Tests
{
    // Running the machines: the machine info panel's price and difficulty, repairs, the coin box and the
    // change boy, with keys on the game's form and the game's own classes.
    public class MachineTests
    {
        // A new arcade with one stand-up machine on the floor (machine 0, the grid selector on it).
        private static GameDriver NewArcadeWithAMachine()
        {
            // The grid selector must start on machine 0, because Machine() defaults to it and the
            // info-panel keys act on the selected machine.
            return GameDriver.Create().EnterANewArcadeWithAStandUpMachine("MACHINES")
                .Then(g => Assert.Equal(0, g.mArcadeRoom.GetCurrentMachineSelectorIndex()));
        }

        /// <summary>
        /// Reads the room's machine list directly. Index 0 is the starting stand-up machine.
        /// </summary>
        private static ArcadeMachineEntity Machine(ArcadecraftGame g, int index = 0) { return g.mArcadeRoom.mArcadeMachines[index]; }

        // Its one machine broken is more than a fifth of the floor: the bookkeeper warns once, and the warning is closed.
        private static GameDriver CloseTheBrokenMachinesWarning(GameDriver driver)
        {
            return driver.WaitFor(g => g.GetCurrentBookKeeperEnum() == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__TOO_MANY_BROKEN_MACHINES_WARNING)
                         .Then(g => { Assert.True(g.mArcadeRoom.mArcadeRoomPopularity.mTooManyBrokenMachines); GameDriver.CloseDialogsAndRunTheSim(g); });
        }

        // Holds a key down for some seconds (Space empties a coin box only while it is held).
        private static GameDriver Hold(GameDriver driver, Keys key, double seconds)
        {
            // keyUp: false posts only the press and keyDown: false only the release, so the key
            // stays down for the given seconds. A short pause follows the release before later
            // steps.
            return driver.Then(g => GameDriver.PostKey(g, key, keyUp: false)).Wait(seconds).Then(g => GameDriver.PostKey(g, key, keyDown: false)).Wait(0.3);
        }

        // This month's lines of the monthly summary, as SummaryManager keeps them in the save.
        private static List<string> SummaryLines(GameDriver driver, int month)
        {
            // The section holds 12 month blocks. Each starts with an int and two floats, which are
            // skipped, then 15 strings, where empty strings are unused slots. month is 1-based, so
            // month 1 collects the strings of the first block.
            BinaryReader r = driver.ReadSaveSection("SUMMARY");
            List<string> lines = new List<string>();
            for (int m = 0; m < 12; m++)
            {
                r.ReadInt32(); r.ReadSingle(); r.ReadSingle();
                for (int e = 0; e < 15; e++) { string t = r.ReadString(); if (m == month - 1 && t != "") lines.Add(t); }
            }
            return lines;
        }

        /// <summary>
        /// The first float of the CURRENCY section is the saved cash.
        /// </summary>
        private static float Money(GameDriver driver) { return driver.ReadSaveSection("CURRENCY").ReadSingle(); }

        [Fact]
        public void TabSetsPriceAndDifficultyWithTheArrowsAndTheSaveKeepsThem()
        {
            GameDriver driver = NewArcadeWithAMachine();
            // Starting at price 0.25 and difficulty 0.5, the first Down, Right steps the price to
            // 0.5 and the second steps the difficulty to 1.0.
            driver.Then(g =>
                  {
                      g.SetCurrentPricePerPlay(0, 0.25f);
                      g.SetCurrentDifficulty(0, 0.5f);
                  })
                  .Press(Keys.Tab).WaitFor(g => g.IsMachineInfoEnabled())
                  .Press(Keys.Down, Keys.Right, Keys.Down, Keys.Right)
                  .Press(Keys.Tab).WaitFor(g => !g.IsMachineInfoEnabled())
                  .Then(g =>
                  {
                      Assert.Equal(0.5f, g.GetCurrentPricePerPlay(0));
                      Assert.Equal(1.0f, g.GetCurrentDifficulty(0));
                      // Saving inside the chain writes the values that the MACHINE_ENTITY section
                      // is checked for after Run.
                      Assert.True(g.SaveGame(GameDriver.OneFrame));
                  })
                  .Run();

            BinaryReader r = driver.ReadSaveSection("MACHINE_ENTITY");
            // The fields before these two are skipped by type in stored order: an int, a float,
            // four ints, a string, three ints and four floats. Difficulty (1.0) is stored before
            // price (0.5).
            r.ReadInt32(); r.ReadSingle(); r.ReadInt32(); r.ReadInt32(); r.ReadInt32(); r.ReadInt32(); r.ReadString();
            r.ReadInt32(); r.ReadInt32(); r.ReadInt32(); r.ReadSingle(); r.ReadSingle(); r.ReadSingle(); r.ReadSingle();
            Assert.Equal(1.0f, r.ReadSingle());
            Assert.Equal(0.5f, r.ReadSingle());
        }

        [Fact]
        public void PriceCyclesThroughItsThreeStepsAndDifficultyWrapsAndSnaps()
        {
            // The price steps 0.25, 0.5 and 1.0 wrap at both ends: Right from 1.0 gives 0.25, Left
            // from 0.25 gives 1.0, and Left again gives 0.5.
            NewArcadeWithAMachine()
                .Press(Keys.Tab).WaitFor(g => g.IsMachineInfoEnabled())
                .Press(Keys.Down)
                .Then(g => g.SetCurrentPricePerPlay(0, 1.0f)).Press(Keys.Right)
                .Then(g => Assert.Equal(0.25f, g.GetCurrentPricePerPlay(0))).Press(Keys.Left)
                .Then(g => Assert.Equal(1.0f, g.GetCurrentPricePerPlay(0))).Press(Keys.Left)
                .Then(g => Assert.Equal(0.5f, g.GetCurrentPricePerPlay(0)))
                // A price outside the three steps matches none of them: it stays, and nothing is marked changed.
                .Then(g => { g.SetCurrentPricePerPlay(0, 0.75f); g.mHUD.mMachineInfoHUD.mHasModifiedPriceOrDifficulty = false; })
                .Press(Keys.Right)
                .Then(g =>
                {
                    Assert.Equal(0.75f, g.GetCurrentPricePerPlay(0));
                    Assert.False(g.mHUD.mMachineInfoHUD.mHasModifiedPriceOrDifficulty);
                })
                .Press(Keys.Down)
                .Then(g => g.SetCurrentDifficulty(0, 1.0f)).Press(Keys.Right)
                .Then(g => Assert.Equal(0.0f, g.GetCurrentDifficulty(0))).Press(Keys.Left)
                .Then(g => Assert.Equal(1.0f, g.GetCurrentDifficulty(0)))
                .Then(g => g.SetCurrentDifficulty(0, 0.2f)).Press(Keys.Right)
                .Then(g =>
                {
                    Assert.Equal(0.5f, g.GetCurrentDifficulty(0));
                    Assert.True(g.mHUD.mMachineInfoHUD.mHasModifiedPriceOrDifficulty);
                })
                .Run();
        }

        [Fact]
        public void ABrokenMachineIsRepairedFromTheInfoPanelForItsCost()
        {
            GameDriver driver = NewArcadeWithAMachine();
            float before = 0;
            driver.Then(g =>
                  {
                      // Monitor damage takes the machine out of play. The cash is noted only after
                      // the dialog closes, so the repair is the only thing that changes it
                      // afterwards.
                      Machine(g).HandleDamageToMachine(GameDriver.OneFrame, Damage.DAMAGE_TYPE__MONITOR);
                      GameDriver.CloseDialogsAndRunTheSim(g);
                      Assert.False(Machine(g).IsActive());
                      before = g.GetCurrentCurrency();
                  });
            // Enter on the info panel offers the repair, and Down, Enter confirms it. The monitor
            // repair costs 400.
            CloseTheBrokenMachinesWarning(driver)
                  .Press(Keys.Tab).WaitFor(g => g.IsMachineInfoEnabled())
                  .Press(Keys.Enter).WaitFor(g => g.IsConfirmationDialogEnabled())
                  .Press(Keys.Down, Keys.Enter).WaitFor(g => !g.IsConfirmationDialogEnabled())
                  .Then(g =>
                  {
                      Assert.Equal(before - 400, g.GetCurrentCurrency());
                      Assert.Equal(Damage.DAMAGE_TYPE__INVALID, Machine(g).GetCurrentDamageType());
                      Assert.True(Machine(g).IsActive());
                      // Durability is back to full, allowing a small float margin.
                      Assert.InRange(Machine(g).GetCurrentDurability(), 0.99f, 1f);
                      Assert.True(g.SaveGame(GameDriver.OneFrame));
                  })
                  .Run();

            Assert.Equal(before - 400, Money(driver));
            // The repair is written into month 1's summary, with the machine's name between the
            // quotes.
            Assert.Contains(SummaryLines(driver, 1), s => s.StartsWith("Repaired '") && s.EndsWith("' for $400.00"));
            BinaryReader r = driver.ReadSaveSection("DAMAGE_COMPONENT");
            // The saved damage type is -1 once repaired. A double is skipped, and the float after
            // it is 400.
            Assert.Equal(-1, r.ReadInt32());
            r.ReadDouble();
            Assert.Equal(400f, r.ReadSingle());
        }

        [Fact]
        public void RepairCostsFollowTheDamageAndNeedTheMoney()
        {
            GameDriver driver = NewArcadeWithAMachine()
                .Then(g =>
                {
                    ArcadeMachineEntity m = Machine(g);
                    Assert.Equal(0f, g.CALCULATION_GetCurrentRepairCost(0));
                    // The cast relies on the damage enum's values 0 to 4 following this order of
                    // costs. A machine with no damage costs 0.
                    float[] costs = { 100, 0, 250, 400, 400 };
                    for (int d = 0; d < costs.Length; d++)
                    {
                        m.SetCurrentDamageType((Damage)d);
                        Assert.Equal(costs[d], g.CALCULATION_GetCurrentRepairCost(0));
                    }
                    // The sell price is half the store price less the repair, never under 100.
                    float half = (float)g.GetCurrentPurchasePrice(m.GetMachineInStoreIndex()) / 2;
                    // After the loop the last damage type, costing 400, is still set. With store
                    // price P the sell price is max(100, P/2 - 400).
                    Assert.Equal(Math.Max(100, half - 400), g.CALCULATION_GetCurrentSellPrice(m));
                    // Damage is cleared first, so the power-supply damage starts from a working
                    // machine.
                    m.SetCurrentDamageType(Damage.DAMAGE_TYPE__INVALID);
                    m.HandleDamageToMachine(GameDriver.OneFrame, Damage.DAMAGE_TYPE__POWER_SUPPLY);
                    GameDriver.CloseDialogsAndRunTheSim(g);
                    // This leaves exactly 249.75 in cash, a quarter short of the 250 that the
                    // power-supply repair costs.
                    g.SubtractMoney(g.GetCurrentCurrency() - 249.75f);
                });
            CloseTheBrokenMachinesWarning(driver)
                // Short of the cost: a message, no confirmation, nothing taken.
                .Press(Keys.Tab).WaitFor(g => g.IsMachineInfoEnabled())
                .Press(Keys.Enter)
                .Then(g =>
                {
                    Assert.False(g.IsConfirmationDialogEnabled());
                    Assert.True(g.IsMessageDialogEnabled());
                    Assert.Equal(249.75f, g.GetCurrentCurrency());
                    Assert.Equal(Damage.DAMAGE_TYPE__POWER_SUPPLY, Machine(g).GetCurrentDamageType());
                    GameDriver.CloseDialogsAndRunTheSim(g);
                    // Adding the quarter brings the cash to exactly 250, the cost of the repair.
                    g.AddMoney(0.25f);
                })
                // Exactly the cost is enough; the wallet ends at zero.
                .Press(Keys.Enter).WaitFor(g => g.IsConfirmationDialogEnabled())
                .Press(Keys.Down, Keys.Enter).WaitFor(g => !g.IsConfirmationDialogEnabled())
                .Then(g =>
                {
                    Assert.Equal(0f, g.GetCurrentCurrency());
                    Assert.Equal(Damage.DAMAGE_TYPE__INVALID, Machine(g).GetCurrentDamageType());
                })
                .Run();
        }

        [Fact]
        public void SpaceHeldOverAMachineEmptiesItsCoinBoxIntoTheMoney()
        {
            GameDriver driver = NewArcadeWithAMachine();
            float before = 0;
            // 120 is put in the box. 2.5 seconds of holding Space moves it into cash: the cash
            // rises by exactly 120, while the box ends under 1 rather than being checked for
            // exactly 0.
            driver.Then(g => { Machine(g).SetMoneyInCoinBox(120f); before = g.GetCurrentCurrency(); });
            Hold(driver, Keys.Space, 2.5)
                  .Then(g =>
                  {
                      Assert.InRange(Machine(g).GetMoneyInCoinBox(), 0f, 1f);
                      Assert.False(Machine(g).IsEmptyingCoinBox());
                      Assert.Equal(before + 120f, g.GetCurrentCurrency());
                      Assert.True(g.SaveGame(GameDriver.OneFrame));
                  })
                  .Run();

            Assert.Equal(before + 120f, Money(driver));
            // The first float of COIN_BOX is the saved box amount.
            Assert.InRange(driver.ReadSaveSection("COIN_BOX").ReadSingle(), 0f, 1f);
        }

        [Fact]
        public void AFullCoinBoxStopsPlayUntilItIsEmptiedBelow500()
        {
            GameDriver driver = NewArcadeWithAMachine();
            driver.Then(g =>
                  {
                      ArcadeMachineEntity m = Machine(g);
                      Assert.True(m.IsActive());
                      // 510 is over the 500 mark, so the simulation marks the box full by itself,
                      // and WaitFor polls until it does.
                      m.SetMoneyInCoinBox(510f);
                  })
                  .WaitFor(g => Machine(g).GetCurrentDamageType() == Damage.DAMAGE_TYPE__COIN_BOX_FULL)
                  .Then(g =>
                  {
                      ArcadeMachineEntity m = Machine(g);
                      GameDriver.CloseDialogsAndRunTheSim(g);
                      Assert.False(m.IsActive());
                      Assert.False(m.CanMachineSupportAnAvatar(false, false));
                      // A full box costs nothing to repair, because emptying it is what clears the
                      // state.
                      Assert.Equal(0f, g.CALCULATION_GetCurrentRepairCost(0));
                      // Less than a quarter in a box is not worth emptying.
                      Assert.True(m.IsValidTimeToEmptyCoinBox(false));
                  });
            CloseTheBrokenMachinesWarning(driver);
            // A short hold takes a little out: still full, still off.
            Hold(driver, Keys.Space, 0.05)
                  .Then(g =>
                  {
                      // 0.05 seconds takes too little to bring the box under 500.
                      Assert.True(Machine(g).GetMoneyInCoinBox() >= 500f);
                      Assert.Equal(Damage.DAMAGE_TYPE__COIN_BOX_FULL, Machine(g).GetCurrentDamageType());
                      Assert.False(Machine(g).IsActive());
                  });
            // Four seconds empties the rest. Once the box is under 500 the full-box damage clears
            // and the machine is back in play.
            Hold(driver, Keys.Space, 4)
                  .Then(g =>
                  {
                      ArcadeMachineEntity m = Machine(g);
                      Assert.InRange(m.GetMoneyInCoinBox(), 0f, 1f);
                      Assert.Equal(Damage.DAMAGE_TYPE__INVALID, m.GetCurrentDamageType());
                      Assert.True(m.IsActive());
                      // 0.2 is under a quarter, so emptying is refused.
                      m.SetMoneyInCoinBox(0.2f);
                      Assert.False(m.IsValidTimeToEmptyCoinBox(false));
                  })
                  .Run();
        }

        // Buys a machine through the store's own checks and confirmation, into a free storage cell.
        private static void Buy(ArcadecraftGame g, int storeIndex)
        {
            // BuyMachine returns -1 on failure. The confirmation dialog it leaves open is then
            // disabled by hand.
            Assert.NotEqual(-1, GameDriver.BuyMachine(g, storeIndex));
            g.mConfirmationDialog.Disable();
            GameDriver.CloseDialogsAndRunTheSim(g);
        }

        [Fact]
        public void TheChangeBoyIsHiredAtTwelveMachinesEmptiesFullBoxesIsPaidAndLetGo()
        {
            GameDriver driver = NewArcadeWithAMachine();
            float before = 0;
            driver.Then(g =>
                  {
                      // The starting machine, 8 spawned and 3 bought make 12. The employees option
                      // is still locked at 11 machines and opens at 12.
                      int standUp = GameDriver.FirstStandUpMachineOf(g, 1980);
                      g.Customize_UpgradeArcadesPowerBox(20);
                      for (int i = 0; i < 8; i++) GameDriver.SpawnMachine(g, standUp);
                      g.AddMoney(20000);
                      Buy(g, standUp);
                      Buy(g, standUp);
                      Assert.True(g.IsEmployeesOptionLocked());
                      Buy(g, standUp);
                      Assert.Equal(12, g.mArcadeRoom.mArcadeMachines.Count);
                      Assert.False(g.IsEmployeesOptionLocked());
                      Assert.Equal(0f, g.GetTotalCostOfAllEmployeeSalaryThisMonth());
                  })
                  // Pause menu, EMPLOYEES, the change boy, YES.
                  .OpenPauseMenuRow(2).WaitFor(g => g.IsEmployeesMenuEnabled())
                  .Wait(0.5).Press(Keys.Enter).WaitFor(g => g.IsConfirmationDialogEnabled())
                  .Press(Keys.Down, Keys.Enter).WaitFor(g => g.IsChangeBoyEmployeeEnabled())
                  .Then(g =>
                  {
                      // Hiring puts 800 on this month's salary.
                      Assert.Equal(800f, g.GetTotalCostOfAllEmployeeSalaryThisMonth());
                      GameDriver.CloseDialogsAndRunTheSim(g);
                      Assert.False(g.IsEmployeesMenuEnabled() || g.IsPauseMenuEnabled());
                      Machine(g).SetMoneyInCoinBox(600f);
                      before = g.GetCurrentCurrency();
                  })
                  .WaitFor(g => Machine(g).GetCurrentDamageType() == Damage.DAMAGE_TYPE__COIN_BOX_FULL)
                  .Then(GameDriver.CloseDialogsAndRunTheSim)
                  .WaitFor(g => g.ChangeBoy_IsEmptyingThisMachine(0), 10)
                  .WaitFor(g => !g.ChangeBoy_IsEmptying(), 15)
                  .Then(g =>
                  {
                      Assert.Equal(0f, Machine(g).GetMoneyInCoinBox());
                      Assert.Equal(Damage.DAMAGE_TYPE__INVALID, Machine(g).GetCurrentDamageType());
                      Assert.Equal(before + 600f, g.GetCurrentCurrency(), 1);
                      before = g.GetCurrentCurrency();
                      // Simulating a month ahead moves to month 2. The first month's summary then
                      // holds the salary line checked after Run.
                      GameDriver.RunWithTheDriverSittingOut(g, g.DEBUG_SimAheadOneMonth);
                      Assert.Equal(2, g.GetCurrentMonth());
                      GameDriver.CloseDialogsAndRunTheSim(g);
                      Assert.True(g.SaveGame(GameDriver.OneFrame));
                  })
                  // Let go: pause menu, EMPLOYEES, FIRE, YES.
                  .OpenPauseMenuRow(2).WaitFor(g => g.IsEmployeesMenuEnabled())
                  .Wait(0.5).Press(Keys.Enter).WaitFor(g => g.IsConfirmationDialogEnabled())
                  .Press(Keys.Down, Keys.Enter).WaitFor(g => !g.IsChangeBoyEmployeeEnabled())
                  .Then(g => Assert.False(g.ChangeBoy_IsEmptying()))
                  .Run();

            BinaryReader r = driver.ReadSaveSection("EMPLOYEES");
            // The EMPLOYEES section is the one saved in month 2, before the firing. It holds three
            // flags and then the hire year, 1980.
            Assert.False(r.ReadBoolean());
            Assert.True(r.ReadBoolean());
            Assert.True(r.ReadBoolean());
            Assert.Equal(1980, r.ReadInt32());
            Assert.Contains("Employee Salary: $800.00", SummaryLines(driver, 1));
        }

        [Fact]
        public void TheChangeBoyWaitsFor250OrLessWhenBillsPressAndHisSalaryRisesYearly()
        {
            NewArcadeWithAMachine()
                .Then(g =>
                {
                    ArcadeMachineEntity m = Machine(g);
                    // When bills are covered, the change boy needs 250: 249.75 is refused and 250
                    // is accepted.
                    m.SetMoneyInCoinBox(249.75f);
                    Assert.False(m.IsValidTimeToEmptyCoinBox(true));
                    m.SetMoneyInCoinBox(250f);
                    Assert.True(m.IsValidTimeToEmptyCoinBox(true));
                    // Not while its info panel is open.
                    g.mArcadeRoom.ToggleMachineInfo(GameDriver.OneFrame);
                })
                .WaitFor(g => g.IsMachineInfoEnabled())
                .Then(g =>
                {
                    ArcadeMachineEntity m = Machine(g);
                    Assert.False(m.IsValidTimeToEmptyCoinBox(true));
                    g.mArcadeRoom.ToggleMachineInfo(GameDriver.OneFrame);
                })
                .WaitFor(g => !g.IsMachineInfoEnabled())
                .Then(g =>
                {
                    ArcadeMachineEntity m = Machine(g);
                    // When this month's bills would leave the cash below zero, 50 is enough.
                    m.SetMoneyInCoinBox(50f);
                    Assert.False(m.IsValidTimeToEmptyCoinBox(true));
                    // Subtracting (cash - due + 1) leaves the cash at due - 1, so paying this
                    // month's bills would go below zero, and 50 is now enough.
                    g.SubtractMoney(g.GetCurrentCurrency() - g.mArcadeRoom.CALCULATION_GetTotalCostDueAtTheEndOfThisMonth() + 1);
                    Assert.True(m.IsValidTimeToEmptyCoinBox(true));
                    // In debt, any quarter.
                    m.SetMoneyInCoinBox(0.25f);
                    Assert.False(m.IsValidTimeToEmptyCoinBox(true));
                    // Subtracting (cash + 1) leaves the cash at -1.
                    g.SubtractMoney(g.GetCurrentCurrency() + 1);
                    Assert.True(m.IsValidTimeToEmptyCoinBox(true));
                    // A machine broken otherwise than by a full box is not his.
                    m.HandleDamageToMachine(GameDriver.OneFrame, Damage.DAMAGE_TYPE__MONITOR);
                    GameDriver.CloseDialogsAndRunTheSim(g);
                    Assert.False(m.IsValidTimeToEmptyCoinBox(true));

                    // 800 a month, 50 more for each year since the hire; nothing once let go and a month has begun.
                    g.mEmployeesMenu.HireChangeBoyConfirmed(GameDriver.OneFrame);
                    GameDriver.CloseDialogsAndRunTheSim(g);
                    Assert.Equal(800f, g.GetTotalCostOfAllEmployeeSalaryThisMonth());
                    // Two years on, the salary is 800 + 2 * 50 = 900.
                    g.SetCurrentYear(g.GetCurrentYear() + 2);
                    Assert.Equal(900f, g.GetTotalCostOfAllEmployeeSalaryThisMonth());
                    g.mEmployeesMenu.FireChangeBoyConfirmed(GameDriver.OneFrame);
                    GameDriver.CloseDialogsAndRunTheSim(g);
                    // Firing leaves this month's 900 owed. Only the next month's start clears it
                    // to 0.
                    Assert.Equal(900f, g.GetTotalCostOfAllEmployeeSalaryThisMonth());
                    g.mEmployeesMenu.NewMonthStarting(GameDriver.OneFrame);
                    Assert.Equal(0f, g.GetTotalCostOfAllEmployeeSalaryThisMonth());
                })
                .Run();
        }
    }
}
