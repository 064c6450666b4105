/*
 * Runs the beer minigame as four side-by-side lanes, each a MiniBeerRoom with its own BeerPlayer.
 * The constructor lays out the lanes and opens one lane for each starting player. Update waits for
 * canStartGame, then binds the gamepads in PlayerIndexList to lanes once. After that it updates
 * the open lanes and lets extra pads join with Start until gameDone. CheckScore handles
 * single-player high scores, and DrawWinScreen picks a winner when more than one lane is open. The
 * static CornerSpacing and ThirstyElf.speed are shared with the lane code, so changing them
 * affects every lane at once.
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
using System.Xml.Serialization;

namespace XboxGameTemplate
{
    class BeerGameRoom : AGameRoom
    {
        /// <summary>
        /// Holds four lanes in left-to-right order. IsOpen marks the lanes in play, and other
        /// methods index this list by player slot.
        /// </summary>
        public List<MiniBeerRoom> myBeerRoom = new List<MiniBeerRoom>();

        /// <summary>
        /// These are static because MiniBeerRoom reads CornerSpacing while it builds its kegs. The
        /// constructor assigns both before it creates any lane.
        /// </summary>
        public static int RoomSpacing;
        public static int CornerSpacing;

        private Texture2D backgroundSprite;
        private Texture2D divider1;
        private Texture2D divider2;
        private Texture2D divider3;

        private Vector2 div1Pos;
        private Vector2 div2Pos;
        private Vector2 div3Pos;

        /// <summary>
        /// Counts the milliseconds that have passed since gameDone and is compared with
        /// TimeToWaitBeforeOver.
        /// </summary>
        int gameOverWaitTime;

        public BeerGameRoom(int nop)
        {
            RoomSpacing = 250;
            CornerSpacing = 30;
            NumberOfPlayers = nop;

            // Room 0 starts at x=80, y=275 and is 250 wide and 720 high. Each later room sits
            // CornerSpacing to the right of the one before it, so the x values are 80, 360, 640
            // and 920, and the last Right edge is 1170.
            for(int i = 0; i < 4; i++)
            {
                if(i.Equals(0))
                {
                    myBeerRoom.Add(new MiniBeerRoom(new Rectangle(80, 275, RoomSpacing, 720), MenuScreen.activeControllerIndex, i+1));

                }
                else
                {
                    myBeerRoom.Add(new MiniBeerRoom(new Rectangle(myBeerRoom[i-1].RoomBounds.Right+CornerSpacing, myBeerRoom[i-1].RoomBounds.Top, myBeerRoom[i - 1].RoomBounds.Width, myBeerRoom[i - 1].RoomBounds.Height), MenuScreen.activeControllerIndex, i+1));
                }

            }
            // Only the first nop lanes start open. Every lane gets the active controller index
            // here, and Update binds the real pads later.
            for(int i = 0; i < nop; i++)
            {
                myBeerRoom[i].IsOpen = true;
            }

            ThumbSprite = GameAssets.LoadSprite("BeerGame/thumb");
            backgroundSprite = GameAssets.LoadSprite("BeerGame/background");

            divider1 = GameAssets.LoadSprite("BeerGame/divider1");
            divider2 = GameAssets.LoadSprite("BeerGame/divider2");
            divider3 = GameAssets.LoadSprite("BeerGame/divider3");

            div1Pos = new Vector2(0, 245);
            // The right divider sits 22 px past the last lane, which is x=1192 with the layout
            // above. The middle dividers use the same offset in Draw.
            div3Pos = new Vector2(myBeerRoom[3].RoomBounds.Right + 22, div1Pos.Y);

            ScoreLocation = Global.beer_score;
            HighScores = new List<int>();

            // The game is locked in trial mode. Update repeats this test every frame, so a change
            // in trial status is picked up.
            if(Guide.IsTrialMode)
            {
                IsOpen = false;
            }
            else
            {
                IsOpen = true;
            }

            instructions = GameAssets.LoadSprite("BeerGame/instructions");

            Theme = GameAssets.LoadSong("beerTheme");

        }

        /// <summary>
        /// Only a single-player game is scored. With exactly one open lane, this takes that lane's
        /// score and returns true when the score is recorded in HighScores.
        /// </summary>
        public override bool CheckScore()
        {
            if(myBeerRoom.Count(b => b.IsOpen).Equals(1))
            {
                int max = myBeerRoom.Where(r => r.IsOpen).Max(r => r.ThePlayer.Score);


                currentHighScore = max;

                //return if the player score is larger than the lowest highscore or if there is less than 10 highscores
                if (HighScores.Any(h => h < currentHighScore) && !HighScores.Contains(currentHighScore) || HighScores.Count < 10)
                {
                    // In the test above, && binds tighter than ||, so a duplicate also passes when
                    // fewer than 10 scores are stored, and this check rejects it. Example: with
                    // HighScores {50,40} and a score of 45, the count test passes and 45 is not a
                    // duplicate. It does not beat 50, so hasNewHighscore stays as it was and the
                    // list is updated.
                    if(HighScores.Contains(currentHighScore))
                    {
                        return false;
                    }
                    // hasNewHighscore is only ever set true here, never cleared. It is set when
                    // the score beats every stored score or when the list is empty.
                    if(HighScores.Count > 0)
                    {
                        if(currentHighScore > HighScores.Max())
                            hasNewHighscore = true;
                    }
                    else
                    {
                        hasNewHighscore = true;
                    }

                    // GetUpdatedList receives the HighScores list itself rather than a copy.
                    GameAssets.GetUpdatedList(HighScores, currentHighScore);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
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
        /// Draws back to front: the background, the lanes, the dividers, the single-player high
        /// score, and then whatever the base class draws on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(backgroundSprite, Vector2.Zero, Color.White);
            
            foreach(MiniBeerRoom room in myBeerRoom)
                room.Draw(spriteBatch);

            spriteBatch.Draw(divider1, div1Pos, Color.White);
            // Draws one divider2 22 px right of each of the first three lanes, filling the three
            // gaps between the four lanes.
            for (int i = 0; i < 3; i++)
                spriteBatch.Draw(divider2, new Vector2(myBeerRoom[i].RoomBounds.Right + 22, div1Pos.Y), Color.White);

            spriteBatch.Draw(divider3, div3Pos, Color.White);

            // The high score is shown only in single-player, while a game is running and at least
            // one score exists. HighScores[0] is the first entry in the list.
            if (HighScores.Count > 0 && myBeerRoom.Count(m => m.IsOpen.Equals(true)).Equals(1))
            {
                if (!gameDone)
                {
                    if (canStartGame)
                    {
                        spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Highscore: " + HighScores[0], new Vector2(1020, 80), Color.White);
                    }
                }
            }

           base.Draw(spriteBatch);
        }

        public override void DrawWinScreen(SpriteBatch spriteBatch)
        {
            base.DrawWinScreen(spriteBatch);

            // With more than one open lane, the winner is the first open lane whose score reaches
            // the maximum, so a tie goes to the lower lane number.
            if(myBeerRoom.Count(m => m.IsOpen.Equals(true)) > 1)
            {
                int max = myBeerRoom.Where(r => r.IsOpen).Max(r => r.ThePlayer.Score);
                MiniBeerRoom winner = myBeerRoom.First(r => r.IsOpen && r.ThePlayer.Score >= max);

                spriteBatch.DrawString(timeUpFont, "Player " + winner.ThePlayer.playerNumb + " wins!", finalScoreText, Color.Yellow);

                for (int i = 0; i < myBeerRoom.Count; i++)
                {
                    if (myBeerRoom[i].IsOpen)
                    {
                        // Each line is offset by its lane index, not by its rank, so a closed lane
                        // leaves a 45 px gap.
                        spriteBatch.DrawString(GameAssets.indicatorFont, "Player " + myBeerRoom[i].ThePlayer.playerNumb + ": " + myBeerRoom[i].ThePlayer.Score, finalScoreText + new Vector2(0, (i + 1) * 45), Color.White);

                    }
                }
            }
            else
            {
                // The single-player result always reads lane 0.
                spriteBatch.DrawString(timeUpFont, "Final Score:" + Environment.NewLine + myBeerRoom[0].ThePlayer.Score, finalScoreText, Color.White);
            }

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


            // Until canStartGame is set, only the trial check and base.Update run.
            if (canStartGame)
            {
                // One-time binding: the i-th pad in PlayerIndexList goes to lane i, and that lane
                // is opened.
                if (!IndexSet)
                {
                    for (int i = 0; i < PlayerIndexList.Count; i++)
                    {
                        myBeerRoom[i].ThePlayer.PadIndex = PlayerIndexList[i];
                        myBeerRoom[i].IsOpen = true;
                    }
                    // Rebuilds the three kegs of lanes 0 up to the open-lane count minus one. They
                    // go at the same spots the MiniBeerRoom constructor used (Y, Y+150 and Y+300),
                    // and each lane's player is passed by ref.
                    for (int i = 0; i < myBeerRoom.Count(m => m.IsOpen.Equals(true)); i++)
                    {
                        myBeerRoom[i].KegList[0] = new Keg(ref myBeerRoom[i].ThePlayer, new Vector2(myBeerRoom[i].RoomBounds.Right - CornerSpacing, (myBeerRoom[i].RoomBounds.Y)));
                        myBeerRoom[i].KegList[1] = new Keg(ref myBeerRoom[i].ThePlayer, new Vector2(myBeerRoom[i].RoomBounds.Right - CornerSpacing, (myBeerRoom[i].RoomBounds.Y) + MiniBeerRoom.KegSpacing));
                        myBeerRoom[i].KegList[2] = new Keg(ref myBeerRoom[i].ThePlayer, new Vector2(myBeerRoom[i].RoomBounds.Right - CornerSpacing, (myBeerRoom[i].RoomBounds.Y) + 2*MiniBeerRoom.KegSpacing));

                    }

                    IndexSet = true;
                }

                // Once gameDone is set, the lanes freeze and no one can join, but
                // GameOverCondition keeps counting.
                if (!gameDone)
                {
                    foreach (MiniBeerRoom room in myBeerRoom)
                        if (room.IsOpen)
                            room.Update(gameTime);

                    CheckIfPlayerPressedStart(gameTime);
                }

                GameOverCondition(gameTime);
            }
            base.Update(gameTime);
        }


        /// <summary>
        /// Lets up to four pads join mid-game. A pad that presses Start and is not listed yet is
        /// added to the list and bound to the first closed lane.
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
                            // PadIndex must be set before IsOpen. Both lines look up the first
                            // closed lane, so opening the lane first would make the second lookup
                            // land on the next lane.
                            myBeerRoom.First(m => m.IsOpen.Equals(false)).ThePlayer.PadIndex = i;
                            myBeerRoom.First(m => m.IsOpen.Equals(false)).IsOpen = true;


                        }
                    }
                }
            }
        }

        /// <summary>
        /// After gameDone, this waits TimeToWaitBeforeOver ms and then sets gameOver.
        /// ElapsedGameTime.Milliseconds is only the milliseconds part of each frame's time, which
        /// is enough for a normal frame.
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
                // ThirstyElf.speed is static and every lane's AddNewElf raises it, so it is put
                // back to 1 here.
                ThirstyElf.speed = 1;
            }
        }
    }
}
