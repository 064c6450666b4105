/*
 * Represents a beer on a table. It plays a three-frame animation at 6 fps and, once a caller sets
 * InMotion while IsTaken is false, steps toward the table's end position on each update. None of
 * its flags are set here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{
    class Beer
    {
        Vector2 Position, Heading, EndPosition;
        Texture2D sprite;
        /// <summary>
        /// Static, so the sprite is loaded once when the type is first used, and callers can read
        /// the height without an instance.
        /// </summary>
        public static int spriteHeight = GameAssets.LoadSprite("BeerGame/beerFull").Height;
        float accel = 3.0f;
        public Rectangle Rect;

        public bool IsTaken, InMotion, IsOffTable;

        Animation myAnimation;
        
        public Beer(Vector2 StartPosition, Vector2 tableEndPosition)
        {
            sprite = GameAssets.LoadSprite("BeerGame/beerFull");
            myAnimation = new Animation(sprite, 3, 6);
            Position = StartPosition;
            Rect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
            EndPosition = tableEndPosition;
        }

        public void Update(GameTime gameTime)
        {
            // Rect is rebuilt before the move, so after Update it describes where the beer was at
            // the start of this frame.
            Rect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
            myAnimation.Update(gameTime);

            if (InMotion)
            {
                if (!IsTaken)
                {
                    Movement.Move(Heading, EndPosition, ref Position, accel);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, myAnimation.GetSourceRectangle(), Color.White);
        }
    }
}
