using DCS_100.MyDatas;

namespace DCS_100.MyUserControl
{
    static class MemberManager
    {
        /// <summary>
        /// Asks (request true) or cancels talk for a member; the priority device asks as priority talk.
        /// </summary>
        public static void MemberTalkRequest(int id, bool request)
        {
            MainData.DCS100data.Sendcmd_TalkRequest(id == DeviceData.PriorityDevice, id, request);
        }
    }
}
