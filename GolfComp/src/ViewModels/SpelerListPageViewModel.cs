/*
 * Holds the player, golf club and team lists for a page, each filled from its own SQLite table by
 * a separate Get method. Each method selects every row with no parameters through
 * SqliteDataAccess.LoadData and appends the results to a collection created with the object, so
 * the collections are never null. Players are wrapped in SpelerViewModel so edits can be tracked,
 * while clubs and teams are kept as plain models.
 */
using DataAccessLibrary.DataAccess;
using DataAccessLibrary.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace GolfComp.ViewModels
{
    public class SpelerListPageViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<SpelerViewModel> spelers = new ObservableCollection<SpelerViewModel>();

        private ObservableCollection<GolfclubModel> golfclub = new ObservableCollection<GolfclubModel>();

        private ObservableCollection<TeamModel> teams = new ObservableCollection<TeamModel>();

        private PropertyChangedEventHandler propertyChanged;

        public SpelerListPageViewModel()
        {
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Implemented explicitly, so subscribers reach the event only through the
        /// INotifyPropertyChanged interface, and their handlers are kept in the propertyChanged
        /// field.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add => this.propertyChanged += value;

            remove => this.propertyChanged -= value;
        }


        #endregion

        #region Methods


        public void GetSpelersLijst()
        {
            string query = "select * from Speler ";
            var spel = SqliteDataAccess.LoadData<SpelerModel>(query, new Dictionary<string, object>());
            // Each row is wrapped and added one by one to the same collection, so bound views see
            // each addition.
            spel.ForEach(x => this.spelers.Add(new SpelerViewModel(x)));
        }

        /// <summary>
        /// Nothing clears the collection first, so each call adds to any rows already loaded.
        /// </summary>
        public void GetGolfclubs()
        {
            string query = "select * from Golfclub ";
            var golfclubRecords = SqliteDataAccess.LoadData<GolfclubModel>(query, new Dictionary<string, object>());
            golfclubRecords.ForEach(x => this.golfclub.Add(x));
        }

        public void GetTeams()
        {
            string query = "select * from Team ";
            var teamRecords = SqliteDataAccess.LoadData<TeamModel>(query, new Dictionary<string, object>());
            teamRecords.ForEach(x => this.teams.Add(x));
        }

        #endregion
    }

}
