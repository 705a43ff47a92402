namespace UFODefense
{
	/// <summary>
	/// Provides application-specific behavior to supplement the default Application class.
	/// </summary>
	public sealed partial class App : Windows.UI.Xaml.Application
	{
		/// <summary>
		/// Initializes the singleton application object. This is the first line of authored code
		/// executed, and as such is the logical equivalent of main() or WinMain().
		/// </summary>
		public App()
		{
			// Suspending fires before the app may be suspended, and the handler below has to
			// finish or take a deferral before it returns.
			this.InitializeComponent();
			this.Suspending += OnSuspending;
		}

		/// <summary>
		/// Invoked when the application is launched normally by the end user.  Other entry points
		/// will be used when the application is launched to open a specific file, to display
		/// search results, and so forth.
		/// </summary>
		/// <param name="args">Details about the launch request and process.</param>
		protected override void OnLaunched(Windows.ApplicationModel.Activation.LaunchActivatedEventArgs args)
		{
			// Reuse the page when the window already hosts it, so a second launch activation does
			// not create a second game.
			var rootFrame = Windows.UI.Xaml.Window.Current.Content as GamePage;
			if (rootFrame == null)
			{
				// Create the game page that hosts the game
				rootFrame = new GamePage(args.Arguments);

                if (args.PreviousExecutionState == Windows.ApplicationModel.Activation.ApplicationExecutionState.Terminated)
                {
                }

				// Place the page in the current Window
				Windows.UI.Xaml.Window.Current.Content = rootFrame;
			}

			// Ensure the current window is active
			Windows.UI.Xaml.Window.Current.Activate();
		}

		private void OnSuspending(object sender, Windows.ApplicationModel.SuspendingEventArgs e)
		{
			// The deferral is completed at once, so no game state is saved on suspend.
			var deferral = e.SuspendingOperation.GetDeferral();
			deferral.Complete();
		}
	}
}
