/*
 * Checks whether a newer program version is published online and, if so, lets the user download
 * and start the setup program. When the form loads, a timer fires once after 800 ms and runs
 * Check. Check reads a version string from a web address, compares it with the running assembly's
 * version and shows the matching button. The download button asks for a target path, saves it in
 * Dateiname, and downloads the setup program asynchronously with progress updates. After a
 * successful download, the close button starts that file and exits the application; CheckVersion
 * repeats the comparison without touching the controls and only raises NeueVersionGefunden.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

namespace QuavaRo {
    public class frmUpdate : Form {
        /// <summary>
        /// True only after a download completes without error or cancellation; btnSchliessen_Click
        /// uses it to choose between launching the setup and closing the form.
        /// </summary>
        private bool NeueVersionVorhanden;
        /// <summary>
        /// Starts as the default file name and is replaced by the full path chosen in the save
        /// dialog; the failure handler deletes this path and btnSchliessen_Click launches it.
        /// </summary>
        private string Dateiname;
        /// <summary>
        /// Set to true by Check when the remote version is newer; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool _NeueVersionOnline;
        private string URL_Version;
        private string RemoteFile;
        private System.ComponentModel.IContainer components;
        private Button btnSchliessen;
        private Button btnInstallieren;
        private Label lblStatus;
        private ProgressBar pgbStatus;
        private Button btnAktion;
        private Timer tmrWait;
        private SaveFileDialog sfdUpdate;
        internal delegate void NeueVersionGefundenHandler();

        internal event NeueVersionGefundenHandler NeueVersionGefunden;
        /// <summary>
        /// The null check means that raising the event with no subscribers does nothing.
        /// </summary>
        protected void OnNeueVersionGefunden() {
            if(NeueVersionGefunden != null) {
                NeueVersionGefunden();
            }
        }

        public frmUpdate() {
            InitializeComponent();
            Dateiname = "SetupQuavaRo.exe";
            URL_Version = @"https://updates.example/quavaro/app/version_setup.html";
            RemoteFile = @"https://updates.example/quavaro/app/SetupQuavaRo.exe";
        }

        private void btnAktion_Click(object sender, EventArgs e) {
            Check();
        }

        /// <summary>
        /// Runs synchronously on the UI thread, so the form does not respond until the request
        /// returns. Every branch hides btnAktion, so each form instance checks only once.
        /// </summary>
        private void Check() {
            String versionText = "";

            lblStatus.Text = "Prüfe auf neue Version...";
            pgbStatus.Style = ProgressBarStyle.Marquee;
            pgbStatus.Visible = true;
            btnAktion.Enabled = false;

            try {
                // These ServicePointManager settings are process-wide and also apply to later
                // requests elsewhere in the application.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3
                            | SecurityProtocolType.Tls
                            | SecurityProtocolType.Tls11
                            | SecurityProtocolType.Tls12;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL_Version);
                request.Method = "GET";
                request.MediaType = "HTTP/1.1";
                
                using (StreamReader sr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream(), Encoding.UTF8)) {
                    versionText = sr.ReadToEnd();
                }

                Version versionOnline = new Version(versionText);
                Version versionLokal = Assembly.GetExecutingAssembly().GetName().Version;

                if(versionOnline > versionLokal) {
                    _NeueVersionOnline = true;
                    pgbStatus.Visible = false;
                    lblStatus.Text = "QuavaRo " + versionText + " ist verfügbar. Sie benutzen QuavaRo " + versionLokal.ToString() + ".";
                    btnAktion.Visible = false;
                    btnInstallieren.Visible = true;
                } else {
                    pgbStatus.Visible = false;
                    lblStatus.Text = "QuavaRo " + versionLokal.ToString() + " ist die aktuellste Version.";
                    btnAktion.Visible = false;
                    btnSchliessen.Text = "Schließen";
                    btnSchliessen.Visible = true;
                }
            } catch(Exception myException) {
                Logging.Error("frmUpdate", "Check", myException.ToString());
                pgbStatus.Visible = false;
                lblStatus.Text = myException.Message;
                btnAktion.Visible = false;
                btnSchliessen.Visible = true;
            }
        }

        /// <summary>
        /// Skips all UI updates, so it can run without this form being shown. Errors are only
        /// logged, and a newer version is reported only through the event.
        /// </summary>
        internal void CheckVersion() {
            String versionText = "";

            try {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3
                            | SecurityProtocolType.Tls
                            | SecurityProtocolType.Tls11
                            | SecurityProtocolType.Tls12;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL_Version);
                request.Method = "GET";
                request.MediaType = "HTTP/1.1";

                using (StreamReader sr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream(), Encoding.UTF8)) {
                    versionText = sr.ReadToEnd();
                }

                Version versionOnline = new Version(versionText);
                Version versionLokal = Assembly.GetExecutingAssembly().GetName().Version;

                if(versionOnline > versionLokal) {
                    OnNeueVersionGefunden();
                }
            } catch(Exception myException) {
                Logging.Error("frmUpdate", "CheckVersion", myException.ToString());
            }
        }

        private void btnInstallieren_Click(object sender, EventArgs e) {
            // Pre-fills the dialog with the current Dateiname. Cancelling the dialog leaves the
            // form unchanged.
            sfdUpdate.FileName = Dateiname;
            if(sfdUpdate.ShowDialog() == DialogResult.OK) {
                Dateiname = sfdUpdate.FileName;

                lblStatus.Text = "Datei wird heruntergeladen...";
                btnInstallieren.Enabled = false;
                pgbStatus.Style = ProgressBarStyle.Continuous;
                pgbStatus.Minimum = 0;
                pgbStatus.Maximum = 100;
                pgbStatus.Value = 0;
                pgbStatus.Visible = true;

                try {
                    using (var webClient = new WebClient()) {
                        // The handlers are attached before DownloadFileAsync starts, so progress
                        // and completion reach this form.
                        webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
                        webClient.DownloadFileAsync(new Uri(RemoteFile), sfdUpdate.FileName);
                    }
                } catch (Exception myException) {
                    Logging.Error("frmUpdate", "Installieren", myException.ToString());
                }
            }
        }

        void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            // ProgressPercentage runs from 0 to 100, which matches the Minimum and Maximum set
            // before the download.
            pgbStatus.Value = e.ProgressPercentage;
        }

        void webClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
            // After a cancelled or failed download, the partial file is deleted. A failed delete
            // is only logged, so the controls are still reset and the user sees the error text.
            if (e.Cancelled || e.Error != null) {
                if (e.Error != null) {
                    Logging.Error("frmUpdate", "Installieren", e.Error.ToString());
                }
                try {
                    if (File.Exists(Dateiname)) {
                        File.Delete(Dateiname);
                    }
                } catch (Exception deleteException) {
                    Logging.Error("frmUpdate", "Installieren", deleteException.ToString());
                }
                NeueVersionVorhanden = false;
                pgbStatus.Visible = false;
                lblStatus.Text = e.Error != null ? e.Error.Message : "Download abgebrochen";
                btnInstallieren.Enabled = false;
                btnInstallieren.Visible = false;
                btnSchliessen.Text = "Schließen";
                btnSchliessen.Visible = true;
                return;
            }

            // Switching the close button's label and the flag makes its next click launch the
            // downloaded file instead of closing the form.
            NeueVersionVorhanden = true;
            lblStatus.Text = "Download abgeschlossen";
            btnInstallieren.Enabled = false;
            btnInstallieren.Visible = false;
            btnSchliessen.Text = "Installieren und neu starten";
            btnSchliessen.Visible = true;
        }

        private void btnSchliessen_Click(object sender, EventArgs e) {
            if (NeueVersionVorhanden) {
                OperatingSystem os = Environment.OSVersion;
                System.Diagnostics.ProcessStartInfo startInfo;

                if (os.Platform == PlatformID.Win32NT) {
                    if (os.Version.Major >= 6) {
                        startInfo = new System.Diagnostics.ProcessStartInfo(Dateiname);
                        startInfo.Verb = "runas";
                    } else {
                        startInfo = new System.Diagnostics.ProcessStartInfo(Dateiname);
                    }
                } else {
                    startInfo = new System.Diagnostics.ProcessStartInfo(Dateiname);
                }

                try {
                    // The application exits only after Start returns. If Start throws, the exit is
                    // skipped and the message is shown instead.
                    System.Diagnostics.Process.Start(Dateiname);
                    Application.Exit();
                } catch (Exception myException) {
                    MessageBox.Show(myException.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } else {
                Close();
            }
        }

        private void frmUpdate_Load(object sender, EventArgs e) {
            // Starting the check from the timer lets the form appear before the blocking request
            // begins.
            tmrWait.Enabled = true;
        }

        private void tmrWait_Tick(object sender, EventArgs e) {
            // The timer is disabled first so this handler runs only once.
            tmrWait.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;
            lblStatus.Text = "Prüfe Update...";
            // Refresh paints the new status text immediately, because Check blocks message
            // processing until it finishes.
            Refresh();
            Check();
            Cursor.Current = Cursors.Default;
        }

        protected override void Dispose(bool disposing) {
            // Disposing components also disposes tmrWait, which was created inside that container.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnSchliessen, btnInstallieren and btnAktion share the same location and size. The code
        /// toggles their Visible flags so that only one of them shows at a time.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            btnSchliessen = new Button();
            btnInstallieren = new Button();
            lblStatus = new Label();
            pgbStatus = new ProgressBar();
            btnAktion = new Button();
            tmrWait = new Timer(components);
            sfdUpdate = new SaveFileDialog();
            SuspendLayout();
            // 
            // btnSchliessen
            // 
            btnSchliessen.Location = new Point(100, 123);
            btnSchliessen.Margin = new Padding(4, 5, 4, 5);
            btnSchliessen.Name = "btnSchliessen";
            btnSchliessen.Size = new Size(248, 35);
            btnSchliessen.TabIndex = 9;
            btnSchliessen.Text = "Schließen";
            btnSchliessen.UseVisualStyleBackColor = true;
            btnSchliessen.Visible = false;
            btnSchliessen.Click += new EventHandler(btnSchliessen_Click);
            // 
            // btnInstallieren
            // 
            btnInstallieren.Location = new Point(100, 123);
            btnInstallieren.Margin = new Padding(4, 5, 4, 5);
            btnInstallieren.Name = "btnInstallieren";
            btnInstallieren.Size = new Size(248, 35);
            btnInstallieren.TabIndex = 8;
            btnInstallieren.Text = "Herunterladen";
            btnInstallieren.UseVisualStyleBackColor = true;
            btnInstallieren.Visible = false;
            btnInstallieren.Click += new EventHandler(btnInstallieren_Click);
            // 
            // lblStatus
            // 
            lblStatus.Location = new Point(18, 12);
            lblStatus.Margin = new Padding(4, 0, 4, 0);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(412, 49);
            lblStatus.TabIndex = 7;
            lblStatus.TextAlign = ContentAlignment.TopCenter;
            // 
            // pgbStatus
            // 
            pgbStatus.Location = new Point(18, 74);
            pgbStatus.Margin = new Padding(4, 5, 4, 5);
            pgbStatus.MarqueeAnimationSpeed = 400;
            pgbStatus.Name = "pgbStatus";
            pgbStatus.Size = new Size(412, 35);
            pgbStatus.Style = ProgressBarStyle.Marquee;
            pgbStatus.TabIndex = 6;
            pgbStatus.Visible = false;
            // 
            // btnAktion
            // 
            btnAktion.Location = new Point(100, 123);
            btnAktion.Margin = new Padding(4, 5, 4, 5);
            btnAktion.Name = "btnAktion";
            btnAktion.Size = new Size(248, 35);
            btnAktion.TabIndex = 5;
            btnAktion.Text = "Nach Aktualisierungen suchen";
            btnAktion.UseVisualStyleBackColor = true;
            btnAktion.Click += new EventHandler(btnAktion_Click);
            // 
            // tmrWait
            // 
            tmrWait.Interval = 800;
            tmrWait.Tick += new EventHandler(tmrWait_Tick);
            // 
            // sfdUpdate
            // 
            sfdUpdate.FileName = "SetupQuavaRo.exe";
            sfdUpdate.Filter = "EXE-Dateien|*.exe|Alle Dateien|*.*";
            sfdUpdate.Title = "Zielverzeichnis";
            // 
            // frmUpdate
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(448, 175);
            Controls.Add(btnSchliessen);
            Controls.Add(btnInstallieren);
            Controls.Add(lblStatus);
            Controls.Add(pgbStatus);
            Controls.Add(btnAktion);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            Name = "frmUpdate";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update";
            Load += new EventHandler(frmUpdate_Load);
            ResumeLayout(false);
        }
    }
}
