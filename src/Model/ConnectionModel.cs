/*
 * Keeps one link to a conference device, over LAN or a USB serial port, and turns the device's
 * frames into app state. A scan hit on a LAN router sets QuickConnect and connects. The connect
 * callback then asks for the device name, and the 0x03 reply finishes the handshake by starting
 * the heartbeat and asking for a full state recall. Incoming bytes from either client go through
 * RecByte, which checks the header, the declared length and the end byte. ConvertData then
 * switches on the command word and writes shared static data, UI bindings, messenger notifications
 * and this class's events. A 3 s timer sends ACKs and arms an 8 s timer that drops the link unless
 * a 0x1F reply arrives in time.
 */
using DCS_100.MyDatas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using CommLibrary;
using Lib.Controls;
using DCS_100.MainPage;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Security.RightsManagement;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using LocalizationLib;
using DCS_100.ViewModel;
using System.Windows.Documents;
using System.Windows.Input;

namespace DCS_100.Model
{
    public class ConnectionModel
    {
        /// <summary>
        /// Construction does all the wiring at once: property setup, scanner hooks, client event
        /// handlers and the two heartbeat timers. Nothing else in this class needs to be called
        /// before frames can be handled.
        /// </summary>
        public ConnectionModel()
        {
            // Order matters: InitialProperty must run before any frame arrives, because the 0x60,
            // 0x05 and 0x54 handlers write into M_eqEdit and UIDataBinding without null checks.
            InitialConnectStaff();
        }

        /// <summary>
        /// Reassembly buffer shared by the network and serial receive handlers. It holds the bytes
        /// of the frame in progress, so a frame may arrive split across several receive callbacks.
        /// It is cleared on a bad header byte, on overflow past the declared length, after each
        /// complete frame and on every disconnect path.
        /// </summary>
        private List<byte> m_recCmd = new List<byte>();
        /// <summary>
        /// Holds a copy of the last complete frame that was handed to ConvertData. It is replaced
        /// whole on each frame rather than appended to.
        /// </summary>
        private List<byte> m_command = new List<byte>();

        /// <summary>
        /// Filled from bytes 15 to 30 of the 0x03 reply during the quick-connect handshake, with
        /// zero bytes skipped.
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// Set to true in the 0x03 handshake just before FindNewRouterEvent is raised. Nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool GetDeviceName { get; set; }
        /// <summary>
        /// 设备扫描类
        /// </summary>
        public DeviceScaner DeviceScaner { get; private set; }
        /// <summary>
        /// 连接类型
        /// </summary>
        public Device_AccesType CilentType { get; set; } = Device_AccesType.Device_Lan;
        /// <summary>
        /// 停止投票标志
        /// </summary>
        public Boolean VoteStop { get; private set; }
        /// <summary>
        /// 开始投票标志
        /// </summary>
        public Boolean VoteStart { get; private set; }
        /// <summary>
        /// 是否成功连接设备
        /// </summary>
        public Boolean OnConnected { get; set; } = false;
        /// <summary>
        /// 设备回传投票情况
        /// </summary>
        public int[] VoteInfo { get; private set; }
        /// <summary>
        /// Replaced by a new 32-element array on every 0x19 frame, so a holder of an older array
        /// keeps the old values. The same goes for the three arrays below.
        /// </summary>
        public int[] Camera1Preset { get; set; }
        public int[] Camera2Preset { get; set; }
        public int[] Camera3Preset { get; set; }
        public int[] Camera4Preset { get; set; }
        /// <summary>
        /// Four entries, one per camera, read from bytes 139 to 142 of the 0x19 frame.
        /// </summary>
        public int[] CameraPresetCount { get; set; }
        /// <summary>
        /// 录音中标志位
        /// </summary>
        public bool RecordSign { get; set; }

        /// <summary>
        /// 收到新的从机ACK的PCM指令数据部分
        /// </summary>
        public byte[] NewMessageData { get; private set; }
        /// <summary>
        /// 是否应该启用快速连接
        /// </summary>
        private bool QuickConnect;

        /// <summary>
        /// Copy of the last 0x1F frame that was acted on. An identical ACK is skipped, so the
        /// online list and ReceiveNewACK are only refreshed when the frame content changes. It is
        /// reset to null on scan start and on every disconnect path, so the first ACK after
        /// reconnecting is always processed.
        /// </summary>
        private byte[] pre_ACK { get; set; } = null;

        /// <summary>
        /// 别处于10段均衡中的一器
        /// </summary>
        private EQEdit[] M_eqEdit { get; set; }

        /// <summary>
        /// 扫描到设备事件
        /// </summary>
        public event FindNewRouterEventHandle FindNewRouterEvent;
        /// <summary>
        /// 发现新机器事件
        /// </summary>
        public event FindNewMachineEventHandle FindNewMachineEvent;

        /// <summary>
        /// 主线程与其他线程交换数据的中转空间
        /// </summary>
        public DCS_100.ViewModel.DataBinding UIDataBinding { get; set; }

        public string PresentConferenceName { get; set; }

        public List<int> PresentMemberIDList { get; set; }

        public string VoteTime { get; private set; }

        /// <summary>
        /// Resolves the connected client on each read and returns null when neither client is
        /// connected, so callers must check the result.
        /// </summary>
        public static Cilent MyClient
        {
            get
            {
                return Client();
            }
        }

        /// <summary>
        /// Cleared by every disconnect path and set again in the 0x03 handshake. The 0x1F handler
        /// uses it to store the first ACK of a session.
        /// </summary>
        private bool FirstACK = true;

        /// <summary>
        /// Static, so the flag is shared by all instances. The 0x1F handler sets it and Send_ack
        /// clears it, which makes it a one-tick "reply seen" latch for the heartbeat.
        /// </summary>
        private static bool ackReceived = false;

        /// <summary>
        /// 扫描到的最后添加上的路由
        /// </summary>
        public RouterInfo RouterInfo { get; private set; }
        /// <summary>
        /// 初始化与连接有关的东西
        /// </summary>
        private void InitialConnectStaff()
        {
            // Setup runs in this order: data objects first, then the scanner hooks, then the
            // client event handlers, then the timers that the disconnect handlers stop.
            InitialProperty();
            InitialScanSocket();
            InitialConnectSocket();
            InitialACK();
        }

        /// <summary>
        /// 初始化属性信息
        /// </summary>
        private void InitialProperty()
        {
            // Takes the shared binding object, so UI updates written here reach the same instance
            // the views use.
            UIDataBinding = DataBinding.GetDataBinding();
            // Ten slots: 0 to 7 come from the eight band blocks of 0x60/0x05 frames, and 8 and 9
            // from the two extra channels, which are stored swapped (the first into slot 9, the
            // second into slot 8).
            M_eqEdit = new EQEdit[10];
            for(int i = 0; i < 10; i++)
            {
                M_eqEdit[i] = new EQEdit();
            }
        }

        /// <summary>
        /// 得到设备的客户端
        /// </summary>
        /// <returns></returns>
        private Cilent GetDeviceClient()
        {
            // The choice follows CilentType only, not which client is actually connected. With the
            // default of Device_Lan this returns the network client even after a serial
            // connection.
            if (this.CilentType == Device_AccesType.Device_Com)
            {
                return ComCilent.comCilent;
            }
            else
            {
                return NetCilent.netCilent;
            }   
        }

        /// <summary>
        /// 得到当前已连接的客户端
        /// </summary>
        /// <returns></returns>
        private static Cilent Client()
        {
            // The serial client is checked first, so if both report connected the serial one wins.
            if (ComCilent.comCilent.isConnected())
            {
                return ComCilent.comCilent;
            }
            if (NetCilent.netCilent.isConnected())
            {
                return NetCilent.netCilent;
            }
            return null;
        }

        #region 与扫描有关的部分


