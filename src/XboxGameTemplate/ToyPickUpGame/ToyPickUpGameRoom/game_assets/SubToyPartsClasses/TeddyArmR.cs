/*
 * A toy part that shows the teddy's right-arm sprite and gets a random start position and fall
 * speed when it is created.
 */
namespace XboxGameTemplate
{
    class TeddyArmR : AToyPart
    {
        public TeddyArmR()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Teddy/armR");
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, AToy.MinHeight, AToy.MaxHeight);
            // Random.Next leaves out its upper bound, so the speed is at least MinFallSpeed and
            // below MaxFallSpeed.
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            ID = 12;
        }
    }
}
