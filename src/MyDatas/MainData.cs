/*
 * Keeps the application's state for one conference device: a ten-band EQ edit, passwords, device
 * identity and named byte data. It turns UI actions into device commands sent through `CMDSender`
 * on whichever link `Client()` finds connected. EQ-band and volume changes are not sent at once:
 * they are pushed onto two locked stacks and drained by an 80 ms timer, which runs only between
 * the connect and disconnect messages. Other commands go out directly, some only when
 * `SystemModel` reports a connection. EQ settings can be saved to and loaded from a file as a
 * 60-byte record, and a load is pushed to the device when connected.
 */
using CommLibrary;
using DCS_100.Model;
using Lib.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading;
using LocalizationLib;
using DCS_100.MyInformations;
using VersionLib;
using System.Timers;
using System.IO;

namespace DCS_100.MyDatas
{
    /// <summary>
    /// Shared through the static `DCS100data` instance; the constructor has no access modifier, so
    /// it is private and no other class can create a second copy.
    /// </summary>
    class MainData
    {
        /// <summary>
        /// Built by the static initializer, so the constructor also runs then: it sets the flat EQ,
        /// the provision and the connection listener.
        /// </summary>
        public static MainData DCS100data = new MainData();
        /// <summary>
        /// Four digits, allocated in the constructor; `InputPassword` has the same length.
        /// </summary>
        private int[] _Password;

        public int[] Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        private int[] _InputPassword;

        public int[] InputPassword
        {
            get { return _InputPassword; }
            set { _InputPassword = value; }
        }


        public CHEdit m_ChanelEdit
        {
            get { return _m_ChanelEdit; }
            set { _m_ChanelEdit = value; }
        }

        /// <summary>
        /// Filled with fixed identity values in the constructor and read-only outside this class.
        /// </summary>
        public VersionInformation MainDeviceData
        {
            get;
            private set;
        }

        /// <summary>
        /// Keyed byte lists written through `AddToDataSet`.
        /// </summary>
        public Dictionary<String, List<Byte>> MemberNameDataSet = new Dictionary<string, List<byte>>();
        /// <summary>
        /// Static and shared by all EQ and control commands that take a provision; the constructor
        /// creates it only if it is still null.
        /// </summary>
        public static DeviceProvision devProvision;

        // Camera Settings /
        private int CameraProtocolType = 1;

        // EQ /
        private CHEdit _m_ChanelEdit = new CHEdit(10);

        /// <summary>
        /// Instance field initializers run before this body, so `_m_ChanelEdit` and `SendTimer`
        /// already exist when the flat EQ is applied and the timer handler is attached.
        /// </summary>
        MainData()
        {

            Password = new int[4];
            InputPassword = new int[4];

            SendTimer.Elapsed += SendTimer_Elapsed;

            SetUser_EQFlat();

            if (MainData.devProvision == null)
            {
                MainData.devProvision = new DeviceProvision();
                // Machine ID 12 and device ID 4096 match the values `SendCMD_FIFO` passes
                // directly.
                MainData.devProvision.pMachineID = 12;
                MainData.devProvision.pDeviceID = 4096;
            }

            MainDeviceData = new VersionInformation();
            MainDeviceData.AppID = 12;
            MainDeviceData.DeviceID = 12;
            MainDeviceData.MachineType = 12;
            MainDeviceData.ReleaseVersion = "SoftwareVersion1.0";
            MainDeviceData.HardwareVersion = "HarewareVersion1.0";

            // Connection changes start and stop the send timer, so queued EQ and volume changes go
            // out only while a link is up.
            ViewModelCommunication.MyMessager.Register<bool>(ViewModelCommunication.OnConnected,
                             OnConnectionChanged);

        }

        private void OnConnectionChanged(bool connected)
        {
            if (connected)
            {
                SendTimer.Start();
            }
            else
            {
                SendTimer.Stop();
            }
        }

