/*
 * Keeps the app's data in a SQLite file, Golf.db, in the app's local folder and runs
 * caller-supplied SQL against it through Dapper. InitializeDatabase creates the file and the six
 * tables and must finish before any query, since the other methods open the same path and expect
 * those tables. LoadData, SaveData and DeleteData each open a short-lived connection per call,
 * turn the parameter dictionary into Dapper parameters and run the statement, keeping no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using Dapper;
using Microsoft.Data.Sqlite;

namespace DataAccessLibrary.DataAccess
{
    public static class SqliteDataAccess
    {
        /// <summary>
        /// The tables exist once the returned task has completed, so callers await it before any query.
        /// </summary>
        public static async Task InitializeDatabase()
        {
            // OpenIfExists lets this run on every start: an existing file and its rows are kept
            // instead of being replaced or raising an error.
            await ApplicationData.Current.LocalFolder.CreateFileAsync("Golf.db",
                CreationCollisionOption.OpenIfExists);
            // The connection string needs a full file path, so the folder path is joined with the
            // same file name; the other three methods build this same path.
            string dbpath = Path.Combine(Windows.Storage.ApplicationData.Current.LocalFolder.Path, "Golf.db");

            // Each statement uses IF NOT EXISTS, so a repeat run leaves existing tables and rows
            // alone; a table that already exists keeps its old columns even if this text changes.
            string SpelerTableCommand = "CREATE TABLE IF NOT EXISTS Speler (Id INTEGER PRIMARY KEY, Voornaam NVARCHAR, Achternaam NVARCHAR, Handicap REAL, Telefoon NVARCHAR NULL, Email NVARCHAR NULL, ClubId INTEGER, TeamId INTEGER, PuntenVoor INTEGER, PuntenTegen INTEGER)";
            string CoachTableCommand = "CREATE TABLE IF NOT EXISTS Coach (Id INTEGER PRIMARY KEY, Naam NVARCHAR, Telefoon NVARCHAR)";
            string GolfclubTableCommand = "CREATE TABLE IF NOT EXISTS Golfclub (Id INTEGER PRIMARY KEY, Naam NVARCHAR)";
            string KlasseTableCommand = "CREATE TABLE IF NOT EXISTS Klasse(Klasse_Id INTEGER PRIMARY KEY, Klasse_Naam  NVARCHAR, Klasse_Omschrijving NVARCHAR)";
            string WedstrijdTableCommand = "CREATE TABLE IF NOT EXISTS Wedstrijd (Id INTEGER PRIMARY KEY, Datum NVARCHAR CURRENT_DATE, HomeSpeler INTEGER, AwaySpeler INTEGER, HomePunten INTEGER, AwayPunten INTEGER)";
            string TeamTableCommand = "CREATE TABLE IF NOT EXISTS Team (Id INTEGER PRIMARY KEY, KlasseId INTEGER, Speler1Id INTEGER, Speler2Id INTEGER, Speler3Id INTEGER, Speler4Id INTEGER, Speler5Id INTEGER, Speler6Id INTEGER, Naam NVARCHAR, CoachId INTEGER, ClubId INTEGER, PuntenVoor INTEGER, PuntenTegen INTEGER)";

            using (var connection = new SqliteConnection($"Filename={dbpath}"))
            {
                connection.Open();

                SqliteCommand createSpelerTable = new SqliteCommand(SpelerTableCommand, connection);
                SqliteCommand createCoachTable = new SqliteCommand(CoachTableCommand, connection);
                SqliteCommand createGolfclubTable = new SqliteCommand(GolfclubTableCommand, connection);
                SqliteCommand createWedstrijdTable = new SqliteCommand(WedstrijdTableCommand, connection);
                SqliteCommand createTeamTable = new SqliteCommand(TeamTableCommand, connection);
                SqliteCommand createKlasseTable = new SqliteCommand(KlasseTableCommand, connection);

                createSpelerTable.ExecuteReader();
                createCoachTable.ExecuteReader();
                createGolfclubTable.ExecuteReader();
                createWedstrijdTable.ExecuteReader();
                createTeamTable.ExecuteReader();
                createKlasseTable.ExecuteReader();

                connection.Close();
                createSpelerTable = null;
                createCoachTable = null;
                createGolfclubTable = null;
                createWedstrijdTable = null;
                createTeamTable = null;
                createKlasseTable = null;
            }
        }

        /// <summary>
        /// Dapper maps each result column to the T property of the same name, so the SELECT must
        /// name its columns as the model's properties are named.
        /// </summary>
        public static List<T> LoadData<T>(string sqlStatement, Dictionary<string, object> parameters)
        {
            DynamicParameters dynamicParameters = ToDynamicParameters(parameters);

            string path = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Golf.db");

            using (IDbConnection cnn = new SqliteConnection($"Filename={path}"))
            {
                var data = cnn.Query<T>(sqlStatement, dynamicParameters);
                return data.ToList();
            }
        }

        /// <summary>
        /// Runs any non-query statement, such as INSERT or UPDATE, and discards the affected row
        /// count that Execute returns.
        /// </summary>
        public static void SaveData(string sqlStatement, Dictionary<string, object> parameters)
        {
            DynamicParameters dynamicParameters = ToDynamicParameters(parameters);

            string path = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Golf.db");

            using (IDbConnection cnn = new SqliteConnection($"Filename={path}"))
            {
                cnn.Execute(sqlStatement, dynamicParameters);
            }
        }
        /// <summary>
        /// Same body as SaveData; only the name marks the statement as a delete.
        /// </summary>
        public static void DeleteData(string sqlStatement, Dictionary<string, object> parameters)
        {
            DynamicParameters dynamicParameters = ToDynamicParameters(parameters);

            string path = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Golf.db");

            using (IDbConnection cnn = new SqliteConnection($"Filename={path}"))
            {
                cnn.Execute(sqlStatement, dynamicParameters);
            }
        }


        private static DynamicParameters ToDynamicParameters(this Dictionary<string, object> p)
        {
            var output = new DynamicParameters();
            p.ToList().ForEach(x => output.Add(x.Key, x.Value));
            return output;
        }

    }
}
