namespace UFODefense
{
    /// <summary>
    /// Starts the game, as GamePage does on Windows 8 through XamlGame.
    /// </summary>
    public static class Program
    {
        static void Main()
        {
            using (var game = new Game1())
                game.Run();
        }
    }
}
