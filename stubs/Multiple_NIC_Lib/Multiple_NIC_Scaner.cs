// Stand-in for the Multiple_NIC_Lib library (not served by any registry): lists the PC's network adapters.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Multiple_NIC_Lib
{
    public class NIC_Info
    {
        public string NIC_Name1 { get; set; }
        public string NIC_IP1 { get; set; }
    }

    public class Multiple_NIC_Scaner
    {
        public static Multiple_NIC_Scaner multiple_NIC_Scaner = new Multiple_NIC_Scaner();

        public List<NIC_Info> Multiple_NIC_collection { get; } = new List<NIC_Info>();

        private Multiple_NIC_Scaner()
        {
            refresh();
        }

        /// <summary>
        /// Rebuilds the list: each adapter that is up, with its first IPv4 address.
        /// </summary>
        public void refresh()
        {
            Multiple_NIC_collection.Clear();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                UnicastIPAddressInformation ip = nic.GetIPProperties().UnicastAddresses
                    .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                if (nic.OperationalStatus == OperationalStatus.Up && ip != null)
                {
                    Multiple_NIC_collection.Add(new NIC_Info { NIC_Name1 = nic.Name, NIC_IP1 = ip.Address.ToString() });
                }
            }
        }
    }
}
