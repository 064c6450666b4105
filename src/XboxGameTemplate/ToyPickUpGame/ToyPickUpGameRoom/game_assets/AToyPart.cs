/*
 * Base class for falling toy pieces. A subclass sets the sprite, start position, fall speed,
 * points and ID. Update makes the piece fall until it is caught or drops below the screen, and
 * marks a missed piece as removable.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    abstract class AToyPart
    {
        public Texture2D Sprite;
        public bool isCaught;
        public int fallSpeed;
        public Vector2 Position;
        public Rectangle toyRect;
        bool isOffScreen;
        public int ID;
        public int Points = 25;
        public bool canBeRemoved;

        public virtual void Update(GameTime gameTime)
        {
            Fall(gameTime);
            toyRect = GameAssets.GetRectangleFromSprite(Sprite, Position);

            // A caught part is never marked removable here; only a part that fell off uncaught is.
            if (!isCaught && isOffScreen == true)
            {
                canBeRemoved = true;
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (!isCaught && !isOffScreen)
            {
                spriteBatch.Draw(Sprite, Position, Color.White);
            }
        }

        private void Fall(GameTime gameTime)
        {
            // Fall reads toyRect from the previous update, because Update refreshes the rectangle
            // after Fall, so going off screen is detected one update late.
            if(!isCaught && !isOffScreen)
            Position.Y += fallSpeed;

            // 720 is the back buffer height.
            if (toyRect.Top > 720)
            {
                isOffScreen = true;
            }
        }
    }
}
