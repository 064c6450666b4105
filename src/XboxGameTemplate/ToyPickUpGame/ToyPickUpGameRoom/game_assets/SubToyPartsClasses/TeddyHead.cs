/*
 * A toy part that shows the teddy head sprite, gets a random start position and fall speed, and is
 * worth 40 points.
 */
namespace XboxGameTemplate
{
    class TeddyHead : AToyPart
    {
        public TeddyHead()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Teddy/head");
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, AToy.MinHeight, AToy.MaxHeight);
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            // The arm, body and leg teddy parts set no Points of their own. This one sets 40.
            Points = 40;
            ID = 10;
        }
    }
}
