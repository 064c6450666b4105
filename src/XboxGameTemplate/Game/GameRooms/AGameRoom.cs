/*
 * Provides the shared flow for game rooms through a static room state. In PlayerSelect it collects
 * gamepads that press A until MenuScreen.NumberOfPlayerIndex is reached, then fades a black
 * overlay for one second before moving to StartGame. In StartGame it counts down, runs GameTimer
 * with the theme playing, and at zero plays a game over sound once, checks and saves scores once,
 * and shows the win screen. Draw shows whatever matches the current state. High scores are stored
 * through Global.SaveDevice as one integer per line, and subclasses supply CheckScore and can
 * override drawing and score handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using System.IO;
using EasyStorage;

namespace XboxGameTemplate
{
    abstract class AGameRoom
    {
        public bool gameDone = false;
        public bool gameOver = false;
        public bool canStartGame = false;
        public Rectangle ThumbRect;
        public Texture2D ThumbSprite;
        public Color thumbColor = Color.White;
        public bool IsHighlighted;

        /// <summary>
        /// How long the game will last (1s = 1000)
        /// </summary>
        public int GameTimer = 60000;
        /// <summary>
        /// Milliseconds; play begins once it drops to 1000 or below, so the last second of the
        /// countdown overlaps the running GameTimer.
        /// </summary>
        public int countDownTimer = 3000;

        /// <summary>
        /// Wait time for the Game Timer is done and before the game ends / the winner displayed
        /// </summary>
        public int TimeToWaitBeforeOver = 3000;
        /// <summary>
        /// Filled in the order pads press A, and DrawSelectionScreen lights slots in this same
        /// order.
        /// </summary>
        public List<PlayerIndex> PlayerIndexList = new List<PlayerIndex>();
        public int NumberOfPlayers;
        public bool IndexSet;
        public bool ScoresAndAchieveChecked = false;
        public bool hasNewHighscore = false;
        public int currentHighScore = 0;
        public List<int> HighScores;
        public string ScoreLocation;
        public bool IsOpen;
        public Texture2D instructions;

      
        #region: Wait / Game over Screen Properties
        private Vector2 selectionPos = new Vector2(440,484);
        private Texture2D notSelectedSprite = GameAssets.LoadSprite("Menu/notSelectedSprite");
        private Texture2D selectedSprite = GameAssets.LoadSprite("Menu/selectedSprite");
        private int selectionSpacing = GameAssets.LoadSprite("Menu/selectedSprite").Width + 10;
        /// <summary>
        /// A 1x1 texture that is filled black once all players have joined and is stretched over
        /// the screen for the fade.
        /// </summary>
        private Texture2D blackTexture = new Texture2D(Game1.game.GraphicsDevice, 1, 1);
        public static Texture2D gameOverDisplay = GameAssets.LoadSprite("Menu/timesUpDisplay");
        public static Vector2 gameOverPosition = GameAssets.GetMiddleOfScreen(-200, -150);
        private Texture2D newHighScoreDisplay = GameAssets.LoadSprite("Menu/newHighscore");
        public static Vector2 newHighScorePosition = gameOverPosition + new Vector2(-100, -112);
        public static Vector2 finalScoreText = gameOverPosition + new Vector2(80, 120);
        public static SpriteFont timeUpFont = GameAssets.LoadFont("HUD/timeUp");
        public static Vector2 TimerPosition = new Vector2(640, 50);
        #endregion

        #region State and State related methods
        /// <summary>
        /// This is static, so every room reads and changes the same state.
        /// </summary>
        public static RoomState currentRoomState = RoomState.PlayerSelect;

        public enum RoomState
        {
            PlayerSelect,
            StartGame,
        }
        #endregion
        private bool canDrawWinScreen;
        private int indexWaitTime;

        private bool themePlay = false;
        public Song Theme;
        private bool gameOverThemePlay = false;

        public virtual void Update(GameTime gameTime)
        {
            if (currentRoomState == RoomState.PlayerSelect)
            {
                NumberOfPlayers = MenuScreen.NumberOfPlayerIndex;
                GetPlayerIndexes(gameTime);
            }

            if (currentRoomState == RoomState.StartGame)
            {
                // Example: counting down from 3000, once the timer reaches 1000 or below
                // canStartGame is set and KeepTime runs each frame. The countdown keeps falling
                // until it is no longer positive, which limits how long "GO!" shows.
                if (countDownTimer > 0)
                    countDownTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (countDownTimer <= 1000)
                {
                    canStartGame = true;
                    KeepTime(gameTime);
                }

            }
        }

        private void GetPlayerIndexes(GameTime gameTime)
        {
            if (PlayerIndexList.Count < NumberOfPlayers)
            {
                // Scans pads One through Four and adds each one holding A that isn't listed yet,
                // so a pad that holds A for several frames is still added only once.
                for(PlayerIndex i = PlayerIndex.One; i<=PlayerIndex.Four;i++)
                {
                    GamePadState newGP = GamePad.GetState(i);
                    if(newGP.IsButtonDown(Buttons.A))
                    {
                        if(!PlayerIndexList.Contains(i))
                        {
                            PlayerIndexList.Add(i);
                        }
                    }
                }
            }
            else
            {
                //waiting
                if (blackTexture != null)
                {
                    // This runs every frame during the wait, refilling the texture with black each
                    // time.
                    blackTexture.SetData(new[] { Color.Black });
                }
                // The wait builds up per frame; past 1000 milliseconds the room moves to StartGame
                // and the counter resets, which also drives the fade in Draw.
                indexWaitTime += gameTime.ElapsedGameTime.Milliseconds;
                if(indexWaitTime > 1000)
                {
                    currentRoomState = RoomState.StartGame;
                    indexWaitTime = 0;
                }
            }
        }


        #region: Music

        /// <summary>
        /// The theme is started only once, on the first frame of timed play.
        /// </summary>
        private void Music()
        {
            if (!themePlay)
            {
                MediaPlayer.Play(Theme); // music 
                themePlay = true;
            }
        }

        private void MusicForGameOver()
        {
            if (!gameOverThemePlay)
            {

                GameAssets.LoadSoundEffect("gameOver").Play(MenuScreen.Volume, 0, 0);
                gameOverThemePlay = true;
            }
        }

        #endregion

        #region Draw Wait Screen / WaitGameOver Screen
        /// <summary>
        /// GameTimer goes down by each frame's elapsed milliseconds and can end below zero; from
        /// then on every frame marks the game done, keeps the win screen on, and the flags keep the
        /// sound and the score check to one run each.
        /// </summary>
        private void KeepTime(GameTime gameTime)
        {
            if (GameTimer > 0)
            {
                GameTimer -= gameTime.ElapsedGameTime.Milliseconds;
                Music();
                canDrawWinScreen = false;
                
            }
            else
            {
                gameDone = true;
                MusicForGameOver();
                if (!ScoresAndAchieveChecked)
                {
                    if(CheckScore())
                    {
                        SaveScores();
                    }
                    ScoresAndAchieveChecked = true;
                }
                canDrawWinScreen = true;
                               
            }
        }

        /// <summary>
        /// The base version always returns false, so a room saves only if a subclass overrides
        /// this.
        /// </summary>
        public virtual bool CheckScore()
        { return false; }
        #endregion

      
        #region: Draw

        public void DrawSelectionScreen(SpriteBatch spriteBatch)
        {
            // Draws four empty slots spaced by the selected sprite's width plus 10, then fills one
            // slot per joined pad, from the left.
            for (int i = 0; i < 4; i++)
            {
                spriteBatch.Draw(notSelectedSprite, selectionPos + new Vector2(i * selectionSpacing, 0), Color.White);
            }
            for (int i = 0; i < PlayerIndexList.Count; i++)
            {
                spriteBatch.Draw(selectedSprite, selectionPos + new Vector2(i * selectionSpacing, 0), Color.White);
            }
        }
      
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            #region: Draw Index Screen
            if (currentRoomState == RoomState.PlayerSelect)
            {
                if(blackTexture != null)
                {
                    // Opacity falls as the wait builds: at 500 milliseconds the overlay is half
                    // transparent, and at 1000 it is invisible.
                    spriteBatch.Draw(blackTexture, new Rectangle(0, 0, 1280, 720),
                        Color.White * ((1000f - indexWaitTime) / 1000f));
                }
            }
            #endregion
            #region: Draw Count Down
            if (currentRoomState == RoomState.StartGame)
            {
                // The count uses integer division: 2999 to 2000 shows "2" and 1999 to 1001 shows
                // "1"; "3" only shows while the value is still exactly 3000.
                if (!canStartGame)
                    spriteBatch.DrawString(timeUpFont, (countDownTimer / 1000).ToString(), GameAssets.GetMiddleOfScreen(0, 0), Color.Yellow);

                // "GO!" shows during the last second of the countdown, while canStartGame is true
                // and countDownTimer is still positive.
                if (canStartGame && countDownTimer > 0)
                    spriteBatch.DrawString(timeUpFont, "GO!", GameAssets.GetMiddleOfScreen(0, 0), Color.Red);

                if (canDrawWinScreen)
                {
                    DrawWinScreen(spriteBatch);
                }

            }
            #endregion

            DrawTimer(spriteBatch);
        }

        public virtual void DrawWinScreen(SpriteBatch spriteBatch)
        {
         
            spriteBatch.Draw(gameOverDisplay,gameOverPosition, Color.White);
            if (hasNewHighscore)
            {
                spriteBatch.Draw(newHighScoreDisplay, newHighScorePosition, Color.White);
            }
        }

        public virtual void DrawTimer(SpriteBatch spriteBatch)
        {
            // Whole seconds are shown by integer division, so 59999 shows 59; a slightly negative
            // value also shows 0.
            spriteBatch.DrawString(timeUpFont, (GameTimer/1000).ToString(), TimerPosition, Color.Yellow);
        }

        #endregion

        /// <summary>
        /// Adds each stored line to HighScores as an int without clearing it first, so HighScores
        /// must already exist and a second call duplicates entries; any exception, such as a line
        /// that isn't a number, is swallowed and keeps what was read so far.
        /// </summary>
        public virtual void LoadScores()
        {
            try
            {
                if (Global.SaveDevice.IsReady)
                {
                    if (Global.SaveDevice.FileExists(Global.containerName, ScoreLocation))
                    {
                        Global.SaveDevice.Load(Global.containerName, ScoreLocation, (stream) =>
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string line = reader.ReadLine();

                                while (line != null)
                                {
                                    HighScores.Add(Convert.ToInt32(line));
                                    line = reader.ReadLine();
                                }
                            }
                        });
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Writes HighScores in the same one-integer-per-line format LoadScores reads, and only
        /// when the save device is ready; exceptions raised here are swallowed.
        /// </summary>
        public virtual void SaveScores()
        {
            try
            {
                if (Global.SaveDevice.IsReady)
                {
                    Global.SaveDevice.SaveAsync(Global.containerName, ScoreLocation, (stream) =>
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            foreach (int score in HighScores)
                            {
                                writer.WriteLine(score);
                            }
                        }
                    });
                }
            }
            catch { }
           
        }
        #region thumbnail methods
        public void DrawThumb(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(ThumbSprite, ThumbRect, thumbColor);

            // Locked rooms get a padlock drawn 60 pixels right of and 5 pixels below the
            // thumbnail's corner.
            if (!IsOpen)
            {
                spriteBatch.Draw(GameAssets.LoadSprite("padlock"), new Vector2(ThumbRect.X + 60, ThumbRect.Y + 5), Color.White);
            }
        }
        #endregion
    }
}
