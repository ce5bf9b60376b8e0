/*
 * Stores a person's departures from a collection point in the ausgaenge table, keyed by the
 * person's nummer, and reads them back in the order they were saved. Saving and clearing log any
 * exception and swallow it. Reading returns an empty list when the query fails, so callers never
 * get an exception from this class.
 */
using System;
using System.Collections.Generic;

namespace QuavaRo
{
    /// <summary>
    /// Abgang einer Person von einem Sammelplatz; die Zeit als Text, wie DateTime.ToString() sie schreibt.
    /// </summary>
    [Serializable]
    public class Ausgang
    {
        public string Ausgangszeit { get; set; } = "";
        public string Sammelplatz { get; set; } = "";

        /// <summary>
        /// Speichert den Ausgang zur Person, wenn er dort noch nicht steht.
        /// </summary>
        internal void DatenbankSpeichern(string nummer)
        {
            try
            {
                // The WHERE NOT EXISTS turns the insert into a no-op when the same nummer, time
                // text and place are already stored, so saving a list twice adds no rows. The time
                // is compared as exact text.
                DatabaseApi.Ausfuehren("INSERT INTO ausgaenge (nummer, ausgangszeit, sammelplatz) SELECT @nummer, @zeit, @sammelplatz " +
                    "WHERE NOT EXISTS (SELECT 1 FROM ausgaenge WHERE nummer = @nummer AND ausgangszeit = @zeit AND sammelplatz = @sammelplatz)",
                    new DatabaseApi.DbParameter { Name = "@nummer", Wert = nummer },
                    new DatabaseApi.DbParameter { Name = "@zeit", Wert = Ausgangszeit },
                    new DatabaseApi.DbParameter { Name = "@sammelplatz", Wert = Sammelplatz });
            }
            catch (Exception ex)
            {
                Logging.Error("Ausgang", "DatenbankSpeichern", ex.ToString());
            }
        }

        /// <summary>
        /// Removes the departures of every person, not of a single one.
        /// </summary>
        internal static void DatenbankLeeren()
        {
            try
            {
                DatabaseApi.Ausfuehren("DELETE FROM ausgaenge");
            }
            catch (Exception ex)
            {
                Logging.Error("Ausgang", "DatenbankLeeren", ex.ToString());
            }
        }

        internal static List<Ausgang> DatenbankLadenNachPerson(string nummer)
        {
            return DatabaseApi.Abfragen("SELECT ausgangszeit, sammelplatz FROM ausgaenge WHERE nummer = @nummer ORDER BY rowid",
                new List<DatabaseApi.DbParameter> { new DatabaseApi.DbParameter { Name = "@nummer", Wert = nummer } },
                reader => new Ausgang { Ausgangszeit = reader["ausgangszeit"].ToString(), Sammelplatz = reader["sammelplatz"].ToString() });
        }
    }
}
