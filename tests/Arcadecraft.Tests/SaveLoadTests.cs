using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;

namespace Arcadecraft.Tests
{
    public class SaveLoadTests
    {
        private const string CANT_SUPPORT = "This version of Arcadecraft can't\nsupport your saved arcade file.\nThe version numbers don't match.";

        private static readonly string[] SECTIONS = { "SIM_ENGINE", "SUMMARY", "CURRENCY", "HUD", "MENU", "STORE_MANAGER", "BOOKKEEPER",
                                                      "EMPLOYEES", "ARCADE_ROOM", "ENVIRONMENT MANAGER" };

        // What a player sees of an arcade: its name, money, date and machines (title and cell).
        private static string Arcade(ArcadecraftGame g)
        {
            return g.GetArcadeName() + " $" + g.GetCurrentCurrency() + " " + g.GetCurrentDateAsString() + " " + Machines(g);
        }

        private static string Machines(ArcadecraftGame g)
        {
            return string.Join(";", g.mArcadeRoom.mArcadeMachines.Select(m =>
                m.GetFakeGameTitle_FIXED() + "@" + m.GetCurrentGridHeightPosition() + "," + m.GetCurrentGridWidthPosition()));
        }

        // The same, read from ArcadeGame.txt: the header's name, the CURRENCY float and ARCADE_ROOM's machines.
        private static string SavedArcade(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            r.ReadInt32(); r.ReadInt32();
            string name = r.ReadString();
            r.BaseStream.Position = After(data, "CURRENCY");
            float money = r.ReadSingle();
            r.BaseStream.Position = After(data, "ARCADE_ROOM");
            r.BaseStream.Position += 4 + r.ReadInt32();
            List<string> machines = new List<string>();
            for (int i = r.ReadInt32(); i > 0; i--)
            {
                machines.Add(r.ReadString() + "@" + r.ReadInt32() + "," + r.ReadInt32());
                r.ReadSingle();
            }
            return name + " $" + money + " " + string.Join(";", machines);
        }

        private static string WithoutDate(ArcadecraftGame g)
        {
            return g.GetArcadeName() + " $" + g.GetCurrentCurrency() + " " + Machines(g);
        }

