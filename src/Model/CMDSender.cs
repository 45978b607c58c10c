/*
 * Builds fixed-layout binary command frames with LCommand, patches parameter bytes at set offsets,
 * and sends them through a Cilent after writing an XOR checksum into the second-to-last byte.
 * Before most commands, PageSwitch looks the command byte up in PageIndexDictionary and, if the
 * mapped page differs from the static PageIndex, sends a page switch through MyDatas first and
 * records the new page. PageIndex is therefore state shared by every caller, and the switch always
 * goes out before the command frame it belongs to. Many of the simpler commands route through
 * SendCMD_PRIMARY, which only picks the with-data or without-data package builder. The last two
 * methods hand bytes to another window by class name through a window message instead of the
 * network client.
 */
using Lib.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using CommLibrary;

namespace DCS_100.Model
{
    /// <summary>
    /// Stateless apart from the static PageIndex, PageIndexDictionary and ACK frame, so all methods
    /// are static and every caller shares the same page state.
    /// </summary>
    public class CMDSender
    {
        /// <summary>
        /// The field initializer is replaced by the static constructor, so the array the quick ACK
        /// sends is the one built there; any change to its bytes changes every later quick ACK.
        /// </summary>
        static byte[] m_DataACK = new byte[15]; // 返回的应答数据
        /// <summary>
        /// Holds the last page number PageSwitch asked for; starts at the int default of 0, and
        /// within this class only PageSwitch writes it.
        /// </summary>
        public static int PageIndex { get; set; }
        /// <summary>
        /// Maps a command byte to the page that must be shown before that command is sent; command
        /// bytes with no entry never cause a page switch.
        /// </summary>
        public static Dictionary<byte, byte> PageIndexDictionary { get; set; }

        static CMDSender()
        {
            // The checksum byte in this frame is stored precomputed, so SendCMD_ACKQuick can send
            // it without calling Cal_checkSum_SendData.
            m_DataACK = new byte[15] { 0x01, 0x20, 0x03, 0x00, 0x0F, 0xFF, 0xFF, 0x10, 0x00, 0x00, 0x1F, 0x00, 0x00, 0x62, 0x40 };

            // Duplicate keys in this initializer would throw when the type is first used, so each
            // command byte may appear only once.
            PageIndexDictionary = new Dictionary<byte, byte>()
            {
                {0x42,0 },//Master Volume
                {0x51,0 },//Discuss
                {0x07,0 },//Talk Request
                {0x48,2 },//FBC
                {0x08,0 },//Record
                {0x09,0 },//Repeat
                {0x52,0 },//Mp3
                {0x4D,1 },//Vote
                {0x54,3 },//EQAdjust
                {0x56,3 },//EQAllbypass
                {0x06,3 },//EQFlat
                {0x05,3 },//EQLoad
                {0x0A,0 },//ForceToSpeak
                {0x10,4 },//LockBtn Enable||Disable
                {0x0B,4 },//Lock
                {0x12,0 },//forbid single mic
                {0x13,0 },//forbid all mic
                {0x16,7 },//CMD_CAMERA_CONTROL
                {0x14,7 },//CMD_CAMERA_PTZ_TAIL
                {0x15,7 },//CMD_CAMERA_PTZ_EDIT
                {0x17,0 },//CMD_CAMERA_PTZ_TRACKING
                {0x75,10 }//Sign in
            };
        }

        /// <summary>
        /// Page Switch
        /// </summary>
        private static void PageSwitch(byte type)
        {
            byte switchnum;
            // An unmapped type makes TryGetValue fail and the method returns without sending
            // anything; a mapped type that equals the current page also sends nothing.
            if (CMDSender.PageIndexDictionary.TryGetValue(type, out switchnum))
                if (CMDSender.PageIndex != switchnum)
                {
                    // Example: after an EQ command PageIndex is 3; a volume change looks up 0x42,
                    // gets 0, sends a switch to 0 here, then records 0, so the next volume change
                    // skips this step.
                    MyDatas.MainData.DCS100data.Sendcmd_Switch(switchnum);
                    // Set only after the switch call returns, so if that call throws, the old page
                    // is kept and the next command retries the switch.
                    CMDSender.PageIndex = switchnum;
                }
        }

