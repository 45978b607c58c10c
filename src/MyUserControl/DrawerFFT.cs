/*
 * Feeds an FFTDrawer with the summed frequency response of an equaliser. The constructor gives the
 * drawer its frequency and gain tables and the top Q index; drawEQ then computes every band's
 * curve and DrawBand only one, and both finish with Show, which adds the curves and passes the sum
 * with each band's frequency, gain and Q indices to the drawer. Channel and Curve are virtual so a
 * subclass can point the same steps at other data.
 */
using DCS_100.Model;
using DCS_100.MyDatas;
using Lib.Controls;
using System.Linq;
using FFTDrawer = FFT.FFTDrawer;

namespace DCS_100.MyUserControl
{
    /// <summary>
    /// Hands the main EQ's summed response and band points to an FFTDrawer. DrawerFFT2 does the
    /// same for the secondary unit.
    /// </summary>
    public class DrawerFFT
    {
        private readonly FFTDrawer drawer;
        // Response of each band in dB over FFTConstaint.FreqTable.
        private readonly double[][] curves;

        /// <summary>
        /// Every band shares FFTConstaint.FreqTable, and the Q limit is the last index of
        /// QVFactorTable.
        /// </summary>
        public DrawerFFT(int bands, FFTDrawer drawer)
            : this(bands, drawer, Enumerable.Repeat(FFTConstaint.FreqTable, bands).ToArray(), FFTConstaint.EqGain,
                  StrValueTables.QVFactorTable.Length - 1)
        {
        }

        protected DrawerFFT(int bands, FFTDrawer drawer, double[][] freqTables, double[] gainTable, int qIndexMax)
        {
            this.drawer = drawer;
            curves = new double[bands][];
            drawer.FreqTables = freqTables;
            drawer.GainTable = gainTable;
            drawer.QIndexMax = qIndexMax;
        }

        protected virtual CHEdit Channel
        {
            get { return MainData.DCS100data.m_ChanelEdit; }
        }

        // Band 9 is the main EQ's low pass, band 8 its high pass.
        protected virtual double[] Curve(int band)
        {
            MainData data = MainData.DCS100data;
            EQParam param = data.m_ChanelEdit.eqAll_bypas == 1 ? data.ParamofEQ_AllBypass(band) : data.ParamOfEQ(band);
            return FFTConstaint.Response(param, band == 9);
        }

        public void drawEQ()
        {
            for (int i = 0; i < curves.Length; i++)
            {
                curves[i] = Curve(i);
            }
            Show();
        }

        protected void DrawBand(int band)
        {
            curves[band] = Curve(band);
            Show();
        }

        private void Show()
        {
            double[] sum = new double[FFTConstaint.FreqTable.Length];
            // Curves are in dB, so adding them per frequency point combines the bands: +3 and -1
            // at one point give +2. A band not yet computed, as after a DrawBand before any
            // drawEQ, is null and skipped.
            foreach (double[] curve in curves.Where(c => c != null))
            {
                for (int k = 0; k < sum.Length; k++)
                {
                    sum[k] += curve[k];
                }
            }
            // Only the first curves.Length bands of the channel are sent, one point per curve.
            EQEdit[] eq = Channel.m_eqEdit.Take(curves.Length).ToArray();
            drawer.Draw(FFTConstaint.FreqTable, sum, eq.Select(e => e.eq_freqindex).ToArray(),
                eq.Select(e => e.eq_gainindex).ToArray(), eq.Select(e => (int)e.eq_qfactorindex).ToArray());
        }
    }
}
