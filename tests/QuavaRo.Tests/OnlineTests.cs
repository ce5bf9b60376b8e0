/*
 * Starts a local Python portal stub once for the whole class and runs the program's online
 * features against it. The Portal fixture waits for the stub's first output line before any test
 * runs. Its Anfrage method plays another station, so tests can check what the program sent and
 * feed in data of their own. Each test first points the settings and Datastorage.WebAPI back at
 * the stub. One test instead answers from its own HttpListener to check how the error code in a
 * reply body is handled.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace QuavaRo.Tests
{
    /// <summary>
    /// Startet den Portal-Platzhalter (stubs/portal.py) auf 127.0.0.1 für die Tests dieser Klasse.
    /// </summary>
    public sealed class Portal : IDisposable
    {
        public const string Adresse = "http://127.0.0.1:18090/";
        public static readonly string PasswortHash = Hash("geheim");
        private readonly Process prozess;

        public Portal()
        {
            // Climbs five directories up from the test binaries to reach the stubs folder, so this
            // depends on the build output layout.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));
            // The stub gets only the hash of the password; Anfrage sends that same hash in its
            // passwort field.
            prozess = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(stubs, "portal.py") + "\" --port 18090 --benutzer einsatz --passwort-hash " + PasswortHash)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the stub writes its first line, so no test sends a request before that
            // point.
            prozess.StandardOutput.ReadLine();
        }

        public static string Hash(string text)
        {
            // SHA-512 gives 64 bytes, so the result is 128 lowercase hex characters; BitConverter
            // writes "AB-CD-…", which becomes "abcd…".
            return BitConverter.ToString(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Eine Anfrage, wie eine andere Station sie an das Portal stellt.
        /// </summary>
        public static JToken Anfrage(string funktion, string einsatzId, object data = null)
        {
            // einsatzId may be null, as in the query for all incidents.
            JObject anfrage = new JObject { ["benutzer"] = "einsatz", ["passwort"] = PasswortHash, ["funktion"] = funktion, ["einsatzId"] = einsatzId };
            if (data != null)
                anfrage["data"] = JToken.FromObject(data);
            using (HttpClient client = new HttpClient())
            {
                // Waits synchronously on the POST and on reading the body.
                string antwort = client.PostAsync(Adresse + "api-1/index.php", new StringContent(anfrage.ToString())).Result.Content.ReadAsStringAsync().Result;
                // Only the data member is returned; the rest of the reply is ignored.
                return JObject.Parse(antwort)["data"];
            }
        }

        public void Dispose()
        {
            // WaitForExit makes sure the stub has ended before the fixture counts as disposed.
            prozess.Kill();
            prozess.WaitForExit();
        }
    }

    /// <summary>
    /// Through IClassFixture, xUnit creates one Portal for all tests of this class, so tests share
    /// the stub and its stored data.
    /// </summary>
    public class OnlineTests : TestBasis, IClassFixture<Portal>
    {
        /// <summary>
        /// xUnit runs this before each test; WebAPI is reached statically, so a host set by an
        /// earlier test would otherwise carry over.
        /// </summary>
        public OnlineTests()
        {
            Properties.Settings.Default.OnlineHost = Portal.Adresse;
            Properties.Settings.Default.OnlineBenutzer = "einsatz";
            Properties.Settings.Default.OnlinePasswort = "geheim";
            Datastorage.WebAPI.HostUrlSetzen(Portal.Adresse);
        }

        [Fact]
        public void EinsatzWirdImDialogAngelegtUndGewaehlt()
        {
            Properties.Settings.Default.Online = true;
            // With Online on, the callback drives dialog d: it creates "Übung", waits for the list
            // to fill, then selects and chooses the first entry.
            frmMain f = Hauptfenster(d =>
            {
                Feld<TextBox>(d, "txtBezeichnung").Text = "Übung";
                Feld<Button>(d, "btnAnlegen").PerformClick();
                ListView liste = Feld<ListView>(d, "lsvEinsaetze");
                Warten(() => liste.Items.Count > 0);
                liste.Items[0].Selected = true;
                Feld<Button>(d, "btnWaehlen").PerformClick();
            });
            Assert.Equal("Übung", Datastorage.Einsatz.Bezeichnung);
            Assert.Equal("QuavaRo - Übung", f.Text);
            // Asks the portal directly for all incidents to prove the new one reached it.
            Assert.Contains(Portal.Anfrage("einsaetzeEmpfangen", null), e => (string)e["id"] == Datastorage.Einsatz.ID);
        }

        [Fact]
        public void LeereBezeichnungWirdGemeldet()
        {
            using (frmEinsaetze dialog = new frmEinsaetze())
            using (Dialoge d = new Dialoge())
            {
                // Calls the click handler with an empty name; Dialoge records the titles of the
                // message boxes shown, and exactly one is expected.
                Handler(dialog, "btnAnlegen_Click");
                Assert.Equal(new[] { "Einsatz anlegen" }, d.Titel);
            }
        }

        [Fact]
        public void PersonenGehenZumPortalKommenVonAnderenStationenUndWerdenGeloescht()
        {
            // A new random ID keeps this test's persons apart from others in the shared stub.
            Datastorage.Einsatz = new Einsatz() { ID = Guid.NewGuid().ToString("N"), Bezeichnung = "Test" };
            bool ok = false;
            // The handler is attached before Senden, so an early answer is not missed.
            Datastorage.WebAPI.OnlineOKEvent += () => ok = true;
            Datastorage.EingangBuchen(NeuePerson("O1"));
            Datastorage.WebAPI.Senden();
            Assert.True(Warten(() => ok));
            // Single requires that exactly one person arrived for this incident.
            Assert.Equal("NameO1", (string)Portal.Anfrage("personenEmpfangen", Datastorage.Einsatz.ID).Single()["name"]);

            // Acts as another station sending person O2 straight to the portal, with every value
            // given as a string.
            Portal.Anfrage("personenSenden", Datastorage.Einsatz.ID, new
            {
                personen = new[] { new { nummer = "O2", name = "Fremd", vorname = "Eva", geburtsdatum = "", geschlecht = "w", strasse = "", plz = "", ort = "Ahaus",
                    staat = "D/NRW", sichtungskategorie = "S I (rot)", fachrichtung = "", merkmale = "Hut", intubiert = "true", transportmittel = "", ausgangsziel = "",
                    transportnr = "T-9", eingaenge = new[] { new { datum = "01.03.2026 10:00:00", sammelplatz = "West" } }, ausgaenge = new object[0], gslnetExport = 0, geloescht = 0 } }
            });
            Datastorage.WebAPI.Empfangen();
            // Empfangen runs asynchronously, so the test waits until O2 is in memory before
            // checking how the fields map.
            Assert.True(Warten(() => Datastorage.Personen.ContainsKey("O2")));
            Person fremd = Datastorage.Personen["O2"];
            Assert.Equal("D/NRW", fremd.StaatBundesland);
            Assert.Equal("Hut", fremd.Merkmale);
            Assert.Equal("T-9", fremd.Transportnummer);
            Assert.Equal("West", fremd.Eingaenge.Single().Sammelplatz);
            // The received person must also be in the local database.
            Assert.Equal("Fremd", Person.DatenbankLadenNachNummer("O2").Name);

            // Reset so the next wait only sees the event raised by Loeschen.
            ok = false;
            Datastorage.WebAPI.Loeschen();
            Assert.True(Warten(() => ok));
            Assert.Empty(Portal.Anfrage("personenEmpfangen", Datastorage.Einsatz.ID));
        }

        [Fact]
        public void FehlercodeImInhaltDerAntwortIstKeinErfolg()
        {
            // A bare listener on a second port lets the test write the reply by hand.
            System.Net.HttpListener portal = new System.Net.HttpListener();
            portal.Prefixes.Add("http://127.0.0.1:18091/");
            portal.Start();
            try
            {
                // The constructor of the next test points WebAPI back at the stub.
                Datastorage.WebAPI.HostUrlSetzen("http://127.0.0.1:18091/");
                Datastorage.Einsatz = new Einsatz() { ID = "1", Bezeichnung = "Test" };
                bool ok = false;
                string fehler = null;
                Datastorage.WebAPI.OnlineOKEvent += () => ok = true;
                Datastorage.WebAPI.ErrorEvent += meldung => fehler = meldung;
                Datastorage.WebAPI.Senden();
                // HTTP 200, der Fehler steht nur im returnCode.
                System.Net.HttpListenerContext anfrage = portal.GetContext();
                byte[] antwort = Encoding.UTF8.GetBytes("{\"returnCode\": 404, \"data\": \"Einsatz nicht gefunden\"}");
                anfrage.Response.OutputStream.Write(antwort, 0, antwort.Length);
                anfrage.Response.Close();
                Assert.True(Warten(() => fehler != null));
                // The 404 in the body is reported as an error with the prefix "1000: ", and
                // OnlineOK must not fire.
                Assert.StartsWith("1000: ", fehler);
                Assert.False(ok);
            }
            finally
            {
                // Stop frees the port even if an assertion fails.
                portal.Stop();
            }
        }

        [Fact]
        public void FalschesPasswortZeigtDieFehlermeldung()
        {
            Properties.Settings.Default.Online = true;
            Properties.Settings.Default.OnlinePasswort = "falsch";
            string meldung = null;
            frmMain f = Hauptfenster(d =>
            {
                Label fehler = Feld<Label>(d, "lblFehler");
                // Waits until the dialog's error label shows text, then cancels the dialog so
                // startup can go on.
                Warten(() => fehler.Text != "");
                meldung = fehler.Text;
                d.DialogResult = DialogResult.Cancel;
            });
            Assert.StartsWith("1000: ", meldung);
            // After a failed login, the main window shows its own error label, keeps the message
            // in FehlermeldungOnline and has no incident.
            Assert.True(Feld<Label>(f, "lblFehlerOnline").Visible);
            Assert.StartsWith("1000: ", Feld<string>(f, "FehlermeldungOnline"));
            Assert.Null(Datastorage.Einsatz);
        }
    }
}
