/*
 * Holds a table sprite at a position with a bounding Rect and draws it; static width and height
 * let callers lay out tables before creating any.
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
    class BeerTable
    {
        public static int tableWidth = GameAssets.LoadSprite("BeerGame/Table").Width;
        public static int tableHeight = GameAssets.LoadSprite("BeerGame/Table").Height;
        public Rectangle Rect;
        public Vector2 Position;
        Texture2D sprite;

        public BeerTable(Vector2 Position)
        {
            this.Position = Position;
            sprite = GameAssets.LoadSprite("BeerGame/Table");
            // Rect is computed only here, so changing the public Position later moves the drawing
            // but not the Rect.
            Rect = GameAssets.GetRectangleFromSprite(sprite, Position);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, Color.White);
        }
    }
}
