/*
 * Exercises the machine store and the floor editor: buying, placing, rotating and selling through
 * key presses, then reading the save, plus the store's pricing and refusal rules and the drop
 * rules for walls, the washroom and sequels. Tests chain driver steps and end with Run. Machines
 * and prices captured in one Then step are reused by later ones. Some checks call
 * GameDriver.BuyMachine and the store's CALCULATION methods directly to test rules without key
 * navigation. The explosion particle count, reached through reflection, marks when a drop has
 * started and finished.
 */
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;

namespace Arcadecraft.Tests
{
    public class StoreTests
    {
        private static int ExplosionParticles(ArcadecraftGame g)
        {
            // The particle system is fetched by field name and its count by property name through
            // reflection, so renaming either breaks this helper at run time rather than at compile
            // time.
            object explosion = GameDriver.FieldValue(g, "mcExplosionParticleSystem");
            return (int)explosion.GetType().GetProperty("NumberOfActiveParticles").GetValue(explosion);
        }

        [Fact]
        public void BuyTwoPlaceOneRotatedSellTheOtherAndSave()
        {
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            string title = null;
            float price = 0;
            driver.BuyTheStoresFirstMachine(1);
            driver.Then(g =>
            {
                title = g.mArcadeRoom.mArcadeMachines[0].GetFakeGameTitle_FIXED();
                price = g.GetCurrentPurchasePrice(g.GetArcadeMachineStoreIndex_FromGameTitle(title));
                // A new game starts with 12000; after one purchase the cash is exactly that less
                // the store's current price for the title.
                Assert.Equal(12000 - price, g.GetCurrentCurrency());
            });
            driver.BuyTheStoresFirstMachine(2);
            driver.Then(g => Assert.Equal(12000 - 2 * price, g.GetCurrentCurrency()));
            ArcadeMachineEntity first = null, second = null;
            driver.Then(g =>
            {
                first = g.mArcadeRoom.mArcadeMachines[0];
                second = g.mArcadeRoom.mArcadeMachines[1];
                // Both new machines land in the storage room, not on the floor.
                Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(0));
                Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(1));
            });
            // Pick the first up from the storage room, carry it to (4,6), turn it clockwise and drop it there.
            driver.MoveGridSelectorTo(g => GameDriver.GridCellOf(first));
            driver.Press(XnaKeys.Enter).WaitFor(g => g.mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE);
            driver.MoveGridSelectorTo(g => new Point(4, 6)).Press(XnaKeys.E);
            // There is no explosion while the machine is only carried; it starts once the machine
            // is dropped.
            driver.Then(g => Assert.Equal(0, ExplosionParticles(g)));
            // Waits within the given limits for the drop's explosion to start and then to end, so
            // the placement has settled before the checks.
            driver.Press(XnaKeys.Enter).WaitFor(g => ExplosionParticles(g) > 0, 2).WaitFor(g => ExplosionParticles(g) == 0, 10);
            driver.Then(g =>
            {
                Assert.Equal(ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE, g.mArcadeRoom.mState);
                // Grid height is the row (4) and width the column (6), matching Point(4, 6); one
                // press of E left the rotation at 270.
                Assert.Equal(4, first.GetCurrentGridHeightPosition());
                Assert.Equal(6, first.GetCurrentGridWidthPosition());
                Assert.Equal(270f, first.GetRotation());
                Assert.True(first.IsActive());
            });
            driver.SettleInTheArcade();
            // Sell the second from the machine info's SELL row, with YES.
            float sellPrice = 0;
            driver.MoveGridSelectorTo(g => GameDriver.GridCellOf(second));
            // The sell price is captured before the sale, while the machine still belongs to the
            // arcade.
            driver.Then(g => sellPrice = g.CALCULATION_GetCurrentSellPrice(second));
            driver.PressUntil(XnaKeys.Tab, g => g.IsMachineInfoEnabled()).Wait(1);
            driver.Press(XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.IsConfirmationDialogEnabled()).Press(XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.mArcadeRoom.mArcadeMachines.Count == 1);
            driver.PressUntil(XnaKeys.Escape, GameDriver.IsInTheArcadeWithNothingOpen);
            driver.Then(g =>
            {
                Assert.Same(first, g.mArcadeRoom.mArcadeMachines[0]);
                // A machine sells for half its purchase price; for example, 2750 paid gives 1375.
                Assert.Equal(price / 2, sellPrice);
                Assert.Equal(12000 - 2 * price + sellPrice, g.GetCurrentCurrency());
            });
            // SAVE GAME from the pause menu.
            driver.OpenPauseMenuRow(6);
            // The message dialog appearing after SAVE GAME is taken as the sign that the save has
            // finished.
            driver.WaitFor(g => g.IsMessageDialogEnabled());
            driver.Run();

