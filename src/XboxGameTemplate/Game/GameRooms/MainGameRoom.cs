/*
 * Runs the hub screen where the player picks one of four mini-game rooms, then hands updating and
 * drawing to the chosen room. Update and Draw both branch on CurrentGameState. In the hub, a
 * one-second fade-in passes before input is read. After that, the selector moves over a 2x2 grid
 * of thumbnails, and the highlight follows whichever thumbnails it overlaps. Pressing A on an
 * open, highlighted room selects it and loads its scores, and a second later the state switches to
 * InAGame. In a game, the room is updated and its gameOver flag is passed to the menu screen;
 * drawing shows either the room itself or its instructions page, depending on a room state shared
 * by all rooms.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;


namespace XboxGameTemplate
{
    class MainGameRoom
    {
        public enum GameState
        {
            InMainGameRoom,
            InAGame,
        }
        /// <summary>
        /// Index into GameRoomList of the room being played; it starts at 0 and is changed only by
        /// ChooseGameRoom.
        /// </summary>
        public int CurrentGameRoom;
        public List<AGameRoom> GameRoomList;
        public bool GameOver;
        int NumberOfPlayers = 0;

        PlayerIndex playerIndex;
        /// <summary>
        /// Each new state is compared with the old one to catch a fresh press, so a held button
        /// acts only once.
        /// </summary>
        KeyboardState newKB, oldKB;
        GamePadState newGP, oldGP;

        /// <summary>
        /// A box twice the width and height of the first thumbnail; its center splits it into four
        /// equal cells.
        /// </summary>
        Rectangle GRTotalRect;
        Rectangle SelectionRect;
        Vector2 SelectionPosition;

        /// <summary>
        /// One cell step, half the box width; vertical moves use this same width-based value.
        /// </summary>
        int GRSpacing;

        Texture2D blackTexture;        
        
        public GameState CurrentGameState;
        bool SelectionMade;
        /// <summary>
        /// Milliseconds since a room was selected; drives the fade to black and the switch into the
        /// game.
        /// </summary>
        int MenuWaitTime;
        /// <summary>
        /// Milliseconds since the hub appeared; input is ignored until this reaches
        /// FromScreenWaitValue.
        /// </summary>
        int FromMenuScreenWaitTime;
        int FromScreenWaitValue = 1000;

        /// <summary>
        /// Played on every selector move that stays inside the grid.
        /// </summary>
        SoundEffect sound = GameAssets.LoadSoundEffect("Menu/menuAction");

        //constructor
        public MainGameRoom(PlayerIndex playerIndex)
        {
            GameRoomList = new List<AGameRoom>();
            CurrentGameState = GameState.InMainGameRoom;
            CurrentGameRoom = 0;
            this.playerIndex = playerIndex;
            LoadGameRooms();
        }

        public void LoadGameRooms()
        {
            // The order fixes the layout below: index 0 top-left, 1 bottom-left, 2 top-right, 3
            // bottom-right.
            GameRoomList.Add(new BeerGameRoom(MenuScreen.NumberOfPlayerIndex));
            GameRoomList.Add(new FoodPickUpGameRoom(MenuScreen.NumberOfPlayerIndex));
            GameRoomList.Add(new RaceGameRoom(MenuScreen.NumberOfPlayerIndex));
            GameRoomList.Add(new ToyGameRoom(MenuScreen.NumberOfPlayerIndex));

            // Example: with 150x100 thumbnails the box spans 473..773 by 156..356, with its center
            // at (623, 256). All four cells use room 0's thumbnail size.
            GRTotalRect = new Rectangle(473, 156, GameRoomList[0].ThumbSprite.Width * 2, GameRoomList[0].ThumbSprite.Height * 2);
            GameRoomList[0].ThumbRect = new Rectangle(GRTotalRect.X, GRTotalRect.Y, GameRoomList[0].ThumbSprite.Width, GameRoomList[0].ThumbSprite.Height);
            GameRoomList[1].ThumbRect = new Rectangle(GRTotalRect.X, GRTotalRect.Center.Y, GameRoomList[0].ThumbSprite.Width, GameRoomList[0].ThumbSprite.Height);
            GameRoomList[2].ThumbRect = new Rectangle(GRTotalRect.Center.X, GRTotalRect.Y, GameRoomList[0].ThumbSprite.Width, GameRoomList[0].ThumbSprite.Height);
            GameRoomList[3].ThumbRect = new Rectangle(GRTotalRect.Center.X, GRTotalRect.Center.Y, GameRoomList[0].ThumbSprite.Width, GameRoomList[0].ThumbSprite.Height);
            // The selector starts 10 px right of and below the top-left thumbnail's center.
            SelectionPosition = new Vector2(GameRoomList[0].ThumbRect.Center.X + 10, GameRoomList[0].ThumbRect.Center.Y + 10);
            GRSpacing = GRTotalRect.Width / 2;


            //create a texture that's just black to use for screen fading when state switches.
            blackTexture = new Texture2D(Game1.game.GraphicsDevice, 1, 1);
            blackTexture.SetData(new[] { Color.Black });
            
        }

        public void Update(GameTime gameTime)
        {
            if (CurrentGameState == GameState.InMainGameRoom)
            {
                //when a new screen is loaded, it has a wait time to display the black screen, so the new screen doesn't load too quickly.
                if (FromMenuScreenWaitTime < FromScreenWaitValue)
                {
                    // While this counts up, no input is read and the old pad state is not
                    // refreshed.
                    FromMenuScreenWaitTime += gameTime.ElapsedGameTime.Milliseconds;
                }
                //when the wait time is over, the player can navigate and choose a game room.
                else
                {
                    //get the keyboard and game pad states
                    newKB = Keyboard.GetState();
                    newGP = GamePad.GetState(playerIndex);

                    //first think is to choose a game room.
                    ChooseGameRoom(gameTime);

                    //move the selector between the game rooms
                    GameRoomSelect(gameTime);
                    BackToMenu(gameTime);

                    // The old states are saved only in the hub branch, after all the press checks.
                    oldKB = newKB;
                    oldGP = newGP;
                }
            }
            // A separate if, not else-if: if ChooseGameRoom switches the state this frame, the
            // room gets its first Update in the same frame.
            if (CurrentGameState == GameState.InAGame)
            {
                //update the specific game room
                UpdateCurrentGame(gameTime);
                RetryOrQuitToMenu(gameTime);
            }
        }

        private void RetryOrQuitToMenu(GameTime gameTime)
        {
            // Checked every frame while in a game; the menu flag is set again each time and never
            // cleared here.
            if (GameRoomList[CurrentGameRoom].gameOver)
            {
                Game1.myMenuScreen.missionFailed = true;
            }
        }

        private void BackToMenu(GameTime gameTime)
        {
            // A fresh press of B sets the menu screen's Reset flag.
            if (newGP.IsButtonDown(Buttons.B) && oldGP.IsButtonUp(Buttons.B))
            {
                Game1.myMenuScreen.Reset = true;
            }
        }

        private void UpdateCurrentGame(GameTime gameTime)
        {
            GameRoomList[CurrentGameRoom].Update(gameTime);
        }

        private void ChooseGameRoom(GameTime gameTime)
        {
            if (newGP.IsButtonDown(Buttons.A) && oldGP.IsButtonUp(Buttons.A))
            {
                if (!SelectionMade)
                {
                    // The loop does not stop at a match, so if several rooms are open and
                    // highlighted, the last one wins and each has LoadScores called.
                    for (int i = 0; i < GameRoomList.Count; i++)
                    {
                        if (GameRoomList[i].IsHighlighted && GameRoomList[i].IsOpen)
                        {
                            CurrentGameRoom = i;
                            SelectionMade = true;

                            //load the high scores for the game room that was just selected.
                            GameRoomList[CurrentGameRoom].LoadScores();
                        }
                    }
                }
            }
            // Once a room is chosen, further A presses are ignored. Elapsed time builds up until
            // it passes 1000 ms, and then the game state takes over.
            if (SelectionMade)
            {
                MenuWaitTime += gameTime.ElapsedGameTime.Milliseconds;
                if (MenuWaitTime > 1000 && CurrentGameState == GameState.InMainGameRoom)
                {
                    CurrentGameState = GameState.InAGame;
                }
            }
        }

        private void GameRoomSelect(GameTime gameTime)
        {
            // A 30x30 box at the selector's position, tested against each thumbnail for
            // highlighting.
            SelectionRect = new Rectangle((int)SelectionPosition.X, (int)SelectionPosition.Y, 30, 30);
            if ((newGP.IsButtonDown(Buttons.DPadLeft) && oldGP.IsButtonUp(Buttons.DPadLeft)) || (newGP.IsButtonDown(Buttons.LeftThumbstickLeft) && oldGP.IsButtonUp(Buttons.LeftThumbstickLeft)))
            {
                if (SelectionPosition.X - GRSpacing > GRTotalRect.Left)
                {
                    sound.Play(MenuScreen.Volume, 0.0f, 0.0f);
                    SelectionPosition.X -= GRSpacing;
                }
            }
            if ((newGP.IsButtonDown(Buttons.DPadRight) && oldGP.IsButtonUp(Buttons.DPadRight)) || (newGP.IsButtonDown(Buttons.LeftThumbstickRight) && oldGP.IsButtonUp(Buttons.LeftThumbstickRight)))
            {
                // Example: with a 300-wide box the spacing is 150 and X starts at 558. One right
                // move gives 708 (less than 773), and a second is refused (858). Moving left from
                // 708 gives 558, which is more than 473.
                if (SelectionPosition.X + GRSpacing < GRTotalRect.Right)
                {
                    sound.Play(MenuScreen.Volume, 0.0f, 0.0f);
                    SelectionPosition.X += GRSpacing;
                }
            }
            if ((newGP.IsButtonDown(Buttons.DPadUp) && oldGP.IsButtonUp(Buttons.DPadUp)) || (newGP.IsButtonDown(Buttons.LeftThumbstickUp) && oldGP.IsButtonUp(Buttons.LeftThumbstickUp)))
            {
                if (SelectionPosition.Y - GRSpacing > GRTotalRect.Top)
                {
                    sound.Play(MenuScreen.Volume, 0.0f, 0.0f);
                    SelectionPosition.Y -= GRSpacing;
                }
            }
            if ((newGP.IsButtonDown(Buttons.DPadDown) && oldGP.IsButtonUp(Buttons.DPadDown)) || (newGP.IsButtonDown(Buttons.LeftThumbstickDown) && oldGP.IsButtonUp(Buttons.LeftThumbstickDown)))
            {
                if (SelectionPosition.Y + GRSpacing < GRTotalRect.Bottom)
                {
                    sound.Play(MenuScreen.Volume, 0.0f, 0.0f);
                    SelectionPosition.Y += GRSpacing;
                }
            }
            CheckForSelectorCollision();
        }

        /// <summary>
        /// Every room's highlight is recomputed on each call: overlapped rooms become highlighted
        /// and gray, and all others plain white.
        /// </summary>
        private void CheckForSelectorCollision()
        {
            foreach (AGameRoom GR in GameRoomList)
            {
                if (GR.ThumbRect.Intersects(SelectionRect))
                {
                    GR.IsHighlighted = true;
                    GR.thumbColor = Color.Gray;
                }
                else
                {
                    GR.IsHighlighted = false;
                    GR.thumbColor = Color.White;
                }
            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (CurrentGameState == GameState.InMainGameRoom)
            {
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/menuBackground"), Vector2.Zero, Color.White);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/chooseAGame"), new Vector2(450, 80), Color.White);
                // Textures are fetched by path through GameAssets.LoadSprite on every frame.
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), new Rectangle(460, 129, 375, 561), Color.White * 0.7f);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/navigateChoice"), new Vector2(560, 500), Color.White);
                DrawRoomSelection(spriteBatch);
                // Drawn last so the black overlays cover the whole hub.
                DrawBlackScreen(spriteBatch);
            }
            if (CurrentGameState == GameState.InAGame)
            {
                DrawCurrentGameRoom(spriteBatch);
            }
        }

        private void DrawBlackScreen(SpriteBatch spriteBatch)
        {
            //at the beginning of the room, black fades out.
            float WaitPercentage = FromMenuScreenWaitTime / 1000.0f;
            // With a 1x1 black texture, opacity falls from 1 to 0 as the wait goes from 0 to 1000
            // ms; for example, 250 ms gives 0.75.
            spriteBatch.Draw(blackTexture, new Rectangle(0, 0, 1280, 720), Color.White * (1.0f - WaitPercentage));

            //on a selection of game room, black fades in.
            float MenuWaitPercentage = MenuWaitTime / 1000.0f;
            // Opacity rises from 0 to 1 over the second after a selection. It stays 0 until a room
            // is chosen.
            spriteBatch.Draw(blackTexture, new Rectangle(0, 0, 1280, 720), Color.White * MenuWaitPercentage);
        }

        private void DrawRoomSelection(SpriteBatch spriteBatch)
        {
            foreach (AGameRoom GR in GameRoomList)
            {
                GR.DrawThumb(spriteBatch);
            }
            spriteBatch.Draw(GameAssets.LoadSprite("Menu/gameInProgress"), new Vector2(477, 616), Color.White);
        }

        private void DrawCurrentGameRoom(SpriteBatch spriteBatch)
        {
            // currentRoomState is static on AGameRoom, so one state is shared by every room.
            if (AGameRoom.currentRoomState == AGameRoom.RoomState.StartGame)
            {
                GameRoomList[CurrentGameRoom].Draw(spriteBatch);
            }
            else
            {
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/menuBackground"), Vector2.Zero, Color.White);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), new Rectangle(353, 80, 589, 365), Color.White * 0.7f);
                // The instructions image is placed by passing minus half its width and -250 as
                // offsets to GetMiddleOfScreen.
                spriteBatch.Draw(GameRoomList[CurrentGameRoom].instructions, GameAssets.GetMiddleOfScreen(-GameRoomList[CurrentGameRoom].instructions.Width / 2, -250), Color.White);
                GameRoomList[CurrentGameRoom].DrawSelectionScreen(spriteBatch);
            }
        }
    }
    
}
