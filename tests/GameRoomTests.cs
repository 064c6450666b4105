/*
 * Tests the main game room through the shared running game. It checks the room's thumbnails and
 * padlocks by pixel colour, and the join, countdown and timer sequence. It also checks how race
 * scores are saved and reloaded as highscores, and that a second controller can join mid-round.
 * Some tests write Guide.IsTrialMode or delete or seed the race score file first, since the game
 * and its save folder persist across tests. Each test returns to the home menu.
 */
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using XboxGameTemplate;
using static AnElfyWinter.Tests.GameDriver;

namespace AnElfyWinter.Tests
{
    public class GameRoomTests
    {
        readonly GameDriver game = GameDriver.Running;

        [Fact]
        public void TheRoomShowsFourThumbsAndUnpaidOnlyElfCatcherOpens()
        {
            game.HighlightOnHomeMenu("Menu/StartButton");
            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => game.Rooms != null && game.Rooms.GameRoomList[0].IsHighlighted));
            // Five frames let the room draw once before its pixels are sampled.
            game.WaitFrames(5);
            Assert.Equal(game.ColourOf("FoodPickUpGame/thumb"), game.PixelAt(500, 420));
            Assert.Equal(game.ColourOf("RaceGame/thumb"), game.PixelAt(700, 170));
            Assert.Equal(game.ColourOf("ToyGame/thumb"), game.PixelAt(660, 420));
            // Three room slots are expected to show the padlock sprite's colour.
            Assert.Equal(game.ColourOf("padlock"), game.PixelAt(550, 180));
            Assert.Equal(game.ColourOf("padlock"), game.PixelAt(550, 340));
            Assert.Equal(game.ColourOf("padlock"), game.PixelAt(710, 340));

            // A on the first highlighted room is expected to leave the state at InMainGameRoom
            // even after 80 frames.
            game.Press(Pad.A);
            game.WaitFrames(80);
            Assert.Equal(MainGameRoom.GameState.InMainGameRoom, game.Get(() => game.Rooms.CurrentGameState));
            // Down, Right, Up from the first room are expected to highlight the room at index 2.
            game.Press(Pad.Down, Pad.Right, Pad.Up);
            Assert.True(game.Get(() => game.Rooms.GameRoomList[2].IsHighlighted));

            game.Press(Pad.B);
            Assert.True(game.WaitForHomeMenu());
        }

        [Fact]
        public void EachChosenPlayerJoinsWithABeforeTheCountdownAndTheTimer()
        {
            Guide.IsTrialMode = false;
            game.HighlightOnHomeMenu("Menu/StartButton");
            // Left then Right at the home menu sets up the two players whose pads 0 and 1 join
            // below.
            game.Press(Pad.Left, Pad.Right, Pad.A);
            Assert.True(game.WaitUntil(() => game.Rooms != null && game.Rooms.GameRoomList[0].IsHighlighted));
            // With trial mode off, every room is expected to be open.
            Assert.True(game.Get(() => game.Rooms.GameRoomList.TrueForAll(r => r.IsOpen)));
            game.Press(Pad.Right, Pad.A);
            Assert.True(game.WaitUntil(() => game.Rooms.CurrentGameState == MainGameRoom.GameState.InAGame));
            AGameRoom room = game.Get(() => game.Room);
            Assert.Equal(game.ColourOf("RaceGame/instructions"), game.PixelAt(400, 150));

            game.Press(Pad.A, 0);
            game.WaitFrames(80);
            // With only pad 0 joined, the room must stay in PlayerSelect.
            Assert.Equal(AGameRoom.RoomState.PlayerSelect, game.Get(() => AGameRoom.currentRoomState));
            game.Press(Pad.A, 1);
            Assert.True(game.WaitUntil(() => AGameRoom.currentRoomState == AGameRoom.RoomState.StartGame));
            // canStartGame is first expected to be false and then true, so there is a wait between
            // StartGame and the timer running.
            Assert.False(game.Get(() => room.canStartGame));
            Assert.True(game.WaitUntil(() => room.canStartGame));
            int timer = game.Get(() => room.GameTimer);
            // Read after the start, so some time may have passed; with a multiplier of 1 the range
            // is 55000 to 60000.
            Assert.InRange(timer, 55000 * MenuScreen.TimerMultiplier, 60000 * MenuScreen.TimerMultiplier);

            File.Delete(game.SaveFile(Global.race_score));
            Assert.True(game.RunOutTheClock(room));
            // A two-player round is expected to leave the race score file unwritten.
            Assert.False(File.Exists(game.SaveFile(Global.race_score)));
            game.Press(Pad.B);
            Assert.True(game.WaitForHomeMenu());
        }

        [Fact]
        public void ASinglePlayersTopTenScoreIsSavedAndIsTheHighscoreOfTheNextRound()
        {
            // Seeds one saved score, which the next round is expected to load as its only
            // highscore.
            File.WriteAllLines(game.SaveFile(Global.race_score), new[] { "50" });
            AGameRoom room = game.StartRound(1, Pad.Right);
            Assert.Equal(new[] { 50 }, game.Get(() => room.HighScores.ToArray()));

            game.Do(() =>
            {
                Field<System.Collections.Generic.List<RacePlayer>>(room, "PlayerList")[0].Score = 70;
                room.GameTimer = 100;
            });
            Assert.True(game.WaitUntil(() => Game1.myMenuScreen.missionFailed));
            Assert.True(game.Get(() => room.hasNewHighscore));
            // The file is expected to list the new 70 first and then the old 50.
            Assert.Equal(new[] { "70", "50" }, File.ReadAllLines(game.SaveFile(Global.race_score)));

            game.Press(Pad.A);
            Assert.Equal(new[] { 70, 50 }, game.Get(() => game.Room.HighScores.ToArray()));
            game.Press(Pad.A);
            Assert.True(game.WaitUntil(() => game.Room.canStartGame));
            game.BackToMenu();
        }

        [Fact]
        public void AnotherControllersStartJoinsARoundInProgress()
        {
            AGameRoom room = game.StartRound(1, Pad.Right);
            // Start on pad 1 during the round is expected to add a player and a RacePlayer without
            // pausing the game.
            game.Press(Pad.Start, 1);
            Assert.Equal(2, game.Get(() => room.PlayerIndexList.Count));
            Assert.Equal(2, game.Get(() => Field<System.Collections.Generic.List<RacePlayer>>(room, "PlayerList").Count));
            Assert.False(game.Get(() => Game1.myMenuScreen.pauseGame));
            game.BackToMenu();
        }
    }
}
