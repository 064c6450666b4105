/*
 * Action figure head toy part, worth 40 points with ID 30. It loads its sprite and spawns at a
 * random X across the title-safe area, ending 80 pixels short of the right edge. Its height comes
 * from AToy's range, and its fall speed is drawn from AToy's speed bounds. Update and Draw defer
 * entirely to AToyPart.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XboxGameTemplate
{
    class ActionFigureHead : AToyPart
    {
                
        public ActionFigureHead()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/ActionFigure/head");
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X,
                                                  Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80,

                                                 AToy.MinHeight, AToy.MaxHeight);
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            Points = 40;
            ID = 30; }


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
