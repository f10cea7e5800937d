/*
 * Carries one record's names, contact fields, club and team ids, handicap and point totals as
 * plain get/set properties, plus a read-only FullName text built from the names and handicap.
 * Every setter just stores its backing field without raising PropertyChanged. Subscribers learn of
 * a change only when OnPropertyChanged is called with the property's name.
 */
using System.ComponentModel;

namespace DataAccessLibrary.Models
{
    public class SpelerModel : INotifyPropertyChanged
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _voornaam;
        public string Voornaam
        {
            get { return _voornaam; }
            set { _voornaam = value; }
        }
        private string _achternaam;
        public string Achternaam
        {
            get { return _achternaam; }
            set { _achternaam = value; }
        }
        private double _handicap;
        public double Handicap
        {
            get { return _handicap; }
            set { _handicap = value; }
        }
        private string _telefoon;
        public string Telefoon
        {
            get { return _telefoon; }
            set { _telefoon = value; }
        }
        private string _email;
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }
        /// <summary>
        /// ClubId and TeamId are plain ints that read as 0 until assigned.
        /// </summary>
        private int _clubid;
        public int ClubId
        {
            get { return _clubid; }
            set { _clubid = value; }
        }
        private int _teamid;
        public int TeamId
        {
            get { return _teamid; }
            set { _teamid = value; }
        }
        private int _puntenvoor;

        public int PuntenVoor
        {
            get { return _puntenvoor; }
            set { _puntenvoor = value; }
        }
        private int _puntentegen;

        public int PuntenTegen
        {
            get { return _puntentegen; }
            set { _puntentegen = value; }
        }
        public string FullName
        {
            // Built on each read. string.Format renders Handicap in the current culture, so 12.5
            // may appear as "12,5". Null names format as empty: Voornaam "A", a null Achternaam
            // and Handicap 3 give "A  Handicap: 3" with two spaces.
            get => string.Format("{0} {1} Handicap: {2}", Voornaam, Achternaam, Handicap);
        }
        /// <summary>
        /// Naam is its own stored field and is not derived from Voornaam or Achternaam.
        /// </summary>
        private string _naam;
        public string Naam
        {
            get { return _naam; }
            set { _naam = value; }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
