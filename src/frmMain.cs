using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace QuavaRo
{
    public partial class frmMain : Form
    {
        #region "Debug"

        private void tmrDebug_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the test record is built and restarted at the end, so the
            // next interval counts from the end of this tick.
            tmrDebug.Enabled = false;
            // Next(1, 3) yields 1 or 2, so the next tick comes after 300 or 600 ms.
            tmrDebug.Interval = (new System.Random().Next(1, 3) * 300);
            Person p = new Person();
            Eingang s = new Eingang();
            s.Sammelplatz = tstbSammelplatz.Text;
            s.Eingangzeit = DateTime.Now.ToString();
            // The number is taken before the counter is advanced. When this station runs the
            // server, the advanced counter is sent to every client.
            p.Nummer = GetAutonummer();
            Datastorage.Autonummer++;
            if(NetzwerkServer.GetServerAktiv)
            {
                NetzwerkServer.SendToAllClients(new Nachricht() { Nachrichtentyp = "Autonummer", Inhalt = Datastorage.Autonummer, Sender = NetzwerkServer.GetIPAddress() });
            }
            // Next(0, 6) yields 0 to 5, and each value has a case below. A category chosen in
            // selSichtungskategorie replaces the random one further down.
            switch (new System.Random(DateTime.Now.Millisecond).Next(0, 6))
            {
                case 0:
                    p.Sichtungskategorie = "S I (rot)";
                    break;

                case 1:
                    p.Sichtungskategorie = "S II (gelb)";
                    break;

                case 2:
                    p.Sichtungskategorie = "S III (grün)";
                    break;

                case 3:
                    p.Sichtungskategorie = "S IV (blau)";
                    break;

                case 4:
                    p.Sichtungskategorie = "Tot";
                    break;

                case 5:
                    p.Sichtungskategorie = "Betreuung";
                    break;
            }
            p.Name = this.RandomString(8, false);
            p.Vorname = this.RandomString(8, false);
            p.Geburtsdatum = "01.01.1980";
            p.Geschlecht = "m";
            p.Strasse = RandomString(8, false);
            p.PLZ = "46325";
            p.Ort = "Borken";
            p.StaatBundesland = "D/NRW";
            p.Merkmale = RandomString(8, false);
            p.Fachrichtung = "";
            p.Intubiert = "false";
            p.Eingaenge.Add(s);
            if (!selSichtungskategorie.Text.Equals(""))
            {
                p.Sichtungskategorie = selSichtungskategorie.Text;
            }
            // A generated number that already exists is sent as an update of that person rather
            // than booked as a new entry.
            if (Datastorage.Personen.ContainsKey(p.Nummer))
            {
                Datastorage.Aktualisieren(p, true, true);
            }
            else
            {
                Datastorage.EingangBuchen(p);
            }
            tmrDebug.Enabled = true;
        }

        private string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            System.Random random = new System.Random();
            for (int i = 0; i < size; i++)
            {
                // 26 * NextDouble() lies in [0, 26), so after adding 65 and flooring, the code
                // lies in 65..90, which is 'A'..'Z'. Example: 0.5 gives 13 + 65 = 78, which is
                // 'N'.
                builder.Append(Convert.ToChar(Convert.ToInt32((Math.Floor((26 * random.NextDouble()) + 65.0)))));
            }
            if (lowerCase)
            {
                return builder.ToString().ToLower();
            }
            return builder.ToString();
        }

        private void btnDebug_Click(object sender, EventArgs e)
        {
            if (tmrDebug.Enabled)
            {
                tmrDebug.Enabled = false;
            }
            else
            {
                // Next(1, 5) yields 1 to 4, so the first tick comes after 300, 600, 900 or 1200
                // ms.
                tmrDebug.Interval = (new System.Random().Next(1, 5)) * 300;
                tmrDebug.Enabled = true;
            }
        }

        #endregion

        #region "Eingang"
        private void txtAusgangNummer_Leave(object sender, EventArgs e)
        {
            if (!((txtAusgangNummer.Text.Equals(""))))
            {
                // The departure time is reset to now whenever the field is left with a number, in
                // every operating mode. The person lookup below runs only at a Behandlungsplatz.
                dtpAusgangUhrzeit.Value = DateTime.Now;
                if ((Datastorage.Betriebsmodus.Equals(Datastorage.Betriebsmodi.Behandlungsplatz)))
                {
                    string NummerGef = "";
                    // An exact key match is used without asking. Only a match that differs in case
                    // needs confirmation.
                    if ((Datastorage.Personen.ContainsKey(txtAusgangNummer.Text)))
                    {
                        NummerGef = txtAusgangNummer.Text;
                    }
                    else
                    {
                        foreach (Person p in Datastorage.Personen.Values)
                        {
                            if ((p.Nummer.ToUpper().Equals(txtAusgangNummer.Text.ToUpper())))
                            {
                                if ((DialogResult.Yes.Equals(MessageBox.Show("Es existiert eine Person mit einer ähnlichen Nummer:\n\n" + "Person vorhanden: " + p.Nummer + "\n" + "Ihre Eingabe: " + txtAusgangNummer.Text + "\n\n" + "Sollen deren Daten übernommen werden?", "Nummer", MessageBoxButtons.YesNo, MessageBoxIcon.Question))))
                                {
                                    NummerGef = p.Nummer;
                                }
                                break;
                                //Schleife beenden, wenn erste ähnliche Nummer gefunden, unabhängig von der Antwort
                            }
                        }
                    }
                    // An empty NummerGef means no match or a declined one. The departure fields
                    // then keep their current contents.
                    if (!(NummerGef.Equals("")))
                    {
                        cboZielkrankenhaus.Text = Datastorage.Personen[NummerGef].Zielkrankenhaus;
                        lblAusgangFachrichtung.Text = Datastorage.Personen[NummerGef].Fachrichtung;
                        // Intubiert is stored as the text "true" or "false", not as a bool.
                        lblAusgangIntubiert.Text = (Datastorage.Personen[NummerGef].Intubiert.Equals("true") ? "Ja" : "Nein");
                        lblAusgangSichtung.Text = Datastorage.Personen[NummerGef].Sichtungskategorie;
                        // A category not listed here leaves the label with the colours of the
                        // previously shown person.
                        switch (Datastorage.Personen[NummerGef].Sichtungskategorie)
                        {
                            case "S I (rot)":
                                lblAusgangSichtung.BackColor = Color.Red;
                                lblAusgangSichtung.ForeColor = Color.White;
                                break;
                            case "S II (gelb)":
                                lblAusgangSichtung.BackColor = Color.Yellow;
                                lblAusgangSichtung.ForeColor = Color.Black;
                                break;
                            case "S III (grün)":
                                lblAusgangSichtung.BackColor = Color.Lime;
                                lblAusgangSichtung.ForeColor = Color.Black;
                                break;
                            case "S IV (blau)":
                                lblAusgangSichtung.BackColor = Color.Blue;
                                lblAusgangSichtung.ForeColor = Color.White;
                                break;
                            case "Tot":
                                lblAusgangSichtung.BackColor = Color.Black;
                                lblAusgangSichtung.ForeColor = Color.White;
                                break;
                            case "Betreuung":
                                lblAusgangSichtung.BackColor = Color.Wheat;
                                lblAusgangSichtung.ForeColor = Color.Black;
                                break;
                            case "Leicht verletzt":
                                lblAusgangSichtung.BackColor = Color.LightGreen;
                                lblAusgangSichtung.ForeColor = Color.Black;
                                break;
                            case "Schwer verletzt":
                                lblAusgangSichtung.BackColor = Color.Salmon;
                                lblAusgangSichtung.ForeColor = Color.Black;
                                break;
                        }
                        if ((lsvPersonen.Items.ContainsKey(NummerGef)))
                        {
                            lsvPersonen.Items[NummerGef].Selected = true;
                        }
                    }
                }
            }
        }
        private void tstbSammelplatz_Leave(object sender, EventArgs e)
        {
            // Sammelplatz is written only when it differs from the stored value.
            if (!(tstbSammelplatz.Text.Equals(Datastorage.Sammelplatz)))
            {
                Datastorage.Sammelplatz = tstbSammelplatz.Text;
            }
        }
        private void btnAusgangAbbrechen_Click(object sender, EventArgs e)
        {
            AusgangLeeren();
            txtAusgangNummer.Focus();
        }
        #endregion

        #region "Menüband"

        private void gSLnetExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                GslExport(sfdCsvExport.FileName,true);
                MessageBox.Show("Export abgeschlossen.","GSL.net Export",MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnPersonenliste_Click(object sender, EventArgs e)
        {
            try
            {
                Logging.Debug("frmMain", "tmrDatenabgleich_Tick", "Datenabgleich mit " + NetzwerkServer.Count.ToString() + " Clients");
                // The values are copied into a new list, so the message carries the persons
                // present at this moment.
                List<Person> pv = new List<Person>(Datastorage.Personen.Values);
                NetzwerkServer.SendToAllClients(new Nachricht() { Sender = NetzwerkServer.GetIPAddress(), Nachrichtentyp = "Personenliste", Inhalt = pv });
            }
            catch (Exception ex)
            {
                Logging.Error("frmMain", "btnPersonenliste_Click", ex.ToString());
            }
        }

        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmUpdate f = new frmUpdate();
            f.Show();
        }
        private void neuVerbindenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The server is stopped before a new server thread starts on port 17230, the same port
            // RestartServer uses. The port is passed as the thread's object argument.
            NetzwerkServer.StopServer();
            this.ptsNetzwerkServer = new ParameterizedThreadStart(NetzwerkServer.StartServer);
            this.threadServer = new Thread(ptsNetzwerkServer) { Name = "NetzwerkServer" };
            this.threadServer.Start(17230);
            // The multicast connection is closed only if open, then always opened again with the
            // current host.
            if (mc.Verbunden)
            {
                mc.Trennen();
            }
            mc.Verbinden(true, Datastorage.MulticastHost);
        }
        private void multicastNetzwerkWechselnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string hostalt = Datastorage.MulticastHost;
            frmNetzwerkwechselMulticast f = new frmNetzwerkwechselMulticast();
            if (DialogResult.OK.Equals(f.ShowDialog()))
            {
                // The multicast connection is rebuilt only when the dialog actually changed the
                // host.
                if (!(hostalt.Equals(Datastorage.MulticastHost)))
                {
                    if (mc.Verbunden)
                    {
                        mc.Trennen();
                    }
                    mc.Verbinden(true, Datastorage.MulticastHost);
                }
            }

        }

        private void manuelleNetzwerkverbindungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmNetzwerkverbindungManuell f = new frmNetzwerkverbindungManuell();
            if (DialogResult.OK.Equals(f.ShowDialog()))
            {
                NetzwerkClientVerbinden(f._IPAdresse);
            }

        }
        
        #endregion

        private void tmrOnline_Tick(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.Online)
            {
                // Without a selected Einsatz, each tick only offers the selection. With one,
                // pending data is sent before new data is received.
                if (Datastorage.Einsatz == null)
                {
                    OnlineEinsatzPruefen();
                }
                else
                {
                    Datastorage.WebAPI.Senden();
                    Datastorage.WebAPI.Empfangen();
                }
            }
        }

        /// <summary>
        /// This method does not reset HeartbeatFehler when the two client counts agree. Any two
        /// mismatching ticks, consecutive or not, therefore restart the server, and the counter
        /// goes back to 0 only at that restart.
        /// </summary>
        private void tmrHeartbeat_Tick(object sender, EventArgs e)
        {
            try
            {
                if (NetzwerkServer.Count != Datastorage.NetzwerkClients.Count) { HeartbeatFehler++; }
                if(HeartbeatFehler>1)
                {
                    HeartbeatFehler = 0;
                    this.RestartServer();
                }
            }
            catch(Exception ex)
            {
                Logging.Error("frmMain", "tmrHeartbeat_Tick", ex.ToString());
            }
        }

        private void RestartServer()
        {
            try
            {
                Logging.Debug("frmMain", "RestartServer", "Server wird neu gestartet");
                NetzwerkServer.StopServer();
                this.ptsNetzwerkServer = new ParameterizedThreadStart(NetzwerkServer.StartServer);
                this.threadServer = new Thread(ptsNetzwerkServer) { Name = "NetzwerkServer" };
                this.threadServer.Start(17230);
            }
            catch(Exception ex)
            {
                Logging.Error("frmMain", "RestartServer", ex.ToString());
            }
        }

        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lsvPersonen.SelectedItems.Count!=0)
            {
                if (DialogResult.OK.Equals(MessageBox.Show("Soll die Person wirklich gelöscht werden?", "Person löschen", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)))
                {
                    // Only the first selected row is handled. The person is not removed from
                    // Datastorage. A field-by-field copy flagged Geloescht goes through
                    // Aktualisieren, so the deletion travels like any other update, and the stored
                    // object stays unchanged until Aktualisieren applies it.
                    string nr = lsvPersonen.SelectedItems[0].Name;
                    if(Datastorage.Personen.ContainsKey(nr))
                    {
                        Person x = new Person();
                        x.AusgangszeitManuell = Datastorage.Personen[nr].AusgangszeitManuell;
                        x.Fachrichtung = Datastorage.Personen[nr].Fachrichtung;
                        x.Geburtsdatum = Datastorage.Personen[nr].Geburtsdatum;
                        x.Geschlecht = Datastorage.Personen[nr].Geschlecht;
                        x.GSLnetExport = Datastorage.Personen[nr].GSLnetExport;
                        x.Intubiert = Datastorage.Personen[nr].Intubiert;
                        x.Merkmale = Datastorage.Personen[nr].Merkmale;
                        x.Name = Datastorage.Personen[nr].Name;
                        x.Nummer = Datastorage.Personen[nr].Nummer;
                        x.Ort = Datastorage.Personen[nr].Ort;
                        x.PLZ = Datastorage.Personen[nr].PLZ;
                        x.Sichtungskategorie = Datastorage.Personen[nr].Sichtungskategorie;
                        x.StaatBundesland = Datastorage.Personen[nr].StaatBundesland;
                        x.Strasse = Datastorage.Personen[nr].Strasse;
                        x.Transportmittel = Datastorage.Personen[nr].Transportmittel;
                        x.Transportnummer = Datastorage.Personen[nr].Transportnummer;
                        x.Vorname = Datastorage.Personen[nr].Vorname;
                        x.Zielkrankenhaus = Datastorage.Personen[nr].Zielkrankenhaus;
                        x.Geloescht = true;
                        // Entries and departures are copied into new objects too, so the flagged
                        // copy holds no list items shared with the stored person.
                        foreach(Ausgang a in Datastorage.Personen[nr].Ausgaenge)
                        {
                            Ausgang at = new Ausgang();
                            at.Ausgangszeit = a.Ausgangszeit;
                            at.Sammelplatz = a.Sammelplatz;
                            x.Ausgaenge.Add(at);
                        }
                        foreach(Eingang s in Datastorage.Personen[nr].Eingaenge)
                        {
                            Eingang se = new Eingang();
                            se.Eingangzeit = s.Eingangzeit;
                            se.Sammelplatz = s.Sammelplatz;
                            x.Eingaenge.Add(se);
                        }
                    Datastorage.Aktualisieren(x, true, true);
                    }
                }
            }
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            // The handlers are attached once here, since Shown fires once per form.
            Datastorage.WebAPI.ErrorEvent += new Online.ErrorHandler(WebAPI_ErrorEvent);
            Datastorage.WebAPI.OnlineOKEvent += new Online.OnlineOKHandler(WebAPI_OnlineOKEvent);
            if (Properties.Settings.Default.Online)
            {
                if (Datastorage.Einsatz == null)
                {
                    OnlineEinsatzPruefen();
                }
            }
        }

        private void WebAPI_OnlineOKEvent()
        {
            // The web portal events may arrive on another thread. The handler calls itself again
            // on the UI thread and returns, so controls are only touched there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_OnlineOKEvent(); }));
                return;
            }
            lblFehlerOnline.Visible = false;
            FehlermeldungOnline = "";
        }

        private void WebAPI_ErrorEvent(string fehlermeldung)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_ErrorEvent(fehlermeldung); }));
                return;
            }
            // The message keeps two trailing line breaks for display in lblFehlerOnline_Click. The
            // label stays visible until the next OnlineOKEvent.
            FehlermeldungOnline = fehlermeldung + "\n\n";
            lblFehlerOnline.Visible = true;
        }
        
        private void OnlineEinsatzPruefen()
        {
            // The selection dialog opens only when no form named "Einsaetze" is open. ShowDialog
            // keeps the message loop running, so tmrOnline keeps ticking while it is shown and
            // would otherwise stack further dialogs.
            if (Application.OpenForms["Einsaetze"] == null)
            {
                new frmEinsaetze().ShowDialog();
                if (Datastorage.Einsatz != null)
                {
                    this.Text = "QuavaRo - " + Datastorage.Einsatz.Bezeichnung;
                }
            }
        }

        private void lblFehlerOnline_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Letzte Fehlermeldung bei der Kommunikation mit dem Webportal:\n"+FehlermeldungOnline,"Fehlermeldung",MessageBoxButtons.OK,MessageBoxIcon.Information);
        }

        private void cSVExportAllerSammelplaetzeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    List<string> Sammelplaetze = new List<string>();
                    foreach(Person person in Datastorage.Personen.Values)
                    {
                        foreach (Eingang eingang in person.Eingaenge)
                        {
                            if (!(Sammelplaetze.Contains(eingang.Sammelplatz)))
                            {
                                Sammelplaetze.Add(eingang.Sammelplatz);
                            }
                        }
                        foreach (Ausgang ausgang in person.Ausgaenge)
                        {
                            if (!(Sammelplaetze.Contains(ausgang.Sammelplatz)))
                            {
                                Sammelplaetze.Add(ausgang.Sammelplatz);
                            }
                        }
                    }
                    // Column layout: Pos, Reg-Nr, then one column per collection point in order of
                    // first appearance. Example: two collection points give 4 columns, and 10
                    // stored persons give 11 rows including the header.
                    int spalten = Sammelplaetze.Count + 2;
                    string[,] daten = new string[Datastorage.Personen.Count + 1,spalten];
                    int spalte = 2;
                    daten[0, 0] = "Pos";
                    daten[0, 1] = "Reg-Nr";
                    foreach (string sammelplatz in Sammelplaetze)
                    {
                        daten[0, spalte] = sammelplatz;
                        spalte++;
                    }

                    int reihe = 1;
                    foreach (Person person in Datastorage.Personen.Values)
                    {
                        // Deleted persons get no row and do not advance reihe, so Pos counts only
                        // persons that are not deleted.
                        if (!person.Geloescht)
                        {
                            daten[reihe, 0] = reihe.ToString();
                            daten[reihe, 1] = person.Nummer;
                            spalte = 2;
                            foreach (string sammelplatz in Sammelplaetze)
                            {
                                bool vorhanden = false;
                                foreach (Eingang eingang in person.Eingaenge)
                                {
                                    if (eingang.Sammelplatz.Equals(sammelplatz))
                                    {
                                        daten[reihe, spalte] = eingang.Eingangzeit;
                                        vorhanden = true;
                                    }
                                }
                                // Departures are checked after entries, so where a person has both
                                // at the same collection point, the departure time fills the cell.
                                // With several entries at one point, the last one in the list
                                // wins.
                                foreach (Ausgang ausgang in person.Ausgaenge)
                                {
                                    if (ausgang.Sammelplatz.Equals(sammelplatz))
                                    {
                                        daten[reihe, spalte] = ausgang.Ausgangszeit;
                                        vorhanden = true;
                                    }
                                }
                                // Collection points the person never passed get an empty cell
                                // rather than null.
                                if (!(vorhanden)) { daten[reihe, spalte] = ""; }
                                spalte++;
                            }
                            reihe++;
                        }
                    }

                    CsvExport.CsvSchreiben(daten, sfdCsvExport.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Daten konnten nicht exportiert werden.\n\n" + ex.Message, "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // The cursor is reset after both success and failure of the export.
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Daten exportiert.", "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void cSVExportAllerRegistrierungenToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Each person becomes one line with a varying number of fields: Pos, the
                    // quoted number, all entries, then all departures, each field ending in a
                    // semicolon.
                    int reihe = 1;
                    StringBuilder sb = new StringBuilder();
                    foreach (Person person in Datastorage.Personen.Values)
                    {
                        if (!person.Geloescht)
                        {
                            sb.Append(reihe.ToString()).Append(";");
                            sb.Append("\"").Append(person.Nummer).Append("\";");
                            foreach (Eingang eingang in person.Eingaenge)
                            {
                                sb.Append("\"Eingang: ").Append(eingang.Eingangzeit).Append(" (").Append(eingang.Sammelplatz).Append(")\";");
                            }
                            foreach (Ausgang ausgang in person.Ausgaenge)
                            {
                                sb.Append("\"Ausgang: ").Append(ausgang.Ausgangszeit).Append(" (").Append(ausgang.Sammelplatz).Append(")\";");
                            }
                            sb.Append(Environment.NewLine);
                            reihe++;
                        }
                    }
                    // File.WriteAllText without an encoding argument writes UTF-8 without a byte
                    // order mark.
                    File.WriteAllText(sfdCsvExport.FileName, sb.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Daten konnten nicht exportiert werden.\n\n" + ex.Message, "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // The cursor is reset after both success and failure of the export.
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Daten exportiert.", "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
