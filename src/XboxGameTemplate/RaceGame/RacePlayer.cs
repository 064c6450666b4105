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
    /// <summary>
    /// One racer. It moves with the pad, launches an ElfCatcher with A, carries caught elves and
    /// drops up to four when displaced.
    /// </summary>
    class RacePlayer : APlayer
    {
        #region FIELDS

        /// <summary>
        /// newGP is read in Update. oldGP is copied from newGP by RaceGameRoom after its own
        /// update, and CatchElf's press test depends on that copy.
        /// </summary>
        public GamePadState newGP, oldGP;
        public KeyboardState newKB, oldKB;
        float speed = 3;
        public Rectangle playerRect;
        //Point list for players
        List<PlayerPoint> PointList;
        Texture2D StandSpriteSheet, WinSpriteSheet, LoseSpriteSheet, CurrentSpriteSheet;

        public ElfCatcher Catcher;
        int CatcherDistance, CATCHER_MAX_DISTANCE;
        //elves carried by the player
        public List<FallingElf> fallingElfList;
        public bool IsDisplaced;
        bool IsImmobilized;
        int immobilizedTimer = 0;
        int immobilizeInterval = 1000;
        float rotation = 0;

        #endregion

        #region INIT
        //Constructor
        public RacePlayer(PlayerIndex padIndex, Vector2 startPos, int number)
        {
            // Set default variables and sprites.
            GetSprite(number);

            // Position has not been set yet, so this rectangle and the catcher start from (0,0).
            // playerRect is rebuilt every Update, and Catcher.Update receives the live position.
            playerRect = GameAssets.GetRectangleFromSprite(CurrentSpriteSheet, Position);
            PointList = new List<PlayerPoint>();
            CatcherDistance = CATCHER_MAX_DISTANCE = 300;
            Catcher = new ElfCatcher(Position, CatcherDistance);
            fallingElfList = new List<FallingElf>();

            Position = startPos;
            PadIndex = padIndex;
            playerNumb = number;

            // Each player's HUD slot is shifted right by BeerPlayer.HudSpacing per player number;
            // player 1 uses the default position.
            HudStartPosition = new Vector2(DefaultHudStartPosition.X + (playerNumb - 1) *
                BeerPlayer.HudSpacing, DefaultHudStartPosition.Y);
        }

        /// <summary>
        /// Gets the sprite asset for the player.
        /// </summary>
        private void GetSprite(int characterSelect)
        {
            StandSpriteSheet = GameAssets.LoadSprite("RaceGame/Player/stand" + characterSelect);

            CurrentSpriteSheet = StandSpriteSheet;
        }
        #endregion

        #region UPDATE
        public override void Update(GameTime gameTime)
        {
            newGP = GamePad.GetState(PadIndex);
            newKB = Keyboard.GetState();
            playerRect = GameAssets.GetRectangleFromSprite(CurrentSpriteSheet, Position);

            // While immobilized the player cannot move, but A can still launch the catcher.
            if (!IsImmobilized)
            {
                Movement(gameTime);
            }
            UpdatePoints(gameTime);
            // The clamp runs after movement so that a step past an edge is undone in the same
            // frame.
            KeepPlayerInBounds(gameTime);
            CatchElf(gameTime);
            Catcher.Update(gameTime,Position,playerRect);
            // DisplaceElves clears IsDisplaced, so the spin timer starts running on the next
            // Update.
            if (IsDisplaced)
            {
                DisplaceElves(gameTime);
                IsImmobilized = true;
            }
           
            if (IsImmobilized && !IsDisplaced)
            {
                Immobilize(gameTime);
            }

            base.Update(gameTime);
        }

        private void Immobilize(GameTime gameTime)
        {
            immobilizedTimer += gameTime.ElapsedGameTime.Milliseconds;
            // Spins at 8 rad/s. The timer must pass 1000 ms, so that is roughly 8 radians before
            // rotation snaps back to 0.
            rotation += (float)gameTime.ElapsedGameTime.TotalSeconds * 8;
            if (immobilizedTimer > immobilizeInterval)
            {
                immobilizedTimer = 0;
                IsImmobilized = false;
                rotation = 0;
            }
        }

        private void DisplaceElves(GameTime gameTime)
        {
            
            // At most four elves are lost per hit, taken from the front of the list (the earliest
            // caught), for 40 points. With 6 carried, 2 remain.
            if (fallingElfList.Count >= 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    fallingElfList[i].IsDisplaced = true;
                }
                for (int i = 0; i < 4; i++)
                {
                
                    fallingElfList.RemoveAt(0);
                }
                TakePoints(40, Position);
            }
            else
            {
                // The lambda's assignment evaluates to true, so All visits every elf and marks it
                // displaced. With 3 elves this costs 30 points; with none nothing is taken.
                fallingElfList.All(f => f.IsDisplaced = true);
                if (fallingElfList.Count > 0)
                {
                    TakePoints(fallingElfList.Count * 10, Position);
                }
                fallingElfList.Clear();
            }
            IsDisplaced = false;
        }

        /// <summary>
        /// When A is pressed, launch the elf catcher from the player's position if it is not already out.
        /// </summary>
        private void CatchElf(GameTime gameTime)
        {
            // Fires only on the frame A goes down, and only when the catcher is not already out.
            if (newGP.IsButtonDown(Buttons.A) && !oldGP.IsButtonDown(Buttons.A))
            {
                if (!Catcher.isActivated)
                {
                    // The catcher starts from wherever the player is at the moment of launch.
                    Catcher.StartPosition = Position;
                    GameAssets.LoadSoundEffect("woosh").Play(MenuScreen.Volume, 0, 0);
                    Catcher.isActivated = true;
                }
            }
        }
        /// <summary>
        /// Keeps the player in the viewable area.
        /// </summary>
        private void KeepPlayerInBounds(GameTime gameTime)
        {
            //Left
            if (Position.X < Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X)
            {
                Position.X = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X;
            }
            //right
            if (Position.X + CurrentSpriteSheet.Width > Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right)
            {
                // The clamp uses the full sprite sheet size as the player's extent.
                Position.X = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - CurrentSpriteSheet.Width;
            }
            //up
            if (Position.Y < Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Y)
            {
                Position.Y = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Y;
            }
            //down
            if (Position.Y + CurrentSpriteSheet.Height > Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Bottom)
            {
                Position.Y = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Bottom - CurrentSpriteSheet.Height;
            }
        }

        /// <summary>
        /// Moving the player based on the gamepad d-pad or left stick.
        /// </summary>
        private void Movement(GameTime gameTime)
        {
            //move player left
            if (newGP.IsButtonDown(Buttons.DPadLeft) || newGP.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                // The axes are handled separately, so a diagonal moves 3 px on each axis at once.
                Position.X -= speed;
            }
            //move player right
            if (newGP.IsButtonDown(Buttons.DPadRight) || newGP.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                Position.X += speed;
            }
            //move player down
            if (newGP.IsButtonDown(Buttons.DPadDown) || newGP.IsButtonDown(Buttons.LeftThumbstickDown))
            {
                Position.Y += speed;
            }
            //move player up
            if (newGP.IsButtonDown(Buttons.DPadUp) || newGP.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                Position.Y -= speed;
            } 
        }

        /// <summary>
        /// Updates the score points. Point animations fade out after a certain time. This will delete 
        /// the points marked for deletion and then update the current points.
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdatePoints(GameTime gameTime)
        {
            #region Score updates
            //delete old points
            for (int i = 0; i < PointList.Count; i++)
            {
                // RemoveAt(i--) re-checks the element that moved into slot i.
                if (PointList[i].isDisabled)
                    PointList.RemoveAt(i--);
            }

            //update new points
            foreach (PlayerPoint point in PointList)
                point.Update(gameTime);

            #endregion
        }

        /// <summary>
        /// Add points to the players total score/
        /// </summary>
        /// <param name="point">Number of points</param>
        public void AddPoints(int point, Vector2 position)
        {
            PointList.Add(new PlayerPoint(true, point, position));
            GameAssets.LoadSoundEffect("addPoints").Play(MenuScreen.Volume, 0, 0);
            // Only gains play a sound; TakePoints changes the score silently.
            Score += point;

        }

        /// <summary>
        /// Take points from the players total score.
        /// </summary>
        /// <param name="point"></param>
        public void TakePoints(int point, Vector2 position)
        {
            PointList.Add(new PlayerPoint(false, point, position));
            Score -= point;
        }

        #endregion

        #region DRAW

        /// <summary>
        /// Draw the point animations and the players Hud information if active.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // Rotation turns around the sprite's top-left corner, because the origin is
            // Vector2.Zero.
            spriteBatch.Draw(CurrentSpriteSheet, Position, null, Color.White, rotation, Vector2.Zero, 1f, SpriteEffects.None, 0);
            
            //draw the players hud.
            DrawPlayerHud(spriteBatch);
            //draw the points being awarded to the player.
            DrawPoints(spriteBatch);
            Catcher.Draw(spriteBatch);
        }

        /// <summary>
        /// Near the player awarding the point the point animation will play and then disapear.
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawPoints(SpriteBatch spriteBatch)
        {
            foreach (PlayerPoint point in PointList)
                point.Draw(spriteBatch);
        }

        /// <summary>
        /// Draw the background, player number, total points, and number of carried elves for the visible
        /// player.
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawPlayerHud(SpriteBatch spriteBatch)
        {
            //sets positions based off hud startPosition
            Vector2 playerTitlePosition = HudStartPosition + new Vector2(35, 40);
            // The score sits 80 px right of the HUD start (35 + 45) and 15 px above it.
            Vector2 playerScorePosition = new Vector2(playerTitlePosition.X + 45, HudStartPosition.Y - 15);

            // The elf counter sits 10 px above the bottom of the HUD background, aligned with the
            // score.
            Vector2 elfCountPosition = new Vector2(playerScorePosition.X, 
                HudStartPosition.Y + PlayerHud.Height - 10);

            //draws Player Hud background
            spriteBatch.Draw(PlayerHud, HudStartPosition, Color.White);

            //draws player number.
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Player " + 
                playerNumb, playerTitlePosition, Color.White);

            spriteBatch.Draw(GameAssets.LoadSprite("RaceGame/elfThumb"), elfCountPosition, Color.White);
            // Shows the number of elves currently in fallingElfList.
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "x " +
                fallingElfList.Count, elfCountPosition + new Vector2(20,0), Color.White);
           
            //draws players total score
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Score: " + Score,
                playerScorePosition, Color.White);
        }
        #endregion
    }
}
