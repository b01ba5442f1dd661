using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;

namespace Arcadecraft.Tests
{
    public class StoreTests
    {
        // Presses the key every half second until the game reaches the condition.
        private static GameDriver Spam(GameDriver driver, XnaKeys key, Func<ArcadecraftGame, bool> condition, double seconds = 30)
        {
            int last = 0;
            return driver.WaitFor(g =>
            {
                if (condition(g)) return true;
                if (Environment.TickCount - last >= 500) { last = Environment.TickCount; Send(g, key); }
                return false;
            }, seconds);
        }

        private static void Send(ArcadecraftGame game, XnaKeys key)
        {
            Form form = (Form)Control.FromHandle(game.Window.Handle);
            KeyEventArgs args = new KeyEventArgs((Keys)(int)key);
            form.BeginInvoke((Action)(() =>
            {
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
            }));
        }

        private static bool InArcade(ArcadecraftGame g)
        {
            return g.GetGameState() == Actions.GAMESTATE_GAME && !g.IsBookKeeperDialogEnabled() && !g.IsMessageDialogEnabled()
                && !g.IsConfirmationDialogEnabled() && !g.IsFadingToBlack() && !g.IsPauseMenuEnabled() && !g.IsStoreMenuActive();
        }

        // A new game from the main menu with Enter through character select (Down for YES), the year slate,
        // the book-keeper's pages and the name entry, until the arcade is free of dialogs.
        private static GameDriver NewGame()
        {
            GameDriver driver = GameDriver.Create();
            driver.WaitFor(g => g.GetGameState() == Actions.GAMESTATE_PRESS_START_SCREEN);
            Spam(driver, XnaKeys.Enter, g => g.GetGameState() == Actions.GAMESTATE_MAIN_MENU);
            Spam(driver, XnaKeys.Enter, g => g.IsConfirmationDialogEnabled());
            driver.Press(XnaKeys.Down, XnaKeys.Enter);
            Spam(driver, XnaKeys.Enter, InArcade, 60).Wait(1);
            return Spam(driver, XnaKeys.Enter, InArcade, 30);
        }

        // Moves the grid selector with the arrow keys (front-wall camera: Up is a lower height, Right a
        // higher width) along a shortest way over the cells the selector may enter, until it stands on the cell.
        private static GameDriver MoveTo(GameDriver driver, Func<ArcadecraftGame, Point> cell)
        {
            int last = 0;
            return driver.WaitFor(g =>
            {
                Point target = cell(g), at = new Point(g.GetCurrentGridHeightPosition(), g.GetCurrentGridWidthPosition());
                if (at == target) return true;
                if (Environment.TickCount - last < 300) return false;
                last = Environment.TickCount;
                Point next = NextStep(g, at, target);
                Send(g, next.X < at.X ? XnaKeys.Up : next.X > at.X ? XnaKeys.Down : next.Y < at.Y ? XnaKeys.Left : XnaKeys.Right);
                return false;
            }, 20);
        }

        private static Point NextStep(ArcadecraftGame g, Point from, Point to)
        {
            bool carrying = g.mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE;
            System.Collections.Generic.Dictionary<Point, Point> cameFrom = new System.Collections.Generic.Dictionary<Point, Point>();
            System.Collections.Generic.Queue<Point> queue = new System.Collections.Generic.Queue<Point>();
            queue.Enqueue(to);
            cameFrom[to] = to;
            while (queue.Count > 0)
            {
                Point p = queue.Dequeue();
                foreach (Point n in new[] { new Point(p.X - 1, p.Y), new Point(p.X + 1, p.Y), new Point(p.X, p.Y - 1), new Point(p.X, p.Y + 1) })
                {
                    if (n == from) return p;
                    if (!cameFrom.ContainsKey(n) && g.mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable(n.X, n.Y, carrying, true, false))
                    {
                        cameFrom[n] = p;
                        queue.Enqueue(n);
                    }
                }
            }
            throw new InvalidOperationException("no way from " + from + " to " + to);
        }

