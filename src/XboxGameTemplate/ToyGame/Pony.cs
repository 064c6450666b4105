/*
 * Sets up a six-part falling pony toy for the AToy base class. The constructor sets the sprite,
 * the part count, a random start point inside the title-safe width, a random fall speed and the
 * six pony part types. Update and Draw only call the base versions.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace XboxGameTemplate
{
    internal class Pony : AToy
    {
        public Pony()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Pony/wholeSprite");
            NumberOfParts = 6;
            // Horizontal range stops 80 px short of the title-safe right edge; vertical range is
            // MinHeight to MaxHeight.
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, MinHeight, MaxHeight);
            // Upper bound is exclusive, so MaxFallSpeed itself is never picked.
            fallSpeed = Game1.MyRand.Next(MinFallSpeed, MaxFallSpeed);
            // One entry per part, six in all, matching NumberOfParts.
            RequiredPartTypes = new List<Type> { typeof(PonyHead),
            typeof(PonyArmL),
                                typeof(PonyArmR),
                                typeof(PonyBody),
                                typeof(PonyLegL),
                                typeof(PonyLegR),
            };
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
