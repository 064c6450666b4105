/*
 * A shard that starts above the screen at a random X and falls 6 pixels per update using a drop
 * sprite. When it reaches a random landing Y, it switches to one of two floor sprites chosen by
 * type and slowly fades. isLanded and isFaded tell callers when it has landed and when it is
 * nearly transparent.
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
    class IceShard
    {
        public int type;
        Texture2D sprite, dropSprite, floorSprite;
        Vector2 startPosition, endPosition, Position;
        int endY = 0;

        public Rectangle fallRect;

        public bool isLanded, isFaded;
        float fallSpeed, alpha;
        
        public IceShard()
        {
            dropSprite = GameAssets.LoadSprite("FoodPickUpGame/dropSprite");
            type = Game1.MyRand.Next(0,2);
            floorSprite = GameAssets.LoadSprite("FoodPickUpGame/floorSprite" + type);
            sprite = dropSprite;
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X,
                Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Width - floorSprite.Width, -200, -100);
            // Random.Next excludes the upper bound, so the landed floor sprite's bottom stays
            // above Y 720.
            endY = Game1.MyRand.Next(410, 720 - floorSprite.Height);

            fallSpeed = 6;
            alpha = 1f;
        }

        public void Update(GameTime gameTime)
        {
            // fallRect uses the floor sprite's size even while falling, and it is built before
            // Fall runs, so it is one step behind Position.
            fallRect = new Rectangle((int)Position.X, (int)Position.Y, floorSprite.Width, floorSprite.Height);
            Fall(gameTime);
            
            Dissipate(gameTime);
        }

        private void Dissipate(GameTime gameTime)
        {
            if (isLanded)
            {
                // Starting from 1, alpha falls 0.004 per update and drops below 0.2 after about
                // 200 updates.
                if (alpha > 0.2)
                    alpha -= 0.004f;
                // isFaded is set at that point, but the shard keeps drawing at about 0.2 alpha.
                if (alpha < 0.2f)
                    isFaded = true;
            }
        }

        private void Fall(GameTime gameTime)
        {
            if (!isLanded)
            {
                Position.Y += fallSpeed;
                if (Position.Y >= endY)
                {
                    isLanded = true;
                    // Clamping to endY removes any overshoot left by the 6-pixel step.
                    Position = new Vector2(Position.X, endY);
                    sprite = floorSprite;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, Color.White * alpha);
        }
    }
}
