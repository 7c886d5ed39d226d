using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace sopcs
{
    /// <summary>
    /// The TCP link between the two copies of network play. Each frame of key exchange sends
    /// this side's keys and waits for the peer's, so both copies run the same frames.
    /// </summary>
    public static class NetworkHelper
    {
        /// <summary>
        /// The peer to join; null when this side listens for it.
        /// </summary>
        public static string host = null;
        public static int port;
        /// <summary>
        /// The peer's keys of the last exchange.
        /// </summary>
        public static int remotekeys = 0;

        private static NetworkStream stream = null;

        /// <summary>
        /// Waits for the peer or joins it, once.
        /// </summary>
        public static void connect()
        {
            if (stream != null)
                return;
            TcpClient client;
            if (host == null)
            {
                TcpListener listener = new TcpListener(IPAddress.Any, port);
                listener.Start();
                Console.WriteLine("Waiting for the peer on port " + port + "...");
                client = listener.AcceptTcpClient();
                listener.Stop();
            }
            else
            {
                client = new TcpClient(host, port);
            }
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public static void putremotekeys(int keys)
        {
            byte[] buffer = BitConverter.GetBytes(keys);
            stream.Write(buffer, 0, buffer.Length);
            for (int read = 0; read < buffer.Length; )
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    throw new IOException("the peer has left");
                read += n;
            }
            remotekeys = BitConverter.ToInt32(buffer, 0);
        }
    }
}
