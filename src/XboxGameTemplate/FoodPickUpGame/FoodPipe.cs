/*
 * A pipe sprite placed at the left screen edge, at the height GameAssets.GetMiddleOfScreen returns
 * for offset (0, 10), with a rectangle around it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class FoodPipe
    {
        public Rectangle pipeRect;

        public Vector2 position;
        Texture2D sprite;

        public FoodPipe()
        {
            position = new Vector2(0, GameAssets.GetMiddleOfScreen(0, 10).Y);
            sprite = GameAssets.LoadSprite("FoodPickUpGame/pipeSprite");
            // pipeRect is only set here, so it reflects the position at construction time.
            pipeRect = GameAssets.GetRectangleFromSprite(sprite, position);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, position, Color.White);
        }
    }
}
