/*
 * Runs a toy-collecting game: toy parts and whole toys drop on a timer, players catch them by
 * overlapping them with their bags, and each player runs an attack against the others. The room is
 * open only outside trial mode, and this is rechecked every frame. Once the base room sets
 * canStartGame, Update spawns items, resolves catches, runs attacks and updates items. Until
 * gameDone it also updates players and lets new gamepads join. After gameDone, a 3000 ms wait
 * leads to gameOver. CheckScore keeps a single-player high-score list, and DrawWinScreen names the
 * top scorer when more than one player took part.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace XboxGameTemplate
{
    class ToyGameRoom:AGameRoom
    {
        /// <summary>
        /// Milliseconds since the last drop, compared with ToyTimeInterval.
        /// </summary>
        int AddToyTime = 0;
        int ToyTimeInterval = 1000;

        List<AToy> ToyList;
        /// <summary>
        /// Number of parts added per drop. A whole toy is added only on the third pass of that
        /// loop.
        /// </summary>
        public int TOYS_PER_DROP = 3;

        List<AToyPart> ToyPartLists;
        public List<ToyPlayer> PlayerList;

        int gameOverWaitTime;

        /// <summary>
        /// Baseline y for players. They are placed 76 pixels above it, at y = 569.
        /// </summary>
        public static int Yposition = 645;
        Vector2 PlayerOneStartPosition;
        int playerSpacing = 300;
        Texture2D background;

        /// <summary>
        /// Players are laid out left to right from the title-safe left edge, playerSpacing (300)
        /// apart, so three players sit at x offsets 0, 300 and 600. All of them start on
        /// PlayerIndex.One until Update copies the real pad indices.
        /// </summary>
        public ToyGameRoom(int nop)
        {
            PlayerList = new List<ToyPlayer>();
            PlayerOneStartPosition = new Vector2(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X,Yposition);

            for (int x = 0; x < nop;x++ )
            {
                PlayerList.Add(new ToyPlayer(PlayerIndex.One, PlayerOneStartPosition + new Vector2(x * playerSpacing, -76), x + 1));
            }
            ToyList = new List<AToy>();
            ToyPartLists = new List<AToyPart>();
            // Delay in milliseconds between gameDone and gameOver, read by GameOverCondition.
            TimeToWaitBeforeOver = 3000;
            ThumbSprite = GameAssets.LoadSprite("ToyGame/thumb");
            background = GameAssets.LoadSprite("ToyGame/background");
            GameTimer = GameTimer * MenuScreen.TimerMultiplier;
            HighScores = new List<int>();

            ScoreLocation = Global.toy_score;

            if (Guide.IsTrialMode)
            {
                this.IsOpen = false;
            }
            else
            {
                this.IsOpen = true;
            }

            instructions = GameAssets.LoadSprite("ToyGame/instructions");
            Theme = GameAssets.LoadSong("toyTheme");
        }

        public override void Update(GameTime gameTime)
        {
            // Rechecked every frame, so IsOpen follows any change in trial status while the room
            // exists.
            if (Guide.IsTrialMode)
            {
                this.IsOpen = false;
            }
            else
            {
                this.IsOpen = true;
            }

            if (canStartGame)
            {
                // PlayerIndexList must hold at least as many entries as PlayerList when the game
                // first starts.
                if (!IndexSet)
                {
                    for (int x = 0; x < PlayerList.Count; x++)
                    {
                        PlayerList[x].PadIndex = PlayerIndexList[x];
                    }
                    IndexSet = true;
                }
                AddNewToys(gameTime);
                // Catching stops at gameDone, but attacks, item updates and the game-over
                // countdown keep running.
                if (!gameDone)
                {
                    PickUpToy(gameTime); 
                }
                PlayerSnowBalls(gameTime);
                UpdateToys(gameTime);
                GameOverCondition(gameTime);
                if (!gameDone)
                {
                    UpdatePlayers(gameTime);
                    CheckIfPlayerPressedStart(gameTime);
                }
            }
            base.Update(gameTime);
            
        }

        /// <summary>
        /// Adds a player for any new gamepad that presses Start while fewer than four indices are
        /// registered. The x offset comes from the pad number, so pad Four sits 3*300 = 900 pixels
        /// right of the start.
        /// </summary>
        void CheckIfPlayerPressedStart(GameTime gameTime)
        {
            if (PlayerIndexList.Count < 4)
            {
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    if (GamePad.GetState(i).IsButtonDown(Buttons.Start))
                    {
                        if (!PlayerIndexList.Contains(i))
                        {
                            PlayerIndexList.Add(i);
                            PlayerList.Add(new ToyPlayer(i, PlayerOneStartPosition + new Vector2((int)i * playerSpacing, -76), PlayerList.Count + 1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each player receives the whole list, itself included.
        /// </summary>
        void PlayerSnowBalls(GameTime gameTime)
        {
            foreach (ToyPlayer p in PlayerList)
            {
                p.AttackOtherPlayer(PlayerList);
            }
        }

        /// <summary>
        /// gameOverWaitTime grows only after gameDone. With 16 ms frames, the 3000 ms wait ends on
        /// the 188th frame, at 3008 ms.
        /// </summary>
        void GameOverCondition(GameTime gameTime)
        {
            if (gameDone)
            {
                gameOverWaitTime += gameTime.ElapsedGameTime.Milliseconds;
                if (gameOverWaitTime >= TimeToWaitBeforeOver)
                {
                    gameOver = true;
                }
            }
        }

        /// <summary>
        /// Each list is updated and cleared of items flagged canBeRemoved. The i-- keeps the loop
        /// on the element that moved into the freed slot.
        /// </summary>
        void UpdateToys(GameTime gameTime)
        {
            for (int i = 0; i < ToyList.Count; i++)
            {
                ToyList[i].Update(gameTime);
                if (ToyList[i].canBeRemoved)
                {
                    ToyList.RemoveAt(i--);
                }
            }

            for (int i = 0; i < ToyPartLists.Count; i++)
            {
                ToyPartLists[i].Update(gameTime);
                if (ToyPartLists[i].canBeRemoved)
                {
                    ToyPartLists.RemoveAt(i--);
                }
            }
        }

        void UpdatePlayers(GameTime gameTime)
        {
            foreach (ToyPlayer player in PlayerList)
                player.Update(gameTime); 
        }

        /// <summary>
        /// The test is strict greater-than and the timer resets to zero, so at 16 ms frames a drop
        /// happens at 1008 ms and the 8 ms excess is dropped. With TOYS_PER_DROP at 3, each drop
        /// adds three parts and one whole toy. Below 3 no whole toy is added, and above 3 there is
        /// still only one.
        /// </summary>
        void AddNewToys(GameTime gameTime)
        {
            AddToyTime += gameTime.ElapsedGameTime.Milliseconds;
            if (AddToyTime > ToyTimeInterval)
            {
                for (int x = 0; x < TOYS_PER_DROP; x++)
                {
                    ToyPartLists.Add(GameAssets.GetRandomToyPart());
                    if (x == 2)
                        ToyList.Add(GameAssets.GetRandomToy());
                }
                AddToyTime = 0;
            }
        }

        /// <summary>
        /// For each uncaught toy, the first player whose bag overlaps it and who is not immobilized
        /// marks it caught. If that player does not need it, the toy is removed at once. The break
        /// is then required, because index i now points to a different toy or past the end. The
        /// isCaught test runs once before the player loop, so a needed toy is still tested against
        /// later overlapping players in the same pass.
        /// </summary>
        void PickUpToy(GameTime gameTime)
        {
            for (int i = 0; i < ToyList.Count; i++)
            {
                if (!ToyList[i].isCaught)
                {
                    foreach (ToyPlayer player in PlayerList)
                    {
                        if (player.playerBag.bagRect.Intersects(ToyList[i].toyRect))
                        {
                            if (!player.IsImmobilized)
                            {
                                ToyList[i].isCaught = true;
                                if (!player.IsToyNeeded(ToyList[i]))
                                {
                                    ToyList.RemoveAt(i--);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Parts follow the same rules as whole toys, using IsPartNeeded and removing parts
            // that are not needed.
            for (int i = 0; i < ToyPartLists.Count; i++)
            {
                if (!ToyPartLists[i].isCaught)
                {

                    foreach (ToyPlayer player in PlayerList)
                    {
                        if (player.playerBag.bagRect.Intersects(ToyPartLists[i].toyRect))
                        {
                            if (!player.IsImmobilized)
                            {
                                ToyPartLists[i].isCaught = true;
                                if (!player.IsPartNeeded(ToyPartLists[i]))
                                {
                                    ToyPartLists.RemoveAt(i--);
                                    break;
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Records a score only in single-player games. The score qualifies when it beats a stored
        /// score or the list holds fewer than 10 entries, and a score already present is rejected.
        /// With {30}: an 80 sets hasNewHighscore because it exceeds the maximum, while a second 30
        /// returns false.
        /// </summary>
        public override bool CheckScore()
        {
            if (PlayerList.Count.Equals(1))
            {
                int newScore = PlayerList.Max(p => p.Score);
                currentHighScore = newScore;
                if ((HighScores.Any(h => h < currentHighScore) && !HighScores.Contains(newScore)) || HighScores.Count < 10)
                {
                    if (HighScores.Contains(newScore))
                    {
                        return false;
                    }
                    if (HighScores.Count > 0)
                    {
                        if (currentHighScore > HighScores.Max())
                            hasNewHighscore = true;
                    }
                    else
                    {
                        hasNewHighscore = true;
                    }
                    GameAssets.GetUpdatedList(HighScores, currentHighScore);
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        public override void LoadScores()
        {
            base.LoadScores();
        }

        public override void SaveScores()
        {
            base.SaveScores();
        }

        /// <summary>
        /// Drawn back to front: background, players, toys, timer and high score, with the base
        /// room's overlay last.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, Vector2.Zero, Color.White);
            DrawPlayers(spriteBatch);
            DrawToys(spriteBatch);
            DrawTimer(spriteBatch);
            // The first stored score is shown only in a running single-player game that has at
            // least one saved score.
            if (HighScores.Count > 0)
            {
                if (PlayerList.Count == 1)
                {
                    if (!gameDone && canStartGame)
                    {
                        spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Highscore: " + HighScores[0].ToString(), new Vector2(1020, 80), Color.White);
                    }
                }
            }
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Integer division shows whole seconds, so 45999 ms displays as 45. The text sits 120
        /// pixels below TimerPosition.
        /// </summary>
        public override void DrawTimer(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(timeUpFont, (GameTimer / 1000).ToString() , TimerPosition + new Vector2(0,120), Color.Yellow);
        }

        /// <summary>
        /// With more than one player, the winner is the first player in list order who holds the
        /// top score, so ties go to the lower list position. Score lines step down 45 pixels each.
        /// The single-player branch reads PlayerList[0], so at least one player must exist.
        /// </summary>
        public override void DrawWinScreen(SpriteBatch spriteBatch)
        {
            base.DrawWinScreen(spriteBatch);
            if (PlayerList.Count > 1)
            {
                int max = PlayerList.Max(p => p.Score);
                ToyPlayer winner = PlayerList.First(p => (p.Score >= max));
                spriteBatch.DrawString(timeUpFont, String.Format("Player {0} wins!", winner.playerNumb), finalScoreText, Color.Yellow);
                for (int x = 0; x < PlayerList.Count; x++)
                {
                    spriteBatch.DrawString(GameAssets.indicatorFont, String.Format("Player {0}: {1}", PlayerList[x].playerNumb, PlayerList[x].Score), finalScoreText + new Vector2(0, (x+1) * 45), Color.White);
                }
            }
            else
            {
                spriteBatch.DrawString(timeUpFont, "Final Score:" + Environment.NewLine +
                                                 PlayerList[0].Score, finalScoreText, Color.White);
            }
            
        }

        /// <summary>
        /// Whole toys are drawn first, so parts appear on top where they overlap.
        /// </summary>
        void DrawToys(SpriteBatch spriteBatch)
        {
            foreach (AToy toy in ToyList)
                toy.Draw(spriteBatch);
            foreach (AToyPart toyPart in ToyPartLists)
                toyPart.Draw(spriteBatch);
        }

        void DrawPlayers(SpriteBatch spriteBatch)
        {
            foreach (ToyPlayer player in PlayerList)
                player.Draw(spriteBatch);
        }
    }
}
