/*
 * Exchanges casualty and operation data with a remote PHP endpoint and reports the outcome through
 * events instead of return values. Each instance request method writes a JSON object holding the
 * configured user name, a SHA-512 hex digest of the configured password and a "funktion" name.
 * Most also carry the current Einsatz ID, and some carry a "data" payload. It then passes the text
 * and a requestTyp to SendRequest, which posts it to hostUrl, checks the HTTP status and the
 * body's returnCode, and dispatches to a Process method. Received persons go to Datastorage, while
 * received operations go out through EinsaetzeGeladenEvent. The static Synchronisieren path
 * instead posts form-encoded batches of up to 20 persons, one blocking request at a time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

namespace QuavaRo
{
    internal class Online
    {
        /// <summary>
        /// One HttpClient instance is shared by every request this object sends, so concurrent
        /// calls reuse the same client.
        /// </summary>
        internal readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Stays empty until HostUrlSetzen runs; SendRequest posts to this value exactly as stored,
        /// so HostUrlSetzen must be called before any request method.
        /// </summary>
        private string hostUrl = "";

        /// <summary>
        /// Signatures for the four events; none of them carries the request type, so a subscriber
        /// to OnlineOKEvent or ErrorEvent cannot tell which call produced it.
        /// </summary>
        public delegate void EinsaetzeGeladenHandler(List<Einsatz> einsatzliste);
        public delegate void EinsatzAngelegtHandler();
        public delegate void ErrorHandler(string fehlermeldung);
        public delegate void OnlineOKHandler();

        /// <summary>
        /// Raised from ProcessEinsaetzeEmpfangen whenever the reply has a "data" array, even if
        /// that list is empty or some entries failed to parse.
        /// </summary>
        public event EinsaetzeGeladenHandler EinsaetzeGeladenEvent;
        /// <summary>
        /// Raised after a successful einsatzAnlegen reply, before OnlineOKEvent.
        /// </summary>
        public event EinsatzAngelegtHandler EinsatzAngelegtEvent;
        /// <summary>
        /// Raised after any request whose HTTP status is 200, whose returnCode is 200 and whose
        /// post-processing reported success; Senden and Loeschen have no post-processing, so they
        /// reach it directly.
        /// </summary>
        public event OnlineOKHandler OnlineOKEvent;
        /// <summary>
        /// Receives messages prefixed with a numeric code: 1000 for a rejected reply, 1001 for an
        /// exception in SendRequest, 1002 for a person that could not be read, 1003 for an
        /// operation that could not be read.
        /// </summary>
        public event ErrorHandler ErrorEvent;

        /// <summary>
        /// The null-conditional invoke makes each raise a no-op when nobody has subscribed.
        /// </summary>
        protected void OnEinsaetzeGeladen(List<Einsatz> einsatzliste)
        {
            EinsaetzeGeladenEvent?.Invoke(einsatzliste);
        }

        protected void OnEinsatzAngelegt()
        {
            EinsatzAngelegtEvent?.Invoke();
        }

        protected void OnOnlineOK()
        {
            OnlineOKEvent?.Invoke();
        }

        protected void OnError(string fehlermeldung)
        {
            ErrorEvent?.Invoke(fehlermeldung);
        }

        internal void HostUrlSetzen(string host)
        {
            hostUrl = host + (!host.EndsWith("/") ? "/" : "") + "api-1/index.php";
        }

        /// <summary>
        /// Sends every stored person plus the current status counts under "personenSenden"; the
        /// call returns as soon as SendRequest starts, and the result only appears through the
        /// events.
        /// </summary>
        internal void Senden()
        {
            //Datenangaben wird zu einem JSON-Objekt zusammengesetzt und via HTTP-POST Request an den HERO-Server gesendet

            Person[] personen = new Person[Datastorage.Personen.Count];
            // The status snapshot is taken before the persons are copied, and both come from
            // Datastorage at this moment, so the counts and the person list describe the same
            // moment only if nothing changes in between.
            Status status = Datastorage.StatusAktualisieren();
            // Copies the stored values into an array sized from Count, so the JSON loop below
            // works on a fixed snapshot rather than the live collection.
            Datastorage.Personen.Values.CopyTo(personen, 0);

            // The writer appends into sb through a StringWriter; sb is read only after the using
            // block closes the writer, so every token has been written out by then.
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                // Indentation only adds whitespace; the server receives the same structure either
                // way.
                writer.Formatting = Formatting.Indented;

                string passwortHash = "";
                // The UTF-8 bytes of the password are hashed to 64 bytes; BitConverter renders
                // them like "0A-FF-...", removing dashes and lowering gives "0aff...", a
                // 128-character hex string.
                byte[] Hashbytes = Encoding.UTF8.GetBytes(Properties.Settings.Default.OnlinePasswort);
                using (SHA512 shaM = new SHA512Managed())
                {
                    passwortHash = BitConverter.ToString(shaM.ComputeHash(Hashbytes)).Replace("-", "").ToLower();
                }

                // Root object layout shared by all request methods: benutzer, passwort, einsatzId,
                // funktion and, here, a data object.
                writer.WriteStartObject();
                writer.WritePropertyName("benutzer");
                writer.WriteValue(Properties.Settings.Default.OnlineBenutzer);
                writer.WritePropertyName("passwort");
                writer.WriteValue(passwortHash);
                writer.WritePropertyName("einsatzId");
                writer.WriteValue(Datastorage.Einsatz.ID);
                writer.WritePropertyName("funktion");
                writer.WriteValue("personenSenden");

                // "data" holds two members: the "personen" array and the "status" object.
                writer.WritePropertyName("data");
                writer.WriteStartObject();

                writer.WritePropertyName("personen");

                writer.WriteStartArray();
                // Several outgoing keys differ from the keys ProcessEmpfangen reads back: "staat"
                // vs "staatBundesland", "merkmale" vs "persoenlicheMerkmale", "transportnr" vs
                // "transportnummer".
                foreach (Person person in personen)
                {
                    writer.WriteStartObject();

                    writer.WritePropertyName("nummer");
                    writer.WriteValue(person.Nummer);

                    writer.WritePropertyName("name");
                    writer.WriteValue(person.Name);

                    writer.WritePropertyName("vorname");
                    writer.WriteValue(person.Vorname);

                    writer.WritePropertyName("geburtsdatum");
                    writer.WriteValue(person.Geburtsdatum);

                    writer.WritePropertyName("geschlecht");
                    writer.WriteValue(person.Geschlecht);

                    writer.WritePropertyName("strasse");
                    writer.WriteValue(person.Strasse);

                    writer.WritePropertyName("plz");
                    writer.WriteValue(person.PLZ);

                    writer.WritePropertyName("ort");
                    writer.WriteValue(person.Ort);

                    writer.WritePropertyName("staat");
                    writer.WriteValue(person.StaatBundesland);

                    writer.WritePropertyName("sichtungskategorie");
                    writer.WriteValue(person.Sichtungskategorie);

                    writer.WritePropertyName("fachrichtung");
                    writer.WriteValue(person.Fachrichtung);

                    writer.WritePropertyName("merkmale");
                    writer.WriteValue(person.Merkmale);

                    writer.WritePropertyName("intubiert");
                    writer.WriteValue(person.Intubiert);

                    writer.WritePropertyName("transportmittel");
                    writer.WriteValue(person.Transportmittel);

                    writer.WritePropertyName("ausgangsziel");
                    writer.WriteValue(person.Zielkrankenhaus);

                    writer.WritePropertyName("transportnr");
                    writer.WriteValue(person.Transportnummer);

                    //Eingaenge der Person
                    writer.WritePropertyName("eingaenge");
                    writer.WriteStartArray();
                    // Each entry becomes an object with "datum" and "sammelplatz"; a person
                    // without entries gets an empty array, not a missing key.
                    foreach (Eingang eingang in person.Eingaenge)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName("datum");
                        writer.WriteValue(eingang.Eingangzeit);
                        writer.WritePropertyName("sammelplatz");
                        writer.WriteValue(eingang.Sammelplatz);
                        writer.WriteEndObject();
                    }
                    writer.WriteEndArray();

                    //Ausgaenge der Person
                    writer.WritePropertyName("ausgaenge");
                    writer.WriteStartArray();
                    // Same shape as the entries array, filled from the exits.
                    foreach (Ausgang ausgang in person.Ausgaenge)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName("datum");
                        writer.WriteValue(ausgang.Ausgangszeit);
                        writer.WritePropertyName("sammelplatz");
                        writer.WriteValue(ausgang.Sammelplatz);
                        writer.WriteEndObject();
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName("gslnetExport");
                    // Booleans go out as 1 or 0; ProcessEmpfangen turns them back by testing for
                    // exactly 1.
                    writer.WriteValue(person.GSLnetExport ? 1 : 0);

                    writer.WritePropertyName("geloescht");
                    writer.WriteValue(person.Geloescht ? 1 : 0);

                    // Ende Objekt Person
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();

                //Objekt Status in data
                writer.WritePropertyName("status");
                // Status keys are s plus a number plus a suffix: 1 to 4 are categories 1 to 4, 5
                // is Tot, 6 is Betreuung; g is gesamt, t is transportiert, a is aktuell, so s5t is
                // the transported count for Tot.
                writer.WriteStartObject();

                writer.WritePropertyName("gesamt");
                // Every count is sent as a string via ToString, not as a JSON number.
                writer.WriteValue(status.PersonenGesamt.ToString());
                writer.WritePropertyName("transportiert");
                writer.WriteValue(status.PersonenTransportiert.ToString());
                writer.WritePropertyName("aktuell");
                writer.WriteValue(status.PersonenAktuell.ToString());
                writer.WritePropertyName("s1g");
                writer.WriteValue(status.PersonenKat1Gesamt.ToString());
                writer.WritePropertyName("s2g");
                writer.WriteValue(status.PersonenKat2Gesamt.ToString());
                writer.WritePropertyName("s3g");
                writer.WriteValue(status.PersonenKat3Gesamt.ToString());
                writer.WritePropertyName("s4g");
                writer.WriteValue(status.PersonenKat4Gesamt.ToString());
                writer.WritePropertyName("s5g");
                writer.WriteValue(status.PersonenKatTotGesamt.ToString());
                writer.WritePropertyName("s6g");
                writer.WriteValue(status.PersonenKatBetreuungGesamt.ToString());
                writer.WritePropertyName("s1t");
                writer.WriteValue(status.PersonenKat1Transportiert.ToString());
                writer.WritePropertyName("s2t");
                writer.WriteValue(status.PersonenKat2Transportiert.ToString());
                writer.WritePropertyName("s3t");
                writer.WriteValue(status.PersonenKat3Transportiert.ToString());
                writer.WritePropertyName("s4t");
                writer.WriteValue(status.PersonenKat4Transportiert.ToString());
                writer.WritePropertyName("s5t");
                writer.WriteValue(status.PersonenKatTotTransportiert.ToString());
                writer.WritePropertyName("s6t");
                writer.WriteValue(status.PersonenKatBetreuungTransportiert.ToString());
                writer.WritePropertyName("s1a");
                writer.WriteValue(status.PersonenKat1Aktuell.ToString());
                writer.WritePropertyName("s2a");
                writer.WriteValue(status.PersonenKat2Aktuell.ToString());
                writer.WritePropertyName("s3a");
                writer.WriteValue(status.PersonenKat3Aktuell.ToString());
                writer.WritePropertyName("s4a");
                writer.WriteValue(status.PersonenKat4Aktuell.ToString());
                writer.WritePropertyName("s5a");
                writer.WriteValue(status.PersonenKatTotAktuell.ToString());
                writer.WritePropertyName("s6a");
                writer.WriteValue(status.PersonenKatBetreuungAktuell.ToString());

                // Ende Objekt Status
                writer.WriteEndObject();
                // Ende Objekt data
                writer.WriteEndObject();

                // Closes the root object; the nesting here must mirror the opening calls, or the
                // writer throws.
                writer.WriteEndObject();
            }

            // SendRequest is async void, so this method returns before the POST completes and any
            // failure reaches callers only through ErrorEvent.
            SendRequest(sb.ToString(), requestTyp.Senden);
        }

        /// <summary>
        /// Selects post-processing in SendRequest; Senden and Loeschen have no case there and count
        /// as successful once returnCode is 200.
        /// </summary>
        private enum requestTyp
        {
            Senden,
            Empfangen,
            Loeschen,
            EinsaetzeEmpfangen,
            EinsatzAnlegen
        }

        /// <summary>
        /// Asks for the persons of the current Einsatz; the reply is parsed by ProcessEmpfangen and
        /// stored.
        /// </summary>
        internal void Empfangen()
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.Formatting = Formatting.Indented;

                string passwortHash = "";
                byte[] Hashbytes = Encoding.UTF8.GetBytes(Properties.Settings.Default.OnlinePasswort);
                using (SHA512 shaM = new SHA512Managed())
                {
                    passwortHash = BitConverter.ToString(shaM.ComputeHash(Hashbytes)).Replace("-", "").ToLower();
                }

                writer.WriteStartObject();
                writer.WritePropertyName("benutzer");
                writer.WriteValue(Properties.Settings.Default.OnlineBenutzer);
                writer.WritePropertyName("passwort");
                writer.WriteValue(passwortHash);
                writer.WritePropertyName("einsatzId");
                writer.WriteValue(Datastorage.Einsatz.ID);
                writer.WritePropertyName("funktion");
                writer.WriteValue("personenEmpfangen");
                writer.WriteEndObject();
            }

            SendRequest(sb.ToString(), requestTyp.Empfangen);
        }

        /// <summary>
        /// Sends the "loeschen" function for the current Einsatz ID with no data; the only positive
        /// feedback is OnlineOKEvent.
        /// </summary>
        public void Loeschen()
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.Formatting = Formatting.Indented;

                string passwortHash = "";
                byte[] Hashbytes = Encoding.UTF8.GetBytes(Properties.Settings.Default.OnlinePasswort);
                using (SHA512 shaM = new SHA512Managed())
                {
                    passwortHash = BitConverter.ToString(shaM.ComputeHash(Hashbytes)).Replace("-", "").ToLower();
                }

                writer.WriteStartObject();
                writer.WritePropertyName("benutzer");
                writer.WriteValue(Properties.Settings.Default.OnlineBenutzer);
                writer.WritePropertyName("passwort");
                writer.WriteValue(passwortHash);
                writer.WritePropertyName("einsatzId");
                writer.WriteValue(Datastorage.Einsatz.ID);
                writer.WritePropertyName("funktion");
                writer.WriteValue("loeschen");
                writer.WriteEndObject();
            }

            SendRequest(sb.ToString(), requestTyp.Loeschen);
        }

        /// <summary>
        /// Omits einsatzId because the request lists operations rather than data of one operation.
        /// </summary>
        internal void EinsaetzeEmpfangen()
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.Formatting = Formatting.Indented;

                string passwortHash = "";
                byte[] Hashbytes = Encoding.UTF8.GetBytes(Properties.Settings.Default.OnlinePasswort);
                using (SHA512 shaM = new SHA512Managed())
                {
                    passwortHash = BitConverter.ToString(shaM.ComputeHash(Hashbytes)).Replace("-", "").ToLower();
                }


                writer.WriteStartObject();
                writer.WritePropertyName("benutzer");
                writer.WriteValue(Properties.Settings.Default.OnlineBenutzer);
                writer.WritePropertyName("passwort");
                writer.WriteValue(passwortHash);
                writer.WritePropertyName("funktion");
                writer.WriteValue("einsaetzeEmpfangen");
                writer.WriteEndObject();
            }

            SendRequest(sb.ToString(), requestTyp.EinsaetzeEmpfangen);
        }

        /// <summary>
        /// Uses the ID and name of the passed einsatz, not Datastorage.Einsatz, inside the data
        /// object.
        /// </summary>
        internal void EinsatzAnlegen(Einsatz einsatz)
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                writer.Formatting = Formatting.Indented;

                string passwortHash = "";
                byte[] Hashbytes = Encoding.UTF8.GetBytes(Properties.Settings.Default.OnlinePasswort);
                using (SHA512 shaM = new SHA512Managed())
                {
                    passwortHash = BitConverter.ToString(shaM.ComputeHash(Hashbytes)).Replace("-", "").ToLower();
                }

                writer.WriteStartObject();
                writer.WritePropertyName("benutzer");
                writer.WriteValue(Properties.Settings.Default.OnlineBenutzer);
                writer.WritePropertyName("passwort");
                writer.WriteValue(passwortHash);
                writer.WritePropertyName("funktion");
                writer.WriteValue("einsatzAnlegen");

                writer.WritePropertyName("data");
                writer.WriteStartObject();
                writer.WritePropertyName("id");
                writer.WriteValue(einsatz.ID);
                writer.WritePropertyName("bezeichnung");
                writer.WriteValue(einsatz.Bezeichnung);
                writer.WriteEndObject();

                writer.WriteEndObject();
            }

            SendRequest(sb.ToString(), requestTyp.EinsatzAnlegen);
        }

        /// <summary>
        /// Flow: set the TLS protocol from settings, POST the JSON, read the body, require HTTP 200
        /// and returnCode 200, run the type-specific processing, then raise OnlineOKEvent or
        /// ErrorEvent. Being async void, it cannot be awaited, and exceptions thrown after an await
        /// are handled by the catch below.
        /// </summary>
        private async void SendRequest(string requestData, requestTyp typ)
        {
            // Kept outside the try so the catch can include whatever body was read before the
            // failure, or an empty string if none was.
            String responseString = "";

            // Starts true so request types without a case in the switch are treated as successful.
            bool ProcessReturnOK = true;

            try
            {
                #region SSL-Protokoll

                //SSL-Protokoll setzen
                if (Properties.Settings.Default.OnlineSSL.Equals("SSL 3.0"))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                }
                else if (Properties.Settings.Default.OnlineSSL.Equals("TLS 1.0"))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                }
                else if (Properties.Settings.Default.OnlineSSL.Equals("TLS 1.1 oder TLS 1.2"))
                {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
                }

                #endregion SSL-Protokoll

                #region Http

                // StringContent defaults to text/plain with UTF-8, so the endpoint receives the
                // JSON as a raw body, not as form fields.
                StringContent httpContent = new StringContent(requestData);
                HttpResponseMessage response = await client.PostAsync(hostUrl, httpContent);
                // The body is read before the status check so error messages for non-200 replies
                // can include it.
                responseString = await response.Content.ReadAsStringAsync();

                #endregion Http

                // Any HTTP status other than 200 yields error 1000 with the raw body and no
                // OnlineOKEvent.
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // Parses into a dynamic JObject; a body that is not valid JSON throws here and
                    // is reported as 1001 together with the body text.
                    dynamic returnMessage = JsonConvert.DeserializeObject(responseString);

                    // This returnCode is a field in the JSON body, checked separately from the
                    // HTTP status.
                    if (returnMessage.returnCode == 200)
                    {
                        switch (typ)
                        {
                            case requestTyp.Empfangen:
                                ProcessReturnOK = ProcessEmpfangen(returnMessage);
                                break;

                            case requestTyp.EinsaetzeEmpfangen:
                                ProcessReturnOK = ProcessEinsaetzeEmpfangen(returnMessage);
                                break;

                            case requestTyp.EinsatzAnlegen:
                                ProcessEinsatzAnlegen(returnMessage);
                                break;
                        }
                    }
                    else
                    {
                        OnError("1000: " + responseString);
                        ProcessReturnOK = false;
                    }

                    // Processing methods have already raised their own errors when they return
                    // false, so only the success event remains to decide.
                    if (ProcessReturnOK)
                    {
                        OnOnlineOK();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    OnError("1000: "+ responseString);
                }
            }
            catch (Exception ex)
            {
                // Reports the message of the exception together with any body text already read;
                // the full exception goes to the log.
                OnError("1001: " + responseString + "\n" + ex.Message);
                Logging.Error(nameof(Online), nameof(SendRequest), ex.ToString());
            }
        }

        /// <summary>
        /// Reads "data" as an array of persons; a missing "data" returns true without touching
        /// storage, while a non-array value throws the cast and surfaces as 1001 in SendRequest.
        /// </summary>
        private bool ProcessEmpfangen(dynamic jsonObject)
        {
            bool ReturnOk = true;

            List<Person> personenliste = new List<Person>();
            JArray jsonArray = (JArray)jsonObject["data"];

            // Wenn es überhaupt ein jsonArray gibt
            if (jsonArray != null)
            {
                // Each person is parsed in its own try, so one malformed entry raises 1002 and is
                // skipped while the rest are still imported.
                foreach (JObject jsonItem in jsonArray)
                {
                    try
                    {
                        Person person = new Person();

                        // A missing "eingaenge" or "ausgaenge" array makes the following foreach
                        // throw, which drops only this person.
                        JArray jsonEingaenge = (JArray)jsonItem["eingaenge"];
                        JArray jsonAusgaenge = (JArray)jsonItem["ausgaenge"];

                        foreach (JObject jsonEingang in jsonEingaenge)
                        {
                            Eingang eingang = new Eingang();
                            eingang.Eingangzeit = jsonEingang.GetValue("datum").Value<string>();
                            eingang.Sammelplatz = jsonEingang.GetValue("sammelplatz").Value<string>();
                            person.Eingaenge.Add(eingang);
                        }

                        foreach (JObject jsonAusgang in jsonAusgaenge)
                        {
                            Ausgang ausgang = new Ausgang();
                            ausgang.Ausgangszeit = jsonAusgang.GetValue("datum").Value<string>();
                            ausgang.Sammelplatz = jsonAusgang.GetValue("sammelplatz").Value<string>();
                            person.Ausgaenge.Add(ausgang);
                        }

                        // Any field whose value cannot be converted throws inside the try, so a
                        // person is added only when every field was read.
                        person.Nummer = jsonItem.GetValue("nummer").Value<string>();
                        person.Name = jsonItem.GetValue("name").Value<string>();
                        person.Vorname = jsonItem.GetValue("vorname").Value<string>();
                        person.Geburtsdatum = jsonItem.GetValue("geburtsdatum").Value<string>();
                        person.Geschlecht = jsonItem.GetValue("geschlecht").Value<string>();
                        person.Strasse = jsonItem.GetValue("strasse").Value<string>();
                        person.PLZ = jsonItem.GetValue("plz").Value<string>();
                        person.Ort = jsonItem.GetValue("ort").Value<string>();
                        person.StaatBundesland = jsonItem.GetValue("staatBundesland").Value<string>();
                        person.Sichtungskategorie = jsonItem.GetValue("sichtungskategorie").Value<string>();
                        person.Fachrichtung = jsonItem.GetValue("fachrichtung").Value<string>();
                        person.Merkmale = jsonItem.GetValue("persoenlicheMerkmale").Value<string>();
                        person.Intubiert = jsonItem.GetValue("intubiert").Value<string>();
                        person.Transportmittel = jsonItem.GetValue("transportmittel").Value<string>();
                        person.Zielkrankenhaus = jsonItem.GetValue("ausgangsziel").Value<string>();
                        person.Transportnummer = jsonItem.GetValue("transportnummer").Value<string>();
                        // The value must convert to int; 1 gives true and every other number gives
                        // false.
                        person.GSLnetExport = jsonItem.GetValue("gslnetExport").Value<int>().Equals(1);
                        person.Geloescht = jsonItem.GetValue("geloescht").Value<int>().Equals(1);

                        personenliste.Add(person);
                    }
                    catch (Exception ex)
                    {
                        ReturnOk = false;
                        OnError("1002: " + ex.Message);
                        Logging.Error(nameof(Online), nameof(Empfangen), "Person konnte nicht verarbeitet werden: " + ex.ToString());
                    }
                }

                // abspeichern wenn überhaupt Personen zu importieren sind
                if (personenliste.Count > 0)
                {
                    // Only a non-empty list is handed to Datastorage, so a reply without usable
                    // persons leaves stored data untouched.
                    Datastorage.Personenliste(personenliste, false);
                }
            }

            // False when at least one person failed, which makes SendRequest skip OnlineOKEvent
            // even though the valid persons were saved.
            return ReturnOk;
        }

        private bool ProcessEinsaetzeEmpfangen(dynamic jsonObject)
        {
            bool ReturnOk = true;
            // Expects two-digit day and month, four-digit year and 24-hour time separated by a
            // colon; ParseExact with the invariant culture rejects any other layout, such as a
            // value without time.
            string dateFormat = "dd.MM.yyyy HH:mm";
            List<Einsatz> einsaetze = new List<Einsatz>();

            JArray jsonArray = (JArray)jsonObject["data"];

            if (jsonArray != null)
            {
                foreach (JObject jsonItem in jsonArray)
                {
                    try
                    {
                        Einsatz einsatz = new Einsatz();
                        // A failing field, including an unparsable "datumString", raises 1003 and
                        // drops only this operation.
                        einsatz.ID = jsonItem.GetValue("id").Value<string>();
                        einsatz.Bezeichnung = jsonItem.GetValue("bezeichnung").Value<string>();
                        einsatz.Datum = DateTime.ParseExact(jsonItem.GetValue("datumString").Value<string>(), dateFormat, CultureInfo.InvariantCulture);
                        einsaetze.Add(einsatz);
                    }
                    catch (Exception ex)
                    {
                        ReturnOk = false;
                        OnError("1003: " + ex.Message);
                        Logging.Error(nameof(Online), nameof(EinsaetzeEmpfangen), "Einsatz konnte nicht verarbeitet werden: " + ex.ToString());
                    }
                }
                // Raised inside the null check, so a reply without "data" raises no list event,
                // while an empty or partly failed list is still passed on.
                OnEinsaetzeGeladen(einsaetze);
            }

            return ReturnOk;
        }

        /// <summary>
        /// The reply payload is not read; a returnCode of 200 alone triggers EinsatzAngelegtEvent.
        /// </summary>
        private void ProcessEinsatzAnlegen(dynamic jsonObject)
        {
            OnEinsatzAngelegt();
        }

        /// <summary>
        /// Funktion für Datenaustausch mit HERO Online
        /// </summary>
        /// <param name="Parameter"></param>
        /// <param name="Alt"></param>
        [Obsolete ("Kommt nicht mehr zum Einsatz, Umstellung auf HERO BG")]
        public static void Synchronisieren(object Parameter, bool Alt)
        {
            string PostParameter = "";
            // A path relative to the host, combined with OnlineHost below using the same slash
            // rule as HostUrlSetzen.
            string urlPfad = "sync.php"; //Alt

            try
            {
                urlPfad = Properties.Settings.Default.OnlineHost + (!Properties.Settings.Default.OnlineHost.EndsWith("/") ? "/" : "") + urlPfad;

                /* Zertifikatvalidierung registrieren */
                ServicePointManager.ServerCertificateValidationCallback = Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(ValidateRemoteCertificate)) as RemoteCertificateValidationCallback;

                /* Anzahl der pro Request zu synchronisierenden Personen */
                const int anzproPerson = 20;

                WebRequest request;
                ArrayList PostParameterListe;

                Person[] personen = new Person[Datastorage.Personen.Count];
                Datastorage.Personen.Values.CopyTo(personen, 0);
                Status status = Datastorage.StatusAktualisieren();

                // zaehlerPersonen advances across all batches, while zaehlerAnzahl restarts per
                // batch; with 45 persons, the requests carry 20, 20 and 5 persons, with indices 0
                // to 19, 0 to 19 and 0 to 4. With no persons, the loop never runs and nothing is
                // sent.
                int zaehlerPersonen = 0;
                int zaehlerAnzahl = 0;

                //POST Parameter sammeln
                while (zaehlerPersonen < personen.Length)
                {
                    // A new WebRequest is created for every batch, as a WebRequest object serves
                    // only one request.
                    request = WebRequest.Create(urlPfad);
                    PostParameterListe = new ArrayList();

                    //erste Post Parameter (eingang fuer EMS Identifikation, Statistikdaten)
                    PostParameterListe.Add("us=" + Properties.Settings.Default.OnlineBenutzer);
                    PostParameterListe.Add("pw=" + Properties.Settings.Default.OnlinePasswort);

                    // The full set of status counts is repeated in every batch, not only the
                    // first.
                    PostParameterListe.Add("statgesamt=" + status.PersonenGesamt.ToString());
                    PostParameterListe.Add("stattransportiert=" + status.PersonenTransportiert.ToString());
                    PostParameterListe.Add("stataktuell=" + status.PersonenAktuell.ToString());
                    PostParameterListe.Add("stat1g=" + status.PersonenKat1Gesamt.ToString());
                    PostParameterListe.Add("stat2g=" + status.PersonenKat2Gesamt.ToString());
                    PostParameterListe.Add("stat3g=" + status.PersonenKat3Gesamt.ToString());
                    PostParameterListe.Add("stat4g=" + status.PersonenKat4Gesamt.ToString());
                    PostParameterListe.Add("stat5g=" + status.PersonenKatTotGesamt.ToString());
                    PostParameterListe.Add("stat6g=" + status.PersonenKatBetreuungGesamt.ToString());
                    PostParameterListe.Add("stat1t=" + status.PersonenKat1Transportiert.ToString());
                    PostParameterListe.Add("stat2t=" + status.PersonenKat2Transportiert.ToString());
                    PostParameterListe.Add("stat3t=" + status.PersonenKat3Transportiert.ToString());
                    PostParameterListe.Add("stat4t=" + status.PersonenKat4Transportiert.ToString());
                    PostParameterListe.Add("stat5t=" + status.PersonenKatTotTransportiert.ToString());
                    PostParameterListe.Add("stat6t=" + status.PersonenKatBetreuungTransportiert.ToString());
                    PostParameterListe.Add("stat1a=" + status.PersonenKat1Aktuell.ToString());
                    PostParameterListe.Add("stat2a=" + status.PersonenKat2Aktuell.ToString());
                    PostParameterListe.Add("stat3a=" + status.PersonenKat3Aktuell.ToString());
                    PostParameterListe.Add("stat4a=" + status.PersonenKat4Aktuell.ToString());
                    PostParameterListe.Add("stat5a=" + status.PersonenKatTotAktuell.ToString());
                    PostParameterListe.Add("stat6a=" + status.PersonenKatBetreuungAktuell.ToString());

                    zaehlerAnzahl = 0;
                    // Stops either at 20 persons for this batch or at the end of the array,
                    // whichever comes first.
                    while (zaehlerAnzahl < anzproPerson && zaehlerPersonen < personen.Length)
                    {
                        // Per-person keys are a short prefix plus the index within the batch, such
                        // as fr0 and in0 for the first person of the batch; values are
                        // URL-encoded.
                        PostParameterListe.Add("fr" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Fachrichtung));
                        PostParameterListe.Add("in" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Intubiert));
                        PostParameterListe.Add("nr" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Nummer));
                        PostParameterListe.Add("sk" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Sichtungskategorie));
                        PostParameterListe.Add("tm" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Transportmittel));
                        PostParameterListe.Add("tn" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Transportnummer));
                        PostParameterListe.Add("zk" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].Zielkrankenhaus));
                        PostParameterListe.Add("sp" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].GetAktuellerSammelplatz()));
                        PostParameterListe.Add("e" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].GetErsterEingang()));
                        PostParameterListe.Add("a" + zaehlerAnzahl + "=" + HttpUtility.UrlEncode(personen[zaehlerPersonen].GetLetzterAusgang()));
                        zaehlerAnzahl++;
                        zaehlerPersonen++;
                    }
                    // cnt tells the server how many indexed person groups this batch contains.
                    PostParameterListe.Add("cnt=" + zaehlerAnzahl);

                    // The ArrayList is converted to a string array and joined with "&" into a
                    // single form body.
                    PostParameter = String.Join("&", (String[])PostParameterListe.ToArray(typeof(string)));

                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = PostParameter.Length;
                    // Five seconds; a timeout throws, which ends the catch path and leaves the
                    // remaining batches unsent.
                    request.Timeout = 5000;
                    StreamWriter sw = new StreamWriter(request.GetRequestStream());
                    sw.Write(PostParameter);
                    sw.Close();

                    // The reply is only logged at debug level; its content does not affect whether
                    // the next batch is sent.
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    String responseString = sr.ReadToEnd();
                    sr.Close();
                    response.Close();
                    Logging.Debug(nameof(Online), nameof(Synchronisieren), responseString);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole synchronization; batches already posted before it
                // stay on the server.
                Logging.Error(nameof(Online), nameof(Synchronisieren), ex.ToString());
            }
        }

        /// <summary>
        /// Accepts a server certificate only when the chain and name checks reported no policy
        /// errors at all.
        /// </summary>
        private static bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            // Nur gültige Serverzertifikate akzeptieren
            return policyErrors == SslPolicyErrors.None;
        }
    }
}
