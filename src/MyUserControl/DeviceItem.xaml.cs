/*
 * A list entry that shows a device's name, index and member text through dependency properties,
 * whose change callbacks write each new value straight into a named text block. While focused its
 * background takes ActivitedColor, and on losing focus it returns to a fixed blue-grey.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// DeviceItem.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceItem : UserControl
    {
        public DeviceItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Default highlight is light green; it is only applied when the item gets focus.
        /// </summary>
        public static readonly DependencyProperty ActivitedColorProperty = DependencyProperty.Register(
          "ActivitedColor", typeof(Brush), typeof(DeviceItem), new PropertyMetadata(new SolidColorBrush(Colors.LightGreen))
        );
        public Brush ActivitedColor
        {
            get { return (Brush)this.GetValue(ActivitedColorProperty); }
            set { this.SetValue(ActivitedColorProperty, value); }
        }

        public static readonly DependencyProperty DeviceNameProperty = DependencyProperty.Register(
          "DeviceName", typeof(string), typeof(DeviceItem), new PropertyMetadata(null, OnDeviceNameChanged)
        );
        public string DeviceName
        {
            get { return (string)this.GetValue(DeviceNameProperty); }
            set { this.SetValue(DeviceNameProperty, value); }
        }
        /// <summary>
        /// Copies the new value into the deviceName text block; the other two callbacks do the same
        /// for their own text blocks.
        /// </summary>
        private static void OnDeviceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DeviceItem)d).deviceName.Text = (string)e.NewValue;
        }

        public static readonly DependencyProperty DeviceIndexProperty = DependencyProperty.Register(
         "DeviceIndex", typeof(string), typeof(DeviceItem), new PropertyMetadata(null, OnDeviceIndexChanged)
       );
        public string DeviceIndex
        {
            get { return (string)this.GetValue(DeviceIndexProperty); }
            set { this.SetValue(DeviceIndexProperty, value); }
        }
        private static void OnDeviceIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DeviceItem)d).deviceIndex.Text = (string)e.NewValue;
        }

        public static readonly DependencyProperty DeviceMemberProperty = DependencyProperty.Register(
         "DeviceMember", typeof(string), typeof(DeviceItem), new PropertyMetadata(null, OnDeviceMemberChanged)
       );
        public string DeviceMember
        {
            get { return (string)this.GetValue(DeviceMemberProperty); }
            set { this.SetValue(DeviceMemberProperty, value); }
        }
        private static void OnDeviceMemberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DeviceItem)d).deviceMember.Text = (string)e.NewValue;
        }

        /// <summary>
        /// ActivitedColor is read at focus time, so changing it while focused takes effect only on
        /// the next focus.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            backgroundRectangle.Fill = ActivitedColor;
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // The fill goes back to RGB(123, 162, 200) whatever it was before focus, using a new
            // brush each time.
            backgroundRectangle.Fill = new SolidColorBrush(Color.FromRgb(123, 162, 200));
        }
    }
}
