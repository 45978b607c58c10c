/*
 * Shows and edits a secondary device's limiter settings, keeping the shared
 * MinorData.SecondaryDeviceData.LimitEdit, the slider and rightNoiseControl1 in step. Edits from
 * rightNoiseControl1 are copied into the shared LimitEdit and sent to the device while connected,
 * or shown straight back on the controls while offline. Device updates arrive through
 * UpdateCompressorEvent and pass through SetLimitData. A per-limiter bypass flag and an all-bypass
 * flag are combined by RefreshControl to lock editing, and the remaining handlers forward load,
 * save, flat and volume commands.
 */
using DCS_100.Model;
using DCS_100.MyCustomControl;
using DCS_100.MyDatas;
using Lib.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// ClimitGDSlider.xaml 的交互逻辑
    /// </summary>
    public partial class ClimitGDSlider : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Labels handed to the slider as RatioStrings; the slider's RatioIndex is set from
        /// limit_ratio in SetLimitData.
        /// </summary>
        ObservableCollection<string> ratios = new ObservableCollection<string>()
        {
            "1:1",
            "1.5:1",
            "2.0:1",
            "2.5:1",
            "3.0:1",
            "3.5:1",
            "4.0:1",
            "4.5:1",
            "5.0:1",
            "5.5:1",
            "6.0:1",
            "6.5:1",
            "7.0:1",
            "7.5:1",
            "8.0:1",
            "8.5:1",
            "9.0:1",
            "9.5:1",
            "10:1",
            "10.5:1",
            "11:1",
            "11.5:1",
            "12.0:1",
            "Limit"
        };

        /// <summary>
        /// Mirrors the device's limit_bypas byte, where 0 means bypassed.
        /// </summary>
        bool _Bypass = false;
        /// <summary>
        /// Only toggled locally by BypasAllBtn_Click; device updates never change it.
        /// </summary>
        bool _AllBypass = false;
        public ClimitGDSlider()
        {
            this.InitializeComponent();
            // Threshold axis labels from -42 to 0 in steps of 6.
            this.NewLimitSlider.AxisTexts = new ObservableCollection<string>() { "-42", "-36", "-30", "-24", "-18", "-12", "-6", "0" };
            this.NewLimitSlider.RatioStrings = ratios;
            this.rightNoiseControl1.OnNoiseGateControlChangedEvent += OnNoiseControlChanged;

            // SetLimitData and RefreshControl both go through Dispatcher.Invoke, so this handler
            // works whichever thread raises the event.
            SystemModel.GetInstance().ConnectionModel.UpdateCompressorEvent += ClimitGDSlider_UpdateCompressorEvent;
        }

        private void ClimitGDSlider_UpdateCompressorEvent(LimitEdit limitEdit)
        {
            // Uses the same encoding BypassBtn_Click writes: 0 is bypassed, 1 is active.
            _Bypass = limitEdit.limit_bypas == 0;
            RefreshControl(_Bypass, _AllBypass);
            SetLimitData(limitEdit);
        }

        private void OnNoiseControlChanged(object sender)
        {
            var compressorEdit = sender as MyComperssorEdit;
            // Only these five fields are copied, so limit_bypas in the shared LimitEdit keeps its
            // current value.
            MinorData.SecondaryDeviceData.LimitEdit.limit_attack = compressorEdit.limitData.limit_attack;
            MinorData.SecondaryDeviceData.LimitEdit.limit_gain = compressorEdit.limitData.limit_gain;
            MinorData.SecondaryDeviceData.LimitEdit.limit_ratio = compressorEdit.limitData.limit_ratio;
            MinorData.SecondaryDeviceData.LimitEdit.limit_release = compressorEdit.limitData.limit_release;
            MinorData.SecondaryDeviceData.LimitEdit.limit_threshold = compressorEdit.limitData.limit_threshold;
            // When connected, the whole shared LimitEdit, bypass byte included, is sent; offline,
            // the controls are refreshed from the edited data instead.
            if (SystemModel.GetInstance().OnConnected)
            {
                MinorData.SecondaryDeviceData.SendCMD_CompressorSetting(MinorData.SecondaryDeviceData.LimitEdit);
            }
            else
            {
                SetLimitData(compressorEdit.limitData);
            }
        }

        public void SetLimitData(LimitEdit limitEdit)
        {
            this.Dispatcher.Invoke(() =>
            {
                // The shared copy is updated first so later commands send the values now shown.
                MinorData.SecondaryDeviceData.LimitEdit.copyLimitData(limitEdit);
                this.rightNoiseControl1.setLimitData_fresh(limitEdit);
                this.NewLimitSlider.RatioIndex = limitEdit.limit_ratio;
                this.NewLimitSlider.ThresholdIndex = limitEdit.limit_threshold;
            });
        }

        private void LoadBtn_Click(object sender, RoutedEventArgs e)
        {
            MinorData.SecondaryDeviceData.LoadCompressor();
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            MinorData.SecondaryDeviceData.SaveCompressor();
        }

        private void BypasAllBtn_Click(object sender, RoutedEventArgs e)
        {
            // With all-bypass on, data[0] becomes 0, otherwise 1; data[1] stays 0.
            _AllBypass = !_AllBypass;
            byte[] data = new byte[2];
            data[0] = (byte)(_AllBypass ? 0 : 1);
            // The lock on the controls changes even when offline; the command is only sent when
            // connected.
            RefreshControl(_Bypass, _AllBypass);
            if (SystemModel.GetInstance().OnConnected)
            {
                MinorData.SecondaryDeviceData.SendCMD_COMPAllBypass(data);
            }
        }

        private void BypassBtn_Click(object sender, RoutedEventArgs e)
        {
            _Bypass = !_Bypass;
            byte[] data = new byte[2];
            // The chained assignment writes the same byte into LimitEdit and data[0]; turning
            // bypass on stores 0. Only LimitEdit is sent.
            MinorData.SecondaryDeviceData.LimitEdit.limit_bypas = data[0] = (byte)(_Bypass ? 0 : 1);
            RefreshControl(_Bypass, _AllBypass);
            if (SystemModel.GetInstance().OnConnected)
            {
                MinorData.SecondaryDeviceData.SendCMD_CompressorSetting(MinorData.SecondaryDeviceData.LimitEdit);
            }
        }

        /// <summary>
        /// 图形界面刷新
        /// </summary>
        private void RefreshControl(bool bypass, bool allBypass)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Either flag locks editing: bypass false with allBypass true gives isBypass true,
                // disabling the controls and selecting bypassBtn.
                var isBypass = bypass || allBypass;
                // While bypassed, or all bypassed, editing, Flat, Save and Load are all disabled,
                // and the switcher shows the bypass state.
                this.rightNoiseControl1.IsEnabled = !isBypass;
                this.bypassBtn.IsSelected = isBypass;
                this.FlatBtn.IsEnabled = !isBypass;
                this.SaveBtn.IsEnabled = !isBypass;
                this.LoadBtn.IsEnabled = !isBypass;
            });
        }

        private void FlatBtn_Click(object sender, RoutedEventArgs e)
        {
            MinorData.SecondaryDeviceData.SendCMD_COMPFlat();
        }

        private void VolControl_ValueChangedEvent(JSpinner spinner, int value)
        {
            // The cast keeps only the low 8 bits, so 256 would be sent as 0.
            MinorData.SecondaryDeviceData.SendCMD_MinorVolume((byte)value);
        }
    }
}
