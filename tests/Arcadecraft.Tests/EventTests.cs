/*
 * Runs the real game through GameDriver scripts to check the arcade's timed events: power failure,
 * game collector, home version, super gamer, salesman, angry gamer, hot square and weather. Each
 * test starts a new game with keys, then calls an event object's Update with one large GameTime so
 * its timer runs out at once. It answers the book-keeper's prompts by reflection (Answer) or with
 * keys (Reply), and reads private state with GameDriver.FieldValue. Saved sections are read back
 * after SaveGame by finding their tag in the save file. Steps queued with Then, WaitFor and Press
 * run only inside Run, on the game's thread, so the locals the lambdas share are filled in queue
 * order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DPSF;
using Microsoft.Xna.Framework;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Arcadecraft.Tests
{
    /// <summary>
    /// The tests change RNG's static random field and the save-root environment variable. The
    /// assembly-level CollectionBehavior in GameDriver turns off parallel test runs, so these
    /// changes do not collide.
    /// </summary>
    public class EventTests
    {
        // The answer to the book-keeper's open page, as its YES/NO prompt gives it.
        private static void Answer(ArcadecraftGame g, bool yes)
        {
            // The prompt enum and ChapterComplete are reached by reflection. Enum.Parse turns the
            // member name into a boxed value of the nested enum, which Invoke passes on as the
            // handler's first argument.
            Type prompt = typeof(BookKeeper).GetNestedType("eUserPrompt");
            // Calling the page's completion handler answers at once, with no key presses or
            // frames. This lets Answer run several times inside one Then step.
            typeof(BookKeeper).GetMethod("ChapterComplete", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(g.mBookKeeper, new object[] { Enum.Parse(prompt, yes ? "USER_PROMPT__ACCEPT" : "USER_PROMPT__CANCEL"), After(0) });
        }

        /// <summary>
        /// Total and elapsed time are the same span. After(37.5 * 28) hands an event a single 1050
        /// s step, and After(0) a step of no length.
        /// </summary>
        private static GameTime After(double seconds)
        {
            return new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void PowerFailureComesOnItsTimerTurnsTheLightsOffAndFlickersBack()
        {
            // This only queues the key steps. They run later, when Run starts the game.
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            PowerFailure power = null;
            object offState = null;
            driver.Then(g =>
            {
                power = g.mArcadeRoom.mPowerFailure;
                // The first check comes 20..28 weeks of 37.5 s in (less the time already played); a failed 40% roll re-arms 37.5 s.
                double left = ((TimeSpan)GameDriver.FieldValue(power, "mPowerFailureCheck_Timer")).TotalSeconds;
                // 37.5 * 28 is 1050 s, the upper end of the first check.
                Assert.InRange(left, 0, 37.5 * 28);
                // Stepping half a second short of the time left keeps the timer 0.5 s from running
                // out, so the power must still be on.
                power.Update(After(left - 0.5));
                Assert.Equal("POWER_FAILURE__POWER_ON", GameDriver.FieldValue(power, "mState").ToString());
                // Each 1050 s step runs the timer out once. The loop stops when the state leaves
                // POWER_ON and is capped at 100 tries, so a run of failed rolls cannot loop
                // forever. The assert that follows catches that case.
                for (int i = 0; i < 100 && GameDriver.FieldValue(power, "mState").ToString() == "POWER_FAILURE__POWER_ON"; i++)
                    power.Update(After(37.5 * 28));
                offState = GameDriver.FieldValue(power, "mState");
                Assert.Equal("POWER_FAILURE__POWER_OFF", offState.ToString());
                // Going off opens the power-failure chapter, the page the driver later reads with
                // Enter.
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_FAILURE, g.mBookKeeper.GetCurrentChapter());
                // The save is written here, while the power is off. The section read after Run
                // comes from this file, since no later step in this test saves.
                Assert.True(g.SaveGame(After(0)));
            });
            // The lights come back once the book-keeper's page is read.
            driver.PressUntil(Keys.Enter, g => !g.IsBookKeeperDialogEnabled(), 60);
            // WaitFor counts game time from the start of its own step. The flicker must begin
            // within 5 s of the page closing, and the power must be back within 10 s after that.
            driver.WaitFor(g => GameDriver.FieldValue(power, "mState").ToString() == "POWER_FAILURE__POWER_FLICKERING_ON", 5)
                  .WaitFor(g => GameDriver.FieldValue(power, "mState").ToString() == "POWER_FAILURE__POWER_ON", 10)
                  .Run();
            // The next check is saved: 20..28 weeks of 37.5 s.
            double next = driver.ReadSaveSection("POWER_FAILURE").ReadDouble();
            // The bounds work out to 750 s to 1050 s.
            Assert.InRange(next, 37.5 * 20, 37.5 * 28);
        }

        [Fact]
        public void VisitorsOffersComeOnTheirTimersAsBookKeeperPagesAndTheAnswersChangeMoneyAndMachines()
        {
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            ArcadeRoom room = null;
            float money = 0, price = 0;
            int machines = 0, homeIndex = -1;
            driver.Then(g =>
            {
                room = g.mArcadeRoom;
                // Two machines come from the debug spawn with store indices 0 and 1. The count is
                // taken after both so later asserts compare against it.
                GameDriver.SpawnMachine(g, 0);
                GameDriver.SpawnMachine(g, 1);
                machines = room.mArcadeMachines.Count;
                // Game collector: from 1981, after 20..28 weeks; YES sells the oldest machine at its new price.
                g.SetCurrentYear(1981);
                GameCollector collector = (GameCollector)GameDriver.FieldValue(room, "mGameCollector");
                // One 1050 s step covers the whole 20..28 week wait.
                collector.Update(After(37.5 * 28));
                Assert.Equal(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY, g.GetGameCollectorState());
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER, g.mBookKeeper.GetCurrentChapter());
                money = g.GetCurrentCurrency();
                price = collector.GetGameCollectorRequestedOffer();
                Assert.True(price > 0);
                Answer(g, true);
                // Float equality holds only if the sale adds exactly the offered price.
                Assert.Equal(money + price, g.GetCurrentCurrency());
                Assert.Equal(machines - 1, room.mArcadeMachines.Count);
                Assert.Equal(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID, g.GetGameCollectorState());
                // NO keeps money and machines; the machine is not offered again, so with no other he stays away.
                collector.Update(After(37.5 * 28));
                Assert.Equal(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY, g.GetGameCollectorState());
                // The machine is read before answering so its flag can still be checked after NO.
                ArcadeMachineEntity refused = room.mArcadeMachines[collector.GetGameCollectorRequestedMachineIndex()];
                money = g.GetCurrentCurrency();
                Answer(g, false);
                Assert.Equal(money, g.GetCurrentCurrency());
                Assert.Equal(machines - 1, room.mArcadeMachines.Count);
                Assert.False(refused.GetMachineAvailableForGameCollector());
                // With the refused machine flagged and no other one on offer, another full wait
                // brings no request and opens no page.
                collector.Update(After(37.5 * 28));
                Assert.Equal(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID, g.GetGameCollectorState());
                Assert.False(g.IsBookKeeperDialogEnabled());
                // Home version: a machine 7 months old or more gets flagged, with its page; it costs the machine 20% popularity.
                HomeVersion home = (HomeVersion)GameDriver.FieldValue(room, "mHomeVersion");
                ArcadeMachinePopularity popularity = room.mArcadeMachines[0].mArcadeMachinePopularity;
                for (int i = 0; i < 6; i++) popularity.CALCULATION_UpdatePopularity(After(30));   // risen to its peak (150 s)
                // A zero-length update is used throughout to refresh the computed adjustments
                // before they are read.
                popularity.CALCULATION_UpdatePopularity(After(0));
                float before = room.mArcadeMachines[0].GetCurrentMachinePopularity();
                Assert.Equal(0f, popularity.mPopularityAdjustmentFor_HomeVersion);
                // The home version check gets 900 s, the 24 weeks of 37.5 s.
                home.Update(After(37.5 * 24));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__HOME_VERSION, g.mBookKeeper.GetCurrentChapter());
                homeIndex = home.GetGameCollectorRequestedMachineIndex();
                Assert.Equal(0, homeIndex);
                Assert.True(room.mArcadeMachines[homeIndex].GetHomeVersionAvailable());
                popularity.CALCULATION_UpdatePopularity(After(0));
                Assert.Equal(0.2f, popularity.mPopularityAdjustmentFor_HomeVersion);
                // A popularity above 0.2 keeps the subtraction away from zero. The next line then
                // checks the exact 0.2 drop to three decimal places.
                Assert.True(before > 0.2f);
                Assert.Equal(before - 0.2f, room.mArcadeMachines[0].GetCurrentMachinePopularity(), 3);
                // YES closes the home version page before the next event starts.
                Answer(g, true);
                // Super gamer: after 20..24 weeks he asks for the most popular active machine; with none
                // active (the spawned machine is not switched on yet) he stays away and asks again in 25 s.
                SuperGamer gamer = (SuperGamer)GameDriver.FieldValue(room, "mSuperGamer");
                gamer.Update(After(37.5 * 24));
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID, g.GetSuperGamerState());
                // The retry timer is set to exactly 25 s, with no random part.
                Assert.Equal(TimeSpan.FromSeconds(25), (TimeSpan)GameDriver.FieldValue(gamer, "mHighScore_REQUEST_Timer"));
                // Salesman: offers the year's import title; NO leaves money and machines as they are, with his
                // parting page (there is a next year); YES buys it.
                Salesman salesman = (Salesman)GameDriver.FieldValue(room, "mSalesman");
                // 37.5 * 52 is 1950 s, a full year of weeks.
                salesman.Update(After(37.5 * 52));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER, g.mBookKeeper.GetCurrentChapter());
                // The offered title depends on the year set to 1981 above.
                Assert.Equal("Lunar Crescent", salesman.GetSalesmanRequestedMachineDefinition().mFakeGameTitle);
                money = g.GetCurrentCurrency();
                machines = room.mArcadeMachines.Count;
                Answer(g, false);
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER_REFUSED, g.mBookKeeper.GetCurrentChapter());
                Assert.Equal(Salesman.eSalesmanState.SALESMAN_TYPE__INVALID, g.GetSalesmanState());
                // The refused page is closed with YES. The asserts after it show that this answer
                // neither charges money nor adds a machine.
                Answer(g, true);
                Assert.Equal(money, g.GetCurrentCurrency());
                Assert.Equal(machines, room.mArcadeMachines.Count);
                // A second full year brings the next offer, which this time is accepted.
                salesman.Update(After(37.5 * 52));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER, g.mBookKeeper.GetCurrentChapter());
                money = g.GetCurrentCurrency();
                machines = room.mArcadeMachines.Count;
                // The price to expect is the definition's new purchase price.
                price = salesman.GetSalesmanRequestedMachineDefinition().mDefaultPurchasePriceNEW;
                Answer(g, true);
            })
            .Wait(1)
            .Then(g =>
            {
                // These checks run after Wait(1), so the frames that follow the YES have completed
                // the purchase.
                Assert.Equal(money - price, g.GetCurrentCurrency());
                Assert.Equal(machines + 1, room.mArcadeMachines.Count);
                Assert.True(g.SaveGame(After(0)));
            })
            .Run();
            BinaryReader gamerSection = driver.ReadSaveSection("SUPER_GAMER");
            // The section's first int is the gamer's state, as the later save check reads it.
            Assert.Equal(0, gamerSection.ReadInt32());
            // The salesman's section: idle, the next offer 24..48 weeks away (written twice), no longer the first;
            // then the home version's (under the collector's tag): its machine and its next check, 18..24 weeks.
            BinaryReader salesmanSection = driver.ReadSaveSection("SALESMAN");
            Assert.Equal(0, salesmanSection.ReadInt32());
            double next = salesmanSection.ReadDouble();
            // The range is 900 s less a 5 s slack, up to 1800 s.
            Assert.InRange(next, 37.5 * 24 - 5, 37.5 * 48);
            // The same next-offer time appears twice in a row in the salesman's section.
            Assert.Equal(next, salesmanSection.ReadDouble());
            Assert.False(salesmanSection.ReadBoolean());
            // The reader runs past the salesman's fields into the next tag. This shows the home
            // version's data follow in the file directly after them, under the GAME_COLLECTOR tag.
            Assert.Equal("GAME_COLLECTOR", salesmanSection.ReadString());
            Assert.Equal(homeIndex, salesmanSection.ReadInt32());
            Assert.InRange(salesmanSection.ReadDouble(), 37.5 * 18 - 5, 37.5 * 24);
        }

        // Through the book-keeper's pages with Enter to the chapter's YES/NO page; Down picks NO; Enter answers.
        private static GameDriver Reply(GameDriver driver, ArcadecraftGame.eBookKeeperChapters chapter, bool yes)
        {
            // The last-page check is non-public, so it is found once here and invoked inside the
            // step's condition.
            MethodInfo lastPage = typeof(BookKeeper).GetMethod("IsLastPageOfConfirmationDialog", BindingFlags.NonPublic | BindingFlags.Instance);
            // Enter is pressed until the dialog is open on the chosen chapter and on its
            // confirmation page. Earlier pages and typing text take the presses until then.
            driver.PressUntil(Keys.Enter, g => g.IsBookKeeperDialogEnabled() && g.mBookKeeper.GetCurrentChapter() == chapter && (bool)lastPage.Invoke(g.mBookKeeper, null), 60);
            // One Down press moves the selector from YES (0) to NO (1), and the step asserts that
            // it did.
            if (!yes) driver.Press(Keys.Down).Then(g => Assert.Equal(1, g.mBookKeeper.mCurrentSelectorOption));
            // The answer counts as taken once the dialog closes or moves to another chapter, such
            // as a result page. The returned driver lets callers chain Then.
            return driver.PressUntil(Keys.Enter, g => !g.IsBookKeeperDialogEnabled() || g.mBookKeeper.GetCurrentChapter() != chapter, 60);
        }

        // The game's random draws start again from a seed whose first draw the condition accepts.
        private static void NextDraw(Func<double, bool> accept)
        {
            // Seeds are tried from 0 upward, and each new Random(seed).NextDouble() gives that
            // seed's first draw. For example, if seed 0's first draw is below 0.75, a caller
            // accepting r < 0.75 stops at seed 0.
            int seed = 0;
            while (!accept(new Random(seed).NextDouble())) seed++;
            // The field is static, so the planted Random stays after the test unless it is
            // replaced. The value only decides the outcome if the game's next use of the field is
            // a NextDouble with no other draw first.
            typeof(RNG).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Random(seed));
        }

        /// <summary>
        /// The index of the first active avatar flagged as the angry gamer, or -1 when there is
        /// none.
        /// </summary>
        private static int AngryAvatar(ArcadecraftGame g)
        {
            for (int i = 0; i < g.mAvatarManager.mAvatars.Count; i++)
                if (g.mAvatarManager.mAvatars[i].mIsActive && g.mAvatarManager.mAvatars[i].mIsAngryGamer) return i;
            return -1;
        }

        private static BinaryReader SavedSection(GameDriver driver, ArcadecraftGame g, string tag)
        {
            // The save has to succeed before the file is read, since ReadSaveSection reads
            // whatever file is on disk.
            Assert.True(g.SaveGame(After(0)));
            return driver.ReadSaveSection(tag);
        }

        [Fact]
        public void OnTheFloorAngryGamerIsCarriedOutSuperGamerPlaysAndHotSquarePaysItsBonus()
        {
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            ArcadeMachineEntity machine = null;
            ArcadeRoom room = null;
            // This needs at least one machine on sale today and a store that accepts the purchase.
            // A -1 index would make the list indexer throw inside the step.
            driver.Then(g => { room = g.mArcadeRoom; machine = g.mArcadeRoom.mArcadeMachines[GameDriver.BuyMachine(g, GameDriver.MachinesOnSaleToday(g)[0])]; });
            // Carried from the storage room to (4,6) and dropped, the machine is switched on.
            driver.SettleInTheArcade();
            // Enter on the machine's cell picks it up, which puts the room into its
            // machine-editing state.
            driver.MoveGridSelectorTo(g => GameDriver.GridCellOf(machine)).Press(Keys.Enter)
                .WaitFor(g => room.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE, 3);
            // The Point is height then width, as GridCellOf and MoveGridSelectorTo use it. The
            // machine goes to height 4, width 6.
            driver.MoveGridSelectorTo(g => new Point(4, 6)).Press(Keys.Enter).WaitFor(g => machine.IsActive(), 3);
            driver.SettleInTheArcade();

            // Angry gamer: his check comes every 6..10 weeks; he turns up at a machine and stays till carried off.
            AngryGamer angry = null;
            int avatar = -1;
            // The avatar's cell is built height first, matching the selector. The lambda reads
            // avatar when it runs, after the WaitFor below has set it.
            Func<ArcadecraftGame, Point> avatarCell = g => new Point(g.GetAvatarInfo(avatar).mGridHeight, g.GetAvatarInfo(avatar).mGridWidth);
            driver.Then(g =>
            {
                angry = room.mAngryGamer;
                // 375 s is the upper end of the 6..10 week check.
                angry.Update(After(37.5 * 10));
            })
            .WaitFor(g =>
            {
                // A customer at the machine leaves no place for him, and the check waits for the next timer.
                if ((avatar = AngryAvatar(g)) != -1) return true;
                // The check is run again only when player 1's place at the machine is free and
                // mNextAvatarShouldBeAngryGamer is false. Otherwise a pending angry gamer would be
                // asked for twice.
                if (machine.GetAvatarIndex_Player1() == -1 && !(bool)GameDriver.FieldValue(g.mAvatarManager, "mNextAvatarShouldBeAngryGamer")) angry.Update(After(37.5 * 10));
                return false;
            }, 20);
            // Picked up and dropped away from a door, he goes back to a machine.
            driver.MoveGridSelectorTo(avatarCell).Wait(1).Press(Keys.Enter)
                .WaitFor(g => room.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER, 3)
                .Then(g =>
                {
                    // While carried, the angry gamer object holds the carried avatar's index, and
                    // the avatar is marked picked up.
                    Assert.Equal(avatar, angry.mAngryGamerWereCarrying_Index);
                    Assert.True(g.GetAvatarInfo(avatar).mAngryGamerPickedUp);
                })
                .Press(Keys.Enter)
                .WaitFor(g => AngryAvatar(g) == avatar && !g.GetAvatarInfo(avatar).mAngryGamerPickedUp, 10)
                .Then(g => Assert.Equal(ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE, room.mState));
            // Carried to an exit door and dropped, he is booted out for good.
            driver.MoveGridSelectorTo(avatarCell).Wait(1).Press(Keys.Enter)
                .WaitFor(g => room.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_TOSSING_OUT_ANGRY_GAMER, 3);
            // The selector goes to the exit door cell given by the environment manager, height
            // then width.
            driver.MoveGridSelectorTo(g => new Point(g.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__HEIGHT, g.mEnvironmentManager.ANGRY_GAMER_ANGRY_GAMER_EXIT_DOOR_GRID_POSTION_4__WIDTH))
                .Press(Keys.Enter)
                .WaitFor(g => AngryAvatar(g) == -1, 10)
                .Then(g =>
                {
                    // After the toss, no carried index is left and the room is back to watching
                    // the sim.
                    Assert.Equal(-1, angry.mAngryGamerWereCarrying_Index);
                    Assert.Equal(ArcadeRoom.Actions.ARCADE_ROOM_STATE_WATCHING_SIM_AND_NOT_EDITING_MACHINE, room.mState);
                    // Saved: the next check, 6..10 weeks of 37.5 s.
                    Assert.InRange(SavedSection(driver, g, "ANGRY_GAMER").ReadDouble(), 37.5 * 6 - 30, 37.5 * 10);
                });
            driver.SettleInTheArcade();

            // Super gamer: after 20..24 weeks he asks for the most popular active machine; NO sends him away.
            SuperGamer gamer = null;
            float money = 0;
            driver.Then(g =>
            {
                gamer = (SuperGamer)GameDriver.FieldValue(room, "mSuperGamer");
                // The only active machine is the one placed at (4,6), so it is the most popular
                // one he asks for.
                gamer.Update(After(37.5 * 24));
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY, g.GetSuperGamerState());
                Assert.Equal(machine.GetMachineIndex(), g.GetSuperGamersRequestedMachine());
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_OFFER, g.mBookKeeper.GetCurrentChapter());
            });
            // The offer chapter leads on to the rules-and-confirmation chapter, so Reply waits for
            // that chapter's last page.
            Reply(driver, ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION, false).Then(g =>
            {
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID, g.GetSuperGamerState());
                // After NO, the request timer is set again to 20..24 weeks, with 5 s of slack.
                Assert.InRange(((TimeSpan)GameDriver.FieldValue(gamer, "mHighScore_REQUEST_Timer")).TotalSeconds, 37.5 * 20 - 5, 37.5 * 24);
                Assert.False(machine.DoesMachineHaveSuperGamerAttached());
                // Asked again: YES empties the machine's coin box into the money and he plays it for 150 s.
                gamer.Update(After(37.5 * 24));
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY, g.GetSuperGamerState());
                // Ten is put in the coin box just before YES so that emptying it can be measured.
                machine.mCoinBox.AddEarnings(10f);
                money = g.GetCurrentCurrency();
            });
            Reply(driver, ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION, true).Then(g =>
            {
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING, g.GetSuperGamerState());
                Assert.True(machine.DoesMachineHaveSuperGamerAttached());
                Assert.Equal(0f, machine.GetMoneyInCoinBox());
                // The check is at least, not exactly, because the sim keeps running during the key
                // presses and money can grow further.
                Assert.True(g.GetCurrentCurrency() >= money + 10f);
                BinaryReader saved = SavedSection(driver, g, "SUPER_GAMER");
                // The section holds the state as an int, the machine index, the request timer and
                // the time left to play, 140..150 of the 150 s.
                Assert.Equal((int)SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING, saved.ReadInt32());
                Assert.Equal(machine.GetMachineIndex(), saved.ReadInt32());
                Assert.InRange(saved.ReadDouble(), 37.5 * 20 - 5, 37.5 * 24);
                Assert.InRange(saved.ReadDouble(), 140, 150);
                // His play ends after 150 s: a draw of 0.75 or more and he lost, with no popularity for the machine.
                NextDraw(r => r >= 0.75);
                // A single 150 s step ends his play, and the planted draw decides the result.
                gamer.Update(After(150));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_LOST_HIGHEST_SCORE, g.mBookKeeper.GetCurrentChapter());
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID, g.GetSuperGamerState());
                Assert.False(machine.DoesMachineHaveSuperGamerAttached());
                machine.mArcadeMachinePopularity.CALCULATION_UpdatePopularity(After(0));
                Assert.Equal(0f, machine.mArcadeMachinePopularity.mPopularityIncreaseFor_SuperGamer);
            });
            // The lost page is closed with Enter, then a 900 s step brings his next request.
            driver.PressUntil(Keys.Enter, g => !g.IsBookKeeperDialogEnabled(), 60).Then(g => gamer.Update(After(37.5 * 24)));
            Reply(driver, ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION, true).Then(g =>
            {
                // Under 0.75 he won: the machine gains 20% popularity while his high score is fresh.
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING, g.GetSuperGamerState());
                NextDraw(r => r < 0.75);
                gamer.Update(After(150));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_WON_HIGHEST_SCORE, g.mBookKeeper.GetCurrentChapter());
                machine.mArcadeMachinePopularity.CALCULATION_UpdatePopularity(After(0));
                Assert.Equal(0.2f, machine.mArcadeMachinePopularity.mPopularityIncreaseFor_SuperGamer);
                // A fresh unseeded Random replaces the planted one so later draws are no longer
                // fixed.
                typeof(RNG).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Random());
            });
            driver.SettleInTheArcade();

            // Hot square: it comes on a free cell after 14..28 times 5 s, the first time with its page.
            HotSquare hot = null;
            Point square = Point.Zero;
            driver.Then(g =>
            {
                hot = (HotSquare)GameDriver.FieldValue(room, "mHotSquare");
                // 5 * 28 is 140 s, the longest the square can take to appear.
                hot.Update(After(5 * 28));
                Assert.Equal("HOT_SQUARE__ACTIVE_WAITING_FOR_MACHINE", GameDriver.FieldValue(hot, "mState").ToString());
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_HOT_SQUARE_INFO, g.mBookKeeper.GetCurrentChapter());
                int width = 0, height = 0;
                hot.GetHotSquareWidthAndHeight(ref width, ref height);
                // The square's cell is stored height first, matching the selector.
                square = new Point(height, width);
            });
            // The player has 10 s to bring a machine; the test gives a minute for its key presses.
            driver.SettleInTheArcade().Then(g => hot.mHotSquareTimer = TimeSpan.FromSeconds(60));
            driver.MoveGridSelectorTo(g => GameDriver.GridCellOf(machine)).Press(Keys.Enter)
                .WaitFor(g => room.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE, 3);
            driver.MoveGridSelectorTo(g => square).Press(Keys.Enter).Then(g =>
            {
                // Dropped on it, the machine gets 20% popularity for 150 s.
                Assert.Equal("HOT_SQUARE__ACTIVE_WITH_MACHINE", GameDriver.FieldValue(hot, "mState").ToString());
                Assert.True(machine.mIsOverHotSquare);
                machine.mArcadeMachinePopularity.CALCULATION_UpdatePopularity(After(0));
                Assert.Equal(0.2f, machine.mArcadeMachinePopularity.mPopularityAdjustmentFor_HotSquare);
                BinaryReader saved = SavedSection(driver, g, "HOT_SQUARE");
                // The ints are the saved state number (2 here), the square's width, its height,
                // and the machine's index. The time left follows, 140..150 of the 150 s.
                Assert.Equal(2, saved.ReadInt32());
                Assert.Equal(square.Y, saved.ReadInt32());
                Assert.Equal(square.X, saved.ReadInt32());
                Assert.Equal(machine.GetMachineIndex(), saved.ReadInt32());
                Assert.InRange(saved.ReadDouble(), 140, 150);
            });
            // Picked up again, the square keeps its time for 5 s; the machine loses the bonus.
            driver.SettleInTheArcade().Press(Keys.Enter)
                .WaitFor(g => room.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE, 3)
                .Then(g =>
                {
                    // The selector still stands on the machine, so a single Enter picks it up off
                    // the square.
                    Assert.Equal("HOT_SQUARE__ACTIVE_BUT_MACHINE_JUST_WENT_INACTIVE", GameDriver.FieldValue(hot, "mState").ToString());
                    Assert.False(machine.mIsOverHotSquare);
                    // Once the machine leaves, the square's timer is down to at most 5 s.
                    Assert.InRange(hot.mHotSquareTimer.TotalSeconds, 0, 5);
                })
                .Run();
        }

        [Fact]
        public void WeatherFollowsTheMonthAndItsParticlesFallAndDie()
        {
            GameDriver driver = GameDriver.Create().StartNewGame("ARCADE");
            object snow = null, rain = null, leaves = null;
            // The particle systems are read through reflection on their NumberOfActiveParticles
            // and Emitter properties.
            Func<object, int> active = s => (int)s.GetType().GetProperty("NumberOfActiveParticles").GetValue(s);
            Func<object, ParticleEmitter> emitter = s => (ParticleEmitter)s.GetType().GetProperty("Emitter").GetValue(s);
            driver.Then(g =>
            {
                object weather = GameDriver.FieldValue(g, "mWeatherManager");
                snow = GameDriver.FieldValue(GameDriver.FieldValue(weather, "mSnow"), "mcSnowParticleSystem");
                rain = GameDriver.FieldValue(GameDriver.FieldValue(weather, "mRain"), "mcRainParticleSystem");
                leaves = GameDriver.FieldValue(GameDriver.FieldValue(weather, "mLeaves"), "mcLeavesParticleSystem");
                // The game starts in January, so enabling the weather gives snow.
                g.EnableWeather();   // January: snow
                Assert.Equal("WEATHER_SNOW", GameDriver.FieldValue(weather, "mWeatherState").ToString());
                ((Rain)GameDriver.FieldValue(weather, "mRain")).Enable();
                ((Leaves)GameDriver.FieldValue(weather, "mLeaves")).Enable();
            })
            .Wait(2)
            .Then(g =>
            {
                Assert.True(active(snow) > 0);
                Assert.True(active(rain) > 0);
                // A rain particle below y 0 shows the particles have moved downward since they
                // were emitted.
                Assert.Contains(((System.Collections.IEnumerable)GameDriver.FieldValue(rain, "mcParticles")).Cast<object>(), p => ((DefaultTexturedQuadParticle)p).Position.Y < 0f);
                Assert.True(active(leaves) > 0);
                // Turning the emitters off stops new particles, while those already alive keep
                // falling.
                emitter(snow).Enabled = emitter(rain).Enabled = emitter(leaves).Enabled = false;
            })
            // Rain falls 15 units a second from at most 10 and dies below -5 or on the arcade's floor.
            .WaitFor(g => active(rain) == 0, 5)
            .Then(g =>
            {
                // Snow and leaves are still alive when the rain is gone, so rain particles die
                // sooner.
                int snowLeft = active(snow), leavesLeft = active(leaves);
                Assert.True(snowLeft > 0 && leavesLeft > 0);
                // Turning the weather off removes the snow particles at once rather than letting
                // them fall out.
                g.DisableWeather();
                Assert.Equal(0, active(snow));
            })
            .Run();
        }
    }
}
