/*
 * Holds the secondary device's channel EQ and compressor (limit) editor state and turns it into
 * device commands. PEQ band edits and compressor edits are pushed onto two stacks, and an 80 ms
 * timer drains them, sending the newest value for each PEQ band and only the newest compressor
 * packet. The timer is started when a connected message arrives and stopped on a disconnected one.
 * Other commands go straight to CMDSender through whichever client is connected, serial first,
 * then network. The save and load methods write the four EQ bands or the limiter settings to
 * binary files, and on load they push the values to the device when connected; the static
 * MachineType and DeviceID go with every command.
 */
using CommLibrary;
using DCS_100.Model;
using DCS_100.MyInformations;
using FFT;
using LocalizationLib;
using VersionLib;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;

namespace DCS_100.MyDatas
{
    public class MinorData
    {
        /// <summary>
        /// Editor state read by the PEQ send methods and by SavePEQ and LoadPEQ, which copy bands 0
        /// to 3.
        /// </summary>
        private Lib.Controls.CHEdit _m_ChanelEdit = new Lib.Controls.CHEdit(4);

        public Lib.Controls.CHEdit M_ChanelEdit
        {
            get { return _m_ChanelEdit; }
            set { _m_ChanelEdit = value; }
        }
        private Lib.Controls.LimitEdit _LimitEdit = new Lib.Controls.LimitEdit();

        public Lib.Controls.LimitEdit LimitEdit
        {
            get { return _LimitEdit; }
            set { _LimitEdit = value; }
        }

        /// <summary>
        /// Shared instance, created once by the static constructor.
        /// </summary>
        public static MinorData SecondaryDeviceData;

        public byte AllCOMPBypassOn { get; set; }
        public byte AllPEQBypassOn { get; set; }

        private bool readySend;

        /// <summary>
        /// Not started here; OnConnectionChanged starts it. Without a SynchronizingObject, Elapsed
        /// fires on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer SendTimer = new System.Timers.Timer(80);
        /// <summary>
        /// Queued 5-byte PEQ packets built by SendCMD_PEQSetting; index 1 is the band.
        /// </summary>
        private Stack<byte[]> _PEQStack = new Stack<byte[]>();
        /// <summary>
        /// Queued 6-byte compressor packets; only the top one is ever sent.
        /// </summary>
        private Stack<byte[]> _COMPStack = new Stack<byte[]>();

        static MinorData()
        {
            SecondaryDeviceData = new MinorData();
        }

        public MinorData()
        {
            SendTimer.Elapsed += SendTimer_Elapsed;
            // Every instance, including the static one, subscribes, so each one's timer follows
            // the connection state.
            ViewModelCommunication.MyMessager.Register<bool>(ViewModelCommunication.OnConnected, OnConnectionChanged);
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

        private void SendTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The stacks are pushed from the UI thread, so they are only touched under their lock.
            lock (_PEQStack)
            {
                // Example: pushes for band 0, band 2, then band 0 again enumerate as band 0
                // (newest), band 2, band 0 (older). This sends band 0 with its latest values, then
                // band 2, once each.
                if (_PEQStack.Count != 0)
                {
                    // The newest setting of each band (param[1]); the stack lists newest first.
                    foreach (var param in _PEQStack.GroupBy(p => p[1]).Select(g => g.First()))
                        CMDSender.SendCMD_PEQSetting(this.Client(), param, MachineType, DeviceID);
                    // Clearing inside the same lock means no push can land between the send and
                    // the clear and then be lost.
                    _PEQStack.Clear();
                }
            }
            lock (_COMPStack)
            {
                if (_COMPStack.Count != 0)
                {
                    // Pop returns the last pushed packet; Clear then drops the older ones unsent.
                    var param = _COMPStack.Pop();
                    CMDSender.SendCMD_CompressorSetting(this.Client(), param, MachineType, DeviceID);
                    _COMPStack.Clear();
                }
            }
        }

        /// <summary>
        /// Static, so every instance sends the same machine type and device ID.
        /// </summary>
        public static byte MachineType { get; set; }
        public static int DeviceID { get; set; }

