namespace XboxGameTemplate
{
    class TeddyBody : AToyPart
    {
        public TeddyBody()
        {
            // A toy part that shows the teddy body sprite and gets a random start position and
            // fall speed when it is created.
            Sprite = GameAssets.LoadSprite("ToyGame/Toys/Teddy/body");
            // The horizontal bounds passed in run from the title-safe area's left edge to 80
            // pixels short of its right edge.
            Position = GameAssets.GetRandomVector(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X, Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - 80, AToy.MinHeight, AToy.MaxHeight);
            fallSpeed = Game1.MyRand.Next(AToy.MinFallSpeed, AToy.MaxFallSpeed);
            ID = 13;
        }
    }
}