        /// <summary>
        /// `System.Timers.Timer` raises `Elapsed` on a thread-pool thread rather than the UI
        /// thread, which is why both stacks are locked.
        /// </summary>
        System.Timers.Timer SendTimer = new System.Timers.Timer(80);
        /// <summary>
        /// Set true at the start of each tick and cleared after a send, so at most one of the two
        /// blocks sends per tick.
        /// </summary>
        bool SendReady = false;

        /// <summary>
        /// Each entry is two bytes, monitor and speaker volume, pushed by `Sendcmd_volumechange`.
        /// </summary>
        Stack<Byte[]> _VolumeStack = new Stack<byte[]>();
        /// <summary>
        /// Each entry is the seven-byte packet built by `Sendcmd_EQAdjust`, with the device slot in
        /// byte 0.
        /// </summary>
        Stack<Byte[]> _EQStack = new Stack<byte[]>();

        /// <summary>
        /// Runs every 80 ms, and only while connected. It sends one kind of command per tick, with
        /// EQ ahead of volume, so a pending volume change waits for a tick with no EQ entry. The
        /// newest queued change of each EQ band goes out and the older ones are dropped; of the
        /// volume changes only the newest goes out. The stacks are pushed from the UI thread, so
        /// they are only touched under their lock.
        /// </summary>
        void SendTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The flag is reset on every tick; it carries no state between ticks.
            SendReady = true;

            if (SendReady)
            {
                lock (_EQStack)
                {
                    if (_EQStack.Count != 0)
                    {
                        // d[0] is the band's slot; the stack lists newest first.
                        foreach (Byte[] d in _EQStack.GroupBy(p => p[0]).Select(g => g.First()))
                            CMDSender.SendCMD_EQAdjust(Client(), d, MainData.devProvision);
                        // Set while still holding the EQ lock, so a UI push to the EQ stack waits
                        // until every band's command has been handed to `CMDSender`.
                        SendReady = false;
                        _EQStack.Clear();
                    }
                }
            }

            if (SendReady)
            {
                lock (_VolumeStack)
                {
                    if (_VolumeStack.Count != 0)
                    {
                        CMDSender.SendCMD_VolumeChange(Client(), _VolumeStack.Pop());
                        SendReady = false;
                        // The newest entry has already been popped, so this clears only the older
                        // entries.
                        _VolumeStack.Clear();
                    }
                }
            }
        }

        public byte FirmwareVersion
        {
            get { return _FirmwareVersion; }
            set { _FirmwareVersion = value; }
        }
        byte _FirmwareVersion = 0;

        /// <summary>
        /// A repeated key replaces the stored list rather than throwing.
        /// </summary>
        public void AddToDataSet(String key, List<Byte> vs)
        {
            if (MemberNameDataSet.ContainsKey(key))
            {
                MemberNameDataSet[key] = vs;
            }
            else
            {
                MemberNameDataSet.Add(key, vs);
            }
        }

        /// <summary>
        /// Resets all ten bands to their defaults: gain index 36, Q index 35, filter 0, not
        /// bypassed, and each band's own default frequency. It also clears the all-bands bypass
        /// flag.
        /// </summary>
        public void SetUser_EQFlat()
        {

            byte i;
            for (i = 0; i < 10; i++)
            {
                m_ChanelEdit.m_eqEdit[i].eq_byPass = 0;
                m_ChanelEdit.m_eqEdit[i].eq_Filterindex = 0;
                m_ChanelEdit.m_eqEdit[i].eq_freqindex = FinalConst.FrequencyArray[i];
                // Gain index 36 sits in the middle of the 12..60 range that `CheckEQParam` accepts
                // and is sent to the device as 36 - 12 = 24.
                m_ChanelEdit.m_eqEdit[i].eq_gainindex = 36;
                m_ChanelEdit.m_eqEdit[i].eq_qfactorindex = 35;
            }
            m_ChanelEdit.eqAll_bypas = 0;
        }

