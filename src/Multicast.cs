using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text;

namespace QuavaRo
{
    public class Multicast
    {
        private Socket sock;
        private Thread receiver;
        private IPEndPoint multiep;
        private int iPort = 9050;
        /// <summary>
        /// Size of the buffer that each receive thread allocates once and reuses for every
        /// datagram.
        /// </summary>
        private int iLength = 409600;   // Hätte 54000 streamweise packete müssen ist aber nicht der Fall // 51200; Hätte wesendlich mehr als gebraucht wird
        public string SelfIPAddress = "";

        public Multicast(int Port)
        {
            try
            {
                // If Port is outside the valid range, the IPEndPoint constructor throws; the error
                // is logged, multiep stays null and iPort keeps 9050.
                multiep = new IPEndPoint(IPAddress.Parse("224.100.0.1"), Port);
                iPort = Port;
            }
            catch (Exception e)
            {
                Logging.Error("Multicast", "Multicast [1]", e.ToString());
            }
        }


        public delegate void DatenEmpfangenHandler(String daten, string absender);
        public event DatenEmpfangenHandler DatenEmpfangen;

        public delegate void ObjectEmpfangenHandler(Object daten, string absender);
        public event ObjectEmpfangenHandler ObjectEmpfangen;

        bool _Verbunden;
        public bool Verbunden
        {
            get { return _Verbunden; }
        }

        /// <summary>
        /// Objects chooses the receive loop, text or objects. An empty InterfaceIP listens on all
        /// interfaces; otherwise the socket binds to that address and joins the group there. On any
        /// failure it logs, closes the socket and returns false, and Verbunden keeps its previous
        /// value.
        /// </summary>
        public bool Verbinden(bool Objects, string InterfaceIP)
        {
            bool Erfolg = true;
            try
            {
                SelfIPAddress = InterfaceIP;

                sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                IPEndPoint ip;
                if (InterfaceIP.Equals(""))                 
                    ip = new IPEndPoint(IPAddress.Any, iPort);
                else
                    ip = new IPEndPoint(IPAddress.Parse(InterfaceIP), iPort);

                sock.Bind(ip);

                if (InterfaceIP.Equals(""))
                {
                    MulticastOption option = new MulticastOption(IPAddress.Parse("224.100.0.1"));
                    sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option);    // ip_add_membership
                }
                else
                {
                    MulticastOption option = new MulticastOption(IPAddress.Parse("224.100.0.1"), IPAddress.Parse(InterfaceIP));
                    sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, option);    // ip_add_membership
                }

                // A TTL of 3 limits how far sent datagrams travel beyond the local network.
                sock.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 3);     // ip_multicast_ttl = 3

                sock.MulticastLoopback = false;
                if (!Objects)
                    receiver = new Thread(new ThreadStart(packetReceive)) { Name = "MulticastReceiver" };       // Normale Daten: Decken hin und Retour sprich Host->Server und Server->Ueberwachungs Host
                else
                    receiver = new Thread(new ThreadStart(packetReceiveObject)) { Name = "MulticastReceiverObject" };   // Nur fuer Warnings und Settings

                // As a background thread, the endless blocking receive loop does not keep the
                // process alive on exit.
                receiver.IsBackground = true;
                receiver.Start();

