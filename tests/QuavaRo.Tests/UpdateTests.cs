/*
 * Checks the update dialog against a local Python update server that uses a new self-signed
 * certificate. The first check offers a newer version and downloads the served file to a chosen
 * path. A second server announcing the program's own version must lead to the message that the
 * program is current. Dispose resets certificate checking and stops any server still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace QuavaRo.Tests
{
    public class UpdateTests : TestBasis
    {
        /// <summary>
        /// Kept so the test and Dispose can stop the running server.
        /// </summary>
        private Process server;

        /// <summary>
        /// Startet stubs/update_server.py mit einem frischen selbst signierten Zertifikat; der Test
        /// nimmt das Zertifikat an, wie es die Station nach cert-sync tut.
        /// </summary>
        private void UpdateServer(string version)
        {
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));
            // Creates a key and a certificate valid for one day in Ordner; WaitForExit ensures
            // both files exist before the server starts.
            Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=updates.example -keyout \"" + Ordner + "/key.pem\" -out \"" + Ordner + "/cert.pem\"")
                { UseShellExecute = false, RedirectStandardError = true }).WaitForExit();
            File.WriteAllText(Path.Combine(Ordner, "setup.exe"), "neue Version");
            server = Process.Start(new ProcessStartInfo("python3", "\"" + stubs + "/update_server.py\" --version " + version + " --datei \"" + Ordner + "/setup.exe\" --zertifikat \"" + Ordner + "/cert.pem\" --schluessel \"" + Ordner + "/key.pem\"")
                { UseShellExecute = false });
            // Accepts every server certificate in the process until Dispose resets it.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, k, e) => true;
            // Waits until port 443 accepts a TCP connection.
            Assert.True(Warten(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", 443).Close(); return true; } catch (Exception) { return false; } }));
        }

        private frmUpdate Pruefen()
        {
            frmUpdate f = new frmUpdate();
            f.Show();
            // The check is done when the status names the program or the close button is shown.
            Warten(() => Feld<Label>(f, "lblStatus").Text.Contains("QuavaRo") || Feld<Button>(f, "btnSchliessen").Visible);
            return f;
        }

        [Fact]
        public void NeuereVersionWirdAngebotenUndGeladenGleicheNicht()
        {
            UpdateServer("99.0.0.0");
            frmUpdate f = Pruefen();
            Assert.StartsWith("QuavaRo 99.0.0.0 ist verfügbar.", Feld<Label>(f, "lblStatus").Text);
            string ziel = Path.Combine(Ordner, "SetupQuavaRo.exe");
            // Dialoge.Eingabe supplies the target path to the save dialog.
            using (new Dialoge(Dialoge.Eingabe(ziel)))
                Handler(f, "btnInstallieren_Click");
            Assert.True(Warten(() => Feld<Label>(f, "lblStatus").Text == "Download abgeschlossen"));
            // The downloaded file must match the setup.exe the server was given.
            Assert.Equal("neue Version", File.ReadAllText(ziel));
            f.Close();
            // Stops the first server so port 443 is free for the second one.
            server.Kill();
            server.WaitForExit();

            UpdateServer(Datastorage.Version.ToString());
            f = Pruefen();
            Assert.EndsWith("ist die aktuellste Version.", Feld<Label>(f, "lblStatus").Text);
            f.Close();
        }

        public override void Dispose()
        {
            // Resets certificate checking so later tests validate certificates again.
            ServicePointManager.ServerCertificateValidationCallback = null;
            if (server != null && !server.HasExited)
                server.Kill();
            base.Dispose();
        }
    }
}
