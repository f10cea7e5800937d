/*
 * Shows golf teams from a SQLite database in a data grid and lets the user add, edit and delete
 * them. OnNavigatedTo loads the tables into observable collections through GetData, binds the club
 * and class dropdowns, and binds the grid to the team collection only once. Later reloads refresh
 * the grid by clearing and refilling that same collection. Delete, update and insert each run one
 * parameterized statement through SqliteDataAccess, then clear the team collection and call
 * GetData again. New teams are typed into a panel opened by Insert_new_entry and read by
 * ValidateForm.
 */
using DataAccessLibrary.DataAccess;
using DataAccessLibrary.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace GolfComp.Views
{
    public sealed partial class TeamListPage : Page, INotifyPropertyChanged
    {

        /// <summary>
        /// Backing field for SelectedItem, which Delete_Click and UpdateRecord_Click read as the
        /// team to act on.
        /// </summary>
        private TeamModel _selectedItem;
        public event PropertyChangedEventHandler PropertyChanged;



        /// <summary>
        /// These collections keep their identity for the page's lifetime; reloads clear and refill
        /// them, so controls bound to them update without being rebound.
        /// </summary>
        private ObservableCollection<SpelerModel> speler = new ObservableCollection<SpelerModel>();
        private ObservableCollection<GolfclubModel> golfclub = new ObservableCollection<GolfclubModel>();
        private ObservableCollection<TeamModel> team = new ObservableCollection<TeamModel>();
        private ObservableCollection<CoachModel> coach = new ObservableCollection<CoachModel>();
        private ObservableCollection<KlasseModel> klasse = new ObservableCollection<KlasseModel>();

        /// <summary>
        /// Set to false while the new-record panel is open and back to true when it closes.
        /// </summary>
        private bool enableCommandBar = true;

        public TeamListPage()
        {
            this.InitializeComponent();
            // The new-record panel starts hidden and is only shown by Insert_new_entry.
            this.newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Loading must happen before the dropdowns and the grid are bound, so they show the
            // filled collections.
            GetData();
            wireUpDropdowns();
            // The grid is bound only when it has no source yet. Because team is observable, later
            // Clear and Add calls show up in the grid without rebinding.
            if (Datagrid.ItemsSource == null)
                Datagrid.ItemsSource = team;
        }
        public void GetData()
        {
            // The team collection is not cleared here; each click handler clears it before calling
            // GetData, so team rows are not added twice.
            speler.Clear();
            golfclub.Clear();
            coach.Clear();
            klasse.Clear();

            string loaddata = "SELECT * from Speler";
            List<SpelerModel> spelerRecords = SqliteDataAccess.LoadData<SpelerModel>(loaddata, new Dictionary<string, object> { });
            spelerRecords.ForEach(x => speler.Add(x));

            string loaddata2 = "select * from Golfclub";
            List<GolfclubModel> golfclubRecords = SqliteDataAccess.LoadData<GolfclubModel>(loaddata2, new Dictionary<string, object> { });
            golfclubRecords.ForEach(x => golfclub.Add(x));

            // The inner join drops any team whose KlasseId has no matching Klasse row. It also
            // brings in Klasse_Id, Klasse_Naam and Klasse_Omschrijving for each team.
            string loaddata3 = "SELECT Team.Id, KlasseId, Speler1Id, Speler2Id, Speler3Id, Speler4Id, Speler5Id, Speler6Id, Team.Naam, CoachId, ClubId, PuntenVoor, PuntenTegen, Klasse_Id, Klasse_Naam, Klasse_Omschrijving from Team INNER JOIN Klasse ON Klasse.Klasse_Id = Team.KlasseId;";
            List<TeamModel> teamRecords = SqliteDataAccess.LoadData<TeamModel>(loaddata3, new Dictionary<string, object> { });
            teamRecords.ForEach(x => team.Add(x));

            string loaddata4 = "select * from Coach";
            List<CoachModel> coachRecords = SqliteDataAccess.LoadData<CoachModel>(loaddata4, new Dictionary<string, object> { });
            coachRecords.ForEach(x => coach.Add(x));

            string loaddata5 = "select * from Klasse";
            List<KlasseModel> klasseRecords = SqliteDataAccess.LoadData<KlasseModel>(loaddata5, new Dictionary<string, object> { });
            klasseRecords.ForEach(x => klasse.Add(x));
        }

        private void wireUpDropdowns()
        {
            golfclubDropDown.ItemsSource = golfclub;
            golfclubDropDown.DisplayMemberPath = "Naam";
            golfclubDropDown.SelectedValuePath = "Id";

            klasseDropDown.ItemsSource = klasse;
            // SelectedValue becomes the class's Klasse_Id, which ValidateForm casts to int.
            klasseDropDown.DisplayMemberPath = "Competitie";
            klasseDropDown.SelectedValuePath = "Klasse_Id";

        }


        /// <summary>
        /// Deletes the team in SelectedItem, then reloads all collections.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            string deletedata = "delete from Team where Id = @Id";

            try
            {
                // With nothing selected, SelectedItem is null and reading Id throws. The catch
                // below turns that into the "select a record" message, and a database error into its own.
                Dictionary<string, object> deleteTeam = new Dictionary<string, object>()
                {
                    { "@Id", SelectedItem.Id }
                };

                SqliteDataAccess.DeleteData(deletedata, deleteTeam);
                // Clearing team first is required because GetData only clears the other
                // collections.
                team.Clear();
                GetData();
            }
            catch (Exception ex)
            {
                // A null SelectedItem means nothing was chosen, so the generic exception text is
                // replaced by a "select a record" message.
                MessageDialog showDialog = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                _ = showDialog.ShowAsync();
            }

        }

        /// <summary>
        /// Writes every column of the selected team back to the database, using the values now held
        /// in the model, which may have been edited in the grid.
        /// </summary>
        private void UpdateRecord_Click(object sender, RoutedEventArgs e)
        {
            // If no row is selected, temp is null and reading Klasse_Id throws inside the try
            // below, so the exception message is shown.
            var temp = (TeamModel)Datagrid.SelectedItem;



            string updatedata = "update Team set KlasseId = @KlasseId, Speler1Id = @Speler1Id, Speler2Id = @Speler2Id, Speler3Id = @Speler3Id, Speler4Id = @Speler4Id, Speler5Id = @Speler5Id, Speler6Id = @Speler6Id, Naam = @Naam, CoachId = @CoachId, ClubId = @ClubId, PuntenVoor = @PuntenVoor, PuntenTegen = @PuntenTegen where Id = @Id";

            try
            {
                // The class id comes from the joined Klasse_Id field of the grid row, while the
                // other columns come from SelectedItem.
                Dictionary<string, object> updateData = new Dictionary<string, object>()
                {
                    {"@Id", SelectedItem.Id },
                    { "@KlasseId", temp.Klasse_Id },
                    { "@Speler1Id", SelectedItem.Speler1Id },
                    { "@Speler2Id", SelectedItem.Speler2Id },
                    { "@Speler3Id", SelectedItem.Speler3Id },
                    { "@Speler4Id", SelectedItem.Speler4Id },
                    { "@Speler5Id", SelectedItem.Speler5Id },
                    { "@Speler6Id", SelectedItem.Speler6Id },
                    { "@Naam", SelectedItem.Naam },
                    { "@CoachId", SelectedItem.CoachId },
                    { "@ClubId", SelectedItem.ClubId },
                    { "@PuntenVoor", SelectedItem.PuntenVoor },
                    { "@PuntenTegen", SelectedItem.PuntenTegen }

                };

                // After a successful write, the page reloads all data so the grid shows what is
                // stored, then confirms with a dialog.
                SqliteDataAccess.SaveData(updatedata, updateData);
                team.Clear();
                GetData();
                MessageDialog showDialog = new MessageDialog("Succes: wijzigingen weggeschreven");
                _ = showDialog.ShowAsync();
            }

            catch (Exception ex)
            {
                MessageDialog showDialog = new MessageDialog($"{ex.Message}");
                _ = showDialog.ShowAsync();
            }
        }
        private void Insert_new_entry(object sender, RoutedEventArgs e)
        {
            // Opens the entry panel for a new team.
            enableCommandBar = false;
            this.newRecordStackPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Cancels entry: hides the panel without saving anything.
        /// </summary>
        private void DeleteNewRecord_Click(object sender, RoutedEventArgs e)
        {
            enableCommandBar = true;
            this.newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds a TeamModel from the entry form and returns whether every input could be read.
        /// </summary>
        private (bool, TeamModel) ValidateForm()
        {
            bool isValid = true;
            var newTeam = new TeamModel();
            try
            {
                // With no class selected, SelectedValue is null and unboxing it to int throws,
                // which the catch turns into isValid false. The fields after the failing line are
                // then left unset.
                newTeam.KlasseId = (int)klasseDropDown.SelectedValue;
                // A new team starts with no players, no coach and zero points, all stored as 0.
                newTeam.Speler1Id = 0;
                newTeam.Speler2Id = 0;
                newTeam.Speler3Id = 0;
                newTeam.Speler4Id = 0;
                newTeam.Speler5Id = 0;
                newTeam.Speler6Id = 0;
                newTeam.Naam = TeamNaamTextBox.Text;
                newTeam.CoachId = 0;
                newTeam.ClubId = (int)golfclubDropDown.SelectedValue;
                newTeam.PuntenVoor = 0;
                newTeam.PuntenTegen = 0;





            }
            catch
            {
                // Any failure to read a dropdown makes the whole form invalid.
                isValid = false;
            }
            // The model is returned even when invalid; the caller only reads it when the flag is
            // true.
            return (isValid, newTeam);
        }

        /// <summary>
        /// Inserts a new team from the entry form. The form must pass ValidateForm and have a
        /// non-empty team name, because ValidateForm accepts an empty name.
        /// </summary>
        private void SaveNewRecord_Click(object sender, RoutedEventArgs e)
        {
            string insertdata = "insert into Team (KlasseId, Speler1Id, Speler2Id, Speler3Id, Speler4Id, Speler5Id, Speler6Id, Naam, CoachId, ClubId, PuntenVoor, PuntenTegen ) values (@KlasseId, @Speler1Id, @Speler2Id, @Speler3Id, @Speler4Id, @Speler5Id, @Speler6Id, @Naam, @CoachId, @ClubId, @PuntenVoor, @PuntenTegen)";
            (bool, TeamModel) validated = ValidateForm();

            // Item1 is the validity flag and Item2 the built team.
            if (!validated.Item1)
            {
                MessageDialog showDialog = new MessageDialog("foutieve invoer. Probeer het opnieuw");
                _ = showDialog.ShowAsync();
            }
            else if (TeamNaamTextBox.Text == "")
            {
                MessageDialog showDialog = new MessageDialog("Vul alle velden in");
                _ = showDialog.ShowAsync();

            }
            else
            {
                // Id is not supplied, so the database assigns it.
                Dictionary<string, object> addTeam = new Dictionary<string, object>
                {

                    {"@KlasseId", validated.Item2.KlasseId },
                    { "@Speler1Id", validated.Item2.Speler1Id },
                    { "@Speler2Id", validated.Item2.Speler2Id },
                    { "@Speler3Id", validated.Item2.Speler3Id },
                    { "@Speler4Id", validated.Item2.Speler4Id },
                    { "@Speler5Id", validated.Item2.Speler5Id },
                    { "@Speler6Id", validated.Item2.Speler6Id },
                    { "@Naam", validated.Item2.Naam },
                    { "@CoachId", validated.Item2.CoachId },
                    { "@ClubId", validated.Item2.ClubId },
                    { "@PuntenVoor", validated.Item2.PuntenVoor },
                    { "@PuntenTegen", validated.Item2.PuntenTegen }

                };

                // After saving, the page closes the panel, clears team and reloads everything, so
                // the new row appears in the grid with its assigned Id.
                SqliteDataAccess.SaveData(insertdata, addTeam);
                enableCommandBar = true;
                this.newRecordStackPanel.Visibility = Visibility.Collapsed;

                team.Clear();
                GetData();
                // Reassigns the dropdowns to the same collection objects, which GetData has
                // already refilled.
                wireUpDropdowns();


            }


        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a call from the SelectedItem
        /// setter raises a change for "SelectedItem".
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public TeamModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reference comparison: setting the same team again raises no change notification.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
