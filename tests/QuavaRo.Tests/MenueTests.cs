/*
 * Drives the main window's menu handlers the way a click would, with Dialoge answering the file,
 * question and input dialogs they open. The results are then checked in three places: the
 * in-memory Datastorage.Personen, the window's private list view and status label read by
 * reflection, and the database through Person.DatenbankLadenNachNummer. Each test starts from the
 * fresh data folder and reset state of TestBasis, and the constructor opens one window per test.
 * Handlers run synchronously, so a Dialoge instance must exist before the handler call and live
 * until it returns; its Titel and Texte record what each dialog showed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuavaRo.Tests
{
    public class MenueTests : TestBasis
    {
        /// <summary>
        /// Main window of this test; TestBasis closes and disposes it after the test.
        /// </summary>
        private readonly frmMain f;

        public MenueTests()
        {
            // Opened without answers, so Dialoge cancels any question the window asks while
            // loading.
            f = Hauptfenster();
        }

        /// <summary>
        /// Reads a private control field of the window by name, for example
        /// C&lt;ListView&gt;("lsvPersonen").
        /// </summary>
        private T C<T>(string name) => Feld<T>(f, name);

        /// <summary>
        /// Blank lines are dropped so the line counts below don't depend on trailing newlines.
        /// </summary>
        private string[] Zeilen(string datei) => File.ReadAllLines(datei).Where(z => z != "").ToArray();

        [Fact]
        public void ListendateiSpeichernUndOeffnen()
        {
            // Round trip: the export writes S1 to the file, ListeLeeren empties list and view, and
            // the import must restore the item, the total of 1 and the Sammelplatz of the stored
            // entry.
            Datastorage.EingangBuchen(NeuePerson("S1"));
            string datei = Path.Combine(Ordner, "export.bpr");
            // Eingabe types the path into the file dialog's name field and confirms it, so the
            // handler writes without a user.
            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "exportierenToolStripMenuItem_Click");
            Datastorage.ListeLeeren();
            Assert.Empty(C<ListView>("lsvPersonen").Items);

            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "importierenToolStripMenuItem_Click");
            // Items are keyed by person number, so Name holds Nummer.
            Assert.Equal("S1", C<ListView>("lsvPersonen").Items[0].Name);
            Assert.Equal("1", C<Label>("lblStatusGesamt").Text);
            Assert.Equal("SP1", Person.DatenbankLadenNachNummer("S1").Eingaenge.Single().Sammelplatz);
        }

        [Fact]
        public void MisslungenesSpeichernWirdGemeldet()
        {
            Datastorage.EingangBuchen(NeuePerson("S1"));
            // New files can't be created in /proc, so saving fails and the handler must say so in
            // a dialog whose title and text Dialoge records last.
            using (Dialoge d = new Dialoge(Dialoge.Eingabe("/proc/liste.bpr")))
            {
                Handler(f, "exportierenToolStripMenuItem_Click");
                Assert.Equal("Speichern unter", d.Titel.Last());
                Assert.StartsWith("Die Liste konnte nicht gespeichert werden.", d.Texte.Last());
            }
        }

        [Fact]
        public void OeffnenBehaeltDieNeuerenDatenEinerBekanntenPerson()
        {
            Datastorage.EingangBuchen(NeuePerson("S1"));
            string datei = Path.Combine(Ordner, "export.bpr");
            // The file is written before the second booking, so it holds the older S1 without Ort.
            Datastorage.ListeSpeichern(datei);
            Person nachgetragen = NeuePerson("S1");
            nachgetragen.Ort = "Ahaus";
            // The second booking gives S1 the Ort Ahaus in memory and database; importing the
            // older file must not overwrite it.
            Datastorage.EingangBuchen(nachgetragen);

            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "importierenToolStripMenuItem_Click");
            Assert.Equal("Ahaus", Datastorage.Personen["S1"].Ort);
            Assert.Equal("Ahaus", Person.DatenbankLadenNachNummer("S1").Ort);
        }

        [Fact]
        public void OeffnenMitAnderemPasswortOderKeinerListendateiMeldetBeides()
        {
            Datastorage.EingangBuchen(NeuePerson("S1"));
            string datei = Path.Combine(Ordner, "export.bpr");
            // The list is saved under the password geheim set by TestBasis.
            Datastorage.ListeSpeichern(datei);
            Datastorage.ListeLeeren();
            string csv = Path.Combine(Ordner, "personen.csv");
            File.WriteAllText(csv, "Nummer;Name\nS2;Muster\n");
            // Changing the password after saving makes the saved file unreadable; the plain CSV
            // file is unreadable anyway, and both must give the same message and leave the list
            // empty.
            Properties.Settings.Default.Passwort = "anders";
            foreach (string name in new[] { datei, csv })
            {
                using (Dialoge d = new Dialoge(Dialoge.Eingabe(name)))
                {
                    Handler(f, "importierenToolStripMenuItem_Click");
                    Assert.Equal("Öffnen", d.Titel.Last());
                    Assert.Contains("keine QuavaRo-Listendatei oder wurde mit einem anderen Passwort gespeichert", d.Texte.Last());
                }
            }
            Assert.Empty(C<ListView>("lsvPersonen").Items);
        }

        [Fact]
        public void OeffnenUebernimmtOhneSeriennummerHoechstensZehnPersonen()
        {
            // N1 and N2 go into the file, then the list is cleared and filled with ten other
            // persons.
            Datastorage.EingangBuchen(NeuePerson("N1"));
            Datastorage.EingangBuchen(NeuePerson("N2"));
            string datei = Path.Combine(Ordner, "neu.bpr");
            Datastorage.ListeSpeichern(datei);
            Datastorage.ListeLeeren();
            for (int i = 1; i <= 10; i++)
                Datastorage.EingangBuchen(NeuePerson("L" + i));

            // Ten persons are already listed and without a valid serial number the cap is 10, so
            // the import must be refused with this message and N1 reaches neither the list nor the
            // database.
            using (Dialoge d = new Dialoge(Dialoge.Eingabe(datei)))
            {
                Handler(f, "importierenToolStripMenuItem_Click");
                Assert.Equal("Ohne gültige Seriennummer können höchstens 10 Personen registriert werden.", d.Texte.Last());
            }
            Assert.Equal(10, Datastorage.Personen.Count);
            Assert.Equal(10, C<ListView>("lsvPersonen").Items.Count);
            Assert.Null(Person.DatenbankLadenNachNummer("N1"));
        }

        [Fact]
        public void DruckenZeigtAllePersonenUeberMehrereSeiten()
        {
            for (int i = 1; i <= 10; i++)
                Datastorage.EingangBuchen(NeuePerson("D" + i));
            // Persons 11 to 80 are added through Datastorage.Personenliste instead of
            // EingangBuchen, giving 80 listed persons in total.
            for (int i = 11; i <= 80; i++)
                Datastorage.Personenliste(new System.Collections.Generic.List<Person> { NeuePerson("D" + i) }, false);
            // No answers: the single dialog the print handler opens is cancelled.
            using (Dialoge d = new Dialoge())
            {
                Handler(f, "druckenToolStripMenuItem_Click");
                Assert.Single(d.Titel);
            }

            int seiten = 0;
            PrintPageEventArgs seite;
            // The print row counter is reset to 0 so paging starts at the first person.
            typeof(frmMain).GetField("druckZeile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f, 0);
            using (Bitmap bild = new Bitmap(850, 1100))
            using (Graphics g = Graphics.FromImage(bild))
            {
                // Plays the print loop: each call draws one page on an 850x1100 bitmap with a
                // 750x1000 margin area, repeating while the handler sets HasMorePages.
                do
                {
                    seite = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new PageSettings());
                    Handler(f, "Dokument_PrintPage", seite);
                    seiten++;
                } while (seite.HasMorePages);
            }
            // After the last page the counter equals all 80 rows, and 80 rows must need at least
            // two pages at this size.
            Assert.Equal(80, Feld<int>(f, "druckZeile"));
            Assert.True(seiten >= 2);
        }

        [Fact]
        public void SucheFindetPersonOderMeldetKeinenTreffer()
        {
            Datastorage.EingangBuchen(NeuePerson("F1"));
            Datastorage.EingangBuchen(NeuePerson("F2"));
            // "namef2" differs in case from NameF2, so finding F2 shows the search ignores case;
            // the match ends up as the single selected item.
            using (new Dialoge(Dialoge.Eingabe("namef2")))
                Handler(f, "personSuchenToolStripMenuItem_Click");
            Assert.Equal("F2", C<ListView>("lsvPersonen").SelectedItems.Cast<ListViewItem>().Single().Name);

            // Niemand matches no one; the last dialog recorded must carry the title Person suchen.
            using (Dialoge d = new Dialoge(Dialoge.Eingabe("Niemand")))
            {
                Handler(f, "personSuchenToolStripMenuItem_Click");
                Assert.Equal("Person suchen", d.Titel.Last());
            }
        }

        [Fact]
        public void CsvExporteSchreibenDieZeilenDerListe()
        {
            Person c1 = NeuePerson("C1", sammelplatz: "Nord");
            // A value with the separator and quotes, to check CSV escaping.
            c1.Merkmale = "Brille; sagt \"hi\"";
            Datastorage.EingangBuchen(c1);
            Datastorage.EingangBuchen(NeuePerson("C2", sammelplatz: "Süd"));
            // C2 is marked deleted through Aktualisieren.
            Datastorage.Aktualisieren(new Person() { Nummer = "C2", Geloescht = true }, false);
            string datei = Path.Combine(Ordner, "personen.csv");

            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "cSVExportToolStripMenuItem_Click");
            string[] zeilen = Zeilen(datei);
            // Header plus C1 only: the deleted C2 is left out of this export.
            Assert.Equal(2, zeilen.Length);
            Assert.StartsWith("Nummer;Name;Vorname;", zeilen[0]);
            Assert.StartsWith("C1;NameC1;Vorname;;m;", zeilen[1]);
            // The field is wrapped in quotes and its inner quotes doubled.
            Assert.Contains(";\"Brille; sagt \"\"hi\"\"\";", zeilen[1]);

            File.Delete(datei);
            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "cSVExportAllerSammelplaetzeToolStripMenuItem_Click");
            zeilen = Zeilen(datei);
            Assert.Equal("Pos;Reg-Nr;Nord;Süd", zeilen[0]);
            Assert.StartsWith("1;C1;", zeilen[1]);
            // Row 2 has four empty fields, since the deleted C2 appears in no column.
            Assert.Equal(";;;", zeilen[2]);
        }

        [Fact]
        public void GslExportDerNeuenEintraegeNimmtNurNichtExportierte()
        {
            // The fixed entry time must come out split into a date field and a time field.
            Datastorage.EingangBuchen(NeuePerson("G1", "05.03.2026 14:07:09"));
            string datei = Path.Combine(Ordner, "gsl.csv");
            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "alleEinträgeExportierenToolStripMenuItem_Click");
            Assert.Contains(";05.03.2026;14:07:09;", Zeilen(datei)[1]);
            // Once exported, G1 is flagged GSLnetExport, so the new-entries export skips it.
            Assert.True(Person.DatenbankLadenNachNummer("G1").GSLnetExport);

            // G2 is booked only as leaving, without an entry; it must be the only data row, with
            // empty fields.
            Datastorage.AusgangBuchen(new Person() { Nummer = "G2" });
            File.Delete(datei);
            using (new Dialoge(Dialoge.Eingabe(datei)))
                Handler(f, "neueEinträgeExportierenToolStripMenuItem_Click");
            string[] zeilen = Zeilen(datei);
            Assert.Equal(2, zeilen.Length);
            Assert.StartsWith("G2;", zeilen[1]);
            Assert.Contains(";;;", zeilen[1]);
            Assert.True(Datastorage.Personen["G2"].GSLnetExport);

            // Ein Ziel, das sich nicht schreiben lässt (auch nicht für root): Meldung, nichts markiert.
            Datastorage.AusgangBuchen(new Person() { Nummer = "G3" });
            using (Dialoge d = new Dialoge(Dialoge.Eingabe("/proc/gsl.csv")))
            {
                Handler(f, "neueEinträgeExportierenToolStripMenuItem_Click");
                Assert.StartsWith("Daten konnten nicht exportiert werden.", d.Texte.Last());
            }
            // The flag is only set after a successful write, so G3 stays unexported.
            Assert.False(Datastorage.Personen["G3"].GSLnetExport);
        }

        [Fact]
        public void ListeLeerenNachRueckfrage()
        {
            Datastorage.EingangBuchen(NeuePerson("X1"));
            // Answering No keeps the list; Yes must clear memory, list view, status total and the
            // database list.
            using (new Dialoge(Dialoge.Antwort(DialogResult.No)))
                Handler(f, "listeLeerenToolStripMenuItem_Click");
            Assert.Single(Datastorage.Personen);
            using (new Dialoge(Dialoge.Antwort(DialogResult.Yes)))
                Handler(f, "listeLeerenToolStripMenuItem_Click");
            Assert.Empty(Datastorage.Personen);
            Assert.Empty(C<ListView>("lsvPersonen").Items);
            Assert.Equal("0", C<Label>("lblStatusGesamt").Text);
            Assert.False(Datastorage.ListePersonenVorhanden());
        }

        [Fact]
        public void OptionenWerdenGespeichertUndAngewendet()
        {
            // Fills the options dialog through its private fields and confirms; the asserts then
            // check the window, the web API host, the saved application settings and the Settings
            // read by EinstellungenLaden.
            using (new Dialoge(d =>
            {
                Feld<TextBox>(d, "txtPasswort").Text = "stationen";
                Feld<TextBox>(d, "txtStaatBundesland").Text = "D/NRW";
                Feld<TextBox>(d, "txtPrefixAutonummer").Text = "BP-";
                Feld<TextBox>(d, "txtOnlineHost").Text = "http://127.0.0.1:1/";
                Feld<ComboBox>(d, "cboOnlineSSL").SelectedItem = "TLS 1.0";
                ((Button)d.AcceptButton).PerformClick();
            }))
                Handler(f, "optionenToolStripMenuItem_Click");

            Assert.Equal("D/NRW", C<TextBox>("txtStaatBundesland").Text);
            // The API path api-1/index.php is appended to the entered host.
            Assert.Equal("http://127.0.0.1:1/api-1/index.php", Feld<string>(Datastorage.WebAPI, "hostUrl"));
            Properties.Settings.Default.Passwort = "";
            // Overwriting and reloading proves the values were saved, not just held in memory.
            Properties.Settings.Default.Reload();
            Assert.Equal("stationen", Properties.Settings.Default.Passwort);
            Assert.Equal("TLS 1.0", Properties.Settings.Default.OnlineSSL);
            // A fresh Settings makes EinstellungenLaden the only source of PrefixAutonummer.
            Datastorage.Optionen = new Settings();
            Datastorage.EinstellungenLaden();
            Assert.Equal("BP-", Datastorage.Optionen.PrefixAutonummer);
        }

        [Fact]
        public void SeriennummerWirdAbgelehntUndInfoNenntDieGrenze()
        {
            // Answers in order: the serial input, OK on the refusal message, OK on the info box.
            // Lizenzpruefung.SeriennummerPruefen returns false for any serial, so the refusal
            // names the 10-person limit and the info says unlicensed.
            using (Dialoge d = new Dialoge(Dialoge.Eingabe("1234-5678-9012"), Dialoge.Antwort(DialogResult.OK), Dialoge.Antwort(DialogResult.OK)))
            {
                Handler(f, "seriennummerToolStripMenuItem_Click");
                Handler(f, "infoÜberRegistrierungToolStripMenuItem_Click");
                Assert.Equal(new[] { "Seriennummer", "Seriennummer", "Info über QuavaRo" }, d.Titel);
                Assert.Contains("höchstens 10 Personen", d.Texte[1]);
                Assert.Contains("Nicht lizenziert", d.Texte[2]);
            }
            // The entered serial is kept even though it is refused.
            Assert.Equal("1234-5678-9012", Datastorage.Serial);
            Assert.False(Datastorage.SerialValid);
        }

        [Fact]
        public void BeendenSchliesstDasFenster()
        {
            // Closing may dispose the form or only hide it, so either counts.
            Handler(f, "beendenToolStripMenuItem_Click");
            Assert.True(f.IsDisposed || !f.Visible);
        }
    }
}