        /// <summary>
        /// 初始化扫描模块
        /// </summary>
        private void InitialScanSocket()
        {
            // The scanner is created only once, but the three handlers are added on every call;
            // this is safe here because the constructor is the only caller.
            if (DeviceScaner == null)
            {
                DeviceScaner = new DeviceScaner();
                DeviceScaner.isSupportUSB = true;
            }
            DeviceScaner.onUDPBeinScanEvent += new DeviceScaner.onDeviceBeginScan(this.OnScanBegin);
            DeviceScaner.onUDPStopScanEvent += new DeviceScaner.onDeviceStopScan(this.OnScanStop);
            DeviceScaner.onScanChangedEvent += new DeviceScaner.onDeviceScanChanged(this.OnScanChanged);
        }

        /// <summary>
        /// 扫描到已知存在设备时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="routerInfo">设备信息</param>
        /// <param name="e"></param>
        private void OnScanChanged(object sender, RouterInfo routerInfo, EventArgs e)
        {
            // Only LAN routers start a connection here; other router styles are ignored by this
            // handler.
            if(routerInfo.RouterStyle == Device_AccesType.Device_Lan)
            {
                // QuickConnect has to be set before connect so that OnCommuteConnected marks the
                // link as up and asks for the device name. While it stays true, ConvertData
                // ignores most commands until the 0x03 reply arrives.
                QuickConnect = true;
                // Kept so that the 0x03 handshake can pass the scanned router to
                // FindNewRouterEvent together with the device name.
                RouterInfo = routerInfo;
                NetCilent.netCilent.connect(routerInfo.RouterAddr);
                Thread.Sleep(10);
            }
        }



        /// <summary>
        /// 扫描结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScanStop(object sender, EventArgs e)
        {
            ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.StopScanDevice);

        }

