using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DataAccessLibrary.DataAccess;
using DataAccessLibrary.Models;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GolfComp.Views
{
    public sealed partial class CoachListPage : Page, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private CoachModel _selectedItem;
        public CoachModel SelectedItem
        {
            get { return _selectedItem; }
            // Notifies only when a different object is selected; another object with the same
            // values still raises the event.
            set { if (!ReferenceEquals(_selectedItem, value)) { _selectedItem = value; OnPropertyChanged(); } }
        }

        private ObservableCollection<CoachModel> coach = new ObservableCollection<CoachModel>();
        private bool enableCommandBar = true;

        public CoachListPage()
        {
            this.InitializeComponent();
            // The entry fields stay hidden until Nieuw is clicked.
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        // Triggers when you go to this page and insures the datasource property is loaded.
        // -> First loads the coach from the database
        // -> Then sets the coach list as the datasource property
        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            IntializeCoachList();
            // Sets the coach list as the datasource property if it isn't already
            if (Datagrid.ItemsSource == null)
            {
                // ItemsSource is assigned only once, so the grid stays bound to this same
                // collection and the later Clear and Add calls refresh it without rebinding.
                Datagrid.ItemsSource = coach;
            }
        }

        // In order to display the coach list from the database it
        // first needs to be converted from the data type List<>
        // to the type ObservableCollection<>
        private void IntializeCoachList()
        {
            string query = "select * from Coach";
            // The query has no parameters, so an empty dictionary is passed.
            List<CoachModel> coachList = SqliteDataAccess.LoadData<CoachModel>(query, new Dictionary<string, object>());
            coachList.ForEach(x => this.coach.Add(x));
        }

        // Deletes the coach selected in the data grid
        // -> Deletion is done by comparing the ids
        // -> It searches for the id in the database and deletes the contents,
        // after that is cleans up the datagrid and resets the coach list
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            string query = "delete from Coach where Id = @Id";
            try
            {
                // With nothing selected, SelectedItem is null and reading Id throws, so the catch
                // shows the select-a-record message.
                var parameters = new Dictionary<string, object> {
                    {"@Id", SelectedItem.Id},
                };

                SqliteDataAccess.DeleteData(query, parameters);
                // resets the coach list
                coach.Clear();
                // IntializeCoachList only appends, so the collection is cleared first; otherwise
                // every coach would appear twice.
                IntializeCoachList();
            }
            catch (Exception ex)
            {
                var md = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                _ = md.ShowAsync();
            }
        }

        // Updates the coach selected in the data grid
        // -> Updating is also done by comparing the ids
        // -> It first searches for the id in the database and compares the values to the data grid ones
        // -> It then updates the entirety of said record
        // -> Lastly it resets the coach list and cleans up the datagrid
        private void UpdateRecord_Click(object sender, RoutedEventArgs e)
        {
            string query = "update Coach set Naam = @Naam, Telefoon = @Telefoon where Id = @Id";
            try
            {
                // The values come from the selected model object as it stands; a null selection
                // throws here and ends in the catch.
                var parameters = new Dictionary<string, object> {
                    {"@Id", SelectedItem.Id},
                    {"@Naam", SelectedItem.Naam },
                    {"@Telefoon", SelectedItem.Telefoon }
                };
                SqliteDataAccess.SaveData(query, parameters);
                // reset and then initialize the coachList
                coach.Clear();
                // Cleared first because the reload appends; without the clear the grid would show
                // duplicates.
                IntializeCoachList();

                var md = new MessageDialog("Succes: wijzigingen weggeschreven");
                _ = md.ShowAsync();
            }
            catch (Exception ex)
            {
                var md = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                _ = md.ShowAsync();
            }
        }

        // Commandbar handling
        private void Insert_new_entry(object sender, RoutedEventArgs e)
        {
            enableCommandBar = false;
            newRecordStackPanel.Visibility = Visibility.Visible;
        }
        // Deletes the input of the text boxes
        // and then hides them again
        private void DeleteNewRecord_Click(object sender, RoutedEventArgs e)
        {
            NaamTextBox.Text = "";
            TelefoonTextBox.Text = "";

            enableCommandBar = true;
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        // Copies the input of the text boxes into a new coach
        // -> if the try fails it returns the value "false"
        private (bool, CoachModel) ValidateForm()
        {
            // Empty text still counts as success; only an exception while copying sets succeeded
            // to false, so empty fields are checked by the caller.
            bool succeeded = true;
            CoachModel tempCoach = new CoachModel();

            try {
                tempCoach.Naam = NaamTextBox.Text;
                tempCoach.Telefoon = TelefoonTextBox.Text;
            } catch {
                succeeded = false; 
            }
            return (succeeded, tempCoach);
        }
        // Handles the giving and parameters to the save funcion
        // Only saves the 2 required DB fields and ignores the id
        // -> Runs the Validatieform func first and then catches empty values
        // -> If none of the checks fail the information is saved to the DB
        // after that the new coach is added to the coach list
        // followed by a reset of the data grid and the textboxes
        private void SaveNewRecord_Click(object sender, RoutedEventArgs e)
        {
            string query = "insert into Coach (Naam, Telefoon) values (@Naam, @Telefoon)";

            var validationResult = ValidateForm();

            if (!validationResult.Item1)
            {
                var md = new MessageDialog("foutieve invoer. Probeer het opnieuw");
                _ = md.ShowAsync();
                return;
            }

            // Only exactly empty text is rejected; whitespace-only input passes.
            if (NaamTextBox.Text == "" || TelefoonTextBox.Text == "")
            {
                var md = new MessageDialog("Vul alle velden in");
                _ = md.ShowAsync();
                return;
            }

            // Id is left out of the insert and is not set on the new coach.
            var parameters = new Dictionary<string, object> {
            {"@Naam", validationResult.Item2.Naam},
            {"@Telefoon", validationResult.Item2.Telefoon},
            };

            SqliteDataAccess.SaveData(query, parameters);

            coach.Add(validationResult.Item2);

            // Cleans up new record and resets the datagrid
            NaamTextBox.Text = "";
            TelefoonTextBox.Text = "";

            enableCommandBar = true;
            newRecordStackPanel.Visibility = Visibility.Collapsed;
            // Clearing and reloading replaces the locally built coach with the rows from the
            // database, so the new coach shows with the Id the database gave it, which delete and
            // update need.
            coach.Clear();
            IntializeCoachList();
        }
    }
}
