/*
 * Dialog that lists Datastorage.IpAdressen and, on OK, writes the chosen address to
 * Datastorage.MulticastHost.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaRo
{
    /// <summary>
    /// Wählt die eigene Adresse, über die der Multicast laufen soll.
    /// </summary>
    public class frmNetzwerkwechselMulticast : Form
    {
        private Label lblNetzwerk;
        private ComboBox cboAdressen;
        private Button btnOK;
        private Button btnAbbrechen;

        public frmNetzwerkwechselMulticast()
        {
            InitializeComponent();
            cboAdressen.Items.AddRange(Datastorage.IpAdressen.ToArray());
            // If the current host is not in the list, nothing is selected. OK then does nothing
            // until the user picks an address, and DropDownList allows no typed value.
            cboAdressen.SelectedItem = Datastorage.MulticastHost;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cboAdressen.SelectedItem == null)
                return;
            Datastorage.MulticastHost = cboAdressen.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            lblNetzwerk = new Label();
            cboAdressen = new ComboBox();
            btnOK = new Button();
            btnAbbrechen = new Button();
            SuspendLayout();
            lblNetzwerk.AutoSize = true;
            lblNetzwerk.Location = new Point(12, 15);
            lblNetzwerk.Name = "lblNetzwerk";
            lblNetzwerk.Text = "Netzwerk (eigene Adresse):";
            cboAdressen.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAdressen.Location = new Point(15, 35);
            cboAdressen.Name = "cboAdressen";
            cboAdressen.Size = new Size(260, 21);
            cboAdressen.TabIndex = 0;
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
            Controls.Add(lblNetzwerk);
            Controls.Add(cboAdressen);
            Controls.Add(btnOK);
            Controls.Add(btnAbbrechen);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmNetzwerkwechselMulticast";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Netzwerk wechseln";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