        /// <summary>
        /// 开始扫描
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScanBegin(object sender, EventArgs e)
        {

            ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.StartScanDevice);
            // Clearing the stored ACK makes sure the first ACK after the next connection counts as
            // new and refreshes the online member list.
            pre_ACK = null;
        }

        #endregion

        #region 与连接有关的部分

        /// <summary>
        /// 初始化客户端socket连接服务端
        /// </summary>
        private void InitialConnectSocket()
        {
            // Both clients are obtained as shared instances and get the same three handlers. Bytes
            // from either link feed the single m_recCmd buffer and the same ConvertData
            // dispatcher.
            NetCilent.shareCilent(0);
            //网络无线连接事件
            NetCilent.netCilent.ReceiveByteEvent += new Cilent.onByteReceive(OnCommuteReceiveByte);
            NetCilent.netCilent.onConnectedEvent += new Cilent.onConnected(OnCommuteConnected);
            NetCilent.netCilent.onDisconnectEvent += new Cilent.onDisconnect(OnCommuteDisconnected);
            //USB连接事件
            ComCilent.shareCilent();
            ComCilent.comCilent.ReceiveByteEvent += new Cilent.onByteReceive(OnCommuteReceiveByte);
            ComCilent.comCilent.onConnectedEvent += new Cilent.onConnected(OnCommuteConnected);
            ComCilent.comCilent.onDisconnectEvent += new Cilent.onDisconnect(OnCommuteDisconnected);
        }

        

        /// <summary>
        /// 连接断开时执行
        /// 实际上只有ACK超时时执行
        /// </summary>
        /// <param name="SocketIndex">连接序号</param>
        /// <param name="addr">地址</param>
        /// <param name="e"></param>
        private void OnCommuteDisconnected(int SocketIndex, String addr, EventArgs e)
        {
            // The state reset is marshalled to the UI thread, because these fields are also
            // changed there by the timer and Disconnect paths. The notification below is sent
            // after Invoke returns, outside the dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                OnConnected = false;
                // Stops the heartbeat; the 8 s disconnect timer is not touched here and stops by
                // itself, since it does not auto-reset.
                ack_timer.Stop();
                FirstACK = false;
                pre_ACK = null;
                //同时clear缓冲区m_recCmd
                m_recCmd.Clear();
            });
            ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.OnConnected,false);
        }

        /// <summary>
        /// 连接成功时执行
        /// </summary>
        /// <param name="SocketIndex">连接序号</param>
        /// <param name="conIP">相连接的客户端IP</param>
        /// <param name="e"></param>
        private void OnCommuteConnected(int SocketIndex, String conIP, EventArgs e)
        {
            // Any connection made without a prior LAN scan hit, for example one started from
            // outside this class, leaves OnConnected false here. ConvertData then drops every
            // frame, because all handling is gated on OnConnected.
            if (QuickConnect)
            {
                OnConnected = true;
                // The device's reply is the 0x03 frame, which ConvertData handles while
                // QuickConnect is still true to finish the handshake.
                MainData.DCS100data.Sendcmd_GetDeviceName();
            }
        }

        /// <summary>
        /// 收到新数据时执行
        /// </summary>
        /// <param name="SocketIndex">连接序号</param>
        /// <param name="addr">地址</param>
        /// <param name="m_rData">接收到的数据（字节）</param>
        /// <param name="dlen">数据长度</param>
        /// <param name="e"></param>
        private void OnCommuteReceiveByte(int SocketIndex, String addr, byte[] m_rData,int dlen, EventArgs e)
        {
            // Only the first dlen bytes are used; the rest of m_rData is ignored. Each byte is fed
            // through the frame state machine one at a time.
            for (int i = 0; i < dlen; i++)
            {
                RecByte(m_rData[i]);
            }
        }

        /// <summary>
        /// 接受到一个结构完好的指令
        /// </summary>
        /// <param name="ch"></param>
        private void RecByte(byte ch) {
            // The first three bytes must be 0x01, 0x20, 0x03 in that order. Any mismatch clears
            // the buffer and discards that byte, so reassembly waits for a fresh 0x01.
            if (m_recCmd.Count() == 0 && ch != 0x01)
            {
                m_recCmd.Clear();
                return;
            }
            if (m_recCmd.Count() == 1 && ch != 0x20)
            {
                m_recCmd.Clear();
                return;
            }
            if (m_recCmd.Count() == 2 && ch != 0x03)
            {
                m_recCmd.Clear();
                return;
            }

            m_recCmd.Add(ch);
            // Bytes 3 and 4 (the length) and 5 to 10 (machine id, device id, command) are all
            // present once 11 bytes have arrived, so the length can be checked from here on.
            if (m_recCmd.Count() >= 11)
            {
                // The length is stored as two decimal-style digits, not as a 16-bit value: byte 3
                // counts hundreds. For example, bytes 1 and 20 mean 120 bytes, and bytes 0 and 36
                // mean 36. The length includes the header and the end byte.
                int frameLength = m_recCmd[3] * 100 + m_recCmd[4];
                // A frame is accepted only when the buffer holds exactly the declared length and
                // the last byte is 0x40. A declared length under 11 can never match and is cleared
                // by the branch below.
                if (m_recCmd.Count() == frameLength && m_recCmd[frameLength - 1] == 0x40)
                {
                    byte[] byte_messageData = m_recCmd.ToArray();
                    // The buffer is emptied before dispatch, so bytes arriving during ConvertData
                    // start a new frame.
                    m_recCmd.Clear();
                    m_command = byte_messageData.ToList();
                    try
                    {
                        // A frame shorter than its handler's fixed offsets throws when a byte past
                        // the end is read. The catches below drop that frame, but any fields the
                        // handler set before the throw stay changed.
                        ConvertData(m_command);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        //字段与实际长度不符的指令直接丢弃
                    }
                    catch (IndexOutOfRangeException)
                    {
                        //字段与实际长度不符的指令直接丢弃
                    }
                }
                else if (m_recCmd.Count > frameLength)
                {
                    // Once the buffer is longer than the declared length without a valid end, the
                    // whole partial frame is discarded.
                    m_recCmd.Clear();
                }

            }
        }

        #endregion

        #region ACK指令相关计时器

        /// <summary>
        /// 基本计时器，控制收发ACK
        /// </summary>
        System.Timers.Timer ack_timer;
        /// <summary>
        /// One-shot 8 s timer armed by Send_ack when no ACK reply has been seen since the previous
        /// tick. A later tick that sees a reply stops it.
        /// </summary>
        System.Timers.Timer Disconnect_timer;
        /// <summary>
        /// 初始化ACK计时器
        /// </summary>
        private void InitialACK()
        {
            // The heartbeat period is 3 s; it starts disabled and is only started by the 0x03
            // handshake.
            ack_timer = new System.Timers.Timer(3000);
            ack_timer.Elapsed += new System.Timers.ElapsedEventHandler(Send_ack);
            ack_timer.AutoReset = true;
            ack_timer.Enabled = false;

            Disconnect_timer = new System.Timers.Timer(8000);
            Disconnect_timer.Elapsed += new System.Timers.ElapsedEventHandler(Disconnect_timer_Elapsed);
            // AutoReset false makes it fire at most once per arming. If it fires while recording,
            // nothing happens, and it fires again only after Send_ack arms it once more.
            Disconnect_timer.AutoReset = false;
            Disconnect_timer.Enabled = false;
        }

        private void Disconnect_timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // While RecordSign is true a missed heartbeat does not drop the link; the timer simply
            // expires.
            if (RecordSign == false)
            {
                // Same state reset as the other disconnect paths, but here the notification is
                // sent inside the UI-thread call.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    OnConnected = false;
                    ack_timer.Stop();
                    FirstACK = false;
                    pre_ACK = null;
                    m_recCmd.Clear();
                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.OnConnected, false);
                });
                // Disconnects the client picked by CilentType, which is not necessarily the one
                // that is connected.
                GetDeviceClient().disConnect();
            }
        }

        /// <summary>
        /// 发送ACK计时器的时间到时执行
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void Send_ack(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Heartbeat, every 3 s. Each tick sends an ACK. If a 0x1F reply has set ackReceived
            // since the last tick, the pending disconnect is cancelled. Otherwise the 8 s
            // disconnect timer is armed. A reply must be seen by a later tick before those 8 s run
            // out, or the link is dropped.
            if (ackReceived == true)
            {
                ackReceived = false;
                MainData.DCS100data.Sendcmd_ACK();
                if (Disconnect_timer.Enabled)
                {
                    Disconnect_timer.Stop();
                }
            }
            else
            {
                MainData.DCS100data.Sendcmd_ACK();
                Disconnect_timer.Start();
            }
        }

        #endregion 

        /// <summary>
        /// 在线状态时的人员数
        /// </summary>
        public int SignInMembersNumber { get; private set; }

        
        /// <summary>
        /// Dispatches one complete frame. Bytes 5-6, 7-8 and 9-10 are big-endian 16-bit machine id,
        /// device id and command word, so for example 0x00 0x1F gives command 0x1F. Data starts at
        /// byte 11. Frames are acted on only if they come from machine ids 0x0C, 0x0D or 0x0E and
        /// while OnConnected is true. While QuickConnect is true, most device-state commands return
        /// at once.
        /// </summary>
        private void ConvertData(List<byte> Package)
        {

            int machineId = Package[5] * 256 + Package[6];
            int deviceId = Package[7] * 256 + Package[8];
            // Unlike the length field, these ids are true 16-bit values (high byte × 256).
            int cmd = Package[9] * 256 + Package[10];
            int frameLength = Package[3] * 100 + Package[4];
            
            #region 根据情况转发指令
            // This always holds for frames from RecByte, because it only passes buffers of exactly
            // the declared length.
            if (Package.Count == frameLength)
            {

                if (machineId == 0x0C || machineId == 0x0D || machineId == 0x0E)
                {
                    if (this.OnConnected)
                    {
                        // Later commands to the secondary unit go to the one that reported.
                        if (machineId == 0x0D || machineId == 0x0E)
                        {
                            MinorData.MachineType = (byte)machineId;
                            MinorData.DeviceID = deviceId;
                        }
                        switch (cmd)
                        {
                            // These commands are accepted and ignored.
                            case 0x006F:
                            case 0x0079:
                            case 0x007A:
                                break;

                            #region ACK
                            case 0x001F:
                                {
                                    ackReceived = true;
                                    Boolean sameACK = true;
                                    byte[] currentACK = new byte[frameLength];
                                    Package.CopyTo(currentACK);
                                    // The new ACK counts as a change when there is no stored ACK,
                                    // when its length differs, or when any byte differs.
                                    if (pre_ACK != null && currentACK.Count() == pre_ACK.Count())
                                    {
                                        for (int i = 0; i < currentACK.Count(); i++)
                                        {
                                            if (currentACK[i] != pre_ACK[i])
                                            {
                                                sameACK = false;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        sameACK = false;
                                    }
                                    if (!sameACK)
                                    {
                                        // Bytes 11-12 hold the priority device id. The number of
                                        // online member ids is the sum of bytes 13 and 14. For
                                        // example, 2 and 1 give three ids read from bytes 15-16,
                                        // 17-18 and 19-20, each big-endian.
                                        DeviceData.PriorityDevice = Package[11] * 256 + Package[12];
                                        DeviceData.OnlineMembers.Clear();
                                        for (int i = 0; i < Package[13] + Package[14]; i++)
                                        {
                                            DeviceData.OnlineMembers.Add(Package[15 + i * 2] * 256 + Package[16 + i * 2]);
                                        }
                                        pre_ACK = null;
                                        // Stored only after the member list has been fully parsed,
                                        // so a frame that throws partway is not kept as the
                                        // reference and the next identical ACK is tried again.
                                        pre_ACK = currentACK;

                                        //更新UI
                                        ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.ReceiveNewACK);
                                    }
                                    // FirstACK starts true and is set true again in the 0x03
                                    // handshake, so the first ACK after connecting is stored even
                                    // if the block above did not run.
                                    if (FirstACK)
                                    {
                                        pre_ACK = currentACK;
                                        FirstACK = false;

                                    }
                                }
                                break;
                            #endregion

                            #region FindDevices
                            case 0x03:
                                {
                                    String deviceName = "";
                                    // A name reply shorter than 36 bytes ends the quick-connect
                                    // mode without completing the handshake, so the heartbeat
                                    // never starts for this connection.
                                    if (frameLength < 36)
                                    {
                                        QuickConnect = false;
                                        break;
                                    }
                                    else
                                    {
                                        // Bytes 15 to 30 give up to 16 characters. Each byte is
                                        // cast straight to a char, and zero bytes are skipped, not
                                        // treated as the end of the name.
                                        for (int i = 15; i < 31; i++)
                                        {
                                            if (Package[i] != 0)
                                            {
                                                deviceName += ((char)Package[i]).ToString();
                                            }
                                        }
                                        if (QuickConnect)
                                        {
                                            // Clearing QuickConnect first lets every other command
                                            // handler run normally from the next frame on.
                                            QuickConnect = false;
                                            DeviceName = deviceName;
                                            GetDeviceName = true;
                                            
                                            if (GetDeviceName)
                                            {

                                                if(FindNewRouterEvent != null)
                                                {
                                                    FindNewRouterEvent(this.RouterInfo, this.DeviceName);
                                                }
                                                // FirstACK is set before the heartbeat starts, so
                                                // the first 0x1F reply of this session is stored as
                                                // pre_ACK.
                                                FirstACK = true;
                                                ack_timer.Start();

                                                if (FirstACK)
                                                {
                                                    // After the quick ACK, the recall request asks the
                                                    // device for its full state; the reply is presumably
                                                    // the 0x60 frame that fills the UI.
                                                    MainData.DCS100data.Sendcmd_ACK_Quick();
                                                    MainData.DCS100data.Sendcmd_ReCall();
                                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.OnConnected, true);
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                this.GetDeviceClient().disConnect();
                                                QuickConnect = false;

                                            }
                                            
                                        }
                                        
                                        else
                                        {
                                            for (int i = 0; i < 5; i++)
                                            {
                                                // Outside the handshake, bytes 33 to 37 are copied
                                                // as the five serial-number bytes. The ids and the
                                                // name bytes, encoded with the system default code
                                                // page, go to the provisioning data.
                                                MainData.devProvision.pDevSNONumber[i] = Package[33 + i];
                                            }
                                            MainData.devProvision.pDeviceID =(ushort)deviceId;
                                            MainData.devProvision.pMachineID = (ushort)machineId;
                                            MainData.devProvision.pDeviceName = Encoding.Default.GetBytes(deviceName);
                                        }


                                        break;
                                    }
                                }
                            #endregion

                            #region 0x60标准返回3Byte的黑匣子

                            case 0x60:
                                {
                                    
                                    // The firmware version sits nine bytes from the end, so its
                                    // position follows the frame length and not a fixed offset.
                                    MainData.DCS100data.FirmwareVersion = Package[Package.Count - 9];
                                    CMDSender.PageIndex = Package[11];

                                    //U盘信号
                                    SetUSBStatusFromDataEvent?.Invoke(Package[12] == 1);
                                    // Byte 12 is the storage-present flag: 0 and 1 pick the
                                    // localized name text and tag, and other values leave both
                                    // unchanged. FileName is replaced again further down by the
                                    // box name.
                                    if (Package[12] == 0)
                                    {
                                            UIDataBinding.FileName = LocalizationManager.GetString("Str_Music_ND");
                                            UIDataBinding.StrTag =(int)UIStringTag.MUSIC_ND;

                                    }
                                    else if (Package[12] == 1)
                                    {
                                            UIDataBinding.FileName = LocalizationManager.GetString("Str_Music_GD");
                                            UIDataBinding.StrTag = (int)UIStringTag.MUSIC_GD;
                                    }
                                    ViewModelCommunication.MyMessager.Notify("version");
                                    //U盘模式
                                    SetMusicRepeatFromDataEvent?.Invoke(Package[14]);
                                    //全体旁路开关
                                    SetFBCBypassFromDataEvent?.Invoke(Package[15]);
                                    // Byte 26 is reported with isSpeaker false and byte 27 with
                                    // isSpeaker true.
                                    VolChangeFromDataEvent?.Invoke(Package[26],false);
                                    VolChangeFromDataEvent?.Invoke(Package[27], true);

                                    //音乐播放
                                    SetMusicControlFromDataEvent?.Invoke(Package[18]);

                                    // Times use the same hundreds encoding as the frame length:
                                    // bytes 19-20 of 2 and 35 give 235, not 0x0223.
                                    int musictotaltime = Package[19] * 100 + Package[20];
                                    int musiccurrenttime = Package[21] * 100 + Package[22];
                                    if (Package[23] == 1)
                                    {
                                            UIDataBinding.FileName = LocalizationManager.GetString("Str_Music_REC");
                                            UIDataBinding.StrTag = (int)UIStringTag.MUSIC_REC;
                                    }
                                    UIDataBinding.FileTotalTime = musictotaltime;
                                    UIDataBinding.FileCurrentTime = musiccurrenttime;
                                    // Progress is scaled into 2..99 while current is at most
                                    // total. For example, current 50 and total 200 give 50*97/200
                                    // = 24 by integer division, plus 2 = 26. A zero total leaves
                                    // the previous progress.
                                    if(musictotaltime!=0) UIDataBinding.MusicProgress = musiccurrenttime * 97 / musictotaltime+2;
                                    SetRecordFromDataEvent?.Invoke(Package[23]);//录音播放暂停
                                    // Recording time in seconds (hundreds encoding) is turned into
                                    // ticks at 10,000,000 per second and shown as H:mm:ss. For
                                    // example, 1 and 25 give 125 s, shown as 0:02:05.
                                    UIDataBinding.RecordTime = new DateTime((Package[24] * 100 + Package[25]) * 10000000L).ToString("H:mm:ss");


                                    //更新发话者
                                    SetDiscussNumFromDataEvent?.Invoke(Package[28]);


                                    //十段均衡
                                    for (int i = 0; i < 8; i++)
                                    {
                                        // Eight band blocks of six bytes each start at byte 43:
                                        // filter, frequency (hundreds encoding over two bytes), Q,
                                        // gain and bypass. The gain is stored raw plus 12, so a
                                        // zero byte becomes 12.
                                        M_eqEdit[i].eq_Filterindex = Package[0 + 43 + i * 6];
                                        M_eqEdit[i].eq_freqindex = Package[0 + 44 + i * 6] * 100 + Package[0 + 45 + i * 6];
                                        M_eqEdit[i].eq_qfactorindex = Package[0 + 46 + i * 6];
                                        M_eqEdit[i].eq_gainindex = Package[0 + 47 + i * 6] + 12;
                                        M_eqEdit[i].eq_byPass = Package[0 + 48 + i * 6];
                                    }
                                    //缺少两个EQ通道
                                    for (int i = 0; i < 2; i++)
                                    {
                                        int swapOffset = 0;
                                        if (i == 0)
                                        {
                                            swapOffset = 1;
                                        }
                                        else if (i == 1)
                                        {
                                            swapOffset = -1;
                                        }
                                        // i = 0 gives slot 9 and i = 1 gives slot 8. The two extra
                                        // channels, read from 6-byte blocks at bytes 31 and 37,
                                        // land swapped.
                                        int slot = 8 + i + swapOffset; //直接使用通道10 和通道9 的模式
                                        int filter = Package[0 + 31 + i * 6];
                                        // For these two channels a filter byte of 0 stays 0 and
                                        // any other value is lowered by 3; for example, 5 becomes
                                        // 2.
                                        filter = filter == 0 ? 0 : filter - 3;
                                        M_eqEdit[slot].eq_Filterindex = (Byte)filter;
                                        M_eqEdit[slot].eq_freqindex = Package[0 + 32 + i * 6] * 100 + Package[0 + 33 + i * 6];
                                        // Gain for the two extra channels is fixed at 36 here; the
                                        // 0x05 frame does not touch it.
                                        M_eqEdit[slot].eq_gainindex = 36;
                                    }
                                    MainData.DCS100data.CheckEQParam(M_eqEdit);
                                    // Bypass is reported as true for every byte-91 value except
                                    // 0x01.
                                    Boolean bypass = Package[0 + 91] == 0x01 ? false : true;
                                    UpdateEQControlBypassEvent?.Invoke(bypass);
                                    UpdateEQControlAllEvent?.Invoke();
                                    DeviceData.SpeakingMembers.Clear();
                                    // Byte 29 holds the speaker count, and the speaker ids follow
                                    // from byte 99 as big-endian pairs.
                                    for (int i = 0; i < Package[29]; i++)
                                    {
                                        DeviceData.SpeakingMembers.Add(Package[99 + i * 2] * 256 + Package[100 + i * 2]);
                                    }

                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.NewMembersState);

                                    int BoxNameLen = Package[30];
                                    string BoxName = "";
                                    for (int i = 0; i < BoxNameLen; i++)
                                    {
                                        // The box name starts right after the speaker ids. For
                                        // example, with three speakers the ids fill bytes 99 to
                                        // 104 and the name starts at byte 105. Its length is byte
                                        // 30, and zero bytes are skipped.
                                        int BoxNameIndex = 99 + Package[29] * 2 + i;
                                        if (Package[BoxNameIndex] != 0)
                                        {
                                            BoxName += ((char)Package[BoxNameIndex]).ToString();
                                        }
                                    }
                                    if (String.IsNullOrWhiteSpace(BoxName))
                                    {
                                        if (Package[12] == 1)
                                        {
                                            BoxName = "READY";
                                        }
                                        else
                                        {
                                            BoxName = "NO DEVICE";
                                        }
                                    }

                                    // This overwrites the FileName chosen from bytes 12 and 23
                                    // above; only StrTag keeps those choices.
                                    UIDataBinding.FileName = BoxName;

                                    // Package.Count equals frameLength here, so the four password
                                    // digits are at Count-8 to Count-5.
                                    int passwordIndex = frameLength - 8;

                                    for (int i = 0; i < 4; i++)
                                    {
                                        int passwordDigit = Package[passwordIndex++];
                                        // Only digits 0 to 9 are stored; any other byte leaves
                                        // that password position at its previous value.
                                        if (passwordDigit <= 9 && passwordDigit >= 0)
                                        {
                                            MainData.DCS100data.Password[i] = passwordDigit;
                                        }
                                    }
                                    MainData.DCS100data.SendCMD_ReturnUserName();

                                    ViewModelCommunication.MyMessager.Notify("toMain");


                                    // The lock flag is the third byte from the end: 1 sends
                                    // SYSLOCK, 0 sends SYSUNLOCK, and any other value sends
                                    // nothing.
                                    if (Package[Package.Count - 3] == 1)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("SYSLOCK");
                                    }
                                    if (Package[Package.Count - 3] == 0)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("SYSUNLOCK");
                                    }

                                }

                                break;
                            #endregion

                            #region 主音量
                            case 0x0042:
                                {
                                    // Like most handlers below, this one ignores the command while
                                    // the quick-connect handshake is still pending.
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    VolChangeFromDataEvent?.Invoke(Package[11],false);
                                    VolChangeFromDataEvent?.Invoke(Package[12], true);

                                }
                                break;
                            #endregion

                            #region 十段 全均衡旁路
                            case 0x56:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    // Same rule as in the 0x60 frame: bypass is true unless the
                                    // flag byte is exactly 0x01.
                                    Boolean bypass = (Package[12] == 0x01) ? false : true;
                                    UpdateEQControlBypassEvent(bypass);
                                }
                                break;
                            #endregion

                            #region 话者数
                            case 0x51:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    // Byte 11 is the speaker number passed to the UI and byte 12
                                    // the number of ids, starting at byte 14. Byte 13 equal to 1
                                    // means priority is on. The 0x07 frame below uses the same
                                    // layout.
                                    SetDiscussNumFromDataEvent?.Invoke(Package[11]);
                                    DeviceData.SpeakingMembers.Clear();
                                    for (int i = 0; i < Package[12]; i++)
                                    {
                                        DeviceData.SpeakingMembers.Add(Package[14 + i * 2] * 256 + Package[15 + i * 2]);
                                    }
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.NewMembersState);
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.PriorityChanged, (Package[13] == 1));
                                }
                                break;
                            #endregion

                            #region 通知模式改变 7
                            case 0x07:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    SetDiscussNumFromDataEvent?.Invoke(Package[11]);
                                    DeviceData.SpeakingMembers.Clear();
                                    for (int i = 0; i < Package[12]; i++)
                                    {
                                        DeviceData.SpeakingMembers.Add(Package[14 + i * 2] * 256 + Package[15 + i * 2]);
                                    }
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.NewMembersState);
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.PriorityChanged, (Package[13] == 1));


                                }
                                break;
                            #endregion

                            #region 页面跳转 4
                            case 0x04:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    // Page 0 switches to the device page and sends CLOSE, page 2
                                    // goes to voting, and page 5 sends OPEN. Other pages only
                                    // update PageIndex.
                                    CMDSender.PageIndex = Package[11];
                                    if (CMDSender.PageIndex == 0)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("ToDevice");
                                        ViewModelCommunication.MyMessager.Notify("CLOSE");
                                    }
                                    if (CMDSender.PageIndex == 2)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("ToVote");
                                    }
                                    if (CMDSender.PageIndex == 5)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("OPEN");
                                    }
                                }
                                break;
                            #endregion

                            #region 主机旁路均衡
                            case 0x0054:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    int channelIndex;
                                    // Channel bytes 0 and 1 first become 8 and 9, then are
                                    // swapped, so 0 maps to slot 9 and 1 to slot 8. Bytes 2 to 9
                                    // map to band slots 0 to 7. A channel byte above 9 gives an
                                    // index past the 10-slot array, and that frame is dropped by
                                    // RecByte's catch.
                                    if (Package[11] <= 1)
                                    {
                                        channelIndex = Package[11] + 8;
                                    }
                                    else
                                    {
                                        channelIndex = Package[11] - 2;
                                    }
                                    if (channelIndex == 8)
                                    {
                                        channelIndex = 9;
                                    }
                                    else if (channelIndex == 9)
                                    {
                                        channelIndex = 8;
                                    }
                                    if (channelIndex >= 8)
                                    {
                                        int filter = Package[12];
                                        filter = filter == 0 ? 0 : filter - 3;
                                        M_eqEdit[channelIndex].eq_Filterindex = (Byte)filter;
                                    }

                                    else
                                    {
                                        M_eqEdit[channelIndex].eq_Filterindex = Package[12];
                                    }
                                    M_eqEdit[channelIndex].eq_freqindex = Package[13] * 100 + Package[14];
                                    // Only the band channels carry Q, gain and bypass; the two
                                    // extra channels update filter and frequency only.
                                    if (Package[11] >= 2)
                                    {
                                        M_eqEdit[channelIndex].eq_qfactorindex = Package[15];
                                        M_eqEdit[channelIndex].eq_gainindex = Package[16] + 12;
                                        M_eqEdit[channelIndex].eq_byPass = Package[17];
                                    }
                                    // The whole array is passed along with the changed index, so
                                    // the listener reads the updated slot from the shared
                                    // M_eqEdit.
                                    UpdateEQControlSingleEvent?.Invoke(channelIndex, M_eqEdit);
                                }
                                break;
                            #endregion

                            case 0x05:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    // Same block layout as the 0x60 frame, but the eight bands
                                    // start at byte 23 and the two extra channels at byte 11.
                                    for (int i = 0; i < 8; i++)
                                    {
                                        M_eqEdit[i].eq_Filterindex = Package[23 + i * 6];
                                        M_eqEdit[i].eq_freqindex = Package[24 + i * 6] * 100 + Package[25 + i * 6];
                                        M_eqEdit[i].eq_qfactorindex = Package[26 + i * 6];
                                        M_eqEdit[i].eq_gainindex = Package[27 + i * 6] + 12;
                                        M_eqEdit[i].eq_byPass = Package[28 + i * 6];
                                    }
                                    //主机M10、M9通道
                                    for (int i = 0; i < 2; i++)
                                    {
                                        int swapOffset = 0;
                                        if (i == 0)
                                        {
                                            swapOffset = 1;
                                        }
                                        else if (i == 1)
                                        {
                                            swapOffset = -1;
                                        }
                                        int slot = 8 + i + swapOffset; //直接使用通道10 和通道9 的模式
                                        int filter = Package[11 + i * 6];
                                        filter = filter == 0 ? 0 : filter - 3;
                                        M_eqEdit[slot].eq_Filterindex = (Byte)filter;
                                        M_eqEdit[slot].eq_freqindex = Package[12 + i * 6] * 100 + Package[13 + i * 6];
                                    }
                                    MainData.DCS100data.CheckEQParam(M_eqEdit);

                                    UpdateEQControlAllEvent?.Invoke();
                                }
                                break;

                            #region 音乐播放 83
                            case 0x0053:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    SetUSBStatusFromDataEvent?.Invoke(Package[11] == 1);
                                    // Minutes and seconds use the hundreds encoding, and a
                                    // separate hours byte is added at 3600 s per hour. For
                                    // example, total hours 1 with bytes 2 and 30 give 230 + 3600 =
                                    // 3830. Current hours come from seven bytes before the end.
                                    int totalTime = Package[15] * 100 + Package[16];
                                    int currentTime = Package[17] * 100 + Package[18];
                                    int totalHours = Package[12];
                                    int currentHours = Package[Package.Count - 7];
                                    totalTime = totalTime + totalHours * 3600;
                                    currentTime = currentTime + currentHours * 3600;
                                    //音乐进度条视觉效果
                                    UIDataBinding.FileCurrentTime = currentTime;
                                    UIDataBinding.FileTotalTime = totalTime;
                                    if (totalTime != 0) UIDataBinding.MusicProgress = currentTime * 97 / totalTime + 2;
                                    string fileName = "";
                                    // The file name fills the frame between byte 21 and its fixed
                                    // trailing fields: frameLength - 28 bytes, with zero bytes
                                    // skipped.
                                    int fileNameLength = (frameLength - 28);
                                    for (int i = 0; i < fileNameLength; i++)
                                    {
                                        if (Package[21 + i] != 0)
                                            fileName += ((char)Package[21 + i]).ToString();
                                    }

                                    UIDataBinding.FileName = fileName;

                                    // With no storage present, byte 11 is 0 and the parsed name is
                                    // replaced by NO DEVICE.
                                    if (Package[11] == 0)
                                    {
                                        UIDataBinding.FileName = "NO DEVICE";
                                    }
                                    SetMusicControlFromDataEvent?.Invoke(Package[14]);
                                }
                                break;
                            #endregion

                            #region 投票状态 77
                            case 0x4D:
                                {

                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    // Byte 11 equal to 1 means stopped and 2 means started; any
                                    // other value clears both flags. VoteInfo is a fresh array
                                    // holding the agree, disagree, abstain and total counts from
                                    // bytes 12 to 15.
                                    VoteStop = Package[11] == 1 ? true : false;
                                    VoteStart = Package[11] == 2 ? true : false;
                                    ConferenceData.DuringVoting = VoteStart;




                                    VoteInfo = new int[4];
                                        ConferenceData.AgreeCount = Package[12];
                                        ConferenceData.DisagreeCount = Package[13];
                                        ConferenceData.AbandonCount = Package[14];
                                        ConferenceData.VoteSumCount = Package[15];
                                        VoteInfo[0] = Package[12];
                                        VoteInfo[1] = Package[13];
                                        VoteInfo[2] = Package[14];
                                        VoteInfo[3] = Package[15];


                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            // The isStart and VoteError flags make VotingStart and
                                            // NOVOTER fire once per vote rather than on every
                                            // status frame. VoteEndDataReceive only fires when the
                                            // vote has stopped with at least one vote counted.
                                            if (VoteStart && ConferenceVoteEditing.isStart == false)
                                            {
                                                ConferenceVoteEditing.isStart = true;
                                                ViewModelCommunication.MyMessager.Notify("VotingStart");
                                            }
                                            if (ConferenceData.VoteSumCount == 0 && !VoteStop && !ConferenceData.VoteError)
                                            {
                                                ConferenceData.VoteError = true;
                                                ViewModelCommunication.MyMessager.Notify("NOVOTER");
                                            }
                                            if (VoteStop && ConferenceData.VoteSumCount > 0)
                                            {
                                                ConferenceVoteEditing.isStart = false;
                                                ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.VoteEndDataReceive);
                                            }

                                        });

                                }
                                break;
                            #endregion

                            #region 录音-指令状态反馈8
                            case 0x0008:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    SetUSBStatusFromDataEvent?.Invoke(Package[11] == 1);
                                    // The assignments below overwrite each other, so the final
                                    // FileName is Recording... when byte 14 is 1, otherwise Saving
                                    // when byte 13 is 1, otherwise Ready. The byte 11 branch never
                                    // survives.
                                    if (Package[11] == 1)
                                    {
                                        UIDataBinding.FileName = "Recording...";
                                    }
                                    else
                                    {
                                        UIDataBinding.FileName = "NO DEVICE";
                                    }
                                    if (Package[13] == 1)
                                    {
                                        UIDataBinding.FileName = "Saving";
                                    }
                                    else
                                    {
                                        UIDataBinding.FileName = "Ready";

                                    }
                                    if (Package[14] == 1)
                                    {
                                        UIDataBinding.FileName = "Recording...";
                                    }
                                    SetRecordFromDataEvent?.Invoke(Package[14]);
                                    int hours = Package[12];
                                    // Elapsed seconds are bytes 15-16 in hundreds encoding plus
                                    // byte 12 hours × 3600, shown as H:mm:ss.
                                    UIDataBinding.RecordTime = new DateTime((Package[15] * 100 + Package[16] + hours * 3600) * 10000000L).ToString("H:mm:ss");

                                }
                                break;
                            #endregion
                            #region u盘在场状态 10
                            case 0x0a:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    SetUSBStatusFromDataEvent?.Invoke(Package[11] == 1);
                                    // When storage is removed, the progress fields go back to zero
                                    // and the bar to its minimum of 2, matching the 2..99 scale
                                    // used for playback.
                                    if (Package[11] == 0)
                                    {
                                        UIDataBinding.FileName = "NO DEVICE";
                                        //回调指令0A清空忙碌状态进度条
                                        UIDataBinding.FileCurrentTime = 0;
                                        UIDataBinding.FileTotalTime = 0;
                                        UIDataBinding.MusicProgress = 2;
                                    }
                                    else if (Package[11] == 1)
                                    {
                                        UIDataBinding.FileName = "READY";
                                    }
                                }
                                break;
                            #endregion

                            #region 循环播放指令 9
                            case 0x09:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    SetMusicRepeatFromDataEvent?.Invoke(Package[11]);
                                }
                                break;
                            #endregion

                            #region 接收麦克音量 0x49
                            case 0x49:
                                break;
                            #endregion
                            #region 传送设备1A
                            case 0x46:
                                break;
                            #endregion

                            #region 旁路模式状态回传 72
                            case 0x48:
                                {
                                    if (QuickConnect)
                                    {
                                        break;
                                    }
                                    SetFBCBypassFromDataEvent?.Invoke(Package[11]);
                                }
                                break;
                            #endregion
                            #region 中心机锁机 0x0B
                            case 0x0b:
                                {
                                    // Sub-command 4 copies a four-digit password from bytes 12 to
                                    // 15 and sends Sendcmd_Switch(0), unless byte 18 is 0.
                                    // Sub-command 5 sends the switch and unlocks only if all four
                                    // bytes match the stored password. Sub-command 0x13 resets the
                                    // password to zeros and unlocks. None of these check
                                    // QuickConnect.
                                    if (Package[11] == 4)
                                    {
                                        if (Package[18] == 0)
                                            break;

                                        MainData.DCS100data.Password[0] = Package[12];
                                        MainData.DCS100data.Password[1] = Package[13];
                                        MainData.DCS100data.Password[2] = Package[14];
                                        MainData.DCS100data.Password[3] = Package[15];
                                        MainData.DCS100data.Sendcmd_Switch(0);
                                    }
                                    else if (Package[11] == 5)
                                    {
                                        if (Package[12] != MainData.DCS100data.Password[0] ||
                                            Package[13] != MainData.DCS100data.Password[1] ||
                                            Package[14] != MainData.DCS100data.Password[2] ||
                                            Package[15] != MainData.DCS100data.Password[3])
                                            break;
                                        MainData.DCS100data.Sendcmd_Switch(0);
                                        ViewModelCommunication.MyMessager.Notify("SYSUNLOCK");
                                    }
                                    else if (Package[11] == 0x13)
                                    {
                                        MainData.DCS100data.Password[0] = 0;
                                        MainData.DCS100data.Password[1] = 0;
                                        MainData.DCS100data.Password[2] = 0;
                                        MainData.DCS100data.Password[3] = 0;
                                        ViewModelCommunication.MyMessager.Notify("SYSUNLOCK");
                                        MainData.DCS100data.Sendcmd_Switch(0);
                                    }
                                }
                                break;
                            #endregion
                            #region program双向通讯 0x10
                            case 0x10:
                                {
                                    if (Package[11] == 1)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("SYSLOCK");
                                    }
                                    if (Package[11] == 0)
                                    {
                                        ViewModelCommunication.MyMessager.Notify("SYSUNLOCK");
                                    }
                                }
                                break;
                            #endregion

                            #region 静音状态回传 0x13报文
                            case 0x13:
                                {
                                    // Byte 11 is the number of muted members; their ids follow
                                    // from byte 12 as big-endian pairs.
                                    int SilentNum = Package[11];
                                    DeviceData.SilentMembers.Clear();
                                    for (int i = 0; i < SilentNum; i++)
                                    {
                                        DeviceData.SilentMembers.Add(Package[12 + 2 * i] * 256 + Package[13 + 2 * i]);
                                    }
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.NewMembersState);
                                }
                                break;
                            #endregion

                            #region 2PEQ 全部回调 0x73
                            case 0x73:
                                {
                                    // These values go to the secondary unit's data. Byte 11 is the
                                    // overall bypass, bytes 12 to 15 the four gains and bytes 16
                                    // to 19 the four frequencies, each one raw byte. Only bands 1
                                    // and 2 get a Q, from bytes 20 and 21.
                                    MinorData.SecondaryDeviceData.M_ChanelEdit.eqAll_bypas = Package[11];
                                    for (int i = 0; i < 4; i++)
                                    {
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_gainindex = Package[12 + i];
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_freqindex = Package[16 + i];
                                    }
                                    for (int i = 0; i < 2; i++)
                                    {
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[1 + i].eq_qfactorindex = Package[20 + i];
                                    }
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.ReceiveNewPEQValue);
                                    UpdatePEQControlAllEvent?.Invoke();
                                }
                                break;
                            #endregion

                            #region 3Secondary 全均衡PEQ回传 0x71
                            case 0x71:
                                {
                                    MinorData.SecondaryDeviceData.M_ChanelEdit.eqAll_bypas = Package[11];
                                    for (int i = 0; i < 4; i++)
                                    {
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_gainindex = Package[12 + i];
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[i].eq_freqindex = Package[16 + i];
                                    }
                                    for (int i = 0; i < 2; i++)
                                    {
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[1 + i].eq_qfactorindex = Package[20 + i];
                                    }
                                    // Same layout as 0x73 plus one more byte, 22, for the all-PEQ
                                    // bypass flag.
                                    MinorData.SecondaryDeviceData.AllPEQBypassOn = Package[22];
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.ReceiveNewPEQValue);
                                    UpdatePEQControlAllEvent?.Invoke();
                                }
                                break;
                            #endregion

                            #region 5 PEQ单路回传 0x6d
                            case 0x6d:
                                {
                                    // Byte 12 selects the band. Q is updated only for bands 1 and
                                    // 2, matching the bands that carry Q in the full-PEQ frames.
                                    int index = Package[12];
                                    MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[index].eq_gainindex = Package[13];
                                    MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[index].eq_freqindex = Package[14];
                                    if (index > 0 && index < 3)
                                    {
                                        MinorData.SecondaryDeviceData.M_ChanelEdit.m_eqEdit[index].eq_qfactorindex = Package[15];
                                    }
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.ReceiveNewPEQValue);
                                    UpdatePEQControlSingleEvent?.Invoke(index);
                                }
                                break;
                            #endregion

                            #region 6 PEQ单路旁路回传 0x77
                            case 0x77:
                                {
                                    MinorData.SecondaryDeviceData.M_ChanelEdit.eqAll_bypas = Package[11];
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.ReceiveNewPEQValue);
                                }
                                break;
                            #endregion

                            #region 8 PEQ全旁路回传 0x70
                            case 0x70:
                                {
                                    // Six limiter fields are read in order from byte 11: bypass,
                                    // attack, release, threshold, ratio and gain. The 0x6E frame
                                    // below has the same layout, and 0x72 adds a seventh
                                    // all-bypass byte.
                                    int offset = 11;
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_bypas = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_attack = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_release = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_threshold = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_ratio = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_gain = Package[offset++];
                                    // The same LimitEdit object is passed each time, so listeners
                                    // see later updates through it too.
                                    UpdateCompressorEvent?.Invoke(MinorData.SecondaryDeviceData.LimitEdit);
                                }
                                break;
                            #endregion

                            #region 9 COMP参数回传 0x6E
                            case 0x6e:
                                {
                                    int offset = 11;
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_bypas = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_attack = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_release = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_threshold = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_ratio = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_gain = Package[offset++];
                                    UpdateCompressorEvent?.Invoke(MinorData.SecondaryDeviceData.LimitEdit);
                                }
                                break;
                            #endregion

                            #region 10COMP全旁路回传 0x72
                            case 0x72:
                                {
                                    int offset = 11;
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_bypas = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_attack = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_release = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_threshold = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_ratio = Package[offset++];
                                    MinorData.SecondaryDeviceData.LimitEdit.limit_gain = Package[offset++];
                                    MinorData.SecondaryDeviceData.AllCOMPBypassOn = Package[offset++];
                                    UpdateCompressorEvent?.Invoke(MinorData.SecondaryDeviceData.LimitEdit);
                                }
                                break;
                            #endregion

                            #region 客户端接收刷新在线签到者指令 0x75
                            case 0x75:
                                {
                                    // The id count comes from the frame size rather than a count
                                    // byte: 14 bytes are header and trailer. For example, a
                                    // 20-byte frame holds (20 - 14) / 2 = 3 ids, starting at byte
                                    // 11.
                                    SignInMembersNumber = (Package.Count - 14) / 2;
                                    DeviceData.SignInMembers.Clear();
                                    for (int i = 0; i < SignInMembersNumber; i++)
                                    {
                                        DeviceData.SignInMembers.Add(Package[11 + i * 2] * 256 + Package[12 + i * 2]);
                                    }
                                    ConferenceData.ConferenceAttendanceCount = SignInMembersNumber;
                                    //发送签到状态改变消息
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.UpdateSignIn);
                                        // Sign-in is ended automatically once everyone online, or
                                        // every conference member, has signed in. This sends the
                                        // stop command and refreshes WPF command states.
                                        if (SignInMembersNumber == DeviceData.OnlineMembers.Count || SignInMembersNumber == ConferenceData.ConferenceAllMemberCount)
                                        {
                                            MainData.DCS100data.SendCMD_SignIn(false);
                                            ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.EndSignIn);
                                            CommandManager.InvalidateRequerySuggested();
                                        }
                                    });
                                }
                                break;
                            #endregion

                            #region 0x19 返回摄像机预设值
                            case 0x19:
                                {
                                    Camera1Preset = new int[32];
                                    Camera2Preset = new int[32];
                                    Camera3Preset = new int[32];
                                    Camera4Preset = new int[32];
                                    CameraPresetCount = new int[4];
                                    // Each camera has a 32-byte block of presets, at bytes 11, 43,
                                    // 75 and 107. The frame must therefore be at least 143 bytes
                                    // for the count bytes read below.
                                    for (int i = 0; i < 32; i++)
                                    {
                                        Camera1Preset[i] = (Package[11 + i]);
                                        Camera2Preset[i] = (Package[43 + i]);
                                        Camera3Preset[i] = (Package[75 + i]);
                                        Camera4Preset[i] = (Package[107 + i]);
                                    }
                                    for (int i = 0; i < 4; i++)
                                    {
                                        CameraPresetCount[i] = (Package[139 + i]);
                                    }
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.CameraPreset);
                                }
                                break;
                            #endregion

                            #region 0x45 返回从机音量值
                            case 0x45:
                                {
                                    DeviceData.MinorDeviceVolumeValue = Package[11];
                                    ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.NewMinorVolume);
                                }
                                break;
                            #endregion

                            #region 原始指令使用显示框显示
                            case 0x7B:
                                {
                                    // The key is the second id in four upper-case hex digits plus
                                    // "7B". For example, deviceId 0x1A gives "001A7B".
                                    string cmdkey = deviceId.ToString("x4").ToUpper()+"7B";

                                    List<byte> commandValue = new List<byte>();
                                    // Takes Package[12] + 2 bytes from byte 11 on. For example,
                                    // Package[12] = 3 copies bytes 11 to 15. The bytes are stored
                                    // under the key and also sent to listeners of that key.
                                    for (int i = 0; i < (Package[12] + 2); i++)
                                    {
                                        commandValue.Add(Package[i + 11]);
                                    }
                                    MainData.DCS100data.AddToDataSet(cmdkey, commandValue);
                                    ViewModelCommunication.MyMessager.Notify(cmdkey,commandValue.ToArray());
                                    
                                }
                                break;
                            #endregion

                            #region 0x7E
                            case 0x7E:
                                {
                                    ViewModelCommunication.MyMessager.Notify("0x7e", Package[12]);
                                }
                                break;
                                #endregion
                        }
                        m_recCmd.Clear();
                    }
                }
            }
            #endregion
        }

        internal void Disconnect()
        {
            // Disconnects whichever client currently reports connected; when neither does, the
            // call is skipped, but the state below is still reset.
            Client()?.disConnect();
            // The state reset runs on the UI thread, the same as in the timer path, so the link is
            // marked down in the same way whatever closed it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                OnConnected = false;
                ack_timer.Stop();
                FirstACK = false;
                pre_ACK = null;
                m_recCmd.Clear();
                ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.OnConnected,false);
            });
        }

        #region 事件处理程序

        /// <summary>
        /// 从设备数据更新MUSIC工作模式的handler
        /// </summary>
        /// <param name="sign"></param>
        public delegate void SetMusicRepeatFromDateEventHandle(byte sign);
        /// <summary>
        /// 从设备数据更新全体扬声旁路 的handler
        /// </summary>
        /// <param name="bypass"></param>
        public delegate void SetFBCBypassFromDataEventHandle(byte bypass);
        /// <summary>
        /// 从设备数据更新音乐播放工作状态(播放)
        /// </summary>
        /// <param name="sign"></param>
        public delegate void SetMusicControlFromDataEventHandle(int sign);
        /// <summary>
        /// 接收到设备数据音量变化
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="isSpeaker">false 话者</param>
        public delegate void VolChangeFromDataEventHandle(int volume, Boolean isSpeaker);
        /// <summary>
        /// 接收到设备录音状态
        /// </summary>
        /// <param name="sign">ready 播放状态 录音状态</param>
        public delegate void SetRecordFromDataEventHandle(byte sign);
        /// <summary>
        /// 设置发话者数目
        /// </summary>
        /// <param name="number"></param>
        public delegate void SetDiscussNumFromDataEventHandle(int number);

        /// <summary>
        /// 设置U盘在场状态
        /// </summary>
        /// <param name="sign"></param>
        public delegate void SetUSBStatusFromDatEventHandle(Boolean sign);

        /// <summary>
        /// Raised from the 0x60 status frame with byte 14 and from the 0x09 frame with byte 11.
        /// </summary>
        public event SetMusicRepeatFromDateEventHandle SetMusicRepeatFromDataEvent;
        /// <summary>
        /// Raised from byte 15 of the 0x60 frame and byte 11 of the 0x48 frame.
        /// </summary>
        public event SetFBCBypassFromDataEventHandle SetFBCBypassFromDataEvent;
        /// <summary>
        /// 播放按钮设置事件
        /// </summary>
        public event SetMusicControlFromDataEventHandle SetMusicControlFromDataEvent;
        /// <summary>
        /// Raised twice per 0x60 or 0x0042 frame, once for each of the two volume bytes.
        /// </summary>
        public event VolChangeFromDataEventHandle VolChangeFromDataEvent;
        /// <summary>
        /// Raised from byte 23 of the 0x60 frame and byte 14 of the 0x0008 frame.
        /// </summary>
        public event SetRecordFromDataEventHandle SetRecordFromDataEvent;
        /// <summary>
        /// Raised from byte 28 of the 0x60 frame and byte 11 of the 0x51 and 0x07 frames.
        /// </summary>
        public event SetDiscussNumFromDataEventHandle SetDiscussNumFromDataEvent;
        /// <summary>
        /// Raised with true only when the storage flag byte equals 1, from the 0x60, 0x0053, 0x0008
        /// and 0x0a frames.
        /// </summary>
        public event SetUSBStatusFromDatEventHandle SetUSBStatusFromDataEvent;
        /// <summary>
        /// 共用的EQ旁路设置
        /// </summary>
        /// <param name="bypass"></param>
        public delegate void UpdateEQControlBypassEventHandle(Boolean bypass);

        /// <summary>
        /// 共用的EQ单控制器设置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="eqEdit"></param>
        public delegate void UpdateEQControlSingleEventHandle(int index, EQEdit[] eqEdit);

        /// <summary>
        /// 共用的EQ全均衡设置
        /// </summary>
        public delegate void UpdateEQControlAllEventHandle();

        /// <summary>
        /// Raised after a full PEQ update of the secondary unit from a 0x73 or 0x71 frame.
        /// </summary>
        public delegate void UpdatePEQControlAllEventHandle();

        /// <summary>
        /// Raised after a 0x6d frame with the index of the one band that changed.
        /// </summary>
        public delegate void UpdatePEQControlSingleEventHandle(int index);

        /// <summary>
        /// Receives the secondary unit's limiter settings after a 0x70, 0x6e or 0x72 frame.
        /// </summary>
        public delegate void UpdateCompressorEventHandle(LimitEdit limitEdit);

        /// <summary>
        /// The bypass, single and all events carry updates to the main unit's ten-slot EQ held in
        /// M_eqEdit.
        /// </summary>
        public event UpdateEQControlBypassEventHandle UpdateEQControlBypassEvent;
        public event UpdateEQControlSingleEventHandle UpdateEQControlSingleEvent;
        public event UpdateEQControlAllEventHandle UpdateEQControlAllEvent;
        public event UpdatePEQControlAllEventHandle UpdatePEQControlAllEvent;
        public event UpdatePEQControlSingleEventHandle UpdatePEQControlSingleEvent;
        public event UpdateCompressorEventHandle UpdateCompressorEvent;

        /// <summary>
        /// Raised once per quick-connect handshake, with the scanned router and the name parsed
        /// from the 0x03 reply.
        /// </summary>
        public delegate void FindNewRouterEventHandle(RouterInfo routerInfo, string deviceName);
        public delegate void FindNewMachineEventHandle(byte machineType, String deviceName);


        #endregion

        /// <summary>
        /// 获取指令中的数据部分
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private byte[] GetMessageData(List<byte> list)
        {
            byte[] command = list.ToArray();
            // Drops the 11 leading bytes and the last 2. For example, a 20-byte frame yields 7
            // data bytes, bytes 11 to 17. A list shorter than 13 bytes gives a negative size, and
            // creating the array throws.
            byte[] _messageData = new byte[list.Count - 13];
            Array.Copy(command, 11, _messageData, 0, _messageData.Length);
            return _messageData;
        }
    }
}
