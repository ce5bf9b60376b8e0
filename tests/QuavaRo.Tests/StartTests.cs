/*
 * Checks what the main window does at startup with stored persons: taking them over on Yes,
 * clearing them on No, taking over an older list file, and reporting a list that can no longer be
 * decrypted because the password changed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace QuavaRo.Tests
{
    public class StartTests : TestBasis
    {
        [Fact]
        public void GespeichertePersonenErscheinenNachJaMitZaehlern()
        {
            // Books, then clears memory, so only the stored copy remains for the new window.
            Datastorage.EingangBuchen(NeuePerson("A1"));
            Datastorage.Personen.Clear();

            frmMain f = Hauptfenster(Dialoge.Antwort(DialogResult.Yes));

            ListView liste = Feld<ListView>(f, "lsvPersonen");
            Assert.Single(liste.Items);
            Assert.Equal("A1", liste.Items[0].Name);
            // Sub-item 1 holds the name and sub-item 5 the collection point; the S II person
            // counts in lblStatusAktuell2.
            Assert.Equal("NameA1", liste.Items[0].SubItems[1].Text);
            Assert.Equal("SP1", liste.Items[0].SubItems[5].Text);
            Assert.Equal("1", Feld<Label>(f, "lblStatusGesamt").Text);
            Assert.Equal("1", Feld<Label>(f, "lblStatusAktuell2").Text);
        }

        [Fact]
        public void NeinLeertDieGespeicherteListe()
        {
            Datastorage.EingangBuchen(NeuePerson("A1"));
            Datastorage.Personen.Clear();

            frmMain f = Hauptfenster(Dialoge.Antwort(DialogResult.No));

            Assert.Empty(Feld<ListView>(f, "lsvPersonen").Items);
            // On No, the stored list is gone as well.
            Assert.False(Datastorage.ListePersonenVorhanden());
        }

        [Fact]
        public void AlteListendateiWirdUebernommenUndFalschesPasswortGemeldet()
        {
            Datastorage.EingangBuchen(NeuePerson("ALT"));
            // Writes the list under the file name quavaro2.xml in WorkPath, then empties the
            // current list.
            Datastorage.ListeSpeichern(Path.Combine(Datastorage.WorkPath, "quavaro2.xml"));
            Datastorage.ListeLeeren();

            // No answer is given, and the persons from that file appear in the new window.
            frmMain f = Hauptfenster();
            Assert.Equal("ALT", Feld<ListView>(f, "lsvPersonen").Items[0].Name);

            Datastorage.ListeLeeren();
            f.Close();
            // A different password makes the stored list undecryptable.
            Properties.Settings.Default.Passwort = "anderes";
            Dialoge meldungen = null;
            frmMain zweites = new frmMain();
            using (meldungen = new Dialoge())
            {
                zweites.Show();
                // DoEvents runs pending window messages, so startup happens while Dialoge is still
                // recording.
                Application.DoEvents();
            }
            // A box titled "Personenliste" was shown, the decryption error is flagged and no
            // persons are loaded.
            Assert.Contains("Personenliste", meldungen.Titel);
            Assert.True(Datastorage.Entschluesselungsfehler);
            Assert.Empty(Datastorage.Personen);
            zweites.Close();
        }
    }
}
