/*
 * Runs a TCP server that accepts clients, stores each connection under the client's IP address
 * without the port, and exchanges encrypted, serialized Nachricht objects framed by the ASCII
 * marker "<ETX>". StartServer binds the listener and starts the accept loop. OnClientConnect
 * registers each socket in workerSockets, sends the current person list, raises ClientConnected
 * and starts the receive cycle. In that cycle, WaitForData arms a read and OnDataReceived
 * reassembles frames, decrypts them and passes them to ProcessData before arming the next read. A
 * timer sends a zero-byte packet to every stored socket every 25 seconds. Socket failures either
 * go to OnError, which drops the client from workerSockets and Datastorage.Serverliste and raises
 * Error, or to OnInterfaceDown for network-level error codes.
 */
using QuavaRo.Properties;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using System.Linq;

namespace QuavaRo
{
    /// <summary>
    /// All state is static, so there is one server per process, and every callback shares the same
    /// dictionary, listener and timer.
    /// </summary>
    class NetzwerkServer
    {
        /// <summary>
        /// Becomes true only after Bind and Listen succeed in StartServer, and StopServer resets
        /// it; GetServerAktiv reports it.
        /// </summary>
        static bool ServerRunning = false;
        /// <summary>
        /// Used only on the receive path; its Binder is consulted for every type resolved during
        /// Deserialize, so only types that binder accepts can come back as a Nachricht.
        /// </summary>
        private static BinaryFormatter formatter = new BinaryFormatter() { Binder = new Multicast.ErlaubteTypenBinder() };
        /// <summary>
        /// Created once, on the first WaitForData call, and reused for every later BeginReceive.
        /// </summary>
        public static AsyncCallback pfnWorkerCallBack;
        //das ist das Dictionary, das die Client Connections abspeichert; Timer, Accept und Empfang greifen gleichzeitig darauf zu
        private static IDictionary<string, SocketPacket> workerSockets = new ConcurrentDictionary<string, SocketPacket>();
        /// <summary>
        /// Created in StartServer; each OnClientConnect issues a new BeginAccept on it, so one
        /// accept is pending at a time.
        /// </summary>
        public static Socket m_socListener;
        /// <summary>
        /// Guards only the Add in OnClientConnect; all other accesses rely on the concurrent
        /// dictionary.
        /// </summary>
        private static object LockObject = new Object();
        /// <summary>
        /// StartServer attaches timer_Elapsed and StopServer detaches it, so each start without a
        /// stop adds one more subscription.
        /// </summary>
        private static System.Timers.Timer timer = new System.Timers.Timer();
        private static int _Port = 10000;
        private static char _ETX = Convert.ToChar(0x3); // End of Text character (ASCII 3; Ctrl+c)

        /// <summary>
        /// Delegate is declared that will provide a clean interface for
        /// the wrapper encapsulating this one to set which function to call back
        /// as the data needs to be returned asynchronously and you cannot return a value
        /// </summary>
        /// <param name="asyn">An instance of IAsyncResult</param>
        private delegate void OnDataReceivedCallback(IAsyncResult asyn);

        /// <summary>
        /// ErrorHandler: encapsulate the error event for the library that wraps this one
        /// </summary>
        /// <param name="Message">String: The error message receieved</param>
        public delegate void ErrorHandler(string Message, string IpEndpoint);
        /// <summary>
        /// InterfaceDownHandler: encapsulates the event when the interface connected to the program
        /// for TCP traffic goes down
        /// </summary>
        public delegate void InterfaceDownHandler();
        /// <summary>
        /// Receives the client's IP without the port, the same string used as the key in
        /// workerSockets.
        /// </summary>
        public delegate void ClientConnectedHandler(string IpEndpoint);

        /// <summary>
        /// Raised from OnError after the client has been removed, so handlers no longer find it in
        /// workerSockets.
        /// </summary>
        public static event ErrorHandler Error = null;
        public static event InterfaceDownHandler InterfaceDown = null;
        public static event ClientConnectedHandler ClientConnected = null;

