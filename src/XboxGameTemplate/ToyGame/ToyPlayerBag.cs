/*
 * Holds the sack a player carries. The owner sets bagPosition and passes its facing to Update each
 * frame, and Draw mirrors the sprite when facing left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XboxGameTemplate
{
    class ToyPlayerBag
    {
        public Rectangle bagRect;
        public Texture2D bagSprite;
        public Vector2 bagPosition;

        int Direction = 1;

        public ToyPlayerBag()
        {
            bagSprite = GameAssets.LoadSprite("ToyGame/Player/bag");
        }

        public void Update(GameTime gameTime, int direction)
        {
            bagRect = GameAssets.GetRectangleFromSprite(bagSprite, bagPosition);
            // Narrows the hit area to a 10-pixel strip across the top, inset 5 pixels each side. A
            // 60-pixel-wide sprite at x 100 gives x 105 and width 50.
            bagRect = new Rectangle(bagRect.X + 5, bagRect.Top, bagRect.Width - 10, 10);
            Direction = direction;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(bagSprite, bagPosition, null, Color.White, 0f, Vector2.Zero,
                1f, Direction > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }
    }
}
