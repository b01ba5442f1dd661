/*
 * Walks the main menu with keys and checks what it writes and reads: the options file line by line
 * and through the game's own reader, the video mode in the current user's registry, the promo-code
 * screen, the score list and its container file, and the milestone file. The registry values and
 * the score container's tamper flag outlive a test, so they are put back in finally blocks. Other
 * screens are only opened and closed to check the menu state each one reaches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Menu = Arcadecraft.MainMenu.Actions;

namespace Arcadecraft.Tests
{
    public class MainMenuTests
    {
        /// <summary>
        /// The registry path under the current user where the video index and the full-screen flag
        /// are kept.
        /// </summary>
        private const string VIDEO_KEY = @"Software\Examplesoft\Arcadecraft";

        private static GameDriver ToOptions(GameDriver driver)
        {
            // From the main menu rows, three Downs and Enter open OPTIONS.
            return driver.ToMainMenuRows().Press(Keys.Down, Keys.Down, Keys.Down, Keys.Enter)
                                     .WaitFor(g => g.mMainMenu.mState == Menu.MENU_OPTIONS_PANEL);
        }

        // Mono keeps the registry in one file that other programs' runs rewrite too: a read that finds the
        // value missing (the file caught mid-write) is tried again.
        private static object VideoValue(string name)
        {
            object value = null;
            // Tries up to five reads, 50 ms apart. It returns null if the key or the value never
            // appears.
            for (int i = 0; i < 5 && value == null; i++)
            {
                if (i > 0) System.Threading.Thread.Sleep(50);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(VIDEO_KEY)) value = key == null ? null : key.GetValue(name);
            }
            return value;
        }

        private static string[] Lines(string text)
        {
            // Carriage returns are stripped, so a file splits the same way whether it was written
            // with \r\n or \n.
            return text.Replace("\r", "").Split('\n');
        }

        [Fact]
        public void AudioAndControlOptionsSetWithKeysAreSavedAndReadBack()
        {
            GameDriver driver = GameDriver.Create();
            float music = 0, effects = 0;
            SaveLoadManager.eLoadGameResults reread = SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__FAIL_LOADING;
            bool[] back = null;
            float[] volumesBack = null;
            ToOptions(driver)
                .Press(Keys.Enter)                                                  // AUDIO
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_SUBMENU_AUDIO_OPTIONS)
                .Press(Keys.Left, Keys.Down, Keys.Left, Keys.Left, Keys.Down, Keys.Enter, Keys.Escape)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_OPTIONS_PANEL)
                .Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter)      // INVERT X AXIS, with its message
                .PressUntil(Keys.Enter, g => !g.IsMessageDialogEnabled())
                .Press(Keys.Down, Keys.Enter, Keys.Escape)                          // VIBRATION, then back (saves)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_MAIN_PANEL)
                .Then(g =>
                {
                    music = g.GetUserPreferences_MusicVolume();
                    effects = g.GetUserPreferences_EffectsVolume();
                    // The preferences are overwritten with opposite values before LoadGameOptions,
                    // so the values checked afterwards can only have come from the file.
                    g.SetUserPreferences_MusicVolume(1f);
                    g.SetUserPreferences_EffectsVolume(1f);
                    g.SetUserPreferences_PlayUsersMusic(false);
                    g.SetUserPreferences_InvertXAxis(false);
                    g.SetUserPreferences_ControllerVibration(true);
                    reread = g.LoadGameOptions();
                    volumesBack = new[] { g.GetUserPreferences_MusicVolume(), g.GetUserPreferences_EffectsVolume() };
                    back = new[] { g.GetUserPreferences_PlayUsersMusic(), g.GetUserPreferences_InvertXAxis(), g.GetUserPreferences_ControllerVibration() };
                })
                .Run();

            string text = File.ReadAllText(driver.SaveFile("Options.txt"));
            string[] lines = Lines(text);
            Assert.True(music < 1f && effects < music, music + " " + effects);
            // The file opens with two 1s and the player name, then the music and effects volumes,
            // then play-user's-music, invert X, vibration and 42.
            Assert.Equal(new[] { "1", "1", "Player" }, lines.Take(3));
            // The volumes are written with the float's short text form.
            Assert.Equal(music, double.Parse(lines[3]), 5);
            // The volumes are compared to 5 decimal places.
            Assert.Equal(effects, double.Parse(lines[4]), 5);
            Assert.Equal(new[] { "True", "True", "False", "42" }, lines.Skip(5).Take(4));
            // The checksum of the constant 0 ends the file, with no newline after it.
            Assert.EndsWith("\n" + FirebaseEncryptionLib.Encryption.getChecksum("0"), text);

            Assert.Equal(SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__SUCCESS, reread);
            Assert.Equal(music, volumesBack[0], 5);
            Assert.Equal(effects, volumesBack[1], 5);
            Assert.Equal(new[] { true, true, false }, back);
        }

        [Fact]
        public void OptionsReaderTakesVersionOneZeroFilesFlagsABadChecksumAndFailsOnAShortFile()
        {
            GameDriver driver = GameDriver.Create();
            var results = new List<SaveLoadManager.eLoadGameResults>();
            var tampered = new List<bool>();
            bool invertAfterOneZero = true;
            float musicAfterOneZero = 0;
            driver.ToMainMenuRows()
                .Then(g =>
                {
                    g.SaveGameOptions();
                    string written = File.ReadAllText(driver.SaveFile("Options.txt"));
                    string[] lines = Lines(written);
                    string sum = lines[lines.Length - 1];

                    // 1.0: no invert-axis and vibration lines; the rest is read in place.
                    List<string> oneZero = lines.ToList();
                    oneZero[1] = "0";
                    oneZero[3] = "0.5";
                    oneZero.RemoveRange(6, 2);
                    // Invert is set true beforehand. The 1.0 file has no invert line, so it must
                    // stay true.
                    g.SetUserPreferences_InvertXAxis(true);
                    File.WriteAllText(driver.SaveFile("Options.txt"), string.Join("\n", oneZero));
                    // The checksum line is kept as written. It covers only the constant 0, so
                    // these edits leave it matching and the file is not flagged.
                    results.Add(g.LoadGameOptions());
                    tampered.Add(GameDriver.FieldValue<bool>(g, "mFileHasBeenTamperedWith"));
                    invertAfterOneZero = g.GetUserPreferences_InvertXAxis();
                    musicAfterOneZero = g.GetUserPreferences_MusicVolume();

                    // Replacing the checksum with 99 still loads the file but sets the tamper
                    // flag.
                    File.WriteAllText(driver.SaveFile("Options.txt"), written.Substring(0, written.Length - sum.Length) + "99");
                    results.Add(g.LoadGameOptions());
                    tampered.Add(GameDriver.FieldValue<bool>(g, "mFileHasBeenTamperedWith"));

                    // Only the first seven lines, ending at invert X, are too few and fail to
                    // load.
                    File.WriteAllText(driver.SaveFile("Options.txt"), string.Join("\n", lines.Take(7)));
                    results.Add(g.LoadGameOptions());
                })
                .Run();

            Assert.Equal(new[]
            {
                SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__SUCCESS,
                SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__SUCCESS,
                SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__FAIL_LOADING,
            }, results.ToArray());
            Assert.Equal(new[] { false, true }, tampered);
            Assert.True(invertAfterOneZero);
            Assert.Equal(0.5f, musicAfterOneZero);
        }

        [Fact]
        public void VideoModeFromTheRegistryIsUsedAtStartAndAChangeAndFullScreenAreWrittenBack()
        {
            // The 16:9 modes from 1280x720 to 1920x1200 that the adapter offers, smallest first.
            List<DisplayMode> expectedModes = GraphicsAdapter.DefaultAdapter.SupportedDisplayModes
                .Where(m => m.Width >= 1280 && m.Height >= 720 && m.Width <= 1920 && m.Height <= 1200 && m.Width / 16 * 9 == m.Height)
                .ToList();
            int last = expectedModes.Count - 1;
            // The test expects the mode one below the largest, or 0 when there is only one, after
            // Up, Enter.
            int chosen = Math.Max(0, last - 1);

            RegistryKey key = Registry.CurrentUser.CreateSubKey(VIDEO_KEY);
            // The previous values are kept so that finally can put them back.
            object oldIdx = key.GetValue("VideoIdx"), oldFullscreen = key.GetValue("Fullscreen");
            // Booting with the last index and windowed mode shows whether startup takes its mode
            // from the registry.
            key.SetValue("VideoIdx", last);
            key.SetValue("Fullscreen", "False", RegistryValueKind.String);
            try
            {
                GameDriver driver = GameDriver.Create();
                List<DisplayMode> modes = null;
                int bootIdx = -1, bootWidth = 0, idx = -1, width = 0;
                object savedIdx = null;
                var fullscreen = new List<object>();
                ToOptions(driver)
                    .Then(g =>
                    {
                        bootIdx = g.GetCurrentVideoResolutionIdx();
                        bootWidth = g.mGraphics.PreferredBackBufferWidth;
                        modes = Enumerable.Range(0, g.GetNumVideoResolutionsSupported()).Select(g.GetVideoResolutionAtIdx).ToList();
                    })
                    .Press(Keys.Down, Keys.Enter)                                   // VIDEO OPTIONS
                    .WaitFor(g => g.mMainMenu.mState == Menu.MENU_SUBMENU_VIDEO_OPTIONS)
                    .Press(Keys.Up, Keys.Enter)
                    .WaitFor(g => g.ChangeVideoSettingsNextFrame == -1)
                    .Then(g =>
                    {
                        idx = g.GetCurrentVideoResolutionIdx();
                        width = g.GraphicsDevice.PresentationParameters.BackBufferWidth;
                        savedIdx = VideoValue("VideoIdx");
                    })
                    .Press(Keys.F2)
                    .Then(g => fullscreen.Add(g.mGraphics.IsFullScreen + " " + VideoValue("Fullscreen")))
                    .Press(Keys.F2)
                    .Then(g => fullscreen.Add(g.mGraphics.IsFullScreen + " " + VideoValue("Fullscreen")))
                    .Press(Keys.Escape)
                    .WaitFor(g => g.mMainMenu.mState == Menu.MENU_OPTIONS_PANEL)
                    .Run();

                Assert.Equal(expectedModes.Select(m => m.Width + "x" + m.Height), modes.Select(m => m.Width + "x" + m.Height));
                Assert.Equal(last, bootIdx);
                Assert.Equal(expectedModes[last].Width, bootWidth);
                Assert.Equal(chosen, idx);
                Assert.Equal(expectedModes[chosen].Width, width);
                Assert.Equal(chosen, savedIdx);
                Assert.Equal(new object[] { "True True", "False False" }, fullscreen);
            }
            finally
            {
                key = Registry.CurrentUser.CreateSubKey(VIDEO_KEY);
                // Passing false to DeleteValue makes it skip an absent value without throwing.
                if (oldIdx == null) key.DeleteValue("VideoIdx", false); else key.SetValue("VideoIdx", oldIdx);
                if (oldFullscreen == null) key.DeleteValue("Fullscreen", false); else key.SetValue("Fullscreen", oldFullscreen, RegistryValueKind.String);
                key.Close();
            }
        }

        [Fact]
        public void WrongPromoCodeIsRefusedThenOtherGamesAndCreditsOpenAndClose()
        {
            GameDriver driver = GameDriver.Create();
            string message = null;
            int matched = 0;
            bool otherGames = false, credits = false;
            ToOptions(driver)
                .Press(Keys.Down, Keys.Down, Keys.Enter)                            // PROMO CODES
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_SUBMENU_ENTER_KEY_CODES)
                .Type("ABC123")
                .Press(Keys.Enter)
                .WaitFor(g => g.IsMessageDialogEnabled())
                .Then(g =>
                {
                    message = GameDriver.CurrentMessage(g);
                    // -1 means no machine's key code matches.
                    matched = g.GetMachineIndexThatMatchesKeyCode("ABC123");
                })
                .PressUntil(Keys.Enter, g => !g.IsMessageDialogEnabled())
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_OPTIONS_PANEL)
                .Press(Keys.Down, Keys.Enter)                                       // OTHER GAMES
                .Then(g => otherGames = g.mMainMenu.mState == Menu.MENU_SUBMENU_OTHER_GAMES)
                .Press(Keys.Escape)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_OPTIONS_PANEL)
                .Press(Keys.Escape)                                                 // back to the main panel (saves)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_MAIN_PANEL)
                .Press(Keys.Down, Keys.Enter)                                       // CREDITS
                .Then(g => credits = g.mMainMenu.mState == Menu.MENU_SUBMENU_CREDITS)
                .Press(Keys.Escape)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_MAIN_PANEL)
                .Run();

            Assert.Equal("Invalid Key Code.", message);
            Assert.Equal(-1, matched);
            Assert.True(otherGames);
            Assert.True(credits);
            // Nothing was unlocked: every unlock line of the options file stays "-1".
            string[] lines = Lines(File.ReadAllText(driver.SaveFile("Options.txt")));
            Assert.DoesNotContain("ABC123", lines);
            // The lines after index 8, up to the next True or False line, are the unlock lines,
            // and each must still be -1.
            Assert.All(lines.Skip(9).TakeWhile(l => l != "True" && l != "False"), l => Assert.Equal("-1", l));
        }

        [Fact]
        public void HighscoresScreenPagesTheSavedScoreList()
        {
            GameDriver driver = GameDriver.Create();
            var pages = new List<int>();
            int loadedCount = 0;
            driver.ToMainMenuRows()
                .Then(g =>
                {
                    Scoreboards boards = g.GetScoreboards();
                    boards.ClearScores();
                    // Every third entry (3, 6, …, 30) is tagged Player. Best revenue is i*100 and
                    // current revenue is i*10.
                    for (int i = 1; i <= 30; i++)
                    {
                        g.GetScores().addEntry(0, new TopScoreEntryPC(i % 3 == 0 ? "Player" : "Other" + i, "Arcade" + i, "Jan 1980", i * 100f, "", i * 10f));
                    }
                    // The list is saved, cleared and reloaded, so the count of 30 comes from the
                    // file.
                    g.SaveScore(true);
                    boards.ClearScores();
                    g.LoadScores();
                    loadedCount = g.GetScores().getFullListSize(0);
                })
                .Press(Keys.Down, Keys.Enter)                                       // HIGHSCORES
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_SUBMENU_SCOREBOARDS)
                .Press(Keys.Down).Then(g => pages.Add(GameDriver.FieldValue<int>(g.GetScoreboards(), "mCurrentScoreboardPage")))
                .Press(Keys.Down).Then(g => pages.Add(GameDriver.FieldValue<int>(g.GetScoreboards(), "mCurrentScoreboardPage")))
                .Press(Keys.Down).Then(g => pages.Add(GameDriver.FieldValue<int>(g.GetScoreboards(), "mCurrentScoreboardPage")))
                .Press(Keys.Up).Then(g => pages.Add(GameDriver.FieldValue<int>(g.GetScoreboards(), "mCurrentScoreboardPage")))
                .Press(Keys.Escape)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_MAIN_PANEL)
                .Run();

            Assert.Equal(30, loadedCount);
            // 30 entries at 13 a page make 3 pages; paging wraps at both ends.
            Assert.Equal(new[] { 1, 2, 0, 2 }, pages);

            // Leaving the screen saved the list again; it reads back whole, best first, with a good checksum.
            using (BinaryReader reader = new BinaryReader(File.OpenRead(driver.SaveFile("Scores.txt"))))
            {
                // The file starts with the ints 1 and 0. The container is then read with the same
                // 1 and 0.
                Assert.Equal(1, reader.ReadInt32());
                Assert.Equal(0, reader.ReadInt32());
                TopScoreListContainerPC scores = new TopScoreListContainerPC(reader, 1, 0);
                Assert.False(scores.LIST_CONTAINER_HasFileBeenTamperedWith());
                TopScoreEntryPC[] page = new TopScoreEntryPC[13];
                // Page 2, at 13 a page, holds ranks 27 to 30. That is entries 4 down to 1, with
                // best revenues 400 to 100, and slots 4 onward stay null.
                scores.fillPageFromFullList(0, 2, page);
                Assert.Equal(new float[] { 400, 300, 200, 100 }, page.Take(4).Select(e => e.BestRevenue));
                Assert.Equal(40f, page[0].CurrentRevenue);
                Assert.Null(page[4]);
            }
        }

        [Fact]
        public void ScoreListKeepsOrderAndSizePagesFiltersAndSurvivesTheContainerFile()
        {
            // The test relies on 5 being the list's capacity.
            TopScoreListContainerPC scores = new TopScoreListContainerPC(1, 5);
            foreach (float revenue in new float[] { 300, 100, 500, 200, 400, 50, 600 })
            {
                // revenue % 200 == 0 makes 200, 400 and 600 Ann's, and the rest Bob's.
                scores.addEntry(0, new TopScoreEntryPC(revenue % 200 == 0 ? "Ann" : "Bob", "A", "Jan 1980", revenue, "", revenue));
            }
            // Full at 5: 50 is refused, 600 pushes out 100.
            Assert.Equal(5, scores.getFullListSize(0));
            TopScoreEntryPC[] page = new TopScoreEntryPC[3];
            // The sorted list is 600, 500, 400, 300, 200. Page 1 of three slots holds ranks 4 and
            // 5 and one empty slot.
            scores.fillPageFromFullList(0, 1, page);
            Assert.Equal(new float[] { 300, 200 }, page.Take(2).Select(e => e.BestRevenue));
            Assert.Equal(new[] { 4, 5 }, page.Take(2).Select(e => e.RankAtLastPageFill));
            Assert.Null(page[2]);

            // Filtered by gamertag: Ann's entries only, ranked by their place in the full list.
            Assert.Equal(3, scores.getFilteredListSize(0, "Ann"));
            scores.fillPageFromFilteredList(0, 0, page, "Ann");
            Assert.Equal(new[] { "600:1", "400:3", "200:5" }, page.Select(e => e.BestRevenue + ":" + e.RankAtLastPageFill));
            // The result is -1 when no entry has the gamertag. With a one-slot page, Bob's 500 at
            // rank 2 is on page 1.
            Assert.Equal(-1, scores.fillPageThatContainsGamertagFromFullList(0, page, "Cy"));
            Assert.Equal(1, scores.fillPageThatContainsGamertagFromFullList(0, new TopScoreEntryPC[1], "Bob"));
            // Ann's total is 600 + 400 + 200 = 1200. The next score above 400 is 500, which is
            // Bob's.
            Assert.Equal(1200f, scores.getTotalRevenueFromGamertag(0, "Ann"));
            Assert.Equal(500f, scores.getNextHighestScoreFromScore(0, 400, "Ann"));
            Assert.Equal("Bob", scores.getNextHighesGamertagFromScore(0, 400, "Ann"));

            // Written and read through the container: the same list, and the checksum holds.
            MemoryStream file = new MemoryStream();
            scores.save(new BinaryWriter(file));
            byte[] bytes = file.ToArray();
            TopScoreListContainerPC read = new TopScoreListContainerPC(new BinaryReader(new MemoryStream(bytes)), 1, 0);
            Assert.False(read.LIST_CONTAINER_HasFileBeenTamperedWith());
            read.fillPageFromFullList(0, 0, page);
            Assert.Equal(new float[] { 600, 500, 400 }, page.Select(e => e.BestRevenue));
            Assert.Equal(5, read.getFullListSize(0));

            // A changed score fails the checksum, and a flagged list is saved with "." for a checksum.
            byte[] changed = (byte[])bytes.Clone();
            // Finds the first four bytes equal to the float 600 and overwrites them with 900.
            int at = IndexOf(changed, BitConverter.GetBytes(600f));
            Array.Copy(BitConverter.GetBytes(900f), 0, changed, at, 4);
            try
            {
                TopScoreListContainerPC bad = new TopScoreListContainerPC(new BinaryReader(new MemoryStream(changed)), 1, 0);
                Assert.True(bad.LIST_CONTAINER_HasFileBeenTamperedWith());
                MemoryStream resaved = new MemoryStream();
                bad.save(new BinaryWriter(resaved));
                // The last two bytes are a length-prefixed string: a length of 1, then '.'.
                resaved.Position = resaved.Length - 2;
                Assert.Equal(".", new BinaryReader(resaved).ReadString());
            }
            finally
            {
                new TopScoreListContainerPC(new BinaryReader(new MemoryStream(bytes)), 1, 0);   // the flag is shared: clear it
            }
        }

        private static int IndexOf(byte[] data, byte[] part)
        {
            // A plain scan that returns the first offset where part matches, or -1.
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                if (data.Skip(i).Take(part.Length).SequenceEqual(part)) return i;
            }
            return -1;
        }

        [Fact]
        public void MilestonesScreenShowsTheSavedMilestonesAndKeysDecideWhatIsUnlocked()
        {
            GameDriver driver = GameDriver.Create();
            Directory.CreateDirectory(Path.GetDirectoryName(driver.SaveFile("Milestones.txt")));
            // Six lines, one per milestone slot. The assertions treat a slot holding its own value
            // as unlocked and 0 as locked.
            File.WriteAllText(driver.SaveFile("Milestones.txt"), "45\n0\n84\n0\n0\n199\n");
            string[] shown = null, wrongSlot = null, afterTrigger = null;
            bool screen = false, shortFileLoaded = true;
            bool[] steam = null;
            string[] fallback = null;
            driver.ToMainMenuRows()
                .Press(Keys.Down, Keys.Down, Keys.Enter)                            // MILESTONES
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_SUBMENU_MILESTONES)
                .Then(g =>
                {
                    screen = g.mAchievementManager.IsEnabled();
                    shown = Milestones(g);
                    // The sign-in service's achievement flags follow the file: only the slots
                    // holding a value are achieved.
                    steam = g.CE_SDK.UserAchievements.AchievementList.Select(a => a.IsAchieved).ToArray();
                })
                .Press(Keys.Escape)
                .WaitFor(g => g.mMainMenu.mState == Menu.MENU_MAIN_PANEL)
                .Then(g =>
                {
                    // Another milestone's key in a slot does not unlock it.
                    g.mAchievementManager.LoadAchievements(new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("19\n0\n84\n0\n0\n0\n"))));
                    wrongSlot = Milestones(g);
                    // A short file falls back to the sign-in service's state and saves it straight back.
                    shortFileLoaded = g.mAchievementManager.LoadAchievements(new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("45\n"))));
                    fallback = File.ReadAllLines(driver.SaveFile("Milestones.txt"));
                    // Triggering milestone 1 writes its value into slot 1 and saves the file
                    // again.
                    g.mAchievementManager.DEBUG_TriggerAchievement(1);
                    afterTrigger = File.ReadAllLines(driver.SaveFile("Milestones.txt"));
                })
                .Run();

            Assert.True(screen);
            Assert.Equal(new[] { "45", "0", "84", "0", "0", "199" }, shown);
            Assert.Equal(new[] { true, false, true, false, false, true }, steam);
            // Opening the screen saved the options and the scores (SaveScore(false)).
            Assert.True(File.Exists(driver.SaveFile("Options.txt")));
            // Slot 2's matching value survives, while the 19 put in slot 0 reads back as 0.
            Assert.Equal(new[] { "0", "0", "84", "0", "0", "0" }, wrongSlot);
            Assert.False(shortFileLoaded);
            Assert.Equal(new[] { "45", "0", "84", "0", "0", "199" }, fallback);
            Assert.Equal(new[] { "45", "19", "84", "0", "0", "199" }, afterTrigger);
        }

        private static string[] Milestones(ArcadecraftGame game)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is flushed before the stream is read, because StreamWriter buffers its
            // output.
            StreamWriter writer = new StreamWriter(stream);
            game.mAchievementManager.SaveAchievements(writer);
            writer.Flush();
            return Lines(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimEnd());
        }
    }
}
