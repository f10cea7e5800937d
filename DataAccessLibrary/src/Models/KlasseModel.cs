/*
 * Stores an id and two text values as plain get/set properties, and derives Competitie from the
 * two texts. The setters only write their fields, so PropertyChanged fires only when
 * OnPropertyChanged is called.
 */
using System.ComponentModel;

namespace DataAccessLibrary.Models
{
    public class KlasseModel : INotifyPropertyChanged
    {
        private int _klasse_id;
        public int Klasse_Id
        {
            get { return _klasse_id; }
            set { _klasse_id = value; }
        }
        private string _klasse_naam;
        public string Klasse_Naam
        {
            get { return _klasse_naam; }
            set { _klasse_naam = value; }
        }
        private string _klasse_omschrijving;
        public string Klasse_Omschrijving
        {
            get { return _klasse_omschrijving; }
            set { _klasse_omschrijving = value; }
        }
        public string Competitie
        {
            // Recomputed on every read. A null part concatenates as empty, so Klasse_Naam "A" with
            // a null Klasse_Omschrijving gives "A " with a trailing space.
            get => Klasse_Naam + " " + Klasse_Omschrijving;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
