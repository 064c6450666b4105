/*
 * A background star that scrolls left by 1.5 pixels per update. Once it is fully past the left
 * edge, it respawns at a random X between 1280 and 1580, just right of the screen, with a new
 * random scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class Stars
    {
        Vector2 Position;
        Texture2D sprite;
        float size;
        bool isOffScreen;
        float accel = 1.5f;

        public Stars()
        {
            Position = GameAssets.GetRandomVector(0, 1280, 0, 720);
            // Next(1, 3) gives 1 or 2, so the scale is 0.5 or 1.
            size = (float)Game1.MyRand.Next(1, 3) / 2;

            sprite = GameAssets.LoadSprite("RaceGame/star");
        }

        public void Update(GameTime gameTime)
        {
            // The check uses the unscaled sprite width even when the star is drawn at half scale.
            if (Position.X + sprite.Width < 0)
                isOffScreen = true;

            if (isOffScreen)
                Reset();

            // Movement runs after any reset, so a respawned star starts 1.5 pixels left of its
            // random X.
            Position.X -= accel;
        }

        private void Reset()
        {
            Position = GameAssets.GetRandomVector(1280, 1580, 0, 720);
            size = (float)Game1.MyRand.Next(1, 3) / 2;
            isOffScreen = false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, null, Color.White, 0, Vector2.Zero, size, SpriteEffects.None, 0);
        }

    }
}
