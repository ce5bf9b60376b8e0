/*
 * Main window of a registration program that books persons in and out at collection points, shows
 * them in a sortable list with per-category counts, and shares them with other stations over the
 * network. Input in the entry and exit panels is turned into Person objects and handed to
 * Datastorage. Datastorage events come back to handlers here, which move to the UI thread and
 * redraw single rows through PersonAnzeigen and the counts through StatusAnzeigen. frmMain_Load
 * loads settings and lists, subscribes those events and calls NetzwerkStarten, which starts the
 * TCP server, multicast discovery and the ping, sync and heartbeat timers; frmMain_FormClosing
 * undoes this. CSV exports and printing read from Datastorage.Personen or from the list view rows,
 * and printing continues across pages through the shared druckZeile counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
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
            // The generator timer is stopped while a person is built and re-enabled at the end
            // with a new interval: Next(1, 3) returns 1 or 2, giving 300 or 600 ms.
            tmrDebug.Enabled = false;
            tmrDebug.Interval = (new System.Random().Next(1, 3) * 300);
            Person p = new Person();
            Eingang eingang = new Eingang();
            eingang.Sammelplatz = tstbSammelplatz.Text;
            eingang.Eingangzeit = DateTime.Now.ToString();
            // The number comes from GetAutonummer, which already skips stored numbers, and the
            // counter is advanced afterwards so the next tick gets a fresh number. When this
            // station runs a server, the new counter is broadcast to all clients as an
            // "Autonummer" message.
            p.Nummer = GetAutonummer();
            Datastorage.Autonummer++;
            if(NetzwerkServer.GetServerAktiv)
            {
                NetzwerkServer.SendToAllClients(new Nachricht() { Nachrichtentyp = "Autonummer", Inhalt = Datastorage.Autonummer, Sender = NetzwerkServer.GetIPAddress() });
            }
            // Next(0, 6) returns 0 to 5, one case per category, so each generated person gets one
            // of these six before the form's selection may replace it.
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
            // RandomString gives eight upper-case letters. The remaining fields are constant, so
            // generated persons differ only in number, category, names, street and features.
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
            p.Eingaenge.Add(eingang);
            // A category chosen in the entry form overrides the random one, so a whole run can be
            // generated in one category.
            if (!selSichtungskategorie.Text.Equals(""))
            {
                p.Sichtungskategorie = selSichtungskategorie.Text;
            }
            // A number that is already stored goes through Aktualisieren; a new one is booked
            // through EingangBuchen.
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

        /// <summary>
        /// Builds a string of size letters. 26 * NextDouble() lies in [0, 26); adding 65 and
        /// flooring gives 65 to 90, the codes of 'A' to 'Z'. lowerCase converts the whole result,
        /// and a size of 0 returns an empty string.
        /// </summary>
        private string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            System.Random random = new System.Random();
            for (int i = 0; i < size; i++)
            {
                builder.Append(Convert.ToChar(Convert.ToInt32((Math.Floor((26 * random.NextDouble()) + 65.0)))));
            }
            if (lowerCase)
            {
                return builder.ToString().ToLower();
            }
            return builder.ToString();
        }

        /// <summary>
        /// Toggles the debug generator. On start the first interval is 300 to 1200 ms, because
        /// Next(1, 5) returns 1 to 4; after that each tick chooses its own interval.
        /// </summary>
        private void btnDebug_Click(object sender, EventArgs e)
        {
            if (tmrDebug.Enabled)
            {
                tmrDebug.Enabled = false;
            }
            else
            {
                tmrDebug.Interval = (new System.Random().Next(1, 5)) * 300;
                tmrDebug.Enabled = true;
            }
        }

        #endregion

        #region "Eingang"
        /// <summary>
        /// Runs when focus leaves the exit number box. For any non-empty input the exit time is
        /// reset to now. The lookup and the category, department and intubation display run only in
        /// Behandlungsplatz mode.
        /// </summary>
        private void txtAusgangNummer_Leave(object sender, EventArgs e)
        {
            if (!((txtAusgangNummer.Text.Equals(""))))
            {
                dtpAusgangUhrzeit.Value = DateTime.Now;
                if ((Datastorage.Betriebsmodus.Equals(Datastorage.Betriebsmodi.Behandlungsplatz)))
                {
                    string NummerGef = "";
                    // An exact key match is used directly. Otherwise the first stored number that
                    // equals the input ignoring case is offered in a Yes/No box. Example: input
                    // "a12" against a stored "A12" asks the question. Only that first
                    // case-insensitive match is ever offered.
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
                    // NummerGef stays empty when nothing matched or the offer was declined, and
                    // the panel is then left as it is.
                    if (!(NummerGef.Equals("")))
                    {
                        // The input is replaced by the stored spelling so later lookups by key
                        // match exactly.
                        txtAusgangNummer.Text = NummerGef;
                        cboZielkrankenhaus.Text = Datastorage.Personen[NummerGef].Zielkrankenhaus;
                        lblAusgangFachrichtung.Text = Datastorage.Personen[NummerGef].Fachrichtung;
                        // Intubiert is stored as the text "true" or "false"; any other value shows
                        // "Nein".
                        lblAusgangIntubiert.Text = (Datastorage.Personen[NummerGef].Intubiert.Equals("true") ? "Ja" : "Nein");
                        lblAusgangSichtung.Text = Datastorage.Personen[NummerGef].Sichtungskategorie;
                        // Colours the category label to match the list categories. A category not
                        // named in these cases leaves the label's current colours unchanged. In
                        // this file only AusgangLeeren resets those colours.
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
                        // Rows are keyed by person number (see PersonAnzeigen), so the matching
                        // row is selected whenever the person is shown in the list.
                        if ((lsvPersonen.Items.ContainsKey(NummerGef)))
                        {
                            lsvPersonen.Items[NummerGef].Selected = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes the collection point back to Datastorage only when it differs.
        /// btnEingangSpeichern takes the Sammelplatz for new entries from Datastorage, not from
        /// this box.
        /// </summary>
        private void tstbSammelplatz_Leave(object sender, EventArgs e)
        {
            if (!(tstbSammelplatz.Text.Equals(Datastorage.Sammelplatz)))
            {
                Datastorage.Sammelplatz = tstbSammelplatz.Text;
            }
        }
        /// <summary>
        /// Discards the exit input and puts the cursor back for the next number.
        /// </summary>
        private void btnAusgangAbbrechen_Click(object sender, EventArgs e)
        {
            AusgangLeeren();
            txtAusgangNummer.Focus();
        }
        #endregion

        #region "Menüband"

        /// <summary>
        /// Exports every non-deleted person (alle = true) to the chosen file. The success message
        /// appears only when GslExport reports the file as written, because GslExport shows its own
        /// error message on failure.
        /// </summary>
        private void gSLnetExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                if (GslExport(sfdCsvExport.FileName,true))
                    MessageBox.Show("Export abgeschlossen.","GSL.net Export",MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sends the whole person list, deleted entries included, as a "Personenliste" message to
        /// every client of this station's server; tmrDatenabgleich calls this on each tick. The
        /// values are first copied into a new list. Errors are logged instead of being passed on to
        /// the caller, which may be the timer.
        /// </summary>
        private void btnPersonenliste_Click(object sender, EventArgs e)
        {
            try
            {
                Logging.Debug("frmMain", "tmrDatenabgleich_Tick", "Datenabgleich mit " + NetzwerkServer.Count.ToString() + " Clients");
                List<Person> personen = new List<Person>(Datastorage.Personen.Values);
                NetzwerkServer.SendToAllClients(new Nachricht() { Sender = NetzwerkServer.GetIPAddress(), Nachrichtentyp = "Personenliste", Inhalt = personen });
            }
            catch (Exception ex)
            {
                Logging.Error("frmMain", "btnPersonenliste_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the update window without blocking; each click creates another instance.
        /// </summary>
        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmUpdate f = new frmUpdate();
            f.Show();
        }
        /// <summary>
        /// Rebuilds both network channels. The server is stopped and started on a new thread with
        /// 17230, as in RestartServer but without its exception handling. The multicast connection
        /// is closed if open and reopened on the current MulticastHost.
        /// </summary>
        private void neuVerbindenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NetzwerkServer.StopServer();
            this.ptsNetzwerkServer = new ParameterizedThreadStart(NetzwerkServer.StartServer);
            this.threadServer = new Thread(ptsNetzwerkServer) { Name = "NetzwerkServer" };
            this.threadServer.Start(17230);
            if (mc.Verbunden)
            {
                mc.Trennen();
            }
            mc.Verbinden(true, Datastorage.MulticastHost);
        }
        /// <summary>
        /// The old host is remembered so that the multicast connection is rebuilt only when the
        /// dialog ends with OK and Datastorage.MulticastHost has actually changed.
        /// </summary>
        private void multicastNetzwerkWechselnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string hostalt = Datastorage.MulticastHost;
            frmNetzwerkwechselMulticast f = new frmNetzwerkwechselMulticast();
            if (DialogResult.OK.Equals(f.ShowDialog()))
            {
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

        /// <summary>
        /// Connects to an address typed in the dialog. NetzwerkClientVerbinden does nothing if a
        /// client for that address already exists.
        /// </summary>
        private void manuelleNetzwerkverbindungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmNetzwerkverbindungManuell f = new frmNetzwerkverbindungManuell();
            if (DialogResult.OK.Equals(f.ShowDialog()))
            {
                NetzwerkClientVerbinden(f._IPAdresse);
            }

        }
        
        #endregion

        /// <summary>
        /// Does nothing unless the Online setting is on. Without a selected Einsatz it opens the
        /// selection dialog; with one it first sends and then receives through the WebAPI object
        /// created in frmMain_Load.
        /// </summary>
        private void tmrOnline_Tick(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.Online)
            {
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
        /// HeartbeatFehler counts ticks on which the server's client count differs from the number
        /// of client connections this station holds. A matching tick does not reset it, so the
        /// second mismatch overall, not necessarily in a row, restarts the server and clears the
        /// counter. Example: counts 3 and 2, then 3 and 3, then 2 and 3: the third tick restarts.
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

        /// <summary>
        /// Stops the server and starts NetzwerkServer.StartServer on a new thread with 17230, the
        /// same port NetzwerkClientVerbinden uses to reach other stations. NetzwerkStarten and the
        /// InterfaceDown event also call this. Exceptions are logged, so neither caller is
        /// interrupted. The previous thread fields are simply replaced.
        /// </summary>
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

        /// <summary>
        /// After confirmation, deletes the first selected row's person. A copy of its data with
        /// Geloescht set is passed to Aktualisieren with the same flags the debug generator uses
        /// for updates, so the deletion follows the update path. PersonAnzeigen removes rows of
        /// persons marked Geloescht. A row whose number is no longer stored is ignored.
        /// </summary>
        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lsvPersonen.SelectedItems.Count!=0)
            {
                if (DialogResult.OK.Equals(MessageBox.Show("Soll die Person wirklich gelöscht werden?", "Person löschen", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)))
                {
                    string nr = lsvPersonen.SelectedItems[0].Name;
                    if(Datastorage.Personen.ContainsKey(nr))
                    {
                        // The copy is built field by field into a new Person object, including new
                        // entry and exit objects, instead of setting the flag on the stored
                        // object.
                        Person kopie = new Person();
                        kopie.AusgangszeitManuell = Datastorage.Personen[nr].AusgangszeitManuell;
                        kopie.Fachrichtung = Datastorage.Personen[nr].Fachrichtung;
                        kopie.Geburtsdatum = Datastorage.Personen[nr].Geburtsdatum;
                        kopie.Geschlecht = Datastorage.Personen[nr].Geschlecht;
                        kopie.GSLnetExport = Datastorage.Personen[nr].GSLnetExport;
                        kopie.Intubiert = Datastorage.Personen[nr].Intubiert;
                        kopie.Merkmale = Datastorage.Personen[nr].Merkmale;
                        kopie.Name = Datastorage.Personen[nr].Name;
                        kopie.Nummer = Datastorage.Personen[nr].Nummer;
                        kopie.Ort = Datastorage.Personen[nr].Ort;
                        kopie.PLZ = Datastorage.Personen[nr].PLZ;
                        kopie.Sichtungskategorie = Datastorage.Personen[nr].Sichtungskategorie;
                        kopie.StaatBundesland = Datastorage.Personen[nr].StaatBundesland;
                        kopie.Strasse = Datastorage.Personen[nr].Strasse;
                        kopie.Transportmittel = Datastorage.Personen[nr].Transportmittel;
                        kopie.Transportnummer = Datastorage.Personen[nr].Transportnummer;
                        kopie.Vorname = Datastorage.Personen[nr].Vorname;
                        kopie.Zielkrankenhaus = Datastorage.Personen[nr].Zielkrankenhaus;
                        kopie.Geloescht = true;
                        // Each entry and exit is recreated with its time and collection point.
                        foreach(Ausgang ausgang in Datastorage.Personen[nr].Ausgaenge)
                        {
                            Ausgang ausgangKopie = new Ausgang();
                            ausgangKopie.Ausgangszeit = ausgang.Ausgangszeit;
                            ausgangKopie.Sammelplatz = ausgang.Sammelplatz;
                            kopie.Ausgaenge.Add(ausgangKopie);
                        }
                        foreach(Eingang eingang in Datastorage.Personen[nr].Eingaenge)
                        {
                            Eingang eingangKopie = new Eingang();
                            eingangKopie.Eingangzeit = eingang.Eingangzeit;
                            eingangKopie.Sammelplatz = eingang.Sammelplatz;
                            kopie.Eingaenge.Add(eingangKopie);
                        }
                    Datastorage.Aktualisieren(kopie, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes to the WebAPI events once the window is shown. In online mode without an
        /// Einsatz it asks for one right away instead of waiting for the first tmrOnline tick.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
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

        /// <summary>
        /// When called from a non-UI thread, it runs itself again on the UI thread through Invoke
        /// and returns. A successful exchange hides the error label and clears the stored message.
        /// </summary>
        private void WebAPI_OnlineOKEvent()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_OnlineOKEvent(); }));
                return;
            }
            lblFehlerOnline.Visible = false;
            FehlermeldungOnline = "";
        }

        /// <summary>
        /// Stores the message for lblFehlerOnline_Click and shows the label, moving to the UI
        /// thread in the same way as WebAPI_OnlineOKEvent. Only the most recent message is kept.
        /// </summary>
        private void WebAPI_ErrorEvent(string fehlermeldung)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_ErrorEvent(fehlermeldung); }));
                return;
            }
            FehlermeldungOnline = fehlermeldung + "\n\n";
            lblFehlerOnline.Visible = true;
        }
        
        /// <summary>
        /// Application.OpenForms is searched for a form named "Einsaetze", and the selection dialog
        /// opens only when none is found. tmrOnline keeps ticking while a modal dialog is open, and
        /// this check keeps a tick from opening another one. The title shows the Einsatz only if
        /// the dialog left one selected.
        /// </summary>
        private void OnlineEinsatzPruefen()
        {
            if (Application.OpenForms["Einsaetze"] == null)
            {
                new frmEinsaetze().ShowDialog();
                if (Datastorage.Einsatz != null)
                {
                    this.Text = "QuavaRo - " + Datastorage.Einsatz.Bezeichnung;
                }
            }
        }

        /// <summary>
        /// Shows the message stored by WebAPI_ErrorEvent; it is empty after a successful exchange.
        /// </summary>
        private void lblFehlerOnline_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Letzte Fehlermeldung bei der Kommunikation mit dem Webportal:\n"+FehlermeldungOnline,"Fehlermeldung",MessageBoxButtons.OK,MessageBoxIcon.Information);
        }

        /// <summary>
        /// Exports a table with one column for each collection point that appears in any entry or
        /// exit, and one row per non-deleted person holding the time at each point.
        /// </summary>
        private void cSVExportAllerSammelplaetzeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Collects distinct collection point names in order of first appearance,
                    // entries before exits for each person, with deleted persons included.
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
                    // Two leading columns hold position and number. Example: points "A" and "B"
                    // give 4 columns: Pos, Reg-Nr, A, B. Rows are sized for all stored persons
                    // plus the header; deleted persons are counted here but not written below.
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

                    // reihe advances only for written persons, so positions are consecutive and
                    // double as the row index.
                    int reihe = 1;
                    foreach (Person person in Datastorage.Personen.Values)
                    {
                        if (!person.Geloescht)
                        {
                            daten[reihe, 0] = reihe.ToString();
                            daten[reihe, 1] = person.Nummer;
                            spalte = 2;
                            // Each cell receives the time at that point. Exits are checked after
                            // entries and later matches overwrite earlier ones. Example: entry at
                            // A at 10:00 and exit at A at 11:00 put 11:00 in column A. A point
                            // with no match gets "".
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
                                foreach (Ausgang ausgang in person.Ausgaenge)
                                {
                                    if (ausgang.Sammelplatz.Equals(sammelplatz))
                                    {
                                        daten[reihe, spalte] = ausgang.Ausgangszeit;
                                        vorhanden = true;
                                    }
                                }
                                if (!(vorhanden)) { daten[reihe, spalte] = ""; }
                                spalte++;
                            }
                            reihe++;
                        }
                    }

                    CsvExport.CsvSchreiben(daten, sfdCsvExport.FileName);
                    MessageBox.Show("Daten exportiert.", "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Daten konnten nicht exportiert werden.\n\n" + ex.Message, "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // The cursor is reset here after both a successful export and a caught error.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes one semicolon-separated line per non-deleted person, with no header: position,
        /// the quoted number, then one quoted cell per entry and then per exit, so lines differ in
        /// length. Example: one entry and one exit give four cells. File.WriteAllText replaces an
        /// existing file.
        /// </summary>
        private void cSVExportAllerRegistrierungenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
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
                    File.WriteAllText(sfdCsvExport.FileName, sb.ToString());
                    MessageBox.Show("Daten exportiert.", "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Daten konnten nicht exportiert werden.\n\n" + ex.Message, "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        #region "Start und Ende"

        /// <summary>
        /// Multicast zum Finden der anderen Stationen
        /// </summary>
        private Multicast mc = new Multicast(9050);
        /// <summary>
        /// Both are replaced on every server start; threadServer holds the thread started last.
        /// </summary>
        private ParameterizedThreadStart ptsNetzwerkServer;
        private Thread threadServer;
        /// <summary>
        /// Mismatch counter used only by tmrHeartbeat_Tick.
        /// </summary>
        private int HeartbeatFehler = 0;
        /// <summary>
        /// Last online error text; set and cleared on the UI thread by the WebAPI handlers.
        /// </summary>
        private string FehlermeldungOnline = "";
        /// <summary>
        /// Sorter shared with lsvPersonen; lsvPersonen_ColumnClick changes its column and order
        /// before sorting.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter();
        /// <summary>
        /// Index of the next list row to print. Dokument_PrintPage continues from it on each page,
        /// and the BeginPrint handler resets it to 0 for each print job.
        /// </summary>
        private int druckZeile = 0;

        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Paths are set before the database, settings and lists are loaded. The Datastorage events
        /// are subscribed before the stored list is loaded, so the list view receives whatever the
        /// load raises. The network is started last.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            Datastorage.WorkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuavaRo");
            Datastorage.StartupPath = Application.StartupPath;
            DatabaseApi.DatenbankAnlegen();
            Datastorage.EinstellungenLaden();
            Datastorage.WebAPI = new Online();
            Datastorage.WebAPI.HostUrlSetzen(Properties.Settings.Default.OnlineHost);

            // Items follow the enum order of Standorte, so tscbMode_SelectedIndexChanged can cast
            // the selected index straight back to a Standorte value. The same holds for the
            // Betriebsmodus index.
            tscbMode.Items.AddRange(Enum.GetNames(typeof(Datastorage.Standorte)));
            tscbMode.SelectedIndex = (int)Datastorage.Standort;
            selSichtungskategorie.Items.AddRange(Datastorage.Sichtungskategorien.ToArray());
            tscbBetriebsmodus.SelectedIndex = (int)Datastorage.Betriebsmodus;
            // Mono lays the Sammelplatz box out 44 pixels wide and lets the neighbouring combo box cover
            // it: a margin reserves the designer's 200 pixels and the text box is kept at that width.
            tstbSammelplatz.AutoSize = false;
            tstbSammelplatz.Margin = new Padding(156, 0, 1, 0);
            tstbSammelplatz.TextBox.MinimumSize = new Size(200, 0);
            tstbSammelplatz.Text = Datastorage.Sammelplatz;
            Datastorage.RettungsmittelLaden();
            cboTransportmittel.Items.AddRange(Datastorage.Rettungsmittel.ToArray());
            Datastorage.KrankenhaeuserLaden();
            cboZielkrankenhaus.Items.AddRange(Datastorage.Krankenhaeuser.ToArray());
            txtStaatBundesland.Text = Datastorage.Optionen.StaatBundesland;
            lsvPersonen.ListViewItemSorter = lvwColumnSorter;

            // The three person events share one handler that redraws one row; both list events
            // share one that rebuilds the whole list.
            Datastorage.Eingang_Event += Datastorage_PersonEvent;
            Datastorage.Aktualisierung_Event += Datastorage_PersonEvent;
            Datastorage.Ausgang_Event += Datastorage_PersonEvent;
            Datastorage.Personenliste_Event += Datastorage_Personenliste_Event;
            Datastorage.ListeLaden_Event += Datastorage_ListeEvent;
            Datastorage.ListeLeeren_Event += Datastorage_ListeEvent;
            Settings.SettingsChanged += Optionen_SettingsChanged;
            // InterfaceDown restarts the server through RestartServer, which touches no controls.
            NetzwerkServer.InterfaceDown += RestartServer;

            try
            {
                // A list from the last session is either reused or discarded, as the user chooses.
                // Otherwise, if ListePersonenVorhandenAlt finds a list, ListeLadenAlt loads it
                // without asking.
                if (Datastorage.ListePersonenVorhanden())
                {
                    if (DialogResult.Yes.Equals(MessageBox.Show("Es sind Personen aus der letzten Sitzung gespeichert.\n\nSollen diese weiter verwendet werden?", "Personenliste", MessageBoxButtons.YesNo, MessageBoxIcon.Question)))
                        Datastorage.ListeLaden();
                    else
                        Datastorage.ListeLeeren();
                }
                else if (Datastorage.ListePersonenVorhandenAlt())
                {
                    Datastorage.ListeLadenAlt();
                }
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                // The flag makes tmrPing_Tick show lblEntschluesselungsfehler.
                Datastorage.Entschluesselungsfehler = true;
                MessageBox.Show("Die gespeicherte Personenliste konnte nicht geladen werden, weil das Passwort nicht passt.", "Personenliste", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Counts are shown once even when nothing was loaded.
            StatusAnzeigen();

            NetzwerkStarten();
            tmrOnline.Start();
        }

        /// <summary>
        /// Timers stop first so no tick starts network or online work during shutdown. Then every
        /// handler subscribed in frmMain_Load is removed.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            tmrPing.Stop();
            tmrDatenabgleich.Stop();
            tmrHeartbeat.Stop();
            tmrOnline.Stop();
            Datastorage.Eingang_Event -= Datastorage_PersonEvent;
            Datastorage.Aktualisierung_Event -= Datastorage_PersonEvent;
            Datastorage.Ausgang_Event -= Datastorage_PersonEvent;
            Datastorage.Personenliste_Event -= Datastorage_Personenliste_Event;
            Datastorage.ListeLaden_Event -= Datastorage_ListeEvent;
            Datastorage.ListeLeeren_Event -= Datastorage_ListeEvent;
            Settings.SettingsChanged -= Optionen_SettingsChanged;
            NetzwerkServer.InterfaceDown -= RestartServer;

            // A copy of the clients is iterated so the dictionary can change without breaking the
            // loop. Each client is unhooked before it disconnects, so
            // NetzwerkClient_ConnectionClosed does not run for it, and a connected client is sent
            // "bye" first.
            foreach (NetzwerkClient client in new List<NetzwerkClient>(Datastorage.NetzwerkClients.Values))
            {
                client.ConnectionClosed -= NetzwerkClient_ConnectionClosed;
                if (client.Verbunden)
                    client.Send(new Nachricht() { Nachrichtentyp = "bye" });
                client.Disconnect();
            }
            Datastorage.NetzwerkClients.Clear();
            NetzwerkServer.StopServer();
            if (mc.Verbunden)
                mc.Trennen();

            // The application settings and Datastorage's settings file in WorkPath are saved last.
            Properties.Settings.Default.Save();
            Datastorage.EinstellungenSpeichern(Datastorage.WorkPath + "\\quavaro2_settings.xml");
        }

        /// <summary>
        /// Centres the entry and exit fields horizontally, and Math.Max keeps them from moving past
        /// the left edge. Example: client width 800 with fields 600 wide gives Left 100; client
        /// width 500 gives -50, clamped to 0.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            pnlEingangFelder.Left = Math.Max(0, (pnlEingangsregistrierung.ClientSize.Width - pnlEingangFelder.Width) / 2);
            pnlAusgangFelder.Left = Math.Max(0, (pnlAusregistierung.ClientSize.Width - pnlAusgangFelder.Width) / 2);
        }

        #endregion

        #region "Personenliste und Status"

        /// <summary>
        /// Handles entry, update and exit events. Invoke waits until the row and the counts are
        /// redrawn on the UI thread.
        /// </summary>
        private void Datastorage_PersonEvent(Person person)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { Datastorage_PersonEvent(person); }));
                return;
            }
            PersonAnzeigen(person);
            StatusAnzeigen();
        }

        /// <summary>
        /// Redraws only those given numbers that are stored, skipping unknown ones, and refreshes
        /// the counts once after the loop.
        /// </summary>
        private void Datastorage_Personenliste_Event(List<String> Nummern)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { Datastorage_Personenliste_Event(Nummern); }));
                return;
            }
            foreach (string nummer in Nummern)
            {
                if (Datastorage.Personen.ContainsKey(nummer))
                    PersonAnzeigen(Datastorage.Personen[nummer]);
            }
            StatusAnzeigen();
        }

        /// <summary>
        /// Rebuilds the list for load and clear events. BeginUpdate and EndUpdate redraw once after
        /// all rows are added, and the values are copied so the loop does not run over the
        /// dictionary itself.
        /// </summary>
        private void Datastorage_ListeEvent()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { Datastorage_ListeEvent(); }));
                return;
            }
            lsvPersonen.BeginUpdate();
            lsvPersonen.Items.Clear();
            foreach (Person person in new List<Person>(Datastorage.Personen.Values))
                PersonAnzeigen(person);
            lsvPersonen.EndUpdate();
            StatusAnzeigen();
        }

        /// <summary>
        /// Eine Zeile je Person, die nicht gelöscht ist; der Name der Zeile ist die Nummer.
        /// </summary>
        private void PersonAnzeigen(Person person)
        {
            // IndexOfKey finds the row whose Name is the number, or returns -1.
            int index = lsvPersonen.Items.IndexOfKey(person.Nummer);
            if (person.Geloescht)
            {
                if (index >= 0)
                    lsvPersonen.Items.RemoveAt(index);
                return;
            }
            // The subitem order must follow the column order of lsvPersonen, because
            // Dokument_PrintPage and personSuchenToolStripMenuItem_Click read subitems by column
            // index.
            ListViewItem item = new ListViewItem(new string[] { person.Nummer, person.Name, person.Vorname, person.GetLetzterEingang(), person.GetLetzterAusgang(),
                person.GetAktuellerSammelplatz(), person.Sichtungskategorie, person.Fachrichtung, person.Transportmittel, person.Zielkrankenhaus }) { Name = person.Nummer };
            // Replacing an existing row in place keeps its position in the list.
            if (index >= 0)
                lsvPersonen.Items[index] = item;
            else
                lsvPersonen.Items.Add(item);
        }

        /// <summary>
        /// Gets fresh counts from Datastorage and writes each into its label: totals, persons
        /// present and transported, each also split by category, plus male and female counts.
        /// </summary>
        private void StatusAnzeigen()
        {
            Status status = Datastorage.StatusAktualisieren();
            lblStatusGesamt.Text = status.PersonenGesamt.ToString();
            lblStatusAktuell.Text = status.PersonenAktuell.ToString();
            lblStatusTransportiert.Text = status.PersonenTransportiert.ToString();
            lblStatusGesamt1.Text = status.PersonenKat1Gesamt.ToString();
            lblStatusGesamt2.Text = status.PersonenKat2Gesamt.ToString();
            lblStatusGesamt3.Text = status.PersonenKat3Gesamt.ToString();
            lblStatusGesamt4.Text = status.PersonenKat4Gesamt.ToString();
            lblStatusGesamtTot.Text = status.PersonenKatTotGesamt.ToString();
            lblStatusGesamtBetreuung.Text = status.PersonenKatBetreuungGesamt.ToString();
            lblStatusGesamtLeichtVerletzt.Text = status.PersonenKatLeichtVerletztGesamt.ToString();
            lblStatusGesamtSchwerVerletzt.Text = status.PersonenKatSchwerVerletztGesamt.ToString();
            lblStatusAktuell1.Text = status.PersonenKat1Aktuell.ToString();
            lblStatusAktuell2.Text = status.PersonenKat2Aktuell.ToString();
            lblStatusAktuell3.Text = status.PersonenKat3Aktuell.ToString();
            lblStatusAktuell4.Text = status.PersonenKat4Aktuell.ToString();
            lblStatusAktuellTot.Text = status.PersonenKatTotAktuell.ToString();
            lblStatusAktuellBetreuung.Text = status.PersonenKatBetreuungAktuell.ToString();
            lblStatusAktuellLeichtVerletzt.Text = status.PersonenKatLeichtVerletztAktuell.ToString();
            lblStatusAktuellSchwerVerletzt.Text = status.PersonenKatSchwerVerletztAktuell.ToString();
            lblStatusTransportiert1.Text = status.PersonenKat1Transportiert.ToString();
            lblStatusTransportiert2.Text = status.PersonenKat2Transportiert.ToString();
            lblStatusTransportiert3.Text = status.PersonenKat3Transportiert.ToString();
            lblStatusTransportiert4.Text = status.PersonenKat4Transportiert.ToString();
            lblStatusTransportiertTot.Text = status.PersonenKatTotTransportiert.ToString();
            lblStatusTransportiertBetreuung.Text = status.PersonenKatBetreuungTransportiert.ToString();
            lblStatusTransportiertLeichtVerletzt.Text = status.PersonenKatLeichtVerletztTransportiert.ToString();
            lblStatusTransportiertSchwerVerletzt.Text = status.PersonenKatSchwerVerletztTransportiert.ToString();
            lblStatusMaennlich.Text = status.Maennlich.ToString();
            lblStatusWeiblich.Text = status.Weiblich.ToString();
        }

        /// <summary>
        /// Example: a first click on column 2 sorts ascending, a second descending, a third
        /// ascending again; a click on a different column always starts ascending.
        /// </summary>
        private void lsvPersonen_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Ein zweiter Klick auf dieselbe Spalte dreht die Reihenfolge um.
            if (e.Column == lvwColumnSorter.SortColumn && lvwColumnSorter.Order == SortOrder.Ascending)
                lvwColumnSorter.Order = SortOrder.Descending;
            else
                lvwColumnSorter.Order = SortOrder.Ascending;
            lvwColumnSorter.SortColumn = e.Column;
            lsvPersonen.Sort();
        }

        /// <summary>
        /// Suppresses the context menu when no row is selected.
        /// </summary>
        private void cmsPersonenliste_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = lsvPersonen.SelectedItems.Count == 0;
        }

        /// <summary>
        /// Switches to the exit station through the station combo box, then fills in the number and
        /// runs the same lookup as leaving the exit number box.
        /// </summary>
        private void ausgangBuchenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lsvPersonen.SelectedItems.Count == 0)
                return;
            string nummer = lsvPersonen.SelectedItems[0].Name;
            tscbMode.SelectedIndex = (int)Datastorage.Standorte.Ausgang;
            txtAusgangNummer.Text = nummer;
            txtAusgangNummer_Leave(sender, e);
            cboTransportmittel.Focus();
        }

        /// <summary>
        /// At the entry station the person is loaded into the entry fields for editing; at the exit
        /// station the number goes through the exit lookup. A selected row with no stored person is
        /// ignored.
        /// </summary>
        private void lsvPersonen_DoubleClick(object sender, EventArgs e)
        {
            if (lsvPersonen.SelectedItems.Count == 0 || !Datastorage.Personen.ContainsKey(lsvPersonen.SelectedItems[0].Name))
                return;
            Person person = Datastorage.Personen[lsvPersonen.SelectedItems[0].Name];
            if (Datastorage.Standort.Equals(Datastorage.Standorte.Eingang))
            {
                PersonInFelder(person);
                txtName.Focus();
            }
            else
            {
                txtAusgangNummer.Text = person.Nummer;
                txtAusgangNummer_Leave(sender, e);
                cboTransportmittel.Focus();
            }
        }

        #endregion

        #region "Station und Betriebsmodus"

        /// <summary>
        /// Casts the index to Standorte using the order filled in frmMain_Load. Exactly one of the
        /// two panels is visible, and the resize handler re-centres its fields.
        /// </summary>
        private void tscbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            Datastorage.Standort = (Datastorage.Standorte)tscbMode.SelectedIndex;
            pnlEingangsregistrierung.Visible = Datastorage.Standort.Equals(Datastorage.Standorte.Eingang);
            pnlAusregistierung.Visible = !pnlEingangsregistrierung.Visible;
            frmMain_Resize(sender, e);
        }

        /// <summary>
        /// Behandlungsplatz mode shows the medical fields, their exit labels and the light and
        /// severe injury counts, and hides automatic numbering, immediate saving and the gender
        /// counts; other modes do the opposite.
        /// </summary>
        private void tscbBetriebsmodus_SelectedIndexChanged(object sender, EventArgs e)
        {
            Datastorage.Betriebsmodus = (Datastorage.Betriebsmodi)tscbBetriebsmodus.SelectedIndex;
            bool behandlung = Datastorage.Betriebsmodus.Equals(Datastorage.Betriebsmodi.Behandlungsplatz);
            foreach (Control control in new Control[] { lblSichtungskategorie, selSichtungskategorie, lblFachrichtung, cboFachrichtung, lblIntubiert, chkIntubiert,
                lblMerkmale, txtMerkmale, lblAusgangSichtungskategorieTitel, lblAusgangSichtung, lblAusgangFachrichtungTitel, lblAusgangFachrichtung,
                lblAusgangIntubiertTitel, lblAusgangIntubiert, lblStatusGesamtSchwerVerletzt, lblStatusAktuellSchwerVerletzt, lblStatusTransportiertSchwerVerletzt,
                lblStatusGesamtLeichtVerletzt, lblStatusAktuellLeichtVerletzt, lblStatusTransportiertLeichtVerletzt })
            {
                control.Visible = behandlung;
            }
            foreach (Control control in new Control[] { chkAutonummer, chkSofortEintragen, lblStatusMaennlichTitel, lblStatusMaennlich, lblStatusWeiblichTitel, lblStatusWeiblich })
            {
                control.Visible = !behandlung;
            }
            // Versteckte Kästchen wirken nicht weiter: Nummer wieder frei und leer.
            if (behandlung)
            {
                chkAutonummer.Checked = chkSofortEintragen.Checked = false;
                // The handler is called directly because setting Checked in code raises no Click;
                // it makes the number box editable and empty.
                chkAutonummer_Click(sender, e);
            }
            // A width of 0 hides the medical columns outside Behandlungsplatz. Dokument_PrintPage
            // skips columns of width 0, so printing leaves them out too.
            foreach (ColumnHeader spalte in new ColumnHeader[] { clmSichtungskategorie, clmFachrichtung, clmTransportmittel, clmZielort })
            {
                spalte.Width = behandlung ? 120 : 0;
            }
        }

        #endregion

        #region "Eingang buchen"

        /// <summary>
        /// Präfix und Autonummer; schon gespeicherte Nummern werden übersprungen.
        /// </summary>
        private string GetAutonummer()
        {
            // Advances Datastorage.Autonummer past stored numbers and leaves it at the free value.
            // Example: prefix "A", counter 5, with "A5" and "A6" stored: the counter becomes 7 and
            // "A7" is returned. Callers advance the counter further after booking.
            while (Datastorage.Personen.ContainsKey(Datastorage.Optionen.PrefixAutonummer + Datastorage.Autonummer))
                Datastorage.Autonummer++;
            return Datastorage.Optionen.PrefixAutonummer + Datastorage.Autonummer;
        }

        /// <summary>
        /// Ohne gültige Seriennummer werden höchstens 10 Personen gespeichert.
        /// </summary>
        private bool FreewareLimitErreicht(string nummer)
        {
            // Example: with no valid serial and 10 persons stored, a new number is refused, but a
            // number already stored is accepted, so further entries and exits for known persons
            // still work.
            if (Datastorage.SerialValid || Datastorage.Personen.ContainsKey(nummer) || Datastorage.Personen.Count < 10)
                return false;
            MessageBox.Show("Ohne gültige Seriennummer können höchstens 10 Personen registriert werden.", "QuavaRo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return true;
        }

        /// <summary>
        /// Saving requires a non-empty trimmed number and passes the freeware check. A new Person
        /// is built from the fields with one entry at the chosen time and the Sammelplatz from
        /// Datastorage, and is passed to EingangBuchen whether or not the number is already stored.
        /// </summary>
        private void btnEingangSpeichern_Click(object sender, EventArgs e)
        {
            string nummer = txtNummer.Text.Trim();
            if (nummer.Equals(""))
            {
                MessageBox.Show("Bitte eine Nummer eingeben.", "Eingang", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtNummer.Focus();
                return;
            }
            if (FreewareLimitErreicht(nummer))
                return;

            Person person = new Person()
            {
                Nummer = nummer,
                Name = txtName.Text,
                Vorname = txtVorname.Text,
                Geburtsdatum = txtGeburtsdatum.MaskFull ? txtGeburtsdatum.Text : "",
                Geschlecht = txtGeschlecht.Text,
                Strasse = txtStrasse.Text,
                PLZ = txtPLZ.Text,
                Ort = txtOrt.Text,
                StaatBundesland = txtStaatBundesland.Text,
                Sichtungskategorie = selSichtungskategorie.Text,
                Fachrichtung = cboFachrichtung.Text,
                Intubiert = chkIntubiert.Checked ? "true" : "false",
                Merkmale = txtMerkmale.Text
            };
            person.Eingaenge.Add(new Eingang() { Eingangzeit = dtpEingangUhrzeit.Value.ToString(), Sammelplatz = Datastorage.Sammelplatz });
            Datastorage.EingangBuchen(person);

            // The counter advances only when the saved number is exactly the current automatic
            // number. Example: prefix "A", counter 7, saved "A7": the counter becomes 8 and, with
            // a running server, is broadcast.
            if (chkAutonummer.Checked && nummer.Equals(Datastorage.Optionen.PrefixAutonummer + Datastorage.Autonummer))
            {
                Datastorage.Autonummer++;
                if (NetzwerkServer.GetServerAktiv)
                {
                    NetzwerkServer.SendToAllClients(new Nachricht() { Nachrichtentyp = "Autonummer", Inhalt = Datastorage.Autonummer, Sender = NetzwerkServer.GetIPAddress() });
                }
            }
            // EingangLeeren refills txtNummer with the next free automatic number when automatic
            // numbering is on.
            EingangLeeren();
            txtNummer.Focus();
        }

        private void btnEingangAbbrechen_Click(object sender, EventArgs e)
        {
            EingangLeeren();
            txtNummer.Focus();
        }

        /// <summary>
        /// Resets the entry form for the next person. The state field returns to the configured
        /// default, and the time is set to now.
        /// </summary>
        private void EingangLeeren()
        {
            txtNummer.Text = chkAutonummer.Checked ? GetAutonummer() : "";
            foreach (TextBoxBase feld in new TextBoxBase[] { txtName, txtVorname, txtGeburtsdatum, txtGeschlecht, txtStrasse, txtPLZ, txtOrt, txtMerkmale })
                feld.Text = "";
            txtStaatBundesland.Text = Datastorage.Optionen.StaatBundesland;
            selSichtungskategorie.SelectedIndex = -1;
            cboFachrichtung.Text = "";
            chkIntubiert.Checked = false;
            dtpEingangUhrzeit.Value = DateTime.Now;
        }

        /// <summary>
        /// Sucht die eingegebene Nummer; eine, die nur in der Groß-/Kleinschreibung abweicht, nach Rückfrage.
        /// </summary>
        private string NummerSuchen(string eingabe)
        {
            // Example: stored "A7", input "a7": a question appears; Yes returns "A7", No returns
            // "". Only the first case-insensitive match is offered, and "" also means no match.
            if (Datastorage.Personen.ContainsKey(eingabe))
                return eingabe;
            foreach (Person p in new List<Person>(Datastorage.Personen.Values))
            {
                if (p.Nummer.ToUpper().Equals(eingabe.ToUpper()))
                {
                    if (DialogResult.Yes.Equals(MessageBox.Show("Es existiert eine Person mit einer ähnlichen Nummer:\n\n" + "Person vorhanden: " + p.Nummer + "\n" + "Ihre Eingabe: " + eingabe + "\n\n" + "Sollen deren Daten übernommen werden?", "Nummer", MessageBoxButtons.YesNo, MessageBoxIcon.Question)))
                        return p.Nummer;
                    break;
                }
            }
            return "";
        }

        /// <summary>
        /// Copies a stored person into the entry fields. IndexOf returns -1 for a category not in
        /// the list, which clears the selection. The time is set to now because a new entry is
        /// being prepared.
        /// </summary>
        private void PersonInFelder(Person person)
        {
            txtNummer.Text = person.Nummer;
            txtName.Text = person.Name;
            txtVorname.Text = person.Vorname;
            txtGeburtsdatum.Text = person.Geburtsdatum;
            txtGeschlecht.Text = person.Geschlecht;
            txtStrasse.Text = person.Strasse;
            txtPLZ.Text = person.PLZ;
            txtOrt.Text = person.Ort;
            txtStaatBundesland.Text = person.StaatBundesland;
            selSichtungskategorie.SelectedIndex = selSichtungskategorie.Items.IndexOf(person.Sichtungskategorie);
            cboFachrichtung.Text = person.Fachrichtung;
            chkIntubiert.Checked = "true".Equals(person.Intubiert);
            txtMerkmale.Text = person.Merkmale;
            dtpEingangUhrzeit.Value = DateTime.Now;
        }

        /// <summary>
        /// A known number, or a case variant the user accepts, loads the person. The entry time is
        /// reset to now even when nothing is found.
        /// </summary>
        private void txtNummer_Leave(object sender, EventArgs e)
        {
            if (txtNummer.Text.Trim().Equals(""))
                return;
            string nummer = NummerSuchen(txtNummer.Text.Trim());
            if (!nummer.Equals(""))
                PersonInFelder(Datastorage.Personen[nummer]);
            dtpEingangUhrzeit.Value = DateTime.Now;
        }

        /// <summary>
        /// Enter in the number box either saves at once, when immediate saving is on, or moves to
        /// the next field. SuppressKeyPress keeps the key from reaching the text box.
        /// </summary>
        private void txtNummer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;
            e.SuppressKeyPress = true;
            if (chkSofortEintragen.Checked)
                btnEingangSpeichern_Click(sender, e);
            else
                SelectNextControl(txtNummer, true, true, true, true);
        }

        /// <summary>
        /// Shared Enter handler for the entry fields. The last visible field saves: txtMerkmale, or
        /// txtStaatBundesland while txtMerkmale is hidden outside Behandlungsplatz.
        /// </summary>
        private void Eingang_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;
            e.SuppressKeyPress = true;
            if (sender == txtMerkmale || (sender == txtStaatBundesland && !txtMerkmale.Visible))
                btnEingangSpeichern_Click(sender, e);
            else
                SelectNextControl((Control)sender, true, true, true, true);
        }

        private void txtGeschlecht_KeyUp(object sender, KeyEventArgs e)
        {
            // Moves on after a letter key once the mask is full, so the gender field needs no
            // Enter.
            if (e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z && txtGeschlecht.MaskFull)
                SelectNextControl(txtGeschlecht, true, true, true, true);
        }

        private void chkAutonummer_Click(object sender, EventArgs e)
        {
            // The box is made read-only while numbering is automatic, so the automatic number
            // cannot be edited.
            txtNummer.ReadOnly = chkAutonummer.Checked;
            txtNummer.Text = chkAutonummer.Checked ? GetAutonummer() : "";
        }

        private void chkSofortEintragen_Click(object sender, EventArgs e)
        {
            // Puts the cursor back into the number box after the box is toggled.
            txtNummer.Focus();
        }

        #endregion

        #region "Ausgang buchen"

        private void btnAustragen_Click(object sender, EventArgs e)
        {
            // An exit booking builds a Person with only number, transport means, hospital and
            // manual exit time, passes the same freeware check as entries, and hands it to
            // AusgangBuchen.
            string nummer = txtAusgangNummer.Text.Trim();
            if (nummer.Equals(""))
            {
                MessageBox.Show("Bitte eine Nummer eingeben.", "Ausgang", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtAusgangNummer.Focus();
                return;
            }
            if (FreewareLimitErreicht(nummer))
                return;

            Person person = new Person()
            {
                Nummer = nummer,
                Transportmittel = cboTransportmittel.Text,
                Zielkrankenhaus = cboZielkrankenhaus.Text,
                AusgangszeitManuell = dtpAusgangUhrzeit.Value.ToString()
            };
            Datastorage.AusgangBuchen(person);

            // A transport means or hospital typed in that is not yet known is added to the
            // Datastorage list and to the combo box; empty names are skipped.
            if (!person.Transportmittel.Equals("") && !Datastorage.Rettungsmittel.Contains(person.Transportmittel))
            {
                Datastorage.Rettungsmittel.Add(person.Transportmittel);
                cboTransportmittel.Items.Add(person.Transportmittel);
            }
            if (!person.Zielkrankenhaus.Equals("") && !Datastorage.Krankenhaeuser.Contains(person.Zielkrankenhaus))
            {
                Datastorage.Krankenhaeuser.Add(person.Zielkrankenhaus);
                cboZielkrankenhaus.Items.Add(person.Zielkrankenhaus);
            }
            AusgangLeeren();
            txtAusgangNummer.Focus();
        }

        /// <summary>
        /// Resets the exit panel. The category label takes the panel's colours so it appears empty.
        /// </summary>
        private void AusgangLeeren()
        {
            txtAusgangNummer.Text = "";
            cboTransportmittel.Text = "";
            cboZielkrankenhaus.Text = "";
            lblAusgangSichtung.Text = "";
            lblAusgangSichtung.BackColor = pnlAusgangFelder.BackColor;
            lblAusgangSichtung.ForeColor = pnlAusgangFelder.ForeColor;
            lblAusgangFachrichtung.Text = "";
            lblAusgangIntubiert.Text = "";
            dtpAusgangUhrzeit.Value = DateTime.Now;
        }

        /// <summary>
        /// Enter moves through the exit form: number, then transport means, then hospital, where
        /// Ausgang_KeyDown books the exit.
        /// </summary>
        private void Ausgangsnummer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;
            e.SuppressKeyPress = true;
            cboTransportmittel.Focus();
        }

        private void AusgangCboTransportmittel_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the transport means box moves to the hospital box.
            if (e.KeyCode != Keys.Enter)
                return;
            e.SuppressKeyPress = true;
            cboZielkrankenhaus.Focus();
        }

        private void Ausgang_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the last exit field books the exit as the button would.
            if (e.KeyCode != Keys.Enter)
                return;
            e.SuppressKeyPress = true;
            btnAustragen_Click(sender, e);
        }

        #endregion

        #region "Menü Datei"

        private void importierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a list file chosen in the dialog through ListeOeffnen.
            if (DialogResult.OK.Equals(ofdImport.ShowDialog()))
                ListeOeffnen(ofdImport.FileName);
        }

        /// <summary>
        /// Loads a list file and reports problems. When ListeLaden returns false,
        /// FreewareLimitErreicht("") shows the limit message, which happens only with no valid
        /// serial and at least 10 persons stored.
        /// </summary>
        private void ListeOeffnen(string datei)
        {
            try
            {
                // Personen über der Grenze ohne Seriennummer wurden nicht übernommen: deren Meldung.
                if (!Datastorage.ListeLaden(datei))
                    FreewareLimitErreicht("");
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                // Raised when the file cannot be decrypted, whether it is another kind of file or
                // was saved with a different password.
                MessageBox.Show("Die Datei ist keine QuavaRo-Listendatei oder wurde mit einem anderen Passwort gespeichert und kann nicht geöffnet werden.", "Öffnen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Saves the list to the chosen file; any exception is shown instead of being passed on.
        /// </summary>
        private void exportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK.Equals(sfdExport.ShowDialog()))
            {
                try
                {
                    Datastorage.ListeSpeichern(sfdExport.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Die Liste konnte nicht gespeichert werden.\n\n" + ex.Message, "Speichern unter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void druckenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both objects are disposed after printing. The BeginPrint handler resets druckZeile
            // for each job. PrintPage handlers run in the order they were added, so the Mono
            // scaling is applied before Dokument_PrintPage draws. Printing starts only after OK.
            using (PrintDocument dokument = new PrintDocument() { DocumentName = "QuavaRo Personenliste" })
            using (PrintDialog drucker = new PrintDialog() { Document = dokument, UseEXDialog = true })
            {
                // Quer, damit Eingang und Ausgang mit Datum und Uhrzeit in ihre Spalten passen.
                dokument.DefaultPageSettings.Landscape = true;
                dokument.BeginPrint += delegate { druckZeile = 0; };
                // Mono setzt Text auf dem Drucker in Punkten statt in 1/100 Zoll, also um 100/72 zu groß.
                if (Type.GetType("Mono.Runtime") != null)
                    dokument.PrintPage += delegate (object s, PrintPageEventArgs seite) { seite.Graphics.ScaleTransform(0.72f, 0.72f); };
                dokument.PrintPage += Dokument_PrintPage;
                if (DialogResult.OK.Equals(drucker.ShowDialog(this)))
                    dokument.Print();
            }
        }

        /// <summary>
        /// Druckt die sichtbaren Spalten der Personenliste, so viele Zeilen, wie auf die Seite passen.
        /// </summary>
        private void Dokument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Only visible columns (width > 0) are printed, in column collection order, scaled to
            // fill the margin width together. Example: widths 100, 120 and 80 add up to 300; with
            // a margin width of 900 the factor is 3 and the first column is 300 wide.
            List<ColumnHeader> spalten = lsvPersonen.Columns.Cast<ColumnHeader>().Where(c => c.Width > 0).ToList();
            float faktor = (float)e.MarginBounds.Width / spalten.Sum(c => c.Width);
            using (Font schrift = new Font("Arial", 8))
            using (Font fett = new Font("Arial", 8, FontStyle.Bold))
            {
                // Each printed row is the bold font's height plus 2.
                float hoehe = fett.GetHeight(e.Graphics) + 2;
                float y = e.MarginBounds.Top;
                // The title with the collection point and current time, and the header row, are
                // repeated on every page.
                e.Graphics.DrawString("QuavaRo - Personenliste " + Datastorage.Sammelplatz + " (" + DateTime.Now.ToString() + ")", fett, Brushes.Black, e.MarginBounds.Left, y);
                y += 2 * hoehe;
                Zeile(e.Graphics, spalten.Select(c => c.Text), spalten, faktor, fett, e.MarginBounds.Left, y);
                y += hoehe;
                // Rows are drawn while another fits above the bottom margin; druckZeile carries on
                // to the next page.
                while (druckZeile < lsvPersonen.Items.Count && y + hoehe <= e.MarginBounds.Bottom)
                {
                    ListViewItem item = lsvPersonen.Items[druckZeile];
                    Zeile(e.Graphics, spalten.Select(c => item.SubItems[c.Index].Text), spalten, faktor, schrift, e.MarginBounds.Left, y);
                    y += hoehe;
                    druckZeile++;
                }
            }
            // HasMorePages makes the print system call this handler again for the next page until
            // every row is printed.
            e.HasMorePages = druckZeile < lsvPersonen.Items.Count;
        }

        /// <summary>
        /// Draws one row from x: texts and columns are paired by position, each cell as wide as its
        /// scaled column minus 4 units and one line high.
        /// </summary>
        private void Zeile(Graphics graphics, IEnumerable<string> texte, List<ColumnHeader> spalten, float faktor, Font schrift, float x, float y)
        {
            int i = 0;
            // Jede Zelle bleibt einzeilig; zu langer Text endet mit Auslassungspunkten. Ohne Clip, den Mono
            // beim Drucken an die falsche Stelle legt (die Zelle bliebe leer).
            using (StringFormat format = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.LineLimit) { Trimming = StringTrimming.EllipsisCharacter })
            foreach (string text in texte)
            {
                float breite = spalten[i++].Width * faktor;
                graphics.DrawString(text, schrift, Brushes.Black, new RectangleF(x, y, breite - 4, schrift.GetHeight(graphics)), format);
                x += breite;
            }
        }

        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region "Menü Extras"

        private void personSuchenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Interaction.InputBox returns "" on Cancel, which ends the search. Rows are searched
            // in list order, and the first row whose number equals the input ignoring case, or
            // whose surname or first name contains it, is selected, scrolled into view and
            // focused.
            string suche = Microsoft.VisualBasic.Interaction.InputBox("Nummer oder Name der Person:", "Person suchen").Trim();
            if (suche.Equals(""))
                return;
            foreach (ListViewItem item in lsvPersonen.Items)
            {
                if (item.Name.Equals(suche, StringComparison.OrdinalIgnoreCase)
                    || item.SubItems[clmName.Index].Text.IndexOf(suche, StringComparison.OrdinalIgnoreCase) >= 0
                    || item.SubItems[clmVorname.Index].Text.IndexOf(suche, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    lsvPersonen.SelectedItems.Clear();
                    item.Selected = true;
                    item.EnsureVisible();
                    lsvPersonen.Focus();
                    return;
                }
            }
            MessageBox.Show("Es wurde keine Person zu \"" + suche + "\" gefunden.", "Person suchen", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void cSVExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports every non-deleted person with all fields and the last entry, last exit and
            // current collection point. The header and the lambda must list the same fields in the
            // same order.
            if (!DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
                return;
            List<Person> personen = Datastorage.Personen.Values.Where(p => !p.Geloescht).ToList();
            string[] kopf = { "Nummer", "Name", "Vorname", "Geburtsdatum", "Geschlecht", "Straße", "PLZ", "Ort", "Staat/Bundesland", "Sichtungskategorie",
                "Fachrichtung", "Intubiert", "Merkmale", "Transportmittel", "Zielkrankenhaus", "Transportnummer", "Eingang", "Ausgang", "Sammelplatz" };
            string[,] daten = Tabelle(kopf, personen, p => new string[] { p.Nummer, p.Name, p.Vorname, p.Geburtsdatum, p.Geschlecht, p.Strasse, p.PLZ, p.Ort, p.StaatBundesland, p.Sichtungskategorie,
                p.Fachrichtung, p.Intubiert, p.Merkmale, p.Transportmittel, p.Zielkrankenhaus, p.Transportnummer, p.GetLetzterEingang(), p.GetLetzterAusgang(), p.GetAktuellerSammelplatz() });
            try
            {
                CsvExport.CsvSchreiben(daten, sfdCsvExport.FileName);
                MessageBox.Show("Daten exportiert.", "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Daten konnten nicht exportiert werden.\n\n" + ex.Message, "CSV Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Kopfzeile und eine Zeile je Person für CsvExport.CsvSchreiben.
        /// </summary>
        private static string[,] Tabelle(string[] kopf, List<Person> personen, Func<Person, string[]> werte)
        {
            // Example: 2 persons and 19 headers give a 3 × 19 array with the header in row 0. A
            // werte result shorter than kopf throws IndexOutOfRangeException; extra values are not
            // copied.
            string[,] daten = new string[personen.Count + 1, kopf.Length];
            for (int reihe = 0; reihe <= personen.Count; reihe++)
            {
                string[] zeile = reihe == 0 ? kopf : werte(personen[reihe - 1]);
                for (int spalte = 0; spalte < kopf.Length; spalte++)
                    daten[reihe, spalte] = zeile[spalte];
            }
            return daten;
        }

        /// <summary>
        /// Export für GSL.net: alle Personen oder nur die noch nicht exportierten; sie werden danach als exportiert markiert.
        /// Kann die Datei nicht geschrieben werden, wird das gemeldet, nichts markiert und false zurückgegeben.
        /// </summary>
        private bool GslExport(string datei, bool alle)
        {
            // With alle false, persons already marked GSLnetExport are left out; deleted persons
            // are always left out.
            List<Person> personen = Datastorage.Personen.Values.Where(p => !p.Geloescht && (alle || !p.GSLnetExport)).ToList();
            string[] kopf = { "Nummer", "Name", "Vorname", "Geburtsdatum", "Geschlecht", "Straße", "PLZ", "Ort", "Staat/Bundesland",
                "Sichtungskategorie", "Datum", "Uhrzeit", "Sammelplatz", "Transportmittel", "Zielkrankenhaus" };
            // GetErsterEingangDatum and GetErsterEingangUhrzeit throw for a person without an arrival.
            string[,] daten = Tabelle(kopf, personen, p =>
            {
                // Persons without an entry get empty date and time cells.
                bool eingang = !p.GetErsterEingang().Equals("");
                return new string[] { p.Nummer, p.Name, p.Vorname, p.Geburtsdatum, p.Geschlecht, p.Strasse, p.PLZ, p.Ort, p.StaatBundesland, p.Sichtungskategorie,
                    eingang ? p.GetErsterEingangDatum() : "", eingang ? p.GetErsterEingangUhrzeit() : "", p.GetAktuellerSammelplatz(), p.Transportmittel, p.Zielkrankenhaus };
            });
            try
            {
                CsvExport.CsvSchreiben(daten, datei);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Daten konnten nicht exportiert werden.\n\n" + ex.Message, "GSL.net Export", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Persons are marked only after the file is written, each one saved to the database
            // separately, so a failed write leaves every flag unchanged.
            foreach (Person p in personen)
            {
                p.GSLnetExport = true;
                p.DatenbankAktualisieren();
            }
            return true;
        }

        private void alleEinträgeExportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports all entries, as the main export menu item does.
            gSLnetExportToolStripMenuItem_Click(sender, e);
        }

        private void neueEinträgeExportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports only persons not yet marked as exported.
            if (DialogResult.OK.Equals(sfdCsvExport.ShowDialog()))
            {
                if (GslExport(sfdCsvExport.FileName, false))
                    MessageBox.Show("Export abgeschlossen.", "GSL.net Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void listeLeerenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // After confirmation, clears the local list, tells every client with a "ListeLeeren"
            // message and, in online mode with an Einsatz, deletes through WebAPI.Loeschen as
            // well.
            if (!DialogResult.Yes.Equals(MessageBox.Show("Sollen wirklich alle Personen aus der Liste gelöscht werden?", "Liste leeren", MessageBoxButtons.YesNo, MessageBoxIcon.Question)))
                return;
            Datastorage.ListeLeeren();
            NetzwerkServer.SendToAllClients(new Nachricht() { Nachrichtentyp = "ListeLeeren", Sender = NetzwerkServer.GetIPAddress() });
            if (Properties.Settings.Default.Online && Datastorage.Einsatz != null)
                Datastorage.WebAPI.Loeschen();
        }

        private void optionenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the options dialog modally and disposes it afterwards; changes arrive through
            // Optionen_SettingsChanged.
            using (frmOptionen f = new frmOptionen())
            {
                f.ShowDialog(this);
            }
        }

        /// <summary>
        /// Raised by Settings and moved to the UI thread. It applies the online host and the
        /// default state, and refreshes the automatic number, which is built with the configured
        /// prefix.
        /// </summary>
        private void Optionen_SettingsChanged()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { Optionen_SettingsChanged(); }));
                return;
            }
            Datastorage.WebAPI.HostUrlSetzen(Properties.Settings.Default.OnlineHost);
            txtStaatBundesland.Text = Datastorage.Optionen.StaatBundesland;
            if (chkAutonummer.Checked)
                txtNummer.Text = GetAutonummer();
        }

        #endregion

        #region "Menü Hilfe"

        private void seriennummerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Interaction.InputBox returns "" on Cancel, which leaves the serial unchanged. A
            // non-empty entry is stored even when invalid, and validity is checked again each
            // time.
            string serial = Microsoft.VisualBasic.Interaction.InputBox("Seriennummer:", "Seriennummer", Datastorage.Serial).Trim();
            if (serial.Equals(""))
                return;
            Datastorage.Serial = serial;
            Datastorage.SerialValid = Lizenzpruefung.SeriennummerPruefen(serial);
            if (Datastorage.SerialValid)
                MessageBox.Show("Die Seriennummer ist gültig.", "Seriennummer", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("Die Seriennummer ist ungültig. Es können weiterhin höchstens 10 Personen registriert werden.", "Seriennummer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void infoÜberRegistrierungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the version and, when the serial is valid, the serial; otherwise the 10-person
            // limit.
            MessageBox.Show("QuavaRo\nVersion " + Datastorage.Version.ToString() + "\n\n"
                + (Datastorage.SerialValid ? "Lizenziert mit der Seriennummer " + Datastorage.Serial : "Nicht lizenziert: es können höchstens 10 Personen registriert werden."),
                "Info über QuavaRo", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region "Netzwerk"

        private void NetzwerkStarten()
        {
            // Starts the server, then collects the IPv4 addresses of active non-loopback
            // interfaces without duplicates. The menu for changing the multicast network appears
            // only with more than one address. The receive handler is attached before joining, and
            // the timers start last.
            RestartServer();
            Datastorage.IpAdressen = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address))
                .Select(a => a.Address.ToString()).Distinct().ToList();
            multicastNetzwerkWechselnToolStripMenuItem.Visible = multicastNetzwerkWechselnToolStripMenuItem.Enabled = Datastorage.IpAdressen.Count > 1;
            mc.ObjectEmpfangen += mc_ObjectEmpfangen;
            mc.Verbinden(true, Datastorage.MulticastHost);
            tmrPing.Start();
            tmrDatenabgleich.Start();
            tmrHeartbeat.Start();
        }

        /// <summary>
        /// Eine andere Station hat sich gemeldet: verbinden, wenn noch keine Verbindung besteht.
        /// </summary>
        private void mc_ObjectEmpfangen(object daten, string absender)
        {
            // Only a string payload, an announced address, is used. The handle check comes first
            // because BeginInvoke needs a window handle. Own addresses and known clients are
            // filtered on the UI thread, where NetzwerkClients is changed.
            string ip = daten as string;
            if (ip == null || !IsHandleCreated || IsDisposed)
                return;
            this.BeginInvoke(new MethodInvoker(delegate
            {
                if (!Datastorage.IpAdressen.Contains(ip) && !Datastorage.NetzwerkClients.ContainsKey(ip))
                    NetzwerkClientVerbinden(ip);
            }));
        }

        private void NetzwerkClientVerbinden(string ip)
        {
            // The client is added to NetzwerkClients before its thread connects, so a repeated
            // announcement of the same address returns here instead of opening a second
            // connection. The thread is a background thread and does not keep the process running.
            if (Datastorage.NetzwerkClients.ContainsKey(ip))
                return;
            NetzwerkClient client = new NetzwerkClient();
            client.ConnectionClosed += NetzwerkClient_ConnectionClosed;
            client.AutonummerChanged += NetzwerkClient_AutonummerChanged;
            Datastorage.NetzwerkClients.Add(ip, client);
            new Thread(new ParameterizedThreadStart(client.Connect)) { Name = "NetzwerkClient " + ip, IsBackground = true }
                .Start(new NetzwerkClient.Verbindungsdaten() { IpAdresse = ip, Port = 17230 });
        }

        private void NetzwerkClient_ConnectionClosed(string IPEndpoint)
        {
            // BeginInvoke does not make the client's thread wait. After the window is disposed the
            // event is dropped. Removing the entry lets the next announcement of that address
            // connect again.
            if (this.InvokeRequired)
            {
                if (IsHandleCreated && !IsDisposed)
                    this.BeginInvoke(new MethodInvoker(delegate { NetzwerkClient_ConnectionClosed(IPEndpoint); }));
                return;
            }
            Datastorage.NetzwerkClients.Remove(IPEndpoint);
        }

        private void NetzwerkClient_AutonummerChanged(int Autonummer)
        {
            // Shows the new automatic number on the UI thread; GetAutonummer reads the shared
            // counter and skips stored numbers.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { NetzwerkClient_AutonummerChanged(Autonummer); }));
                return;
            }
            if (chkAutonummer.Checked)
                txtNummer.Text = GetAutonummer();
        }

        private void tmrPing_Tick(object sender, EventArgs e)
        {
            // Every tick announces this station by multicast: the configured MulticastHost if set,
            // otherwise the first own address. Other stations connect to that address in
            // mc_ObjectEmpfangen.
            string adresse = !Datastorage.MulticastHost.Equals("") ? Datastorage.MulticastHost : Datastorage.IpAdressen.FirstOrDefault();
            if (adresse != null && mc.Verbunden)
                mc.Senden((object)adresse);

            // The label shows how many clients are connected, green for at least one and red for
            // none, and its tooltip lists own addresses and connected stations.
            List<string> verbunden = Datastorage.NetzwerkClients.Where(c => c.Value.Verbunden).Select(c => c.Key).ToList();
            lblNetzwerk.Text = "Netzwerk (" + verbunden.Count + ")";
            lblNetzwerk.BackColor = verbunden.Count > 0 ? Color.Green : Color.Red;
            ttIpAdressen.SetToolTip(lblNetzwerk, "Eigene Adressen:\n" + string.Join("\n", Datastorage.IpAdressen) + "\n\nVerbundene Stationen:\n" + string.Join("\n", verbunden));
            // Shows the decryption error label as long as Datastorage.Entschluesselungsfehler is
            // set.
            lblEntschluesselungsfehler.Visible = Datastorage.Entschluesselungsfehler;
        }

        private void tmrDatenabgleich_Tick(object sender, EventArgs e)
        {
            // Each sync tick sends the full person list to all clients.
            btnPersonenliste_Click(sender, e);
        }

        private void lblEntschluesselungsfehler_Click(object sender, EventArgs e)
        {
            // Explains the decryption error label shown by tmrPing_Tick.
            MessageBox.Show("Daten einer anderen Station konnten nicht entschlüsselt werden.\n\nDie Passwörter der Stationen (Extras > Optionen) sind verschieden.", "Entschlüsselungsfehler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        #endregion

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components before the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