        // The position just after a section tag written by BinaryWriter.Write(string), from start on.
        private static int After(byte[] data, string tag, int start = 0)
        {
            byte[] pattern = Encoding.UTF8.GetBytes((char)tag.Length + tag);
            for (int i = start; i + pattern.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i + j;
            }
            throw new InvalidDataException(tag + " not found");
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static string Message(ArcadecraftGame g)
        {
            return g.IsMessageDialogEnabled() ? Field<MessageDialog>(g, "mMessageDialog").GetCurrentMessage() : null;
        }

        private static string MainMenuRow0(ArcadecraftGame g)
        {
            return Field<string[]>(g.mMainMenu, "mMainMenuStrings")[0];
        }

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

        private static bool OnMainMenu(ArcadecraftGame g)
        {
            return g.GetGameState() == Actions.GAMESTATE_MAIN_MENU && !g.IsFadingToBlack();
        }

        private static GameDriver ToMainMenu(GameDriver driver)
        {
            driver.WaitFor(g => g.GetGameState() == Actions.GAMESTATE_PRESS_START_SCREEN);
            return Spam(driver, XnaKeys.Enter, OnMainMenu);
        }

        // A new game named PIXEL with keys: START NEW GAME, the first character, YES, the year slate and the
        // book-keeper's pages, the name, then the arcade's own pages.
        private static GameDriver NewGame()
        {
            GameDriver driver = ToMainMenu(GameDriver.Create());
            Spam(driver, XnaKeys.Enter, g => g.IsConfirmationDialogEnabled());
            driver.Press(XnaKeys.Down, XnaKeys.Enter);
            Spam(driver, XnaKeys.Enter, g => g.IsNameEntryState() && !g.IsBookKeeperDialogEnabled(), 60).Wait(1).Type("PIXEL");
            Spam(driver, XnaKeys.Enter, InArcade, 60).Wait(1);
            return Spam(driver, XnaKeys.Enter, InArcade);
        }

        // Then one machine bought from the store: pause, PURCHASE MACHINES, the first maker and game, YES.
        private static GameDriver NewGameWithAMachine()
        {
            GameDriver driver = NewGame();
            Spam(driver, XnaKeys.Escape, g => g.IsPauseMenuEnabled());
            Spam(driver, XnaKeys.Enter, g => g.IsStoreMenuActive());
            Spam(driver, XnaKeys.Enter, g => g.mStoreManager.IsManufacturersGamesActive());
            Spam(driver, XnaKeys.Enter, g => g.IsConfirmationDialogEnabled());
            driver.Press(XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.mArcadeRoom.mArcadeMachines.Count == 1);
            return Spam(driver, XnaKeys.Escape, InArcade);
        }

        private static GameDriver PauseMenuRow(GameDriver driver, int row)
        {
            Spam(driver, XnaKeys.Escape, g => g.IsPauseMenuEnabled()).Wait(0.5);
            for (int i = 0; i < row; i++) driver.Press(XnaKeys.Down);
            return driver.Press(XnaKeys.Enter);
        }

        // Pause menu EXIT ARCADE, YES: the arcade is saved and the main menu comes back.
        private static GameDriver QuitToMainMenu(GameDriver driver)
        {
            PauseMenuRow(driver, 7).WaitFor(g => g.IsConfirmationDialogEnabled());
            driver.Press(XnaKeys.Down, XnaKeys.Enter);
            return driver.WaitFor(OnMainMenu);
        }

        [Fact]
        public void PauseMenuSavesThenQuitShowsResumeWhichReturnsToTheSameArcade()
        {
            GameDriver driver = NewGameWithAMachine();
            string arcade = null;
            DateTime saved = DateTime.MinValue;
            PauseMenuRow(driver, 6).WaitFor(g => g.IsMessageDialogEnabled());
            driver.Then(g =>
            {
                Assert.Equal("Your Arcade has been saved.", Message(g));
                Assert.Equal(WithoutDate(g), SavedArcade(driver.SaveFile("ArcadeGame.txt")));
                saved = File.GetLastWriteTimeUtc(driver.SaveFile("ArcadeGame.txt"));

                // Scores.txt: header 1.0, then the container the game reads back, its checksum matching.
                using (BinaryReader r = new BinaryReader(File.OpenRead(driver.SaveFile("Scores.txt"))))
                {
                    Assert.Equal(1, r.ReadInt32());
                    Assert.Equal(0, r.ReadInt32());
                    TopScoreListContainerPC scores = new TopScoreListContainerPC(r, 1, 0);
                    Assert.False(TopScoreListContainerPC.mLIST_CONTAINER_FileHasBeenTamperedWith);
                    // Each save adds an entry below those with the same revenue, so this save's is the last.
                    TopScoreEntryPC[] page = new TopScoreEntryPC[10];
                    scores.fillPageFromFullList(0, 0, page);
                    TopScoreEntryPC entry = page.Last(e => e != null);
                    Assert.Equal("Player", entry.Gamertag);
                    Assert.Equal("PIXEL", entry.ArcadeName);
                    Assert.Equal(g.GetCurrentDateAsString(), entry.SimDate);
                    Assert.Equal(g.RoundToTheNearestQuarter(g.GetTotalRevenueUpToTheCurrentSimDate()), entry.BestRevenue);
                }
            });
            Spam(driver, XnaKeys.Enter, g => !g.IsMessageDialogEnabled()).Wait(0.5);
            driver.Press(XnaKeys.Down, XnaKeys.Enter).WaitFor(g => g.IsConfirmationDialogEnabled());
            driver.Then(g => arcade = Arcade(g)).Press(XnaKeys.Down, XnaKeys.Enter).WaitFor(OnMainMenu);
            driver.Then(g =>
            {
                Assert.Equal("RESUME GAME", MainMenuRow0(g));
                Assert.True(File.GetLastWriteTimeUtc(driver.SaveFile("ArcadeGame.txt")) > saved);
                Assert.Equal(WithoutDate(g), SavedArcade(driver.SaveFile("ArcadeGame.txt")));
            });
            Spam(driver, XnaKeys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME).WaitFor(InArcade);
            driver.Then(g => Assert.Equal(arcade, Arcade(g))).Run();
        }

        [Fact]
        public void AfterARestartPressStartLoadsTheSaveAndResumeContinuesTheSameArcade()
        {
            GameDriver first = NewGameWithAMachine();
            string arcade = null;
            QuitToMainMenu(first).Then(g => arcade = WithoutDate(g)).Run();

            GameDriver second = ToMainMenu(GameDriver.Create(first.SaveRoot));
            second.Then(g =>
            {
                Assert.Equal("PIXEL", g.GetArcadeName());
                Assert.Equal("RESUME GAME", MainMenuRow0(g));
                Assert.False(g.IsMessageDialogEnabled());
            });
            Spam(second, XnaKeys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME).WaitFor(InArcade);
            second.Then(g => Assert.Equal(arcade, WithoutDate(g)));
            PauseMenuRow(second, 6).WaitFor(g => g.IsMessageDialogEnabled());
            second.Then(g => Assert.Equal(arcade, SavedArcade(second.SaveFile("ArcadeGame.txt")))).Run();
        }

        [Fact]
        public void ASaveTheGameCannotReadIsRefusedOnTheMainMenu()
        {
            GameDriver driver = GameDriver.Create();
            Directory.CreateDirectory(Path.GetDirectoryName(driver.SaveFile("ArcadeGame.txt")));
            using (BinaryWriter w = new BinaryWriter(File.Create(driver.SaveFile("ArcadeGame.txt"))))
            {
                w.Write(1); w.Write(1); w.Write("PIXEL"); w.Write(1); w.Write("1.1"); w.Write("NOT A SECTION"); w.Write(0.0);
            }
            ToMainMenu(driver).Then(g =>
            {
                Assert.Equal(CANT_SUPPORT, Message(g));
                Assert.Equal("", g.GetArcadeName());
                Assert.Equal("", MainMenuRow0(g));
            }).Run();
        }

        [Fact]
        public void ExitYesEndsTheGameThroughItsOwnExit()
        {
            GameDriver driver = ToMainMenu(GameDriver.Create());
            Spam(driver, XnaKeys.Enter, g => g.mMainMenu.IsInitialButtonPressedOnCleanMenu()).Wait(0.5);
            driver.Press(XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.IsConfirmationDialogEnabled()).Press(XnaKeys.Down);
            driver.Then(g => Send(g, XnaKeys.Enter));
            // IsActive turns false only once Exit has been asked for, and the driver has not asked.
            driver.WaitFor(g => g.mGameIsExiting && !g.IsActive, 10).Run();
        }

        // The rules a save rests on: version 1.1 first, the tagged sections in order, the "fin." trailer; a
        // read gives the arcade back, and a wrong tag or another version's layout is refused (in game: the
        // arcade room has nothing to save before a game starts).
        [Fact]
        public void SerializeWritesTaggedSectionsAndFinAndRefusesAWrongTagOrVersion()
        {
            NewGame().Then(g =>
            {
                GameTime time = new GameTime();
                g.SetArcadeName("PIXEL");
                MemoryStream stream = new MemoryStream();
                g.Serialize(time, null, new BinaryWriter(stream));
                byte[] data = stream.ToArray();

                BinaryReader r = new BinaryReader(new MemoryStream(data));
                Assert.Equal("1.1", r.ReadString());
                int at = 0;
                foreach (string tag in SECTIONS) at = After(data, tag, at);
                Assert.Equal(data.Length - 5, After(data, "fin.", at) - 5);

                Func<byte[], bool> read = bytes =>
                {
                    g.SetArcadeName("PIXEL");
                    g.mShowDeferredMessage_CantSupportSaveFile = false;
                    g.Serialize(time, new BinaryReader(new MemoryStream(bytes)), null);
                    return !g.mShowDeferredMessage_CantSupportSaveFile && g.GetArcadeName() == "PIXEL";
                };
                Assert.True(read(data));

                byte[] wrongTag = (byte[])data.Clone();
                wrongTag[After(data, "CURRENCY") - 1] = (byte)'X';
                Assert.False(read(wrongTag));

                // A 0.7 save holds one year less of SUMMARY, so the 1.1 layout read as 0.7 loses its tags.
                byte[] otherVersion = (byte[])data.Clone();
                Encoding.UTF8.GetBytes("0.7").CopyTo(otherVersion, 1);
                Assert.False(read(otherVersion));
                g.mShowDeferredMessage_CantSupportSaveFile = false;
            }).Run();
        }
    }
}
