using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arcadecraft.Tests
{
    // Runs the game as Program.Main builds it (new ArcadecraftGame(true), then Run) with one more game
    // component that plays a script: keys pressed on the game's form, waits on the game's own state, and
    // checks run on the game's thread. Each driver has its own save folder.
    public sealed class GameDriver : GameComponent
    {
        // One frame of game time at 60 frames a second.
        public static readonly GameTime OneFrame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60.0));

        public readonly string SaveRoot;
        public ArcadecraftGame Arcade { get; private set; }
        private readonly List<Func<bool>> mSteps = new List<Func<bool>>();
        private int mStep;
        private double mNow, mStepStart;
        private Exception mFailure;

        private GameDriver(ArcadecraftGame game, string saveRoot) : base(game)
        {
            Arcade = game;
            SaveRoot = saveRoot;
        }

        public static GameDriver Create(string saveRoot = null)
        {
            saveRoot = saveRoot ?? Path.Combine(Path.GetTempPath(), "arcadecraft-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("ARCADECRAFT_SAVE_ROOT", saveRoot);
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return new GameDriver(null, saveRoot);
        }

        public string SaveFile(string name) { return Path.Combine(SaveRoot, "Arcadecraft Save 1_0", name); }

        // The saved arcade (ArcadeGame.txt) read from just after the n-th occurrence of a section tag.
        public BinaryReader ReadSaveSection(string tag, int occurrence = 0)
        {
            return SaveSection(File.ReadAllBytes(SaveFile("ArcadeGame.txt")), tag, occurrence);
        }

        public GameDriver Then(Action<ArcadecraftGame> action) { mSteps.Add(() => { action(Arcade); return true; }); return this; }

        public GameDriver WaitFor(Func<ArcadecraftGame, bool> condition, double seconds = 30)
        {
            mSteps.Add(() =>
            {
                if (condition(Arcade)) return true;
                if (mNow - mStepStart > seconds) throw new TimeoutException("waited " + seconds + " s at step " + mStep + " in " + Arcade.GetGameState());
                return false;
            });
            return this;
        }

        public GameDriver Wait(double seconds) { mSteps.Add(() => mNow - mStepStart >= seconds); return this; }

        // Each key goes down and up on the game's form, then the script waits for the screen to take it.
        public GameDriver Press(params XnaKeys[] keys)
        {
            foreach (XnaKeys key in keys)
            {
                XnaKeys k = key;
                mSteps.Add(() => { PostKey(Arcade, k); return true; });
                Wait(0.4);
            }
            return this;
        }

        // Presses the key every half second until the game reaches the condition (screens that ignore
        // input while they fade in, book-keeper pages that first finish their typing, take the next press).
        public GameDriver PressUntil(XnaKeys key, Func<ArcadecraftGame, bool> condition, double seconds = 30)
        {
            double lastPress = double.MinValue;
            mSteps.Add(() =>
            {
                if (condition(Arcade)) return true;
                if (mNow - mStepStart > seconds) throw new TimeoutException("pressed " + key + " for " + seconds + " s at step " + mStep + " in " + Arcade.GetGameState());
                if (mNow - lastPress >= 0.5) { lastPress = mNow; PostKey(Arcade, key); }
                return false;
            });
            return this;
        }

        public GameDriver Type(string letters)
        {
            foreach (char c in letters.ToUpperInvariant()) Press((XnaKeys)c);
            return this;
        }

        // From the press-start screen to the main menu.
        public GameDriver ToMainMenu()
        {
            return WaitFor(g => g.GetGameState() == Actions.GAMESTATE_PRESS_START_SCREEN)
                  .PressUntil(XnaKeys.Enter, g => g.GetGameState() == Actions.GAMESTATE_MAIN_MENU);
        }

        // Then the main menu's first press, which shows its rows.
        public GameDriver ToMainMenuRows()
        {
            return ToMainMenu().PressUntil(XnaKeys.Enter, g => g.mMainMenu.IsInitialButtonPressedOnCleanMenu()).Wait(0.5);
        }

        // From the press-start screen, a new game with keys: START NEW GAME, the first character, YES, the
        // year slate and the book-keeper's pages, the typed name, then the arcade's own pages.
        public GameDriver StartNewGame(string arcadeName)
        {
            return ToMainMenu()
                  .PressUntil(XnaKeys.Enter, g => g.IsConfirmationDialogEnabled())
                  .Press(XnaKeys.Down, XnaKeys.Enter)
                  .PressUntil(XnaKeys.Enter, g => g.IsNameEntryState() && !g.IsBookKeeperDialogEnabled(), 60)
                  .Wait(1).Type(arcadeName)
                  .PressUntil(XnaKeys.Enter, IsInTheArcadeWithNothingOpen, 60)
                  .Wait(1).PressUntil(XnaKeys.Enter, IsInTheArcadeWithNothingOpen);
        }

        // From the press-start screen into a new arcade of that name through the game's own transition.
        public GameDriver EnterANewArcade(string arcadeName)
        {
            return ToMainMenu()
                  .Then(g => { g.SetArcadeName(arcadeName); g.mGameTransitioners.TransitionFromMainMenuToGame(OneFrame); })
                  .WaitFor(g => g.GetGameState() == Actions.GAMESTATE_GAME && g.IsArcadeRoomStateReady());
        }

        // Then one 1980 stand-up machine bought at the debug price and dropped on the floor cell under the
        // grid selector, with the dialogs closed and the sim running.
        public GameDriver EnterANewArcadeWithAStandUpMachine(string arcadeName)
        {
            return EnterANewArcade(arcadeName).Then(g =>
            {
                CloseDialogsAndRunTheSim(g);
                Assert.True(g.DEBUG_BuyArcadeMachine(OneFrame, FirstStandUpMachineOf(g, 1980)));
                g.mArcadeRoom.DropMachine(OneFrame);
                CloseDialogsAndRunTheSim(g);
            });
        }

        // Escape to the pause menu, then Down to the row and Enter.
        public GameDriver OpenPauseMenuRow(int row)
        {
            PressUntil(XnaKeys.Escape, g => g.IsPauseMenuEnabled()).Wait(0.5);
            for (int i = 0; i < row; i++) Press(XnaKeys.Down);
            return Press(XnaKeys.Enter);
        }

        // One machine bought with keys: pause menu, PURCHASE MACHINES, the first maker and game, YES.
        public GameDriver BuyTheStoresFirstMachine(int machinesAfterwards)
        {
            return PressUntil(XnaKeys.Escape, g => g.IsPauseMenuEnabled())
                  .PressUntil(XnaKeys.Enter, g => g.IsStoreMenuActive())
                  .PressUntil(XnaKeys.Enter, g => g.mStoreManager.IsManufacturersGamesActive())
                  .PressUntil(XnaKeys.Enter, g => g.IsConfirmationDialogEnabled())
                  .Press(XnaKeys.Down, XnaKeys.Enter)
                  .WaitFor(g => g.mArcadeRoom.mArcadeMachines.Count == machinesAfterwards)
                  .PressUntil(XnaKeys.Escape, IsInTheArcadeWithNothingOpen);
        }

        // Enter through the pages a step brings up (tutorial pages, the storage room's message), until the
        // arcade is free of dialogs a second running.
        public GameDriver SettleInTheArcade()
        {
            return Wait(1).PressUntil(XnaKeys.Enter, IsInTheArcadeWithNothingOpen)
                  .Wait(1).PressUntil(XnaKeys.Enter, IsInTheArcadeWithNothingOpen);
        }

        // Moves the grid selector with the arrow keys (front-wall camera: Up is a lower height, Right a
        // higher width) along a shortest way over the cells it may enter, until it stands on the cell.
        public GameDriver MoveGridSelectorTo(Func<ArcadecraftGame, Point> cell)
        {
            double lastPress = double.MinValue;
            return WaitFor(g =>
            {
                Point target = cell(g), at = new Point(g.GetCurrentGridHeightPosition(), g.GetCurrentGridWidthPosition());
                if (at == target) return true;
                if (mNow - lastPress < 0.3) return false;
                lastPress = mNow;
                Point next = NextGridStep(g, at, target);
                PostKey(g, next.X < at.X ? XnaKeys.Up : next.X > at.X ? XnaKeys.Down : next.Y < at.Y ? XnaKeys.Left : XnaKeys.Right);
                return false;
            }, 20);
        }

        // The first cell of a shortest way from one cell to another, searched back from the target.
        private static Point NextGridStep(ArcadecraftGame g, Point from, Point to)
        {
            bool carrying = g.mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE;
            HashSet<Point> seen = new HashSet<Point> { to };
            Queue<Point> queue = new Queue<Point>();
            queue.Enqueue(to);
            while (queue.Count > 0)
            {
                Point p = queue.Dequeue();
                foreach (Point n in new[] { new Point(p.X - 1, p.Y), new Point(p.X + 1, p.Y), new Point(p.X, p.Y - 1), new Point(p.X, p.Y + 1) })
                {
                    if (n == from) return p;
                    if (!seen.Contains(n) && g.mArcadeRoom.mGridSelector.IsVirtualGridPositionAvailable(n.X, n.Y, carrying, true, false))
                    {
                        seen.Add(n);
                        queue.Enqueue(n);
                    }
                }
            }
            throw new InvalidOperationException("no way from " + from + " to " + to);
        }

        // The key goes down and up on the game's form (only down or only up to hold it): posted, so it
        // arrives with the window's messages before the next frame.
        public static void PostKey(ArcadecraftGame game, XnaKeys key, bool keyDown = true, bool keyUp = true)
        {
            Form form = (Form)Control.FromHandle(game.Window.Handle);
            KeyEventArgs args = new KeyEventArgs((Keys)(int)key);
            form.BeginInvoke((Action)(() =>
            {
                if (keyDown) typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
                if (keyUp) typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
            }));
        }

        // The game's debug steps run its Update, which updates every component: the driver sits out
        // meanwhile so its script does not run inside itself.
        public static void RunWithTheDriverSittingOut(ArcadecraftGame g, Action<GameTime> debugStep)
        {
            GameDriver driver = null;
            foreach (IGameComponent c in g.Components) driver = c as GameDriver ?? driver;
            driver.Enabled = false;
            try { debugStep(OneFrame); } finally { driver.Enabled = true; }
        }

        // In the arcade with no dialog, menu or fade open.
        public static bool IsInTheArcadeWithNothingOpen(ArcadecraftGame g)
        {
            return g.GetGameState() == Actions.GAMESTATE_GAME && !g.IsBookKeeperDialogEnabled() && !g.IsMessageDialogEnabled()
                && !g.IsConfirmationDialogEnabled() && !g.IsFadingToBlack() && !g.IsPauseMenuEnabled() && !g.IsStoreMenuActive();
        }

        // Closes the book-keeper and message dialogs and empties their queues.
        public static void CloseDialogs(ArcadecraftGame g)
        {
            while (g.IsBookKeeperDialogEnabled()) g.DisableBookKeeperDialog(OneFrame);
            g.mBookkeeperDialog_Queue.Clear();
            g.mMessageBox_Queue.Clear();
            if (g.IsMessageDialogEnabled()) g.DisableMessageDialog(OneFrame);
        }

        // Then closes the arcade room's info and starts the sim engine (closing a dialog this way leaves it off).
        public static void CloseDialogsAndRunTheSim(ArcadecraftGame g)
        {
            CloseDialogs(g);
            if (g.IsArcadeRoomInfoEnabled()) g.ToggleArcadeRoomInfo();
            g.EnableSimEngine();
        }

        // The message dialog's text, or null while it is closed.
        public static string CurrentMessage(ArcadecraftGame g)
        {
            return g.IsMessageDialogEnabled() ? FieldValue<MessageDialog>(g, "mMessageDialog").GetCurrentMessage() : null;
        }

        // A field's value by name, public or not, declared on the owner's type or a base type.
        public static object FieldValue(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static T FieldValue<T>(object owner, string name) { return (T)FieldValue(owner, name); }

        // The store index of the first stand-up one-player machine of that year.
        public static int FirstStandUpMachineOf(ArcadecraftGame g, int year)
        {
            for (int i = 0; ; i++)
            {
                ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(i);
                if (d.mReleaseYear == year && d.mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER) return i;
            }
        }

        // The store indices of the machines the store sells today (released, unlocked, one cell).
        public static int[] MachinesOnSaleToday(ArcadecraftGame g)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < g.GetNumArcadeMachinesAvailableInStore(); i++)
            {
                ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(i);
                if (!d.mMachineIsLocked && d.mGridSpaces == 1 && d.mReleaseYear == 1980 && d.mReleaseMonth_Jostled <= g.GetCurrentMonth()) result.Add(i);
            }
            return result.ToArray();
        }

        // Bought through the store's own checks of money and storage room, its buy confirmation put up as the
        // store's menu does and its YES: the machine's index in the arcade room, or -1 where the store refuses.
        public static int BuyMachine(ArcadecraftGame g, int storeIndex)
        {
            ArcadeMachineDefinition d = g.GetArcadeMachine_FromStoreIndex(storeIndex);
            int height = -1, width = -1;
            float rotation = 0, cost = 0;
            if (!g.mStoreManager.DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(OneFrame, d, d.mCurrentPurchasePrice, ref height, ref width, ref rotation, ref cost)) return -1;
            g.ConfirmMachineToBuy(d, storeIndex, height, width, rotation, cost);
            g.BuyMachineConfirmed(OneFrame);
            return g.mArcadeRoom.mArcadeMachines.Count - 1;
        }

        // A machine added by the game's own debug spawn.
        public static void SpawnMachine(ArcadecraftGame g, int storeIndex)
        {
            Assert.True((bool)typeof(ArcadecraftGame).GetMethod("_DEBUG_SpawnMachine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { OneFrame, storeIndex }));
        }

        public static Point GridCellOf(ArcadeMachineEntity machine)
        {
            return new Point(machine.GetCurrentGridHeightPosition(), machine.GetCurrentGridWidthPosition());
        }

        // The position just after a section tag of a save (written by BinaryWriter.Write(string)), searched
        // from the given position on; -1 where there is none.
        public static int PositionAfterSaveTag(byte[] data, string tag, int from = 0)
        {
            byte[] pattern = Encoding.UTF8.GetBytes((char)tag.Length + tag);
            for (int i = from; i + pattern.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i + j;
            }
            return -1;
        }

        // A reader on the save placed just after the n-th occurrence of a section tag.
        public static BinaryReader SaveSection(byte[] data, string tag, int occurrence = 0)
        {
            int at = 0;
            for (int n = 0; n <= occurrence && at != -1; n++) at = PositionAfterSaveTag(data, tag, at);
            if (at == -1) throw new InvalidDataException(tag + " not in the save");
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            reader.BaseStream.Position = at;
            return reader;
        }

        public override void Update(GameTime gameTime)
        {
            mNow = gameTime.TotalGameTime.TotalSeconds;
            try
            {
                while (mStep < mSteps.Count && mSteps[mStep]())
                {
                    mStep++;
                    mStepStart = mNow;
                }
            }
            catch (Exception e)
            {
                mFailure = e;
                Arcade.Exit();
                return;
            }
            if (mStep == mSteps.Count) Arcade.Exit();
        }

        // Builds the game on its own thread, as Program.Main does, and runs it until the script ends.
        public void Run()
        {
            Exception crash = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    Arcade = new ArcadecraftGame(true);
                    Arcade.Components.Add(this);
                    Arcade.Run();
                }
                catch (Exception e) { crash = e; }
                finally { if (Arcade != null) Arcade.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (crash != null) throw new Exception("the game crashed", crash);
            if (mFailure != null) throw new Exception("script step " + mStep + " failed", mFailure);
            Assert.Equal(mSteps.Count, mStep);
        }
    }
}
