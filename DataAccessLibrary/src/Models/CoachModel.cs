/*
 * Holds one Coach table row; properties match its column names for Dapper.
 */
namespace DataAccessLibrary.Models
{
    public class CoachModel
    {
        public int Id { get; set; }
        public string Naam { get; set; }
        public string Telefoon { get; set; }
    }
}
