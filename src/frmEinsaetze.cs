/*
 * Dialog that lists the web portal's Einsaetze and lets the user create a new one or pick one into
 * Datastorage.Einsatz. It reaches the shared Datastorage.WebAPI only through requests and events.
 * Load subscribes and asks for the list, and each created Einsatz triggers a reload. FormClosed
 * unsubscribes, so WebAPI stops calling a closed form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaRo
{
    /// <summary>
    /// Wahl oder Anlage des Einsatzes im Webportal, an den die Personen gehen.
    /// </summary>
    public class frmEinsaetze : Form
    {
        private ListView lsvEinsaetze;
        private Label lblNeu;
        private TextBox txtBezeichnung;
        private Button btnAnlegen;
        private Button btnWaehlen;
        private Button btnAbbrechen;
        private Label lblFehler;

        public frmEinsaetze()
        {
            InitializeComponent();
        }

        private void frmEinsaetze_Load(object sender, EventArgs e)
        {
            Datastorage.WebAPI.EinsaetzeGeladenEvent += WebAPI_EinsaetzeGeladenEvent;
            Datastorage.WebAPI.EinsatzAngelegtEvent += WebAPI_EinsatzAngelegtEvent;
            Datastorage.WebAPI.ErrorEvent += WebAPI_ErrorEvent;
            Datastorage.WebAPI.EinsaetzeEmpfangen();
        }

        private void frmEinsaetze_FormClosed(object sender, FormClosedEventArgs e)
        {
            Datastorage.WebAPI.EinsaetzeGeladenEvent -= WebAPI_EinsaetzeGeladenEvent;
            Datastorage.WebAPI.EinsatzAngelegtEvent -= WebAPI_EinsatzAngelegtEvent;
            Datastorage.WebAPI.ErrorEvent -= WebAPI_ErrorEvent;
        }

        private void WebAPI_EinsaetzeGeladenEvent(List<Einsatz> einsatzliste)
        {
            // The events can arrive off the UI thread, so the handler calls itself again through
            // Invoke before it touches controls. The other two handlers do the same.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_EinsaetzeGeladenEvent(einsatzliste); }));
                return;
            }
            lsvEinsaetze.Items.Clear();
            foreach (Einsatz einsatz in einsatzliste)
                lsvEinsaetze.Items.Add(new ListViewItem(new string[] { einsatz.Bezeichnung, einsatz.Datum.ToString("dd.MM.yyyy HH:mm") }) { Tag = einsatz });
        }

        private void WebAPI_EinsatzAngelegtEvent()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_EinsatzAngelegtEvent(); }));
                return;
            }
            // Clears the input and reloads, so the new Einsatz shows up once the server's list
            // contains it.
            txtBezeichnung.Text = "";
            Datastorage.WebAPI.EinsaetzeEmpfangen();
        }

        private void WebAPI_ErrorEvent(string fehlermeldung)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { WebAPI_ErrorEvent(fehlermeldung); }));
                return;
            }
            // Shows only the latest error. The label is not cleared on success, so the text stays
            // until the next error replaces it.
            lblFehler.Text = fehlermeldung;
        }

        private void btnAnlegen_Click(object sender, EventArgs e)
        {
            if (txtBezeichnung.Text.Trim().Equals(""))
            {
                MessageBox.Show("Bitte eine Bezeichnung für den neuen Einsatz eingeben.", "Einsatz anlegen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The ID is a fresh GUID written as 32 hex digits without dashes, and Datum is local
            // time. The list updates only when EinsatzAngelegtEvent arrives.
            Datastorage.WebAPI.EinsatzAnlegen(new Einsatz() { ID = Guid.NewGuid().ToString("N"), Bezeichnung = txtBezeichnung.Text.Trim(), Datum = DateTime.Now });
        }

        private void btnWaehlen_Click(object sender, EventArgs e)
        {
            // This handler is also wired to DoubleClick. With nothing selected, the dialog stays
            // open.
            if (lsvEinsaetze.SelectedItems.Count == 0)
                return;
            Datastorage.Einsatz = (Einsatz)lsvEinsaetze.SelectedItems[0].Tag;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            lsvEinsaetze = new ListView();
            lblNeu = new Label();
            txtBezeichnung = new TextBox();
            btnAnlegen = new Button();
            btnWaehlen = new Button();
            btnAbbrechen = new Button();
            lblFehler = new Label();
            SuspendLayout();
            lsvEinsaetze.Columns.Add("Bezeichnung", 260);
            lsvEinsaetze.Columns.Add("Datum", 120);
            lsvEinsaetze.FullRowSelect = true;
            lsvEinsaetze.HideSelection = false;
            lsvEinsaetze.MultiSelect = false;
            lsvEinsaetze.Location = new Point(12, 12);
            lsvEinsaetze.Name = "lsvEinsaetze";
            lsvEinsaetze.Size = new Size(400, 200);
            lsvEinsaetze.TabIndex = 0;
            lsvEinsaetze.View = View.Details;
            lsvEinsaetze.DoubleClick += btnWaehlen_Click;
            lblNeu.AutoSize = true;
            lblNeu.Location = new Point(12, 225);
            lblNeu.Name = "lblNeu";
            lblNeu.Text = "Neuer Einsatz:";
            txtBezeichnung.Location = new Point(100, 222);
            txtBezeichnung.Name = "txtBezeichnung";
            txtBezeichnung.Size = new Size(231, 20);
            txtBezeichnung.TabIndex = 1;
            btnAnlegen.Location = new Point(337, 220);
            btnAnlegen.Name = "btnAnlegen";
            btnAnlegen.Size = new Size(75, 23);
            btnAnlegen.TabIndex = 2;
            btnAnlegen.Text = "Anlegen";
            btnAnlegen.Click += btnAnlegen_Click;
            lblFehler.ForeColor = Color.Red;
            lblFehler.Location = new Point(12, 252);
            lblFehler.Name = "lblFehler";
            lblFehler.Size = new Size(400, 30);
            btnWaehlen.Location = new Point(256, 290);
            btnWaehlen.Name = "btnWaehlen";
            btnWaehlen.Size = new Size(75, 23);
            btnWaehlen.TabIndex = 3;
            btnWaehlen.Text = "Auswählen";
            btnWaehlen.Click += btnWaehlen_Click;
            btnAbbrechen.DialogResult = DialogResult.Cancel;
            btnAbbrechen.Location = new Point(337, 290);
            btnAbbrechen.Name = "btnAbbrechen";
            btnAbbrechen.Size = new Size(75, 23);
            btnAbbrechen.TabIndex = 4;
            btnAbbrechen.Text = "Abbrechen";
            CancelButton = btnAbbrechen;
            ClientSize = new Size(424, 325);
            Controls.Add(lsvEinsaetze);
            Controls.Add(lblNeu);
            Controls.Add(txtBezeichnung);
            Controls.Add(btnAnlegen);
            Controls.Add(lblFehler);
            Controls.Add(btnWaehlen);
            Controls.Add(btnAbbrechen);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Einsaetze";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Einsatz wählen";
            Load += frmEinsaetze_Load;
            FormClosed += frmEinsaetze_FormClosed;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
