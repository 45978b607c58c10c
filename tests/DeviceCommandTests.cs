using System;
using DCS_100.Model;
using DCS_100.MyDatas;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Commands as the program sends them over its own link (SystemModel -> ConnectionModel ->
    /// NetCilent), checked byte by byte at the fake central unit.
    /// </summary>
    [Collection("Device")]
    public class DeviceCommandTests : IDisposable
    {
        private static readonly FakeCentralUnit Unit = FakeCentralUnit.Shared;
        private static readonly byte[] Serial = { 0xA1, 0xB2, 0xC3, 0xD4, 0xE5 };

        public DeviceCommandTests()
        {
            Unit.EnsureConnected();
            CMDSender.PageIndex = 0;
        }

        public void Dispose()
        {
            Connected(false);
            MainData.DCS100data.SetUser_EQFlat();
            if (MainData.devProvision != null)
            {
                Array.Clear(MainData.devProvision.pDevSNONumber);
            }
            MinorData.MachineType = 0;
            MinorData.DeviceID = 0;
        }

        // The program notifies this only from the 0x03 name reply in ConnectionModel.ConvertData,
        // which names WPF types and so cannot run here.
        private static void Connected(bool on)
        {
            ViewModelCommunication.MyMessager.Notify(ViewModelCommunication.OnConnected, on);
        }

        // The protocol's frame: 01 20 03, length as hundreds and units, big-endian ids, command at
        // byte 10, data from byte 11, XOR of all other bytes at length-2, 0x40 last.
        private static byte[] Frame(int length, int machine, int device, byte cmd, params byte[] data)
        {
            byte[] f = new byte[length];
            f[0] = 0x01;
            f[1] = 0x20;
            f[2] = 0x03;
            f[3] = (byte)(length / 100);
            f[4] = (byte)(length % 100);
            f[5] = (byte)(machine >> 8);
            f[6] = (byte)machine;
            f[7] = (byte)(device >> 8);
            f[8] = (byte)device;
            f[10] = cmd;
            data.CopyTo(f, 11);
            f[length - 1] = 0x40;
            for (int i = 0; i < length; i++)
            {
                if (i != length - 2)
                {
                    f[length - 2] ^= f[i];
                }
            }
            return f;
        }

        private static byte[] Switch(int page) => Frame(20, 12, 0x1000, 0x04, (byte)page);

        private static byte[] Discuss(int n) => Frame(15, 12, 0x1000, 0x51, (byte)n);

        // The unit's serial as the 0x03 name reply would store it; frames built with the
        // provision carry it.
        private static void UseSerial()
        {
            Serial.CopyTo(MainData.devProvision.pDevSNONumber, 0);
        }

        private static byte[] WithSerial(int at, params byte[] data)
        {
            byte[] all = new byte[at + 5];
            data.CopyTo(all, 0);
            Serial.CopyTo(all, at);
            return all;
        }

        // A discuss frame on the current page goes out at once, so getting it next proves that
        // nothing else was sent before it.
        private static void AssertNothingElseSent()
        {
            CMDSender.PageIndex = 0;
            MainData.DCS100data.Sendcmd_discusschange(1);
            Assert.Equal(Discuss(1), Unit.Next());
        }

        [Fact]
        public void ScanConnectsToTheUnitAndAsksItsName()
        {
            byte[] first = Unit.Connect();

            // Command 3 to machine 12, device 0x1000; 0x72 is the XOR of every byte but itself.
            Assert.Equal(new byte[] { 0x01, 0x20, 0x03, 0x00, 0x0F, 0x00, 0x0C, 0x10, 0x00, 0x00, 0x03, 0x00, 0x00, 0x72, 0x40 }, first);
            Assert.True(SystemModel.GetInstance().OnConnected);
        }

        [Fact]
        public void QuickAckGoesOutTwiceWithItsChecksum()
        {
            MainData.DCS100data.Sendcmd_ACK_Quick();

            byte[] ack = Frame(15, 0xFFFF, 0x1000, 0x1F);
            Assert.Equal(ack, Unit.Next());
            Assert.Equal(ack, Unit.Next());
        }

        [Fact]
        public void DiscussModeSwitchesToPageZeroFirstOnlyWhenOnAnotherPage()
        {
            CMDSender.PageIndex = 3;
            MainData.DCS100data.Sendcmd_discusschange(9);
            MainData.DCS100data.Sendcmd_discusschange(6);

            Assert.Equal(Switch(0), Unit.Next());
            Assert.Equal(Discuss(9), Unit.Next());
            Assert.Equal(Discuss(6), Unit.Next());
        }

        [Fact]
        public void DiscussModeOutsideTheListSendsOnlyThePageSwitch()
        {
            CMDSender.PageIndex = 3;
            MainData.DCS100data.Sendcmd_discusschange(4);

            Assert.Equal(Switch(0), Unit.Next());
            AssertNothingElseSent();
        }

        [Fact]
        public void TalkRequestCarriesIdHighByteFirstAndTheSerial()
        {
            UseSerial();
            MainData.DCS100data.Sendcmd_TalkRequest(false, null, true);
            MainData.DCS100data.Sendcmd_TalkRequest(true, 0x1234, true);

            // Priority 1, id, 0 = request, then the serial at bytes 15-19, inside the checksum.
            Assert.Equal(Frame(22, 12, 0x1000, 0x07, WithSerial(4, 1, 0x12, 0x34, 0)), Unit.Next());
        }

        [Fact]
        public void EqAdjustAndVolumeWaitForTheConnectionAndSendTheNewestOfEachBand()
        {
            UseSerial();
            var eq = MainData.DCS100data.m_ChanelEdit.m_eqEdit;
            eq[3].eq_gainindex = 18;
            MainData.DCS100data.Sendcmd_EQAdjust(3);
            eq[3].eq_gainindex = 20;
            MainData.DCS100data.Sendcmd_EQAdjust(3);
            eq[8].eq_Filterindex = 2;
            eq[8].eq_freqindex = 257;
            eq[8].eq_qfactorindex = 50;
            eq[8].eq_gainindex = 40;
            eq[8].eq_byPass = 1;
            MainData.DCS100data.Sendcmd_EQAdjust(8);
            MainData.DCS100data.Sendcmd_volumechange(5, 7);
            MainData.DCS100data.Sendcmd_volumechange(11, 22);
            AssertNothingElseSent();

            Connected(true);

            // EQ first, on page 3: band 8 in slot 1, filter 2 + 3, frequency 2|57, Q, gain 40 - 12,
            // bypass, then the serial at bytes 18-22; then band 3's newest change (slot 5, flat
            // frequency 140, gain 20 - 12). Volume on the next tick, back on page 0.
            Assert.Equal(Switch(3), Unit.Next());
            Assert.Equal(Frame(25, 12, 0x1000, 0x54, WithSerial(7, 1, 5, 2, 57, 50, 28, 1)), Unit.Next());
            Assert.Equal(Frame(25, 12, 0x1000, 0x54, WithSerial(7, 5, 0, 1, 40, 35, 8, 0)), Unit.Next());
            Assert.Equal(Switch(0), Unit.Next());
            Assert.Equal(Frame(15, 12, 0x1000, 0x42, 11, 22), Unit.Next());
            Connected(false);
            AssertNothingElseSent();
        }

        [Fact]
        public void EqLoadPlacesEachBandInItsSlotWithAllBypassLast()
        {
            UseSerial();
            var ch = MainData.DCS100data.m_ChanelEdit;
            int[] slot = { 2, 3, 4, 5, 6, 7, 8, 9, 1, 0 };
            byte[] data = new byte[83];
            for (int band = 0; band < 10; band++)
            {
                var e = ch.m_eqEdit[band];
                e.eq_Filterindex = 2;
                e.eq_freqindex = 100 + band * 21;
                e.eq_qfactorindex = (byte)(10 + band);
                e.eq_gainindex = 12 + band * 4;
                e.eq_byPass = (byte)(band % 2);
                // Bands 8 and 9 send a nonzero filter index plus 3; gain goes out less 12.
                byte[] record = { (byte)(band < 8 ? 2 : 5), (byte)(1 + band * 21 / 100), (byte)((band * 21) % 100), (byte)(10 + band), (byte)(band * 4), (byte)(band % 2) };
                record.CopyTo(data, slot[band] * 6);
            }
            ch.eqAll_bypas = 7;
            data[60] = 1;
            Serial.CopyTo(data, 78);

            MainData.DCS100data.Sendcmd_EQLoad();

            Assert.Equal(Switch(3), Unit.Next());
            Assert.Equal(Frame(96, 12, 0x1000, 0x05, data), Unit.Next());
        }

        [Fact]
        public void MinorPeqLoadSendsGainsFrequenciesAndTheTwoMiddleQs()
        {
            MinorData.MachineType = 0x0D;
            MinorData.DeviceID = 0x0102;
            var minor = MinorData.SecondaryDeviceData;
            minor.M_ChanelEdit.eqAll_bypas = 1;
            for (int i = 0; i < 4; i++)
            {
                minor.M_ChanelEdit.m_eqEdit[i].eq_gainindex = 3 + i;
                minor.M_ChanelEdit.m_eqEdit[i].eq_freqindex = 20 + i;
                minor.M_ChanelEdit.m_eqEdit[i].eq_qfactorindex = (byte)(40 + i);
            }

            minor.SendCMD_PEQLoad();

            // No page switch; all-bypass, four gains, four frequencies, Q of bands 1 and 2.
            Assert.Equal(Frame(24, 0x0D, 0x0102, 0x6F, 1, 3, 4, 5, 6, 20, 21, 22, 23, 41, 42), Unit.Next());
        }

        [Fact]
        public void MinorSettingsWaitForTheConnectionAndSendTheNewestOfEach()
        {
            MinorData.MachineType = 0x0D;
            MinorData.DeviceID = 0x0102;
            var minor = MinorData.SecondaryDeviceData;
            var peq = minor.M_ChanelEdit.m_eqEdit;
            minor.M_ChanelEdit.eqAll_bypas = 0;
            peq[0].eq_freqindex = 4;
            peq[0].eq_qfactorindex = 6;
            peq[2].eq_freqindex = 9;
            peq[2].eq_qfactorindex = 11;
            peq[0].eq_gainindex = 3;
            minor.SendCMD_PEQSetting(0);
            peq[0].eq_gainindex = 5;
            minor.SendCMD_PEQSetting(0);
            peq[2].eq_gainindex = 7;
            minor.SendCMD_PEQSetting(2);
            var limit = new Lib.Controls.LimitEdit { limit_bypas = 1, limit_attack = 9, limit_release = 9, limit_threshold = 9, limit_ratio = 9, limit_gain = 9 };
            minor.SendCMD_CompressorSetting(limit);
            limit = new Lib.Controls.LimitEdit { limit_bypas = 0, limit_attack = 0x105, limit_release = 30, limit_threshold = 12, limit_ratio = 7, limit_gain = 3 };
            minor.SendCMD_CompressorSetting(limit);
            AssertNothingElseSent();

            Connected(true);

            // PEQ: all-bypass, band, gain, frequency, Q, newest band first. Compressor: bypass,
            // attack (low byte), release, threshold, ratio, gain.
            Assert.Equal(Frame(18, 0x0D, 0x0102, 0x6D, 0, 2, 7, 9, 11), Unit.Next());
            Assert.Equal(Frame(18, 0x0D, 0x0102, 0x6D, 0, 0, 5, 4, 6), Unit.Next());
            Assert.Equal(Frame(19, 0x0D, 0x0102, 0x6E, 0, 5, 30, 12, 7, 3), Unit.Next());
            Connected(false);
            AssertNothingElseSent();
        }
    }
}
