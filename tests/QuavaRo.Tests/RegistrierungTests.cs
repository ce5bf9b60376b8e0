/*
 * Drives the main window's registration controls: it sets their values and calls their event
 * handlers by name, then checks Datastorage, the person list and the counter labels. The
 * constructor opens a new main window for each test, and Eingeben fills the entry fields with
 * fixed values. Tests cover entry and exit bookings, empty numbers, the limit of ten persons
 * without a licence, the two operating modes, auto numbering, lookup of known numbers, Enter
 * handling, and sorting and the context menu of the list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuavaRo.Tests
{
    public class RegistrierungTests : TestBasis
    {
        private readonly frmMain f;

        public RegistrierungTests()
        {
            f = Hauptfenster();
        }

        /// <summary>
        /// Shorthand for looking up a control on this test's main window by field name.
        /// </summary>
        private T C<T>(string name) => Feld<T>(f, name);

        /// <summary>
        /// Fills the entry fields with category "S III (grün)" and intubated checked; only number,
        /// name and gender vary.
        /// </summary>
        private void Eingeben(string nummer, string name = "Muster", string geschlecht = "w")
        {
            C<TextBox>("txtNummer").Text = nummer;
            C<TextBox>("txtName").Text = name;
            C<TextBox>("txtVorname").Text = "Erika";
            C<MaskedTextBox>("txtGeschlecht").Text = geschlecht;
            C<ComboBox>("selSichtungskategorie").SelectedItem = "S III (grün)";
            C<CheckBox>("chkIntubiert").Checked = true;
        }

        [Fact]
        public void EingangWirdGebuchtGezeigtUndDieFelderGeleert()
        {
            Eingeben("E1");
            // A fixed time, later compared with DateTime.ToString, so the expected text follows
            // the current culture.
            C<DateTimePicker>("dtpEingangUhrzeit").Value = new DateTime(2026, 3, 1, 8, 30, 0);
            Handler(f, "btnEingangSpeichern_Click");

            Person p = Datastorage.Personen["E1"];
            Assert.Equal("Muster", p.Name);
            Assert.Equal("true", p.Intubiert);
            Assert.Equal(new DateTime(2026, 3, 1, 8, 30, 0).ToString(), p.Eingaenge.Single().Eingangzeit);
            Assert.Equal("SP1", p.Eingaenge[0].Sammelplatz);
            // List rows are keyed by person number; sub-item 6 holds the triage category.
            ListViewItem zeile = C<ListView>("lsvPersonen").Items["E1"];
            Assert.Equal("S III (grün)", zeile.SubItems[6].Text);
            // The one green entry shows as 1 in lblStatusAktuell3, and the entry fields are
            // cleared after saving.
            Assert.Equal("1", C<Label>("lblStatusAktuell3").Text);
            Assert.Equal("", C<TextBox>("txtNummer").Text);
            Assert.Equal("", C<TextBox>("txtName").Text);
        }

        [Fact]
        public void LeereNummerWirdGemeldetUndNichtsGebucht()
        {
            // A number of only blanks counts as empty.
            Eingeben("  ");
            using (Dialoge d = new Dialoge())
            {
                Handler(f, "btnEingangSpeichern_Click");
                // The exit number was never filled, so exit booking reports too; one box titled
                // "Eingang" and one titled "Ausgang" are expected.
                Handler(f, "btnAustragen_Click");
                Assert.Equal(new[] { "Eingang", "Ausgang" }, d.Titel);
            }
            Assert.Empty(Datastorage.Personen);
        }

        [Fact]
        public void OhneLizenzWirdDieElftePersonAbgelehnt()
        {
            // Books ten persons directly to reach the limit.
            for (int i = 1; i <= 10; i++)
                Datastorage.EingangBuchen(NeuePerson("L" + i));
            Eingeben("L11");
            using (Dialoge d = new Dialoge())
            {
                // Both the eleventh entry and an exit for the unknown L12 are refused, with one
                // message each.
                Handler(f, "btnEingangSpeichern_Click");
                C<TextBox>("txtAusgangNummer").Text = "L12";
                Handler(f, "btnAustragen_Click");
                Assert.Equal(2, d.Titel.Count);
            }
            Assert.Equal(10, Datastorage.Personen.Count);

            // At the limit a known number is still accepted: L3 gets the new name and a second
            // entry next to its first one.
            Eingeben("L3", "Neu");
            Handler(f, "btnEingangSpeichern_Click");
            Assert.Equal("Neu", Datastorage.Personen["L3"].Name);
            Assert.Equal(2, Datastorage.Personen["L3"].Eingaenge.Count);
        }

        [Fact]
        public void AusgangWirdGebuchtUndNeuesTransportmittelAufgenommen()
        {
            Datastorage.EingangBuchen(NeuePerson("A1"));
            ((ToolStripComboBox)C<MenuStrip>("mnuMain").Items["tscbMode"]).SelectedIndex = 1;
            // Index 1 of tscbMode shows the exit panel and hides the entry panel.
            Assert.True(C<Panel>("pnlAusregistierung").Visible);
            Assert.False(C<Panel>("pnlEingangsregistrierung").Visible);

            C<TextBox>("txtAusgangNummer").Text = "A1";
            // Leaving the exit number field looks up A1 and shows its category "S II (gelb)".
            Handler(f, "txtAusgangNummer_Leave");
            Assert.Equal("S II (gelb)", C<Label>("lblAusgangSichtung").Text);
            // Values typed freely, not chosen from the lists.
            C<ComboBox>("cboTransportmittel").Text = "RTW 7";
            C<ComboBox>("cboZielkrankenhaus").Text = "Klinik Nord";
            Handler(f, "btnAustragen_Click");

            Person p = Datastorage.Personen["A1"];
            Assert.Equal("RTW 7", p.Transportmittel);
            Assert.Single(p.Ausgaenge);
            Assert.Equal("1", C<Label>("lblStatusTransportiert").Text);
            Assert.Equal("0", C<Label>("lblStatusAktuell").Text);
            // After booking, the new transport is in the combo box and the hospital in
            // Datastorage.Krankenhaeuser, and the exit fields are cleared.
            Assert.Contains("RTW 7", C<ComboBox>("cboTransportmittel").Items.Cast<string>());
            Assert.Contains("Klinik Nord", Datastorage.Krankenhaeuser);
            Assert.Equal("", C<TextBox>("txtAusgangNummer").Text);
            Assert.Equal("", C<Label>("lblAusgangSichtung").Text);
            // Sub-item 4 of the row holds the exit data and is now filled.
            Assert.NotEqual("", C<ListView>("lsvPersonen").Items["A1"].SubItems[4].Text);
        }

        [Fact]
        public void AusgangOhneTransportmittelZaehltNichtAlsTransportiertUndBeendetDieZaehlungNicht()
        {
            // Vom Webportal kann eine Person mit Ausgang, aber ohne Transportmittel (null) kommen.
            Person ohne = NeuePerson("T1");
            // Transportmittel is null while an exit exists; T2 follows it in the list given to
            // Personenliste.
            ohne.Transportmittel = null;
            ohne.Ausgaenge.Add(new Ausgang() { Ausgangszeit = DateTime.Now.ToString(), Sammelplatz = "SP1" });
            Datastorage.Personenliste(new System.Collections.Generic.List<Person> { ohne, NeuePerson("T2") }, false);
            // T1 leaves the current count but does not count as transported, and T2 after it is
            // still counted: 2 in total, 1 current, 0 transported.
            Assert.Equal("2", C<Label>("lblStatusGesamt").Text);
            Assert.Equal("1", C<Label>("lblStatusAktuell").Text);
            Assert.Equal("0", C<Label>("lblStatusTransportiert").Text);
        }

        [Fact]
        public void UnbekannteNummerImAusgangWirdAlsNeuePersonGebucht()
        {
            // X9 was never entered, so booking its exit creates the person.
            C<TextBox>("txtAusgangNummer").Text = "X9";
            C<ComboBox>("cboTransportmittel").Text = "KTW";
            C<ComboBox>("cboZielkrankenhaus").Text = "Klinik Süd";
            Handler(f, "btnAustragen_Click");
            Assert.Single(Datastorage.Personen["X9"].Ausgaenge);
            Assert.Equal("1", C<Label>("lblStatusGesamt").Text);

            // Neustart, gespeicherte Personen mit "Ja" übernommen: der Ausgang steht einmal da.
            f.Close();
            // Clears memory so the new window can only get X9 from storage.
            Datastorage.Personen.Clear();
            // Answers Yes to the question about taking over saved persons.
            frmMain neu = Hauptfenster(Dialoge.Antwort(DialogResult.Yes));
            // The loaded exit appears once, not twice.
            Assert.Single(Datastorage.Personen["X9"].Ausgaenge);
            // The combo boxes hold exactly the values found on the saved persons.
            Assert.Equal(new[] { "KTW" }, Feld<ComboBox>(neu, "cboTransportmittel").Items.Cast<string>());
            Assert.Equal(new[] { "Klinik Süd" }, Feld<ComboBox>(neu, "cboZielkrankenhaus").Items.Cast<string>());
        }

        [Fact]
        public void BetriebsmodusZeigtDieFelderSeinesPlatzes()
        {
            ToolStripComboBox modus = (ToolStripComboBox)C<MenuStrip>("mnuMain").Items["tscbBetriebsmodus"];
            // The default mode shows triage and hides auto numbering; the combo box lists every
            // entry of Sichtungskategorien.
            Assert.True(C<ComboBox>("selSichtungskategorie").Visible);
            Assert.False(C<CheckBox>("chkAutonummer").Visible);
            Assert.Equal(Datastorage.Sichtungskategorien.Count, C<ComboBox>("selSichtungskategorie").Items.Count);

            // Index 1 selects Betreuungsplatz: triage controls are hidden, the triage column gets
            // width 0, and the gender counters and auto numbering appear.
            modus.SelectedIndex = 1;
            Assert.Equal(Datastorage.Betriebsmodi.Betreuungsplatz, Datastorage.Betriebsmodus);
            Assert.False(C<ComboBox>("selSichtungskategorie").Visible);
            Assert.False(C<Label>("lblAusgangSichtung").Visible);
            Assert.True(C<CheckBox>("chkAutonummer").Visible);
            Assert.True(C<Label>("lblStatusMaennlich").Visible);
            Assert.Equal(0, C<ColumnHeader>("clmSichtungskategorie").Width);
            // In this mode the saved female person counts in lblStatusWeiblich.
            Eingeben("B1", geschlecht: "w");
            Handler(f, "btnEingangSpeichern_Click");
            Assert.Equal("1", C<Label>("lblStatusWeiblich").Text);

            // Zurück zum Behandlungsplatz: die versteckten Kästchen wirken nicht weiter.
            C<CheckBox>("chkAutonummer").Checked = C<CheckBox>("chkSofortEintragen").Checked = true;
            // The click handler turns auto numbering on, so txtNummer gets a number and becomes
            // read-only.
            Handler(f, "chkAutonummer_Click");
            // Going back to index 0 unchecks both hidden boxes and makes txtNummer empty and
            // editable again.
            modus.SelectedIndex = 0;
            Assert.False(C<CheckBox>("chkAutonummer").Checked);
            Assert.False(C<CheckBox>("chkSofortEintragen").Checked);
            Assert.False(C<TextBox>("txtNummer").ReadOnly);
            Assert.Equal("", C<TextBox>("txtNummer").Text);
        }

        [Fact]
        public void AutonummerUeberspringtGespeicherteUndZaehltHoch()
        {
            Datastorage.Optionen.PrefixAutonummer = "BT-";
            // BT-1 is already stored, so it must be skipped.
            Datastorage.EingangBuchen(NeuePerson("BT-1"));
            CheckBox auto = C<CheckBox>("chkAutonummer");
            auto.Checked = true;
            // Ticking the box proposes BT-2, the next number not yet stored, and locks the field.
            Handler(f, "chkAutonummer_Click");
            Assert.Equal("BT-2", C<TextBox>("txtNummer").Text);
            Assert.True(C<TextBox>("txtNummer").ReadOnly);

            // Saving books BT-2; Autonummer moves to 3 and the field shows BT-3.
            Handler(f, "btnEingangSpeichern_Click");
            Assert.True(Datastorage.Personen.ContainsKey("BT-2"));
            Assert.Equal(3, Datastorage.Autonummer);
            Assert.Equal("BT-3", C<TextBox>("txtNummer").Text);

            // Unticking clears the number and unlocks the field.
            auto.Checked = false;
            Handler(f, "chkAutonummer_Click");
            Assert.Equal("", C<TextBox>("txtNummer").Text);
            Assert.False(C<TextBox>("txtNummer").ReadOnly);
        }

        [Fact]
        public void BekannteNummerFuelltDieFelderAuchBeiAndererSchreibweise()
        {
            // Stored as "Ab7" and typed as "AB7", so the lookup ignores case.
            Datastorage.EingangBuchen(NeuePerson("Ab7"));
            C<TextBox>("txtNummer").Text = "AB7";
            // The question shown when the field is left is answered Yes.
            using (Dialoge d = new Dialoge(Dialoge.Antwort(DialogResult.Yes)))
                Handler(f, "txtNummer_Leave");
            // The number takes the stored spelling, and the fields are filled from the stored
            // person.
            Assert.Equal("Ab7", C<TextBox>("txtNummer").Text);
            Assert.Equal("NameAb7", C<TextBox>("txtName").Text);
            Assert.Equal("S II (gelb)", C<ComboBox>("selSichtungskategorie").Text);

            C<TextBox>("txtName").Text = "Korrigiert";
            // Saving again changes the same person and adds no second key.
            Handler(f, "btnEingangSpeichern_Click");
            Assert.Single(Datastorage.Personen);
            Assert.Equal("Korrigiert", Datastorage.Personen["Ab7"].Name);
        }

        [Fact]
        public void EnterBuchtSofortOderAufDemLetztenFeld()
        {
            Eingeben("K1");
            C<CheckBox>("chkSofortEintragen").Checked = true;
            // With chkSofortEintragen ticked, Enter in the number field books at once.
            Handler(f, "txtNummer_KeyDown", new KeyEventArgs(Keys.Enter));
            Assert.True(Datastorage.Personen.ContainsKey("K1"));

            C<CheckBox>("chkSofortEintragen").Checked = false;
            Eingeben("K2");
            // The last argument is passed as sender: Enter on txtName does not book, Enter on
            // txtMerkmale does.
            Handler(f, "Eingang_KeyDown", new KeyEventArgs(Keys.Enter), C<TextBox>("txtName"));
            Assert.False(Datastorage.Personen.ContainsKey("K2"));
            Handler(f, "Eingang_KeyDown", new KeyEventArgs(Keys.Enter), C<TextBox>("txtMerkmale"));
            Assert.True(Datastorage.Personen.ContainsKey("K2"));
        }

        [Fact]
        public void ListeSortiertKontextmenueUndDoppelklick()
        {
            // Booked out of order, so sorting is visible.
            Datastorage.EingangBuchen(NeuePerson("2"));
            Datastorage.EingangBuchen(NeuePerson("1"));
            Datastorage.EingangBuchen(NeuePerson("3"));
            ListView liste = C<ListView>("lsvPersonen");

            CancelEventArgs oeffnen = new CancelEventArgs();
            // The context menu is cancelled while no row is selected.
            Handler(f, "cmsPersonenliste_Opening", oeffnen);
            Assert.True(oeffnen.Cancel);

            // The first click on column 0 sorts ascending and the second descending.
            Handler(f, "lsvPersonen_ColumnClick", new ColumnClickEventArgs(0));
            Assert.Equal(new[] { "1", "2", "3" }, liste.Items.Cast<ListViewItem>().Select(i => i.Name));
            Handler(f, "lsvPersonen_ColumnClick", new ColumnClickEventArgs(0));
            Assert.Equal(new[] { "3", "2", "1" }, liste.Items.Cast<ListViewItem>().Select(i => i.Name));

            liste.Items["2"].Selected = true;
            // A double-click loads the selected person into the entry fields.
            Handler(f, "lsvPersonen_DoubleClick");
            Assert.Equal("2", C<TextBox>("txtNummer").Text);
            Assert.Equal("Name2", C<TextBox>("txtName").Text);

            oeffnen = new CancelEventArgs();
            Handler(f, "cmsPersonenliste_Opening", oeffnen);
            Assert.False(oeffnen.Cancel);
            // The menu item switches Standort to Ausgang and fills the exit number and its
            // category.
            Handler(f, "ausgangBuchenToolStripMenuItem_Click");
            Assert.Equal(Datastorage.Standorte.Ausgang, Datastorage.Standort);
            Assert.Equal("2", C<TextBox>("txtAusgangNummer").Text);
            Assert.Equal("S II (gelb)", C<Label>("lblAusgangSichtung").Text);
        }
    }
}
