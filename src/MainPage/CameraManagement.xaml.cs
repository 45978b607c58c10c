/*
 * Navigation page for camera settings with no logic beyond loading its XAML layout. The navigator
 * sets and reads the four movement auto-properties, and PageType identifies the page.
 */
using System.Windows;
using System.Windows.Controls;

using DCS_100.Model;
using DCS_100.BasicClass;
using static DCS_100.Model.ViewModelCommunication;
using DCS_100.MyDatas;

namespace DCS_100.MainPage
{
    public partial class CameraManagement : Page, ICanMove
    {
        public CameraManagement()
        {
            InitializeComponent();
        }

        public bool CanMoveForward
        {
            get;
            set;
        }

        public bool CanMoveBackward
        {
            get;
            set;
        }

        public int ForwardIndex
        {
            get;
            set;
        }

        public int BackwardIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed value; nothing on this page changes it, so navigation code can key this page on
        /// CameraSetting.
        /// </summary>
        public PageType PageType
        {
            get
            {
                return PageType.CameraSetting;
            }
        }
    }
}
