using System.IO;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Actions = Arcadecraft.ArcadecraftGame.Actions;

namespace Arcadecraft.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesPressStartThenTheMainMenuWithItsStorageFolder()
        {
            GameDriver driver = GameDriver.Create();
            driver.WaitFor(g => g.GetGameState() == Actions.GAMESTATE_PRESS_START_SCREEN)
                  .PressUntil(Keys.Enter, g => g.GetGameState() == Actions.GAMESTATE_MAIN_MENU)
                  .Run();
            Assert.True(File.Exists(driver.SaveFile("Milestones.txt")));
            Assert.True(File.Exists(driver.SaveFile("Scores.txt")));
        }
    }
}