        /// <summary>
        /// Ignores `eqindex` and returns a parameter set with only `ByPass` set to 1; every other
        /// field keeps its default.
        /// </summary>
        public EQParam ParamofEQ_AllBypass(Int32 eqindex)
        {
            EQParam temp = new EQParam();
            temp.ByPass = 0x01;
            return temp;
        }
        /// <summary>
        /// Turns a band's stored indexes into the values that `EQParam` carries by looking them up
        /// in the constant tables.
        /// </summary>
        public EQParam ParamOfEQ(Int32 eqindex)
        {
            EQParam temp = new EQParam();
            int freqindex = m_ChanelEdit.m_eqEdit[eqindex].eq_freqindex;
            int gainindex = m_ChanelEdit.m_eqEdit[eqindex].eq_gainindex;
            int qindex = m_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex;
            int filterindex = m_ChanelEdit.m_eqEdit[eqindex].eq_Filterindex;
            Byte byPass = m_ChanelEdit.m_eqEdit[eqindex].eq_byPass;

            // Keeps the lookup inside 0..300, the same range `CheckEQParam` enforces; for example
            // 350 becomes 300.
            if (freqindex > 300) freqindex = 300;
            if (freqindex < 0) freqindex = 0;
            temp.Freq = FFTConstaint.FreqTable[freqindex];
            temp.Gain = FFTConstaint.EqGain[gainindex];
            // Bands 8 and 9 use a fixed Q of 0.05 instead of looking up their Q index.
            if (eqindex >= 8)
            {
                temp.QValue = 0.05;
            }
            else
            {
                temp.QValue = StrValueTables.QVFactorTable[qindex];
            }
            // EQ Filter
            if (eqindex >= 0 && eqindex < 8)
                temp.TypeFilter = filterindex + 1;
            else
            {
                //filterindex is a byte corresponding to XoverType.
                filterindex = FFTConstaint.getFilterWithType((FFTConstaint.XoverType)filterindex);
                temp.TypeFilter = filterindex;
            }
            temp.ByPass = byPass;
            return temp;
        }
        /// <summary>
        /// Same as `ParamOfEQ` except that the gain index is fixed at 0x24 (36), the flat value
        /// used by `SetUser_EQFlat`. The frequency index is not clamped here before the table
        /// lookup.
        /// </summary>
        public EQParam ParamOfFlatEQ(Int32 eqindex)
        {
            EQParam temp = new EQParam();
            int freqindex = m_ChanelEdit.m_eqEdit[eqindex].eq_freqindex;
            int gainindex = 0x24;
            int qindex = m_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex;
            int filterindex = m_ChanelEdit.m_eqEdit[eqindex].eq_Filterindex;
            Byte byPass = m_ChanelEdit.m_eqEdit[eqindex].eq_byPass;
            temp.Freq = FFTConstaint.FreqTable[freqindex];
            temp.Gain = FFTConstaint.EqGain[gainindex];
            if (eqindex >= 8)
            {
                temp.QValue = 0.05;
            }
            else
            {
                temp.QValue = StrValueTables.QVFactorTable[qindex];
            }
            // EQ Filter
            if (eqindex >= 0 && eqindex < 8)
                temp.TypeFilter = filterindex + 1;
            else
            {
                //filterindex is a byte corresponding to XoverType.
                filterindex = FFTConstaint.getFilterWithType((FFTConstaint.XoverType)filterindex);
                temp.TypeFilter = filterindex;
            }
            temp.ByPass = byPass;
            return temp;
        }



