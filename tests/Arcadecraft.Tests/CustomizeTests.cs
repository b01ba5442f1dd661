/*
 * Buys arcade customizations through the game's own key handling and checks the money, ownership,
 * floor limits and saved state that follow. Each test builds a chain of steps on a GameDriver and
 * ends with driver.Run(). The steps are key presses gated by conditions on the game, waits, and
 * Then callbacks that assert. NewArcade, OpenItem and Buy are the shared building blocks: OpenItem
 * walks the pause menu to one item of one option, and Buy adds the confirmation and waits for the
 * money to drop. A new arcade holds 12000, which the seasonal test asserts and every money figure
 * below is counted down from.
 */
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;
using Chapters = Arcadecraft.ArcadecraftGame.eBookKeeperChapters;
using Options = Arcadecraft.CustomizeArcade.eCustomizeOptions;

namespace Arcadecraft.Tests
{
    // Customizing the arcade from the pause menu: each kind of item bought with keys through the
    // CUSTOMIZE screen and its confirmation, with the rules the purchases rest on.
    public class CustomizeTests
    {
        /// <summary>
        /// Everything the purchase asserts inspect hangs off the store manager's CustomizeArcade,
        /// and Option reads through it.
        /// </summary>
        private static CustomizeArcade Customize(ArcadecraftGame g) { return g.mStoreManager.mCustomizeArcade; }

        // The state of one kind of item ("Pillars", "Power", "Seasonal", ...) as its part of CustomizeArcade keeps it.
        private static CustomizeArcade.tCustomizeOptionInfo Option(ArcadecraftGame g, string part)
        {
            // Two reflective reads: for part "Pillars", the field mPillars of CustomizeArcade,
            // then mCustomizeOption_Pillars on that object, so any new part must follow both
            // naming patterns.
            return GameDriver.FieldValue<CustomizeArcade.tCustomizeOptionInfo>(GameDriver.FieldValue(Customize(g), "m" + part), "mCustomizeOption_" + part);
        }

        // A new arcade through the game's own transition from the main menu, its opening pages closed.
        private static GameDriver NewArcade(GameDriver driver)
        {
            // The dialogs are closed only once IsFadingToBlack has turned false.
            return driver.EnterANewArcade("CUSTOM").WaitFor(g => !g.IsFadingToBlack()).Then(GameDriver.CloseDialogs);
        }

        // Escape → pause menu → CUSTOMIZE → the kind of item → the item grid, with the cursor on the item.
        private static GameDriver OpenItem(GameDriver driver, Options option, int item)
        {
            // Each move is tied to a state the game reports, not to a count of key presses.
            driver.PressUntil(XnaKeys.Escape, g => g.IsPauseMenuEnabled());
            // Row 1 of the pause menu is CUSTOMIZE.
            driver.PressUntil(XnaKeys.Down, g => g.mPauseMenu.mCurrentPauseMenuLineSelected == 1);
            driver.PressUntil(XnaKeys.Enter, g => g.IsCustomizeArcadeMenuSelectionActive());
            driver.PressUntil(XnaKeys.Down, g => Customize(g).mCurrentCustomize_Option == option);
            driver.PressUntil(XnaKeys.Enter, g => g.IsCustomizeArcadeItemSelectionActive());
            return driver.PressUntil(XnaKeys.Right, g => Customize(g).mCurrentCustomize_Item == item);
        }

        // Opens the item and buys it: Enter, then YES (Down, Enter) in the confirmation.
        private static GameDriver Buy(GameDriver driver, Options option, int item)
        {
            // before holds the money with the cursor on the item, and the final wait compares
            // against it. Buy therefore ends only for an item that costs something; an owned item
            // never lowers the money, which is why the tests pick those with OpenItem and Enter
            // instead.
            float before = 0;
            OpenItem(driver, option, item).Then(g => before = g.GetCurrentCurrency());
            driver.PressUntil(XnaKeys.Enter, g => g.IsConfirmationDialogEnabled());
            driver.Press(XnaKeys.Down, XnaKeys.Enter);
            // The wait needs both the lower money and a closed CUSTOMIZE screen; 10 is the limit
            // passed to WaitFor.
            return driver.WaitFor(g => g.GetCurrentCurrency() < before && !g.IsCustomizeArcadeEnabled(), 10);
        }

