/*
 * Runs the food pick-up minigame: players touch food to collect it and press A at the pipe to
 * deliver the most recent item for points, while ice shards fall on a timer and push players they
 * land on. The constructor builds the players and fixed pools of 50 grinch feet, 50 food items and
 * 50 snowflakes, and loads the assets. Update does nothing gameplay-related until canStartGame is
 * set. After that it assigns gamepads once, updates the world, and, until gameDone, runs player
 * pickup, displacement, movement and late joins, then counts down to gameOver. Previous input
 * states are copied after gameplay each frame, so press detection compares against the last frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{
    class FoodPickUpGameRoom : AGameRoom
    {
        /// <summary>
        /// Milliseconds counted since gameDone became true; GameOverCondition compares it with
        /// TimeToWaitBeforeOver.
        /// </summary>
        public int gameOverWaitTime
        {
            get { return waitTime; }
            set { waitTime = value; }
        }
        private Texture2D rectSprite;
        public static Vector2 greenFootStopPosition = new Vector2(0, 80);
        private int Health;
        private Texture2D background2;
        private Rectangle ForeHealthRect;
        private Rectangle BackHealthRect;
        private List<FoodPlayer> PlayerList = new List<FoodPlayer>();
        private List<IceShard> IceShardList;
        private List<Snow> SnowList = new List<Snow>();
        private List<GrinchFoot> GrinchFootList;
        private List<Food> FoodList;
        private int DefaultShardInterval = 500;
        private int shardFallInterval;
        private FoodPipe RoomPipe;
        private static int NUMBER_OF_GRINCHFOOT = 50;
        private static int NUMBER_OF_FOOD = 50;
        public static int Yposition = 645;
        
        private bool drawDropButton = false;
        private string GameOverMessage;
        private Vector2 PlayerOneStartPosition;
        private int iceIntIncTime;

        private Texture2D background;
        private int playerSpacing = 60;
        public static int GlassPosition = 360;

        public FoodPickUpGameRoom(int nop)
		{
            NumberOfPlayers = nop;
            // Players start at the left edge of the title-safe area, at y = 645 - 250 = 395.
            PlayerOneStartPosition = new Vector2(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Yposition - 250);

            PlayerList = new List<FoodPlayer>();
            // Starting players all get PlayerIndex.One for now and are stacked 60 px apart
            // vertically, numbered 1, 2, 3. Their real pads are assigned from PlayerIndexList on
            // the first started Update.
            for (int i = 0; i < nop; i++)
            {
                PlayerList.Add(new FoodPlayer(PlayerIndex.One, PlayerOneStartPosition + new Vector2(0,i * playerSpacing), i + 1));
                
            }

            
            
            IceShardList = new List<IceShard>();

            GrinchFootList = new List<GrinchFoot>();
            FoodList = new List<Food>();
            for (int i = 0; i < NUMBER_OF_GRINCHFOOT; i++)
            {
                GrinchFootList.Add(new GrinchFoot());
            }

            for (int i = 0; i < NUMBER_OF_FOOD; i++)
            {
                FoodList.Add(new Food());
            }

            for (int i = 0; i < 50; i++)
            {
                SnowList.Add(new Snow());
            }
            
            RoomPipe = new FoodPipe();
            Health = GameTimer;
            // The back bar's height is GameTimer / 1000, taken before the multiplier is applied
            // below. For example, a GameTimer of 60000 gives a 60 px bar.
            BackHealthRect = new Rectangle((int)GameAssets.GetTopRight(100).X, (int)GameAssets.GetTopRight(100).Y, 60, Health / 1000);

            rectSprite = GameAssets.LoadSprite("FoodPickUpGame/GUI/rectSprite");
            ThumbSprite = GameAssets.LoadSprite("FoodPickUpGame/thumb");
            background = GameAssets.LoadSprite("FoodPickUpGame/background");
            background2 = GameAssets.LoadSprite("FoodPickUpGame/background2");
            TimeToWaitBeforeOver = 3000;
            shardFallInterval = DefaultShardInterval;
            ScoreLocation = Global.food_score;
            HighScores = new List<int>();

            GameTimer *= MenuScreen.TimerMultiplier;

            // Trial mode closes the room. Update repeats this check every frame, so the state
            // follows changes in trial status.
            if (Guide.IsTrialMode)
            {
                IsOpen = false;
            }
            else
            {
                IsOpen = true;
            }

            instructions = GameAssets.LoadSprite("FoodPickUpGame/instructions");
            Theme = GameAssets.LoadSong("foodTheme");
		}

        

        public override void Update(GameTime gameTime)
        {
            if (Guide.IsTrialMode)
            {
                IsOpen = false;
            }
            else
            {
                IsOpen = true;
            }

            if (canStartGame)
            {
                // Runs once. PlayerIndexList needs at least PlayerList.Count entries by now, or
                // the indexer throws.
                if(!IndexSet)
                {
                    for(int i = 0; i < PlayerList.Count; i++)
                    {
                        PlayerList[i].PadIndex = PlayerIndexList[i];
                    }
                    IndexSet = true;
                }
                UpdateFood(gameTime);
                TakeHealth(gameTime);
                UpdateGrinchFoot(gameTime);
                UpdateShard(gameTime);

                // After gameDone, food, health, feet and shards keep updating, but players stop
                // moving, picking up food and joining.
                if(!gameDone)
                {
                    PlayerPickFruit(gameTime);
                    DisplacePlayer(gameTime);
                    UpdatePlayer(gameTime);
                    CheckIfPlayerPressedStart(gameTime);
                }
                GameOverCondition(gameTime);
            }

            // Copying new input into old after gameplay lets the next frame tell a fresh press
            // from a held button.
            foreach (FoodPlayer p in PlayerList)
            {
                p.oldKB = p.newKB;
                p.oldGP = p.newGP;
            }

            foreach (Snow s in SnowList)
            {
                s.Update(gameTime);
            }

            base.Update(gameTime);
        }

        private void ReduceIceFallInterval(GameTime gameTime)
        {
            iceIntIncTime += gameTime.ElapsedGameTime.Milliseconds;
            if (iceIntIncTime > 1000)
            {
                shardFallInterval-=12;
                iceIntIncTime = 0;
            }
        }

        private int waitTime;
        /// <summary>
        /// gameOver becomes true once waitTime reaches TimeToWaitBeforeOver, which is 3000 ms as
        /// set in the constructor.
        /// </summary>
        private void GameOverCondition(GameTime gameTime)
        {
            if (gameDone)
            {
                waitTime += gameTime.ElapsedGameTime.Milliseconds;
                if (waitTime >= TimeToWaitBeforeOver)
                {
                    gameOver = true;
                }
            }
        }

        private void CheckIfPlayerPressedStart(GameTime gameTime)
        {
            // Late join: any pad pressing Start that is not yet listed gets a player. Late players
            // are offset horizontally by pad index × 60, so PlayerIndex.Three (value 2) starts 120
            // px right of the start position. Their number is the current count + 1.
            if (PlayerIndexList.Count < 4)
            {
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    if (GamePad.GetState(i).IsButtonDown(Buttons.Start))
                    {
                        if (!PlayerIndexList.Contains(i))
                        {
                            PlayerIndexList.Add(i);
                            PlayerList.Add(new FoodPlayer(i, PlayerOneStartPosition + new Vector2((int)i * playerSpacing, 0), PlayerList.Count + 1));
                        }
                    }
                }
            }
        }

        private void DisplacePlayer(GameTime gameTime)
        {
            foreach (FoodPlayer p in PlayerList)
            {
                // Displace runs once for each overlapping shard that has landed and not faded, so
                // two such shards displace a player twice in one frame. isDisplaced is then
                // recomputed from scratch with the same test.
                foreach (IceShard i in IceShardList)
                {
                    if (p.iceRect.Intersects(i.fallRect))
                    {
                        
                        if (i.isLanded && !i.isFaded)
                        {
                            p.Displace(i.type, gameTime);
                        }
                        
                    }
                }
                if (IceShardList.Any(i => i.fallRect.Intersects(p.iceRect) && i.isLanded && !i.isFaded))
                {
                    p.isDisplaced = true;
                }
                else
                    p.isDisplaced = false;
            }
        }

        private void PlayerPickFruit(GameTime gameTime)
        {
            // Every player overlapping a food item gets PickUpFood for it, so several players can
            // try for the same item in one frame.
            foreach (Food f in FoodList)
            {
                foreach (FoodPlayer p in PlayerList)
                {
                    if (p.playerRect.Intersects(f.rect))
                    {
                        p.PickUpFood(gameTime, f);
                    }
                }
            }
        }

        private void UpdateShard(GameTime gameTime)
        {
            for (int i = 0; i < IceShardList.Count; i++)
            {
                // After RemoveAt, i-- makes the loop revisit the index that the next shard has
                // shifted into.
                IceShardList[i].Update(gameTime);
                if (IceShardList[i].isFaded == true)
                {
                    IceShardList.RemoveAt(i--);
                }
            }

            // Counts down in milliseconds. At zero or below, exactly one shard spawns and the
            // timer resets to 500, discarding any overshoot.
            shardFallInterval -= gameTime.ElapsedGameTime.Milliseconds;

            if (shardFallInterval <= 0)
            {
                IceShardList.Add(new IceShard());
                shardFallInterval = DefaultShardInterval;
            }
        }

        private void UpdateGrinchFoot(GameTime gameTime)
        {
            for (int i = 0; i < GrinchFootList.Count; i++)
            {
                GrinchFootList[i].Update(gameTime);
                // A faded foot is replaced by a new one at the end of the list, which keeps the
                // pool at 50.
                if (GrinchFootList[i].IsFaded == true)
                {
                    GrinchFootList.RemoveAt(i--);
                    GrinchFootList.Add(new GrinchFoot());
                }

            }
        }

        private void UpdatePlayer(GameTime gameTime)
        {
            // Reset every frame; it is set again only if some player holding food overlaps the
            // pipe this frame.
            drawDropButton = false;
            foreach (FoodPlayer player in PlayerList)
            {
                player.Update(gameTime);
                //Feed deer
                {
                    if (player.playerRect.Intersects(RoomPipe.pipeRect))
                    {
                        if (player.foodCount > 0)
                        {
                            if (player.playerFoodList.Count > 0)
                            {
                                // Needs A down now and up last frame, so holding A delivers just
                                // one item.
                                if (player.newGP.IsButtonDown(Buttons.A) && !player.oldGP.IsButtonDown(Buttons.A))
                                {
                                    //give points
                                    player.AddPoints(player.playerFoodList[player.playerFoodList.Count - 1].Points);

                                    {
                                        // Delivery works last-in, first-out. The last item picked
                                        // up gives its points and is removed from both the world
                                        // and the inventory, and a new Food replaces it so
                                        // FoodList stays at 50.
                                        player.DeersFed++;

                                        //remove from world
                                        FoodList.Remove(player.playerFoodList[player.playerFoodList.Count - 1]);

                                        //play sound
                                        GameAssets.LoadSoundEffect("addPoints").Play(MenuScreen.Volume, 0, 0);

                                        //remove from player inventory
                                        player.playerFoodList.RemoveAt(player.playerFoodList.Count - 1);

                                        //add new food to world
                                        FoodList.Add(new Food());

                                        //Feed hungry grinchfoot
                                        {
                                            if (GrinchFootList.Count > 0)
                                            {
                                                // Marks the first foot in list order that is not yet
                                                // fed.
                                                GrinchFootList.Where(g => !g.IsFed).First().IsFed = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Shows the A prompt whenever a player with food is over the pipe, even in
                        // frames where nothing is delivered.
                        if (player.foodCount > 0)
                            drawDropButton = true;
                    }
                }
            }
        }

        private void TakeHealth(GameTime gameTime)
        {
            Health = GameTimer;
            // The fore bar's height is the back height minus the remaining whole seconds. For
            // example, a 60 px back bar with GameTimer at 45000 gives 60 - 45 = 15.
            ForeHealthRect = new Rectangle(BackHealthRect.X, BackHealthRect.Y, BackHealthRect.Width, BackHealthRect.Height - (Health/1000));
        }

        private void UpdateFood(GameTime gameTime)
        {
            foreach (Food f in FoodList)
                f.Update(gameTime);
        }
        public override bool CheckScore()
        {
            //check for each player
            if (PlayerList.Count.Equals(1))
            {
                // Scores are kept only in single-player games. A score qualifies when the list has
                // fewer than 10 entries, or when it beats some entry and is not already listed. An
                // exact duplicate always returns false. For example, with [90, 50] and a score of
                // 70, it qualifies, but hasNewHighscore stays unset because 70 does not beat 90.
                currentHighScore = PlayerList.Max(p => p.Score);
                if (HighScores.Any(h => h < currentHighScore) && !HighScores.Contains(currentHighScore) || HighScores.Count < 10)
                {
                    if (HighScores.Contains(currentHighScore)) //duplicate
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
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// loads highscores
        /// </summary>
        public override void LoadScores()
        {
            base.LoadScores();
        }

        /// <summary>
        /// saves highscores
        /// </summary>
        public override void SaveScores()
        {
            base.SaveScores();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            //Draw snow
            {
                // Draw order sets the layering: background2 and snow go first, then grinch feet,
                // then background on top of them, then shards, food, pipe and players.
                spriteBatch.Draw(background2, Vector2.Zero, Color.White);
                foreach (Snow s in SnowList)
                {
                    s.Draw(spriteBatch);
                }
            }
                DrawGrinches(spriteBatch);
                spriteBatch.Draw(background, Vector2.Zero, Color.White);
                DrawShards(spriteBatch);
                DrawFood(spriteBatch);
                DrawPipe(spriteBatch);
                DrawPlayer(spriteBatch);

                if (HighScores.Count > 0 && PlayerList.Count == 1)
                {
                    if (!gameDone && canStartGame)
                    {
                        // Shows entry 0 of HighScores, only during a running single-player game.
                        spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Highscore: " + HighScores[0].ToString(),
                            new Vector2(1020, 80), Color.White);
                    }
                }

            base.Draw(spriteBatch);
        }

        public override void DrawTimer(SpriteBatch spriteBatch)
        {
            base.DrawTimer(spriteBatch);
        }

        private void DrawPipe(SpriteBatch spriteBatch)
        {
            RoomPipe.Draw(spriteBatch);
            if(drawDropButton)
            {
                // The A-button sprite sits 70 px right of and 15 px above the pipe position.
                spriteBatch.Draw(GameAssets.LoadSprite("FoodPickUpGame/aButtonSprite"), new Vector2(RoomPipe.position.X + 70, RoomPipe.position.Y - 15), Color.White);
            }
        }

        private void DrawGrinches(SpriteBatch spriteBatch)
        {
            foreach (GrinchFoot grinch in GrinchFootList)
            {
                grinch.Draw(spriteBatch);
            }
        }

        private void DrawFood(SpriteBatch spriteBatch)
        {
            foreach (Food food in FoodList)
            {
                food.Draw(spriteBatch);
            }
        }

        private void DrawShards(SpriteBatch spriteBatch)
        {
            foreach (IceShard shard in IceShardList)
            {
                shard.Draw(spriteBatch);
            }
        }
        private void DrawPlayer(SpriteBatch spriteBatch)
        {
            foreach(FoodPlayer player in PlayerList)
                player.Draw(spriteBatch);
        }

        public override void DrawWinScreen(SpriteBatch spriteBatch)
        {
            base.DrawWinScreen(spriteBatch);
            if (PlayerList.Count > 1)
            {
                int max = PlayerList.Max(p => p.Score);
                // On a tie, the winner is the first player in list order with the top score.
                FoodPlayer winner = PlayerList.First(p => p.Score >= max);
                spriteBatch.DrawString(timeUpFont, string.Format("Player {0} wins!", winner.playerNumb), finalScoreText, Color.Yellow);
                //draw final player scores
                for (int i = 0; i < PlayerList.Count; i++)
                {
                    // Each player's score goes on its own line, 45 px apart, below finalScoreText.
                    spriteBatch.DrawString(GameAssets.indicatorFont,
                        string.Format("Player {0}: {1}", PlayerList[i].playerNumb, PlayerList[i].Score),
                        finalScoreText + new Vector2(0, (i + 1) * 45), Color.White);
                }
            }
            else
                spriteBatch.DrawString(timeUpFont, "Final Score:" + Environment.NewLine + PlayerList[0].Score, finalScoreText, Color.White);
        }
    }
}
