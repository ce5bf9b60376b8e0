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
            Datastorage.EingangBuchen(NeuePerson("A1"));
            Datastorage.Personen.Clear();

            frmMain f = Hauptfenster(Dialoge.Antwort(DialogResult.Yes));

            ListView liste = Feld<ListView>(f, "lsvPersonen");
            Assert.Single(liste.Items);
            Assert.Equal("A1", liste.Items[0].Name);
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
            Assert.False(Datastorage.ListePersonenVorhanden());
        }

        [Fact]
        public void AlteListendateiWirdUebernommenUndFalschesPasswortGemeldet()
        {
            Datastorage.EingangBuchen(NeuePerson("ALT"));
            Datastorage.ListeSpeichern(Path.Combine(Datastorage.WorkPath, "quavaro2.xml"));
            Datastorage.ListeLeeren();

            frmMain f = Hauptfenster();
            Assert.Equal("ALT", Feld<ListView>(f, "lsvPersonen").Items[0].Name);

            Datastorage.ListeLeeren();
            f.Close();
            Properties.Settings.Default.Passwort = "anderes";
            Dialoge meldungen = null;
            frmMain zweites = new frmMain();
            using (meldungen = new Dialoge())
            {
                zweites.Show();
                Application.DoEvents();
            }
            Assert.Contains("Personenliste", meldungen.Titel);
            Assert.Empty(Datastorage.Personen);
            zweites.Close();
        }
    }

    public class DatenTests : TestBasis
    {
        [Fact]
        public void EingangUndAusgangWerdenGespeichertUndGeladen()
        {
            Datastorage.EingangBuchen(NeuePerson("B7", "01.02.2026 10:00:00"));
            Datastorage.AusgangBuchen(new Person() { Nummer = "B7", Transportmittel = "RTW 1", Zielkrankenhaus = "Klinik", AusgangszeitManuell = "01.02.2026 11:00:00" });

            Person geladen = Person.DatenbankLadenNachNummer("B7");

            Assert.Equal("NameB7", geladen.Name);
            Assert.Equal("RTW 1", geladen.Transportmittel);
            Assert.Equal("01.02.2026 10:00:00", Assert.Single(geladen.Eingaenge).Eingangzeit);
            Assert.Equal("01.02.2026 11:00:00", Assert.Single(geladen.Ausgaenge).Ausgangszeit);
            Assert.Equal("SP1", geladen.Ausgaenge[0].Sammelplatz);
            Assert.Equal(new[] { "RTW 1" }, DatabaseApi.RettungsmittelLaden());
            Assert.Equal(new[] { "Klinik" }, DatabaseApi.KrankenhaeuserLaden());
        }
    }
}
