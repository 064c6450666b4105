namespace XboxGameTemplate
{
    static class Program
    {
        // The main entry point for the application.
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
