/*
 * Holds a record with its id, Naam, coach and club ids, point totals, six fixed Speler id slots
 * and copied Klasse fields. It derives Competitie from the Klasse texts the same way KlasseModel
 * does. Every property is an independent stored field whose setter only writes that field.
 * PropertyChanged fires only through OnPropertyChanged, which the setters do not call.
 */
using System.ComponentModel;

namespace DataAccessLibrary.Models
{
    public class TeamModel : INotifyPropertyChanged
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// KlasseId and Klasse_Id have separate backing fields. Setting one leaves the other
        /// unchanged, so code filling this model must set whichever one its readers use.
        /// </summary>
        private int _klasseId;
        public int KlasseId
        {
            get { return _klasseId; }
            set { _klasseId = value; }
        }

        /// <summary>
        /// The six Speler slots are fixed properties rather than a collection. Any slot never
        /// assigned reads as 0, the int default.
        /// </summary>
        private int _speler1Id;
        public int Speler1Id
        {
            get { return _speler1Id; }
            set { _speler1Id = value; }
        }

        private int _speler2Id;
        public int Speler2Id
        {
            get { return _speler2Id; }
            set { _speler2Id = value; }
        }

        private int _speler3Id;
        public int Speler3Id
        {
            get { return _speler3Id; }
            set { _speler3Id = value; }
        }

        private int _speler4Id;
        public int Speler4Id
        {
            get { return _speler4Id; }
            set { _speler4Id = value; }
        }

        private int _speler5Id;
        public int Speler5Id
        {
            get { return _speler5Id; }
            set { _speler5Id = value; }
        }

        private int _speler6;
        public int Speler6Id
        {
            get { return _speler6; }
            set { _speler6 = value; }
        }

        private string _naam;

        public string Naam
        {
            get { return _naam; }
            set { _naam = value; }
        }

        private int _coachId;

        public int CoachId
        {
            get { return _coachId; }
            set { _coachId = value; }
        }

        private int _clubId;

        public int ClubId
        {
            get { return _clubId; }
            set { _clubId = value; }
        }

        /// <summary>
        /// These totals are stored directly on the team and are not computed from any Speler's
        /// PuntenVoor or PuntenTegen.
        /// </summary>
        private int _puntenVoor;

        public int PuntenVoor
        {
            get { return _puntenVoor; }
            set { _puntenVoor = value; }
        }

        private int _puntenTegen;

        public int PuntenTegen
        {
            get { return _puntenTegen; }
            set { _puntenTegen = value; }
        }
        private int _klasse_Id;

        public int Klasse_Id
        {
            get { return _klasse_Id; }
            set { _klasse_Id = value; }
        }
        private string _klasse_naam;

        public string Klasse_Naam
        {
            get { return _klasse_naam; }
            set { _klasse_naam = value; }
        }
        private string _klasse_omchrijving;

        public string Klasse_Omschrijving
        {
            get { return _klasse_omchrijving; }
            set { _klasse_omchrijving = value; }
        }
        public string Competitie
        {
            // Same joining as KlasseModel.Competitie: Klasse_Naam "B" with Klasse_Omschrijving "X"
            // gives "B X", and a null part becomes empty.
            get => Klasse_Naam + " " + Klasse_Omschrijving;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
