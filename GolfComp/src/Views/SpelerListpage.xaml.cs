/*
 * Shows players from the Speler table, joined with their golf club, in a data grid and lets the
 * user update, delete or add them through SqliteDataAccess. OnNavigatedTo fills the `speler`
 * collection behind the grid and the `golfclub` collection behind the club dropdown. Each update,
 * delete or insert runs a parameterized SQL statement, then clears `speler` and reloads it so the
 * grid matches the database. New players are typed into a hidden panel and parsed by ValidateForm
 * before they are inserted.
 */
using DataAccessLibrary.DataAccess;
using DataAccessLibrary.Models;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Popups;


namespace GolfComp.Views
{
    public sealed partial class SpelerListpage : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Grid source; it is cleared and refilled in place and never replaced, so the grid follows
        /// it through collection change notifications.
        /// </summary>
        ObservableCollection<SpelerModel> speler = new ObservableCollection<SpelerModel>();
        /// <summary>
        /// Backs the club dropdown and is refilled from the Golfclub table by WireUpSpelerDropDown.
        /// </summary>
        ObservableCollection<GolfclubModel> golfclub = new ObservableCollection<GolfclubModel>();

        private SpelerModel _selectedItem;
        public SpelerModel SelectedItem
        {
            get { return _selectedItem; }
            // Notifies only when a different reference is assigned, so setting the same object
            // again raises no PropertyChanged.
            set { if (_selectedItem != value) { _selectedItem = value; OnPropertyChanged("SelectedItem"); } }
        }

        private bool enableCommandBar = true;
        public SpelerListpage()
        {
            this.InitializeComponent();

            // hide new record panel
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GetData();
            WireUpSpelerDropDown();

            // The source is set only on the first navigation; later reloads reach the grid through
            // `speler`'s own notifications.
            if (Datagrid.ItemsSource == null)
            {
                Datagrid.ItemsSource = speler;
            }
        }
        /// <summary>
        /// DisplayMemberPath shows each club's Naam, while SelectedValuePath makes SelectedValue
        /// the club Id that ValidateForm casts to int for ClubId.
        /// </summary>
        private void WireUpSpelerDropDown()
        {
            string sql = "select * from Golfclub ";
            var data = SqliteDataAccess.LoadData<GolfclubModel>(sql, new Dictionary<string, object>());
            golfclub.Clear();
            data.ForEach(x => golfclub.Add(x));
            golfclubDropDown.ItemsSource = golfclub;
            golfclubDropDown.DisplayMemberPath = "Naam";
            golfclubDropDown.SelectedValuePath = "Id";
        }
        /// <summary>
        /// The INNER JOIN leaves out any player whose ClubId has no matching Golfclub row, and Naam
        /// comes from the club. Rows are appended without clearing, so each refresh after a write
        /// clears `speler` first.
        /// </summary>
        public void GetData()
        {
            string sql = "SELECT Speler.Id, Voornaam, Achternaam, Handicap, ClubId, Naam, Telefoon, Email, TeamId, PuntenVoor, PuntenTegen from Speler " +
                "INNER JOIN Golfclub ON Golfclub.Id = Speler.ClubId " +
                "ORDER BY Achternaam; ";

            var data = SqliteDataAccess.LoadData<SpelerModel>(sql, new Dictionary<string, object>());

            data.ForEach(x => speler.Add(x));
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            string sql = "delete from Speler where Id = @Id";
            try
            {
                // With nothing selected, SelectedItem is null and this throws. The catch then
                // shows the "select a record" dialog; any other exception shows its own message.
                var p = new Dictionary<string, object>
    {
        {"@Id", SelectedItem.Id}
    };

                SqliteDataAccess.DeleteData(sql, p);

                speler.Clear();
                GetData();
            }
            catch (Exception ex)
            {
                // ShowAsync is not awaited, so the handler returns while the dialog is still open.
                MessageDialog showDialog = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                showDialog.ShowAsync();
            }
        }

