using System.Collections.Generic;
using System.Linq;

namespace DCS_100.MyDatas
{
    public enum DiscussMode
    {
        FIFO,
        Buzzer
    }

    /// <summary>
    /// Member ids (high byte * 256 + low byte) and states that the central unit reports.
    /// </summary>
    public static class DeviceData
    {
        public static List<int> OnlineMembers { get; } = new List<int>();

        public static List<int> SpeakingMembers { get; } = new List<int>();

        public static List<int> SilentMembers { get; } = new List<int>();

        public static List<int> SignInMembers { get; } = new List<int>();

        public static int PriorityDevice { get; set; }

        public static int MinorDeviceVolumeValue { get; set; }

        public static bool IsAllSilent { get; set; }

        public static bool OnSettingSilent { get; set; }

        public static DiscussMode DiscussMode { get; set; }

        public static void SilentAbsentMember()
        {
            // Copied first: the receive thread may refill the lists meanwhile.
            foreach (int id in OnlineMembers.Except(SignInMembers).ToList())
            {
                MainData.DCS100data.Sendcmd_ForbidSingleToTalk(id, true);
            }
        }
    }
}