        [Fact]
        public void PillarsAndPowerBoughtWithKeysAreSavedWithMoneyOwnershipAndTheFloorLimit()
        {
            GameDriver driver = NewArcade(GameDriver.Create());
            // Pillar item 1 costs 1000: 12000 - 1000 = 11000, and it becomes both owned and the
            // chosen pillar.
            Buy(driver, Options.CUSTOMIZE_OPTIONS__PILLARS, 1).Then(g =>
            {
                Assert.Equal(11000f, g.GetCurrentCurrency());
                Assert.Equal(1, Option(g, "Pillars").mCurrentCustomizedItemChosen);
                Assert.True(Option(g, "Pillars").mItems[1].mUserOwnsItem);
                Assert.Equal(Chapters.BOOKKEEPER_CHAPTER__INITIAL_CUSTOMIZE_PURCHASE, g.mBookKeeper.GetCurrentChapter());
                GameDriver.CloseDialogs(g);
                // Pillars leave the floor limit at its starting 10.
                Assert.Equal(10, g.mArcadeRoom.GetMaxMachinesAllowedOnFloor());
            });
            Buy(driver, Options.CUSTOMIZE_OPTIONS__POWER, 1).Then(g =>
            {
                // Power box item 1 costs 5000 (11000 - 5000 = 6000) and raises the floor limit
                // from 10 to 20.
                Assert.Equal(6000f, g.GetCurrentCurrency());
                Assert.Equal(20, g.mArcadeRoom.GetMaxMachinesAllowedOnFloor());
                Assert.Equal(Chapters.BOOKKEEPER_CHAPTER__POWER_BOX_UPGRADED, g.mBookKeeper.GetCurrentChapter());
                // The second box opens up at the higher price.
                Assert.False(Option(g, "Power").mItems[2].mItemIsLocked);
                Assert.Equal(10000f, Option(g, "Power").mCost);
                GameDriver.CloseDialogs(g);
            });
            // SAVE GAME is the pause menu's row 6.
            driver.PressUntil(XnaKeys.Escape, g => g.IsPauseMenuEnabled());
            driver.PressUntil(XnaKeys.Down, g => g.mPauseMenu.mCurrentPauseMenuLineSelected == 6);
            // The message dialog is taken as the sign that the save is written and the file can be
            // read.
            driver.PressUntil(XnaKeys.Enter, g => g.IsMessageDialogEnabled()).Then(g =>
            {
                // The saved file read back by the game's own loaders, over a reset arcade.
                byte[] data = File.ReadAllBytes(driver.SaveFile("ArcadeGame.txt"));
                string text = Encoding.UTF8.GetString(data);
                // The same bytes are searched as UTF-8 text for the purchase log lines and are
                // read below as binary sections.
                Assert.Contains("Bought 'Orange Pillars' for $1,000.00", text);
                Assert.Contains("Bought 'Power Box Upgrade' for $5,000.00", text);
                // Items are reset and the power box is put back to 10 before each load, so the 20
                // seen after each Serialize comes from that load.
                g.DisableAndResetAllCustomizedItems_ExceptSeasonal();
                g.Customize_UpgradeArcadesPowerBox(10);
                Assert.True(g.mArcadeRoom.Serialize(At(data, "ARCADE_ROOM"), null, "1.1"));
                Assert.Equal(20, g.mArcadeRoom.GetMaxMachinesAllowedOnFloor());
                g.Customize_UpgradeArcadesPowerBox(10);
                // Pillar ownership is still cleared here, so the room load did not restore it. The
                // CUSTOMIZE_ARCADE load that follows brings back pillar item 1 as owned and
                // chosen, the owned power box and the limit of 20.
                Assert.False(Option(g, "Pillars").mItems[1].mUserOwnsItem);
                Assert.True(Customize(g).Serialize(GameDriver.OneFrame, At(data, "CUSTOMIZE_ARCADE"), null, "1.1"));
                Assert.Equal(1, Option(g, "Pillars").mCurrentCustomizedItemChosen);
                Assert.True(Option(g, "Pillars").mItems[1].mUserOwnsItem);
                Assert.True(Option(g, "Power").mItems[1].mUserOwnsItem);
                Assert.Equal(20, g.mArcadeRoom.GetMaxMachinesAllowedOnFloor());
            });
            driver.Run();
        }

        // A reader on the saved file at the section's tag, as the game's loader meets it.
        private static BinaryReader At(byte[] data, string tag)
        {
            BinaryReader reader = GameDriver.SaveSection(data, tag);
            // Steps back from where SaveSection leaves the reader by 1 + tag.Length bytes, 12 for
            // "ARCADE_ROOM". That is one length byte plus one byte per character, the layout of a
            // BinaryWriter string of ASCII under 128 characters, so it holds only for such tags.
            reader.BaseStream.Position -= 1 + tag.Length;
            return reader;
        }

