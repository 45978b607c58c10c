// Stand-in for the VersionLib library (not served by any registry): identity and versions of a unit.
namespace VersionLib
{
    public class VersionInformation
    {
        public int AppID { get; set; }
        public int DeviceID { get; set; }
        public int MachineType { get; set; }
        public string ReleaseVersion { get; set; }
        public string HardwareVersion { get; set; }
    }
}
