/*
 * Holds one Golfclub table row, with properties named after its columns.
 */
namespace DataAccessLibrary.Models
{
    public class GolfclubModel
    {
        public int Id { get; set; }
        public string Naam { get; set; }
    }
}
