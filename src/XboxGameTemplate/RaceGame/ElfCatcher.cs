/*
 * Drives a catcher that follows the player while inactive. Once activated, it tracks the player's
 * Y and moves right 8 per update until it is MAX_DISTANCE from StartPosition horizontally. It then
 * moves left until its Rect meets the player's Rect, sets HasRetreated and snaps back to the
 * player; isActivated is left unchanged.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{
    class ElfCatcher
    {
        public Vector2 Position, StartPosition;
        public Rectangle Rect;
        int speed = 8;
        int MAX_DISTANCE;
        public bool IsRetreating, IsCarryingElf, HasRetreated;
        Texture2D sprite;
        public bool isActivated;

        public ElfCatcher(Vector2 startPos, int maxDistance)
        {
            Position = startPos;
            MAX_DISTANCE = maxDistance;
            sprite = GameAssets.LoadSprite("RaceGame/elfCatcher");
            Rect = GameAssets.GetRectangleFromSprite(sprite, Position);
        }

        public void Update(GameTime gameTime, Vector2 playerPosition, Rectangle playerRect)
        {
            // Rect comes from Position before this update moves it, so the intersect test below
            // uses the previous position.
            Rect = GameAssets.GetRectangleFromSprite(sprite, Position);
            if (isActivated)
            {
                Position = new Vector2(Position.X, playerPosition.Y);
            }

            if (isActivated && !IsRetreating)
            {
                // Example: StartPosition.X 100 and MAX_DISTANCE 300; X advances to 396 and then to
                // 404, and on the next update the distance of 304 starts the retreat.
                if (Math.Abs(StartPosition.X - Position.X) < MAX_DISTANCE)
                {
                    Position.X += speed;
                }
                else
                {
                    IsRetreating = true;
                }
            }

            if (!isActivated)
            {
                Position = playerPosition;
            }

            if (IsRetreating)
            {
                Position.X -= speed;
                if (Rect.Intersects(playerRect))
                {
                    HasRetreated = true;
                    Position = playerPosition;
                    IsRetreating = false;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Only an activated catcher is drawn, even though its position follows the player at
            // all times.
            if (isActivated)
            spriteBatch.Draw(sprite, Position, Color.White);
        }
    }
}