        /// <summary>
        /// Converts one band's stored table indices into real values. Frequency comes from that
        /// band's own table, FreqTables[eqindex], and the 0-based filter index becomes a 1-based
        /// type, so index 0 gives type 1.
        /// </summary>
        public EQParam ParamOfEQ(int eqindex)
        {
            EQParam eqparam = new EQParam();
            int freqindex = this.M_ChanelEdit.m_eqEdit[eqindex].eq_freqindex;
            int gainindex = this.M_ChanelEdit.m_eqEdit[eqindex].eq_gainindex;
            int qindex = this.M_ChanelEdit.m_eqEdit[eqindex].eq_qfactorindex;
            int filterindex = this.M_ChanelEdit.m_eqEdit[eqindex].eq_Filterindex;
            byte bypass = this.M_ChanelEdit.m_eqEdit[eqindex].eq_byPass;            
            eqparam.Freq = FFTConstaint.FreqTables[eqindex][freqindex];
            eqparam.Gain = Final.EqGain[gainindex];
            eqparam.QValue = StrValueTables.QVFactorTable[qindex];
            eqparam.TypeFilter = filterindex + 1;
            eqparam.ByPass = bypass;
            return eqparam;
        }

        /// <summary>
        /// Builds a flat band from fixed indices (frequency 0, gain 12, Q 14, filter type 1). Only
        /// the bypass flag comes from the band's current state.
        /// </summary>
        public EQParam ParamOfFlatEQ(int eindex)
        {
            EQParam eqparam = new EQParam();
            int freqindex = 0;
            int gainindex = 12;
            int qindex = 14;
            int filterindex = 0;
            byte bypass = this.M_ChanelEdit.m_eqEdit[eindex].eq_byPass;            
            eqparam.Freq = FFTConstaint.FreqTables[eindex][freqindex];
            eqparam.Gain = Final.EqGain[gainindex];
            eqparam.QValue = StrValueTables.QVFactorTable[qindex];
            eqparam.TypeFilter = filterindex + 1;
            eqparam.ByPass = bypass;
            return eqparam;
        }

        /// <summary>
        /// Keeps the band's current frequency and uses gain index 36 from FFTConstaint.EqGain, not
        /// Final.EqGain. Bypass is forced to 1, and QValue and TypeFilter keep the new EQParam's
        /// defaults.
        /// </summary>
        public EQParam ParamOfFlatEQ_bypass(int eindex)
        {
            EQParam eqparam = new EQParam();
            int freqindex = this.M_ChanelEdit.m_eqEdit[eindex].eq_freqindex;
            int gainindex = 36;
            eqparam.Freq = FFTConstaint.FreqTables[eindex][freqindex];
            eqparam.Gain = FFTConstaint.EqGain[gainindex];
            eqparam.ByPass = 1;
            return eqparam;
        }

