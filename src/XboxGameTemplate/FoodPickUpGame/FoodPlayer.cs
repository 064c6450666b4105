/*
 * Runs one player of the food pickup game on each Update: it reads the player's gamepad, moves the
 * player, updates and prunes score popups, restores the stand sprite unless displaced, and stacks
 * carried food beside the sprite. It then recomputes the collision rectangles, slows the player by
 * load and clamps them to the play area. Other code drives the rest through PickUpFood, AddPoints
 * and Displace, and Displace swaps in the slide sprite sheet. Carried food, popups and the HUD are
 * drawn after the player sprite, so they appear on top of it.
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

namespace XboxGameTemplate
{
    class FoodPlayer:APlayer
    {
        /// <summary>
        /// Pixels moved per Update on each held axis when empty-handed; it is static, so changing
        /// it affects every FoodPlayer.
        /// </summary>
        public static float MAXSPEED = 3;
        private float speed;
        public List<Food> playerFoodList;
        public GamePadState newGP;
        public GamePadState oldGP;
        public KeyboardState newKB;
        public KeyboardState oldKB;
        /// <summary>
        /// Both are rebuilt each Update from the current animation frame; iceRect is a 20 pixel
        /// strip across the sprite's width, starting 20 pixels below the sheet's vertical midpoint.
        /// </summary>
        public Rectangle playerRect, iceRect;
        public int foodCount = 0;
        private List<PlayerPoint> PointList;
        private Texture2D StandSpriteSheet, SlideSpriteSheet, CurrentSpriteSheet;
        private Animation myAnimation;
        private float displaceSpeed = 2;
        /// <summary>
        /// Only read here: whenever it is false, Update swaps back to the stand sheet, undoing the
        /// slide sheet set by Displace.
        /// </summary>
        public bool isDisplaced;
        private int direction; //0 = right | -1 = left
        public int DeersFed;
        public FoodPlayer(PlayerIndex padIndex, Vector2 startPos, int number)
        {
            Position = startPos;
            GetSprite(number);
            playerFoodList = new List<Food>();
            PointList = new List<PlayerPoint>();
            speed = MAXSPEED;
            PadIndex = padIndex;
            playerNumb = number;
            // Each player's HUD is shifted right by BeerPlayer.HudSpacing per player number, so
            // player 3 sits two spacings right of the default position.
            HudStartPosition = new Vector2(DefaultHudStartPosition.X + (playerNumb - 1) * BeerPlayer.HudSpacing, DefaultHudStartPosition.Y);
            myAnimation = new Animation(CurrentSpriteSheet, 4, 8);
            playerRect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
            // The same formula is repeated in Update and must stay in step; it depends on the
            // current sheet's height, so it moves when the stand and slide sheets differ.
            iceRect = new Rectangle(playerRect.X, playerRect.Y + (CurrentSpriteSheet.Height / 2 + 20), playerRect.Width, 20);
            direction = 0;
        }

        private void GetSprite(int characterSelect)
        {
            StandSpriteSheet = GameAssets.LoadSprite("FoodPickUpGame/Player/stand"+characterSelect);
            SlideSpriteSheet = GameAssets.LoadSprite("FoodPickUpGame/Player/slide" + characterSelect);
            CurrentSpriteSheet = StandSpriteSheet;
        }

        public override void Update(GameTime gameTime)
        {
            newGP = GamePad.GetState(PadIndex);
            newKB = Keyboard.GetState();
            Movement(gameTime);
            UpdatePoints(gameTime);
            if (!isDisplaced)
            {
                if (CurrentSpriteSheet != StandSpriteSheet)
                {
                    CurrentSpriteSheet = StandSpriteSheet;
                    // The animation is rebuilt only on an actual sheet change, because rebuilding
                    // it restarts its frames.
                    myAnimation = new Animation(CurrentSpriteSheet, 4, 8);
                }
            }
            // CarryFood runs before playerRect is refreshed, so the food's X position follows the
            // previous frame's rectangle while its Y uses the new Position.
            CarryFood(gameTime);
            playerRect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
            iceRect = new Rectangle(playerRect.X, playerRect.Y + (CurrentSpriteSheet.Height / 2 + 20), playerRect.Width, 20);
            foodCount = playerFoodList.Count;
            // Speed is recomputed after Movement, so a change in load takes effect on the next
            // frame.
            ReducePlayerSpeed(gameTime);
            KeepPlayerInBounds(gameTime);
            base.Update(gameTime);
        }

        

        /// <summary>
        /// Each carried item costs half a pixel per frame: with MAXSPEED 3, one item gives 2.5 and
        /// two give 2.0.
        /// </summary>
        private void ReducePlayerSpeed(GameTime gameTime)
        {
            if (playerFoodList.Count > 0)
            {
                speed = MAXSPEED - (playerFoodList.Count / 2f);
            }
            else
            {
                speed = MAXSPEED;
            }

        }

        private void CarryFood(GameTime gameTime)
        {
            for (int i = 0; i < playerFoodList.Count; i++)
            {
                // Food sits on the facing side and stacks upward: item 0 is one Food.height above
                // the point 5 pixels below the sheet's midline, and item 1 is two heights above
                // it.
                playerFoodList[i].Position = new Vector2(
               direction > -1 ? playerRect.Right - playerFoodList[i].sprite.Width + 5 : playerRect.Left - 5,
               Position.Y + CurrentSpriteSheet.Height / 2 + 5 - Food.height * (i + 1));
            }
        }

        /// <summary>
        /// Picks up food only while fewer than two items are carried and the food isn't already
        /// flagged as picked up, which is also the check that stops another player from taking it.
        /// </summary>
        public void PickUpFood(GameTime gameTime, Food theFood)
        {
            if (playerFoodList.Count < 2)
            {
                if (!theFood.isPickedUp)
                {
                    theFood.isPickedUp = true;
                    GameAssets.LoadSoundEffect("boupe").Play(MenuScreen.Volume, 0, 0);
                    playerFoodList.Add(theFood);
                }
            }
        }

        public void AddPoints(int point)
        {
            // The popup starts at the player's current position, and the score is added at once.
            PointList.Add(new PlayerPoint(true, point, Position));
            Score += point;
           
        }

        private void UpdatePoints(GameTime gameTime)
        {
            for (int i = 0; i < PointList.Count; i++)
            {
                // Stepping i back after RemoveAt keeps the element that slid into slot i from
                // being skipped, and disabled popups are removed before the update and draw
                // passes.
                if (PointList[i].isDisabled) PointList.RemoveAt(i--);
            }
            foreach (PlayerPoint p in PointList) p.Update(gameTime);
        }

        /// <summary>
        /// Each axis is checked on its own, so diagonals move at full speed on both axes, and
        /// opposite directions cancel out; the animation only advances while a direction is held.
        /// </summary>
        private void Movement(GameTime gameTime)
        {
            if (newGP.IsButtonDown(Buttons.DPadLeft) || newGP.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                Position.X -= speed;
                myAnimation.Update(gameTime);
                direction = -1;
            }

            if (newGP.IsButtonDown(Buttons.DPadRight) || newGP.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                Position.X += speed;
                myAnimation.Update(gameTime);
                direction = 0;
            }

            if (newGP.IsButtonDown(Buttons.DPadDown) || newGP.IsButtonDown(Buttons.LeftThumbstickDown))
            {
                Position.Y += speed;
                myAnimation.Update(gameTime);
            }

            if (newGP.IsButtonDown(Buttons.DPadUp) || newGP.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                Position.Y -= speed;
                myAnimation.Update(gameTime);
            }
        }

        private void KeepPlayerInBounds(GameTime gameTime)
        {
            // Horizontal limits come from the viewport's title safe area, using the animation
            // frame width for the right edge.
            if (Position.X < Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X)
            {
                Position.X = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X;
            }
            if (Position.X + myAnimation.GetFrameWidth() >
                Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right)
            {
                Position.X = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right -
                    myAnimation.GetFrameWidth();
            }

            // Vertically the player is held between FoodPickUpGameRoom.GlassPosition at the top
            // and FoodPickUpGameRoom.Yposition at the bottom, using the full sheet height.
            if (Position.Y < FoodPickUpGameRoom.GlassPosition)
            {
                Position.Y = FoodPickUpGameRoom.GlassPosition;
            }

            if (Position.Y + CurrentSpriteSheet.Height >
                FoodPickUpGameRoom.Yposition)
            {
                Position.Y = FoodPickUpGameRoom.Yposition - CurrentSpriteSheet.Height;
            }

        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            DrawPlayerHud(spriteBatch);
            // Facing left (direction -1) flips the sprite horizontally, matching the side
            // CarryFood puts the food on.
            spriteBatch.Draw(CurrentSpriteSheet, Position, myAnimation.GetSourceRectangle(), Color.White, 0, Vector2.Zero,
                1, direction > -1 ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            DrawFood(spriteBatch);
            DrawPoints(spriteBatch);
           
        }

        private void DrawPoints(SpriteBatch spriteBatch)
        {
            foreach (PlayerPoint p in PointList) p.Draw(spriteBatch);
        }

        private void DrawFood(SpriteBatch spriteBatch)
        {
            foreach (Food f in playerFoodList) f.Draw(spriteBatch);
        }

        private void DrawPlayerHud(SpriteBatch spriteBatch)
        {
            // HUD layout is relative to HudStartPosition: the label is offset (35, 40), the score
            // sits 80 pixels right and 15 above, and the deer count sits near the HUD image's
            // bottom edge.
            Vector2 textPosition = HudStartPosition + new Vector2(35, 40);
            Vector2 scorePosition = new Vector2(textPosition.X + 45, HudStartPosition.Y - 15);
            Vector2 deersPos = new Vector2(scorePosition.X, HudStartPosition.Y + PlayerHud.Height - 10);
            spriteBatch.Draw(PlayerHud, HudStartPosition, Color.White);
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Player " + playerNumb, textPosition, Color.White);

            spriteBatch.Draw(GameAssets.LoadSprite("FoodPickUpGame/deerThumb"),
                deersPos, Color.White);
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "x " + DeersFed, deersPos + new Vector2(20,0), Color.White);

            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Score: " + Score, scorePosition, Color.White);
        }

        /// <summary>
        /// Type 0 pushes the player left and any other value pushes them right; the push shrinks
        /// with load, from 2 pixels empty to 1 pixel with two items.
        /// </summary>
        internal void Displace(int type, GameTime gameTime)
        {
           if(CurrentSpriteSheet != SlideSpriteSheet)
           {
               CurrentSpriteSheet = SlideSpriteSheet;
               myAnimation=new Animation(CurrentSpriteSheet,4,8);
           }
            if(type==0)
                Position.X-= displaceSpeed - playerFoodList.Count / 2f;

            else
                Position.X += displaceSpeed - playerFoodList.Count / 2f;

            myAnimation.Update(gameTime);
        }
    }
}
