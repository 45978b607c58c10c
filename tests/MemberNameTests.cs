using System.Linq;
using System.Text;
using DCS_100.Model;
using DCS_100.MyInformations;
using Xunit;

namespace Program.Tests
{
    // ConnectionModel's 0x7B handler cannot run here (ConvertData names WPF types), so the notice
    // is sent through the messenger under the key and with the bytes that handler builds.
    [Collection("Device")]
    public class MemberNameTests
    {
        private static void Notify7B(int id, byte encoding, byte[] name)
        {
            byte[] data = new byte[] { encoding, (byte)name.Length }.Concat(name).ToArray();
            ViewModelCommunication.MyMessager.Notify(id.ToString("x4").ToUpper() + "7B", data);
        }

        [Fact]
        public void NameNoticeFillsTheMemberOfItsIdOnly()
        {
            // 0x0A1C: the key is "0A1C7B", while the shown name writes the low byte in decimal.
            DeviceInfo member = new DeviceInfo(0x0A1C, "1");
            DeviceInfo other = new DeviceInfo(0x0A1D, "2");
            Assert.Equal("0A28", member.DeviceName);

            byte[] name = Encoding.UTF8.GetBytes("Zoë");
            Notify7B(0x0A1C, 0x01, name);
            Assert.Equal("Zoë", member.DeviceMember);
            Assert.Equal("", other.DeviceMember);

            Notify7B(0x0A1C, 0x00, name);
            Assert.Equal("Zo??", member.DeviceMember);
        }

        [Fact]
        public void ConnectedUnitSortsFirstThenById()
        {
            ConnectionModel connection = SystemModel.GetInstance().ConnectionModel;
            string saved = connection.DeviceName;
            try
            {
                DeviceInfo a = new DeviceInfo(0x0003, "a");
                DeviceInfo b = new DeviceInfo(0x0105, "b");
                DeviceInfo c = new DeviceInfo(0x0A1C, "c");
                connection.DeviceName = c.DeviceName;
                // Member orders its items this way.
                Assert.Equal(new[] { c, a, b }, new[] { b, c, a }.OrderBy(d => d));
                Assert.Equal(0, c.CompareTo(c));
            }
            finally
            {
                connection.DeviceName = saved;
            }
        }
    }
}
