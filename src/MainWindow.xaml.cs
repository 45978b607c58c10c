/*
 * The main window turns messenger keys into UI changes, picks the network adapter on load, and
 * starts connection, sign-in and vote actions from its buttons. The constructor publishes three
 * controls through static fields before it registers handlers, so other code and the scan handlers
 * can reach them. Every handler is passed to the UI thread through OnUI. The sign-in and
 * vote-preview buttons store the current online member count in ConferenceData before notifying
 * listeners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommLibrary;
using DCS_100.Model;
using static DCS_100.Model.ViewModelCommunication;
using DCS_100.MyDatas;
using Lib.Controls;
using LocalizationLib;

namespace DCS_100
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Read once in Window_Loaded, right after the adapter dialog closes; setting it later does
        /// not change NetCilent.LocalAddress.
        /// </summary>
        public static string LocalNICIP;
        /// <summary>
        /// Null until a MainWindow has been constructed.
        /// </summary>
        public static CLed Led;
        public static CLed Led2;
        public static Button _Link;

        public MainWindow()
        {
            InitializeComponent();
            Led = ConLed;
            Led2 = ConLed2;
            _Link = LinkButton;

            MyMessager.Register("SYSLOCK", () => OnUI(() => MainTab.IsEnabled = false));
            MyMessager.Register("SYSUNLOCK", () => OnUI(() => MainTab.IsEnabled = true));
            MyMessager.Register("toMain", () => OnUI(() => MainTab.SelectedIndex = 0));
            // Both keys select the first tab.
            MyMessager.Register("ToDevice", () => OnUI(() => MainTab.SelectedIndex = 0));
            MyMessager.Register("ToVote", () => OnUI(() => MainTab.SelectedIndex = 2));
            // The connection state and firmware text are read when the queued action runs on the
            // UI thread, not when the key is notified.
            MyMessager.Register("version", () => OnUI(() => VersionLabel.Content =
                SystemModel.GetInstance().OnConnected ? "Firmware " + MainData.DCS100data.FirmwareVersion : ""));
            MyMessager.Register(StartScanDevice, () => OnUI(() => _Link.IsEnabled = false));
            MyMessager.Register(StopScanDevice, () => OnUI(() => _Link.IsEnabled = true));
            // Exactly one of the member list and the EQ view is visible after this handler runs.
            MyMessager.Register<bool>(ShowMembers, show => OnUI(() =>
            {
                MemberView.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
                EQView.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
            }));
        }

        // The adapter and language are chosen once both windows exist, so that the dialog's
        // language notices reach every receiver.
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog closes, so the address copied next is the one
            // chosen there.
            new NIC_Select().ShowDialog();
            NetCilent.LocalAddress = LocalNICIP;
            Title = Final.sysTitle;
            _Link.Content = LocalizationManager.GetString("connect_btn");
        }

        // Messages arrive on any thread.
        private void OnUI(Action action)
        {
            // BeginInvoke returns at once; the notifying thread does not wait for the change.
            Dispatcher.BeginInvoke(action);
        }

        private void LinkButton_Click(object sender, RoutedEventArgs e)
        {
            SystemModel systemModel = SystemModel.GetInstance();
            if (systemModel.OnConnected)
            {
                systemModel.ConnectionModel.Disconnect();
            }
            else
            {
                systemModel.ConnectionModel.DeviceScaner.startScan();
            }
        }

        private void SignInPreview_Click(object sender, RoutedEventArgs e)
        {
            ConferenceData.ConferenceAllMemberCount = DeviceData.OnlineMembers.Count;
            MyMessager.Notify(SignInPreview);
        }

        private void StartSignIn_Click(object sender, RoutedEventArgs e)
        {
            ConferenceData.ConferenceAllMemberCount = DeviceData.OnlineMembers.Count;
            MainData.DCS100data.SendCMD_SignIn(true);
            MyMessager.Notify(StartSignIn);
        }

        private void VotePreview_Click(object sender, RoutedEventArgs e)
        {
            ConferenceData.ConferenceAllMemberCount = DeviceData.OnlineMembers.Count;
            MyMessager.Notify(VotePreview);
        }

        private void StartVote_Click(object sender, RoutedEventArgs e)
        {
            ConferenceData.VoteError = false;
            MainData.DCS100data.Sendcmd_VoteControl(false);
            MyMessager.Notify(StartVote);
        }
    }
}