        /// <summary>
        /// Checks each band of `EQ_Edit` against its range and replaces any out-of-range value with
        /// a default in the caller's array. It then copies the result into the shared instance's
        /// EQ. For bands 8 and 9 only the filter and frequency are checked and copied, so their
        /// gain, Q and bypass stay as they were.
        /// </summary>
        public void CheckEQParam(EQEdit[] EQ_Edit)
        {
            for (int i = 0; i < 10; i++)
            {
                if (i < 8)
                {
                    // Bands 0 to 7 accept filter indexes 0 to 2, while bands 8 and 9 accept 0 to
                    // 30.
                    if (EQ_Edit[i].eq_Filterindex < 0 || EQ_Edit[i].eq_Filterindex > 2)
                        EQ_Edit[i].eq_Filterindex = 0;

                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_Filterindex = EQ_Edit[i].eq_Filterindex;
                }
                else
                {
                    if (EQ_Edit[i].eq_Filterindex < 0 || EQ_Edit[i].eq_Filterindex > 30)
                        EQ_Edit[i].eq_Filterindex = 0;

                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_Filterindex = EQ_Edit[i].eq_Filterindex;
                }

                if (EQ_Edit[i].eq_freqindex < 0 || EQ_Edit[i].eq_freqindex > 300)
                    EQ_Edit[i].eq_freqindex = 0;

                DCS100data.m_ChanelEdit.m_eqEdit[i].eq_freqindex = EQ_Edit[i].eq_freqindex;

                if (i < 8)
                {
                    // A gain index outside 12..60 is replaced by 12, the low end, not by the flat
                    // value 36.
                    if (EQ_Edit[i].eq_gainindex < 12 || EQ_Edit[i].eq_gainindex > 60)
                        EQ_Edit[i].eq_gainindex = 12;

                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_gainindex = EQ_Edit[i].eq_gainindex;

                    if (EQ_Edit[i].eq_qfactorindex < 0 || EQ_Edit[i].eq_qfactorindex > 100)
                        EQ_Edit[i].eq_qfactorindex = 0;

                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_qfactorindex = EQ_Edit[i].eq_qfactorindex;

                    if (EQ_Edit[i].eq_byPass < 0 || EQ_Edit[i].eq_byPass > 1)
                        EQ_Edit[i].eq_byPass = 0;

                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_byPass = EQ_Edit[i].eq_byPass;
                }
            }
        }

