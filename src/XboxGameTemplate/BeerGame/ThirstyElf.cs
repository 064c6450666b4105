/*
 * Moves an elf sideways across the screen: it walks right by the shared speed until it is served
 * or angry, then switches to the happy or angry sprite and walks left. Update moves the position
 * first, then recomputes Rect from the animation at that new position, then advances the
 * animation. Draw renders whichever sprite is current, using the animation's source rectangle.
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
    class ThirstyElf
    {
        /// <summary>
        /// type stays 0 here, so the constructor always loads the elf0, happyElf0 and angryElf0
        /// textures.
        /// </summary>
        int type = 0;
        public bool IsServed;
        /// <summary>
        /// Static, so every elf shares it; it is in pixels per Update call and is not scaled by
        /// elapsed time.
        /// </summary>
        public static float speed = 1;
        public bool isAngry;
        public Vector2 Position;
        private Texture2D sprite;
        private Texture2D happySprite;
        private Texture2D angrySprite;
        public Rectangle Rect;
        public bool IsServeAble;
        private Animation myAnimation;
        /// <summary>
        /// Evaluated once, when the class is first used, from the elf0 texture rather than from any
        /// instance's sprite.
        /// </summary>
        public static int spriteHeight = GameAssets.LoadSprite("BeerGame/Elves/elf0").Height;
        public bool drawMe;

        private bool _isOffTable;
        public bool isOffTable
        {
            get { return _isOffTable; }
            set { _isOffTable = value; }
        }

        public ThirstyElf(Vector2 position)
        {
            sprite = GameAssets.LoadSprite("BeerGame/Elves/elf" + type);
            happySprite = GameAssets.LoadSprite("BeerGame/Elves/happyElf" + type);
            angrySprite = GameAssets.LoadSprite("BeerGame/Elves/angryElf" + type);
            Position = position;
            myAnimation = new Animation(sprite, 3, 6f);
            // Rect is set here so it is valid before the first Update.
            Rect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
        }

        public void Update(GameTime gameTime)
        {
            if (!IsServed)
            {
                if (!isAngry)
                {
                    MoveForward(gameTime);
                }
            }

            // Served and angry are not exclusive; if both are set the elf still walks left, and
            // the angry sprite wins because MoveBackward checks it second.
            if (IsServed || isAngry)
            {
                MoveBackward(gameTime);
            }

            // Uses the position after this frame's move, so collision checks see the current
            // location.
            Rect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
            myAnimation.Update(gameTime);
        }

        private void MoveBackward(GameTime gameTime)
        {
            if (IsServed)
            {
                sprite = happySprite;
            }

            if (isAngry)
            {
                sprite = angrySprite;
            }

            Position.X -= speed;
        }

        private void MoveForward(GameTime gameTime)
        {
            Position.X += speed;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, Position, myAnimation.GetSourceRectangle(), Color.White);
        }

    }
}
