using DCS_100.MyDatas;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The curves are drawn from ParamOfEQ: a flat band of either unit must read 0 dB, though the
    /// main unit stores flat as gain index 36 and the secondary unit as 12.
    /// </summary>
    [Collection("Device")]
    public class EqParamTests
    {
        [Fact]
        public void FlatBandsOfBothUnitsReadZeroGain()
        {
            MainData.DCS100data.SetUser_EQFlat();
            Assert.Equal(0, MainData.DCS100data.ParamOfEQ(0).Gain);

            MinorData minor = MinorData.SecondaryDeviceData;
            int saved = minor.M_ChanelEdit.m_eqEdit[1].eq_gainindex;
            minor.M_ChanelEdit.m_eqEdit[1].eq_gainindex = 12;
            try
            {
                Assert.Equal(0, minor.ParamOfEQ(1).Gain);
                Assert.Equal(0, minor.ParamOfFlatEQ(1).Gain);
            }
            finally
            {
                minor.M_ChanelEdit.m_eqEdit[1].eq_gainindex = saved;
            }
        }
    }
}
