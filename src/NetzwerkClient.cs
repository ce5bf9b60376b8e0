/*
 * Runs a TCP client that connects asynchronously, exchanges encrypted, serialized Nachricht
 * objects with a server, and hands received messages to Datastorage. Connect starts BeginConnect;
 * ConnectCallback then starts a 10-second keep-alive timer and the receive loop (WaitForData and
 * OnDataReceived re-arming each other). Received bytes pile up in byteList until an "<ETX>" marker
 * appears; each chunk before a marker is Triple DES decrypted with a key derived from the
 * configured password, deserialized and passed to ProcessData. Send does the reverse and appends
 * the marker. Connect, receive, send and keep-alive failures end in OnConnectionClosed, which
 * stops the timer and raises ConnectionClosed.
 */
namespace QuavaRo
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;
    using System.Timers;
    using System.Windows.Forms;

    public class NetzwerkClient
    {
        private byte[] m_DataBuffer = new byte[10];
        /// <summary>
        /// Holds the pending receive started by WaitForData; it is reassigned on every new receive.
        /// </summary>
        private IAsyncResult m_asynResult;
        /// <summary>
        /// Created once on the first WaitForData call and reused for every later BeginReceive.
        /// </summary>
        public AsyncCallback pfnCallBack;
        public Socket m_socClient;
        private const int BUFFER_SIZE = 100;
        private int MessageSize;
        private bool HasMessageSize;
        private List<byte> MessageSizeTemp = new List<byte>();
        /// <summary>
        /// Received bytes not yet split into messages; bytes after the last "&lt;ETX&gt;" marker
        /// stay here until the next receive completes them.
        /// </summary>
        private List<byte> byteList = new List<byte>();
        /// <summary>
        /// ASCII view of byteList, used to find "&lt;ETX&gt;" marker positions.
        /// </summary>
        private string Temp = "";
        public bool Verbunden;
        private System.Timers.Timer tmrTTL;
        /// <summary>
        /// Shared by Send and OnDataReceived, so both directions deserialize and serialize through
        /// the same ErlaubteTypenBinder.
        /// </summary>
        private BinaryFormatter formatter = new BinaryFormatter() { Binder = new Multicast.ErlaubteTypenBinder() };
        /// <summary>
        /// Set by Connect and used as the endpoint reported by ConnectionClosed for connect, send
        /// and keep-alive failures; the receive path reports the remote address instead.
        /// </summary>
        private string ServerIP = "";
        private char ETX = (char)3;

        public class Verbindungsdaten
        {
            public int Port;
            public string IpAdresse = "";
        }

        public delegate void AutonummerHandler(int Autonummer);
        public delegate void ConnectionClosedHandler(string IPEndpoint);

        public event ConnectionClosedHandler ConnectionClosed;
        public event AutonummerHandler AutonummerChanged;

        /// <summary>
        /// Stopping the timer here keeps the keep-alive from repeatedly sending over a dead socket.
        /// A single failure can reach this method from several paths, so subscribers may see more
        /// than one call.
        /// </summary>
        protected void OnConnectionClosed(string IPEndpoint)
        {
            Logging.Debug("NetzwerkClient", "OnConnectionClosed", IPEndpoint);

            try
            {
                if (tmrTTL != null) tmrTTL.Enabled = false;
            }
            catch (Exception) { }

            if (ConnectionClosed != null) ConnectionClosed(IPEndpoint);
        }

        protected void OnAutonummerChanged(int Autonummer)
        {
            if (AutonummerChanged != null)
                AutonummerChanged(Autonummer);
        }

        public NetzwerkClient() { }

        /// <summary>
        /// Returns the first IPv4 address of the local host, or an empty string if there is none;
        /// Send stamps it into Nachricht.Sender.
        /// </summary>
        public string GetIPAddress()
        {
            string LocalIP = "";
            foreach (IPAddress IP in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (IP.AddressFamily == AddressFamily.InterNetwork)
                {
                    LocalIP = IP.ToString();
                    break;
                }
            }
            return LocalIP;
        }

        /// <summary>
        /// Takes a single object so it can serve as a thread-start or state callback; an argument
        /// that is not a Verbindungsdaten throws InvalidCastException.
        /// </summary>
        public void Connect(object verbindungsdaten)
        {
            Connect(((Verbindungsdaten)verbindungsdaten).IpAdresse, ((Verbindungsdaten)verbindungsdaten).Port);
        }

        /// <summary>
        /// Returns right after starting BeginConnect, so the result is whatever Verbunden holds at
        /// that moment; on a first call it is typically still false, and success is only known once
        /// ConnectCallback has run.
        /// </summary>
        public bool Connect(string IpAddress, int Port)
        {
            try
            {
                ServerIP = IpAddress;
                Logging.Debug("NetzwerkClient", "Connect", "Verbindung zu " + IpAddress + ":" + Port.ToString() + " wird hergestellt.");
                m_socClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                //Use BeginConnect to connect to the remote host.
                IPEndPoint ep = new IPEndPoint((IPAddress.Parse(IpAddress)).Address, Port);
                m_socClient.BeginConnect(ep, new AsyncCallback(ConnectCallback), m_socClient);
            }
            catch (SocketException ex)
            {
                Logging.Debug("NetzwerkClient", "Connect", ex.ToString());
                OnConnectionClosed(IpAddress);
            }
            return Verbunden;
        }

        /// <summary>
        /// Finishes the connect, then starts the keep-alive timer and the first receive; any
        /// failure here, including a refused connection surfacing in EndConnect, goes to
        /// OnConnectionClosed with ServerIP.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                //Retrieve the socket from the state object
                Socket handler = (Socket) ar.AsyncState;
                //Complete the connection
                handler.EndConnect(ar);

                Verbunden = true;
                
                // 
                // tmrTTL
                // 
                this.tmrTTL = new System.Timers.Timer();
                // Every 10000 ms tmrTTL_Elapsed sends an empty packet so a broken connection
                // surfaces as a send error.
                this.tmrTTL.Interval = 10000;
                this.tmrTTL.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrTTL_Elapsed);

                tmrTTL.Enabled = true;

                Logging.Debug("NetzwerkClient", "Connect", "Verbindung zu " + handler.RemoteEndPoint.ToString() + " hergestellt.");
                
                WaitForData();
            }
            catch (Exception ex)
            {
                OnConnectionClosed(ServerIP);
                Logging.Error("NetzwerkClient", "ConnectCallback", ex.ToString());
            }
        }

        /// <summary>
        /// Runs on a timer thread. A failure in BeginSend is caught here, and one in EndSend is
        /// caught in SendCallback; both lead to OnConnectionClosed.
        /// </summary>
        private void tmrTTL_Elapsed(object sender, ElapsedEventArgs e)
        {
            byte[] send = new byte[0];
            try
            {
                m_socClient.BeginSend(send, 0, send.Length, SocketFlags.None, new AsyncCallback(SendCallback), m_socClient);
            }
            catch (Exception)
            {
                OnConnectionClosed(ServerIP);
            }
        }

        #region Warten auf Daten

        /// <summary>
        /// Starts one asynchronous receive into a new SocketPacket buffer; OnDataReceived calls
        /// this again after each chunk, which keeps the loop going.
        /// </summary>
        private void WaitForData()
        {
            try
            {
                if (pfnCallBack == null)
                {
                    pfnCallBack = new AsyncCallback(OnDataReceived);
                }
                SocketPacket theSocPkt = new SocketPacket();
                theSocPkt.socket = m_socClient;
                //Start listening to the data asynchronously
                m_asynResult = m_socClient.BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length, SocketFlags.Partial, pfnCallBack, theSocPkt);
            }
            catch (SocketException ex)
            {
                Logging.Debug("NetzwerkClient", "WaitForData", ex.ToString());
                Verbunden = false;
                OnConnectionClosed(ServerIP);
            }
        }

        /// <summary>
        /// Completes one receive, frames the buffered bytes at "&lt;ETX&gt;" markers, decrypts and
        /// dispatches each complete message, then re-arms the receive. None of the catch branches
        /// call WaitForData, so receiving stops after any exception.
        /// </summary>
        public void OnDataReceived(IAsyncResult asyn)
            {
                string connectingIP = "";
            int iRx = 0;
            try
            {
                iRx = 0;
                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;
                Nachricht nachricht = new Nachricht();
                byte[] temp = new byte[1];

                connectingIP = theSockId.socket.RemoteEndPoint.ToString();
                connectingIP = connectingIP.Substring(0, connectingIP.IndexOf(":"));

                    iRx = theSockId.socket.EndReceive(asyn);
                    // Zero bytes means the peer closed the connection in an orderly way, so the
                    // socket is shut down and closed without re-arming the receive.
                    if (iRx == 0)
                    {
                        Logging.Debug("NetzwerkClient", "OnDataReceived [1]", "Netzwerkverbindung wurde geschlossen.");
                        if (theSockId.socket != null)
                        {
                            try
                            {
                                theSockId.socket.Shutdown(SocketShutdown.Both);
                            }
                            catch (Exception h) { }
                            try
                            {
                                theSockId.socket.Close();
                            }
                            catch (Exception h) { }

                            Verbunden = false;
                            OnConnectionClosed(connectingIP);
                        }
                        return;
                    }

                    temp = new byte[iRx];
                    Array.Copy(theSockId.dataBuffer, temp, iRx);

                    byteList.AddRange(temp);
                    // ASCII decoding yields one character per byte, so character indexes found in
                    // the string match byte positions in byteList.
                    if (Encoding.ASCII.GetString(byteList.ToArray()).Contains("<ETX>"))
                    {
                        Temp = Encoding.ASCII.GetString(byteList.ToArray());
                        while (Temp.Contains("<ETX>"))
                        {
                            nachricht = null;
                            temp = new byte[Temp.IndexOf("<ETX>")];
                            byteList.CopyTo(0, temp, 0, Encoding.ASCII.GetString(byteList.ToArray()).IndexOf("<ETX>"));
                            // Example: 20 buffered bytes with the marker at index 12 give temp
                            // bytes 0..11 and a remainder of 20 - 12 - 5 = 3 bytes, copied from
                            // index 17 onward; the 5 skips the marker itself.
                            byte[] remainingBytes = new byte[Temp.Length - Temp.IndexOf("<ETX>") - 5];
                            byteList.CopyTo(Encoding.ASCII.GetString(byteList.ToArray()).IndexOf("<ETX>") + 5, remainingBytes, 0, Encoding.ASCII.GetString(byteList.ToArray()).Length - Encoding.ASCII.GetString(byteList.ToArray()).IndexOf("<ETX>") - 5);

                            // ==== BEGINN Entschluesselung Daten =============================
                            try
                            {
                                //encryption key
                                TripleDESCryptoServiceProvider tdsEncryption = new TripleDESCryptoServiceProvider();
                                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                                UTF8Encoding ue = new UTF8Encoding();
                                // The key must be derived exactly as in Send: MD5 of the UTF-8
                                // password, giving a 16-byte Triple DES key, with ECB mode and
                                // PKCS7 padding on both sides.
                                byte[] bytKey =md5.ComputeHash(ue.GetBytes(QuavaRo.Properties.Settings.Default.Passwort));
                                tdsEncryption.Key = bytKey;
                                tdsEncryption.Mode = CipherMode.ECB;
                                tdsEncryption.Padding = PaddingMode.PKCS7;

                                using (var crypt = new CryptoStream(new MemoryStream(temp), tdsEncryption.CreateDecryptor(), CryptoStreamMode.Read))
                                {
                                    try
                                    {
                                        nachricht = (Nachricht)formatter.Deserialize(crypt);
                                        Datastorage.Entschluesselungsfehler = false;
                                    }
                                    catch (System.Runtime.Serialization.SerializationException ex)
                                    {
                                        // A chunk that fails to deserialize leaves nachricht null,
                                        // so it is dropped and only this flag records the failure.
                                        Datastorage.Entschluesselungsfehler = true;
                                    }
                                    crypt.Close();
                                }
                            }
                            catch (CryptographicException ex3)
                            {
                                Logging.Debug("NetzwerkClient", "OnDataReceived [3]", ex3.ToString());
                            }
                            // ==== ENDE Entschluesselung Daten =============================
                            byteList.Clear();
                            // The remainder replaces the buffer before ProcessData runs, so the
                            // while loop continues with any further complete messages in the same
                            // receive.
                            byteList.AddRange(remainingBytes);
                            Temp = Encoding.ASCII.GetString(remainingBytes);
                            if (nachricht != null)
                                ProcessData(nachricht);
                        }
                    }
                    WaitForData();
            }
            catch (System.Text.DecoderFallbackException ex)
            {
                // Logs the undecodable bytes as hex, then discards all buffered data and resets
                // the framing state.
                string hexValue1 = string.Empty;
                foreach (byte b in ex.BytesUnknown)
                {
                    hexValue1 += string.Format("0x{0:X2} ", b);
                }
                
                Logging.Error("NetzwerkClient", "OnDataReceived [4]", hexValue1 + "\n" + ex.ToString());
                byteList.Clear();
                MessageSize = 0;
                MessageSizeTemp.Clear();
                HasMessageSize = false;
            }
            catch (ObjectDisposedException ex)
            {
                // Reached when the socket is disposed during a pending receive, such as after
                // Disconnect.
                if (!connectingIP.Equals(""))
                    OnConnectionClosed(connectingIP);
            }
            catch (SocketException ex2)
            {
                Logging.Error("NetzwerkClient", "OnDataReceived [6]", connectingIP + " - " + ex2.ErrorCode + " - " + ex2.ToString());
                if (!connectingIP.Equals(""))
                    OnConnectionClosed(connectingIP);
                else
                    Logging.Debug("NetzwerkClient", "OnDataReceived [9]", "Kein Endpoint vorhanden. OnConnectionClosed wurde nicht aufgerufen");
            }
            catch (Exception ex)
            {
                Logging.Error("NetzwerkClient", "OnDataReceived [7]", connectingIP + " - " + ex.ToString());
                if (!connectingIP.Equals(""))
                    OnConnectionClosed(connectingIP);
                else
                    Logging.Debug("NetzwerkClient", "OnDataReceived [10]", "Kein Endpoint vorhanden. OnConnectionClosed wurde nicht aufgerufen");
            }
        }
        #endregion

        #region Send to Server
        /// <summary>
        /// Serializes the message through a Triple DES encrypting stream, appends the "&lt;ETX&gt;"
        /// marker that OnDataReceived splits on, and sends it synchronously. Any failure is treated
        /// as a lost connection.
        /// </summary>
        public void Send(Nachricht nachricht)
        {
            Logging.Debug("NetzwerkClient", "Send [1]", nachricht.Nachrichtentyp + " an " + nachricht.Empfaenger);
            // Overwrites whatever Sender the caller set with this host's first IPv4 address.
            nachricht.Sender = GetIPAddress();
            MemoryStream buffer = new MemoryStream();
            List<byte> sendList = new List<byte>();
            try
            {
                // ==== BEGINN Verschluesselung =============================
                TripleDESCryptoServiceProvider tdsEncryption = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                UTF8Encoding ue = new UTF8Encoding();
                byte[] bytKey = md5.ComputeHash(ue.GetBytes(QuavaRo.Properties.Settings.Default.Passwort));
                tdsEncryption.Key = bytKey;
                tdsEncryption.Mode = CipherMode.ECB;
                tdsEncryption.Padding = PaddingMode.PKCS7;

                using (var crypt2 = new CryptoStream(buffer, tdsEncryption.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    formatter.Serialize(crypt2, nachricht);
                    // Closing the CryptoStream flushes the final padded block;
                    // MemoryStream.ToArray still returns the data after the stream is closed.
                    crypt2.Close();
                    buffer.Close();
                }

                // ==== ENDE Verschluesselung =============================
                byte[] data = buffer.ToArray();
                sendList.AddRange(data);
                sendList.AddRange(Encoding.ASCII.GetBytes("<ETX>"));
                data = sendList.ToArray();
                m_socClient.Send(data);
            }
            catch (SocketException exception)
            {
                Logging.Debug("NetzwerkClient", "Send [2]", exception.ToString());
                OnConnectionClosed(ServerIP);
            }
            catch (Exception exception2)
            {
                Logging.Debug("NetzwerkClient", "Send [3]", exception2.ToString());
                OnConnectionClosed(ServerIP);
            }
        }

        /// <summary>
        /// Completes the empty keep-alive send started by tmrTTL_Elapsed; an error here means the
        /// connection is gone.
        /// </summary>
        internal void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket s = (Socket)ar.AsyncState;
                s.EndSend(ar);
            }
            catch (Exception e)
            {
                Logging.Debug("NetzwerkClient", "SendCallback", e.ToString());
                OnConnectionClosed(ServerIP);
            }
        }
        #endregion

        /// <summary>
        /// Close the Socket connection
        /// </summary>
        public void Disconnect()
        {
            // Each step is wrapped separately so a missing timer or an already closed socket does
            // not prevent the remaining steps. ConnectionClosed is not raised here, and a pending
            // receive then ends in OnDataReceived's ObjectDisposedException branch.
            try
            {
                try
                {
                    tmrTTL.Enabled = false;
                }
                catch (Exception ex) { }
                if (m_socClient != null)
                {
                    try
                    {
                        m_socClient.Shutdown(SocketShutdown.Both);
                    }
                    catch(Exception e) { }
                    try
                    {
                        m_socClient.Close();
                    }
                    catch (Exception e) { }
                    Verbunden = false;
                    
                }
            }
            catch (Exception ex)
            {
                Logging.Debug("NetzwerkClient", "Disconnect", ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the Nachrichtentyp string. Unknown types are ignored, and a wrong Inhalt
        /// type throws InvalidCastException, which is logged by the catch below.
        /// </summary>
        public void ProcessData(Nachricht nachricht)
        {
            try
            {
                switch (nachricht.Nachrichtentyp)
                {
                    #region Personenliste
                    case "Personenliste":
                        Datastorage.Personenliste((List<Person>)nachricht.Inhalt, false);
                        break;
                    #endregion

                    #region EingangBuchen
                    case "EingangBuchen":
                        Datastorage.EingangBuchen((Person)nachricht.Inhalt, false);
                        break;
                    #endregion

                    #region AusgangBuchen
                    case "AusgangBuchen":
                        Datastorage.AusgangBuchen((Person)nachricht.Inhalt, false);
                        break;
                    #endregion

                    #region Aktualisieren
                    case "Aktualisieren":
                        Datastorage.Aktualisieren((Person)nachricht.Inhalt, false, true);
                        break;
                    #endregion

                    #region Autonummer
                    case "Autonummer":
                        // The number is stored before the event fires, so handlers already see the
                        // new Datastorage.Autonummer.
                        Datastorage.Autonummer = (int)nachricht.Inhalt;
                        OnAutonummerChanged((int)nachricht.Inhalt);
                        break;
                    #endregion

                    #region ListeLeeren
                    case "ListeLeeren":
                        // Clears the local list and, only when the Online setting is on, also
                        // calls Datastorage.WebAPI.Loeschen.
                        Datastorage.ListeLeeren();
                        if (QuavaRo.Properties.Settings.Default.Online)
                            Datastorage.WebAPI.Loeschen();
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Logging.Error("NetzwerkClient", "ProcessData", ex.ToString());
            }
        }
    }
}
