/*
 * Holds one Wedstrijd table row; Datum is a string, matching that column's NVARCHAR type.
 */
namespace DataAccessLibrary.Models
{
    public class WedstrijdModel
    {
        public int Id { get; set; }
        public string Datum { get; set; }
        public int HomeSpeler { get; set; }
        public int AwaySpeler { get; set; }
        public int HomePunten { get; set; }
        public int AwayPunten { get; set; }
    }
}
