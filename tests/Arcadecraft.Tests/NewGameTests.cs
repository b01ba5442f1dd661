/*
 * Drives the game through simulated key presses to check starting a new arcade end to end: name
 * entry, the book-keeper's verdict on the name, and the save files that follow. Each test builds a
 * fresh GameDriver, chains presses, waits and checks with Then, and plays them with Run. The saved
 * ArcadeGame.txt is then read field by field, with GameDriver.SaveSection jumping to a tagged
 * section. SaveInTheArcade skips the menus by setting the name and opening the book-keeper's
 * good-name page directly, so later tests can start from a saved arcade.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;
using Chapters = Arcadecraft.ArcadecraftGame.eBookKeeperChapters;

namespace Arcadecraft.Tests
{
    public class NewGameTests
    {
        [Fact]
        public void NewGameReachesTheArcadeAndSavesTheTypedName()
        {
            // With no save yet, the main menu's first row starts a new game, so Enter goes
            // straight to character select; Right picks the next character and Down then Enter
            // answers the confirmation.
            GameDriver driver = GameDriver.Create();
            // Name entry is reached by pressing Enter through the year-change screens; typing
            // ZAPPEX, one Backspace and then R leaves ZAPPER, which the header check below
            // expects.
            driver.ToMainMenuRows()
                .Press(Keys.Enter)
                .WaitFor(g => g.mMainMenu.mState == MainMenu.Actions.MENU_CHARACTER_SELECT)
                .Press(Keys.Right, Keys.Enter)
                .WaitFor(g => g.IsConfirmationDialogEnabled())
                .Press(Keys.Down, Keys.Enter)
                .WaitFor(g => g.GetGameState() == Actions.GAMESTATE_GAME_YEAR_CHANGE)
                .PressUntil(Keys.Enter, g => g.IsNameEntryState(), 40)
                .Wait(1).Type("ZAPPEX").Press(Keys.Back).Type("R").Press(Keys.Enter)
                .WaitFor(g => g.IsBookKeeperDialogEnabled())
                .Then(g => Assert.Equal(Chapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME, g.mBookKeeper.GetCurrentChapter()))
                .PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME, 40)
                .WaitFor(g => File.Exists(driver.SaveFile("ArcadeGame.txt")) && File.Exists(driver.SaveFile("Options.txt")))
                .Run();

            // The header is read in the order it is written: two ints that are both 1, the arcade
            // name, the environment, the "1.1" version and the first section tag.
            byte[] save = File.ReadAllBytes(driver.SaveFile("ArcadeGame.txt"));
            BinaryReader header = new BinaryReader(new MemoryStream(save));
            Assert.Equal(1, header.ReadInt32());
            Assert.Equal(1, header.ReadInt32());
            Assert.Equal("ZAPPER", header.ReadString());
            Assert.Equal((int)EnvironmentManager.eEnvironments.ENVIRONMENT_1, header.ReadInt32());
            Assert.Equal("1.1", header.ReadString());
            Assert.Equal("SIM_ENGINE", header.ReadString());
            // Two doubles sit here whose values are not checked, so they are only read past.
            header.ReadDouble();
            header.ReadDouble();
            Assert.Equal(1980, header.ReadInt32());
            Assert.Equal(1, header.ReadInt32());
            // A new arcade starts with 12000 in currency.
            Assert.Equal(12000f, GameDriver.SaveSection(save, "CURRENCY").ReadSingle());

            BinaryReader room = GameDriver.SaveSection(save, "ARCADE_ROOM");
            // The flag array is length-prefixed, so its count is read first and then that many
            // bytes are skipped.
            room.ReadBytes(room.ReadInt32());   // a placed-once flag per store machine
            Assert.Equal(0, room.ReadInt32());  // machines in the arcade
            // Skips fields of 1, 1, 4, 1, 1, 4, 4, 4, 1 and 1 bytes, 26 in all, to reach the
            // chosen character.
            room.ReadBytes(1 + 1 + 4 + 1 + 1 + 4 + 4 + 4 + 1 + 1);
            Assert.Equal(5 + 1, room.ReadInt32());  // the second character
            // The file ends with "fin." as a length-prefixed string: one length byte and four
            // characters make the last 5 bytes.
            Assert.Equal("fin.", new BinaryReader(new MemoryStream(save, save.Length - 5, 5)).ReadString());

            // The third line of Options.txt holds the player name.
            Assert.Equal("Player", File.ReadAllLines(driver.SaveFile("Options.txt"))[2]);
        }

        [Fact]
        public void BadNamesAreRefusedWithNoSaveAndNameEntryComesBack()
        {
            GameDriver driver = GameDriver.Create();
            driver.ToMainMenuRows()
                .Then(g =>
                {
                    // These first checks call IsArcadeNameBad directly on names set in code; only
                    // KKK is then typed for real.
                    NameEntryDialog names = g.mMainMenu.mNameEntryDialog;
                    foreach (string bad in new[] { "KKK", "ASS", "MYNAZIBAR", "K K K" })
                    {
                        g.SetArcadeName(bad);
                        Assert.True(names.IsArcadeNameBad(), bad);
                    }
                    // "ASS" only as the whole name, "KILL" only next to a space.
                    foreach (string good in new[] { "CLASSIC", "SKILLS", "ARCADE" })
                    {
                        g.SetArcadeName(good);
                        Assert.False(names.IsArcadeNameBad(), good);
                    }
                    // Name entry is opened from code, so typing starts without going through the
                    // menus.
                    g.EnableNameEntry();
                })
                .Wait(1).Type("KKK").Press(Keys.Enter)
                .WaitFor(g => g.IsBookKeeperDialogEnabled())
                .Then(g =>
                {
                    // A refused name opens the bad-name chapter and clears the arcade name to
                    // empty.
                    Assert.Equal(Chapters.BOOKKEEPER_CHAPTER__BAD_ARCADE_NAME, g.mBookKeeper.GetCurrentChapter());
                    Assert.Equal("", g.GetArcadeName());
                })
                .PressUntil(Keys.Enter, g => g.IsNameEntryState(), 40)
                .Then(g => Assert.False(File.Exists(driver.SaveFile("ArcadeGame.txt"))))
                .Run();
        }

        // The book-keeper's good-name page, as name entry leaves it, accepted with Enter: the game
        // goes into the arcade, where it saves (ARCADE_ROOM is written only once the arcade is set up).
        private static GameDriver SaveInTheArcade(GameDriver driver, string name)
        {
            return driver.ToMainMenuRows()
                .Then(g =>
                {
                    // The player index set here is what SaveSectionsReadBackAsWritten expects
                    // LoadGame to restore.
                    g.SetArcadeName(name);
                    g.mAvatarManager.mSignedInPlayerIndex = 5;
                    g.SetBookKeeperTutorialState();
                    // Opening the good-name chapter directly puts the game where name entry would
                    // have left it, so Enter leads into the arcade.
                    g.EnableBookKeeperDialog(Chapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME, new GameTime());
                })
                .PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_GAME, 40)
                .WaitFor(g => File.Exists(driver.SaveFile("ArcadeGame.txt")));
        }

        [Fact]
        public void SaveSectionsReadBackAsWritten()
        {
            GameDriver driver = GameDriver.Create();
            SaveInTheArcade(driver, "READBACK")
                .Then(g =>
                {
                    // The money is taken before it is changed, so LoadGame must put back the saved
                    // value.
                    float money = g.GetCurrentCurrency();
                    g.SetArcadeName("OTHER");
                    g.AddMoney(500);
                    g.mAvatarManager.mSignedInPlayerIndex = 9;
                    // The name, money and player index are all altered first, so each check after
                    // LoadGame proves its section was read back.
                    Assert.True(g.mSaveLoadManager.LoadGame(new GameTime()));
                    Assert.Equal("READBACK", g.GetArcadeName());   // cleared when a section fails to read
                    Assert.Equal(money, g.GetCurrentCurrency());
                    Assert.Equal(5, g.mAvatarManager.mSignedInPlayerIndex);
                    Assert.Equal(1980, g.GetCurrentYear());
                    // DoesSaveGameExist gives the saved arcade's name.
                    Assert.Equal("READBACK", g.mSaveLoadManager.DoesSaveGameExist());
                })
                .Run();
        }

        [Fact]
        public void WithASaveStartNewGameAsksFirstEscapeKeepsItAndYesReplacesIt()
        {
            // The first driver only makes a save; the second reuses its SaveRoot, so it starts
            // with that save on disk.
            GameDriver first = GameDriver.Create();
            SaveInTheArcade(first, "OLDNAME").Run();
            // The exact bytes are kept so that backing out of a new game can be shown to leave the
            // file unchanged.
            byte[] before = File.ReadAllBytes(first.SaveFile("ArcadeGame.txt"));

            GameDriver driver = GameDriver.Create(first.SaveRoot);
            driver.ToMainMenuRows()
                .Then(g => Assert.Equal("OLDNAME", g.GetArcadeName()))
                .Press(Keys.Down, Keys.Enter)   // START NEW GAME, below RESUME GAME
                .WaitFor(g => g.IsConfirmationDialogEnabled())
                .Then(g => Assert.NotEqual(MainMenu.Actions.MENU_CHARACTER_SELECT, g.mMainMenu.mState))
                .Press(Keys.Down, Keys.Enter)
                .WaitFor(g => g.mMainMenu.mState == MainMenu.Actions.MENU_CHARACTER_SELECT)
                .Press(Keys.Escape)
                .WaitFor(g => g.mMainMenu.mState == MainMenu.Actions.MENU_MAIN_PANEL)
                .Then(g => Assert.Equal(before, File.ReadAllBytes(driver.SaveFile("ArcadeGame.txt"))))
                .Press(Keys.Enter)
                .WaitFor(g => g.IsConfirmationDialogEnabled())
                .Press(Keys.Down, Keys.Enter)
                .WaitFor(g => g.mMainMenu.mState == MainMenu.Actions.MENU_CHARACTER_SELECT)
                .Press(Keys.Enter)
                .WaitFor(g => g.IsConfirmationDialogEnabled())
                .Press(Keys.Down, Keys.Enter)
                .WaitFor(g => g.GetGameState() == Actions.GAMESTATE_GAME_YEAR_CHANGE)
                .WaitFor(g => !File.Exists(driver.SaveFile("ArcadeGame.txt")))
                .Run();
        }
    }
}