            byte[] save = File.ReadAllBytes(driver.SaveFile("ArcadeGame.txt"));
            using (BinaryReader reader = new BinaryReader(new MemoryStream(save)))
            {
                // Fields are found by searching for their tags, so the test doesn't depend on the
                // layout before them.
                reader.BaseStream.Position = GameDriver.PositionAfterSaveTag(save, "CURRENCY");
                Assert.Equal(12000 - 2 * price + sellPrice, reader.ReadSingle());
                reader.BaseStream.Position = GameDriver.PositionAfterSaveTag(save, "ARCADE_ROOM");
                // Position is read before ReadInt32 advances it, so the +4 steps over the length
                // field itself and the length then skips that many bytes. Next come an int that
                // must be 1, the title, the two grid coordinates and the rotation.
                reader.BaseStream.Position += 4 + reader.ReadInt32();
                Assert.Equal(1, reader.ReadInt32());
                Assert.Equal(title, reader.ReadString());
                Assert.Equal(4, reader.ReadInt32());
                Assert.Equal(6, reader.ReadInt32());
                Assert.Equal(270f, reader.ReadSingle());
            }
            // Summary lines are stored as strings, so decoding the whole save as UTF-8 is enough
            // to find them.
            string text = Encoding.UTF8.GetString(save);
            Assert.Contains("Bought '" + title + "' for $" + price.ToString("0,0.00"), text);
            Assert.Contains("Sold '" + title + "' for $" + sellPrice.ToString("0,0.00"), text);
        }

        [Fact]
        public void StorePricesByAgeAndRefusesWhatCostsTooMuchOrHasNoRoom()
        {
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            driver.Then(g =>
            {
                int index = GameDriver.MachinesOnSaleToday(g)[0];
                ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(index);
                // A month's depreciation is (NEW - OLDEST) / life off the current price, down to OLDEST; locked
                // machines keep theirs. The price asked is rounded up to the next $250.
                ArcadeMachineDefinition old = new ArcadeMachineDefinition { mReleaseYear = 1979, mReleaseMonth_Jostled = 1, mDefaulLifeOfMachine = 24,
                    mDefaultPurchasePriceNEW = 3000, mDefaultPurchasePriceOLDEST = 600, mCurrentPurchasePrice = 3000 };
                // With NEW 3000, OLDEST 600 and a 24-month life, (3000 - 600) / 24 = 100 comes
                // off, giving 2900.
                Assert.Equal(2900f, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(old));
                old.mCurrentPurchasePrice = 650;
                // 650 - 100 would fall below 600, so the price stops at OLDEST.
                Assert.Equal(600f, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(old));
                old.mMachineIsLocked = true;
                Assert.Equal(650f, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(old));
                Assert.Equal(d.mCurrentPurchasePrice, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(d));
                float listed = d.mCurrentPurchasePrice;
                g.mStoreManager.SetCurrentPurchasePrice(index, 2610);
                // 2610 rounds up to 2750 and 2001 rounds up to 2250, each the next multiple of
                // 250.
                Assert.Equal(2750f, g.GetCurrentPurchasePrice(index));
                g.mStoreManager.SetCurrentPurchasePrice(index, 2001);
                Assert.Equal(2250f, g.GetCurrentPurchasePrice(index));
                g.mStoreManager.SetCurrentPurchasePrice(index, listed);
                float price = g.GetCurrentPurchasePrice(index);

                // Too little money: refused with the game's message, nothing bought.
                g.SetCurrentCurrency(price - 1);
                // BuyMachine returns -1 on a refusal and otherwise the new machine's index.
                Assert.Equal(-1, GameDriver.BuyMachine(g, index));
                Assert.Equal("You don't have enough money\nto buy this machine.", GameDriver.CurrentMessage(g));
                // Cash one short of the price is left untouched.
                Assert.Equal(price - 1, g.GetCurrentCurrency());
                Assert.Empty(g.mArcadeRoom.mArcadeMachines);
                g.DisableMessageDialog(new GameTime());

                // The storage room holds four one-cell machines; the fifth is refused for space.
                g.SetCurrentCurrency(10 * price);
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(i, GameDriver.BuyMachine(g, index));
                    Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(i));
                }
                // Ten prices buy four machines and leave six.
                Assert.Equal(6 * price, g.GetCurrentCurrency());
                // Purchases may leave message dialogs open; up to five are closed so that the
                // message read next belongs to the refused fifth purchase.
                for (int i = 0; i < 5 && g.IsMessageDialogEnabled(); i++) g.DisableMessageDialog(new GameTime());
                Assert.Equal(-1, GameDriver.BuyMachine(g, index));
                Assert.StartsWith("You don't have enough space in your\nstorage room", GameDriver.CurrentMessage(g));
                Assert.Equal(6 * price, g.GetCurrentCurrency());
                Assert.Equal(4, g.mArcadeRoom.mArcadeMachines.Count);
            });
            driver.Run();
        }

        [Fact]
        public void DropRulesWallsMachinesWashroomAndSequels()
        {
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            int a = -1, b = -1;
            ArcadeMachineEntity first = null, second = null;
            driver.Then(g =>
            {
                // Searches today's sale list for two different indexes whose titles share a sequel
                // code other than -1; the a == -1 test keeps the first pair found.
                int[] sale = GameDriver.MachinesOnSaleToday(g);
                // Two different titles of one sequel code.
                foreach (int i in sale)
                    foreach (int j in sale)
                        if (a == -1 && i != j && g.GetArcadeMachine_FromStoreIndex(i).mSequelCode != -1 && g.GetArcadeMachine_FromStoreIndex(i).mSequelCode == g.GetArcadeMachine_FromStoreIndex(j).mSequelCode) { a = i; b = j; }
                // Fails if today's sale list holds no such pair.
                Assert.NotEqual(-1, a);
                first = g.mArcadeRoom.mArcadeMachines[GameDriver.BuyMachine(g, a)];
                second = g.mArcadeRoom.mArcadeMachines[GameDriver.BuyMachine(g, b)];
            });
            driver.SettleInTheArcade();
            // The first goes onto the washroom square (2,2): it may stand there, but the washroom is blocked.
            driver.MoveGridSelectorTo(g => GameDriver.GridCellOf(first)).Press(XnaKeys.Enter);
            driver.MoveGridSelectorTo(g => new Point(g.mEnvironmentManager.WASHROOM_GRID_POSTION__HEIGHT, g.mEnvironmentManager.WASHROOM_GRID_POSTION__WIDTH)).Press(XnaKeys.Enter);
            driver.Then(g => Assert.Equal(first.GetMachineIndex(), g.GetMachineIndexOnWashroomSquare()));
            driver.SettleInTheArcade();
            // Carrying the second, the selector won't go into a wall (1,1) nor onto the first (2,2).
            driver.MoveGridSelectorTo(g => GameDriver.GridCellOf(second)).Press(XnaKeys.Enter);
            driver.MoveGridSelectorTo(g => new Point(2, 1)).Press(XnaKeys.Up, XnaKeys.Right);
            // From (2,1), Up would enter the wall at (1,1) and Right would reach the first machine
            // at (2,2); neither press moves the selector.
            driver.Then(g => Assert.Equal(new Point(2, 1), new Point(g.GetCurrentGridHeightPosition(), g.GetCurrentGridWidthPosition())));
            // Dropped beside it, the two sequels group, and the popularity shockwave runs.
            driver.Press(XnaKeys.Enter).WaitFor(g => second.GetNumSequelMachinesBesideUs() > 0, 5);
            driver.Then(g =>
            {
                Assert.True(first.GetNumSequelMachinesBesideUs() > 0);
                // Grouped sequels carry one shared group code.
                Assert.Equal(first.GetMachinesUniqueGroupCode(), second.GetMachinesUniqueGroupCode());
            });
            driver.Run();
        }
    }
}
