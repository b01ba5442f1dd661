/*
 * Checks that arcades survive saving, quitting, restarting and loading, that the main menu then
 * offers RESUME GAME, and that unreadable saves are refused with a message. Helpers turn an arcade
 * into one comparable string: Arcade and WithoutDate from the live game, SavedArcade from
 * ArcadeGame.txt by jumping past section tags with GameDriver.PositionAfterSaveTag. Tests compare
 * these strings before and after each round trip. The last test calls Serialize in memory to check
 * the section order, the "fin." trailer and the refusal of a bad tag or another version's layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Xunit;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;

namespace Arcadecraft.Tests
{
    public class SaveLoadTests
    {
        /// <summary>
        /// The message shown on the main menu when a save cannot be read.
        /// </summary>
        private const string CANT_SUPPORT = "This version of Arcadecraft can't\nsupport your saved arcade file.\nThe version numbers don't match.";

        /// <summary>
        /// The section tags in the order Serialize writes them; the format test searches for each
        /// one after the last.
        /// </summary>
        private static readonly string[] SECTIONS = { "SIM_ENGINE", "SUMMARY", "CURRENCY", "HUD", "MENU", "STORE_MANAGER", "BOOKKEEPER",
                                                      "EMPLOYEES", "ARCADE_ROOM", "ENVIRONMENT MANAGER" };

        // What a player sees of an arcade: its name, money, date and machines (title and cell).
        private static string Arcade(ArcadecraftGame g)
        {
            return g.GetArcadeName() + " $" + g.GetCurrentCurrency() + " " + g.GetCurrentDateAsString() + " " + Machines(g);
        }

        private static string Machines(ArcadecraftGame g)
        {
            // Each machine becomes title@height,width, the same order SavedArcade reads the grid
            // ints in.
            return string.Join(";", g.mArcadeRoom.mArcadeMachines.Select(m =>
                m.GetFakeGameTitle_FIXED() + "@" + m.GetCurrentGridHeightPosition() + "," + m.GetCurrentGridWidthPosition()));
        }

        // The same, read from ArcadeGame.txt: the header's name, the CURRENCY float and ARCADE_ROOM's machines.
        private static string SavedArcade(string file)
        {
            // SavedArcade gives no date, so it is compared with WithoutDate rather than Arcade.
            byte[] data = File.ReadAllBytes(file);
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            // The two leading ints are skipped to reach the name.
            r.ReadInt32(); r.ReadInt32();
            string name = r.ReadString();
            r.BaseStream.Position = GameDriver.PositionAfterSaveTag(data, "CURRENCY");
            float money = r.ReadSingle();
            r.BaseStream.Position = GameDriver.PositionAfterSaveTag(data, "ARCADE_ROOM");
            // Position is read before ReadInt32 moves the stream, so 4 is added for the count
            // itself: a count of 3 read at P lands at P + 4 + 3.
            r.BaseStream.Position += 4 + r.ReadInt32();
            List<string> machines = new List<string>();
            // Each machine is a title, two grid ints and a float; the float is read only to reach
            // the next machine.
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

        private static string MainMenuRow0(ArcadecraftGame g)
        {
            // Row 0 of the main menu's strings says RESUME GAME only when a save was loaded.
            return GameDriver.FieldValue<string[]>(g.mMainMenu, "mMainMenuStrings")[0];
        }

        private static bool OnMainMenu(ArcadecraftGame g)
        {
            // Checks after a quit wait for the fade to black to finish, not just for the main menu
            // state.
            return g.GetGameState() == Actions.GAMESTATE_MAIN_MENU && !g.IsFadingToBlack();
        }

        // Pause menu EXIT ARCADE, YES: the arcade is saved and the main menu comes back.
        private static GameDriver QuitToMainMenu(GameDriver driver)
        {
            // Row 7 of the pause menu is EXIT ARCADE; Down then Enter answers YES.
            return driver.OpenPauseMenuRow(7).WaitFor(g => g.IsConfirmationDialogEnabled())
                         .Press(XnaKeys.Down, XnaKeys.Enter)
                         .WaitFor(OnMainMenu);
        }

        [Fact]
        public void PauseMenuSavesThenQuitShowsResumeWhichReturnsToTheSameArcade()
        {
            // One bought machine gives the saved arcade something in ARCADE_ROOM to compare.
            GameDriver driver = GameDriver.Create().StartNewGame("PIXEL").BuyTheStoresFirstMachine(1);
            string arcade = null;
            DateTime saved = DateTime.MinValue;
            // Row 6 of the pause menu saves the arcade and shows a message.
            driver.OpenPauseMenuRow(6).WaitFor(g => g.IsMessageDialogEnabled());
            driver.Then(g =>
            {
                Assert.Equal("Your Arcade has been saved.", GameDriver.CurrentMessage(g));
                Assert.Equal(WithoutDate(g), SavedArcade(driver.SaveFile("ArcadeGame.txt")));
                // The write time is kept to prove that quitting saves again, later in this test.
                saved = File.GetLastWriteTimeUtc(driver.SaveFile("ArcadeGame.txt"));

                // Scores.txt: header 1.0, then the container the game reads back, its checksum matching.
                using (BinaryReader r = new BinaryReader(File.OpenRead(driver.SaveFile("Scores.txt"))))
                {
                    Assert.Equal(1, r.ReadInt32());
                    Assert.Equal(0, r.ReadInt32());
                    // The two header ints are passed on to the container; the tamper flag is
                    // static and set while reading.
                    TopScoreListContainerPC scores = new TopScoreListContainerPC(r, 1, 0);
                    Assert.False(TopScoreListContainerPC.mLIST_CONTAINER_FileHasBeenTamperedWith);
                    // Each save adds an entry below those with the same revenue, so this save's is the last.
                    TopScoreEntryPC[] page = new TopScoreEntryPC[10];
                    scores.fillPageFromFullList(0, 0, page);
                    TopScoreEntryPC entry = page.Last(e => e != null);
                    Assert.Equal("Player", entry.Gamertag);
                    Assert.Equal("PIXEL", entry.ArcadeName);
                    Assert.Equal(g.GetCurrentDateAsString(), entry.SimDate);
                    // BestRevenue is the total revenue to date rounded to the nearest quarter.
                    Assert.Equal(g.RoundToTheNearestQuarter(g.GetTotalRevenueUpToTheCurrentSimDate()), entry.BestRevenue);
                }
            });
            // After the message is closed, Down then Enter on the pause menu opens the exit
            // confirmation.
            driver.PressUntil(XnaKeys.Enter, g => !g.IsMessageDialogEnabled()).Wait(0.5);
            driver.Press(XnaKeys.Down, XnaKeys.Enter).WaitFor(g => g.IsConfirmationDialogEnabled());
            // The arcade, date included, is taken just before quitting so resuming must give it
            // back unchanged.
            driver.Then(g => arcade = Arcade(g)).Press(XnaKeys.Down, XnaKeys.Enter).WaitFor(OnMainMenu);
            driver.Then(g =>
            {
                Assert.Equal("RESUME GAME", MainMenuRow0(g));
                // The file must be newer than the pause-menu save, showing the quit wrote it
                // again.
                Assert.True(File.GetLastWriteTimeUtc(driver.SaveFile("ArcadeGame.txt")) > saved);
                Assert.Equal(WithoutDate(g), SavedArcade(driver.SaveFile("ArcadeGame.txt")));
            });
            driver.PressUntil(XnaKeys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME).WaitFor(GameDriver.IsInTheArcadeWithNothingOpen);
            driver.Then(g => Assert.Equal(arcade, Arcade(g))).Run();
        }

        [Fact]
        public void AfterARestartPressStartLoadsTheSaveAndResumeContinuesTheSameArcade()
        {
            GameDriver first = GameDriver.Create().StartNewGame("PIXEL").BuyTheStoresFirstMachine(1);
            string arcade = null;
            QuitToMainMenu(first).Then(g => arcade = WithoutDate(g)).Run();

            // A fresh game on the same save root loads PIXEL at startup without any message.
            GameDriver second = GameDriver.Create(first.SaveRoot).ToMainMenu().WaitFor(OnMainMenu);
            second.Then(g =>
            {
                Assert.Equal("PIXEL", g.GetArcadeName());
                Assert.Equal("RESUME GAME", MainMenuRow0(g));
                Assert.False(g.IsMessageDialogEnabled());
            });
            second.PressUntil(XnaKeys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME).WaitFor(GameDriver.IsInTheArcadeWithNothingOpen);
            second.Then(g => Assert.Equal(arcade, WithoutDate(g)));
            second.OpenPauseMenuRow(6).WaitFor(g => g.IsMessageDialogEnabled());
            // Saving the resumed arcade writes the same state as before the restart.
            second.Then(g => Assert.Equal(arcade, SavedArcade(second.SaveFile("ArcadeGame.txt")))).Run();
        }

        [Fact]
        public void ASaveTheGameCannotReadIsRefusedOnTheMainMenu()
        {
            GameDriver driver = GameDriver.Create();
            Directory.CreateDirectory(Path.GetDirectoryName(driver.SaveFile("ArcadeGame.txt")));
            using (BinaryWriter w = new BinaryWriter(File.Create(driver.SaveFile("ArcadeGame.txt"))))
            {
                // A string other than SIM_ENGINE follows the version where the first section tag
                // belongs, so loading fails.
                w.Write(1); w.Write(1); w.Write("PIXEL"); w.Write(1); w.Write("1.1"); w.Write("NOT A SECTION"); w.Write(0.0);
            }
            driver.ToMainMenu().WaitFor(OnMainMenu).Then(g =>
            {
                Assert.Equal(CANT_SUPPORT, GameDriver.CurrentMessage(g));
                // A refused save leaves no arcade name and an empty first menu row.
                Assert.Equal("", g.GetArcadeName());
                Assert.Equal("", MainMenuRow0(g));
            }).Run();
        }

        [Fact]
        public void ExitYesEndsTheGameThroughItsOwnExit()
        {
            GameDriver driver = GameDriver.Create().ToMainMenuRows();
            // Five Downs reach the main menu's exit row.
            driver.Press(XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Down, XnaKeys.Enter);
            driver.WaitFor(g => g.IsConfirmationDialogEnabled()).Press(XnaKeys.Down);
            // Enter is sent through PostKey from inside a Then rather than by Press.
            driver.Then(g => GameDriver.PostKey(g, XnaKeys.Enter));
            // IsActive turns false only once Exit has been asked for, and the driver has not asked.
            driver.WaitFor(g => g.mGameIsExiting && !g.IsActive, 10).Run();
        }

        // The rules a save rests on: version 1.1 first, the tagged sections in order, the "fin." trailer; a
        // read gives the arcade back, and a wrong tag or another version's layout is refused (in game: the
        // arcade room has nothing to save before a game starts).
        [Fact]
        public void SerializeWritesTaggedSectionsAndFinAndRefusesAWrongTagOrVersion()
        {
            GameDriver.Create().StartNewGame("PIXEL").Then(g =>
            {
                GameTime time = new GameTime();
                g.SetArcadeName("PIXEL");
                MemoryStream stream = new MemoryStream();
                // A null reader with a writer makes Serialize write the save body into the stream.
                g.Serialize(time, null, new BinaryWriter(stream));
                byte[] data = stream.ToArray();

                BinaryReader r = new BinaryReader(new MemoryStream(data));
                // The body opens with the version string; the header ints and name before it are
                // not written here.
                Assert.Equal("1.1", r.ReadString());
                int at = 0;
                foreach (string tag in SECTIONS)
                {
                    // Each search starts after the previous tag, so a tag out of order gives -1.
                    at = GameDriver.PositionAfterSaveTag(data, tag, at);
                    Assert.True(at != -1, tag);
                }
                // The end of "fin." must be the end of the data, so nothing follows the trailer.
                Assert.Equal(data.Length - 5, GameDriver.PositionAfterSaveTag(data, "fin.", at) - 5);

                Func<byte[], bool> read = bytes =>
                {
                    // The name is reset before each read because a failed section read clears it.
                    g.SetArcadeName("PIXEL");
                    g.mShowDeferredMessage_CantSupportSaveFile = false;
                    g.Serialize(time, new BinaryReader(new MemoryStream(bytes)), null);
                    return !g.mShowDeferredMessage_CantSupportSaveFile && g.GetArcadeName() == "PIXEL";
                };
                Assert.True(read(data));

                byte[] wrongTag = (byte[])data.Clone();
                // The byte just before the position after a tag is its last character, so CURRENCY
                // no longer matches.
                wrongTag[GameDriver.PositionAfterSaveTag(data, "CURRENCY") - 1] = (byte)'X';
                Assert.False(read(wrongTag));

                // A 0.7 save holds one year less of SUMMARY, so the 1.1 layout read as 0.7 loses its tags.
                byte[] otherVersion = (byte[])data.Clone();
                // "0.7" has as many bytes as "1.1", so only the version changes; it starts at
                // offset 1, after the string's length byte.
                Encoding.UTF8.GetBytes("0.7").CopyTo(otherVersion, 1);
                Assert.False(read(otherVersion));
                // The flag is cleared so no refusal message stays pending after the test.
                g.mShowDeferredMessage_CantSupportSaveFile = false;
            }).Run();
        }
    }
}
