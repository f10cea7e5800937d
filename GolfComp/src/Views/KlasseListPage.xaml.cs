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
using Windows.UI.Xaml.Navigation;

namespace GolfComp.Views
{
    public sealed partial class KlasseListPage : Page, INotifyPropertyChanged
    {

        //selected item
        private KlasseModel _selectedItem;
        

        //observable collection
        private ObservableCollection<KlasseModel> klasse = new ObservableCollection<KlasseModel>();

        //overige varibelen
        private Boolean enableCommandBar = true;

        
        /// <summary>
        /// Constructor
        /// </summary>
        public KlasseListPage()
        {
            InitializeComponent();
            //alleen het command-bar tonen
            newRecordStackPanel.Visibility = Visibility.Collapsed;
        }

        //start this code on Navigate
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            IntializeKlasseList();

            //if null, set the itemsource equal the observable collection
            if (Datagrid.ItemsSource == null)
            {
                // Bound only once, so later Clear and refill calls update the grid through the
                // same collection without resetting ItemsSource.
                Datagrid.ItemsSource = klasse;
            }
        }

        //fill the observable collection from the database
        private void IntializeKlasseList()
        {
            var strQuery = "select * from Klasse";
            var data = SqliteDataAccess.LoadData<KlasseModel>(strQuery, new Dictionary<string, object>());

            //load for each record
            data.ForEach(x =>  
            {

                klasse.Add(x);
            });
        }

        //datagrid-record deletion event
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            //variables from KlasseModel
            var strQuery = "delete from Klasse where Klasse_Id = @Klasse_Id";

            try
            {
                // With no row selected, SelectedItem is null and reading Klasse_Id throws; the
                // catch below turns that into the "select a record" dialog.
                var data = new Dictionary<string, object>
                {
                    {"@Klasse_Id", SelectedItem.Klasse_Id },
                };

                //delete the data
                SqliteDataAccess.DeleteData(strQuery, data);
                //clean the observable collection
                klasse.Clear();
                //call the Intializer function, to fill the observable collection
                IntializeKlasseList();

            }
            //if something went wrong, throw nessage dialog
            catch (Exception ex)
            {
                // Any exception ends up here; a database failure shows its own message.
                MessageDialog dialog = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                // ShowAsync is not awaited, so the handler returns while the dialog is still open.
                dialog.ShowAsync();
            }

        }

        //datagrid-record update event
        private void UpdateRecord_Click(object sender, RoutedEventArgs e)
        {
            //variables from KlasseModel
            var strQuery = "update Klasse set Klasse_Naam = @Klasse_Naam, Klasse_Omschrijving = @Klasse_Omschrijving where Klasse_Id = @Klasse_Id";

            try
            {
                // The values come from SelectedItem, which the grid edits in place, so this writes
                // back whatever the user changed in that row.
                var data = new Dictionary<string, object>
                {   
                    {"@Klasse_Id", SelectedItem.Klasse_Id},
                    {"@Klasse_Naam", SelectedItem.Klasse_Naam },
                    {"@Klasse_Omschrijving", SelectedItem.Klasse_Omschrijving },


                };

                //update the data
                SqliteDataAccess.SaveData(strQuery, data);
                //clean the observable collection
                klasse.Clear();
                //call the Intializer function, to fill the observable collection
                IntializeKlasseList();

                // Shown only after the update and reload have completed without an exception.
                MessageDialog dialog = new MessageDialog("Succes: wijzigingen weggeschreven");
                dialog.ShowAsync();

            }
            //if something went wrong, throw nessage dialog
            catch (Exception ex)
            {
                MessageDialog dialog = new MessageDialog(SelectedItem == null ? "Fout: Selecteer een record" : $"Fout: {ex.Message}");
                dialog.ShowAsync();
            }

        }

        //show the input form for a new record
        private void Insert_new_entry(object sender, RoutedEventArgs e)
        {
            //disable the commandbar
            enableCommandBar = false;

            newRecordStackPanel.Visibility = Visibility.Visible;
        }


        //clear and hide the input form
        private void DeleteNewRecord_Click(object sender, RoutedEventArgs e)
        {
            NaamTextBox.Text = "";
            klasseTextBox.Text = "";

            enableCommandBar = true;
            newRecordStackPanel.Visibility = Visibility.Collapsed;

        }

        //validation function for inputform
        private (Boolean, KlasseModel) ValidateForm()
        {
            Boolean success = true;
            KlasseModel newKlasse = new KlasseModel();

            try
            {
                newKlasse.Klasse_Naam = NaamTextBox.Text;
                newKlasse.Klasse_Omschrijving = klasseTextBox.Text;


            }
            catch
            {
                // Only an exception from the assignments sets this to false; empty fields are
                // rejected by the caller instead.
                success = false;
            }
            return (success, newKlasse);
        }

        //save the new record from the input form
        private void SaveNewRecord_Click(object sender, RoutedEventArgs e)
        {
            string strQuery = "insert into Klasse (Klasse_Naam, Klasse_Omschrijving) values (@Klasse_Naam, @Klasse_Omschrijving)";

            (Boolean success, KlasseModel newKlasse) = ValidateForm();

            if (!success)
            {
                MessageDialog dialog = new MessageDialog("foutieve invoer. Probeer het opnieuw");
                dialog.ShowAsync();
            }
            else if (NaamTextBox.Text == "" || klasseTextBox.Text == "")
            {
                MessageDialog dialog = new MessageDialog("Vul alle velden in");
                dialog.ShowAsync();
            }

            else
            {
                // Klasse_Id is not sent; the reload below is what brings the new row into the
                // grid.
                var data = new Dictionary<string, object>
                {
                    { "@Klasse_Naam", newKlasse.Klasse_Naam },
                    { "@Klasse_Omschrijving", newKlasse.Klasse_Omschrijving },
                };

                SqliteDataAccess.SaveData(strQuery, data);

                // Cleared only after a successful save, so input stays in the form when validation
                // fails.
                NaamTextBox.Text = "";
                klasseTextBox.Text = "";

                enableCommandBar = true;
                newRecordStackPanel.Visibility = Visibility.Collapsed;

                // IntializeKlasseList only appends, so the collection is cleared first to keep
                // each row from appearing twice.
                klasse.Clear();
                IntializeKlasseList();

            }
        }


        //property changed notification
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public KlasseModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Raises the change only for a different item, which stops the TwoWay grid binding
                // from notifying again when it writes back the same value.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

    }
}