                _Verbunden = true;
            }
            catch (Exception e)
            {
                Logging.Error("Multicast", "Verbinden", e.ToString());
                if (sock != null)
                    sock.Close();
                Erfolg = false;
            }
            return Erfolg;
        }
        
        /// <summary>
        /// Aborts the receive thread, then closes the socket. If Verbinden never ran, receiver is
        /// null and the exception is only logged.
        /// </summary>
        public void Trennen()
        {
            try
            {
                receiver.Abort();
                sock.Close();
                _Verbunden = false;
            }
            catch (Exception e)
            {
                Logging.Error("Multicast", "Trennen", e.ToString());
            }
        }

        private void packetReceive()
        {
            // ReceiveFrom replaces ep with the sender's endpoint, so ep.ToString() gives the
            // sender as address:port.
            EndPoint ep = multiep;
            byte[] data = new byte[iLength];
            while (true)
            {
                int read = sock.ReceiveFrom(data, ref ep);          // Auslesen

                // Only the bytes read are decoded; ASCII decoding turns bytes above 127 into '?'.
                string sData = Encoding.ASCII.GetString(data, 0, read); // Umwandeln
                if (DatenEmpfangen != null)
                    DatenEmpfangen(sData, ep.ToString());               // Eventhandler aufrufen
            }
        }

        private void packetReceiveObject()
        {
            EndPoint ep = multiep;
            byte[] data = new byte[iLength];
            object Ergebnis = new object();
            while (true)
            {
                // The received length is not used: deserialization reads the whole buffer from
                // offset 0 and stops at the end of the serialized graph.
                sock.ReceiveFrom(data, ref ep);

                Ergebnis = getObjectWithByteArray(data);    // Umwandeln, nicht nur einfache Textuebergabe
                // A datagram that fails to deserialize or holds a refused type yields null and is
                // skipped.
                if(Ergebnis != null && ObjectEmpfangen != null)
                    ObjectEmpfangen(Ergebnis, ep.ToString());
            }
        }
 

        public void Senden(string Text)
        {
            try
            {
                byte[] Data = Encoding.ASCII.GetBytes(Text);
                sock.SendTo(Data, SocketFlags.None, multiep);
            }
            catch (Exception e)
            {
                Logging.Error("Multicast", "Senden", e.ToString());
            }
        }

        /// <summary>
        /// If serialization fails, getByteArrayWithObject returns null, SendTo then throws, and
        /// that error is logged too.
        /// </summary>
        public void Senden(object obj)
        {
            try
            {
                byte[] Data = getByteArrayWithObject(obj);
                sock.SendTo(Data, SocketFlags.None, multiep);
            }
            catch (Exception e)
            {
                Logging.Error("Multicast", "Senden(Object)", e.ToString());
            }
        }

        public byte[] getByteArrayWithObject(object obj)
        {
            try
            {
                MemoryStream stream = new MemoryStream();
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                return stream.ToArray();
            }
            catch (Exception e)
            {
                Logging.Info("Multicast", "getByteArrayWithObject", e.ToString());
                return null;
            }
        }

        public object getObjectWithByteArray(byte[] theByteArray)
        {
            MemoryStream stream = new MemoryStream(theByteArray);
            BinaryFormatter formatter = new BinaryFormatter();
            // Each type in the stream is checked, including one nested in Nachricht.Inhalt, so a
            // refused type makes Deserialize throw and this method returns null.
            formatter.Binder = new ErlaubteTypenBinder();
            stream.Position = 0;
            try
            {
                return formatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                Logging.Info("Multicast", "getObjectWithByteArray", e.ToString());
                return null;
            }
        }

        // Laesst beim Empfang (auch ueber TCP) nur eigene Typen, einfache Werte und generische Collections davon zu
        internal sealed class ErlaubteTypenBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the name with throwOnError false, so an unknown type gives null and, like a
            /// type that fails IstErlaubt, ends in a SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IstErlaubt(type))
                    throw new SerializationException("Typ nicht erlaubt: " + typeName);
                return type;
            }

            private static bool IstErlaubt(Type type)
            {
                // Arrays are judged by their element type, recursively: int[][] checks int[], then
                // int, and passes.
                if (type.IsArray)
                    return IstErlaubt(type.GetElementType());
                if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
                    return true;
                // This runs before the assembly rule, so delegate types from this assembly are
                // still refused.
                if (typeof(Delegate).IsAssignableFrom(type))
                    return false;
                if (type.IsGenericType)
                {
                    bool eigenerTyp = type.Assembly == typeof(Multicast).Assembly;
                    // A generic type must come from this assembly or from
                    // System.Collections.Generic in the core library, and every type argument must
                    // pass too. List<string> is allowed; List<object> and Nullable<int> are not.
                    bool collection = type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic";
                    if (!eigenerTyp && !collection)
                        return false;
                    foreach (Type argument in type.GetGenericArguments())
                        if (!IstErlaubt(argument))
                            return false;
                    return true;
                }
                // Any other type, such as Nachricht or an enum defined here, is allowed only if it
                // is in this assembly.
                return type.Assembly == typeof(Multicast).Assembly;
            }
        }
    }
}
