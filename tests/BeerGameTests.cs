/*
 * Drives the beer game through the shared running game, pressing pads and reading state on the
 * game's thread. One test walks a single tender through moving, spilling, serving, an angry elf
 * and a saved end score. The other checks that Start on a fourth controller opens a room in a
 * round already running. Each test ends back on the home menu, so the next test finds the game
 * where it expects it.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class BeerGameTests
    {
        readonly GameDriver game = GameDriver.Running;

        [Fact]
        public void ElfTenderMovesBetweenKegsScoresServedAngryElvesAndSpiltBeerAndSavesANegativeScore()
        {
            Guide.IsTrialMode = false;
            File.Delete(game.SaveFile(Global.beer_score));
            BeerGameRoom room = (BeerGameRoom)game.StartRound(1);
            MiniBeerRoom mini = room.myBeerRoom[0];
            BeerPlayer player = mini.ThePlayer;
            // The static elf speed is zeroed while the test places its own elves; further on it
            // waits for the game to raise it again and then sets it to 1.
            game.Do(() => ThirstyElf.speed = 0);

            float top = game.Get(() => player.Position.Y);
            game.Press(Pad.Down, Pad.Down, Pad.Down);
            // Three Down presses are expected to stop after two keg spacings: with top 100 and
            // spacing s, the player ends at 100 + 2s.
            Assert.Equal(top + 2 * MiniBeerRoom.KegSpacing, game.Get(() => player.Position.Y));
            game.Press(Pad.Up, Pad.Up, Pad.Up);
            Assert.Equal(top, game.Get(() => player.Position.Y));

            game.Press(Pad.A);
            // A with no elf in reach is expected to cost 5 points.
            Assert.True(game.WaitUntil(() => player.Score == -5));

            List<ThirstyElf> elves = game.Get(() => Field<List<ThirstyElf>>(mini, "ElfList"));
            float elfY = game.Get(() => mini.KegList[0].TheTable.Rect.Center.Y - ThirstyElf.spriteHeight - 5);
            ThirstyElf thirsty = game.Get(() => new ThirstyElf(new Vector2(150, elfY)));
            game.Do(() => elves.Add(thirsty));
            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => thirsty.IsServed));
            Assert.Equal(5, game.Get(() => player.Score));

            ThirstyElf late = game.Get(() => new ThirstyElf(new Vector2(290, elfY)));
            game.Do(() => elves.Add(late));
            Assert.True(game.WaitUntil(() => late.isAngry));
            // The score goes from 5 to -25, so the angry elf is expected to cost 30 points.
            Assert.Equal(-25, game.Get(() => player.Score));

            Assert.True(game.WaitUntil(() => ThirstyElf.speed > 0));
            game.Do(() => ThirstyElf.speed = 1);

            Assert.True(game.RunOutTheClock(room));
            int score = game.Get(() => player.Score);
            Assert.True(score < 0);
            // The save file is expected to hold just this one negative score, as a single line.
            Assert.Equal(new[] { score.ToString() }, File.ReadAllLines(game.SaveFile(Global.beer_score)));
            game.Press(Pad.B);
            Assert.True(game.WaitForHomeMenu());
        }

        [Fact]
        public void TheFourthControllersStartOpensARoomInARoundInProgress()
        {
            BeerGameRoom room = (BeerGameRoom)game.StartRound(1);
            game.Press(Pad.Start, 3);
            Assert.Equal(new[] { PlayerIndex.One, PlayerIndex.Four }, game.Get(() => room.PlayerIndexList.ToArray()));
            Assert.True(game.Get(() => room.myBeerRoom[1].IsOpen && room.myBeerRoom[1].ThePlayer.PadIndex == PlayerIndex.Four));
            game.BackToMenu();
        }
    }
}
