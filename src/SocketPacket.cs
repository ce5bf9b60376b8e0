/*
 * Holds receive state for one socket: the socket, a fixed 1024-byte read buffer, and byte lists
 * and fields filled while data arrives.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace QuavaRo
{
    /// <summary>   
    /// To initialize the variables before receiving data
    /// </summary>
    class SocketPacket 
    {
        public Socket socket;
        public byte[] dataBuffer = new byte[1024];
        public List<byte> byteList = new List<byte>();

        public bool HasMessageSize = false;
        public int MessageSize = 0;
        public List<byte> MessageSizeTemp = new List<byte>();
        public String Temp = "";
    }
}
