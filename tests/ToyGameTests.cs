/*
 * Plays the toy game with trial mode off. It moves a player, stuns a second player with a
 * snowball, then drops a teddy and its head into the player's bag and calls IsPartNeeded and
 * IsToyNeeded directly to follow the score step by step. All room and player changes go through
 * game.Do or game.Get.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class ToyGameTests
    {
        readonly GameDriver game = GameDriver.Running;

        [Fact]
        public void ElfBaggerBuildsTheFirstCaughtToyFromItsPartsAndStunsWithSnowballs()
        {
            Guide.IsTrialMode = false;
            // Down then Right on player select picks the toy room, and the cast depends on that.
            ToyGameRoom room = (ToyGameRoom)game.StartRound(1, Pad.Down, Pad.Right);
            ToyPlayer player = room.PlayerList[0];
            game.Do(() => room.TOYS_PER_DROP = 0);

            float x = game.Get(() => player.Position.X);
            game.Hold(Pad.Right);
            game.WaitFrames(20);
            game.Release(Pad.Right);
            Assert.True(game.Get(() => player.Position.X) > x);

            // Start on the second pad joins another player, and A throws a snowball that must
            // immobilize them.
            game.Press(Pad.Start, 1);
            ToyPlayer other = game.Get(() => room.PlayerList[1]);
            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => other.IsImmobilized));
            // Two snowballs are allowed before a toy is completed and three after.
            Assert.Equal(2, game.Get(() => Field<int>(player, "MaxSnowBallsAllowed")));

            Teddy teddy = game.Get(() => new Teddy());
            TeddyHead head = game.Get(() => new TeddyHead());
            game.Do(() =>
            {
                // The teddy is placed 50 px above the bag. Once caught it joins ToyList and leaves
                // six missing parts; the head, placed 30 px above, brings the score to 40.
                teddy.Position = new Vector2(player.playerBag.bagRect.X, player.playerBag.bagRect.Y - 50);
                Field<List<AToy>>(room, "ToyList").Add(teddy);
            });
            Assert.True(game.WaitUntil(() => player.ToyList.Contains(teddy)));
            Assert.True(game.WaitUntil(() => Field<List<Type>>(player, "MissingPartList").Count == 6));
            game.Do(() =>
            {
                head.Position = new Vector2(player.playerBag.bagRect.X, player.playerBag.bagRect.Y - 30);
                Field<List<AToyPart>>(room, "ToyPartLists").Add(head);
            });
            Assert.True(game.WaitUntil(() => player.Score == 40));

            // A truck body, a second teddy head and a truck are all refused, and together they
            // take the score from 40 to 34.
            Assert.False(game.Get(() => player.IsPartNeeded(new TruckBody())));
            Assert.False(game.Get(() => player.IsPartNeeded(new TeddyHead())));
            Assert.False(game.Get(() => player.IsToyNeeded(new Truck())));
            Assert.Equal(34, game.Get(() => player.Score));
            // A Santa part is refused but adds 100, giving 134.
            Assert.False(game.Get(() => player.IsPartNeeded(new SantaPart())));
            Assert.Equal(134, game.Get(() => player.Score));

            // Each of the five remaining teddy parts is needed and adds 25. The last one completes
            // the teddy, adding AToy.CompletionPoint and marking it collected.
            foreach (Func<AToyPart> part in new Func<AToyPart>[] { () => new TeddyArmL(), () => new TeddyArmR(), () => new TeddyBody(), () => new TeddyLegL(), () => new TeddyLegR() })
            {
                Assert.True(game.Get(() => player.IsPartNeeded(part())));
                game.WaitFrames(2);
            }
            Assert.Equal(134 + 5 * 25 + AToy.CompletionPoint, game.Get(() => player.Score));
            Assert.True(game.Get(() => teddy.isCollected));
            Assert.Equal(3, game.Get(() => Field<int>(player, "MaxSnowBallsAllowed")));

            // A pony counts as needed, yet after B the list still holds only the teddy.
            Assert.True(game.Get(() => player.IsToyNeeded(new Pony())));
            game.Press(Pad.B);
            Assert.Equal(new AToy[] { teddy }, game.Get(() => player.ToyList.ToArray()));
            game.BackToMenu();
        }
    }
}
