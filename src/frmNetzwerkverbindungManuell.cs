/*
 * Dialog that accepts only an IPv4 address and, on OK, leaves it in _IPAdresse for the caller.
 * _IPAdresse stays empty when the user cancels.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace QuavaRo
{
    /// <summary>
    /// Fragt die IPv4-Adresse einer Station ab, mit der sich das Programm von Hand verbinden soll.
    /// </summary>
    public class frmNetzwerkverbindungManuell : Form
    {
        public string _IPAdresse = "";

        private Label lblAdresse;
        private TextBox txtAdresse;
        private Button btnOK;
        private Button btnAbbrechen;

        public frmNetzwerkverbindungManuell()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            IPAddress adresse;
            // TryParse also accepts IPv6, hence the family check. The parsed address is stored in
            // its canonical text form, not as the raw input.
            if (IPAddress.TryParse(txtAdresse.Text.Trim(), out adresse) && adresse.AddressFamily == AddressFamily.InterNetwork)
            {
                _IPAdresse = adresse.ToString();
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Bitte eine gültige IPv4-Adresse eingeben, z. B. 192.168.0.10.", "Manuelle Netzwerkverbindung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void InitializeComponent()
        {
            lblAdresse = new Label();
            txtAdresse = new TextBox();
            btnOK = new Button();
            btnAbbrechen = new Button();
            SuspendLayout();
            lblAdresse.AutoSize = true;
            lblAdresse.Location = new Point(12, 15);
            lblAdresse.Name = "lblAdresse";
            lblAdresse.Text = "IP-Adresse der Station:";
            txtAdresse.Location = new Point(15, 35);
            txtAdresse.Name = "txtAdresse";
            txtAdresse.Size = new Size(260, 20);
            txtAdresse.TabIndex = 0;
            btnOK.Location = new Point(119, 70);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            btnAbbrechen.DialogResult = DialogResult.Cancel;
            btnAbbrechen.Location = new Point(200, 70);
            btnAbbrechen.Name = "btnAbbrechen";
            btnAbbrechen.Size = new Size(75, 23);
            btnAbbrechen.TabIndex = 2;
            btnAbbrechen.Text = "Abbrechen";
            AcceptButton = btnOK;
            CancelButton = btnAbbrechen;
            ClientSize = new Size(290, 105);
            Controls.Add(lblAdresse);
            Controls.Add(txtAdresse);
            Controls.Add(btnOK);
            Controls.Add(btnAbbrechen);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmNetzwerkverbindungManuell";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Manuelle Netzwerkverbindung";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
