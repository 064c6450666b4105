/*
 * A bonus toy part that shows the tree sprite, starts at a random position and fall speed, and is
 * worth 100 points.
 */
namespace XboxGameTemplate
{
    class TreePart : AToyPart
    {
        public TreePart()
        {
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Bonus/tree");
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, AToy.MinHeight, AToy.MaxHeight);
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            // At 100 points, this part is worth more than the teddy head's 40.
            Points = 100;
            ID = 60;
        }
    }
}
