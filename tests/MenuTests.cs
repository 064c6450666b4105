/*
 * Drives the home menu of the shared running game with pad presses and checks each result two
 * ways: by reading game state through game.Get and by sampling screen pixels against the colours
 * of menu textures. The tests depend on each other's end state. They start from the home menu that
 * StartTests opened, with the volume 0.5 and timer multiplier 3 loaded there, and each one
 * finishes back on the home menu. The options test writes 0.3 and 1 to the options save file, and
 * the high-score test writes score files before it opens that screen.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class MenuTests
    {
        readonly GameDriver game = GameDriver.Running;

        /// <summary>
        /// One pixel at (600, 480) stands for the selection; the tests compare it with the
        /// highlighted colour of whichever button should be selected.
        /// </summary>
        Color HighlightedButton()
        {
            return game.PixelAt(600, 480);
        }

        [Fact]
        public void UpAndDownCycleTheHomeMenuAndLeftRightSetOneToFourPlayers()
        {
            Assert.Equal(game.HighlightedColourOf("Menu/StartButton"), HighlightedButton());
            // Yellow must appear somewhere in the strip from x 560 to 760 and y 460 to 500.
            Assert.Contains(Color.Yellow, game.PixelsIn(new Rectangle(560, 460, 200, 40)));
            game.Press(Pad.Down);
            Assert.Equal(game.HighlightedColourOf("Menu/HelpButton"), HighlightedButton());
            game.Press(Pad.Down);
            Assert.Equal(game.HighlightedColourOf("Menu/OptionButton"), HighlightedButton());
            game.Press(Pad.Down);
            Assert.Equal(game.HighlightedColourOf("Menu/CreditButton"), HighlightedButton());
            // Four Downs go Start, Help, Option, Credit and wrap back to Start, and Up from Start
            // wraps to Credit.
            game.Press(Pad.Down);
            Assert.Equal(game.HighlightedColourOf("Menu/StartButton"), HighlightedButton());
            game.Press(Pad.Up);
            Assert.Equal(game.HighlightedColourOf("Menu/CreditButton"), HighlightedButton());
            // Moves the selection from Credit back to Start.
            game.Press(Pad.Down);

            // If the count wrapped over four values, four presses would return it to where it
            // began. Reaching 4, and then 1 after four Lefts, shows it is clamped at both ends.
            game.Press(Pad.Right, Pad.Right, Pad.Right, Pad.Right);
            Assert.Equal(4, game.Get(() => MenuScreen.NumberOfPlayerIndex));
            game.Press(Pad.Left, Pad.Left, Pad.Left, Pad.Left);
            Assert.Equal(1, game.Get(() => MenuScreen.NumberOfPlayerIndex));
        }

        [Fact]
        public void HelpAndCreditsOpenTheirScreensAndBReturnsHome()
        {
            game.HighlightOnHomeMenu("Menu/HelpButton");
            game.Press(Pad.A);
            Assert.Equal(game.ColourOf("Menu/howtoPlay"), game.PixelAt(600, 300));
            Assert.False(game.Get(() => Game1.myMenuScreen.homeMenu));
            game.Press(Pad.B);
            Assert.True(game.Get(() => Game1.myMenuScreen.homeMenu));

            game.HighlightOnHomeMenu("Menu/CreditButton");
            game.Press(Pad.A);
            Assert.Equal(game.ColourOf("Menu/otherTitles"), game.PixelAt(200, 420));
            game.Press(Pad.B);
            Assert.True(game.Get(() => Game1.myMenuScreen.homeMenu));
        }

        [Fact]
        public void OptionsSetSoundAndTimeWithinTheirBoundsAndBSavesThem()
        {
            game.HighlightOnHomeMenu("Menu/OptionButton");
            game.Press(Pad.A, Pad.Left);
            // The volume starts at the 0.5 that StartTests loaded, so one Left gives 0.4; the
            // comparison uses 3 decimal places.
            Assert.Equal(0.4f, game.Get(() => MenuScreen.Volume), 3);
            Assert.Equal(0.4f, game.Get(() => MediaPlayer.Volume), 3);
            // Unclamped, eight Rights would take 0.4 to 1.2 and eleven Lefts would take 1 to -0.1,
            // so the asserted 1 and 0 show the bounds.
            for (int i = 0; i < 8; i++)
            {
                game.Press(Pad.Right);
            }
            Assert.Equal(1f, game.Get(() => MenuScreen.Volume));
            for (int i = 0; i < 11; i++)
            {
                game.Press(Pad.Left);
            }
            Assert.Equal(0f, game.Get(() => MenuScreen.Volume));
            // From 0 this leaves the volume at 0.3, the value the saved file must hold.
            game.Press(Pad.Right, Pad.Right, Pad.Right);

            // The timer multiplier starts at the loaded 3. Right leaves it at 3, and three Lefts
            // end at 1, so it stays within 1 to 3.
            game.Press(Pad.Down, Pad.Right);
            Assert.Equal(3, game.Get(() => MenuScreen.TimerMultiplier));
            game.Press(Pad.Left, Pad.Left, Pad.Left);
            Assert.Equal(1, game.Get(() => MenuScreen.TimerMultiplier));

            game.Press(Pad.B);

            Assert.True(game.Get(() => Game1.myMenuScreen.homeMenu));
            // The first line is the volume and the second the timer multiplier. The volume is
            // parsed with the invariant culture so the decimal point reads the same in any locale.
            string[] saved = File.ReadAllLines(game.SaveFile(Global.game_options));
            Assert.Equal(0.3f, float.Parse(saved[0], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal("1", saved[1]);
        }

        [Fact]
        public void HighScoresShowTheFourGamesListsFromTheirScoreFiles()
        {
            // No race score file is written, so the race list must come up empty.
            File.WriteAllLines(game.SaveFile(Global.beer_score), new[] { "90", "40" });
            File.WriteAllLines(game.SaveFile(Global.toy_score), new[] { "75" });
            File.WriteAllLines(game.SaveFile(Global.food_score), new[] { "60", "55", "10" });

            game.HighlightOnHomeMenu("Menu/OptionButton");
            // A opens options, and two Downs move past the sound and time rows.
            game.Press(Pad.A, Pad.Down, Pad.Down);

            // Each list keeps the order of its file's lines.
            Assert.Equal(new[] { 90, 40 }, game.Get(() => HighScoreDisplay.BeerScoreList.ToArray()));
            Assert.Equal(new[] { 75 }, game.Get(() => HighScoreDisplay.ToyScoreList.ToArray()));
            Assert.Equal(new[] { 60, 55, 10 }, game.Get(() => HighScoreDisplay.FoodScoreList.ToArray()));
            Assert.Empty(game.Get(() => HighScoreDisplay.RaceScoreList.ToArray()));
            game.Press(Pad.B);
            Assert.True(game.Get(() => Game1.myMenuScreen.homeMenu));
        }

        [Fact]
        public void TheTrialShowsThePurchaseBannerAndYFindsNoMarketplace()
        {
            Assert.Equal(game.ColourOf("Menu/purchaseSprite"), game.PixelAt(1000, 380));
            // Y keeps trial mode, the banner and the running game.
            game.Press(Pad.Y);
            Assert.True(game.Get(() => Guide.IsTrialMode));
            Assert.Equal(game.ColourOf("Menu/purchaseSprite"), game.PixelAt(1000, 380));
            Assert.False(game.Exited);
        }
    }
}