        [Fact]
        public void FloorsWallsGraphicsAndNeonAreBoughtOnceAndOwnedItemsAreFree()
        {
            GameDriver driver = NewArcade(GameDriver.Create());
            // The four looks, their part names for Option and their prices line up by index: neon
            // costs 4000, the rest 2000 each.
            Options[] looks = { Options.CUSTOMIZE_OPTIONS__FLOORS, Options.CUSTOMIZE_OPTIONS__WALLS, Options.CUSTOMIZE_OPTIONS__GRAPHICS, Options.CUSTOMIZE_OPTIONS__NEON };
            string[] parts = { "Floors", "Walls", "Graphics", "Neon" };
            float[] costs = { 2000f, 2000f, 2000f, 4000f };
            float money = 0;
            // 12000 + 10000 = 22000, enough for the four looks (10000) and a pillar (1000). money
            // is captured by every lambda, so each step sees what the one before left.
            driver.Then(g => { g.AddMoney(10000f); money = g.GetCurrentCurrency(); });
            for (int i = 0; i < looks.Length; i++)
            {
                // k is a fresh copy on each pass. The lambdas would otherwise share the single
                // loop variable i, and any step run after the loop would read 4, past the arrays'
                // end.
                int k = i;
                Buy(driver, looks[k], 2).Then(g =>
                {
                    money -= costs[k];
                    Assert.Equal(money, g.GetCurrentCurrency());
                    Assert.Equal(2, Option(g, parts[k]).mCurrentCustomizedItemChosen);
                    Assert.True(Option(g, parts[k]).mItems[2].mUserOwnsItem);
                    GameDriver.CloseDialogs(g);
                });
            }
            // With the four looks but no pillar the check is false; pillar item 3 for 1000 (12000
            // to 11000) turns it true.
            driver.Then(g => Assert.True(g.DoesUserOwnAtLeastOneOfEachCustomizedItem() == false));
            Buy(driver, Options.CUSTOMIZE_OPTIONS__PILLARS, 3).Then(g =>
            {
                money -= 1000f;
                Assert.True(g.DoesUserOwnAtLeastOneOfEachCustomizedItem());
                GameDriver.CloseDialogs(g);
            });

            // An owned floor is chosen again with no confirmation and no cost; the menu closes.
            OpenItem(driver, Options.CUSTOMIZE_OPTIONS__FLOORS, 0);
            driver.PressUntil(XnaKeys.Enter, g => !g.IsCustomizeArcadeEnabled()).Then(g =>
            {
                Assert.False(g.IsConfirmationDialogEnabled());
                Assert.Equal(money, g.GetCurrentCurrency());
                // Picking floor item 0 leaves the chosen index at -1, while item 2 stays owned.
                Assert.Equal(-1, Option(g, "Floors").mCurrentCustomizedItemChosen);
                Assert.True(Option(g, "Floors").mItems[2].mUserOwnsItem);
            });
            // Choosing the owned item 2 again makes it the chosen floor, again at no cost.
            OpenItem(driver, Options.CUSTOMIZE_OPTIONS__FLOORS, 2);
            driver.PressUntil(XnaKeys.Enter, g => !g.IsCustomizeArcadeEnabled()).Then(g =>
            {
                Assert.Equal(money, g.GetCurrentCurrency());
                Assert.Equal(2, Option(g, "Floors").mCurrentCustomizedItemChosen);
            });

            // Too little money: a message, no confirmation, nothing taken or owned.
            driver.Then(g => { GameDriver.CloseDialogs(g); g.SubtractMoney(g.GetCurrentCurrency() - 1500f); });
            // The step before leaves exactly 1500 (11000 minus 9500), too little for wall item 3,
            // as the message and the unchanged 1500 show.
            OpenItem(driver, Options.CUSTOMIZE_OPTIONS__WALLS, 3);
            driver.PressUntil(XnaKeys.Enter, g => g.IsMessageDialogEnabled()).Then(g =>
            {
                Assert.False(g.IsConfirmationDialogEnabled());
                Assert.Equal(1500f, g.GetCurrentCurrency());
                Assert.False(Option(g, "Walls").mItems[3].mUserOwnsItem);
            });
            driver.Run();
        }