        /// <summary>
        /// Writes every editable column back from whatever values SelectedItem holds, matched on
        /// Id. If nothing is selected, reading SelectedItem.Id throws and the catch shows the
        /// select-a-record message.
        /// </summary>
        private void UpdateRecord_Click(object sender, RoutedEventArgs e)
        {
            string sql = "update Speler set Voornaam = @Voornaam, Achternaam = @Achternaam, Handicap = @Handicap, " +
                "Telefoon = @Telefoon, " +
                "Email = @Email, " +
                "ClubId = @ClubId, " +
                "TeamId = @TeamId, " +
                "PuntenVoor = @PuntenVoor, " +
                "PuntenTegen = @PuntenTegen " +
                "where Id = @Id";
            #region Adding parameters to a sql statement in code
            try
            {
                var p = new Dictionary<string, object>
            {
                {"@Id", SelectedItem.Id},
                {"@Voornaam", SelectedItem.Voornaam},
                {"@Achternaam", SelectedItem.Achternaam},
                {"@Handicap", SelectedItem.Handicap},
                {"@Telefoon", SelectedItem.Telefoon},
                {"@Email", SelectedItem.Email},
                {"@ClubId", SelectedItem.ClubId},
                {"@TeamId", SelectedItem.TeamId},
                {"@PuntenVoor", SelectedItem.PuntenVoor},
                {"@PuntenTegen", SelectedItem.PuntenTegen}
             };

                SqliteDataAccess.SaveData(sql, p);
                #endregion

                // Reload so the grid shows the stored values rather than only the edited object.
                speler.Clear();
                GetData();

                //popup dialoogbox toonnen
                MessageDialog showDialog = new MessageDialog("Succes: wijzigingen weggeschreven");
                showDialog.ShowAsync();
            }
            catch (Exception ex)
            {
                MessageDialog showDialog = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                showDialog.ShowAsync();
            }
        }
        private void Insert_new_entry(object sender, RoutedEventArgs e)
        {
            // The flag is cleared while the new-record panel is open and set back when it closes.
            enableCommandBar = false;
            newRecordStackPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Cancel clears only the name and handicap boxes; Telefoon, Email and the club selection
        /// keep their values for the next open.
        /// </summary>
        private void DeleteNewRecord_Click(object sender, RoutedEventArgs e)
        {
            // Reset form to clean
            VoorNaamTextBox.Text = "";
            AchternaamTextBox.Text = "";
            HandicapTextBox.Text = "";

            enableCommandBar = true;
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Returns false with a partly filled model when any step throws. For example, a Handicap
        /// of "abc" or "" makes double.Parse throw, and no club selection leaves SelectedValue null
        /// so the int cast throws. double.Parse follows the current culture, so whether "12,5" or
        /// "12.5" parses depends on it.
        /// </summary>
        private (bool, SpelerModel) ValidateForm()
        {
            bool isValid = true;
            var s = new SpelerModel();

            try
            {
                s.Voornaam = VoorNaamTextBox.Text;
                s.Achternaam = AchternaamTextBox.Text;
                s.Handicap = double.Parse(HandicapTextBox.Text);
                s.Telefoon = TelefoonTextBox.Text;
                s.Email = EmailTextBox.Text;
                s.ClubId = (int)golfclubDropDown.SelectedValue;
                // New players always start on team 1 with zero points for and against.
                s.TeamId = 1;
                s.PuntenVoor = 0;
                s.PuntenTegen = 0;
            }
            catch
            {
                isValid = false;
            }

            return (isValid, s);
        }
        private void SaveNewRecord_Click(object sender, RoutedEventArgs e)
        {
            string sql = "insert into Speler (Voornaam, Achternaam, Handicap, Telefoon, Email, ClubId, TeamId, PuntenVoor, PuntenTegen) " +
                "values (@Voornaam, @Achternaam, @Handicap, @Telefoon, @Email, @ClubId, @TeamId, @PuntenVoor, @PuntenTegen)";

            var validate = ValidateForm();
            // The parse check runs before the empty-name check. Empty Telefoon and Email are
            // accepted.
            if (validate.Item1 == false)
            {
                MessageDialog showDialog = new MessageDialog($"foutieve invoer. Probeer het opnieuw");
                showDialog.ShowAsync();
            }
            else if (VoorNaamTextBox.Text == "" || AchternaamTextBox.Text == "")
            {
                MessageDialog showDialog = new MessageDialog("Vul alle velden in");
                showDialog.ShowAsync();
            }
            else
            {
                var p = new Dictionary<string, object>
            {

                        {"@Voornaam", validate.Item2.Voornaam},
                        {"@Achternaam", validate.Item2.Achternaam},
                        {"@Handicap", validate.Item2.Handicap},
                        {"@Telefoon", validate.Item2.Telefoon},
                        {"@Email", validate.Item2.Email},
                        {"@ClubId", validate.Item2.ClubId},
                        {"@TeamId", validate.Item2.TeamId},
                        {"@PuntenVoor", validate.Item2.PuntenVoor},
                        {"@PuntenTegen", validate.Item2.PuntenTegen}
    };

                // This call sits outside any try, so a database error escapes the click handler.
                SqliteDataAccess.SaveData(sql, p);

                // Reset form to clean
                VoorNaamTextBox.Text = "";
                AchternaamTextBox.Text = "";
                HandicapTextBox.Text = "";

                enableCommandBar = true;
                newRecordStackPanel.Visibility = Visibility.Collapsed;

                // Both the grid and the club dropdown are reloaded after an insert.
                speler.Clear();
                GetData();
                WireUpSpelerDropDown();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; the SelectedItem
        /// setter passes its name explicitly.
        /// </summary>
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
