/*
 * Options dialog that loads its values from the application settings and Datastorage.Optionen. On
 * OK it writes them back and saves both: the settings through Save, the rest to
 * quavaro2_settings.xml in WorkPath. Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaRo
{
    /// <summary>
    /// Optionen: Passwort der Stationen, Webportal, Staat/Bundesland und Präfix der Autonummer.
    /// </summary>
    public class frmOptionen : Form
    {
        private TextBox txtPasswort;
        private CheckBox chkOnline;
        private TextBox txtOnlineHost;
        private TextBox txtOnlineBenutzer;
        private TextBox txtOnlinePasswort;
        private ComboBox cboOnlineSSL;
        private TextBox txtStaatBundesland;
        private TextBox txtPrefixAutonummer;
        private Button btnOK;
        private Button btnAbbrechen;

        public frmOptionen()
        {
            InitializeComponent();
            txtPasswort.Text = Properties.Settings.Default.Passwort;
            chkOnline.Checked = Properties.Settings.Default.Online;
            txtOnlineHost.Text = Properties.Settings.Default.OnlineHost;
            txtOnlineBenutzer.Text = Properties.Settings.Default.OnlineBenutzer;
            txtOnlinePasswort.Text = Properties.Settings.Default.OnlinePasswort;
            // Works only because InitializeComponent filled the list first. A stored value that is
            // none of the three items leaves no selection, and OK then saves an empty string.
            cboOnlineSSL.SelectedItem = Properties.Settings.Default.OnlineSSL;
            txtStaatBundesland.Text = Datastorage.Optionen.StaatBundesland;
            txtPrefixAutonummer.Text = Datastorage.Optionen.PrefixAutonummer;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Passwort = txtPasswort.Text;
            Properties.Settings.Default.Online = chkOnline.Checked;
            // Host and user are trimmed, but both passwords are kept exactly as typed, so leading
            // and trailing spaces count.
            Properties.Settings.Default.OnlineHost = txtOnlineHost.Text.Trim();
            Properties.Settings.Default.OnlineBenutzer = txtOnlineBenutzer.Text.Trim();
            Properties.Settings.Default.OnlinePasswort = txtOnlinePasswort.Text;
            Properties.Settings.Default.OnlineSSL = cboOnlineSSL.Text;
            Properties.Settings.Default.Save();

            Datastorage.Optionen.SetStaatBundesland(txtStaatBundesland.Text.Trim());
            Datastorage.Optionen.SetPrefixAutonummer(txtPrefixAutonummer.Text.Trim());
            Datastorage.EinstellungenSpeichern(Datastorage.WorkPath + "\\quavaro2_settings.xml");

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Legt eine Zeile mit Beschriftung und Eingabefeld an.
        /// </summary>
        private T Zeile<T>(T feld, string beschriftung, int zeile) where T : Control
        {
            // Row n puts the field at y = 15 + 30n and its label 3 pixels lower. Row 7 lands at y
            // = 225, above the buttons at y = 260. TabIndex follows the row, so the tab order runs
            // top to bottom.
            Controls.Add(new Label() { AutoSize = true, Location = new Point(12, 18 + zeile * 30), Text = beschriftung });
            feld.Location = new Point(170, 15 + zeile * 30);
            feld.Size = new Size(220, 20);
            feld.TabIndex = zeile;
            Controls.Add(feld);
            return feld;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            txtPasswort = Zeile(new TextBox() { Name = "txtPasswort", UseSystemPasswordChar = true }, "Passwort der Stationen:", 0);
            txtStaatBundesland = Zeile(new TextBox() { Name = "txtStaatBundesland" }, "Staat/Bundesland:", 1);
            txtPrefixAutonummer = Zeile(new TextBox() { Name = "txtPrefixAutonummer" }, "Präfix der Autonummer:", 2);
            chkOnline = Zeile(new CheckBox() { Name = "chkOnline", Text = "Daten an das Webportal senden" }, "Webportal:", 3);
            txtOnlineHost = Zeile(new TextBox() { Name = "txtOnlineHost" }, "Adresse des Webportals:", 4);
            txtOnlineBenutzer = Zeile(new TextBox() { Name = "txtOnlineBenutzer" }, "Benutzer:", 5);
            txtOnlinePasswort = Zeile(new TextBox() { Name = "txtOnlinePasswort", UseSystemPasswordChar = true }, "Passwort:", 6);
            cboOnlineSSL = Zeile(new ComboBox() { Name = "cboOnlineSSL", DropDownStyle = ComboBoxStyle.DropDownList }, "Verschlüsselung:", 7);
            cboOnlineSSL.Items.AddRange(new object[] { "SSL 3.0", "TLS 1.0", "TLS 1.1 oder TLS 1.2" });
            btnOK = new Button() { Name = "btnOK", Text = "OK", Location = new Point(234, 260), Size = new Size(75, 23), TabIndex = 8 };
            btnOK.Click += btnOK_Click;
            btnAbbrechen = new Button() { Name = "btnAbbrechen", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(315, 260), Size = new Size(75, 23), TabIndex = 9 };
            Controls.Add(btnOK);
            Controls.Add(btnAbbrechen);
            AcceptButton = btnOK;
            CancelButton = btnAbbrechen;
            ClientSize = new Size(405, 295);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmOptionen";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Optionen";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