        // Enter through the dialogs a step brings up (tutorial pages, the storage room's message).
        private static GameDriver Settle(GameDriver driver)
        {
            driver.Wait(1);
            Spam(driver, XnaKeys.Enter, InArcade).Wait(1);
            return Spam(driver, XnaKeys.Enter, InArcade);
        }

        private static Point Cell(ArcadeMachineEntity machine)
        {
            return new Point(machine.GetCurrentGridHeightPosition(), machine.GetCurrentGridWidthPosition());
        }

        private static int ExplosionParticles(ArcadecraftGame g)
        {
            object explosion = typeof(ArcadecraftGame).GetField("mcExplosionParticleSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);
            return (int)explosion.GetType().GetProperty("NumberOfActiveParticles").GetValue(explosion);
        }

        private static GameDriver BuyFirstMachine(GameDriver driver, int count)
        {
            Spam(driver, XnaKeys.Escape, g => g.IsPauseMenuEnabled());
            Spam(driver, XnaKeys.Enter, g => g.IsStoreMenuActive());
            Spam(driver, XnaKeys.Enter, g => g.mStoreManager.IsManufacturersGamesActive());
            Spam(driver, XnaKeys.Enter, g => g.IsConfirmationDialogEnabled());
            driver.Press(XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.mArcadeRoom.mArcadeMachines.Count == count);
            return Spam(driver, XnaKeys.Escape, InArcade);
        }

        [Fact]
        public void BuyTwoPlaceOneRotatedSellTheOtherAndSave()
        {
            GameDriver driver = NewGame();
            string title = null;
            float price = 0;
            BuyFirstMachine(driver, 1);
            driver.Then(g =>
            {
                title = g.mArcadeRoom.mArcadeMachines[0].GetFakeGameTitle_FIXED();
                price = g.GetCurrentPurchasePrice(g.GetArcadeMachineStoreIndex_FromGameTitle(title));
                Assert.Equal(12000 - price, g.GetCurrentCurrency());
            });
            BuyFirstMachine(driver, 2);
            driver.Then(g => Assert.Equal(12000 - 2 * price, g.GetCurrentCurrency()));
            ArcadeMachineEntity first = null, second = null;
            driver.Then(g =>
            {
                first = g.mArcadeRoom.mArcadeMachines[0];
                second = g.mArcadeRoom.mArcadeMachines[1];
                Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(0));
                Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(1));
            });
            // Pick the first up from the storage room, carry it to (4,6), turn it clockwise and drop it there.
            MoveTo(driver, g => Cell(first));
            driver.Press(XnaKeys.Enter).WaitFor(g => g.mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE);
            MoveTo(driver, g => new Point(4, 6)).Press(XnaKeys.E);
            driver.Then(g => Assert.Equal(0, ExplosionParticles(g)));
            driver.Press(XnaKeys.Enter).WaitFor(g => ExplosionParticles(g) > 0, 2).WaitFor(g => ExplosionParticles(g) == 0, 10);
            driver.Then(g =>
            {
                Assert.Equal(ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE, g.mArcadeRoom.mState);
                Assert.Equal(4, first.GetCurrentGridHeightPosition());
                Assert.Equal(6, first.GetCurrentGridWidthPosition());
                Assert.Equal(270f, first.GetRotation());
                Assert.True(first.IsActive());
            });
            Settle(driver);
            // Sell the second from the machine info's SELL row, with YES.
            float sellPrice = 0;
            MoveTo(driver, g => Cell(second));
            driver.Then(g => sellPrice = g.CALCULATION_GetCurrentSellPrice(second));
            Spam(driver, XnaKeys.Tab, g => g.IsMachineInfoEnabled()).Wait(1);
            driver.Press(XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.IsConfirmationDialogEnabled()).Press(XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.mArcadeRoom.mArcadeMachines.Count == 1);
            Spam(driver, XnaKeys.Escape, InArcade);
            driver.Then(g =>
            {
                Assert.Same(first, g.mArcadeRoom.mArcadeMachines[0]);
                Assert.Equal(price / 2, sellPrice);
                Assert.Equal(12000 - 2 * price + sellPrice, g.GetCurrentCurrency());
            });
            // SAVE GAME from the pause menu.
            Spam(driver, XnaKeys.Escape, g => g.IsPauseMenuEnabled()).Wait(0.5);
            driver.Press(XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.IsMessageDialogEnabled());
            driver.Run();

