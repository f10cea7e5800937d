/*
 * Runs the SQL that each page sends through SqliteDataAccess against a real database file, in a
 * folder made for each test. The constructor points the app-data folder at that folder and creates
 * the tables before the test body runs. Dispose releases pooled connections, restores the previous
 * setting and deletes the folder, so no test sees another test's rows. Rows are written with
 * SaveData or DeleteData and read back with LoadData into the model classes, using parameters
 * built by P. The joined list queries are also given rows whose foreign key matches nothing, and
 * those joins leave such rows out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataAccessLibrary.DataAccess;
using DataAccessLibrary.Models;
using Microsoft.Data.Sqlite;
using Xunit;

// Each test points the app-data folder at a new folder of its own through XDG_DATA_HOME, which is
// a setting of the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataAccessLibrary.Tests
{
    /// <summary>
    /// The pages' jobs through SqliteDataAccess, with each page's SQL and parameters as it sends them.
    /// </summary>
    public class SqliteDataAccessTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance gives each test, which xUnit runs on its own instance, a folder
        /// of its own.
        /// </summary>
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "golfcomp-test-" + Guid.NewGuid());
        /// <summary>
        /// Read when the instance is created, before the constructor changes the variable, so
        /// Dispose can put back whatever the process had, including no value at all.
        /// </summary>
        private readonly string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public SqliteDataAccessTests()
        {
            // Must come before InitializeDatabase, because the local application-data folder is
            // resolved from this variable on each access; setting it later would put the tables in
            // the shared folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            // Blocks on the task because a constructor cannot await; the tables then exist before
            // any test body runs.
            SqliteDataAccess.InitializeDatabase().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            // Pooled connections can keep the database file open, and clearing them first lets the
            // recursive delete below remove that file.
            SqliteConnection.ClearAllPools();
            // Passing a null previous value removes the variable again.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
            Directory.Delete(dataHome, true);
        }

        /// <summary>
        /// Turns name-value pairs into the parameter dictionary that the data methods take. P()
        /// gives an empty dictionary for SQL without parameters, which differs from the null passed
        /// in the last test, and a repeated name makes ToDictionary throw.
        /// </summary>
        private static Dictionary<string, object> P(params (string Name, object Value)[] values) =>
            values.ToDictionary(v => v.Name, v => v.Value);

        [Fact]
        public async Task Start_creates_the_six_tables_and_a_second_start_keeps_the_rows()
        {
            // sqlite_master lists each table by name, and ordering by name makes the comparison
            // independent of creation order.
            var tables = SqliteDataAccess.LoadData<string>("select name from sqlite_master where type = 'table' order by name", P());
            Assert.Equal(new[] { "Coach", "Golfclub", "Klasse", "Speler", "Team", "Wedstrijd" }, tables);

            // A row written before a second InitializeDatabase must still be there after it, so
            // starting again keeps existing data.
            SqliteDataAccess.SaveData("insert into Golfclub (Naam) values (@Naam)", P(("@Naam", "Kennemer")));
            await SqliteDataAccess.InitializeDatabase();

            Assert.Equal("Kennemer", Assert.Single(SqliteDataAccess.LoadData<GolfclubModel>("select * from Golfclub", P())).Naam);

            // Writes only the two columns HomeSpeler and AwaySpeler, then expects 3 and 4 back in
            // the single Wedstrijd row.
            SqliteDataAccess.SaveData("insert into Wedstrijd (HomeSpeler, AwaySpeler) values (@HomeSpeler, @AwaySpeler)", P(("@HomeSpeler", 3), ("@AwaySpeler", 4)));
            var wedstrijd = Assert.Single(SqliteDataAccess.LoadData<WedstrijdModel>("select * from Wedstrijd", P()));
            Assert.Equal((3, 4), (wedstrijd.HomeSpeler, wedstrijd.AwaySpeler));
        }

        [Fact]
        public void Golfclubs_page_adds_lists_and_updates_by_id()
        {
            SqliteDataAccess.SaveData("insert into Golfclub (Naam) values (@Naam)", P(("@Naam", "Kennemer")));
            SqliteDataAccess.SaveData("insert into Golfclub (Naam) values (@Naam)", P(("@Naam", "Noordwijk")));
            var clubs = SqliteDataAccess.LoadData<GolfclubModel>("select * from Golfclub", P());

            // clubs[1] is expected to be Noordwijk, the second insert, so only that row is renamed
            // and Kennemer stays as it was.
            SqliteDataAccess.SaveData("update Golfclub set Naam = @Naam where Id = @Id", P(("@Id", clubs[1].Id), ("@Naam", "Noordwijkse")));

            Assert.Equal(new[] { "Kennemer", "Noordwijkse" },
                SqliteDataAccess.LoadData<GolfclubModel>("select * from Golfclub", P()).Select(c => c.Naam));
        }

        [Fact]
        public void Coaches_page_adds_lists_updates_and_deletes()
        {
            // One insert string is reused with different parameters, which is how a page adds
            // rows.
            const string insert = "insert into Coach (Naam, Telefoon) values (@Naam, @Telefoon)";
            SqliteDataAccess.SaveData(insert, P(("@Naam", "Jan"), ("@Telefoon", "0612345678")));
            SqliteDataAccess.SaveData(insert, P(("@Naam", "Piet"), ("@Telefoon", "0687654321")));
            var coaches = SqliteDataAccess.LoadData<CoachModel>("select * from Coach", P());
            Assert.Equal(new[] { "Jan 0612345678", "Piet 0687654321" }, coaches.Select(c => c.Naam + " " + c.Telefoon));

            // Updates the first coach by its Id and deletes the second by its Id, so one row with
            // the new name and phone must remain.
            SqliteDataAccess.SaveData("update Coach set Naam = @Naam, Telefoon = @Telefoon where Id = @Id",
                P(("@Id", coaches[0].Id), ("@Naam", "Jan de Vries"), ("@Telefoon", "0611111111")));
            SqliteDataAccess.DeleteData("delete from Coach where Id = @Id", P(("@Id", coaches[1].Id)));

            var left = Assert.Single(SqliteDataAccess.LoadData<CoachModel>("select * from Coach", P()));
            Assert.Equal(("Jan de Vries", "0611111111"), (left.Naam, left.Telefoon));
        }

        [Fact]
        public void Klassen_page_adds_lists_updates_and_deletes_by_klasse_id()
        {
            // Klasse's key column is Klasse_Id rather than Id, so the update and delete below
            // match on that column.
            const string insert = "insert into Klasse (Klasse_Naam, Klasse_Omschrijving) values (@Klasse_Naam, @Klasse_Omschrijving)";
            SqliteDataAccess.SaveData(insert, P(("@Klasse_Naam", "A"), ("@Klasse_Omschrijving", "Heren")));
            SqliteDataAccess.SaveData(insert, P(("@Klasse_Naam", "B"), ("@Klasse_Omschrijving", "Dames")));
            var klassen = SqliteDataAccess.LoadData<KlasseModel>("select * from Klasse", P());
            // Competitie joins Klasse_Naam and Klasse_Omschrijving with a space, as the expected
            // values A Heren and B Dames show.
            Assert.Equal(new[] { "A Heren", "B Dames" }, klassen.Select(k => k.Competitie));

            // The description of B becomes Senioren, and A is then deleted, which leaves the
            // single value B Senioren.
            SqliteDataAccess.SaveData("update Klasse set Klasse_Naam = @Klasse_Naam, Klasse_Omschrijving = @Klasse_Omschrijving where Klasse_Id = @Klasse_Id",
                P(("@Klasse_Id", klassen[1].Klasse_Id), ("@Klasse_Naam", "B"), ("@Klasse_Omschrijving", "Senioren")));
            SqliteDataAccess.DeleteData("delete from Klasse where Klasse_Id = @Klasse_Id", P(("@Klasse_Id", klassen[0].Klasse_Id)));

            Assert.Equal("B Senioren", Assert.Single(SqliteDataAccess.LoadData<KlasseModel>("select * from Klasse", P())).Competitie);
        }

        [Fact]
        public void Spelers_page_adds_lists_with_the_club_updates_and_deletes()
        {
            // The INNER JOIN keeps only spelers whose ClubId matches a Golfclub row, and it adds
            // the club's Naam to each speler.
            const string list = "SELECT Speler.Id, Voornaam, Achternaam, Handicap, ClubId, Naam, Telefoon, Email, TeamId, PuntenVoor, PuntenTegen from Speler " +
                "INNER JOIN Golfclub ON Golfclub.Id = Speler.ClubId " +
                "ORDER BY Achternaam; ";
            SqliteDataAccess.SaveData("insert into Golfclub (Naam) values (@Naam)", P(("@Naam", "Kennemer")));
            var club = Assert.Single(SqliteDataAccess.LoadData<GolfclubModel>("select * from Golfclub ", P()));
            // Mulder gets club.Id + 1, a club that does not exist, so the join drops that row.
            // Three rows are inserted, but the list holds two, sorted by Achternaam as Bakker then
            // Zwart.
            foreach (var (achternaam, clubId) in new[] { ("Zwart", club.Id), ("Bakker", club.Id), ("Mulder", club.Id + 1) })
            {
                SqliteDataAccess.SaveData("insert into Speler (Voornaam, Achternaam, Handicap, Telefoon, Email, ClubId, TeamId, PuntenVoor, PuntenTegen) " +
                    "values (@Voornaam, @Achternaam, @Handicap, @Telefoon, @Email, @ClubId, @TeamId, @PuntenVoor, @PuntenTegen)",
                    P(("@Voornaam", "Kees"), ("@Achternaam", achternaam), ("@Handicap", 12.5), ("@Telefoon", "0612345678"),
                      ("@Email", "kees@example.nl"), ("@ClubId", clubId), ("@TeamId", 1), ("@PuntenVoor", 5), ("@PuntenTegen", 2)));
            }

            var spelers = SqliteDataAccess.LoadData<SpelerModel>(list, P());
            Assert.Equal(new[] { "Bakker Kennemer", "Zwart Kennemer" }, spelers.Select(s => s.Achternaam + " " + s.Naam));

            var selected = spelers[0];
            // spelers[0] is the Bakker row. The update sends every column from the loaded model,
            // so the fields not changed here go back with the values the list query read.
            selected.Handicap = 10.2;
            SqliteDataAccess.SaveData("update Speler set Voornaam = @Voornaam, Achternaam = @Achternaam, Handicap = @Handicap, " +
                "Telefoon = @Telefoon, Email = @Email, ClubId = @ClubId, TeamId = @TeamId, PuntenVoor = @PuntenVoor, PuntenTegen = @PuntenTegen " +
                "where Id = @Id",
                P(("@Id", selected.Id), ("@Voornaam", selected.Voornaam), ("@Achternaam", selected.Achternaam), ("@Handicap", selected.Handicap),
                  ("@Telefoon", selected.Telefoon), ("@Email", selected.Email), ("@ClubId", selected.ClubId), ("@TeamId", selected.TeamId),
                  ("@PuntenVoor", selected.PuntenVoor), ("@PuntenTegen", selected.PuntenTegen)));
            // spelers[1] is the Zwart row. After this delete the list shows only Bakker, because
            // Mulder stays in the table but the join still leaves it out.
            SqliteDataAccess.DeleteData("delete from Speler where Id = @Id", P(("@Id", spelers[1].Id)));

            var stored = Assert.Single(SqliteDataAccess.LoadData<SpelerModel>(list, P()));
            Assert.Equal(("Bakker", 10.2), (stored.Achternaam, stored.Handicap));
            // Reads the row straight from Speler to confirm that TeamId 1, PuntenVoor 5 and
            // PuntenTegen 2 from the insert survived the full-row update.
            var row = SqliteDataAccess.LoadData<SpelerModel>("select * from Speler where Id = @Id", P(("@Id", stored.Id)))[0];
            Assert.Equal((1, 5, 2), (row.TeamId, row.PuntenVoor, row.PuntenTegen));
        }

        [Fact]
        public void Teams_page_adds_lists_with_the_klasse_updates_the_chosen_klasse_and_deletes()
        {
            // The INNER JOIN on Klasse drops teams whose KlasseId matches no Klasse_Id, and it
            // brings in Klasse_Naam and Klasse_Omschrijving for Competitie.
            const string list = "SELECT Team.Id, KlasseId, Speler1Id, Speler2Id, Speler3Id, Speler4Id, Speler5Id, Speler6Id, Team.Naam, CoachId, ClubId, PuntenVoor, PuntenTegen, Klasse_Id, Klasse_Naam, Klasse_Omschrijving from Team INNER JOIN Klasse ON Klasse.Klasse_Id = Team.KlasseId;";
            const string insertKlasse = "insert into Klasse (Klasse_Naam, Klasse_Omschrijving) values (@Klasse_Naam, @Klasse_Omschrijving)";
            SqliteDataAccess.SaveData(insertKlasse, P(("@Klasse_Naam", "A"), ("@Klasse_Omschrijving", "Heren")));
            SqliteDataAccess.SaveData(insertKlasse, P(("@Klasse_Naam", "B"), ("@Klasse_Omschrijving", "Dames")));
            var klassen = SqliteDataAccess.LoadData<KlasseModel>("select * from Klasse", P());
            // Zonder klasse uses KlasseId 99, which no Klasse row has, so the joined list returns
            // only Heren 1.
            foreach (var (naam, klasseId) in new[] { ("Heren 1", klassen[0].Klasse_Id), ("Zonder klasse", 99) })
            {
                SqliteDataAccess.SaveData("insert into Team (KlasseId, Speler1Id, Speler2Id, Speler3Id, Speler4Id, Speler5Id, Speler6Id, Naam, CoachId, ClubId, PuntenVoor, PuntenTegen ) values (@KlasseId, @Speler1Id, @Speler2Id, @Speler3Id, @Speler4Id, @Speler5Id, @Speler6Id, @Naam, @CoachId, @ClubId, @PuntenVoor, @PuntenTegen)",
                    P(("@KlasseId", klasseId), ("@Speler1Id", 0), ("@Speler2Id", 0), ("@Speler3Id", 0), ("@Speler4Id", 0), ("@Speler5Id", 0), ("@Speler6Id", 0),
                      ("@Naam", naam), ("@CoachId", 2), ("@ClubId", 1), ("@PuntenVoor", 5), ("@PuntenTegen", 3)));
            }

            var selected = Assert.Single(SqliteDataAccess.LoadData<TeamModel>(list, P()));
            Assert.Equal(("Heren 1", "A Heren"), (selected.Naam, selected.Competitie));

            // The grid's Klasse column edits Klasse_Id; the page writes that to KlasseId.
            selected.Klasse_Id = klassen[1].Klasse_Id;
            selected.Speler1Id = 7;
            // KlasseId is written from selected.Klasse_Id, so changing that from A to B moves the
            // team. The other columns go back as loaded, except Speler1Id, which is now 7.
            SqliteDataAccess.SaveData("update Team set KlasseId = @KlasseId, Speler1Id = @Speler1Id, Speler2Id = @Speler2Id, Speler3Id = @Speler3Id, Speler4Id = @Speler4Id, Speler5Id = @Speler5Id, Speler6Id = @Speler6Id, Naam = @Naam, CoachId = @CoachId, ClubId = @ClubId, PuntenVoor = @PuntenVoor, PuntenTegen = @PuntenTegen where Id = @Id",
                P(("@Id", selected.Id), ("@KlasseId", selected.Klasse_Id), ("@Speler1Id", selected.Speler1Id), ("@Speler2Id", selected.Speler2Id),
                  ("@Speler3Id", selected.Speler3Id), ("@Speler4Id", selected.Speler4Id), ("@Speler5Id", selected.Speler5Id), ("@Speler6Id", selected.Speler6Id),
                  ("@Naam", selected.Naam), ("@CoachId", selected.CoachId), ("@ClubId", selected.ClubId),
                  ("@PuntenVoor", selected.PuntenVoor), ("@PuntenTegen", selected.PuntenTegen)));

            // Read without the join to check the stored columns. KlasseId should be B's id and
            // Speler1Id 7, while CoachId 2, ClubId 1, PuntenVoor 5 and PuntenTegen 3 are kept from
            // the insert.
            var stored = SqliteDataAccess.LoadData<TeamModel>("select * from Team where Id = @Id", P(("@Id", selected.Id)))[0];
            Assert.Equal((klassen[1].Klasse_Id, 7, 2, 1, 5, 3), (stored.KlasseId, stored.Speler1Id, stored.CoachId, stored.ClubId, stored.PuntenVoor, stored.PuntenTegen));
            // The joined list now pairs the team with klasse B, which gives B Dames.
            Assert.Equal("B Dames", Assert.Single(SqliteDataAccess.LoadData<TeamModel>(list, P())).Competitie);

            SqliteDataAccess.DeleteData("delete from Team where Id = @Id", P(("@Id", selected.Id)));
            // The list is empty even though Zonder klasse is still stored, because the join leaves
            // it out.
            Assert.Empty(SqliteDataAccess.LoadData<TeamModel>(list, P()));
        }

        [Fact]
        public void Failing_sql_and_a_missing_parameter_dictionary_throw_for_the_pages_catch_blocks()
        {
            // A table that does not exist, here Trainer, makes LoadData throw SqliteException.
            Assert.Throws<SqliteException>(() => SqliteDataAccess.LoadData<CoachModel>("select * from Trainer", P()));
            // An unknown column makes SaveData throw the same exception type.
            Assert.Throws<SqliteException>(() => SqliteDataAccess.SaveData("insert into Coach (Bijnaam) values (@Bijnaam)", P(("@Bijnaam", "Jan"))));
            // A null parameter dictionary throws ArgumentNullException rather than
            // SqliteException.
            Assert.Throws<ArgumentNullException>(() => SqliteDataAccess.DeleteData("delete from Coach where Id = @Id", null));
        }
    }
}
