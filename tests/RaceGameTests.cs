/*
 * Tests the race game's catcher and whirls by adding objects straight into the room's private
 * lists through the Field and SetField helpers inside game.Do, then waiting for the player's score
 * and carried elves to change.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class RaceGameTests
    {
        readonly GameDriver game = GameDriver.Running;

        /// <summary>
        /// Puts a new whirl at the player's current position, so it strikes without having to
        /// travel.
        /// </summary>
        void SendWhirlAt(RaceGameRoom room, RacePlayer player)
        {
            game.Do(() =>
            {
                Whirl whirl = new Whirl();
                SetField(whirl, "position", player.Position);
                Field<List<Whirl>>(room, "WhirlList").Add(whirl);
            });
        }

        [Fact]
        public void ElfCatcherBringsBackACaughtElfAndAWhirlKnocksCarriedElvesLoose()
        {
            RaceGameRoom room = (RaceGameRoom)game.StartRound(1, Pad.Right);
            RacePlayer player = game.Get(() => Field<List<RacePlayer>>(room, "PlayerList")[0]);
            game.Hold(Pad.Down);
            game.WaitFrames(30);
            game.Release(Pad.Down);

            // An elf 150 px to the player's right is caught by A, which adds 10 points and one
            // carried elf.
            game.Do(() => Field<List<FallingElf>>(room, "ElfList").Add(new FallingElf(player.Position + new Vector2(150, 0))));
            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => player.Score == 10));
            Assert.Single(game.Get(() => player.fallingElfList));

            SendWhirlAt(room, player);
            // One carried elf and 10 points: the whirl takes the score to 0 and empties the list.
            Assert.True(game.WaitUntil(() => player.Score == 0));
            Assert.Empty(game.Get(() => player.fallingElfList));

            game.WaitFrames(90);
            game.Do(() =>
            {
                // Starting from 100 points and five elves placed off screen at x 2000, the whirl
                // must leave 60 points and one elf, so four elves and 40 points are lost.
                player.Score = 100;
                for (int i = 0; i < 5; i++)
                {
                    player.fallingElfList.Add(new FallingElf(new Vector2(2000, 300)));
                }
            });
            SendWhirlAt(room, player);
            Assert.True(game.WaitUntil(() => player.Score == 60));
            Assert.Single(game.Get(() => player.fallingElfList));
            game.BackToMenu();
        }
    }
}
