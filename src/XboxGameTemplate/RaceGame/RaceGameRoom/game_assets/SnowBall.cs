/*
 * A projectile that moves horizontally by 7 pixels per update in the sign of the given direction.
 * It melts once it is more than 400 pixels from where it started.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace XboxGameTemplate
{
    class SnowBall
    {
        Vector2 Position, StartPosition;
        float speed;
        public Rectangle Rect;
        Texture2D sprite;
        public bool IsOnScreen;
        public bool IsMelted;

        int MAX_DISTANCE = 400;

        public SnowBall(Vector2 startPos, int direction)
        {
            Position = startPos;
            StartPosition = Position;
            // Only the sign of direction matters. A direction of 0 gives speed 0, so the ball
            // never moves and never melts.
            speed = Math.Sign(direction) * 7;
            sprite = GameAssets.LoadSprite("ToyGame/Player/snowBall");
            Rect = GameAssets.GetRectangleFromSprite(sprite, Position);
        }

        public void Update(GameTime gameTime)
        {
            if (!IsMelted)
            {
                Position.X += speed;
                // Tested against Rect before Rect is refreshed, so IsOnScreen lags one update
                // behind Position.
                IsOnScreen = Rect.Intersects(Game1.game.GraphicsDevice.Viewport.TitleSafeArea);
                Rect = GameAssets.GetRectangleFromSprite(sprite, Position);
            }
                // At 7 pixels per update, the distance is 399 after 57 updates and 406 after 58,
                // so the ball melts on the 58th update.
                if (Vector2.Distance(StartPosition, Position) > MAX_DISTANCE)
                {
                    IsMelted = true;
                
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, Color.White);
        }
    }
}
