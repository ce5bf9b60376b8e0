/*
 * Keeps the program's shared state in static members (options, the Personen dictionary keyed by
 * each person's Nummer, lookup lists, network and serial values) together with the operations that
 * change and persist it. EingangBuchen, AusgangBuchen, Aktualisieren and Personenliste route to
 * one another depending on whether a Nummer is already in Personen. They write the person with its
 * entries and exits to the database, may broadcast a Nachricht to all network clients, and finally
 * raise a static event for the interface. ListeSpeichern and ListeLaden(String) move the whole
 * person list to and from an encrypted XML file, ListeLaden() reloads it from the database, and
 * rescue means, hospitals and settings use plain XML written to a temporary file and then moved
 * into place. Without a valid serial, AusgangBuchen for an unknown person, file loading and
 * StatusAktualisieren stop at ten persons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

using System.Data.SQLite;
using System.Reflection;

using Newtonsoft.Json;

namespace QuavaRo
{
    /// <summary>
    /// Oberste Verwaltungsklasse für alle Daten des Programms.
    /// Beinhaltet alle Methoden, um die Daten zu sortieren und abzurufen.
    /// </summary>
    class Datastorage
    {
        #region Properties

        #region Einsatzformular

        /// <summary>
        /// Formular der Einsätze
        /// </summary>
        private static frmEinsaetze _fEinsaetze;

        #endregion

        #region Workpath

        /// <summary>
        /// Arbeitsverzeichnis des Programms.
        /// </summary>
        public static String WorkPath { get; set; } = "";

        #endregion

        #region Serial

        /// <summary>
        /// Lizenz-Seriennummer.
        /// </summary>
        public static String Serial { get; set; } = "";

        #endregion

        #region SerialValid

        /// <summary>
        /// Ob die Seriennummer gültig ist oder nicht
        /// </summary>
        public static Boolean SerialValid { get; set; } = false;
        #endregion

        #region Personen

        /// <summary>
        /// Dictionary, das die Daten aller Personen im System enthält.
        /// </summary>
        public static Dictionary<String, Person> Personen = new Dictionary<String, Person>();

        #endregion

        #region Serverliste

        /// <summary>
        /// Serverliste
        /// </summary>
        public static List<String> Serverliste = new List<String>();

        #endregion

        #region NetzwerkClients

        /// <summary>
        /// Dictionary(IPv4, NetzwerkClientKlasse)
        /// Liste mit den verbundenen Netzwerk-Clients
        /// </summary>
        public static Dictionary<String, NetzwerkClient> NetzwerkClients = new Dictionary<String, NetzwerkClient>();

        #endregion

        #region Optionen

        /// <summary>
        /// Optionen des Programms
        /// </summary>
        private static Settings _Optionen = new Settings();

        /// <summary>
        /// Gibt die Optionen des Programms aus oder setzt sie.
        /// </summary>
        public static Settings Optionen
        {
            // Hands out the stored instance itself, so a caller that changes its members changes
            // the live options, and EinstellungenSpeichern writes whichever instance is current at
            // that moment.
            get { return _Optionen; }
            set { _Optionen = value; }
        }

        #endregion

        #region Sammelplatz

        /// <summary>
        /// Name des Sammelplatzes auf dem das Programm gestartet wurde
        /// </summary>
        public static String Sammelplatz { get; set; } = "";

        #endregion

        #region Sichtungskategorien

        /// <summary>
        /// Liste mit den Sichtungskategorien
        /// </summary>
        private static List<String> _Sichtungskategorien = new List<String> { "S I (rot)", "S II (gelb)", "S III (grün)", "S IV (blau)", "Tot", "Betreuung", "Leicht verletzt", "Schwer verletzt" };

        /// <summary>
        /// Gibt die Liste mit den Sichtungskategorien aus oder setzt sie.
        /// </summary>
        public static List<String> Sichtungskategorien
        {
            // The default names are the same literals StatusAktualisieren compares against, so a
            // list set here with other spellings leaves those persons out of every per-category
            // count, although they still count in the totals.
            get { return _Sichtungskategorien; }
            set { _Sichtungskategorien = value; }
        }

        #endregion

        #region Autonummer

        /// <summary>
        /// Aktuelle Autonummer um die einzelnen Transportmittel zu unterscheiden
        /// </summary>
        public static int Autonummer { get; set; } = 1;

        #endregion

        #region Entschlüsselungsfehler

        /// <summary>
        /// Flag ob beim letzten frmMain_Load ein Entschlüsselungsfehler aufgetreten sind
        /// </summary>
        public static Boolean Entschluesselungsfehler { get; set; } = false;

        #endregion

        #region Rettungsmittel

        /// <summary>
        /// Liste mit den Rettungsmitteln
        /// </summary>
        public static List<String> Rettungsmittel { get; set; } = new List<String>();

        #endregion

        #region Krankenhaeuser

        /// <summary>
        /// Liste mit den Krankenhäusern
        /// </summary>
        public static List<String> Krankenhaeuser { get; set; } = new List<String>();

        #endregion
        #region MulticastHost

        /// <summary>
        /// Multicast-Host
        /// </summary>
        public static String MulticastHost { get; set; } = "";

        #endregion
        #region Einsatz

        /// <summary>
        /// Name des Einsatzes
        /// </summary>
        public static Einsatz Einsatz { get; set; }

        #endregion Einsatz

        #region Betriebsmodus

        /// <summary>
        /// Mögliche Betriebsmodi des Programms als Typ
        /// </summary>
        public enum Betriebsmodi
        {
            /// <summary>
            /// The explicit values fix the integer behind each mode; an unassigned Betriebsmodus
            /// holds 0 and therefore reads as Behandlungsplatz.
            /// </summary>
            Behandlungsplatz = 0,
            Betreuungsplatz = 1
        }

        /// <summary>
        /// Betriebsmodus des Programms; Behandlungsplatz oder Betreuungsplatz
        /// </summary>
        public static Betriebsmodi Betriebsmodus { get; set; }

        #endregion Betriebsmodus

        #region Standort

        /// <summary>
        /// Mögliche Standorte des Programms als Typ
        /// </summary>
        public enum Standorte
        {
            /// <summary>
            /// As with the modes, an unassigned Standort holds 0 and therefore reads as Eingang.
            /// </summary>
            Eingang = 0,
            Ausgang = 1
        }


        /// <summary>
        /// Standortort des Programms; Eingang oder Ausgang
        /// </summary>
        public static Standorte Standort { get; set; }

        #endregion Standort

        #region Version

        /// <summary>
        /// Version des Programms
        /// </summary>
        private static System.Version _Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// Prüft, ob auf die Zugriffsrechte des angegebenen Pfades zugegriffen werden kann.
        /// </summary>
        /// <param name="Pfad"></param>
        /// <returns></returns>
        public static Boolean Schreibrechte(String Pfad)
        {
            // Only reads the access-control list of the directory; the result is true whenever
            // that read succeeds, and only UnauthorizedAccessException becomes false, so a missing
            // directory or another I/O error reaches the caller as an exception.
            try
            {
                // The returned security object is discarded; the call serves only as the test of
                // whether access is granted.
                System.IO.Directory.GetAccessControl(Pfad);
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gibt die aktuell verwendete Version des Programms aus.
        /// </summary>
        internal static System.Version Version { get { return _Version; } }

        #endregion

        #region Crypt

        /// <summary>
        /// Crypt
        /// </summary>
        internal static Crypt Crypt { get; set; } = new Crypt();

        #endregion

        #region WebAPI

        /// <summary>
        /// WebAPI
        /// </summary>
        internal static Online WebAPI { get; set; }

        #endregion

        #region IpAdressen

        /// <summary>
        /// Liste mit IP-Adressen
        /// </summary>
        public static List<String> IpAdressen { get; set; } = new List<String>();

        #endregion

        #region StartupPath

        /// <summary>
        /// String StartupPath
        /// </summary>
        public static String StartupPath { get; set; }

        #endregion

        #endregion

        #region Delegates/Events

        //Eingang
        public delegate void EingangHandler(Person person);
        /// <summary>
        /// Static events keep every subscriber referenced for the life of the process until the
        /// handler is removed again with -=.
        /// </summary>
        public static event EingangHandler Eingang_Event;

        //Aktualisierung
        public delegate void AktualisierungHandler(Person person);
        /// <summary>
        /// Receives the stored, merged person object from Aktualisieren, not the incoming copy.
        /// </summary>
        public static event AktualisierungHandler Aktualisierung_Event;

        //Ausgang
        public delegate void AusgangHandler(Person person);
        /// <summary>
        /// Receives the stored person after AusgangBuchen has appended the exit to it.
        /// </summary>
        public static event AusgangHandler Ausgang_Event;

        //Personen
        public delegate void PersonenlisteHandler(List<String> Nummern);
        /// <summary>
        /// Carries only the Nummern that one Personenliste call newly added, raised once per batch
        /// instead of once per person.
        /// </summary>
        public static event PersonenlisteHandler Personenliste_Event;

        //ListeLaden
        public delegate void ListeLadenHandler();
        public static event ListeLadenHandler ListeLaden_Event;

        //ListeLeeren
        public delegate void ListeLeerenHandler();
        public static event ListeLeerenHandler ListeLeeren_Event;

        //Eingang
        protected static void OnEingang(Person person)
        {
            // With no subscriber the event field is null and nothing happens; every raiser below
            // follows the same check.
            if (Eingang_Event != null)
                Eingang_Event(person);
        }

        //Aktualisierung
        protected static void OnAktualisierung(Person person, Boolean listeSpeichern)
        {
            // Raised by Aktualisieren only when the merge changed at least one value.
            if (Aktualisierung_Event != null)
                Aktualisierung_Event(person);
        }

        //Ausgang
        protected static void OnAusgang(Person person)
        {
            // Raised only for a person that was already known; a new person booked through
            // AusgangBuchen is announced through OnEingang instead.
            if (Ausgang_Event != null)
                Ausgang_Event(person);
        }

        //Personen
        protected static void OnPersonenliste(List<String> Nummern)
        {
            // Raised before the second pass of Personenliste, so handlers see the new persons
            // before any merge of known ones.
            if (Personenliste_Event != null)
                Personenliste_Event(Nummern);
        }

        //ListeLaden
        protected static void OnListeLaden()
        {
            // Raised after Personen was replaced from the database or after a file was merged, so
            // handlers should reread the whole dictionary.
            if (ListeLaden_Event != null)
                ListeLaden_Event();
        }

        //ListeLeeren
        protected static void OnListeLeeren()
        {
            // Raised after memory and all three database tables were cleared.
            if (ListeLeeren_Event != null)
                ListeLeeren_Event();
        }

        #endregion Delegates/Events

        #region Methoden

        /// <summary>
        /// Fügt der Datenhalde den Eingang einer Person hinzu.
        /// </summary>
        /// <param name="person">Personimit Eingang</param>
        public static void EingangBuchen(Person person, Boolean Netzwerk)
        {
            // EingangBuchen and Aktualisieren call each other only for the opposite case of the
            // ContainsKey test, so the routing takes at most one hop: a known Nummer here becomes
            // a merge with listeSpeichern true, an unknown one there becomes this insert.
            if (!Personen.ContainsKey(person.Nummer))
            {
                // The person row is written first, then each entry and exit is saved under the
                // same Nummer.
                person.DatenbankAnlegen();

                //Eingänge in Datenbank speichern
                foreach (Eingang eingang in person.Eingaenge)
                    eingang.DatenbankSpeichern(person.Nummer);

                //Ausgänge in Datenbank speichern
                foreach (Ausgang ausgang in person.Ausgaenge)
                    ausgang.DatenbankSpeichern(person.Nummer);

                // The dictionary entry is added only after the database writes, so an exception
                // from one of them leaves Personen unchanged.
                Personen.Add(person.Nummer, person);

                // Callers pass false to book without sending; otherwise every connected client
                // receives the person as it was passed in, tagged with this machine's address.
                if (Netzwerk == true)
                    NetzwerkServer.SendToAllClients(new Nachricht { Nachrichtentyp = "EingangBuchen", Inhalt = person, Sender = NetzwerkServer.GetIPAddress() });

                // Raised last, so handlers already find the person in Personen.
                OnEingang(person);
            }
            else
                Datastorage.Aktualisieren(person, Netzwerk, true);
        }

        /// <summary>
        /// Convenience overload that always broadcasts the booking.
        /// </summary>
        public static void EingangBuchen(Person person)
        {
            Datastorage.EingangBuchen(person, true);
        }

        /// <summary>
        /// Aktualisiert die Daten einer Person in der Datenhalde.
        /// </summary>
        /// <param name="person">Person mit den neuen Daten</param>
        public static void Aktualisieren(Person person, Boolean listeSpeichern)
        {
            // Convenience overload that always broadcasts a resulting change.
            Datastorage.Aktualisieren(person, true, listeSpeichern);
        }

        /// <summary>
        /// Merges an incoming copy into the stored person with the same Nummer, field by field, and
        /// collects whether anything changed. Example: stored Name "Müller" with incoming "" keeps
        /// "Müller"; incoming "Meier" replaces it and sets aenderung. A stored null field is
        /// replaced even by an incoming null, and that still counts as a change, so the database
        /// update and event follow.
        /// </summary>
        public static void Aktualisieren(Person person, Boolean Netzwerk, Boolean listeSpeichern)
        {
            if (Personen.ContainsKey(person.Nummer))
            {
                //Änderung?
                Boolean aenderung = false;
                // These flags are reset for every incoming entry or exit inside the loops below.
                Boolean ExistsEin = false;
                Boolean ExistsAus = false;

                //Daten auf Änderung prüfen und falls bedarf, nachtragen

                #region Name

                if (Personen[person.Nummer].Name == null)
                {
                    Personen[person.Nummer].Name = person.Name;
                    aenderung = true;
                }
                else
                {
                    // Merge rule used for every text field: a null stored value is always
                    // replaced, even by null or an empty value. A non-null stored value is
                    // replaced only by a different, non-empty incoming value, so a blank from
                    // another station never erases data. A null incoming value counts as blank.
                    if (!Personen[person.Nummer].Name.Equals(person.Name) && !String.IsNullOrEmpty(person.Name))
                    {
                        Personen[person.Nummer].Name = person.Name;
                        aenderung = true;
                    }
                }

                #endregion Name

                #region Vorname

                if (Personen[person.Nummer].Vorname == null)
                {
                    Personen[person.Nummer].Vorname = person.Vorname;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Vorname.Equals(person.Vorname) && !String.IsNullOrEmpty(person.Vorname))
                    {
                        Personen[person.Nummer].Vorname = person.Vorname;
                        aenderung = true;
                    }
                }

                #endregion Vorname

                #region Geburtsdatum

                // Geburtsdatum is kept as text, so two spellings of the same date count as
                // different values and the incoming one wins.
                if (Personen[person.Nummer].Geburtsdatum == null)
                {
                    Personen[person.Nummer].Geburtsdatum = person.Geburtsdatum;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Geburtsdatum.Equals(person.Geburtsdatum) && !String.IsNullOrEmpty(person.Geburtsdatum))
                    {
                        Personen[person.Nummer].Geburtsdatum = person.Geburtsdatum;
                        aenderung = true;
                    }
                }

                #endregion Geburtsdatum

                #region Geschlecht

                // The values compared with "m" and "w" in StatusAktualisieren come from here; any
                // other value is counted in the total but in neither gender count.
                if (Personen[person.Nummer].Geschlecht == null)
                {
                    Personen[person.Nummer].Geschlecht = person.Geschlecht;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Geschlecht.Equals(person.Geschlecht) && !String.IsNullOrEmpty(person.Geschlecht))
                    {
                        Personen[person.Nummer].Geschlecht = person.Geschlecht;
                        aenderung = true;
                    }
                }

                #endregion Geschlecht

                #region Straße

                if (Personen[person.Nummer].Strasse == null)
                {
                    Personen[person.Nummer].Strasse = person.Strasse;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Strasse.Equals(person.Strasse) && !String.IsNullOrEmpty(person.Strasse))
                    {
                        Personen[person.Nummer].Strasse = person.Strasse;
                        aenderung = true;
                    }
                }

                #endregion Straße

                #region PLZ

                if (Personen[person.Nummer].PLZ == null)
                {
                    Personen[person.Nummer].PLZ = person.PLZ;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].PLZ.Equals(person.PLZ) && !String.IsNullOrEmpty(person.PLZ))
                    {
                        Personen[person.Nummer].PLZ = person.PLZ;
                        aenderung = true;
                    }
                }

                #endregion PLZ

                #region Ort

                if (Personen[person.Nummer].Ort == null)
                {
                    Personen[person.Nummer].Ort = person.Ort;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Ort.Equals(person.Ort) && !String.IsNullOrEmpty(person.Ort))
                    {
                        Personen[person.Nummer].Ort = person.Ort;
                        aenderung = true;
                    }
                }

                #endregion Ort

                #region Staat

                if (Personen[person.Nummer].StaatBundesland == null)
                {
                    Personen[person.Nummer].StaatBundesland = person.StaatBundesland;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].StaatBundesland.Equals(person.StaatBundesland) && !String.IsNullOrEmpty(person.StaatBundesland))
                    {
                        Personen[person.Nummer].StaatBundesland = person.StaatBundesland;
                        aenderung = true;
                    }
                }

                #endregion Staat

                #region Merkmale

                if (Personen[person.Nummer].Merkmale == null)
                {
                    Personen[person.Nummer].Merkmale = person.Merkmale;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Merkmale.Equals(person.Merkmale) && !String.IsNullOrEmpty(person.Merkmale))
                    {
                        Personen[person.Nummer].Merkmale = person.Merkmale;
                        aenderung = true;
                    }
                }

                #endregion Merkmale

                #region Transportmittel

                // StatusAktualisieren uses this field to decide whether an exit counts as a
                // transport, so keeping it non-blank matters.
                if (Personen[person.Nummer].Transportmittel == null)
                {
                    Personen[person.Nummer].Transportmittel = person.Transportmittel;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Transportmittel.Equals(person.Transportmittel) && !String.IsNullOrEmpty(person.Transportmittel))
                    {
                        Personen[person.Nummer].Transportmittel = person.Transportmittel;
                        aenderung = true;
                    }
                }

                #endregion Transportmittel

                #region Zielkrankenhaus

                if (Personen[person.Nummer].Zielkrankenhaus == null)
                {
                    Personen[person.Nummer].Zielkrankenhaus = person.Zielkrankenhaus;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Zielkrankenhaus.Equals(person.Zielkrankenhaus) && !String.IsNullOrEmpty(person.Zielkrankenhaus))
                    {
                        Personen[person.Nummer].Zielkrankenhaus = person.Zielkrankenhaus;
                        aenderung = true;
                    }
                }

                #endregion Zielkrankenhaus

                #region Transportnummer

                // Unlike the other text fields, an incoming null is skipped entirely, so a stored
                // null stays null and no change is recorded; a stored value is replaced only by a
                // different non-empty one.
                if (person.Transportnummer != null)
                {
                    if (Personen[person.Nummer].Transportnummer == null)
                    {
                        Personen[person.Nummer].Transportnummer = person.Transportnummer;
                        aenderung = true;
                    }
                    else
                    {
                        if (!Personen[person.Nummer].Transportnummer.Equals(person.Transportnummer) && !person.Transportnummer.Equals(""))
                        {
                            Personen[person.Nummer].Transportnummer = person.Transportnummer;
                            aenderung = true;
                        }
                    }
                }

                #endregion Transportnummer

                #region Sichtungskategorie

                // The category text is later matched literally against the names in
                // Sichtungskategorien when counting.
                if (Personen[person.Nummer].Sichtungskategorie == null)
                {
                    Personen[person.Nummer].Sichtungskategorie = person.Sichtungskategorie;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Sichtungskategorie.Equals(person.Sichtungskategorie) && !String.IsNullOrEmpty(person.Sichtungskategorie))
                    {
                        Personen[person.Nummer].Sichtungskategorie = person.Sichtungskategorie;
                        aenderung = true;
                    }
                }
                #endregion Sichtungskategorie

                #region Fachrichtung

                // Same merge rule as the other text fields: only a non-empty differing value
                // replaces a stored one.
                if (Personen[person.Nummer].Fachrichtung == null)
                {
                    Personen[person.Nummer].Fachrichtung = person.Fachrichtung;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Fachrichtung.Equals(person.Fachrichtung) && !String.IsNullOrEmpty(person.Fachrichtung))
                    {
                        Personen[person.Nummer].Fachrichtung = person.Fachrichtung;
                        aenderung = true;
                    }
                }
                #endregion Fachrichtung

                #region Intubiert

                // The stored Intubiert is compared against "" rather than null, so it is assumed
                // never to be null. An empty or null incoming value never overwrites a stored one.
                if (Personen[person.Nummer].Intubiert.Equals("") && !String.IsNullOrEmpty(person.Intubiert))
                {
                    Personen[person.Nummer].Intubiert = person.Intubiert;
                    aenderung = true;
                }
                else
                {
                    if (!Personen[person.Nummer].Intubiert.Equals(person.Intubiert) && !String.IsNullOrEmpty(person.Intubiert))
                    {
                        Personen[person.Nummer].Intubiert = person.Intubiert;
                        aenderung = true;
                    }
                }
                #endregion Intubiert

                #region Geloescht

                // Geloescht can only move from false to true through a merge; an incoming false
                // never brings a deleted person back.
                if (Personen[person.Nummer].Geloescht == false && person.Geloescht == true)
                {
                    Personen[person.Nummer].Geloescht = true;
                    aenderung = true;
                }

                #endregion Geloescht

                #region Eingaenge

                // An entry is identified by the pair of Eingangzeit and Sammelplatz. Because a new
                // entry is added to the stored list before the next incoming one is checked, an
                // incoming list holding the same pair twice adds it only once. When person is the
                // stored object itself, both loops walk the same list, each entry finds itself and
                // nothing is added, so the list is never changed while it is enumerated.
                foreach (Eingang eingang in person.Eingaenge)
                {
                    ExistsEin = false;
                    foreach (Eingang eing in Personen[person.Nummer].Eingaenge)
                    {
                        if (eingang.Eingangzeit.Equals(eing.Eingangzeit) && eingang.Sammelplatz.Equals(eing.Sammelplatz))
                        {
                            ExistsEin = true;
                            break;
                        }
                    }
                    if (ExistsEin == false)
                    {
                        // The incoming entry object itself is stored, so it is shared with the
                        // incoming person.
                        Personen[person.Nummer].Eingaenge.Add(eingang);

                        //in DB anlegen
                        eingang.DatenbankSpeichern(person.Nummer);
                        aenderung = true;
                    }
                }

                #endregion Eingaenge

                #region Ausgaenge

                // Exits use the same rule as entries, keyed by Ausgangszeit and Sammelplatz.
                foreach (Ausgang ausgang in person.Ausgaenge)
                {
                    ExistsAus = false;
                    foreach (Ausgang aus in Personen[person.Nummer].Ausgaenge)
                    {
                        if (ausgang.Ausgangszeit.Equals(aus.Ausgangszeit) && ausgang.Sammelplatz.Equals(aus.Sammelplatz))
                        {
                            ExistsAus = true;
                            break;
                        }
                    }
                    if (ExistsAus == false)
                    {
                        Personen[person.Nummer].Ausgaenge.Add(ausgang);

                        //in DB anlegen
                        ausgang.DatenbankSpeichern(person.Nummer);
                        aenderung = true;
                    }
                }

                #endregion Ausgaenge

                //Bei Änderung, Person updaten
                if (aenderung == true)
                {
                    // GSLnetExport is cleared on every change, so a person counts as not exported
                    // again after any merged update.
                    Personen[person.Nummer].GSLnetExport = false;

                    //Änderungen auf Datenbank speichern
                    Personen[person.Nummer].DatenbankAktualisieren();

                    // The incoming copy is sent, not the merged stored object, while local
                    // handlers below receive the stored object.
                    if (Netzwerk == true)
                        NetzwerkServer.SendToAllClients(new Nachricht { Nachrichtentyp = "Aktualisieren", Inhalt = person, Sender = NetzwerkServer.GetIPAddress() });
                    OnAktualisierung(Personen[person.Nummer], listeSpeichern);
                }
            }
            else
                Datastorage.EingangBuchen(person, Netzwerk);
        }

        /// <summary>
        /// New persons are first added and reported together in one list event. The second pass
        /// then merges every person, including the new ones, without saving the list. For a new
        /// person this finds no changes unless its data differs from itself, so the first pass
        /// alone creates its record with its entries and exits.
        /// </summary>
        public static void Personenliste(List<Person> personen, Boolean ImNetzwerkSenden)
        {
            // Collects the Nummern added in the first pass for the single list event.
            List<String> Nummern = new List<String>();
            foreach (Person person in personen)
            {
                if (!Personen.ContainsKey(person.Nummer))
                {
                    // Unlike EingangBuchen, the person enters Personen before its database writes,
                    // and neither OnEingang nor a network send happens for it here.
                    Personen.Add(person.Nummer, person);

                    //Person mit ihren Eingängen und Ausgängen in Datenbank anlegen
                    person.DatenbankAnlegen();
                    foreach (Eingang eingang in person.Eingaenge)
                        eingang.DatenbankSpeichern(person.Nummer);
                    foreach (Ausgang ausgang in person.Ausgaenge)
                        ausgang.DatenbankSpeichern(person.Nummer);

                    Nummern.Add(person.Nummer);
                }
            }

            // No event when every person in the batch was already known.
            if (Nummern.Count > 0)
                OnPersonenliste(Nummern);

            // Known persons are merged with the caller's network flag, so their changes are
            // broadcast only when ImNetzwerkSenden is true.
            foreach (Person person in personen)
            {
                // Entries and exits of persons that were added in the first pass were written
                // there; here they already match the stored object, so they are not saved again.
                Aktualisieren(person, ImNetzwerkSenden, false);
            }
        }

        /// <summary>
        /// Fügt der Datenhalde einen Ausgang hinzu, der keinen oder einen vorhandenen Eingang hat.
        /// </summary>
        /// <param name="person">Person, die den Ausgang hat</param>
        public static void AusgangBuchen(Person person)
        {
            // Convenience overload that always broadcasts the exit.
            Datastorage.AusgangBuchen(person, true);
        }

        /// <summary>
        /// For a known Nummer, one exit is appended to the stored person; it is built from the
        /// manual or current time when the incoming person has no exits, or else taken from the
        /// incoming list. For an unknown Nummer, the exit is attached to the incoming person, which
        /// is then booked as a new entry.
        /// </summary>
        public static void AusgangBuchen(Person person, Boolean Netzwerk)
        {
            //man will einen Ausgang buchen
            //gibt die Person schon?
            if (Personen.ContainsKey(person.Nummer))
            {
                //die angegebene Person ist schon da
                Ausgang ausgang = new Ausgang();
                // Only the count of exits on the incoming copy is checked here; exits already
                // stored for the person play no part in the choice.
                int pausg = person.Ausgaenge.Count;

                //gibt der Person schon einen Ausgang?
                if (pausg.Equals(0))
                {
                    //der Person muss noch ein Ausgang angehängt werden
                    if (person.AusgangszeitManuell.Equals("01.01.0001 00:00:00"))
                        ausgang.Ausgangszeit = DateTime.Now.ToString();
                    else
                        ausgang.Ausgangszeit = person.AusgangszeitManuell;
                    // The new exit is tagged with this station's Sammelplatz, which together with
                    // the time identifies it during later merges.
                    ausgang.Sammelplatz = Sammelplatz;
                }
                else
                {
                    //Person hat einen Ausgang bereits
                    ausgang = person.Ausgaenge[person.Ausgaenge.Count - 1];
                }

                // Both fields are overwritten unconditionally, even with null or empty text,
                // unlike the merge rule in Aktualisieren.
                Personen[person.Nummer].Zielkrankenhaus = person.Zielkrankenhaus;
                Personen[person.Nummer].Transportmittel = person.Transportmittel;

                // Appended without the time and Sammelplatz check that Aktualisieren uses for
                // exits.
                Personen[person.Nummer].Ausgaenge.Add(ausgang);

                //Person neu speichern
                Personen[person.Nummer].DatenbankAktualisieren();

                //Ausgang auf Datenbank speichern
                ausgang.DatenbankSpeichern(person.Nummer);

                //an Network senden
                if (Netzwerk == true)
                {
                    // The exit is also appended to the incoming person so the broadcast copy
                    // carries it.
                    person.Ausgaenge.Add(ausgang);
                    NetzwerkServer.SendToAllClients(new Nachricht { Nachrichtentyp = "AusgangBuchen", Inhalt = person, Sender = NetzwerkServer.GetIPAddress() });
                }

                // Handlers receive the stored person, which now holds the new exit and the new
                // destination values.
                OnAusgang(Personen[person.Nummer]);
            }
            else
            {
                //die angegebene Person ist nicht bekannt
                //ist der maximal Wert an Personen (wegen Freeware-Modus) schon erreicht?
                if (!Datastorage.SerialValid && Datastorage.Personen.Count >= 10)
                    return;

                // Only reached below the cap: without a valid serial, an unknown person is refused
                // once Personen holds ten, and the call returns with nothing saved, sent or
                // raised.
                Ausgang ausgang = new Ausgang();
                ausgang.Sammelplatz = Sammelplatz;
                // When AusgangszeitManuell equals the fixed text it is compared against, the exit
                // gets the current local time in the current culture's format; any other text is
                // used as given.
                if (person.AusgangszeitManuell.Equals("01.01.0001 00:00:00"))
                    ausgang.Ausgangszeit = DateTime.Now.ToString();
                else
                    ausgang.Ausgangszeit = person.AusgangszeitManuell;

                //an das Ende der angegebenen Person einen Ausgang anhängen
                person.Ausgaenge.Add(ausgang);

                //Ausgang auf Datenbank speichern
                ausgang.DatenbankSpeichern(person.Nummer);

                //die GUI sucht nun bei Ausgang nach der Person ... rein mit ihr
                Datastorage.EingangBuchen(person, Netzwerk);
            }
        }

        /// <summary>
        /// Serializes all persons to XML, encrypts the text with the stored password and writes it
        /// over the target file. Serializing and encrypting errors reach the caller; a failed
        /// backup copy is only logged.
        /// </summary>
        public static void ListeSpeichern(String Datei)
        {
            // The folder of the full path, whichever separator the path uses.
            String Dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Datei));
            // The target folder is created on demand, so a fresh path can be saved to directly.
            if (!System.IO.Directory.Exists(Dir))
                System.IO.Directory.CreateDirectory(Dir);

            if (System.IO.File.Exists(Datei))
            {
                try
                {
                    // The copy is kept only while this method runs and is removed in the finally
                    // block; overwrite is true so a leftover copy does not block it.
                    System.IO.File.Copy(Datei, Datei + ".tmp", true);
                }
                catch (Exception ex)
                {
                    Logging.Info("Datastorage", "ListeSpeichern", ex.ToString());
                }
            }

            try
            {
                // XmlSerializer cannot handle Dictionary, so the values are copied into a List, in
                // the dictionary's enumeration order.
                List<Person> pers = new List<Person>();
                System.IO.MemoryStream memorystream = new System.IO.MemoryStream();
                XmlSerializer serialize = new XmlSerializer(typeof(List<Person>));
                foreach (Person person in Personen.Values)
                    pers.Add(person);

                serialize.Serialize(memorystream, pers);
                // Rewinding is required; without it the reader starts at the end of the stream and
                // reads an empty string.
                memorystream.Position = 0;

                // The encrypted result is itself a string, and it is written to the file as UTF-8
                // bytes below.
                String Inhalt = Crypt.EncryptString(new System.IO.StreamReader(memorystream).ReadToEnd(), Properties.Settings.Default.Passwort);

                byte[] daten = new UTF8Encoding().GetBytes(Inhalt);
                // The file is truncated only now, after serializing and encrypting succeeded.
                System.IO.FileStream filestream = new System.IO.FileStream(Datei, System.IO.FileMode.Create);
                filestream.Write(daten, 0, daten.Length);
                filestream.Close();
            }
            catch (Exception)
            {
                // Passed on, so the caller can report that the list was not saved.
                throw;
            }
            finally
            {
                // Runs on success and failure alike; a failing delete is ignored so it cannot hide
                // the outcome of the save.
                if (System.IO.File.Exists(Datei + ".tmp"))
                {
                    try
                    {
                        System.IO.File.Delete(Datei + ".tmp");
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Prüft, ob eine gespeicherte Personenliste existiert.
        /// </summary>
        /// <returns></returns>
        public static Boolean ListePersonenVorhanden()
        {
            // Counts stored persons in the database; any count above zero means a list exists.
            if (Person.DatenbankAnzahlVorhanden() > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks the encrypted XML file quavaro2.xml in WorkPath. Decryption errors are passed on to
        /// the caller; any other error counts as no list.
        /// </summary>
        public static Boolean ListePersonenVorhandenAlt()
        {
            // The path is joined with a backslash, so WorkPath is expected without a trailing
            // separator.
            Boolean ret = false;
            if (System.IO.Directory.Exists(Datastorage.WorkPath))
            {
                // A missing folder or file simply leaves the result false.
                if (System.IO.File.Exists(Datastorage.WorkPath + "\\quavaro2.xml"))
                {
                    try
                    {
                        List<Person> pers = new List<Person>();
                        XmlSerializer serialize = new XmlSerializer(typeof(List<Person>));
                        System.IO.FileStream filestream = new System.IO.FileStream(Datastorage.WorkPath + "\\quavaro2.xml", System.IO.FileMode.Open);
                        String Inhalt = new System.IO.StreamReader(filestream).ReadToEnd();
                        filestream.Close();
                        // Uses the same password setting as ListeSpeichern; a different password
                        // surfaces as CryptographicException.
                        String InhaltEntschluesselt = Crypt.DecryptString(Inhalt, Properties.Settings.Default.Passwort);
                        System.IO.MemoryStream memorystream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(InhaltEntschluesselt));
                        pers = (List<Person>)serialize.Deserialize(memorystream);
                        // The whole file is decrypted and deserialized just to learn whether it
                        // holds at least one person.
                        if (pers.Count > 0)
                            ret = true;
                    }
                    catch (System.Security.Cryptography.CryptographicException ex) { throw ex; }
                    catch (Exception ex) { Logging.Info("Datastorage", "ListePersonenVorhanden", ex.ToString()); }
                }
            }
            return ret;
        }

        /// <summary>
        /// Lädt die Daten der Datenbank.
        /// </summary>
        public static void ListeLaden()
        {
            // Replaces the dictionary reference itself, so code still holding the previous
            // dictionary keeps seeing the old content.
            Datastorage.Personen = Person.DatenbankLaden();

            // Raised after the new dictionary is in place.
            OnListeLaden();
        }

        public static void ListeLadenAlt()
        {
            //Legacy
            try
            {
                // ListeLaden(String) already logs other errors, so only a decryption failure
                // reaches this catch, and it is passed on.
                ListeLaden(Datastorage.WorkPath + "\\quavaro2.xml");
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lädt die Daten einer angegebenen Datei.
        /// </summary>
        /// <param name="Datei">Dateiname der Datei</param>
        /// <returns>false, wenn Personen über der Grenze ohne Seriennummer nicht übernommen wurden</returns>
        public static Boolean ListeLaden(String Datei)
        {
            // Becomes false as soon as one person is skipped because of the cap, and is returned
            // even though loading continues.
            Boolean vollstaendig = true;
            // Only the folder is needed here, so it can be created before the file is checked.
            String Dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Datei));

            #region Datenbank - Vorbereitung

            //-- Person einfügen --
            //Datenbank:
            SQLiteConnection m_dbConnectionPerson = null;
            SQLiteCommand m_commandPerson = null;

            //-- Eingang einfügen --
            //Datenbank:
            SQLiteConnection m_dbConnectionEingang = null;
            SQLiteCommand m_commandEingangInsert = null;
            SQLiteCommand m_commandEingangSelect = null;

            // Connections and commands are prepared once and reused for every new person and entry
            // in the loop, then closed at the end.
            Person.DatenbankAnlegenVorbereiten(ref m_dbConnectionPerson, ref m_commandPerson);
            Eingang.DatenbankSpeichernVorbereiten(ref m_dbConnectionEingang, ref m_commandEingangInsert, ref m_commandEingangSelect);
            #endregion Datenbank - Vorbereitung

            try
            {
                // A failure to create the folder is ignored; the file check below then simply
                // finds nothing.
                if (!System.IO.Directory.Exists(Dir))
                    System.IO.Directory.CreateDirectory(Dir);
            }
            catch (Exception)
            {
            }

            if (System.IO.File.Exists(Datei))
            {
                try
                {
                    List<Person> pers = new List<Person>();
                    XmlSerializer serialize = new XmlSerializer(typeof(List<Person>));
                    // The whole file is read as text before decryption, because the encrypted
                    // content is one string.
                    System.IO.FileStream filestream = new System.IO.FileStream(Datei, System.IO.FileMode.Open);
                    String Inhalt = new System.IO.StreamReader(filestream).ReadToEnd();
                    filestream.Close();
                    String InhaltEntschluesselt = Crypt.DecryptString(Inhalt, Properties.Settings.Default.Passwort);
                    System.IO.MemoryStream memorystream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(InhaltEntschluesselt));
                    pers = (List<Person>)serialize.Deserialize(memorystream);
                    // For each person in the file, unknown Nummern are inserted through the
                    // prepared commands and known ones are merged and written back. Example: with
                    // no valid serial, nine stored persons and three new ones in the file, the
                    // first new one is added, the other two are skipped and the method returns
                    // false, while known persons later in the file are still merged.
                    foreach (Person person in pers)
                    {
                        //Person zur Personenliste hinzufügen - falls sie noch nicht vorhanden ist

                        if (!Datastorage.Personen.ContainsKey(person.Nummer))
                        {
                            //ist der maximal Wert an Personen (wegen Freeware-Modus) schon erreicht?
                            if (!Datastorage.SerialValid && Datastorage.Personen.Count >= 10)
                            {
                                // Skipping with continue keeps merging known persons that follow
                                // in the file.
                                vollstaendig = false;
                                continue;
                            }
                            // Added to memory before its database insert.
                            Datastorage.Personen.Add(person.Nummer, person);
                            person.DatenbankAnlegenAusfuehren(m_commandPerson);

                            //Eingänge in Datenbank speichern
                            foreach (Eingang eingang in person.Eingaenge)
                                eingang.DatenbankSpeichernAusfuehren(m_commandEingangInsert, m_commandEingangSelect, person.Nummer);

                            //Ausgänge in Datenbank speichern
                            foreach (Ausgang ausgang in person.Ausgaenge)
                                ausgang.DatenbankSpeichern(person.Nummer);
                        }
                        else
                        {
                            //aktualisieren + in Datenbank speichern
                            Datastorage.Aktualisieren(person, true, false);
                            // Written back even when the merge found no change, so every known
                            // person from the file is saved once more.
                            Datastorage.Personen[person.Nummer].DatenbankAktualisieren();
                        }
                    }
                    // Raised only when the whole file was processed without an error.
                    OnListeLaden();
                }
                catch (System.Security.Cryptography.CryptographicException ex)
                {
                    // Decryption runs before the loop, so when it throws no person has been added,
                    // and both connections are closed before the exception is passed on.
                    Person.DatenbankAnlegenAbschliessen(ref m_dbConnectionPerson);
                    m_dbConnectionEingang?.Close();
                    throw ex;
                }
                catch (Exception ex)
                {
                    // Persons added before the error stay in memory and in the database, and no
                    // load event is raised.
                    Logging.Error("Datastorage", "ListeLaden", ex.ToString());
                }
            }
            // Both connections are closed even when the file is missing or an error was logged;
            // a CryptographicException closes them before it is passed on.
            Person.DatenbankAnlegenAbschliessen(ref m_dbConnectionPerson);
            // The Eingang connection may be null if preparation did not open it, hence the
            // null-conditional close.
            m_dbConnectionEingang?.Close();
            // True also when the file is missing or an error was logged; only the cap makes it
            // false.
            return vollstaendig;
        }

        /// <summary>
        /// Speichert die Daten für die Rettungsmittel
        /// </summary>
        public static void RettungsmittelSpeichernInDatei(String Datei)
        {
            try
            {
                // Writing to a temporary file first leaves the existing list untouched if
                // serialization fails.
                System.IO.FileStream filestream = new System.IO.FileStream(Datei + ".tmp", System.IO.FileMode.Create);
                XmlSerializer serialize = new XmlSerializer(typeof(List<String>));
                serialize.Serialize(filestream, Rettungsmittel);
                filestream.Close();

                // The old file is deleted before the move because File.Move does not overwrite an
                // existing destination.
                if (System.IO.File.Exists(Datei))
                    System.IO.File.Delete(Datei);
                System.IO.File.Move(Datei + ".tmp", Datei);
            }
            catch (Exception)
            {
                // Errors are swallowed after cleanup, so the caller learns nothing about a failed
                // save.
                if (System.IO.File.Exists(Datei + ".tmp"))
                    System.IO.File.Delete(Datei + ".tmp");
            }
        }
        /// <summary>
        /// Speichert die Daten für die Rettungsmittel
        /// </summary>
        public static void RettungsmittelSpeichernInDatei()
        {
            // The folder is created on demand before the fixed file name inside WorkPath is used.
            if (!System.IO.Directory.Exists(Datastorage.WorkPath))
                System.IO.Directory.CreateDirectory(Datastorage.WorkPath);

            Datastorage.RettungsmittelSpeichernInDatei(Datastorage.WorkPath + "\\rettungsmittel.xml");
        }

        /// <summary>
        /// Gibt aus einer Dateiliste mit Rettungsmitteln eine Liste mit Rettungsmitteln als Rückgabe
        /// </summary>
        /// <param name="Datei">Name der Rettungsmittelliste</param>
        /// <returns></returns>
        public static List<String> RettungsmittelLadenAusDatei(String Datei)
        {
            // Returns an empty list both for a missing file and for an unreadable one, so callers
            // cannot tell these cases apart.
            List<String> rm = new List<String>();
            try
            {
                if (System.IO.File.Exists(Datei))
                {
                    // The using block closes the file even when deserialization throws.
                    using (System.IO.FileStream filestream = new System.IO.FileStream(Datei, System.IO.FileMode.Open))
                    {
                        XmlSerializer serialize = new XmlSerializer(typeof(List<String>));
                        rm = (List<String>)serialize.Deserialize(filestream);
                    }
                }
            }
            catch (Exception)
            {
            }
            return rm;
        }

        public static void RettungsmittelLaden()
        {
            // Replaces the in-memory list with what DatabaseApi returns.
            Datastorage.Rettungsmittel = DatabaseApi.RettungsmittelLaden();
        }

        public static List<String> RettungsmittelLadenAusDatei()
        {
            if (!System.IO.Directory.Exists(Datastorage.WorkPath))
                System.IO.Directory.CreateDirectory(Datastorage.WorkPath);

            // Ensures the folder exists, then reads the fixed file name inside WorkPath.
            return Datastorage.RettungsmittelLadenAusDatei(Datastorage.WorkPath + "\\rettungsmittel.xml");
        }

        /// <summary>
        /// Speichert die Daten für die Krankenhäuser
        /// </summary>
        public static void KrankenhaeuserSpeichernInDatei(String Datei)
        {
            try
            {
                // Same temporary-file pattern as for the rescue means: the existing file is
                // replaced only after serialization succeeded.
                System.IO.FileStream filestream = new System.IO.FileStream(Datei + ".tmp", System.IO.FileMode.Create);
                XmlSerializer serialize = new XmlSerializer(typeof(List<String>));
                serialize.Serialize(filestream, Krankenhaeuser);
                filestream.Close();

                if (System.IO.File.Exists(Datei))
                    System.IO.File.Delete(Datei);
                // The old file is removed first because the move does not overwrite.
                System.IO.File.Move(Datei + ".tmp", Datei);
            }
            catch (Exception)
            {
                // Errors end in cleanup only; the caller is not told that saving failed.
                if (System.IO.File.Exists(Datei + ".tmp"))
                    System.IO.File.Delete(Datei + ".tmp");
            }
        }
        /// <summary>
        /// Speichert die Daten für die Krankenhäuser
        /// </summary>
        public static void KrankenhaeuserSpeichernInDatei()
        {
            if (!System.IO.Directory.Exists(Datastorage.WorkPath))
                System.IO.Directory.CreateDirectory(Datastorage.WorkPath);

            Datastorage.KrankenhaeuserSpeichernInDatei(Datastorage.WorkPath + "\\krankenhaeuser.xml");
        }

        /// <summary>
        /// Gibt aus einer Dateiliste mit Krankenhäusern eine Liste mit Krankenhäusern als Rückgabe
        /// </summary>
        /// <param name="Datei">Name der Krankenhausliste</param>
        /// <returns></returns>
        public static List<String> KrankenhaeuserLadenAusDatei(String Datei)
        {
            // Missing or unreadable files yield an empty list.
            List<String> krankenhaeuser = new List<String>();
            try
            {
                if (System.IO.File.Exists(Datei))
                {
                    // Closed after deserializing; this method has no using block around the
                    // stream.
                    System.IO.FileStream filestream = new System.IO.FileStream(Datei, System.IO.FileMode.Open);
                    XmlSerializer serialize = new XmlSerializer(typeof(List<String>));
                    krankenhaeuser = (List<String>)serialize.Deserialize(filestream);
                    filestream.Close();
                }
            }
            catch (Exception)
            {
            }
            return krankenhaeuser;
        }

        public static void KrankenhaeuserLaden()
        {
            // Replaces the in-memory hospital list with what DatabaseApi returns.
            Datastorage.Krankenhaeuser = DatabaseApi.KrankenhaeuserLaden();
        }

        public static List<String> KrankenhaeuserLadenAusDatei()
        {
            if (!System.IO.Directory.Exists(Datastorage.WorkPath))
                System.IO.Directory.CreateDirectory(Datastorage.WorkPath);

            // Reads the fixed file name inside WorkPath after ensuring the folder exists.
            return Datastorage.KrankenhaeuserLadenAusDatei(Datastorage.WorkPath + "\\krankenhaeuser.xml");
        }

        /// <summary>
        /// Speichert die Einstellungen des Programms in der angegebenen Datei
        /// </summary>
        public static void EinstellungenSpeichern(String Datei)
        {
            try
            {
                // Serializes the current options instance to a temporary file that replaces the
                // target only on success.
                System.IO.FileStream filestream = new System.IO.FileStream(Datei + ".tmp", System.IO.FileMode.Create);
                XmlSerializer serialize = new XmlSerializer(typeof(Settings));
                serialize.Serialize(filestream, Datastorage.Optionen);
                filestream.Close();

                if (System.IO.File.Exists(Datei))
                    System.IO.File.Delete(Datei);
                System.IO.File.Move(Datei + ".tmp", Datei);
            }
            catch (Exception)
            {
                // Failures leave the previous settings file in place and are not reported.
                if (System.IO.File.Exists(Datei + ".tmp"))
                    System.IO.File.Delete(Datei + ".tmp");
            }
        }

        /// <summary>
        /// Lädt die Einstellungen des Programms aus einer Datei und gibt sie als Rückgabe.
        /// </summary>
        /// <param name="Datei">Datei mit Einstellungen aus denen geladen werden soll</param>
        public static Settings EinstellungenLaden(String Datei)
        {
            // A fresh Settings instance is the fallback for a missing or unreadable file, so
            // loading never fails but may silently yield defaults.
            Settings ret = new Settings();
            try
            {
                if (System.IO.File.Exists(Datei))
                {
                    using (System.IO.FileStream filestream = new System.IO.FileStream(Datei, System.IO.FileMode.Open))
                    {
                        XmlSerializer serialize = new XmlSerializer(typeof(Settings));
                        ret = (Settings)serialize.Deserialize(filestream);
                    }
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Lädt die Einstellungen des Programms im WorkPath
        /// </summary>
        public static void EinstellungenLaden()
        {
            if (!System.IO.Directory.Exists(Datastorage.WorkPath))
                System.IO.Directory.CreateDirectory(Datastorage.WorkPath);

            // The loaded or default instance replaces the current options as a whole.
            Datastorage.Optionen = EinstellungenLaden(Datastorage.WorkPath + "\\quavaro2_settings.xml");
        }

        /// <summary>
        /// Leert die Personenliste
        /// </summary>
        public static void ListeLeeren()
        {
            // Memory is emptied first, then the person, entry and exit tables, and handlers are
            // told last.
            Datastorage.Personen.Clear();

            Person.DatenbankLeeren();
            Eingang.DatenbankLeeren();
            Ausgang.DatenbankLeeren();

            OnListeLeeren();
        }

        /// <summary>
        /// Counts non-deleted persons by gender and category, then sorts each into current or
        /// transported. A person counts as transported only when some exit time is later than the
        /// latest entry time and Transportmittel is not blank. Example: entries 10:00 and 12:00
        /// with an exit at 11:00 stay current; an exit at 13:00 with a transport means counts as
        /// transported; the same exit without one counts as neither.
        /// </summary>
        public static Status StatusAktualisieren()
        {
            //Personen und Personenkategorien
            Status status = new Status();
            try
            {
                DateTime LetzterEinWert;
                DateTime AusgangWert;
                // DateTime.MinValue is used as the "no time yet" marker throughout.
                DateTime AusgangWertMax = DateTime.MinValue;
                Boolean transportiert = false;
                Boolean Eintrag = false;
                // The loop walks a copy of the values, so the dictionary may change during the
                // count without breaking enumeration.
                foreach (Person person in new List<Person>(Datastorage.Personen.Values))
                {
                    //Gelöschte Personen nicht zählen
                    if (person.Geloescht == true)
                        continue;

                    //reset
                    AusgangWertMax = DateTime.MinValue;
                    // Both flags are reset for every person, since they describe only the person
                    // currently being counted.
                    transportiert = false;
                    Eintrag = false;
                    // PersonenGesamt also drives the cap at the end of the loop: without a valid
                    // serial the loop stops after the tenth counted person, and later persons
                    // appear in no count.
                    status.PersonenGesamt += 1;
                    if (person.Geschlecht.Equals("m"))
                        status.Maennlich += 1;
                    else if (person.Geschlecht.Equals("w"))
                        status.Weiblich += 1;
                    // Totals by category include persons already transported; the current and
                    // transported counts below split them.
                    if (person.Sichtungskategorie != null)
                    {
                        if (person.Sichtungskategorie.Equals("S I (rot)"))
                            status.PersonenKat1Gesamt += 1;
                        else if (person.Sichtungskategorie.Equals("S II (gelb)"))
                            status.PersonenKat2Gesamt += 1;
                        else if (person.Sichtungskategorie.Equals("S III (grün)"))
                            status.PersonenKat3Gesamt += 1;
                        else if (person.Sichtungskategorie.Equals("S IV (blau)"))
                            status.PersonenKat4Gesamt += 1;
                        else if (person.Sichtungskategorie.Equals("Tot"))
                            status.PersonenKatTotGesamt += 1;
                        else if (person.Sichtungskategorie.Equals("Betreuung"))
                            status.PersonenKatBetreuungGesamt += 1;
                        else if (person.Sichtungskategorie.Equals("Leicht verletzt"))
                            status.PersonenKatLeichtVerletztGesamt += 1;
                        else if (person.Sichtungskategorie.Equals("Schwer verletzt"))
                            status.PersonenKatSchwerVerletztGesamt += 1;

                    }

                    //Man versucht in der Einlaufzeit die neueste Zeit zu finden
                    DateTime ZeitWert = DateTime.MinValue;

                    foreach (Eingang eingang in person.Eingaenge)
                    {
                        // A time that fails to parse becomes DateTime.MinValue, so the first
                        // parseable entry seeds ZeitWert and unparseable later entries never win.
                        if (ZeitWert.Equals(DateTime.MinValue))
                            DateTime.TryParse(eingang.Eingangzeit, out ZeitWert);
                        else
                        {
                            DateTime.TryParse(eingang.Eingangzeit, out LetzterEinWert);
                            if (LetzterEinWert > ZeitWert)
                                ZeitWert = LetzterEinWert;
                        }
                    }

                    AusgangWertMax = DateTime.MinValue;
                    // Only the first exit later than the latest entry decides; with no entries at
                    // all, any parseable exit qualifies.
                    foreach (Ausgang ausgang in person.Ausgaenge)
                    {
                        DateTime.TryParse(ausgang.Ausgangszeit, out AusgangWert);
                        if (AusgangWert > ZeitWert)
                        {
                            transportiert = true;
                            //Falls kein Transportmittel eingetragen wurde dann zählt der Abgang nicht!
                            if (String.IsNullOrWhiteSpace(person.Transportmittel))
                                break;
                            else
                            {
                                Eintrag = true;
                                break;
                            }
                        }
                    }
                    // Persons without a qualifying exit are still on site and are counted by
                    // category as current.
                    if (transportiert == false)
                    {
                        status.PersonenAktuell += 1;
                        if (person.Sichtungskategorie != null)
                        {
                            switch (person.Sichtungskategorie)
                            {
                                case "S I (rot)":
                                    status.PersonenKat1Aktuell += 1;
                                    break;
                                case "S II (gelb)":
                                    status.PersonenKat2Aktuell += 1;
                                    break;
                                case "S III (grün)":
                                    status.PersonenKat3Aktuell += 1;
                                    break;
                                case "S IV (blau)":
                                    status.PersonenKat4Aktuell += 1;
                                    break;
                                case "Tot":
                                    status.PersonenKatTotAktuell += 1;
                                    break;
                                case "Betreuung":
                                    status.PersonenKatBetreuungAktuell += 1;
                                    break;
                                case "Leicht verletzt":
                                    status.PersonenKatLeichtVerletztAktuell += 1;
                                    break;
                                case "Schwer verletzt":
                                    status.PersonenKatSchwerVerletztAktuell += 1;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // An exit after the latest entry without a transport means leaves the
                        // person out of both current and transported counts.
                        if (Eintrag == true)
                        {
                            status.PersonenTransportiert += 1;
                            if (person.Sichtungskategorie != null)
                            {
                                switch (person.Sichtungskategorie)
                                {
                                    case "S I (rot)":
                                        status.PersonenKat1Transportiert += 1;
                                        break;
                                    case "S II (gelb)":
                                        status.PersonenKat2Transportiert += 1;
                                        break;
                                    case "S III (grün)":
                                        status.PersonenKat3Transportiert += 1;
                                        break;
                                    case "S IV (blau)":
                                        status.PersonenKat4Transportiert += 1;
                                        break;
                                    case "Tot":
                                        status.PersonenKatTotTransportiert += 1;
                                        break;
                                    case "Betreuung":
                                        status.PersonenKatBetreuungTransportiert += 1;
                                        break;
                                    case "Leicht verletzt":
                                        status.PersonenKatLeichtVerletztTransportiert += 1;
                                        break;
                                    case "Schwer verletzt":
                                        status.PersonenKatSchwerVerletztTransportiert += 1;
                                        break;
                                }
                            }
                        }
                    }

                    //Limit für Freeware-Modus
                    if (Datastorage.SerialValid == false && status.PersonenGesamt >= 10)
                        break;
                }
            }
            catch (InvalidOperationException ex)
            {
                // Any exception ends the loop; the counts gathered up to that person are still
                // returned.
                Logging.Debug("Datastorage", "StatusAktualisieren [1]", ex.ToString());
            }
            catch (Exception ex)
            {
                Logging.Debug("Datastorage", "StatusAktualisieren [2]", ex.ToString());
            }

            // A new Status is built on every call, so counts never carry over between calls.
            return status;
        }

        #endregion Methoden

    }
}
