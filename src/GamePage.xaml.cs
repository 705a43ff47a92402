namespace UFODefense
{
    /// <summary>
    /// A swap chain panel that hosts the game.
    /// </summary>
    public sealed partial class GamePage : Windows.UI.Xaml.Controls.SwapChainBackgroundPanel
    {
        private readonly Game1 _game; // A reference to the Game1 instance.
        public GamePage(string launchArguments)
        {
            this.InitializeComponent();
            // XamlGame creates the Game1 instance and renders it into this swap chain panel.
            _game = MonoGame.Framework.XamlGame<Game1>.Create(launchArguments, Windows.UI.Xaml.Window.Current.CoreWindow, this);
        }
    }
}
