/*
 * Shows the rows of the SQLite Golfclub table in a data grid and lets the user rename the selected
 * club or add new clubs through a panel that starts hidden. The golfclub collection is the grid's
 * item source. After every successful update or insert it is cleared and then refilled by GetData,
 * so the grid shows the table as it now stands. Deleting is always refused with a message dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Input;

using DataAccessLibrary.DataAccess;
using DataAccessLibrary.Models;

using System.Collections.ObjectModel;

using Telerik.UI.Xaml.Controls.Grid;

namespace GolfComp.Views
{
    public sealed partial class GolfclubListPage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the grid's item source. It is refilled in place instead of being replaced, so
        /// the grid keeps watching the same collection.
        /// </summary>
        ObservableCollection<GolfclubModel> golfclub = new ObservableCollection<GolfclubModel>();
        ObservableCollection<SpelerModel> speler = new ObservableCollection<SpelerModel>();

        private bool enableCommandBar = true;
        private GolfclubModel _selectedItem;
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public GolfclubModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                // PropertyChanged is raised only when a different model reference is assigned.
                // Assigning the current item again sends no notification.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged();
                }
            }
        }
        public GolfclubListPage()
        {
            InitializeComponent();
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GetData();
            // The item source is assigned only once. Later loads reach the grid through the
            // collection's change notifications.
            if (Datagrid.ItemsSource == null)
            {
                Datagrid.ItemsSource = golfclub;
            }
        }
        private void GetData()
        {
            string loadQuery = "select * from Golfclub";
            // The query has no parameters, so an empty dictionary is passed.
            List<GolfclubModel> rows = SqliteDataAccess.LoadData<GolfclubModel>(loadQuery, new Dictionary<string, object> { });
            // Rows are appended, not swapped in, so callers clear the collection first to avoid
            // showing duplicates.
            rows.ForEach(x => golfclub.Add(x));
        }
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new MessageDialog("Golfclubs worden door andere tabellen gebruikt en kunnen niet gewist worden");
            dialog.ShowAsync();
        }

        private void UpdateRecord_Click(object sender, RoutedEventArgs e)
        {
            string updateQuery = "update Golfclub set Naam = @Naam where Id = @Id";
            // If no row is selected, reading SelectedItem.Id throws. The catch block turns that
            // case into the "select a record" message.
            try
            {
                // The update writes whatever name the selected model holds at this moment.
                Dictionary<string, object> param = new Dictionary<string, object>
                    {{"@Id", SelectedItem.Id},{"@Naam", SelectedItem.Naam }};

                SqliteDataAccess.SaveData(updateQuery, param);
                // The collection is cleared before reloading because GetData only appends.
                golfclub.Clear();
                GetData();
                var dialog = new MessageDialog("Succes: wijzigingen weggeschreven");
                dialog.ShowAsync();
            }
            catch (Exception ex)
            {
                // With a selection present, any other exception's message is shown instead.
                var dialog = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                dialog.ShowAsync();
            }
        }

        #region new record data entry
        private void Insert_new_entry(object sender, RoutedEventArgs e)
        {
            // The command bar flag is set to false while the new-record panel is open and set back
            // to true when the panel closes.
            enableCommandBar = false;
            newRecordStackPanel.Visibility = Visibility.Visible;
        }

        private void DeleteNewRecord_Click(object sender, RoutedEventArgs e)
        {
            NaamTextBox.Text = "";
            enableCommandBar = true;
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Copies the text box into a new model. The flag becomes false only if that copy throws.
        /// Empty input is not caught here.
        /// </summary>
        private (bool, GolfclubModel) ValidateForm()
        {
            bool Validated = true;
            GolfclubModel validatedModel = new();
            try
            {
                validatedModel.Naam = NaamTextBox.Text;
            }
            catch
            {
                Validated = false;
            }
            return (Validated, validatedModel);
        }
        
        private void SaveNewRecord_Click(object sender, RoutedEventArgs e)
        {
            string insertQuery = "insert into Golfclub (Naam) values (@Naam)";
            var form = ValidateForm();
            if (!form.Item1)
            {
                var dialog = new MessageDialog($"foutieve invoer. Probeer het opnieuw");
                dialog.ShowAsync();
                return;
            }
            // Only an exactly empty box is rejected. A name of " " passes this check and is
            // inserted.
            if(NaamTextBox.Text == "")
            {
                var dialog = new MessageDialog($"Vul alle velden in");
                dialog.ShowAsync();
                return;
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>
            { {"@Naam", form.Item2.Naam }};
                SqliteDataAccess.SaveData(insertQuery, param);

                // The form is reset and hidden, and all rows are reloaded so the new club appears
                // in the grid.
                NaamTextBox.Text = "";
                enableCommandBar = true;
                newRecordStackPanel.Visibility = Visibility.Collapsed;
                golfclub.Clear();
                GetData();
            }
        }

        #endregion
    }

}
