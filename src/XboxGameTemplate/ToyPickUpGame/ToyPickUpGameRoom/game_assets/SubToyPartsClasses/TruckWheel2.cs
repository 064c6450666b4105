/*
 * A toy part that shows the truck's second wheel sprite and gets a random start position and fall
 * speed when it is created.
 */
namespace XboxGameTemplate
{
    class TruckWheel2 : AToyPart
    {
        public TruckWheel2()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Truck/wheel2");
            // The horizontal bounds passed in run from the title-safe area's left edge to 80
            // pixels short of its right edge.
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, AToy.MinHeight, AToy.MaxHeight);
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            ID = 2;
        }
    }
}
