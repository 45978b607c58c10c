// Stand-in for the CommLibrary transport library (not served by any registry): command frames and the unit's address.
using System;

namespace CommLibrary
{
    public class DeviceProvision
    {
        public ushort pMachineID;
        public ushort pDeviceID;
        public byte[] pDevSNONumber = new byte[5];
        public byte[] pDeviceName;
    }

    /// <summary>
    /// Frame: 01 20 03, length/100, length%100, ID_Machine, Device_ID (big-endian), 00 cmd, data from
    /// byte 11, checksum slot at length-2 (left 0, CMDSender fills it), 40.
    /// </summary>
    public class LCommand
    {
        private readonly int length;
        private readonly byte cmd;

        public int ID_Machine { get; set; }
        public int Device_ID { get; set; }

        public LCommand(int length, byte cmd)
        {
            this.length = length;
            this.cmd = cmd;
        }

        public byte[] getPackage_withoutDataArray()
        {
            return getPackage_withDataArray(Array.Empty<byte>());
        }

        public byte[] getPackage_withDataArray(byte[] data)
        {
            byte[] frame = new byte[length];
            frame[0] = 0x01;
            frame[1] = 0x20;
            frame[2] = 0x03;
            frame[3] = (byte)(length / 100);
            frame[4] = (byte)(length % 100);
            frame[5] = (byte)(ID_Machine >> 8);
            frame[6] = (byte)ID_Machine;
            frame[7] = (byte)(Device_ID >> 8);
            frame[8] = (byte)Device_ID;
            frame[10] = cmd;
            Array.Copy(data, 0, frame, 11, Math.Min(data.Length, length - 13));
            frame[length - 1] = 0x40;
            return frame;
        }
    }
}
