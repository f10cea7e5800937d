/*
 * Prepares the database, then creates the window's root Frame if it is missing. It navigates that
 * Frame to MainPage with the launch arguments only when the Frame is still empty.
 */
using DataAccessLibrary.DataAccess;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GolfComp
{
    /// <summary>
    /// Creates the database's tables on launch, then shows MainPage in the window's Frame.
    /// </summary>
    sealed partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        protected override async void OnLaunched(LaunchActivatedEventArgs e)
        {
            // Awaited first so the tables exist before MainPage's pages query them on navigation.
            await SqliteDataAccess.InitializeDatabase();

            if (!(Window.Current.Content is Frame rootFrame))
            {
                rootFrame = new Frame();
                Window.Current.Content = rootFrame;
            }
            if (rootFrame.Content == null)
            {
                rootFrame.Navigate(typeof(MainPage), e.Arguments);
            }
            Window.Current.Activate();
        }
    }
}
