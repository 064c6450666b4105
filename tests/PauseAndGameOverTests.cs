/*
 * Runs a one-player race round from the home menu and checks the pause menu and the time-up
 * screen, keeping the same room object so its GameTimer can be read before and after. Each test
 * ends on the home menu, which the next test needs. WaitUntil is used wherever a press may take
 * several frames to take effect.
 */
using Microsoft.Xna.Framework.Media;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class PauseAndGameOverTests
    {
        readonly GameDriver game = GameDriver.Running;

        [Fact]
        public void StartPausesTheRoundAndItsMusicAndBackToMenuDropsTheGames()
        {
            game.HighlightOnHomeMenu("Menu/StartButton");
            // Right on player select picks the race game, as the next line asserts.
            AGameRoom room = game.StartRound(1, Pad.Right);
            Assert.IsType<RaceGameRoom>(room);
            Assert.Equal(MediaState.Playing, game.Get(() => MediaPlayer.State));

            game.Press(Pad.Start);
            Assert.True(game.Get(() => Game1.myMenuScreen.pauseGame));
            Assert.Equal(MediaState.Paused, game.Get(() => MediaPlayer.State));
            Assert.Equal(game.ColourOf("Menu/purchaseSprite"), game.PixelAt(1000, 380));
            // While paused, GameTimer must not change over 20 frames; once resumed it must fall.
            int timer = game.Get(() => room.GameTimer);
            game.WaitFrames(20);
            Assert.Equal(timer, game.Get(() => room.GameTimer));

            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => !Game1.myMenuScreen.pauseGame));
            Assert.Equal(MediaState.Playing, game.Get(() => MediaPlayer.State));
            game.WaitFrames(20);
            Assert.True(game.Get(() => room.GameTimer) < timer);

            // B and a second Start also close the pause menu.
            game.Press(Pad.Start);
            game.Press(Pad.B);
            Assert.True(game.WaitUntil(() => !Game1.myMenuScreen.pauseGame));
            game.Press(Pad.Start);
            game.Press(Pad.Start);
            Assert.True(game.WaitUntil(() => !Game1.myMenuScreen.pauseGame));

            game.Press(Pad.Start);
            // Down then A picks the menu option, which clears Rooms and resets the room state to
            // PlayerSelect.
            game.Press(Pad.Down, Pad.A);
            Assert.True(game.WaitForHomeMenu());
            Assert.Null(game.Get(() => game.Rooms));
            Assert.Equal(AGameRoom.RoomState.PlayerSelect, game.Get(() => AGameRoom.currentRoomState));
        }

        [Fact]
        public void TimeUpShowsGameOverWhereRetryStartsAFreshRoomAndBGoesBackToTheMenu()
        {
            AGameRoom room = game.StartRound(1, Pad.Right);
            Assert.True(game.RunOutTheClock(room));
            // Only the green channel of the retry sprite is compared.
            Assert.Equal(game.ColourOf("Menu/retry").G, game.PixelAt(900, 470).G);

            game.Press(Pad.A);

            // A on the time-up screen builds a new RaceGameRoom back at player select, and a
            // further A lets it start.
            AGameRoom retried = game.Get(() => game.Room);
            Assert.IsType<RaceGameRoom>(retried);
            Assert.NotSame(room, retried);
            Assert.False(game.Get(() => Game1.myMenuScreen.missionFailed));
            Assert.Equal(AGameRoom.RoomState.PlayerSelect, game.Get(() => AGameRoom.currentRoomState));
            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => retried.canStartGame));

            Assert.True(game.RunOutTheClock(retried));
            // B on the time-up screen returns to the home menu.
            game.Press(Pad.B);
            Assert.True(game.WaitForHomeMenu());
        }
    }
}