        #region 指令
        /// <summary>
        /// 计算校验和
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="m_Data"></param>
        private static void Cal_checkSum_SendData(Cilent mclient, byte[] m_Data, int count)
        {
            // XOR of every byte from index 0 to count-1 except the checksum slot itself; for count
            // 15 that is indexes 0–12 and 14, stored into index 13.
            byte checksum = m_Data[0];
            for (int i = 1; i < count; i++)
            {
                // Skipping the slot makes the result independent of whatever value the builder
                // left there, so the same frame always gets the same checksum.
                if (i != count - 2)
                    checksum ^= m_Data[i];
            }

            // Writes into the caller's array in place; count must be at least 2 and no larger than
            // the array, or the index throws.
            m_Data[count - 2] = checksum;
            // With a null client the checksum is still written but nothing is sent.
            mclient?.sendByte(m_Data);
        }

        public static void SendCMD_ACKQuick(Cilent mclient)
        {
            // The stored frame carries its checksum (0x62, the XOR of its other bytes) and goes out
            // unchanged. Unlike SendCMD_ACK, no checksum is computed at send time.
            mclient?.sendByte(m_DataACK);
        }

        /// <summary>
        /// 下发ACK
        /// </summary>
        /// <param name="mclient"></param>
        public static void SendCMD_ACK(Cilent mclient)
        {
            var L = 15;
            var m_Data = new byte[L];
            // Addresses machine 0xFFFF and device 0x1000 with command 0x1F; the frame is rebuilt
            // on each call, unlike the stored quick ACK.
            m_Data = new LCommand(L, 0x1F) { ID_Machine = 0xFFFF, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        public static void SendCMD_GetDeviceName(Cilent mclient)
        {
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x03) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        public static void SendCMD_ReCall(Cilent mclient)
        {
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x60) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            Cal_checkSum_SendData(mclient, m_Data, L);
        }


        /// <summary>
        /// 下发开会界面
        /// </summary>
        /// <param name="switchnum"></param>
        public static void SendCMD_Switch(Cilent mclient, int switchnum, DeviceProvision devp)
        {
            // Returns early when the requested page is already the recorded one; this method does
            // not write PageIndex itself, so the recorded page stays as it was after a send.
            if (switchnum == CMDSender.PageIndex)
                return;

            var L = 20;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x04) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // The page number goes into byte 11, the first parameter byte in these frames; only
            // its low 8 bits are kept.
            m_Data[11] = (byte)switchnum;
            Cal_checkSum_SendData(mclient, m_Data, L);

        }
        /// <summary>
        /// 下发音量
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="data"></param>
        public static void SendCMD_VolumeChange(Cilent mclient, byte[] data)
        {
            // Switches to the page mapped for 0x42 before the volume frame, so the device shows
            // the matching screen when the value arrives.
            PageSwitch(0x42);

            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x42) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // data must hold at least two bytes; they are copied as-is into bytes 11 and 12.
            m_Data[11] = data[0];
            m_Data[12] = data[1];
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        /// <summary>
        /// 下发允许发言数量
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="Current_Allow_Num"></param>
        public static void SendCMD_DiscussChange(Cilent mclient, int Current_Allow_Num)
        {
            PageSwitch(0x51);
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x51) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            m_Data[11] = (byte)Current_Allow_Num;
            // Only the allowed counts 1, 3, 6, 9, 12 or 0x80 are sent; any other value, such as 5,
            // sends nothing, though the page switch above has already gone out.
            if (new byte[] { 1, 3, 6, 9, 12, 0x80 }.Contains((byte)Current_Allow_Num))
                Cal_checkSum_SendData(mclient, m_Data, L);


        }