        [Fact]
        public void SeasonalItemsFollowTheirDatesAndTheTreeIsAMachineInTheRoom()
        {
            GameDriver driver = NewArcade(GameDriver.Create());
            // In January both seasonal items are locked: Enter on the tree buys nothing.
            OpenItem(driver, Options.CUSTOMIZE_OPTIONS__SEASONAL, 1).Then(g =>
            {
                Assert.True(Option(g, "Seasonal").mItems[0].mItemIsLocked);
                Assert.True(Option(g, "Seasonal").mItems[1].mItemIsLocked);
            });
            // A single Enter, not a wait on a state, since the locked tree must bring up no
            // confirmation; the money stays at the new arcade's 12000.
            driver.Press(XnaKeys.Enter).Then(g =>
            {
                Assert.False(g.IsConfirmationDialogEnabled());
                Assert.Equal(12000f, g.GetCurrentCurrency());
            });
            // Escape repeats until both CUSTOMIZE and the pause menu are closed.
            driver.PressUntil(XnaKeys.Escape, g => !g.IsCustomizeArcadeEnabled() && !g.IsPauseMenuEnabled());

            // October: the pumpkin.
            driver.Then(g => { g.SetCurrentMonth(10); g.SetCurrentDay(1); });
            // October 1 unlocks the pumpkin, item 0, bought for 1000: 12000 - 1000 = 11000.
            Buy(driver, Options.CUSTOMIZE_OPTIONS__SEASONAL, 0).Then(g =>
            {
                Assert.Equal(11000f, g.GetCurrentCurrency());
                Assert.True(Option(g, "Seasonal").mItems[0].mUserOwnsItem);
                GameDriver.CloseDialogs(g);
            });

            // November 15: the Christmas tree, delivered to the storage room as a machine, paid once.
            driver.Then(g => { g.SetCurrentMonth(11); g.SetCurrentDay(15); });
            // The tree (item 1) costs 1000 (11000 - 1000 = 10000). WaitFor, with 10 as its limit,
            // holds until it appears as the room's only machine, index 0, in the storage room.
            Buy(driver, Options.CUSTOMIZE_OPTIONS__SEASONAL, 1)
                .WaitFor(g => g.mArcadeRoom.mArcadeMachines.Count == 1, 10)
                .Then(g =>
                {
                    Assert.Equal("Christmas Tree", g.mArcadeRoom.mArcadeMachines[0].GetFakeGameTitle_FIXED());
                    Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(0));
                    Assert.Equal(10000f, g.GetCurrentCurrency());
                    Assert.True(Option(g, "Seasonal").mItems[1].mUserOwnsItem);
                });
            driver.Run();
        }

        [Fact]
        public void ThePowerBoxSetsHowManyMachinesTheFloorMayHold()
        {
            GameDriver driver = NewArcade(GameDriver.Create());
            // The count of machines on the floor is a private field, set directly through
            // reflection so the limit can be probed without placing machines.
            FieldInfo onFloor = typeof(ArcadeRoom).GetField("mNumMachinesOnFloor_ExcludingStorageRoom", BindingFlags.NonPublic | BindingFlags.Instance);
            driver.Then(g =>
            {
                // With the limit at 10, a count of 9 leaves room for one more and a count of 10
                // does not.
                onFloor.SetValue(g.mArcadeRoom, 9);
                Assert.True(g.CanArcadeSupportAnotherMachine());
                onFloor.SetValue(g.mArcadeRoom, 10);
                Assert.False(g.CanArcadeSupportAnotherMachine());
            });
            Buy(driver, Options.CUSTOMIZE_OPTIONS__POWER, 1).Then(g =>
            {
                // After power item 1 (12000 - 5000 = 7000) the limit is 20: the count of 10 set
                // earlier now leaves room, and 20 does not.
                Assert.True(g.CanArcadeSupportAnotherMachine());
                onFloor.SetValue(g.mArcadeRoom, 20);
                Assert.False(g.CanArcadeSupportAnotherMachine());
                GameDriver.CloseDialogs(g);
                // 7000 + 10000 = 17000, enough for power item 2 at 10000.
                g.AddMoney(10000f);
            });
            Buy(driver, Options.CUSTOMIZE_OPTIONS__POWER, 2).Then(g =>
            {
                // 17000 - 10000 = 7000. The limit rises to 30, so the count of 20 still set leaves
                // room.
                Assert.Equal(7000f, g.GetCurrentCurrency());
                Assert.Equal(30, g.mArcadeRoom.GetMaxMachinesAllowedOnFloor());
                Assert.True(g.CanArcadeSupportAnotherMachine());
            });
            driver.Run();
        }
    }
}
