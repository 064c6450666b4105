/*
 * A pickup item that randomly becomes one of three foods, each with its own sprite and point
 * value. It then places itself at a random spot inside a band of the screen. It keeps a collision
 * rectangle that matches its sprite and position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class Food
    {
        public Vector2 Position;
        /// <summary>
        /// Static, so every Food built overwrites it with its own sprite height; it holds the
        /// height of the most recently created food.
        /// </summary>
        public static int height;
        public Texture2D sprite;
        public int Points;
        public bool isPickedUp;
        public Rectangle rect;

        public Food()
        {
            // Next(0, 3) excludes the upper bound and returns 0, 1 or 2, so exactly one of the
            // three branches below sets sprite and Points.
            int randomFood = Game1.MyRand.Next(0,3);
            if(randomFood == 0)//apple
            {
                sprite = GameAssets.LoadSprite("FoodPickUpGame/Food/apple");
                Points = 10;
            }

            if (randomFood == 1)//cookie
            {
                sprite = GameAssets.LoadSprite("FoodPickUpGame/Food/cookie");
                Points = 15;
            }

            if (randomFood == 2)//cupcake
            {
                sprite = GameAssets.LoadSprite("FoodPickUpGame/Food/cupcake");
                Points = 20;
            }

            // Must run after a sprite is chosen, because both ranges subtract sprite dimensions. X
            // runs from mid-screen to the safe-area width minus the sprite width. Y runs from 50
            // below GlassPosition to Yposition minus the sprite height.
            Position = GameAssets.GetRandomVector((int)GameAssets.GetMiddleOfScreen(0, 0).X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Width - this.sprite.Width, FoodPickUpGameRoom.GlassPosition + 50, FoodPickUpGameRoom.Yposition - sprite.Height);
            rect = GameAssets.GetRectangleFromSprite(sprite, Position);
            height = sprite.Height;
        }

        public void Update(GameTime gameTime)
        {
            // Rebuilt on every update so the rectangle follows Position if other code moves the
            // food.
            rect = GameAssets.GetRectangleFromSprite(sprite, Position);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, Color.White);
        }
    }
}
