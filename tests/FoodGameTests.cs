/*
 * Checks the food game's carrying, ice and feeding rules through the shared running game. Holding
 * Right must stop the count at two foods. An ice shard placed on the player's ice rectangle must
 * displace them. At the left edge, A must feed the second food to an unfed foot. Private lists are
 * read and changed through GameDriver's reflection helpers, always on the game's thread.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class FoodGameTests
    {
        readonly GameDriver game = GameDriver.Running;

        [Fact]
        public void ElfFeederCarriesTwoFoodsAtMostFeedsTheLastAtThePipeAndSlidesOnIce()
        {
            Guide.IsTrialMode = false;
            FoodPickUpGameRoom room = (FoodPickUpGameRoom)game.StartRound(1, Pad.Down);
            FoodPlayer player = game.Get(() => Field<List<FoodPlayer>>(room, "PlayerList")[0]);

            game.Hold(Pad.Right);
            Assert.True(game.WaitUntil(() => player.foodCount == 2));
            // Forty more frames of holding Right after the second food give the count a chance to
            // pass two; the assert expects it not to.
            game.WaitFrames(40);
            game.Release(Pad.Right);
            Assert.Equal(2, game.Get(() => player.foodCount));

            float x = game.Get(() => player.Position.X);
            game.Do(() =>
            {
                IceShard shard = new IceShard();
                // The shard starts at the ice rectangle's corner, with endY equal to its top, so
                // it needs no fall to reach the player.
                SetField(shard, "Position", new Vector2(player.iceRect.X, player.iceRect.Y));
                SetField(shard, "endY", player.iceRect.Y);
                Field<List<IceShard>>(room, "IceShardList").Add(shard);
            });
            Assert.True(game.WaitUntil(() => player.isDisplaced));
            game.WaitFrames(10);
            Assert.NotEqual(x, game.Get(() => player.Position.X));

            game.Hold(Pad.Left);
            // The result of WaitUntil is not used; the next assert reports a player who never
            // reached x 0.
            game.WaitUntil(() => player.Position.X == 0);
            Assert.Equal(0f, game.Get(() => player.Position.X));
            game.Release(Pad.Left);
            // Index 1 is the second, last-carried food, whose Points the feed is expected to add
            // to the score.
            int points = game.Get(() => player.playerFoodList[1].Points);
            List<GrinchFoot> feet = game.Get(() => Field<List<GrinchFoot>>(room, "GrinchFootList"));
            GrinchFoot hungry = game.Get(() => feet.First(g => !g.IsFed));
            game.Press(Pad.A);

            Assert.Equal(points, game.Get(() => player.Score));
            Assert.Equal(1, game.Get(() => player.DeersFed));
            Assert.Equal(1, game.Get(() => player.foodCount));
            Assert.True(game.Get(() => hungry.IsFed && hungry.IsFaded && !feet.Contains(hungry)));
            Assert.Equal(50, game.Get(() => Field<List<Food>>(room, "FoodList").Count));
            game.BackToMenu();
        }
    }
}