        /// <summary>
        /// OnError: called when an Error occurs on a socket, ie. disconnection
        /// </summary>
        /// <param name="Funktion">Name der Funktion, in der der Error aufgetreten ist</param>
        /// <param name="Message">String: The error message</param>
        /// <param name="IPEndpoint">String: IP des Clients zu dem möglicherweise die Verbindung getrennt wurde</param>
        protected static void OnError(string ErrorType, string Funktion, string Message, string IPEndpoint)
        {
            // ErrorType is passed to the log as its level string, for example "DEBUG" or "ERROR".
            Logging.Log(ErrorType, "NetzwerkServer", Funktion, IPEndpoint + " - " + Message);
            // Each cleanup step has its own try, so a socket that is already closed or disposed
            // still gets removed from the dictionary.
            if (workerSockets.ContainsKey(IPEndpoint))
            {
                //den Socket als Timed Out oder ähnliches schließen
                try
                {
                    workerSockets[IPEndpoint].socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                }
                catch (Exception) { Logging.Debug("NetzwerkServer", "OnError", "Shutdown auf " + IPEndpoint + " fehlgeschlagen"); }
                try
                {
                    workerSockets[IPEndpoint].socket.Close();
                }
                catch (Exception) { Logging.Debug("NetzwerkServer", "OnError", "Close auf " + IPEndpoint + " fehlgeschlagen"); }
                try
                {
                    // The SocketPacket is shared with any callback that holds it through
                    // AsyncState, so those callbacks now see a null socket as well.
                    workerSockets[IPEndpoint].socket = null;
                }
                catch (Exception) { Logging.Debug("NetzwerkServer", "OnError", "NULL auf " + IPEndpoint + " fehlgeschlagen"); }
                try
                {
                    workerSockets.Remove(IPEndpoint);
                    Logging.Debug("NetzwerkServer", "OnError", "Socket " + IPEndpoint + " entfernt");
                }
                catch (Exception) { }
            }
            // A lost client is also dropped from Datastorage.Serverliste, so that list follows the
            // connection state.
            if (Datastorage.Serverliste.Contains(IPEndpoint))
            {
                try
                {
                    Datastorage.Serverliste.Remove(IPEndpoint);
                    Logging.Debug("NetzwerkServer", "OnError", "Endpoint " + IPEndpoint + " aus Serverliste entfernt");
                }
                catch (Exception) { }
            }
            // This runs even when IPEndpoint matched nothing above; SendCallback passes "", so in
            // that case only the log entry and the event happen.
            if (null != Error)
            {
                //call back the error and disconnection, pass they message and IP of the socket
                Error(Message, IPEndpoint);
            }
        }
        /// <summary>
        /// OnInterfaceDown: called when the interface TCP/IP has gone down on the computer
        /// </summary>
        protected static void OnInterfaceDown()
        {
            // The event field is null while no handler is subscribed.
            if (InterfaceDown != null)
            {
                //call back the interface down
                InterfaceDown();
            }
        }
        protected static void OnClientConnected(string IpEndpoint)
        {
            if (ClientConnected != null)
            {
                ClientConnected(IpEndpoint);
            }
        }
        //this is used simply to get the number of clients connected, it doesn't need to be used to trasmit data since the loop is already
        //running in it's own Asynchronous thread
        public static int Count
        {
            get
            {
                // Entries are keyed by IP, so two connections from the same address count once;
                // the newer one replaces the older.
                return (workerSockets.Count);
            }
        }
        /// <summary>
        /// This overload takes an object, which suits thread-start style callers. Convert.ToInt32
        /// throws on non-numeric input, and the success flag from the int overload is discarded.
        /// </summary>
        public static void StartServer(object Port)
        {
            StartServer(Convert.ToInt32(Port));
        }
        public static bool StartServer(int Port)
        {
            // Reset first, so that a bind or listen failure on a restart reports false.
            ServerRunning = false;
            _Port = Port;
            try
            {
                m_socListener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // IPAddress.Any with an InterNetwork socket listens on every IPv4 interface, so
                // every RemoteEndPoint later has the form "a.b.c.d:port".
                IPEndPoint ipLocal = new IPEndPoint(IPAddress.Any, Port);
                m_socListener.Bind(ipLocal);

                //Warteschlange für bis zu vier eingehende Verbindungen
                m_socListener.Listen(4);
                ServerRunning = true;

                // Starts the accept loop; OnClientConnect re-arms it after handling each client.
                m_socListener.BeginAccept(new AsyncCallback(OnClientConnect), null);


                // Timer konfigurieren - bei jedem Timerlauf auf jeden gespeicherten Socket ein Send-Paket feuern
                timer.Interval = 25000;
                // The 25000 ms interval means every stored socket gets a zero-byte BeginSend every
                // 25 seconds.
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                timer.Start();
            }
            catch (SocketException se)
            {
                // Only SocketException is caught, for example when the port is already in use; the
                // listener is closed and false is returned.
                Logging.Error("NetzwerkServer", "StartServer", se.ToString());
                if (m_socListener != null)
                    m_socListener.Close();
            }
            return ServerRunning;
        }

