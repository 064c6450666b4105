/*
 * Base class for falling toys. Each Update flags a caught, uncollected toy as being collected,
 * moves an uncaught on-screen toy down by fallSpeed pixels, marks uncaught off-screen toys as
 * removable, and refreshes toyRect. The protected constructor sets nothing, so Sprite, Position
 * and fallSpeed must be assigned before the first Update or Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{
    abstract class AToy
    {
        public int NumberOfParts;
        public int TotalPoints;

        public static int MinFallSpeed = 2;
        public static int MaxFallSpeed = 5;
        public static int CompletionPoint = 50;
        public static int MinHeight = -700;
        public static int MaxHeight = -100;

        public Texture2D Sprite;
        public List<AToyPart> PartList;
        public List<Type> RequiredPartTypes;
        public bool isCaught;
        public bool isCollectingThisToy;
        public int fallSpeed;
        public Vector2 Position;
        public bool isCollected;
        public Rectangle toyRect;

        private bool isOffScreen;
        public bool canBeRemoved;

        public virtual void Update(GameTime gameTime)
        {
            CollectToy(gameTime);
            Fall(gameTime);

            // Only uncaught toys become removable here; a caught toy that goes off-screen is never
            // flagged by this class.
            if(!isCaught && isOffScreen)
            {
                canBeRemoved = true;
            }
            // Refreshed after Fall, so Fall's off-screen test uses last frame's rectangle; a toy
            // is flagged one frame after its top passes y 720.
            toyRect = GameAssets.GetRectangleFromSprite(Sprite, Position);
        }

        private void CollectToy(GameTime gameTime)
        {
            if(isCaught && !isCollected)
            {
                isCollectingThisToy = true;
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (!isCaught && !isOffScreen)
            {
                spriteBatch.Draw(Sprite, Position, Color.White);
            }
        }

        private void Fall(GameTime gameTime)
        {
            // Once a toy is caught or off-screen it stops moving, and isOffScreen is never reset
            // here.
            if (!isCaught && !isOffScreen)
            {
                Position.Y += fallSpeed;
            }
            if(toyRect.Top > 720)
            {
                isOffScreen = true;
            }
        }

        protected AToy()
        {
           
        }
    }
}
