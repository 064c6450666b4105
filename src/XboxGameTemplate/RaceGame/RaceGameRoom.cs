/*
 * Runs an elf-catching game in which each player's catcher grabs a passing elf and scores 10
 * points when it retreats carrying it, while whirls mark players as displaced. Nothing but snow
 * and the base room updates until the base room sets canStartGame. After that, Update spawns elves
 * and whirls on millisecond timers, resolves catches and collisions, and lets extra gamepads join
 * by pressing Start. Once gameDone is set, players freeze and a countdown leads to gameOver.
 * CheckScore keeps a single-player high-score list, and DrawWinScreen names the top scorer when
 * more than one player took part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class RaceGameRoom : AGameRoom
    {

        /// <summary>
        /// AddElfs puts elves here, and UpdateElfs removes them once they pass the left edge
        /// unsaved. A caught elf is also referenced from its player's fallingElfList.
        /// </summary>
        List<RacePlayer> PlayerList = new List<RacePlayer>();
        List<FallingElf> ElfList = new List<FallingElf>();
        List<Whirl> WhirlList = new List<Whirl>();
        List<Snow> SnowList = new List<Snow>();
        List<Stars> StarList = new List<Stars>();
       

        protected Vector2 PlayerOneStartPosition;
        /// <summary>
        /// Top of the player column, 60 pixels below the top edge of the title-safe area. Player n
        /// sits (n-1) times playerSpacing below it.
        /// </summary>
        int Yposition = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Y + 60;
        /// <summary>
        /// Milliseconds counted since gameDone, compared with TimeToWaitBeforeOver.
        /// </summary>
        int gameOverWaitTime;

        /// <summary>
        /// Each interval field holds milliseconds, and the matching time field adds up frame time
        /// until it exceeds that interval.
        /// </summary>
        int elfAddTimeInterval;
        int elfAddTime;
        int whirlAddTimeInterval;
        int whirlAddTime;
        int playerSpacing = 100;
        Texture2D darkBlueBackGround;

        /// <summary>
        /// nop is the number of players created up front. All of them start on PlayerIndex.One and
        /// get their real pad index on the first started Update. Player x is placed x*playerSpacing
        /// below the start, so three players sit at offsets 0, 100 and 200 and are numbered 1 to 3.
        /// </summary>
        public RaceGameRoom(int nop)
        {
            PlayerOneStartPosition = new Vector2(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X,Yposition);

            for(int x = 0; x < nop; x++)
            {
                PlayerList.Add(new RacePlayer(PlayerIndex.One, PlayerOneStartPosition + new Vector2(0,x * playerSpacing),x+1));
            }
            elfAddTimeInterval = 2000;
            whirlAddTimeInterval = 2500;
            ThumbSprite = GameAssets.LoadSprite("RaceGame/thumb");
            // The 100 snow and 50 star objects are created once here and are never removed from
            // their lists.
            for (int x = 0; x < 100; x++)
                SnowList.Add(new Snow());
            for (int x = 0; x < 50; x++)
                StarList.Add(new Stars());

            // A 1x1 texture holding one dark blue pixel, which Draw stretches over 1280x720 to
            // fill the background.
            darkBlueBackGround = new Texture2D((Game1.game.GraphicsDevice),1,1);
            darkBlueBackGround.SetData(new Color[] { new Color(5, 30, 61) });

            // Scales the base room's timer by the multiplier chosen in the menu.
            GameTimer = GameTimer * MenuScreen.TimerMultiplier;

            ScoreLocation = Global.race_score;
            HighScores = new List<int>();
            base.IsOpen = true;

            instructions = GameAssets.LoadSprite("RaceGame/instructions");
            Theme = GameAssets.LoadSong("raceTheme");
                
        }

        public override void Update(GameTime gameTime)
        {
            if (canStartGame)
            {
                // Pad indices are copied once, in order, from PlayerIndexList, which must hold at
                // least as many entries as PlayerList at that moment.
                if(!IndexSet)
                {
                    for(int x = 0; x < PlayerList.Count; x++)
                    {
                        PlayerList[x].PadIndex = PlayerIndexList[x];
                    } 
                    IndexSet = true;
                }
                AddElfs(gameTime);
                UpdateElfs(gameTime);

                // After gameDone, players stop updating and no one can join. Elves, whirl spawning
                // and stars keep moving until GameOverCondition sets gameOver.
                if (!gameDone)
                {
                    UpdatePlayers(gameTime);
                    PlayerCollideWithWhirl(gameTime);
                    CheckIfPlayerPressedStart(gameTime);
                }
                GameOverCondition(gameTime);
                AddWhirl(gameTime);
                UpdateStars(gameTime);
            }
            UpdateSnow(gameTime);
            base.Update(gameTime);
            // Each player's current input is copied into its old fields after everything has
            // updated, so the next frame can compare against this frame's input.
            foreach (RacePlayer p in PlayerList)
            {
                p.oldKB = p.newKB;
                p.oldGP = p.newGP;
            }
        }

        void UpdateStars(GameTime gameTime)
        {
            foreach (Stars s in StarList)
                s.Update(gameTime);

            
        }

        void UpdateSnow(GameTime gameTime)
        {
            foreach (Snow s in SnowList)
                s.Update(gameTime);
        }

        /// <summary>
        /// Adds a player for any new gamepad that presses Start while fewer than four indices are
        /// registered. The row comes from the pad number, so pad Three sits 2*100 = 200 pixels
        /// below the start. The player number is the next one after the current count.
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
                            PlayerList.Add(new RacePlayer(i, PlayerOneStartPosition + new Vector2(0, (int)i * playerSpacing),PlayerList.Count + 1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The test is strict greater-than and the timer resets to zero. At 16 ms per frame, 156
        /// frames give 2496 ms (no whirl), the 157th gives 2512 ms (one whirl), and the 12 ms
        /// excess is dropped.
        /// </summary>
        void AddWhirl(GameTime gameTime)
        {
            whirlAddTime += gameTime.ElapsedGameTime.Milliseconds;
            if (whirlAddTime > whirlAddTimeInterval)
            {
                WhirlList.Add(new Whirl());
                whirlAddTime = 0;
            }
        }

        /// <summary>
        /// Only visible whirls can hit players, and a hit counts only against a player who is not
        /// already displaced. A hit plays the sound at menu volume and marks the whirl damaged. The
        /// player loop keeps going after a hit, so one whirl can displace several overlapping
        /// players in the same frame. Every whirl is then updated and removed if it is off screen
        /// or damaged; k-- keeps the index on the element that shifted into the freed slot.
        /// </summary>
        void PlayerCollideWithWhirl(GameTime gameTime)
        {
            for (int k = 0; k < WhirlList.Count; k++)
            {
                if (WhirlList[k].IsVisible)
                {
                    for (int j = 0; j < PlayerList.Count; j++)
                    {
                        if (PlayerList[j].playerRect.Intersects(WhirlList[k].Rect))
                        {
                            if (!PlayerList[j].IsDisplaced)
                            {
                                PlayerList[j].IsDisplaced = true;
                                GameAssets.LoadSoundEffect("woah").Play(MenuScreen.Volume,0f,0f);
                                WhirlList[k].DamageDone = true;
                            }
                        }
                    }
                }
                WhirlList[k].Update(gameTime);

                if (WhirlList[k].IsOffScreen || WhirlList[k].DamageDone)
                {
                    WhirlList.RemoveAt(k--);
                }
            }
        }

        /// <summary>
        /// Each time the added-up time exceeds 2000 ms, two elves are added together, each at a
        /// position from GetRandomVector.
        /// </summary>
        void AddElfs(GameTime gameTime)
        {
            elfAddTime += gameTime.ElapsedGameTime.Milliseconds;
            if (elfAddTime > elfAddTimeInterval)
            {
                ElfList.Add(new FallingElf(GameAssets.GetRandomVector(1280, 2560, 80, 590)));
                ElfList.Add(new FallingElf(GameAssets.GetRandomVector(1280, 2560, 80, 590)));
                elfAddTime = 0;
            }
        }

        /// <summary>
        /// An elf is removed once its right edge reaches x &lt;= 0 without being saved. Saved elves
        /// stay in the list and keep updating and drawing.
        /// </summary>
        void UpdateElfs(GameTime gameTime)
        {
            for(int x = 0; x < ElfList.Count; x++)
            {
                ElfList[x].Update(gameTime);
                if(ElfList[x].Rect.Right <= 0 && !ElfList[x].HasBeenSaved)
                {
                    ElfList.RemoveAt(x--);
                }
            }
        }

        void UpdatePlayers(GameTime gameTime)
        {
            foreach (RacePlayer player in PlayerList)
            {
                // Elves already tied to this player and not displaced are snapped to the player's
                // position while they overlap the player rectangle. This happens before the player
                // moves this frame.
                foreach (FallingElf fe in player.fallingElfList)
                {
                    if(!fe.IsDisplaced)
                        if (fe.Rect.Intersects(player.playerRect))
                            fe.Position = player.Position;
                }
                player.Update(gameTime);
                
                foreach (FallingElf fe in ElfList)
                {
                    if (fe.IsVisible && !fe.HasBeenSaved)
                    {
                        // An elf can be caught only when it overlaps the catcher, its right edge
                        // is past the player's right edge, the catcher is activated and empty, and
                        // no other catcher is dragging it. A catch sets the catcher retreating and
                        // links the elf to it by reference. The Contains check keeps duplicates
                        // out of fallingElfList.
                        if (player.Catcher.Rect.Intersects(fe.Rect) && fe.Rect.Right > player.playerRect.Right)
                        {
                            if (!player.Catcher.IsCarryingElf && !fe.IsBeingDragged)
                            {
                                if (player.Catcher.isActivated)
                                {
                                    player.Catcher.IsCarryingElf = true;
                                    fe.IsBeingDragged = true;
                                    player.Catcher.IsRetreating = true;
                                    fe.AssignCatcher(ref player.Catcher);
                                    if (!player.fallingElfList.Contains(fe))
                                    {
                                        player.fallingElfList.Add(fe);
                                    }
                                }
                            }
                        }
                    }
                }

                // An activated catcher that has finished retreating with an elf scores 10 points
                // and is reset. The empty-return branch below cannot fire on the same frame,
                // because HasRetreated has just been cleared.
                if (player.Catcher.IsCarryingElf && player.Catcher.HasRetreated && player.Catcher.isActivated)
                {
                    player.AddPoints(10, player.Position);
                    player.Catcher.IsCarryingElf = false;
                    player.Catcher.HasRetreated = false;
                    player.Catcher.isActivated = false;

                }

                // A catcher that retreats without an elf is reset and scores nothing.
                if (!player.Catcher.IsCarryingElf && player.Catcher.HasRetreated && player.Catcher.isActivated)
                {
                    player.Catcher.HasRetreated = false;
                    player.Catcher.isActivated = false;
                }
            }
        
        }

        /// <summary>
        /// For example, with a 3000 ms wait and 16 ms frames, gameOver is set on the 188th frame
        /// after gameDone, at 3008 ms.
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
        /// Drawn back to front: background, stars, whirls, players, elves and snow, with the base
        /// room's overlay last.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(darkBlueBackGround, new Rectangle(0, 0, 1280, 720), Color.White);
            foreach (Stars s in StarList)
                s.Draw(spriteBatch);

            foreach(Whirl w in WhirlList)
                w.Draw(spriteBatch);

            foreach (RacePlayer player in PlayerList)
                player.Draw(spriteBatch);

            foreach (FallingElf fallingElf in ElfList)
                fallingElf.Draw(spriteBatch);

            foreach (Snow snow in SnowList)
            {
                snow.Draw(spriteBatch);
            }

            // The first stored high score is shown only in a single-player game that is under way
            // and has at least one saved score.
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
        /// Only single-player games record high scores. A score qualifies if it beats any stored
        /// score or the list has fewer than 10 entries, but a score already in the list is
        /// rejected. With {50, 40}: 40 returns false; 45 qualifies without setting hasNewHighscore;
        /// 60 qualifies and sets it because it exceeds 50.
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
        /// With more than one player, the winner is the first player in list order who holds the
        /// top score, so ties go to the earlier entry. Each score line sits 45 pixels below the one
        /// above, starting one line under the winner text. The single-player branch reads
        /// PlayerList[0], so the list must not be empty.
        /// </summary>
        public override void DrawWinScreen(SpriteBatch spriteBatch)
        {
            base.DrawWinScreen(spriteBatch);
            if (PlayerList.Count > 1)
            {
                int max = PlayerList.Max(p => p.Score);
                RacePlayer winner = PlayerList.First(p => (p.Score >= max));
                spriteBatch.DrawString(timeUpFont, String.Format("Player {0} wins!", winner.playerNumb), finalScoreText, Color.Yellow);
                for (int x = 0; x < PlayerList.Count; x++)
                {
                    spriteBatch.DrawString(GameAssets.indicatorFont, String.Format("Player {0}: {1}", PlayerList[x].playerNumb, PlayerList[x].Score), finalScoreText + new Vector2(0, (x + 1) * 45), Color.White);
                }
            }
            else
            {
                spriteBatch.DrawString(timeUpFont, "Final Score:" + Environment.NewLine +
                                                 PlayerList[0].Score, finalScoreText, Color.White);
            }
        }



    }
}