            byte[] save = File.ReadAllBytes(driver.SaveFile("ArcadeGame.txt"));
            using (BinaryReader reader = new BinaryReader(new MemoryStream(save)))
            {
                reader.BaseStream.Position = After(save, "CURRENCY");
                Assert.Equal(12000 - 2 * price + sellPrice, reader.ReadSingle());
                reader.BaseStream.Position = After(save, "ARCADE_ROOM");
                reader.BaseStream.Position += 4 + reader.ReadInt32();
                Assert.Equal(1, reader.ReadInt32());
                Assert.Equal(title, reader.ReadString());
                Assert.Equal(4, reader.ReadInt32());
                Assert.Equal(6, reader.ReadInt32());
                Assert.Equal(270f, reader.ReadSingle());
            }
            string text = Encoding.UTF8.GetString(save);
            Assert.Contains("Bought '" + title + "' for $" + price.ToString("0,0.00"), text);
            Assert.Contains("Sold '" + title + "' for $" + sellPrice.ToString("0,0.00"), text);
        }

        private static string Message(ArcadecraftGame g)
        {
            object dialog = typeof(ArcadecraftGame).GetField("mMessageDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);
            return ((MessageDialog)dialog).GetCurrentMessage();
        }

        // The store indices of the machines the store sells today (released, unlocked, one cell).
        private static int[] OnSale(ArcadecraftGame g)
        {
            System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
            for (int i = 0; i < g.GetNumArcadeMachinesAvailableInStore(); i++)
            {
                ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(i);
                if (!d.mMachineIsLocked && d.mGridSpaces == 1 && d.mReleaseYear == 1980 && d.mReleaseMonth_Jostled <= g.GetCurrentMonth()) result.Add(i);
            }
            return result.ToArray();
        }

        private static int Buy(ArcadecraftGame g, int storeIndex)
        {
            GameTime time = new GameTime();
            ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(storeIndex);
            int height = -1, width = -1;
            float rotation = 0, cost = 0;
            if (!g.mStoreManager.DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(time, d, d.mCurrentPurchasePrice, ref height, ref width, ref rotation, ref cost)) return -1;
            g.ConfirmMachineToBuy(d, storeIndex, height, width, rotation, cost);
            g.BuyMachineConfirmed(time);
            return g.mArcadeRoom.mArcadeMachines.Count - 1;
        }

        [Fact]
        public void StorePricesByAgeAndRefusesWhatCostsTooMuchOrHasNoRoom()
        {
            GameDriver driver = NewGame();
            driver.Then(g =>
            {
                int index = OnSale(g)[0];
                ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(index);
                // A month's depreciation is (NEW - OLDEST) / life off the current price, down to OLDEST; locked
                // machines keep theirs. The price asked is rounded up to the next $250.
                ArcadeMachineDefinition old = new ArcadeMachineDefinition { mReleaseYear = 1979, mReleaseMonth_Jostled = 1, mDefaulLifeOfMachine = 24,
                    mDefaultPurchasePriceNEW = 3000, mDefaultPurchasePriceOLDEST = 600, mCurrentPurchasePrice = 3000 };
                Assert.Equal(2900f, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(old));
                old.mCurrentPurchasePrice = 650;
                Assert.Equal(600f, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(old));
                old.mMachineIsLocked = true;
                Assert.Equal(650f, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(old));
                Assert.Equal(d.mCurrentPurchasePrice, g.mStoreManager.CALCULATION_GetAdjustedPurchaseCostForMachine(d));
                float listed = d.mCurrentPurchasePrice;
                g.mStoreManager.SetCurrentPurchasePrice(index, 2610);
                Assert.Equal(2750f, g.GetCurrentPurchasePrice(index));
                g.mStoreManager.SetCurrentPurchasePrice(index, 2001);
                Assert.Equal(2250f, g.GetCurrentPurchasePrice(index));
                g.mStoreManager.SetCurrentPurchasePrice(index, listed);
                float price = g.GetCurrentPurchasePrice(index);

                // Too little money: refused with the game's message, nothing bought.
                g.SetCurrentCurrency(price - 1);
                Assert.Equal(-1, Buy(g, index));
                Assert.Equal("You don't have enough money\nto buy this machine.", Message(g));
                Assert.Equal(price - 1, g.GetCurrentCurrency());
                Assert.Empty(g.mArcadeRoom.mArcadeMachines);
                g.DisableMessageDialog(new GameTime());

                // The storage room holds four one-cell machines; the fifth is refused for space.
                g.SetCurrentCurrency(10 * price);
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(i, Buy(g, index));
                    Assert.True(g.mArcadeRoom.IsMachineInStorageRoom(i));
                }
                Assert.Equal(6 * price, g.GetCurrentCurrency());
                for (int i = 0; i < 5 && g.IsMessageDialogEnabled(); i++) g.DisableMessageDialog(new GameTime());
                Assert.Equal(-1, Buy(g, index));
                Assert.StartsWith("You don't have enough space in your\nstorage room", Message(g));
                Assert.Equal(6 * price, g.GetCurrentCurrency());
                Assert.Equal(4, g.mArcadeRoom.mArcadeMachines.Count);
            });
            driver.Run();
        }