        /// <summary>
        /// Probes every stored connection with an empty send; a socket that is already disposed is
        /// found here and dropped.
        /// </summary>
        private static void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A zero-length buffer, so the probe adds no bytes to the receive stream and cannot
            // break "<ETX>" framing.
            byte[] byData = new byte[0];
            try
            {
                // Keys are copied to an array so that entries removed during the loop do not
                // disturb iteration; the ContainsKey check skips keys that have vanished since the
                // copy.
                string[] clientArray = new string[workerSockets.Count];
                workerSockets.Keys.CopyTo(clientArray, 0);
                for (int i = 0; i < clientArray.Length; i++)
                {
                    if (workerSockets.ContainsKey(clientArray[i]))
                    {
                        try
                        {
                            //Send-Paket mit 0 Bytes Inhalt
                            workerSockets[clientArray[i]].socket.BeginSend(byData, 0, byData.Length,
                                                                             SocketFlags.None,
                                                                             new AsyncCallback(SendCallback), workerSockets[clientArray[i]]);
                        }
                        catch (ObjectDisposedException)
                        {
                            // The entry is removed directly rather than through OnError, so no
                            // Error event fires and Serverliste is untouched.
                            workerSockets.Remove(clientArray[i]);
                        }
                    }
                }
            }
            catch (Exception) { /* Es soll bewusst nichts gemacht werden, wenn der Ans senden fehlschlägt */ }
        }

