/*
 * An animated hazard that spawns right of the screen, between X 1280 and 2560 and Y 80 and 680,
 * then moves left by 4 to 7 pixels per update. It exposes Rect for collisions, draws only while
 * its rectangle overlaps the viewport, and sets IsOffScreen once it has passed the safe area's
 * left edge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class Whirl
    {
        Vector2 position;
        public Rectangle Rect;
        Texture2D sprite;
        int speed;
        public bool IsVisible;
        public bool IsOffScreen;

        //Damaging the Player
        public bool DamageDone;

        Animation myAnimation;
        int framesPerSecond = 6;

        public Whirl()
        {
            position = GameAssets.GetRandomVector(1280, 2560, 80, 680);
            sprite = GameAssets.LoadSprite("RaceGame/whirl");
            // The sprite is handed to Animation with 3 and framesPerSecond, and the collision
            // rectangle is taken from the animation rather than the whole texture.
            myAnimation = new Animation(sprite, 3, framesPerSecond);
            Rect = GameAssets.GetRectangleFromAnimation(myAnimation, position);
            speed = Game1.MyRand.Next(4, 8);
        }

        public void Update(GameTime gameTime)
        {
            // Rect is rebuilt before the move, so collisions and visibility in this update use the
            // position from before this step.
            Rect = GameAssets.GetRectangleFromAnimation(myAnimation, position);
            myAnimation.Update(gameTime);
            position.X -= speed;
            IsVisible = Rect.Intersects(Game1.game.GraphicsDevice.Viewport.Bounds);

            // Visibility tests the full viewport, but being off screen is judged against the safe
            // area's left edge.
            if (Rect.Right < Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Left)
                IsOffScreen = true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsVisible)
                spriteBatch.Draw(sprite, position, myAnimation.GetSourceRectangle(), Color.White);
        }
    }
}
