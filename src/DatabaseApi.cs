/*
 * Wraps the SQLite file quavaro.db in Datastorage.WorkPath: it creates the tables, runs commands,
 * and reads rows into lists through a mapping delegate. Every call opens and closes its own
 * connection, so no connection is shared between calls. Ausfuehren lets exceptions reach the
 * caller. Abfragen logs them and returns what it has read so far.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace QuavaRo
{
    /// <summary>
    /// Zugang zur SQLite-Datenbank im Arbeitsverzeichnis: Verbindung, Schema und die Listen der
    /// Rettungsmittel und Krankenhäuser.
    /// </summary>
    class DatabaseApi
    {
        /// <summary>
        /// Name und Wert eines SQL-Parameters.
        /// </summary>
        public class DbParameter
        {
            public string Name { get; set; }
            public object Wert { get; set; }
        }

        /// <summary>
        /// Verbindung zur Datei quavaro.db im WorkPath.
        /// </summary>
        public static string ConnectionString
        {
            // Built anew on each access, so a changed WorkPath applies to the next connection.
            get { return "Data Source=" + Path.Combine(Datastorage.WorkPath, "quavaro.db") + ";Version=3;"; }
        }

        /// <summary>
        /// Legt die Tabellen an, die noch fehlen.
        /// </summary>
        public static void DatenbankAnlegen()
        {
            // The directory has to exist before SQLite can create the file on the first Open.
            Directory.CreateDirectory(Datastorage.WorkPath);
            // IF NOT EXISTS lets this run on every start. An existing table keeps its old columns,
            // so a column added here does not reach an older file. No keys are declared, so only
            // rowid gives the insertion order.
            Ausfuehren(
                "CREATE TABLE IF NOT EXISTS personen (nummer TEXT NOT NULL, name TEXT, vorname TEXT, strasse TEXT, plz TEXT, ort TEXT, " +
                "geschlecht TEXT, geburtsdatum TEXT, staat_bundesland TEXT, sichtungskategorie TEXT, fachrichtung TEXT, " +
                "transportmittel TEXT, zielkrankenhaus TEXT, intubiert TEXT, merkmale TEXT, transportnummer TEXT, " +
                "ausgangszeit_manuell TEXT, gslnet_export INTEGER NOT NULL DEFAULT 0, geloescht INTEGER NOT NULL DEFAULT 0); " +
                "CREATE TABLE IF NOT EXISTS eingaenge (nummer TEXT NOT NULL, eingangzeit TEXT, sammelplatz TEXT); " +
                "CREATE TABLE IF NOT EXISTS ausgaenge (nummer TEXT NOT NULL, ausgangszeit TEXT, sammelplatz TEXT);");
        }

        /// <summary>
        /// Rettungsmittel, die bei Personen schon eingetragen sind.
        /// </summary>
        public static List<String> RettungsmittelLaden()
        {
            // Rows with NULL are also left out, because NULL <> '' is not true. DISTINCT drops
            // duplicates, but no sort order is set.
            return Abfragen("SELECT DISTINCT transportmittel FROM personen WHERE transportmittel <> ''",
                new List<DbParameter>(), reader => reader.GetString(0));
        }

        /// <summary>
        /// Krankenhäuser, die bei Personen schon eingetragen sind.
        /// </summary>
        public static List<String> KrankenhaeuserLaden()
        {
            return Abfragen("SELECT DISTINCT zielkrankenhaus FROM personen WHERE zielkrankenhaus <> ''",
                new List<DbParameter>(), reader => reader.GetString(0));
        }

        internal static void Ausfuehren(string sql, params DbParameter[] parameters)
        {
            using (SQLiteConnection DBConnection = new SQLiteConnection(ConnectionString))
            {
                DBConnection.Open();
                using (SQLiteCommand Command = new SQLiteCommand(sql, DBConnection))
                {
                    foreach (DbParameter parameter in parameters)
                        Command.Parameters.AddWithValue(parameter.Name, parameter.Wert);
                    Command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Calls lesen once per row while the reader is open. On an error it logs and returns the
        /// rows read so far, so an empty list can mean no rows or a failed query.
        /// </summary>
        internal static List<T> Abfragen<T>(string sql, List<DbParameter> parameters, Func<SQLiteDataReader, T> lesen)
        {
            List<T> liste = new List<T>();
            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(ConnectionString))
                {
                    DBConnection.Open();
                    using (SQLiteCommand Command = new SQLiteCommand(sql, DBConnection))
                    {
                        foreach (DbParameter parameter in parameters)
                            Command.Parameters.AddWithValue(parameter.Name, parameter.Wert);
                        using (SQLiteDataReader Datareader = Command.ExecuteReader())
                        {
                            while (Datareader.Read())
                                liste.Add(lesen(Datareader));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Error("DatabaseApi", "Abfragen", ex.ToString());
            }
            return liste;
        }
    }
}
