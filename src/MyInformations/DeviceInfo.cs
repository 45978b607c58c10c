using DCS_100.BasicClass;
using DCS_100.Model;
using JayLib.JayString;
using System;
using System.Text;

namespace DCS_100.MyInformations
{
    /// <summary>
    /// 设备信息类
    /// </summary>
    public class DeviceInfo : NotificationObject, IComparable<DeviceInfo>
    {
        private string _DeviceName;
        public string DeviceName
        {
            get { return _DeviceName; }
            set
            {
                _DeviceName = value;
                OnPropertyChanged(() => DeviceName);
            }
        }
        private string _DeviceMember;
        public string DeviceMember
        {
            get { return _DeviceMember; }
            set
            {
                _DeviceMember = value;
                OnPropertyChanged(() => DeviceMember);
            }
        }
        private string _DeviceNote;
        public string DeviceNote
        {
            get { return _DeviceNote; }
            set
            {
                _DeviceNote = value;
                OnPropertyChanged(() => DeviceNote);
            }
        }

        public int ID { get; set; }
        /// <summary>
        /// 构造方法1
        /// </summary>
        /// <param name="deviceName">设备名称</param>
        /// <param name="deviceIndex">设备MessageID</param>
        public DeviceInfo(string deviceName, string deviceIndex)
        {
            DeviceName = deviceName;
            DeviceNote = deviceIndex;
            DeviceMember = "";
            // Replies for this device arrive under its name plus "7B" and fill DeviceMember.
            ViewModelCommunication.MyMessager.Register<byte[]>(DeviceName + "7B", ReturnUserNameExecute);
        }
        /// <summary>
        /// 构造方法2
        /// </summary>
        public DeviceInfo(int deviceID, string deviceIndex)
        {
            ID = deviceID;
            // The high byte is written in hex and the low byte in decimal, so ID 2572 gives "0A" +
            // "12" = "0A12".
            DeviceName = (deviceID / 256).ToString("x2").ToUpper() + (deviceID % 256).ToString().RightJustified( 2, '0');
            DeviceNote = deviceIndex;
            DeviceMember = "";
            // Replies arrive under the id in four upper-case hex digits plus "7B".
            ViewModelCommunication.MyMessager.Register<byte[]>(deviceID.ToString("x4").ToUpper() + "7B", ReturnUserNameExecute);
        }

        /// <summary>
        /// Byte 0 picks the decoding (0x00 is ASCII, anything else UTF-8), byte 1 is the name
        /// length, and the name starts at byte 2. data must hold at least length + 2 bytes.
        /// </summary>
        private void ReturnUserNameExecute(byte[] data)
        {
            byte[] nameBytes;
            int length = data[1];
            nameBytes = new byte[length];// nameBytes 名称内容从data[2]开始存储
            for (int i = 0; i < length; i++)
            {
                nameBytes[i] = data[i + 2];
            }
            if (data[0].Equals(0x00))
            {   // ASCII编码
                DeviceMember = Encoding.ASCII.GetString(nameBytes);
            }
            else
            {
                DeviceMember = Encoding.UTF8.GetString(nameBytes);
            }
        }

        /// <summary>
        /// The device whose name matches the current connection sorts first. The rest, and a device
        /// compared with one of the same name, sort by ID ascending.
        /// </summary>
        public int CompareTo(DeviceInfo other)
        {
            if (this.DeviceName == SystemModel.GetInstance().ConnectionModel.DeviceName && other.DeviceName != this.DeviceName)
            {
                return -1;
            }
            else if (other.DeviceName == SystemModel.GetInstance().ConnectionModel.DeviceName && other.DeviceName != this.DeviceName) {
                return 1;
            }
            int Self = this.ID;
            int Other = other.ID;
            if (Self<Other)
            {
                return -1;
            }
            else if (Self == Other)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