        /// <summary>
        /// The serial link is tried before the network link. When neither reports a connection the
        /// result is null and is passed on to `CMDSender` as it is.
        /// </summary>
        Cilent Client()
        {
            if (ComCilent.comCilent.isConnected())
            {
                return ComCilent.comCilent;
            }
            else if (NetCilent.netCilent.isConnected())
            {
                return NetCilent.netCilent;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the quick acknowledgement twice, 30 ms apart, and blocks the calling thread for
        /// that pause.
        /// </summary>
        public void Sendcmd_ACK_Quick()
        {
            CMDSender.SendCMD_ACKQuick(Client());
            Thread.Sleep(30);
            CMDSender.SendCMD_ACKQuick(Client());
        }

        public void Sendcmd_ACK()
        {
            CMDSender.SendCMD_ACK(Client());
        }

        public void Sendcmd_GetDeviceName()
        {
            CMDSender.SendCMD_GetDeviceName(Client());
        }

        public void Sendcmd_ReCall()
        {
            CMDSender.SendCMD_ReCall(Client());
        }

        /// <summary>
        /// Only queues the change; the timer sends it. In C#'s default unchecked context values
        /// outside 0..255 keep only their low byte, so 300 becomes 44.
        /// </summary>
        public void Sendcmd_volumechange(int MonitorVol,int SpeakerVol)
        {
            Byte[] d = { (Byte)MonitorVol, (Byte)SpeakerVol };
            lock (_VolumeStack)
                _VolumeStack.Push(d);
        }

        public void Sendcmd_discusschange(int Current_Allow_Num)
        {
            CMDSender.SendCMD_DiscussChange(Client(), Current_Allow_Num);
        }

        public void Sendcmd_EQAllBypass()
        {
            CMDSender.SendCMD_EQAllBypass(Client(), m_ChanelEdit.eqAll_bypas, MainData.devProvision);
        }

        public void Sendcmd_Switch(int switchnum)
        {
            CMDSender.SendCMD_Switch(Client(),switchnum,MainData.devProvision);
        }

        public void Sendcmd_EQflat(int reset)
        {
            CMDSender.SendCMD_EQFlat(Client(),reset,MainData.devProvision);
        }

        /// <summary>
        /// Builds a seven-byte packet for one band and queues it for the timer. Byte 0 is the
        /// device slot, followed by filter, frequency hundreds, frequency remainder, Q, gain minus
        /// 12 and bypass.
        /// </summary>
        public void Sendcmd_EQAdjust(int eqindex)
        {
            Byte[] d = new byte[7];
            d[1] = m_ChanelEdit.m_eqEdit[eqindex].eq_Filterindex;
            // EQ Filter
            if (d[1] != 0)
            {
                if (eqindex >= 8)
                {
                    d[1] = (Byte)(d[1] + 3);
                }
            }
            // The frequency index is split into base-100 digits, so 256 is sent as 2 and 56.
            d[2] = (Byte)(m_ChanelEdit.m_eqEdit[eqindex].eq_freqindex / 100);
            d[3] = (Byte)(m_ChanelEdit.m_eqEdit[eqindex].eq_freqindex % 100);
            d[4] = m_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex;
            d[5] = (Byte)(m_ChanelEdit.m_eqEdit[eqindex].eq_gainindex - 12);
            d[6] = m_ChanelEdit.m_eqEdit[eqindex].eq_byPass;
            // Maps band to device slot: bands 0 to 7 become slots 2 to 9, and bands 8 and 9 first
            // become 0 and 1. The next lines swap those two, so band 8 ends in slot 1 and band 9
            // in slot 0.
            eqindex = (eqindex >= 8) ? eqindex -= 8 : eqindex += 2;
            if (eqindex == 0) eqindex = 1;
            else if (eqindex == 1) eqindex = 0;
            d[0] = (Byte)eqindex;
            lock (_EQStack)
                _EQStack.Push(d);
        }

        /// <summary>
        /// Sends all ten bands in one 61-byte packet: ten six-byte records placed by device slot,
        /// then the all-bands bypass flag. Each record uses the same encoding and slot mapping as
        /// `Sendcmd_EQAdjust`, minus the slot byte.
        /// </summary>
        public void Sendcmd_EQLoad()
        {
            Byte[] d = new byte[10 * 6 + 1];
            for (int i = 0; i < 10; i++)
            {
                Byte[] record = new byte[6];
                record[0] = DCS100data.m_ChanelEdit.m_eqEdit[i].eq_Filterindex;

                // EQ Filter
                if (record[0] != 0)
                {
                    if (i >= 8)
                    {
                        record[0] = (Byte)(record[0] + 3);
                    }
                }
                record[1] = (Byte)(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_freqindex / 100);
                record[2] = (Byte)(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_freqindex % 100);
                record[3] = DCS100data.m_ChanelEdit.m_eqEdit[i].eq_qfactorindex;
                record[4] = (Byte)(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_gainindex - 12);
                record[5] = DCS100data.m_ChanelEdit.m_eqEdit[i].eq_byPass;
                int slot;
                if (i >= 8)
                {
                    slot = i - 8;
                }
                else
                {
                    slot = i + 2;
                }
                if (slot == 0)
                    slot = 1;
                else if (slot == 1)
                    slot = 0;
                // Records go in slot order rather than band order, so band 9's record fills bytes
                // 0..5 and band 0's fills bytes 12..17.
                Array.Copy(record, 0, d, slot * 6, 6);
            }
            d[10 * 6] =
                DCS100data.m_ChanelEdit.eqAll_bypas == 0 ? (Byte)0x00 : (Byte)0x01;
            CMDSender.SendCMD_EQLoad(Client(), d, MainData.devProvision);
        }

        public void Sendcmd_MusicControl(Byte MusicCMD)
        {
            CMDSender.SendCMD_Mp3Control(Client(), MusicCMD);
        }

        public void Sendcmd_VoteControl(Boolean isstop)
        {
            CMDSender.SendCMD_VoteControl(Client(), isstop,MainData.devProvision);
        }

        public void Sendcmd_Repeat(Byte isRepeat)
        {
            CMDSender.SendCMD_Repeat(Client(), isRepeat);
        }

        public void Sendcmd_Record(Byte isRecord)
        {
            CMDSender.SendCMD_Record(Client(), isRecord);
        }

        /// <summary>
        /// When `TalkID` is null nothing is sent.
        /// </summary>
        public void Sendcmd_TalkRequest(Boolean PriorityTalk, int? TalkID,Boolean Request)
        {
            if (TalkID != null)
                CMDSender.SendCMD_TalkRequest(Client(), PriorityTalk, TalkID.Value, Request, MainData.devProvision);
        }

        public void Sendcmd_FBCAutoSet(int TalkID,int MonitorVol,int SpeakerVol)
        {
            CMDSender.SendCMD_FBCAutoSet(Client(), MonitorVol, SpeakerVol, TalkID);
        }

        public void Sendcmd_FBCBypass(Byte Bypass)
        {
            CMDSender.SendCMD_FBCBypass(Client(), Bypass);
        }

        /// <summary>
        /// This and the following commands are dropped without notice when `SystemModel` reports no
        /// connection.
        /// </summary>
        public void Sendcmd_LockMessage(Byte[] Msg)
        {
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_Lock(Client(), Msg);
        }

        public void Sendcmd_LockSystem()
        {
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_LockBtnClick(Client());
        }

        public void Sendcmd_ForbidSingleToTalk(int TalkID,Boolean isForbidden)
        {
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_ForbidSingleToTalk(Client(), TalkID, isForbidden);
        }

        public void Sendcmd_ForbidAllToTalk(Boolean isForbidden)
        {
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_ForbidAllToTalk(Client(), isForbidden);
        }

        public void Sendcmd_CameraControl(Byte[] CameraSetting)
        {
            // The protocol byte is stored even when nothing is sent, and `Sendcmd_PTZTrace` sends
            // it later.
            CameraProtocolType = CameraSetting[2];
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_CameraControl(Client(), CameraSetting);
        }

        public void Sendcmd_PTZControl(byte[] cmd)
        {
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_PTZControl(Client(), cmd);
        }

        public void Sendcmd_PTZEditPreset(byte[] cmd)
        {
            if (SystemModel.GetInstance().OnConnected)
                CMDSender.SendCMD_PTZEditPreset(Client(), cmd);
        }

        /// <summary>
        /// Sends the stored camera protocol, then the talker ID as a big-endian 16-bit value; 300
        /// becomes bytes 1 and 44.
        /// </summary>
        public void Sendcmd_PTZTrace(int TalkID)
        {
            if (SystemModel.GetInstance().OnConnected)
            {
                Byte[] temp = new Byte[3];
                temp[0] = (Byte)this.CameraProtocolType;
                temp[1] = (Byte)(TalkID / 256);
                temp[2] = (Byte)(TalkID % 256);
                CMDSender.SendCMD_PTZTrace(Client(),temp);
            }
        }

        public void SendCMD_SignIn(bool start)
        {
            if (SystemModel.GetInstance().OnConnected)
            {
                // Byte 0 carries the start flag and byte 1 stays 0.
                Byte[] temp = new Byte[2];
                temp[0] = start ? (byte)0x01 : (byte)0x00;
                CMDSender.SendCMD_SignIn(Client(), temp);
            }
        }

        public void SendCMD_FIFO(bool isFIFO)
        {
            if (SystemModel.GetInstance().OnConnected)
            {
                // Here the flag goes in byte 1 and byte 0 stays 0, the other way round from
                // sign-in.
                Byte[] temp = new Byte[2];
                temp[1] = isFIFO ? (byte)0x01 : (byte)0x00;
                CMDSender.SendCMD_FIFO(Client(), 12, 4096, temp);
            }
        }

        public void SendCMD_ReturnUserName()
        {
            if (SystemModel.GetInstance().OnConnected)
            {
                CMDSender.SendCMD_ReturnUserName(Client(), 65534, 0);
            }
        }

        #region 保存和加载

        /// <summary>
        /// Writes the EQ as 60 bytes in band order, six per band: filter, frequency hundreds,
        /// frequency remainder, Q, gain and bypass. Unlike the device packets, the gain is stored
        /// without subtracting 12 and the filter without the +3 shift. With `saveAsBin` the
        /// converted channel edit goes to a fixed file in the MainData folder without a dialog, and
        /// the byte list is not used.
        /// </summary>
        public void Save(Boolean saveAsBin = false)
        {
            List<byte> p = new List<byte>();
            byte[] d;
            for (int i = 0; i < 10; i++)
            {
                p.Add(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_Filterindex);
                p.Add((Byte)(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_freqindex / 100));
                p.Add((Byte)(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_freqindex % 100));
                p.Add(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_qfactorindex);
                p.Add((Byte)DCS100data.m_ChanelEdit.m_eqEdit[i].eq_gainindex);
                p.Add(DCS100data.m_ChanelEdit.m_eqEdit[i].eq_byPass);
            }

            d = p.ToArray();

            if (saveAsBin)
            {
                ChannelEdit cedit = ExtendedConvert.ToNewChannelEdit(m_ChanelEdit);
                string FilePath = MyDirectoryOperator.CreateDir("MainData") + "MainDevice.bin";
                Serializer.SaveBinFile(cedit, FilePath);
                MessageBox.Show(LocalizationManager.GetString("Save successfully"), "", MessageBoxButton.OK);
                return;
            }

            string FilePath_0 = MyDirectoryOperator.SaveFileDialog("csft", "MainData");

            // An empty or blank path from the dialog, as when it is cancelled, ends the save with
            // no message.
            if (string.IsNullOrWhiteSpace(FilePath_0)) return;

            if (IOBinaryOperation.writeBinaryToFile(FilePath_0, d))
            {
                MessageBox.Show(LocalizationManager.GetString("Save successfully"), "", MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show(LocalizationManager.GetString("Fail to save"), "", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Reads the file in the layout `Save` writes and overwrites all ten bands of the shared
        /// EQ; bytes past the first 60 are ignored. The values are not passed through
        /// `CheckEQParam`. When connected, the loaded EQ is then sent with `Sendcmd_EQLoad`.
        /// </summary>
        public void Load()
        {
            string FilePath_0 = MyDirectoryOperator.OpenFileDialog("csft", "MainData");

            if (string.IsNullOrWhiteSpace(FilePath_0)) return;

            if (File.Exists(FilePath_0))
            {
                int Count = (int)IOBinaryOperation.fileLength(FilePath_0);
                byte[] d = new byte[Count];

                d = IOBinaryOperation.readBinaryFile(FilePath_0, Count);

                int pos = 0;
                for (int i = 0; i < 10; i++)
                {
                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_Filterindex = d[pos++];
                    // Rebuilds the frequency index from its two base-100 bytes, so 2 and 56 give
                    // 256.
                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_freqindex = d[pos++] * 100 + d[pos++]; ;
                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_qfactorindex = d[pos++];
                    // The gain is read back as stored, in the 12-based form used in memory,
                    // matching `Save`.
                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_gainindex = d[pos++];
                    DCS100data.m_ChanelEdit.m_eqEdit[i].eq_byPass = d[pos++];
                }

                MessageBox.Show(LocalizationManager.GetString("Load successfully"), "", MessageBoxButton.OK);

                if (SystemModel.GetInstance().OnConnected)
                {
                    DCS100data.Sendcmd_EQLoad();

                }
            }
            else
            {
                MessageBox.Show(LocalizationManager.GetString("File do not exist"), "", MessageBoxButton.OK);
            }
        }
        #endregion
    }
}
