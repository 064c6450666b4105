using System.Diagnostics;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    /// <summary>
    /// The quit question is a real SDL dialog in the middle of the screen, its Yes and No buttons
    /// side by side. The last test ends the game.
    /// </summary>
    public class QuitTests
    {
        readonly GameDriver game = GameDriver.Running;

        /// <summary>
        /// Both dialog buttons sit on row 279: Yes at x 594 and No at x 684. WaitForExit makes the
        /// click land before the test starts waiting.
        /// </summary>
        static void Click(int x)
        {
            Process.Start("xdotool", "mousemove " + x + " 279 click 1").WaitForExit();
        }

        [Fact]
        public void BackOnTheHomeMenuAsksToQuitAndNoKeepsTheGameRunning()
        {
            game.Press(Pad.Back);
            Assert.True(game.WaitUntil(() => Guide.IsVisible));

            Click(684);

            Assert.True(game.WaitUntil(() => !Guide.IsVisible));
            // After the dialog closes, ten frames pass before the check, so an exit that comes
            // late still fails the test.
            game.WaitFrames(10);
            Assert.False(game.Get(() => Game1.myMenuScreen.exitGame));
            Assert.False(game.Exited);
        }

        [Fact]
        public void QuitGameOnThePauseMenuAsksToQuitAndYesEndsTheGame()
        {
            game.HighlightOnHomeMenu("Menu/StartButton");
            game.StartRound(1, Pad.Right);
            game.Press(Pad.Start);
            // Quit Game is the third pause item.
            game.Press(Pad.Down, Pad.Down, Pad.A);
            Assert.True(game.WaitUntil(() => Guide.IsVisible));

            Click(594);

            // Exited is polled directly with a 30 second limit, since the game loop ends.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => game.Exited, 30000));
        }
    }
}
