/*
 * Tests the station network: a TCP server (NetzwerkServer) that other stations connect to, a
 * NetzwerkClient per connection, and UDP Multicast announcements. Messages are Nachricht objects
 * serialized with BinaryFormatter, encrypted with TripleDES under the MD5 hash of the password and
 * followed by the ASCII marker <ETX>; Verschluesseln and Empfangen reproduce this format so raw
 * sockets can act as another station. Tests either run real sockets on loopback ports and poll
 * with Warten, or call handlers of a main window whose own server listens on port 17230. Each test
 * stops what it started so the fixed ports are free again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuavaRo.Tests
{
    public class NetzwerkTests : TestBasis
    {
        [Fact]
        public void BuchungDesServersErreichtDenClient()
        {
            // The server must report a successful start before the client connects.
            Assert.True(NetzwerkServer.StartServer(17240));
            NetzwerkClient client = new NetzwerkClient();
            try
            {
                client.Connect("127.0.0.1", 17240);
                // Both sides must see the link: the server counts one client and the client
                // reports connected.
                Assert.True(Warten(() => NetzwerkServer.Count == 1 && client.Verbunden));

                Person person = NeuePerson("N1");
                // A message pushed from the server is handled like a local booking, so memory and
                // database both get N1 with its Sammelplatz.
                NetzwerkServer.SendToAllClients(new Nachricht() { Nachrichtentyp = "EingangBuchen", Inhalt = person });
                Assert.True(Warten(() => Datastorage.Personen.ContainsKey("N1")));
                Assert.Equal("NameN1", Datastorage.Personen["N1"].Name);
                Assert.Equal("SP1", Person.DatenbankLadenNachNummer("N1").Eingaenge[0].Sammelplatz);

                // ListeLeeren carries no Inhalt; receiving it clears the list.
                NetzwerkServer.SendToAllClients(new Nachricht() { Nachrichtentyp = "ListeLeeren" });
                Assert.True(Warten(() => Datastorage.Personen.Count == 0));
            }
            finally
            {
                // Disconnect and stop in finally so port 17240 is released even when an assert
                // fails.
                client.Disconnect();
                NetzwerkServer.StopServer();
            }
        }

        [Fact]
        public void AnkuendigungPassiertDenBinderAndereTypenNicht()
        {
            Multicast mc = new Multicast(9050);
            // A string, the announced address, survives the multicast serializer; an ArrayList is
            // rejected on reading and gives null.
            Assert.Equal("10.77.0.2", mc.getObjectWithByteArray(mc.getByteArrayWithObject("10.77.0.2")));
            Assert.Null(mc.getObjectWithByteArray(mc.getByteArrayWithObject(new System.Collections.ArrayList { "x" })));
        }

        [Fact]
        public void EmpfangOhneAngemeldetenHandlerLaeuftWeiter()
        {
            // Runs once with object messages on port 9051 and once with raw ASCII data on port
            // 9052.
            foreach (bool objekte in new[] { true, false })
            {
                Multicast mc = new Multicast(objekte ? 9051 : 9052);
                Assert.True(mc.Verbinden(objekte, ""));
                try
                {
                    using (UdpClient sender = new UdpClient())
                    {
                        byte[] daten = objekte ? mc.getByteArrayWithObject("127.0.0.1") : Encoding.ASCII.GetBytes("127.0.0.1");
                        // This first datagram arrives before any handler is attached; receiving
                        // must go on so the second one, sent after subscribing, is delivered.
                        sender.Send(daten, daten.Length, "127.0.0.1", objekte ? 9051 : 9052);
                        Thread.Sleep(300);
                        string empfangen = null;
                        mc.ObjectEmpfangen += (d, absender) => empfangen = (string)d;
                        mc.DatenEmpfangen += (d, absender) => empfangen = d;
                        sender.Send(daten, daten.Length, "127.0.0.1", objekte ? 9051 : 9052);
                        Assert.True(Warten(() => empfangen == "127.0.0.1"));
                    }
                }
                finally
                {
                    mc.Trennen();
                }
            }
        }

        [Fact]
        public void AngekuendigteStationWirdVerbundenUndVerabschiedet()
        {
            frmMain f = Hauptfenster();
            typeof(frmMain).GetMethod("mc_ObjectEmpfangen", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(f, new object[] { "127.0.0.1", "127.0.0.1:9050" });
            Assert.True(Warten(() => Datastorage.NetzwerkClients.ContainsKey("127.0.0.1") && Datastorage.NetzwerkClients["127.0.0.1"].Verbunden));
            Assert.True(Warten(() => NetzwerkServer.Count == 1));

            // The ping tick refreshes the network label: client count, green background and the
            // addresses in its tooltip.
            Handler(f, "tmrPing_Tick");
            Label netzwerk = Feld<Label>(f, "lblNetzwerk");
            Assert.Equal("Netzwerk (1)", netzwerk.Text);
            Assert.Equal(System.Drawing.Color.Green, netzwerk.BackColor);
            Assert.Contains("127.0.0.1", Feld<ToolTip>(f, "ttIpAdressen").GetToolTip(netzwerk));

            // Stopping the server drops the connection, and the window must remove the client from
            // NetzwerkClients.
            NetzwerkServer.StopServer();
            Assert.True(Warten(() => !Datastorage.NetzwerkClients.ContainsKey("127.0.0.1")));
        }

        [Fact]
        public void ManuelleVerbindungNurMitGueltigerAdresse()
        {
            frmMain f = Hauptfenster();
            using (Dialoge d = new Dialoge(Dialoge.Eingabe("300.1.2.3"), Dialoge.Antwort(DialogResult.OK), Dialoge.Antwort(DialogResult.Cancel)))
            {
                Handler(f, "manuelleNetzwerkverbindungToolStripMenuItem_Click");
                Assert.Equal(3, d.Titel.Count(t => t == "Manuelle Netzwerkverbindung"));
            }
            Assert.Empty(Datastorage.NetzwerkClients);

            using (new Dialoge(Dialoge.Eingabe("127.0.0.1")))
                Handler(f, "manuelleNetzwerkverbindungToolStripMenuItem_Click");
            Assert.True(Warten(() => Datastorage.NetzwerkClients.ContainsKey("127.0.0.1") && Datastorage.NetzwerkClients["127.0.0.1"].Verbunden));
        }

        [Fact]
        public void AnderesPasswortDerStationZeigtDenEntschluesselungsfehler()
        {
            frmMain f = Hauptfenster();
            // Encrypted with another password, the message can't be read: the client sets
            // Entschluesselungsfehler instead of booking Z1, and the next ping tick shows the
            // error label.
            AnDenClient(Verschluesseln(new Nachricht() { Nachrichtentyp = "EingangBuchen", Inhalt = NeuePerson("Z1") }, "anderes Passwort"),
                () => Assert.True(Warten(() => Datastorage.Entschluesselungsfehler)));
            Assert.Empty(Datastorage.Personen);
            Handler(f, "tmrPing_Tick");
            Assert.True(Feld<Label>(f, "lblEntschluesselungsfehler").Visible);
        }

        [Fact]
        public void NachrichtMitFremdemTypLesenWederClientNochServer()
        {
            // Correctly encrypted, but with an ArrayList as Inhalt; client and server must both
            // treat it as unreadable and set the error flag.
            byte[] daten = Verschluesseln(new Nachricht() { Nachrichtentyp = "Personenliste", Inhalt = new System.Collections.ArrayList { NeuePerson("F1") } }, "geheim");
            AnDenClient(daten, () => Assert.True(Warten(() => Datastorage.Entschluesselungsfehler)));

            // Reset so the server side has to set the flag on its own.
            Datastorage.Entschluesselungsfehler = false;
            Assert.True(NetzwerkServer.StartServer(17242));
            try
            {
                using (TcpClient zumServer = new TcpClient("127.0.0.1", 17242))
                {
                    zumServer.GetStream().Write(daten, 0, daten.Length);
                    Assert.True(Warten(() => Datastorage.Entschluesselungsfehler));
                }
            }
            finally
            {
                NetzwerkServer.StopServer();
            }
        }

        [Fact]
        public void UnlesbareZweiteNachrichtImSelbenBlockWiederholtDieErsteNicht()
        {
            Datastorage.EingangBuchen(NeuePerson("W1"));
            Person abfahrt = new Person() { Nummer = "W1", Transportmittel = "RTW" };
            abfahrt.Ausgaenge.Add(new Ausgang() { Ausgangszeit = DateTime.Now.ToString(), Sammelplatz = "SP1" });
            byte[] erste;
            // Beide Nachrichten sollen im selben 1024-Byte-Block beim Client ankommen.
            do
            {
                // Each added character can change the cipher length in 8-byte steps; the loop ends
                // once the first message, marker included, leaves 24 to 1023 bytes free in its
                // 1024-byte block, room for the 21 bytes appended below.
                abfahrt.Merkmale += "x";
                erste = Verschluesseln(new Nachricht() { Nachrichtentyp = "AusgangBuchen", Inhalt = abfahrt }, "geheim");
            } while (erste.Length % 1024 == 0 || erste.Length % 1024 > 1000);
            // 16 zero bytes and a marker form a second message that can't be decrypted.
            AnDenClient(erste.Concat(new byte[16]).Concat(Encoding.ASCII.GetBytes("<ETX>")).ToArray(), () =>
            {
                Assert.True(Warten(() => Datastorage.Personen["W1"].Ausgaenge.Count > 0));
                // After the first AusgangBuchen is applied, a pause and a single Ausgang show that
                // the unreadable second message did not replay the first.
                Thread.Sleep(300);
                Assert.Single(Datastorage.Personen["W1"].Ausgaenge);
            });
        }

        [Fact]
        public void EmpfangeneBuchungEinerBekanntenPersonWirdUebernommenAberNichtZurueckgesendet()
        {
            frmMain f = Hauptfenster();
            using (TcpClient station = AndereStation())
            {
                // Skips all messages up to the initial Personenliste; the local booking of E1 must
                // then reach the station as EingangBuchen.
                Empfangen(station, "Personenliste");
                Datastorage.EingangBuchen(NeuePerson("E1"));
                Empfangen(station, "EingangBuchen");

                // Die andere Station hat einen neuen Vornamen, den Namen nicht (null).
                Person andere = NeuePerson("E1");
                andere.Name = null;
                andere.Vorname = "Neu";
                // Handled as a received message: non-null fields overwrite (Vorname), null ones
                // keep the local value (Name).
                new NetzwerkClient().ProcessData(new Nachricht() { Nachrichtentyp = "EingangBuchen", Inhalt = andere });
                Assert.Equal("Neu", Datastorage.Personen["E1"].Vorname);
                Assert.Equal("NameE1", Datastorage.Personen["E1"].Name);
                Thread.Sleep(300);
                // A received booking must not be sent on: after 300 ms nothing is waiting on the
                // station's socket.
                Assert.False(station.GetStream().DataAvailable);
            }
        }

        [Fact]
        public void PersonLoeschenNachRueckfrageErreichtDieAndereStation()
        {
            frmMain f = Hauptfenster();
            Datastorage.EingangBuchen(NeuePerson("D1"));
            Datastorage.EingangBuchen(NeuePerson("D2"));
            ListView liste = Feld<ListView>(f, "lsvPersonen");
            using (TcpClient station = AndereStation())
            {
                liste.Items["D1"].Selected = true;
                System.ComponentModel.CancelEventArgs oeffnen = new System.ComponentModel.CancelEventArgs();
                // With D1 selected the context menu must open, not be cancelled.
                Handler(f, "cmsPersonenliste_Opening", oeffnen);
                Assert.False(oeffnen.Cancel);
                // Cancel at the confirmation keeps D1 in view and database.
                using (new Dialoge(Dialoge.Antwort(DialogResult.Cancel)))
                    Handler(f, "löschenToolStripMenuItem_Click");
                Assert.True(liste.Items.ContainsKey("D1"));
                Assert.False(Person.DatenbankLadenNachNummer("D1").Geloescht);

                // OK deletes: D1 leaves the view, the total drops to 1, the row is flagged
                // Geloescht and the change reaches the other station as Aktualisieren.
                using (new Dialoge(Dialoge.Antwort(DialogResult.OK)))
                    Handler(f, "löschenToolStripMenuItem_Click");
                Assert.False(liste.Items.ContainsKey("D1"));
                Assert.Equal("1", Feld<Label>(f, "lblStatusGesamt").Text);
                Assert.True(Person.DatenbankLadenNachNummer("D1").Geloescht);
                Person empfangen = (Person)Empfangen(station, "Aktualisieren").Inhalt;
                Assert.Equal("D1", empfangen.Nummer);
                Assert.True(empfangen.Geloescht);
            }
        }

        [Fact]
        public void AutonummerDerStationZaehltBeiDerAnderenWeiter()
        {
            frmMain f = Hauptfenster();
            // The window's server must be up before another client connects to port 17230.
            Assert.True(Warten(() => NetzwerkServer.GetServerAktiv));
            NetzwerkClient andere = new NetzwerkClient();
            int weiter = 0;
            andere.AutonummerChanged += nummer => weiter = nummer;
            try
            {
                andere.Connect("127.0.0.1", 17230);
                Assert.True(Warten(() => NetzwerkServer.Count == 1));
                // With automatic numbering on, saving an entry sends the next number; starting
                // from Autonummer 1 set by TestBasis, the other station must see 2.
                Feld<CheckBox>(f, "chkAutonummer").Checked = true;
                Handler(f, "chkAutonummer_Click");
                Handler(f, "btnEingangSpeichern_Click");
                Assert.True(Warten(() => weiter == 2));
            }
            finally
            {
                andere.Disconnect();
            }
        }

        [Fact]
        public void DatenabgleichBringtFruehereBuchungenZurNeuVerbundenenStation()
        {
            frmMain f = Hauptfenster();
            Datastorage.EingangBuchen(NeuePerson("V1"));
            // V1 is booked in and out before the station connects.
            Datastorage.AusgangBuchen(new Person() { Nummer = "V1" });
            using (TcpClient station = AndereStation())
            {
                Empfangen(station, "Personenliste");
                // The sync tick sends the whole list again, and it must include V1.
                Handler(f, "tmrDatenabgleich_Tick");
                List<Person> liste = (List<Person>)Empfangen(station, "Personenliste").Inhalt;
                Assert.Contains(liste, p => p.Nummer == "V1");

                // Die empfangende Station mit eigener Datenbank verarbeitet die Liste wie NetzwerkClient.ProcessData.
                Datastorage.WorkPath = Path.Combine(Ordner, "Station2");
                DatabaseApi.DatenbankAnlegen();
                Datastorage.Personen.Clear();
                // Stored into the empty second database, V1 must come with exactly one entry and
                // one exit.
                Datastorage.Personenliste(liste, false);
                Person gespeichert = Person.DatenbankLadenNachNummer("V1");
                Assert.Single(gespeichert.Eingaenge);
                Assert.Single(gespeichert.Ausgaenge);
            }
        }

        /// <summary>
        /// Eine Station, mit der sich ein NetzwerkClient verbunden hat, sendet ihm die Daten; pruefen läuft, solange die Verbindung steht.
        /// </summary>
        private static void AnDenClient(byte[] daten, Action pruefen)
        {
            // The helper plays the station on loopback port 17241 and the client connects to it.
            TcpListener station = new TcpListener(IPAddress.Loopback, 17241);
            station.Start();
            NetzwerkClient client = new NetzwerkClient();
            try
            {
                client.Connect("127.0.0.1", 17241);
                // Blocks until the client's connect is accepted.
                using (TcpClient verbindung = station.AcceptTcpClient())
                {
                    verbindung.GetStream().Write(daten, 0, daten.Length);
                    pruefen();
                }
            }
            finally
            {
                // In finally so port 17241 is free for the next test.
                client.Disconnect();
                station.Stop();
            }
        }

        /// <summary>
        /// Eine andere Station, die sich mit dem Server des Hauptfensters verbindet.
        /// </summary>
        private static TcpClient AndereStation()
        {
            Assert.True(Warten(() => NetzwerkServer.GetServerAktiv));
            TcpClient station = new TcpClient("127.0.0.1", 17230);
            // A 10-second read timeout makes Empfangen fail with an exception instead of blocking
            // forever when no message comes.
            station.GetStream().ReadTimeout = 10000;
            // Waits until the server has registered this connection.
            Assert.True(Warten(() => NetzwerkServer.Count == 1));
            return station;
        }

        /// <summary>
        /// Liest bis zur nächsten Nachricht des Typs und entschlüsselt sie, wie eine Station mit dem Passwort es tut.
        /// </summary>
        private static Nachricht Empfangen(TcpClient station, string typ)
        {
            List<byte> puffer = new List<byte>();
            byte[] block = new byte[65536];
            while (true)
            {
                // Looks for the marker in the bytes read so far; if none is there yet, more is
                // read.
                int ende = Encoding.ASCII.GetString(puffer.ToArray()).IndexOf("<ETX>");
                if (ende < 0)
                {
                    // Read returns how many bytes arrived; Take copies just those.
                    puffer.AddRange(block.Take(station.GetStream().Read(block, 0, block.Length)));
                    continue;
                }
                // The bytes before the marker are one encrypted message, decrypted with the
                // current password setting.
                using (CryptoStream crypt = new CryptoStream(new MemoryStream(puffer.Take(ende).ToArray()), Des(Properties.Settings.Default.Passwort).CreateDecryptor(), CryptoStreamMode.Read))
                {
                    // Drops the message and its 5-byte marker so the next round finds the
                    // following message; messages of other types are skipped.
                    puffer.RemoveRange(0, ende + 5);
                    Nachricht nachricht = (Nachricht)new BinaryFormatter().Deserialize(crypt);
                    if (nachricht.Nachrichtentyp == typ)
                        return nachricht;
                }
            }
        }

        /// <summary>
        /// Nachricht so verpackt, wie eine Station mit dem angegebenen Passwort sie sendet.
        /// </summary>
        private static byte[] Verschluesseln(Nachricht nachricht, string passwort)
        {
            MemoryStream puffer = new MemoryStream();
            // Disposing the CryptoStream writes the final padded block into puffer, which ToArray
            // still reads afterwards.
            using (CryptoStream crypt = new CryptoStream(puffer, Des(passwort).CreateEncryptor(), CryptoStreamMode.Write))
                new BinaryFormatter().Serialize(crypt, nachricht);
            return puffer.ToArray().Concat(Encoding.ASCII.GetBytes("<ETX>")).ToArray();
        }

        private static TripleDESCryptoServiceProvider Des(string passwort)
        {
            // TripleDES in ECB mode with PKCS7 padding; the key is the 16-byte MD5 hash of the
            // UTF-8 password, so equal passwords give equal keys.
            return new TripleDESCryptoServiceProvider() { Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7, Key = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(passwort)) };
        }
    }
}
