using Windows.UI.Xaml.Controls;

namespace GolfComp.Views
{
    /// <summary>
    /// An empty page that can be used on its own or navigated to within a Frame.
    /// </summary>
    public sealed partial class HomePage : Page
    {
        /// <summary>
        /// Holds no logic; the page shows only its empty XAML grid.
        /// </summary>
        public HomePage()
        {
            this.InitializeComponent();
        }
    }
}
