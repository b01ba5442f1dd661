using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DPSF;
using Microsoft.Xna.Framework;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;

namespace Arcadecraft.Tests
{
    public class EventTests
    {
        // A new game through the menus (character select, YES, the year slate, the book-keeper's pages, the
        // arcade's name), into the arcade with every dialog closed.
        private static GameDriver NewGame()
        {
            GameDriver driver = GameDriver.Create();
            driver.WaitFor(g => g.GetGameState() == Actions.GAMESTATE_PRESS_START_SCREEN)
                  .PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_MAIN_MENU)
                  .PressUntil(Keys.Enter, g => g.IsConfirmationDialogEnabled())
                  .Press(Keys.Down, Keys.Enter);
            EnterUntil(driver, g => g.IsNameEntryState());
            driver.Wait(1).Type("ARCADE");
            return EnterUntil(driver, g => g.GetGameState() == Actions.GAMESTATE_GAME && !g.IsBookKeeperDialogEnabled() && !g.IsConfirmationDialogEnabled());
        }

        // Enter every half second until the condition holds (the book-keeper takes two presses a page).
        private static GameDriver EnterUntil(GameDriver driver, Func<ArcadecraftGame, bool> condition)
        {
            DateTime last = DateTime.MinValue;
            return driver.WaitFor(g =>
            {
                if (condition(g)) return true;
                if ((DateTime.Now - last).TotalSeconds >= 0.5) { last = DateTime.Now; PostKey(g, Keys.Enter); }
                return false;
            }, 60);
        }

