/*
 * A snowflake that falls straight down with a random speed, opacity and scale. Once it passes the
 * bottom of the screen, it reuses itself with fresh random values above the screen instead of
 * being recreated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class Snow
    {
        Vector2 Position;
        Texture2D sprite;
        public bool IsOffScreen;
        float accel;
        float alpha;
        float size;

        public Snow()
        {
            // Starts between -700 and -80 in Y, above the screen, so flakes enter at staggered
            // times.
            Position = GameAssets.GetRandomVector(0, 1290, -700 ,-80);
            // Next(4, 8) gives 4 to 7, so speed is 2, 2.5, 3 or 3.5 pixels per update. Alpha is
            // 0.5 or 1, and scale is 0.5, 1 or 1.5.
            accel = (float)Game1.MyRand.Next(4, 8) / 2;
            alpha = (float)Game1.MyRand.Next(1, 3) / 2;
            size = (float)Game1.MyRand.Next(1, 4) / 2;

            sprite = GameAssets.LoadSprite("RaceGame/snow");
        }

        public void Update(GameTime gameTime)
        {
            Fall();

            // 720 is the back buffer height; the flake is reset in the same update it passes that
            // line.
            if (Position.Y > 720)
                IsOffScreen = true;

            if (IsOffScreen)
                Reset();
        }

        private void Fall()
        {
            Position.Y += accel;
        }

        private void Reset()
        {
            Position = GameAssets.GetRandomVector(0, 1290, -700, -80);
            accel = (float)Game1.MyRand.Next(4, 8) / 2;
            alpha = (float)Game1.MyRand.Next(1, 3) / 2;
            size = (float)Game1.MyRand.Next(1, 4) / 2;
            IsOffScreen = false;

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Multiplying White by alpha scales every channel, so alpha 0.5 draws the flake half
            // transparent.
            spriteBatch.Draw(sprite, Position, null, Color.White * alpha, 0,
                Vector2.Zero, size, SpriteEffects.None, 0);
        }

    }
}
