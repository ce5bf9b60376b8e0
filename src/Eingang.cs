/*
 * Stores and reads a person's arrivals in the eingaenge table, the way Ausgang does for
 * departures, but saving is split into steps. DatenbankSpeichernVorbereiten fills the ref
 * arguments with an open connection and two parameterized commands. DatenbankSpeichernAusfuehren
 * binds this entry's values and inserts only when the count query finds no equal row. The caller
 * closes the connection afterwards. Each step logs its errors and swallows them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace QuavaRo
{
    /// <summary>
    /// Ankunft einer Person an einem Sammelplatz; die Zeit als Text, wie DateTime.ToString() sie schreibt.
    /// </summary>
    [Serializable]
    public class Eingang
    {
        public string Eingangzeit { get; set; } = "";
        public string Sammelplatz { get; set; } = "";

        /// <summary>
        /// Speichert den Eingang zur Person, wenn er dort noch nicht steht.
        /// </summary>
        internal void DatenbankSpeichern(string nummer)
        {
            SQLiteConnection connection = null;
            SQLiteCommand insert = null;
            SQLiteCommand select = null;
            // The commands are bound to this connection, so they must run before the Close below.
            DatenbankSpeichernVorbereiten(ref connection, ref insert, ref select);
            DatenbankSpeichernAusfuehren(insert, select, nummer);
            // The ?. covers a failed preparation that left connection null.
            connection?.Close();
        }

        /// <summary>
        /// Öffnet eine Verbindung und bereitet INSERT und die Abfrage nach schon gespeicherten Zeilen vor.
        /// </summary>
        internal static void DatenbankSpeichernVorbereiten(ref SQLiteConnection connection, ref SQLiteCommand insert, ref SQLiteCommand select)
        {
            try
            {
                connection = new SQLiteConnection(DatabaseApi.ConnectionString);
                connection.Open();
                insert = new SQLiteCommand("INSERT INTO eingaenge (nummer, eingangzeit, sammelplatz) VALUES (@nummer, @zeit, @sammelplatz)", connection);
                select = new SQLiteCommand("SELECT COUNT(*) FROM eingaenge WHERE nummer = @nummer AND eingangzeit = @zeit AND sammelplatz = @sammelplatz", connection);
                // Both commands get the same three string parameters, and
                // DatenbankSpeichernAusfuehren later fills them by name.
                foreach (SQLiteCommand command in new[] { insert, select })
                {
                    command.Parameters.Add("@nummer", DbType.String);
                    command.Parameters.Add("@zeit", DbType.String);
                    command.Parameters.Add("@sammelplatz", DbType.String);
                }
            }
            catch (Exception ex)
            {
                Logging.Error("Eingang", "DatenbankSpeichernVorbereiten", ex.ToString());
            }
        }

        internal void DatenbankSpeichernAusfuehren(SQLiteCommand insert, SQLiteCommand select, string nummer)
        {
            try
            {
                foreach (SQLiteCommand command in new[] { select, insert })
                {
                    command.Parameters["@nummer"].Value = nummer;
                    command.Parameters["@zeit"].Value = Eingangzeit;
                    command.Parameters["@sammelplatz"].Value = Sammelplatz;
                }
                // COUNT(*) is 0 when no row has this nummer, time text and place, so the insert
                // runs. At 1 or more the insert is skipped. The check and the insert are two
                // statements here, not one as in Ausgang.
                if (Convert.ToInt32(select.ExecuteScalar()) == 0)
                    insert.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logging.Error("Eingang", "DatenbankSpeichernAusfuehren", ex.ToString());
            }
        }

        /// <summary>
        /// Removes the arrivals of all persons.
        /// </summary>
        internal static void DatenbankLeeren()
        {
            try
            {
                DatabaseApi.Ausfuehren("DELETE FROM eingaenge");
            }
            catch (Exception ex)
            {
                Logging.Error("Eingang", "DatenbankLeeren", ex.ToString());
            }
        }

        internal static List<Eingang> DatenbankLadenNachPerson(string nummer)
        {
            return DatabaseApi.Abfragen("SELECT eingangzeit, sammelplatz FROM eingaenge WHERE nummer = @nummer ORDER BY rowid",
                new List<DatabaseApi.DbParameter> { new DatabaseApi.DbParameter { Name = "@nummer", Wert = nummer } },
                reader => new Eingang { Eingangzeit = reader["eingangzeit"].ToString(), Sammelplatz = reader["sammelplatz"].ToString() });
        }
    }
}