        [Fact]
        public void DropRulesWallsMachinesWashroomAndSequels()
        {
            GameDriver driver = NewGame();
            int a = -1, b = -1;
            ArcadeMachineEntity first = null, second = null;
            driver.Then(g =>
            {
                int[] sale = OnSale(g);
                // Two different titles of one sequel code.
                foreach (int i in sale)
                    foreach (int j in sale)
                        if (a == -1 && i != j && g.GetArcadeMachine_FromStoreIndex(i).mSequelCode != -1 && g.GetArcadeMachine_FromStoreIndex(i).mSequelCode == g.GetArcadeMachine_FromStoreIndex(j).mSequelCode) { a = i; b = j; }
                Assert.NotEqual(-1, a);
                first = g.mArcadeRoom.mArcadeMachines[Buy(g, a)];
                second = g.mArcadeRoom.mArcadeMachines[Buy(g, b)];
            });
            Settle(driver);
            // The first goes onto the washroom square (2,2): it may stand there, but the washroom is blocked.
            MoveTo(driver, g => Cell(first)).Press(XnaKeys.Enter);
            MoveTo(driver, g => new Point(g.mEnvironmentManager.WASHROOM_GRID_POSTION__HEIGHT, g.mEnvironmentManager.WASHROOM_GRID_POSTION__WIDTH)).Press(XnaKeys.Enter);
            driver.Then(g => Assert.Equal(first.GetMachineIndex(), g.GetMachineIndexOnWashroomSquare()));
            Settle(driver);
            // Carrying the second, the selector won't go into a wall (1,1) nor onto the first (2,2).
            MoveTo(driver, g => Cell(second)).Press(XnaKeys.Enter);
            MoveTo(driver, g => new Point(2, 1)).Press(XnaKeys.Up, XnaKeys.Right);
            driver.Then(g => Assert.Equal(new Point(2, 1), new Point(g.GetCurrentGridHeightPosition(), g.GetCurrentGridWidthPosition())));
            // Dropped beside it, the two sequels group, and the popularity shockwave runs.
            driver.Press(XnaKeys.Enter).WaitFor(g => second.GetNumSequelMachinesBesideUs() > 0, 5);
            driver.Then(g =>
            {
                Assert.True(first.GetNumSequelMachinesBesideUs() > 0);
                Assert.Equal(first.GetMachinesUniqueGroupCode(), second.GetMachinesUniqueGroupCode());
            });
            driver.Run();
        }

        // The position just after a section tag written by BinaryWriter.Write(string).
        private static long After(byte[] data, string tag)
        {
            byte[] pattern = Encoding.UTF8.GetBytes((char)tag.Length + tag);
            for (int i = 0; i + pattern.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i + j;
            }
            throw new InvalidDataException(tag + " not in the save");
        }
    }
}
