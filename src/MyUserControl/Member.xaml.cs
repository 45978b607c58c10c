using DCS_100.Model;
using DCS_100.MyDatas;
using DCS_100.MyInformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// One DeviceItem per online member. A talking member gets a green border, a silenced one is
    /// dimmed.
    /// </summary>
    public partial class Member : UserControl
    {
        /// <summary>
        /// While true a click forbids or allows a member's talk; otherwise it asks or cancels talk.
        /// </summary>
        public static bool SilentMode;
        /// <summary>
        /// How many members may talk at once in the current discussion mode.
        /// </summary>
        public static int AllowMemberNum;

        // Kept per id, as each DeviceInfo stays registered with the messenger for its name.
        private readonly Dictionary<int, DeviceItem> items = new Dictionary<int, DeviceItem>();

        public Member()
        {
            InitializeComponent();
            ViewModelCommunication.MyMessager.Register(ViewModelCommunication.ReceiveNewACK, Refresh);
            ViewModelCommunication.MyMessager.Register(ViewModelCommunication.NewMembersState, Refresh);
            ViewModelCommunication.MyMessager.Register("Clear", () => Dispatcher.BeginInvoke(new Action(MemberPanel.Children.Clear)));
        }

        private void Refresh()
        {
            // Copied on the sender's thread, which is the one that fills these lists.
            int[] online = DeviceData.OnlineMembers.ToArray();
            int[] talking = DeviceData.SpeakingMembers.ToArray();
            int[] silent = DeviceData.SilentMembers.ToArray();
            Dispatcher.BeginInvoke(new Action(() =>
            {
                MemberPanel.Children.Clear();
                foreach (DeviceItem item in online.Select(GetItem).OrderBy(i => (DeviceInfo)i.DataContext))
                {
                    int id = ((DeviceInfo)item.DataContext).ID;
                    item.BorderThickness = new Thickness(talking.Contains(id) ? 3 : 0);
                    item.Opacity = silent.Contains(id) ? 0.5 : 1;
                    MemberPanel.Children.Add(item);
                }
                TalkCount.Text = talking.Length + " / " + AllowMemberNum;
            }));
        }

        private DeviceItem GetItem(int id)
        {
            if (!items.TryGetValue(id, out DeviceItem item))
            {
                item = new DeviceItem
                {
                    DataContext = new DeviceInfo(id, id.ToString()),
                    BorderBrush = Brushes.LimeGreen,
                    Width = 96,
                    Height = 64,
                    Margin = new Thickness(2),
                    Focusable = true
                };
                item.SetBinding(DeviceItem.DeviceNameProperty, "DeviceName");
                item.SetBinding(DeviceItem.DeviceIndexProperty, "DeviceNote");
                item.SetBinding(DeviceItem.DeviceMemberProperty, "DeviceMember");
                item.MouseLeftButtonUp += Item_MouseLeftButtonUp;
                items.Add(id, item);
                // A name that came before the member went online is replayed to its DeviceInfo.
                string key = id.ToString("X4") + "7B";
                if (MainData.DCS100data.MemberNameDataSet.TryGetValue(key, out List<byte> name))
                {
                    ViewModelCommunication.MyMessager.Notify(key, name.ToArray());
                }
            }
            return item;
        }

        private void Item_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DeviceItem item = (DeviceItem)sender;
            item.Focus();
            int id = ((DeviceInfo)item.DataContext).ID;
            if (SilentMode)
            {
                MainData.DCS100data.Sendcmd_ForbidSingleToTalk(id, !DeviceData.SilentMembers.Contains(id));
            }
            else
            {
                MemberManager.MemberTalkRequest(id, !DeviceData.SpeakingMembers.Contains(id));
            }
        }
    }
}
