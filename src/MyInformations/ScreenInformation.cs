using System.Windows.Forms;

namespace DCS_100.MyInformations
{
    public static class ScreenInformation
    {
        public static Screen[] Screens { get; private set; }

        /// <summary>
        /// True when there is a second screen (Screens[1]) to show on.
        /// </summary>
        public static bool RefreshScreensInfo()
        {
            Screens = Screen.AllScreens;
            return Screens.Length >= 2;
        }
    }
}
