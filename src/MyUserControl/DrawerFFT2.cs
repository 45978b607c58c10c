/*
 * Reuses DrawerFFT's curve summing and drawing for the secondary unit, changing only the tables,
 * the channel it reads and how each band's parameters are chosen, and adds public names for
 * redrawing all bands or one.
 */
using DCS_100.Model;
using DCS_100.MyDatas;
using Lib.Controls;
using FFTDrawer = FFT.FFTDrawer;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// DrawerFFT for the secondary unit's 4-band PEQ.
    /// </summary>
    public class DrawerFFT2 : DrawerFFT
    {
        /// <summary>
        /// Unlike the base, each band gets its own frequency table from FFTConstaint.FreqTables,
        /// and Q is capped at the last index of Final.PEQ_Q.
        /// </summary>
        public DrawerFFT2(int bands, FFTDrawer drawer)
            : base(bands, drawer, FFTConstaint.FreqTables, Final.EqGain, Final.PEQ_Q.Length - 1)
        {
        }

        protected override CHEdit Channel
        {
            get { return MinorData.SecondaryDeviceData.M_ChanelEdit; }
        }

        // An eqAll_bypas of 0 bypasses the whole PEQ.
        protected override double[] Curve(int band)
        {
            MinorData data = MinorData.SecondaryDeviceData;
            EQParam param = data.M_ChanelEdit.eqAll_bypas == 0 ? data.ParamOfFlatEQ_bypass(band) : data.ParamOfEQ(band);
            // false for every band, so no band here is treated as the low pass.
            return FFTConstaint.Response(param, false);
        }

        public void DrawEQ()
        {
            drawEQ();
        }

        public void DrawOneEQ(int eqindex)
        {
            DrawBand(eqindex);
        }
    }
}
