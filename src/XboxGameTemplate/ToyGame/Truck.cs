/*
 * Sets up a five-part falling truck toy for AToy: one body and four wheels. The constructor fills
 * in the sprite, part count, random start point, random fall speed, an empty part list and the
 * required part types. Update and Draw only call the base class.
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
    internal class Truck : AToy
    {
        public Truck()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Truck/wholeSprite");
            NumberOfParts = 5;
            // X ranges across the title-safe width less 80 px; Y ranges over MinHeight to
            // MaxHeight.
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, MinHeight, MaxHeight);
            // The exclusive upper bound keeps the speed below MaxFallSpeed.
            fallSpeed = Game1.MyRand.Next(MinFallSpeed, MaxFallSpeed);
            PartList = new List<AToyPart>();
            // Body plus four wheel types make five entries, matching NumberOfParts.
            RequiredPartTypes = new List<Type> { typeof(TruckBody),
                    typeof(TruckWheel1),
                                typeof(TruckWheel2),
                                typeof(TruckWheel3),
                                typeof(TruckWheel4),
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
