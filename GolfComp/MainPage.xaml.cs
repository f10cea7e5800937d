using System;
using System.Collections.Generic;
using GolfComp.Views;
using Windows.UI.Xaml.Controls;

namespace GolfComp
{
    /// <summary>
    /// Leads to the list pages: each menu item navigates the content Frame to its page, which loads
    /// its data in OnNavigatedTo.
    /// </summary>
    public sealed partial class MainPage : Page
    {
        private readonly Dictionary<string, Type> pages = new Dictionary<string, Type>
        {
            { "Home", typeof(HomePage) },
            { "Spelers", typeof(SpelerListpage) },
            { "Golfclubs", typeof(GolfclubListPage) },
            { "Coaches", typeof(CoachListPage) },
            { "Klassen", typeof(KlasseListPage) },
            { "Teams", typeof(TeamListPage) }
        };

        public MainPage()
        {
            this.InitializeComponent();
            NavView.SelectedItem = NavView.MenuItems[0];
            ContentFrame.Navigate(typeof(HomePage));
        }

        private void NavView_ItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
        {
            // For a menu item with text content, InvokedItem is that text.
            ContentFrame.Navigate(pages[(string)args.InvokedItem]);
        }
    }
}