        /// <summary>
        /// 下发请求优先发言
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="TalkID"></param>
        public static void SendCMD_TalkRequest(Cilent mclient, bool PriorityTalk, int TalkID, bool Request, DeviceProvision dev)
        {
            PageSwitch(7);//Cmd 0x07 坐席一进来就切回开会界面并禁用滑动退出
            var L = 22;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x07) { ID_Machine = dev.pMachineID, Device_ID = dev.pDeviceID }.getPackage_withoutDataArray();
            m_Data[11] = PriorityTalk ? (byte)1 : (byte)0;
            // TalkID is split big-endian into two bytes: 300 gives 1 in byte 12 and 44 in byte 13.
            m_Data[12] = (byte)(TalkID / 256);
            m_Data[13] = (byte)(TalkID % 256);
            m_Data[14] = Request ? (byte)0 : (byte)1; // 0：请求发言 1：取消发言
            // Copies five serial-number bytes to indexes L-7 to L-3 (15–19 for a 22-byte frame),
            // ending just before the checksum slot at L-2; the serial must have at least five
            // bytes.
            Buffer.BlockCopy(dev.pDevSNONumber, 0, m_Data, m_Data.Length - 7, 5);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }


        /// <summary>
        /// 下发投票控制
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="isstop"></param>
        public static void SendCMD_VoteControl(Cilent mclient, bool isstop, DeviceProvision dev)
        {
            PageSwitch(0x4D);
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x4D) { ID_Machine = dev.pMachineID, Device_ID = dev.pDeviceID }.getPackage_withoutDataArray();
            // A stop request is encoded as 1 and any other request as 2.
            m_Data[11] = isstop ? (byte)1 : (byte)2;
            Cal_checkSum_SendData(mclient, m_Data, L);

        }
        #endregion

        #region EQ Change
        /// <summary>
        /// 全EQBYPASS
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="isbypass"></param>
        public static void SendCMD_EQAllBypass(Cilent mclient, byte isbypass, DeviceProvision dev)
        {
            PageSwitch(0x56);
            var L = 20;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x56) { ID_Machine = dev.pMachineID, Device_ID = dev.pDeviceID }.getPackage_withoutDataArray();
            // The bypass flag goes into byte 12, leaving byte 11 as the builder set it.
            m_Data[12] = isbypass;
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        public static void SendCMD_EQFlat(Cilent mclient, int reset, DeviceProvision dev)
        {
            PageSwitch(0x06);
            var L = 20;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x06) { ID_Machine = dev.pMachineID, Device_ID = dev.pDeviceID }.getPackage_withoutDataArray();
            // Only the low byte of reset is kept when it is stored in byte 11.
            m_Data[11] = (byte)reset;
            Buffer.BlockCopy(dev.pDevSNONumber, 0, m_Data, m_Data.Length - 7, 5);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        public static void SendCMD_EQAdjust(Cilent mclient, byte[] eqdata, DeviceProvision dev)
        {
            PageSwitch(0x54);
            var L = 25;
            var m_Data = new byte[L];
            // The EQ bytes are placed by the data-array builder; the serial copy below runs
            // afterwards, so it overwrites indexes 18–22 of this 25-byte frame whatever the
            // payload put there.
            m_Data = new LCommand(L, 0x54) { ID_Machine = dev.pMachineID, Device_ID = dev.pDeviceID }.getPackage_withDataArray(eqdata);
            // Must come after the package is built and before the checksum, since the checksum has
            // to cover the serial bytes.
            Buffer.BlockCopy(dev.pDevSNONumber, 0, m_Data, m_Data.Length - 7, 5);
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        public static void SendCMD_EQLoad(Cilent mclient, byte[] eqdata, DeviceProvision dev)
        {
            PageSwitch(0x05);
            var L = 96;
            var m_Data = new byte[L];
            // Same order as EQ adjust, in a 96-byte frame: payload first, serial at indexes 89–93,
            // checksum at 94.
            m_Data = new LCommand(L, 0x05) { ID_Machine = dev.pMachineID, Device_ID = dev.pDeviceID }.getPackage_withDataArray(eqdata);
            Buffer.BlockCopy(dev.pDevSNONumber, 0, m_Data, m_Data.Length - 7, 5);
            Cal_checkSum_SendData(mclient, m_Data, L);
        }
        #endregion

        #region Mp3 Change

        public static void SendCMD_Mp3Control(Cilent mclient, byte MusicCMD)
        {
            PageSwitch(0x52);
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x52) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // The music command byte is passed through unchecked; each of these three player
            // commands writes its single parameter to byte 11.
            m_Data[11] = MusicCMD;
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        public static void SendCMD_Repeat(Cilent mclient, byte isRepeat)
        {
            PageSwitch(0x09);
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x09) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            m_Data[11] = isRepeat;
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        public static void SendCMD_Record(Cilent mclient, byte isRecord)
        {
            PageSwitch(0x08);
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x08) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            m_Data[11] = isRecord;
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        #endregion

        #region FBC
        /// <summary>
        /// FBC界面自动设置
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="MonitorVol"></param>
        public static void SendCMD_FBCAutoSet(Cilent mclient, int MonitorVol, int SpeakerVol, int ID)
        {
            // No PageSwitch here, and 0x46 has no dictionary entry, so this frame never changes
            // the page.
            var L = 23;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x46) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // Speaker volume goes to byte 12 and monitor volume to byte 13, each cut to its low 8
            // bits; ID is split big-endian into bytes 14 and 15.
            m_Data[12] = (byte)(SpeakerVol);
            m_Data[13] = (byte)(MonitorVol);
            m_Data[14] = (byte)(ID / 256);
            m_Data[15] = (byte)(ID % 256);
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        /// <summary>
        /// FBC按钮控制自动判断
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="Bypass"></param>
        public static void SendCMD_FBCBypass(Cilent mclient, byte Bypass)
        {
            // Switches to page 2, the page mapped for 0x48, before sending the bypass flag in byte
            // 11.
            PageSwitch(0x48);
            var L = 21;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x48) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            m_Data[11] = Bypass;
            Cal_checkSum_SendData(mclient, m_Data, L);
        }
        #endregion

        #region Lock
        /// <summary>
        /// 密码同步
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="Msg"></param>
        public static void SendCMD_Lock(Cilent mclient, byte[] Msg)
        {
            // Sends without a PageSwitch call even though 0x0B maps to page 4, so the page shown
            // stays as it was.
            var L = 21;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x0B) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withDataArray(Msg);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        /// <summary>
        /// 按键同步
        /// </summary>
        /// <param name="mclient"></param>
        public static void SendCMD_LockBtnClick(Cilent mclient)
        {
            PageSwitch(0x10);
            var L = 21;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x10) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // Byte 11 is fixed at 1; the method takes no value from the caller.
            m_Data[11] = 0x01;
            Cal_checkSum_SendData(mclient, m_Data, L);
        }
        #endregion

        #region Forbid Talk
        /// <summary>
        /// 禁止单人发言
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="TalkID"></param>
        /// <param name="isForbidden"></param>
        public static void SendCMD_ForbidSingleToTalk(Cilent mclient, int TalkID, bool isForbidden)
        {
            // Looks up 0x13 before sending; both 0x12 and 0x13 map to page 0, so the switch is the
            // same for either forbid command.
            PageSwitch(0x13);
            var L = 16;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x13) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // A forbidden seat is encoded as 0 and an allowed one as 1, the reverse of the
            // all-seats command below.
            m_Data[11] = (byte)(isForbidden ? 0 : 1);
            m_Data[12] = (byte)(TalkID / 256);
            m_Data[13] = (byte)(TalkID % 256);
            Cal_checkSum_SendData(mclient, m_Data, L);
        }

        /// <summary>
        /// 禁止所有人发言
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="isForbidden"></param>
        public static void SendCMD_ForbidAllToTalk(Cilent mclient, bool isForbidden)
        {
            PageSwitch(0x12);
            var L = 15;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x12) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withoutDataArray();
            // For all seats the flag goes into byte 12, with 1 meaning forbidden.
            m_Data[12] = (byte)(isForbidden ? 1 : 0);
            Cal_checkSum_SendData(mclient, m_Data, L);
        }
        #endregion

        #region Camera Control
        /// <summary>
        /// 摄像机开关，带8台机器编号
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="cmd"></param>
        public static void SendCMD_CameraControl(Cilent mclient, byte[] cmd)
        {
            PageSwitch(0x16);//0x16
            var L = 18;
            var m_Data = new byte[L];
            // The camera bytes are laid out entirely by the data-array builder; the 18-byte length
            // fixes where the checksum lands (index 16).
            m_Data = new LCommand(L, 0x16) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withDataArray(cmd);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        /// <summary>
        /// 摄像机界面 ，箭头
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="data"></param>
        public static void SendCMD_PTZControl(Cilent mclient, byte[] data)
        {
            PageSwitch(0x14);//0x14
            var L = 16;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x14) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withDataArray(data);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        /// <summary>
        /// 摄像机界面,编辑PRESET
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="data"></param>
        public static void SendCMD_PTZEditPreset(Cilent mclient, byte[] data)
        {
            PageSwitch(0x15);
            var L = 17;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x15) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withDataArray(data);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }

        /// <summary>
        /// 摄像机界面,跟踪模式
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="data"></param>
        public static void SendCMD_PTZTrace(Cilent mclient, byte[] data)
        {
            PageSwitch(0x17);
            var L = 16;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x17) { ID_Machine = 12, Device_ID = 0x1000 }.getPackage_withDataArray(data);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }
        #endregion
        #region COMPRESSOR&LIMITER
        /// <summary>
        /// 压缩器与限制器的设置指令
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="settings"></param>
        public static void SendCMD_CompressorSetting(Cilent mclient, byte[] settings, byte machineType, int deviceID)
        {
            var L = 19;
            var m_Data = new byte[L];
            // Machine and device come from the caller instead of the fixed 12 and 0x1000, and no
            // page switch is made.
            m_Data = new LCommand(L, 0x6E) { ID_Machine = machineType, Device_ID = deviceID }.getPackage_withDataArray(settings);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }
        #endregion
        #region PEQ
        /// <summary>
        /// PEQ的设置指令
        /// </summary>
        /// <param name="mclient"></param>
        /// <param name="settings"></param>
        public static void SendCMD_PEQSetting(Cilent mclient, byte[] settings, byte machineType, int deviceID)
        {
            var L = 18;
            var m_Data = new byte[L];
            m_Data = new LCommand(L, 0x6D) { ID_Machine = machineType, Device_ID = deviceID }.getPackage_withDataArray(settings);
            Cal_checkSum_SendData(mclient, m_Data, L);

        }
        #endregion
        #region PEQ And COMP
        /// <summary>
        /// PEQ Load command/0x6F
        /// </summary>
        public static void SendCMD_PEQLoad(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            // 24-byte frame for command 0x6F; PRIMARY picks the builder from the data, so a null
            // or empty array sends a frame without payload.
            SendCMD_PRIMARY(mclient, machineType, deviceID, 24, 0x6F, "PEQLoad send", data);
        }

        /// <summary>
        /// PEQ Recall command/0x71
        /// </summary>
        public static void SendCMD_PEQRecall(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            // Recall, flat and bypass all use the 15-byte (0x0F) frame and differ only in the
            // command byte.
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x71, "PEQ Recall send", data);
        }
        /// <summary>
        /// PEQ FLAT command /0x73
        /// </summary>
        public static void SendCMD_PEQflat(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x73, "PEQ Flat send", data);
        }

        /// <summary>
        /// PEQ Bypass command /0x77
        /// </summary>
        public static void SendCMD_PEQBypass(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x77, "PEQ Bypass send", data);
        }

        /// <summary>
        /// PEQ AllBypass command /0x78
        /// </summary>
        public static void SendCMD_PEQAllBypass(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            // Always addressed to machine 0xFFFF and device 0, like COMP all-bypass and sign-in.
            SendCMD_PRIMARY(mclient, 0xFFFF, 0, 0x0F, 0x78, "PEQ AllBypass send", data);
        }

        /// <summary>
        /// COMP Load command/0x70
        /// </summary>
        public static void SendCMD_COMPLoad(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 19, 0x70, "COMP Load send", data);
        }

        /// <summary>
        /// COMP Recall command /0x72
        /// </summary>
        public static void SendCMD_COMPRecall(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x72, "COMP Recall send", data);
        }

        /// <summary>
        /// COMP FLAT command /0x74
        /// </summary>
        public static void SendCMD_COMPFlat(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x74, "COMP Flat send", data);
        }

        /// <summary>
        /// COMP Bypass command /0x77
        /// </summary>
        public static void SendCMD_COMPBypass(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x77, "COMP Bypass send", data);
        }
        /// <summary>
        /// 登录/0x75
        /// </summary>
        public static void SendCMD_SignIn(Cilent mclient, byte[] data)
        {
            // 117 is 0x75, which the dictionary maps to page 10, so sign-in switches pages before
            // its frame is sent.
            PageSwitch(117);
            SendCMD_PRIMARY(mclient, 0xFFFF, 0, 15, 0x75, "SignIn send", data);
        }

        /// <summary>
        /// COMP All Bypass command /0x79
        /// </summary>
        public static void SendCMD_COMPAllBypass(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            SendCMD_PRIMARY(mclient, 0xFFFF, 0, 0x0F, 0x79, "COMP All Bypass send", data);
        }
        /// <summary>
        /// Record user command /0x7A
        /// </summary>
        public static void SendCMD_RecordUser(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            // The frame grows with the payload: 10 data bytes give 15 + 10 - 2 = 23. data must not
            // be null, and the sum is cut to a byte, so payloads over 242 bytes wrap around.
            byte length = (byte)(0x0F + data.Length - 2);
            SendCMD_PRIMARY(mclient, machineType, deviceID, length, 0x7A, "RecordUser", data);
        }
        /// <summary>
        /// Minor SubDevice Volume/0x45
        /// </summary>
        public static void SendCMD_MinorVolume(Cilent mclient, byte[] data, byte machineType, int deviceID)
        {
            // 14-byte (0x0E) frame, one byte shorter than the common 15-byte frame.
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0E, 0x45, "Minor Volumn", data);
        }
        /// <summary>
        /// Return user name/ 0x7C
        /// </summary>
        public static void SendCMD_ReturnUserName(Cilent mclient, int machineType, int deviceID)
        {
            // Sends no payload, so PRIMARY uses the without-data builder.
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x7C, "ReturnUserName");
        }

        public static void SendCMD_FIFO(Cilent mclient, int machineType, int deviceID, byte[] data)
        {
            SendCMD_PRIMARY(mclient, machineType, deviceID, 0x0F, 0x7E, "FIFO", data);
        }

        /// <summary>
        /// SendCMD_PRIMARY
        /// </summary>
        private static void SendCMD_PRIMARY(Cilent mclient, int machineType, int deviceID, byte length, byte cmdType, string message, byte[] data = null)
        {

            // Shared builder for the simpler commands: length sets both the frame size passed to
            // LCommand and the range the checksum covers.
            var m_Data = new byte[length];
            var commandPacket = new LCommand(length, cmdType) { ID_Machine = machineType, Device_ID = deviceID };
            // Null and empty payloads are treated the same, so callers may pass either to get a
            // bare frame.
            if (data == null || data.Length == 0)
            {
                m_Data = commandPacket.getPackage_withoutDataArray();
            }
            else
            {
                m_Data = commandPacket.getPackage_withDataArray(data);
            }
            // The message text is not used on this path; only the built frame and its length go to
            // the checksum step.
            Cal_checkSum_SendData(mclient, m_Data, length);
        }
        #endregion

        #region Send Message

        /// <summary>
        /// Tablet -> main program sends a message
        /// </summary>
        public static void SendMsgWithData(string strClass, int MSG, byte[] tdata, int hCMD, int lCMD)
        {
            // A null payload sends nothing; use SendMsgWithoutData for data-less messages.
            if (tdata == null)
                return;

            //Find the main program window, and will get a Handle handle
            var hd = MessageHelper.FindWindow(strClass, null);
            // If no window with that class name exists, nothing is allocated or sent.
            if (hd == IntPtr.Zero)
                return;

            //  Combine COPYDATASTRUCT type values
            var cds = new COPYDATASTRUCT()
            {
                dLength = tdata.Length,
                preWph = hCMD,
                preWpl = lCMD
            };
            //Note: the handle points to unmanaged memory, which must be freed after use
            var pd = Marshal.AllocHGlobal(tdata.Length);
            // The unmanaged block holds a copy of tdata so the receiving window can read it
            // through the pointer in the message.
            cds.hData = pd;// This step to handle into the struct type CDS

            //Copy the byte array to the memory the structure points to
            Marshal.Copy(tdata, 0, cds.hData, tdata.Length);

            //Send a message , the structure pointer passed as a parameter
            MessageHelper.SendMessage(hd, MSG, IntPtr.Zero, ref cds);

            //Free the memory you just applied
            Marshal.FreeHGlobal(pd);
        }

        /// <summary>
        /// Tablet -> main program sends a message 
        /// </summary>
        public static void SendMsgWithoutData(string strClass, int MSG, int hCMD, int lCMD)
        {
            //Find the main program window, and will get a Handle handle
            var hd = MessageHelper.FindWindow(strClass, null);
            // Same lookup as above; without a matching window the call does nothing.
            if (hd == IntPtr.Zero)
                return;

            //  Combine COPYDATASTRUCT type values
            var cds = new COPYDATASTRUCT()
            {
                preWph = hCMD,
                preWpl = lCMD,
                hData = IntPtr.Zero
            };

            //Send a message , the structure pointer passed as a parameter
            MessageHelper.SendMessage(hd, MSG, IntPtr.Zero, ref cds);

        }
        #endregion
    }
}
