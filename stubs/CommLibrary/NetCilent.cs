// Stand-in for the CommLibrary transport library (not served by any registry): the TCP link.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CommLibrary
{
    public class NetCilent : Cilent
    {
        public static NetCilent netCilent;

        /// <summary>
        /// IPv4 address of the PC's adapter that the scan probe and the link go out from; while
        /// it is null the system picks the interface.
        /// </summary>
        public static string LocalAddress;

        private readonly int socketIndex;
        private readonly object sendLock = new object();
        private volatile TcpClient tcp;

        private NetCilent(int index)
        {
            socketIndex = index;
        }

        public static void shareCilent(int index)
        {
            if (netCilent == null)
            {
                netCilent = new NetCilent(index);
            }
        }

        internal static void SplitAddress(string addr, out string host, out int port)
        {
            int colon = addr.LastIndexOf(':');
            host = addr.Substring(0, colon);
            port = int.Parse(addr.Substring(colon + 1));
        }

        internal static TcpClient NewTcpClient()
        {
            return LocalAddress == null ? new TcpClient() : new TcpClient(new IPEndPoint(IPAddress.Parse(LocalAddress), 0));
        }

        public override bool isConnected()
        {
            return tcp != null;
        }

        /// <summary>
        /// Returns at once; connects, raises onConnectedEvent and then receives on its own thread.
        /// </summary>
        public override void connect(string addr)
        {
            SplitAddress(addr, out string host, out int port);
            disConnect();
            new Thread(() => Run(addr, host, port)) { IsBackground = true }.Start();
        }

        private void Run(string addr, string host, int port)
        {
            TcpClient client = null;
            try
            {
                client = NewTcpClient();
                client.Connect(host, port);
            }
            catch (SocketException)
            {
                // Refused, or the local address is gone.
                client?.Dispose();
                return;
            }
            tcp = client;
            RaiseConnected(socketIndex, addr);

            NetworkStream stream = client.GetStream();
            byte[] buffer = new byte[4096];
            int count;
            while ((count = Read(stream, buffer)) > 0)
            {
                RaiseReceive(socketIndex, addr, buffer, count);
            }
            client.Close();
            // Only the peer closing is reported; disConnect has already cleared tcp.
            if (tcp == client)
            {
                tcp = null;
                RaiseDisconnect(socketIndex, addr);
            }
        }

        private static int Read(NetworkStream stream, byte[] buffer)
        {
            try
            {
                return stream.Read(buffer, 0, buffer.Length);
            }
            catch (IOException)
            {
                return 0;
            }
            catch (ObjectDisposedException)
            {
                return 0;
            }
        }

        public override void disConnect()
        {
            TcpClient client = tcp;
            tcp = null;
            client?.Close();
        }

        public override void sendByte(byte[] data)
        {
            TcpClient client = tcp;
            if (client == null)
            {
                return;
            }
            try
            {
                lock (sendLock)
                {
                    client.GetStream().Write(data, 0, data.Length);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // The receive loop reports the lost link.
            }
        }
    }
}