        //this is the call back function, which will be invoked when a client is connected
        public static void OnClientConnect(IAsyncResult asyn)
        {
            // Stays "" until RemoteEndPoint has been read; the catch blocks use "" to skip
            // OnError, for example when EndAccept throws ObjectDisposedException after StopServer
            // has closed the listener.
            string IPEndpoint = "";
            try
            {
                SocketPacket theSockId = new SocketPacket();
                theSockId.socket = m_socListener.EndAccept(asyn);
                // These timeouts govern only synchronous calls, so they bound SendData's blocking
                // Send to 5 seconds, not the asynchronous receive.
                theSockId.socket.SendTimeout = 5000;
                theSockId.socket.ReceiveTimeout = 5000;
                // Linger enabled with 0 seconds makes Close reset the connection at once and
                // discard unsent data, instead of lingering in the background.
                theSockId.socket.LingerState = new LingerOption(true, 0); // fallen lassen wenn nicht alles gesendet worden ist
                theSockId.socket.NoDelay = true; // beim Sockethandling die Latenzzeit beim Senden verringern
                IPEndpoint=theSockId.socket.RemoteEndPoint.ToString();
                // The port is cut off at the first colon, so "a.b.c.d:51234" becomes "a.b.c.d";
                // every lookup in this class uses this form.
                IPEndpoint = IPEndpoint.Substring(0, IPEndpoint.IndexOf(':'));
                // Only one connection per IP is kept. The older socket is closed, so its pending
                // receive ends in OnDataReceived with an exception or zero bytes.
                if (workerSockets.ContainsKey(IPEndpoint))
                {
                    try
                    {
                        workerSockets[IPEndpoint].socket.Close();
                        Logging.Debug("Server", "ClientConnect", "Socket mit gleicher IP bereits vorhanden. Verbindung getrennt");
                    }
                    catch (Exception ex) { Logging.Debug("Server", "ClientConnect [2]", "Socket mit gleicher IP bereits vorhanden. Socket konnte nicht geschlossen werden: " + ex.ToString()); }
                    try
                    {
                        workerSockets.Remove(IPEndpoint);
                    }
                    catch (Exception ex) { Logging.Debug("Server", "ClientConnect [3]", "Socket mit gleicher IP bereits vorhanden. Socket konnte nicht entfernt werden: " + ex.ToString()); }
                }
                // Checked again because the removal above can fail inside its own try; in that
                // case the new socket is neither stored nor read.
                if (!workerSockets.ContainsKey(IPEndpoint))
                {
                    lock (LockObject)
                    {
                        // Must happen before SendData and WaitForData, because both look the
                        // client up by IP in workerSockets.
                        workerSockets.Add(IPEndpoint, theSockId);
                    }
                    Logging.Debug("NetzwerkServer", "OnClientConnect", "Client " + IPEndpoint + " verbunden.");
                    // If copying Datastorage.Personen fails, for example because it changes during
                    // the copy, an empty list is sent instead.
                    List<Person> personen = new List<Person>();
                    try
                    {
                        personen = new List<Person>(Datastorage.Personen.Values);
                    }
                    catch (Exception) { }
                    //Personenliste absenden
                    SendData(new Nachricht() { Nachrichtentyp = "Personenliste", Empfaenger = IPEndpoint, Sender = GetIPAddress(), Inhalt = personen });
                    // Raised after the person list has gone out but before the first receive is
                    // armed.
                    OnClientConnected(IPEndpoint);
                    //begin receiving the data on the packet that has just been received
                    WaitForData(theSockId.socket);
                }
                //end the listening for this previous connection, which will fire off on its' own thread, but allow more connections
                m_socListener.BeginAccept(new AsyncCallback(OnClientConnect), null);
            }
            catch (ObjectDisposedException ex)
            {
                if (!IPEndpoint.Equals(""))
                {
                    OnError("DEBUG", "OnClientConnect [1]", "Socket " + IPEndpoint + " has been closed: " + ex.ToString(), IPEndpoint);
                }
            }
            catch (SocketException ex)
            {
                if (!IPEndpoint.Equals(""))
                {
                    OnError("DEBUG", "OnClientConnect [2]", IPEndpoint + " - " + ex.ToString(), IPEndpoint);
                }
            }
            catch (ArgumentException ex)
            {
                if (!IPEndpoint.Equals(""))
                {
                    OnError("Debug", "OnClientConnect [3]", IPEndpoint + " - " + ex.ToString(), IPEndpoint);
                }
            }
            catch (Exception ex)
            {
                if (!IPEndpoint.Equals(""))
                {
                    OnError("Debug", "OnClientConnect [4]", IPEndpoint + " - " + ex.ToString(), IPEndpoint);
                }
            }
        }
        //start the waiting for data on the socket provided
        public static void WaitForData(System.Net.Sockets.Socket socket)
        {
            string IPEndpoint = "";
            try
            {
                // The delegate is built lazily and shared across all sockets; OnDataReceived tells
                // clients apart through AsyncState.
                if (pfnWorkerCallBack == null)
                {
                    pfnWorkerCallBack = new AsyncCallback(OnDataReceived);
                }
                IPEndpoint = socket.RemoteEndPoint.ToString();
                IPEndpoint = IPEndpoint.Substring(0, IPEndpoint.IndexOf(':'));
                // Reads into the packet's dataBuffer and passes the packet as state. If the IP is
                // no longer in the dictionary, the KeyNotFoundException falls into the last catch
                // and is only logged.
                socket.BeginReceive(workerSockets[IPEndpoint].dataBuffer,
                                    0, workerSockets[IPEndpoint].dataBuffer.Length,
                                    SocketFlags.None,
                                    pfnWorkerCallBack,
                                    workerSockets[IPEndpoint]);
            }
            catch (SocketException se)
            {
                if (!IPEndpoint.Equals(""))
                {
                    OnError("DEBUG", "WaitForData [1]", se.ToString(), IPEndpoint);
                }
            }
            catch (NullReferenceException se)
            {
                // Reached, for example, when OnError has already set the packet's socket to null.
                if (!IPEndpoint.Equals(""))
                {
                    OnError("DEBUG", "WaitForData [2]", se.ToString(), IPEndpoint);
                }
            }
            catch (Exception ex) { Logging.Error("NetzwerkServer", "WaitForData", ex.ToString()); }
        }
        //this the call back function that is invoked when a client sends data to the server
        public static void OnDataReceived(IAsyncResult asyn)
        {
            string IPEndpoint = "";
            int iRx = 0;
            try
            {
                iRx = 0;
                // AsyncState is the SocketPacket that WaitForData passed with BeginReceive.
                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;
                Nachricht incomingNachricht = null;
                string DataFromSocket = "";
                IPEndpoint = theSockId.socket.RemoteEndPoint.ToString();
                IPEndpoint = IPEndpoint.Substring(0, IPEndpoint.IndexOf(':'));
                // EndReceive is called through the dictionary entry for this IP; iRx is the number
                // of bytes now in dataBuffer.
                iRx = workerSockets[IPEndpoint].socket.EndReceive(asyn);
                // Zero bytes means the peer closed the connection. The entry is removed without
                // OnError, so no Error event fires and no new receive is armed.
                if (iRx == 0)
                {
                    Logging.Debug("NetzwerkServer", "OnDataReceived [1]", "Socket wurde geschlossen");
                    //-- Der Socket ist auf dem Server nicht mehr verwendbar, entfernen
                    try
                    {
                        workerSockets[IPEndpoint].socket.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception) { }
                    try
                    {
                        workerSockets[IPEndpoint].socket.Close();
                    }
                    catch (Exception) { }
                    try
                    {
                        workerSockets.Remove(IPEndpoint);
                    }
                    catch (Exception) { }
                    return;
                }
                // Only the bytes actually received are appended to byteList, which collects
                // partial frames across reads until a marker arrives.
                byte[] chData = new byte[iRx];
                Array.Copy(workerSockets[IPEndpoint].dataBuffer, chData, iRx);
                workerSockets[IPEndpoint].byteList.AddRange(chData);

                //Daten in der Liste suchen
                if (System.Text.Encoding.ASCII.GetString(workerSockets[IPEndpoint].byteList.ToArray()).Contains("<ETX>"))
                {
                    DataFromSocket = System.Text.Encoding.ASCII.GetString(workerSockets[IPEndpoint].byteList.ToArray());
                    // Loops because a single read can hold several complete frames, each ending in
                    // "<ETX>".
                    while (DataFromSocket.Contains("<ETX>"))
                    {
                        incomingNachricht = null;
                        // chData gets the bytes before the first marker, which are one encrypted
                        // frame.
                        chData = new byte[DataFromSocket.IndexOf("<ETX>")];
                        // The marker index is searched again in byteList; on later passes byteList
                        // already holds only the remainder, so it matches DataFromSocket.
                        workerSockets[IPEndpoint].byteList.CopyTo(0, chData, 0, System.Text.Encoding.ASCII.GetString(workerSockets[IPEndpoint].byteList.ToArray()).IndexOf("<ETX>"));
                        // The remainder after the marker, whose length is 5. Example: 40 bytes
                        // with the marker at 32 gives chData 32 bytes and tempbuffer 40 - 32 - 5 =
                        // 3 bytes.
                        byte[] tempbuffer = new byte[DataFromSocket.Length - DataFromSocket.IndexOf("<ETX>") - 5];
                        workerSockets[IPEndpoint].byteList.CopyTo(System.Text.Encoding.ASCII.GetString(workerSockets[IPEndpoint].byteList.ToArray()).IndexOf("<ETX>") + 5,
                                                                      tempbuffer, 0,
                                                                      System.Text.Encoding.ASCII.GetString(workerSockets[IPEndpoint].byteList.ToArray()).Length -
                                                                      System.Text.Encoding.ASCII.GetString(workerSockets[IPEndpoint].byteList.ToArray()).IndexOf("<ETX>") - 5);

                        // Neu hinzugekommene Daten zu vollständiger Nachricht deserialisieren
                        // und verteilen
                        try
                        {
                            // Cipher einrichten
                            TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();
                            // The key is the 16-byte MD5 hash of the UTF-8 password setting. It
                            // must be derived the same way as in SendData and on the sending side,
                            // or no frame decrypts.
                            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                            byte[] md5Key = md5.ComputeHash(new UTF8Encoding().GetBytes(Properties.Settings.Default.Passwort));
                            tDes.Key = md5Key;
                            tDes.Mode = CipherMode.ECB;
                            tDes.Padding = PaddingMode.PKCS7;

                            // Nachricht entschlüsseln
                            using (var cryptStream = new CryptoStream(new MemoryStream(chData), tDes.CreateDecryptor(), CryptoStreamMode.Read))
                            {

                                try
                                {
                                    // Decryption and deserialization happen in one pass while the
                                    // formatter reads from the crypto stream.
                                    incomingNachricht = (Nachricht)formatter.Deserialize(cryptStream);
                                    // The flag records only the outcome of the most recent frame.
                                    // A padding failure surfaces as a CryptographicException
                                    // instead, skips this line, and leaves the flag as it was.
                                    Datastorage.Entschluesselungsfehler = false;
                                }
                                catch (System.Runtime.Serialization.SerializationException)
                                {
                                    Datastorage.Entschluesselungsfehler = true;
                                }
                                cryptStream.Close();
                            }
                        }
                        catch (CryptographicException ex)
                        {
                            Logging.Error("NetzwerkServer", "OnDataReceived [3]", ex.ToString());
                        }
                        // byteList is replaced by the remainder, so the next pass or the next read
                        // starts right after the consumed frame; if the client was removed
                        // meanwhile, nothing is stored.
                        if (workerSockets.ContainsKey(IPEndpoint))
                        {
                            workerSockets[IPEndpoint].byteList.Clear();
                            workerSockets[IPEndpoint].byteList.AddRange(tempbuffer);
                        }
                        // From here on the loop looks only at the remainder, so it ends once no
                        // further marker is left.
                        DataFromSocket = System.Text.Encoding.ASCII.GetString(tempbuffer);
                        //und verteilen
                        if (incomingNachricht != null)
                        {
                            // Runs on the receive callback thread before the next read is armed; a
                            // "bye" removes the entry, so the check below does not re-arm.
                            ProcessData(incomingNachricht);
                        }
                    }
                }

                //Zurück zum "Horchen" wechseln,
                //wenn der Client getrennt hat, während noch Daten auf ihn warten,
                //besteht der Teil oben nicht und diese würden sonst nochmal verteilt
                if (workerSockets.ContainsKey(IPEndpoint))
                {
                    // Re-arms the read only while the client is still stored; a removed client
                    // gets no further receive.
                    WaitForData(workerSockets[IPEndpoint].socket);
                }
            }
            catch (System.Runtime.Serialization.SerializationException ex1)
            {
                // This is reached only if a SerializationException escapes the inner handlers; it
                // is treated like a closed connection.
                if (!IPEndpoint.Equals(""))
                {
                    OnError("DEBUG", "OnDataReceived [4]", "Socket " + IPEndpoint + " has been closed. " + ex1.ToString(), IPEndpoint);
                }
                else
                {
                    Logging.Debug("NetzwerkServer", "OnDataReceived [8]", "Kein Endpoint vorhanden. OnError nicht aufgerufen");
                }
            }
            catch (ObjectDisposedException ex)
            {
                if (!IPEndpoint.Equals(""))
                {
                    OnError("DEBUG", "OnDataReceived [5]", "Socket " + IPEndpoint + " has been closed. " + ex.ToString(), IPEndpoint);
                }
                else
                {
                    // The endpoint is unknown because RemoteEndPoint threw on the disposed socket,
                    // so the key is found by scanning for this same SocketPacket.
                    if (workerSockets.Values.Contains((SocketPacket)asyn.AsyncState))
                    {
                        string IpEndpointTemp = "";
                        try
                        {
                            foreach (KeyValuePair<string, SocketPacket> kvp in workerSockets)
                            {
                                if (kvp.Value.Equals(asyn.AsyncState))
                                {
                                    IpEndpointTemp = kvp.Key;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // The scan runs without a lock, so an exception while enumerating only
                            // produces a log entry.
                            Logging.Debug("NetzwerkServer", "OnDataReceived", "try/catch instead of lock");
                        }
                        if (!IpEndpointTemp.Equals(""))
                        {
                            OnError("DEBUG", "OnDataReceived [6]", "Socket " + IpEndpointTemp + " has been closed. " + ex.ToString(), IpEndpointTemp);
                        }
                        else
                        {
                            Logging.Debug("NetzwerkServer", "OnDataReceived [9]", "Kein Endpoint vorhanden. OnError nicht aufgerufen");
                        }
                    }
                    else
                    {
                        Logging.Debug("NetzwerkServer", "OnDataReceived [10]", "Kein Endpoint vorhanden. OnError nicht aufgerufen");
                    }
                }
            }
            catch (SocketException se)
            {
                if (!IPEndpoint.Equals(""))
                {
                    Logging.Debug("Server", "ReceivingData [12]", "ERROR_CODE: " + se.ErrorCode.ToString());
                    // For a connection reset, Close(1) allows up to one second for queued data and
                    // the entry is removed without raising Error.
                    if (se.ErrorCode == (int)SocketError.ConnectionReset)
                    {
                        Logging.Debug("Server", "ReceivingData [13]", "Close auf " + IPEndpoint + " anwenden.\n\n" + se.ToString());
                        try
                        {
                            workerSockets[IPEndpoint].socket.Close(1);
                        }
                        catch (Exception) { Logging.Debug("Server", "ReceivingData [14]", "Close auf " + IPEndpoint + " fehlgeschlagen"); }
                        try
                        {
                            workerSockets.Remove(IPEndpoint);
                            Logging.Debug("Server", "ReceivingData [15]", "Socket " + IPEndpoint + " entfernt");
                        }
                        catch (Exception ex) { Logging.Debug("Server", "ReceivingData [16]", ex.ToString()); }
                    }
                    else if (se.ErrorCode.Equals((int)SocketError.NetworkDown) || se.ErrorCode.Equals((int)SocketError.NetworkUnreachable) || se.ErrorCode.Equals((int)SocketError.NetworkReset))
                    {
                        // Network-level codes raise only InterfaceDown; the client entry stays in
                        // the dictionary.
                        Logging.Debug("Server", "OnDataReceived [17]", se.ErrorCode.ToString() + " - Interface down. Restarting Socket - " + se.ToString());
                        OnInterfaceDown();
                    }
                    else
                    {
                        OnError("DEBUG", "OnDataReceived [7]", se.ErrorCode.ToString() + " - " + se.ToString(), IPEndpoint);
                    }
                }
                else
                {
                    // With no known endpoint, only the socket from AsyncState is closed; any
                    // dictionary entry for it remains.
                    Logging.Error("NetzwerkServer", "OnDataReceived [203-1]", "Socket geschlossen - Nicht aus Liste entfernt");
                    try
                    {
                        ((SocketPacket)asyn.AsyncState).socket.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception) { }
                    try
                    {
                        ((SocketPacket)asyn.AsyncState).socket.Close();
                    }
                    catch (Exception) { /*Es soll bewusst nichts gemacht werden, wenn Close fehlschlägt*/ }
                }
            }
            catch (Exception ex)
            {
                if (!IPEndpoint.Equals(""))
                    OnError("ERROR", "OnDataReceived", ex.ToString(), IPEndpoint);
                else
                    Logging.Error("NetzwerkServer", "OnDataReceived", ex.ToString());
            }
        }

        /// <summary>
        /// Sends synchronously: serialize, encrypt, append "&lt;ETX&gt;", then send to
        /// workerSockets[Empfaenger]. Empfaenger must be the IP string without the port.
        /// </summary>
        public static void SendData(Nachricht nachricht)
        {
            Logging.Debug("NetzwerkServer", "SendData", nachricht.Nachrichtentyp + " an " + nachricht.Empfaenger);
            // A separate formatter without the binder, because serialization does not resolve
            // types by name.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            byte[] byData = new byte[0];
            List<byte> byteList = new List<byte>();
            try
            {
                // Cipher einrichten
                TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                var md5Key = md5.ComputeHash(new UTF8Encoding().GetBytes(Properties.Settings.Default.Passwort));
                tDes.Key = md5Key;
                tDes.Mode = CipherMode.ECB;
                tDes.Padding = PaddingMode.PKCS7;

                // Nachricht verschlüsseln
                using (var cryptStream = new CryptoStream(ms, tDes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    bf.Serialize(cryptStream, nachricht);
                    // Closing the crypto stream writes the final padded block;
                    // MemoryStream.ToArray still works after the stream is closed.
                    cryptStream.Close();
                    ms.Close();
                }
                byData = ms.ToArray();
                byteList.AddRange(byData);
                // The marker goes after the ciphertext and must match the "<ETX>" search in
                // OnDataReceived.
                byteList.AddRange(System.Text.Encoding.ASCII.GetBytes("<ETX>"));
                byData = byteList.ToArray();
                if (workerSockets.ContainsKey(nachricht.Empfaenger))
                {
                    // Blocks the caller until the data is handed to the socket or the 5000 ms
                    // SendTimeout expires.
                    workerSockets[nachricht.Empfaenger].socket.Send(byData);
                }
                else
                {
                    // An unknown recipient is only logged; the caller gets no error.
                    Logging.Debug("NetzwerkServer", "SendData [200]", "Client nicht in Liste gefunden: " + nachricht.Empfaenger);
                }
            }
            catch (SocketException sockEx)
            {
                // Same classification as in OnDataReceived: network-level codes raise
                // InterfaceDown, and everything else goes to OnError, which removes the recipient.
                if (sockEx.ErrorCode.Equals((int)SocketError.NetworkDown) || sockEx.ErrorCode.Equals((int)SocketError.NetworkUnreachable) || sockEx.ErrorCode.Equals((int)SocketError.NetworkReset))
                {
                    Logging.Debug("NetzwerkServer", "SendData [17]", sockEx.ErrorCode.ToString() + " - Interface down. Restarting Socket - " + sockEx.ToString());
                    OnInterfaceDown();
                }
                else
                {
                    OnError("DEBUG", "SendData", "SocketException bei Nachricht (" + nachricht.Nachrichtentyp + ") an " + nachricht.Empfaenger + " - " + sockEx.ToString(), nachricht.Empfaenger);
                }
            }
            catch (ObjectDisposedException odEx)
            {
                // A disposed socket drops the recipient without the Error event or a Serverliste
                // change.
                Logging.Error("Server", "Send [6]", odEx.ToString());
                try
                {
                    if (workerSockets.ContainsKey(nachricht.Empfaenger))
                    {
                        workerSockets.Remove(nachricht.Empfaenger);
                    }
                }
                catch (Exception ex) { Logging.Error("Server", "Send [4]", ex.ToString()); }
            }
            catch (Exception ex)
            {
                Logging.Error("NetzwerkServer", "SendData", ex.ToString());
            }
        }

        /// <summary>
        /// Completes the zero-byte BeginSend issued by timer_Elapsed.
        /// </summary>
        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                SocketPacket sPacket = (SocketPacket)ar.AsyncState;
                // Complete sending the data to the remote device.
                sPacket.socket.EndSend(ar);
            }
            catch (SocketException sockEx)
            {
                if (sockEx.ErrorCode.Equals((int)SocketError.NetworkDown) || sockEx.ErrorCode.Equals((int)SocketError.NetworkUnreachable) || sockEx.ErrorCode.Equals((int)SocketError.NetworkReset))
                {
                    Logging.Debug("NetzwerkServer", "SendData [17]", sockEx.ErrorCode.ToString() + " - Interface down. Restarting Socket - " + sockEx.ToString());
                    OnInterfaceDown();
                }
                else
                {
                    // Passes "" as the endpoint, so OnError matches no client; it only logs and
                    // raises Error with "".
                    OnError("ERROR", "SendCallback", sockEx.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                Logging.Debug("Server", "SendCallback", ex.ToString());
            }
        }

        /// <summary>
        /// Only "bye" has an effect; every other message type is only logged.
        /// </summary>
        public static void ProcessData(Nachricht nachricht)
        {
            try
            {
                Logging.Debug("NetzwerkServer", "ProcessData", nachricht.Nachrichtentyp + " von " + nachricht.Sender);

                if (nachricht.Nachrichtentyp == "bye")
                {
                    // Sender is used as the dictionary key, so it must equal the IP the server
                    // stored; otherwise nothing is removed.
                    DisconnectClient(nachricht.Sender);
                }
            }
            catch (Exception ex)
            {
                Logging.Error("NetzwerkServer", "ProcessData", ex.ToString());
            }
        }
        // Verbindung beenden
        private static void DisconnectClient(string clientName)
        {
            // Same shutdown, close and remove steps as OnError, but without the Serverliste
            // removal or the Error event.
            if (workerSockets.ContainsKey(clientName))
            {
                //den Socket als Timed Out oder ähnliches schließen
                try
                {
                    workerSockets[clientName].socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                }
                catch (Exception) { }
                try
                {
                    workerSockets[clientName].socket.Close();
                }
                catch (Exception) { }
                try
                {
                    workerSockets.Remove(clientName);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Sends one at a time and synchronously, so one slow client delays the rest by up to the
        /// send timeout.
        /// </summary>
        public static void SendToAllClients(Nachricht nachricht)
        {
            try
            {
                string[] clientArray = new string[workerSockets.Count];
                workerSockets.Keys.CopyTo(clientArray, 0);
                for (int i = 0; i < clientArray.Length; i++)
                {
                    if (workerSockets.ContainsKey(clientArray[i]))
                    {
                        // The same Nachricht object is reused: Empfaenger is overwritten for each
                        // client and holds the last recipient after the loop.
                        nachricht.Empfaenger = clientArray[i];
                        SendData(nachricht);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Debug("NetzwerkServer", "SendToClients", ex.ToString());
            }
        }
        public static bool GetServerAktiv
        {
            get
            {
                return (ServerRunning);
            }
        }
        /// <summary>
        /// Closes all client sockets first, then stops the timer, then closes the listener. It
        /// returns true once the listener Close succeeds.
        /// </summary>
        public static bool StopServer()
        {
            bool Gestoppt = false;
            try
            {
                string[] clientArray = new string[workerSockets.Keys.Count];
                workerSockets.Keys.CopyTo(clientArray, 0);
                for (int i = 0; i < clientArray.Length; i++)
                {
                    try
                    {
                        workerSockets[clientArray[i]].socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                        workerSockets[clientArray[i]].socket.Close();
                    }
                    catch (Exception) { }
                }
                // Cleared after closing, so no later probe or send finds the closed sockets.
                workerSockets.Clear();
            }
            catch (Exception ex)
            {
                Logging.Debug("NetzwerkServer", "StopServer [1]", ex.ToString());
            }
            ServerRunning = false;
            timer.Stop();
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            timer.Elapsed -= new ElapsedEventHandler(timer_Elapsed);
            try
            {
                // Shutdown can throw on a socket that only listens; the exception is logged so
                // that Close still runs.
                m_socListener.Shutdown(System.Net.Sockets.SocketShutdown.Both);
            }
            catch (Exception ex)
            {
                Logging.Debug("NetzwerkServer", "StopServer [2]", ex.ToString());
            }
            try
            {
                // Closing the listener completes the pending BeginAccept; its EndAccept then
                // throws before an endpoint is known, so nothing is reported.
                m_socListener.Close();
                Gestoppt = true;
            }
            catch (Exception ex)
            {
                Logging.Debug("NetzwerkServer", "StopServer [3]", ex.ToString());
            }
            return Gestoppt;
        }
        /// <summary>
        /// Used as the Sender of the person list that goes to each new client.
        /// </summary>
        public static string GetIPAddress()
        {
            string IPAdresse = "";
            return GetIPAddress(ref IPAdresse);
        }
        private static string GetIPAddress(ref string IPAdresse)
        {
            IPHostEntry host;
            // Resolves the local host name and returns the first IPv4 address in the result, or ""
            // if there is none.
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    IPAdresse = ip.ToString();
                    break;
                }
            }
            return IPAdresse;
        }
    }
}
