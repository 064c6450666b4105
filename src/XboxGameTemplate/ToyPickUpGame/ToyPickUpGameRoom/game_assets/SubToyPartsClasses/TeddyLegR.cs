/*
 * A toy part that shows the teddy's right-leg sprite and gets a random start position and fall
 * speed when it is created.
 */
namespace XboxGameTemplate
{
    class TeddyLegR : AToyPart
    {
        public TeddyLegR()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Teddy/legR");
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, AToy.MinHeight, AToy.MaxHeight);
            // Random.Next leaves out its upper bound, so a MinFallSpeed of 2 and a MaxFallSpeed of
            // 5 give a speed of 2, 3 or 4.
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            ID = 15;
        }
    }
}
