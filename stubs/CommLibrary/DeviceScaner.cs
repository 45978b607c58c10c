// Stand-in for the CommLibrary transport library (not served by any registry): finds central units at the addresses in Setting.ini.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CommLibrary
{
    public enum Device_AccesType
    {
        Device_Lan,
        Device_Com
    }

    public class RouterInfo
    {
        public string RouterAddr { get; set; }
        public Device_AccesType RouterStyle { get; set; }
    }

    public class DeviceScaner
    {
        private const int ProbeTimeout = 1000;

        public delegate void onDeviceBeginScan(object sender, EventArgs e);
        public delegate void onDeviceStopScan(object sender, EventArgs e);
        public delegate void onDeviceScanChanged(object sender, RouterInfo rpinfo, EventArgs e);

        public event onDeviceBeginScan onUDPBeinScanEvent;
        public event onDeviceStopScan onUDPStopScanEvent;
        public event onDeviceScanChanged onScanChangedEvent;

        public bool isSupportUSB { get; set; }

        private volatile bool scanning;
        private CancellationTokenSource scanCancel;

        /// <summary>
        /// Raises the begin event, then probes the addresses in turn on a thread of its own, raising
        /// the found event for each that answers and the stop event at the end. Ignored while a
        /// scan runs.
        /// </summary>
        public void startScan()
        {
            if (scanning)
            {
                return;
            }
            scanning = true;
            CancellationTokenSource cancel = new CancellationTokenSource();
            scanCancel = cancel;
            onUDPBeinScanEvent?.Invoke(this, EventArgs.Empty);
            new Thread(() => Scan(cancel.Token)) { IsBackground = true }.Start();
        }

        public void stopScan()
        {
            scanCancel?.Cancel();
        }

        private void Scan(CancellationToken token)
        {
            foreach (string addr in ReadAddresses())
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }
                if (Answers(addr, token))
                {
                    RouterInfo info = new RouterInfo { RouterAddr = addr, RouterStyle = Device_AccesType.Device_Lan };
                    onScanChangedEvent?.Invoke(this, info, EventArgs.Empty);
                }
            }
            scanning = false;
            onUDPStopScanEvent?.Invoke(this, EventArgs.Empty);
        }

        private static bool Answers(string addr, CancellationToken token)
        {
            try
            {
                using (TcpClient probe = NetCilent.NewTcpClient())
                {
                    NetCilent.SplitAddress(addr, out string host, out int port);
                    return probe.ConnectAsync(host, port).Wait(ProbeTimeout, token);
                }
            }
            catch (Exception)
            {
                // Malformed, refused, cancelled or the local address is gone.
                return false;
            }
        }

        /// <summary>
        /// Every host:port in [Device] Address= of the program folder's Setting.ini, comma separated.
        /// </summary>
        private static List<string> ReadAddresses()
        {
            List<string> addresses = new List<string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Setting.ini");
            if (!File.Exists(path))
            {
                return addresses;
            }
            bool inDevice = false;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("["))
                {
                    inDevice = line.Equals("[Device]", StringComparison.OrdinalIgnoreCase);
                }
                else if (inDevice && eq > 0 && line.Substring(0, eq).Trim().Equals("Address", StringComparison.OrdinalIgnoreCase))
                {
                    addresses.AddRange(line.Substring(eq + 1).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
                }
            }
            return addresses;
        }
    }
}
