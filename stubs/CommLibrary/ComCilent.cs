// Stand-in for the CommLibrary transport library (not served by any registry): the serial (USB) link.
using System.IO.Ports;

namespace CommLibrary
{
    public class ComCilent : Cilent
    {
        private const int BaudRate = 115200;

        public static ComCilent comCilent;

        private SerialPort port;

        private ComCilent()
        {
        }

        public static void shareCilent()
        {
            if (comCilent == null)
            {
                comCilent = new ComCilent();
            }
        }

        public override bool isConnected()
        {
            return port != null && port.IsOpen;
        }

        /// <summary>
        /// addr is the port name, e.g. COM3.
        /// </summary>
        public override void connect(string addr)
        {
            disConnect();
            SerialPort serial = new SerialPort(addr, BaudRate);
            serial.DataReceived += (s, e) =>
            {
                byte[] data = new byte[serial.BytesToRead];
                int count = serial.Read(data, 0, data.Length);
                RaiseReceive(0, addr, data, count);
            };
            serial.Open();
            port = serial;
            RaiseConnected(0, addr);
        }

        public override void disConnect()
        {
            SerialPort serial = port;
            port = null;
            serial?.Close();
        }

        public override void sendByte(byte[] data)
        {
            port?.Write(data, 0, data.Length);
        }
    }
}
