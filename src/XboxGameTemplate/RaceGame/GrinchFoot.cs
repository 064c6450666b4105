/*
 * A foot animated over four frames at a random 4 to 7 fps. It is placed at a random X inside the
 * title-safe area, on the Y of FoodPickUpGameRoom.greenFootStopPosition. Once a caller sets IsFed,
 * each update lowers its alpha until IsFaded is set.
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
    class GrinchFoot
    {
        Vector2 Position, EndPosition, Heading;
        Texture2D sprite;
        int speed;
        public bool IsFed, IsFaded;
        Animation myAnimation;
        float alpha = 1f;

        public GrinchFoot()
        {
            sprite = GameAssets.LoadSprite("FoodPickUpGame/GrinchFoot");
            myAnimation = new Animation(sprite, 4, Game1.MyRand.Next(4,8));
            Position = EndPosition = GameAssets.GetRandomVector(
                     Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X,
                     Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - myAnimation.GetFrameWidth(),
                     (int)FoodPickUpGameRoom.greenFootStopPosition.Y,
                     (int)FoodPickUpGameRoom.greenFootStopPosition.Y);

            speed = 5;
            // A random start frame from 0 to 3 keeps feet out of step; IncreaseFrameBy1 changes
            // only the index, and the source rectangle follows on the next Animation.Update.
            int startFrame = Game1.MyRand.Next(0,4);
            for (int i = 0; i < startFrame; i++)
                myAnimation.IncreaseFrameBy1();
        }

        public void Update(GameTime gameTime)
        {
            if (IsFed && !IsFaded)
            {
                Eat(gameTime);
            }
            myAnimation.Update(gameTime);
        }

        private void Eat(GameTime gameTime)
        {
            // Starting from 1, alpha reaches zero or below after 15 updates (1 - 15 × 0.07 ≈
            // -0.05).
            alpha -= 0.07f;
            if (alpha <= 0.0f)
                IsFaded = true;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Multiplying White by alpha scales every channel, which fades the sprite out.
            spriteBatch.Draw(sprite, Position, myAnimation.GetSourceRectangle(), Color.White * alpha);
        }
    }
}
