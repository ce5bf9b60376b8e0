/*
 * Holds one person's record as strings and flags, together with lists of Eingang and Ausgang
 * entries that carry time strings and Sammelplatz values, and maps the record to the SQLite table
 * personen. The time helpers re-parse those strings on every call and scan both lists; an exit
 * counts only if it is strictly later than the latest entry, and the current Sammelplatz follows
 * the same rule. Reads go through the private SQL helper, which returns persons keyed by Nummer;
 * DatenbankLaden and DatenbankLadenNachNummer then fill both lists through Eingang and Ausgang.
 * Bulk inserts need the order DatenbankAnlegenVorbereiten, DatenbankAnlegenAusfuehren once per
 * person, then DatenbankAnlegenAbschliessen, all sharing one open connection and command.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;

namespace QuavaRo
{
    [System.Serializable()]
    public class Person
    {
        /// <summary>
        /// Key of the dictionary built by SQL and the WHERE key of the update and soft delete, so
        /// it identifies the row; the update never changes it.
        /// </summary>
        public string Nummer { get; set; } = "";
        public string Name { get; set; } = "";
        public string Vorname { get; set; }  = "";
        public string Strasse { get; set; } = "";
        public string PLZ { get; set; } = "";
        public string Ort { get; set; } = "";

        public string Geschlecht { get; set; } = "";
        public string Geburtsdatum { get; set; } = "";

        public string StaatBundesland { get; set; } = "";
        public string Sichtungskategorie { get; set; } = "";
        public string Fachrichtung { get; set; } = "";
        public string Transportmittel { get; set; } = "";
        public string Zielkrankenhaus { get; set; } = "";
        public string Intubiert { get; set; } = "";
        public string Merkmale { get; set; } = "";
        public string Transportnummer { get; set; } = "";
        /// <summary>
        /// Default is the minimum date rendered with the current culture's default format; the
        /// string is written unchanged to ausgangszeit_manuell and read back unchanged.
        /// </summary>
        public string AusgangszeitManuell { get; set; } = DateTime.MinValue.ToString();
        /// <summary>
        /// Written as 1 or 0; on load only a stored 1 becomes true.
        /// </summary>
        public bool GSLnetExport { get; set; } = false;
        /// <summary>
        /// Set in the table by DatenbankLoeschen; loading does not filter on it, so deleted persons
        /// still come back with this flag true.
        /// </summary>
        public bool Geloescht { get; set; } = false;

        /// <summary>
        /// Not written by the insert or update here; filled only when loading through
        /// DatenbankLaden or DatenbankLadenNachNummer.
        /// </summary>
        public List<Eingang> Eingaenge { get; set; } = new List<Eingang>();
        public List<Ausgang> Ausgaenge { get; set; } = new List<Ausgang>();

        /// <summary>
        /// Passes false, so the Sammelplatz is returned even when the person's last movement was an
        /// exit.
        /// </summary>
        public string GetAktuellerSammelplatz()
        {
            return GetAktuellerSammelplatz(false);
        }

        /// <summary>
        /// Takes the Sammelplatz of the latest entry, then lets the latest exit strictly after that
        /// entry replace it. Example: entries A at 10:00 and B at 11:00, exit C at 11:30 gives "C";
        /// with the exit at 10:30 instead it is ignored and "B" is returned. With LeerBeiAusgang
        /// true, the 11:30 case returns "".
        /// </summary>
        public string GetAktuellerSammelplatz(Boolean LeerBeiAusgang)
        {
            string aktuellerSammelplatz = "";
            DateTime letzterEingang = DateTime.MinValue;
            DateTime letzterAusgang = DateTime.MinValue;
            DateTime ausgangszeit = DateTime.MinValue;
            DateTime eingangszeit = DateTime.MinValue;

            foreach (Eingang eingang in Eingaenge)
            {
                // Ersten Eintrag setzen
                if (letzterEingang.Equals(DateTime.MinValue))
                {
                    // DateTime.MinValue doubles as "nothing found yet"; a failed TryParse also
                    // yields MinValue, so the next entry again takes this branch and replaces the
                    // Sammelplatz. If the only entry is unparseable, its Sammelplatz is still
                    // returned.
                    DateTime.TryParse(eingang.Eingangzeit, out letzterEingang);
                    aktuellerSammelplatz = eingang.Sammelplatz;
                }
                else
                {
                    DateTime.TryParse(eingang.Eingangzeit, out eingangszeit);
                    // Strictly greater, so of two entries with the same time the one listed first
                    // keeps its Sammelplatz.
                    if(eingangszeit > letzterEingang)
                    {
                        letzterEingang = eingangszeit;
                        aktuellerSammelplatz = eingang.Sammelplatz;
                    }
                }
            }

            foreach(Ausgang ausgang in Ausgaenge)
            {
                DateTime.TryParse(ausgang.Ausgangszeit, out ausgangszeit);
                // Exits at or before the latest entry are skipped. With no parseable entry
                // letzterEingang stays MinValue, so any parseable exit qualifies.
                if (ausgangszeit > letzterEingang)
                {
                    // Ersten Eintrag setzen
                    if (letzterAusgang.Equals(DateTime.MinValue))
                    {
                        DateTime.TryParse(ausgang.Ausgangszeit, out letzterAusgang);
                        aktuellerSammelplatz = ausgang.Sammelplatz;
                    }
                    else
                    {
                        DateTime.TryParse(ausgang.Ausgangszeit, out ausgangszeit);
                        if (ausgangszeit > letzterAusgang)
                        {
                            letzterAusgang = ausgangszeit;
                            aktuellerSammelplatz = ausgang.Sammelplatz;
                        }
                    }
                }
            }

            // The empty checks come first so DateTime.Parse never sees "". Both strings come from
            // DateTime.ToString() in the current culture, so Parse reads them back in that
            // culture. A person with exits but no parseable entry makes GetLetzterEingang return
            // "", so the exit's Sammelplatz is returned even here.
            if(LeerBeiAusgang
                && !GetLetzterEingang().Equals("") 
                && !GetLetzterAusgang().Equals("") 
                && DateTime.Parse(GetLetzterAusgang()) > DateTime.Parse(GetLetzterEingang()))
            {
                aktuellerSammelplatz = "";
            }

            return aktuellerSammelplatz;
        }

        /// <summary>
        /// Returns the latest parseable Eingangzeit in the culture's default format, or "" when
        /// there are no entries or none parse; GetAktuellerSammelplatz re-parses this string.
        /// </summary>
        public string GetLetzterEingang()
        {
            string LetzterEingang = "";

            DateTime letzterEingang = DateTime.MinValue;
            DateTime eingangszeit = DateTime.MinValue;

            foreach (Eingang eingang in Eingaenge)
            {
                // Ersten Eintrag setzen
                if (letzterEingang.Equals(DateTime.MinValue))
                {
                    DateTime.TryParse(eingang.Eingangzeit, out letzterEingang);
                }
                else
                {
                    DateTime.TryParse(eingang.Eingangzeit, out eingangszeit);
                    if (eingangszeit > letzterEingang)
                    {
                        letzterEingang = eingangszeit;
                    }
                }
            }

            if (!letzterEingang.Equals(DateTime.MinValue))
            {
                LetzterEingang = letzterEingang.ToString();
            }

            return LetzterEingang;
        }

        /// <summary>
        /// Returns the earliest entry time in the fixed form "dd.MM.yyyy HH:mm:ss", or "" when
        /// nothing was found; the Datum and Uhrzeit helpers depend on that layout.
        /// </summary>
        public string GetErsterEingang()
        {
            string ErsterEingang = "";

            DateTime ersterEingang = DateTime.MinValue;
            DateTime eingangszeit = DateTime.MinValue;

            foreach (Eingang eingang in Eingaenge)
            {
                // Ersten Eintrag setzen
                if (ersterEingang.Equals(DateTime.MinValue))
                {
                    DateTime.TryParse(eingang.Eingangzeit, out ersterEingang);
                }
                else
                {
                    DateTime.TryParse(eingang.Eingangzeit, out eingangszeit);
                    if (eingangszeit < ersterEingang)
                    {
                        ersterEingang = eingangszeit;
                    }
                }
            }

            if (!ersterEingang.Equals(DateTime.MinValue))
            {
                // Fixed 19-character layout: date in positions 0 to 9, a space at 10, time in 11
                // to 18. Unlike GetLetzterEingang it does not follow the culture's default format.
                ErsterEingang = ersterEingang.ToString("dd.MM.yyyy HH:mm:ss");
            }

            return ErsterEingang;
        }

        /// <summary>
        /// Cuts the first 10 characters (dd.MM.yyyy). Requires at least one parseable entry: on ""
        /// Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetErsterEingangDatum()
        {
            return GetErsterEingang().Substring(0, 10);
        }

        public string GetErsterEingangUhrzeit()
        {
            // Takes the 8 characters HH:mm:ss after the space at position 11; throws the same way
            // as the date part when GetErsterEingang returns "".
            return GetErsterEingang().Substring(11, 8);
        }

        /// <summary>
        /// Returns the latest exit that is strictly later than the latest entry, in the culture's
        /// default format; once the person re-enters, every earlier exit is ignored and "" is
        /// returned until a newer exit exists.
        /// </summary>
        public string GetLetzterAusgang()
        {
            string letzterAusgang = "";

            DateTime tempLetzterEingang = DateTime.MinValue;
            DateTime tempLetzterAusgang = DateTime.MinValue;
            DateTime ausgangszeit = DateTime.MinValue;
            DateTime eingangszeit = DateTime.MinValue;

            foreach (Eingang eingang in Eingaenge)
            {
                // Ersten Eintrag setzen
                if (tempLetzterEingang.Equals(DateTime.MinValue))
                {
                    DateTime.TryParse(eingang.Eingangzeit, out tempLetzterEingang);
                }
                else
                {
                    DateTime.TryParse(eingang.Eingangzeit, out eingangszeit);
                    if (eingangszeit > tempLetzterEingang)
                    {
                        tempLetzterEingang = eingangszeit;
                    }
                }
            }

            foreach (Ausgang ausgang in Ausgaenge)
            {
                // Unparseable exit times become MinValue and never pass the comparison below,
                // since it is strict.
                DateTime.TryParse(ausgang.Ausgangszeit, out ausgangszeit);
                if (ausgangszeit > tempLetzterEingang)
                {
                    // Ersten Eintrag setzen
                    if (tempLetzterAusgang.Equals(DateTime.MinValue))
                    {
                        DateTime.TryParse(ausgang.Ausgangszeit, out tempLetzterAusgang);
                    }
                    else
                    {
                        // Compares the value parsed at the top of this iteration against the
                        // latest exit so far.
                        if (ausgangszeit > tempLetzterAusgang)
                        {
                            tempLetzterAusgang = ausgangszeit;
                        }
                    }
                }
            }

            if (!tempLetzterAusgang.Equals(DateTime.MinValue))
            {
                letzterAusgang = tempLetzterAusgang.ToString();
            }

            return letzterAusgang;
        }

        /// <summary>
        /// Runs one SELECT over personen with whereFilter appended verbatim, so the caller passes
        /// the full clause including WHERE, or "" for every row. Named parameters are bound from
        /// the list. Any exception is written to the console and the dictionary read so far is
        /// returned, possibly empty. Eingaenge and Ausgaenge stay empty here.
        /// </summary>
        private static Dictionary<string, Person> SQL(String whereFilter, List<DatabaseApi.DbParameter> parameters)
        {
            Dictionary<string, Person> Dictionary = new Dictionary<string, Person>();

            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(DatabaseApi.ConnectionString))
                {
                    DBConnection.Open();

                    string sql = "SELECT rowid, nummer, name, vorname, strasse, plz, ort, geschlecht, geburtsdatum, " +
                                "staat_bundesland, sichtungskategorie, fachrichtung, transportmittel, zielkrankenhaus, intubiert, " +
                                "merkmale, transportnummer, ausgangszeit_manuell, gslnet_export, geloescht " +
                                "FROM personen " + whereFilter;

                    using (SQLiteCommand Command = new SQLiteCommand(sql, DBConnection))
                    {
                        foreach (DatabaseApi.DbParameter parameter in parameters)
                        {
                            // Each Name must match a placeholder such as "@nummer" inside
                            // whereFilter.
                            Command.Parameters.AddWithValue(parameter.Name, parameter.Wert);
                        }

                        using (SQLiteDataReader Datareader = Command.ExecuteReader())
                        {
                            while (Datareader.Read())
                            {
                                Person Person = new Person();
                                // SQL NULL arrives as DBNull, whose ToString() is "", so missing
                                // text columns become empty strings.
                                Person.Nummer = Datareader["nummer"].ToString();
                                Person.Name = Datareader["name"].ToString();
                                Person.Vorname = Datareader["vorname"].ToString();
                                Person.Strasse = Datareader["strasse"].ToString();
                                Person.PLZ = Datareader["plz"].ToString();
                                Person.Ort = Datareader["ort"].ToString();
                                Person.Geschlecht = Datareader["geschlecht"].ToString();
                                Person.Geburtsdatum = Datareader["geburtsdatum"].ToString();
                                Person.StaatBundesland = Datareader["staat_bundesland"].ToString();
                                Person.Sichtungskategorie = Datareader["sichtungskategorie"].ToString();
                                Person.Fachrichtung = Datareader["fachrichtung"].ToString();
                                Person.Transportmittel = Datareader["transportmittel"].ToString();
                                Person.Zielkrankenhaus = Datareader["zielkrankenhaus"].ToString();
                                Person.Intubiert = Datareader["intubiert"].ToString();
                                Person.Merkmale = Datareader["merkmale"].ToString();
                                Person.Transportnummer = Datareader["transportnummer"].ToString();
                                Person.AusgangszeitManuell = Datareader["ausgangszeit_manuell"].ToString();
                                // A stored 0 or any value other than 1 gives false; a NULL makes
                                // Convert.ToInt32 throw, which ends reading in the catch below.
                                Person.GSLnetExport = Convert.ToInt32(Datareader["gslnet_export"]).Equals(1);
                                Person.Geloescht = Convert.ToInt32(Datareader["geloescht"]).Equals(1);

                                // Dictionary.Add throws on a second row with the same nummer; the
                                // catch then leaves only the rows read before it.
                                Dictionary.Add(Person.Nummer, Person);
                            }

                            Datareader.Close();
                        }
                    }

                    DBConnection.Close();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("Person::SQL::" + ex.ToString());
            }

            return Dictionary;
        }

        /// <summary>
        /// Inserts this person as one row on its own connection, with the flags as 1 or 0; the
        /// entry and exit lists are not stored. Errors go to Logging.Error and are not rethrown, so
        /// callers cannot tell whether the row was written.
        /// </summary>
        internal void DatenbankAnlegen()
        {
            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(DatabaseApi.ConnectionString))
                {
                    DBConnection.Open();

                    using (SQLiteCommand Command = new SQLiteCommand(
                        "INSERT INTO personen (" +
                        "nummer, name, vorname, strasse, " +
                        " plz, ort, geschlecht, geburtsdatum, staat_bundesland, sichtungskategorie, fachrichtung, " +
                        "transportmittel, zielkrankenhaus, intubiert, merkmale, transportnummer, ausgangszeit_manuell, gslnet_export, geloescht) " +
                        "VALUES (" +
                        "@nummer, @name, @vorname, @strasse, " +
                        " @plz, @ort, @geschlecht, @geburtsdatum, @staat_bundesland, @sichtungskategorie, @fachrichtung, " +
                        "@transportmittel, @zielkrankenhaus, @intubiert, @merkmale, @transportnummer, @ausgangszeit_manuell, @gslnet_export, @geloescht)", DBConnection))
                    {
                        Command.Parameters.AddWithValue("@nummer", Nummer);
                        Command.Parameters.AddWithValue("@name", Name);
                        Command.Parameters.AddWithValue("@vorname", Vorname);
                        Command.Parameters.AddWithValue("@strasse", Strasse);
                        Command.Parameters.AddWithValue("@plz", PLZ);
                        Command.Parameters.AddWithValue("@ort", Ort);
                        Command.Parameters.AddWithValue("@geschlecht", Geschlecht);
                        Command.Parameters.AddWithValue("@geburtsdatum", Geburtsdatum);
                        Command.Parameters.AddWithValue("@staat_bundesland", StaatBundesland);
                        Command.Parameters.AddWithValue("@sichtungskategorie", Sichtungskategorie);
                        Command.Parameters.AddWithValue("@fachrichtung", Fachrichtung);
                        Command.Parameters.AddWithValue("@transportmittel", Transportmittel);
                        Command.Parameters.AddWithValue("@zielkrankenhaus", Zielkrankenhaus);
                        Command.Parameters.AddWithValue("@intubiert", Intubiert);
                        Command.Parameters.AddWithValue("@merkmale", Merkmale);
                        Command.Parameters.AddWithValue("@transportnummer", Transportnummer);
                        Command.Parameters.AddWithValue("@ausgangszeit_manuell", AusgangszeitManuell);
                        Command.Parameters.AddWithValue("@gslnet_export", GSLnetExport ? 1 : 0);
                        Command.Parameters.AddWithValue("@geloescht", Geloescht ? 1 : 0);

                        Command.ExecuteNonQuery();
                    }

                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                Logging.Error("Person", "DatenbankAnlegen", ex.ToString());
            }
        }

        /// <summary>
        /// Opens a connection and builds the insert command with typed parameters that have no
        /// values yet; both are handed back through ref so one command can be executed for many
        /// persons. If opening fails, the error is logged and the ref arguments may be left unset
        /// or only partly set.
        /// </summary>
        internal static
            void DatenbankAnlegenVorbereiten(
            ref SQLiteConnection sqliteConnection,
            ref SQLiteCommand command)
        {
            try
            {
                sqliteConnection = new SQLiteConnection(DatabaseApi.ConnectionString);
                sqliteConnection.Open();

                command = new SQLiteCommand(
                    "INSERT INTO personen (" +
                    "nummer, name, vorname, strasse, " +
                    " plz, ort, geschlecht, geburtsdatum, staat_bundesland, sichtungskategorie, fachrichtung, " +
                    "transportmittel, zielkrankenhaus, intubiert, merkmale, transportnummer, ausgangszeit_manuell, gslnet_export, geloescht) " +
                    "VALUES (" +
                    "@nummer, @name, @vorname, @strasse, " +
                    " @plz, @ort, @geschlecht, @geburtsdatum, @staat_bundesland, @sichtungskategorie, @fachrichtung, " +
                    "@transportmittel, @zielkrankenhaus, @intubiert, @merkmale, @transportnummer, @ausgangszeit_manuell, @gslnet_export, @geloescht)", sqliteConnection);
                // These names must match exactly the ones DatenbankAnlegenAusfuehren looks up by
                // indexer; a missing name makes that lookup throw there.
                command.Parameters.Add("@nummer", DbType.String);
                command.Parameters.Add("@name", DbType.String);
                command.Parameters.Add("@vorname", DbType.String);
                command.Parameters.Add("@strasse", DbType.String);
                command.Parameters.Add("@plz", DbType.String);
                command.Parameters.Add("@ort", DbType.String);
                command.Parameters.Add("@geschlecht", DbType.String);
                command.Parameters.Add("@geburtsdatum", DbType.String);
                command.Parameters.Add("@staat_bundesland", DbType.String);
                command.Parameters.Add("@sichtungskategorie", DbType.String);
                command.Parameters.Add("@fachrichtung", DbType.String);
                command.Parameters.Add("@transportmittel", DbType.String);
                command.Parameters.Add("@zielkrankenhaus", DbType.String);
                command.Parameters.Add("@intubiert", DbType.String);
                command.Parameters.Add("@merkmale", DbType.String);
                command.Parameters.Add("@transportnummer", DbType.String);
                command.Parameters.Add("@ausgangszeit_manuell", DbType.String);
                command.Parameters.Add("@gslnet_export", DbType.Int32);
                command.Parameters.Add("@geloescht", DbType.Int32);
            }
            catch (Exception ex)
            {
                Logging.Error("Person", "DatenbankAnlegenVorbereiten", ex.ToString());
            }
        }

        /// <summary>
        /// Expects a command from DatenbankAnlegenVorbereiten whose connection is still open; it
        /// overwrites every parameter value, so nothing from the previous person carries over. A
        /// failure is logged, so a caller's loop goes on with the next person.
        /// </summary>
        internal void DatenbankAnlegenAusfuehren(SQLiteCommand command)
        {
            try
            {
                command.Parameters["@nummer"].Value = Nummer;
                command.Parameters["@name"].Value = Name;
                command.Parameters["@vorname"].Value = Vorname;
                command.Parameters["@strasse"].Value = Strasse;
                command.Parameters["@plz"].Value = PLZ;
                command.Parameters["@ort"].Value = Ort;
                command.Parameters["@geschlecht"].Value = Geschlecht;
                command.Parameters["@geburtsdatum"].Value = Geburtsdatum;
                command.Parameters["@staat_bundesland"].Value = StaatBundesland;
                command.Parameters["@sichtungskategorie"].Value = Sichtungskategorie;
                command.Parameters["@fachrichtung"].Value = Fachrichtung;
                command.Parameters["@transportmittel"].Value = Transportmittel;
                command.Parameters["@zielkrankenhaus"].Value = Zielkrankenhaus;
                command.Parameters["@intubiert"].Value = Intubiert;
                command.Parameters["@merkmale"].Value = Merkmale;
                command.Parameters["@transportnummer"].Value = Transportnummer;
                command.Parameters["@ausgangszeit_manuell"].Value = AusgangszeitManuell;
                command.Parameters["@gslnet_export"].Value = GSLnetExport ? 1 : 0;
                command.Parameters["@geloescht"].Value = Geloescht ? 1 : 0;

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logging.Error("Person", "DatenbankAnlegenAusfuehren", ex.ToString());
            }
        }

        /// <summary>
        /// Closes the connection from DatenbankAnlegenVorbereiten; call it after the last
        /// DatenbankAnlegenAusfuehren.
        /// </summary>
        internal static void DatenbankAnlegenAbschliessen(ref SQLiteConnection sqliteConnection)
        {
            try
            {
                sqliteConnection.Close();
            }
            catch (Exception ex)
            {
                Logging.Error("Person", "DatenbankAnlegenAbschliessen", ex.ToString());
            }
        }

        /// <summary>
        /// Overwrites every column of the row whose nummer equals Nummer. If no row matches, the
        /// statement changes nothing and no error is raised; exceptions are written to the console.
        /// </summary>
        internal void DatenbankAktualisieren()
        {
            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(DatabaseApi.ConnectionString))
                {
                    DBConnection.Open();

                    using (SQLiteCommand Command = new SQLiteCommand(
                        "UPDATE personen SET " +
                        "name = @name, " +
                        " vorname = @vorname, " +
                        " strasse = @strasse, " +
                        " plz = @plz, " +
                        " ort = @ort, " +
                        " geschlecht = @geschlecht, " +
                        " geburtsdatum = @geburtsdatum, " +
                        " staat_bundesland = @staat_bundesland, " +
                        " sichtungskategorie = @sichtungskategorie, " +
                        " fachrichtung = @fachrichtung, " +
                        " transportmittel = @transportmittel, " +
                        " zielkrankenhaus = @zielkrankenhaus, " +
                        " intubiert = @intubiert, " +
                        " merkmale = @merkmale, " +
                        " transportnummer = @transportnummer, " +
                        " ausgangszeit_manuell = @ausgangszeit_manuell, " +
                        " gslnet_export = @gslnet_export, " +
                        " geloescht = @geloescht " +
                        " WHERE nummer = @nummer", DBConnection))
                    {
                        Command.Parameters.AddWithValue("@name", Name);
                        Command.Parameters.AddWithValue("@vorname", Vorname);
                        Command.Parameters.AddWithValue("@strasse", Strasse);
                        Command.Parameters.AddWithValue("@plz", PLZ);
                        Command.Parameters.AddWithValue("@ort", Ort);
                        Command.Parameters.AddWithValue("@geschlecht", Geschlecht);
                        Command.Parameters.AddWithValue("@geburtsdatum", Geburtsdatum);
                        Command.Parameters.AddWithValue("@staat_bundesland", StaatBundesland);
                        Command.Parameters.AddWithValue("@sichtungskategorie", Sichtungskategorie);
                        Command.Parameters.AddWithValue("@fachrichtung", Fachrichtung);
                        Command.Parameters.AddWithValue("@transportmittel", Transportmittel);
                        Command.Parameters.AddWithValue("@zielkrankenhaus", Zielkrankenhaus);
                        Command.Parameters.AddWithValue("@intubiert", Intubiert);
                        Command.Parameters.AddWithValue("@merkmale", Merkmale);
                        Command.Parameters.AddWithValue("@transportnummer", Transportnummer);
                        Command.Parameters.AddWithValue("@ausgangszeit_manuell", AusgangszeitManuell);
                        Command.Parameters.AddWithValue("@gslnet_export", GSLnetExport ? 1 : 0);
                        Command.Parameters.AddWithValue("@geloescht", Geloescht ? 1 : 0);
                        Command.Parameters.AddWithValue("@nummer", Nummer);

                        Command.ExecuteNonQuery();
                    }

                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Person::Aktualisieren::" + ex.ToString());
            }
        }

        /// <summary>
        /// Soft delete: the row stays and only geloescht becomes 1, so loaders still return it with
        /// Geloescht true.
        /// </summary>
        internal static void DatenbankLoeschen(string nummer)
        {
            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(DatabaseApi.ConnectionString))
                {
                    DBConnection.Open();

                    using (SQLiteCommand Command = new SQLiteCommand(
                        "UPDATE personen SET geloescht = 1 WHERE nummer = @nummer", DBConnection))
                    {
                        Command.Parameters.AddWithValue("@nummer", nummer);
                        Command.ExecuteNonQuery();
                    }

                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Person::Loeschen::" + ex.ToString());
            }
        }

        /// <summary>
        /// Removes every row of personen in one statement; only this table is affected.
        /// </summary>
        internal static void DatenbankLeeren()
        {
            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(DatabaseApi.ConnectionString))
                {
                    DBConnection.Open();

                    using (SQLiteCommand Command = new SQLiteCommand("DELETE FROM personen", DBConnection))
                    {
                        Command.ExecuteNonQuery();
                    }

                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Person::DatenbankLeeren::" + ex.ToString());
            }
        }

        /// <summary>
        /// Loads every person, soft-deleted ones included, then runs one entry query and one exit
        /// query per person to fill the lists.
        /// </summary>
        internal static Dictionary<string, Person> DatenbankLaden()
        {
            Dictionary<string, Person> Dictionary = SQL("", new List<DatabaseApi.DbParameter>());

            foreach (Person person in Dictionary.Values)
            {
                person.Eingaenge = Eingang.DatenbankLadenNachPerson(person.Nummer);
                person.Ausgaenge = Ausgang.DatenbankLadenNachPerson(person.Nummer);
            }

            return Dictionary;
        }

        internal static Person DatenbankLadenNachNummer(string nummer)
        {
            Person person = null;

            var para = new DatabaseApi.DbParameter();
            para.Name = "@nummer";
            para.Wert = nummer;

            Dictionary<string, Person> Dictionary = SQL("WHERE nummer = @nummer", new List<DatabaseApi.DbParameter>() { para });

            // The dictionary is keyed by nummer, so it holds at most one person; the loop just
            // takes it.
            if (Dictionary.Values.Count > 0)
            {
                foreach (Person p in Dictionary.Values)
                {
                    person = p;
                }
            }

            // person stays null when no row matched or the query failed, and null is returned
            // then.
            if(person != null)
            {
                person.Eingaenge = Eingang.DatenbankLadenNachPerson(person.Nummer);
                person.Ausgaenge = Ausgang.DatenbankLadenNachPerson(person.Nummer);
            }

            return person;
        }

        /// <summary>
        /// Counts every row, soft-deleted ones included; returns 0 when the query fails.
        /// </summary>
        internal static int DatenbankAnzahlVorhanden()
        {
            int Anzahl = 0;

            try
            {
                using (SQLiteConnection DBConnection = new SQLiteConnection(DatabaseApi.ConnectionString))
                {
                    DBConnection.Open();

                    using (SQLiteCommand Command = new SQLiteCommand("SELECT COUNT(*) FROM personen", DBConnection))
                    {
                        using (SQLiteDataReader Datareader = Command.ExecuteReader())
                        {
                            while (Datareader.Read())
                            {
                                Anzahl = Datareader.GetInt32(0);
                            }

                            Datareader.Close();
                        }
                    }

                    DBConnection.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Person::AnzahlVorhanden::" + ex.ToString());
            }

            return Anzahl;
        }
    }
}
