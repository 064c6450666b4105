/*
 * The first test of the run. It writes an options file, checks the title screen, presses Start and
 * expects the home menu with a ready save device and the file's values loaded.
 */
using System.IO;
using Xunit;
using XboxGameTemplate;

namespace AnElfyWinter.Tests
{
    public class StartTests
    {
        readonly GameDriver game = GameDriver.Running;

        [Fact]
        public void StartOnTheTitleChoosesTheSaveDeviceLoadsTheOptionsAndOpensTheHomeMenu()
        {
            // The save folder is created first because File.WriteAllLines does not create
            // directories.
            Directory.CreateDirectory(Path.GetDirectoryName(game.SaveFile("options")));
            // The first line is the volume (0.5) and the second the timer multiplier (3).
            File.WriteAllLines(game.SaveFile("options"), new[] { "0.5", "3" });
            game.WaitFrames(5);
            Assert.Equal(game.ColourOf("Menu/GameTitle"), game.PixelAt(640, 150));
            Assert.False(game.Get(() => Game1.myMenuScreen.homeMenu));

            game.Press(GameDriver.Pad.Start);

            Assert.True(game.WaitUntil(() => Game1.myMenuScreen.homeMenu));
            Assert.True(game.Get(() => Global.SaveDevice != null && Global.SaveDevice.IsReady));
            Assert.Equal(0.5f, game.Get(() => MenuScreen.Volume));
            Assert.Equal(3, game.Get(() => MenuScreen.TimerMultiplier));
        }
    }
}