        private static void PostKey(ArcadecraftGame g, Keys key)
        {
            Form form = (Form)Control.FromHandle(g.Window.Handle);
            KeyEventArgs args = new KeyEventArgs((System.Windows.Forms.Keys)(int)key);
            form.BeginInvoke((Action)(() =>
            {
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { args });
            }));
        }

        private static object Field(object owner, string name)
        {
            for (Type t = owner.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return f.GetValue(owner);
            }
        }

        // The answer to the book-keeper's open page, as its YES/NO prompt gives it.
        private static void Answer(ArcadecraftGame g, bool yes)
        {
            Type prompt = typeof(BookKeeper).GetNestedType("eUserPrompt");
            typeof(BookKeeper).GetMethod("ChapterComplete", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(g.mBookKeeper, new object[] { Enum.Parse(prompt, yes ? "USER_PROMPT__ACCEPT" : "USER_PROMPT__CANCEL"), After(0) });
        }

        private static void SpawnMachine(ArcadecraftGame g, int storeIndex)
        {
            Assert.True((bool)typeof(ArcadecraftGame).GetMethod("_DEBUG_SpawnMachine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { After(0), storeIndex }));
        }

        private static GameTime After(double seconds)
        {
            return new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(seconds));
        }

        // The saved file read from just after a section's tag (BinaryWriter's length-prefixed string).
        private static BinaryReader Section(GameDriver driver, string tag, int occurrence = 0)
        {
            byte[] file = File.ReadAllBytes(driver.SaveFile("ArcadeGame.txt"));
            byte[] key = new byte[tag.Length + 1];
            key[0] = (byte)tag.Length;
            Encoding.ASCII.GetBytes(tag, 0, tag.Length, key, 1);
            for (int i = 0; i + key.Length <= file.Length; i++)
            {
                int j = 0;
                while (j < key.Length && file[i + j] == key[j]) j++;
                if (j == key.Length && occurrence-- == 0)
                    return new BinaryReader(new MemoryStream(file, i + key.Length, file.Length - i - key.Length));
            }
            throw new Exception("no section " + tag);
        }

        [Fact]
        public void PowerFailureComesOnItsTimerTurnsTheLightsOffAndFlickersBack()
        {
            GameDriver driver = NewGame();
            PowerFailure power = null;
            object offState = null;
            driver.Then(g =>
            {
                power = g.mArcadeRoom.mPowerFailure;
                // The first check comes 20..28 weeks of 37.5 s in; a failed 40% roll re-arms 37.5 s.
                power.Update(After(37.5 * 20 - 1));
                Assert.Equal("POWER_FAILURE__POWER_ON", Field(power, "mState").ToString());
                for (int i = 0; i < 100 && Field(power, "mState").ToString() == "POWER_FAILURE__POWER_ON"; i++)
                    power.Update(After(37.5 * 28));
                offState = Field(power, "mState");
                Assert.Equal("POWER_FAILURE__POWER_OFF", offState.ToString());
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_FAILURE, g.mBookKeeper.GetCurrentChapter());
                Assert.True(g.SaveGame(After(0)));
            });
            // The lights come back once the book-keeper's page is read.
            EnterUntil(driver, g => !g.IsBookKeeperDialogEnabled());
            driver.WaitFor(g => Field(power, "mState").ToString() == "POWER_FAILURE__POWER_FLICKERING_ON", 5)
                  .WaitFor(g => Field(power, "mState").ToString() == "POWER_FAILURE__POWER_ON", 10)
                  .Run();
            // The next check is saved: 20..28 weeks of 37.5 s.
            double next = Section(driver, "POWER_FAILURE").ReadDouble();
            Assert.InRange(next, 37.5 * 20, 37.5 * 28);
        }

        [Fact]
        public void VisitorsOffersComeOnTheirTimersAsBookKeeperPagesAndTheAnswersChangeMoneyAndMachines()
        {
            GameDriver driver = NewGame();
            ArcadeRoom room = null;
            float money = 0, price = 0;
            int machines = 0;
            driver.Then(g =>
            {
                room = g.mArcadeRoom;
                SpawnMachine(g, 0);
                SpawnMachine(g, 1);
                machines = room.mArcadeMachines.Count;
                // Game collector: from 1981, after 20..28 weeks; YES sells the oldest machine at its new price.
                g.SetCurrentYear(1981);
                GameCollector collector = (GameCollector)Field(room, "mGameCollector");
                collector.Update(After(37.5 * 28));
                Assert.Equal(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY, g.GetGameCollectorState());
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER, g.mBookKeeper.GetCurrentChapter());
                money = g.GetCurrentCurrency();
                price = collector.GetGameCollectorRequestedOffer();
                Assert.True(price > 0);
                Answer(g, true);
                Assert.Equal(money + price, g.GetCurrentCurrency());
                Assert.Equal(machines - 1, room.mArcadeMachines.Count);
                Assert.Equal(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID, g.GetGameCollectorState());
                // Home version: a machine 7 months old or more gets flagged, with its page.
                HomeVersion home = (HomeVersion)Field(room, "mHomeVersion");
                home.Update(After(37.5 * 24));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__HOME_VERSION, g.mBookKeeper.GetCurrentChapter());
                Assert.True(room.mArcadeMachines[home.GetGameCollectorRequestedMachineIndex()].GetHomeVersionAvailable());
                Answer(g, true);
                // Super gamer: after 20..24 weeks he asks for the most popular active machine; with none
                // active (the spawned machine is not switched on yet) he stays away and asks again in 25 s.
                SuperGamer gamer = (SuperGamer)Field(room, "mSuperGamer");
                gamer.Update(After(37.5 * 24));
                Assert.Equal(SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID, g.GetSuperGamerState());
                Assert.Equal(TimeSpan.FromSeconds(25), (TimeSpan)Field(gamer, "mHighScore_REQUEST_Timer"));
                // Salesman: offers the year's import title; NO leaves the money as it is, YES buys it.
                Salesman salesman = (Salesman)Field(room, "mSalesman");
                salesman.Update(After(37.5 * 52));
                Assert.Equal(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER, g.mBookKeeper.GetCurrentChapter());
                money = g.GetCurrentCurrency();
                machines = room.mArcadeMachines.Count;
                price = salesman.GetSalesmanRequestedMachineDefinition().mDefaultPurchasePriceNEW;
                Answer(g, true);
            })
            .Wait(1)
            .Then(g =>
            {
                Assert.Equal(money - price, g.GetCurrentCurrency());
                Assert.Equal(machines + 1, room.mArcadeMachines.Count);
                Assert.True(g.SaveGame(After(0)));
            })
            .Run();
            BinaryReader gamerSection = Section(driver, "SUPER_GAMER");
            Assert.Equal(0, gamerSection.ReadInt32());
        }

        [Fact]
        public void WeatherFollowsTheMonthAndItsParticlesFallAndDie()
        {
            GameDriver driver = NewGame();
            object snow = null, rain = null, leaves = null;
            Func<object, int> active = s => (int)s.GetType().GetProperty("NumberOfActiveParticles").GetValue(s);
            Func<object, ParticleEmitter> emitter = s => (ParticleEmitter)s.GetType().GetProperty("Emitter").GetValue(s);
            driver.Then(g =>
            {
                object weather = Field(g, "mWeatherManager");
                snow = Field(Field(weather, "mSnow"), "mcSnowParticleSystem");
                rain = Field(Field(weather, "mRain"), "mcRainParticleSystem");
                leaves = Field(Field(weather, "mLeaves"), "mcLeavesParticleSystem");
                g.EnableWeather();   // January: snow
                Assert.Equal("WEATHER_SNOW", Field(weather, "mWeatherState").ToString());
                ((Rain)Field(weather, "mRain")).Enable();
                ((Leaves)Field(weather, "mLeaves")).Enable();
            })
            .Wait(2)
            .Then(g =>
            {
                Assert.True(active(snow) > 0);
                Assert.True(active(rain) > 0);
                Assert.Contains(((System.Collections.IEnumerable)Field(rain, "mcParticles")).Cast<object>(), p => ((DefaultTexturedQuadParticle)p).Position.Y < 0f);
                Assert.True(active(leaves) > 0);
                emitter(snow).Enabled = emitter(rain).Enabled = emitter(leaves).Enabled = false;
            })
            // Rain falls 15 units a second from at most 10 and dies below -5 or on the arcade's floor.
            .WaitFor(g => active(rain) == 0, 5)
            .Then(g =>
            {
                int snowLeft = active(snow), leavesLeft = active(leaves);
                Assert.True(snowLeft > 0 && leavesLeft > 0);
                g.DisableWeather();
                Assert.Equal(0, active(snow));
            })
            .Run();
        }
    }
}
