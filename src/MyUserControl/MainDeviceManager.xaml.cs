/*
 * Mirrors a conference device's state on the main panel and turns the user's clicks, wheel turns
 * and slider drags into device commands. Device reports arrive through the ConnectionModel events
 * hooked in InitialUpdateEvent and through messenger registrations made in the constructor. Each
 * handler moves its control changes onto the UI thread, with either the blocking Dispatcher.Invoke
 * or the queued DpInvoke. Most click handlers send a command through MainData.DCS100data only
 * while SystemModel reports a connection, and otherwise only change the visuals locally. The
 * toggle flags and the DataBinding volume and time properties are shared by both paths, so a
 * device report overwrites whatever a click last set. The volume sliders appear on hover and are
 * hidden by a repeating 2-second timer that is governed by VolSign.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DCS_100.MyDatas;
using DCS_100.ViewModel;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// MainDeviceManager.xaml 的交互逻辑
    /// </summary>
    public partial class MainDeviceManager : UserControl
    {
        /// <summary>
        /// Parameterless callback type accepted by DpInvoke, so lambdas can be queued onto the
        /// dispatcher.
        /// </summary>
        private delegate void UpdateDo();

        /// <summary>
        /// Written only in OnConnectionChangedExecute, on the UI thread. Because it is static,
        /// every instance of the control shares this one value.
        /// </summary>
        public static bool connectDevice;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
        /// VolHideTimer_Elapsed hides the sliders through DpInvoke instead of touching them
        /// directly.
        /// </summary>
        private System.Timers.Timer volHideTimer = new System.Timers.Timer();
        /// <summary>
        /// [0] is true while the speaker dial was entered last, [1] while the monitor dial was, and
        /// [2] once the mouse has left a slider. VolHideTimer_Elapsed hides only when [2] and one
        /// of the others are true.
        /// </summary>
        public bool[] VolSign = { false, false, true };
        /// <summary>
        /// Result of DataBinding.GetDataBinding() kept for the volume and music handlers, which
        /// read and write SpeakerVol, MonitorVol and the playback time fields through it.
        /// </summary>
        DataBinding UIDataBinding;
        /// <summary>
        /// Flipped by the stop click while disconnected, and set by SetMusicControlFromData: true
        /// for the stop state (2), false for play and pause.
        /// </summary>
        private bool StopSign = false;
        /// <summary>
        /// Toggled by the repeat click and replaced by SetMusicRepeatFromData, so the next click
        /// toggles from whatever the device last reported.
        /// </summary>
        private bool RepeatSign = false;
        /// <summary>
        /// Toggled by the record click and replaced by SetRecordFromData. Any nonzero byte from the
        /// device counts as recording.
        /// </summary>
        public bool RecordSign = false;
        /// <summary>
        /// One tick per second, started only by the disconnected branch of the record click. Each
        /// tick advances recordSeconds by one.
        /// </summary>
        private System.Timers.Timer RecordTimer = new System.Timers.Timer(1000);
        /// <summary>
        /// The 3-second cooldown after a scan starts. The constructor sets AutoReset to false, so
        /// each Start produces a single Elapsed.
        /// </summary>
        private System.Timers.Timer researchTimer = new System.Timers.Timer(3000);
        /// <summary>
        /// The seconds counter for RecordTimer.
        /// </summary>
        private int recordSeconds;
        /// <summary>
        /// Shared by Priority_sign0_MouseDown and Priority_btn_Click, which both toggle it, and
        /// overwritten by PriorityChangedExecute when the messenger reports a change.
        /// </summary>
        public bool PrioritySign = false;
        /// <summary>
        /// 讨论模式容器
        /// </summary>
        public List<int> DiscussNums = new List<int> { 1, 3, 6, 9, 12 };
        public int[] VolumeArray = new int[2];
        /// <summary>
        /// 系统Data类
        /// </summary>
        private Model.SystemModel systemModel;
        /// <summary>
        /// U盘是否检测到
        /// </summary>
        private bool USBExist = false;

        /// <summary>
        /// 构造器
        /// </summary>
        public MainDeviceManager()
        {
            // Taken before InitializeComponent and kept for the whole life of the control.
            UIDataBinding = DataBinding.GetDataBinding();
            InitializeComponent();
            // Must run after InitializeComponent, because it subscribes to named elements that
            // only exist once the component tree is built.
            InitialEvent();

            // Auto-reset is left at its default of true, so this fires every 2 s until
            // VolHideTimer_Elapsed stops it.
            volHideTimer.Interval = 2000;
            // The handler checks VolSign on each tick and stops the timer only once it has hidden
            // the sliders.
            volHideTimer.Elapsed += VolHideTimer_Elapsed;

            // Also uses named elements, and attaches the labels and the progress line to the
            // DataBinding properties.
            InitialBinding();
            // Sets systemModel, which Research_MouseDown dereferences, so this must run before the
            // connect control can be clicked.
            InitialUpdateEvent();

            //优先发言锁定信息
            Model.ViewModelCommunication.MyMessager.Register<bool>(Model.ViewModelCommunication.PriorityChanged, PriorityChangedExecute);
            //获取连接信息
            Model.ViewModelCommunication.MyMessager.Register<bool>(Model.ViewModelCommunication.OnConnected,
                OnConnectionChangedExecute);
            //获取fifo或buzzer信息
            Model.ViewModelCommunication.MyMessager.Register<byte>("0x7e", OnFIFOChanged);

            //监听语言变化
            Model.ViewModelCommunication.MyMessager.Register("Lanuage", LanguageChange);

            researchTimer.Elapsed += ResearchTimer_Elapsed;
            // With AutoReset false, each Start yields exactly one Elapsed, 3 s later, which
            // re-arms canResearch.
            researchTimer.AutoReset = false;
        }

        /// <summary>
        /// 语言切换重绘
        /// </summary>
        private void LanguageChange()
        {
            // Casting the slider values truncates them: a value of 12.9 becomes 12.
            int speakerLevel = (int)VolControl.Value;
            int monitorLevel = (int)MVolControl.Value;

            //两个按钮都要刷新
            VolChangeFromData(speakerLevel, true);
            // Feeding both current levels back through VolChangeFromData reassigns both volume
            // properties and redraws both dials, once speaker and once monitor.
            VolChangeFromData(monitorLevel, false);
        }

        //连接按键点击后三秒内不可再次点击
        private void ResearchTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread and only reopens the scan gate. It touches no UI.
            canResearch = true;
        }


        #region 　设置adheater　UI的　Priority　事件回调
        /// <summary>
        /// 优先发言值变化回调
        /// </summary>
        /// <param name="obj"></param>
        private void PriorityChangedExecute(bool obj)
        {
            // Stored before the dispatch, so a click that follows toggles from the reported value
            // rather than from the last local toggle.
            this.PrioritySign = obj;
            // Dispatcher.Invoke is synchronous: the messenger's calling thread waits until the UI
            // thread has applied the change.
            Dispatcher.Invoke(new Action(() =>
            {
                this.Priority_btn.IsSelected = this.PrioritySign;

                // A true report lights the priority body Snow, and false greys it DarkGray.
                if (obj)
                {
                    prioritybody.Fill = new SolidColorBrush(Colors.Snow);
                }
                else
                {
                    prioritybody.Fill = new SolidColorBrush(Colors.DarkGray);
                }
            }));
        }
        #endregion

        /// <summary>
        /// fifo和buzzer值皆会值变化回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnFIFOChanged(byte obj)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Only the byte 1 means FIFO. Every other value, including 0, selects Buzzer and
                // records DiscussMode.Buzzer.
                if (obj == 1)
                {
                    FIFO.IsSelected = true;
                    Buzzer.IsSelected = false;
                    DeviceData.DiscussMode = MyDatas.DiscussMode.FIFO;
                }
                else
                {
                    FIFO.IsSelected = false;
                    Buzzer.IsSelected = true;
                    DeviceData.DiscussMode = MyDatas.DiscussMode.Buzzer;
                }
            }));
        }

        #region 连接更改
        private void OnConnectionChangedExecute(bool obj)//连接了接下来就是获取信息
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // The connection flag and three LEDs (this panel's and the two on MainWindow) all
                // follow obj: green while connected, normal otherwise.
                connectDevice = obj;
                ConLED.LedStatus = obj ? Lib.Controls.LED_Status.LED_Green : Lib.Controls.LED_Status.LED_Normal;
                MainWindow.Led.LedStatus = obj ? Lib.Controls.LED_Status.LED_Green : Lib.Controls.LED_Status.LED_Normal;
                MainWindow.Led2.LedStatus = obj ? Lib.Controls.LED_Status.LED_Green : Lib.Controls.LED_Status.LED_Normal;

                if (obj)
                {//如果连接上设备

                    // The link button is re-enabled here and relabelled so the same button now
                    // disconnects.
                    MainWindow._Link.IsEnabled = true;

                    MainWindow._Link.Content = LocalizationLib.LocalizationManager.GetString("disconnect_btn");

                    //必须要先关闭搜索网络设备，否则界面会卡住
                    Model.SystemModel.GetInstance().ConnectionModel.DeviceScaner.stopScan();
                    //先禁止进入静听操作发言人数变化
                    Member.SilentMode = false;
                    // Both silent switches are cleared to match Member.SilentMode = false, so
                    // neither silent mode is active at connect.
                    AllSilent.IsSelected = false;
                    PickSilent.IsSelected = false;
                }
                else
                {   //把界面文字置为未连接
                    // On disconnect the link button offers connect again, and four messenger
                    // notices follow: unlock, return to main, clear the list, clear the version.
                    MainWindow._Link.Content = LocalizationLib.LocalizationManager.GetString("connect_btn");

                    //解锁主界面
                    Model.ViewModelCommunication.MyMessager.Notify("SYSUNLOCK");

                    //切换界面到主界面
                    Model.ViewModelCommunication.MyMessager.Notify("toMain");

                    //清空列表
                    Model.ViewModelCommunication.MyMessager.Notify("Clear");

                    //清除版本号
                    Model.ViewModelCommunication.MyMessager.Notify("version");
                }
            }));
        }
        #endregion

        #region   AdHeater数据绑定相关的菜单区域的操作
        /// <summary>
        /// MainDeviceManager的数据绑定
        /// </summary>
        public void InitialBinding()
        {
            // Both volume labels pass through VolumeValueConverter, so they show the converted
            // text rather than the raw 0–30 level.
            speakerLabel.SetBinding(ContentProperty, new System.Windows.Data.Binding("SpeakerVol")
            {
                Source = DataBinding.GetDataBinding(),
                Converter = Converter.MyConverters.VolumeValueConverter
            });
            monitorLabel.SetBinding(ContentProperty, new System.Windows.Data.Binding("MonitorVol")
            {
                Source = DataBinding.GetDataBinding(),
                Converter = Converter.MyConverters.VolumeValueConverter
            });

            // Total and current play times go through TimeToStringConverter. The stop and record
            // handlers reset both to 0.
            MusicTotalTime.SetBinding(ContentProperty, new System.Windows.Data.Binding("FileTotalTime")
            {
                Source = DataBinding.GetDataBinding(),
                Converter = Converter.MyConverters.TimeToStringConverter
            });
            MusicCurrentTime.SetBinding(ContentProperty, new System.Windows.Data.Binding("FileCurrentTime")
            {
                Source = DataBinding.GetDataBinding(),
                Converter = Converter.MyConverters.TimeToStringConverter
            });
            filename.SetBinding(ContentProperty, new System.Windows.Data.Binding("FileName")
            {
                Source = DataBinding.GetDataBinding()
            });
            // Progress is drawn as the X2 end of a Line. The stop and record-end paths reset
            // MusicProgress to 2, not 0.
            MusicProgressBar.SetBinding(Line.X2Property, new System.Windows.Data.Binding("MusicProgress")
            {
                Source = DataBinding.GetDataBinding()
            });
            // RecordTimer_Elapsed assigns RecordTime.Content directly. In WPF that local
            // assignment replaces this one-way binding on the label.
            RecordTime.SetBinding(ContentProperty, new System.Windows.Data.Binding("RecordTime")
            {
                Source = DataBinding.GetDataBinding()
            });
        }
        /// <summary>
        /// 事件监听
        /// </summary>
        private void InitialEvent()
        {
            // Hooks MouseDown on the music, repeat, record and priority shapes, plus the record
            // tick. The remaining handlers in this class are not attached here.
            music_stop_sign0.MouseDown += Music_stop_sign0_MouseDown;
            music_pre_sign0.MouseDown += Music_pre_sign0_MouseDown;
            music_start_sign0.MouseDown += Music_start_sign0_MouseDown;
            music_next_sign0.MouseDown += Music_next_sign0_MouseDown;
            music_pause_sign0.MouseDown += Music_pause_sign0_MouseDown;
            repeat_sign0.MouseDown += Repeat_sign0_MouseDown;
            record_sign0.MouseDown += Record_sign0_MouseDown;
            RecordTimer.Elapsed += RecordTimer_Elapsed;
            priority_sign0.MouseDown += Priority_sign0_MouseDown;
        }
        /// <summary>
        /// 音乐停止按钮
        /// </summary>
        private void Music_stop_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The music command codes are 0 pause, 1 play, 2 stop, 3 previous and 4 next.
            // SetMusicControlFromData reads back 0, 1 and 2 to redraw the buttons once the device
            // answers.
            if (Model.SystemModel.GetInstance().OnConnected)
            {
                MainData.DCS100data.Sendcmd_MusicControl(2);
            }
            else//测试阶段//测试主界面//
            {
                // While disconnected, each stop click flips StopSign and swaps the pause and start
                // buttons locally.
                StopSign = !StopSign;
                if (StopSign)
                {
                    MusicPause.Visibility = Visibility.Hidden;
                    MusicPauseLabel.Visibility = Visibility.Hidden;
                    MusicStart.Visibility = Visibility.Visible;
                    MusicStartLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    MusicPause.Visibility = Visibility.Visible;
                    MusicPauseLabel.Visibility = Visibility.Visible;
                    MusicStart.Visibility = Visibility.Hidden;
                    MusicStartLabel.Visibility = Visibility.Hidden;
                }
            }
            // The time and progress reset runs in both branches, immediately, without waiting for
            // the device's stop report.
            UIDataBinding.FileCurrentTime = 0;
            UIDataBinding.FileTotalTime = 0;
            UIDataBinding.MusicProgress = 2;
        }
        /// <summary>
        /// 音乐上一曲按钮
        /// </summary>
        private void Music_pre_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Previous track has no offline effect. It only sends code 3 while connected.
            if (Model.SystemModel.GetInstance().OnConnected)
            {
                MainData.DCS100data.Sendcmd_MusicControl(3);
            }
        }
        /// <summary>
        /// 音乐播放按钮
        /// </summary>
        private void Music_start_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // While connected the visuals wait for SetMusicControlFromData(1). Offline, the panel
            // switches straight to its playing look, with pause shown and start hidden.
            if (Model.SystemModel.GetInstance().OnConnected)//连接上可以工作
            {
                MainData.DCS100data.Sendcmd_MusicControl(1);
            }
            else//测试阶段//测试主界面//
            {
                MusicPause.Visibility = Visibility.Visible;
                MusicPauseLabel.Visibility = Visibility.Visible;
                MusicStart.Visibility = Visibility.Hidden;
                MusicStartLabel.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 音乐下一曲按钮
        /// </summary>
        private void Music_next_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Model.SystemModel.GetInstance().OnConnected)
            {
                MainData.DCS100data.Sendcmd_MusicControl(4);
            }
        }
        /// <summary>
        /// 音乐暂停按钮
        /// </summary>
        private void Music_pause_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Model.SystemModel.GetInstance().OnConnected)//连接上可以工作
            {
                MainData.DCS100data.Sendcmd_MusicControl(0);
            }
            else//测试阶段//测试主界面//
            {
                // The offline pause shows start and hides pause, the same layout
                // SetMusicControlFromData uses for code 0.
                MusicPause.Visibility = Visibility.Hidden;
                MusicPauseLabel.Visibility = Visibility.Hidden;
                MusicStart.Visibility = Visibility.Visible;
                MusicStartLabel.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 音乐单曲循环按钮
        /// </summary>
        private void Repeat_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is toggled before the connection check, so the command and the fill below
            // both use the new value. Offline, only the fill changes.
            RepeatSign = !RepeatSign;
            if (Model.SystemModel.GetInstance().OnConnected)//连接上可以工作
            {
                // 0x01 turns repeat on and 0x00 turns it off, the same encoding
                // SetMusicRepeatFromData accepts.
                MainData.DCS100data.Sendcmd_Repeat(RepeatSign ? (byte)0x01 : (byte)0x00);
            }
            //手动刷新的时候
            if (RepeatSign)
            {
                RepeatSignNum.Fill = new SolidColorBrush(Colors.PowderBlue);
            }
            else RepeatSignNum.Fill = new SolidColorBrush(Colors.LightGray);
        }
        /// <summary>
        /// 音乐录音按钮
        /// </summary>
        private void Record_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // While connected, the panel waits for SetRecordFromData to redraw. Offline, the local
            // timer and control locks below stand in for the device.
            RecordSign = !RecordSign;
            if (Model.SystemModel.GetInstance().OnConnected)//连接上可以工作
            {
                MainData.DCS100data.Sendcmd_Record(RecordSign ? (byte)0x01 : (byte)0x00);
            }//测试阶段//测试主界面//
            else
            {
                if (RecordSign)
                {
                    // Each recording counts from zero.
                    recordSeconds = 0;
                    // The timer is started after recordSeconds is cleared, so the first tick shows
                    // 0:00:01.
                    RecordTimer.Start();
                    record_sign2.Fill = new SolidColorBrush(Colors.LightBlue);
                    MusicPause.IsEnabled = false;
                    MusicStart.IsEnabled = false;
                    MusicStop.IsEnabled = false;
                    MusicPre.IsEnabled = false;
                    MusicNext.IsEnabled = false;
                    Repeat.IsEnabled = false;
                    // The record control itself stays enabled while the playback controls are
                    // locked, so recording can still be stopped.
                    record_sign0.IsEnabled = true;
                }
                else
                {
                    // Stopping the timer leaves the last count on the label until the next
                    // recording restarts from zero.
                    RecordTimer.Stop();
                    record_sign2.Fill = new SolidColorBrush(Colors.LightGray);
                    MusicPause.IsEnabled = true;
                    MusicStart.IsEnabled = true;
                    MusicStop.IsEnabled = true;
                    MusicPre.IsEnabled = true;
                    MusicNext.IsEnabled = true;
                    Repeat.IsEnabled = true;
                    MusicControl.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// 音乐录音计时
        /// </summary>
        private void RecordTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Incremented on a thread-pool thread, while the label text is built later on the UI
            // thread from whatever recordSeconds holds by then.
            recordSeconds++;
            DpInvoke(() =>
            {
                // The count is in seconds, and one second is 10,000,000 ticks of 100 ns, so
                // recordSeconds = 75 builds a DateTime of 0:01:15. "H" is the 24-hour field of a DateTime, so past
                // 23:59:59 the display wraps back to 0:00:00.
                RecordTime.Content = new System.DateTime(recordSeconds * 10000000L).ToString("H:mm:ss");
            });
        }
        /// <summary>
        /// 音乐优先权请求按钮
        /// </summary>
        private void Priority_sign0_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggled regardless of the connection. Offline, nothing is drawn; while connected,
            // the new value is requested for DeviceData.PriorityDevice and the fill changes only
            // when PriorityChangedExecute reports back.
            PrioritySign = !PrioritySign;
            if (Model.SystemModel.GetInstance().OnConnected)//连接上可以工作
            {
                MemberManager.MemberTalkRequest(DeviceData.PriorityDevice, PrioritySign);
            }
        }
        #endregion

        #region  AdHearter  other Operation
        /// <summary>
        /// 搜索控件的响应函数
        /// </summary>
        private bool canResearch = true;//是否可以点击,点击连接键，3秒内不能被点击
        /// <summary>
        /// While connected, a click always disconnects, whatever the cooldown. While disconnected,
        /// it starts a device scan at most once per 3-second window.
        /// </summary>
        private void Research_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //是否连接到设备？

            if (systemModel.OnConnected)
            {
                systemModel.ConnectionModel.Disconnect();
            }
            else
            {
                if (canResearch)
                {
                    //当前状态没有连接上终端，开启搜索网络设备
                    systemModel.ConnectionModel.DeviceScaner.startScan();
                    // The gate closes before the timer starts. ResearchTimer_Elapsed reopens it 3
                    // s later on a thread-pool thread.
                    canResearch = false;
                    researchTimer.Start();
                }
            }
        }

        /// <summary>
        /// UI_Slider滑条隐藏计时的响应函数
        /// </summary>
        private void VolHideTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Hides only when the pointer has left a slider (VolSign[2]) and one dial was entered
            // last. Otherwise the auto-resetting timer tries again 2 s later.
            if (VolSign[0] == true || VolSign[1] == true)
            {
                if (VolSign[2] == true)
                {
                    VolControlHidden();
                    // Stopping here ends the repeat cycle. The next VolDial_MouseLeave starts a
                    // new countdown.
                    volHideTimer.Stop();
                }
            }
        }
        /// <summary>
        /// 滑条消失
        /// </summary>
        private void VolControlHidden()
        {
            // Both sliders are hidden, whichever one was showing, and the work is queued because
            // this runs on the timer's thread.
            DpInvoke(() =>
            {
                VolControl.Visibility = Visibility.Hidden;
                MVolControl.Visibility = Visibility.Hidden;
            });
        }

        #endregion

        #region adHearter  UI滑动条响应函数

        /// <summary>
        /// adHearter UI滑动条的响应函数
        /// </summary>
        private void Vol_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // One standard wheel notch reports a Delta of 120, so i is ±1 per notch and 240 gives
            // 2. Integer division turns a partial delta such as 40 into 0.
            int i = e.Delta / 120;
            // The slider-left flag is cleared so the pending timer tick won't hide the slider
            // during scrolling.
            VolSign[2] = false;
            int[] temp = new int[2];
            temp[0] = UIDataBinding.SpeakerVol; temp[1] = UIDataBinding.MonitorVol;
            if (VolSign[0] == true)
            {
                temp[0] += i;
                // The level must stay within 0–30. With speaker at 29 and i = 2, the 31 is undone
                // back to 29, and no command is sent.
                if (temp[0] < 0 || temp[0] > 30)
                {
                    temp[0] -= i;
                }
                else
                {
                    if (Model.SystemModel.GetInstance().OnConnected)
                    {
                        //调节数音量值必须发给设备//
                        MainData.DCS100data.Sendcmd_volumechange(temp[1], temp[0]);
                    }
                }
                // The dial, the bound property and the slider are rewritten even when the step was
                // undone, which leaves them at the unchanged level.
                AttachedPropertys.RotationProperty.SetAngle(speakerVol, temp[0]);
                DataBinding.GetDataBinding().SpeakerVol = temp[0];
                VolControl.Value = temp[0];
            }
            // Speaker_MouseEnter and Monitor_MouseEnter each set one flag and clear the other, so
            // at most one of these two blocks acts per scroll.
            if (VolSign[1] == true)
            {
                temp[1] += i;
                if (temp[1] < 0 || temp[1] > 30)
                {
                    temp[1] -= i;
                }
                else
                {
                    if (Model.SystemModel.GetInstance().OnConnected)
                    {
                        //调节数音量值必须发给设备//
                        MainData.DCS100data.Sendcmd_volumechange(temp[1], temp[0]);
                    }
                }
                AttachedPropertys.RotationProperty.SetAngle(monitorVol, temp[1]);
                DataBinding.GetDataBinding().MonitorVol = temp[1];
                MVolControl.Value = temp[1];

            }
            VolSign[2] = false;
        }

        /// <summary>
        /// 只调节一路音量，改为放音量
        /// </summary>
        private void Vol_MouseWheel1(object sender, MouseWheelEventArgs e)
        {
            // Speaker-only variant that ignores VolSign[0]. At level 0, one notch down gives -1,
            // which is restored to 0, and nothing is sent.
            int i = e.Delta / 120;
            VolSign[2] = false;
            int[] temp = new int[2];
            temp[0] = UIDataBinding.SpeakerVol; temp[1] = UIDataBinding.MonitorVol;
            temp[0] += i;
            if (temp[0] < 0 || temp[0] > 30)
            {
                temp[0] -= i;

            }
            else
            {
                if (Model.SystemModel.GetInstance().OnConnected)
                {
                    //调节数音量值必须发给设备//
                    MainData.DCS100data.Sendcmd_volumechange(temp[1], temp[0]);

                }
            }
            AttachedPropertys.RotationProperty.SetAngle(speakerVol, temp[0]);
            DataBinding.GetDataBinding().SpeakerVol = temp[0];
            VolControl.Value = temp[0];
            VolSign[2] = false;
        }
        /// <summary>
        /// 只调节一路音量，改为监听音量
        /// </summary>
        private void Vol_MouseWheel2(object sender, MouseWheelEventArgs e)
        {
            // Monitor-only variant with the same 0–30 limit. At 30, one notch up yields 31, which
            // is reverted, and no command goes out.
            int i = e.Delta / 120;
            VolSign[2] = false;
            int[] temp = new int[2];
            temp[0] = UIDataBinding.SpeakerVol; temp[1] = UIDataBinding.MonitorVol;
            temp[1] += i;
            if (temp[1] < 0 || temp[1] > 30)
            {
                temp[1] -= i;
            }
            else
            {
                if (Model.SystemModel.GetInstance().OnConnected)
                {
                    //调节数音量值必须发给设备//
                    MainData.DCS100data.Sendcmd_volumechange(temp[1], temp[0]);
                }
            }
            AttachedPropertys.RotationProperty.SetAngle(monitorVol, temp[1]);
            DataBinding.GetDataBinding().MonitorVol = temp[1];
            MVolControl.Value = temp[1];
            VolSign[2] = false;
        }

        /// <summary>
        /// 鼠标悬停在幅度图标上
        /// </summary>
        private void Speaker_MouseEnter(object sender, MouseEventArgs e)
        {
            // The speaker becomes the dial entered last, its slider appears at the current level,
            // and any running countdown is stopped so the slider won't vanish under the pointer.
            VolSign[0] = true;
            VolSign[1] = false;
            VolControl.Visibility = Visibility.Visible;
            // If the slider's ValueChanged handler is attached, this assignment runs it whenever
            // the value differs.
            VolControl.Value = UIDataBinding.SpeakerVol;
            if (volHideTimer.Enabled)
            {
                volHideTimer.Stop();
            }
        }
        /// <summary>
        /// 鼠标悬停在监听图标上
        /// </summary>
        private void Monitor_MouseEnter(object sender, MouseEventArgs e)
        {
            // The monitor becomes the dial entered last. Its own slider, MVolControl, is shown and
            // synced, and the countdown is cancelled.
            VolSign[0] = false;
            VolSign[1] = true;
            MVolControl.Visibility = Visibility.Visible;
            MVolControl.Value = UIDataBinding.MonitorVol;
            if (volHideTimer.Enabled)
            {
                volHideTimer.Stop();
            }
        }
        /// <summary>
        /// 滑条隐藏1
        /// </summary>
        private void Slider_MouseLeave(object sender, MouseEventArgs e)
        {
            // Only sets the flag. The actual hiding waits for the next tick of volHideTimer.
            VolSign[2] = true;
        }
        /// <summary>
        /// 滑条值更改
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Writing the truncated value back raises ValueChanged once more with a whole number.
            // That second pass assigns the same value, which raises nothing, so 12.7 settles at 12
            // after one extra pass.
            VolControl.Value = (int)VolControl.Value;
            VolSign[2] = false;
            // Maps the 0–30 scale onto 0–287.5 degrees of dial rotation, so level 12 gives 12/30 ×
            // 287.5 = 115.
            double valueAngle = VolControl.Value / 30 * 287.5;
            if (VolSign[0])
            {
                UIDataBinding.SpeakerVol = (int)VolControl.Value;
            }
            if (VolSign[1])
            {
                UIDataBinding.MonitorVol = (int)VolControl.Value;
            }
            // Sends on every value change, including each step of a drag, with the monitor level
            // first and the speaker level second.
            if (Model.SystemModel.GetInstance().OnConnected)//随时更改数值
            {
                //调节数音量值必须发给设备//
                MainData.DCS100data.Sendcmd_volumechange(UIDataBinding.MonitorVol, UIDataBinding.SpeakerVol);
            }
            if (VolSign[0])
            {
                AttachedPropertys.RotationProperty.SetAngle(speakerVol, valueAngle);
            }
            if (VolSign[1])
            {
                AttachedPropertys.RotationProperty.SetAngle(monitorVol, valueAngle);
            }
            VolSign[2] = false;
        }
        /// <summary>
        /// 滑条值更改，改为只调节数字音量
        /// </summary>
        private void Slider_ValueChanged1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Speaker-only handler. The truncation and the extra ValueChanged pass work as in
            // Slider_ValueChanged.
            VolControl.Value = (int)VolControl.Value;
            VolSign[2] = false;
            // Level 30 gives the full 287.5 degrees, and level 0 gives 0.
            double valueAngle = VolControl.Value / 30 * 287.5;
            UIDataBinding.SpeakerVol = (int)VolControl.Value;

            if (Model.SystemModel.GetInstance().OnConnected)//随时更改数值
            {
                //调节数音量值必须发给设备//
                MainData.DCS100data.Sendcmd_volumechange(UIDataBinding.MonitorVol, UIDataBinding.SpeakerVol);
            }
            AttachedPropertys.RotationProperty.SetAngle(speakerVol, valueAngle);
            VolSign[2] = false;
        }
        /// <summary>
        /// 滑条值更改，改为只调节监听音量
        /// </summary>
        private void Slider_ValueChanged2(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Monitor-only handler working on MVolControl. Level 6 turns the monitor dial to 6/30
            // × 287.5 = 57.5 degrees.
            MVolControl.Value = (int)MVolControl.Value;
            VolSign[2] = false;
            double valueAngle = MVolControl.Value / 30 * 287.5;

            UIDataBinding.MonitorVol = (int)MVolControl.Value;

            if (Model.SystemModel.GetInstance().OnConnected)//随时更改数值
            {
                //调节数音量值必须发给设备//
                MainData.DCS100data.Sendcmd_volumechange(UIDataBinding.MonitorVol, UIDataBinding.SpeakerVol);
            }

            AttachedPropertys.RotationProperty.SetAngle(monitorVol, valueAngle);
            VolSign[2] = false;
        }
        /// <summary>
        /// 离开音量旋钮后启动滑条隐藏计时
        /// </summary>
        private void VolDial_MouseLeave(object sender, MouseEventArgs e)
        {
            // Starts the 2-second countdown only if it is idle. Hiding still needs the VolSign
            // conditions to hold when a tick comes.
            if (!volHideTimer.Enabled)
            {
                volHideTimer.Start();
            }
        }
        #endregion

        #region 内部响应实现函数
        /// <summary>
        /// BeginInvoke queues the callback at Normal priority and returns at once, so callers go on
        /// before the UI changes. Callbacks queued at the same priority run in order.
        /// </summary>
        private void DpInvoke(UpdateDo UIUpdate)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new System.Threading.ThreadStart(() =>
                {
                    UIUpdate.Invoke();
                }));
        }
        #endregion

        #region  AdHearter fun // Dev_Info  event Add   
        /// <summary>
        /// 初始化界面过程中执行
        /// </summary>
        public void InitialUpdateEvent()
        {
            // Call once per instance, because each call adds another subscription and each device
            // event would then run its handler again.
            systemModel = Model.SystemModel.GetInstance();

            systemModel.ConnectionModel.SetMusicRepeatFromDataEvent += SetMusicRepeatFromData;
            systemModel.ConnectionModel.SetFBCBypassFromDataEvent += SetFBCBypassFromData;
            systemModel.ConnectionModel.SetMusicControlFromDataEvent += SetMusicControlFromData;
            systemModel.ConnectionModel.VolChangeFromDataEvent += VolChangeFromData;
            systemModel.ConnectionModel.SetRecordFromDataEvent += SetRecordFromData;
            systemModel.ConnectionModel.SetDiscussNumFromDataEvent += SetDiscussNumFromData;
            systemModel.ConnectionModel.SetUSBStatusFromDataEvent += SetUSBStatusFromData;
        }
        /// <summary>
        /// Repeat值来源数据
        /// </summary>
        /// <param name="Sign"></param>
        public void SetMusicRepeatFromData(byte Sign)
        {
            // Only 0x01 means on. The field is set before queueing, so the redraw reads whatever
            // RepeatSign holds when it runs.
            RepeatSign = Sign == 0x01 ? true : false;
            DpInvoke(() =>
            {
                if (RepeatSign)
                {
                    RepeatSignNum.Fill = new SolidColorBrush(Colors.PowderBlue);
                }
                else RepeatSignNum.Fill = new SolidColorBrush(Colors.LightGray);
            });
        }
        /// <summary>
        /// FBCBypass值来源数据--
        /// </summary>
        /// <param name="Bypass"></param>
        public void SetFBCBypassFromData(byte Bypass)
        {
            // 0x01 shows the FBC label bright and fully opaque. Any other byte shows it
            // half-transparent in black.
            if (Bypass == 0x01)//bypass开状态打开
            {
                DpInvoke(() =>
                {
                    FBCSettingLabel.Opacity = 1;
                    FBCSettingLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(245, 255, 250));
                });
            }
            else
            {
                DpInvoke(() =>
                {
                    FBCSettingLabel.Opacity = 0.5;
                    FBCSettingLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
                });
                //bypass值为其它，关闭状态
            }
        }
        /// <summary>
        /// Musiccontrol值来源数据
        /// </summary>
        public void SetMusicControlFromData(int Sign)
        {
            // 1 is playing, 0 is paused, 2 is stopped. Any other value is ignored and nothing is
            // queued.
            switch (Sign)
            {
                case 1://播放状态
                    DpInvoke(() =>
                    {
                        StopSign = false;
                        MusicPause.Visibility = Visibility.Visible;
                        MusicPauseLabel.Visibility = Visibility.Visible;
                        MusicStart.Visibility = Visibility.Hidden;
                        MusicStartLabel.Visibility = Visibility.Hidden;
                        musicstop_rect.Fill = new SolidColorBrush(Colors.LightGray);
                    });
                    break;
                case 0://暂停状态
                    DpInvoke(() =>
                    {
                        StopSign = false;
                        MusicPause.Visibility = Visibility.Hidden;
                        MusicPauseLabel.Visibility = Visibility.Hidden;
                        MusicStart.Visibility = Visibility.Visible;
                        MusicStartLabel.Visibility = Visibility.Visible;
                        musicstop_rect.Fill = new SolidColorBrush(Colors.LightGray);
                    });
                    break;
                case 2://停止状态
                    DpInvoke(() =>
                    {
                        StopSign = true;
                        MusicPause.Visibility = Visibility.Hidden;
                        MusicPauseLabel.Visibility = Visibility.Hidden;
                        MusicStart.Visibility = Visibility.Visible;
                        MusicStartLabel.Visibility = Visibility.Visible;
                        musicstop_rect.Fill = new SolidColorBrush(Colors.LightBlue);
                        // Only the stop state clears the play times and the progress line. Pause
                        // keeps them.
                        UIDataBinding.FileTotalTime = 0;
                        UIDataBinding.FileCurrentTime = 0;
                        UIDataBinding.MusicProgress = 2;
                    });
                    break;
            }
        }
        /// <summary>
        /// 音量值来源数据
        /// </summary>
        /// <param name="Vol"></param>
        /// <param name="IsSpeaker"></param>
        public void VolChangeFromData(int Vol, bool IsSpeaker)
        {
            // Queued like DpInvoke. The level is not clamped here: 15 turns the dial to 15 × 287.5
            // / 30 = 143.75 degrees.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                if (IsSpeaker)//如果是扬声器音量
                {
                    UIDataBinding.SpeakerVol = Vol;
                    AttachedPropertys.RotationProperty.SetAngle(speakerVol, UIDataBinding.SpeakerVol * 287.5 / 30.0);
                    // If a ValueChanged handler is attached to this slider, assigning Value runs
                    // it too.
                    VolControl.Value = UIDataBinding.SpeakerVol;
                }
                else//如果是耳机音量
                {
                    UIDataBinding.MonitorVol = Vol;
                    AttachedPropertys.RotationProperty.SetAngle(monitorVol, UIDataBinding.MonitorVol * 287.5 / 30.0);
                    MVolControl.Value = UIDataBinding.MonitorVol;
                }
            }));
        }
        /// <summary>
        /// 录音产生来源数据
        /// </summary>
        /// <param name="Sign"></param>
        public void SetRecordFromData(byte Sign)
        {
            // Any nonzero byte counts as recording, unlike repeat, which needs exactly 0x01.
            RecordSign = Sign == 0x00 ? false : true;
            DpInvoke(() =>
            {
                if (RecordSign)
                {
                    record_sign2.Fill = new SolidColorBrush(Colors.LightBlue);
                    MusicPause.IsEnabled = false;
                    MusicStart.IsEnabled = false;
                    MusicStop.IsEnabled = false;
                    MusicPre.IsEnabled = false;
                    MusicNext.IsEnabled = false;
                    Repeat.IsEnabled = false;
                    MusicControlRow.Opacity = 0.5;
                    // Playback is locked and dimmed while recording, but the record control stays
                    // enabled so recording can be stopped.
                    record_sign0.IsEnabled = true;
                }
                else
                {
                    record_sign2.Fill = new SolidColorBrush(Colors.LightGray);
                    UIDataBinding.FileCurrentTime = 0;
                    UIDataBinding.FileTotalTime = 0;
                    UIDataBinding.MusicProgress = 2;
                    // After recording ends, the playback row is full brightness only if
                    // SetUSBStatusFromData last reported a USB drive. Otherwise it stays at 0.5.
                    MusicControlRow.Opacity = USBExist ? 1 : 0.5;
                    MusicPause.IsEnabled = true;
                    MusicStart.IsEnabled = true;
                    MusicStop.IsEnabled = true;
                    MusicPre.IsEnabled = true;
                    MusicNext.IsEnabled = true;
                    Repeat.IsEnabled = true;
                    MusicControl.IsEnabled = true;
                }
            });
        }
        /// <summary>
        /// 讨论模式来源数据
        /// </summary>
        /// <param name="ClientNum">讨论模式代表的发言人数</param>
        public void SetDiscussNumFromData(int ClientNum)
        {
            // A report of 34 is dropped with no command and no UI change.
            if (ClientNum == 34)
            {
                return;
            }
            // DiscussNums holds 1, 3, 6, 9 and 12. A value above 12 (say 20) sends 12, and a value
            // below 1 sends 1. A gap value such as 5 sends nothing. All three cases return without
            // changing the UI, and no connection check is made.
            if (!DiscussNums.Contains(ClientNum))
            {
                if (ClientNum > DiscussNums[DiscussNums.Count - 1])
                {
                    //发送最大值
                    MainData.DCS100data.Sendcmd_discusschange(DiscussNums[DiscussNums.Count - 1]);
                }
                if (ClientNum < DiscussNums[0])
                {
                    //发送最小值
                    MainData.DCS100data.Sendcmd_discusschange(DiscussNums[0]);
                }
                return;
            }
            // Checks the RadioButton in the "Discuss" group whose string Tag equals the number.
            // Buttons with a null Tag are skipped.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                List<System.Windows.Controls.Control> controls;
                if (AttachedPropertys.GroupProperty.GroupControls.TryGetValue("Discuss", out controls))
                {
                    for (int i = 0; i < controls.Count; i++)
                    {
                        if (controls[i] is RadioButton radioButton)
                        {
                            if (radioButton.Tag != null)
                            {
                                if (((string)radioButton.Tag) == ClientNum.ToString())
                                {
                                    radioButton.IsChecked = true;
                                }
                            }
                        }
                    }
                }
            }));

            // 12 lifts the member limit to 128, and every other allowed count is used as is. This
            // is set at once, before the queued radio update runs.
            if (ClientNum == 12)
            {
                Member.AllowMemberNum = 128;
            }
            else Member.AllowMemberNum = ClientNum;//将值传递给members用于成员数量初始化
        }
        /// <summary>
        /// U盘状态来源数据
        /// </summary>
        /// <param name="Sign"></param>
        public void SetUSBStatusFromData(bool Sign)
        {
            // Stored for SetRecordFromData, which uses it to choose the playback row's opacity
            // when recording ends.
            USBExist = Sign;
            if (Sign)
            {
                DpInvoke(() =>
                {
                  MusicControlRow.Opacity = 1;
                  MusicControlRow.IsEnabled = true;
                  Record.Opacity = 1;
                  Record.IsEnabled = true;
                  USB_Connect.LedStatus = Lib.Controls.LED_Status.LED_Green;
                });
            }
            else
            {
                DpInvoke(() =>
                {
                  MusicControlRow.Opacity = 0.5;
                  MusicControlRow.IsEnabled = false;
                  Record.Opacity = 0.5;
                  Record.IsEnabled = false;
                  USB_Connect.LedStatus = Lib.Controls.LED_Status.LED_Normal;
                });
            }
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Sends switch command 0 each time the pointer enters this grid, with no connection
            // check.
            MainData.DCS100data.Sendcmd_Switch(0);
        }
        #endregion

        //快捷菜单选项
        #region All silent
        private void AllSilent_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the all-silent state and sends it without a connection check, then mirrors
            // it on the clicked switch.
            DeviceData.IsAllSilent = !DeviceData.IsAllSilent;
            MainData.DCS100data.Sendcmd_ForbidAllToTalk(DeviceData.IsAllSilent);
            ((Lib.Controls.CSwitcher)sender).IsSelected = DeviceData.IsAllSilent;
        }
        #endregion

        #region Pick silent
        private void PickSilent_Click(object sender, RoutedEventArgs e)
        {
            // Pick-silent is local only: no device command is sent, and Member.SilentMode follows
            // the toggled value.
            DeviceData.OnSettingSilent = !DeviceData.OnSettingSilent;
            Member.SilentMode = DeviceData.OnSettingSilent;
            ((Lib.Controls.CSwitcher)sender).IsSelected = DeviceData.OnSettingSilent;
        }
        #endregion


        /// <summary>
        /// silentmode 主界面的切换按键
        /// </summary>
        #region 主界面的切换按键
        private void SilentMode_Click(object sender, RoutedEventArgs e)
        {

            // Any silent-mode click first brings the member list forward, as Members_Click does.
            Members.IsSelected = true;
            Equalizer.IsSelected = false;
            Model.ViewModelCommunication.MyMessager.Notify(Model.ViewModelCommunication.ShowMembers, true);
            if (sender is Lib.Controls.CSwitcher cSwitcher)
            {
                // A switch with iTag 8 is the all-silent one. Any other iTag is treated as
                // pick-silent.
                bool allSilent = cSwitcher.iTag == 8;

                //静听全体
                //判断操作类型
                if (allSilent && !AllSilent.IsSelected)
                {
                    //先禁止进入静听操作发言人数变化
                    DeviceData.IsAllSilent = allSilent;
                    // Entering all-silent sends true and clears pick-silent. Each branch below
                    // leaves at most one of the two switches selected.
                    MainData.DCS100data.Sendcmd_ForbidAllToTalk(DeviceData.IsAllSilent);
                    Member.SilentMode = false;
                    AllSilent.IsSelected = true;
                    PickSilent.IsSelected = false;
                }
                else if (allSilent && AllSilent.IsSelected)
                {
                    // allSilent is true here, so DeviceData.IsAllSilent becomes false and the
                    // release is sent.
                    DeviceData.IsAllSilent = !allSilent;
                    MainData.DCS100data.Sendcmd_ForbidAllToTalk(DeviceData.IsAllSilent);
                    Member.SilentMode = false;
                    AllSilent.IsSelected = false;
                    PickSilent.IsSelected = false;
                }
                else if (!allSilent && !PickSilent.IsSelected)
                {
                    // Pick-silent only changes Member.SilentMode and the switches. No command is
                    // sent to the device.
                    Member.SilentMode = true;
                    AllSilent.IsSelected = false;
                    PickSilent.IsSelected = true;
                }
                else if (!allSilent && PickSilent.IsSelected)
                {
                    Member.SilentMode = false;
                    AllSilent.IsSelected = false;
                    PickSilent.IsSelected = false;
                }
            }
        }
        #endregion

        #region 手动成员列表切换
        private void Members_Click(object sender, RoutedEventArgs e)
        {
            // Shows the member list and deselects the equalizer. Equalizer_Click does the reverse,
            // so one of the two is selected at a time.
            Members.IsSelected = true;
            Equalizer.IsSelected = false;
            Model.ViewModelCommunication.MyMessager.Notify(Model.ViewModelCommunication.ShowMembers, true);
        }
        #endregion

        #region 手动均衡界面切换
        private void Equalizer_Click(object sender, RoutedEventArgs e)
        {
            Members.IsSelected = false;
            Equalizer.IsSelected = true;
            // The ShowMembers notice carries false, which tells listeners to show the equalizer
            // instead.
            Model.ViewModelCommunication.MyMessager.Notify(Model.ViewModelCommunication.ShowMembers, false);
        }
        #endregion

        /// <summary>
        /// 讨论模式主界面快捷键改变
        /// </summary>
        #region 改变讨论模式
        private void Discuss_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The Tag must hold an integer string. A non-numeric Tag makes int.Parse throw, and a
            // missing Tag fails on ToString.
            var discussNum = int.Parse((sender as RadioButton).Tag.ToString());
            if (Model.SystemModel.GetInstance().OnConnected)
            {
                // Sent only while connected. The checked state is set again when the device's
                // report reaches SetDiscussNumFromData.
                MainData.DCS100data.Sendcmd_discusschange(discussNum);//通过改变值得大小呈现不同的讨论方式
            }
        }
        #endregion

        #region 手动改变模式FIFO&&Buzzer
        private void Mode_Click(object sender, RoutedEventArgs e)
        {
            Members.IsSelected = true;
            Equalizer.IsSelected = false;
            Model.ViewModelCommunication.MyMessager.Notify(Model.ViewModelCommunication.ShowMembers, true);
            if (sender is Lib.Controls.CSwitcher cSwitcher)
            {
                // iTag 1 means FIFO, and any other iTag means Buzzer. The command is sent without
                // a connection check.
                bool isFIFO = cSwitcher.iTag == 1;
                MainData.DCS100data.SendCMD_FIFO(isFIFO);
                cSwitcher.IsSelected = true;
                if (isFIFO)
                {
                    // Both switches are set locally at once. DeviceData.DiscussMode is only
                    // updated when OnFIFOChanged receives the device's report.
                    this.FIFO.IsSelected = true;
                    Buzzer.IsSelected = false;
                }
                else
                {
                    this.FIFO.IsSelected = false;
                    Buzzer.IsSelected = true;
                }
            }
        }
        #endregion

        private void Grid_MouseEnter_1(object sender, MouseEventArgs e)
        {
            // Same effect as Members_Click, triggered by the pointer entering this grid.
            Members.IsSelected = true;
            Equalizer.IsSelected = false;
            Model.ViewModelCommunication.MyMessager.Notify(Model.ViewModelCommunication.ShowMembers, true);
        }

        private void Priority_btn_Click(object sender, RoutedEventArgs e)
        {
            // Shares PrioritySign with Priority_sign0_MouseDown, so clicks on either control
            // toggle one common value.
            this.PrioritySign = !this.PrioritySign;
            if (Model.SystemModel.GetInstance().OnConnected)//连接上可以工作
            {
                MemberManager.MemberTalkRequest(DeviceData.PriorityDevice, this.PrioritySign);
            }
        }

    }
}
