using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using DCS_100.Model;

namespace Program.Tests
{
    /// <summary>
    /// Takes the central unit's place: one listener for the whole run, named in Setting.ini, that
    /// collects the frames the program sends. It never closes the program's link, as the program's
    /// disconnect handler needs WPF.
    /// </summary>
    internal sealed class FakeCentralUnit
    {
        public static readonly FakeCentralUnit Shared = new FakeCentralUnit();

        private readonly BlockingCollection<byte[]> frames = new BlockingCollection<byte[]>();
        private readonly ManualResetEventSlim scanStopped = new ManualResetEventSlim();

        public int Port { get; }

        private FakeCentralUnit()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string ini = Path.Combine(AppContext.BaseDirectory, "Setting.ini");
            string text = File.Exists(ini) ? File.ReadAllText(ini) : "[Device]\r\nAddress=\r\n";
            File.WriteAllText(ini, Regex.Replace(text, @"(?m)^Address=[^\r\n]*", "Address=127.0.0.1:" + Port));
            ViewModelCommunication.MyMessager.Register(ViewModelCommunication.StopScanDevice, () => scanStopped.Set());
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Collect(client.GetStream())) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        // Splits the stream on each frame's stated length (bytes 3 and 4: hundreds and units).
        private void Collect(NetworkStream stream)
        {
            List<byte> pending = new List<byte>();
            byte[] buffer = new byte[4096];
            int count;
            while ((count = Read(stream, buffer)) > 0)
            {
                pending.AddRange(new ArraySegment<byte>(buffer, 0, count));
                int len;
                while (pending.Count >= 5 && pending.Count >= (len = Math.Max(5, pending[3] * 100 + pending[4])))
                {
                    frames.Add(pending.GetRange(0, len).ToArray());
                    pending.RemoveRange(0, len);
                }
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
        }

        /// <summary>The next frame received, or null after 3 s.</summary>
        public byte[] Next()
        {
            return frames.TryTake(out byte[] frame, 3000) ? frame : null;
        }

        public void Clear()
        {
            while (frames.TryTake(out _))
            {
            }
        }

        /// <summary>
        /// Runs the program's scan, which connects to this listener, and returns the first frame the
        /// program sends then (null if none). Returns once the scan has ended.
        /// </summary>
        public byte[] Connect()
        {
            Clear();
            scanStopped.Reset();
            SystemModel.GetInstance().ConnectionModel.DeviceScaner.startScan();
            byte[] first = Next();
            scanStopped.Wait(3000);
            return first;
        }

        /// <summary>Connects through the program's scan unless it is already connected.</summary>
        public void EnsureConnected()
        {
            if (!SystemModel.GetInstance().OnConnected)
            {
                Connect();
            }
            Clear();
        }
    }
}