        /// <summary>
        /// Prefers the serial client when both are connected and returns null when neither is.
        /// Every send method passes this result on unchecked.
        /// </summary>
        private Cilent Client()
        {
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

        /// <summary>
        /// Packs the limiter as bypass, attack, release, threshold, ratio, gain, the same order
        /// LoadCompressor uses. Nothing is sent here; the packet waits for the next timer tick.
        /// </summary>
        public void SendCMD_CompressorSetting(Lib.Controls.LimitEdit limitEdit)
        {
            byte[] param = new byte[6];
            param[0] = limitEdit.limit_bypas;
            param[1] = (byte)limitEdit.limit_attack;
            param[2] = (byte)limitEdit.limit_release;
            param[3] = limitEdit.limit_threshold;
            param[4] = limitEdit.limit_ratio;
            param[5] = limitEdit.limit_gain;
            lock (_COMPStack)
                _COMPStack.Push(param);
        }

        /// <summary>
        /// Sent at once, not queued. Layout: [0] all-bypass, [1..4] gains of bands 0 to 3, [5..8]
        /// their frequencies, [9..10] Q of m_eqEdit[1] and m_eqEdit[2]. For example, i = 1 fills
        /// param[1] and param[5] from band 0, and j = 9 reads m_eqEdit[1].
        /// </summary>
        public void SendCMD_PEQLoad()
        {
            byte[] param = new byte[11];
            param[0] = M_ChanelEdit.eqAll_bypas;
            for (int i = 1; i < 5; i++)
            {
                param[i] = (byte)this.M_ChanelEdit.m_eqEdit[i - 1].eq_gainindex;
                param[4 + i] = (byte)this.M_ChanelEdit.m_eqEdit[i - 1].eq_freqindex;
            }

            for (int j = 9; j < 11; j++)
            {
                param[j] = this.M_ChanelEdit.m_eqEdit[j - 8].eq_qfactorindex;
            }
            CMDSender.SendCMD_PEQLoad(this.Client(), param, MachineType, DeviceID);
        }

        /// <summary>
        /// Queues all-bypass, band index, gain, frequency and Q for the timer. Repeated edits of
        /// one band before a tick collapse into the latest.
        /// </summary>
        public void SendCMD_PEQSetting(int index)
        {
            byte[] param = new byte[5];
            param[0] = this.M_ChanelEdit.eqAll_bypas;
            param[1] = (byte)index;
            param[2] = (byte)this.M_ChanelEdit.m_eqEdit[index].eq_gainindex;
            param[3] = (byte)this.M_ChanelEdit.m_eqEdit[index].eq_freqindex;
            param[4] = this.M_ChanelEdit.m_eqEdit[index].eq_qfactorindex;
            lock (_PEQStack)
                _PEQStack.Push(param);
        }

        /// <summary>
        /// Passes the caller's bytes through unchanged and unqueued, like the other single-call
        /// senders below.
        /// </summary>
        public void SendCMD_PEQRecall(byte[] data)
        {
            CMDSender.SendCMD_PEQRecall(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_PEQFlat()
        {
            // Payload is two zero bytes.
            CMDSender.SendCMD_PEQflat(this.Client(), new byte[2], MachineType, DeviceID);
        }

        public void SendCMD_PEQBypass(byte[] data)
        {
            CMDSender.SendCMD_PEQBypass(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_PEQAllBypass(byte[] data)
        {
            CMDSender.SendCMD_PEQAllBypass(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_COMPload(byte[] data)
        {
            CMDSender.SendCMD_COMPLoad(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_COMPRecall(byte[] data)
        {
            CMDSender.SendCMD_COMPRecall(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_COMPFlat()
        {
            // Payload is two zero bytes, as in SendCMD_PEQFlat.
            CMDSender.SendCMD_COMPFlat(this.Client(), new byte[2], MachineType, DeviceID);
        }

        public void SendCMD_COMPBypass(byte[] data)
        {
            CMDSender.SendCMD_COMPBypass(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_COMPAllBypass(byte[] data)
        {
            CMDSender.SendCMD_COMPAllBypass(this.Client(), data, MachineType, DeviceID);
        }

        public void SendCMD_MinorVolume(byte data)
        {
            // Wraps the one byte into a 1-element payload.
            CMDSender.SendCMD_MinorVolume(this.Client(), new byte[] { data }, MachineType, DeviceID);
        }

        public void SavePEQ()
        {
            // A blank or cancelled path returns before anything is built or written.
            var result = MyDirectoryOperator.SaveFileDialog("eqbin", "SecondaryPEQ");
            if (string.IsNullOrWhiteSpace(result))
            {
                return;
            }
            // Copies the four bands into the serializable ChannelEdit model so the file holds
            // indices, not computed values.
            ChannelEdit channelEdit = new ChannelEdit(4);
            for (int i = 0; i < 4; i++)
            {
                channelEdit.EqualizerEdits[i] = new EqualizerEdit
                {
                    FilterIndex = this.M_ChanelEdit.m_eqEdit[i].eq_Filterindex,
                    FreqIndex = this.M_ChanelEdit.m_eqEdit[i].eq_freqindex,
                    QFactorIndex = this.M_ChanelEdit.m_eqEdit[i].eq_qfactorindex,
                    GainIndex = this.M_ChanelEdit.m_eqEdit[i].eq_gainindex,
                    Bypass = this.M_ChanelEdit.m_eqEdit[i].eq_byPass
                };
            }
            Serializer.SaveBinFile(channelEdit, result);
            MessageBox.Show(LocalizationManager.GetString("Save successfully"), "", MessageBoxButton.OK);
        }

        /// <summary>
        /// The file is read only if it can be opened exclusively; otherwise the user gets a
        /// localized error.
        /// </summary>
        public void LoadPEQ()
        {
            var result = MyDirectoryOperator.OpenFileDialog("eqbin", "SecondaryPEQ");
            if (MyFileOperator.CanOpenExclusively(result))
            {
                ChannelEdit channelEdit = Serializer.ReadBinFile(result) as ChannelEdit;
                for (int i = 0; i < 4; i++)
                {
                    this.M_ChanelEdit.m_eqEdit[i].eq_Filterindex = channelEdit.EqualizerEdits[i].FilterIndex;
                    this.M_ChanelEdit.m_eqEdit[i].eq_freqindex = channelEdit.EqualizerEdits[i].FreqIndex;
                    this.M_ChanelEdit.m_eqEdit[i].eq_qfactorindex = channelEdit.EqualizerEdits[i].QFactorIndex;
                    this.M_ChanelEdit.m_eqEdit[i].eq_gainindex = channelEdit.EqualizerEdits[i].GainIndex;
                    this.M_ChanelEdit.m_eqEdit[i].eq_byPass = channelEdit.EqualizerEdits[i].Bypass;

                }
                // When not connected, the loaded bands stay only in the editor state. When
                // connected, they go out as one immediate PEQ load, not through the queue.
                if (SystemModel.GetInstance().OnConnected)
                {
                    SendCMD_PEQLoad();
                }
            }
            else
            {
                MessageBox.Show(LocalizationManager.GetString("File does not exist or file is in used"), "", MessageBoxButton.OK);
            }
        }

        public void SaveCompressor()
        {
            var result = MyDirectoryOperator.SaveFileDialog("combin", "SecondaryCompressor");
            if (string.IsNullOrWhiteSpace(result))
            {
                return;
            }
            // Maps the limiter fields into the serializable MyInformations.LimitEdit model, which
            // is a different type from the Lib.Controls editor.
            MyInformations.LimitEdit limitEdit = new MyInformations.LimitEdit()
            {
                Attack = this.LimitEdit.limit_attack,
                Bypass = this.LimitEdit.limit_bypas,
                Gain = this.LimitEdit.limit_gain,
                Ratio = this.LimitEdit.limit_ratio,
                Release = this.LimitEdit.limit_release,
                Threshold = this.LimitEdit.limit_threshold
            };
            Serializer.SaveBinFile(limitEdit, result);
            MessageBox.Show(LocalizationManager.GetString("Save successfully"), "", MessageBoxButton.OK);
        }

        public void LoadCompressor()
        {
            var result = MyDirectoryOperator.OpenFileDialog("combin", "SecondaryCompressor");
            if (MyFileOperator.CanOpenExclusively(result))
            {
                MyInformations.LimitEdit limitEdit = Serializer.ReadBinFile(result) as MyInformations.LimitEdit;
                this.LimitEdit.limit_attack = limitEdit.Attack;
                this.LimitEdit.limit_bypas = limitEdit.Bypass;
                this.LimitEdit.limit_gain = limitEdit.Gain;
                this.LimitEdit.limit_ratio = limitEdit.Ratio;
                this.LimitEdit.limit_release = limitEdit.Release;
                this.LimitEdit.limit_threshold = limitEdit.Threshold;
                // When connected, the loaded values go out at once through SendCMD_COMPload,
                // bypassing the compressor queue, in the same byte order as
                // SendCMD_CompressorSetting.
                if (SystemModel.GetInstance().OnConnected)
                {
                    List<byte> param = new List<byte>();
                    param.Add(LimitEdit.limit_bypas);
                    param.Add((byte)LimitEdit.limit_attack);
                    param.Add((byte)LimitEdit.limit_release);
                    param.Add(LimitEdit.limit_threshold);
                    param.Add(LimitEdit.limit_ratio);
                    param.Add(LimitEdit.limit_gain);
                    this.SendCMD_COMPload(param.ToArray());
                }
            }
            else
            {
                MessageBox.Show(LocalizationManager.GetString("File does not exist or file is in used"), "", MessageBoxButton.OK);
            }
        }

        public void EQConvert()
        {
        }
    }
}
