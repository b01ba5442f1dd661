/*
 * Checks that starting the game reaches the main menu and that the storage folder then holds the
 * milestones and scores files.
 */
using System.IO;
using Xunit;

namespace Arcadecraft.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesPressStartThenTheMainMenuWithItsStorageFolder()
        {
            GameDriver driver = GameDriver.Create();
            driver.ToMainMenu().Run();
            Assert.True(File.Exists(driver.SaveFile("Milestones.txt")));
            Assert.True(File.Exists(driver.SaveFile("Scores.txt")));
        }
    }
}
